/*
 * Describes one admin record. A new instance defaults to role 1, enabled 1 and desc "default".
 */
namespace TokenVaultManagement.ViewModels.Admin
{
    public class AdminModel
    {
        public int? uid { get; set; }
        public string desc { get; set; } = "default";
        public int[] roles { get; set; } = new int[] { 1 };
        public int enabled { get; set; } = 1;
    }
}
