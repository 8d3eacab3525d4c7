using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

using Draritix.Basics;
using Draritix.Data;

using Newtonsoft.Json;

using JsonPropertyAttribute = Newtonsoft.Json.JsonPropertyAttribute;


namespace Draritix.Cloud.Shared.Models
{
    /// <summary>
    /// Describes a session I/O.
    /// </summary>
    [JsonDocumentation(
        "A single recorded I/O operation of a session: which call it was, how long it took, how much data moved and whether it succeeded.",
        Title = "Session I/O",
        AvailableSince = "22.0")]
    public class SessionIoModel
    {
        /// <summary>
        /// Full name of the .NET type of this model.
        /// </summary>
        [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.SessionIoModel, which tells a reader what shape the JSON has.",
            Example = "Draritix.Cloud.Shared.Models.SessionIoModel",
            AvailableSince = "24.0")]
        [JsonProperty("MetadataType")]
        [System.Text.Json.Serialization.JsonPropertyName("MetadataType")]
        public string MetadataType { get; } = typeof(SessionIoModel).FullName;


        /// <summary>
        /// Public parameterless constructor for the JSON deserializers of both Newtonsoft.Json and
        /// System.Text.Json. An instance built this way leaves CanViewMachineProperties at false,
        /// so machine-identifying properties stay hidden unless a caller sets it later.
        /// </summary>
        public SessionIoModel()
        { }


        /// <summary>
        /// Chains to the parameterless constructor so any setup added there also runs here.
        /// MetadataType is filled by its initializer whichever constructor is used.
        /// </summary>
        public SessionIoModel(bool canViewMachineProperties)
            : this()
        {
            // Both serializers ignore this flag, so it never survives a JSON round trip. A
            // deserialized copy always comes back with false and has to be set again by the
            // receiving code.
            CanViewMachineProperties = canViewMachineProperties;
        }


