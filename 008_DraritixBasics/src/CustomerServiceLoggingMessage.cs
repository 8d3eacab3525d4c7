/*
 * Holds one message for the customer service log as a flat set of settable properties, each mapped
 * to the same JSON name for both Newtonsoft.Json and System.Text.Json, with ProviderObjectId and
 * Label kept out of JSON. The constructor stamps every new instance with process, machine, user,
 * executable and Draretro values from helper calls that share one static owner and a set of
 * execution options read on each use. GetEstimateSizeBytes adds up per-property size estimates,
 * Label builds a text key from the message identifier and code, and Clone builds a new instance
 * whose properties are assigned from this one, sharing reference-typed values rather than copying
 * them.
 */
using System;
using System.Collections.Generic;
using System.Net;

namespace Draritix.Basics;

/// <summary>
/// Customer Service logging message send with major workload.
/// </summary>
[JsonDocumentation(
    documentation: "A logging message sent to Draritix Customer Service: its message, the application, GUI and database-driver caller context, and billing/session identification.",
    Title = "Customer Service Logging Message",
    AvailableSince = "17.32")]
public sealed class CustomerServiceLoggingMessage: IMeasurable
{
    /// <summary>
    /// Static, so one slot is shared by every instance and every thread that builds a message. It
    /// is only ever touched through the ref argument in the _executionOptions getter, so
    /// ExecutionOptions.GetDefaultExecutionOptionsWithoutWaiting, not this class, decides when the
    /// slot is written and what it holds. Because the callee receives the field itself rather than
    /// a copy, anything it stores there is visible to the next read from any instance. Nothing in
    /// this class resets it.
    /// </summary>
    private static ExecutionOptions executionOptionsCached;
    /// <summary>
    /// A property rather than a stored field, so its value is produced again on each read instead
    /// of being fixed once at type load. It passes the static _owner together with the shared
    /// executionOptionsCached slot, so every helper call in the constructor works against the same
    /// owner. Its place in the source before _owner is harmless: the getter reads _owner at call
    /// time, and a static field is initialized before its first access, so the getter never sees an
    /// uninitialized owner.
    /// </summary>
    private static ExecutionOptions _executionOptions
    {
        // Each read of _executionOptions runs this getter again. The constructor reads it three
        // times, once each for the process id, the executable name and the Draretro value, so
        // building one message calls the options helper three times. Clone builds a new instance
        // through the same constructor, so cloning also costs three calls, even though the values
        // they feed are overwritten afterwards.
        get
        {
            // The result goes straight back to the caller and is not stored in this class. Any
            // reuse between calls can only come from what the callee keeps in the field passed by
            // reference. If the helper throws, the exception leaves the getter, and therefore the
            // constructor, unhandled, because nothing here catches it.
            return ExecutionOptions.GetDefaultExecutionOptionsWithoutWaiting(_owner, ref executionOptionsCached);
        }
    }

