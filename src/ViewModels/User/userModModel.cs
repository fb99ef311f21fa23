/*
 * Shapes for adding, changing and removing a user's phone, email and address entries. Nullable
 * annotations are switched off for this file, so none of these properties get null-state checks.
 * The Add shapes carry an optional id and placeholder type and value defaults, the Mod shapes drop
 * the id, and the Del shapes hold a Type with an integer Value.
 */
#nullable disable
using TokenVaultManagement.ViewModels.Merchant;

namespace TokenVaultManagement.ViewModels.User
{
    #region 用戶緯度修改 User/Mod

    /// <summary>
    /// UserModModel carries only a token and has no fields for the entries themselves.
    /// </summary>
    public class UserModModel
    {
        public string? Token { get; set; }
    }

    public class PhoneAddModel
    {
        public int? id { get; set; }
        public string type { get; set; } = "MOBI";
        public string value { get; set; } = "0900";
    }

    public class PhoneModModel
    {
        public string type { get; set; } = "MOBI";
        public string value { get; set; } = "0900";
    }

    /// <summary>
    /// The Del shapes use a capitalized Type and an integer Value, unlike the lowercase string
    /// pairs in the Add and Mod shapes.
    /// </summary>
    public class PhoneDelModel
    {
        public string Type { get; set; }
        public int Value { get; set; }
    }

    public class EmailAddModel
    {
        public int? id { get; set; }
        public string type { get; set; } = "Home";
        public string value { get; set; } = "test@test";
    }

    public class EmailModModel
    {
        public string type { get; set; } = "Home";
        public string value { get; set; } = "test@test";
    }

    public class EmailDelModel
    {
        public string Type { get; set; }
        public int Value { get; set; }
    }

    /// <summary>
    /// AddressAddModel holds both an address and a value string, each defaulting to "Default";
    /// UserGetResponse returns its address in this shape.
    /// </summary>
    public class AddressAddModel
    {
        public int? id { get; set; }
        public string type { get; set; } = "Home";
        public string address { get; set; } = "Default";
        public string value { get; set; } = "Default";
    }

    /// <summary>
    /// Unlike the other Mod shapes, AddressModModel has an integer value that defaults to 1 instead
    /// of a string.
    /// </summary>
    public class AddressModModel
    {
        public string type { get; set; } = "Home";
        public int value { get; set; } = 1;
    }

    public class AddressDelModel
    {
        public string Type { get; set; }
        public int Value { get; set; }
    }

    #endregion
}
