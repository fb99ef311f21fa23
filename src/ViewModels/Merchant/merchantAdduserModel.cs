/*
 * Request and reply shapes for linking users to merchants. Each AdduserModel pairs one userId with
 * one merchantId, and one request may carry many pairs.
 */
namespace TokenVaultManagement.ViewModels.Merchant
{
    public class MerchantAdduserModel
    {
        public string? Token { get; set; }
        public List<AdduserModel> data { get; set; }
    }

    public class AdduserModel
    {
        public int userId { get; set; }
        public int merchantId { get; set; }
    }

    public class MerchantAdduserResponse
    {
        public int r { get; set; }
        public string m { get; set; }
    }
}
