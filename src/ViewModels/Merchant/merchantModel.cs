/*
 * Holds the data for one merchant when it is added. Only name is marked required; every other
 * field starts with a default such as 1, "1111" or "default", so a form that sets just the name
 * still yields a full record.
 */
using System.ComponentModel.DataAnnotations;

namespace TokenVaultManagement.ViewModels.Merchant
{
    public class MerchantModel
    {
        public int? main_uid { get; set; } = 1;
        [Required]
        public string name { get; set; }
        public string? name_en { get; set; } = "default";
        public int? merchant_type_id { get; set; } = 1;
        public int? merchant_level_id { get; set; } = 1;
        public string vatid { get; set; } = "1111";
        public string address { get; set; } = "default";
        public string countryid { get; set; } = "1111";
        public string postcode { get; set; } = "1111";
        public string phone { get; set; } = "1111";
        public int? VATID_verify { get; set; } = 1;
        public int? deposit_book_verify { get; set; } = 1;
        public int? user_NATID_verify { get; set; } = 1;
        /// <summary>
        /// enabled_transaction is the only flag that defaults to 0, while the three verification
        /// flags default to 1.
        /// </summary>
        public int? enabled_transaction { get; set; } = 0;
    }
}