    /// <summary>
    /// Full name of the .NET type of this object, so a consumer knows what shape the JSON has.
    /// </summary>
    [JsonDocumentation(documentation: "Full name of the .NET type of this object, Draritix.Basics.CustomerServiceLoggingMessage, which tells a reader what shape the JSON has.",
        Example = "Draritix.Basics.CustomerServiceLoggingMessage",
        AvailableSince = "24.0")]
    [Newtonsoft.Json.JsonProperty("MetadataType")]
    [System.Text.Json.Serialization.JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(CustomerServiceLoggingMessage).FullName;

    /// <summary>
    /// Dictionary for metadata with name, value pairs.
    /// </summary>
    [JsonDocumentation(documentation: "Additional name/value data attached to this message.",
        AvailableSince = "17.32")]
    [Newtonsoft.Json.JsonProperty("Data")]
    [System.Text.Json.Serialization.JsonPropertyName("Data")]
    public Dictionary<string, Object> Data { get; set; } = new();

    /// <summary>
    /// Every instance passes through this parameterless constructor: direct creation with new, the
    /// object initializer inside Clone, and deserialization by either JSON library, which both use
    /// a public parameterless constructor before assigning the properties they find in the
    /// document. As a result a message read from JSON first receives the receiving process's own
    /// ProcessId, MachineNameFull, UserName, ExecutableName and Draretro; the values from the JSON
    /// replace them only when those properties are present in the document. Every other property
    /// starts at its type's default, except Data, which starts as an empty dictionary, and
    /// MetadataType, which holds the full type name.
    /// </summary>
    public CustomerServiceLoggingMessage()
    {
        // Takes the process id from BaseSystemHelper using the class-wide owner and the options
        // from the getter. ProcessId is a nullable uint, so whatever the helper returns, including
        // no value, is stored as is. This is the first of the three reads of _executionOptions
        // made while building an instance.
        ProcessId = BaseSystemHelper.GetCurrentProcessId(
            _owner,
            _executionOptions);
        
        // MachineNameFull and UserName come from static DeviceInfoUtility properties that take
        // neither owner nor options. The values are read once, at construction, and copied into
        // the instance; a later change to what those properties return does not reach messages
        // that were already built. Both stay publicly settable, so the sender or a deserializer
        // can still replace them.
        MachineNameFull = DeviceInfoUtility.MachineNameFull;
        // UserName receives the logon code with domain as DeviceInfoUtility returns it; no
        // formatting or trimming happens here. The same value is counted in GetEstimateSizeBytes
        // and copied by Clone, so whatever form it has here is the form that travels with the
        // message.
        UserName = DeviceInfoUtility.UserLogonCodeWithDomain;
        // The executable file name also goes through BaseSystemHelper with the shared owner and a
        // fresh read of the options, the second of three. It is set before Draretro, but no step
        // here depends on that order, because each assignment uses only its own helper result.
        ExecutableName = BaseSystemHelper.GetExecutableFileName(
            _owner,
            _executionOptions);

        // Draretro is filled last and is the only constructor-set value that is not among the
        // final four terms of GetEstimateSizeBytes; it has its own term earlier in that sum. Like
        // the other constructor-filled properties it has a public setter, so a value assigned
        // after construction, or one read from JSON, replaces the local one.
        Draretro = DraretroUtility.GetDraretro(
            _owner,
            _executionOptions);
    }
    
    /// <summary>
    /// Implements the size estimate for IMeasurable using the owner and options passed in by the
    /// caller, not the static _owner or _executionOptions, so the caller controls the context of
    /// every SizeUtility call. The result is the plain sum of one SizeUtility estimate per listed
    /// property, 52 terms in all. A property counts only when it has a term here: TraceId,
    /// UserAgent, PartyUid, the two application name and version parts and the Caller properties
    /// have none, while ProviderObjectId, which never appears in JSON, has one. A new property adds
    /// nothing to the estimate until a term is added.
    /// </summary>
    public long GetEstimateSizeBytes(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The terms are evaluated left to right in one expression, with no caching between calls,
        // so calling this twice asks SizeUtility for every value again. Data is passed as the
        // dictionary object itself, and since Clone shares that dictionary, an original and its
        // clone each count it in full. As a traced example, if StackTrace came to 120 and each of
        // the other 51 terms came to 8, the method would return 120 + 51 × 8 = 528. The final four
        // terms cover the four values the constructor fills from the local process and machine.
        return
            (
                SizeUtility.GetEstimateSizeBytes(owner, executionOptions, Level) +
                SizeUtility.GetEstimateSizeBytes(owner, executionOptions, ApplicationNameVersion) +
                SizeUtility.GetEstimateSizeBytes(owner, executionOptions, MessageUid) +
                SizeUtility.GetEstimateSizeBytes(owner, executionOptions, RequestId) +
                SizeUtility.GetEstimateSizeBytes(owner, executionOptions, ApplicationUser) +
                SizeUtility.GetEstimateSizeBytes(owner, executionOptions, MessageCode) +
                SizeUtility.GetEstimateSizeBytes(owner, executionOptions, GuiOsUser) +
                SizeUtility.GetEstimateSizeBytes(owner, executionOptions, Draretro) +
                SizeUtility.GetEstimateSizeBytes(owner, executionOptions, Iuid) +
                SizeUtility.GetEstimateSizeBytes(owner, executionOptions, GuiMachine) +
                SizeUtility.GetEstimateSizeBytes(owner, executionOptions, GuiModule) +
                SizeUtility.GetEstimateSizeBytes(owner, executionOptions, GuiModuleName) +
                SizeUtility.GetEstimateSizeBytes(owner, executionOptions, GuiModuleVersion) +
                SizeUtility.GetEstimateSizeBytes(owner, executionOptions, GuiAction) +
                SizeUtility.GetEstimateSizeBytes(owner, executionOptions, SqlStatement) +
                SizeUtility.GetEstimateSizeBytes(owner, executionOptions, Parameters) +
                SizeUtility.GetEstimateSizeBytes(owner, executionOptions, RefTableCode) +
                SizeUtility.GetEstimateSizeBytes(owner, executionOptions, RefKey) +
                SizeUtility.GetEstimateSizeBytes(owner, executionOptions, TimeOccurredUtc) +
                SizeUtility.GetEstimateSizeBytes(owner, executionOptions, LogonTimeUtc) +
                SizeUtility.GetEstimateSizeBytes(owner, executionOptions, GuiIpV6AddressInternal) +
                SizeUtility.GetEstimateSizeBytes(owner, executionOptions, GuiIpV6AddressExternal) +
                SizeUtility.GetEstimateSizeBytes(owner, executionOptions, GuiIpV6PortExternal) +
                SizeUtility.GetEstimateSizeBytes(owner, executionOptions, IpV6AddressExternalSender) +
                SizeUtility.GetEstimateSizeBytes(owner, executionOptions, IpV6PortExternalSender) +
                SizeUtility.GetEstimateSizeBytes(owner, executionOptions, StackTrace) +
                SizeUtility.GetEstimateSizeBytes(owner, executionOptions, WindowTitle) +
                SizeUtility.GetEstimateSizeBytes(owner, executionOptions, Partition) +
                SizeUtility.GetEstimateSizeBytes(owner, executionOptions, ShownToUser) +
                SizeUtility.GetEstimateSizeBytes(owner, executionOptions, LastNK) +
                SizeUtility.GetEstimateSizeBytes(owner, executionOptions, DataContainerId) +
                SizeUtility.GetEstimateSizeBytes(owner, executionOptions, BillingId) +
                SizeUtility.GetEstimateSizeBytes(owner, executionOptions, BillingPoolIdentityId) +
                SizeUtility.GetEstimateSizeBytes(owner, executionOptions, BillingReference) +
                SizeUtility.GetEstimateSizeBytes(owner, executionOptions, PoolIdentity) +
                SizeUtility.GetEstimateSizeBytes(owner, executionOptions, UserEmailAddress) +
                SizeUtility.GetEstimateSizeBytes(owner, executionOptions, UserMessageWithoutCode) +
                SizeUtility.GetEstimateSizeBytes(owner, executionOptions, IsApplicationManaged) +
                SizeUtility.GetEstimateSizeBytes(owner, executionOptions, ProviderName) +
                SizeUtility.GetEstimateSizeBytes(owner, executionOptions, LicenseCode) +
                SizeUtility.GetEstimateSizeBytes(owner, executionOptions, LicenseKeyIdentifier) +
                SizeUtility.GetEstimateSizeBytes(owner, executionOptions, SessionId) +
                SizeUtility.GetEstimateSizeBytes(owner, executionOptions, TaskId) +
                SizeUtility.GetEstimateSizeBytes(owner, executionOptions, ManagedThreadId) +
                SizeUtility.GetEstimateSizeBytes(owner, executionOptions, ExceptionRaised) +
                SizeUtility.GetEstimateSizeBytes(owner, executionOptions, Data) +
                SizeUtility.GetEstimateSizeBytes(owner, executionOptions, ProviderObjectId) +
                SizeUtility.GetEstimateSizeBytes(owner, executionOptions, ClientId) +
                /*
                 * Added 23.0.
                 */
                SizeUtility.GetEstimateSizeBytes(owner, executionOptions, ProcessId) +
                SizeUtility.GetEstimateSizeBytes(owner, executionOptions, MachineNameFull) +
                SizeUtility.GetEstimateSizeBytes(owner, executionOptions, UserName) +
                SizeUtility.GetEstimateSizeBytes(owner, executionOptions, ExecutableName));
    }
    
    /// <summary>
    /// Severity level of this message.
    /// </summary>
    [JsonDocumentation(documentation: "Severity level of this message.",
        Example = "Warning",
        AvailableSince = "17.32")]
    [Newtonsoft.Json.JsonProperty("Level")]
    [System.Text.Json.Serialization.JsonPropertyName("Level")]
    public LoggingLevel Level { get; set; }

    /// <summary>
    /// For internal use.
    /// </summary>
    [JsonDocumentation(
        documentation: "Not part of the JSON contract; kept for the application's own use.",
        AvailableSince = "22.0")]
    [Newtonsoft.Json.JsonIgnore()]
    [System.Text.Json.Serialization.JsonIgnore]
    public Guid? ProviderObjectId { get; set; }

    /// <summary>
    /// Version of the application sending messages.
    /// </summary>
    [JsonDocumentation(documentation: "Name and version of the application that raised this message.",
        Example = "Draritix Query Tool 26.0.123",
        AvailableSince = "17.32")]
    [Newtonsoft.Json.JsonProperty("ApplicationName")]
    [System.Text.Json.Serialization.JsonPropertyName("ApplicationName")]
    public string ApplicationNameVersion { get; set; }

    /// <summary>
    /// Application name of the application sending messages.
    /// </summary>
    [JsonDocumentation(documentation: "Name of the application that raised this message, without its version.",
        Example = "Draritix Query Tool",
        AvailableSince = "17.32")]
    [Newtonsoft.Json.JsonProperty("ApplicationNameWithoutVersion")]
    [System.Text.Json.Serialization.JsonPropertyName("ApplicationNameWithoutVersion")]
    public string ApplicationNameWithoutVersion { get; set; }

    /// <summary>
    /// Only the version of the application sending messages.
    /// </summary>
    [JsonDocumentation(documentation: "Version of the application that raised this message.",
        Example = "26.0.123",
        AvailableSince = "17.32")]
    [Newtonsoft.Json.JsonProperty("ApplicationVersion")]
    [System.Text.Json.Serialization.JsonPropertyName("ApplicationVersion")]
    public string ApplicationVersion { get; set; }

    /// <summary>
    /// Unique ID for the message.
    /// </summary>
    [JsonDocumentation(documentation: "Unique identifier of this message.",
        Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301",
        AvailableSince = "20.0")]
    [Newtonsoft.Json.JsonProperty("Uid")]
    [System.Text.Json.Serialization.JsonPropertyName("Uid")]
    public Guid MessageUid { get; set; }
    
    /// <summary>
    /// User of the application sending messages.
    /// </summary>
    [JsonDocumentation(documentation: "User of the application that raised this message.",
        AvailableSince = "17.32")]
    [Newtonsoft.Json.JsonProperty("ApplicationUser")]
    [System.Text.Json.Serialization.JsonPropertyName("ApplicationUser")]
    public string ApplicationUser { get; set; }

    /// <summary>
    /// Message code of the message. 
    /// </summary>
    [JsonDocumentation(documentation: "Message code identifying the kind of this message.",
        Example = "itgensql123",
        AvailableSince = "17.32")]
    [Newtonsoft.Json.JsonProperty("MessageCode")]
    [System.Text.Json.Serialization.JsonPropertyName("MessageCode")]
    public string MessageCode { get; set; }

    /// <summary>
    /// Identifier for the request.
    /// </summary>
    [JsonDocumentation(documentation: "Identifier of the request that raised this message.",
        Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301",
        AvailableSince = "22.0")]
    [Newtonsoft.Json.JsonProperty("RequestId")]
    [System.Text.Json.Serialization.JsonPropertyName("RequestId")]
    public string RequestId { get; set; }

    /// <summary>
    /// Trace identifier of Messaging One correlations: https://www.w3.org/TR/trace-context/.
    /// </summary>
    [JsonDocumentation(documentation: "W3C trace id of the work that raised this message.",
        Example = "0af7651916cd43dd8448eb211c80319c",
        AvailableSince = "28.0")]
    [Newtonsoft.Json.JsonProperty("TraceId")]
    [System.Text.Json.Serialization.JsonPropertyName("TraceId")]
    public string TraceId { get; set; }

    /// <summary>
    /// Correlations for Application Insights for instance.
    /// </summary>
    [JsonDocumentation(documentation: "Correlation identifiers of the inbound request that led to this message, for tracing across services.",
        AvailableSince = "26.0")]
    [Newtonsoft.Json.JsonProperty("InboundCorrelationIds")]
    [System.Text.Json.Serialization.JsonPropertyName("InboundCorrelationIds")]
    public string InboundCorrelationIds { get; set; }

    /// <summary>
    /// Current user as seen by the operating system of the user.
    /// </summary>
    /// <remarks>
    /// Can be different from the application user and even from Iuid.
    /// </remarks>
    [JsonDocumentation(documentation: "Operating system user account running the user interface that raised this message.",
        AvailableSince = "17.32")]
    [Newtonsoft.Json.JsonProperty("GuiOsUser")]
    [System.Text.Json.Serialization.JsonPropertyName("GuiOsUser")]
    public string GuiOsUser { get; set; }

    /// <summary>
    /// Unique identifier per installed Draritix application. This may be null for clients before 5 October 2022.
    /// </summary>
    [JsonDocumentation(documentation: "Draritix installation identifier (DRARETRO) of the installation that raised this message.",
        AvailableSince = "17.32")]
    [Newtonsoft.Json.JsonProperty("Draretro")]
    [System.Text.Json.Serialization.JsonPropertyName("Draretro")]
    public string Draretro { get; set; }

    /// <summary>
    /// Unique identifier per user per AD and machine. This may be null for clients before 5 October 2022.
    /// </summary>
    [JsonDocumentation(documentation: "Draritix user identifier (IUID) of the user that raised this message.",
        AvailableSince = "17.32")]
    [Newtonsoft.Json.JsonProperty("Iuid")]
    [System.Text.Json.Serialization.JsonPropertyName("Iuid")]
    public string Iuid { get; set; }

    /// <summary>
    /// Windows computer name for instance.
    /// </summary>
    [JsonDocumentation(documentation: "Name of the machine running the user interface that raised this message.",
        AvailableSince = "17.32")]
    [Newtonsoft.Json.JsonProperty("GuiMachine")]
    [System.Text.Json.Serialization.JsonPropertyName("GuiMachine")]
    public string GuiMachine { get; set; }

    /// <summary>
    /// Current module name.
    /// </summary>
    [JsonDocumentation(documentation: "Identifier of the module of the user interface that raised this message.",
        AvailableSince = "17.32")]
    [Newtonsoft.Json.JsonProperty("GuiModule")]
    [System.Text.Json.Serialization.JsonPropertyName("GuiModule")]
    public string GuiModule { get; set; }     
    
    /// <summary>
    /// Current module name.
    /// </summary>
    [JsonDocumentation(documentation: "Name of the module of the user interface that raised this message.",
        AvailableSince = "20.0")]
    [Newtonsoft.Json.JsonProperty("GuiModuleName")]
    [System.Text.Json.Serialization.JsonPropertyName("GuiModuleName")]
    public string GuiModuleName { get; set; }

    /// <summary>
    /// Current module version.
    /// </summary>
    [JsonDocumentation(documentation: "Version of the module of the user interface that raised this message.",
        AvailableSince = "20.0")]
    [Newtonsoft.Json.JsonProperty("GuiModuleVersion")]
    [System.Text.Json.Serialization.JsonPropertyName("GuiModuleVersion")]
    public string GuiModuleVersion { get; set; }


    /// <summary>
    /// Current action.
    /// </summary>
    [JsonDocumentation(documentation: "Action the user was performing in the user interface when this message was raised.",
        AvailableSince = "17.32")]
    [Newtonsoft.Json.JsonProperty("GuiAction")]
    [System.Text.Json.Serialization.JsonPropertyName("GuiAction")]
    public string GuiAction { get; set; }
    
    /// <summary>
    /// SQL statement being executed.
    /// </summary>
    [JsonDocumentation(documentation: "SQL statement being executed when this message was raised.",
        Example = "select * from SalesInvoices",
        AvailableSince = "17.32")]
    [Newtonsoft.Json.JsonProperty("SqlStatement")]
    [System.Text.Json.Serialization.JsonPropertyName("SqlStatement")]
    public string SqlStatement { get; set; }
    
    /// <summary>
    /// Parameters of the SQL statement being executed.
    /// </summary>
    [JsonDocumentation(documentation: "Parameters of the SQL statement being executed when this message was raised.",
        AvailableSince = "17.32")]
    [Newtonsoft.Json.JsonProperty("Parameters")]
    [System.Text.Json.Serialization.JsonPropertyName("Parameters")]
    public string Parameters { get; set; }
    
    /// <summary>
    /// Alias from where this message originates.
    /// </summary>
    [JsonDocumentation(documentation: "Code (alias) of the table this message originates from.",
        Example = "SalesInvoices",
        AvailableSince = "17.32")]
    [Newtonsoft.Json.JsonProperty("RefTable")]
    [System.Text.Json.Serialization.JsonPropertyName("RefTable")]
    public string RefTableCode { get; set; }      
    
    /// <summary>
    /// Primary key from where this message originates.
    /// </summary>
    [JsonDocumentation(documentation: "Key of the row this message originates from.",
        AvailableSince = "17.32")]
    [Newtonsoft.Json.JsonProperty("RefKey")]
    [System.Text.Json.Serialization.JsonPropertyName("RefKey")]
    public string RefKey { get; set; }
    
    /// <summary>
    /// Date and time in UTC at which this message was raised.
    /// </summary>
    [JsonDocumentation(documentation: "Date and time in UTC at which this message occurred.",
        Example = "2026-09-26T10:00:00Z",
        AvailableSince = "17.32")]
    [Newtonsoft.Json.JsonProperty("TimeOccurred")]
    [System.Text.Json.Serialization.JsonPropertyName("TimeOccurred")]
    public DateTime TimeOccurredUtc { get; set; }
    
    /// <summary>
    /// Date and time in UTC at which the session that raised this message logged on.
    /// </summary>
    [JsonDocumentation(documentation: "Date and time in UTC at which the session that raised this message logged on.",
        Example = "2026-09-26T08:00:00Z",
        AvailableSince = "17.32")]
    [Newtonsoft.Json.JsonProperty("LogonTime")]
    [System.Text.Json.Serialization.JsonPropertyName("LogonTime")]
    public DateTime? LogonTimeUtc { get; set; }
    
    /// <summary>
    /// Internal IP V6 address of the user's machine or a VPN one for instance.
    /// </summary>
    [JsonDocumentation(documentation: "Internal IP address of the user's machine.",
        Format = "ipv6",
        Example = "2001:db8::1",
        AvailableSince = "22.0")]
    [Newtonsoft.Json.JsonProperty("GuiIpAddressInternal")]
    [System.Text.Json.Serialization.JsonPropertyName("GuiIpAddressInternal")]
    public IPAddress GuiIpV6AddressInternal { get; set; }
    
    /// <summary>
    /// External IP V6 address of the user's machine.
    /// </summary>
    [JsonDocumentation(documentation: "External IP address of the user's machine.",
        Format = "ipv6",
        Example = "2001:db8::1",
        AvailableSince = "22.0")]
    [Newtonsoft.Json.JsonProperty("GuiIpAddressExternal")]
    [System.Text.Json.Serialization.JsonPropertyName("GuiIpAddressExternal")]
    public IPAddress GuiIpV6AddressExternal { get; set; }
    
    /// <summary>
    /// External IP V6 port of the user's machine.
    /// </summary>
    [JsonDocumentation(documentation: "External IP port of the user's machine when this message was raised.",
        Example = "51823",
        AvailableSince = "26.0")]
    [Newtonsoft.Json.JsonProperty("GuiIpV6PortExternal")]
    [System.Text.Json.Serialization.JsonPropertyName("GuiIpV6PortExternal")]
    public ushort? GuiIpV6PortExternal { get; set; }
    
    /// <summary>
    /// Filled by on the server for instance by Draritix Customer Service logging service.
    /// </summary>
    [JsonDocumentation(documentation: "External IP address of the last hop that sent this message, typically filled by the customer service logger.",
        Format = "ipv6",
        Example = "2001:db8::1",
        AvailableSince = "22.0")]
    [Newtonsoft.Json.JsonProperty("IpAddressExternalSender")]
    [System.Text.Json.Serialization.JsonPropertyName("IpAddressExternalSender")]
    public IPAddress IpV6AddressExternalSender { get; set; }    
    
    /// <summary>
    /// Filled by on the server for instance by Draritix Customer Service logging service.
    /// </summary>
    [JsonDocumentation(documentation: "External IP port of the last hop that sent this message, typically filled by the customer service logger.",
        Example = "51823",
        AvailableSince = "25.0")]
    [Newtonsoft.Json.JsonProperty("IpPortExternalSender")]
    [System.Text.Json.Serialization.JsonPropertyName("IpPortExternalSender")]
    public ushort? IpV6PortExternalSender { get; set; }
    
    /// <summary>
    /// User agent by which messages were sent.
    /// </summary>
    [JsonDocumentation(documentation: "HTTP user agent under which this message was raised.",
        AvailableSince = "27.0")]
    [Newtonsoft.Json.JsonProperty("UserAgent")]
    [System.Text.Json.Serialization.JsonPropertyName("UserAgent")]
    public string UserAgent { get; set; }

    /// <summary>
    /// Stack trace if applicable.
    /// </summary>
    [JsonDocumentation(documentation: "Stack trace at the moment this message was raised.",
        AvailableSince = "17.32")]
    [Newtonsoft.Json.JsonProperty("StackTrace")]
    [System.Text.Json.Serialization.JsonPropertyName("StackTrace")]
    public string StackTrace { get; set; }

    /// <summary>
    /// Title of the window for instance.
    /// </summary>
    [JsonDocumentation(documentation: "Title of the window active when this message was raised.",
        AvailableSince = "17.32")]
    [Newtonsoft.Json.JsonProperty("WindowTitle")]
    [System.Text.Json.Serialization.JsonPropertyName("WindowTitle")]
    public string WindowTitle { get; set; }

    /// <summary>
    /// The exception if any.
    /// </summary>
    [JsonDocumentation(documentation: "Exception that was originally raised, present when this message reports a failure.",
        AvailableSince = "17.32")]
    [Newtonsoft.Json.JsonProperty("ExceptionRaised")]
    [System.Text.Json.Serialization.JsonPropertyName("ExceptionRaised")]
    public Exception ExceptionRaised { get; set; }

    /// <summary>
    /// Partition in the Draritix license code for application.
    /// </summary>
    [JsonDocumentation(documentation: "Application partition code active when this message was raised.",
        Example = "001",
        AvailableSince = "17.32")]
    [Newtonsoft.Json.JsonProperty("Partition")]
    [System.Text.Json.Serialization.JsonPropertyName("Partition")]
    public string Partition { get; set; }

    /// <summary>
    /// Was shown to the user?
    /// </summary>
    [JsonDocumentation(documentation: "Whether this message was shown to the user.",
        AvailableSince = "17.32")]
    [Newtonsoft.Json.JsonProperty("ShownToUser")]
    [System.Text.Json.Serialization.JsonPropertyName("ShownToUser")]
    public bool? ShownToUser { get; set; }

    /// <summary>
    /// Natural key of the last procesed functional data.
    /// </summary>
    [JsonDocumentation(documentation: "Natural key of the last object worked with before this message was raised.",
        AvailableSince = "17.32")]
    [Newtonsoft.Json.JsonProperty("LastNK")]
    [System.Text.Json.Serialization.JsonPropertyName("LastNK")]
    public string LastNK { get; set; }
    
    /// <summary>
    /// Data container id.
    /// </summary>
    [JsonDocumentation(documentation: "Identifier of the data container active when this message was raised.",
        AvailableSince = "17.32")]
    [Newtonsoft.Json.JsonProperty("DataContainerId")]
    [System.Text.Json.Serialization.JsonPropertyName("DataContainerId")]
    public string DataContainerId { get; set; }
    
    /// <summary>
    /// Client ID.
    /// </summary>
    [JsonDocumentation(documentation: "Identifier of the OAuth client that raised this message, when applicable.",
        AvailableSince = "22.0")]
    [Newtonsoft.Json.JsonProperty("ClientId")]
    [System.Text.Json.Serialization.JsonPropertyName("ClientId")]
    public string ClientId { get; set; }
    
    /// <summary>
    /// Identification for billing; can be different from the licence code.
    /// </summary>
    [JsonDocumentation(documentation: "Identifier used to bill this message, which can deviate from the licence contract code.",
        Example = "INV-2026-001",
        AvailableSince = "17.32")]
    [Newtonsoft.Json.JsonProperty("BillingId")]
    [System.Text.Json.Serialization.JsonPropertyName("BillingId")]
    public string BillingId { get; set; }

    /// <summary>
    /// Who to bill for this message.
    /// </summary>
    [JsonDocumentation(documentation: "Identifier of the pool identity this message is billed under.",
        AvailableSince = "23.0")]
    [Newtonsoft.Json.JsonProperty("BillingPoolIdentityId")]
    [System.Text.Json.Serialization.JsonPropertyName("BillingPoolIdentityId")]
    public string BillingPoolIdentityId { get; set; }

    /// <summary>
    /// Reference for billing.
    /// </summary>
    [JsonDocumentation(documentation: "Free-text reference accompanying the billing identifier.",
        AvailableSince = "17.32")]
    [Newtonsoft.Json.JsonProperty("BillingReference")]
    [System.Text.Json.Serialization.JsonPropertyName("BillingReference")]
    public string BillingReference { get; set; }

    /// <summary>
    /// Pool identity.
    /// </summary>
    [JsonDocumentation(documentation: "Pool identity that raised this message.",
        AvailableSince = "20.0")]
    [Newtonsoft.Json.JsonProperty("PoolIdentity")]
    [System.Text.Json.Serialization.JsonPropertyName("PoolIdentity")]
    public string PoolIdentity { get; set; }
    
    /// <summary>
    /// Level 1 billing reference as the unique identifier of a party.
    /// </summary>
    [JsonDocumentation(documentation: "Unique identifier of the party this message concerns.",
        Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301",
        AvailableSince = "22.0")]
    [Newtonsoft.Json.JsonProperty("PartyUid")]
    [System.Text.Json.Serialization.JsonPropertyName("PartyUid")]
    public Guid? PartyUid { get; set; }

    /// <summary>
    /// E-mail address to log on with.
    /// </summary>
    /// <remarks>
    /// Added to offer services to HTTP-only databases.
    /// Filled only when no BillingId, no UserPoolIdentity nor no PartyUid is provided.
    /// Draritix Customer Service will then find the PoolIdentity it belongs to.
    /// </remarks>
    [JsonDocumentation(documentation: "E-mail address offered to log on with, filled only when this message carries no billing ID, pool identity or party UID; Draritix Customer Service resolves it to the pool identity it belongs to.",
        Example = "user@example.com",
        AvailableSince = "27.0")]
    [Newtonsoft.Json.JsonProperty("UserEmailAddress")]
    [System.Text.Json.Serialization.JsonPropertyName("UserEmailAddress")]
    public string UserEmailAddress { get; set; }

    /// <summary>
    /// Raw message without error code.
    /// </summary>
    [JsonDocumentation(documentation: "Text of this message without its error code.",
        AvailableSince = "20.0")]
    [Newtonsoft.Json.JsonProperty("UserMessage")]
    [System.Text.Json.Serialization.JsonPropertyName("UserMessage")]
    public string UserMessageWithoutCode { get; set; }

    /// <summary>
    /// Not unexpected; e.g. with use of an Oracle error code and e.g. ExtendedErrorInformationException.
    /// </summary>
    [JsonDocumentation(documentation: "Whether this message was raised deliberately by the application rather than being an unhandled exception.",
        AvailableSince = "17.32")]
    [Newtonsoft.Json.JsonProperty("IsApplicationManaged")]
    [System.Text.Json.Serialization.JsonPropertyName("IsApplicationManaged")]
    public bool? IsApplicationManaged { get; set; }

    /// <summary>
    /// Name of the driver active.
    /// </summary>
    [JsonDocumentation(documentation: "Name of the driver active when this message was raised.",
        Example = "ExactOnlineRest",
        AvailableSince = "17.32")]
    [Newtonsoft.Json.JsonProperty("ProviderName")]
    [System.Text.Json.Serialization.JsonPropertyName("ProviderName")]
    public string ProviderName { get; set; }
    
    /// <summary>
    /// License contract code active.
    /// </summary>
    [JsonDocumentation(documentation: "License contract code this message was raised under.",
        Example = "ABC123",
        AvailableSince = "17.32")]
    [Newtonsoft.Json.JsonProperty("LicenseCode")]
    [System.Text.Json.Serialization.JsonPropertyName("LicenseCode")]
    public string LicenseCode { get; set; }

    /// <summary>
    /// Identifier of the licence key active.
    /// </summary>
    [JsonDocumentation(documentation: "Identifier of the licence key this message was raised under.",
        AvailableSince = "17.32")]
    [Newtonsoft.Json.JsonProperty("LicenseKeyIdentifier")]
    [System.Text.Json.Serialization.JsonPropertyName("LicenseKeyIdentifier")]
    public string LicenseKeyIdentifier { get; set; }

    /// <summary>
    /// Session Id.
    /// </summary>
    [JsonDocumentation(documentation: "Identifier of the session that raised this message.",
        AvailableSince = "17.32")]
    [Newtonsoft.Json.JsonProperty("SessionId")]
    [System.Text.Json.Serialization.JsonPropertyName("SessionId")]
    public string SessionId { get; set; }


    /// <summary>
    /// ManagedThreadId is a nullable int, so null means no thread was recorded. The constructor
    /// does not fill it, so it stays null unless the sender assigns it or the incoming JSON carries
    /// it. It is counted in GetEstimateSizeBytes and copied by Clone, and it travels under the same
    /// JSON name in both serializers.
    /// </summary>
    [JsonDocumentation(documentation: "Managed thread identifier that raised this message.",
        AvailableSince = "23.0")]
    [Newtonsoft.Json.JsonProperty("ManagedThreadId")]
    [System.Text.Json.Serialization.JsonPropertyName("ManagedThreadId")]
    public int? ManagedThreadId { get; set; }

 
    /// <summary>
    /// TaskId follows the same pattern as ManagedThreadId: a nullable int, null unless set by the
    /// sender or by deserialization, never filled by the constructor. Both values are plain numbers
    /// in this class; nothing here checks that they refer to a live thread or task, or that they
    /// belong to the same work item.
    /// </summary>
    [JsonDocumentation(documentation: "Identifier of the asynchronous task that raised this message.",
        AvailableSince = "23.0")]
    [Newtonsoft.Json.JsonProperty("TaskId")]
    [System.Text.Json.Serialization.JsonPropertyName("TaskId")]
    public int? TaskId { get; set; }

    /// <summary>
    /// Client user send by the driver.
    /// </summary>
    [JsonDocumentation(documentation: "Database driver client user reported by the caller.",
        AvailableSince = "22.0")]
    [Newtonsoft.Json.JsonProperty("CallerUser")]
    [System.Text.Json.Serialization.JsonPropertyName("CallerUser")]
    public string CallerUser { get; set; }
    
    /// <summary>
    /// Operating system client user send by the driver.
    /// </summary>
    [JsonDocumentation(documentation: "Operating system user reported by the caller.",
        AvailableSince = "22.0")]
    [Newtonsoft.Json.JsonProperty("CallerOsUser")]
    [System.Text.Json.Serialization.JsonPropertyName("CallerOsUser")]
    public string CallerOsUser { get; set; }    
    
    /// <summary>
    /// ASP.NET machine name.
    /// </summary>
    [JsonDocumentation(documentation: "Machine name reported by the caller.",
        AvailableSince = "22.0")]
    [Newtonsoft.Json.JsonProperty("CallerMachineName")]
    [System.Text.Json.Serialization.JsonPropertyName("CallerMachineName")]
    public string CallerMachineName { get; set; }    
    
    /// <summary>
    /// Executable active where the driver is running.
    /// </summary>
    [JsonDocumentation(documentation: "Module reported by the caller, corresponding to the Oracle USERENV MODULE context.",
        AvailableSince = "22.0")]
    [Newtonsoft.Json.JsonProperty("CallerModule")]
    [System.Text.Json.Serialization.JsonPropertyName("CallerModule")]
    public string CallerModule { get; set; }        
    
    /// <summary>
    /// Driver client info.
    /// </summary>
    [JsonDocumentation(documentation: "Free-text client information reported by the caller, corresponding to the Oracle CLIENT_INFO context.",
        AvailableSince = "24.0")]
    [Newtonsoft.Json.JsonProperty("CallerClientInfo")]
    [System.Text.Json.Serialization.JsonPropertyName("CallerClientInfo")]
    public string CallerClientInfo { get; set; }
    
    /// <summary>
    /// Oracle's audsid.
    /// </summary>
    [JsonDocumentation(documentation: "Oracle auditing session identifier (AUDSID) reported by the caller.",
        AvailableSince = "24.0")]
    [Newtonsoft.Json.JsonProperty("CallerAudSid")]
    [System.Text.Json.Serialization.JsonPropertyName("CallerAudSid")]
    public int? CallerAudSid { get; set; }
    
    /// <summary>
    /// Oracle's SID.
    /// </summary>
    [JsonDocumentation(documentation: "Oracle session identifier (SID) reported by the caller.",
        AvailableSince = "24.0")]
    [Newtonsoft.Json.JsonProperty("CallerSid")]
    [System.Text.Json.Serialization.JsonPropertyName("CallerSid")]
    public int? CallerSid { get; set; }
    
    /// <summary>
    /// Caller's port.
    /// </summary>
    [JsonDocumentation(documentation: "Network port reported by the caller.",
        AvailableSince = "24.0")]
    [Newtonsoft.Json.JsonProperty("CallerPort")]
    [System.Text.Json.Serialization.JsonPropertyName("CallerPort")]
    public int? CallerPort { get; set; }
    
    /// <summary>
    /// Caller's context.
    /// </summary>
    [JsonDocumentation(documentation: "Free-text context reported by the caller.",
        AvailableSince = "24.0")]
    [Newtonsoft.Json.JsonProperty("CallerContext")]
    [System.Text.Json.Serialization.JsonPropertyName("CallerContext")]
    public string CallerContext { get; set; }
    
    /// <summary>
    /// Caller's client character set.
    /// </summary>
    [JsonDocumentation(documentation: "Character set of the database driver reported by the caller.",
        AvailableSince = "24.0")]
    [Newtonsoft.Json.JsonProperty("CallerClientCharset")]
    [System.Text.Json.Serialization.JsonPropertyName("CallerClientCharset")]
    public string CallerClientCharset { get; set; }
    
    /// <summary>
    /// Caller's client driver.
    /// </summary>
    [JsonDocumentation(documentation: "Name of the database driver reported by the caller.",
        AvailableSince = "24.0")]
    [Newtonsoft.Json.JsonProperty("CallerClientDriver")]
    [System.Text.Json.Serialization.JsonPropertyName("CallerClientDriver")]
    public string CallerClientDriver { get; set; }
    
    /// <summary>
    /// Caller's client identifier.
    /// </summary>
    [JsonDocumentation(documentation: "Client identifier of the database driver reported by the caller, corresponding to the Oracle CLIENT_IDENTIFIER context.",
        AvailableSince = "24.0")]
    [Newtonsoft.Json.JsonProperty("CallerClientIdentifier")]
    [System.Text.Json.Serialization.JsonPropertyName("CallerClientIdentifier")]
    public string CallerClientIdentifier { get; set; }
    
    /// <summary>
    /// Caller's client version.
    /// </summary>
    [JsonDocumentation(documentation: "Version of the database driver reported by the caller.",
        AvailableSince = "24.0")]
    [Newtonsoft.Json.JsonProperty("CallerClientVersion")]
    [System.Text.Json.Serialization.JsonPropertyName("CallerClientVersion")]
    public string CallerClientVersion { get; set; }
    
    /// <summary>
    /// Caller's database.
    /// </summary>
    [JsonDocumentation(documentation: "Database name reported by the caller.",
        AvailableSince = "24.0")]
    [Newtonsoft.Json.JsonProperty("CallerDatabase")]
    [System.Text.Json.Serialization.JsonPropertyName("CallerDatabase")]
    public string CallerDatabase { get; set; }
    
    /// <summary>
    /// Caller's event.
    /// </summary>
    [JsonDocumentation(documentation: "Event reported by the caller.",
        AvailableSince = "24.0")]
    [Newtonsoft.Json.JsonProperty("CallerEvent")]
    [System.Text.Json.Serialization.JsonPropertyName("CallerEvent")]
    public string CallerEvent { get; set; }
    
    /// <summary>
    /// Caller's logon time.
    /// </summary>
    [JsonDocumentation(documentation: "Date and time in UTC at which the caller's session logged on.",
        Example = "2026-09-26T08:00:00Z",
        AvailableSince = "24.0")]
    [Newtonsoft.Json.JsonProperty("CallerLogonTime")]
    [System.Text.Json.Serialization.JsonPropertyName("CallerLogonTime")]
    public DateTime? CallerLogonTime { get; set; }
    
    /// <summary>
    /// Caller's process.
    /// </summary>
    [JsonDocumentation(documentation: "Process reported by the caller.",
        AvailableSince = "24.0")]
    [Newtonsoft.Json.JsonProperty("CallerProcess")]
    [System.Text.Json.Serialization.JsonPropertyName("CallerProcess")]
    public string CallerProcess { get; set; }
    
    /// <summary>
    /// Caller's program.
    /// </summary>
    [JsonDocumentation(documentation: "Program reported by the caller, corresponding to the Oracle USERENV PROGRAM context.",
        AvailableSince = "24.0")]
    [Newtonsoft.Json.JsonProperty("CallerProgram")]
    [System.Text.Json.Serialization.JsonPropertyName("CallerProgram")]
    public string CallerProgram { get; set; }

    /// <summary>
    /// Supported in Oracle as USERENV ACTION context.
    /// </summary>
    [JsonDocumentation(documentation: "Action reported by the caller, corresponding to the Oracle USERENV ACTION context.",
        AvailableSince = "22.0")]
    [Newtonsoft.Json.JsonProperty("CallerAction")]
    [System.Text.Json.Serialization.JsonPropertyName("CallerAction")]
    public string CallerAction { get; set; }   
    
    /// <summary>
    /// Language of the caller.
    /// </summary>
    /// <remarks>
    /// E.g. <code>nl-NL</code>
    /// </remarks>
    [JsonDocumentation(documentation: "Language code reported by the caller.",
        Example = "nl-NL",
        AvailableSince = "22.0")]
    [Newtonsoft.Json.JsonProperty("CallerLanguage")]
    [System.Text.Json.Serialization.JsonPropertyName("CallerLanguage")]
    public string CallerLanguage { get; set; }

    /// <summary>
    /// Full name of the machine sending this message.
    /// </summary>
    [JsonDocumentation(documentation: "Full name of the machine that raised this message.",
        AvailableSince = "23.0")]
    [Newtonsoft.Json.JsonProperty("MachineNameFull")]
    [System.Text.Json.Serialization.JsonPropertyName("MachineNameFull")]
    public string MachineNameFull { get; set; }

    /// <summary>
    /// Name of the executable sending this message.
    /// </summary>
    [JsonDocumentation(documentation: "File name of the executable that raised this message.",
        AvailableSince = "23.0")]
    [Newtonsoft.Json.JsonProperty("ExecutableName")]
    [System.Text.Json.Serialization.JsonPropertyName("ExecutableName")]
    public string ExecutableName { get; set; }

    /// <summary>
    /// Domain user sending this message.
    /// </summary>
    [JsonDocumentation(documentation: "Operating system user name, with its domain, that raised this message.",
        AvailableSince = "23.0")]
    [Newtonsoft.Json.JsonProperty("UserName")]
    [System.Text.Json.Serialization.JsonPropertyName("UserName")]
    public string UserName { get; set; }

    /// <summary>
    /// Currently executing process.
    /// </summary>
    [JsonDocumentation(documentation: "Operating system process identifier that raised this message.",
        AvailableSince = "23.0")]
    [Newtonsoft.Json.JsonProperty("ProcessId")]
    [System.Text.Json.Serialization.JsonPropertyName("ProcessId")]
    public uint? ProcessId { get; set; }    

    /// <summary>
    /// Label identifying this message.
    /// </summary>
    [JsonDocumentation(
        documentation: "Not part of the JSON contract; kept for the application's own use.",
        AvailableSince = "20.0")]
    [Newtonsoft.Json.JsonIgnore()]
    [System.Text.Json.Serialization.JsonIgnore]
    public string Label
    {
        // Label has only a getter and no backing field, so it is built again on every read from
        // the current MessageUid, MessageCode and Partition. A change to any of those three shows
        // up on the next read. It is marked JsonIgnore for both serializers, so it is never
        // written to JSON, and Clone does not need to copy it because a clone with the same three
        // values produces the same label.
        get
        {
            // The comparison is C# string equality, which is ordinal and case-sensitive, so only
            // exactly "itgenlic125" takes the longer form; a code such as "ITGENLIC125", or one
            // with surrounding spaces, falls through to the short form. A null MessageCode
            // compares unequal here rather than throwing, so it also takes the short form.
            if (MessageCode == "itgenlic125")
            {
                // For this one code the partition is appended, so messages that share a MessageUid
                // and this code but differ in partition get different labels. With MessageUid
                // 3f2504e0-4f89-11d3-9a0c-0305e82c3301 and Partition "001" the result is
                // "3f2504e0-4f89-11d3-9a0c-0305e82c3301-itgenlic125-001". A null Partition is
                // rendered as empty text by interpolation, leaving a trailing hyphen.
                return $"{MessageUid}-{MessageCode}-{Partition}";
            }
            // Every other code gives the identifier and the code joined by a hyphen. With the same
            // MessageUid and MessageCode "itgensql123" the result is
            // "3f2504e0-4f89-11d3-9a0c-0305e82c3301-itgensql123". A null MessageCode interpolates
            // as empty text, so the label becomes the identifier followed by a single trailing
            // hyphen.
            return $"{MessageUid}-{MessageCode}";
        }
    }

    /// <summary>
    /// Returns a new message whose every settable property is assigned from this instance. The copy
    /// is shallow: reference-typed values such as the Data dictionary, ExceptionRaised and the
    /// IPAddress properties are the same objects in both messages, so adding an entry to the
    /// clone's Data also changes the original's. Strings are immutable and nullable value types are
    /// copied by value, so reassigning any property on one message never affects the other. A
    /// property added to the class stays at its default in clones until it is listed here.
    /// </summary>
    public CustomerServiceLoggingMessage Clone()
    {
        // In an object initializer C# runs the constructor first and performs the assignments
        // afterwards. The constructor therefore still calls its helpers and fills ProcessId,
        // MachineNameFull, UserName, ExecutableName and Draretro with local values, and the
        // assignments below then replace them with this instance's values. As a result a clone
        // reports the source message's process and machine even when it is made in another
        // process. MetadataType is get-only and comes from its own initializer, so it always names
        // this type.
        return new CustomerServiceLoggingMessage
        {
            MessageUid = MessageUid,
            TimeOccurredUtc = TimeOccurredUtc,
            Data = Data,
            ExceptionRaised = ExceptionRaised,
            Level = Level,
            IsApplicationManaged = IsApplicationManaged,
            ShownToUser = ShownToUser,
            ApplicationNameVersion = ApplicationNameVersion,
            ApplicationNameWithoutVersion = ApplicationNameWithoutVersion,
            ApplicationVersion = ApplicationVersion,
            ApplicationUser = ApplicationUser,
            DataContainerId = DataContainerId,
            BillingId = BillingId,
            BillingPoolIdentityId = BillingPoolIdentityId,
            BillingReference = BillingReference,
            PoolIdentity = PoolIdentity,
            GuiAction = GuiAction,
            GuiIpV6AddressExternal = GuiIpV6AddressExternal,
            GuiIpV6PortExternal = GuiIpV6PortExternal,
            GuiIpV6AddressInternal = GuiIpV6AddressInternal,
            UserAgent = UserAgent,
            GuiMachine = GuiMachine,
            GuiModule = GuiModule,
            GuiModuleName = GuiModuleName,
            GuiModuleVersion = GuiModuleVersion,
            GuiOsUser = GuiOsUser,
            Draretro = Draretro,
            Iuid = Iuid,
            IpV6AddressExternalSender = IpV6AddressExternalSender,
            IpV6PortExternalSender = IpV6PortExternalSender,
            LastNK = LastNK,
            LicenseCode = LicenseCode,
            LicenseKeyIdentifier = LicenseKeyIdentifier,
            MessageCode = MessageCode,
            Parameters = Parameters,
            Partition = Partition,
            ProviderName = ProviderName,
            RefKey = RefKey,
            RefTableCode = RefTableCode,
            SessionId = SessionId,
            ManagedThreadId = ManagedThreadId,
            TaskId = TaskId,
            SqlStatement = SqlStatement,
            StackTrace = StackTrace,
            UserMessageWithoutCode = UserMessageWithoutCode,
            WindowTitle = WindowTitle,
            LogonTimeUtc = LogonTimeUtc,
            CallerAction = CallerAction,
            CallerLanguage = CallerLanguage,
            CallerMachineName = CallerMachineName,
            CallerModule = CallerModule,
            CallerOsUser = CallerOsUser,
            CallerUser = CallerUser,
            ProviderObjectId = ProviderObjectId,
            ClientId = ClientId,
            PartyUid = PartyUid,
            UserEmailAddress = UserEmailAddress,
            RequestId = RequestId,
            TraceId = TraceId,
            InboundCorrelationIds = InboundCorrelationIds,
            ExecutableName = ExecutableName,
            UserName = UserName,
            ProcessId = ProcessId,
            MachineNameFull = MachineNameFull,
            CallerClientInfo = CallerClientInfo,
            CallerAudSid = CallerAudSid,
            CallerSid = CallerSid,
            CallerPort = CallerPort,
            CallerContext = CallerContext,
            CallerClientCharset = CallerClientCharset,
            CallerClientDriver = CallerClientDriver,
            CallerClientIdentifier = CallerClientIdentifier,
            CallerClientVersion = CallerClientVersion,
            CallerDatabase = CallerDatabase,
            CallerEvent = CallerEvent,
            CallerLogonTime = CallerLogonTime,
            CallerProcess = CallerProcess,
            CallerProgram = CallerProgram
        };
    }

    /// <summary>
    /// The single owner passed to every helper call this class makes on its own behalf: the process
    /// id, executable name and Draretro lookups, and the options getter. It is static and readonly,
    /// so all instances share it and it cannot be replaced after the type is initialized.
    /// GetEstimateSizeBytes does not use it and works with the owner its caller supplies instead.
    /// </summary>
    private static readonly GlobalState _owner = GlobalState.ForAuto("LoggedSessionIO", "_owner");
}
