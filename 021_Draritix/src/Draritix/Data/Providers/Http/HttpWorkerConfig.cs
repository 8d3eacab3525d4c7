/*
 * Holds the retry, timeout, URL length, cache, error-ignore and error-simulation settings that one
 * provider hands to the HTTP worker. The constructor copies each overridable Default member into a
 * public field or property. A derived class that overrides a Default therefore changes the
 * starting value for every instance it creates, and later writes change only that one instance.
 * Retry settings come in groups of four per error kind: maximum tries, initial sleep, maximum
 * sleep and multiplicator. GetCacheSettingsFromExecutionOptions combines the current cache values
 * with the execution options of one call.
 */
using Draritix.Basics;

namespace Draritix.Data.Providers.Http;

/// <summary>
/// Retry, timeout, URL length, cache and error simulation settings of the HTTP worker for one provider.
/// The Default members give the starting values; a provider changes them by deriving from this class
/// and overriding them, and its settings change the current values.
/// </summary>
public class HttpWorkerConfig
{
  /// <summary>
  /// Starts every setting at its default.
  /// </summary>
  public HttpWorkerConfig()
  {
    // The socket, IO, web and argument exception groups all take the general defaults. Unless a
    // provider overrides them, that is 10 tries, a 10 000 ms initial sleep, a 300 000 ms maximum
    // and a multiplicator of 2.
    downloadErrorSocketExceptionMaxTries = DefaultErrorMaxTries;
    downloadErrorSocketExceptionSleepInitialMs = DefaultErrorInitialSleepMs;
    downloadErrorSocketExceptionSleepMaxMs = DefaultErrorMaximumSleepMs;
    downloadErrorSocketExceptionSleepMultiplicator = DefaultErrorMultiplicator;
    downloadErrorIoExceptionMaxTries = DefaultErrorMaxTries;
    downloadErrorIoExceptionSleepInitialMs = DefaultErrorInitialSleepMs;
    downloadErrorIoExceptionSleepMaxMs = DefaultErrorMaximumSleepMs;
    downloadErrorIoExceptionSleepMultiplicator = DefaultErrorMultiplicator;
    downloadErrorWebExceptionMaxTries = DefaultErrorMaxTries;
    downloadErrorWebExceptionSleepInitialMs = DefaultErrorInitialSleepMs;
    downloadErrorWebExceptionSleepMaxMs = DefaultErrorMaximumSleepMs;
    downloadErrorWebExceptionSleepMultiplicator = DefaultErrorMultiplicator;
    downloadErrorArgumentExceptionMaxTries = DefaultErrorMaxTries;
    downloadErrorArgumentExceptionSleepInitialMs = DefaultErrorInitialSleepMs;
    downloadErrorArgumentExceptionSleepMaxMs = DefaultErrorMaximumSleepMs;
    downloadErrorArgumentExceptionSleepMultiplicator = DefaultErrorMultiplicator;
    // The JSON exception tries and sleeps come from DefaultJsonException members, which forward to
    // the invalid-JSON-on-GET defaults (1 try, 1000 ms, 10 000 ms). Its multiplicator still comes
    // from the general DefaultErrorMultiplicator.
    downloadErrorJsonExceptionMaxTries = DefaultJsonExceptionMaxTries;
    downloadErrorJsonExceptionSleepInitialMs = DefaultJsonExceptionSleepInitialMs;
    downloadErrorJsonExceptionSleepMaxMs = DefaultJsonExceptionSleepMaxMs;
    downloadErrorJsonExceptionSleepMultiplicator = DefaultErrorMultiplicator;
    // Other exceptions default to a single try, while their sleeps use the general defaults.
    downloadErrorOtherExceptionMaxTries = DefaultOtherExceptionMaxTries;
    downloadErrorOtherExceptionSleepInitialMs = DefaultErrorInitialSleepMs;
    downloadErrorOtherExceptionSleepMaxMs = DefaultErrorMaximumSleepMs;
    downloadErrorOtherExceptionSleepMultiplicator = DefaultErrorMultiplicator;
    // These four members are the ones the DownloadErrorRetry handlers of
    // HttpWorker.AttributeHandlers read and write. Their defaults are separate virtual members, so
    // overriding the general error defaults does not move them.
    downloadErrorTooManyRequestsMaxTries = DefaultTooManyRequestsErrorMaxTries;
    downloadErrorTooManyRequestsSleepInitialMs = DefaultTooManyRequestsErrorInitialSleepMs;
    downloadErrorTooManyRequestsSleepMaxMs = DefaultTooManyRequestsErrorMaximumSleepMs;
    downloadErrorTooManyRequestsSleepMultiplicator = DefaultTooManyRequestsErrorSleepMultiplicator;
    downloadErrorInternalServerErrorMaxTries = DefaultInternalServerErrorMaxTries;
    downloadErrorInternalServerErrorSleepInitialMs = DefaultInternalErrorSleepInitialMs;
    downloadErrorInternalServerErrorSleepMaxMs = DefaultInternalErrorSleepMaxMs;
    downloadErrorInternalServerErrorSleepMultiplicator = DefaultInternalErrorSleepMultiplicator;
    // Server-unavailable errors default to 30 tries, three times the general count, with the usual
    // 10 000 ms to 300 000 ms sleeps.
    downloadErrorServerUnavailableMaxTries = DefaultDownloadErrorServerUnavailableMaxTries;
    downloadErrorServerUnavailableSleepInitialMs = DefaultDownloadErrorServerUnavailableSleepInitialMs;
    downloadErrorServerUnavailableSleepMaxMs = DefaultDownloadErrorServerUnavailableSleepMaxMs;
    downloadErrorServerUnavailableSleepMultiplicator = DefaultDownloadErrorServerUnavailableSleepMultiplicator;
    // Bad gateway takes its try count (3) from its own default but its sleeps from the general
    // defaults.
    downloadErrorBadGatewayMaxTries = DefaultHttp502MaximumTries;
    downloadErrorBadGatewaySleepInitialMs = DefaultErrorInitialSleepMs;
    downloadErrorBadGatewaySleepMaxMs = DefaultErrorMaximumSleepMs;
    downloadErrorBadGatewaySleepMultiplicator = DefaultErrorMultiplicator;
    downloadErrorGatewayTimeoutMaxTries = DefaultErrorMaxTries;
    downloadErrorGatewayTimeoutSleepInitialMs = DefaultErrorInitialSleepMs;
    downloadErrorGatewayTimeoutSleepMaxMs = DefaultErrorMaximumSleepMs;
    downloadErrorGatewayTimeoutSleepMultiplicator = DefaultErrorMultiplicator;
    downloadErrorNetworkConnectTimeoutMaxTries = DefaultErrorMaxTries;
    downloadErrorNetworkConnectTimeoutSleepInitialMs = DefaultErrorInitialSleepMs;
    downloadErrorNetworkConnectTimeoutSleepMaxMs = DefaultErrorMaximumSleepMs;
    downloadErrorNetworkConnectTimeoutSleepMultiplicator = DefaultErrorMultiplicator;
    downloadError590MaxTries = DefaultHttp590MaximumTries;
    downloadError590SleepInitialMs = DefaultHttp590InitialSleepMs;
    downloadError590SleepMaxMs = DefaultHttp590MaximumSleepMs;
    downloadError590SleepMultiplicator = DefaultHttp590Multiplicator;
    downloadErrorRequestTimeoutMaxTries = DefaultErrorMaxTries;
    downloadErrorRequestTimeoutSleepInitialMs = DefaultErrorInitialSleepMs;
    downloadErrorRequestTimeoutSleepMaxMs = DefaultErrorMaximumSleepMs;
    downloadErrorRequestTimeoutSleepMultiplicator = DefaultErrorMultiplicator;
    downloadErrorTimeoutMaxTries = DefaultErrorMaxTries;
    // Timeouts keep the general try count but use shorter sleeps, 1000 ms initially and 30 000 ms
    // at most.
    downloadErrorTimeoutSleepInitialMs = DefaultErrorTimeoutInitialSleepMs;
    downloadErrorTimeoutSleepMaxMs = DefaultErrorTimeoutMaximumSleepMs;
    downloadErrorTimeoutSleepMultiplicator = DefaultErrorMultiplicator;
    downloadErrorUnknownMaxTries = DefaultErrorMaxTries;
    // The unknown-error sleeps come from DefaultErrorUnknown members, which forward to the general
    // ones, so overriding DefaultErrorInitialSleepMs also shifts these unless they are overridden
    // separately.
    downloadErrorUnknownSleepInitialMs = DefaultErrorUnknownInitialSleepMs;
    downloadErrorUnknownSleepMaxMs = DefaultErrorUnknownMaximumSleepMs;
    downloadErrorUnknownSleepMultiplicator = DefaultErrorMultiplicator;
    // Forbidden defaults to 2 tries. Its sleep defaults forward to the general ones in the same
    // way as the unknown-error group.
    downloadErrorForbiddenMaxTries = DefaultHttp403MaximumTries;
    downloadErrorForbiddenSleepInitialMs = DefaultHttp403InitialSleepMs;
    downloadErrorForbiddenSleepMaxMs = DefaultHttp403MaximumSleepMs;
    downloadErrorForbiddenSleepMultiplicator = DefaultHttp403Multiplicator;
    downloadErrorUnauthorizedMaxTries = DefaultHttp401MaximumTries;
    downloadErrorUnauthorizedSleepInitialMs = DefaultErrorInitialSleepMs;
    downloadErrorUnauthorizedSleepMaxMs = DefaultErrorMaximumSleepMs;
    downloadErrorUnauthorizedSleepMultiplicator = DefaultErrorMultiplicator;
    downloadErrorNotImplementedMaxTries = DefaultHttp501MaximumTries;
    downloadErrorNotImplementedSleepInitialMs = DefaultErrorInitialSleepMs;
    downloadErrorNotImplementedSleepMaxMs = DefaultErrorMaximumSleepMs;
    downloadErrorNotImplementedSleepMultiplicator = DefaultErrorMultiplicator;
    downloadErrorNotFoundMaxTries = DefaultNotFoundErrorMaxTries;
    downloadErrorNotFoundSleepInitialMs = DefaultErrorInitialSleepMs;
    downloadErrorNotFoundSleepMaxMs = DefaultErrorMaximumSleepMs;
    downloadErrorNotFoundSleepMultiplicator = DefaultErrorMultiplicator;
    downloadErrorUnprocessableEntityMaxTries = DefaultHttp422MaximumTries;
    downloadErrorUnprocessableEntitySleepInitialMs = DefaultErrorInitialSleepMs;
    downloadErrorUnprocessableEntitySleepMaxMs = DefaultErrorMaximumSleepMs;
    downloadErrorUnprocessableEntitySleepMultiplicator = DefaultErrorMultiplicator;
    // Bad request has its own, much shorter defaults: 3 tries, a 500 ms initial sleep and a 5000
    // ms maximum.
    downloadErrorBadRequestMaxTries = DefaultHttpBadRequestMaximumTries;
    downloadErrorBadRequestSleepInitialMs = DefaultHttpBadRequestInitialSleepMs;
    downloadErrorBadRequestSleepMaxMs = DefaultHttpBadRequestMaximumSleepMs;
    downloadErrorBadRequestSleepMultiplicator = DefaultHttpBadRequestMultiplicator;
    // The OAuth try count and maximum sleep come from constants, which a derived class cannot
    // override. The initial sleep and multiplicator follow the general virtual defaults.
    oauthExceptionMaxTries = DefaultOAuthExceptionMaxTries;
    oauthExceptionSleepInitialMs = DefaultErrorInitialSleepMs;
    oauthExceptionSleepMaxMs = DefaultOAuthExceptionSleepMaxMs;
    oauthExceptionSleepMultiplicator = DefaultErrorMultiplicator;
    invalidJsonOnGetMaxTries = DefaultInvalidJsonOnGetMaxTries;
    invalidJsonOnGetSleepInitialMs = DefaultInvalidJsonOnGetSleepInitialMs;
    invalidJsonOnGetSleepMaxMs = DefaultInvalidJsonOnGetSleepMaxMs;
    invalidJsonOnGetSleepMultiplicator = DefaultInvalidJsonOnGetSleepMultiplicator;
    invalidJsonOnPostMaxTries = DefaultInvalidJsonOnPostMaxTries;
    invalidJsonOnPostSleepInitialMs = DefaultInvalidJsonOnPostSleepInitialMs;
    invalidJsonOnPostSleepMaxMs = DefaultInvalidJsonOnPostSleepMaxMs;
    invalidJsonOnPostSleepMultiplicator = DefaultInvalidJsonOnPostSleepMultiplicator;
    internetDownOnDownloadMaxTries = DefaultInternetDownOnDownloadMaxTries;
    internetDownOnDownloadSleepInitialMs = DefaultInternetDownOnDownloadSleepInitialMs;
    internetDownOnDownloadSleepMaxMs = DefaultInternetDownOnDownloadSleepMaxMs;
    internetDownOnDownloadSleepMultiplicator = DefaultInternetDownOnDownloadSleepMultiplicator;
    // Name resolution failures default to 5 tries, with the initial and maximum sleep both at 5000
    // ms and a multiplicator of 1.
    nameResolutionFailureMaxTries = DefaultNameResolutionFailureMaxTries;
    nameResolutionFailureSleepInitialMs = DefaultNameResolutionFailureSleepInitialMs;
    nameResolutionFailureSleepMaxMs = DefaultNameResolutionFailureSleepMaxMs;
    nameResolutionFailureSleepMultiplicator = DefaultNameResolutionFailureSleepMultiplicator;
    // GET and POST timeouts both start at 60 000 ms, and their retry limits at 300 000 ms.
    HttpGetTimeoutMs = DefaultHttpGetTimeoutMs;
    HttpPostTimeoutMs = DefaultHttpPostTimeoutMs;
    HttpGetTimeoutMaxOnRetryMs = DefaultHttpGetTimeoutMaxOnRetryMs;
    HttpPostTimeoutMaxOnRetryMs = DefaultHttpPostTimeoutMaxOnRetryMs;
    // The body read timeout starts from a constant of HttpHelper, not from a literal in this
    // class.
    bodyReadTimeoutMs = DefaultBodyReadTimeoutMs;
    emptyAnswerIsErrorOnRead = DefaultEmptyAnswerIsErrorOnRead;
    // The disk cache defaults of this class and its providers depend on no context.
    UseHttpDiskCacheRead = GetHttpDiskCacheDefaultRead(null, null);
    // Passing null owner and options here means that an override of this method which dereferences
    // either argument throws during construction. Only HttpWorker.AttributeHandlers passes a real
    // context.
    UseHttpDiskCacheWrite = GetHttpDiskCacheDefaultWrite(null, null);
    // The memory cache defaults are plain properties without context, so nothing is passed.
    UseHttpMemoryCacheRead = HttpMemoryCacheDefaultRead;
    UseHttpMemoryCacheWrite = UseHttpMemoryCacheWriteDefault;
    // Both maximum ages start as null unless a provider overrides their defaults.
    RetrieveFromHttpDiskCacheMaxAgeSec = RetrieveFromHttpDiskCacheMaxAgeSecDefault;
    RetrieveFromHttpMemoryCacheMaxAgeSec = RetrieveFromHttpMemoryCacheMaxAgeSecDefault;
    // Every ignore flag starts false with the defaults shown here.
    IgnoreHttp400Errors = IgnoreHttp400ErrorsDefault;
    IgnoreHttp401Errors = IgnoreHttp401ErrorsDefault;
    IgnoreHttp402Errors = IgnoreHttp402ErrorsDefault;
    IgnoreHttp403Errors = IgnoreHttp403ErrorsDefault;
    IgnoreHttp404Errors = IgnoreHttp404ErrorsDefault;
    IgnoreHttp422Errors = IgnoreHttp422ErrorsDefault;
    IgnoreHttp429Errors = IgnoreHttp429ErrorsDefault;
    IgnoreHttp500Errors = IgnoreHttp500ErrorsDefault;
    IgnoreHttp502Errors = IgnoreHttp502ErrorsDefault;
    IgnoreHttp503Errors = IgnoreHttp503ErrorsDefault;
  }

