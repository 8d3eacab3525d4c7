namespace Draritix.Basics {
    /// <summary>
    /// Sealed, with no fields, so instances carry no state.
    /// </summary>
    public sealed class CryptoLicenseKeyUpdate
    {
        /// <summary>
        /// Does no work when called.
        /// </summary>
        public CryptoLicenseKeyUpdate() { }
    }
}
