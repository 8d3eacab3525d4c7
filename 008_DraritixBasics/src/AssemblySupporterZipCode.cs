namespace Draritix.Basics {
    /// <summary>
    /// Supporter ZIP code.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblySupporterZipCode
        : System.Attribute {

        /// <summary>
        /// Supporter ZIP code.
        /// </summary>
        public AssemblySupporterZipCode(string supporterZipCode) {
            // Stored exactly as passed, with no check: null, empty or malformed values are kept as
            // they are. AllowMultiple is false, so an assembly carries at most one.
            SupporterZipCode = supporterZipCode;
        }

        /// <summary>
        /// Supporter ZIP code.
        /// </summary>
        public string SupporterZipCode { get; private set; }
    }
}
