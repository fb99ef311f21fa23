/*
 * Request and reply shapes for fetching one user by Uid. The reply holds the user as a list,
 * together with role ids and a single address.
 */
namespace TokenVaultManagement.ViewModels.User
{
    public class UserGetModel
    {
        public string? Token { get; set; }
        public int Uid { get; set; }
        public string? Type { get; set; }
    }

    public class UserGetResponse
    {
        public int R { get; set; }
        public string M { get; set; }
        public List<UserModel> User { get; set; }
        public int[] Role { get; set; }
        public AddressAddModel Address { get; set; }
    }
}
