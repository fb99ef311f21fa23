/*
 * Shapes for fetching one vault by id. The request names the vault and an optional merchant, field
 * and info. The reply lists the vault info and its fields, and each field carries its masks and
 * the users who may act on it.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace TokenVaultManagement.ViewModels.Vault
{
    [Authorize]
    public class VaultGetByIdModel
    {
        /// <summary>
        /// When bound by MVC, token is read from the Authorization request header, not from the
        /// body or query. It therefore holds the raw header value, including any scheme prefix the
        /// client sends, such as "Bearer ".
        /// </summary>
        [FromHeader(Name = "Authorization")]
        public string token { get; set; }
        public int? Merchant_id { get; set; }
        public int id { get; set; }
        public int? field_id { get; set; }
        public string? info { get; set; }
    }

    public class VaultGetByIdResponse
    {
        public int r { get; set; }
        public string m { get; set; }
        public List<InfoModel> info { get; set; }
        public List<FieldModel> fields { get; set; }
    }

    public class InfoModel
    {
        public int? vault_id { get; set; }
        public string name { get; set; }
        public string desc { get; set; }
        public int? type { get; set; }
        public int? enabled { get; set; }
        public DateTime? created { get; set; }
        /// <summary>
        /// tokenCount and userCount are plain ints, so if the reply omits them they read as 0
        /// rather than null.
        /// </summary>
        public int tokenCount { get; set; }
        public int userCount { get; set; }
    }

    public class FieldModel
    {
        public int? id { get; set; }
        public string Name { get; set; }
        public string desc { get; set; }
        public string format_exp { get; set; }
        public int? Enabled { get; set; }
        public int? key_id { get; set; }
        public List<MaskModel> masks { get; set; }
        public List<UserModel> users { get; set; }
    }

    public class MaskModel
    {
        public int id { get; set; }
        public string name { get; set; }
        public int type { get; set; }
        public bool is_unique { get; set; }
        public string setting { get; set; }
    }

    /// <summary>
    /// This UserModel shares its name with the one in ViewModels.User but holds per-field
    /// permissions: whether the user may decrypt, add, update or delete, plus an optional default
    /// mask id.
    /// </summary>
    public class UserModel
    {
        public int id { get; set; }
        public string name { get; set; }
        public string username { get; set; }
        public bool allow_decrypt { get; set; }
        public bool allow_new { get; set; }
        public bool allow_update { get; set; }
        public bool allow_del { get; set; }
        public int? default_mask_id { get; set; }
    }
}
