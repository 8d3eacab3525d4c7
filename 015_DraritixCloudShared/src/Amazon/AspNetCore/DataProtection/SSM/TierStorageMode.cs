namespace Amazon.AspNetCore.DataProtection.SSM
{
    /// <summary>
    /// Parameter tier storage modes.
    /// </summary>
    public enum TierStorageMode
    {
        /// <summary>
        /// The numeric values may be stored or compared, so keep them stable.
        /// </summary>
        StandardOnly = 0,
        AdvancedUpgradeable = 1,
        AdvancedOnly = 2,
    }
}
