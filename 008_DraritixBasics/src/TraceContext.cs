/*
 * Builds one trace record from the caller's values and from the ambient state at the time of the
 * call, and writes it as a single JSON line. The constructor sets almost every property once: the
 * thread, task, allocation and processor counters, the current activity's trace and span, and
 * fields copied from the owner and the execution options. Masking is applied to the message and
 * parameters when the line is sensitive. Serialization goes through one shared options object that
 * omits nulls and writes levels by name. The same type also supplies the options and the call that
 * describe these files as an OpenAPI specification.
 */
using System.Globalization;
using System.Net;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Draritix.Basics;

/// <summary>
/// One line of the trace, written as one JSON line to the trace files (NDJSON).
/// </summary>
[JsonDocumentation("One line of the trace of a Draritix product: what happened, when, on which thread, in which session and for which object, with its message code and level.", Title = "Draritix Trace", AvailableSince = "17.32")]
public class TraceContext
{
    /// <summary>
    /// Seven fractional digits and no zone designator. ToString, ToPropertyValue and
    /// ToParameterText use it, but the serialized OccurredUtc does not, because that property is
    /// written by System.Text.Json in its own ISO 8601 form.
    /// </summary>
    private const string DEFAULT_TIME_FORMAT = "yyyy-MM-ddTHH:mm:ss.fffffff";

    /// <summary>
    /// Shared by every instance in the process and only changed through Interlocked.Increment, so
    /// ids stay unique across threads. It starts at 0, so the first line gets 1.
    /// </summary>
    private static long nextId;

    /// <summary>
    /// Null properties are left out of the line; levels are written by name.
    /// </summary>
    private static readonly JsonSerializerOptions jsonSerializerOptions = new()
    {
        DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
        Encoder = BasicJsonUtility.DefaultJsonEncoder,
        Converters =
        {
            new STJIPAddressConverter(),
            new LevelNameConverter()
        }
    };

