namespace Draritix.Basics;

using System;
using System.Net;
using System.Text.Json.Serialization;

using Newtonsoft.Json;

/// <summary>
/// Request to retrieve the user messages queued for the caller's licence installation, identifying the
/// caller, its Graphical User Interface (GUI), licence, Office integration and the locally stored user
/// settings.
/// </summary>
[JsonDocumentation(
    "Request to retrieve the user messages queued for the caller's licence installation, identifying the caller, its GUI, licence, Office integration and locally stored user settings.",
    Title = "Retrieve User Messages Request",
    AvailableSince = "17.32"
    )]
public sealed class RetrieveUserMessagesRequest : IMeasurable
{
    /// <summary>
    /// This property has only a getter, so both serializers write it but cannot assign it when
    /// reading. Any incoming "MetadataType" value is dropped, and the property always holds this
    /// class's full type name. The value comes from typeof, so renaming the class or moving it to
    /// another namespace changes what every serialized request carries. Any reader that matches on
    /// this string would then stop recognizing the JSON. The property has no order attribute.
    /// System.Text.Json gives it order 0 and Newtonsoft.Json sorts an unset order as -1, so both
    /// write it ahead of the properties that have positive orders. GuiModuleName, GuiModuleVersion,
    /// ApplicationNameWithoutVersion and ApplicationVersion also have no order, so they land in
    /// that same leading group.
    /// </summary>
    [JsonDocumentation(
        "Full name of the .NET type of this object, Draritix.Basics.RetrieveUserMessagesRequest, which tells a reader what shape the JSON has.",
        Example = "Draritix.Basics.RetrieveUserMessagesRequest",
        AvailableSince = "24.0"
    )]
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(RetrieveUserMessagesRequest).FullName;

    /// <summary>
    /// Constructor.
    /// </summary>
    public RetrieveUserMessagesRequest()
    {
    }

