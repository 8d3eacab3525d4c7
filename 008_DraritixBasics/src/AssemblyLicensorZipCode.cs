namespace Draritix.Basics {
    /// <summary>
    /// Licensor ZIP code.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyLicensorZipCode
        : System.Attribute {

        /// <summary>
        /// Licensor ZIP code.
        /// </summary>
        public AssemblyLicensorZipCode(string licensorZipCode) {
            // Stored exactly as passed, with no check: null, empty or malformed values are kept as
            // they are. AllowMultiple is false, so an assembly carries at most one.
            LicensorZipCode = licensorZipCode;
        }

        /// <summary>
        /// Licensor ZIP code.
        /// </summary>
        public string LicensorZipCode { get; private set; }
    }
}
