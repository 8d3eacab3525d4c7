using System;
using System.Collections.Concurrent;
using System.Net;
using System.Security.Cryptography.X509Certificates;

using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.Http
{
    /// <summary>
    /// Base class for data providers that retrieve data over HTTP.
    /// </summary>
    public abstract partial class HttpBasedProvider :
        GenericConnectionDataProvider, IHttpBasedProvider
    {
        private const int jbm = 256;
        private int errorJsonExceptionMaxTries;
        private long errorJsonExceptionSleepInitialMs;
        private long errorJsonExceptionSleepMaxMs;
        private double errorJsonExceptionSleepMultiplicator;
        private DateTime jfs;
        private long jfv;
        private double jfw;
        private int errorOAuthExceptionMaxTries = 2;
        private long errorInternalServerErrorSleepInitialMs = 10 * 1000;
        private long errorServerUnavailableSleepInitialMs = 10 * 1000;
        private long errorBadRequestSleepInitialMs = 500;
        private long errorUnprocessableEntitySleepInitialMs = 10 * 1000;
        private long errorBadGatewaySleepInitialMs = 10 * 1000;
        private long errorGatewayTimeoutSleepInitialMs = 10 * 1000;
        private long errorForbiddenSleepInitialMs = 10 * 1000;
        private long errorUnauthorizedSleepInitialMs = 10 * 1000;
        private long errorNotImplementedSleepInitialMs = 10 * 1000;
        private long errorNotFoundSleepInitialMs = 10 * 1000;
        private long errorInternalServerErrorSleepMaxMs = 5 * 60 * 1000;
        private long errorServerUnavailableSleepMaxMs = 5 * 60 * 1000;
        private long errorBadGatewaySleepMaxMs = 5 * 60 * 1000;
        private long errorBadRequestSleepMaxMs = 5 * 1000;
        private long errorUnprocessableEntitySleepMaxMs = 5 * 60 * 1000;
        private long errorGatewayTimeoutSleepMaxMs = 5 * 60 * 1000;
        private long errorForbiddenSleepMaxMs = 5 * 60 * 1000;
        private long errorRequestTimeoutSleepMaxMs = 5 * 60 * 1000;
        private long errorTimeoutSleepMaxMs = 30 * 1000;
        private long errorUnauthorizedSleepMaxMs = 5 * 60 * 1000;
        private long errorNotImplementedSleepMaxMs = 5 * 60 * 1000;
        private long errorNotFoundSleepMaxMs = 5 * 60 * 1000;
        private double errorServerUnavailableSleepMultiplicator = 2;
        private double errorBadGatewaySleepMultiplicator = 2;
        private double errorBadRequestSleepMultiplicator = 2;
        private double errorUnprocessableEntitySleepMultiplicator = 2;
        private double errorGatewayTimeoutSleepMultiplicator = 2;
        private double errorForbiddenSleepMultiplicator = 2;
        private double errorRequestTimeoutSleepMultiplicator = 2;
        private double errorTimeoutSleepMultiplicator = 2;
        private double errorUnauthorizedSleepMultiplicator = 2;
        private double errorNotImplementedSleepMultiplicator = 2;
        private double errorNotFoundSleepMultiplicator = 2;
        private int errorInternalServerErrorMaxTries = 10;
        private int errorServerUnavailableMaxTries = 30;
        private int errorBadGatewayMaxTries = 3;
        private int errorBadRequestMaxTries = 3;

        /// <summary>
        ///     Called to get the error instructions relative to the current data provider for an HTTP web response.
        /// </summary>
        /// <param name="owner">
        /// Context in which the request is executed.
        /// </param>
        /// <param name="executionOptions">
        /// Options for SQL execution.
        /// </param>
        /// <param name="sqlExecutionStep">
        /// SQL execution step.
        /// </param>
        /// <param name="htmlText">
        /// Raw HTML code not yet parsed.
        /// </param>
        /// <param name="objectDefinition">
        /// Object definition.
        /// </param>
        /// <param name="queryObject">
        /// Object for which the query is executed.
        /// </param>
        /// <param name="partitionCode">
        /// Code of the partition to use.
        /// </param>
        /// <param name="httpWebResponse">
        /// Comprehensive description of HTTP response.
        /// </param>
        /// <param name="parameters">
        /// Parameters.
        /// </param>
        /// <param name="url">
        /// URL to request.
        /// </param>
        /// <param name="occurredUtc">
        /// Moment the error occurred.
        /// </param>
        /// <returns>
        /// The error information.
        /// </returns>
        public abstract ODataErrorProcessingInstructions GetErrorFromResponseContent(
            Basics.GlobalState  owner                 ,
            Basics.ExecutionOptions   executionOptions          ,
            SqlExecutionStep    sqlExecutionStep      ,
            string              htmlText              ,
            ObjectDefinition    objectDefinition      ,
            QueryObject         queryObject           ,
            string              partitionCode         ,
            HttpWebResponsePayload httpWebResponse       ,
            ParameterList       parameters            ,
            string              url                   ,
            DateTime            occurredUtc
        );

        /// <summary>
        /// Gets a value indicating whether oauth authentication is enabled.
        /// </summary>
        public virtual bool SupportsOAuthAuthentication => false;

        protected int oauthExceptionMaxTries
        {
            get
            {
                return errorOAuthExceptionMaxTries;
            }
            set
            {
                errorOAuthExceptionMaxTries = value;
            }
        }


        /// <summary>
        /// The maximum number of tries a query may fail.
        /// </summary>
        protected virtual int DefaultErrorMaxTries => 10;

        /// <summary>
        /// The maximum number of tries a query may fail.
        /// </summary>
        protected virtual int DefaultInternalServerErrorMaxTries => 10;

        /// <summary>
        /// The maximum number of tries a query may not found.
        /// </summary>
        protected virtual int DefaultNotFoundErrorMaxTries => 1;

        /// <summary>
        /// The maximum number of tries a query may fail.
        /// </summary>
        protected virtual int DefaultTooManyRequestsErrorMaxTries => 10;

        /// <summary>
        /// The maximum number of tries a query may fail.
        /// </summary>
        protected virtual int DefaultDownloadErrorServerUnavailableMaxTries => 30;

        /// <summary>
        /// The maximum number of tries a query may fail.
        /// </summary>
        protected virtual int DefaultInternetDownOnDownloadMaxTries => 10;

        /// <summary>
        /// The maximum number of tries a query may fail.
        /// </summary>
        protected virtual int DefaultNameResolutionFailureMaxTries => 5;

        protected long oauthExceptionSleepInitialMs
        {
            get;
            set;
        }

        protected long oauthExceptionSleepMaxMs
        {
            get;
            set;
        }

        protected double oauthExceptionSleepMultiplicator
        {
            get;
            set;
        }


        /// <summary>
        /// Default multiplication factor for sleep on subsequent query errors.
        /// </summary>
        protected virtual int DefaultErrorMultiplicator => 2;



        /// <summary>
        /// Default multiplication factor for sleep on subsequent query errors due to errors.
        /// </summary>
        protected virtual int DefaultTooManyRequestsErrorSleepMultiplicator => 2;

        /// <summary>
        /// Default multiplication factor for sleep on subsequent query errors due to download error server unavailable.
        /// </summary>
        protected virtual int DefaultDownloadErrorServerUnavailableSleepMultiplicator => 2;

        /// <summary>
        /// Defalt multiplication factor for sleep on subsequent query errors due to internal exceptions.
        /// </summary>
        protected virtual int DefaultInternalErrorSleepMultiplicator => 2;

        /// <summary>
        /// Default multiplicator for sleep on subsequent timeouts.
        /// </summary>
        protected virtual int DefaultInternetDownOnDownloadSleepMultiplicator => 2;

        /// <summary>
        /// Default multiplicator for sleep on subsequent name resolution failures.
        /// </summary>
        protected virtual int DefaultNameResolutionFailureSleepMultiplicator => 1;

        /// <summary>
        /// The matching defaults are a 10 s start, factor 2 and a 5 minute cap, so successive waits
        /// run 10, 20, 40, 80 and 160 s and then stay at 300 s. This is a double while
        /// DefaultInternetDownOnDownloadSleepMultiplicator is an int, so a fractional factor such
        /// as 1.5 fits here.
        /// </summary>
        protected double internetDownOnDownloadSleepMultiplicator
        {
            get;
            set;
        }

        protected int internetDownOnDownloadMaxTries
        {
            get;
            set;
        }

        protected long internetDownOnDownloadSleepInitialMs
        {
            get;
            set;
        }

        protected long internetDownOnDownloadSleepMaxMs
        {
            get;
            set;
        }

        /// <summary>
        /// The matching default factor is 1, and the default initial sleep equals the default cap
        /// at 5 s, so each name lookup failure waits a flat 5 s. A factor above 1 changes nothing
        /// unless the cap is raised too.
        /// </summary>
        protected double nameResolutionFailureSleepMultiplicator
        {
            get;
            set;
        }

        /// <summary>
        /// DefaultNameResolutionFailureMaxTries is 5, half the limit used for network outages, so
        /// lookup failures give up sooner.
        /// </summary>
        protected int nameResolutionFailureMaxTries
        {
            get;
            set;
        }

        protected long nameResolutionFailureSleepInitialMs
        {
            get;
            set;
        }

        protected long nameResolutionFailureSleepMaxMs
        {
            get;
            set;
        }

        /// <summary>
        /// Default initial sleep for query errors in milliseconds.
        /// </summary>
        protected virtual long DefaultErrorInitialSleepMs => 10 * 1000;

        /// <summary>
        /// Default initial sleep for query errors due to blocking server in milliseconds.
        /// </summary>
        protected virtual long DefaultTooManyRequestsErrorInitialSleepMs => 10 * 1000;

        /// <summary>
        /// Default initial sleep for downloads in milliseconds.
        /// </summary>
        protected virtual long DefaultDownloadErrorServerUnavailableSleepInitialMs => 10 * 1000;

        /// <summary>
        /// Default initial sleep for query errors due to internal errors in milliseconds.
        /// </summary>
        protected virtual long DefaultInternalErrorSleepInitialMs => 10 * 1000;

        /// <summary>
        /// Default initial sleep for subsequent timeouts (due to target/network) in milliseconds.
        /// </summary>
        protected virtual long DefaultInternetDownOnDownloadSleepInitialMs => 10 * 1000;

        /// <summary>
        /// Default initial sleep for name resolution failures.
        /// </summary>
        protected virtual long DefaultNameResolutionFailureSleepInitialMs => 5 * 1000;

        /// <summary>
        /// Maximum number of invalid JSON tries on HTTP GET.
        /// </summary>
        protected virtual int DefaultInvalidJsonOnGetMaxTries => 1;

        /// <summary>
        /// Default multiplication factor for sleep on invalid JSON on HTTP GET.
        /// </summary>
        protected virtual int DefaultInvalidJsonOnGetSleepMultiplicator => 2;

        /// <summary>
        /// Default initial sleep on invalid JSON on HTTP GET in milliseconds.
        /// </summary>
        protected virtual long DefaultInvalidJsonOnGetSleepInitialMs => 1000;

        /// <summary>
        /// Default max sleep on invalid JSON on HTTP GET in milliseconds.
        /// </summary>
        protected virtual long DefaultInvalidJsonOnGetSleepMaxMs => 10 * 1000;

        /// <summary>
        /// Maximum number of invalid JSON tries on HTTP POST.
        /// </summary>
        protected virtual int DefaultInvalidJsonOnPostMaxTries => 1;

        /// <summary>
        /// Default multiplication factor for sleep on invalid JSON on HTTP POST.
        /// </summary>
        protected virtual int DefaultInvalidJsonOnPostSleepMultiplicator => 2;

        /// <summary>
        /// Default initial sleep on invalid JSON on HTTP POST in milliseconds.
        /// </summary>
        protected virtual long DefaultInvalidJsonOnPostSleepInitialMs => 1000;

        /// <summary>
        /// Default max sleep on invalid JSON on HTTP POST in milliseconds.
        /// </summary>
        protected virtual long DefaultInvalidJsonOnPostSleepMaxMs => 10 * 1000;

        /// <summary>
        /// The GET defaults are 1 try, a 1 s start, factor 2 and a 10 s cap. If the try limit is
        /// raised, the waits run 1, 2, 4 and 8 s and then stay at 10 s.
        /// </summary>
        protected long invalidJsonOnGetSleepInitialMs
        {
            get;
            set;
        }

        protected long invalidJsonOnGetSleepMaxMs
        {
            get;
            set;
        }

        protected double invalidJsonOnGetSleepMultiplicator
        {
            get;
            set;
        }

        protected int invalidJsonOnGetMaxTries
        {
            get;
            set;
        }

        /// <summary>
        /// These are kept apart from the GET values so that reads and writes can be retried
        /// differently on an unparsable reply. The POST defaults are the same numbers as for GET.
        /// </summary>
        protected long invalidJsonOnPostSleepInitialMs
        {
            get;
            set;
        }

        protected long invalidJsonOnPostSleepMaxMs
        {
            get;
            set;
        }

        protected double invalidJsonOnPostSleepMultiplicator
        {
            get;
            set;
        }

        protected int invalidJsonOnPostMaxTries
        {
            get;
            set;
        }

        /// <summary>
        /// Socket, I/O, web, argument and other exceptions each keep their own four settings. One
        /// kind of exception can then be retried harder than another without touching the rest.
        /// </summary>
        protected int downloadErrorSocketExceptionMaxTries
        {
            get;
            set;
        }

        protected long downloadErrorSocketExceptionSleepInitialMs
        {
            get;
            set;
        }

        protected long downloadErrorSocketExceptionSleepMaxMs
        {
            get;
            set;
        }

        protected double downloadErrorSocketExceptionSleepMultiplicator
        {
            get;
            set;
        }

        protected int downloadErrorOtherExceptionMaxTries
        {
            get;
            set;
        }

        protected long downloadErrorOtherExceptionSleepInitialMs
        {
            get;
            set;
        }

        protected long downloadErrorOtherExceptionSleepMaxMs
        {
            get;
            set;
        }

        protected double downloadErrorOtherExceptionSleepMultiplicator
        {
            get;
            set;
        }

        protected int downloadErrorIoExceptionMaxTries
        {
            get;
            set;
        }

        protected long downloadErrorIoExceptionSleepInitialMs
        {
            get;
            set;
        }

        protected long downloadErrorIoExceptionSleepMaxMs
        {
            get;
            set;
        }

        protected double downloadErrorIoExceptionSleepMultiplicator
        {
            get;
            set;
        }

        protected int downloadErrorWebExceptionMaxTries
        {
            get;
            set;
        }

        protected long downloadErrorWebExceptionSleepInitialMs
        {
            get;
            set;
        }

        protected long downloadErrorWebExceptionSleepMaxMs
        {
            get;
            set;
        }

        protected double downloadErrorWebExceptionSleepMultiplicator
        {
            get;
            set;
        }

        protected int downloadErrorArgumentExceptionMaxTries
        {
            get;
            set;
        }

        protected long downloadErrorArgumentExceptionSleepInitialMs
        {
            get;
            set;
        }

        protected long downloadErrorArgumentExceptionSleepMaxMs
        {
            get;
            set;
        }

        protected double downloadErrorArgumentExceptionSleepMultiplicator
        {
            get;
            set;
        }

        /// <summary>
        /// Gets whether mandatory filters are added by default.
        /// </summary>
        protected virtual bool DefaultAddMandatoryFilters => false;

        /// <summary>
        /// Default maximum sleep for query errors in milliseconds.
        /// </summary>
        protected virtual long DefaultErrorMaximumSleepMs => 5 * 60 * 1000; // 5 minutes.

        /// <summary>
        /// Maximum number of tries on throttling downloads (you can't expect to wait eternally)
        /// </summary>
        protected virtual long DefaultTooManyRequestsErrorMaximumSleepMs => 5 * 60 * 1000; // 5 minutes.

        /// <summary>
        /// Maximum number of tries on throttling downloads (you can't expect to wait eternally)
        /// </summary>
        protected virtual long DefaultDownloadErrorServerUnavailableSleepMaxMs => 5 * 60 * 1000; // 5 minutes.

        /// <summary>
        /// Maximum number of tries on throttling downloads (you can't expect to wait eternally)
        /// </summary>
        protected virtual long DefaultInternalErrorSleepMaxMs => 5 * 60 * 1000; // 5 minutes.

        /// <summary>
        /// Maximum number of tries on throttling downloads (you can't expect to wait eternally)
        /// </summary>
        protected virtual long DefaultInternetDownOnDownloadSleepMaxMs => 5 * 60 * 1000; // 5 minutes.

        /// <summary>
        /// Maximum number of tries on throttling downloads (you can't expect to wait eternally)
        /// </summary>
        protected virtual long DefaultNameResolutionFailureSleepMaxMs => 5 * 1000; // 5 seconds.

        /// <summary>
        /// Each download error kind from here on has its own initial sleep, maximum sleep, factor
        /// and try limit. Changing one kind leaves the others as they are.
        /// </summary>
        protected long downloadErrorInternalServerErrorSleepInitialMs
        {
            get
            {
                return errorInternalServerErrorSleepInitialMs;
            }
            set
            {
                errorInternalServerErrorSleepInitialMs = value;
            }
        }

        /// <summary>
        /// The DefaultDownloadErrorServerUnavailable values are a 10 s start, factor 2, a 5 minute
        /// cap and 30 tries, which is the highest try limit among the defaults. If each wait is the
        /// previous one times the factor, capped at the maximum, the waits run 10, 20, 40, 80 and
        /// 160 s. From the sixth wait on, each one is the full 300 s.
        /// </summary>
        protected long downloadErrorServerUnavailableSleepInitialMs
        {
            get
            {
                return errorServerUnavailableSleepInitialMs;
            }
            set
            {
                errorServerUnavailableSleepInitialMs = value;
            }
        }

        /// <summary>
        /// The DefaultHttpBadRequest values are 3 tries, a 500 ms start, factor 2 and a 5 s cap.
        /// The waits would run 0.5, 1, 2 and 4 s and then 5 s, but with 3 tries only the first ones
        /// are reached.
        /// </summary>
        protected long downloadErrorBadRequestSleepInitialMs
        {
            get
            {
                return errorBadRequestSleepInitialMs;
            }
            set
            {
                errorBadRequestSleepInitialMs = value;
            }
        }

        protected long downloadErrorUnprocessableEntitySleepInitialMs
        {
            get
            {
                return errorUnprocessableEntitySleepInitialMs;
            }
            set
            {
                errorUnprocessableEntitySleepInitialMs = value;
            }
        }

        protected long downloadErrorBadGatewaySleepInitialMs
        {
            get
            {
                return errorBadGatewaySleepInitialMs;
            }
            set
            {
                errorBadGatewaySleepInitialMs = value;
            }
        }

        protected long downloadErrorGatewayTimeoutSleepInitialMs
        {
            get
            {
                return errorGatewayTimeoutSleepInitialMs;
            }
            set
            {
                errorGatewayTimeoutSleepInitialMs = value;
            }
        }

        protected long downloadErrorForbiddenSleepInitialMs
        {
            get
            {
                return errorForbiddenSleepInitialMs;
            }
            set
            {
                errorForbiddenSleepInitialMs = value;
            }
        }

        /// <summary>
        /// The timeout defaults are a 1 s start and a 30 s cap, far shorter than the 5 minute cap
        /// used for server errors. Keep this value at or below downloadErrorTimeoutSleepMaxMs so
        /// the cap still has room to apply.
        /// </summary>
        protected long downloadErrorTimeoutSleepInitialMs
        {
            get;
            set;
        }

        protected long downloadErrorUnauthorizedSleepInitialMs
        {
            get
            {
                return errorUnauthorizedSleepInitialMs;
            }
            set
            {
                errorUnauthorizedSleepInitialMs = value;
            }
        }

        protected long downloadErrorNotImplementedSleepInitialMs
        {
            get
            {
                return errorNotImplementedSleepInitialMs;
            }
            set
            {
                errorNotImplementedSleepInitialMs = value;
            }
        }

        /// <summary>
        /// DefaultNotFoundErrorMaxTries is 1, the lowest try limit among the defaults. How much
        /// this sleep matters depends on that limit being raised.
        /// </summary>
        protected long downloadErrorNotFoundSleepInitialMs
        {
            get
            {
                return errorNotFoundSleepInitialMs;
            }
            set
            {
                errorNotFoundSleepInitialMs = value;
            }
        }

        /// <summary>
        /// Each maximum bounds a single wait, in milliseconds, and not the total across tries. It
        /// is a long, so values past the int range of about 24 days still fit.
        /// </summary>
        protected long downloadErrorInternalServerErrorSleepMaxMs
        {
            get
            {
                return errorInternalServerErrorSleepMaxMs;
            }
            set
            {
                errorInternalServerErrorSleepMaxMs = value;
            }
        }

        protected long downloadErrorServerUnavailableSleepMaxMs
        {
            get
            {
                return errorServerUnavailableSleepMaxMs;
            }
            set
            {
                errorServerUnavailableSleepMaxMs = value;
            }
        }

        protected long downloadErrorBadGatewaySleepMaxMs
        {
            get
            {
                return errorBadGatewaySleepMaxMs;
            }
            set
            {
                errorBadGatewaySleepMaxMs = value;
            }
        }

        protected long downloadErrorBadRequestSleepMaxMs
        {
            get
            {
                return errorBadRequestSleepMaxMs;
            }
            set
            {
                errorBadRequestSleepMaxMs = value;
            }
        }

        protected long downloadErrorUnprocessableEntitySleepMaxMs
        {
            get
            {
                return errorUnprocessableEntitySleepMaxMs;
            }
            set
            {
                errorUnprocessableEntitySleepMaxMs = value;
            }
        }

        protected long downloadErrorGatewayTimeoutSleepMaxMs
        {
            get
            {
                return errorGatewayTimeoutSleepMaxMs;
            }
            set
            {
                errorGatewayTimeoutSleepMaxMs = value;
            }
        }

        protected long downloadErrorForbiddenSleepMaxMs
        {
            get
            {
                return errorForbiddenSleepMaxMs;
            }
            set
            {
                errorForbiddenSleepMaxMs = value;
            }
        }

        protected long downloadErrorRequestTimeoutSleepMaxMs
        {
            get
            {
                return errorRequestTimeoutSleepMaxMs;
            }
            set
            {
                errorRequestTimeoutSleepMaxMs = value;
            }
        }

        protected long downloadErrorTimeoutSleepMaxMs
        {
            get
            {
                return errorTimeoutSleepMaxMs;
            }
            set
            {
                errorTimeoutSleepMaxMs = value;
            }
        }

        protected long downloadErrorUnauthorizedSleepMaxMs
        {
            get
            {
                return errorUnauthorizedSleepMaxMs;
            }
            set
            {
                errorUnauthorizedSleepMaxMs = value;
            }
        }

        protected long downloadErrorNotImplementedSleepMaxMs
        {
            get
            {
                return errorNotImplementedSleepMaxMs;
            }
            set
            {
                errorNotImplementedSleepMaxMs = value;
            }
        }

        protected long downloadErrorNotFoundSleepMaxMs
        {
            get
            {
                return errorNotFoundSleepMaxMs;
            }
            set
            {
                errorNotFoundSleepMaxMs = value;
            }
        }

        /// <summary>
        /// A factor of 1 keeps every wait equal to the initial sleep, and a factor below 1 makes
        /// the waits shrink. These are doubles, so fractional factors fit even though the Default
        /// factors are ints.
        /// </summary>
        protected double downloadErrorServerUnavailableSleepMultiplicator
        {
            get
            {
                return errorServerUnavailableSleepMultiplicator;
            }
            set
            {
                errorServerUnavailableSleepMultiplicator = value;
            }
        }

        protected double downloadErrorBadGatewaySleepMultiplicator
        {
            get
            {
                return errorBadGatewaySleepMultiplicator;
            }
            set
            {
                errorBadGatewaySleepMultiplicator = value;
            }
        }

        protected double downloadErrorBadRequestSleepMultiplicator
        {
            get
            {
                return errorBadRequestSleepMultiplicator;
            }
            set
            {
                errorBadRequestSleepMultiplicator = value;
            }
        }

        protected double downloadErrorUnprocessableEntitySleepMultiplicator
        {
            get
            {
                return errorUnprocessableEntitySleepMultiplicator;
            }
            set
            {
                errorUnprocessableEntitySleepMultiplicator = value;
            }
        }

        protected double downloadErrorGatewayTimeoutSleepMultiplicator
        {
            get
            {
                return errorGatewayTimeoutSleepMultiplicator;
            }
            set
            {
                errorGatewayTimeoutSleepMultiplicator = value;
            }
        }

        protected double downloadErrorForbiddenSleepMultiplicator
        {
            get
            {
                return errorForbiddenSleepMultiplicator;
            }
            set
            {
                errorForbiddenSleepMultiplicator = value;
            }
        }

        protected double downloadErrorRequestTimeoutSleepMultiplicator
        {
            get
            {
                return errorRequestTimeoutSleepMultiplicator;
            }
            set
            {
                errorRequestTimeoutSleepMultiplicator = value;
            }
        }

        protected double downloadErrorTimeoutSleepMultiplicator
        {
            get
            {
                return errorTimeoutSleepMultiplicator;
            }
            set
            {
                errorTimeoutSleepMultiplicator = value;
            }
        }

        protected double downloadErrorUnauthorizedSleepMultiplicator
        {
            get
            {
                return errorUnauthorizedSleepMultiplicator;
            }
            set
            {
                errorUnauthorizedSleepMultiplicator = value;
            }
        }

        protected double downloadErrorNotImplementedSleepMultiplicator
        {
            get
            {
                return errorNotImplementedSleepMultiplicator;
            }
            set
            {
                errorNotImplementedSleepMultiplicator = value;
            }
        }

        protected double downloadErrorNotFoundSleepMultiplicator
        {
            get
            {
                return errorNotFoundSleepMultiplicator;
            }
            set
            {
                errorNotFoundSleepMultiplicator = value;
            }
        }

        /// <summary>
        /// DefaultInternalServerErrorMaxTries and DefaultErrorMaxTries are both 10.
        /// </summary>
        protected int downloadErrorInternalServerErrorMaxTries
        {
            get
            {
                return errorInternalServerErrorMaxTries;
            }
            set
            {
                errorInternalServerErrorMaxTries = value;
            }
        }

        protected int downloadErrorServerUnavailableMaxTries
        {
            get
            {
                return errorServerUnavailableMaxTries;
            }
            set
            {
                errorServerUnavailableMaxTries = value;
            }
        }

        protected int downloadErrorBadGatewayMaxTries
        {
            get
            {
                return errorBadGatewayMaxTries;
            }
            set
            {
                errorBadGatewayMaxTries = value;
            }
        }

        protected int downloadErrorBadRequestMaxTries
        {
            get
            {
                return errorBadRequestMaxTries;
            }
            set
            {
                errorBadRequestMaxTries = value;
            }
        }

        /// <summary>
        /// Default initial sleep on timeouts in milliseconds.
        /// </summary>
        protected virtual long DefaultErrorTimeoutInitialSleepMs => 1 * 1000;

        /// <summary>
        /// Default maximum sleep on timeouts in milliseconds.
        /// </summary>
        protected virtual long DefaultErrorTimeoutMaximumSleepMs => 30 * 1000;

        /// <summary>
        /// Maximum number of &quot;known errors, bad request returns&quot;.
        /// </summary>
        protected virtual int DefaultHttpBadRequestMaximumTries => 3;

        /// <summary>
        /// Multiplicator for sleep on &quot;known&apos;ish errors, bad request&quot;.
        /// </summary>
        protected virtual int DefaultHttpBadRequestMultiplicator => 2;

        /// <summary>
        /// Initial sleep on &quot;known errors, bad request&quot; in milliseconds.
        /// </summary>
        protected virtual long DefaultHttpBadRequestInitialSleepMs => 500;

        /// <summary>
        /// Maximum sleep on &quot;known&apos;ish errors, bad request&quot; in milliseconds.
        /// </summary>
        protected virtual long DefaultHttpBadRequestMaximumSleepMs => 5 * 1000; // 5 seconds.

        /// <summary>
        /// Maximum number of &quot;known good tries for 500, empty XML&quot;.
        /// </summary>
        protected virtual int DefaultHttp590MaximumTries => 10;

        /// <summary>
        /// Multiplicator for sleep on &quot;known&apos;ish good, empty XML&quot;.
        /// </summary>
        protected virtual int DefaultHttp590Multiplicator => 2;

        /// <summary>
        /// Initial sleep on "known&apos;ish good, empty XML" in milliseconds.
        /// </summary>
        protected virtual long DefaultHttp590InitialSleepMs => 10 * 1000;

        /// <summary>
        /// Maximum sleep on &quot;known&apos;ish good, empty XML&quot; in milliseconds.
        /// </summary>
        protected virtual long DefaultHttp590MaximumSleepMs => 5 * 60 * 1000; // 5 minutes.

        /// <summary>
        /// Gets how dates in JSON are parsed.
        /// </summary>
        protected virtual Newtonsoft.Json.DateParseHandling JsonDateParseHandling => Newtonsoft.Json.DateParseHandling.DateTime;

        /// <summary>
        /// Returns the API base URL trim slash.
        /// </summary>
        /// <param name="owner">
        /// Context in which the request is executed.
        /// </param>
        /// <param name="executionOptions">
        /// Options for SQL execution.
        /// </param>
        /// <param name="objectDefinition">
        /// Object definition.
        /// </param>
        /// <returns>API base URL without a trailing slash</returns>
        public abstract string GetApiBaseUrlTrimSlash(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions, ObjectDefinition objectDefinition);

        /// <summary>
        /// Gets or sets http get timeout in milliseconds.
        /// </summary>
        protected long HttpGetTimeoutMs
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets maximum http get timeout on a retry in milliseconds.
        /// </summary>
        protected long HttpGetTimeoutMaxOnRetryMs
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets http post timeout in milliseconds.
        /// </summary>
        protected long HttpPostTimeoutMs
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets maximum http post timeout on a retry in milliseconds.
        /// </summary>
        protected long HttpPostTimeoutMaxOnRetryMs
        {
            get;
            set;
        }



        /// <summary>
        /// Default maximum length of a URL.
        /// </summary>
        protected virtual int? DefaultMaximumUrlLength => default;

        /// <summary>
        /// Maximum length of a URL.
        /// </summary>
        protected int? MaximumUrlLength
        {
            // DefaultMaximumUrlLength returns default, which for int? is null. A connector that
            // does not override it therefore has no length value to start from.
            get;
            set;
        }

    }
}