    /// <summary>
    /// Makes a line of the trace; the identity of the thread, the session and the user interface
    /// are taken from the current thread and the execution options.
    /// </summary>
    /// <param name="writeDirectly">Whether the line is handed to the listeners at once instead of through the forwarder.</param>
    public TraceContext(GlobalState owner,
                        ExecutionOptions executionOptions,
                        string message,
                        string messageCode,
                        LoggingLevel? loggingLevel = null,
                        DateTime? occurredUtc = null,
                        string naturalKey = null,
                        double? durationMs = null,
                        long? quantity = null,
                        string[] tags = null,
                        string providerName = null,
                        string tableName = null,
                        string partitionCode = null,
                        string providerAlias = null,
                        object parameter1 = null,
                        object parameter2 = null,
                        object parameter3 = null,
                        object parameter4 = null,
                        object parameter5 = null,
                        object parameter6 = null,
                        object parameter7 = null,
                        object parameter8 = null,
                        object parameter9 = null,
                        object parameter10 = null,
                        string userEmailAddress = null,
                        string remoteCorrelationIds = null,
                        string stackTrace = null,
                        string billingId = null,
                        IPAddress guiExternalIpV6Address = null,
                        string noExecutionOptionsHandlerId = null,
                        bool isSensitive = false,
                        bool writeDirectly = false)
    {
        // Increment returns the new value: the first line gets 1 and the second gets 2, with no
        // gaps or repeats even when threads race.
        Id = Interlocked.Increment(ref nextId);
        Uid = Guid.NewGuid();
        // A given moment is stored as is and not converted. A value whose Kind is not Utc is
        // therefore serialized without the trailing "Z", and ToString prints it unchanged.
        OccurredUtc = occurredUtc ?? DateTime.UtcNow;
        ManagedThreadId = Environment.CurrentManagedThreadId;
        // This counter is cumulative for the thread. Subtracting the values of two lines written
        // by the same ManagedThreadId gives the bytes allocated between them.
        HeapBytesAllocatedForCurrentThread = GC.GetAllocatedBytesForCurrentThread();
        // The doc text says this is filled only when the platform reports it, so readers must
        // allow null here.
        CpuTimeNanosecondsForCurrentThread = (long?)BaseSystemHelper.GetCurrentThreadCpuTimeNs(owner, executionOptions);
        // Null when the code is not running inside a Task. The property is then left out of the
        // JSON.
        TaskId = Task.CurrentId;

        // Only Message and the ten parameters go through masking. NaturalKey, UserEmailAddress,
        // StackTrace and the other fields are stored as given even when isSensitive is true.
        Message = isSensitive ? PersonalDataMasking.MaskText(owner, executionOptions, message) : message;
        MessageCode = messageCode;
        LoggingLevel = loggingLevel;
        NaturalKey = naturalKey;
        DurationMs = durationMs;
        Quantity = quantity;
        // An empty array is turned into null so that it is omitted like a missing one. Readers
        // never see "Tags": [].
        Tags = tags == null || tags.Length == 0 ? null : tags;
        ProviderName = providerName;
        TableName = tableName;
        PartitionCode = partitionCode;
        // The constructor argument is named providerAlias, but it is stored and serialized as
        // DataContainerAlias.
        DataContainerAlias = providerAlias;
        // Each parameter is turned into text here, so the JSON always holds strings for Parameter1
        // to Parameter10 whatever type was passed. For example, 42 becomes "42".
        Parameter1 = ToParameterText(owner, executionOptions, parameter1, isSensitive);
        Parameter2 = ToParameterText(owner, executionOptions, parameter2, isSensitive);
        Parameter3 = ToParameterText(owner, executionOptions, parameter3, isSensitive);
        Parameter4 = ToParameterText(owner, executionOptions, parameter4, isSensitive);
        Parameter5 = ToParameterText(owner, executionOptions, parameter5, isSensitive);
        Parameter6 = ToParameterText(owner, executionOptions, parameter6, isSensitive);
        Parameter7 = ToParameterText(owner, executionOptions, parameter7, isSensitive);
        Parameter8 = ToParameterText(owner, executionOptions, parameter8, isSensitive);
        Parameter9 = ToParameterText(owner, executionOptions, parameter9, isSensitive);
        Parameter10 = ToParameterText(owner, executionOptions, parameter10, isSensitive);
        UserEmailAddress = userEmailAddress;
        RemoteCorrelationIds = remoteCorrelationIds;
        StackTrace = stackTrace;
        // An explicit argument takes precedence over the execution options. When both are null, or
        // the options are null, the property stays null and is omitted.
        BillingId = billingId ?? executionOptions?.BillingId;
        // Same precedence as BillingId: the argument is used first, then the execution options.
        GuiExternalIpV6Address = guiExternalIpV6Address ?? executionOptions?.GuiExternalIpV6Address;
        NoExecutionOptionsHandlerId = noExecutionOptionsHandlerId;
        IsSensitive = isSensitive;
        WriteDirectly = writeDirectly;

        // A null owner gives a null SessionId, which is left out of the JSON.
        SessionId = owner?.SessionId;

        // Without execution options, all ten fields below stay null and do not appear in the line.
        if (executionOptions != null)
        {
            ExecutionOptionsId = executionOptions.Id;
            RequestId = executionOptions.RequestId;
            PoolIdentityId = executionOptions.PoolIdentityId;
            CallingProviderAlias = executionOptions.CallingProviderAlias;
            GuiAction = executionOptions.GuiAction;
            GuiLanguage = executionOptions.GuiLanguage;
            GuiModuleName = executionOptions.GuiModuleName;
            GuiModuleVersion = executionOptions.GuiModuleVersion;
            GuiOsUser = executionOptions.GuiOsUser;
            GuiUser = executionOptions.GuiUser;
        }

        // Activity.Current flows with the async context, so a line written inside a started
        // activity is tied to its trace and span.
        System.Diagnostics.Activity activity = System.Diagnostics.Activity.Current;

        if (activity != null)
        {
            // With no current activity, TraceId and SpanId both stay null and are omitted.
            TraceId = activity.TraceId.ToString();
            SpanId = activity.SpanId.ToString();
        }
    }

    /// <summary>
    /// A read-only auto-property with an initializer, so every serialized line carries the same
    /// full type name. Readers can use it to tell these records apart from other shapes in one
    /// stream.
    /// </summary>
    [JsonDocumentation("Full name of the .NET type of the record, Draritix.Basics.TraceContext, which tells a reader of a mixed stream what shape the line has.", Example = "Draritix.Basics.TraceContext", AvailableSince = "24.0")]
    [JsonPropertyName(nameof(MetadataType))]
    public string MetadataType { get; } = typeof(TraceContext).FullName;

    /// <summary>
    /// Numbering restarts at 1 in each process. Id plus process identity, or Uid alone,
    /// distinguishes lines across processes.
    /// </summary>
    [JsonDocumentation("Number of the line within the process, rising from 1.", AvailableSince = "17.32")]
    [JsonPropertyName(nameof(Id))]
    public long Id { get; private set; }