  #region Defaults
  /// <summary>
  /// Tries of a request refused for an expired OAuth token: the first one and the one after the
  /// token is renewed.
  /// </summary>
  public const int DefaultOAuthExceptionMaxTries = 2;
  /// <summary>
  /// 5 * 60 * 1000 = 300 000 ms. As a const it is fixed at compile time and is the same for every
  /// provider.
  /// </summary>
  public const long DefaultOAuthExceptionSleepMaxMs = 5 * 60 * 1000; // 5 minutes.

  /// <summary>
  /// The constructor reads these virtual members. In C# a virtual call made from a base constructor
  /// runs the derived override before the derived constructor body, so an override must not rely on
  /// state that the derived constructor sets.
  /// </summary>
  public virtual int DefaultErrorMaxTries => 10;
  /// <summary>
  /// 10 * 1000 = 10 000 ms for the first sleep.
  /// </summary>
  public virtual long DefaultErrorInitialSleepMs => 10 * 1000;
  public virtual long DefaultErrorMaximumSleepMs => 5 * 60 * 1000; // 5 minutes.
  public virtual double DefaultErrorMultiplicator => 2;
  public virtual long DefaultErrorTimeoutInitialSleepMs => 1 * 1000;
  public virtual long DefaultErrorTimeoutMaximumSleepMs => 30 * 1000;
  /// <summary>
  /// Forwarding to the general defaults means that overriding only DefaultErrorInitialSleepMs or
  /// DefaultErrorMaximumSleepMs also changes the unknown-error sleeps.
  /// </summary>
  public virtual long DefaultErrorUnknownInitialSleepMs => DefaultErrorInitialSleepMs;
  public virtual long DefaultErrorUnknownMaximumSleepMs => DefaultErrorMaximumSleepMs;
  /// <summary>
  /// These three forward to the invalid-JSON-on-GET defaults, so overriding those also changes the
  /// JSON exception group.
  /// </summary>
  public virtual int DefaultJsonExceptionMaxTries => DefaultInvalidJsonOnGetMaxTries;
  public virtual long DefaultJsonExceptionSleepInitialMs => DefaultInvalidJsonOnGetSleepInitialMs;
  public virtual long DefaultJsonExceptionSleepMaxMs => DefaultInvalidJsonOnGetSleepMaxMs;
  /// <summary>
  /// One try by default.
  /// </summary>
  public virtual int DefaultOtherExceptionMaxTries => 1;
  /// <summary>
  /// The same numbers as the general defaults, but kept as separate members so that providers can
  /// tune too-many-requests handling on its own.
  /// </summary>
  public virtual int DefaultTooManyRequestsErrorMaxTries => 10;
  public virtual long DefaultTooManyRequestsErrorInitialSleepMs => 10 * 1000;
  public virtual long DefaultTooManyRequestsErrorMaximumSleepMs => 5 * 60 * 1000; // 5 minutes.
  public virtual double DefaultTooManyRequestsErrorSleepMultiplicator => 2;
  public virtual int DefaultInternalServerErrorMaxTries => 10;
  public virtual long DefaultInternalErrorSleepInitialMs => 10 * 1000;
  public virtual long DefaultInternalErrorSleepMaxMs => 5 * 60 * 1000; // 5 minutes.
  public virtual double DefaultInternalErrorSleepMultiplicator => 2;
  /// <summary>
  /// 30 tries, the highest try count among these defaults.
  /// </summary>
  public virtual int DefaultDownloadErrorServerUnavailableMaxTries => 30;
  public virtual long DefaultDownloadErrorServerUnavailableSleepInitialMs => 10 * 1000;
  public virtual long DefaultDownloadErrorServerUnavailableSleepMaxMs => 5 * 60 * 1000; // 5 minutes.
  public virtual double DefaultDownloadErrorServerUnavailableSleepMultiplicator => 2;
  public virtual int DefaultHttp590MaximumTries => 10;
  public virtual long DefaultHttp590InitialSleepMs => 10 * 1000;
  public virtual long DefaultHttp590MaximumSleepMs => 5 * 60 * 1000; // 5 minutes.
  public virtual double DefaultHttp590Multiplicator => 2;
  /// <summary>
  /// 500 ms growing to at most 5000 ms, far shorter than the general 10 000 ms to 300 000 ms.
  /// </summary>
  public virtual int DefaultHttpBadRequestMaximumTries => 3;
  public virtual long DefaultHttpBadRequestInitialSleepMs => 500;
  public virtual long DefaultHttpBadRequestMaximumSleepMs => 5 * 1000; // 5 seconds.
  public virtual double DefaultHttpBadRequestMultiplicator => 2;
  /// <summary>
  /// One try for 401, and for 501 and not-found below.
  /// </summary>
  public virtual int DefaultHttp401MaximumTries => 1;
  public virtual int DefaultHttp403MaximumTries => 2;
  /// <summary>
  /// These three forward to the general defaults, so 403 follows any override of those unless they
  /// are overridden themselves.
  /// </summary>
  public virtual long DefaultHttp403InitialSleepMs => DefaultErrorInitialSleepMs;
  public virtual long DefaultHttp403MaximumSleepMs => DefaultErrorMaximumSleepMs;
  public virtual double DefaultHttp403Multiplicator => DefaultErrorMultiplicator;
  public virtual int DefaultHttp422MaximumTries => 3;
  public virtual int DefaultHttp501MaximumTries => 1;
  public virtual int DefaultHttp502MaximumTries => 3;
  public virtual int DefaultNotFoundErrorMaxTries => 1;
  /// <summary>
  /// The invalid-JSON defaults for GET and POST are identical but separate, so each can be
  /// overridden on its own.
  /// </summary>
  public virtual int DefaultInvalidJsonOnGetMaxTries => 1;
  public virtual long DefaultInvalidJsonOnGetSleepInitialMs => 1000;
  public virtual long DefaultInvalidJsonOnGetSleepMaxMs => 10 * 1000;
  public virtual double DefaultInvalidJsonOnGetSleepMultiplicator => 2;
  public virtual int DefaultInvalidJsonOnPostMaxTries => 1;
  public virtual long DefaultInvalidJsonOnPostSleepInitialMs => 1000;
  public virtual long DefaultInvalidJsonOnPostSleepMaxMs => 10 * 1000;
  public virtual double DefaultInvalidJsonOnPostSleepMultiplicator => 2;
  public virtual int DefaultInternetDownOnDownloadMaxTries => 10;
  public virtual long DefaultInternetDownOnDownloadSleepInitialMs => 10 * 1000;
  public virtual long DefaultInternetDownOnDownloadSleepMaxMs => 5 * 60 * 1000; // 5 minutes.
  public virtual double DefaultInternetDownOnDownloadSleepMultiplicator => 2;
  /// <summary>
  /// Both sleeps are 5000 ms and the multiplicator is 1.
  /// </summary>
  public virtual int DefaultNameResolutionFailureMaxTries => 5;
  public virtual long DefaultNameResolutionFailureSleepInitialMs => 5 * 1000;
  public virtual long DefaultNameResolutionFailureSleepMaxMs => 5 * 1000; // 5 seconds.
  public virtual double DefaultNameResolutionFailureSleepMultiplicator => 1;
  /// <summary>
  /// 60 * 1000 = 60 000 ms for each first request.
  /// </summary>
  public virtual long DefaultHttpGetTimeoutMs => 60 * 1000;
  public virtual long DefaultHttpPostTimeoutMs => 60 * 1000;
  /// <summary>
  /// 5 * 60 * 1000 = 300 000 ms, the retry limit for GET and POST timeouts.
  /// </summary>
  public virtual long DefaultHttpGetTimeoutMaxOnRetryMs => 5 * 60 * 1000; // 5 minutes.
  public virtual long DefaultHttpPostTimeoutMaxOnRetryMs => 5 * 60 * 1000; // 5 minutes.
  /// <summary>
  /// Tied to HttpHelper so that the default follows that constant.
  /// </summary>
  public virtual long DefaultBodyReadTimeoutMs => HttpHelper.BodyReadInactivityTimeoutMs;
  public virtual bool DefaultEmptyAnswerIsErrorOnRead => false;

