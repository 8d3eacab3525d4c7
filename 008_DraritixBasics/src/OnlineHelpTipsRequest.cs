/*
 * Defines the payload a caller sends to ask for online help tips. It combines identity and context
 * fields for the installation, user, machine, GUI, licence and signed-in account with selection
 * criteria such as tags, the last message code, language preferences, a maximum count, category
 * and sorting order. Every property carries the same JSON name in both the Newtonsoft.Json and
 * System.Text.Json attributes, so either serializer reads and writes one wire shape; several of
 * those wire names differ from the C# names. Through IMeasurable it reports an approximate size by
 * adding one SizeUtility estimate per property. Beyond that estimate the class holds only mutable
 * properties, which callers set after the empty constructor.
 */
using System;
using System.Net;



namespace Draritix.Basics;

/// <summary>
/// Sealed, and its only behaviour is the IMeasurable size estimate. The JsonDocumentation
/// attributes on the class and each property carry descriptive text and metadata. The JsonProperty
/// and JsonPropertyName pair sets the wire name, and the two must stay equal so both serializers
/// agree.
/// </summary>
[JsonDocumentation(
    "Request for online help tips relevant to the caller's current context: its licence, GUI, Office integration and language preferences, and the tip-selection criteria.",
    Title = "Online Help Tips Request",
    AvailableSince = "22.0"
)]
public sealed class OnlineHelpTipsRequest : IMeasurable
{

