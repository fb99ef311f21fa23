/*
 * Holds a search string together with an optional page size and current page number.
 */
namespace TokenVaultManagement.ViewModels.User
{
    public class UserQueryModel
    {
        public string Query { get; set; }
        public int? PageSizes { get; set; }
        public int? CurrentPage { get; set; }
    }
}
