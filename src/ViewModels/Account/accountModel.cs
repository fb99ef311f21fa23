/*
 * Holds the login form input and the remote login reply. ReqPermFlag defaults to the single flag
 * "admin-login", and LoginAPI sends only its first element.
 */
using System.ComponentModel.DataAnnotations;

namespace TokenVaultManagement.ViewModels.Account
{
    public class LoginModel
    {
        [Required]
        public string Username { get; set; }
        [Required]
        public string Pwd { get; set; }
        [Required]
        public string[] ReqPermFlag { get; set; } = new[] { "admin-login" };
    }

    public class LoginResponse
    {
        public string? Token { get; set; }
        public string? R { get; set; }
        public string? M { get; set; }
    }
}
