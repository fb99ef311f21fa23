/*
 * Request and reply shapes for adding admins: a token with a list of AdminModel records, which
 * AdminAddAPI posts as JSON.
 */
namespace TokenVaultManagement.ViewModels.Admin
{
    public class AdminAddModel
    {
        public string? Token { get; set; }
        public List<AdminModel> user { get; set; }
    }

    public class AdminAddResponse
    {
        public int r { get; set; }
        public string m { get; set; }
        public int id { get; set; }
        public string desc { get; set; }
    }
}
