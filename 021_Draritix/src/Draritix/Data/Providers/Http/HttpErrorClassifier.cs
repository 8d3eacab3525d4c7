using System;
using System.Net;
using System.Net.Sockets;
using Draritix.Basics;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.Http;

/// <summary>
/// Pure decision table that maps how a failed HTTP call looked into one of the <see cref="HttpErrorFamily"/>
/// members. Does no I/O and takes no lock; given the same inputs it always returns the same classification.
/// The order of the checked conditions is intentional.
/// Everything queried is already carried by <see cref="HttpFailureDescriptor"/>, so no other state is consulted.
/// </summary>
public static class HttpErrorClassifier
{
        /// A BadRequest that responds faster than this is an operator configuration problem rather than a platform
        /// fault, so it must not be retried.
        public const int BAD_REQUEST_PLATFORM_FAULT_THRESHOLD_SECONDS = 15;

        /// <summary>
        /// Checks run top to bottom and the first match wins, so moving a branch changes the
        /// family, message code and retry settings a failure gets. The failure kind decides first.
        /// Only Transport failures go on to the status code and then the transport status.
        /// </summary>
        public static HttpErrorClassification Classify(HttpFailureKind failureKind,
                                                              HttpStatusCode? statusCode,
                                                              WebExceptionStatus? transportStatus,
                                                              TimeSpan elapsedSinceAttemptStart)
        {
                switch (failureKind)
                {
                        // Non-transport kinds ignore statusCode and transportStatus completely,
                        // even when values are passed in.
                        case HttpFailureKind.Socket:
                                return new HttpErrorClassification(HttpErrorFamily.SocketException, false, "itgenoda451");
                        case HttpFailureKind.Io:
                                return new HttpErrorClassification(HttpErrorFamily.IoException, false, "itgenoda488");
                        case HttpFailureKind.ApiOverload:
                                return new HttpErrorClassification(HttpErrorFamily.TooManyRequests, false, "itgenoda489");
                        case HttpFailureKind.Json:
                                return new HttpErrorClassification(HttpErrorFamily.JsonException, false, "itgenoda813");
                        case HttpFailureKind.Transport:
                                break;
                        // Covers HttpFailureKind.Other and any kind without its own case, and
                        // flags it as a possible bug.
                        default:
                                return new HttpErrorClassification(HttpErrorFamily.OtherException, true, "itgenoda814");
                }

                // With no status code, or with one not listed below, classification falls through
                // to the transport status checks.
                if (statusCode is HttpStatusCode code)
                {
                        switch (code)
                        {
                                // 500 and 503 are tested before the throttling check, so they keep
                                // their own families even if that check would also match them.
                                case HttpStatusCode.InternalServerError:
                                        return new HttpErrorClassification(HttpErrorFamily.InternalServerError, false, "itgenoda490");
                                case HttpStatusCode.ServiceUnavailable:
                                        return new HttpErrorClassification(HttpErrorFamily.ServerUnavailable, false, "itgenoda491");
                        }

                        if (FailureClassifier.IsThrottledStatus(code))
                                return new HttpErrorClassification(HttpErrorFamily.TooManyRequests, false, "itgenoda799");

                        switch (code)
                        {
                                case HttpStatusCode.BadGateway:
                                        return new HttpErrorClassification(HttpErrorFamily.BadGateway, false, "itgenoda800");
                                // 504 shares family and message code with 522 and 524 below, so
                                // all three resolve to the same retry settings.
                                case HttpStatusCode.GatewayTimeout:
                                        return new HttpErrorClassification(HttpErrorFamily.GatewayTimeout, false, "itgenoda801");
                                // A numeric cast is needed because HttpStatusCode has no named
                                // member for 599.
                                case (HttpStatusCode) 599:
                                        return new HttpErrorClassification(HttpErrorFamily.NetworkConnectTimeout, false, "itgenoda802");
                        }

                        // https://answers.sap.com/questions/13677067/handling-http-status-code-590-forced-to-log-off.html
                        if ((int) code == 590)
                                return new HttpErrorClassification(HttpErrorFamily.Http590, false, "itgenoda803");

                        // Cloudflare 522 / 524
                        if ((int) code == 522 || (int) code == 524)
                                return new HttpErrorClassification(HttpErrorFamily.GatewayTimeout, false, "itgenoda801");

                        switch (code)
                        {
                                case HttpStatusCode.RequestTimeout:
                                        return new HttpErrorClassification(HttpErrorFamily.RequestTimeout, false, "itgenoda804");
                                case HttpStatusCode.Forbidden:
                                        return new HttpErrorClassification(HttpErrorFamily.Forbidden, false, "itgenoda805");
                                case HttpStatusCode.Unauthorized:
                                        return new HttpErrorClassification(HttpErrorFamily.Unauthorized, false, "itgenoda806");
                                case HttpStatusCode.NotImplemented:
                                        return new HttpErrorClassification(HttpErrorFamily.NotImplemented, true, "itgenoda807");
#if NETFRAMEWORK
                                case (HttpStatusCode)422: // UnprocessableEntity, which .NET Framework does not name
#else
                                case HttpStatusCode.UnprocessableEntity:
#endif
                                        return new HttpErrorClassification(HttpErrorFamily.UnprocessableEntity, true, "itgenoda808");
                                case HttpStatusCode.NotFound:
                                        return new HttpErrorClassification(HttpErrorFamily.NotFound, true, "itgenoda869");
                                case HttpStatusCode.BadRequest:
                                        // The comparison is strictly greater. A BadRequest
                                        // answered after 15.0 seconds or less becomes
                                        // BusinessLogicError, while one after 15.1 seconds is a
                                        // retryable BadRequest.
                                        if (elapsedSinceAttemptStart.TotalSeconds > BAD_REQUEST_PLATFORM_FAULT_THRESHOLD_SECONDS)
                                                return new HttpErrorClassification(HttpErrorFamily.BadRequest, false, "itgenoda809");

                                        // The literal 1 means a single try with no backoff,
                                        // bypassing the configured BadRequest settings.
                                        return new HttpErrorClassification(HttpErrorFamily.BusinessLogicError, true, "itgenoda810", 1);
                        }
                }

                // Reached for transport failures that have no status code or an unlisted one.
                if (transportStatus == WebExceptionStatus.Timeout)
                        return new HttpErrorClassification(HttpErrorFamily.Timeout, false, "itgenoda811");

                if (transportStatus == WebExceptionStatus.UnknownError)
                        return new HttpErrorClassification(HttpErrorFamily.Unknown, false, "itgenoda841");

                // Anything else lands here and is flagged as a possible bug, including a null
                // transport status.
                return new HttpErrorClassification(HttpErrorFamily.TransportFailure, true, "itgenoda812");
        }

        /// <summary>
        /// Reclassifies a failure where no connection could be made, when retrying on that is allowed.
        /// </summary>
        /// <returns>The replacement classification, or <c>null</c> when no reclassification applies.</returns>
        public static HttpErrorClassification ClassifyConnectivity(bool allowRetryOnNoConnectionMade,
                                                                  bool isNoConnectionMade,
                                                                  WebExceptionStatus? transportStatus)
        {
                // Null tells the caller to keep the classification from Classify. Both flags must
                // be true before a replacement is produced.
                if (!allowRetryOnNoConnectionMade || !isNoConnectionMade)
                        return null;

                // Both name resolution statuses map to the same family and message code.
                if (transportStatus == WebExceptionStatus.NameResolutionFailure ||
                    transportStatus == WebExceptionStatus.ProxyNameResolutionFailure)
                        return new HttpErrorClassification(HttpErrorFamily.NameResolutionFailure, false, "itgenoda875");

                // Any other transport status is treated as lost connectivity, including null.
                return new HttpErrorClassification(HttpErrorFamily.InternetDownOnDownload, false, "itgenoda876");
        }
}
