using System;
using System.Net;
using System.Text.Json.Serialization;

using Newtonsoft.Json;


namespace Draritix.Basics;

/// <summary>
/// Contract for checking a caller's network address and context. The parsed address is held in
/// IpV6Address, which both serializers ignore. On the wire the address appears only as the text
/// "IpAddress", produced by IpV6AddressText. That text property has no setter, so reading JSON
/// never fills IpV6Address. The JSON names "IpAddress" and "IpPort" differ from the C# names, as
/// does "TimeOccurred".
/// </summary>
[JsonDocumentation("Request to validate a caller's IP address and context: its licence, GUI and product identity, and whether the call concerns public content such as for search engine crawlers.", Title = "Validate Request", AvailableSince = "17.32")]
public sealed class ValidateRequest : IMeasurable
{
	/// <summary>
	/// Full name of the .NET type of this object, <c>Draritix.Basics.ValidateRequest</c>, which tells a reader what shape the JSON has.
	/// </summary>
	[JsonDocumentation("Full name of the .NET type of this object, Draritix.Basics.ValidateRequest, which tells a reader what shape the JSON has.", Example = "Draritix.Basics.ValidateRequest", AvailableSince = "24.0")]
	[JsonProperty("MetadataType")]
	[JsonPropertyName("MetadataType")]
	public string MetadataType { get; } = typeof(ValidateRequest).FullName;

	/// <summary>
	/// The public parameterless constructor lets both serializers create the object and then set
	/// each property through its setter.
	/// </summary>
	public ValidateRequest()
	{
	}

	/// <summary>
	/// Estimates this request's memory by summing SizeUtility's estimate for each listed member.
	/// The owner and executionOptions arguments are passed through unchanged.
	/// </summary>
	public long
		GetEstimateSizeBytes(
			GlobalState      owner
			, ExecutionOptions executionOptions
		)
	{
		// The terms are listed alphabetically, and their order does not affect the sum. The parsed
		// IpV6Address is counted here rather than its text form. IpV6Port is a nullable ushort, so
		// it is either null or in the range 0 to 65535. A property added later is only counted
		// once a term for it is added here.
		return
			SizeUtility.GetEstimateSizeBytes(owner, executionOptions, ApplicationName)
			+ SizeUtility.GetEstimateSizeBytes(owner, executionOptions, ApplicationVersion)
			+ SizeUtility.GetEstimateSizeBytes(owner, executionOptions, ConcernsPublicContent)
			+ SizeUtility.GetEstimateSizeBytes(owner, executionOptions, GuiLanguageCode)
			+ SizeUtility.GetEstimateSizeBytes(owner, executionOptions, GuiMachine)
			+ SizeUtility.GetEstimateSizeBytes(owner, executionOptions, GuiModule)
			+ SizeUtility.GetEstimateSizeBytes(owner, executionOptions, GuiModuleName)
			+ SizeUtility.GetEstimateSizeBytes(owner, executionOptions, GuiModuleVersion)
			+ SizeUtility.GetEstimateSizeBytes(owner, executionOptions, GuiOsUser)
			+ SizeUtility.GetEstimateSizeBytes(owner, executionOptions, Draretro)
			+ SizeUtility.GetEstimateSizeBytes(owner, executionOptions, IpV6Address)
			+ SizeUtility.GetEstimateSizeBytes(owner, executionOptions, IpV6Port)
			+ SizeUtility.GetEstimateSizeBytes(owner, executionOptions, Iuid)
			+ SizeUtility.GetEstimateSizeBytes(owner, executionOptions, LicenseContractCode)
			+ SizeUtility.GetEstimateSizeBytes(owner, executionOptions, LicenseKeyIdentifier)
			+ SizeUtility.GetEstimateSizeBytes(owner, executionOptions, OriginCode)
			+ SizeUtility.GetEstimateSizeBytes(owner, executionOptions, PoolIdentity)
			+ SizeUtility.GetEstimateSizeBytes(owner, executionOptions, TimeOccurredUtc);
	}

	/// <summary>
	/// Draritix Installation ID identifying the installation that sends the request.
	/// </summary>
	[JsonDocumentation("Draritix Installation ID identifying the installation that sends the request.", AvailableSince = "17.32")]
	[JsonProperty(PropertyName = "Draretro")]
	[JsonPropertyName("Draretro")]
	// ReSharper disable once StringLiteralTypo
	public string Draretro { get; set; }

	/// <summary>
	/// Whether the call concerns public content, such as for search engine crawlers.
	/// </summary>
	[JsonDocumentation("Whether the call concerns public content, such as for search engine crawlers.", AvailableSince = "24.0")]
	[JsonProperty(PropertyName = "ConcernsPublicContent")]
	[JsonPropertyName("ConcernsPublicContent")]
	public bool ConcernsPublicContent { get; set; }

	/// <summary>
	/// IP address to validate.
	/// </summary>
	/// <remarks>
	/// Serialisation for other applications goes through <see cref="IpV6AddressText"/> as plain
	/// text; the caller's object itself keeps the parsed address.
	/// </remarks>
	[JsonDocumentation("IP address to validate.", Format = "ipv6", AvailableSince = "23.0")]
	[JsonProperty(PropertyName = "IpAddress")]
	[JsonPropertyName("IpAddress")]
	public string IpV6AddressText => IpV6Address?.ToString();

	/// <summary>
	/// Not part of the JSON contract; kept for the application's own use.
	/// </summary>
	[JsonDocumentation("Not part of the JSON contract; kept for the application's own use.", AvailableSince = "23.0")]
	[Newtonsoft.Json.JsonIgnore]
	[System.Text.Json.Serialization.JsonIgnore]
	public System.Net.IPAddress IpV6Address { get; set; }

