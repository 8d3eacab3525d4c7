namespace Draritix.Data {
    /// <summary>
    /// Type of the connection.
    /// </summary>
    public enum ConnectionType
    {
        /// <summary>
        /// Normal up-and-running connection.
        /// </summary>
        Provider,
        /// <summary>
        /// As of UDA 2.8 this status will not be used because it is replaced by <code>ActionResultStatus.Disconnected</code> which is cancellable.
        /// </summary>
        Disconnected
    }
}