        /// <summary>
        /// Identifies the session I/O.
        /// </summary>
        [JsonDocumentation(
            "Identifier of this recorded I/O operation.",
            AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("id")]
        [JsonProperty("Id")]
        [System.Text.Json.Serialization.JsonPropertyName("Id")]
        public long? Id { get; set; }


        /// <summary>
        /// The unique identifier of this session I/O.
        /// </summary>
        [JsonDocumentation(
            "Unique identifier of this recorded I/O operation.",
            Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301",
            AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("uid")]
        [JsonProperty("Uid")]
        [System.Text.Json.Serialization.JsonPropertyName("Uid")]
        public Guid? Uid { get; set; }


        /// <summary>
        /// Identifies the installation.
        /// </summary>
        [JsonDocumentation(
            "Draritix installation identifier of the caller that performed this I/O operation.",
            AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("draretro")]
        [JsonProperty("Draretro")]
        [System.Text.Json.Serialization.JsonPropertyName("Draretro")]
        public string Draretro  // InstallationId cannot be used, so obfuscation makes it Draretro.
        { get; set; }


        /// <summary>
        /// Identifies the user.
        /// </summary>
        [JsonDocumentation(
            "Draritix user identifier of the caller that performed this I/O operation.",
            AvailableSince = "24.0")]
        [ObtaRelbaseColumnName("iuid")]
        [JsonProperty("Iuid")]
        [System.Text.Json.Serialization.JsonPropertyName("Iuid")]
        public string Iuid    // UserId and DraritixUserId cannot be used.
        { get; set; }


        /// <summary>
        /// Identifies the connection.
        /// </summary>
        [JsonDocumentation(
            "External IP address of the last network hop that performed this I/O operation.",
            AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("ip_address_external_sender")]
        [JsonProperty("IpAddressExternalSender")]
        [System.Text.Json.Serialization.JsonPropertyName("IpAddressExternalSender")]
        public IPAddress IpAddressExternalSender
        { get; set; }


        /// <summary>
        /// The sorting order for display.
        /// </summary>
        [JsonDocumentation(
            "Position of this I/O operation among the other operations of the same session, for chronological display.",
            AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("sorting_order")]
        [JsonProperty("SortingOrder")]
        [System.Text.Json.Serialization.JsonPropertyName("SortingOrder")]
        public long SortingOrder
        { get; set; }


        /// <summary>
        /// Identifies the data container.
        /// </summary>
        [JsonDocumentation(
            "Identifier of the data container this I/O operation was performed on.",
            AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("data_container_id")]
        [JsonProperty("DataContainerId")]
        [System.Text.Json.Serialization.JsonPropertyName("DataContainerId")]
        public string DataContainerId
        { get; set; }


        /// <summary>
        /// The alias of the data container.
        /// </summary>
        [JsonDocumentation(
            "Alias of the data container this I/O operation was performed on.",
            AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("data_container_alias")]
        [JsonProperty("DataContainerAlias")]
        [System.Text.Json.Serialization.JsonPropertyName("DataContainerAlias")]
        public string DataContainerAlias
        { get; set; }


        /// <summary>
        /// Identifies the called action.
        /// </summary>
        [JsonDocumentation(
            "Action performed by this I/O operation.",
            AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("action")]
        [JsonProperty("Action")]
        [System.Text.Json.Serialization.JsonPropertyName("Action")]
        public string Action
        { get; set; }


        /// <summary>
        /// Identifies who called.
        /// </summary>
        [JsonDocumentation(
            "OAuth client identifier active when this I/O operation was performed.",
            AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("client_id")]
        [JsonProperty("ClientId")]
        [System.Text.Json.Serialization.JsonPropertyName("ClientId")]
        public string ClientId
        { get; set; }


        /// <summary>
        /// Identifies the ID of the request
        /// </summary>
        [JsonDocumentation(
            "Identifier of the request during which this I/O operation was performed, for correlation with the trace and the logging.",
            AvailableSince = "23.0")]
        [ObtaRelbaseColumnName("request_id")]
        [JsonProperty("RequestId")]
        [System.Text.Json.Serialization.JsonPropertyName("RequestId")]
        public string RequestId
        { get; set; }


        /// <summary>
        /// W3C trace id of the work during which this I/O operation was performed, so the record can be correlated with the trace and the logging.
        /// </summary>
        [JsonDocumentation(
            "W3C trace id of the work during which this I/O operation was performed.",
            Example = "0af7651916cd43dd8448eb211c80319c",
            AvailableSince = "28.0")]
        [ObtaRelbaseColumnName("trace_id")]
        [JsonProperty("TraceId")]
        [System.Text.Json.Serialization.JsonPropertyName("TraceId")]
        public string TraceId
        { get; set; }


        /// <summary>
        /// Moment (UTC) the I/O operation was executed.
        /// </summary>
        [JsonDocumentation(
            "Moment (UTC) this I/O operation was executed.",
            AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("date_execution")]
        [JsonProperty("DateExecution")]
        [System.Text.Json.Serialization.JsonPropertyName("DateExecution")]
        public DateTime DateExecutionUtc
        { get; set; }


        /// <summary>
        /// Duration in milliseconds.
        /// </summary>
        [JsonDocumentation(
            "Wall-clock duration of this I/O operation in milliseconds.",
            AvailableSince = "24.0")]
        [ObtaRelbaseColumnName("duration_ms")]
        [JsonProperty("DurationClockMs")]
        [System.Text.Json.Serialization.JsonPropertyName("DurationClockMs")]
        public double DurationClockMs
        { get; set; }


        /// <summary>
        /// Duration of CPU usage in milliseconds.
        /// </summary>
        [JsonDocumentation(
            "CPU time spent on this I/O operation in milliseconds.",
            AvailableSince = "23.0")]
        [ObtaRelbaseColumnName("duration_cpu_ms")]
        [JsonProperty("DurationCpuMs")]
        [System.Text.Json.Serialization.JsonPropertyName("DurationCpuMs")]
        public double? DurationCpuMs
        { get; set; }


        /// <summary>
        /// Duration in milliseconds waiting on I/O.
        /// </summary>
        [JsonDocumentation(
            "Time spent waiting on I/O for this operation in milliseconds.",
            AvailableSince = "23.0")]
        [ObtaRelbaseColumnName("duration_io_ms")]
        [JsonProperty("DurationIoMs")]
        [System.Text.Json.Serialization.JsonPropertyName("DurationIoMs")]
        public double? DurationIoMs
        { get; set; }


        /// <summary>
        /// Duration in milliseconds spent sleeping, e.g. for throttling the requests (duration_sleep_ms).
        /// </summary>
        [JsonDocumentation(
            "Time this I/O operation spent sleeping, such as for throttling, in milliseconds.",
            AvailableSince = "23.0")]
        [ObtaRelbaseColumnName("duration_sleep_ms")]
        [JsonProperty("DurationSleepMs")]
        [System.Text.Json.Serialization.JsonPropertyName("DurationSleepMs")]
        public double? DurationSleepMs
        { get; set; }


        /// <summary>
        /// Indicates whether the finished successfully or not.
        /// </summary>
        [JsonDocumentation(
            "Whether this I/O operation completed successfully.",
            AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("successful_flag")]
        [JsonProperty("Successful")]
        [System.Text.Json.Serialization.JsonPropertyName("Successful")]
        public bool Successful
        { get; set; }


        /// <summary>
        /// URL called.
        /// </summary>
        [JsonDocumentation(
            "URL this I/O operation was performed against.",
            Format = "uri",
            AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("url")]
        [JsonProperty("Url")]
        [System.Text.Json.Serialization.JsonPropertyName("Url")]
        public string Url
        { get; set; }


        /// <summary>
        /// Text of the error raised by the operation, absent when the it is succesful.
        /// </summary>
        [JsonDocumentation(
            "Text of the error raised by this I/O operation. Absent when the operation succeeded.",
            AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("error_message")]
        [JsonProperty("ErrorMessage")]
        [System.Text.Json.Serialization.JsonPropertyName("ErrorMessage")]
        public string ErrorMessage
        { get; set; }


        /// <summary>
        /// Message code of the error raised by the operation, absent when the it is succesful.
        /// </summary>
        [JsonDocumentation(
            "Message code of the error raised by this I/O operation. Absent when the operation succeeded.",
            AvailableSince = "24.0")]
        [ObtaRelbaseColumnName("error_message_code")]
        [JsonProperty("ErrorMessageCode")]
        [System.Text.Json.Serialization.JsonPropertyName("ErrorMessageCode")]
        public string ErrorMessageCode
        { get; set; }


        /// <summary>
        /// The session_partition identifies the partition for which the session was established.
        /// </summary>
        [JsonDocumentation(
            "Application partition this I/O operation was performed in.",
            AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("appl_partition_c")]
        [JsonProperty("Partition")]
        [System.Text.Json.Serialization.JsonPropertyName("Partition")]
        public string Partition
        { get; set; }


        /// <summary>
        /// Number of bytes received.
        /// </summary>
        [JsonDocumentation(
            "Number of bytes received by this I/O operation.",
            AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("bytes_received")]
        [JsonProperty("BytesReceived")]
        [System.Text.Json.Serialization.JsonPropertyName("BytesReceived")]
        public long BytesReceived
        { get; set; }


        /// <summary>
        /// Number of bytes sent.
        /// </summary>
        [JsonDocumentation(
            "Number of bytes sent by this I/O operation.",
            AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("bytes_sent")]
        [JsonProperty("BytesSent")]
        [System.Text.Json.Serialization.JsonPropertyName("BytesSent")]
        public long BytesSent
        { get; set; }


        /// <summary>
        /// Number of roundtrips.
        /// </summary>
        [JsonDocumentation(
            "Number of network roundtrips made by this I/O operation.",
            AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("roundtrips")]
        [JsonProperty("Roundtrips")]
        [System.Text.Json.Serialization.JsonPropertyName("Roundtrips")]
        public int Roundtrips
        { get; set; }


        /// <summary>
        /// Number of rows processed.
        /// </summary>
        [JsonDocumentation(
            "Number of rows processed by this I/O operation.",
            AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("row_count")]
        [JsonProperty("RowCount")]
        [System.Text.Json.Serialization.JsonPropertyName("RowCount")]
        public long RowCount
        { get; set; }


        /// <summary>
        /// The name of the called with any sensitive data removed, assuring safe regarding general data protection regulations (AVG, GDPR).
        /// </summary>
        [JsonDocumentation(
            "Name of this I/O operation with any sensitive data removed, safe to display or log.",
            AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("call_safe_name")]
        [JsonProperty("CallSafeName")]
        [System.Text.Json.Serialization.JsonPropertyName("CallSafeName")]
        public string CallSafeName
        { get; set; }


        /// <summary>
        /// The licencee identifier.
        /// </summary>
        [JsonDocumentation(
            "Contract code of the licence under which this I/O operation was performed.",
            AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("license_contract_code")]
        [JsonProperty("LicenseContractCode")]
        [System.Text.Json.Serialization.JsonPropertyName("LicenseContractCode")]
        public string LicenseContractCode
        { get; set; }


        /// <summary>
        /// License key fingerprint.
        /// </summary>
        [JsonDocumentation(
            "Identifier of the licence key active when this I/O operation was performed.",
            AvailableSince = "23.0")]
        [ObtaRelbaseColumnName("license_key_identifier")]
        [JsonProperty("LicenseKeyIdentifier")]
        [System.Text.Json.Serialization.JsonPropertyName("LicenseKeyIdentifier")]
        public string LicenseKeyIdentifier
        { get; set; }


        /// <summary>
        /// The name of the Draritix provider.
        /// </summary>
        [JsonDocumentation(
            "System name of the Draritix driver used for this I/O operation.",
            Example = "ExactOnlineRest",
            AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("provider_name")]
        [JsonProperty("ProviderName")]
        [System.Text.Json.Serialization.JsonPropertyName("ProviderName")]
        public string ProviderName
        { get; set; }


        /// <summary>
        /// Draritix product name, e.g. Draritix Data Shuttle.
        /// </summary>
        [JsonDocumentation(
            "Name of the Draritix product that performed this I/O operation.",
            AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("application_name")]
        [JsonProperty("ApplicationName")]
        [System.Text.Json.Serialization.JsonPropertyName("ApplicationName")]
        public string ApplicationName
        { get; set; }


        /// <summary>
        /// Draritix product version.
        /// </summary>
        [JsonDocumentation(
            "Version of the Draritix product that performed this I/O operation.",
            AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("application_version")]
        [JsonProperty("ApplicationVersion")]
        [System.Text.Json.Serialization.JsonPropertyName("ApplicationVersion")]
        public string ApplicationVersion
        { get; set; }


        /// <summary>
        /// The identifier of the partition of the session.
        /// </summary>
        [JsonDocumentation(
            "Key of the partition this I/O operation was performed on.",
            AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("partition_key")]
        [JsonProperty("PartitionKey")]
        [System.Text.Json.Serialization.JsonPropertyName("PartitionKey")]
        public string PartitionKey
        { get; set; }


        /// <summary>
        /// The identifier of the billing.
        /// </summary>
        [JsonDocumentation(
            "Billing identifier of the licence under which this I/O operation was performed.",
            AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("billing_id")]
        [JsonProperty("BillingId")]
        [System.Text.Json.Serialization.JsonPropertyName("BillingId")]
        public string BillingId
        { get; set; }


        /// <summary>
        /// Identifies the billing.
        /// </summary>
        [JsonDocumentation(
            "Billing reference active when this I/O operation was performed.",
            AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("billing_reference")]
        [JsonProperty("BillingReference")]
        [System.Text.Json.Serialization.JsonPropertyName("BillingReference")]
        public string BillingReference
        { get; set; }


        /// <summary>
        /// Identifies the pool identity.
        /// </summary>
        [JsonDocumentation(
            "Pool identity active when this I/O operation was performed.",
            AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("pool_identity")]
        [JsonProperty("PoolIdentity")]
        [System.Text.Json.Serialization.JsonPropertyName("PoolIdentity")]
        public string PoolIdentity
        { get; set; }


        /// <summary>
        /// Identifies the party.
        /// </summary>
        [JsonDocumentation(
            "Name of the party (organisation) this I/O operation was performed for.",
            AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("pty_name")]
        [JsonProperty("PartyName")]
        [System.Text.Json.Serialization.JsonPropertyName("PartyName")]
        public string PartyName
        { get; set; }


        /// <summary>
        /// For the Draritix Cloud this is the table row identifier of the pool identity in the database.
        /// </summary>
        [JsonDocumentation(
            "Identifier of the pool identity that performed this I/O operation.",
            AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("piy_id")]
        [JsonProperty("UserId")]
        [System.Text.Json.Serialization.JsonPropertyName("UserId")]
        public long? UserId
        { get; set; }


        /// <summary>
        /// The identifier of the managed thread performing the call.
        /// </summary>
        [JsonDocumentation(
            ".NET managed thread identifier of the caller that performed this I/O operation.",
            AvailableSince = "23.0")]
        [ObtaRelbaseColumnName("managed_thread_id")]
        [JsonProperty("ManagedThreadId")]
        [System.Text.Json.Serialization.JsonPropertyName("ManagedThreadId")]
        public int? ManagedThreadId
        { get; set; }


        /// <summary>
        /// The identifier of the managed task preforming the call.
        /// </summary>
        [JsonDocumentation(
            ".NET task identifier of the caller that performed this I/O operation.",
            AvailableSince = "23.0")]
        [ObtaRelbaseColumnName("task_id")]
        [JsonProperty("TaskId")]
        [System.Text.Json.Serialization.JsonPropertyName("TaskId")]
        public int? TaskId
        { get; set; }


        /// <summary>
        /// The public (anonymous) query parameters, to reproduce the algorithm. 
        /// </summary>
        [JsonDocumentation(
            "Query parameters of this I/O operation that carry no sensitive data, safe to display or log.",
            AvailableSince = "23.0")]
        [ObtaRelbaseColumnName("public_query_parameters")]
        [JsonProperty("PublicQueryParameters")]
        [System.Text.Json.Serialization.JsonPropertyName("PublicQueryParameters")]
        public string PublicQueryParameters
        { get; set; }


        /// <summary>
        /// The provider object identifier, identifies the identifier used by the provider for the object service. For example,
        /// this is the unique identifier of a document at requested version.
        /// </summary>
        [JsonDocumentation(
            "Identifier assigned by the driver to the object this I/O operation concerned.",
            Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301",
            AvailableSince = "23.0")]
        [ObtaRelbaseColumnName("provider_object_id")]
        [JsonProperty("ProviderObjectId")]
        [System.Text.Json.Serialization.JsonPropertyName("ProviderObjectId")]
        public Guid? ProviderObjectId
        { get; set; }


        /// <summary>
        /// The fully qualified machine name, to identify the source of the call. Ok for SaaS.
        /// </summary>
        [JsonDocumentation(
            "Fully qualified name of the machine that performed this I/O operation.",
            AvailableSince = "24.0")]
        [ObtaRelbaseColumnName("machine_name_full")]
        [JsonProperty("MachineNameFull")]
        [System.Text.Json.Serialization.JsonPropertyName("MachineNameFull")]
        public string MachineNameFull
        { get; set; }


        /// <summary>
        /// The user triggering the session.
        /// </summary>
        [JsonDocumentation(
            "Name of the user that performed this I/O operation.",
            AvailableSince = "24.0")]
        [ObtaRelbaseColumnName("user_name")]
        [JsonProperty("UserName")]
        [System.Text.Json.Serialization.JsonPropertyName("UserName")]
        public string UserName
        { get; set; }


        /// <summary>
        /// The executable being used, such as RandomTest or invcmd.
        /// </summary>
        [JsonDocumentation(
            "Name of the executable that performed this I/O operation.",
            AvailableSince = "24.0")]
        [ObtaRelbaseColumnName("executable_name")]
        [JsonProperty("ExecutableName")]
        [System.Text.Json.Serialization.JsonPropertyName("ExecutableName")]
        public string ExecutableName
        { get; set; }


        /// <summary>
        /// The operating system identifier of the process, if known.
        /// </summary>
        [JsonDocumentation(
            "Operating system process identifier of the caller that performed this I/O operation.",
            AvailableSince = "24.0")]
        [ObtaRelbaseColumnName("process_id")]
        [JsonProperty("ProcessId")]
        [System.Text.Json.Serialization.JsonPropertyName("ProcessId")]
        public uint? ProcessId
        { get; set; }


        /// <summary>
        /// The parameters of the call, rendered as text.
        /// </summary>
        [JsonDocumentation(
            "Parameters of this I/O operation, rendered as text.",
            AvailableSince = "23.0")]
        [ObtaRelbaseColumnName("parameter_list")]
        [JsonProperty("ParameterListText")]
        [System.Text.Json.Serialization.JsonPropertyName("ParameterListText")]
        public string ParameterListText
        { get; set; }


        /// <summary>
        /// The GUI module name, to identity the source of the call.
        /// </summary>
        [JsonDocumentation(
            "Name of the module of the user interface that triggered this I/O operation.",
            AvailableSince = "23.0")]
        [ObtaRelbaseColumnName("gui_module_name")]
        [JsonProperty("GuiModuleName")]
        [System.Text.Json.Serialization.JsonPropertyName("GuiModuleName")]
        public string GuiModuleName
        { get; set; }


        /// <summary>
        /// The GUI module version, to identity the source of the call.
        /// </summary>
        [JsonDocumentation(
            "Version of the module of the user interface that triggered this I/O operation.",
            AvailableSince = "23.0")]
        [ObtaRelbaseColumnName("gui_module_version")]
        [JsonProperty("GuiModuleVersion")]
        [System.Text.Json.Serialization.JsonPropertyName("GuiModuleVersion")]
        public string GuiModuleVersion
        { get; set; }


        /// <summary>
        /// The GUI action which is being performed.
        /// </summary>
        [JsonDocumentation(
            "Action being performed in the user interface when this I/O operation was triggered.",
            AvailableSince = "23.0")]
        [ObtaRelbaseColumnName("gui_action")]
        [JsonProperty("GuiAction")]
        [System.Text.Json.Serialization.JsonPropertyName("GuiAction")]
        public string GuiAction
        { get; set; }


        /// <summary>
        /// The action involved a cache in memory.
        /// </summary>
        [JsonDocumentation(
            "Whether this I/O operation was answered from the in-memory cache rather than performed remotely.",
            AvailableSince = "24.0")]
        [ObtaRelbaseColumnName("from_memory_cache")]
        [JsonProperty("FromMemoryCache")]
        [System.Text.Json.Serialization.JsonPropertyName("FromMemoryCache")]
        public bool FromMemoryCache
        { get; set; }


        /// <summary>
        /// The action involved a cache in the on-disk storage.
        /// </summary>
        [JsonDocumentation(
            "Whether this I/O operation was answered from the on-disk cache rather than performed remotely.",
            AvailableSince = "24.0")]
        [ObtaRelbaseColumnName("from_disk_cache")]
        [JsonProperty("FromDiskCache")]
        [System.Text.Json.Serialization.JsonPropertyName("FromDiskCache")]
        public bool FromDiskCache
        { get; set; }


        /// <summary>
        /// The action involved a cache in the application.
        /// </summary>
        [JsonDocumentation(
            "Whether this I/O operation was answered from an application-specific cache rather than performed remotely.",
            AvailableSince = "24.0")]
        [ObtaRelbaseColumnName("from_application_cache")]
        [JsonProperty("FromApplicationCache")]
        [System.Text.Json.Serialization.JsonPropertyName("FromApplicationCache")]
        public bool FromApplicationCache
        { get; set; }


        /// <summary>
        /// Correlation identifiers available in remote calls.
        /// </summary>
        [JsonDocumentation(
            "Correlation identifiers of the remote calls made for this I/O operation, for linking to the remote system's own logging.",
            AvailableSince = "24.0")]
        [ObtaRelbaseColumnName("remote_correlation_ids")]
        [JsonProperty("RemoteCorrelationIds")]
        [System.Text.Json.Serialization.JsonPropertyName("RemoteCorrelationIds")]
        public string RemoteCorrelationIds
        { get; set; }


        /// <summary>
        /// Gets/sets identifier of the execution of the step within the execution of the session.
        /// </summary>
        [JsonDocumentation(
            "Identifier of the SQL execution step this I/O operation belongs to.",
            AvailableSince = "24.0")]
        [ObtaRelbaseColumnName("sql_execution_step_id")]
        [JsonProperty("SqlExecutionStepId")]
        [System.Text.Json.Serialization.JsonPropertyName("SqlExecutionStepId")]
        public long? SqlExecutionStepId
        { get; set; }


        /// <summary>
        /// Identifies the current execution of the session.
        /// </summary>
        [JsonDocumentation(
            "Identifier of the SQL execution this I/O operation belongs to.",
            Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301",
            AvailableSince = "24.0")]
        [ObtaRelbaseColumnName("sql_execution_id")]
        [JsonProperty("SqlExecutionId")]
        [System.Text.Json.Serialization.JsonPropertyName("SqlExecutionId")]
        public Guid? SqlExecutionId
        { get; set; }


        /// <summary>
        /// Identifies the SQL statement of the session.
        /// </summary>
        [JsonDocumentation(
            "Identifier of the SQL statement this I/O operation belongs to.",
            Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301",
            AvailableSince = "24.0")]
        [ObtaRelbaseColumnName("sql_statement_id")]
        [JsonProperty("SqlStatementId")]
        [System.Text.Json.Serialization.JsonPropertyName("SqlStatementId")]
        public Guid? SqlStatementId
        { get; set; }


        /// <summary>
        /// Whether the call is done in a shared evironment or a dedicated one.
        /// </summary>
        [JsonDocumentation(
            "Whether this I/O operation ran in an environment shared with other customers.",
            AvailableSince = "24.0")]
        [ObtaRelbaseColumnName("is_shared_environment")]
        [JsonProperty("IsSharedEnvironment")]
        [System.Text.Json.Serialization.JsonPropertyName("IsSharedEnvironment")]
        public bool IsSharedEnvironment
        { get; set; }


        /// <summary>
        /// Whether the call is done in a shared evironment or a dedicated one and for Draritix internal use.
        /// </summary>
        [JsonDocumentation(
            "Whether this I/O operation ran in an environment restricted to internal Draritix use.",
            AvailableSince = "24.0")]
        [ObtaRelbaseColumnName("is_internal_only")]
        [JsonProperty("IsInternalOnly")]
        [System.Text.Json.Serialization.JsonPropertyName("IsInternalOnly")]
        public bool IsInternalOnly
        { get; set; }


        /// <summary>
        /// What the call went over: Network, Disk, or Local for neither, such as a call to an in-memory table. Empty for clients
        /// before release 27.1, which did not record it.
        /// </summary>
        [JsonDocumentation(
            "What this I/O operation went over: Network, Disk, or Local for neither, such as an in-memory table. Empty for clients before release 27.1.",
            Example = "Network",
            AvailableSince = "27.1")]
        [ObtaRelbaseColumnName("protocol_kind")]
        [JsonProperty("ProtocolKind")]
        [System.Text.Json.Serialization.JsonPropertyName("ProtocolKind")]
        public string ProtocolKind
        { get; set; }


        /// <summary>
        /// The protocol the call used, such as Http, Tcp, Ftp, Sftp, Smtp, Imap, Pop3, File, Memory or OperatingSystem. Empty for
        /// clients before release 27.1, which did not record it.
        /// </summary>
        [JsonDocumentation(
            "The protocol this I/O operation used, such as Http, Tcp, Ftp, Sftp, Smtp, Imap, Pop3, File, Memory or OperatingSystem. Empty for clients before release 27.1.",
            Example = "Http",
            AvailableSince = "27.1")]
        [ObtaRelbaseColumnName("protocol_form")]
        [JsonProperty("ProtocolForm")]
        [System.Text.Json.Serialization.JsonPropertyName("ProtocolForm")]
        public string ProtocolForm
        { get; set; }


        /// <summary>
        /// Whether the caller viewing this model is allowed to see the machine-identifying properties, such as the full machine
        /// name and process identifier. Not part of the JSON contract; kept for the application's own use.
        /// </summary>
        [JsonDocumentation("Whether the caller viewing this model is allowed to see the machine-identifying properties, such as the full machine name and process identifier. Not part of the JSON contract; kept for the application's own use.",
            AvailableSince = "24.0")]
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public bool CanViewMachineProperties
        { get; set; }


        /// <summary>
        /// Display label combining the identifier, data container, partition and call name of this I/O operation. Not part of the
        /// JSON contract; kept for the application's own use.
        /// </summary>
        [JsonDocumentation("Display label combining the identifier, data container, partition and call name of this I/O operation. Not part of the JSON contract; kept for the application's own use.",
            AvailableSince = "22.0")]
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public string Label
        {
            // Computed on every read and never stored or serialized, so it always reflects the
            // current property values.
            get
            {
                // 128 is only the starting capacity. Longer labels still work because the builder
                // grows as needed.
                var result = new StringBuilder(128);

                // Id is a nullable long, so it goes through the object overload. A null Id adds
                // nothing, which leaves the label starting with the space.
                result.Append(Id);
                // The separators are always written, even when the parts around them are null or
                // empty. With every part missing the label is " .: ".
                result.Append(' ');
                // A null DataContainerId or Partition adds nothing, so the separators stay as the
                // only trace of a missing part.
                result.Append(DataContainerId);
                result.Append('.');
                result.Append(Partition);
                result.Append(": ");
                // CallSafeName is used instead of Url, ParameterListText or PublicQueryParameters
                // because it is the name with sensitive data removed. That keeps the label fit for
                // display and logging. For Id 42, DataContainerId "exactonline", Partition "p1"
                // and CallSafeName "GetInvoices", the label is "42 exactonline.p1: GetInvoices".
                result.Append(CallSafeName);

                return result.ToString();
            }
        }
    }
}
