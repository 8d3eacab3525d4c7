namespace Draritix.Deploy.Runtime.CustomerService;

#nullable enable

using System;
using System.Collections.Generic;
using System.Net;

using Newtonsoft.Json;

/// <summary>
/// Customer Service request object holding a logging message.
/// </summary>
public sealed class CustomerServiceLoggingMessage
{
    /// <summary>
    /// Metadata type serialized to the customer product community API.
    /// </summary>
    [JsonProperty("MetadataType")]
    public string MetadataType { get; } = typeof(CustomerServiceLoggingMessage).FullName!;

    /// <summary>
    /// Data serialized.
    /// </summary>
    [JsonProperty(PropertyName = "Data")]
    public Dictionary<string, object?> Data { get; set; } = new Dictionary<string, object?>();

    /// <summary>
    /// Logging level.
    /// </summary>
    [JsonProperty(PropertyName = "Level")]
    public LoggingLevel Level { get; set; }

    /// <summary>
    /// Application name including version.
    /// </summary>
    [JsonProperty(PropertyName = "ApplicationName")]
    public string? ApplicationNameVersion { get; set; }
    
    /// <summary>
    /// Application name without version.
    /// </summary>
    [JsonProperty(PropertyName = "ApplicationNameWithoutVersion")]
    public string? ApplicationNameWithoutVersion { get; set; }

    /// <summary>
    /// Application version.
    /// </summary>
    [JsonProperty(PropertyName = "ApplicationVersion")]
    public string? ApplicationVersion { get; set; }

    /// <summary>
    /// User running this instance.
    /// </summary>
    [JsonProperty(PropertyName = "ApplicationUser")]
    public string? ApplicationUser { get; set; }

    /// <summary>
    /// Short (7 characters) unique code to retrieving a message in a particular language.
    /// </summary>
    [JsonProperty(PropertyName = "MessageCode")]
    public string? MessageCode { get; set; }

    /// <summary>
    /// User on graphical user interface (workstations).
    /// </summary>
    [JsonProperty(PropertyName="GuiOsUser")]
    public string? GuiOsUser { get; set; }

    /// <summary>
    /// Installation UID (independent).
    /// </summary>
    [JsonProperty(PropertyName="Draretro")]
    public string? Draretro { get; set; }

    /// <summary>
    /// Message UID.
    /// </summary>
    [JsonProperty(PropertyName="Uid")]
    public Guid MessageUid { get; set; }

    /// <summary>
    /// Installation UID (may be null if licensed).
    /// </summary>
    [JsonProperty(PropertyName="Iuid")]
    public string? Iuid { get; set; }

    /// <summary>
    /// Machine name of the user interface (frontend, workstation) generating this event primarily. Theoretically, this could be more than one host name.
    /// </summary>
    [JsonProperty(PropertyName="GuiMachine")]
    public string? GuiMachine { get; set; }

    /// <summary>
    /// Module of the user interface (frontend, workstation) generating this event primarily.
    /// </summary>
    [JsonProperty(PropertyName="GuiModule")]
    public string? GuiModule { get; set; }

    /// <summary>
    /// Name of the module rendering this message (frontend, workstation).
    /// </summary>
    [JsonProperty(PropertyName = "GuiModuleName")]
    public string? GuiModuleName { get; set; }

    /// <summary>
    /// Version of the module rendering this message (frontend, workstation).
    /// </summary>
    [JsonProperty(PropertyName = "GuiModuleVersion")]
    public string? GuiModuleVersion { get; set; }    

    /// <summary>
    /// Action on graphical user interface (workstations).
    /// </summary>
    [JsonProperty(PropertyName="GuiAction")]
    public string? GuiAction { get; set; }

        /// <summary>
    /// SQL statement.
    /// </summary>
    [JsonProperty(PropertyName="SqlStatement")]
    public string? SqlStatement { get; set; }
    
    /// <summary>
    /// Parameters supplied.
    /// </summary>
    [JsonProperty(PropertyName="Parameters")]
    public string? Parameters { get; set; }

    /// <summary>
    /// Reference table code.
    /// </summary>
    [JsonProperty(PropertyName="RefTable")]
    public string? RefTableCode { get; set; }
    
    /// <summary>
    /// Reference key value.
    /// </summary>
    [JsonProperty(PropertyName="RefKey")]
    public string? RefKey { get; set; }

    /// <summary>
    /// Time the event occurred (UTC).
    /// </summary>
    [JsonProperty(PropertyName="TimeOccurred")]
    public DateTime? TimeOccurredUtc { get; set; }

    /// <summary>
    /// Logon time of the operating system user.
    /// </summary>
    [JsonProperty(PropertyName="LogonTime")]
    public DateTime? LogonTimeUtc { get; set; }