    [JsonDocumentation("Unique identifier of the line.", AvailableSince = "17.32")]
    [JsonPropertyName(nameof(Uid))]
    public Guid Uid { get; set; }

    /// <summary>
    /// Not set in the constructor, and its setter is public. It stays null, and is omitted, unless
    /// code that writes the line assigns it.
    /// </summary>
    [JsonDocumentation("Unique identifier of the trace file part the line was written to.", AvailableSince = "17.32")]
    [JsonPropertyName(nameof(MetadataUid))]
    public Guid? MetadataUid { get; set; }

    [JsonDocumentation("Moment of the event, in UTC.", Example = "2026-09-22T10:15:30.1234567Z", AvailableSince = "17.32")]
    [JsonPropertyName(nameof(OccurredUtc))]
    public DateTime OccurredUtc { get; private set; }

    [JsonDocumentation("Text of the line.", AvailableSince = "17.32")]
    [JsonPropertyName(nameof(Message))]
    public string Message { get; private set; }

    [JsonDocumentation("Message code of the line.", Example = "itgentuy020", AvailableSince = "17.32")]
    [JsonPropertyName(nameof(MessageCode))]
    public string MessageCode { get; private set; }

    [JsonDocumentation("Level of the line.", Example = "Debug", AvailableSince = "17.32")]
    [JsonPropertyName(nameof(LoggingLevel))]
    public LoggingLevel? LoggingLevel { get; private set; }

    [JsonDocumentation("Tags grouping the line by subsystem or outside service.", AvailableSince = "17.32")]
    [JsonPropertyName(nameof(Tags))]
    public string[] Tags { get; private set; }

    [JsonDocumentation("Business key of the object the line is about.", AvailableSince = "17.32")]
    [JsonPropertyName(nameof(NaturalKey))]
    public string NaturalKey { get; private set; }

    [JsonDocumentation("Duration in milliseconds.", AvailableSince = "17.32")]
    [JsonPropertyName(nameof(DurationMs))]
    public double? DurationMs { get; private set; }

    [JsonDocumentation("Quantity, such as a number of rows.", AvailableSince = "17.32")]
    [JsonPropertyName(nameof(Quantity))]
    public long? Quantity { get; private set; }

    /// <summary>
    /// Like MetadataUid, TimeoutMs has a public setter and no constructor argument, so it is only
    /// present when assigned after construction.
    /// </summary>
    [JsonDocumentation("Time limit in milliseconds the line is about.", AvailableSince = "27.1")]
    [JsonPropertyName(nameof(TimeoutMs))]
    public double? TimeoutMs { get; set; }

    [JsonDocumentation("Name of the provider in scope.", AvailableSince = "17.32")]
    [JsonPropertyName(nameof(ProviderName))]
    public string ProviderName { get; private set; }

    [JsonDocumentation("Name of the table in scope.", AvailableSince = "17.32")]
    [JsonPropertyName(nameof(TableName))]
    public string TableName { get; private set; }

    [JsonDocumentation("Code of the partition in scope.", AvailableSince = "17.32")]
    [JsonPropertyName(nameof(PartitionCode))]
    public string PartitionCode { get; private set; }

    [JsonDocumentation("Alias of the data container in scope.", AvailableSince = "17.32")]
    [JsonPropertyName(nameof(DataContainerAlias))]
    public string DataContainerAlias { get; private set; }

    [JsonPropertyName(nameof(Parameter1))]
    public string Parameter1 { get; private set; }

    [JsonPropertyName(nameof(Parameter2))]
    public string Parameter2 { get; private set; }

    [JsonPropertyName(nameof(Parameter3))]
    public string Parameter3 { get; private set; }

    [JsonPropertyName(nameof(Parameter4))]
    public string Parameter4 { get; private set; }

    [JsonPropertyName(nameof(Parameter5))]
    public string Parameter5 { get; private set; }

    [JsonPropertyName(nameof(Parameter6))]
    public string Parameter6 { get; private set; }

    [JsonPropertyName(nameof(Parameter7))]
    public string Parameter7 { get; private set; }

    [JsonPropertyName(nameof(Parameter8))]
    public string Parameter8 { get; private set; }

    [JsonPropertyName(nameof(Parameter9))]
    public string Parameter9 { get; private set; }

    [JsonPropertyName(nameof(Parameter10))]
    public string Parameter10 { get; private set; }

