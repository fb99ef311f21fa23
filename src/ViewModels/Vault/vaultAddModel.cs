/*
 * Request and reply shapes for adding vaults: a token with a list of VaultModel records.
 */
namespace TokenVaultManagement.ViewModels.Vault
{
    public class VaultAddModel
    {
        public string Token { get; set; }
        public List<VaultModel> data { get; set; }
    }

    public class VaultAddResponse
    {
        public int r { get; set; }
        public string m { get; set; }
    }
}
