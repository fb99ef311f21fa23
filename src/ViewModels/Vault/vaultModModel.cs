/*
 * Shapes for changing vaults and their fields' masks and user permissions. VaultModel takes
 * merchant_id as a string, while the vault request models take an int?. MasksModel and UsersModel
 * each carry an action string alongside optional ids and settings. Every flag is nullable, so an
 * unset flag stays null instead of becoming false.
 */
namespace TokenVaultManagement.ViewModels.Vault
{
    public class VaultModel
    {
        public string? merchant_id { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public int? type { get; set; }
        public int? merchant_bank_account_id { get; set; }
        public string? url { get; set; }
        public int? default_vault { get; set; }
    }

    public class MasksModel
    {
        public int? id { get; set; }
        public string action { get; set; }
        public string name { get; set; }
        public int? field_id { get; set; }
        public int? type { get; set; }
        public bool? is_unique { get; set; }
        public string setting { get; set; }
    }

    public class UsersModel
    {
        public int? id { get; set; }
        public int? field_id { get; set; }
        public string action { get; set; }
        /// <summary>
        /// This property is named allow_decryp, which differs from allow_decrypt in the vault
        /// reply's UserModel, and it is serialized under the name exactly as written.
        /// </summary>
        public bool? allow_decryp { get; set; }
        public bool? allow_new { get; set; }
        public bool? allow_update { get; set; }
        public bool? allow_del { get; set; }
        public int? default_mask_id { get; set; }
    }
}