  /// <summary>
  /// Longest URL the service accepts; the worker refuses a longer one.
  /// </summary>
  public virtual int GetDefaultMaxAcceptedUrlLength() => 8000;

  /// <summary>
  /// Longest URL the worker aims for when it can split a request.
  /// </summary>
  public virtual int GetDefaultMaxDesiredUrlLength() => 2000;

  /// <summary>
  /// The disk cache defaults receive owner and executionOptions, so an override can decide by
  /// context. Both return true here.
  /// </summary>
  public virtual bool GetHttpDiskCacheDefaultRead(GlobalState owner, ExecutionOptions executionOptions) => true;
  public virtual bool GetHttpDiskCacheDefaultWrite(GlobalState owner, ExecutionOptions executionOptions) => true;
  /// <summary>
  /// Memory cache reads and writes are on by default.
  /// </summary>
  public virtual bool HttpMemoryCacheDefaultRead => true;
  public virtual bool UseHttpMemoryCacheWriteDefault => true;
  /// <summary>
  /// Null means no maximum age of its own. GetCacheSettingsFromExecutionOptions falls back to the
  /// execution options' value only when that value is null.
  /// </summary>
  public virtual int? RetrieveFromHttpDiskCacheMaxAgeSecDefault => null;
  public virtual int? RetrieveFromHttpMemoryCacheMaxAgeSecDefault => null;

