using Draritix.Basics;

using System.Data.Common;
using System.Net.Http;
using System.Net.Http.Json;
using System.Web;


using Microsoft.OData.Edm;

using Newtonsoft.Json;

using Padi.Vies;

using JsonSerializer = Newtonsoft.Json.JsonSerializer;
using XmlException = System.Xml.XmlException;

namespace Draritix.Data.Providers.Http;

/// <summary>
/// Base class for API-based providers referring to a HTTP base Uri.
/// </summary>
public abstract partial class
    HttpBasedProvider : GenericConnectionDataProvider
{
    /// <summary>
    /// Maximum number of retries of unprocessable autotask requests.
    /// </summary>
    protected int downloadErrorUnprocessableEntityMaxTries
    {
        // Defaults to 3 tries for Unprocessable Entity.
        get => errorUnprocessableEntityMaxTries;
        // Like every setter in this class, this stores the value as given with no range check, so
        // zero or a negative count is kept. The field is per instance, so one provider's setting
        // does not change another's.
        set => errorUnprocessableEntityMaxTries = value;
    }

    /// <summary>
    /// Maximum number of retries of gateway timeout autotask requests.
    /// </summary>
    protected int downloadErrorGatewayTimeoutMaxTries
    {
        // Backed by errorGatewayTimeoutMaxTries, not gatewayTimeoutMaxTries. Both start at 10, but
        // they are separate fields, so a value set here never reaches the other.
        get => errorGatewayTimeoutMaxTries;
        set => errorGatewayTimeoutMaxTries = value;
    }

    /// <summary>
    /// Maximum number of retries of network connect timeout autotask requests.
    /// </summary>
    protected int downloadErrorNetworkConnectTimeoutMaxTries
    {
        // Defaults to 10 tries for network connect timeout.
        get => errorNetworkConnectTimeoutMaxTries;
        set => errorNetworkConnectTimeoutMaxTries = value;
    }

    /// <summary>
    /// Maximum number of retries of Agillic 590 requests.

    /// </summary>
    protected int downloadError590MaxTries
    {
        // 590 is not among the status codes the HTTP standard defines, so the .NET HttpStatusCode
        // enum has no named member for it.
        get => error590MaxTries;
        // Only the retry count for 590 is set here. Its pause start, ceiling and factor are
        // separate properties.
        set => error590MaxTries = value;
    }

    /// <summary>
    /// Maximum number of retries of forbidden autotask requests.
    /// </summary>
    protected int downloadErrorForbiddenMaxTries
    {
        // Defaults to 2 tries for Forbidden, one more than Unauthorized.
        get => errorForbiddenMaxTries;
        set => errorForbiddenMaxTries = value;
    }

    /// <summary>
    /// Maximum number of retries of request timeout autotask requests.
    /// </summary>
    protected int downloadErrorRequestTimeoutMaxTries
    {
        // Defaults to 10. The starting pause for this error comes from
        // errorRequestTimeoutSleepInitialMs, not from requestTimeoutSleepInitialMs.
        get => errorRequestTimeoutMaxTries;
        set => errorRequestTimeoutMaxTries = value;
    }

    /// <summary>
    /// Maximum number of retries of timeout requests.
    /// </summary>
    protected int downloadErrorTimeoutMaxTries
    {
        // Defaults to 10. This count is kept apart from the request timeout, gateway timeout and
        // network connect timeout counts, so each can be set alone.
        get => errorTimeoutMaxTries;
        set => errorTimeoutMaxTries = value;
    }

    /// <summary>
    /// Maximum number of retries of Unauthorized autotask requests.
    /// </summary>
    protected int downloadErrorUnauthorizedMaxTries
    {
        // Defaults to 1. Not Found and Not Implemented also default to 1, which is the lowest
        // budget in this class.
        get => errorUnauthorizedMaxTries;
        set => errorUnauthorizedMaxTries = value;
    }

    /// <summary>
    /// Maximum number of retries of Not Implemented autotask requests.
    /// </summary>
    protected int downloadErrorNotImplementedMaxTries
    {
        // Defaults to 1 try for Not Implemented.
        get => errorNotImplementedMaxTries;
        set => errorNotImplementedMaxTries = value;
    }

    /// <summary>
    /// Maximum number of retries of Not Found autotask requests.
    /// </summary>
    protected int downloadErrorNotFoundMaxTries
    {
        // Defaults to 1 try for Not Found.
        get => errorNotFoundMaxTries;
        set => errorNotFoundMaxTries = value;
    }

    /// <summary>
    /// Class used to extracting JSON.
    /// </summary>
    private readonly JsonSerializer jsonSerializer =
        new JsonSerializer()
        {
            MaxDepth = 256
        };

    /// <summary>
    /// Random number generator used for variations in delays.
    /// </summary>
    protected readonly Random rndTimeVariationsOnException = new Random();

    /// <summary>
    /// Maximum number of retries of invalid JSON requests.
    /// </summary>
    protected int downloadErrorJsonExceptionMaxTries
    {
        // Reads errorJsonExceptionMaxTries directly. The setter below writes it as given, with no range check.
        get => errorJsonExceptionMaxTries;
        set => errorJsonExceptionMaxTries = value;
    }

    /// <summary>
    /// Number of milliseconds to pause before retrying the query because of invalid JSON retrieval.
    /// </summary>
    protected long downloadErrorJsonExceptionSleepInitialMs
    {
        // Reads errorJsonExceptionSleepInitialMs directly. The four invalid JSON settings live in errorJsonExceptionMaxTries, errorJsonExceptionSleepInitialMs, errorJsonExceptionSleepMaxMs and errorJsonExceptionSleepMultiplicator. They
        // are not kept in invalidJsonSleepInitialMs or invalidJsonSleepMaxMs, which start at 5000
        // and 10000.
        get => errorJsonExceptionSleepInitialMs;
        // The stored value is in milliseconds and held as a long.
        set => errorJsonExceptionSleepInitialMs = value;
    }

    /// <summary>
    /// Maximum number of milliseconds to pause before retrying the query because of invalid JSON retrieval.
    /// </summary>
    protected long downloadErrorJsonExceptionSleepMaxMs
    {
        // Reads errorJsonExceptionSleepMaxMs directly. It is the ceiling paired with the starting pause in errorJsonExceptionSleepInitialMs.
        get => errorJsonExceptionSleepMaxMs;
        set => errorJsonExceptionSleepMaxMs = value;
    }

    /// <summary>
    /// Increase factor for the number of milliseconds to pause before retrying the query because of invalid JSON retrieval.
    /// </summary>
    protected double downloadErrorJsonExceptionSleepMultiplicator
    {
        // Reads errorJsonExceptionSleepMultiplicator directly. With a multiply-and-cap growth, a factor of 1 keeps every pause at
        // the starting value.
        get => errorJsonExceptionSleepMultiplicator;
        set => errorJsonExceptionSleepMultiplicator = value;
    }

    /// <summary>
    /// Maximum number of retries of Too Many Requests autotask requests.
    /// </summary>
    protected int downloadErrorTooManyRequestsMaxTries
    {
        // Defaults to 10 tries for Too Many Requests. Its pause settings are the error-prefixed
        // fields, not the tooManyRequests ones.
        get => errorTooManyRequestsMaxTries;
        set => errorTooManyRequestsMaxTries = value;
    }

    /// <summary>
    /// Number of milliseconds to pause before retrying the query because of Too Many Requests.
    /// </summary>
    protected long downloadErrorTooManyRequestsSleepInitialMs
    {
        // Reads errorTooManyRequestsSleepInitialMs, which defaults to 10000. The separate
        // tooManyRequestsSleepInitialMs field starts at 5000 and is not touched here, so setting
        // this property leaves that field unchanged.
        get => errorTooManyRequestsSleepInitialMs;
        // The stored value is in milliseconds and held as a long.
        set => errorTooManyRequestsSleepInitialMs = value;
    }

    /// <summary>
    /// Number of milliseconds to pause before retrying the query because of a network connect timeout.
    /// </summary>
    protected long downloadErrorNetworkConnectTimeoutSleepInitialMs
    {
        // Defaults to 10000 ms. The ceiling in errorNetworkConnectTimeoutSleepMaxMs starts at
        // 60000.
        get => errorNetworkConnectTimeoutSleepInitialMs;
        set => errorNetworkConnectTimeoutSleepInitialMs = value;
    }

    /// <summary>
    /// Number of milliseconds to pause before retrying the query because of a 590 error.
    /// </summary>
    protected long downloadError590SleepInitialMs
    {
        // Defaults to 10000 ms. The ceiling in error590SleepMaxMs starts at 60000.
        get => error590SleepInitialMs;
        set => error590SleepInitialMs = value;
    }

    /// <summary>
    /// Number of milliseconds to pause before retrying the query because of a request timeout.
    /// </summary>
    protected long downloadErrorRequestTimeoutSleepInitialMs
    {
        // Backed by errorRequestTimeoutSleepInitialMs, which defaults to 10000. It is not
        // requestTimeoutSleepInitialMs, which starts at 60000.
        get => errorRequestTimeoutSleepInitialMs;
        set => errorRequestTimeoutSleepInitialMs = value;
    }

    /// <summary>
    /// Maximum number of milliseconds to pause before retrying the query because of Too Many Requests.
    /// </summary>
    protected long downloadErrorTooManyRequestsSleepMaxMs
    {
        // Backed by errorTooManyRequestsSleepMaxMs, which defaults to 60000. It is not
        // tooManyRequestsSleepMaxMs, which starts at 10000.
        get => errorTooManyRequestsSleepMaxMs;
        set => errorTooManyRequestsSleepMaxMs = value;
    }

    /// <summary>
    /// Maximum number of milliseconds to pause before retrying the query because of a network connect timeout.
    /// </summary>
    protected long downloadErrorNetworkConnectTimeoutSleepMaxMs
    {
        // Defaults to 60000 ms, six times the 10000 ms starting pause.
        get => errorNetworkConnectTimeoutSleepMaxMs;
        set => errorNetworkConnectTimeoutSleepMaxMs = value;
    }

    /// <summary>
    /// Maximum number of milliseconds to pause before retrying the query because of a 590 error.
    /// </summary>
    protected long downloadError590SleepMaxMs
    {
        // Defaults to 60000 ms, six times the 10000 ms starting pause.
        get => error590SleepMaxMs;
        set => error590SleepMaxMs = value;
    }

    /// <summary>
    /// Increase factor for the number of milliseconds to pause before retrying the query because of a network connect timeout.
    /// </summary>
    protected double downloadErrorNetworkConnectTimeoutSleepMultiplicator
    {
        // The defaults match Too Many Requests: a 10000 ms start, factor 2 and a 60000 ms ceiling.
        // Growing and capping that way gives 10000, 20000, 40000, then 60000.
        get => errorNetworkConnectTimeoutSleepMultiplicator;
        set => errorNetworkConnectTimeoutSleepMultiplicator = value;
    }

    /// <summary>
    /// Increase factor for the number of milliseconds to pause before retrying the query because of a 590 error.
    /// </summary>
    protected double downloadError590SleepMultiplicator
    {
        // The defaults are a 10000 ms start, factor 2 and a 60000 ms ceiling, the same as network
        // connect timeout. Each setting is a separate field, so changing one leaves the others as
        // they are.
        get => error590SleepMultiplicator;
        set => error590SleepMultiplicator = value;
    }

    /// <summary>
    /// Increase factor for the number of milliseconds to pause before retrying the query because of Too Many Requests.
    /// </summary>
    protected double downloadErrorTooManyRequestsSleepMultiplicator
    {
        // The defaults are a 10000 ms start, factor 2 and a 60000 ms ceiling. Multiplying each
        // pause by the factor and capping at the ceiling gives 10000, 20000, 40000, then 60000 for
        // every later pause.
        get => errorTooManyRequestsSleepMultiplicator;
        set => errorTooManyRequestsSleepMultiplicator = value;
    }

    /// <summary>
    /// Increase factor for the number of milliseconds to pause before retrying the query because of Internal Server Errors.
    /// </summary>
    protected double downloadErrorInternalServerErrorSleepMultiplicator
    {
        // Backed by errorInternalServerErrorSleepMultiplicator, which defaults to 2. It is
        // separate from the numbered first to eleventh multiplicator fields. Of those, the eighth
        // starts at 1.5 and the rest at 2.
        get => errorInternalServerErrorSleepMultiplicator;
        set => errorInternalServerErrorSleepMultiplicator = value;
    }

    /// <summary>
    /// True, to ensure emulated resource calls to be done sequentially.
    /// </summary>
    protected override bool RespectsNativeCallSemaphore => true;

    /// <summary>
    /// Registers the base information settings.
    /// </summary>
    /// <param name="owner">Owner of the state.</param>
    /// <param name="executionOptions">Kind of execution timings and limitations to be gathered. If necessary those gathered called are reported to the server.</param>
    /// <param name="sqlExecutionStep">SQL request to execute.</param>
    public HttpBasedProvider(GlobalState owner, ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep) : base(owner, executionOptions, sqlExecutionStep)
    {
    }

    /// <summary>
    /// Number of retries when a 502 or 503 Status Code has been returned on a request.
    /// </summary>
    private int badGatewayOrServiceUnavailableRetries = 2;

    /// <summary>
    /// Number of milliseconds to pause before retrying the query because of invalid JSON retrieval.
    /// </summary>
    private long invalidJsonSleepInitialMs = 5000;

    /// <summary>
    /// Number of milliseconds to pause before retrying the query because of Too Many Requests.
    /// </summary>
    private long tooManyRequestsSleepInitialMs = 5000;

    /// <summary>
    /// Number of milliseconds to pause before retrying the query because of Internal Server Errors.
    /// </summary>
    private long internalServerErrorSleepInitialMs = 250;

    /// <summary>
    /// Number of milliseconds to pause before retrying the query because of Internal Server Errors.
    /// </summary>
    private long secondInternalServerErrorSleepInitialMs = 250;

    /// <summary>
    /// Maximum number of milliseconds to pause before retrying the query because of invalid JSON retrieval.
    /// </summary>
    private long invalidJsonSleepMaxMs = 10000;

    /// <summary>
    /// Maximum number of milliseconds to pause before retrying the query because of Too Many Requests.
    /// </summary>
    private long tooManyRequestsSleepMaxMs = 10000;

    /// <summary>
    /// Maximum number of milliseconds to pause before retrying the query because of Internal Server Errors.
    /// </summary>
    private long internalServerErrorSleepMaxMs = 3000;

    /// <summary>
    /// Maximum number of milliseconds to pause before retrying the query because of Internal Server Errors.
    /// </summary>
    private long secondInternalServerErrorSleepMaxMs = 10000;

    /// <summary>
    /// Maximum number of milliseconds to pause before retrying the query because of Internal Server Errors.
    /// </summary>
    private long thirdInternalServerErrorSleepMaxMs = 10000;

    /// <summary>
    /// Maximum number of milliseconds to pause before retrying the query because of Internal Server Errors.
    /// </summary>
    private long fourthInternalServerErrorSleepMaxMs = 10000;

    /// <summary>
    /// Number of milliseconds to pause before retrying the query because of a service unavailable.
    /// </summary>
    private long serviceUnavailableSleepInitialMs = 60000;

    /// <summary>
    /// Number of milliseconds to pause before retrying the query because of a service unavailable.
    /// </summary>
    private long secondServiceUnavailableSleepInitialMs = 60000;

    /// <summary>
    /// Number of milliseconds to pause before retrying the query because of a service unavailable.
    /// </summary>
    private long thirdServiceUnavailableSleepInitialMs = 60000;

    /// <summary>
    /// Number of milliseconds to pause before retrying the query because of a gateway error.
    /// </summary>
    private long badGatewaySleepInitialMs = 10000;

    /// <summary>
    /// Number of milliseconds to pause before retrying the query because of a gateway timeout.
    /// </summary>
    private long gatewayTimeoutSleepInitialMs = 10000;

    /// <summary>
    /// Number of milliseconds to pause before retrying the query because of a request timeout.
    /// </summary>
    private long requestTimeoutSleepInitialMs = 60000;

    /// <summary>
    /// Number of milliseconds to pause before retrying the query because of not enough space on instance.
    /// </summary>
    private long notEnoughSpaceSleepInitialMs = 10000;

    /// <summary>
    /// Number of milliseconds to pause before retrying the query because of an unrelated error 599.
    /// </summary>
    private long unrelatedError599SleepInitialMs = 10000;

    /// <summary>
    /// Maximum number of milliseconds to pause before retrying the query because of Internal Server Errors.
    /// </summary>
    private long fifthInternalServerErrorSleepMaxMs = 60000;

    /// <summary>
    /// Maximum number of milliseconds to pause before retrying the query because of a service unavailable.
    /// </summary>
    private long serviceUnavailableSleepMaxMs = 60000;

    /// <summary>
    /// Maximum number of milliseconds to pause before retrying the query because of a service unavailable.
    /// </summary>
    private long secondServiceUnavailableSleepMaxMs = 60000;

    /// <summary>
    /// Maximum number of milliseconds to pause before retrying the query because of a gateway timeout.
    /// </summary>
    private long gatewayTimeoutSleepMaxMs = 60000;

    /// <summary>
    /// Time increase multiplication factor when there are errors.
    /// </summary>
    private double firstErrorSleepMultiplicator = 2;

    /// <summary>
    /// Time increase multiplication factor when there are errors.
    /// </summary>
    private double secondErrorSleepMultiplicator = 2;

    /// <summary>
    /// Time increase multiplication factor when there are errors.
    /// </summary>
    private double thirdErrorSleepMultiplicator = 2;

    /// <summary>
    /// Time increase multiplication factor when there are errors.
    /// </summary>
    private double fourthErrorSleepMultiplicator = 2;

    /// <summary>
    /// Time increase multiplication factor when there are errors.
    /// </summary>
    private double fifthErrorSleepMultiplicator = 2;

    /// <summary>
    /// Time increase multiplication factor when there are errors.
    /// </summary>
    private double sixthErrorSleepMultiplicator = 2;

    /// <summary>
    /// Time increase multiplication factor when there are errors.
    /// </summary>
    private double seventhErrorSleepMultiplicator = 2;

    /// <summary>
    /// Time increase multiplication factor when there are errors.
    /// </summary>
    private double eighthErrorSleepMultiplicator = 1.5;

    /// <summary>
    /// Time increase multiplication factor when there are errors.
    /// </summary>
    private double ninthErrorSleepMultiplicator = 2;

    /// <summary>
    /// Time increase multiplication factor when there are errors.
    /// </summary>
    private double tenthErrorSleepMultiplicator = 2;

    /// <summary>
    /// Time increase multiplication factor when there are errors.
    /// </summary>
    private double eleventhErrorSleepMultiplicator = 2;

    /// <summary>
    /// Maximum number of retries of internal server error autotask requests.
    /// </summary>
    private int internalServerErrorMaxTries = 10;

    /// <summary>
    /// Maximum number of retries of service unavailable autotask requests.
    /// </summary>
    private int serviceUnavailableMaxTries = 30;

    /// <summary>
    /// Maximum number of retries of gateway timeout autotask requests.
    /// </summary>
    private int gatewayTimeoutMaxTries = 10;

    /// <summary>
    /// Maximum number of retries of bad gateway autotask requests.
    /// </summary>
    private int badGatewayMaxTries = 3;

    /// <summary>
    /// Maximum number of retries of unprocessable autotask requests.
    /// </summary>
    private int errorUnprocessableEntityMaxTries = 3;

    /// <summary>
    /// Maximum number of retries of gateway timeout autotask requests.
    /// </summary>
    private int errorGatewayTimeoutMaxTries = 10;

    /// <summary>
    /// Maximum number of retries of network connect timeout autotask requests.
    /// </summary>
    private int errorNetworkConnectTimeoutMaxTries = 10;

    /// <summary>
    /// Maximum number of retries of Agillic 590 requests.

    /// </summary>
    private int error590MaxTries = 10;

    /// <summary>
    /// Maximum number of retries of forbidden autotask requests.
    /// </summary>
    private int errorForbiddenMaxTries = 2;

    /// <summary>
    /// Maximum number of retries of request timeout autotask requests.
    /// </summary>
    private int errorRequestTimeoutMaxTries = 10;

    /// <summary>
    /// Maximum number of retries of timeout requests.
    /// </summary>
    private int errorTimeoutMaxTries = 10;

    /// <summary>
    /// Maximum number of retries of Unauthorized autotask requests.
    /// </summary>
    private int errorUnauthorizedMaxTries = 1;

    /// <summary>
    /// Maximum number of retries of Not Implemented autotask requests.
    /// </summary>
    private int errorNotImplementedMaxTries = 1;

    /// <summary>
    /// Maximum number of retries of Not Found autotask requests.
    /// </summary>
    private int errorNotFoundMaxTries = 1;

    /// <summary>
    /// Maximum number of retries of Too Many Requests autotask requests.
    /// </summary>
    private int errorTooManyRequestsMaxTries = 10;

    /// <summary>
    /// Number of milliseconds to pause before retrying the query because of Too Many Requests.
    /// </summary>
    private long errorTooManyRequestsSleepInitialMs = 10000;

    /// <summary>
    /// Number of milliseconds to pause before retrying the query because of a network connect timeout.
    /// </summary>
    private long errorNetworkConnectTimeoutSleepInitialMs = 10000;

    /// <summary>
    /// Number of milliseconds to pause before retrying the query because of a 590 error.
    /// </summary>
    private long error590SleepInitialMs = 10000;

    /// <summary>
    /// Number of milliseconds to pause before retrying the query because of a request timeout.
    /// </summary>
    private long errorRequestTimeoutSleepInitialMs = 10000;

    /// <summary>
    /// Maximum number of milliseconds to pause before retrying the query because of Too Many Requests.
    /// </summary>
    private long errorTooManyRequestsSleepMaxMs = 60000;

    /// <summary>
    /// Maximum number of milliseconds to pause before retrying the query because of a network connect timeout.
    /// </summary>
    private long errorNetworkConnectTimeoutSleepMaxMs = 60000;

    /// <summary>
    /// Maximum number of milliseconds to pause before retrying the query because of a 590 error.
    /// </summary>
    private long error590SleepMaxMs = 60000;

    /// <summary>
    /// Increase factor for the number of milliseconds to pause before retrying the query because of a network connect timeout.
    /// </summary>
    private double errorNetworkConnectTimeoutSleepMultiplicator = 2;

    /// <summary>
    /// Increase factor for the number of milliseconds to pause before retrying the query because of a 590 error.
    /// </summary>
    private double error590SleepMultiplicator = 2;

    /// <summary>
    /// Increase factor for the number of milliseconds to pause before retrying the query because of Too Many Requests.
    /// </summary>
    private double errorTooManyRequestsSleepMultiplicator = 2;

    /// <summary>
    /// Increase factor for the number of milliseconds to pause before retrying the query because of Internal Server Errors.
    /// </summary>
    private double errorInternalServerErrorSleepMultiplicator = 2;
}
