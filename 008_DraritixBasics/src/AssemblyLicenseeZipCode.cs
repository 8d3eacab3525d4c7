namespace Draritix.Basics {
    /// <summary>
    /// Licensee ZIP code.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyLicenseeZipCode
        : System.Attribute {

        /// <summary>
        /// Licensee ZIP code.
        /// </summary>
        public AssemblyLicenseeZipCode(string licenseeZipCode) {
            // Stored exactly as passed, with no check: null, empty or malformed values are kept as
            // they are. AllowMultiple is false, so an assembly carries at most one.
            LicenseeZipCode = licenseeZipCode;
        }

        /// <summary>
        /// Licensee ZIP code.
        /// </summary>
        public string LicenseeZipCode { get; private set; }
    }
}
