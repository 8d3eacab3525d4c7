using System;
using System.Text.Json.Serialization;

using Newtonsoft.Json;


namespace Draritix.Basics;

/// <summary>
/// Contract for the email check, readable by both Newtonsoft.Json and System.Text.Json. Every
/// property carries both libraries' name attributes, so the JSON names stay the same whichever
/// serializer is used. Renaming a C# property is therefore safe, but changing an attribute name
/// breaks callers. TimeOccurredUtc is written as "TimeOccurred", so the JSON name does not follow
/// the property name. MetadataType has no setter and always holds this type's full name.
/// </summary>
[JsonDocumentation("Request to validate an email address's syntax and DNS MX/A records.", Title = "Validate Email Address Request", AvailableSince = "17.32")]
public sealed class ValidateEmailAddressRequest : IMeasurable
{
	/// <summary>
	/// Full name of the .NET type of this object, <c>Draritix.Basics.ValidateEmailAddressRequest</c>, which tells a reader what shape the JSON has.
	/// </summary>
	[JsonDocumentation("Full name of the .NET type of this object, Draritix.Basics.ValidateEmailAddressRequest, which tells a reader what shape the JSON has.", Example = "Draritix.Basics.ValidateEmailAddressRequest", AvailableSince = "24.0")]
	[JsonProperty("MetadataType")]
	[JsonPropertyName("MetadataType")]
	public string MetadataType { get; } = typeof(ValidateEmailAddressRequest).FullName;

	/// <summary>
	/// The public parameterless constructor lets both serializers create an empty instance and then
	/// fill every property through its setter. Removing it, or adding a second constructor with
	/// parameters, changes how incoming JSON is bound.
	/// </summary>
	public ValidateEmailAddressRequest()
	{
	}

