namespace Draritix.Data {
    /// <summary>
    /// Types of events from the ObtaRelAccessProvider.
    /// </summary>
    public enum EventType
    {
        /// <summary>
        /// Connection is going to open.
        /// </summary>
        Opening,
        /// <summary>
        /// Connection is opened.
        /// </summary>
        Opened,
        /// <summary>
        /// As of UDA 2.8 this status will not be used because it is replaced by <code>ActionResultStatus.Disconnected</code> which is cancellable.
        /// </summary>
        Disconnected,
        /// <summary>
        /// Connection is successfully logged on.
        /// </summary>
        LogOnSucceeded,
        /// <summary>
        /// Connection has failed to logon.
        /// </summary>
        LogOnFailed,
        /// <summary>
        /// Omnidata Language has changed.
        /// </summary>
        LanguageChanged,
        /// <summary>
        /// External request has started (e.g. Web request).
        /// </summary>
        ExternalRequestStarted,
        /// <summary>
        /// External request has completed (e.g. Web request).
        /// </summary>
        ExternalRequestEnded,
        /// <summary>
        /// A message can be send from the data provider with a request to report this to the host.
        /// </summary>
        StatusReport
    }
}