  /// <summary>
  /// Whether answers stored in the disk cache are encrypted; off for public data.
  /// </summary>
  public virtual bool EncryptHttpDiskCache => true;

  /// <summary>
  /// Each ignore default is false, and the constructor copies them into the matching ignore
  /// properties.
  /// </summary>
  public virtual bool IgnoreHttp400ErrorsDefault => false;
  public virtual bool IgnoreHttp401ErrorsDefault => false;
  public virtual bool IgnoreHttp402ErrorsDefault => false;
  public virtual bool IgnoreHttp403ErrorsDefault => false;
  public virtual bool IgnoreHttp404ErrorsDefault => false;
  public virtual bool IgnoreHttp422ErrorsDefault => false;
  public virtual bool IgnoreHttp429ErrorsDefault => false;
  public virtual bool IgnoreHttp500ErrorsDefault => false;
  public virtual bool IgnoreHttp502ErrorsDefault => false;
  public virtual bool IgnoreHttp503ErrorsDefault => false;
  #endregion Defaults

  #region Retries
  /// <summary>
  /// The retry members are public mutable fields, not properties, so any holder of the config can
  /// change them directly. Tries are int, sleeps long in milliseconds and multiplicators double.
  /// </summary>
  public int downloadErrorSocketExceptionMaxTries;
  public long downloadErrorSocketExceptionSleepInitialMs;
  public long downloadErrorSocketExceptionSleepMaxMs;
  public double downloadErrorSocketExceptionSleepMultiplicator;
  public int downloadErrorIoExceptionMaxTries;
  public long downloadErrorIoExceptionSleepInitialMs;
  public long downloadErrorIoExceptionSleepMaxMs;
  public double downloadErrorIoExceptionSleepMultiplicator;
  public int downloadErrorWebExceptionMaxTries;
  public long downloadErrorWebExceptionSleepInitialMs;
  public long downloadErrorWebExceptionSleepMaxMs;
  public double downloadErrorWebExceptionSleepMultiplicator;
  public int downloadErrorArgumentExceptionMaxTries;
  public long downloadErrorArgumentExceptionSleepInitialMs;
  public long downloadErrorArgumentExceptionSleepMaxMs;
  public double downloadErrorArgumentExceptionSleepMultiplicator;
  public int downloadErrorJsonExceptionMaxTries;
  public long downloadErrorJsonExceptionSleepInitialMs;
  public long downloadErrorJsonExceptionSleepMaxMs;
  public double downloadErrorJsonExceptionSleepMultiplicator;
  public int downloadErrorOtherExceptionMaxTries;
  public long downloadErrorOtherExceptionSleepInitialMs;
  public long downloadErrorOtherExceptionSleepMaxMs;
  public double downloadErrorOtherExceptionSleepMultiplicator;
  /// <summary>
  /// HttpWorker.AttributeHandlers reads and writes this group through its DownloadErrorRetry
  /// handlers.
  /// </summary>
  public int downloadErrorTooManyRequestsMaxTries;
  public long downloadErrorTooManyRequestsSleepInitialMs;
  public long downloadErrorTooManyRequestsSleepMaxMs;
  public double downloadErrorTooManyRequestsSleepMultiplicator;
  public int downloadErrorInternalServerErrorMaxTries;
  public long downloadErrorInternalServerErrorSleepInitialMs;
  public long downloadErrorInternalServerErrorSleepMaxMs;
  public double downloadErrorInternalServerErrorSleepMultiplicator;
  public int downloadErrorServerUnavailableMaxTries;
  public long downloadErrorServerUnavailableSleepInitialMs;
  public long downloadErrorServerUnavailableSleepMaxMs;
  public double downloadErrorServerUnavailableSleepMultiplicator;
  public int downloadErrorBadGatewayMaxTries;
  public long downloadErrorBadGatewaySleepInitialMs;
  public long downloadErrorBadGatewaySleepMaxMs;
  public double downloadErrorBadGatewaySleepMultiplicator;
  public int downloadErrorGatewayTimeoutMaxTries;
  public long downloadErrorGatewayTimeoutSleepInitialMs;
  public long downloadErrorGatewayTimeoutSleepMaxMs;
  public double downloadErrorGatewayTimeoutSleepMultiplicator;
  public int downloadErrorNetworkConnectTimeoutMaxTries;
  public long downloadErrorNetworkConnectTimeoutSleepInitialMs;
  public long downloadErrorNetworkConnectTimeoutSleepMaxMs;
  public double downloadErrorNetworkConnectTimeoutSleepMultiplicator;
  public int downloadError590MaxTries;
  public long downloadError590SleepInitialMs;
  public long downloadError590SleepMaxMs;
  public double downloadError590SleepMultiplicator;
  public int downloadErrorRequestTimeoutMaxTries;
  public long downloadErrorRequestTimeoutSleepInitialMs;
  public long downloadErrorRequestTimeoutSleepMaxMs;
  public double downloadErrorRequestTimeoutSleepMultiplicator;
  public int downloadErrorTimeoutMaxTries;
  public long downloadErrorTimeoutSleepInitialMs;
  public long downloadErrorTimeoutSleepMaxMs;
  public double downloadErrorTimeoutSleepMultiplicator;
  public int downloadErrorUnknownMaxTries;
  public long downloadErrorUnknownSleepInitialMs;
  public long downloadErrorUnknownSleepMaxMs;
  public double downloadErrorUnknownSleepMultiplicator;
  public int downloadErrorForbiddenMaxTries;
  public long downloadErrorForbiddenSleepInitialMs;
  public long downloadErrorForbiddenSleepMaxMs;
  public double downloadErrorForbiddenSleepMultiplicator;
  public int downloadErrorUnauthorizedMaxTries;
  public long downloadErrorUnauthorizedSleepInitialMs;
  public long downloadErrorUnauthorizedSleepMaxMs;
  public double downloadErrorUnauthorizedSleepMultiplicator;
  public int downloadErrorNotImplementedMaxTries;
  public long downloadErrorNotImplementedSleepInitialMs;
  public long downloadErrorNotImplementedSleepMaxMs;
  public double downloadErrorNotImplementedSleepMultiplicator;
  public int downloadErrorNotFoundMaxTries;
  public long downloadErrorNotFoundSleepInitialMs;
  public long downloadErrorNotFoundSleepMaxMs;
  public double downloadErrorNotFoundSleepMultiplicator;
  public int downloadErrorUnprocessableEntityMaxTries;
  public long downloadErrorUnprocessableEntitySleepInitialMs;
  public long downloadErrorUnprocessableEntitySleepMaxMs;
  public double downloadErrorUnprocessableEntitySleepMultiplicator;
  public int downloadErrorBadRequestMaxTries;
  public long downloadErrorBadRequestSleepInitialMs;
  public long downloadErrorBadRequestSleepMaxMs;
  public double downloadErrorBadRequestSleepMultiplicator;
  /// <summary>
  /// HttpWorker.AttributeHandlers exposes all four OAuth members with getters and setters.
  /// </summary>
  public int oauthExceptionMaxTries;
  public long oauthExceptionSleepInitialMs;
  public long oauthExceptionSleepMaxMs;
  public double oauthExceptionSleepMultiplicator;
  public int invalidJsonOnGetMaxTries;
  public long invalidJsonOnGetSleepInitialMs;
  public long invalidJsonOnGetSleepMaxMs;
  public double invalidJsonOnGetSleepMultiplicator;
  public int invalidJsonOnPostMaxTries;
  public long invalidJsonOnPostSleepInitialMs;
  public long invalidJsonOnPostSleepMaxMs;
  public double invalidJsonOnPostSleepMultiplicator;
  public int internetDownOnDownloadMaxTries;
  public long internetDownOnDownloadSleepInitialMs;
  public long internetDownOnDownloadSleepMaxMs;
  public double internetDownOnDownloadSleepMultiplicator;
  public int nameResolutionFailureMaxTries;
  public long nameResolutionFailureSleepInitialMs;
  public long nameResolutionFailureSleepMaxMs;
  public double nameResolutionFailureSleepMultiplicator;
  #endregion Retries