	/// <summary>
	/// Estimates the memory this request takes by summing SizeUtility's estimate for each listed
	/// member. The owner and executionOptions arguments are passed through unchanged.
	/// </summary>
	public long
		GetEstimateSizeBytes(
			GlobalState      owner
			, ExecutionOptions executionOptions
		)
	{
		// One term per data property, and the order of the terms does not affect the sum.
		// MetadataType is left out of the sum. A property added later is not counted unless a term
		// for it is added here. The bool members are measured the same way as the strings.
		return
			SizeUtility.GetEstimateSizeBytes(owner, executionOptions, Draretro)
			+ SizeUtility.GetEstimateSizeBytes(owner, executionOptions, EmailAddress)
			+ SizeUtility.GetEstimateSizeBytes(owner, executionOptions, VerifyMxRecord)
			+ SizeUtility.GetEstimateSizeBytes(owner, executionOptions, VerifyARecord)
			+ SizeUtility.GetEstimateSizeBytes(owner, executionOptions, TimeOccurredUtc)
			+ SizeUtility.GetEstimateSizeBytes(owner, executionOptions, ApplicationName)
			+ SizeUtility.GetEstimateSizeBytes(owner, executionOptions, ApplicationVersion)
			+ SizeUtility.GetEstimateSizeBytes(owner, executionOptions, LicenseContractCode)
			+ SizeUtility.GetEstimateSizeBytes(owner, executionOptions, LicenseKeyIdentifier)
			+ SizeUtility.GetEstimateSizeBytes(owner, executionOptions, GuiOsUser)
			+ SizeUtility.GetEstimateSizeBytes(owner, executionOptions, GuiMachine)
			+ SizeUtility.GetEstimateSizeBytes(owner, executionOptions, GuiModule)
			+ SizeUtility.GetEstimateSizeBytes(owner, executionOptions, GuiModuleName)
			+ SizeUtility.GetEstimateSizeBytes(owner, executionOptions, GuiModuleVersion)
			+ SizeUtility.GetEstimateSizeBytes(owner, executionOptions, Iuid)
			+ SizeUtility.GetEstimateSizeBytes(owner, executionOptions, DataContainerID)
			+ SizeUtility.GetEstimateSizeBytes(owner, executionOptions, PoolIdentity)
			+ SizeUtility.GetEstimateSizeBytes(owner, executionOptions, LanguageCode);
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
	/// Email address to validate.
	/// </summary>
	[JsonDocumentation("Email address to validate.", Example = "user@example.com", AvailableSince = "17.32")]
	[JsonProperty(PropertyName = "EmailAddress")]
	[JsonPropertyName("EmailAddress")]
	public string EmailAddress { get; set; }

	/// <summary>
	/// Whether to validate the DNS MX record of the email address's domain.
	/// </summary>
	[JsonDocumentation("Whether to validate the DNS MX record of the email address's domain.", AvailableSince = "17.32")]
	[JsonProperty(PropertyName = "VerifyMxRecord")]
	[JsonPropertyName("VerifyMxRecord")]
	public bool VerifyMxRecord { get; set; }

	/// <summary>
	/// Whether to validate the DNS A record of the email address's domain.
	/// </summary>
	[JsonDocumentation("Whether to validate the DNS A record of the email address's domain.", AvailableSince = "17.32")]
	[JsonProperty(PropertyName = "VerifyARecord")]
	[JsonPropertyName("VerifyARecord")]
	public bool VerifyARecord { get; set; }

	/// <summary>
	/// Date and time (UTC) the request occurred.
	/// </summary>
	[JsonDocumentation("Date and time (UTC) the request occurred.", Example = "2026-01-01T00:00:00Z", AvailableSince = "20.0")]
	[JsonProperty(PropertyName = "TimeOccurred")]
	[JsonPropertyName("TimeOccurred")]
	public DateTime TimeOccurredUtc { get; set; }

	/// <summary>
	/// Name of the caller's application.
	/// </summary>
	[JsonDocumentation("Name of the caller's application.", AvailableSince = "20.0")]
	[JsonProperty("ApplicationName", Order = 10)]
	[JsonPropertyName("ApplicationName")]
	[JsonPropertyOrder(10)]
	public string ApplicationName { get; set; }

	/// <summary>
	/// Version of the caller's application.
	/// </summary>
	[JsonDocumentation("Version of the caller's application.", AvailableSince = "20.0")]
	[JsonProperty("ApplicationVersion", Order = 20)]
	[JsonPropertyName("ApplicationVersion")]
	[JsonPropertyOrder(20)]
	public string ApplicationVersion { get; set; }

	/// <summary>
	/// Code of the licence contract of the caller.
	/// </summary>
	[JsonDocumentation("Code of the licence contract of the caller.", AvailableSince = "20.0")]
	[JsonProperty("LicenseContractCode")]
	[JsonPropertyName("LicenseContractCode")]
	public string LicenseContractCode { get; set; }

	/// <summary>
	/// Identifier of the licence key of the caller.
	/// </summary>
	[JsonDocumentation("Identifier of the licence key of the caller.", AvailableSince = "20.0")]
	[JsonProperty("LicenseKeyIdentifier")]
	[JsonPropertyName("LicenseKeyIdentifier")]
	public string LicenseKeyIdentifier { get; set; }

	/// <summary>
	/// Name of the operating system user account running the GUI.
	/// </summary>
	[JsonDocumentation("Name of the operating system user account running the GUI.", AvailableSince = "20.0")]
	[JsonProperty(PropertyName = "GuiOsUser")]
	[JsonPropertyName("GuiOsUser")]
	public string GuiOsUser { get; set; }

	/// <summary>
	/// Name of the machine the GUI runs on.
	/// </summary>
	[JsonDocumentation("Name of the machine the GUI runs on.", AvailableSince = "20.0")]
	[JsonProperty(PropertyName = "GuiMachine")]
	[JsonPropertyName("GuiMachine")]
	public string GuiMachine { get; set; }

	/// <summary>
	/// Name of the module of the GUI that sent the request.
	/// </summary>
	[JsonDocumentation("Name of the module of the GUI that sent the request.", AvailableSince = "20.0")]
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
	[JsonDocumentation("Draritix User ID identifying the user that sends the request.", AvailableSince = "20.0")]
	[JsonProperty(PropertyName = "Iuid")]
	[JsonPropertyName("Iuid")]
	// ReSharper disable once InconsistentNaming
	public string Iuid { get; set; }

	/// <summary>
	/// Identifier of the data container the caller is connected to.
	/// </summary>
	[JsonDocumentation("Identifier of the data container the caller is connected to.", AvailableSince = "20.0")]
	[JsonProperty(PropertyName = "DataContainerID")]
	[JsonPropertyName("DataContainerID")]
	public string DataContainerID { get; set; }

	/// <summary>
	/// Identifier of the connection pool the caller used when sending this request.
	/// </summary>
	[JsonDocumentation("Identifier of the connection pool the caller used when sending this request.", AvailableSince = "20.0")]
	[JsonProperty(PropertyName = "PoolIdentity")]
	[JsonPropertyName("PoolIdentity")]
	public string PoolIdentity { get; set; }

	/// <summary>
	/// User interface language code of the caller.
	/// </summary>
	[JsonDocumentation("User interface language code of the caller.", Example = "nl-NL", AvailableSince = "22.0")]
	[JsonProperty(PropertyName = "LanguageCode")]
	[JsonPropertyName("LanguageCode")]
	public string LanguageCode { get; set; }
}

/// <summary>
/// Answer to the email check, inheriting the shared fields of BaseCustomerServiceResponse.
/// MetadataType has no setter, so it always names this class even after deserialising.
/// EmailAddressClean is not a constructor parameter. When JSON is read, it can only be filled
/// through its setter after the object has been constructed.
/// </summary>
[JsonDocumentation("Response to an email address validation request: whether the address is valid, and the address as cleaned by Draritix Customer Service.", Title = "Validate Email Address Response", AvailableSince = "17.32")]
public sealed class ValidateEmailAddressResponse : BaseCustomerServiceResponse
{
	/// <summary>
	/// Full name of the .NET type of this object, <c>Draritix.Basics.ValidateEmailAddressResponse</c>, which tells a reader what shape the JSON has.
	/// </summary>
	[JsonDocumentation("Full name of the .NET type of this object, Draritix.Basics.ValidateEmailAddressResponse, which tells a reader what shape the JSON has.", Example = "Draritix.Basics.ValidateEmailAddressResponse", AvailableSince = "24.0")]
	[JsonProperty("MetadataType")]
	[JsonPropertyName("MetadataType")]
	public string MetadataType { get; } = typeof(ValidateEmailAddressResponse).FullName;