	/// <summary>
	/// Network port of the IP address to validate.
	/// </summary>
	[JsonDocumentation("Network port of the IP address to validate.", AvailableSince = "25.0")]
	[JsonProperty(PropertyName = "IpPort")]
	[JsonPropertyName("IpPort")]
	public ushort? IpV6Port { get; set; }

	/// <summary>
	/// Date and time (UTC) the request occurred.
	/// </summary>
	[JsonDocumentation("Date and time (UTC) the request occurred.", Example = "2026-01-01T00:00:00Z", AvailableSince = "17.32")]
	[JsonProperty(PropertyName = "TimeOccurred")]
	[JsonPropertyName("TimeOccurred")]
	public DateTime TimeOccurredUtc { get; set; }

	/// <summary>
	/// Code of the licence contract of the caller.
	/// </summary>
	[JsonDocumentation("Code of the licence contract of the caller.", AvailableSince = "17.32")]
	[JsonProperty("LicenseContractCode")]
	[JsonPropertyName("LicenseContractCode")]
	public string LicenseContractCode { get; set; }

	/// <summary>
	/// Identifier of the licence key of the caller.
	/// </summary>
	[JsonDocumentation("Identifier of the licence key of the caller.", AvailableSince = "17.32")]
	[JsonProperty("LicenseKeyIdentifier")]
	[JsonPropertyName("LicenseKeyIdentifier")]
	public string LicenseKeyIdentifier { get; set; }

	/// <summary>
	/// Name of the caller's application.
	/// </summary>
	[JsonDocumentation("Name of the caller's application.", AvailableSince = "17.32")]
	[JsonProperty("ApplicationName", Order = 10)]
	[JsonPropertyName("ApplicationName")]
	[JsonPropertyOrder(10)]
	public string ApplicationName { get; set; }

	/// <summary>
	/// Version of the caller's application.
	/// </summary>
	[JsonDocumentation("Version of the caller's application.", AvailableSince = "17.32")]
	[JsonProperty("ApplicationVersion", Order = 20)]
	[JsonPropertyName("ApplicationVersion")]
	[JsonPropertyOrder(20)]
	public string ApplicationVersion { get; set; }

	/// <summary>
	/// Code identifying the origin of the request.
	/// </summary>
	[JsonDocumentation("Code identifying the origin of the request.", AvailableSince = "25.0")]
	[JsonProperty("OriginCode")]
	[JsonPropertyName("OriginCode")]
	public string OriginCode { get; set; }

	/// <summary>
	/// Name of the operating system user account running the GUI.
	/// </summary>
	[JsonDocumentation("Name of the operating system user account running the GUI.", AvailableSince = "17.32")]
	[JsonProperty(PropertyName = "GuiOsUser")]
	[JsonPropertyName("GuiOsUser")]
	public string GuiOsUser { get; set; }

	/// <summary>
	/// Name of the machine the GUI runs on.
	/// </summary>
	[JsonDocumentation("Name of the machine the GUI runs on.", AvailableSince = "17.32")]
	[JsonProperty(PropertyName = "GuiMachine")]
	[JsonPropertyName("GuiMachine")]
	public string GuiMachine { get; set; }

	/// <summary>
	/// Name of the module of the GUI that sent the request.
	/// </summary>
	[JsonDocumentation("Name of the module of the GUI that sent the request.", AvailableSince = "17.32")]
	[JsonProperty(PropertyName = "GuiModule")]
	[JsonPropertyName("GuiModule")]
	public string GuiModule { get; set; }

	/// <summary>
	/// Name of the GUI module for logging purposes.
	/// </summary>
	[JsonDocumentation("Name of the GUI module for logging purposes.", AvailableSince = "22.0")]
	[JsonProperty(PropertyName = "GuiModuleName")]
	[JsonPropertyName("GuiModuleName")]
	public string GuiModuleName { get; set; }

	/// <summary>
	/// Version of the GUI module for logging purposes.
	/// </summary>
	[JsonDocumentation("Version of the GUI module for logging purposes.", AvailableSince = "22.0")]
	[JsonProperty(PropertyName = "GuiModuleVersion")]
	[JsonPropertyName("GuiModuleVersion")]
	public string GuiModuleVersion { get; set; }

	/// <summary>
	/// Draritix User ID identifying the user that sends the request.
	/// </summary>
	[JsonDocumentation("Draritix User ID identifying the user that sends the request.", AvailableSince = "17.32")]
	[JsonProperty(PropertyName = "Iuid")]
	[JsonPropertyName("Iuid")]
	// ReSharper disable once InconsistentNaming
	public string Iuid { get; set; }

	/// <summary>
	/// Identifier of the data container the caller is connected to.
	/// </summary>
	[JsonDocumentation("Identifier of the data container the caller is connected to.", AvailableSince = "22.0")]
	[JsonProperty(PropertyName = "DataContainerId")]
	[JsonPropertyName("DataContainerId")]
	public string DataContainerId { get; set; }

	/// <summary>
	/// Identifier of the connection pool the caller used when sending this request.
	/// </summary>
	[JsonDocumentation("Identifier of the connection pool the caller used when sending this request.", AvailableSince = "17.32")]
	[JsonProperty(PropertyName = "PoolIdentity")]
	[JsonPropertyName("PoolIdentity")]
	public string PoolIdentity { get; set; }

	/// <summary>
	/// User interface language code of the GUI application.
	/// </summary>
	[JsonDocumentation("User interface language code of the GUI application.", Example = "nl-NL", AvailableSince = "22.0")]
	[JsonProperty(PropertyName = "GuiLanguageCode")]
	[JsonPropertyName("GuiLanguageCode")]
	public string GuiLanguageCode { get; set; }
}
