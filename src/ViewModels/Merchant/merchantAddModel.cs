/*
 * Request and reply shapes for adding a merchant: a token with one MerchantModel, and a reply
 * carrying r, m and uid.
 */
namespace TokenVaultManagement.ViewModels.Merchant
{
    public class MerchantAddModel
    {
        public string? Token { get; set; }
        public MerchantModel data { get; set; }
    }

    public class MerchantAddResponse
    {
        public int r { get; set; }
        public string m { get; set; }
        public int uid { get; set; }
    }
}
