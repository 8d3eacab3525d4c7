/*
 * Describes one execution of a product as a flat record and writes it out. Every property carries
 * attributes for both Newtonsoft.Json and System.Text.Json, plus a JsonDocumentation text for the
 * OpenAPI description. Log serializes the record with ToJson to a single line, makes sure an
 * OpenAPI specification sits next to the log file, and then appends the line; ToXml offers an XML
 * element form of most of the same fields. Callers fill the properties first; nothing here
 * validates them.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

using Draritix.Basics;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Draritix.Basics;

/// <summary>
/// On execution of a Draritix product, one execution log is made.
/// </summary>
[JsonDocumentation("One execution of an Draritix product: which product, on which machine and for which user, when it started and ended, and with which exit code and message it ended.", Title = "Draritix Execution Logging", AvailableSince = "20.0")]
public class ExecutionLog
{
    #region Metadata

    /// <summary>
    /// Get-only and initialized from the type itself, so both serializers write it but neither sets
    /// it when reading; renaming or moving the class changes the value.
    /// </summary>
    [JsonDocumentation("Full name of the .NET type of the record, Draritix.Basics.ExecutionLog, which tells a reader of a mixed stream what shape the line has.", Example = "Draritix.Basics.ExecutionLog", AvailableSince = "24.0")]
    [JsonProperty(nameof(MetadataType))]
    [JsonPropertyName(nameof(MetadataType))]
    public string MetadataType { get; } =
        typeof(ExecutionLog).FullName;

    /// <summary>
    /// Starts at 2 for every new record; a reader can switch on it when the shape changes.
    /// </summary>
    [JsonDocumentation("Version of the record format.", Example = "1", AvailableSince = "20.0")]
    [JsonProperty(nameof(RecordFormatVersion))]
    [JsonPropertyName(nameof(RecordFormatVersion))]
    public int RecordFormatVersion
    {
        get;
        set;
    } = 2;

    /// <summary>
    /// Creates an empty record; only MetadataType and RecordFormatVersion start with values, the
    /// rest stay at their defaults until a caller sets them.
    /// </summary>
    public ExecutionLog()
    {
    }
    #endregion

    #region Machine

    [JsonDocumentation("Full name of the machine the process ran on.", AvailableSince = "23.0")]
    [JsonProperty(nameof(MachineNameFull))]
    [JsonPropertyName(nameof(MachineNameFull))]
    public string MachineNameFull { get; set; }

    #endregion Machine

    #region Process

    [JsonDocumentation("Name of the action executed, such as the command the product ran.", AvailableSince = "20.0")]
    [JsonProperty(nameof(Action))]
    [JsonPropertyName(nameof(Action))]
    public string Action { get; set; }

    [JsonDocumentation("Name of the executable of the process.", AvailableSince = "20.0")]
    [JsonProperty(nameof(ExecutableName))]
    [JsonPropertyName(nameof(ExecutableName))]
    public string ExecutableName { get; set; }

    [JsonDocumentation("Operating system user of the process.", AvailableSince = "20.0")]
    [JsonProperty(nameof(UserName))]
    [JsonPropertyName(nameof(UserName))]
    public string UserName { get; set; }

    /// <summary>
    /// Nullable, so a record can leave it out; ToXml then writes an empty PROCESSID element, and
    /// JSON writes null.
    /// </summary>
    [JsonDocumentation("Operating system process identifier.", AvailableSince = "20.0")]
    [JsonProperty(nameof(ProcessId))]
    [JsonPropertyName(nameof(ProcessId))]
    public uint? ProcessId { get; set; }

    /// <summary>
    /// ToXml formats this with seven fractional digits and no zone suffix and does not look at
    /// Kind, so a local value would be written as if it were UTC.
    /// </summary>
    [JsonDocumentation("Start of the execution, in UTC.", Example = "2026-09-22T10:15:30.1234567Z", AvailableSince = "20.0")]
    [JsonProperty(nameof(StartTimeUtc))]
    [JsonPropertyName(nameof(StartTimeUtc))]
    public DateTime StartTimeUtc { get; set; }

    [JsonDocumentation("End of the execution, in UTC.", AvailableSince = "20.0")]
    [JsonProperty(nameof(EndTimeUtc))]
    [JsonPropertyName(nameof(EndTimeUtc))]
    public DateTime EndTimeUtc { get; set; }

    [JsonDocumentation("Exit code of the process.", Example = "0", AvailableSince = "20.0")]
    [JsonProperty(nameof(ExitCode))]
    [JsonPropertyName(nameof(ExitCode))]
    public int ExitCode { get; set; }

    [JsonDocumentation("Message code of the message the process ended with.", AvailableSince = "20.0")]
    [JsonProperty(nameof(ExitMessageCode))]
    [JsonPropertyName(nameof(ExitMessageCode))]
    public string ExitMessageCode { get; set; }

    /// <summary>
    /// ToXml writes this as 1 or 0 rather than true or false.
    /// </summary>
    [JsonDocumentation("Whether the process ran without a user interface.", AvailableSince = "20.0")]
    [JsonProperty(nameof(IsHeadless))]
    [JsonPropertyName(nameof(IsHeadless))]
    public bool IsHeadless
    {
        get;
        set;
    }

    /// <summary>
    /// Both converter attributes make the enum appear by member name rather than number, matching
    /// EnumsWrittenAsNames in GetOpenApiOptions; changing one side alone breaks that agreement.
    /// </summary>
    [JsonDocumentation("Severity of the message the process ended with.", AvailableSince = "20.0")]
    [JsonProperty(nameof(ExitLevel))]
    [Newtonsoft.Json.JsonConverter(typeof(StringEnumConverter))]
    [JsonPropertyName(nameof(ExitLevel))]
    [System.Text.Json.Serialization.JsonConverter(typeof(JsonStringEnumConverter<LoggingLevel>))]
    public LoggingLevel ExitLevel
    {
        get;
        set;
    }

    /// <summary>
    /// A non-nullable Guid, so JSON and XML carry a value even when none was set.
    /// </summary>
    [JsonDocumentation("Unique identifier of the message the process ended with, as registered with Draritix Cloud.", AvailableSince = "20.0")]
    [JsonProperty(nameof(MessageUid))]
    [JsonPropertyName(nameof(MessageUid))]
    public Guid MessageUid { get; set; }

    #endregion Process

    #region Application

    [JsonDocumentation("Version of the product.", AvailableSince = "20.0")]
    [JsonProperty(nameof(ApplicationVersion))]
    [JsonPropertyName(nameof(ApplicationVersion))]
    public string ApplicationVersion { get; set; }

    [JsonDocumentation("Name of the product.", AvailableSince = "20.0")]
    [JsonProperty(nameof(ApplicationName))]
    [JsonPropertyName(nameof(ApplicationName))]
    public string ApplicationName { get; set; }

    #endregion Application

    #region License

    [JsonDocumentation("Code of the licence contract.", AvailableSince = "20.0")]
    [JsonProperty(nameof(LicenseCode))]
    [JsonPropertyName(nameof(LicenseCode))]
    public string LicenseCode { get; set; }

    [JsonDocumentation("Identifier of the licence key.", AvailableSince = "20.0")]
    [JsonProperty(nameof(LicenseKeyIdentifier))]
    [JsonPropertyName(nameof(LicenseKeyIdentifier))]
    public string LicenseKeyIdentifier { get; set; }

    [JsonDocumentation("Draritix Installation ID of the device.", AvailableSince = "20.0")]
    [JsonProperty(nameof(Draretro))]
    [JsonPropertyName(nameof(Draretro))]
    public string? Draretro { get; set; }

    [JsonDocumentation("Identifier of the session.", AvailableSince = "20.0")]
    [JsonProperty(nameof(SessionId))]
    [JsonPropertyName(nameof(SessionId))]
    public string SessionId { get; set; }

    #endregion License

    #region Management

    /// <summary>
    /// Kept out of ToXml, like TaskId and the two exception fields; only the JSON form carries
    /// them.
    /// </summary>
    [JsonDocumentation("Identifier of the managed .NET thread which wrote the record.", AvailableSince = "23.0")]
    [JsonProperty(nameof(ManagedThreadId))]
    [JsonPropertyName(nameof(ManagedThreadId))]
    public int? ManagedThreadId { get; set; }

    [JsonDocumentation("Identifier of the .NET task which wrote the record, when written from within a task.", AvailableSince = "23.0")]
    [JsonProperty(nameof(TaskId))]
    [JsonPropertyName(nameof(TaskId))]
    public int? TaskId { get; set; }
    #endregion Management

    #region System
    [JsonDocumentation("Manufacturer of the computer.", AvailableSince = "20.0")]
    [JsonProperty(nameof(ComputerManufacturer))]
    [JsonPropertyName(nameof(ComputerManufacturer))]
    public string ComputerManufacturer { get; set; }

    [JsonDocumentation("Model of the computer.", AvailableSince = "20.0")]
    [JsonProperty(nameof(ComputerModel))]
    [JsonPropertyName(nameof(ComputerModel))]
    public string ComputerModel { get; set; }

    /// <summary>
    /// May be null; ToXml checks for that before formatting.
    /// </summary>
    [JsonDocumentation("Version of the operating system, as major.minor.build.revision.", Example = "10.0.26200.0", AvailableSince = "20.0")]
    [JsonProperty(nameof(OSVersion))]
    [JsonPropertyName(nameof(OSVersion))]
    public Version OSVersion { get; set; }

    /// <summary>
    /// Nullable; as with ProcessId, a null value gives an empty element in XML.
    /// </summary>
    [JsonDocumentation("Physical memory of the computer in bytes.", AvailableSince = "20.0")]
    [JsonProperty(nameof(PhysicalMemoryInBytes))]
    [JsonPropertyName(nameof(PhysicalMemoryInBytes))]
    public ulong? PhysicalMemoryInBytes { get; set; }

    [JsonDocumentation("Identifier of the request being handled, for a web application.", AvailableSince = "22.0")]
    [JsonProperty(nameof(RequestId))]
    [JsonPropertyName(nameof(RequestId))]
    public string RequestId { get; set; }
    #endregion System

    #region Exception
    /// <summary>
    /// Nullable and written as null in JSON when unset, since the serializer options do not omit
    /// nulls.
    /// </summary>
    [JsonDocumentation("Message code of the exception the process ended with, when it ended with one.", AvailableSince = "27.0")]
    [JsonProperty(nameof(ExceptionMessageCode))]
    [JsonPropertyName(nameof(ExceptionMessageCode))]
    public string? ExceptionMessageCode { get; set; }

    [JsonDocumentation("Message text of the exception the process ended with, when it ended with one.", AvailableSince = "27.0")]
    [JsonProperty(nameof(ExceptionMessageText))]
    [JsonPropertyName(nameof(ExceptionMessageText))]
    public string? ExceptionMessageText { get; set; }
    #endregion Exception

    /// <summary>
    /// One shared static options instance: System.Text.Json caches type metadata per options
    /// object, so reusing it avoids rebuilding that cache on every ToJson call; the instance cannot
    /// be modified once it has been used.
    /// </summary>
    private static readonly JsonSerializerOptions jsonSerializerOptions =
        new JsonSerializerOptions { Encoder = BasicJsonUtility.DefaultJsonEncoder };

    /// <summary>
    /// Converts the execution log to an XML element.
    /// </summary>
    /// <returns>XML presentation of the execution log.</returns>
    [Localizable(false)]
    public string ToXml()
    {
        // 512 characters is only an initial capacity; the builder grows if the escaped values need
        // more.
        StringBuilder sb = new StringBuilder(512);

        sb.Append("<EXECUTIONLOG>");
        sb.Append("<VERSION>");
        sb.Append(RecordFormatVersion);
        sb.Append("</VERSION>");
        sb.Append("<MESSAGEUID>");
        // Escape replaces <, >, &, quote and apostrophe with entities so values cannot break the
        // markup; a null string comes back as null and appends nothing, leaving an empty element.
        sb.Append(System.Security.SecurityElement.Escape(MessageUid.ToString()));
        sb.Append("</MESSAGEUID>");
        sb.Append("<DRARETRO>");
        sb.Append(System.Security.SecurityElement.Escape(Draretro));
        sb.Append("</DRARETRO>");
        sb.Append("<SESSIONID>");
        sb.Append(System.Security.SecurityElement.Escape(SessionId));
        sb.Append("</SESSIONID>");
        sb.Append("<LICENSECODE>");
        sb.Append(System.Security.SecurityElement.Escape(LicenseCode));
        sb.Append("</LICENSECODE>");
        sb.Append("<LICENSEKEYID>");
        sb.Append(System.Security.SecurityElement.Escape(LicenseKeyIdentifier));
        sb.Append("</LICENSEKEYID>");
        sb.Append("<MACHINENAME>");
        sb.Append(System.Security.SecurityElement.Escape(MachineNameFull));
        sb.Append("</MACHINENAME>");
        sb.Append("<EXECUTABLENAME>");
        sb.Append(System.Security.SecurityElement.Escape(ExecutableName));
        sb.Append("</EXECUTABLENAME>");
        sb.Append("<APPLICATIONNAME>");
        sb.Append(System.Security.SecurityElement.Escape(ApplicationName));
        sb.Append("</APPLICATIONNAME>");
        sb.Append("<APPLICATIONVERSION>");
        sb.Append(System.Security.SecurityElement.Escape(ApplicationVersion));
        sb.Append("</APPLICATIONVERSION>");
        sb.Append("<USERNAME>");
        sb.Append(System.Security.SecurityElement.Escape(UserName));
        sb.Append("</USERNAME>");
        sb.Append("<PROCESSID>");
        sb.Append(ProcessId);
        sb.Append("</PROCESSID>");
        sb.Append("<STARTTIMEUTC>");
        // A fixed pattern under the invariant culture keeps separators and digits independent of
        // the thread's culture; a time of 10:15:30 and 0.1234567 seconds appears as
        // T10:15:30.1234567 after the date.
        sb.Append(StartTimeUtc.ToString("yyyy-MM-dd'T'HH:mm:ss.fffffff", System.Globalization.CultureInfo.InvariantCulture));
        sb.Append("</STARTTIMEUTC>");
        sb.Append("<ENDTIMEUTC>");
        sb.Append(EndTimeUtc.ToString("yyyy-MM-dd'T'HH:mm:ss.fffffff", System.Globalization.CultureInfo.InvariantCulture));
        sb.Append("</ENDTIMEUTC>");
        sb.Append("<EXITCODE>");
        sb.Append(ExitCode);
        sb.Append("</EXITCODE>");
        sb.Append("<EXITLEVEL>");
        // ToString gives the member name, so the XML matches the name form used in JSON.
        sb.Append(System.Security.SecurityElement.Escape(ExitLevel.ToString()));
        sb.Append("</EXITLEVEL>");
        sb.Append("<EXITMESSAGECODE>");
        sb.Append(System.Security.SecurityElement.Escape(ExitMessageCode));
        sb.Append("</EXITMESSAGECODE>");
        sb.Append("<ISHEADLESS>");
        sb.Append(IsHeadless ? 1 : 0);
        sb.Append("</ISHEADLESS>");
        sb.Append("<COMPUTERMANUFACTURER>");
        sb.Append(System.Security.SecurityElement.Escape(ComputerManufacturer));
        sb.Append("</COMPUTERMANUFACTURER>");
        sb.Append("<COMPUTERMODEL>");
        sb.Append(System.Security.SecurityElement.Escape(ComputerModel));
        sb.Append("</COMPUTERMODEL>");
        sb.Append("<OSVERSION>");

        // OSVersion may be null and ToString on it would throw, so a missing version leaves the
        // element empty instead.
        if (OSVersion != null)
        {
            sb.Append(System.Security.SecurityElement.Escape(OSVersion.ToString()));
        }

        sb.Append("</OSVERSION>");
        sb.Append("<PHYSICALMEMORYINBYTES>");
        sb.Append(PhysicalMemoryInBytes);
        sb.Append("</PHYSICALMEMORYINBYTES>");
        sb.Append("<ACTION>");
        sb.Append(System.Security.SecurityElement.Escape(Action));
        sb.Append("</ACTION>");
        sb.Append("<REQUESTID>");
        sb.Append(System.Security.SecurityElement.Escape(RequestId));
        sb.Append("</REQUESTID>");
        // AppendLine ends the element with Environment.NewLine so records written one after
        // another sit on separate lines.
        sb.AppendLine("</EXECUTIONLOG>");
        return sb.ToString();
    }

    /// <summary>
    /// owner and executionOptions are not used; the shared options produce compact, single-line
    /// JSON with every public property, including the get-only MetadataType, under the names from
    /// JsonPropertyName, and with nulls kept.
    /// </summary>
    public string ToJson(GlobalState? owner, ExecutionOptions? executionOptions)
    {
        return System.Text.Json.JsonSerializer.Serialize(this, jsonSerializerOptions);
    }

    /// <summary>
    /// Options describing the execution logs as an OpenAPI specification, <paramref name="fileNameMask" /> is the
    /// name of the files in which a directory holds them.
    /// </summary>
    public static NdjsonOpenApiOptions GetOpenApiOptions(string fileNameMask)
    {
        // Flavour, EnumsWrittenAsNames and NullsOmitted state how ToJson writes: System.Text.Json,
        // LoggingLevel as names, nulls present; if ToJson changes, these must change with it. The
        // braces in ConnectionStringExample are kept as literal text here.
        return new NdjsonOpenApiOptions("ExecutionLogs", "ExecutionLogs") {
            Title = "Draritix Execution Logging",
            Description =
                "Executions of Draritix products: one record per completed execution of a product on a machine - "
                + "which product and version, for which user and licence, when it started and ended, and with which "
                + "exit code, severity and message it ended. Appended to executionlog.ndjson in the "
                + "configuration folder of the user, or to the file named by the environment variable "
                + "EnvironmentVariableNames.ENVIRONMENT_VARIABLE_EXECUTION_LOG_FILE.",
            OperationSummary = "Gets all executions",
            FileNameMask = fileNameMask,
            ConnectionStringExample =
                "provider=BigDataJson;swagger-specification-files={specification};directories={directory};extension=executionlog.ndjson;recurse-directories=false",
            Flavour = JsonSerializerFlavour.SystemTextJson,
            EnumsWrittenAsNames = [typeof(LoggingLevel)],
            NullsOmitted = false,
            LabelSingular = "Execution",
            LabelPlural = "Executions"
        };
    }

    /// <summary>
    /// Makes sure the OpenAPI specification of the execution logs written to a directory exists there.
    /// <paramref name="fileNameMask" /> is the name of the log files.
    /// </summary>
    public static NdjsonOpenApiWriteOutcome EnsureOpenApiSpecification(
        GlobalState? owner,
        ExecutionOptions? executionOptions,
        string directory,
        string fileNameMask)
    {
        // Hands the record type and the options from GetOpenApiOptions to the generator for the
        // given directory; Log inspects the returned outcome.
        return NdjsonOpenApiGenerator.EnsureWritten(owner, executionOptions, typeof(ExecutionLog), directory,
            GetOpenApiOptions(fileNameMask));
    }

    /// <summary>
    /// Logs the execution information in a way that can used for analysis.
    /// </summary>
    internal void Log(GlobalState? owner, ExecutionOptions? executionOptions)
    {
        // The trailing newline makes each record one line of an NDJSON file; ToJson's compact
        // output holds no raw line breaks, since JSON escapes them inside strings.
        string dataToLog = ToJson(owner, executionOptions) + "\n";

        string configurationFileNamePath = Helpers.Environment.GetExecutionLogFileNamePath(owner, executionOptions);

        // GetDirectoryName returns an empty string for a bare file name and null for a root path;
        // then the specification step is skipped but the record is still appended.
        string? logFileDirectory = System.IO.Path.GetDirectoryName(configurationFileNamePath);
        if (!string.IsNullOrEmpty(logFileDirectory))
        {
            // The log file's own name serves as the file name mask, so the specification describes
            // exactly this file in its directory.
            NdjsonOpenApiWriteOutcome openApiOutcome =
                EnsureOpenApiSpecification(owner, executionOptions, logFileDirectory,
                    System.IO.Path.GetFileName(configurationFileNamePath));

            // A failure is only traced as a warning with the exception message, if any; it does
            // not stop the record from being appended below.
            if (openApiOutcome.Result == NdjsonOpenApiWriteResult.Failed)
            {
                DraritixTrace.WriteLine(owner, executionOptions,
                    $"The OpenAPI specification of the execution log could not be written in '{logFileDirectory}': {openApiOutcome.Exception?.Message}",
                    "itgenoas006", LoggingLevel.Warning);
            }
            else if (openApiOutcome.Result == NdjsonOpenApiWriteResult.Written)
            {
                // A newly written specification is traced at debug level; any other result is not
                // traced.
                DraritixTrace.WriteLine(owner, executionOptions,
                    $"Wrote the OpenAPI specification of the execution log to '{openApiOutcome.Path}'.",
                    "itgenoas005", LoggingLevel.Debug);
            }
        }

        // Appending happens last, after the specification step and whatever its outcome; each call
        // adds one more line to the file.
        FileBasicUtility.AppendAllTextToFile(owner,
            executionOptions,
            configurationFileNamePath,
            dataToLog,
            false);
    }
}