    /// <summary>
    /// Also set only after construction. Values placed here are serialized with the shared options;
    /// ToPropertyValue turns arbitrary objects into kinds that serialize as plain JSON values.
    /// </summary>
    [JsonDocumentation("Other values of the line, by name.", AvailableSince = "27.1")]
    [JsonPropertyName(nameof(PropertyValues))]
    public Dictionary<string, object> PropertyValues { get; set; }

    [JsonDocumentation("E-mail address of the user concerned.", AvailableSince = "17.32")]
    [JsonPropertyName(nameof(UserEmailAddress))]
    public string UserEmailAddress { get; private set; }

    [JsonDocumentation("Comma separated identifiers of the remote sessions involved.", AvailableSince = "17.32")]
    [JsonPropertyName(nameof(RemoteCorrelationIds))]
    public string RemoteCorrelationIds { get; private set; }

    [JsonDocumentation("Stack trace going with the line.", AvailableSince = "17.32")]
    [JsonPropertyName(nameof(StackTrace))]
    public string StackTrace { get; private set; }

    [JsonDocumentation("Billing identifier.", AvailableSince = "17.32")]
    [JsonPropertyName(nameof(BillingId))]
    public string BillingId { get; private set; }

    /// <summary>
    /// The JSON key is "GuiExternalIpAddress", not the property name. Readers and the OpenAPI
    /// description must use that key. The value is written through the converters registered in
    /// jsonSerializerOptions.
    /// </summary>
    [JsonDocumentation("External IP address of the client.", AvailableSince = "17.32")]
    [JsonPropertyName("GuiExternalIpAddress")]
    public IPAddress GuiExternalIpV6Address { get; private set; }

    [JsonDocumentation("Identifier of the context where an exception was handled without execution options.", AvailableSince = "27.1")]
    [JsonPropertyName(nameof(NoExecutionOptionsHandlerId))]
    public string NoExecutionOptionsHandlerId { get; private set; }

    [JsonDocumentation("Managed thread that wrote the line.", AvailableSince = "17.32")]
    [JsonPropertyName(nameof(ManagedThreadId))]
    public int? ManagedThreadId { get; private set; }

    [JsonDocumentation("Bytes the thread that wrote the line had allocated on the heap up to then.", AvailableSince = "24.0")]
    [JsonPropertyName(nameof(HeapBytesAllocatedForCurrentThread))]
    public long? HeapBytesAllocatedForCurrentThread { get; private set; }

    [JsonDocumentation("Processor time in nanoseconds the thread that wrote the line had used up to then, when the platform tells.", AvailableSince = "24.0")]
    [JsonPropertyName(nameof(CpuTimeNanosecondsForCurrentThread))]
    public long? CpuTimeNanosecondsForCurrentThread { get; private set; }

    [JsonDocumentation("Task that wrote the line, when any.", AvailableSince = "17.32")]
    [JsonPropertyName(nameof(TaskId))]
    public int? TaskId { get; private set; }

    [JsonDocumentation("Trace identifier of the current span.", AvailableSince = "27.1")]
    [JsonPropertyName(nameof(TraceId))]
    public string TraceId { get; private set; }

    [JsonDocumentation("Identifier of the current span.", AvailableSince = "27.1")]
    [JsonPropertyName(nameof(SpanId))]
    public string SpanId { get; private set; }

    [JsonDocumentation("Session of the user.", AvailableSince = "17.32")]
    [JsonPropertyName(nameof(SessionId))]
    public string SessionId { get; private set; }

    [JsonDocumentation("Identifier of the execution options of the call.", AvailableSince = "27.1")]
    [JsonPropertyName(nameof(ExecutionOptionsId))]
    public Guid? ExecutionOptionsId { get; private set; }

    [JsonDocumentation("Identifier of the request.", AvailableSince = "17.32")]
    [JsonPropertyName(nameof(RequestId))]
    public string RequestId { get; private set; }

    [JsonDocumentation("Pool identity.", AvailableSince = "17.32")]
    [JsonPropertyName(nameof(PoolIdentityId))]
    public string PoolIdentityId { get; private set; }

    [JsonDocumentation("Alias of the calling provider.", AvailableSince = "17.32")]
    [JsonPropertyName(nameof(CallingProviderAlias))]
    public string CallingProviderAlias { get; private set; }

    [JsonDocumentation("Action of the user interface.", AvailableSince = "17.32")]
    [JsonPropertyName(nameof(GuiAction))]
    public string GuiAction { get; private set; }

