/*
 * Shapes for searching and listing users, plus the UserModel record that the add and get shapes
 * also use. UserListModel sends a token, field and type selectors, an optional query string, a
 * Start/End range and a FilterModel. UserModel fills nearly every field with placeholder defaults,
 * so a new instance is complete before any input is bound to it.
 */
using System.ComponentModel.DataAnnotations;

namespace TokenVaultManagement.ViewModels.User
{
    public class UserListModel
    {
        public string? Token { get; set; }
        /// <summary>
        /// Fields and Types default to the user's enabled and creation_date columns and to the
        /// selector "inc:[all]", and are sent that way unless the caller replaces them.
        /// </summary>
        public string[] Fields { get; set; } = new[] { "user.enabled", "user.creation_date" };
        public string[] Types { get; set; } = new[] { "inc:[all]" };
        public string? Query { get; set; }
        public int Start { get; set; }
        public int End { get; set; }
        public FilterModel Filter { get; set; } //查詢 email、phone、使用者帳號
    }

    public class FilterModel
    {
        /// <summary>
        /// Each flag defaults to 1, so a new FilterModel has phone, email and account all switched
        /// on.
        /// </summary>
        public int Phone { get; set; } = 1;
        public int Email { get; set; } = 1;
        public int Account { get; set; } = 1;
    }

    public class UserListResponse
    {
        public int r { get; set; }
        public string m { get; set; }
        public int userCount { get; set; }
        public List<UserModel> users { get; set; }
    }

    /// <summary>
    /// This UserModel is different from the UserModel in the Vault namespace, which holds per-field
    /// permissions. Code that imports both namespaces must qualify the name.
    /// </summary>
    public class UserModel
    {
        public int? uid { get; set; }
        [Required]
        public string username { get; set; }
        [Required]
        public string password { get; set; }
        [Required]
        public DateTime creationdate { get; set; }
        [Required]
        public int? enabled { get; set; } = 1;
        [Required]
        public int? locked { get; set; } = 0;
        [Required]
        public string natid { get; set; } = "Default";
        [Required]
        public string lang { get; set; } = "Default";
        [Required]
        public string name { get; set; } = "Default";
        [Required]
        public string name_en { get; set; } = "Default";
        [Required]
        public int? marital_status { get; set; } = 1;
        [Required]
        public int? gender { get; set; } = 1;
        [Required]
        public int? education { get; set; } = 1;
        [Required]
        public DateTime birthdate { get; set; } = new DateTime(1990,1,1);
        /// <summary>
        /// questions, phone_add and address_add each start with one placeholder entry, while
        /// email_add starts empty. Code that adds real entries must replace or clear these lists
        /// rather than append to them, or the placeholder is sent as well.
        /// </summary>
        public List<QuestionModel> questions { get; set; } = new List<QuestionModel> { new() { qid = 1, answer = "1" } };
        public List<PhoneAddModel> phone_add { get; set; } = new List<PhoneAddModel> { new() { type = "MOBI", value = "0900" } };
        [Required]
        public List<EmailAddModel> email_add { get; set; } = new List<EmailAddModel>();
        public List<AddressAddModel> address_add { get; set; } = new List<AddressAddModel>() { new AddressAddModel() { type = "HOME", value = "Default" } };
    }

    public class QuestionModel
    {
        public int qid { get; set; }
        public string answer { get; set; }
    }
}
