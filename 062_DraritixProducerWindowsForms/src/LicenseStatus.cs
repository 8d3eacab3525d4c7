namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// The state of the licence that the licence window (LicenseViewModel) shows: none, a trial, expiring soon or valid.
    /// </summary>
    public enum LicenseStatus
    {
        None,
        LicenseTrial,
        LicenseExpiringSoon,
        LicenseValid
    }
}