  #region Timeouts and URL length
  /// <summary>
  /// The timeouts are auto-properties in milliseconds, set from their Default members in the
  /// constructor.
  /// </summary>
  public long HttpGetTimeoutMs { get; set; }
  public long HttpPostTimeoutMs { get; set; }
  public long HttpGetTimeoutMaxOnRetryMs { get; set; }
  public long HttpPostTimeoutMaxOnRetryMs { get; set; }
  /// <summary>
  /// Fields, like the retry members; both are set in the constructor from their Default members.
  /// </summary>
  public long bodyReadTimeoutMs;
  public bool emptyAnswerIsErrorOnRead;

  /// <summary>
  /// Set through the provider setting; null until then.
  /// </summary>
  public int? MaxAcceptedUrlLength { get; set; }
  /// <summary>
  /// Null until a value is set. The Defaulted properties below fill in the default when it is read.
  /// </summary>
  public int? MaxDesiredUrlLength { get; set; }
  /// <summary>
  /// The fallback is evaluated on every read, not stored. For example, with MaxAcceptedUrlLength
  /// null this gives 8000, or a provider's override of the method; after setting it to 4000 it
  /// gives 4000; setting it back to null restores the default.
  /// </summary>
  public int MaxAcceptedUrlLengthDefaulted => MaxAcceptedUrlLength ?? GetDefaultMaxAcceptedUrlLength();
  public int MaxDesiredUrlLengthDefaulted => MaxDesiredUrlLength ?? GetDefaultMaxDesiredUrlLength();
  #endregion Timeouts and URL length

