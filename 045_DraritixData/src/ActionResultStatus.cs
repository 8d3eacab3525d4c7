namespace Draritix.Data {
    /// <summary>
    /// Status returned from executed actions.
    /// </summary>
    public enum ActionResultStatus {
        /// <summary>
        /// The execution was successful.
        /// </summary>
        Successful,
        /// <summary>
        /// The execution resulted in a disconnect from the data provider.
        /// </summary>
        Disconnected = 1,
        /// <summary>
        /// The data provider is not capable of executing the request.
        /// </summary>
        Incapable = 2,
        /// <summary>
        /// The execution returned with an error.
        /// </summary>
        Error = 3,
        /// <summary>
        /// The executor returned a signal to continue.
        /// </summary>
        Continue = 4
    }
}
