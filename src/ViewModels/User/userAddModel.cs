/*
 * Request and reply shapes for adding a user. UserAddModel wraps one UserModel with optional
 * merchant and customer ids, an admin flag and per-merchant role lists. UserAddResponse returns
 * the new uid along with a verification code for each email.
 */
using System.ComponentModel.DataAnnotations;

namespace TokenVaultManagement.ViewModels.User
{
    public class UserAddModel
    {
        public string? Token { get; set; }
        public int? Mid { get; set; }
        public int? Customer { get; set; }
        public UserModel data { get; set; }
        [Required (ErrorMessage = "必填欄位")]
        public bool isAdmin { get; set; }
        /// <summary>
        /// merchantRoles starts as an empty list, so code can add to it without a null check unless
        /// something assigns null.
        /// </summary>
        public List<MerchantRoleModel>? merchantRoles { get; set; } = new List<MerchantRoleModel>();
    }

    public class MerchantRoleModel
    {
        public int merchant_id { get; set; }
        public List<string> roles { get; set; }
    }

    public class UserAddResponse
    {
        public int r { get; set; }
        public string m { get; set; }
        public int uid { get; set; }
        public int code_time { get; set; }
        public List<VerifyEmailModel> verifyEmail { get; set; }
    }

    public class VerifyEmailModel
    {
        public string email { get; set; }
        public string verify_code { get; set; }
    }
}