    /// <inheritdoc />
    public long GetEstimateSizeBytes(
        GlobalState owner,
        ExecutionOptions executionOptions
    )
    {
        return
            SizeUtility.GetEstimateSizeBytes(owner, executionOptions, Draretro) +
            SizeUtility.GetEstimateSizeBytes(owner, executionOptions, Iuid) +
            SizeUtility.GetEstimateSizeBytes(owner, executionOptions, DataContainerId) +
            SizeUtility.GetEstimateSizeBytes(owner, executionOptions, CallerUser) +
            SizeUtility.GetEstimateSizeBytes(owner, executionOptions, CallerOsUser) +
            SizeUtility.GetEstimateSizeBytes(owner, executionOptions, CallerApplUser) +
            SizeUtility.GetEstimateSizeBytes(owner, executionOptions, CallerAction) +
            SizeUtility.GetEstimateSizeBytes(owner, executionOptions, CallerMachine) +
            SizeUtility.GetEstimateSizeBytes(owner, executionOptions, CallerModule) +
            SizeUtility.GetEstimateSizeBytes(owner, executionOptions, GuiOsUser) +
            SizeUtility.GetEstimateSizeBytes(owner, executionOptions, GuiMachine) +
            SizeUtility.GetEstimateSizeBytes(owner, executionOptions, GuiAction) +
            SizeUtility.GetEstimateSizeBytes(owner, executionOptions, GuiIpV6AddressExternal) +
            SizeUtility.GetEstimateSizeBytes(owner, executionOptions, GuiIpV6AddressInternal) +
            SizeUtility.GetEstimateSizeBytes(owner, executionOptions, GuiModule) +
            SizeUtility.GetEstimateSizeBytes(owner, executionOptions, GuiModuleName) +
            SizeUtility.GetEstimateSizeBytes(owner, executionOptions, GuiModuleVersion) +
            SizeUtility.GetEstimateSizeBytes(owner, executionOptions, ApplPartitions) +
            SizeUtility.GetEstimateSizeBytes(owner, executionOptions, BillingId) +
            SizeUtility.GetEstimateSizeBytes(owner, executionOptions, BillingPoolIdentityId) +
            SizeUtility.GetEstimateSizeBytes(owner, executionOptions, LicenseContractCode) +
            SizeUtility.GetEstimateSizeBytes(owner, executionOptions, LicenseKeyIdentifier) +
            SizeUtility.GetEstimateSizeBytes(owner, executionOptions, IpV6AddressExternalSender) +
            SizeUtility.GetEstimateSizeBytes(owner, executionOptions, ProviderName) +
            SizeUtility.GetEstimateSizeBytes(owner, executionOptions, WindowTitle) +
            SizeUtility.GetEstimateSizeBytes(owner, executionOptions, BuildTag) +
            SizeUtility.GetEstimateSizeBytes(owner, executionOptions, VersionNumber) +
            SizeUtility.GetEstimateSizeBytes(owner, executionOptions, VersionLabel) +
            SizeUtility.GetEstimateSizeBytes(owner, executionOptions, BuildDateUtc) +
            SizeUtility.GetEstimateSizeBytes(owner, executionOptions, UtcTime) +
            SizeUtility.GetEstimateSizeBytes(owner, executionOptions, IsTrialLicense) +
            SizeUtility.GetEstimateSizeBytes(owner, executionOptions, IsFreemiumLicense) +
            SizeUtility.GetEstimateSizeBytes(owner, executionOptions, IsUnpaidLicense) +
            SizeUtility.GetEstimateSizeBytes(owner, executionOptions, IsPublicDataLicense) +
            SizeUtility.GetEstimateSizeBytes(owner, executionOptions, IsConsultantLicense) +
            SizeUtility.GetEstimateSizeBytes(owner, executionOptions, Event) +
            SizeUtility.GetEstimateSizeBytes(owner, executionOptions, Brand) +
            SizeUtility.GetEstimateSizeBytes(owner, executionOptions, OfficeUserEmailAddress) +
            SizeUtility.GetEstimateSizeBytes(owner, executionOptions, OfficeUserFirstName) +
            SizeUtility.GetEstimateSizeBytes(owner, executionOptions, OfficeUserFriendlyName) +
            SizeUtility.GetEstimateSizeBytes(owner, executionOptions, OfficeUserLastName) +
            SizeUtility.GetEstimateSizeBytes(owner, executionOptions, OfficeUserLogOnCode) +
            SizeUtility.GetEstimateSizeBytes(owner, executionOptions, OfficeUserPhoneNumber) +
            SizeUtility.GetEstimateSizeBytes(owner, executionOptions, OfficeUserSigninNamePossibleAnonymized) +
            SizeUtility.GetEstimateSizeBytes(owner, executionOptions, OfficeUserOneDriveLogOnCode) +
            SizeUtility.GetEstimateSizeBytes(owner, executionOptions, OfficeUserIcloudLogOnCode) +
            SizeUtility.GetEstimateSizeBytes(owner, executionOptions, OfficeUserGoogleDriveLogOnCode) +
            SizeUtility.GetEstimateSizeBytes(owner, executionOptions, OfficeUserDropboxLogOnCode) +
            SizeUtility.GetEstimateSizeBytes(owner, executionOptions, SettingsPersonFirstName) +
            SizeUtility.GetEstimateSizeBytes(owner, executionOptions, SettingsPersonLastName) +
            SizeUtility.GetEstimateSizeBytes(owner, executionOptions, SettingsPersonEmployer) +
            SizeUtility.GetEstimateSizeBytes(owner, executionOptions, SettingsPersonEmailAddress) +
            SizeUtility.GetEstimateSizeBytes(owner, executionOptions, SettingsPersonEmailAddressSupportMessages) +
            SizeUtility.GetEstimateSizeBytes(owner, executionOptions, SettingsPersonEmailAddressNews) +
            SizeUtility.GetEstimateSizeBytes(owner, executionOptions, SettingsPersonGender) +
            SizeUtility.GetEstimateSizeBytes(owner, executionOptions, PoolIdentity) +
            SizeUtility.GetEstimateSizeBytes(owner, executionOptions, GuiLanguageCode) +
            SizeUtility.GetEstimateSizeBytes(owner, executionOptions, OsLanguageCode) +
            SizeUtility.GetEstimateSizeBytes(owner, executionOptions, SettingsLastLanguage) +
            SizeUtility.GetEstimateSizeBytes(owner, executionOptions, SettingsPersonPhoneWork) +
            SizeUtility.GetEstimateSizeBytes(owner, executionOptions, SettingsPersonPhoneMobile) +
            SizeUtility.GetEstimateSizeBytes(owner, executionOptions, SessionId) +
            SizeUtility.GetEstimateSizeBytes(owner, executionOptions, ApplicationNameWithoutVersion) +
            SizeUtility.GetEstimateSizeBytes(owner, executionOptions, ApplicationVersion);
    }

