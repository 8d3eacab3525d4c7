using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Mime;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Draritix.Basics;

/// <summary>
/// One I/O of an Draritix product on a data source - a call, a read, a write - with its outcome, its duration on the
/// clock, on the CPU, sleeping and waiting, its counts of bytes and rows, and the context of the session it was made in.
/// </summary>
[JsonDocumentation(
    "One I/O of an Draritix product on a data source - a call, a read, a write - with its outcome, its duration on the clock, on the CPU," +
    " sleeping and waiting, its counts of bytes and rows, and the context of the session it was made in.",
    Title = "Draritix Session I/O Logging",
    AvailableSince = "17.32")]
public sealed class LoggedSessionIO
{
    /// <summary>
    /// Value of the <see cref="Action"/> when the I/O reads data from the data source.
    /// </summary>
    public const string ACTION_READ = "READ";

    /// <summary>
    /// Value of the <see cref="Action"/> when the I/O writes data to the data source.
    /// </summary>
    public const string ACTION_WRITE = "WRITE";

    /// <summary>
    /// Value of the <see cref="ObjectName"/> when the I/O is the last message of an execution step, issued on failure.
    /// </summary>
    public const string OBJECT_LAST_ERROR = "LAST_ERROR";

    /// <summary>
    /// Serializer options optimized for throughput logging one I/O per line.
    /// Explicitly sets the web encoder: the default web serializer options use a stricter HTML-safe encoder
    /// which turns many valid characters of an error message into <c>\u####</c> escapes.
    /// </summary>
    static readonly JsonSerializerOptions jsonSerializerOptions = new()
    {
        DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
        Encoder = BasicJsonUtility.DefaultJsonEncoder,
        Converters =
        {
            new STJIPAddressConverter()
        }
    };

    /// <summary>
    /// Backing fields for the properties whose setters check their range. Null means the value was
    /// not reported.
    /// </summary>
    private long? bytesSent;
    private long? bytesReceived;
    private int? roundTrips;
    private long? rowCount;
    /// <summary>
    /// Not nullable: a recursion level is always present and defaults to 0, an I/O made directly
    /// for the statement.
    /// </summary>
    private int  recursionLevel;
    private string? dataContainerId;
    private double? durationOnClockMs;
    private double? durationOnCpuMs;
    private double? durationOnSleepMs;
    private double? durationOnIoMs;

    /// <summary>
    /// Number of rows accounted for so far by an I/O which does not report an outcome yet.
    /// Persisted by <see cref="ReportProgress"/>; the count on completion replaces it.
    /// Written with <see cref="Interlocked.Exchange(ref long,long)"/> so a monitor reading it
    /// never sees a value torn between 32-bit halves.
    /// </summary>
    private long rowCountSoFar;

    /// <summary>
    /// Number of bytes sent so far by an I/O which does not report an outcome yet.
    /// </summary>
    private long bytesSentSoFar;

    /// <summary>
    /// Number of bytes received so far by an I/O which does not report an outcome yet.
    /// </summary>
    private long bytesReceivedSoFar;

    /// <summary>
    /// Whether <see cref="ReportProgress"/> stored progress: <see langword="false"/> until the first report.
    /// </summary>
    private volatile bool hasProgress;

    /// <summary>
    /// Whether <see cref="LoggedSessionIOStrings.ShareLowCardinality"/> replaced the low cardinality
    /// strings of this I/O with values shared across the I/Os of a logger.
    /// </summary>
    internal bool StringsBundled;

    /// <summary>
    /// Render the serialization to a JSON using the <see cref="JsonSerializerOptions"/>.
    /// </summary>
    public string ToJson(GlobalState owner, ExecutionOptions executionOptions)
    {
        // One line per I/O: the options do not indent, so the record needs no reformatting to fit
        // an NDJSON file. Null properties are left out of the line entirely rather than written as
        // null. IP addresses pass through their converter.
        return System.Text.Json.JsonSerializer.Serialize(this, jsonSerializerOptions);
    }

    /// <summary>
    /// Gets the Open API / JSON Schema specifications for a NDJSON file of session I/Os.
    /// </summary>
    /// <param name="fileNameMask">
    /// Mask identifying the files which hold the I/Os, such as <c>draritix-io-*.ndjson</c>.
    /// </param>
    /// <returns>A filled basic <see cref="NdjsonOpenApiOptions"/>.</returns>
    public static NdjsonOpenApiOptions GetOpenApiOptions(string fileNameMask)
    {
        // The title and labels here describe the whole file of I/Os, one record per line, read
        // with the System.Text.Json serializer flavour. The connection string example keeps
        // {specification} and {directory} as placeholders; the doubled braces in the interpolated
        // string produce single braces.
        return
            new NdjsonOpenApiOptions("SessionGalvoDor", "SessionGalvoDor")
            {
                Title = "Draritix Session I/O Logging",
                Description =
                    "Session I/Os of Draritix products: every call, read and write a session makes on a data source, with its outcome, its duration on the clock, on the CPU, sleeping and waiting" +
                    " on the data source, its counts of bytes and rows, and the context of the session." +
                    " Written to the file named by the environment variable DRARITIX_LOG_IO_TO_FILE_NAME_PATH - a mask, filled per process - when it is set, one line per I/O, either as the I/O" +
                    " completes (DRARITIX_LOG_IO_TO_FILE_REALTIME) or in batches; the same records are shown by the products as the session I/O of a connection" +
                    " and are forwarded to Draritix Customer Service where that is configured.",
                OperationSummary = "Gets all session I/O events",
                FileNameMask = fileNameMask,
                ConnectionStringExample = $"provider=BigDataJson;swagger-specification-files={{specification}};directories={{directory}};extension=*.ndjson;recurse-directories=true",
                Flavour = JsonSerializerFlavour.SystemTextJson,
                LabelSingular = "Session I/O",
                LabelPlural = "Session I/Os"
            };
    }

    /// <summary>
    /// Ensures the Open API / JSON Schema specifications for the NDJSON file of session I/Os.
    /// </summary>
    /// <param name="owner">The global state the call runs in.</param>
    /// <param name="executionOptions">The execution options the call runs with.</param>
    /// <param name="directory">Directory the specifications are written to.</param>
    /// <param name="fileNameMask">Mask identifying the files which hold the I/Os.</param>
    public static NdjsonOpenApiWriteOutcome EnsureOpenApiSpecification(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string directory,
        string fileNameMask)
    {
        // Uses the attributes of this type, together with the options above, to write the
        // specification into the given directory.
        return NdjsonOpenApiGenerator.EnsureWritten(owner, executionOptions, typeof(LoggedSessionIO), directory, GetOpenApiOptions(fileNameMask));
    }

    /// <summary>
    /// Gets the action for the indicated SQL statement.
    /// </summary>
    /// <param name="sqlStatement">SQL statement to get an action for.</param>
    /// <returns>Action as executing the SQL statement.</returns>
    public string GetActionFromSql(string sqlStatement)
    {
        // SELECT and SET statements both count as a read; every other statement counts as a write.
        // Any statement that neither helper recognizes as SELECT or SET is therefore logged as
        // WRITE.
        return
            SqlBasicsUtility.IsSelectStatement(sqlStatement)
            ? ACTION_READ
            : SqlBasicsUtility.IsSetStatement(sqlStatement)
                ? ACTION_READ
                : ACTION_WRITE;
    }