  #region Caches
  /// <summary>
  /// These are the current switches, started from the virtual defaults. A cache is used only when
  /// the execution options allow it too.
  /// </summary>
  public bool UseHttpDiskCacheRead { get; set; }
  public bool UseHttpDiskCacheWrite { get; set; }
  /// <summary>
  /// Null leaves compression unspecified. GetCacheSettingsFromExecutionOptions turns a value into a
  /// flag: 6 gives true, 0 or a negative number gives false, and null stays null.
  /// </summary>
  public int? HttpDiskCacheCompressionLevel { get; set; }
  public bool HttpDiskCacheIgnoreWriteErrors { get; set; }
  public int? RetrieveFromHttpDiskCacheMaxAgeSec { get; set; }
  /// <summary>
  /// No default is set, so both directories start as null.
  /// </summary>
  public string UserHttpDiskCacheDirectory { get; set; }
  public string PublicHttpDiskCacheDirectory { get; set; }
  public bool UseHttpMemoryCacheRead { get; set; }
  public bool UseHttpMemoryCacheWrite { get; set; }
  public int? HttpMemoryCacheCompressionLevel { get; set; }
  public int? RetrieveFromHttpMemoryCacheMaxAgeSec { get; set; }

  /// <summary>
  /// Cache settings of one call: a cache is read or written only when both the execution options and these settings allow
  /// it; the maximum ages of the execution options win over these; folders and prefix come from the execution options.
  /// </summary>
  public CacheSettings GetCacheSettingsFromExecutionOptions(GlobalState owner, ExecutionOptions executionOptions, bool isPublicDataSource)
  {
    // The CacheSettings arguments are positional, so their order must match that constructor. Each
    // read and write flag is an AND, so, for example, options that allow memory reads with
    // UseHttpMemoryCacheRead false give false. For maximum ages the options win when not null:
    // options 60 and config 3600 give 60, options null and config 3600 give 3600. The store
    // maximum age comes from the options alone. executionOptions is dereferenced directly, so null
    // throws. The result is merged through CloneAndMerge as a temporary cache type.
    return new CacheSettings(
        executionOptions.RetrieveFromHttpMemoryCache && UseHttpMemoryCacheRead,
        executionOptions.StoreInHttpMemoryCache && UseHttpMemoryCacheWrite,
        executionOptions.RetrieveFromHttpMemoryCacheMaxAgeSec ?? RetrieveFromHttpMemoryCacheMaxAgeSec,
        executionOptions.RetrieveFromDiskCache && UseHttpDiskCacheRead,
        executionOptions.StoreInDiskCache && UseHttpDiskCacheWrite,
        executionOptions.RetrieveFromDiskCacheMaxAgeSec ?? RetrieveFromHttpDiskCacheMaxAgeSec,
        executionOptions.StoreAnswerInDiskCacheMaxAgeSec,
        EncryptHttpDiskCache,
        UserHttpDiskCacheDirectory,
        null,
        HttpDiskCacheCompressionLevel is null ? null : HttpDiskCacheCompressionLevel > 0,
        isPublicDataSource)
      .CloneAndMerge(owner, executionOptions, CacheType.Temporary, isPublicDataSource);
  }
  #endregion Caches