    [JsonDocumentation("Language of the user interface.", AvailableSince = "17.32")]
    [JsonPropertyName(nameof(GuiLanguage))]
    public string GuiLanguage { get; private set; }

    [JsonDocumentation("Module of the user interface.", AvailableSince = "17.32")]
    [JsonPropertyName(nameof(GuiModuleName))]
    public string GuiModuleName { get; private set; }

    [JsonDocumentation("Version of the module of the user interface.", AvailableSince = "17.32")]
    [JsonPropertyName(nameof(GuiModuleVersion))]
    public string GuiModuleVersion { get; private set; }

    [JsonDocumentation("Operating system user.", AvailableSince = "17.32")]
    [JsonPropertyName(nameof(GuiOsUser))]
    public string GuiOsUser { get; private set; }

    [JsonDocumentation("User of the user interface.", AvailableSince = "17.32")]
    [JsonPropertyName(nameof(GuiUser))]
    public string GuiUser { get; private set; }

    /// <summary>
    /// Whether personal data in the line was masked.
    /// </summary>
    [JsonIgnore]
    public bool IsSensitive { get; private set; }

    /// <summary>
    /// Whether the line is handed to the listeners at once instead of through the forwarder.
    /// </summary>
    [JsonIgnore]
    public bool WriteDirectly { get; private set; }

    /// <summary>
    /// The line as one line of JSON.
    /// </summary>
    public string ToJson(GlobalState owner, ExecutionOptions executionOptions)
    {
        // owner and executionOptions are not used here. The shared options do not request
        // indentation, so the output has no line breaks and fits one NDJSON line.
        return JsonSerializer.Serialize(this, jsonSerializerOptions);
    }

    /// <summary>
    /// When the level is null, the interpolation leaves two spaces between the moment and the code.
    /// A Debug line prints as the moment in DEFAULT_TIME_FORMAT, then " Debug itgentuy020: " and
    /// the message.
    /// </summary>
    public override string ToString() => $"{OccurredUtc.ToString(DEFAULT_TIME_FORMAT, CultureInfo.InvariantCulture)} {(LoggingLevel.HasValue ? GetLevelName(LoggingLevel.Value) : null)} {MessageCode}: {Message}";

    /// <summary>
    /// The name of a level as written: the first name of its number, since the other names of
    /// the same number would otherwise be written in its place.
    /// </summary>
    internal static string GetLevelName(LoggingLevel level)
    {
        // Numbers without a listed name fall through to their decimal text. For example, a level
        // cast from 42 is written as "42".
        return level switch
        {
            Basics.LoggingLevel.Failure => nameof(Basics.LoggingLevel.Failure),
            Basics.LoggingLevel.Error => nameof(Basics.LoggingLevel.Error),
            Basics.LoggingLevel.Warning => nameof(Basics.LoggingLevel.Warning),
            Basics.LoggingLevel.Info => nameof(Basics.LoggingLevel.Info),
            Basics.LoggingLevel.Debug => nameof(Basics.LoggingLevel.Debug),
            Basics.LoggingLevel.Audit => nameof(Basics.LoggingLevel.Audit),
            Basics.LoggingLevel.License => nameof(Basics.LoggingLevel.License),
            Basics.LoggingLevel.Unknown => nameof(Basics.LoggingLevel.Unknown),
            Basics.LoggingLevel.Security => nameof(Basics.LoggingLevel.Security),
            _ => ((int)level).ToString(CultureInfo.InvariantCulture)
        };
    }

    /// <summary>
    /// Writes a level by its first name and reads any of its names.
    /// </summary>
    private sealed class LevelNameConverter : JsonConverter<LoggingLevel>
    {
        /// <summary>
        /// Accepts both JSON forms: a number token is cast directly, and a string goes to
        /// Enum.Parse, which is case-sensitive here.
        /// </summary>
        public override LoggingLevel Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            // Enum.Parse also accepts numeric strings, so the "42" written by GetLevelName for an
            // unnamed value reads back as 42.
            return reader.TokenType == JsonTokenType.Number
                ? (LoggingLevel)reader.GetInt32()
                : Enum.Parse<LoggingLevel>(reader.GetString(), false);
        }

