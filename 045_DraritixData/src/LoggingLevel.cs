namespace Draritix.Data {
    /// <summary>
    /// Level of detail of the diagnostic logging of UDA.
    /// </summary>
    public enum LoggingLevel
    {
        /// <summary>
        /// Default (also), for all critical errors.
        /// </summary>
        Error,
        /// <summary>
        /// Warnings for detected problems.
        /// </summary>
        Warning,
        /// <summary>
        /// Only informational for completed longer lasting jobs.
        /// </summary>
        Info,
        /// <summary>
        /// Detailing performed operations (per step).
        /// </summary>
        Debug,
        /// <summary>
        /// All actions performed (per statement).
        /// </summary>
        Audit
    }
}
