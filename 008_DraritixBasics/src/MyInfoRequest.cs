using System;


using Newtonsoft.Json;

namespace Draritix.Basics;

/// <summary>
/// Request for Draritix Customer Service; asks for the own information of this user.
/// </summary>
[JsonDocumentation("Request for the caller's own information from Draritix Customer Service: its licence, GUI and identity context.", Title = "My Info Request", AvailableSince = "17.32")]
public sealed class MyInfoRequest : IMeasurable
{

    /// <summary>
    /// Estimates this object's runtime size in bytes.
    /// </summary>
    public long GetEstimateSizeBytes(GlobalState owner, ExecutionOptions executionOptions)
    {
      // Sums one estimate per member, so a property added to this class must also get its own term
      // here or the estimate falls short. MetadataType has no term, even though it is a property.
      // Each term goes through SizeUtility with the same owner and options, so strings, DateTime
      // and nulls are all measured by that utility's rules and not here. The total is a long, so a
      // sum over many large strings does not overflow where an int might.
      return
   SizeUtility.GetEstimateSizeBytes(owner, executionOptions, Draretro) +
   SizeUtility.GetEstimateSizeBytes(owner, executionOptions, TimeOccurredUtc) +
   SizeUtility.GetEstimateSizeBytes(owner, executionOptions, LicenseContractCode) +
   SizeUtility.GetEstimateSizeBytes(owner, executionOptions, LicenseKeyIdentifier) +
   SizeUtility.GetEstimateSizeBytes(owner, executionOptions, ApplicationName) +
   SizeUtility.GetEstimateSizeBytes(owner, executionOptions, ApplicationVersion) +
   SizeUtility.GetEstimateSizeBytes(owner, executionOptions, GuiOsUser) +
   SizeUtility.GetEstimateSizeBytes(owner, executionOptions, GuiMachine) +
   SizeUtility.GetEstimateSizeBytes(owner, executionOptions, GuiModule) +
   SizeUtility.GetEstimateSizeBytes(owner, executionOptions, GuiModuleName) +
   SizeUtility.GetEstimateSizeBytes(owner, executionOptions, GuiModuleVersion) +
   SizeUtility.GetEstimateSizeBytes(owner, executionOptions, Iuid) +
   SizeUtility.GetEstimateSizeBytes(owner, executionOptions, DataContainerID) +
   SizeUtility.GetEstimateSizeBytes(owner, executionOptions, PoolIdentity);
    }


    /// <summary>
    /// Draritix Installation ID (DRARETRO) identifying the installation that sends this request.
    /// </summary>
    [JsonDocumentation("Draritix Installation ID identifying the installation that sends the request.", AvailableSince = "17.32")]
    [JsonProperty(PropertyName = "Draretro")]
    [System.Text.Json.Serialization.JsonPropertyName("Draretro")]
    public string Draretro { get; set; }


    /// <summary>
    /// Date and time (UTC) this request occurred.
    /// </summary>
    [JsonDocumentation("Date and time (UTC) the request occurred.", AvailableSince = "17.32", Example = "2026-01-01T00:00:00Z")]
    [JsonProperty(PropertyName = "TimeOccurred")]
    [System.Text.Json.Serialization.JsonPropertyName("TimeOccurred")]
    public DateTime TimeOccurredUtc { get; set; }


    /// <summary>
    /// Code of the licence contract of the caller.
    /// </summary>
    [JsonDocumentation("Code of the licence contract of the caller.", AvailableSince = "17.32")]
    [JsonProperty("LicenseContractCode")]
    [System.Text.Json.Serialization.JsonPropertyName("LicenseContractCode")]
    public string LicenseContractCode { get; set; }


    /// <summary>
    /// Identifier of the licence key of the caller.
    /// </summary>
    [JsonDocumentation("Identifier of the licence key of the caller.", AvailableSince = "17.32")]
    [JsonProperty("LicenseKeyIdentifier")]
    [System.Text.Json.Serialization.JsonPropertyName("LicenseKeyIdentifier")]
    public string LicenseKeyIdentifier { get; set; }


