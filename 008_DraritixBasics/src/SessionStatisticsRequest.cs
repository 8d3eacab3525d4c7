/*
 * Holds one batch of session input/output statistics sent to Customer Service, with session,
 * installation, licence and GUI context alongside a list of SessionStatistic entries. Every
 * property carries matching Newtonsoft.Json and System.Text.Json attributes, so both serializers
 * use the same member names, and a rename must change both attributes together. Two C# names
 * differ from their JSON names: IpV6AddressExternalSender is written as IpAddressExternalSender
 * and TimeOccurredUtc as TimeOccurred. GetEstimateSizeBytes adds up the scalar fields and then
 * asks each statistic for its own figure, giving a rough memory size for debugging.
 */
using Newtonsoft.Json;
using System.Text.Json.Serialization;
using System.Collections.Generic;

namespace Draritix.Basics;

/// <summary>
/// A request to log of session input/output statistics.
/// Some statistics are also presented to the caller.
/// </summary>
[JsonDocumentation("Request to submit a batch of session I/O statistics to Draritix Customer Service, together with the caller's licence, GUI and session context.",
    Title="Session Statistics Request",
    AvailableSince="17.32")]
public sealed class SessionStatisticsRequest : IMeasurable
{
    /// <summary>
    /// This property is get-only with an initializer, so every instance reports the type's full
    /// name and incoming JSON cannot overwrite it. Moving or renaming the class changes the value.
    /// Like most properties here it has no order value, and both serializers sort such members
    /// before the explicit orders 10 to 60, so they come before SessionId in the output.
    /// </summary>
    [JsonDocumentation("Full name of the .NET type of this object, Draritix.Basics.SessionStatisticsRequest, which tells a reader what shape the JSON has.",
        AvailableSince = "24.0",
        Example = "Draritix.Basics.SessionStatisticsRequest")]
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(SessionStatisticsRequest).FullName;

/// <summary>
/// Both serializers need this constructor to create an instance before they fill its properties.
/// Statistics starts as an empty list from its initializer, but JSON with an explicit null for
/// Statistics can still set it to null.
/// </summary>
public SessionStatisticsRequest()
    {
    }

    /// <summary>
    /// Obtains an estimate for occupied memory in bytes. Is used for debugging purposes only.
    /// </summary>
    public long GetEstimateSizeBytes(
       GlobalState          owner,
       ExecutionOptions     executionOptions)
    {
       // Adds the estimates of the fifteen scalar properties through SizeUtility, passing owner
       // and executionOptions to each call unchanged. MetadataType is not counted, and the list
       // itself adds nothing; only the statistics inside it are counted, below. A property added
       // to the class is left out of the figure until a term is added here.
       var total                         = 0 +
                                           SizeUtility.GetEstimateSizeBytes(owner, executionOptions, SessionId) + 
                                           SizeUtility.GetEstimateSizeBytes(owner, executionOptions, Draretro) +
                                           SizeUtility.GetEstimateSizeBytes(owner, executionOptions, ApplicationName) + 
                                           SizeUtility.GetEstimateSizeBytes(owner, executionOptions, ApplicationVersion) + 
                                           SizeUtility.GetEstimateSizeBytes(owner, executionOptions, IpV6AddressExternalSender) +
                                           SizeUtility.GetEstimateSizeBytes(owner, executionOptions, TimeOccurredUtc) +
                                           SizeUtility.GetEstimateSizeBytes(owner, executionOptions, LicenseContractCode) +
                                           SizeUtility.GetEstimateSizeBytes(owner, executionOptions, LicenseKeyIdentifier) +
                                           SizeUtility.GetEstimateSizeBytes(owner, executionOptions, GuiOsUser) +
                                           SizeUtility.GetEstimateSizeBytes(owner, executionOptions, GuiMachine) +
                                           SizeUtility.GetEstimateSizeBytes(owner, executionOptions, GuiModule) +
                                           SizeUtility.GetEstimateSizeBytes(owner, executionOptions, GuiModuleName) +
                                           SizeUtility.GetEstimateSizeBytes(owner, executionOptions, GuiModuleVersion) +
                                           SizeUtility.GetEstimateSizeBytes(owner, executionOptions, PoolIdentity) +
                                           SizeUtility.GetEstimateSizeBytes(owner, executionOptions, GuiLanguageCode);

        // Statistics is null after an explicit null assignment or a JSON null, and the loop is
        // then skipped, so the scalar sum is the result. An empty list also adds nothing. Each
        // statistic works out its own estimate with the same owner and options, so its nested
        // content is sized by SessionStatistic rather than here.
        if (Statistics != null)
          foreach (var statistic in Statistics)
            total += statistic.GetEstimateSizeBytes(owner, executionOptions);

        // Example: if the scalar fields come to 400 bytes and there are two statistics of 120
        // bytes each, the result is 640. With Statistics null or empty, the same request returns
        // 400.
        return total;
    }

    /// <summary>
    /// Identifier of the session.
    /// </summary>
    [JsonDocumentation("Identifier of the session the statistics belong to.",
        AvailableSince = "17.32")]
    [JsonProperty("SessionId", Order = 10)]
    [JsonPropertyName("SessionId")]
    [JsonPropertyOrder(10)]
    public string SessionId { get; set; }