    /// <summary>
    /// Identifier of the connection pool the caller used when sending this request.
    /// </summary>
    [JsonProperty("PoolIdentity", Order = 10)]
    [JsonPropertyName("PoolIdentity")]
    [JsonPropertyOrder(10)]
    [JsonDocumentation("Identifier of the connection pool the caller used when sending this request.", AvailableSince = "17.32")]
    public string PoolIdentity { get; set; }

    /// <summary>
    /// Name of the event this request represents, used by Draritix Customer Service to route and log the request.
    /// </summary>
    [JsonProperty("Event", Order = 20)]
    [JsonPropertyName("Event")]
    [JsonPropertyOrder(20)]
    [JsonDocumentation("Name of the event this request represents, used by Draritix Customer Service to route and log the request.", AvailableSince = "17.32")]
    public string Event { get; set; }

    /// <summary>
    /// Draritix Installation ID identifying the installation that sends the request.
    /// </summary>
    [JsonProperty("Draretro", Order = 30)]
    [JsonPropertyName("Draretro")]
    [JsonPropertyOrder(30)]
    [JsonDocumentation("Draritix Installation ID identifying the installation that sends the request.", AvailableSince = "17.32")]
    public string Draretro { get; set; }

    /// <summary>
    /// Draritix User ID identifying the user that sends the request.
    /// </summary>
    [JsonProperty("Iuid", Order = 40)]
    [JsonPropertyName("Iuid")]
    [JsonPropertyOrder(40)]
    [JsonDocumentation("Draritix User ID identifying the user that sends the request.", AvailableSince = "17.32")]
    public string Iuid { get; set; }

    /// <summary>
    /// Identifier of the data container the caller is connected to.
    /// </summary>
    [JsonProperty("DataContainerId", Order = 50)]
    [JsonPropertyName("DataContainerId")]
    [JsonPropertyOrder(50)]
    [JsonDocumentation("Identifier of the data container the caller is connected to.", AvailableSince = "17.32")]
    public string DataContainerId { get; set; }

    /// <summary>
    /// Name of the user account the caller authenticated with.
    /// </summary>
    [JsonProperty("CallerUser", Order = 250)]
    [JsonPropertyName("CallerUser")]
    [JsonPropertyOrder(250)]
    [JsonDocumentation("Name of the user account the caller authenticated with.", AvailableSince = "17.32")]
    public string CallerUser { get; set; }

    /// <summary>
    /// Name of the operating system user account running the caller.
    /// </summary>
    [JsonProperty("CallerOsUser", Order = 260)]
    [JsonPropertyName("CallerOsUser")]
    [JsonPropertyOrder(260)]
    [JsonDocumentation("Name of the operating system user account running the caller.", AvailableSince = "17.32")]
    public string CallerOsUser { get; set; }

    /// <summary>
    /// Name of the application-level user account signed in to the caller.
    /// </summary>
    [JsonProperty("CallerApplUser", Order = 270)]
    [JsonPropertyName("CallerApplUser")]
    [JsonPropertyOrder(270)]
    [JsonDocumentation("Name of the application-level user account signed in to the caller.", AvailableSince = "17.32")]
    public string CallerApplUser { get; set; }

    /// <summary>
    /// Action the caller was performing when the request was sent.
    /// </summary>
    [JsonProperty("CallerAction", Order = 280)]
    [JsonPropertyName("CallerAction")]
    [JsonPropertyOrder(280)]
    [JsonDocumentation("Action the caller was performing when the request was sent.", AvailableSince = "17.32")]
    public string CallerAction { get; set; }

    /// <summary>
    /// Name of the machine the caller runs on.
    /// </summary>
    [JsonProperty("CallerMachine", Order = 290)]
    [JsonPropertyName("CallerMachine")]
    [JsonPropertyOrder(290)]
    [JsonDocumentation("Name of the machine the caller runs on.", AvailableSince = "17.32")]
    public string CallerMachine { get; set; }

    /// <summary>
    /// Name of the module of the caller that sent the request.
    /// </summary>
    [JsonProperty("CallerModule", Order = 300)]
    [JsonPropertyName("CallerModule")]
    [JsonPropertyOrder(300)]
    [JsonDocumentation("Name of the module of the caller that sent the request.", AvailableSince = "17.32")]
    public string CallerModule { get; set; }

