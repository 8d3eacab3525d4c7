namespace Draritix.Deploy.Runtime.CustomerService;

#nullable enable

using System;

using Newtonsoft.Json;

/// <summary>
/// Customer Service request class holding a request for the customer product community API.
/// </summary>
public class InstallationSettingsRequest
{
    /// <summary>
    /// Metadata type serialized to the customer product community API.
    /// </summary>
    [JsonProperty("MetadataType")]
    public string MetadataType { get; } = typeof(InstallationSettingsRequest).FullName!;

    /// <summary>
    /// Installation UID (independent).
    /// </summary>
    [JsonProperty(PropertyName="Draretro")]
    public string? Draretro { get; set; }

    /// <summary>
    /// Timestamp.
    /// </summary>
    [JsonProperty(PropertyName="TimeOccurred")]
    public DateTime? TimeOccurredUtc { get; set; }

    /// <summary>
    /// The code of the license contract.
    /// </summary>
    [JsonProperty("LicenseContractCode")]
    public string? LicenseContractCode { get; set; }

    /// <summary>
    /// The license key identifier.
    /// </summary>
    [JsonProperty("LicenseKeyIdentifier")]
    public string? LicenseKeyIdentifier { get; set; }

    /// <summary>
    /// Brand used for display.
    /// </summary>
    [JsonProperty("Brand", Order = 35)]
    public string? Brand { get; set; }

    /// <summary>
    /// Application name.
    /// </summary>
    [JsonProperty("ApplicationName", Order = 40)]
    public string? ApplicationNameWithoutVersion { get; set; }

    /// <summary>
    /// Application version.
    /// </summary>
    [JsonProperty("ApplicationVersion", Order = 50)]
    public string? ApplicationVersion { get; set; }

    /// <summary>
    /// User on graphical user interface (workstations).
    /// </summary>
    [JsonProperty(PropertyName="GuiOsUser")]
    public string? GuiOsUser { get; set; }

    /// <summary>
    /// Machine name of the GUI generating this event primarily. Theoretically, this could be more than
    /// one host name.
    /// </summary>
    [JsonProperty(PropertyName="GuiMachine")]
    public string? GuiMachine { get; set; }

    /// <summary>
    /// Module of the GUI generating this event primarily.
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
    /// Installation UID.
    /// </summary>
    [JsonProperty(PropertyName="Iuid")]
    public string? Iuid { get; set; }

    /// <summary>
    /// Customer Service instance connected with.
    /// </summary>
    [JsonProperty(PropertyName="PoolIdentity")]
    public string? PoolIdentity { get; set; }
    
    /// <summary>
    /// Free remarks associated with an installation.
    /// </summary>
    [JsonProperty(PropertyName="Notes")]
    public string? Notes { get; set; }

    /// <summary>
    /// Language of the client software generating this event.
    /// </summary>
    [JsonProperty(PropertyName="LanguageCode")]
    public string? LanguageCode { get; set; }

    /// <summary>
    /// Installed folder.
    /// </summary>
    [JsonProperty(PropertyName="InstallFolder")]
    public string? InstallFolder { get; set; }
}
