namespace Draritix.Data {
    /// <summary>
    /// Compression type used for communication with Web services.
    /// </summary>
    public enum WebserviceCompressionType
    {
        /// <summary>
        /// Auto-detect yes/no.
        /// </summary>
        Auto,
        /// <summary>
        /// Compression should be enabled.
        /// </summary>
        True,
        /// <summary>
        /// Compression should be disabled.
        /// </summary>
        False
    }
}
