/*
 * Turns a classification into the retry policy for one failure. A literal try count on the
 * classification wins; otherwise the family picks one group of four HttpWorkerConfig fields: max
 * tries, initial sleep, max sleep and multiplier. Nothing is cached or shared, so each call builds
 * a new HttpRetrySettings from the config values as they are at that moment. Missing inputs and
 * families with no arm end in a DraritixSystemException with its own message code, never a default
 * policy.
 */
using Draritix.Basics;

namespace Draritix.Data.Providers.Http;

/// <summary>
/// Resolves <see cref="HttpRetrySettings"/> from <see cref="HttpErrorClassification"/> and <see cref="HttpWorkerConfig"/>.
/// </summary>
public static class HttpRetrySettingsLookup
{
    /// <summary>
    /// owner and executionOptions are used only to build the exceptions thrown here, so the result
    /// depends only on config and classification. For example, a GatewayTimeout classification
    /// yields the four downloadErrorGatewayTimeout values, whether Classify produced it from 504,
    /// 522 or 524. The config values are copied through unchanged, so a configured MaxTries of 0
    /// arrives in the settings as 0. WithPlatformRequestedSleep can later raise the sleep bounds
    /// while keeping MaxTries.
    /// </summary>
    public static HttpRetrySettings GetSettings(
        GlobalState owner,
        ExecutionOptions executionOptions,
        HttpWorkerConfig config,
        HttpErrorClassification classification)
    {
        // Config is checked first, so when both arguments are null the reported code is
        // itgenoda870. Config is required even when the classification carries a literal try
        // count, although that path never reads the config.
        if (config == null)
            throw new DraritixSystemException(owner, executionOptions, "itgenoda870", "Missing configuration.");

        // Without this check, a null classification would fail with a NullReferenceException on
        // the next line instead of a coded system exception.
        if (classification == null)
            throw new DraritixSystemException(owner, executionOptions, "itgenoda871", "Missing classification.");

        // This check must stay ahead of the switch. Classify gives BusinessLogicError a literal of
        // 1, and that family has no arm below, so without this check it would throw itgenoda872. A
        // literal of 1 becomes HttpRetrySettings(1, 0, 0, 1): one try, zero sleep bounds and a
        // multiplier that leaves the sleep unchanged.
        if (classification.LiteralMaxTries.HasValue)
            return new HttpRetrySettings(classification.LiteralMaxTries.Value, 0, 0, 1);

        // Config field groups mostly follow the family name, with some exceptions.
        // TransportFailure reads the downloadErrorWebException fields and Http590 reads the
        // downloadError590 fields. InternetDownOnDownload and NameResolutionFailure, which only
        // ClassifyConnectivity produces, read fields without the downloadError prefix.
        // TooManyRequests serves both ApiOverload failures and throttled status codes, so they
        // share one policy. A family added to HttpErrorFamily needs an arm here, or it reaches the
        // default and throws with the family name in the message.
        return classification.Family switch
        {
            HttpErrorFamily.SocketException => new HttpRetrySettings(
                config.downloadErrorSocketExceptionMaxTries,
                config.downloadErrorSocketExceptionSleepInitialMs,
                config.downloadErrorSocketExceptionSleepMaxMs,
                config.downloadErrorSocketExceptionSleepMultiplicator),

            HttpErrorFamily.IoException => new HttpRetrySettings(
                config.downloadErrorIoExceptionMaxTries,
                config.downloadErrorIoExceptionSleepInitialMs,
                config.downloadErrorIoExceptionSleepMaxMs,
                config.downloadErrorIoExceptionSleepMultiplicator),

            HttpErrorFamily.TooManyRequests => new HttpRetrySettings(
                config.downloadErrorTooManyRequestsMaxTries,
                config.downloadErrorTooManyRequestsSleepInitialMs,
                config.downloadErrorTooManyRequestsSleepMaxMs,
                config.downloadErrorTooManyRequestsSleepMultiplicator),

            HttpErrorFamily.InternalServerError => new HttpRetrySettings(
                config.downloadErrorInternalServerErrorMaxTries,
                config.downloadErrorInternalServerErrorSleepInitialMs,
                config.downloadErrorInternalServerErrorSleepMaxMs,
                config.downloadErrorInternalServerErrorSleepMultiplicator),

            HttpErrorFamily.ServerUnavailable => new HttpRetrySettings(
                config.downloadErrorServerUnavailableMaxTries,
                config.downloadErrorServerUnavailableSleepInitialMs,
                config.downloadErrorServerUnavailableSleepMaxMs,
                config.downloadErrorServerUnavailableSleepMultiplicator),

            HttpErrorFamily.BadGateway => new HttpRetrySettings(
                config.downloadErrorBadGatewayMaxTries,
                config.downloadErrorBadGatewaySleepInitialMs,
                config.downloadErrorBadGatewaySleepMaxMs,
                config.downloadErrorBadGatewaySleepMultiplicator),

            HttpErrorFamily.GatewayTimeout => new HttpRetrySettings(
                config.downloadErrorGatewayTimeoutMaxTries,
                config.downloadErrorGatewayTimeoutSleepInitialMs,
                config.downloadErrorGatewayTimeoutSleepMaxMs,
                config.downloadErrorGatewayTimeoutSleepMultiplicator),

            HttpErrorFamily.NetworkConnectTimeout => new HttpRetrySettings(
                config.downloadErrorNetworkConnectTimeoutMaxTries,
                config.downloadErrorNetworkConnectTimeoutSleepInitialMs,
                config.downloadErrorNetworkConnectTimeoutSleepMaxMs,
                config.downloadErrorNetworkConnectTimeoutSleepMultiplicator),

            HttpErrorFamily.Http590 => new HttpRetrySettings(
                config.downloadError590MaxTries,
                config.downloadError590SleepInitialMs,
                config.downloadError590SleepMaxMs,
                config.downloadError590SleepMultiplicator),

            HttpErrorFamily.RequestTimeout => new HttpRetrySettings(
                config.downloadErrorRequestTimeoutMaxTries,
                config.downloadErrorRequestTimeoutSleepInitialMs,
                config.downloadErrorRequestTimeoutSleepMaxMs,
                config.downloadErrorRequestTimeoutSleepMultiplicator),

            HttpErrorFamily.Forbidden => new HttpRetrySettings(
                config.downloadErrorForbiddenMaxTries,
                config.downloadErrorForbiddenSleepInitialMs,
                config.downloadErrorForbiddenSleepMaxMs,
                config.downloadErrorForbiddenSleepMultiplicator),

            HttpErrorFamily.Unauthorized => new HttpRetrySettings(
                config.downloadErrorUnauthorizedMaxTries,
                config.downloadErrorUnauthorizedSleepInitialMs,
                config.downloadErrorUnauthorizedSleepMaxMs,
                config.downloadErrorUnauthorizedSleepMultiplicator),

            HttpErrorFamily.NotImplemented => new HttpRetrySettings(
                config.downloadErrorNotImplementedMaxTries,
                config.downloadErrorNotImplementedSleepInitialMs,
                config.downloadErrorNotImplementedSleepMaxMs,
                config.downloadErrorNotImplementedSleepMultiplicator),

            HttpErrorFamily.UnprocessableEntity => new HttpRetrySettings(
                config.downloadErrorUnprocessableEntityMaxTries,
                config.downloadErrorUnprocessableEntitySleepInitialMs,
                config.downloadErrorUnprocessableEntitySleepMaxMs,
                config.downloadErrorUnprocessableEntitySleepMultiplicator),

            HttpErrorFamily.NotFound => new HttpRetrySettings(
                config.downloadErrorNotFoundMaxTries,
                config.downloadErrorNotFoundSleepInitialMs,
                config.downloadErrorNotFoundSleepMaxMs,
                config.downloadErrorNotFoundSleepMultiplicator),

            HttpErrorFamily.BadRequest => new HttpRetrySettings(
                config.downloadErrorBadRequestMaxTries,
                config.downloadErrorBadRequestSleepInitialMs,
                config.downloadErrorBadRequestSleepMaxMs,
                config.downloadErrorBadRequestSleepMultiplicator),

            HttpErrorFamily.Timeout => new HttpRetrySettings(
                config.downloadErrorTimeoutMaxTries,
                config.downloadErrorTimeoutSleepInitialMs,
                config.downloadErrorTimeoutSleepMaxMs,
                config.downloadErrorTimeoutSleepMultiplicator),

            HttpErrorFamily.Unknown => new HttpRetrySettings(
                config.downloadErrorUnknownMaxTries,
                config.downloadErrorUnknownSleepInitialMs,
                config.downloadErrorUnknownSleepMaxMs,
                config.downloadErrorUnknownSleepMultiplicator),

            HttpErrorFamily.TransportFailure => new HttpRetrySettings(
                config.downloadErrorWebExceptionMaxTries,
                config.downloadErrorWebExceptionSleepInitialMs,
                config.downloadErrorWebExceptionSleepMaxMs,
                config.downloadErrorWebExceptionSleepMultiplicator),

            HttpErrorFamily.JsonException => new HttpRetrySettings(
                config.downloadErrorJsonExceptionMaxTries,
                config.downloadErrorJsonExceptionSleepInitialMs,
                config.downloadErrorJsonExceptionSleepMaxMs,
                config.downloadErrorJsonExceptionSleepMultiplicator),

            HttpErrorFamily.OtherException => new HttpRetrySettings(
                config.downloadErrorOtherExceptionMaxTries,
                config.downloadErrorOtherExceptionSleepInitialMs,
                config.downloadErrorOtherExceptionSleepMaxMs,
                config.downloadErrorOtherExceptionSleepMultiplicator),

            HttpErrorFamily.InternetDownOnDownload => new HttpRetrySettings(
                config.internetDownOnDownloadMaxTries,
                config.internetDownOnDownloadSleepInitialMs,
                config.internetDownOnDownloadSleepMaxMs,
                config.internetDownOnDownloadSleepMultiplicator),

            HttpErrorFamily.NameResolutionFailure => new HttpRetrySettings(
                config.nameResolutionFailureMaxTries,
                config.nameResolutionFailureSleepInitialMs,
                config.nameResolutionFailureSleepMaxMs,
                config.nameResolutionFailureSleepMultiplicator),

            _ => throw new DraritixSystemException(owner, executionOptions, "itgenoda872",
                $"No retry settings are known for error family '{classification.Family}'.")
        };
    }
}
