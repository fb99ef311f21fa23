/*
 * Carries an optional request id to the error page, which shows it only when it is non-empty.
 */
namespace TokenVaultManagement.Models
{
    public class ErrorViewModel
    {
        public string? RequestId { get; set; }

        public bool ShowRequestId => !string.IsNullOrEmpty(RequestId);
    }
}