    /// <summary>
    /// Name of the caller's application.
    /// </summary>
    [JsonDocumentation("Name of the caller's application.", AvailableSince = "17.32")]
    [JsonProperty("ApplicationName", Order = 10)]
    [System.Text.Json.Serialization.JsonPropertyName("ApplicationName")]
    [System.Text.Json.Serialization.JsonPropertyOrder(10)]
    public string ApplicationName { get; set; }


    /// <summary>
    /// Version of the caller's application.
    /// </summary>
    [JsonDocumentation("Version of the caller's application.", AvailableSince = "17.32")]
    [JsonProperty("ApplicationVersion", Order = 20)]
    [System.Text.Json.Serialization.JsonPropertyName("ApplicationVersion")]
    [System.Text.Json.Serialization.JsonPropertyOrder(20)]
    public string ApplicationVersion { get; set; }

    /// <summary>
    /// User under which the GUI is running.
    /// </summary>
    [JsonDocumentation("Name of the operating system user account running the GUI.", AvailableSince = "17.32")]
    [JsonProperty(PropertyName = "GuiOsUser")]
    [System.Text.Json.Serialization.JsonPropertyName("GuiOsUser")]
    public string GuiOsUser { get; set; }

    /// <summary>
    /// Machine on which the GUI is running.
    /// </summary>
    [JsonDocumentation("Name of the machine the GUI runs on.", AvailableSince = "17.32")]
    [JsonProperty(PropertyName = "GuiMachine")]
    [System.Text.Json.Serialization.JsonPropertyName("GuiMachine")]
    public string GuiMachine { get; set; }


    /// <summary>
    /// Module of the application that sent this request.
    /// </summary>
    [JsonDocumentation("Name of the module of the GUI that sent the request.", AvailableSince = "17.32")]
    [JsonProperty(PropertyName = "GuiModule")]
    [System.Text.Json.Serialization.JsonPropertyName("GuiModule")]
    public string GuiModule { get; set; }


    /// <summary>
    /// Name of the module that sent this request.
    /// </summary>
    [JsonDocumentation("Name of the GUI module for logging purposes.", AvailableSince = "22.0")]
    [JsonProperty(PropertyName = "GuiModuleName")]
    [System.Text.Json.Serialization.JsonPropertyName("GuiModuleName")]
    public string GuiModuleName { get; set; }


    /// <summary>
    /// Version of the module that sent this request.
    /// </summary>
    [JsonDocumentation("Version of the GUI module for logging purposes.", AvailableSince = "22.0")]
    [JsonProperty(PropertyName = "GuiModuleVersion")]
    [System.Text.Json.Serialization.JsonPropertyName("GuiModuleVersion")]
    public string GuiModuleVersion { get; set; }


    /// <summary>
    /// Draritix User ID (IUID) identifying the user behind this request.
    /// </summary>
    [JsonDocumentation("Draritix User ID identifying the user that sends the request.", AvailableSince = "17.32")]
    [JsonProperty(PropertyName = "Iuid")]
    [System.Text.Json.Serialization.JsonPropertyName("Iuid")]
    public string Iuid { get; set; }


    /// <summary>
    /// The ID of the current data container, if any.
    /// </summary>
    [JsonDocumentation("Identifier of the data container the caller is connected to.", AvailableSince = "20.0")]
    [JsonProperty(PropertyName = "DataContainerID")]
    [System.Text.Json.Serialization.JsonPropertyName("DataContainerID")]
    public string DataContainerID { get; set; }


    /// <summary>
    /// Connection pool on which this application is.
    /// </summary>
    [JsonDocumentation("Identifier of the connection pool the caller used when sending this request.", AvailableSince = "17.32")]
    [JsonProperty(PropertyName = "PoolIdentity")]
    [System.Text.Json.Serialization.JsonPropertyName("PoolIdentity")]
    public string PoolIdentity { get; set; }

    /// <summary>
    /// Full name of the .NET type of this object, which tells a reader what shape the JSON has.
    /// </summary>
    [JsonDocumentation("Full name of the .NET type of this object, Draritix.Basics.MyInfoRequest, which tells a reader what shape the JSON has.", AvailableSince = "24.0", Example = "Draritix.Basics.MyInfoRequest")]
    [JsonProperty("MetadataType")]
    [System.Text.Json.Serialization.JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(MyInfoRequest).FullName;
}