    /// <summary>
    /// Get-only with an initializer from typeof(OnlineHelpTipsRequest).FullName, so every instance
    /// holds the namespace-qualified name of this class. No setter exists, so code cannot change it
    /// after construction. It is not one of the terms in GetEstimateSizeBytes.
    /// </summary>
    [JsonDocumentation(
        "Full name of the .NET type of this object, Draritix.Basics.OnlineHelpTipsRequest, which tells a reader what shape the JSON has.",
        Example        = "Draritix.Basics.OnlineHelpTipsRequest",
        AvailableSince = "24.0"
        )]
    [Newtonsoft.Json.JsonProperty("MetadataType")]
    [System.Text.Json.Serialization.JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(OnlineHelpTipsRequest).FullName;

    /// <summary>
    /// Initialization.
    /// </summary>
    public OnlineHelpTipsRequest()
    {
    }

    /// <summary>
    /// Implements IMeasurable by passing the same owner and executionOptions to
    /// SizeUtility.GetEstimateSizeBytes once per property and adding the results as long values.
    /// Overload resolution picks the SizeUtility method that fits each property's type: string,
    /// string[], DateTime, DateTime?, bool, bool?, int or IPAddress.
    /// </summary>
    public long GetEstimateSizeBytes(
        GlobalState owner, ExecutionOptions executionOptions)
    {
        // After Draretro the terms run in alphabetical order of property name.
        // IncludeOtherLanguages, Category, SortingOrder and MetadataType are not among them, and a
        // newly added property counts toward the estimate only once a term for it is added here.
        // For example, if SizeUtility returned 30 for Draretro, 50 for Tags and 0 for every other
        // call, the result would be 80.
        return
            SizeUtility.GetEstimateSizeBytes(owner, executionOptions, Draretro)
            + SizeUtility.GetEstimateSizeBytes(owner, executionOptions, ApplicationNameWithoutVersion)
            + SizeUtility.GetEstimateSizeBytes(owner, executionOptions, ApplicationVersion)
            + SizeUtility.GetEstimateSizeBytes(owner, executionOptions, Brand)
            + SizeUtility.GetEstimateSizeBytes(owner, executionOptions, BuildDateUtc)
            + SizeUtility.GetEstimateSizeBytes(owner, executionOptions, BuildTag)
            + SizeUtility.GetEstimateSizeBytes(owner, executionOptions, CallerAction)
            + SizeUtility.GetEstimateSizeBytes(owner, executionOptions, CallerApplUser)
            + SizeUtility.GetEstimateSizeBytes(owner, executionOptions, CallerMachine)
            + SizeUtility.GetEstimateSizeBytes(owner, executionOptions, CallerModule)
            + SizeUtility.GetEstimateSizeBytes(owner, executionOptions, CallerOsUser)
            + SizeUtility.GetEstimateSizeBytes(owner, executionOptions, CallerUser)
            + SizeUtility.GetEstimateSizeBytes(owner, executionOptions, DataContainerId)
            + SizeUtility.GetEstimateSizeBytes(owner, executionOptions, DateOccurredUtc)
            + SizeUtility.GetEstimateSizeBytes(owner, executionOptions, GuiAction)
            + SizeUtility.GetEstimateSizeBytes(owner, executionOptions, GuiIpV6AddressExternal)
            + SizeUtility.GetEstimateSizeBytes(owner, executionOptions, GuiIpV6AddressInternal)
            + SizeUtility.GetEstimateSizeBytes(owner, executionOptions, GuiLanguageCode)
            + SizeUtility.GetEstimateSizeBytes(owner, executionOptions, GuiMachine)
            + SizeUtility.GetEstimateSizeBytes(owner, executionOptions, GuiModule)
            + SizeUtility.GetEstimateSizeBytes(owner, executionOptions, GuiModuleName)
            + SizeUtility.GetEstimateSizeBytes(owner, executionOptions, GuiModuleVersion)
            + SizeUtility.GetEstimateSizeBytes(owner, executionOptions, GuiOsUser)
            + SizeUtility.GetEstimateSizeBytes(owner, executionOptions, InternallyControlled)
            + SizeUtility.GetEstimateSizeBytes(owner, executionOptions, IpV6AddressExternalSender)
            + SizeUtility.GetEstimateSizeBytes(owner, executionOptions, IsConsultantLicense)
            + SizeUtility.GetEstimateSizeBytes(owner, executionOptions, IsFreemiumLicense)
            + SizeUtility.GetEstimateSizeBytes(owner, executionOptions, IsPublicDataLicense)
            + SizeUtility.GetEstimateSizeBytes(owner, executionOptions, IsTrialLicense)
            + SizeUtility.GetEstimateSizeBytes(owner, executionOptions, Iuid)
            + SizeUtility.GetEstimateSizeBytes(owner, executionOptions, LicenseContractCode)
            + SizeUtility.GetEstimateSizeBytes(owner, executionOptions, LicenseKeyIdentifier)
            + SizeUtility.GetEstimateSizeBytes(owner, executionOptions, MaximumNumberOfTips)
            + SizeUtility.GetEstimateSizeBytes(owner, executionOptions, MessageCodeDisplayedLast)
            + SizeUtility.GetEstimateSizeBytes(owner, executionOptions, NeedsRecentTips)
            + SizeUtility.GetEstimateSizeBytes(owner, executionOptions, OfficeUserDropboxLogOnCode)
            + SizeUtility.GetEstimateSizeBytes(owner, executionOptions, OfficeUserEmailAddress)
            + SizeUtility.GetEstimateSizeBytes(owner, executionOptions, OfficeUserFirstName)
            + SizeUtility.GetEstimateSizeBytes(owner, executionOptions, OfficeUserFriendlyName)
            + SizeUtility.GetEstimateSizeBytes(owner, executionOptions, OfficeUserGoogleDriveLogOnCode)
            + SizeUtility.GetEstimateSizeBytes(owner, executionOptions, OfficeUserIcloudLogOnCode)
            + SizeUtility.GetEstimateSizeBytes(owner, executionOptions, OfficeUserLastName)
            + SizeUtility.GetEstimateSizeBytes(owner, executionOptions, OfficeUserLogOnCode)
            + SizeUtility.GetEstimateSizeBytes(owner, executionOptions, OfficeUserOneDriveLogOnCode)
            + SizeUtility.GetEstimateSizeBytes(owner, executionOptions, OfficeUserPhoneNumber)
            + SizeUtility.GetEstimateSizeBytes(owner, executionOptions, OfficeUserSigninNamePossibleAnonymized)
            + SizeUtility.GetEstimateSizeBytes(owner, executionOptions, PoolIdentity)
            + SizeUtility.GetEstimateSizeBytes(owner, executionOptions, PreferredTipLanguageCode)
            + SizeUtility.GetEstimateSizeBytes(owner, executionOptions, ProviderName)
            + SizeUtility.GetEstimateSizeBytes(owner, executionOptions, SessionId)
            + SizeUtility.GetEstimateSizeBytes(owner, executionOptions, SourceCode)
            + SizeUtility.GetEstimateSizeBytes(owner, executionOptions, Tags)
            + SizeUtility.GetEstimateSizeBytes(owner, executionOptions, UltimateFallbackTipLanguageCode)
            + SizeUtility.GetEstimateSizeBytes(owner, executionOptions, VersionLabel)
            + SizeUtility.GetEstimateSizeBytes(owner, executionOptions, VersionNumber)
            + SizeUtility.GetEstimateSizeBytes(owner, executionOptions, WindowTitle);
    }

    /// <summary>
    /// Plain string with no format check. It stays null until set or when the key is absent from
    /// incoming JSON.
    /// </summary>
    [JsonDocumentation(
        "Identifier of the connection pool the caller used when sending this request.",
        AvailableSince = "22.0"
        )]
    [Newtonsoft.Json.JsonProperty("PoolIdentity")]
    [System.Text.Json.Serialization.JsonPropertyName("PoolIdentity")]
    public string PoolIdentity { get; set; }

    /// <summary>
    /// Non-nullable DateTime, so an unset value reads as DateTime.MinValue rather than null, unlike
    /// BuildDateUtc. The type does not enforce the UTC kind the name implies, so callers must
    /// supply a UTC value themselves.
    /// </summary>
    [JsonDocumentation(
        "Date and time (UTC) the request occurred.",
        Example         = "2026-01-01T00:00:00Z",
        AvailableSince  = "22.0"
        )]
    [Newtonsoft.Json.JsonProperty("DateOccurredUtc")]
    [System.Text.Json.Serialization.JsonPropertyName("DateOccurredUtc")]
    public DateTime DateOccurredUtc { get; set; }

    /// <summary>
    /// A single code kept as text, used as a selection input alongside Tags. It is null when unset.
    /// </summary>
    [JsonDocumentation(
        "Code of the last message displayed to the user, used to select a relevant tip.",
        AvailableSince = "22.0"
        )]
    [Newtonsoft.Json.JsonProperty("MessageCodeDisplayedLast")]
    [System.Text.Json.Serialization.JsonPropertyName("MessageCodeDisplayedLast")]
    public string MessageCodeDisplayedLast { get; set; }

    /// <summary>
    /// Array reference that may be null, empty or populated; these are distinct states for any
    /// reader. Because the array is shared by reference, later changes to its elements show through
    /// this property.
    /// </summary>
    [JsonDocumentation(
        "Tags describing the context of the request, used to select relevant tips.",
        AvailableSince = "22.0"
        )]
    [Newtonsoft.Json.JsonProperty("Tags")]
    [System.Text.Json.Serialization.JsonPropertyName("Tags")]
    public string[] Tags { get; set; }

    /// <summary>
    /// The wire name is the same as the property name. The value is an opaque string, and it is the
    /// first term in the size sum.
    /// </summary>
    [JsonDocumentation(
        "Draritix Installation ID identifying the installation that sends the request.",
        AvailableSince = "22.0"
        )]
    [Newtonsoft.Json.JsonProperty("Draretro")]
    [System.Text.Json.Serialization.JsonPropertyName("Draretro")]
    public string Draretro { get; set; }

    /// <summary>
    /// Opaque string identifier, serialized under the same name.
    /// </summary>
    [JsonDocumentation(
        "Draritix User ID identifying the user that sends the request.",
        AvailableSince = "22.0"
        )]
    [Newtonsoft.Json.JsonProperty("Iuid")]
    [System.Text.Json.Serialization.JsonPropertyName("Iuid")]
    public string Iuid { get; set; }

    /// <summary>
    /// Opaque string, serialized under its own name with no format check.
    /// </summary>
    [JsonDocumentation(
        "Identifier of the data container the caller is connected to.",
        AvailableSince = "22.0"
        )]
    [Newtonsoft.Json.JsonProperty("DataContainerId")]
    [System.Text.Json.Serialization.JsonPropertyName("DataContainerId")]
    public string DataContainerId { get; set; }

    /// <summary>
    /// The Caller* properties describe the calling process. They are kept separate from the Gui*
    /// properties below, so the two sets can hold different users, machines, modules and actions.
    /// </summary>
    [JsonDocumentation(
        "Name of the user account the caller authenticated with.",
        AvailableSince = "22.0"
        )]
    [Newtonsoft.Json.JsonProperty("CallerUser")]
    [System.Text.Json.Serialization.JsonPropertyName("CallerUser")]
    public string CallerUser { get; set; }

    /// <summary>
    /// Operating-system account of the caller, separate from GuiOsUser.
    /// </summary>
    [JsonDocumentation(
        "Name of the operating system user account running the caller.",
        AvailableSince = "22.0"
        )]
    [Newtonsoft.Json.JsonProperty("CallerOsUser")]
    [System.Text.Json.Serialization.JsonPropertyName("CallerOsUser")]
    public string CallerOsUser { get; set; }

    /// <summary>
    /// Application-level account, a third user name alongside CallerUser and CallerOsUser.
    /// </summary>
    [JsonDocumentation(
        "Name of the application-level user account signed in to the caller.",
        AvailableSince = "22.0"
        )]
    [Newtonsoft.Json.JsonProperty("CallerApplUser")]
    [System.Text.Json.Serialization.JsonPropertyName("CallerApplUser")]
    public string CallerApplUser { get; set; }

    /// <summary>
    /// Free-text action name; no list of allowed values is checked here.
    /// </summary>
    [JsonDocumentation(
        "Action the caller was performing when the request was sent.",
        AvailableSince = "22.0"
        )]
    [Newtonsoft.Json.JsonProperty("CallerAction")]
    [System.Text.Json.Serialization.JsonPropertyName("CallerAction")]
    public string CallerAction { get; set; }

    /// <summary>
    /// Machine name of the caller, separate from GuiMachine.
    /// </summary>
    [JsonDocumentation(
        "Name of the machine the caller runs on.",
        AvailableSince = "22.0"
        )]
    [Newtonsoft.Json.JsonProperty("CallerMachine")]
    [System.Text.Json.Serialization.JsonPropertyName("CallerMachine")]
    public string CallerMachine { get; set; }

    /// <summary>
    /// Module of the caller, separate from GuiModule and GuiModuleName.
    /// </summary>
    [JsonDocumentation(
        "Name of the module of the caller that sent the request.",
        AvailableSince = "22.0"
        )]
    [Newtonsoft.Json.JsonProperty("CallerModule")]
    [System.Text.Json.Serialization.JsonPropertyName("CallerModule")]
    public string CallerModule { get; set; }

    /// <summary>
    /// The Gui* properties describe the GUI side and mirror several Caller* properties under their
    /// own wire names.
    /// </summary>
    [JsonDocumentation(
        "Name of the operating system user account running the GUI.",
        AvailableSince = "22.0"
        )]
    [Newtonsoft.Json.JsonProperty("GuiOsUser")]
    [System.Text.Json.Serialization.JsonPropertyName("GuiOsUser")]
    public string GuiOsUser { get; set; }

    /// <summary>
    /// Machine name of the GUI, separate from CallerMachine.
    /// </summary>
    [JsonDocumentation(
        "Name of the machine the GUI runs on.",
        AvailableSince = "22.0"
        )]
    [Newtonsoft.Json.JsonProperty("GuiMachine")]
    [System.Text.Json.Serialization.JsonPropertyName("GuiMachine")]
    public string GuiMachine { get; set; }

    /// <summary>
    /// Free-text action, separate from CallerAction.
    /// </summary>
    [JsonDocumentation(
        "Action the GUI was performing when the request was sent.",
        AvailableSince = "22.0"
        )]
    [Newtonsoft.Json.JsonProperty("GuiAction")]
    [System.Text.Json.Serialization.JsonPropertyName("GuiAction")]
    public string GuiAction { get; set; }

    /// <summary>
    /// Module identifier of the GUI. It is a different property from GuiModuleName below, and both
    /// are sent.
    /// </summary>
    [JsonDocumentation(
        "Name of the module of the GUI that sent the request.",
        AvailableSince = "22.0"
        )]
    [Newtonsoft.Json.JsonProperty("GuiModule")]
    [System.Text.Json.Serialization.JsonPropertyName("GuiModule")]
    public string GuiModule { get; set; }

    /// <summary>
    /// Kept as text and not parsed.
    /// </summary>
    [JsonDocumentation(
        "Name of the GUI module for logging purposes.",
        AvailableSince = "22.0"
        )]
    [Newtonsoft.Json.JsonProperty("GuiModuleName")]
    [System.Text.Json.Serialization.JsonPropertyName("GuiModuleName")]
    public string GuiModuleName { get; set; }

    /// <summary>
    /// A version held as a string, so no format is enforced here.
    /// </summary>
    [JsonDocumentation(
        "Version of the GUI module for logging purposes.",
        AvailableSince = "22.0"
        )]
    [Newtonsoft.Json.JsonProperty("GuiModuleVersion")]
    [System.Text.Json.Serialization.JsonPropertyName("GuiModuleVersion")]
    public string GuiModuleVersion { get; set; }

    /// <summary>
    /// The C# name contains V6, but the wire name is GuiIpAddressExternal, so renaming the property
    /// keeps the JSON contract only while the attributes stay unchanged. System.Net.IPAddress can
    /// hold IPv4 as well as IPv6, and the ipv6 format in the documentation attribute is not
    /// enforced by the type.
    /// </summary>
    [JsonDocumentation(
        "External IP address of the GUI.",
        Format            = "ipv6",
        AvailableSince    = "23.0"
        )]
    [Newtonsoft.Json.JsonProperty("GuiIpAddressExternal")]
    [System.Text.Json.Serialization.JsonPropertyName("GuiIpAddressExternal")]
    public IPAddress GuiIpV6AddressExternal { get; set; }

    /// <summary>
    /// Same naming split as the external address: the wire name is GuiIpAddressInternal and the
    /// type accepts either address family.
    /// </summary>
    [JsonDocumentation(
        "Internal IP address of the GUI.",
        Format          = "ipv6",
        AvailableSince  = "23.0"
        )]
    [Newtonsoft.Json.JsonProperty("GuiIpAddressInternal")]
    [System.Text.Json.Serialization.JsonPropertyName("GuiIpAddressInternal")]
    public IPAddress GuiIpV6AddressInternal { get; set; }

    /// <summary>
    /// Licence contract code as an opaque string.
    /// </summary>
    [JsonDocumentation(
        "Code of the licence contract of the caller.",
        AvailableSince = "22.0"
        )]
    [Newtonsoft.Json.JsonProperty("LicenseContractCode")]
    [System.Text.Json.Serialization.JsonPropertyName("LicenseContractCode")]
    public string LicenseContractCode { get; set; }

    /// <summary>
    /// Licence key identifier as an opaque string, separate from the contract code.
    /// </summary>
    [JsonDocumentation(
        "Identifier of the licence key of the caller.",
        AvailableSince = "22.0"
        )]
    [Newtonsoft.Json.JsonProperty("LicenseKeyIdentifier")]
    [System.Text.Json.Serialization.JsonPropertyName("LicenseKeyIdentifier")]
    public string LicenseKeyIdentifier { get; set; }

    /// <summary>
    /// The wire name drops V6 and reads IpAddressExternalSender. This is the sender's address,
    /// distinct from the two GUI addresses above.
    /// </summary>
    [JsonDocumentation(
        "External IP address of the sender.",
        Format            = "ipv6",
        AvailableSince    = "23.0"
        )]
    [Newtonsoft.Json.JsonProperty("IpAddressExternalSender")]
    [System.Text.Json.Serialization.JsonPropertyName("IpAddressExternalSender")]
    public IPAddress IpV6AddressExternalSender { get; set; }

    /// <summary>
    /// Free-text name of the driver, with no check against a list.
    /// </summary>
    [JsonDocumentation(
        "Name of the platform driver the caller was connected through.",
        AvailableSince = "22.0"
        )]
    [Newtonsoft.Json.JsonProperty("ProviderName")]
    [System.Text.Json.Serialization.JsonPropertyName("ProviderName")]
    public string ProviderName { get; set; }

    /// <summary>
    /// Free text that may be null or empty.
    /// </summary>
    [JsonDocumentation(
        "Title of the caller's active window when the request was sent.",
        AvailableSince = "22.0"
        )]
    [Newtonsoft.Json.JsonProperty("WindowTitle")]
    [System.Text.Json.Serialization.JsonPropertyName("WindowTitle")]
    public string WindowTitle { get; set; }

    /// <summary>
    /// Build tag as text, separate from VersionNumber and VersionLabel.
    /// </summary>
    [JsonDocumentation(
        "Build tag of the caller's software.",
        AvailableSince = "22.0"
        )]
    [Newtonsoft.Json.JsonProperty("BuildTag")]
    [System.Text.Json.Serialization.JsonPropertyName("BuildTag")]
    public string BuildTag { get; set; }

    /// <summary>
    /// A string rather than System.Version, so values in the dotted form of the example are carried
    /// as text and any format passes here.
    /// </summary>
    [JsonDocumentation(
        "Version number of the caller's software.",
        Example          = "24.0.123",
        AvailableSince   = "22.0"
        )]
    [Newtonsoft.Json.JsonProperty("VersionNumber")]
    [System.Text.Json.Serialization.JsonPropertyName("VersionNumber")]
    public string   VersionNumber { get; set; }

    /// <summary>
    /// Label text kept apart from VersionNumber, so the two can differ.
    /// </summary>
    [JsonDocumentation(
        "Version label of the caller's software.",
        AvailableSince = "22.0"
        )]
    [Newtonsoft.Json.JsonProperty("VersionLabel")]
    [System.Text.Json.Serialization.JsonPropertyName("VersionLabel")]
    public string VersionLabel { get; set; }

    /// <summary>
    /// The wire name is BuildDate, without the Utc suffix. Being nullable, it distinguishes an
    /// unknown build time (null) from a set one, which DateOccurredUtc cannot do.
    /// </summary>
    [JsonDocumentation(
        "Date and time (UTC) the caller's software was built.",
        Example         = "2026-01-01T00:00:00Z",
        AvailableSince  = "22.0"
        )]
    [Newtonsoft.Json.JsonProperty("BuildDate")]
    [System.Text.Json.Serialization.JsonPropertyName("BuildDate")]
    public DateTime? BuildDateUtc { get; set; }

    /// <summary>
    /// The licence flags are bool?, so each has three states; an absent or unset flag is null,
    /// which differs from an explicit false.
    /// </summary>
    [JsonDocumentation(
        "Whether the caller's licence is a trial licence.",
        AvailableSince = "22.0"
        )]
    [Newtonsoft.Json.JsonProperty("IsTrialLicense")]
    [System.Text.Json.Serialization.JsonPropertyName("IsTrialLicense")]
    public bool? IsTrialLicense { get; set; }

    /// <summary>
    /// Three-state flag like IsTrialLicense; null means unset.
    /// </summary>
    [JsonDocumentation(
        "Whether the caller's licence is a freemium licence.",
        AvailableSince = "22.0"
        )]
    [Newtonsoft.Json.JsonProperty("IsFreemiumLicense")]
    [System.Text.Json.Serialization.JsonPropertyName("IsFreemiumLicense")]
    public bool? IsFreemiumLicense { get; set; }

    /// <summary>
    /// The wire name is IsOpenDataLicense while the C# name says PublicData, so JSON readers and
    /// writers must use the attribute name.
    /// </summary>
    [JsonDocumentation(
        "Whether the caller's licence is a Public Data licence.",
        AvailableSince = "22.0"
        )]
    [Newtonsoft.Json.JsonProperty("IsOpenDataLicense")]
    [System.Text.Json.Serialization.JsonPropertyName("IsOpenDataLicense")]
    public bool? IsPublicDataLicense { get; set; }

    /// <summary>
    /// Three-state flag; null means unset.
    /// </summary>
    [JsonDocumentation(
        "Whether the caller's licence is a consultant licence.",
        AvailableSince = "22.0"
        )]
    [Newtonsoft.Json.JsonProperty("IsConsultantLicense")]
    [System.Text.Json.Serialization.JsonPropertyName("IsConsultantLicense")]
    public bool? IsConsultantLicense { get; set; }

    /// <summary>
    /// Brand text with no check against a list.
    /// </summary>
    [JsonDocumentation(
        "Brand of the product the caller runs.",
        AvailableSince = "22.0"
        )]
    [Newtonsoft.Json.JsonProperty("Brand")]
    [System.Text.Json.Serialization.JsonPropertyName("Brand")]
    public string Brand { get; set; }
        
    /// <summary>
    /// The OfficeUser* strings are carried as given with no format check, so the email address,
    /// names and phone number are not validated here.
    /// </summary>
    [JsonDocumentation(
        "Email address of the signed-in Office user.",
        Example         = "user@example.com",
        AvailableSince  = "22.0"
        )]
    [Newtonsoft.Json.JsonProperty("OfficeUserEmailAddress")]
    [System.Text.Json.Serialization.JsonPropertyName("OfficeUserEmailAddress")]
    public string OfficeUserEmailAddress { get; set; }

    /// <summary>
    /// Plain text, null when unset.
    /// </summary>
    [JsonDocumentation(
        "First name of the signed-in Office user.",
        AvailableSince = "22.0"
        )]
    [Newtonsoft.Json.JsonProperty("OfficeUserFirstName")]
    [System.Text.Json.Serialization.JsonPropertyName("OfficeUserFirstName")]
    public string OfficeUserFirstName { get; set; }

    /// <summary>
    /// Display name, separate from the first and last name fields.
    /// </summary>
    [JsonDocumentation(
        "Friendly display name of the signed-in Office user.",
        AvailableSince = "22.0"
        )]
    [Newtonsoft.Json.JsonProperty("OfficeUserFriendlyName")]
    [System.Text.Json.Serialization.JsonPropertyName("OfficeUserFriendlyName")]
    public string OfficeUserFriendlyName { get; set; }

    /// <summary>
    /// Plain text, null when unset.
    /// </summary>
    [JsonDocumentation(
        "Last name of the signed-in Office user.",
        AvailableSince = "22.0"
        )]
    [Newtonsoft.Json.JsonProperty("OfficeUserLastName")]
    [System.Text.Json.Serialization.JsonPropertyName("OfficeUserLastName")]
    public string OfficeUserLastName { get; set; }

    /// <summary>
    /// General log-on code. The storage-specific log-on codes below are separate properties.
    /// </summary>
    [JsonDocumentation(
        "Log on code of the signed-in Office user.",
        AvailableSince = "22.0"
        )]
    [Newtonsoft.Json.JsonProperty("OfficeUserLogOnCode")]
    [System.Text.Json.Serialization.JsonPropertyName("OfficeUserLogOnCode")]
    public string OfficeUserLogOnCode { get; set; }

    /// <summary>
    /// Kept as text, so no number format is checked or normalized.
    /// </summary>
    [JsonDocumentation(
        "Phone number of the signed-in Office user.",
        AvailableSince = "22.0"
        )]
    [Newtonsoft.Json.JsonProperty("OfficeUserPhoneNumber")]
    [System.Text.Json.Serialization.JsonPropertyName("OfficeUserPhoneNumber")]
    public string OfficeUserPhoneNumber { get; set; }

    /// <summary>
    /// Its value may already be anonymized, so it should not be expected to equal the email address
    /// or the log-on code.
    /// </summary>
    [JsonDocumentation(
        "Sign-in name of the Office user, possibly anonymized.",
        AvailableSince = "22.0"
        )]
    [Newtonsoft.Json.JsonProperty("OfficeUserSigninNamePossibleAnonymized")]
    [System.Text.Json.Serialization.JsonPropertyName("OfficeUserSigninNamePossibleAnonymized")]
    public string OfficeUserSigninNamePossibleAnonymized { get; set; }

    /// <summary>
    /// One of four storage-service log-on codes, each an independent nullable string.
    /// </summary>
    [JsonDocumentation(
        "Log on code of the signed-in OneDrive user.",
        AvailableSince = "22.0"
        )]
    [Newtonsoft.Json.JsonProperty("OfficeUserOneDriveLogOnCode")]
    [System.Text.Json.Serialization.JsonPropertyName("OfficeUserOneDriveLogOnCode")]
    public string OfficeUserOneDriveLogOnCode { get; set; }

    /// <summary>
    /// Independent nullable string, like the other storage log-on codes.
    /// </summary>
    [JsonDocumentation(
        "Log on code of the signed-in iCloud user.",
        AvailableSince = "22.0"
        )]
    [Newtonsoft.Json.JsonProperty("OfficeUserIcloudLogOnCode")]
    [System.Text.Json.Serialization.JsonPropertyName("OfficeUserIcloudLogOnCode")]
    public string OfficeUserIcloudLogOnCode { get; set; }

    /// <summary>
    /// Independent nullable string, like the other storage log-on codes.
    /// </summary>
    [JsonDocumentation(
        "Log on code of the signed-in Google Drive user.",
        AvailableSince = "22.0"
        )]
    [Newtonsoft.Json.JsonProperty("OfficeUserGoogleDriveLogOnCode")]
    [System.Text.Json.Serialization.JsonPropertyName("OfficeUserGoogleDriveLogOnCode")]
    public string OfficeUserGoogleDriveLogOnCode { get; set; }

    /// <summary>
    /// Independent nullable string, like the other storage log-on codes.
    /// </summary>
    [JsonDocumentation(
        "Log on code of the signed-in Dropbox user.",
        AvailableSince = "22.0"
        )]
    [Newtonsoft.Json.JsonProperty("OfficeUserDropboxLogOnCode")]
    [System.Text.Json.Serialization.JsonPropertyName("OfficeUserDropboxLogOnCode")]
    public string OfficeUserDropboxLogOnCode { get; set; }

    /// <summary>
    /// Session identifier as an opaque string.
    /// </summary>
    [JsonDocumentation(
        "Identifier of the caller's session.",
        AvailableSince = "22.0"
        )]
    [Newtonsoft.Json.JsonProperty("SessionId")]
    [System.Text.Json.Serialization.JsonPropertyName("SessionId")]
    public string SessionId { get; set; }

    /// <summary>
    /// A language code kept as a string, not a CultureInfo, so the value is not checked or parsed
    /// here.
    /// </summary>
    [JsonDocumentation(
        "Preferred user interface language code of the tips to return.",
        Example         = "nl-NL",
        AvailableSince = "22.0"
        )]
    [Newtonsoft.Json.JsonProperty("PreferredTipLanguageCode")]
    [System.Text.Json.Serialization.JsonPropertyName("PreferredTipLanguageCode")]
    public string PreferredTipLanguageCode { get; set; }

    /// <summary>
    /// Second language choice after PreferredTipLanguageCode. Both are plain strings and may be
    /// equal or null.
    /// </summary>
    [JsonDocumentation(
        "Language code to fall back to when no tips are available in the preferred language.",
        Example        = "en-US",
        AvailableSince = "22.0"
        )]
    [Newtonsoft.Json.JsonProperty("UltimateFallbackTipLanguageCode")]
    [System.Text.Json.Serialization.JsonPropertyName("UltimateFallbackTipLanguageCode")]
    public string UltimateFallbackTipLanguageCode { get; set; }

    /// <summary>
    /// Non-nullable, so it defaults to false when unset. It is not one of the size-estimate terms.
    /// </summary>
    [JsonDocumentation(
        "Whether to include tips in languages other than the preferred and fallback language.",
        AvailableSince = "22.0"
        )]
    [Newtonsoft.Json.JsonProperty("IncludeOtherLanguages")]
    [System.Text.Json.Serialization.JsonPropertyName("IncludeOtherLanguages")]
    public bool IncludeOtherLanguages { get; set; }

    /// <summary>
    /// The GUI's own language, kept separate from PreferredTipLanguageCode so the two can differ.
    /// </summary>
    [JsonDocumentation(
        "User interface language code of the GUI application.",
        Example        = "nl-NL",
        AvailableSince = "22.0"
        )]
    [Newtonsoft.Json.JsonProperty("GuiLanguageCode")]
    [System.Text.Json.Serialization.JsonPropertyName("GuiLanguageCode")]
    public string GuiLanguageCode { get; set; }

    /// <summary>
    /// Int that defaults to 0 when unset or absent from the JSON. Nothing here rejects zero or
    /// negative values.
    /// </summary>
    [JsonDocumentation(
        "Maximum number of tips to return.",
        Example        = "5",
        AvailableSince = "22.0"
        )]
    [Newtonsoft.Json.JsonProperty("MaximumNumberOfTips")]
    [System.Text.Json.Serialization.JsonPropertyName("MaximumNumberOfTips")]
    public int MaximumNumberOfTips { get; set; }

    /// <summary>
    /// Non-nullable bool, so it defaults to false (user-initiated) when unset.
    /// </summary>
    [JsonDocumentation(
        "Whether the query was internally controlled rather than user-initiated.",
        AvailableSince = "24.0"
        )]
    [Newtonsoft.Json.JsonProperty("InternallyControlled")]
    [System.Text.Json.Serialization.JsonPropertyName("InternallyControlled")]
    public bool InternallyControlled { get; set; }

    /// <summary>
    /// Non-nullable bool that defaults to false when unset, which allows older tips.
    /// </summary>
    [JsonDocumentation(
        "Whether the query requires recent tips, such as for system failures, rather than allowing older tips, such as for marketing purposes.",
        AvailableSince = "24.0"
        )]
    [Newtonsoft.Json.JsonProperty("NeedsRecentTips")]
    [System.Text.Json.Serialization.JsonPropertyName("NeedsRecentTips")]
    public bool NeedsRecentTips { get; set; }
    
    /// <summary>
    /// Free-text code. The response also has a SourceCode property with the same wire name.
    /// </summary>
    [JsonDocumentation(
        "Code identifying the source of the request.",
        AvailableSince = "24.0"
        )]
    [Newtonsoft.Json.JsonProperty("SourceCode")]
    [System.Text.Json.Serialization.JsonPropertyName("SourceCode")]
    public string SourceCode { get; set; }

    /// <summary>
    /// The wire name is ApplicationName, without the WithoutVersion suffix; the version travels
    /// separately in ApplicationVersion.
    /// </summary>
    [JsonDocumentation(
        "Name of the caller's application, without its version.",
        AvailableSince = "22.0"
        )]
    [Newtonsoft.Json.JsonProperty("ApplicationName")]
    [System.Text.Json.Serialization.JsonPropertyName("ApplicationName")]
    public string ApplicationNameWithoutVersion { get; set; }

    /// <summary>
    /// Application version as text, separate from VersionNumber and VersionLabel.
    /// </summary>
    [JsonDocumentation(
        "Version of the caller's application.",
        AvailableSince = "22.0"
        )]
    [Newtonsoft.Json.JsonProperty("ApplicationVersion")]
    [System.Text.Json.Serialization.JsonPropertyName("ApplicationVersion")]
    public string ApplicationVersion { get; set; }

    /// <summary>
    /// Nullable string with no list of allowed values. It is not among the size-estimate terms.
    /// </summary>
    [JsonDocumentation(
        "Category of tips the request is limited to.",
        AvailableSince = "24.0"
        )]
    [Newtonsoft.Json.JsonProperty("Category")]
    [System.Text.Json.Serialization.JsonPropertyName("Category")]
    public string Category { get; set; }

    /// <summary>
    /// A plain string rather than an enum, so any value passes here. Like Category, it is left out
    /// of GetEstimateSizeBytes.
    /// </summary>
    [JsonDocumentation(
        "Order in which the returned tips are to be sorted.",
        AvailableSince = "24.0"
        )]
    [Newtonsoft.Json.JsonProperty("SortingOrder")]
    [System.Text.Json.Serialization.JsonPropertyName("SortingOrder")]
    public string SortingOrder { get; set; }
}
