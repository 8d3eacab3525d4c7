namespace Draritix.Basics {
    /// <summary>
    /// Dealer ZIP code.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyDealerZipCode : System.Attribute {

        /// <summary>
        /// Dealer ZIP code.
        /// </summary>
        public AssemblyDealerZipCode(string dealerZipCode) {
            // Stored exactly as passed without validation; null or empty stays as is.
            // AllowMultiple is false, so one per assembly at most.
            DealerZipCode = dealerZipCode;
        }

        /// <summary>
        /// Dealer ZIP code.
        /// </summary>
        public string DealerZipCode { get; private set; }
    }
}