    /// <summary>
    /// User interface language code of the operating system.
    /// </summary>
    [JsonProperty("OsLanguageCode", Order = 60)]
    [JsonPropertyName("OsLanguageCode")]
    [JsonPropertyOrder(60)]
    [JsonDocumentation("User interface language code of the operating system.", Example = "nl-NL", AvailableSince = "17.32")]
    public string OsLanguageCode { get; set; }

    /// <summary>
    /// Identifier used to bill the request.
    /// </summary>
    [JsonProperty("BillingId", Order = 70)]
    [JsonPropertyName("BillingId")]
    [JsonPropertyOrder(70)]
    [JsonDocumentation("Identifier used to bill the request.", AvailableSince = "22.0")]
    public string BillingId { get; set; }

    /// <summary>
    /// Identifier of the billing pool identity the request is billed to.
    /// </summary>
    [JsonProperty("BillingPoolIdentityId", Order = 80)]
    [JsonPropertyName("BillingPoolIdentityId")]
    [JsonPropertyOrder(80)]
    [JsonDocumentation("Identifier of the billing pool identity the request is billed to.", AvailableSince = "23.0")]
    public string BillingPoolIdentityId { get; set; }

    /// <summary>
    /// Code of the licence contract of the caller.
    /// </summary>
    [JsonProperty("LicenseContractCode", Order = 90)]
    [JsonPropertyName("LicenseContractCode")]
    [JsonPropertyOrder(90)]
    [JsonDocumentation("Code of the licence contract of the caller.", AvailableSince = "17.32")]
    public string LicenseContractCode { get; set; }

    /// <summary>
    /// Identifier of the licence key of the caller.
    /// </summary>
    [JsonProperty("LicenseKeyIdentifier", Order = 100)]
    [JsonPropertyName("LicenseKeyIdentifier")]
    [JsonPropertyOrder(100)]
    [JsonDocumentation("Identifier of the licence key of the caller.", AvailableSince = "17.32")]
    public string LicenseKeyIdentifier { get; set; }

    /// <summary>
    /// External IP address of the sender.
    /// </summary>
    [JsonProperty("IpAddressExternalSender", Order = 110)]
    [JsonPropertyName("IpAddressExternalSender")]
    [JsonPropertyOrder(110)]
    [JsonDocumentation("External IP address of the sender.", Format = "ipv6", AvailableSince = "23.0")]
    public IPAddress IpV6AddressExternalSender { get; set; }

    /// <summary>
    /// Name of the platform driver the caller was connected through.
    /// </summary>
    [JsonProperty("ProviderName", Order = 120)]
    [JsonPropertyName("ProviderName")]
    [JsonPropertyOrder(120)]
    [JsonDocumentation("Name of the platform driver the caller was connected through.", AvailableSince = "17.32")]
    public string ProviderName { get; set; }

    /// <summary>
    /// Build tag of the caller's software.
    /// </summary>
    [JsonProperty("BuildTag", Order = 130)]
    [JsonPropertyName("BuildTag")]
    [JsonPropertyOrder(130)]
    [JsonDocumentation("Build tag of the caller's software.", AvailableSince = "17.32")]
    public string BuildTag { get; set; }

    /// <summary>
    /// Version number of the caller's software.
    /// </summary>
    [JsonProperty("VersionNumber", Order = 140)]
    [JsonPropertyName("VersionNumber")]
    [JsonPropertyOrder(140)]
    [JsonDocumentation("Version number of the caller's software.", Example = "24.0.123", AvailableSince = "17.32")]
    public string VersionNumber { get; set; }

    /// <summary>
    /// Version label of the caller's software.
    /// </summary>
    [JsonProperty("VersionLabel", Order = 150)]
    [JsonPropertyName("VersionLabel")]
    [JsonPropertyOrder(150)]
    [JsonDocumentation("Version label of the caller's software.", AvailableSince = "17.32")]
    public string VersionLabel { get; set; }

    /// <summary>
    /// Date and time (UTC) the caller's software was built.
    /// </summary>
    [JsonProperty("BuildDate", Order = 160)]
    [JsonPropertyName("BuildDate")]
    [JsonPropertyOrder(160)]
    [JsonDocumentation("Date and time (UTC) the caller's software was built.", Example = "2026-01-01T00:00:00Z", AvailableSince = "17.32")]
    public DateTime? BuildDateUtc { get; set; }