        public override void Write(Utf8JsonWriter writer, LoggingLevel value, JsonSerializerOptions options)
        {
            // Applied to the nullable LoggingLevel property as well. System.Text.Json wraps a
            // converter for T to handle T?, and a null level is omitted by WhenWritingNull before
            // reaching here.
            writer.WriteStringValue(GetLevelName(value));
        }
    }

    /// <summary>
    /// A value of the line as written: numbers, texts, booleans and moments stay as they are, other
    /// values become text.
    /// </summary>
    internal static object ToPropertyValue(object value)
    {
        // The order of the cases matters: LoggingLevel must come before the general Enum case, or
        // levels would lose their first-name mapping.
        switch (value)
        {
            case null:
            case string:
            case bool:
            // These numbers are kept as numbers so they serialize as JSON numbers rather than
            // strings.
            case byte or sbyte or short or ushort or int or uint or long or ulong or float or double or decimal:
            case Guid:
                return value;
            // Written without a zone suffix, with seven fractional digits. A Kind of Utc does not
            // add "Z" here, unlike the serialized OccurredUtc.
            case DateTime moment:
                return moment.ToString(DEFAULT_TIME_FORMAT, CultureInfo.InvariantCulture);
            // A span becomes a double number of milliseconds. For example, one and a half seconds
            // gives 1500.
            case TimeSpan span:
                return span.TotalMilliseconds;
            case LoggingLevel level:
                return GetLevelName(level);
            // Any other enum is written by its ToString name, or by its number when it has no
            // name.
            case Enum:
                return value.ToString();
            // Only the type name and message are kept, such as "System.InvalidOperationException:
            // text". The stack trace and inner exceptions are dropped.
            case Exception exception:
                return exception.GetType().FullName + ": " + exception.Message;
            default:
                // Invariant culture keeps decimal points and dates independent of the machine's
                // settings.
                return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// A parameter as text: moments in a fixed format, booleans as in JSON, other values by the
    /// invariant culture; personal data masked for a sensitive line.
    /// </summary>
    private static string ToParameterText(GlobalState owner, ExecutionOptions executionOptions, object parameter, bool isSensitive)
    {
        // Booleans are written in lower case. Convert.ToString would give "True", so true becomes
        // "true" here, matching JSON spelling. A DateTime uses DEFAULT_TIME_FORMAT rather than the
        // culture's pattern.
        string text = parameter switch
        {
            null => null,
            string s => s,
            DateTime moment => moment.ToString(DEFAULT_TIME_FORMAT, CultureInfo.InvariantCulture),
            bool b => b ? "true" : "false",
            _ => Convert.ToString(parameter, CultureInfo.InvariantCulture)
        };

        // Masking runs on the text after conversion, including a null text when the parameter was
        // null.
        return isSensitive ? PersonalDataMasking.MaskText(owner, executionOptions, text) : text;
    }

    /// <summary>
    /// Options describing the trace files as an OpenAPI specification; <paramref name="fileNameMask"/>
    /// is the name of the files in which a directory holds them.
    /// </summary>
    public static NdjsonOpenApiOptions GetOpenApiOptions(string fileNameMask)
    {
        // The settings here must match how ToJson writes the lines. Flavour SystemTextJson is the
        // serializer used, and EnumsWrittenAsNames mirrors LevelNameConverter. A change to either
        // side needs the other changed too. The {specification} and {directory} placeholders in
        // the example connection string are kept as literal text.
        return new NdjsonOpenApiOptions("Traces", "Traces")
        {
            Title = "Draritix Trace",
            Description =
                "Trace of Draritix products: one record per line of the trace, with its text, message code, level, moment, thread, session and"
                + " the object it is about. Written to the trace folder (DRARITIX_TRACE_FOLDER) when DRARITIX_TRACE_TO_FILE is true, one file per"
                + " process and part.",
            OperationSummary = "Gets all trace lines",
            FileNameMask = fileNameMask,
            ConnectionStringExample = "provider=BigDataJson;swagger-specification-files={specification};directories={directory};extension=*.ndjson;recurse-directories=true",
            Flavour = JsonSerializerFlavour.SystemTextJson,
            EnumsWrittenAsNames = [typeof(LoggingLevel)],
            LabelSingular = "Trace line",
            LabelPlural = "Trace lines"
        };
    }

    /// <summary>
    /// Makes sure the OpenAPI specification of the trace files written to a directory exists there.
    /// </summary>
    public static NdjsonOpenApiWriteOutcome EnsureOpenApiSpecification(GlobalState owner, ExecutionOptions executionOptions, string directory, string fileNameMask)
    {
        // The generator receives this type together with the options built from fileNameMask. The
        // outcome returned by EnsureWritten is passed back unchanged.
        return NdjsonOpenApiGenerator.EnsureWritten(owner, executionOptions, typeof(TraceContext), directory, GetOpenApiOptions(fileNameMask));
    }
}
