/*
 * Shapes for listing merchants. MerchantListModel carries a token and an optional Start/End range.
 * MerchantListResponse returns a count alongside a list of MerchantListDataModel rows, whose
 * value-type fields are all nullable, so a row with missing values still deserializes.
 */
namespace TokenVaultManagement.ViewModels.Merchant
{
    public class MerchantListDataModel
    {
        public int? merchant_id { get; set; }
        public string name { get; set; }
        public string name_en { get; set; }
        public string merchant_type { get; set; }
        public string merchant_level { get; set; }
        public string vatid { get; set; }
        public string address { get; set; }
        public string? country_id { get; set; }
        public string postcode { get; set; }
        public string phone { get; set; }
        /// <summary>
        /// The verification and transaction fields are read here as dates, while MerchantModel
        /// sends the same fields as integer flags.
        /// </summary>
        public DateTime? vatid_verify { get; set; }
        public DateTime? deposit_book_verify { get; set; }
        public DateTime? user_natid_verify { get; set; }
        public DateTime? enabled_transaction { get; set; }
        public int? tts { get; set; }
        public int? enabled { get; set; }
        public DateTime? creation_date { get; set; }
    }

    public class MerchantListModel
    {
        public string? Token { get; set; }
        public int? Start { get; set; }
        public int? End { get; set; }
    }

    public class MerchantListResponse
    {
        public int r { get; set; }
        public string m { get; set; }
        public int count { get; set; }
        public List<MerchantListDataModel> merchants { get; set; }
    }
}