    /// <summary>
    /// Date and time (UTC) on the caller's device when the request was sent.
    /// </summary>
    [JsonProperty("UtcTime", Order = 170)]
    [JsonPropertyName("UtcTime")]
    [JsonPropertyOrder(170)]
    [JsonDocumentation("Date and time (UTC) on the caller's device when the request was sent.", Example = "2026-01-01T00:00:00Z", AvailableSince = "17.32")]
    public DateTime? UtcTime { get; set; }

    /// <summary>
    /// Whether the caller's licence is a trial licence.
    /// </summary>
    [JsonProperty("IsTrialLicense", Order = 180)]
    [JsonPropertyName("IsTrialLicense")]
    [JsonPropertyOrder(180)]
    [JsonDocumentation("Whether the caller's licence is a trial licence.", AvailableSince = "17.32")]
    public bool? IsTrialLicense { get; set; }

    /// <summary>
    /// Whether the caller's licence is a freemium licence.
    /// </summary>
    [JsonProperty("IsFreemiumLicense", Order = 190)]
    [JsonPropertyName("IsFreemiumLicense")]
    [JsonPropertyOrder(190)]
    [JsonDocumentation("Whether the caller's licence is a freemium licence.", AvailableSince = "17.32")]
    public bool? IsFreemiumLicense { get; set; }

    /// <summary>
    /// Whether the caller's licence is an unpaid licence.
    /// </summary>
    [JsonProperty("IsUnpaidLicense", Order = 200)]
    [JsonPropertyName("IsUnpaidLicense")]
    [JsonPropertyOrder(200)]
    [JsonDocumentation("Whether the caller's licence is an unpaid licence.", AvailableSince = "17.32")]
    public bool? IsUnpaidLicense { get; set; }

    /// <summary>
    /// Whether the caller's licence is a Public Data licence.
    /// </summary>
    [JsonProperty("IsOpenDataLicense", Order = 210)]
    [JsonPropertyName("IsOpenDataLicense")]
    [JsonPropertyOrder(210)]
    [JsonDocumentation("Whether the caller's licence is a Public Data licence.", AvailableSince = "20.0")]
    public bool? IsPublicDataLicense { get; set; }

    /// <summary>
    /// Whether the caller's licence is a consultant licence.
    /// </summary>
    [JsonProperty("IsConsultantLicense", Order = 220)]
    [JsonPropertyName("IsConsultantLicense")]
    [JsonPropertyOrder(220)]
    [JsonDocumentation("Whether the caller's licence is a consultant licence.", AvailableSince = "17.32")]
    public bool? IsConsultantLicense { get; set; }

    /// <summary>
    /// Brand of the product the caller runs.
    /// </summary>
    [JsonProperty("Brand", Order = 230)]
    [JsonPropertyName("Brand")]
    [JsonPropertyOrder(230)]
    [JsonDocumentation("Brand of the product the caller runs.", AvailableSince = "17.32")]
    public string Brand { get; set; }

    /// <summary>
    /// Title of the caller's active window when the request was sent.
    /// </summary>
    [JsonProperty("WindowTitle", Order = 240)]
    [JsonPropertyName("WindowTitle")]
    [JsonPropertyOrder(240)]
    [JsonDocumentation("Title of the caller's active window when the request was sent.", AvailableSince = "17.32")]
    public string WindowTitle { get; set; }

    /// <summary>
    /// Name of the operating system user account running the GUI.
    /// </summary>
    [JsonProperty("GuiOsUser", Order = 310)]
    [JsonPropertyName("GuiOsUser")]
    [JsonPropertyOrder(310)]
    [JsonDocumentation("Name of the operating system user account running the GUI.", AvailableSince = "17.32")]
    public string GuiOsUser { get; set; }

    /// <summary>
    /// Name of the machine the GUI runs on.
    /// </summary>
    [JsonProperty("GuiMachine", Order = 320)]
    [JsonPropertyName("GuiMachine")]
    [JsonPropertyOrder(320)]
    [JsonDocumentation("Name of the machine the GUI runs on.", AvailableSince = "17.32")]
    public string GuiMachine { get; set; }

    /// <summary>
    /// Action the GUI was performing when the request was sent.
    /// </summary>
    [JsonProperty("GuiAction", Order = 330)]
    [JsonPropertyName("GuiAction")]
    [JsonPropertyOrder(330)]
    [JsonDocumentation("Action the GUI was performing when the request was sent.", AvailableSince = "17.32")]
    public string GuiAction { get; set; }

