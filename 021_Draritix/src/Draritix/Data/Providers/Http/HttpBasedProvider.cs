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
        private int jfc;
        private long jfd;
        private long jfe;
        private double jff;
        private DateTime jfs;
        private long jfv;
        private double jfw;
        private int jbs = 2;
        private long jcn = 10 * 1000;
        private long jco = 10 * 1000;
        private long jdd = 500;
        private long jde = 10 * 1000;
        private long jdf = 10 * 1000;
        private long jdg = 10 * 1000;
        private long jdh = 10 * 1000;
        private long jdj = 10 * 1000;
        private long jdk = 10 * 1000;
        private long jdl = 10 * 1000;
        private long jdn = 5 * 60 * 1000;
        private long jdm = 5 * 60 * 1000;
        private long jdo = 5 * 60 * 1000;
        private long jdp = 5 * 1000;
        private long jdq = 5 * 60 * 1000;
        private long jdr = 5 * 60 * 1000;
        private long jds = 5 * 60 * 1000;
        private long jdt = 5 * 60 * 1000;
        private long jdu = 30 * 1000;
        private long jdv = 5 * 60 * 1000;
        private long jdw = 5 * 60 * 1000;
        private long jdx = 5 * 60 * 1000;
        private double jdy = 2;
        private double jdz = 2;
        private double jea = 2;
        private double jeb = 2;
        private double jec = 2;
        private double jed = 2;
        private double jee = 2;
        private double jef = 2;
        private double jeg = 2;
        private double jeh = 2;
        private double jei = 2;
        private int jeo = 10;
        private int jep = 30;
        private int jeq = 3;
        private int jer = 3;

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
                return jbs;
            }
            set
            {
                jbs = value;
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
                return jcn;
            }
            set
            {
                jcn = value;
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
                return jco;
            }
            set
            {
                jco = value;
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
                return jdd;
            }
            set
            {
                jdd = value;
            }
        }

        protected long downloadErrorUnprocessableEntitySleepInitialMs
        {
            get
            {
                return jde;
            }
            set
            {
                jde = value;
            }
        }

        protected long downloadErrorBadGatewaySleepInitialMs
        {
            get
            {
                return jdf;
            }
            set
            {
                jdf = value;
            }
        }

        protected long downloadErrorGatewayTimeoutSleepInitialMs
        {
            get
            {
                return jdg;
            }
            set
            {
                jdg = value;
            }
        }

        protected long downloadErrorForbiddenSleepInitialMs
        {
            get
            {
                return jdh;
            }
            set
            {
                jdh = value;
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
                return jdj;
            }
            set
            {
                jdj = value;
            }
        }

        protected long downloadErrorNotImplementedSleepInitialMs
        {
            get
            {
                return jdk;
            }
            set
            {
                jdk = value;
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
                return jdl;
            }
            set
            {
                jdl = value;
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
                return jdn;
            }
            set
            {
                jdn = value;
            }
        }

        protected long downloadErrorServerUnavailableSleepMaxMs
        {
            get
            {
                return jdm;
            }
            set
            {
                jdm = value;
            }
        }

        protected long downloadErrorBadGatewaySleepMaxMs
        {
            get
            {
                return jdo;
            }
            set
            {
                jdo = value;
            }
        }

        protected long downloadErrorBadRequestSleepMaxMs
        {
            get
            {
                return jdp;
            }
            set
            {
                jdp = value;
            }
        }

        protected long downloadErrorUnprocessableEntitySleepMaxMs
        {
            get
            {
                return jdq;
            }
            set
            {
                jdq = value;
            }
        }

        protected long downloadErrorGatewayTimeoutSleepMaxMs
        {
            get
            {
                return jdr;
            }
            set
            {
                jdr = value;
            }
        }

        protected long downloadErrorForbiddenSleepMaxMs
        {
            get
            {
                return jds;
            }
            set
            {
                jds = value;
            }
        }

        protected long downloadErrorRequestTimeoutSleepMaxMs
        {
            get
            {
                return jdt;
            }
            set
            {
                jdt = value;
            }
        }

        protected long downloadErrorTimeoutSleepMaxMs
        {
            get
            {
                return jdu;
            }
            set
            {
                jdu = value;
            }
        }

        protected long downloadErrorUnauthorizedSleepMaxMs
        {
            get
            {
                return jdv;
            }
            set
            {
                jdv = value;
            }
        }

        protected long downloadErrorNotImplementedSleepMaxMs
        {
            get
            {
                return jdw;
            }
            set
            {
                jdw = value;
            }
        }

        protected long downloadErrorNotFoundSleepMaxMs
        {
            get
            {
                return jdx;
            }
            set
            {
                jdx = value;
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
                return jdy;
            }
            set
            {
                jdy = value;
            }
        }

        protected double downloadErrorBadGatewaySleepMultiplicator
        {
            get
            {
                return jdz;
            }
            set
            {
                jdz = value;
            }
        }

        protected double downloadErrorBadRequestSleepMultiplicator
        {
            get
            {
                return jea;
            }
            set
            {
                jea = value;
            }
        }

        protected double downloadErrorUnprocessableEntitySleepMultiplicator
        {
            get
            {
                return jeb;
            }
            set
            {
                jeb = value;
            }
        }

        protected double downloadErrorGatewayTimeoutSleepMultiplicator
        {
            get
            {
                return jec;
            }
            set
            {
                jec = value;
            }
        }

        protected double downloadErrorForbiddenSleepMultiplicator
        {
            get
            {
                return jed;
            }
            set
            {
                jed = value;
            }
        }

        protected double downloadErrorRequestTimeoutSleepMultiplicator
        {
            get
            {
                return jee;
            }
            set
            {
                jee = value;
            }
        }

        protected double downloadErrorTimeoutSleepMultiplicator
        {
            get
            {
                return jef;
            }
            set
            {
                jef = value;
            }
        }

        protected double downloadErrorUnauthorizedSleepMultiplicator
        {
            get
            {
                return jeg;
            }
            set
            {
                jeg = value;
            }
        }

        protected double downloadErrorNotImplementedSleepMultiplicator
        {
            get
            {
                return jeh;
            }
            set
            {
                jeh = value;
            }
        }

        protected double downloadErrorNotFoundSleepMultiplicator
        {
            get
            {
                return jei;
            }
            set
            {
                jei = value;
            }
        }

        /// <summary>
        /// DefaultInternalServerErrorMaxTries and DefaultErrorMaxTries are both 10.
        /// </summary>
        protected int downloadErrorInternalServerErrorMaxTries
        {
            get
            {
                return jeo;
            }
            set
            {
                jeo = value;
            }
        }

        protected int downloadErrorServerUnavailableMaxTries
        {
            get
            {
                return jep;
            }
            set
            {
                jep = value;
            }
        }

        protected int downloadErrorBadGatewayMaxTries
        {
            get
            {
                return jeq;
            }
            set
            {
                jeq = value;
            }
        }

        protected int downloadErrorBadRequestMaxTries
        {
            get
            {
                return jer;
            }
            set
            {
                jer = value;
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
