/*
 * Turns an HTTP error classification into an HttpRetrySettings value built from fields of an
 * HttpWorkerConfig. The classification's literal max tries comes first when it is set. Otherwise
 * the error family picks four config fields, passed in the same order for every family: max tries,
 * initial sleep in milliseconds, max sleep in milliseconds and multiplicator. Nothing is stored
 * between calls, so the result depends only on the arguments.
 */
using Draritix.Basics;

namespace Draritix.Data.Providers.Http;

/// <summary>
/// The class has no fields, so each call to GetSettings stands on its own and callers need no setup
/// or call order.
/// </summary>
public static class HttpRetrySettingsLookup
{
    /// <summary>
    /// Throws DraritixSystemException on a null config, a null classification or a family with no
    /// case below. A returned value is always built fresh from the config fields, so nothing here
    /// is cached between calls.
    /// </summary>
    public static HttpRetrySettings GetSettings(GlobalState owner,
        ExecutionOptions executionOptions,
        HttpWorkerConfig config,
        HttpErrorClassification classification)
    {
        // The config check runs before the classification check, so a call with both null reports
        // itgenoda870. The config must be present even when the classification carries a literal
        // max tries and no config field would be read.
        if (config == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenoda870", "Missing configuration.");
        }

        // The two guard codes differ, so a caller or log can tell which argument was missing
        // without parsing the message text.
        if (classification == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenoda871", "Missing classification.");
        }

        // A literal max tries overrides the family, and the family switch is never reached. For
        // example, LiteralMaxTries = 3 returns (3, 0, 0, 1) for any family: both sleep values are
        // zero and the multiplicator is 1, and no download-error config field is consulted.
        if (classification.LiteralMaxTries.HasValue)
        {
            return new(classification.LiteralMaxTries.Value, 0, 0, 1);
        }

        // Each case passes its four fields positionally, so their order must match the
        // HttpRetrySettings constructor. Swapping initial and max sleep, for instance, would
        // compile without complaint for any numeric types that match.
        switch (classification.Family)
        {
            // Each family reads its own set of four fields. Families therefore share no values,
            // and changing one family's retry fields in config leaves every other family as it
            // was.
            case HttpErrorFamily.SocketException:

                return new(
                    config.downloadErrorSocketExceptionMaxTries,
                    config.downloadErrorSocketExceptionSleepInitialMs,
                    config.downloadErrorSocketExceptionSleepMaxMs,
                    config.downloadErrorSocketExceptionSleepMultiplicator);

            case HttpErrorFamily.IoException:

                return new(
                    config.downloadErrorIoExceptionMaxTries,
                    config.downloadErrorIoExceptionSleepInitialMs,
                    config.downloadErrorIoExceptionSleepMaxMs,
                    config.downloadErrorIoExceptionSleepMultiplicator);

            case HttpErrorFamily.TooManyRequests:

                return new(
                    config.downloadErrorTooManyRequestsMaxTries,
                    config.downloadErrorTooManyRequestsSleepInitialMs,
                    config.downloadErrorTooManyRequestsSleepMaxMs,
                    config.downloadErrorTooManyRequestsSleepMultiplicator);

            case HttpErrorFamily.InternalServerError:

                return new(
                    config.downloadErrorInternalServerErrorMaxTries,
                    config.downloadErrorInternalServerErrorSleepInitialMs,
                    config.downloadErrorInternalServerErrorSleepMaxMs,
                    config.downloadErrorInternalServerErrorSleepMultiplicator);

            case HttpErrorFamily.ServerUnavailable:

                return new(
                    config.downloadErrorServerUnavailableMaxTries,
                    config.downloadErrorServerUnavailableSleepInitialMs,
                    config.downloadErrorServerUnavailableSleepMaxMs,
                    config.downloadErrorServerUnavailableSleepMultiplicator);

            case HttpErrorFamily.BadGateway:

                return new(
                    config.downloadErrorBadGatewayMaxTries,
                    config.downloadErrorBadGatewaySleepInitialMs,
                    config.downloadErrorBadGatewaySleepMaxMs,
                    config.downloadErrorBadGatewaySleepMultiplicator);

            case HttpErrorFamily.GatewayTimeout:

                return new(
                    config.downloadErrorGatewayTimeoutMaxTries,
                    config.downloadErrorGatewayTimeoutSleepInitialMs,
                    config.downloadErrorGatewayTimeoutSleepMaxMs,
                    config.downloadErrorGatewayTimeoutSleepMultiplicator);

            case HttpErrorFamily.NetworkConnectTimeout:

                return new(
                    config.downloadErrorNetworkConnectTimeoutMaxTries,
                    config.downloadErrorNetworkConnectTimeoutSleepInitialMs,
                    config.downloadErrorNetworkConnectTimeoutSleepMaxMs,
                    config.downloadErrorNetworkConnectTimeoutSleepMultiplicator);

            // The Http590 family reads the fields whose names carry 590 directly, with no
            // descriptive word between the prefix and the setting name.
            case HttpErrorFamily.Http590:

                return new(
                    config.downloadError590MaxTries,
                    config.downloadError590SleepInitialMs,
                    config.downloadError590SleepMaxMs,
                    config.downloadError590SleepMultiplicator);

            case HttpErrorFamily.RequestTimeout:

                return new(
                    config.downloadErrorRequestTimeoutMaxTries,
                    config.downloadErrorRequestTimeoutSleepInitialMs,
                    config.downloadErrorRequestTimeoutSleepMaxMs,
                    config.downloadErrorRequestTimeoutSleepMultiplicator);

            case HttpErrorFamily.Forbidden:

                return new(
                    config.downloadErrorForbiddenMaxTries,
                    config.downloadErrorForbiddenSleepInitialMs,
                    config.downloadErrorForbiddenSleepMaxMs,
                    config.downloadErrorForbiddenSleepMultiplicator);

            case HttpErrorFamily.Unauthorized:

                return new(
                    config.downloadErrorUnauthorizedMaxTries,
                    config.downloadErrorUnauthorizedSleepInitialMs,
                    config.downloadErrorUnauthorizedSleepMaxMs,
                    config.downloadErrorUnauthorizedSleepMultiplicator);

            case HttpErrorFamily.NotImplemented:

                return new(
                    config.downloadErrorNotImplementedMaxTries,
                    config.downloadErrorNotImplementedSleepInitialMs,
                    config.downloadErrorNotImplementedSleepMaxMs,
                    config.downloadErrorNotImplementedSleepMultiplicator);

            case HttpErrorFamily.UnprocessableEntity:

                return new(
                    config.downloadErrorUnprocessableEntityMaxTries,
                    config.downloadErrorUnprocessableEntitySleepInitialMs,
                    config.downloadErrorUnprocessableEntitySleepMaxMs,
                    config.downloadErrorUnprocessableEntitySleepMultiplicator);

            case HttpErrorFamily.NotFound:

                return new(
                    config.downloadErrorNotFoundMaxTries,
                    config.downloadErrorNotFoundSleepInitialMs,
                    config.downloadErrorNotFoundSleepMaxMs,
                    config.downloadErrorNotFoundSleepMultiplicator);

            case HttpErrorFamily.BadRequest:

                return new(
                    config.downloadErrorBadRequestMaxTries,
                    config.downloadErrorBadRequestSleepInitialMs,
                    config.downloadErrorBadRequestSleepMaxMs,
                    config.downloadErrorBadRequestSleepMultiplicator);

            // Timeout has its own fields, separate from RequestTimeout, GatewayTimeout and
            // NetworkConnectTimeout. A classification that lands here does not share settings with
            // those three.
            case HttpErrorFamily.Timeout:

                return new(
                    config.downloadErrorTimeoutMaxTries,
                    config.downloadErrorTimeoutSleepInitialMs,
                    config.downloadErrorTimeoutSleepMaxMs,
                    config.downloadErrorTimeoutSleepMultiplicator);

            // The Unknown family has a configured set of fields like any other family, so it
            // returns settings instead of reaching the default throw.
            case HttpErrorFamily.Unknown:

                return new(
                    config.downloadErrorUnknownMaxTries,
                    config.downloadErrorUnknownSleepInitialMs,
                    config.downloadErrorUnknownSleepMaxMs,
                    config.downloadErrorUnknownSleepMultiplicator);

            // TransportFailure reads the fields named with WebException. A search for
            // TransportFailure among the config fields will not find the settings this family
            // uses.
            case HttpErrorFamily.TransportFailure:

                return new(
                    config.downloadErrorWebExceptionMaxTries,
                    config.downloadErrorWebExceptionSleepInitialMs,
                    config.downloadErrorWebExceptionSleepMaxMs,
                    config.downloadErrorWebExceptionSleepMultiplicator);

            // JsonException has its own retry fields, so parse failures can be given different
            // retry settings from network failures.
            case HttpErrorFamily.JsonException:

                return new(
                    config.downloadErrorJsonExceptionMaxTries,
                    config.downloadErrorJsonExceptionSleepInitialMs,
                    config.downloadErrorJsonExceptionSleepMaxMs,
                    config.downloadErrorJsonExceptionSleepMultiplicator);

            // OtherException has its own fields, separate from Unknown, so the two families can be
            // given different retry settings in config.
            case HttpErrorFamily.OtherException:

                return new(
                    config.downloadErrorOtherExceptionMaxTries,
                    config.downloadErrorOtherExceptionSleepInitialMs,
                    config.downloadErrorOtherExceptionSleepMaxMs,
                    config.downloadErrorOtherExceptionSleepMultiplicator);

            // The last two families read fields without the downloadError prefix. Renaming config
            // fields by that prefix would miss these two.
            case HttpErrorFamily.InternetDownOnDownload:

                return new(
                    config.internetDownOnDownloadMaxTries,
                    config.internetDownOnDownloadSleepInitialMs,
                    config.internetDownOnDownloadSleepMaxMs,
                    config.internetDownOnDownloadSleepMultiplicator);

            case HttpErrorFamily.NameResolutionFailure:

                return new(
                    config.nameResolutionFailureMaxTries,
                    config.nameResolutionFailureSleepInitialMs,
                    config.nameResolutionFailureSleepMaxMs,
                    config.nameResolutionFailureSleepMultiplicator);

            // Any family value without a case arrives here, including an integer cast to
            // HttpErrorFamily that names no member. A new enum member therefore fails at runtime,
            // not at compile time, until a case is added above. The interpolated message shows the
            // family's name, or its number when it has no name.
            default:

                throw new DraritixSystemException(owner,
                    executionOptions,
                    "itgenoda872",
                    $"No retry settings are known for error family '{classification.Family}'.");
        }
    }
}