    /// <summary>
    /// External IP address of the GUI.
    /// </summary>
    [JsonProperty("GuiIpAddressExternal", Order = 340)]
    [JsonPropertyName("GuiIpAddressExternal")]
    [JsonPropertyOrder(340)]
    [JsonDocumentation("External IP address of the GUI.", Format = "ipv6", AvailableSince = "23.0")]
    public IPAddress GuiIpV6AddressExternal { get; set; }

    /// <summary>
    /// Internal IP address of the GUI.
    /// </summary>
    [JsonProperty("GuiIpAddressInternal", Order = 350)]
    [JsonPropertyName("GuiIpAddressInternal")]
    [JsonPropertyOrder(350)]
    [JsonDocumentation("Internal IP address of the GUI.", Format = "ipv6", AvailableSince = "23.0")]
    public IPAddress GuiIpV6AddressInternal { get; set; }

    /// <summary>
    /// Name of the module of the GUI that sent the request.
    /// </summary>
    [JsonProperty("GuiModule", Order = 360)]
    [JsonPropertyName("GuiModule")]
    [JsonPropertyOrder(360)]
    [JsonDocumentation("Name of the module of the GUI that sent the request.", AvailableSince = "17.32")]
    public string GuiModule { get; set; }

    /// <summary>
    /// Name of the GUI module for logging purposes.
    /// </summary>
    [JsonProperty("GuiModuleName")]
    [JsonPropertyName("GuiModuleName")]
    [JsonDocumentation("Name of the GUI module for logging purposes.", AvailableSince = "22.0")]
    public string GuiModuleName { get; set; }

    /// <summary>
    /// Version of the GUI module for logging purposes.
    /// </summary>
    [JsonProperty("GuiModuleVersion")]
    [JsonPropertyName("GuiModuleVersion")]
    [JsonDocumentation("Version of the GUI module for logging purposes.", AvailableSince = "22.0")]
    public string GuiModuleVersion { get; set; }

    /// <summary>
    /// User interface language code of the GUI application.
    /// </summary>
    [JsonProperty("GuiLanguageCode", Order = 370)]
    [JsonPropertyName("GuiLanguageCode")]
    [JsonPropertyOrder(370)]
    [JsonDocumentation("User interface language code of the GUI application.", Example = "nl-NL", AvailableSince = "17.32")]
    public string GuiLanguageCode { get; set; }

    /// <summary>
    /// Email address of the signed-in Office user.
    /// </summary>
    [JsonProperty("OfficeUserEmailAddress", Order = 380)]
    [JsonPropertyName("OfficeUserEmailAddress")]
    [JsonPropertyOrder(380)]
    [JsonDocumentation("Email address of the signed-in Office user.", Example = "user@example.com", AvailableSince = "17.32")]
    public string OfficeUserEmailAddress { get; set; }

    /// <summary>
    /// First name of the signed-in Office user.
    /// </summary>
    [JsonProperty("OfficeUserFirstName", Order = 390)]
    [JsonPropertyName("OfficeUserFirstName")]
    [JsonPropertyOrder(390)]
    [JsonDocumentation("First name of the signed-in Office user.", AvailableSince = "17.32")]
    public string OfficeUserFirstName { get; set; }

    /// <summary>
    /// Friendly display name of the signed-in Office user.
    /// </summary>
    [JsonProperty("OfficeUserFriendlyName", Order = 400)]
    [JsonPropertyName("OfficeUserFriendlyName")]
    [JsonPropertyOrder(400)]
    [JsonDocumentation("Friendly display name of the signed-in Office user.", AvailableSince = "17.32")]
    public string OfficeUserFriendlyName { get; set; }

    /// <summary>
    /// Last name of the signed-in Office user.
    /// </summary>
    [JsonProperty("OfficeUserLastName", Order = 410)]
    [JsonPropertyName("OfficeUserLastName")]
    [JsonPropertyOrder(410)]
    [JsonDocumentation("Last name of the signed-in Office user.", AvailableSince = "17.32")]
    public string OfficeUserLastName { get; set; }

    /// <summary>
    /// Log on code of the signed-in Office user.
    /// </summary>
    [JsonProperty("OfficeUserLogOnCode", Order = 420)]
    [JsonPropertyName("OfficeUserLogOnCode")]
    [JsonPropertyOrder(420)]
    [JsonDocumentation("Log on code of the signed-in Office user.", AvailableSince = "17.32")]
    public string OfficeUserLogOnCode { get; set; }