    /// <summary>
    /// Computer internal (LAN) IP v6 address.
    /// </summary>
    [JsonProperty(PropertyName="GuiIpAddressInternal")]
    public IPAddress? GuiIpV6AddressInternal { get; set; }

    /// <summary>
    /// Computer external (WAN) IP v6 address.
    /// </summary>
    [JsonProperty(PropertyName="GuiIpAddressExternal")]
    public IPAddress? GuiIpV6AddressExternal { get; set; }

    /// <summary>
    /// External IP address of the sender.
    /// </summary>
    [JsonProperty(PropertyName="IpAddressExternalSender")]
    public IPAddress? IpV6AddressExternalSender { get; set; }

    /// <summary>
    /// Last know stack trace.
    /// </summary>
    [JsonProperty(PropertyName="StackTrace")]
    public string? StackTrace { get; set; }

    /// <summary>
    /// Last know window title.
    /// </summary>
    [JsonProperty(PropertyName="WindowTitle")]
    public string? WindowTitle { get; set; }

    /// <summary>
    /// Serialized last known exception.
    /// </summary>
    [JsonProperty(PropertyName="ExceptionRaised")]
    public Exception? ExceptionRaised { get; set; }
    
    /// <summary>
    /// Customer partition.
    /// </summary>
    [JsonProperty(PropertyName="Partition")]
    public string? Partition { get; set; }
    
    /// <summary>
    /// Whether this message was shown to the user.
    /// </summary>
    [JsonProperty(PropertyName="ShownToUser")]
    public bool? ShownToUser { get; set; }
    
    /// <summary>
    /// Guid of last NET timestamp found in stack trace.
    /// </summary>
    [JsonProperty(PropertyName="LastNK")]
    public string? LastNK { get; set; }

    /// <summary>
    /// Guid of last data container id found in stack trace.
    /// </summary>
    [JsonProperty(PropertyName="DataContainerId")]
    public string? DataContainerId { get; set; }

    /// <summary>
    /// Draritix customer identifier.
    /// </summary>
    [JsonProperty(PropertyName="ClientId")]
    public string? ClientId { get; set; }

    /// <summary>
    /// Deprecated. Optional billing id.
    /// </summary>
    [JsonProperty(PropertyName="BillingId")]
    public string? BillingId { get; set; }

    /// <summary>
    /// Optional billing id.
    /// </summary>
    [JsonProperty(PropertyName="BillingPoolIdentityId")]
    public string? BillingPoolIdentityId { get; set; }

    /// <summary>
    /// Optional billing reference.
    /// </summary>
    [JsonProperty(PropertyName="BillingReference")]
    public string? BillingReference { get; set; }

    /// <summary>
    /// Pool accessed.
    /// </summary>
    [JsonProperty(PropertyName="PoolIdentity")]
    public string? PoolIdentity { get; set; }

    /// <summary>
    /// Party.
    /// </summary>
    [JsonProperty(PropertyName="PartyUid")]
    public Guid? PartyUid { get; set; }

    /// <summary>
    /// Event was generated using this request id (SOAP header).
    /// </summary>
    [JsonProperty(PropertyName="RequestId")]
    public string? RequestId { get; set; }
    
    /// <summary>
    /// User message.
    /// </summary>
    [JsonProperty(PropertyName="UserMessage")]
    public string? UserMessageWithoutCode { get; set; }

    /// <summary>
    /// Whether the application is considered a Draritix product.
    /// </summary>
    [JsonProperty(PropertyName="IsApplicationManaged")]
    public bool? IsApplicationManaged { get; set; }

    /// <summary>
    /// Name of the provider where this transaction took place.
    /// </summary>
    [JsonProperty(PropertyName="ProviderName")]
    public string? ProviderName { get; set; }

    /// <summary>
    /// License code.
    /// </summary>
    [JsonProperty(PropertyName="LicenseCode")]
    public string? LicenseCode { get; set; }

    /// <summary>
    /// The license key identifier.
    /// </summary>
    [JsonProperty(PropertyName="LicenseKeyIdentifier")]
    public string? LicenseKeyIdentifier { get; set; }

    /// <summary>
    /// Session identifier on client. This value is used for authentication.
    /// </summary>
    [JsonProperty(PropertyName="SessionId")]
    public string? SessionId { get; set; }

    /// <summary>
    /// Managed thread identifier.
    /// </summary>
    [JsonProperty("ManagedThreadId")]
    public int? ManagedThreadId { get; set; }

    /// <summary>
    /// Task identifier.
    /// </summary>
    [JsonProperty("TaskId")]
    public int? TaskId { get; set; }