    /// <summary>
    /// Full name of the .NET type of the record, <see cref="Draritix.Basics.LoggedSessionIO"/>,
    /// which tells a reader of a mixed stream what shape the line has.
    /// </summary>
    [JsonDocumentation("Full name of the .NET type of the record, Draritix.Basics.LoggedSessionIO, which tells a reader of a mixed stream what shape the line has.", Example = "Draritix.Basics.LoggedSessionIO", AvailableSince = "24.0")]
    [JsonProperty(nameof(MetadataType))]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(MetadataType))]
    [System.Xml.Serialization.XmlElement(nameof(MetadataType))]
    public string MetadataType { get; } = typeof(LoggedSessionIO).FullName!;

    /// <summary>
    /// Constructor with no arguments for parsing JSON output to a records in real C#.
    /// </summary>
    public LoggedSessionIO()
    {
    }

    /// <summary>
    /// The <see cref="LoggedSessionGalvoDor"/> this I/O is registered in, so a change to it can invalidate
    /// the serialized list - see <see cref="MarkChanged"/>. Set by <see cref="LoggedSessionGalvoDor.Register"/>.
    /// </summary>
    [JsonDocumentation("Not part of the JSON contract; kept for the application's own use.", AvailableSince = "27.0")]
    [System.Xml.Serialization.XmlIgnore]
    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    internal LoggedSessionGalvoDor? RegisteredIn { get; set; }

    /// <summary>
    /// Tells that this I/O changed in a way which changes what a serialization of it contains,
    /// so the serialized list of the <see cref="LoggedSessionGalvoDor"/> it is registered in is discarded.
    /// </summary>
    internal void MarkChanged()
    {
        // Does nothing when the I/O is not registered in a list.
        RegisteredIn?.BumpChanges();
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    /// <param name="uid">
    /// Uniqueness.
    /// </param>
    /// <param name="id"></param>
    /// <param name="dataContainerId">Sets property <see cref="DataContainerId"/>; required.</param>
    /// <param name="dataContainerAlias"></param>
    /// <param name="action"></param>
    /// <param name="executionDateUtc"></param>
    /// <param name="durationOnClockMs"></param>
    /// <param name="durationOnCpuMs"></param>
    /// <param name="durationOnIoMs"></param>
    /// <param name="durationOnSleepMs"></param>
    /// <param name="successful"></param>
    /// <param name="url"></param>
    /// <param name="errorMessage"></param>
    /// <param name="errorMessageCode"></param>
    /// <param name="partition"></param>
    /// <param name="bytesReceived"></param>
    /// <param name="bytesSent"></param>
    /// <param name="roundTrips"></param>
    /// <param name="rowCount"></param>
    /// <param name="recursionLevel"></param>
    /// <param name="callSafeName"></param>
    /// <param name="licenseContractCode"></param>
    /// <param name="licenseKeyIdentifier"></param>
    /// <param name="providerName"></param>
    /// <param name="forwardedToCustomerService"></param>
    /// <param name="draretro"></param>
    /// <param name="iuid"></param>
    /// <param name="sessionId"></param>
    /// <param name="managedThreadId"></param>
    /// <param name="billingId"></param>
    /// <param name="billingPoolIdentityId"></param>
    /// <param name="billingReference"></param>
    /// <param name="poolIdentity"></param>
    /// <param name="parameterListText"></param>
    /// <param name="publicQueryParameters"></param>
    /// <param name="providerObjectId"></param>
    /// <param name="clientId"></param>
    /// <param name="requestId"></param>
    /// <param name="guiModuleName"></param>
    /// <param name="guiModuleVersion"></param>
    /// <param name="guiAction"></param>
    /// <param name="sqlExecutionStepId"></param>
    /// <param name="fromMemoryCache"></param>
    /// <param name="fromDiskCache"></param>
    /// <param name="fromApplicationCache"></param>
    /// <param name="cacheId"></param>
    /// <param name="remoteCorrelationIds"></param>
    /// <param name="sqlStatementId"></param>
    /// <param name="sqlExecutionId"></param>
    /// <param name="isSharedEnvironment">When <see langword="null"/>, derived from whether the machine runs in Draritix Cloud.</param>
    /// <param name="isInternalOnly">When <see langword="null"/>, taken as <see cref="ExecutionOptions.SessionIOIsInternalOnly"/>.</param>
    /// <param name="inboundCorrelationIds"></param>
    public LoggedSessionIO
    (
        GlobalState      owner,
        ExecutionOptions executionOptions,
        Guid             uid,
        long             id,
        string           dataContainerId,
        string           dataContainerAlias,
        string           action,
        DateTime         executionDateUtc,
        double?          durationOnClockMs,
        double?          durationOnCpuMs,
        double?          durationOnIoMs,
        double?          durationOnSleepMs,
        bool             successful,
        string           url,
        string           errorMessage,
        string           errorMessageCode,
        string           partition,
        long?            bytesReceived,
        long?            bytesSent,
        int?             roundTrips,
        long?            rowCount,
        int              recursionLevel,
        string           callSafeName,
        string           licenseContractCode,
        string           licenseKeyIdentifier,
        string           providerName,
        bool             forwardedToCustomerService,
        string           draretro,
        string           iuid,
        string           sessionId,
        int?             managedThreadId,
        string?          billingId,
        string?          billingPoolIdentityId,
        string?          billingReference,
        string           poolIdentity,
        string           parameterListText,
        string           publicQueryParameters,
        Guid?            providerObjectId,
        string           clientId,
        string           requestId,
        string           guiModuleName,
        string           guiModuleVersion,
        string           guiAction,
        long?            sqlExecutionStepId,
        bool             fromMemoryCache,
        bool             fromDiskCache,
        bool             fromApplicationCache,
        string           cacheId,
        string?          remoteCorrelationIds,
        Guid?            sqlStatementId,
        Guid?            sqlExecutionId,
        bool?            isSharedEnvironment,
        bool?            isInternalOnly,
        string?          inboundCorrelationIds)
    {
        // Computed before the try block so the catch block can attach the thread ID that was
        // actually used. When no thread ID is passed, it is the thread running this constructor.
        var      effectiveManagedThreadId = managedThreadId ?? Environment.CurrentManagedThreadId;
        try
        {
            // Checked before any property is assigned, so a missing session ID fails fast. Null
            // and empty strings are both rejected. The exception still passes through the catch
            // block below and gets the context of the call attached.
            if (string.IsNullOrEmpty(sessionId))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenlso019", "Session ID is missing.", null, null, null, null);
            }

            Action                       = action;
            BillingId                    = billingId;
            BillingPoolIdentityId        = billingPoolIdentityId;
            BillingReference             = billingReference;
            BytesReceived                = bytesReceived;
            BytesSent                    = bytesSent;
            CacheId                      = cacheId;
            CallSafeName                 = callSafeName;
            ClientId                     = clientId;
            DataContainerAlias           = dataContainerAlias;
            DurationOnClockMs            = durationOnClockMs;
            DurationOnCpuMs              = durationOnCpuMs;
            DurationOnIoMs               = durationOnIoMs;
            DurationOnSleepMs            = durationOnSleepMs;
            ErrorMessage                 = errorMessage;
            ErrorMessageCode             = errorMessageCode;
            ExecutionDateUtc             = executionDateUtc;
            ExecutionOptionsId           = executionOptions.Id;
            ForwardedToCustomerService   = forwardedToCustomerService;
            FromApplicationCache         = fromApplicationCache;
            FromDiskCache                = fromDiskCache;
            FromMemoryCache              = fromMemoryCache;
            GuiAction                    = guiAction;
            // The GUI address and port come from the execution options, not from a parameter, so
            // two I/Os built under the same options always share them.
            GuiIpV6AddressExternal       = executionOptions.GuiExternalIpV6Address;
            GuiIpV6PortExternal          = executionOptions.GuiExternalIpV6Port;
            GuiModuleName                = guiModuleName;
            GuiModuleVersion             = guiModuleVersion;
            Id                           = id;
            Draretro                         = draretro;
            InboundCorrelationIds        = inboundCorrelationIds;
            Iuid                         = iuid;
            LicenseContractCode          = licenseContractCode;
            LicenseKeyIdentifier         = licenseKeyIdentifier;
            ManagedThreadId              = effectiveManagedThreadId;
            ParameterListText            = parameterListText;
            Partition                    = partition;
            PoolIdentity                 = poolIdentity;
            ProviderName                 = providerName;
            ProviderObjectId             = providerObjectId;
            PublicQueryParameters        = publicQueryParameters;
            RecursionLevel               = recursionLevel;
            RemoteCorrelationIds         = remoteCorrelationIds;
            RequestId                    = requestId;
            // Read from the trace activity current when the constructor runs. A clone overwrites
            // it afterwards with the trace of the original.
            TraceId                      = Draritix.Basics.TraceActivity.GetTraceId();
            RoundTrips                   = roundTrips;
            RowCount                     = rowCount;
            SessionId                    = sessionId;
            SqlExecutionId               = sqlExecutionId;
            SqlExecutionStepId           = sqlExecutionStepId;
            SqlStatementId               = sqlStatementId;
            Successful                   = successful;
            // Task.CurrentId is null when the constructor runs outside a task.
            TaskId                       = Task.CurrentId;
            Uid                          = uid;
            Url                          = HttpHelper.AnonymizeUrl(owner, executionOptions, url); // Too sensitive to store when fetching, for instance, an Azure AD tenant link.
            UserAgent                    = executionOptions.CallerClientIdentifier;
            // Throws on a null or empty data container ID. Properties assigned above are already
            // set, but the instance never reaches the caller because the exception is rethrown.
            ValidateAndSetDataContainerId(owner, executionOptions, dataContainerId);
            ProcessId                    = BaseSystemHelper.GetCurrentProcessId(owner, executionOptions);
            MachineNameFull              = DeviceInfoUtility.MachineNameFull;
            UserName                     = DeviceInfoUtility.UserLogonCodeWithDomain;
            ExecutableName               = BaseSystemHelper.GetExecutableFileName(owner, executionOptions);
            // The ?? operator binds more loosely than ||, so this reads as isInternalOnly ??
            // (option || machine flag). With null passed, the option false and the machine flag
            // true, the result is true. An explicit false always wins, whatever the option and the
            // machine flag say.
            IsInternalOnly               = isInternalOnly ?? executionOptions.SessionIOIsInternalOnly || DeviceInfoUtility.MachineOnDraritixCloudInternalUseOnly;
            // Null takes the machine's shared-environment flag. An explicit value always wins.
            IsSharedEnvironment          = isSharedEnvironment ?? DeviceInfoUtility.MachineOnDraritixCloudShared;

            // Step 1: recognize the connection and user of the session as used by Draritix Input:
            //         also per I/O, to keep this usable in cross-process scenarios.

            if (!string.IsNullOrEmpty(draretro))
            {
                // The installation ID is registered only when it has a value. The user ID on the
                // next line is registered unconditionally, even when empty. The registration
                // happens for every I/O, so a process that receives I/Os from another process
                // still recognizes the connection and the user.
                CustomerServiceClientUtility.RegisterDraretro(owner, executionOptions, draretro);
            }

            CustomerServiceClientUtility.RegisterIuid(owner, executionOptions, iuid);
        }
        catch (Exception e)
        {
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sessionio-id", id, false);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sessionio-data-container-id", dataContainerId, false);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-client-id", clientId, false);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sessionio-request-id", requestId, false);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sessionio-data-container-alias", dataContainerAlias, false);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sessionio-action", action, false);
            // Formatted as 17 digits, from year down to milliseconds, with no separators and no
            // time zone. The value is UTC.
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sessionio-execution-date-utc", executionDateUtc.ToString("yyyyMMddHHmmssfff"), false);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sessionio-duration-ms", durationOnClockMs, false);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sessionio-duration-cpu-ms", durationOnCpuMs, false);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sessionio-duration-sleep-ms", durationOnSleepMs, false);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sessionio-duration-io-ms", durationOnIoMs, false);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sessionio-successful", successful, false);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sessionio-url", url, false);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sessionio-error-message", errorMessage, false);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sessionio-partition", partition, false);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sessionio-bytes-received", bytesReceived, false);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sessionio-bytes-sent", bytesSent, false);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sessionio-round-trips", roundTrips, false);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sessionio-row-count", rowCount, false);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sessionio-recursion-level", recursionLevel, false);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sessionio-call-safe-name", callSafeName, false);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sessionio-license-contract-code", licenseContractCode, false);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sessionio-license-key-id", licenseKeyIdentifier, false);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sessionio-provider-name", providerName, false);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sessionio-forwarded", forwardedToCustomerService, false);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sessionio-draretro", draretro, false);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sessionio-iuid", iuid, false);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sessionio-session-id", sessionId, false);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sessionio-billing-id", billingId, false);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sessionio-billing-reference", billingReference, false);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sessionio-pool-identity", poolIdentity, false);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sessionio-parameters", parameterListText, false);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sessionio-public-query-parameters", publicQueryParameters, false);
            // The effective thread ID is attached, not the possibly null argument, so the report
            // always names a thread.
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sessionio-managed-thread-id", effectiveManagedThreadId, false);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sessionio-gui-module-name", guiModuleName, false);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sessionio-gui-module-version", guiModuleVersion, false);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sessionio-gui-action", guiAction, false);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sessionio-cache-id", cacheId, false);
            // A bare throw rethrows the same exception with its stack trace intact, now carrying
            // the added data.
            throw;
        }
    }

    /// <summary>
    /// Create an I/O from the result as received.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    /// <param name="result"></param>
    public LoggedSessionIO(
        GlobalState                    owner,
        ExecutionOptions               executionOptions,
        HttpResponseCacheObject result)
    {
        // A cache result carries no session ID and no data container ID to check, so this path
        // skips the validation of the main constructor. Properties the cache object does not
        // provide keep their defaults, such as an ExecutionDateUtc of DateTime.MinValue.
        BillingId                  = result.BillingId;
        BillingId                  = result.BillingId;
        CacheId                    = result.Id;
        DataContainerId            = result.DataContainerId;
        DurationOnClockMs          = result.DurationOnClockMs;
        DurationOnCpuMs            = result.DurationOnCpuMs;
        DurationOnIoMs             = result.DurationOnIoMs;
        DurationOnSleepMs          = result.DurationOnSleepMs;
        GuiIpV6AddressExternal     = result.GuiIpV6AddressExternal;
        GuiIpV6PortExternal        = result.GuiIpV6PortExternal;
        Draretro                       = result.Draretro;
        InboundCorrelationIds      = result.InboundCorrelationIds;
        Iuid                       = result.Iuid;
        LicenseContractCode        = result.LicenseContractCode;
        LicenseContractCode        = result.LicenseContractCode;
        ManagedThreadId            = result.ManagedThreadId;
        Partition                  = result.PartitionCode;
        PoolIdentity               = result.PoolIdentity;
        PoolIdentity               = result.PoolIdentity;
        RecursionLevel             = recursionLevel;
        RequestId                  = result.RequestId;
        RowCount                   = result.RowCount;
        TaskId                     = result.TaskId;
        Url                        = result.Url;
        UserAgent                  = result.UserAgent;
        // The protocol kind, protocol form and host are derived from the cached URL, as stored in
        // the cache object.
        SetProtocol(SessionIOProtocol.FromUrl(result.Url));
    }

    /// <summary>
    /// Ensures the <paramref name="value"/>  for <see cref="DataContainerId"/> is set.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    /// <param name="value"></param>
    internal void ValidateAndSetDataContainerId(GlobalState owner, ExecutionOptions executionOptions, string value)
    {
        // Null and empty are both rejected; a whitespace-only value is accepted.
        if (string.IsNullOrEmpty(value))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenlso007", "Data container ID not set. Please adjust calling code.", null, null, null, null);
        }
        // Writes the field directly. The public DataContainerId setter does no validation, so only
        // this method enforces the rule.
        dataContainerId = value;
    }

    /// <summary>
    /// Verify this session I/O is valid.
    /// </summary>
    internal void Validate(GlobalState owner, ExecutionOptions executionOptions)
    {
        // default(DateTime) is DateTime.MinValue, the value an instance built by the parameterless
        // constructor or from a cache object keeps until a date is set. The constructors do not
        // call this method, so callers must call it to get these checks.
        if (ExecutionDateUtc == default)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenlso009", "Missing execution date.", null, null, null, null);
        }

        // Null and empty are both treated as missing.
        if (string.IsNullOrEmpty(Draretro))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenlso010", "Missing DRARETRO.", null, null, null, null);
        }

        // Null and empty are both treated as missing.
        if (string.IsNullOrEmpty(Iuid))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenlso011", "Missing IUID.", null, null, null, null);
        }
    }

    /// <summary>
    /// Simple string version which might be appended to an exception.
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        // An initial capacity of 128 characters covers a typical line without growing the buffer.
        StringBuilder
            stringBuilder = new StringBuilder(128);

        // Null values append nothing, so an I/O without counts reads like "7: T on P@A,  bytes in,
        // ...", with the number left out but the label kept.
        stringBuilder.Append(Id);
        stringBuilder.Append(": ");
        stringBuilder.Append(CallSafeName);
        stringBuilder.Append(" on ");
        stringBuilder.Append(Partition);
        stringBuilder.Append("@");
        stringBuilder.Append(DataContainerAlias);
        stringBuilder.Append(", ");
        stringBuilder.Append(BytesReceived);
        stringBuilder.Append(" bytes in");
        stringBuilder.Append(", ");
        stringBuilder.Append(BytesSent);
        stringBuilder.Append(" bytes out");
        stringBuilder.Append(", ");
        stringBuilder.Append(RowCount);
        stringBuilder.Append(" rows");
        stringBuilder.Append(", ");
        stringBuilder.Append(DurationOnClockMs);
        stringBuilder.Append(" ms");
        stringBuilder.Append(", thread ID ");
        stringBuilder.Append(ManagedThreadId);
        stringBuilder.Append(", task ID ");
        stringBuilder.Append(TaskId);
        stringBuilder.Append(", request ID ");
        stringBuilder.Append(RequestId);
        stringBuilder.Append('.');

        return stringBuilder.ToString();
    }

    /// <summary>
    /// Sequence number of the I/O within the process, incremented per I/O.
    /// </summary>
    [JsonDocumentation("Sequence number of the I/O within the process, incremented per I/O.", AvailableSince = "17.32")]
    [JsonProperty(nameof(Id), Order = 10)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(Id))]
    [System.Text.Json.Serialization.JsonPropertyOrder(10)]
    [System.Xml.Serialization.XmlElement(nameof(Id))]
    public long Id { get; set; }

    /// <summary>
    /// Unique identifier of the I/O.
    /// </summary>
    [JsonDocumentation("Unique identifier of the I/O.", Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301", AvailableSince = "20.0")]
    [JsonProperty(nameof(Uid), Order = 20)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(Uid))]
    [System.Text.Json.Serialization.JsonPropertyOrder(20)]
    [System.Xml.Serialization.XmlElement(nameof(Uid))]
    public Guid Uid { get; set; }

    /// <summary>
    /// Unique identifier of the driver instance which executed the I/O.
    /// </summary>
    [JsonDocumentation("Unique identifier of the driver instance which executed the I/O.", AvailableSince = "22.0")]
    [JsonProperty(nameof(ProviderObjectId), Order=60)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(ProviderObjectId))]
    [System.Text.Json.Serialization.JsonPropertyOrder(60)]
    [System.Xml.Serialization.XmlElement(nameof(ProviderObjectId))]
    public Guid? ProviderObjectId { get; set; }

    /// <summary>
    /// Number of bytes sent during the I/O.
    /// </summary>
    [JsonDocumentation("Number of bytes sent during the I/O.", AvailableSince = "17.32")]
    [JsonProperty(nameof(BytesSent), Order=510)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(BytesSent))]
    [System.Text.Json.Serialization.JsonPropertyOrder(510)]
    [System.Xml.Serialization.XmlElement(nameof(BytesSent))]
    public long? BytesSent
    {
        get => bytesSent;
        set
        {
            if (bytesSent < 0)
            {
                // The setter has no caller context, so it builds its own global state and default
                // execution options, named after the property, only for raising the exception.
                var globalStateRequest = GlobalState.ForProperty(nameof(BytesSent));
                var executionOptions = ExecutionOptions.GetDefaultExecutionOptions(globalStateRequest, null, null, false, nameof(BytesSent));
                throw new DraritixSystemException(globalStateRequest, executionOptions, "itgenlso002", "Number of bytes sent must be non-negative.", null, null, null, null);
            }
            bytesSent = value;
        }
    }

    /// <summary>
    /// Number of bytes received during the I/O.
    /// </summary>
    [JsonDocumentation("Number of bytes received during the I/O.", AvailableSince = "17.32")]
    [JsonProperty(nameof(BytesReceived), Order = 520)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(BytesReceived))]
    [System.Text.Json.Serialization.JsonPropertyOrder(520)]
    [System.Xml.Serialization.XmlElement(nameof(BytesReceived))]
    public long? BytesReceived
    {
        get => bytesReceived;
        set
        {
            // Null passes, because a comparison with null is false, and means the count is
            // unknown.
            if (value < 0)
            {
                var globalStateRequest = GlobalState.ForProperty(nameof(BytesReceived));
                var executionOptions = ExecutionOptions.GetDefaultExecutionOptions(globalStateRequest, null, null, false, nameof(BytesReceived));
                throw new DraritixSystemException(globalStateRequest, executionOptions, "itgenlso003", "Number of bytes received must be non-negative.", null, null, null, null);
            }
            bytesReceived = value;
        }
    }

    /// <summary>
    /// Number of round trips to the data source the I/O took.
    /// </summary>
    [JsonDocumentation("Number of round trips to the data source the I/O took.", AvailableSince = "17.32")]
    [JsonProperty(nameof(RoundTrips), Order = 530)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(RoundTrips))]
    [System.Text.Json.Serialization.JsonPropertyOrder(530)]
    [System.Xml.Serialization.XmlElement(nameof(RoundTrips))]
    public int? RoundTrips
    {
        get => roundTrips;
        set
        {
            // Null passes and means the number of round trips is unknown.
            if (value < 0)
            {
                var globalStateRequest = GlobalState.ForProperty(nameof(RoundTrips));
                var executionOptions = ExecutionOptions.GetDefaultExecutionOptions(globalStateRequest, null, null, false, nameof(RoundTrips));
                throw new DraritixSystemException(globalStateRequest, executionOptions, "itgenlso004", "Round-trips must be non-negative.", null, null, null, null);
            }
            roundTrips = value;
        }
    }

    /// <summary>
    /// Number of rows handled by the I/O.
    /// </summary>
    [JsonDocumentation("Number of rows handled by the I/O.", AvailableSince = "17.32")]
    [JsonProperty(nameof(RowCount), Order = 540)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(RowCount))]
    [System.Text.Json.Serialization.JsonPropertyOrder(540)]
    [System.Xml.Serialization.XmlElement(nameof(RowCount))]
    public long? RowCount
    {
        get => rowCount;
        set
        {
            // -1 is let through as the marker for an unknown row count. Any other negative value
            // throws: -1 is stored, -2 throws. Null never enters the check, because a comparison
            // with null is false.
            if (value < 0 && value != -1) // Signals "unknown" in server logs.
            {
                var globalStateRequest = GlobalState.ForProperty(nameof(RowCount));
                var executionOptions = ExecutionOptions.GetDefaultExecutionOptions(globalStateRequest, null, null, false, nameof(RowCount));
                throw new DraritixSystemException(globalStateRequest, executionOptions, "itgenlso005", "Row count must be non-negative.", null, null, null, null);
            }
            rowCount = value;
        }
    }

    /// <summary>
    /// Recursion level of the I/O: 0 for an I/O made directly for the statement, higher for one made from within another I/O.
    /// </summary>
    [JsonDocumentation("Recursion level of the I/O: 0 for an I/O made directly for the statement, higher for one made from within another I/O.", AvailableSince = "17.32")]
    [JsonProperty(nameof(RecursionLevel), Order=90)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(RecursionLevel))]
    [System.Text.Json.Serialization.JsonPropertyOrder(90)]
    [System.Xml.Serialization.XmlElement(nameof(RecursionLevel))]
    public int RecursionLevel
    {
        get => recursionLevel;
        set
        {
            if (recursionLevel < 0)
            {
                var globalStateRequest = GlobalState.ForProperty(nameof(RecursionLevel));
                var executionOptions = ExecutionOptions.GetDefaultExecutionOptions(globalStateRequest, null, null, false, nameof(RecursionLevel));
                throw new DraritixSystemException(globalStateRequest, executionOptions, "itgenlso006", "Recursion level must be non-negative.", null, null, null, null);
            }
            recursionLevel = value;
        }
    }

    /// <summary>
    /// Code of the partition - the company, division or administration within the data source - the I/O was executed on.
    /// </summary>
    [JsonDocumentation("Code of the partition - the company, division or administration within the data source - the I/O was executed on.", AvailableSince = "17.32")]
    [JsonProperty(nameof(Partition), Order=100)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(Partition))]
    [System.Text.Json.Serialization.JsonPropertyOrder(100)]
    [System.Xml.Serialization.XmlElement(nameof(Partition))]
    public string Partition { get; set; }

    /// <summary>
    /// Action executed, such as READ or WRITE.
    /// </summary>
    [JsonDocumentation("Action executed, such as READ or WRITE.", Example = "READ", AvailableSince = "17.32")]
    [JsonProperty(nameof(Action), Order=110)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(Action))]
    [System.Text.Json.Serialization.JsonPropertyOrder(110)]
    [System.Xml.Serialization.XmlElement(nameof(Action))]
    public string Action { get; set; }

    /// <summary>
    /// Alias of the data container - the connection to the data source - the I/O was executed on.
    /// </summary>
    [JsonDocumentation("Alias of the data container - the connection to the data source - the I/O was executed on.", AvailableSince = "17.32")]
    [JsonProperty(nameof(DataContainerAlias), Order=120)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(DataContainerAlias))]
    [System.Text.Json.Serialization.JsonPropertyOrder(120)]
    [System.Xml.Serialization.XmlElement(nameof(DataContainerAlias))]
    public string DataContainerAlias { get; set; }

    /// <summary>
    /// Why the I/O was made: for the user, for the metadata, or ahead of a question expected shortly.
    /// </summary>
    [JsonDocumentation("Why the I/O was made: for the user, for the metadata, or ahead of a question expected shortly.", AvailableSince = "27.0")]
    [JsonProperty(nameof(Origin), Order = 610)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(Origin))]
    [System.Text.Json.Serialization.JsonPropertyOrder(610)]
    [System.Xml.Serialization.XmlElement(nameof(Origin))]
    public SessionIOOrigin Origin { get; set; }

    /// <summary>
    /// What the I/O went over: Network, Disk, or Local for neither, such as an in-memory table.
    /// </summary>
    [JsonDocumentation("What the I/O went over: Network, Disk, or Local for neither, such as an in-memory table.", Example = "Network", AvailableSince = "27.1")]
    [JsonProperty(nameof(ProtocolKind), Order = 620)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(ProtocolKind))]
    [System.Text.Json.Serialization.JsonPropertyOrder(620)]
    [System.Xml.Serialization.XmlElement(nameof(ProtocolKind))]
    public SessionIOProtocolKind ProtocolKind { get; set; }

    /// <summary>
    /// The protocol the I/O used, such as Http, Tcp, Ftp, Sftp, Smtp, Imap, Pop3, File, Memory or OperatingSystem.
    /// </summary>
    [JsonDocumentation("The protocol the I/O used, such as Http, Tcp, Ftp, Sftp, Smtp, Imap, Pop3, File, Memory or OperatingSystem.", Example = "Http", AvailableSince = "27.1")]
    [JsonProperty(nameof(ProtocolForm), Order = 630)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(ProtocolForm))]
    [System.Text.Json.Serialization.JsonPropertyOrder(630)]
    [System.Xml.Serialization.XmlElement(nameof(ProtocolForm))]
    public SessionIOProtocolForm ProtocolForm { get; set; }

    /// <summary>
    /// The host a network I/O went to, in lower case.
    /// </summary>
    [JsonDocumentation("The host a network I/O went to, in lower case.", Example = "start.exactonline.nl", AvailableSince = "27.1")]
    [JsonProperty(nameof(RemoteHostName), Order = 640)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(RemoteHostName))]
    [System.Text.Json.Serialization.JsonPropertyOrder(640)]
    [System.Xml.Serialization.XmlElement(nameof(RemoteHostName))]
    public string RemoteHostName { get; set; }

    /// <summary>
    /// Sets <see cref="ProtocolKind"/>, <see cref="ProtocolForm"/> and <see cref="RemoteHostName"/> from a parsed <see cref="SessionIOProtocol"/>.
    /// </summary>
    public void SetProtocol(SessionIOProtocol protocol)
    {
        // Overwrites all three values together, including the host name when the parsed protocol
        // has none.
        ProtocolKind   = protocol.Kind;
        ProtocolForm   = protocol.Form;
        RemoteHostName = protocol.HostName;
    }

    /// <summary>
    /// Identifier of the client which requested the I/O.
    /// </summary>
    [JsonDocumentation("Identifier of the client which requested the I/O.", AvailableSince = "22.0")]
    [JsonProperty(nameof(ClientId), Order=130)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(ClientId))]
    [System.Text.Json.Serialization.JsonPropertyOrder(130)]
    [System.Xml.Serialization.XmlElement(nameof(ClientId))]
    public string ClientId { get; set; }

    /// <summary>
    /// Identifier of the request being handled, for a web application.
    /// </summary>
    [JsonDocumentation("Identifier of the request being handled, for a web application.", AvailableSince = "23.0")]
    [JsonProperty(nameof(RequestId), Order=30)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(RequestId))]
    [System.Text.Json.Serialization.JsonPropertyOrder(30)]
    [System.Xml.Serialization.XmlElement(nameof(RequestId))]
    public string RequestId { get; set; }

    /// <summary>
    /// W3C trace id of the work which did the I/O.
    /// </summary>
    [JsonDocumentation("W3C trace id of the work which did the I/O.", Example = "0af7651916cd43dd8448eb211c80319c", AvailableSince = "28.0")]
    [JsonProperty(nameof(TraceId), Order = 650)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(TraceId))]
    [System.Text.Json.Serialization.JsonPropertyOrder(650)]
    [System.Xml.Serialization.XmlElement(nameof(TraceId))]
    public string TraceId { get; set; }

    /// <summary>
    /// Correlation identifiers received with the inbound request.
    /// </summary>
    [JsonDocumentation("Correlation identifiers received with the inbound request.", AvailableSince = "26.0")]
    [JsonProperty(nameof(InboundCorrelationIds), Order=40)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(InboundCorrelationIds))]
    [System.Text.Json.Serialization.JsonPropertyOrder(40)]
    [System.Xml.Serialization.XmlElement(nameof(InboundCorrelationIds))]
    public string InboundCorrelationIds { get; set; }

    /// <summary>
    /// External IP address of the user interface.
    /// </summary>
    [JsonDocumentation("External IP address of the user interface.", Format = "ipv6", AvailableSince="26.0")]
    [JsonProperty("GuiIpAddressExternal", Order=140), Newtonsoft.Json.JsonConverter(typeof(NSJIPAddressConverter))]
    [System.Text.Json.Serialization.JsonPropertyName("GuiIpAddressExternal")]
    [System.Text.Json.Serialization.JsonPropertyOrder(140), System.Text.Json.Serialization.JsonConverter(typeof(STJIPAddressConverter))]
    [System.Xml.Serialization.XmlIgnore]
    public IPAddress? GuiIpV6AddressExternal { get; set; }

    /// <summary>
    /// Backing XML element for <see cref="GuiIpV6AddressExternal"/>, as a string.
    /// </summary>
    [JsonDocumentation("Not part of the JSON contract; kept for the application's own use.", AvailableSince = "26.0")]
    [System.Xml.Serialization.XmlElement(nameof(GuiIpV6AddressExternal))]
    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public string? GuiIpV6AddressExternalSerialized
    {
        // The getter writes the address as IPAddress.ToString formats it. An address mapped by the
        // setter therefore comes back in its IPv6 form, not as the text that was given.
        get => GuiIpV6AddressExternal?.ToString();
        set => GuiIpV6AddressExternal = string.IsNullOrWhiteSpace(value) ? null : IPAddress.Parse(value).MapToIPv6();
    }

    /// <summary>
    ///  External port of the user interface.
    /// </summary>
    [JsonDocumentation("External port of the user interface.", AvailableSince="26.0")]
    [JsonProperty(nameof(GuiIpV6PortExternal), Order=150)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(GuiIpV6PortExternal))]
    [System.Text.Json.Serialization.JsonPropertyOrder(150)]
    [System.Xml.Serialization.XmlElement(nameof(GuiIpV6PortExternal))]
    public ushort? GuiIpV6PortExternal { get; set; }

    /// <summary>
    /// HTTP user agent of the client, when the I/O was requested over HTTP.
    /// </summary>
    [JsonDocumentation("HTTP user agent of the client, when the I/O was requested over HTTP.", AvailableSince="26.0")]
    [JsonProperty(nameof(UserAgent), Order=160)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(UserAgent))]
    [System.Text.Json.Serialization.JsonPropertyOrder(160)]
    [System.Xml.Serialization.XmlElement(nameof(UserAgent))]
    public string UserAgent { get; set; }

    /// <summary>
    /// Identifier of the data container the I/O was executed on.
    /// </summary>
    [JsonDocumentation("Identifier of the data container the I/O was executed on.", AvailableSince = "17.32")]
    [JsonProperty(nameof(DataContainerId), Order=170)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(DataContainerId))]
    [System.Text.Json.Serialization.JsonPropertyOrder(170)]
    [System.Xml.Serialization.XmlElement(nameof(DataContainerId))]
    public string DataContainerId
    {
        get => dataContainerId;
        set => dataContainerId = value;
    }

    /// <summary>
    /// Moment the I/O started, in UTC.
    /// </summary>
    [JsonDocumentation("Moment the I/O started, in UTC.", Example = "2026-09-22T10:15:30.1234567Z", AvailableSince = "17.32")]
    [JsonProperty(nameof(ExecutionDateUtc), Order=180)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(ExecutionDateUtc))]
    [System.Text.Json.Serialization.JsonPropertyOrder(180)]
    [System.Xml.Serialization.XmlElement(nameof(ExecutionDateUtc))]
    public DateTime ExecutionDateUtc { get; set; }

    /// <summary>
    /// Duration of the I/O in milliseconds on the clock.
    /// </summary>
    [JsonDocumentation("Duration of the I/O in milliseconds on the clock.", AvailableSince = "24.0")]
    [JsonProperty("DurationMs", Order=550)]
    [System.Text.Json.Serialization.JsonPropertyName("DurationMs")]
    [System.Text.Json.Serialization.JsonPropertyOrder(550)]
    [System.Xml.Serialization.XmlElement(nameof(DurationOnClockMs))]
    public double? DurationOnClockMs
    {
        get => durationOnClockMs;
        set
        {
            // Null passes, because a comparison with null is false, and then means the duration is
            // unknown. The message shows the rejected value with thousands separators and no
            // decimals, so -1500.4 appears as -1,500.
            if (value < 0)
            {
                var globalStateRequest = GlobalState.ForProperty(nameof(DurationOnClockMs));
                var executionOptions = ExecutionOptions.GetDefaultExecutionOptions(globalStateRequest, null, null, false, nameof(DurationOnClockMs));
                throw new DraritixSystemException(globalStateRequest, executionOptions, "itgenlso008", "Duration must be non-negative.", $"Please provide a non-negative value for duration (ms) instead of {value:N0}.", null, null, null);
            }
            durationOnClockMs = value;
        }
    }

    /// <summary>
    /// CPU time consumed by the I/O in milliseconds.
    /// </summary>
    [JsonDocumentation("CPU time consumed by the I/O in milliseconds.", AvailableSince = "23.0")]
    [JsonProperty(nameof(DurationOnCpuMs), Order=560)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(DurationOnCpuMs))]
    [System.Text.Json.Serialization.JsonPropertyOrder(560)]
    [System.Xml.Serialization.XmlElement(nameof(DurationOnCpuMs))]
    public double? DurationOnCpuMs
    {
        get => durationOnCpuMs;
        set
        {
            // Null passes and means the CPU time is unknown.
            if (value < 0)
            {
                var globalStateRequest = GlobalState.ForProperty(nameof(DurationOnCpuMs));
                var executionOptions = ExecutionOptions.GetDefaultExecutionOptions(globalStateRequest, null, null, false, nameof(DurationOnCpuMs));
                throw new DraritixSystemException(globalStateRequest, executionOptions, "itgenlso017", "Duration on CPU must be non-negative.", $"Please provide a non-negative value for duration on CPU (ms) instead of {value:N0}.", null, null, null);
            }
            durationOnCpuMs = value;
        }
    }

    /// <summary>
    /// Time the I/O spent sleeping - waiting for a rate limit or a retry - in milliseconds.
    /// </summary>
    [JsonDocumentation("Time the I/O spent sleeping - waiting for a rate limit or a retry - in milliseconds.", AvailableSince = "23.0")]
    [JsonProperty(nameof(DurationOnSleepMs), Order=570)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(DurationOnSleepMs))]
    [System.Text.Json.Serialization.JsonPropertyOrder(570)]
    [System.Xml.Serialization.XmlElement(nameof(DurationOnSleepMs))]
    public double? DurationOnSleepMs
    {
        get => durationOnSleepMs;
        set
        {
            // Null passes and means the sleep time is unknown.
            if (value < 0)
            {
                var globalStateRequest = GlobalState.ForProperty(nameof(DurationOnSleepMs));
                var executionOptions = ExecutionOptions.GetDefaultExecutionOptions(globalStateRequest, null, null, false, nameof(DurationOnSleepMs));
                throw new DraritixSystemException(globalStateRequest, executionOptions, "itgenlso018", "Duration of sleeps must be non-negative.", $"Please provide a non-negative value for sleep duration (ms) instead of {value:N0}.", null, null, null);
            }
            durationOnSleepMs = value;
        }
    }

    /// <summary>
    /// Time the I/O spent waiting on the data source in milliseconds.
    /// </summary>
    [JsonDocumentation("Time the I/O spent waiting on the data source in milliseconds.", AvailableSince = "23.0")]
    [JsonProperty(nameof(DurationOnIoMs), Order=580)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(DurationOnIoMs))]
    [System.Text.Json.Serialization.JsonPropertyOrder(580)]
    [System.Xml.Serialization.XmlElement(nameof(DurationOnIoMs))]
    public double? DurationOnIoMs
    {
        get => durationOnIoMs;
        set
        {
            // Null passes and means the time spent waiting on the data source is unknown.
            if (value < 0)
            {
                var globalStateRequest = GlobalState.ForProperty(nameof(DurationOnIoMs));
                var executionOptions = ExecutionOptions.GetDefaultExecutionOptions(globalStateRequest, null, null, false, nameof(DurationOnIoMs));
                throw new DraritixSystemException(globalStateRequest, executionOptions, "itgenlso027", "Duration of I/O must be non-negative.", $"Please provide a non-negative value for I/O duration (ms) instead of {value:N0}.", null, null, null);
            }
            durationOnIoMs = value;
        }
    }

    /// <summary>
    /// Whether the I/O completed successfully.
    /// </summary>
    [JsonDocumentation("Whether the I/O completed successfully.", Example = "true", AvailableSince = "17.32")]
    [JsonProperty(nameof(Successful), Order=190)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(Successful))]
    [System.Text.Json.Serialization.JsonPropertyOrder(190)]
    [System.Xml.Serialization.XmlElement(nameof(Successful))]
    public bool Successful { get; set; }

    /// <summary>
    /// Address of the resource accessed.
    /// </summary>
    [JsonDocumentation("Address of the resource accessed.", AvailableSince = "17.32")]
    [JsonProperty(nameof(Url), Order=200)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(Url))]
    [System.Text.Json.Serialization.JsonPropertyOrder(200)]
    [System.Xml.Serialization.XmlElement(nameof(Url))]
    public string Url { get; set; }

    /// <summary>
    /// Message of the error, when the I/O failed.
    /// </summary>
    [JsonDocumentation("Message of the error, when the I/O failed.", AvailableSince = "17.32")]
    [JsonProperty(nameof(ErrorMessage), Order=220)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(ErrorMessage))]
    [System.Text.Json.Serialization.JsonPropertyOrder(220)]
    [System.Xml.Serialization.XmlElement(nameof(ErrorMessage))]
    public string ErrorMessage { get; set; }

    /// <summary>
    /// Message code of the error, when the I/O failed.
    /// </summary>
    [JsonDocumentation("Message code of the error, when the I/O failed.", AvailableSince = "24.0")]
    [JsonProperty(nameof(ErrorMessageCode), Order=210)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(ErrorMessageCode))]
    [System.Text.Json.Serialization.JsonPropertyOrder(210)]
    [System.Xml.Serialization.XmlElement(nameof(ErrorMessageCode))]
    public string ErrorMessageCode { get; set; }

    /// <summary>
    /// HTTP status code of the answer, when the I/O was an HTTP call that was answered.
    /// </summary>
    [JsonDocumentation("HTTP status code of the answer, when the I/O was an HTTP call that was answered.", Example = "429", AvailableSince = "27.1")]
    [JsonProperty(nameof(HttpStatusCode), Order = 215)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(HttpStatusCode))]
    [System.Text.Json.Serialization.JsonPropertyOrder(215)]
    [System.Xml.Serialization.XmlElement(nameof(HttpStatusCode))]
    public int? HttpStatusCode { get; set; }

    /// <summary>
    /// Call-safe name of the object accessed, such as the table.
    /// </summary>
    [JsonDocumentation("Call-safe name of the object accessed, such as the table.", AvailableSince = "17.32")]
    [JsonProperty(nameof(CallSafeName), Order=230)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(CallSafeName))]
    [System.Text.Json.Serialization.JsonPropertyOrder(230)]
    [System.Xml.Serialization.XmlElement(nameof(CallSafeName))]
    public string CallSafeName { get; set; }

    /// <summary>
    /// Code of the licence contract of the user.
    /// </summary>
    [JsonDocumentation("Code of the licence contract of the user.", AvailableSince = "17.32")]
    [JsonProperty(nameof(LicenseContractCode), Order=240)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(LicenseContractCode))]
    [System.Text.Json.Serialization.JsonPropertyOrder(240)]
    [System.Xml.Serialization.XmlElement(nameof(LicenseContractCode))]
    public string LicenseContractCode { get; set; }

    /// <summary>
    /// Identifier of the licence key of the user.
    /// </summary>
    [JsonDocumentation("Identifier of the licence key of the user.", AvailableSince = "17.32")]
    [JsonProperty(nameof(LicenseKeyIdentifier), Order=250)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(LicenseKeyIdentifier))]
    [System.Text.Json.Serialization.JsonPropertyOrder(250)]
    [System.Xml.Serialization.XmlElement(nameof(LicenseKeyIdentifier))]
    public string LicenseKeyIdentifier { get; set; }

    /// <summary>
    /// Name of the driver (provider) which executed the I/O.
    /// </summary>
    [JsonDocumentation("Name of the driver (provider) which executed the I/O.", Example = "ExactOnlineXml", AvailableSince = "17.32")]
    [JsonProperty(nameof(ProviderName), Order=260)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(ProviderName))]
    [System.Text.Json.Serialization.JsonPropertyOrder(260)]
    [System.Xml.Serialization.XmlElement(nameof(ProviderName))]
    public string ProviderName { get; set; }

    /// <summary>
    /// Identifier of the managed .NET thread which executed the I/O.
    /// </summary>
    [JsonDocumentation("Identifier of the managed .NET thread which executed the I/O.", AvailableSince = "17.32")]
    [JsonProperty(nameof(ManagedThreadId), Order=270)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(ManagedThreadId))]
    [System.Text.Json.Serialization.JsonPropertyOrder(270)]
    [System.Xml.Serialization.XmlElement(nameof(ManagedThreadId))]
    public int? ManagedThreadId { get; set; }

    /// <summary>
    /// Identifier of the .NET task which executed the I/O, when executed from within a task.
    /// </summary>
    [JsonDocumentation("Identifier of the .NET task which executed the I/O, when executed from within a task.", AvailableSince = "23.0")]
    [JsonProperty(nameof(TaskId), Order=280)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(TaskId))]
    [System.Text.Json.Serialization.JsonPropertyOrder(280)]
    [System.Xml.Serialization.XmlElement(nameof(TaskId))]
    public int? TaskId { get; set; }

    /// <summary>
    /// Identifier of the execution options - the unit of work - the I/O was executed under.
    /// </summary>
    [JsonDocumentation("Identifier of the execution options - the unit of work - the I/O was executed under.", AvailableSince = "24.0")]
    [JsonProperty(nameof(ExecutionOptionsId), Order=290)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(ExecutionOptionsId))]
    [System.Text.Json.Serialization.JsonPropertyOrder(290)]
    [System.Xml.Serialization.XmlElement(nameof(ExecutionOptionsId))]
    public Guid? ExecutionOptionsId { get; set; }

    /// <summary>
    /// Identifier of the SQL execution step the I/O belongs to.
    /// </summary>
    [JsonDocumentation("Identifier of the SQL execution step the I/O belongs to.", AvailableSince = "24.0")]
    [JsonProperty(nameof(SqlExecutionStepId), Order=50)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(SqlExecutionStepId))]
    [System.Text.Json.Serialization.JsonPropertyOrder(50)]
    [System.Xml.Serialization.XmlElement(nameof(SqlExecutionStepId))]
    public long? SqlExecutionStepId { get; set; }

    /// <summary>
    /// Identifier of the SQL execution the I/O belongs to.
    /// </summary>
    [JsonDocumentation("Identifier of the SQL execution the I/O belongs to.", AvailableSince = "24.0")]
    [JsonProperty(nameof(SqlExecutionId), Order=70)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(SqlExecutionId))]
    [System.Text.Json.Serialization.JsonPropertyOrder(70)]
    [System.Xml.Serialization.XmlElement(nameof(SqlExecutionId))]
    public Guid? SqlExecutionId { get; set; }

    /// <summary>
    /// Identifier of the SQL statement the I/O belongs to.
    /// </summary>
    [JsonDocumentation("Identifier of the SQL statement the I/O belongs to.", AvailableSince = "24.0")]
    [JsonProperty(nameof(SqlStatementId), Order=80)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(SqlStatementId))]
    [System.Text.Json.Serialization.JsonPropertyOrder(80)]
    [System.Xml.Serialization.XmlElement(nameof(SqlStatementId))]
    public Guid? SqlStatementId { get; set; }

    /// <summary>
    /// Whether the result came from some cache instead of the data source.
    /// </summary>
    [JsonDocumentation("Not part of the JSON contract; kept for the application's own use.", AvailableSince = "24.0")]
    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    [System.Xml.Serialization.XmlIgnore]
    public bool FromCache => FromMemoryCache || FromDiskCache || FromApplicationCache;

    /// <summary>
    /// Whether the result came from the memory cache instead of the data source.
    /// </summary>
    [JsonDocumentation("Whether the result came from the memory cache instead of the data source.", AvailableSince = "24.0")]
    [JsonProperty(nameof(FromMemoryCache), Order=300)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(FromMemoryCache))]
    [System.Text.Json.Serialization.JsonPropertyOrder(300)]
    [System.Xml.Serialization.XmlElement(nameof(FromMemoryCache))]
    public bool FromMemoryCache { get; set; }

    /// <summary>
    /// Whether the result came from the disk cache instead of the data source.
    /// </summary>
    [JsonDocumentation("Whether the result came from the disk cache instead of the data source.", AvailableSince = "24.0")]
    [JsonProperty(nameof(FromDiskCache), Order=310)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(FromDiskCache))]
    [System.Text.Json.Serialization.JsonPropertyOrder(310)]
    [System.Xml.Serialization.XmlElement(nameof(FromDiskCache))]
    public bool FromDiskCache { get; set; }

    /// <summary>
    /// Whether the result came from an application-specific cache instead of the data source.
    /// </summary>
    [JsonDocumentation("Whether the result came from an application-specific cache instead of the data source.", AvailableSince = "24.0")]
    [JsonProperty(nameof(FromApplicationCache), Order=320)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(FromApplicationCache))]
    [System.Text.Json.Serialization.JsonPropertyOrder(320)]
    [System.Xml.Serialization.XmlElement(nameof(FromApplicationCache))]
    public bool FromApplicationCache { get; set; }

    /// <summary>
    /// Creation date and time of the data when the result came from the application cache, in UTC.
    /// </summary>
    [JsonDocumentation("Not part of the JSON contract; kept for the application's own use.", AvailableSince = "28.0")]
    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    [System.Xml.Serialization.XmlIgnore]
    public DateTime? CachedDataCreationDateUtc { get; set; }

    /// <summary>
    /// Whether the I/O was forwarded to Draritix Customer Service.
    /// </summary>
    [JsonDocumentation("Whether the I/O was forwarded to Draritix Customer Service.", AvailableSince = "17.32")]
    [JsonProperty(nameof(ForwardedToCustomerService), Order=330)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(ForwardedToCustomerService))]
    [System.Text.Json.Serialization.JsonPropertyOrder(330)]
    [System.Xml.Serialization.XmlElement(nameof(ForwardedToCustomerService))]
    public bool ForwardedToCustomerService { get; set; }

    /// <summary>
    /// Draritix Installation ID of the device.
    /// </summary>
    [JsonDocumentation("Draritix Installation ID of the device.", AvailableSince = "17.32")]
    [JsonProperty(nameof(Draretro), Order=340)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(Draretro))]
    [System.Text.Json.Serialization.JsonPropertyOrder(340)]
    [System.Xml.Serialization.XmlElement(nameof(Draretro))]
    public string Draretro { get; set; }

    /// <summary>
    /// Draritix User ID of the user.
    /// </summary>
    [JsonDocumentation("Draritix User ID of the user.", AvailableSince = "17.32")]
    [JsonProperty(nameof(Iuid), Order=350)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(Iuid))]
    [System.Text.Json.Serialization.JsonPropertyOrder(350)]
    [System.Xml.Serialization.XmlElement(nameof(Iuid))]
    public string Iuid { get; set; }

    /// <summary>
    /// Identifier of the session the I/O belongs to.
    /// </summary>
    [JsonDocumentation("Identifier of the session the I/O belongs to.", AvailableSince = "17.32")]
    [JsonProperty(nameof(SessionId), Order=360)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(SessionId))]
    [System.Text.Json.Serialization.JsonPropertyOrder(360)]
    [System.Xml.Serialization.XmlElement(nameof(SessionId))]
    public string SessionId { get; set; }

    /// <summary>
    /// Billing identifier of the work.
    /// </summary>
    [JsonDocumentation("Billing identifier of the work.", AvailableSince = "17.32")]
    [JsonProperty(nameof(BillingId), Order=370)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(BillingId))]
    [System.Text.Json.Serialization.JsonPropertyOrder(370)]
    [System.Xml.Serialization.XmlElement(nameof(BillingId))]
    public string BillingId { get; set; }

    /// <summary>
    /// Billing reference of the work.
    /// </summary>
    [JsonDocumentation("Billing reference of the work.", AvailableSince = "17.32")]
    [JsonProperty(nameof(BillingReference), Order=380)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(BillingReference))]
    [System.Text.Json.Serialization.JsonPropertyOrder(380)]
    [System.Xml.Serialization.XmlElement(nameof(BillingReference))]
    public string BillingReference { get; set; }

    /// <summary>
    /// Pool identity the work is billed to, when it differs from the pool identity.
    /// </summary>
    [JsonDocumentation("Pool identity the work is billed to, when it differs from the pool identity.", AvailableSince = "23.0")]
    [JsonProperty(nameof(BillingPoolIdentityId), Order=390)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(BillingPoolIdentityId))]
    [System.Text.Json.Serialization.JsonPropertyOrder(390)]
    [System.Xml.Serialization.XmlElement(nameof(BillingPoolIdentityId))]
    public string? BillingPoolIdentityId { get; set; }

    /// <summary>
    /// Identifier of the pool identity: the identity a pooled process or connection works under.
    /// </summary>
    [JsonDocumentation("Identifier of the pool identity: the identity a pooled process or connection works under.", AvailableSince = "20.0")]
    [JsonProperty(nameof(PoolIdentity), Order=400)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(PoolIdentity))]
    [System.Text.Json.Serialization.JsonPropertyOrder(400)]
    [System.Xml.Serialization.XmlElement(nameof(PoolIdentity))]
    public string PoolIdentity { get; set; }

    /// <summary>
    /// Parameters of the I/O, as text.
    /// </summary>
    [JsonDocumentation("Parameters of the I/O, as text.", AvailableSince = "17.32")]
    [JsonProperty(nameof(ParameterListText), Order=590)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(ParameterListText))]
    [System.Text.Json.Serialization.JsonPropertyOrder(590)]
    [System.Xml.Serialization.XmlElement(nameof(ParameterListText))]
    public string ParameterListText { get; set; }

    /// <summary>
    /// Public query parameters of the request, as text.
    /// </summary>
    [JsonDocumentation("Public query parameters of the request, as text.", AvailableSince = "22.0")]
    [JsonProperty(nameof(PublicQueryParameters), Order=600)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(PublicQueryParameters))]
    [System.Text.Json.Serialization.JsonPropertyOrder(600)]
    [System.Xml.Serialization.XmlElement(nameof(PublicQueryParameters))]
    public string PublicQueryParameters { get; set; }

    /// <summary>
    /// Name of the module of the user interface.
    /// </summary>
    [JsonDocumentation("Name of the module of the user interface.", AvailableSince = "23.0")]
    [JsonProperty(PropertyName = nameof(GuiModuleName), Order=410)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(GuiModuleName))]
    [System.Text.Json.Serialization.JsonPropertyOrder(410)]
    [System.Xml.Serialization.XmlElement(nameof(GuiModuleName))]
    public string GuiModuleName { get; set; }

    /// <summary>
    /// Version of the module of the user interface.
    /// </summary>
    [JsonDocumentation("Version of the module of the user interface.", AvailableSince = "23.0")]
    [JsonProperty(PropertyName = nameof(GuiModuleVersion), Order=420)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(GuiModuleVersion))]
    [System.Text.Json.Serialization.JsonPropertyOrder(420)]
    [System.Xml.Serialization.XmlElement(nameof(GuiModuleVersion))]
    public string GuiModuleVersion { get; set; }

    /// <summary>
    /// Action of the user interface being executed when the I/O was made.
    /// </summary>
    [JsonDocumentation("Action of the user interface being executed when the I/O was made.", AvailableSince = "23.0")]
    [JsonProperty(PropertyName = nameof(GuiAction), Order=430)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(GuiAction))]
    [System.Text.Json.Serialization.JsonPropertyOrder(430)]
    [System.Xml.Serialization.XmlElement(nameof(GuiAction))]
    public string GuiAction { get; set; }

    /// <summary>
    /// Full name of the machine the process runs on.
    /// </summary>
    [JsonDocumentation("Full name of the machine the process runs on.", AvailableSince = "23.0")]
    [JsonProperty(nameof(MachineNameFull), Order=440)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(MachineNameFull))]
    [System.Text.Json.Serialization.JsonPropertyOrder(440)]
    [System.Xml.Serialization.XmlElement(nameof(MachineNameFull))]
    public string MachineNameFull { get; set; }

    /// <summary>
    /// Name of the executable of the process.
    /// </summary>
    [JsonDocumentation("Name of the executable of the process.", AvailableSince = "23.0")]
    [JsonProperty(nameof(ExecutableName), Order=450)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(ExecutableName))]
    [System.Text.Json.Serialization.JsonPropertyOrder(450)]
    [System.Xml.Serialization.XmlElement(nameof(ExecutableName))]
    public string ExecutableName { get; set; }

    /// <summary>
    /// Operating system user of the process.
    /// </summary>
    [JsonDocumentation("Operating system user of the process.", AvailableSince = "23.0")]
    [JsonProperty(nameof(UserName), Order=460)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(UserName))]
    [System.Text.Json.Serialization.JsonPropertyOrder(460)]
    [System.Xml.Serialization.XmlElement(nameof(UserName))]
    public string UserName { get; set; }

    /// <summary>
    /// Operating system process identifier.
    /// </summary>
    [JsonDocumentation("Operating system process identifier.", AvailableSince = "23.0")]
    [JsonProperty(nameof(ProcessId), Order=470)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(ProcessId))]
    [System.Text.Json.Serialization.JsonPropertyOrder(470)]
    [System.Xml.Serialization.XmlElement(nameof(ProcessId))]
    public uint? ProcessId { get; set; }

    /// <summary>
    /// Identifier of the cache entry the result came from, when it came from a cache.
    /// </summary>
    [JsonDocumentation("Not part of the JSON contract; kept for the application's own use.", AvailableSince = "24.0")]
    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    [System.Xml.Serialization.XmlIgnore]
    public string? CacheId { get; set; }

    /// <summary>
    /// Correlation identifiers received from the remote system.
    /// </summary>
    [JsonDocumentation("Correlation identifiers received from the remote system.", AvailableSince = "24.0")]
    [JsonProperty(nameof(RemoteCorrelationIds), Order=480)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(RemoteCorrelationIds))]
    [System.Text.Json.Serialization.JsonPropertyOrder(480)]
    [System.Xml.Serialization.XmlElement(nameof(RemoteCorrelationIds))]
    public string? RemoteCorrelationIds { get; set; }

    /// <summary>
    /// Whether the process runs in a shared environment such as Draritix Cloud.
    /// </summary>
    [JsonDocumentation("Whether the process runs in a shared environment such as Draritix Cloud.", AvailableSince = "24.0")]
    [JsonProperty(nameof(IsSharedEnvironment), Order=490)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(IsSharedEnvironment))]
    [System.Text.Json.Serialization.JsonPropertyOrder(490)]
    [System.Xml.Serialization.XmlElement(nameof(IsSharedEnvironment))]
    public bool IsSharedEnvironment { get; set; }

    /// <summary>
    /// Whether the process runs in an environment for internal use only.
    /// </summary>
    [JsonDocumentation("Whether the process runs in an environment for internal use only.", AvailableSince = "24.0")]
    [JsonProperty(nameof(IsInternalOnly), Order=500)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(IsInternalOnly))]
    [System.Text.Json.Serialization.JsonPropertyOrder(500)]
    [System.Xml.Serialization.XmlElement(nameof(IsInternalOnly))]
    public bool IsInternalOnly { get; set; }

    /// <summary>
    /// Location in a Pipeline-SQL script - file and line - where a statement with a PSQL_ error was compiled.
    /// </summary>
    [JsonDocumentation("Not part of the JSON contract; kept for the application's own use.", AvailableSince = "27.1")]
    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    [System.Xml.Serialization.XmlIgnore]
    public string? PSqlLocation { get; set; }

    /// <summary>
    /// Gets whether the outcome of the I/O has been registered, through <see cref="RegisterOutcome"/>.
    /// Once set, the outcome can no longer be changed: the session I/O of a connection refers to it.
    /// </summary>
    [JsonDocumentation("Not part of the JSON contract; kept for the application's own use.", AvailableSince = "27.0")]
    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    [System.Xml.Serialization.XmlIgnore]
    public bool IsCompleted { get; private set; }

    /// <summary>
    /// Number of rows accounted for so far by an I/O which does not report an outcome yet,
    /// or <see langword="null"/> while there is no progress to show: an I/O without a value has
    /// its rows counted on completion, and an I/O with a value reports them all at once through
    /// <see cref="RegisterOutcome"/> - a progress bar would only ever move once.
    /// </summary>
    [JsonDocumentation("Not part of the JSON contract; kept for the application's own use.", AvailableSince = "27.1")]
    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    [System.Xml.Serialization.XmlIgnore]
    public long? RowCountSoFar => hasProgress ? Interlocked.Read(in rowCountSoFar) : null;

    /// <summary>
    /// Number of bytes sent so far by an I/O which does not report an outcome yet.
    /// </summary>
    [JsonDocumentation("Not part of the JSON contract; kept for the application's own use.", AvailableSince = "27.1")]
    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    [System.Xml.Serialization.XmlIgnore]
    public long? BytesSentSoFar => hasProgress ? Interlocked.Read(in bytesSentSoFar) : null;

    /// <summary>
    /// Number of bytes received so far by an I/O which does not report an outcome yet.
    /// </summary>
    [JsonDocumentation("Not part of the JSON contract; kept for the application's own use.", AvailableSince = "27.1")]
    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    [System.Xml.Serialization.XmlIgnore]
    public long? BytesReceivedSoFar => hasProgress ? Interlocked.Read(in bytesReceivedSoFar) : null;

    /// <summary>
    /// Stores the progress of an I/O which does not report an outcome yet - one whose outcome
    /// is registered only on completion - so the I/O itself says how far it is: a monitor reads
    /// it through <see cref="RowCountSoFar"/> and <see cref="BytesSentSoFar"/>/<see cref="BytesReceivedSoFar"/>,
    /// and no implementation of <see cref="IConnectionXIo"/> has to track the bytes of the results it produced.
    /// Repeated reports replace the progress; a report after the outcome was registered is ignored.
    /// </summary>
    /// <param name="owner">The global state of the run the I/O belongs to.</param>
    /// <param name="executionOptions">The execution options of the run, carrying the session of the I/O.</param>
    /// <param name="rowCount">Rows consumed so far; a monitor shows it as the count of an I/O which is still opened.</param>
    /// <param name="bytesSent">Bytes pulled from the data source so far, such as the HTTP content of the requests issued.</param>
    /// <param name="bytesReceived">Bytes of the results produced so far, in-process;
    /// the accounting of an external service, such as the HTTP provider, reports it later through <see cref="RegisterOutcome"/>.</param>
    public void ReportProgress(
        GlobalState      owner,
        ExecutionOptions executionOptions,
        long             rowCount,
        long             bytesSent,
        long             bytesReceived)
    {
        // The range check runs before the completion check. A negative report therefore throws
        // even when the I/O has already completed, instead of being quietly ignored like a valid
        // late report.
        if (rowCount < 0 || bytesSent < 0 || bytesReceived < 0)
        {
            // The message names the I/O by its ID and URL and shows all three values, so a single
            // negative count can be told apart from the others.
            throw new DraritixSystemException(owner, executionOptions, "itgenlso024", $"The progress of the session I/O with ID {Id} on '{Url}' must be non-negative, but was {rowCount:N0} rows, {bytesSent:N0} bytes sent and {bytesReceived:N0} bytes received.", null, null, null, null);
        }

        // A report after the outcome is ignored rather than rejected, because a late progress
        // callback can race with completion. The progress fields are not cleared on completion, so
        // RowCountSoFar and the byte counters keep showing the last report after RegisterOutcome
        // has run.
        if (IsCompleted)
        {
            return;
        }

        // The three counts are written before the flag below is raised. A monitor that sees the
        // flag therefore reads counts from this report or a later one, never the zeroes the fields
        // start with. Interlocked.Exchange makes each 64-bit write whole, so a reader on a 32-bit
        // process cannot see half of an old value joined to half of a new one.
        Interlocked.Exchange(ref rowCountSoFar, rowCount);
        Interlocked.Exchange(ref bytesSentSoFar, bytesSent);
        Interlocked.Exchange(ref bytesReceivedSoFar, bytesReceived);
        // The flag is volatile and is written after the counts, so a reader that checks it first
        // and then calls Interlocked.Read sees the counts stored above. Once raised, the flag
        // stays raised for the life of the instance, and repeated reports only replace the counts.
        hasProgress = true;
        // Drops the serialized list of the owning logger, so the next serialization is rebuilt
        // from current values. When the I/O is not registered in a list, nothing happens.
        MarkChanged();
    }

    /// <summary>
    /// Registers the outcome of the I/O: its duration, success, identifier of the result, counts and caching information.
    /// May be called once.
    /// </summary>
    public void RegisterOutcome(
        GlobalState owner,
        ExecutionOptions executionOptions,
        double? durationOnClockMs,
        double? durationOnCpuMs,
        double? durationOnIoMs,
        double? durationOnSleepMs,
        bool successful,
        string url,
        string errorMessage,
        string errorMessageCode,
        string partition,
        long? bytesReceived,
        long? bytesSent,
        int? roundTrips,
        long? rowCount,
        bool fromMemoryCache,
        bool fromDiskCache,
        bool fromApplicationCache,
        string cacheId,
        string? remoteCorrelationIds,
        bool? isSharedEnvironment,
        bool? isInternalOnly)
    {
        // Rejects a second outcome. A connection's view of its session I/O refers to the first
        // outcome, so it must not change under that view.
        if (IsCompleted)
        {
            // The message names the I/O by its ID and URL so the caller that registers twice can
            // be traced.
            throw new DraritixSystemException(owner, executionOptions, "itgenlso023", $"The outcome of the session I/O with ID {Id} on '{Url}' was already registered.", null, null, null, null);
        }

        // These values go through the validating setters, so a negative duration or count throws
        // from here. The same holds for a row count below -1.
        DurationOnClockMs      = durationOnClockMs;
        DurationOnCpuMs        = durationOnCpuMs;
        DurationOnIoMs         = durationOnIoMs;
        DurationOnSleepMs      = durationOnSleepMs;
        Successful             = successful;

        ErrorMessage           = errorMessage;
        ErrorMessageCode       = errorMessageCode;

        // Null is accepted for every count and means the count is unknown.
        BytesReceived          = bytesReceived;
        BytesSent              = bytesSent;
        RoundTrips             = roundTrips;
        RowCount               = rowCount;

        FromMemoryCache         = fromMemoryCache;
        FromDiskCache           = fromDiskCache;
        FromApplicationCache    = fromApplicationCache;
        CacheId                 = cacheId;

        RemoteCorrelationIds   = remoteCorrelationIds;

        // A null or empty URL keeps the URL given at construction; it does not wipe it. A new URL
        // is anonymized before it is stored, the same way the constructor does it.
        if (!string.IsNullOrEmpty(url))
        {
            Url = HttpHelper.AnonymizeUrl(owner, executionOptions, url); // Too sensitive to store when fetching, for instance, an Azure AD tenant link.
        }

        // A null or empty partition keeps the partition given at construction.
        if (!string.IsNullOrEmpty(partition))
        {
            Partition = partition;
        }

        // Null keeps the value the constructor derived; only an explicit true or false overrides
        // it.
        if (isSharedEnvironment.HasValue)
        {
            IsSharedEnvironment = isSharedEnvironment.Value;
        }

        // Null keeps the value the constructor derived; only an explicit true or false overrides
        // it.
        if (isInternalOnly.HasValue)
        {
            IsInternalOnly = isInternalOnly.Value;
        }

        // Low cardinality strings - the names of the machine, executable, program, action, user
        // and protocol - are replaced by the values shared across the I/Os of the logger instead
        // of being referenced from every I/O.
        LoggedSessionIOStrings.ShareLowCardinality(this);

        // The completion flag is set last. If a setter above throws, for example on a negative
        // duration, the flag stays false and RegisterOutcome may be called again. The fields
        // assigned before the failure keep their new values.
        IsCompleted = true;
    }

    /// <summary>
    /// Clone the I/O.
    /// </summary>
    public LoggedSessionIO Clone(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The clone goes through the full constructor again. The session ID and data container ID
        // are checked again, the DRARETRO and IUID are registered again, and the process ID, machine
        // name, user name, executable name and user agent are taken from the current process and
        // execution options. The stored values are not copied for those. The clone gets a new Uid
        // but keeps the same Id, so the two share a sequence number but can still be told apart.
        // The stored ManagedThreadId is passed in, so the thread of the original is kept rather
        // than the current one. The stored Url has already been anonymized and is passed through
        // AnonymizeUrl a second time.
        var result =
            new LoggedSessionIO(owner, executionOptions,
                            Guid.NewGuid(),
                            Id,
                            DataContainerId,
                            DataContainerAlias,
                            Action,
                            ExecutionDateUtc,
                            DurationOnClockMs,
                            DurationOnCpuMs,
                            DurationOnIoMs,
                            DurationOnSleepMs,
                            Successful,
                            Url,
                            ErrorMessage,
                            ErrorMessageCode,
                            Partition,
                            BytesReceived,
                            BytesSent,
                            RoundTrips,
                            RowCount,
                            RecursionLevel,
                            CallSafeName,
                            LicenseContractCode,
                            LicenseKeyIdentifier,
                            ProviderName,
                            ForwardedToCustomerService,
                            Draretro,
                            Iuid,
                            SessionId,
                            ManagedThreadId,
                            BillingId,
                            BillingPoolIdentityId,
                            BillingReference,
                            PoolIdentity,
                            ParameterListText,
                            PublicQueryParameters,
                            ProviderObjectId,
                            ClientId,
                            RequestId,
                            GuiModuleName,
                            GuiModuleVersion,
                            GuiAction,
                            SqlExecutionStepId,
                            FromMemoryCache,
                            FromDiskCache,
                            FromApplicationCache,
                            CacheId,
                            RemoteCorrelationIds,
                            SqlStatementId,
                            SqlExecutionId,
                            IsSharedEnvironment,
                            IsInternalOnly,
                            InboundCorrelationIds)
            {
                // An object initializer runs after the constructor, so these assignments replace
                // what the constructor derived. TraceId is the clearest case: the constructor
                // reads it from the current activity, and this line overwrites it with the trace
                // of the original.
                HttpStatusCode            = HttpStatusCode,
                TaskId                    = TaskId,
                ProcessId                 = ProcessId,
                GuiIpV6AddressExternal    = GuiIpV6AddressExternal,
                GuiIpV6PortExternal       = GuiIpV6PortExternal,
                UserAgent                 = UserAgent,
                PSqlLocation              = PSqlLocation,
                Origin                    = Origin,
                ProtocolKind              = ProtocolKind,
                TraceId                   = TraceId,
                ProtocolForm              = ProtocolForm,
                RemoteHostName            = RemoteHostName,
                IsCompleted               = IsCompleted,
                rowCountSoFar             = Interlocked.Read(in rowCountSoFar),
                bytesSentSoFar            = Interlocked.Read(in bytesSentSoFar),
                bytesReceivedSoFar        = Interlocked.Read(in bytesReceivedSoFar)
            };

        // The flag is copied after the counts are in place, so the clone never shows progress
        // before its counts are set. When the original had no report, the clone's counts are
        // copied but stay hidden behind a false flag.
        result.hasProgress = hasProgress;

        return result;
    }
}