    /// <summary>
    /// Phone number of the signed-in Office user.
    /// </summary>
    [JsonProperty("OfficeUserPhoneNumber", Order = 430)]
    [JsonPropertyName("OfficeUserPhoneNumber")]
    [JsonPropertyOrder(430)]
    [JsonDocumentation("Phone number of the signed-in Office user.", AvailableSince = "17.32")]
    public string OfficeUserPhoneNumber { get; set; }

    /// <summary>
    /// Sign-in name of the Office user, possibly anonymized.
    /// </summary>
    [JsonProperty("OfficeUserSigninNamePossibleAnonymized", Order = 440)]
    [JsonPropertyName("OfficeUserSigninNamePossibleAnonymized")]
    [JsonPropertyOrder(440)]
    [JsonDocumentation("Sign-in name of the Office user, possibly anonymized.", AvailableSince = "17.32")]
    public string OfficeUserSigninNamePossibleAnonymized { get; set; }

    /// <summary>
    /// Log on code of the signed-in OneDrive user.
    /// </summary>
    [JsonProperty("OfficeUserOneDriveLogOnCode", Order = 450)]
    [JsonPropertyName("OfficeUserOneDriveLogOnCode")]
    [JsonPropertyOrder(450)]
    [JsonDocumentation("Log on code of the signed-in OneDrive user.", AvailableSince = "17.32")]
    public string OfficeUserOneDriveLogOnCode { get; set; }

    /// <summary>
    /// Log on code of the signed-in iCloud user.
    /// </summary>
    [JsonProperty("OfficeUserIcloudLogOnCode", Order = 460)]
    [JsonPropertyName("OfficeUserIcloudLogOnCode")]
    [JsonPropertyOrder(460)]
    [JsonDocumentation("Log on code of the signed-in iCloud user.", AvailableSince = "17.32")]
    public string OfficeUserIcloudLogOnCode { get; set; }

    /// <summary>
    /// Log on code of the signed-in Google Drive user.
    /// </summary>
    [JsonProperty("OfficeUserGoogleDriveLogOnCode", Order = 470)]
    [JsonPropertyName("OfficeUserGoogleDriveLogOnCode")]
    [JsonPropertyOrder(470)]
    [JsonDocumentation("Log on code of the signed-in Google Drive user.", AvailableSince = "17.32")]
    public string OfficeUserGoogleDriveLogOnCode { get; set; }

    /// <summary>
    /// Log on code of the signed-in Dropbox user.
    /// </summary>
    [JsonProperty("OfficeUserDropboxLogOnCode", Order = 480)]
    [JsonPropertyName("OfficeUserDropboxLogOnCode")]
    [JsonPropertyOrder(480)]
    [JsonDocumentation("Log on code of the signed-in Dropbox user.", AvailableSince = "17.32")]
    public string OfficeUserDropboxLogOnCode { get; set; }

    /// <summary>
    /// First name of the person from the local user settings.
    /// </summary>
    [JsonProperty("SettingsPersonFirstName", Order = 490)]
    [JsonPropertyName("SettingsPersonFirstName")]
    [JsonPropertyOrder(490)]
    [JsonDocumentation("First name of the person from the local user settings.", AvailableSince = "17.32")]
    public string SettingsPersonFirstName { get; set; }

    /// <summary>
    /// Last name of the person from the local user settings.
    /// </summary>
    [JsonProperty("SettingsPersonLastName", Order = 500)]
    [JsonPropertyName("SettingsPersonLastName")]
    [JsonPropertyOrder(500)]
    [JsonDocumentation("Last name of the person from the local user settings.", AvailableSince = "17.32")]
    public string SettingsPersonLastName { get; set; }

    /// <summary>
    /// Employer of the person from the local user settings.
    /// </summary>
    [JsonProperty("SettingsPersonEmployer", Order = 510)]
    [JsonPropertyName("SettingsPersonEmployer")]
    [JsonPropertyOrder(510)]
    [JsonDocumentation("Employer of the person from the local user settings.", AvailableSince = "17.32")]
    public string SettingsPersonEmployer { get; set; }