    /// <summary>
    /// Draritix Installation ID.
    /// </summary>
    [JsonDocumentation("Draritix Installation ID identifying the installation that sends the request.",
        AvailableSince = "17.32")]
    [JsonProperty("Draretro", Order = 20)]
    [JsonPropertyName("Draretro")]
    [JsonPropertyOrder(20)]
    public string Draretro { get; set; }

    /// <summary>
    /// Application name.
    /// </summary>
    [JsonDocumentation("Name of the caller's application.",
        AvailableSince = "17.32")]
    [JsonProperty("ApplicationName", Order = 30)]
    [JsonPropertyName("ApplicationName")]
    [JsonPropertyOrder(30)]
    public string ApplicationName { get; set; }

    /// <summary>
    /// Application version.
    /// </summary>
    [JsonDocumentation("Version of the caller's application.",
        AvailableSince = "17.32")]
    [JsonProperty("ApplicationVersion", Order = 40 )]
    [JsonPropertyName("ApplicationVersion")]
    [JsonPropertyOrder(40)]
    public string ApplicationVersion { get; set; }

    /// <summary>
    /// Calling IP address, when known.
    /// </summary>
    [JsonDocumentation("External IP address of the last hop that sent the request; typically filled in by the Customer Service logger.",
        AvailableSince = "23.0")]
    [JsonProperty("IpAddressExternalSender", Order = 50)]
    [JsonPropertyName("IpAddressExternalSender")]
    [JsonPropertyOrder(50)]
    public string IpV6AddressExternalSender { get; set; }

    /// <summary>
    /// Date/time of the request in UTC.
    /// </summary>
    [JsonDocumentation("Date and time (UTC) the request occurred.",
        AvailableSince = "20.0",
        Example = "2026-01-01T00:00:00Z")]
    [JsonProperty(PropertyName = "TimeOccurred")]
    [JsonPropertyName("TimeOccurred")]
    public DateTime TimeOccurredUtc { get; set; }

    /// <summary>
    /// Identification of the currently active license contract.
    /// </summary>
    [JsonDocumentation("Code of the licence contract of the caller.",
        AvailableSince = "20.0")]
    [JsonProperty("LicenseContractCode")]
    [JsonPropertyName("LicenseContractCode")]
    public string LicenseContractCode { get; set; }

    /// <summary>
    /// Identification of the currently used license key.
    /// </summary>
    [JsonDocumentation("Identifier of the licence key of the caller.",
        AvailableSince = "20.0")]
    [JsonProperty("LicenseKeyIdentifier")]
    [JsonPropertyName("LicenseKeyIdentifier")]
    public string LicenseKeyIdentifier { get; set; }

    /// <summary>
    /// OS user of the GUI.
    /// </summary>
    [JsonDocumentation("Name of the operating system user account running the GUI.",
        AvailableSince = "20.0")]
    [JsonProperty(PropertyName = "GuiOsUser")]
    [JsonPropertyName("GuiOsUser")]
    public string GuiOsUser { get; set; }

    /// <summary>
    /// Machine of the GUI.
    /// </summary>
    [JsonDocumentation("Name of the machine the GUI runs on.",
        AvailableSince = "20.0")]
    [JsonProperty(PropertyName = "GuiMachine")]
    [JsonPropertyName("GuiMachine")]
    public string GuiMachine { get; set; }

    /// <summary>
    /// Calling module.
    /// </summary>
    [JsonDocumentation("Name of the module of the GUI that sent the request.",
        AvailableSince = "20.0")]
    [JsonProperty(PropertyName = "GuiModule")]
    [JsonPropertyName("GuiModule")]
    public string GuiModule { get; set; }

    /// <summary>
    /// Calling module name.
    /// </summary>
    [JsonDocumentation("Name of the GUI module for logging purposes.",
        AvailableSince = "22.0")]
    [JsonProperty(PropertyName="GuiModuleName")]
    [JsonPropertyName("GuiModuleName")]
    public string GuiModuleName { get; set; }

    /// <summary>
    /// Calling module version.
    /// </summary>
    [JsonDocumentation("Version of the GUI module for logging purposes.",
        AvailableSince = "22.0")]
    [JsonProperty(PropertyName = "GuiModuleVersion")]
    [JsonPropertyName("GuiModuleVersion")]
    public string GuiModuleVersion { get; set; }

    /// <summary>
    /// Pool Identity.
    /// </summary>
    [JsonDocumentation("Identifier of the connection pool the caller used when sending this request.",
        AvailableSince = "20.0")]
    [JsonProperty(PropertyName = "PoolIdentity")]
    [JsonPropertyName("PoolIdentity")]
    public string PoolIdentity { get; set; }

    /// <summary>
    /// Calling user interface language or GUI language.
    /// </summary>
    [JsonDocumentation("User interface language code of the GUI application.",
        Example = "nl-NL",
        AvailableSince = "22.0")]
    [JsonProperty(PropertyName = "GuiLanguageCode")]
    [JsonPropertyName("GuiLanguageCode")]
    public string GuiLanguageCode { get; set; }

    /// <summary>
    /// The session statistics.
    /// </summary>
    [JsonDocumentation("Session I/O statistics being submitted.",
        AvailableSince = "17.32")]
    [JsonProperty("Statistics", Order=60)]
    [JsonPropertyName("Statistics")]
    [JsonPropertyOrder(60)]
    public List<SessionStatistic> Statistics { get; set; } = [];
}
