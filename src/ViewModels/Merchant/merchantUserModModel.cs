/*
 * Request and reply shapes for changing one user's roles within a merchant, identified by mid and
 * uid; enabled defaults to 1.
 */
namespace TokenVaultManagement.ViewModels.Merchant
{
    public class MerchantUserModModel
    {
        public string? Token { get; set; }
        public int mid { get; set; }
        public int uid { get; set; }
        public string[] roles { get; set; }
        public int? enabled { get; set; } = 1;
    }

    public class MerchantUserModResponse
    {
        public int r { get; set; }
        public string m { get; set; }
    }
}