    /// <summary>
    /// Email address of the person from the local user settings.
    /// </summary>
    [JsonProperty("SettingsPersonEmailAddress", Order = 520)]
    [JsonPropertyName("SettingsPersonEmailAddress")]
    [JsonPropertyOrder(520)]
    [JsonDocumentation("Email address of the person from the local user settings.", Example = "user@example.com", AvailableSince = "17.32")]
    public string SettingsPersonEmailAddress { get; set; }

    /// <summary>
    /// Email address for support messages, from the local user settings.
    /// </summary>
    [JsonProperty("SettingsPersonEmailAddressSupportMessages", Order = 530)]
    [JsonPropertyName("SettingsPersonEmailAddressSupportMessages")]
    [JsonPropertyOrder(530)]
    [JsonDocumentation("Email address for support messages, from the local user settings.", AvailableSince = "17.32")]
    public string SettingsPersonEmailAddressSupportMessages { get; set; }

    /// <summary>
    /// Email address for news messages, from the local user settings.
    /// </summary>
    [JsonProperty("SettingsPersonEmailAddressNews", Order = 540)]
    [JsonPropertyName("SettingsPersonEmailAddressNews")]
    [JsonPropertyOrder(540)]
    [JsonDocumentation("Email address for news messages, from the local user settings.", AvailableSince = "17.32")]
    public string SettingsPersonEmailAddressNews { get; set; }

    /// <summary>
    /// Gender of the person from the local user settings.
    /// </summary>
    [JsonProperty("SettingsPersonGender", Order = 550)]
    [JsonPropertyName("SettingsPersonGender")]
    [JsonPropertyOrder(550)]
    [JsonDocumentation("Gender of the person from the local user settings.", AvailableSince = "17.32")]
    public string SettingsPersonGender { get; set; }

    /// <summary>
    /// User interface language code last used, from the local user settings.
    /// </summary>
    [JsonProperty("SettingsLastLanguage", Order = 560)]
    [JsonPropertyName("SettingsLastLanguage")]
    [JsonPropertyOrder(560)]
    [JsonDocumentation("User interface language code last used, from the local user settings.", Example = "nl-NL", AvailableSince = "17.32")]
    public string SettingsLastLanguage { get; set; }

    /// <summary>
    /// Work phone number of the person from the local user settings.
    /// </summary>
    [JsonProperty("SettingsPersonPhoneWork", Order = 570)]
    [JsonPropertyName("SettingsPersonPhoneWork")]
    [JsonPropertyOrder(570)]
    [JsonDocumentation("Work phone number of the person from the local user settings.", AvailableSince = "22.0")]
    public string SettingsPersonPhoneWork { get; set; }

    /// <summary>
    /// Mobile phone number of the person from the local user settings.
    /// </summary>
    [JsonProperty("SettingsPersonPhoneMobile", Order = 580)]
    [JsonPropertyName("SettingsPersonPhoneMobile")]
    [JsonPropertyOrder(580)]
    [JsonDocumentation("Mobile phone number of the person from the local user settings.", AvailableSince = "22.0")]
    public string SettingsPersonPhoneMobile { get; set; }

    /// <summary>
    /// Partitions the caller has in use. Sent by older releases only.
    /// </summary>
    [JsonProperty("ApplPartitions", Order = 600)]
    [JsonPropertyName("ApplPartitions")]
    [JsonPropertyOrder(600)]
    [JsonDocumentation("Partitions the caller has in use. Sent by older releases only.", AvailableSince = "17.32")]
    public string[] ApplPartitions { get; set; }

    /// <summary>
    /// Identifier of the caller's session.
    /// </summary>
    [JsonProperty("SessionId", Order = 590)]
    [JsonPropertyName("SessionId")]
    [JsonPropertyOrder(590)]
    [JsonDocumentation("Identifier of the caller's session.", AvailableSince = "17.32")]
    public string SessionId { get; set; }

    /// <summary>
    /// Name of the caller's application, without its version.
    /// </summary>
    [JsonProperty("ApplicationName")]
    [JsonPropertyName("ApplicationName")]
    [JsonDocumentation("Name of the caller's application, without its version.", AvailableSince = "17.32")]
    public string ApplicationNameWithoutVersion { get; set; }

    /// <summary>
    /// Version of the caller's application.
    /// </summary>
    [JsonProperty("ApplicationVersion")]
    [JsonPropertyName("ApplicationVersion")]
    [JsonDocumentation("Version of the caller's application.", AvailableSince = "17.32")]
    public string ApplicationVersion { get; set; }
}