  #region Errors to ignore or simulate
  /// <summary>
  /// Set from their Default members in the constructor. A derived class changes the start values
  /// through those members.
  /// </summary>
  public bool IgnoreHttp400Errors { get; set; }
  public bool IgnoreHttp401Errors { get; set; }
  public bool IgnoreHttp402Errors { get; set; }
  public bool IgnoreHttp403Errors { get; set; }
  public bool IgnoreHttp404Errors { get; set; }
  public bool IgnoreHttp422Errors { get; set; }
  public bool IgnoreHttp429Errors { get; set; }
  public bool IgnoreHttp500Errors { get; set; }
  public bool IgnoreHttp502Errors { get; set; }
  public bool IgnoreHttp503Errors { get; set; }

  /// <summary>
  /// The constructor assigns none of the simulation members, so every flag starts false and every
  /// percentage 0. Percentages are ushort, so they cannot be negative.
  /// </summary>
  public bool SimulateHttp400Errors { get; set; }
  public ushort SimulateHttp400Percentage { get; set; }
  public bool SimulateHttp401Errors { get; set; }
  public ushort SimulateHttp401Percentage { get; set; }
  public bool SimulateHttp403Errors { get; set; }
  public ushort SimulateHttp403Percentage { get; set; }
  public bool SimulateHttp408Errors { get; set; }
  public ushort SimulateHttp408Percentage { get; set; }
  public bool SimulateHttp429Errors { get; set; }
  public ushort SimulateHttp429Percentage { get; set; }
  public bool SimulateHttp500Errors { get; set; }
  public ushort SimulateHttp500Percentage { get; set; }
  public bool SimulateHttp502Errors { get; set; }
  public ushort SimulateHttp502Percentage { get; set; }
  public bool SimulateHttp503Errors { get; set; }
  public ushort SimulateHttp503Percentage { get; set; }
  public bool SimulateHttp504Errors { get; set; }
  public ushort SimulateHttp504Percentage { get; set; }
  public bool SimulateHttp522Errors { get; set; }
  public ushort SimulateHttp522Percentage { get; set; }
  public bool SimulateHttp524Errors { get; set; }
  public ushort SimulateHttp524Percentage { get; set; }
  /// <summary>
  /// Timeout and protocol simulation are the two switches that are not tied to a single HTTP status
  /// code.
  /// </summary>
  public bool SimulateHttpTimeoutErrors { get; set; }
  public ushort SimulateHttpTimeoutPercentage { get; set; }
  public bool SimulateHttpProtocolErrors { get; set; }
  public ushort SimulateHttpProtocolPercentage { get; set; }
  #endregion Errors to ignore or simulate
}
