/*
 * Shapes for listing the vaults of an optional merchant. The request reads token from the
 * Authorization header, and the reply returns one VaultListData row for each vault. Unlike
 * InfoModel, every VaultListData field is non-nullable, so missing values read as 0 or
 * DateTime.MinValue.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace TokenVaultManagement.ViewModels.Vault
{
    [Authorize]
    public class VaultListModel
    {
        [FromHeader(Name = "Authorization")]
        public string token { get; set; }
        public int? Merchant_id { get; set; }
    }

    public class VaultListResponse
    {
        public int r { get; set; }
        public string m { get; set; }
        public List<VaultListData> info { get; set; }
    }

    public class VaultListData
    {
        public int vault_id { get; set; }
        public string name { get; set; }
        public string desc { get; set; }
        public int type { get; set; }
        public int enabled { get; set; }
        public DateTime created { get; set; }
        public int tokenCount { get; set; }
        public int userCount { get; set; }
    }
}
