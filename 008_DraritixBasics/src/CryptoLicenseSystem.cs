/*
 * Handles the licensing engine's web-request setup event and returns the stored license validation
 * result. The handler logs whether the outgoing request has a proxy and gives any proxy the
 * process's default credentials. It then records event statistics and updates the shared time and
 * count of request preparations.
 */
using System;
using System.Net;
using System.Net.Mail;
using System.Net.Sockets;
using LogicNP.CryptoLicensing;

using Newtonsoft.Json;
using PhoneNumbers;

using System.Diagnostics.Tracing;
using System.Net.NetworkInformation;
using System.Diagnostics.Metrics;

#nullable enable

namespace Draritix.Basics
{
    internal partial class CryptoLicensingLicenceSystem : ILicenceSystem
    {
        /// <summary>
        /// Static event handler, so it builds its own trace owner and default execution options
        /// under the event's name.
        /// </summary>
        private static void CryptoLicense_OnInitWebRequest(
            object sender,
            InitWebRequestEventArgs e
            )
        {
            GlobalState owner = GlobalState.ForEvent("CryptoLicense_OnInitWebRequest");
            ExecutionOptions? executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, false, "CryptoLicense_OnInitWebRequest");
                
            #pragma warning disable SYSLIB0014

            // Credentials are assigned only when a proxy exists, since writing to a null proxy
            // would throw.
            if (e.Request.Proxy != null)
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "Crypto license engine prepare web request (with proxy).",
                    "itgensln097",
                    LoggingLevel.Debug,
                    traceTypes: LoggingTags.License
                    );

                e.Request.Proxy.Credentials = CredentialCache.DefaultCredentials;
            }
            else
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "Crypto license engine prepare web request (without proxy).",
                    "itgensln017",
                    LoggingLevel.Debug,
                    traceTypes: LoggingTags.License
                    );
            }

            #pragma warning restore SYSLIB0014

            TraceEventStatistics(owner, executionOptions, "CryptoLicense_OnInitWebRequest");

            // Kept in UTC, so the last-request time compares consistently across time zones.
            lastInitWebRequestUtc = DateTime.UtcNow;
            countInitWebRequest++;
        }

        public LicenseValidationResult? GetLastValidationResult(
            GlobalState owner,
            ExecutionOptions? executionOptions
            ) {
            // Returns the stored result without validating again, and may be null.
            return licenseValidationResult;
        }
    }
}