	/// <summary>
	/// This is the only constructor, so both serializers build the object through it. Each JSON
	/// value is matched to the parameter whose name equals the property name, ignoring case:
	/// "Valid" goes to valid, "SourceCode" to sourceCode, and "MessageCode" to messageCode.
	/// Renaming a parameter so it no longer matches its property stops that value from being read.
	/// </summary>
	public ValidateEmailAddressResponse (
		bool valid
		, String sourceCode
		,String messageCode
	)
	{
		// Each parameter is copied straight into its property. The properties keep public setters,
		// so code that runs after construction can still overwrite them.
		Valid = valid;
		// No check is made here, so a null sourceCode is stored as null.
		SourceCode = sourceCode;
		// A null messageCode is likewise stored as given.
		MessageCode = messageCode;
	}

	/// <summary>
	/// Whether the email address is valid.
	/// </summary>
	[JsonDocumentation("Whether the email address is valid.", AvailableSince = "17.32")]
	[JsonProperty("Valid")]
	[JsonPropertyName("Valid")]
	public bool Valid { get; set; }

	/// <summary>
	/// Code identifying the source of the request.
	/// </summary>
	[JsonDocumentation("Code identifying the source of the request.", AvailableSince = "17.32")]
    [JsonProperty("SourceCode")]
    [JsonPropertyName("SourceCode")]
    public String SourceCode { get; set; }

	/// <summary>
	/// Code of the message accompanying the response.
	/// </summary>
	[JsonDocumentation("Code of the message accompanying the response.", AvailableSince = "22.0")]
    [JsonProperty("MessageCode")]
    [JsonPropertyName("MessageCode")]
    public String MessageCode { get; set; }

	/// <summary>
	/// Email address as cleaned by Draritix Customer Service.
	/// </summary>
	[JsonDocumentation("Email address as cleaned by Draritix Customer Service.", Example = "user@example.com", AvailableSince = "27.0")]
	[JsonProperty("EmailAddressClean")]
	[JsonPropertyName("EmailAddressClean")]
	public string EmailAddressClean { get; set; }
}
