using Draritix.Basics;

using System;
using System.Net.Http;

namespace Draritix.Cloud.Shared.Api
{
    /// <summary>
    ///     Settings for a <see cref="DataGuardEndpoints" />.
    /// </summary>
    public sealed class DataGuardClientSettings
    {
        /// <summary>
        /// Default of five attempts at the server; callers can replace it through the init accessor
        /// of MaxTries, which has no range check, so zero or a negative value is stored as given.
        /// </summary>
        private readonly int maxTries = 5;

        /// <summary>
        /// Default of eight attempts for HTTP 503 results, higher than the general limit; like
        /// MaxTries it is stored without validation.
        /// </summary>
        private readonly int maxTriesHttp503 = 8;

        /// <summary>
        /// Default span name for distributed tracing, kept in a field so that ApmSpanName can be
        /// overridden once at initialisation.
        /// </summary>
        private readonly string apmSpanName = "Request for Data Guard";

        /// <summary>
        ///     Statistics for technical usage.
        /// </summary>
        public required DataGuardStatistics Statistics { get; init; } // Mandatory to prevent that a failure on DataGuard due to a missing statistics instance goes undetected.

        /// <summary>
        /// Whether it is normal for the process to have human interaction such as a GUI or an operator.
        /// </summary>
        public bool IsInteractive { get; init; }

        /// <summary>
        /// The maximum number of attempts at the server.
        /// </summary>
        public int MaxTries
        {
            get
            {
                return maxTries;
            }
            init
            {
                maxTries = value;
            }
        }

        /// <summary>
        /// The maximum number of attempts at the server when a 503 HTTP result is returned, most likely as a result of overload or maintenance.
        /// </summary>
        public int MaxTriesHttp503 
        { 
            get
            {
                return maxTriesHttp503;
            }
            init
            {
                maxTriesHttp503 = value;
            }
        }

        /// <summary>
        /// The base sleep interval in milliseconds between attempts, possibly just being incremented with a random value; maximum of 10 times the passed
        /// number of milliseconds between attempts.
        /// </summary>
        public int? BaseSleepIntervalMs { get; init; }

        /// <summary>
        /// Whether to add the header for transferring the end-user IP address.
        /// </summary>
        public bool AddEndUserIpAddressHeader { get; init; }

        /// <summary>
        /// The name of the span to be part of a distributed trace.
        /// </summary>
        public string ApmSpanName
        {
            get
            {
                return apmSpanName;
            }
            init
            {
                apmSpanName = value;
            }
        }

        /// <summary>
        /// Creates the HttpClient for a request from the global state used for cancellation, the
        /// execution options, whether to add authorisation and an allowance time. The delegate has
        /// no default and is not required, so it stays null unless set.
        /// </summary>
        public Func<
            GlobalState // For cancellation.
           , ExecutionOptions
           , bool // addAuthorisation
           , int // Allowance time.
           , HttpClient // Created Client.
           > HttpClientFactory { get; init; }

        /// <summary>
        /// Derive the appropriate interval.
        /// </summary>
        /// <returns>The interval in milliseconds.</returns>
        internal int DeriveInterval()
        {
            int? sleepInterval = BaseSleepIntervalMs;

            return sleepInterval ?? (IsInteractive ? 500 : 1250);
        }
    }
}