    /// <summary>
    /// Session user.
    /// </summary>
    [JsonProperty(PropertyName = "CallerUser")]
    public string? CallerUser { get; set; }

    /// <summary>
    /// Session operating system user.
    /// </summary>
    [JsonProperty(PropertyName = "CallerOsUser")]
    public string? CallerOsUser { get; set; }

    /// <summary>
    /// Session machine name.
    /// </summary>
    [JsonProperty(PropertyName = "CallerMachineName")]
    public string? CallerMachineName { get; set; }
    
    /// <summary>
    /// Session module.
    /// </summary>
    [JsonProperty(PropertyName = "CallerModule")]
    public string? CallerModule { get; set; }

    /// <summary>
    /// Session action.
    /// </summary>
    [JsonProperty(PropertyName = "CallerAction")]
    public string? CallerAction { get; set; }

    /// <summary>
    /// Session language.
    /// </summary>
    [JsonProperty(PropertyName = "CallerLanguage")]
    public string? CallerLanguage { get; set; }

    /// <summary>
    /// Full name of the machine, such as 'computername.example.com'.
    /// </summary>
    [JsonProperty("MachineNameFull")]
    public string? MachineNameFull { get; set; }

    /// <summary>
    /// Full name of the executable, such as 'c:\dev\Third-Party\Commerce\DataContainerAddin.Billing(Enable).exe'.
    /// </summary>
    [JsonProperty("ExecutableName")]
    public string? ExecutableName { get; set; }

    /// <summary>
    /// The user name, executing the process.
    /// </summary>
    [JsonProperty("UserName")]
    public string? UserName { get; set; }

    /// <summary>
    /// The identifier of the process reporting.
    /// </summary>
    [JsonProperty("ProcessId")]
    public uint? ProcessId { get; set; }

    /// <summary>
    /// Clone.
    /// </summary>
    /// <returns>Clone.</returns>
    public CustomerServiceLoggingMessage Clone()
    {
        return
            new CustomerServiceLoggingMessage
                {
                    ApplicationNameVersion = ApplicationNameVersion,
                    ApplicationNameWithoutVersion = ApplicationNameWithoutVersion,
                    ApplicationUser = ApplicationUser,
                    ApplicationVersion = ApplicationVersion,
                    BillingId = BillingId,
                    BillingReference = BillingReference,
                    CallerAction = CallerAction,
                    CallerUser = CallerUser,
                    CallerLanguage = CallerLanguage,
                    CallerMachineName = CallerMachineName,
                    CallerModule = CallerModule,
                    CallerOsUser = CallerOsUser,
                    ClientId = ClientId,
                    Data = Data,
                    DataContainerId = DataContainerId,
                    ExceptionRaised = ExceptionRaised,
                    GuiAction = GuiAction,
                    GuiIpV6AddressExternal = GuiIpV6AddressExternal,
                    GuiIpV6AddressInternal = GuiIpV6AddressInternal,
                    GuiMachine = GuiMachine,
                    GuiModule = GuiModule,
                    GuiModuleName = GuiModuleName,
                    GuiModuleVersion = GuiModuleVersion,
                    GuiOsUser = GuiOsUser,
                    Draretro = Draretro,
                    IpV6AddressExternalSender = IpV6AddressExternalSender,
                    IsApplicationManaged = IsApplicationManaged,
                    Iuid = Iuid,
                    LastNK = LastNK,
                    Level = Level,
                    LicenseCode = LicenseCode,
                    LicenseKeyIdentifier = LicenseKeyIdentifier,
                    LogonTimeUtc = LogonTimeUtc,
                    MessageCode = MessageCode,
                    MessageUid = MessageUid,
                    Parameters = Parameters,
                    Partition = Partition,
                    PartyUid = PartyUid,
                    PoolIdentity = PoolIdentity,
                    ProviderName = ProviderName,
                    RefKey = RefKey,
                    RefTableCode = RefTableCode,
                    RequestId = RequestId,
                    SessionId = SessionId,
                    ManagedThreadId = ManagedThreadId,
                    TaskId = TaskId,
                    ShownToUser = ShownToUser,
                    SqlStatement = SqlStatement,
                    StackTrace = StackTrace,
                    TimeOccurredUtc = TimeOccurredUtc,
                    UserMessageWithoutCode = UserMessageWithoutCode,
                    WindowTitle = WindowTitle,
                    BillingPoolIdentityId = BillingPoolIdentityId,
                    MachineNameFull = MachineNameFull,
                    ExecutableName = ExecutableName,
                    UserName = UserName,
                    ProcessId = ProcessId
                };
    }

}
