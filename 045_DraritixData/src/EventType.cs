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
        StatusReport,
        /// <summary>
        /// The metadata of a data container was reset, for example after a table was added; listeners read it again.
        /// </summary>
        ResetDataContainerMetadata,
        /// <summary>
        /// A regular data container, not a data cache, is being opened; a listener may refuse it.
        /// </summary>
        OpeningRegularDataContainer,
        /// <summary>
        /// A regular data container, not a data cache, was opened.
        /// </summary>
        OpenedRegularDataContainer,
        /// <summary>
        /// An OAuth token was refreshed, so the host can store the new one.
        /// </summary>
        OAuthTokenRefresh,
        /// <summary>
        /// A time-based one-time password is needed; the host provides the verification code.
        /// </summary>
        TotpProvideVerificationCode,
        /// <summary>
        /// A data cache was opened.
        /// </summary>
        DataCacheOpened,
        /// <summary>
        /// A data cache was closed.
        /// </summary>
        DataCacheClosed,
        /// <summary>
        /// The repository of a data cache was loaded.
        /// </summary>
        DataCacheRepositoryLoaded,
        /// <summary>
        /// An event was registered in the event log of a data cache.
        /// </summary>
        DataCacheEventLogRegistered,
        /// <summary>
        /// A table of a data cache is overdue to be ready.
        /// </summary>
        DataCacheReadyOverdueWarning,
        /// <summary>
        /// A table of a data cache is overdue to become obsolete.
        /// </summary>
        DataCacheObsoletionOverdueWarning,
        /// <summary>
        /// A table of a data cache is overdue both to be ready and to become obsolete.
        /// </summary>
        DataCacheReadyAndObsoletionOverdueWarning,
        /// <summary>
        /// Translations were loaded from a translation archive file.
        /// </summary>
        TranslationsLoaded,
        /// <summary>
        /// The loaded translations were refreshed with new identifiers.
        /// </summary>
        TranslationsRefreshed,
        /// <summary>
        /// A Draritix script starts to execute.
        /// </summary>
        StartExecuteDraritixScript,
        /// <summary>
        /// A broken connection was recovered by logging on again.
        /// </summary>
        LogOnRecovered,

        /// <summary>
        /// The language is about to change; LanguageChanged follows once it has.
        /// </summary>
        LanguageChanging,

        /// <summary>
        /// The translations were asked to be set; the user may still cancel.
        /// </summary>
        SetTranslationsCalled,

        /// <summary>
        /// The shown data should be read anew.
        /// </summary>
        Refresh,

        /// <summary>
        /// An export wrote a line.
        /// </summary>
        ExportLine,

        /// <summary>
        /// An export ended.
        /// </summary>
        ExportTerminated,

        /// <summary>
        /// The status of a provider is about to change.
        /// </summary>
        ProviderStatusChanging,

        /// <summary>
        /// The status of a provider changed.
        /// </summary>
        ProviderStatusChanged,

        /// <summary>
        /// The partitions that a connection works on changed (the Excel add-in then purges its worksheet functions'
        /// caches); no part of this repository raises it yet.
        /// </summary>
        PartitionsChanged
    }

    /// <summary>
    /// The code and the logging level under which an event is reported.
    /// </summary>
    public static class EventTypeExtensions
    {
        extension(EventType eventType)
        {
            /// <summary>
            /// Code of the event: the name of the member.
            /// </summary>
            public string EventCode => eventType.ToString();

            /// <summary>
            /// Level at which the event is reported: a failed log on is an error, an overdue data cache a warning, a
            /// status report information and the other routine status changes debug.
            /// </summary>
            public LoggingLevel LoggingLevel => eventType switch
            {
                EventType.LogOnFailed => LoggingLevel.Error,
                EventType.DataCacheReadyOverdueWarning or EventType.DataCacheObsoletionOverdueWarning or EventType.DataCacheReadyAndObsoletionOverdueWarning => LoggingLevel.Warning,
                EventType.StatusReport => LoggingLevel.Info,
                _ => LoggingLevel.Debug
            };
        }
    }
}
