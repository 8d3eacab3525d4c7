/*
 * UserModel holds one user record: identity, party membership, contact details, sign-up pool
 * snapshot, review state and per-product login history. Most properties carry three matching name
 * attributes: a column name for the data mapper, and the same JSON name for both Newtonsoft.Json
 * and System.Text.Json, so either serializer yields the same shape. Derived read-only members
 * build fallbacks from the stored fields without storing anything: the audit email, the UI
 * language, the effective party, the display name and the label. Static helpers turn a sign-up
 * step number into a telemetry tag. DecorateExceptionWithUserModel copies the user's identity,
 * contact, date and login-count values into an exception's Data under fixed keys.
 */
using Draritix.Basics;
using Draritix.Cloud.Shared.Models;
using Draritix.Data;
using Newtonsoft.Json;
using System;
using System.Text;
using System.Text.Json.Serialization;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// This class represents a user.
/// </summary>
[JsonDocumentation(
    description: "A registered Draritix Cloud user: identity, contact details, sign-up pool data and per-product login history.",
    Title = "User",
    AvailableSince = "17.32")]
public class UserModel
{
    /// <summary>Telemetry tag carried by the sign-up for the given step.</summary>
    public static string GetSignupTag(int step) => $"Conversion.cloud-sign-up-step-{step}-{GetStepTagLabel(step)}";

    /// <summary>Descriptive label of the given sign-up step.</summary>
    public static string GetStepTagLabel(int step) => step switch
    {
        1 => "email-address",
        2 => "segmentation",
        3 => "personal-info",
        4 => "password",
        5 => "confirmation",
        6 => "logon-first",
        7 => "mfa-start",
        8 => "mfa-failed",
        9 => "mfa-completed",
        10 => "skip-organisation",
        11 => "existing-org",
        12 => "new-organisation",
        13 => "logon-bridge",
        _ => "unknown",
    };

    /// <summary>
    /// The value comes from typeof(UserModel), which is fixed at compile time, so an instance of a
    /// derived class still reports this class's full name. There is no setter, so the value is
    /// always the same and is written out but never read back from a payload. It has no column
    /// attribute and is not mapped to storage.
    /// </summary>
    [JsonDocumentation(
        description: "Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.UserModel, which tells a reader what shape the JSON has.",
        Example = "Draritix.Cloud.Shared.Models.UserModel",
        AvailableSince = "24.0")]
    [JsonProperty(PropertyName = "MetadataType")]
    [JsonPropertyName("MetadataType")]
    public String MetadataType { get; } = typeof(UserModel).FullName;

    /// <summary>
    /// The initializer runs on every construction, under either constructor and before its body, so
    /// the value is the moment the object was built in this process. Because the property has a
    /// setter, a deserializer that finds this field in a payload overwrites it with the payload's
    /// value. It is not mapped to a column. DecorateExceptionWithUserModel always formats it,
    /// because it cannot be null.
    /// </summary>
    [JsonDocumentation(
        description: "Moment (UTC) this object was instantiated, not a persisted database value.",
        AvailableSince = "22.0")]
    [JsonProperty(PropertyName = "DateInstantiatedUtc")]
    [JsonPropertyName("DateInstantiatedUtc")]
    public DateTime DateInstantiatedUtc { get; set; } = DateTime.UtcNow;

    /// <summary>
    /// Instantiates a new instance of the <see cref="UserModel"/> class.
    /// </summary>
    public UserModel()
    {
        // Both constructors set Gender to "U". This one leaves LanguageCode and UiLanguageCode
        // null, so GetLanguageCodeDefaulted returns its own argument until one of them is
        // assigned.
        Gender = "U";
    }

    /// <summary>
    /// Seeds both language fields with one value. GetLanguageCodeDefaulted then returns that value
    /// unless UiLanguageCode or LanguageCode is later changed. A null or empty argument leaves both
    /// fields empty, so the caller's default wins in that lookup.
    /// </summary>
    public UserModel(String defaultLanguageCode)
    {
        Gender = "U";
        // Both codes receive the same value, so UiLanguageCode, which GetLanguageCodeDefaulted
        // checks first, starts out equal to the provisioned code.
        LanguageCode = defaultLanguageCode;
        UiLanguageCode = defaultLanguageCode;
    }

    /// <summary>
    /// Nullable, so a model can exist without a numeric identifier. Each mapped property names its
    /// column with ObtaRelbaseColumnName and its JSON name twice, with JsonProperty and
    /// JsonPropertyName. A rename must update both JSON attributes, or the two serializers produce
    /// different field names.
    /// </summary>
    [JsonDocumentation(
        description: "Identifier of this user.",
        AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("id")]
    [JsonProperty(PropertyName = "Id")]
    [JsonPropertyName("Id")]
    public Int64? Id { get; set; }

    /// <summary>
    /// Both serializers write a Guid as its standard hyphenated string. Null stays null.
    /// DecorateExceptionWithUserModel copies this value into exception data.
    /// </summary>
    [JsonDocumentation(
        description: "Unique identifier of this user.",
        Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301",
        AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("uid")]
    [JsonProperty(PropertyName = "Uid")]
    [JsonPropertyName("Uid")]
    public Guid? Uid { get; set; }

    /// <summary>
    /// The user's own party. CanSetDiscretionLevelOf needs it to be non-null and compares the other
    /// user's PartyId against it. It is also the fallback that EffectivePartyIdDefaulted returns
    /// when EffectivePartyId is null.
    /// </summary>
    [JsonDocumentation(
        description: "Identifier of the party (organisation) this user belongs to.",
        AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("pty_id")]
    [JsonProperty(PropertyName = "PartyId")]
    [JsonPropertyName("PartyId")]
    public Int64? PartyId { get; set; }

    /// <summary>
    /// Fallback for EffectivePartyUidDefaulted when EffectivePartyUid is null.
    /// </summary>
    [JsonDocumentation(
        description: "Unique identifier of the party (organisation) this user belongs to.",
        Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301",
        AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("pty_uid")]
    [JsonProperty(PropertyName = "PartyUid")]
    [JsonPropertyName("PartyUid")]
    public Guid? PartyUid { get; set; }

    /// <summary>
    /// Nullable 64-bit value, copied into exception data under its own key. No lookup or check is
    /// done on it here.
    /// </summary>
    [JsonDocumentation(
        description: "Identifier of this user's person record (GBR ID) in Draritix Vision/Estate.",
        AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("bubs_gbr_id")]
    [JsonProperty(PropertyName = "BubsGbrId")]
    [JsonPropertyName("BubsGbrId")]
    public Int64? BubsGbrId { get; set; }

    [JsonDocumentation(
        description: "Draritix tracking identifier (IWID) used to correlate this user's activity across marketing and analytics.",
        AvailableSince = "24.0")]
    [ObtaRelbaseColumnName("iwid")]
    [JsonProperty(PropertyName = "Iwid")]
    [JsonPropertyName("Iwid")]
    public String Iwid { get; set; }

    /// <summary>
    /// Label appends this in parentheses when it is non-empty. EffectivePartyNameDefaulted falls
    /// back to it only when EffectivePartyName is null; an empty EffectivePartyName does not
    /// trigger the fallback.
    /// </summary>
    [JsonDocumentation(
        description: "Name of the party (organisation) this user belongs to.",
        AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("pty_name")]
    [JsonProperty(PropertyName = "PartyName")]
    [JsonPropertyName("PartyName")]
    public String PartyName { get; set; }

    [JsonDocumentation(
        description: "Country of the party (organisation) this user belongs to.",
        AvailableSince = "24.0")]
    [ObtaRelbaseColumnName("pty_country")]
    [JsonProperty(PropertyName = "PartyCountry")]
    [JsonPropertyName("PartyCountry")]
    public String PartyCountry { get; set; }

    /// <summary>
    /// Stored in the column "subject" but serialized as CognitoUserId. It is the last fallback for
    /// both Label and FullNameDefault, the source for IUID and GetFullCognitoUserId, and the
    /// parameter of the exception that DecorateExceptionWithUserModel throws when it receives no
    /// exception.
    /// </summary>
    [JsonDocumentation(
        description: "Identifier (subject) of this user in the AWS Cognito user pool.",
        AvailableSince = "17.32")]
    [ObtaRelbaseColumnName("subject")]
    [JsonProperty(PropertyName = "CognitoUserId")]
    [JsonPropertyName("CognitoUserId")]
    public String CognitoUserId { get; set; }

    [JsonDocumentation(
        description: "Identity provider through which this user signed in, such as Cognito itself or a federated provider.",
        AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("provider_type")]
    [JsonProperty(PropertyName = "ProviderType")]
    [JsonPropertyName("ProviderType")]
    public String ProviderType { get; set; }

    /// <summary>
    /// Used in several places: it is the fallback of AuditEmailAddressDefaulted, the third choice
    /// in Label and FullNameDefault, and it is written into exception data under three keys
    /// (generic, cloud user, and dimension 1).
    /// </summary>
    [JsonDocumentation(
        description: "Email address of this user.",
        Example = "jane.doe@example.com",
        AvailableSince = "17.32")]
    [ObtaRelbaseColumnName("email_address")]
    [JsonProperty(PropertyName = "EmailAddress")]
    [JsonPropertyName("EmailAddress")]
    public String EmailAddress { get; set; }

    /// <summary>
    /// Read as stored. AuditEmailAddressDefaulted treats an empty string here the same as null when
    /// it chooses between this field and EmailAddress.
    /// </summary>
    [JsonDocumentation(
        description: "Email address to which security-relevant audit messages are sent. Set once and never changed afterwards without Draritix Support, so it remains a reliable channel even if the user's own email address is compromised.",
        Example = "jane.doe@example.com",
        AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("audit_email_address")]
    [JsonProperty(PropertyName = "AuditEmailAddress")]
    [JsonPropertyName("AuditEmailAddress")]
    public String AuditEmailAddress { get; set; }

    /// <summary>
    /// Null means no such moment was recorded. These TOTP dates and the password reset date sit
    /// apart from SecretResetCount and PasswordResetCount, which are non-nullable and start at 0,
    /// so a count and its date can be read independently.
    /// </summary>
    [JsonDocumentation(
        description: "Moment (UTC) the TOTP secret key of this user was last generated.",
        AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("date_last_secret_generated")]
    [JsonProperty(PropertyName = "DateLastSecretGeneratedUtc")]
    [JsonPropertyName("DateLastSecretGeneratedUtc")]
    public DateTime? DateLastSecretGeneratedUtc { get; set; }

    [JsonDocumentation(
        description: "Moment (UTC) the TOTP secret key of this user was last confirmed.",
        AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("date_last_secret_confirmed")]
    [JsonProperty(PropertyName = "DateLastSecretConfirmedUtc")]
    [JsonPropertyName("DateLastSecretConfirmedUtc")]
    public DateTime? DateLastSecretConfirmedUtc { get; set; }

    [JsonDocumentation(
        description: "Moment (UTC) the TOTP secret key of this user was last reset.",
        AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("date_last_secret_reset")]
    [JsonProperty(PropertyName = "DateLastSecretResetUtc")]
    [JsonPropertyName("DateLastSecretResetUtc")]
    public DateTime? DateLastSecretResetUtc { get; set; }

    [JsonDocumentation(
        description: "Moment (UTC) the password of this user was last reset.",
        AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("date_last_password_reset")]
    [JsonProperty(PropertyName = "DateLastPasswordResetUtc")]
    [JsonPropertyName("DateLastPasswordResetUtc")]
    public DateTime? DateLastPasswordResetUtc { get; set; }

    /// <summary>
    /// Computed on every read, with no setter and no column. Both serializers ignore it, so it
    /// never appears in JSON and cannot be supplied from JSON.
    /// </summary>
    [JsonDocumentation(
        description: $"Audit email address, falling back to the normal email address when no audit address is set. Not part of the JSON contract; kept for the application's own use.",
        AvailableSince = "20.0")]
    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    // No database mapping as derived from other value.
    public String AuditEmailAddressDefaulted
        {
        get
            {
            // IsNullOrEmpty treats "" as missing. With AuditEmailAddress "" and EmailAddress set,
            // the result is EmailAddress. When both are missing, EmailAddress is returned as it
            // is, which can be null or empty.
            return String.IsNullOrEmpty(AuditEmailAddress)
                ? EmailAddress
                : AuditEmailAddress;
            }
        }

    /// <summary>
    /// Copied into exception data both as the cloud phone-number value and as dimension 4.
    /// </summary>
    [JsonDocumentation(
        description: "Phone number of this user.",
        AvailableSince = "17.32")]
    [ObtaRelbaseColumnName("phone_number")]
    [JsonProperty(PropertyName = "PhoneNumber")]
    [JsonPropertyName("PhoneNumber")]
    public String PhoneNumber { get; set; }

    /// <summary>
    /// The C# name differs from the contract: the JSON name is MobileNumber and the column is
    /// mobile_number. Clients and the mapper see MobileNumber, not MobilePhoneNumber.
    /// </summary>
    [JsonDocumentation(
        description: "Mobile phone number of this user.",
        AvailableSince = "24.0")]
    [ObtaRelbaseColumnName("mobile_number")]
    [JsonProperty(PropertyName = "MobileNumber")]
    [JsonPropertyName("MobileNumber")]
    public String MobilePhoneNumber { get; set; }

    /// <summary>
    /// Label and FullNameDefault use the given name only when FamilyName is non-empty. A given name
    /// alone never reaches either display value; they move on to the email address instead.
    /// </summary>
    [JsonDocumentation(
        description: "Given (first) name of this user.",
        AvailableSince = "17.32")]
    [ObtaRelbaseColumnName("given_name")]
    [JsonProperty(PropertyName = "GivenName")]
    [JsonPropertyName("GivenName")]
    public String GivenName { get; set; }

    /// <summary>
    /// The family name decides whether the second branch of Label and FullNameDefault is taken at
    /// all. An empty family name skips straight to EmailAddress.
    /// </summary>
    [JsonDocumentation(
        description: "Family (last) name of this user.",
        AvailableSince = "17.32")]
    [ObtaRelbaseColumnName("family_name")]
    [JsonProperty(PropertyName = "FamilyName")]
    [JsonPropertyName("FamilyName")]
    public String FamilyName { get; set; }

    [JsonDocumentation(
        description: "Job title of this user.",
        AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("job_title")]
    [JsonProperty(PropertyName = "JobTitle")]
    [JsonPropertyName("JobTitle")]
    public String JobTitle { get; set; }

    /// <summary>
    /// Serialized as "Name" and stored in column "name", not under its C# name. When non-empty, it
    /// is the first choice of Label and FullNameDefault and suppresses the given and family name
    /// branches.
    /// </summary>
    [JsonDocumentation(
        description: "Full name of this user, as a single value distinct from the given and family name.",
        AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("name")]
    [JsonProperty(PropertyName = "Name")]
    [JsonPropertyName("Name")]
    public String FullName { get; set; }

    /// <summary>
    /// Both constructors set this to "U". The setter accepts any string, so nothing here limits the
    /// value to a set of codes.
    /// </summary>
    [JsonDocumentation(
        description: "Gender of this user.",
        AvailableSince = "17.32")]
    [ObtaRelbaseColumnName("gender")]
    [JsonProperty(PropertyName = "Gender")]
    [JsonPropertyName("Gender")]
    public String Gender { get; set; }

    /// <summary>
    /// There is no column attribute, so this flag is serialized but is not read from or written to
    /// a column by the mapper. It defaults to false.
    /// </summary>
    [JsonDocumentation(
        description: "Whether this user is allowed to change their own profile picture.",
        AvailableSince = "20.0")]
    [JsonProperty(PropertyName = "UserCanChangeProfilePicture")]
    [JsonPropertyName("UserCanChangeProfilePicture")]
    public bool UserCanChangeProfilePicture { get; set; }

    /// <summary>
    /// Second choice in GetLanguageCodeDefaulted, used when UiLanguageCode is null or empty. It is
    /// also copied into exception data as dimension 2.
    /// </summary>
    [JsonDocumentation(
        description: "Language code of this user as provisioned by Draritix Vision.",
        Example = "nl-NL",
        AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("language_code")]
    [JsonProperty(PropertyName = "LanguageCode")]
    [JsonPropertyName("LanguageCode")]
    public String LanguageCode { get; set; }

    /// <summary>
    /// Stored in column language_code_override but serialized as UiLanguageCode. When non-empty, it
    /// is the first choice in GetLanguageCodeDefaulted.
    /// </summary>
    [JsonDocumentation(
        description: "Language code this user has chosen for the user interface, overriding the provisioned language when set.",
        Example = "nl-NL",
        AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("language_code_override")]
    [JsonProperty(PropertyName = "UiLanguageCode")]
    [JsonPropertyName("UiLanguageCode")]
    public String UiLanguageCode { get; set; }

    /// <summary>User interface language code, falling back to the provisioned one and then the given default.</summary>
    public String GetLanguageCodeDefaulted(String defaultLanguageCode) =>
        !String.IsNullOrEmpty(UiLanguageCode)
            ? UiLanguageCode
            : !String.IsNullOrEmpty(LanguageCode)
                ? LanguageCode
                : defaultLanguageCode;

    [JsonDocumentation(
        description: "Moment (UTC) this user was created.",
        AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("date_created")]
    [JsonProperty(PropertyName = "DateCreatedUtc")]
    [JsonPropertyName("DateCreatedUtc")]
    public DateTime? DateCreatedUtc { get; set; }

    [JsonDocumentation(
        description: "Moment (UTC) this user was last modified.",
        AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("date_modified")]
    [JsonProperty(PropertyName = "DateModifiedUtc")]
    [JsonPropertyName("DateModifiedUtc")]
    public DateTime? DateModifiedUtc { get; set; }

    /// <summary>
    /// Not nullable, unlike DateLogInEndUtc. If it is never assigned it holds default(DateTime)
    /// rather than null, and DecorateExceptionWithUserModel still formats that default into a
    /// string. No log-in window is enforced inside this class.
    /// </summary>
    [JsonDocumentation(
        description: "Earliest moment (UTC) from which this user is allowed to log in.",
        AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("date_login_start")]
    [JsonProperty(PropertyName = "DateLogInStartUtc")]
    [JsonPropertyName("DateLogInStartUtc")]
    public DateTime DateLogInStartUtc { get; set; }

    /// <summary>
    /// Null here means there is no end to the log-in window. This class only carries the value; it
    /// does no comparison against the current time.
    /// </summary>
    [JsonDocumentation(
        description: "Moment (UTC) from which this user is no longer allowed to log in. No restriction when absent.",
        AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("date_login_end")]
    [JsonProperty(PropertyName = "DateLogInEndUtc")]
    [JsonPropertyName("DateLogInEndUtc")]
    public DateTime? DateLogInEndUtc { get; set; }

    /// <summary>
    /// The aggregate login fields cover every product. LoginCount is a non-nullable Int32 that
    /// starts at 0, while each product-specific count below is Int32?, so "never counted" (null)
    /// can be told apart from zero.
    /// </summary>
    [JsonDocumentation(
        description: "Moment (UTC) this user first logged on through any Draritix product.",
        AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("date_first_login")]
    [JsonProperty(PropertyName = "DateFirstLoginUtc")]
    [JsonPropertyName("DateFirstLoginUtc")]
    public DateTime? DateFirstLoginUtc { get; set; }

    [JsonDocumentation(
        description: "Moment (UTC) this user last logged on through any Draritix product.",
        AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("date_last_login")]
    [JsonProperty(PropertyName = "DateLastLoginUtc")]
    [JsonPropertyName("DateLastLoginUtc")]
    public DateTime? DateLastLoginUtc { get; set; }

    /// <summary>
    /// Defaults to 0, and DecorateExceptionWithUserModel always copies it.
    /// </summary>
    [JsonDocumentation(
        description: "Number of times this user has logged on through any Draritix product.",
        AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("login_count")]
    [JsonProperty(PropertyName = "LoginCount")]
    [JsonPropertyName("LoginCount")]
    public Int32 LoginCount { get; set; }

    [JsonDocumentation(
        description: "Moment (UTC) this user first logged on through the Draritix Cloud website.",
        AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("date_cloud_first_login")]
    [JsonProperty(PropertyName = "DateCloudFirstLoginUtc")]
    [JsonPropertyName("DateCloudFirstLoginUtc")]
    public DateTime? DateCloudFirstLoginUtc { get; set; }

    [JsonDocumentation(
        description: "Moment (UTC) this user last logged on through the Draritix Cloud website.",
        AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("date_cloud_last_login")]
    [JsonProperty(PropertyName = "DateCloudLastLoginUtc")]
    [JsonPropertyName("DateCloudLastLoginUtc")]
    public DateTime? DateCloudLastLoginUtc { get; set; }

    /// <summary>
    /// Nullable, so null means no count was loaded or assigned. This count is not among those
    /// copied into exception data.
    /// </summary>
    [JsonDocumentation(
        description: "Number of times this user has logged on through the Draritix Cloud website.",
        AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("cloud_login_count")]
    [JsonProperty(PropertyName = "CloudLoginCount")]
    [JsonPropertyName("CloudLoginCount")]
    public Int32? CloudLoginCount { get; set; }

    [JsonDocumentation(
        description: "Number of times the TOTP secret key of this user has been reset.",
        AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("secret_reset_count")]
    [JsonProperty(PropertyName = "SecretResetCount")]
    [JsonPropertyName("SecretResetCount")]
    public Int32 SecretResetCount { get; set; }

    [JsonDocumentation(
        description: "Number of times the password of this user has been reset.",
        AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("password_reset_count")]
    [JsonProperty(PropertyName = "PasswordResetCount")]
    [JsonPropertyName("PasswordResetCount")]
    public Int32 PasswordResetCount { get; set; }

    /// <summary>
    /// Each product has the same three fields: first login date, last login date and a nullable
    /// count. The column prefixes match: bridge, app, mcp, crd, uss, vt and gmr. Bridge's first and
    /// last dates and its count are also copied into exception data.
    /// </summary>
    [JsonDocumentation(
        description: "Moment (UTC) this user first logged on through Draritix Bridge Online.",
        AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("date_bridge_first_login")]
    [JsonProperty(PropertyName = "DateBridgeFirstLoginUtc")]
    [JsonPropertyName("DateBridgeFirstLoginUtc")]
    public DateTime? DateBridgeFirstLoginUtc { get; set; }

    [JsonDocumentation(
        description: "Moment (UTC) this user last logged on through Draritix Bridge Online.",
        AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("date_bridge_last_login")]
    [JsonProperty(PropertyName = "DateBridgeLastLoginUtc")]
    [JsonPropertyName("DateBridgeLastLoginUtc")]
    public DateTime? DateBridgeLastLoginUtc { get; set; }

    /// <summary>
    /// Copied into exception data as a boxed nullable value, so a null count is passed on as null.
    /// </summary>
    [JsonDocumentation(
        description: "Number of times this user has logged on through Draritix Bridge Online.",
        AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("bridge_login_count")]
    [JsonProperty(PropertyName = "BridgeLoginCount")]
    [JsonPropertyName("BridgeLoginCount")]
    public Int32? BridgeLoginCount { get; set; }

    /// <summary>
    /// Part of the same three-field pattern under the "app" prefix. Only its count, not its dates,
    /// is copied into exception data.
    /// </summary>
    [JsonDocumentation(
        description: "Moment (UTC) this user first logged on through Draritix App Online.",
        AvailableSince = "26.0")]
    [ObtaRelbaseColumnName("date_app_first_login")]
    [JsonProperty(PropertyName = "DateAppFirstLoginUtc")]
    [JsonPropertyName("DateAppFirstLoginUtc")]
    public DateTime? DateAppFirstLoginUtc { get; set; }

    [JsonDocumentation(
        description: "Moment (UTC) this user last logged on through Draritix App Online.",
        AvailableSince = "26.0")]
    [ObtaRelbaseColumnName("date_app_last_login")]
    [JsonProperty(PropertyName = "DateAppLastLoginUtc")]
    [JsonPropertyName("DateAppLastLoginUtc")]
    public DateTime? DateAppLastLoginUtc { get; set; }

    [JsonDocumentation(
        description: "Number of times this user has logged on through Draritix App Online.",
        AvailableSince = "26.0")]
    [ObtaRelbaseColumnName("app_login_count")]
    [JsonProperty(PropertyName = "AppLoginCount")]
    [JsonPropertyName("AppLoginCount")]
    public Int32? AppLoginCount { get; set; }

    /// <summary>
    /// Part of the "mcp" set. Its count goes into exception data; its dates do not.
    /// </summary>
    [JsonDocumentation(
        description: "Moment (UTC) this user first logged on through Draritix MCP Server.",
        AvailableSince = "26.0")]
    [ObtaRelbaseColumnName("date_mcp_first_login")]
    [JsonProperty(PropertyName = "DateMcpFirstLoginUtc")]
    [JsonPropertyName("DateMcpFirstLoginUtc")]
    public DateTime? DateMcpFirstLoginUtc { get; set; }

    [JsonDocumentation(
        description: "Moment (UTC) this user last logged on through Draritix MCP Server.",
        AvailableSince = "26.0")]
    [ObtaRelbaseColumnName("date_mcp_last_login")]
    [JsonProperty(PropertyName = "DateMcpLastLoginUtc")]
    [JsonPropertyName("DateMcpLastLoginUtc")]
    public DateTime? DateMcpLastLoginUtc { get; set; }

    [JsonDocumentation(
        description: "Number of times this user has logged on through Draritix MCP Server.",
        AvailableSince = "26.0")]
    [ObtaRelbaseColumnName("mcp_login_count")]
    [JsonProperty(PropertyName = "McpLoginCount")]
    [JsonPropertyName("McpLoginCount")]
    public Int32? McpLoginCount { get; set; }

    [JsonDocumentation(
        description: "Moment (UTC) this user first logged on through Draritix Credentials Server.",
        AvailableSince = "26.0")]
    [ObtaRelbaseColumnName("date_crd_first_login")]
    [JsonProperty(PropertyName = "DateCrdFirstLoginUtc")]
    [JsonPropertyName("DateCrdFirstLoginUtc")]
    public DateTime? DateCrdFirstLoginUtc { get; set; }

    [JsonDocumentation(
        description: "Moment (UTC) this user last logged on through Draritix Credentials Server.",
        AvailableSince = "26.0")]
    [ObtaRelbaseColumnName("date_crd_last_login")]
    [JsonProperty(PropertyName = "DateCrdLastLoginUtc")]
    [JsonPropertyName("DateCrdLastLoginUtc")]
    public DateTime? DateCrdLastLoginUtc { get; set; }

    /// <summary>
    /// CrdLoginCount is not among the counts that DecorateExceptionWithUserModel copies.
    /// </summary>
    [JsonDocumentation(
        description: "Number of times this user has logged on through Draritix Credentials Server.",
        AvailableSince = "26.0")]
    [ObtaRelbaseColumnName("crd_login_count")]
    [JsonProperty(PropertyName = "CrdLoginCount")]
    [JsonPropertyName("CrdLoginCount")]
    public Int32? CrdLoginCount { get; set; }

    /// <summary>
    /// Part of the "uss" set. Its count is copied into exception data.
    /// </summary>
    [JsonDocumentation(
        description: "Moment (UTC) this user first logged on through Draritix UniversalSQL Server.",
        AvailableSince = "26.0")]
    [ObtaRelbaseColumnName("date_uss_first_login")]
    [JsonProperty(PropertyName = "DateUssFirstLoginUtc")]
    [JsonPropertyName("DateUssFirstLoginUtc")]
    public DateTime? DateUssFirstLoginUtc { get; set; }

    [JsonDocumentation(
        description: "Moment (UTC) this user last logged on through Draritix UniversalSQL Server.",
        AvailableSince = "26.0")]
    [ObtaRelbaseColumnName("date_uss_last_login")]
    [JsonProperty(PropertyName = "DateUssLastLoginUtc")]
    [JsonPropertyName("DateUssLastLoginUtc")]
    public DateTime? DateUssLastLoginUtc { get; set; }

    [JsonDocumentation(
        description: "Number of times this user has logged on through Draritix UniversalSQL Server.",
        AvailableSince = "26.0")]
    [ObtaRelbaseColumnName("uss_login_count")]
    [JsonProperty(PropertyName = "UssLoginCount")]
    [JsonPropertyName("UssLoginCount")]
    public Int32? UssLoginCount { get; set; }

    /// <summary>
    /// Part of the "vt" set, with matching column prefix date_vt_.
    /// </summary>
    [JsonDocumentation(
        description: "Moment (UTC) this user first logged on through Draritix Currency Tools.",
        AvailableSince = "26.0")]
    [ObtaRelbaseColumnName("date_vt_first_login")]
    [JsonProperty(PropertyName = "DateVtFirstLoginUtc")]
    [JsonPropertyName("DateVtFirstLoginUtc")]
    public DateTime? DateVtFirstLoginUtc { get; set; }

    [JsonDocumentation(
        description: "Moment (UTC) this user last logged on through Draritix Currency Tools.",
        AvailableSince = "26.0")]
    [ObtaRelbaseColumnName("date_vt_last_login")]
    [JsonProperty(PropertyName = "DateVtLastLoginUtc")]
    [JsonPropertyName("DateVtLastLoginUtc")]
    public DateTime? DateVtLastLoginUtc { get; set; }

    [JsonDocumentation(
        description: "Number of times this user has logged on through Draritix Currency Tools.",
        AvailableSince = "26.0")]
    [ObtaRelbaseColumnName("vt_login_count")]
    [JsonProperty(PropertyName = "VtLoginCount")]
    [JsonPropertyName("VtLoginCount")]
    public Int32? VtLoginCount { get; set; }

    /// <summary>
    /// Part of the "gmr" set. Its count is copied into exception data.
    /// </summary>
    [JsonDocumentation(
        description: "Moment (UTC) this user first logged on through Draritix Get My Report.",
        AvailableSince = "26.0")]
    [ObtaRelbaseColumnName("date_gmr_first_login")]
    [JsonProperty(PropertyName = "DateGmrFirstLoginUtc")]
    [JsonPropertyName("DateGmrFirstLoginUtc")]
    public DateTime? DateGmrFirstLoginUtc { get; set; }

    [JsonDocumentation(
        description: "Moment (UTC) this user last logged on through Draritix Get My Report.",
        AvailableSince = "26.0")]
    [ObtaRelbaseColumnName("date_gmr_last_login")]
    [JsonProperty(PropertyName = "DateGmrLastLoginUtc")]
    [JsonPropertyName("DateGmrLastLoginUtc")]
    public DateTime? DateGmrLastLoginUtc { get; set; }

    [JsonDocumentation(
        description: "Number of times this user has logged on through Draritix Get My Report.",
        AvailableSince = "26.0")]
    [ObtaRelbaseColumnName("gmr_login_count")]
    [JsonProperty(PropertyName = "GmrLoginCount")]
    [JsonPropertyName("GmrLoginCount")]
    public Int32? GmrLoginCount { get; set; }

    /// <summary>
    /// DecorateExceptionWithUserModel formats this review date, as it does the two approval dates
    /// below. A null date stays null in the exception data.
    /// </summary>
    [JsonDocumentation(
        description: "Moment (UTC) this user was last reviewed by Draritix.",
        AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("date_last_review")]
    [JsonProperty(PropertyName = "DateLastReviewUtc")]
    [JsonPropertyName("DateLastReviewUtc")]
    public DateTime? DateLastReviewUtc { get; set; }

    [JsonDocumentation(
        description: "Moment (UTC) before which this user must be approved, after an approvable change was made.",
        AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("date_approval_required")]
    [JsonProperty(PropertyName = "DateApprovalRequiredUtc")]
    [JsonPropertyName("DateApprovalRequiredUtc")]
    public DateTime? DateApprovalRequiredUtc { get; set; }

    [JsonDocumentation(
        description: "Moment (UTC) the last change requiring approval was made to this user.",
        AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("date_approval_change")]
    [JsonProperty(PropertyName = "DateApprovalChangeUtc")]
    [JsonPropertyName("DateApprovalChangeUtc")]
    public DateTime? DateApprovalChangeUtc { get; set; }

    /// <summary>
    /// Free text, copied into exception data under its own key.
    /// </summary>
    [JsonDocumentation(
        description: "Remarks left by Draritix during review, naming the action still required for this user to pass review.",
        AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("remarks_review")]
    [JsonProperty(PropertyName = "RemarksReview")]
    [JsonPropertyName("RemarksReview")]
    public String RemarksReview { get; set; }

    /// <summary>
    /// This is the first condition that CanSetDiscretionLevelOf checks. When it is false, that
    /// method returns false without looking at any other field.
    /// </summary>
    [JsonDocumentation(
        description: "Whether this user is a super user of their organisation (party), with elevated administrative rights.",
        AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("party_superuser_flag")]
    [JsonProperty(PropertyName = "PartySuperUser")]
    [JsonPropertyName("PartySuperUser")]
    public Boolean PartySuperUser { get; set; }

    /// <summary>
    /// Null and 0 differ: null means no limit, while 0 is the most restrictive level. The setter
    /// performs no range check, so values outside 0 to 7 can be assigned. CanSetDiscretionLevelOf
    /// decides who may change this value; it does not validate the value itself.
    /// </summary>
    [JsonDocumentation(
        description: "Highest discretion level of the values shown to this user, from 0 (public) to 7 (secret); empty when there is no limit. Draritix Data Discretion (BETA) masks the values above it, as a reasonable effort and not a guarantee.",
        AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("maximum_discretion_level")]
    [JsonProperty(PropertyName = "MaximumDiscretionLevel")]
    [JsonPropertyName("MaximumDiscretionLevel")]
    public Int32? MaximumDiscretionLevel { get; set; }

    /// <summary>Whether this user, being a party super user acting under their own party, may set the discretion level of another user of the same party.</summary>
    public Boolean CanSetDiscretionLevelOf(UserModel other)
    {
        // The && chain stops at the first false condition. Example: PartySuperUser true, PartyId
        // 5, EffectivePartyId null gives (null ?? 5) == 5, which is true, so the result depends on
        // other.PartyId == 5. If EffectivePartyId is 9, then 9 == 5 is false. If other.PartyId is
        // null, the lifted comparison null == 5 is false. The argument must not be null once the
        // earlier checks pass.
        return PartySuperUser
               && PartyId is not null
               && (EffectivePartyId ?? PartyId) == PartyId
               && other.PartyId == PartyId;
    }

    /// <summary>
    /// A stored flag only. Nothing in this class changes its behaviour when the flag is set.
    /// </summary>
    [JsonDocumentation(
        description: "Whether this user is a service account of their organisation (party), rather than a person.",
        AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("service_account_flag")]
    [JsonProperty(PropertyName = "ServiceAccount")]
    [JsonPropertyName("ServiceAccount")]
    public Boolean ServiceAccount { get; set; }

    /// <summary>
    /// There is no column attribute, so the mapper does not fill this value from a column. It is
    /// serialized. IsSystemSupport below follows the same pattern.
    /// </summary>
    [JsonDocumentation(
        description: "Whether this user is a super user of the platform, holding the row-level security label SUPERUSER; false while working under delegation.",
        AvailableSince = "27.0")]
    [JsonProperty(PropertyName = "IsSystemSuperUser")]
    [JsonPropertyName("IsSystemSuperUser")]
    public Boolean IsSystemSuperUser { get; set; }

    [JsonDocumentation(
        description: "Whether this user is a support engineer of the platform, holding the row-level security label IVESUPPORT; false while working under delegation.",
        AvailableSince = "27.0")]
    [JsonProperty(PropertyName = "IsSystemSupport")]
    [JsonPropertyName("IsSystemSupport")]
    public Boolean IsSystemSupport { get; set; }

    /// <summary>
    /// Stored flag that is read by code elsewhere. Together with IsEmailInvalid below, it is the
    /// only email state kept here.
    /// </summary>
    [JsonDocumentation(
        description: "Whether this user must not receive unsolicited commercial email (marketing mail).",
        AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("email_block_flag")]
    [JsonProperty(PropertyName = "IsEmailUceBlock")]
    [JsonPropertyName("IsEmailUceBlock")]
    public Boolean IsEmailUceBlock { get; set; }

    [JsonDocumentation(
        description: "Whether the email address of this user was found undeliverable.",
        AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("email_invalid_flag")]
    [JsonProperty(PropertyName = "IsEmailInvalid")]
    [JsonPropertyName("IsEmailInvalid")]
    public Boolean IsEmailInvalid { get; set; }

    /// <summary>
    /// Ignored by both serializers and not mapped to a column, so it survives only on the in-memory
    /// instance and is lost on any JSON round trip.
    /// </summary>
    [JsonDocumentation(
        description: "System name of the connector this user last chose on the sign-up landing page. Not part of the JSON contract; kept for the application's own use.",
        AvailableSince = "22.0")]
    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public String LastConnectorLandingPage { get; set; }

    /// <summary>
    /// In CanSetDiscretionLevelOf, a value equal to PartyId counts as the user's own party, exactly
    /// like null. EffectivePartyIdDefaulted returns this value when it is set.
    /// </summary>
    [JsonDocumentation(
        description: "Identifier of the party (organisation) this user is currently acting under, when different from their own party.",
        AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("pty_id_effective")]
    [JsonProperty(PropertyName = "EffectivePartyId")]
    [JsonPropertyName("EffectivePartyId")]
    public Int64? EffectivePartyId { get; set; }

    /// <summary>
    /// The Pool* properties are a separate snapshot with their own columns, alongside the live
    /// fields such as GivenName and EmailAddress. Nothing in this class copies values between the
    /// two sets or keeps them in step.
    /// </summary>
    [JsonDocumentation(
        description: "Given (first) name as registered in the AWS Cognito user pool at sign-up.",
        AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("pool_given_name")]
    [JsonProperty(PropertyName = "PoolGivenName")]
    [JsonPropertyName("PoolGivenName")]
    public String PoolGivenName { get; set; }

    [JsonDocumentation(
        description: "Subject identifier as registered in the AWS Cognito user pool at sign-up.",
        AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("pool_sub")]
    [JsonProperty(PropertyName = "PoolSub")]
    [JsonPropertyName("PoolSub")]
    public String PoolSub { get; set; }

    /// <summary>
    /// Independent of EmailAddress and AuditEmailAddress. None of the derived members or the
    /// exception data read this value.
    /// </summary>
    [JsonDocumentation(
        description: "Email address as registered in the AWS Cognito user pool at sign-up.",
        Example = "jane.doe@example.com",
        AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("pool_email")]
    [JsonProperty(PropertyName = "PoolEmailAddress")]
    [JsonPropertyName("PoolEmailAddress")]
    public String PoolEmailAddress { get; set; }

    [JsonDocumentation(
        description: "Family (last) name as registered in the AWS Cognito user pool at sign-up.",
        AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("pool_family_name")]
    [JsonProperty(PropertyName = "PoolFamilyName")]
    [JsonPropertyName("PoolFamilyName")]
    public String PoolFamilyName { get; set; }

    [JsonDocumentation(
        description: "Phone number as registered in the AWS Cognito user pool at sign-up.",
        AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("pool_phone")]
    [JsonProperty(PropertyName = "PoolPhoneNumber")]
    [JsonPropertyName("PoolPhoneNumber")]
    public String PoolPhoneNumber { get; set; }

    [JsonDocumentation(
        description: "Mobile phone number as registered in the AWS Cognito user pool at sign-up.",
        AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("pool_mobile")]
    [JsonProperty(PropertyName = "PoolMobileNumber")]
    [JsonPropertyName("PoolMobileNumber")]
    public String PoolMobileNumber { get; set; }

    [JsonDocumentation(
        description: "Company name entered by the user during sign-up, before an organisation (party) was established.",
        AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("pool_custom_company")]
    [JsonProperty(PropertyName = "PoolCompanyName")]
    [JsonPropertyName("PoolCompanyName")]
    public String PoolCompanyName { get; set; }

    [JsonDocumentation(
        description: "UTM source parameter captured from the marketing link the user signed up through.",
        AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("pool_utm_source")]
    [JsonProperty(PropertyName = "PoolUtmSource")]
    [JsonPropertyName("PoolUtmSource")]
    public String PoolUtmSource { get; set; }

    [JsonDocumentation(
        description: "Data platform the user selected during sign-up segmentation.",
        AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("pool_platform")]
    [JsonProperty(PropertyName = "PoolDataPlatform")]
    [JsonPropertyName("PoolDataPlatform")]
    public String PoolDataPlatform { get; set; }

    [JsonDocumentation(
        description: "Data tool the user selected during sign-up segmentation.",
        AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("pool_tool")]
    [JsonProperty(PropertyName = "PoolDataTool")]
    [JsonPropertyName("PoolDataTool")]
    public String PoolDataTool { get; set; }

    /// <summary>
    /// Stored in column pool_ip_address. The ipv6 Format only describes the value; the setter
    /// accepts any string without parsing it.
    /// </summary>
    [JsonDocumentation(
        description: "IP address the user signed up from, in IPv6 notation.",
        Example = "2001:db8::1",
        Format = "ipv6",
        AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("pool_ip_address")]
    [JsonProperty(PropertyName = "PoolIpV6Address")]
    [JsonPropertyName("PoolIpV6Address")]
    public String PoolIpV6Address { get; set; }

    [JsonDocumentation(
        description: "UTM campaign parameter captured from the marketing link the user signed up through.",
        AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("pool_utm_campaign")]
    [JsonProperty(PropertyName = "PoolUtmCampaign")]
    [JsonPropertyName("PoolUtmCampaign")]
    public String PoolUtmCampaign { get; set; }

    [JsonDocumentation(
        description: "UTM medium parameter captured from the marketing link the user signed up through.",
        AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("pool_utm_medium")]
    [JsonProperty(PropertyName = "PoolUtmMedium")]
    [JsonPropertyName("PoolUtmMedium")]
    public String PoolUtmMedium { get; set; }

    [JsonDocumentation(
        description: "UTM term parameter captured from the marketing link the user signed up through.",
        AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("pool_utm_term")]
    [JsonProperty(PropertyName = "PoolUtmTerm")]
    [JsonPropertyName("PoolUtmTerm")]
    public String PoolUtmTerm { get; set; }

    [JsonDocumentation(
        description: "UTM content parameter captured from the marketing link the user signed up through.",
        AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("pool_utm_content")]
    [JsonProperty(PropertyName = "PoolUtmContent")]
    [JsonPropertyName("PoolUtmContent")]
    public String PoolUtmContent { get; set; }

    [JsonDocumentation(
        description: "Language entered by the user during sign-up.",
        AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("pool_custom_language")]
    [JsonProperty(PropertyName = "PoolLanguage")]
    [JsonPropertyName("PoolLanguage")]
    public String PoolLanguage { get; set; }

    /// <summary>
    /// Unlike the other dates, the name has no Utc suffix. This class applies no DateTimeKind
    /// conversion to it.
    /// </summary>
    [JsonDocumentation(
        description: "Moment the AWS Cognito user pool record was last updated, as reported by Cognito.",
        AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("pool_updated_at")]
    [JsonProperty(PropertyName = "PoolUpdatedAt")]
    [JsonPropertyName("PoolUpdatedAt")]
    public DateTime? PoolUpdatedAt { get; set; }

    /// <summary>
    /// EffectivePartyUidDefaulted returns this value when it is non-null and falls back to PartyUid
    /// otherwise.
    /// </summary>
    [JsonDocumentation(
        description: "Unique identifier of the party (organisation) this user is currently acting under, when different from their own party.",
        Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301",
        AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("pty_uid_effective")]
    [JsonProperty(PropertyName = "EffectivePartyUid")]
    [JsonPropertyName("EffectivePartyUid")]
    public Guid? EffectivePartyUid { get; set; }

    [JsonDocumentation(
        description: "Name of the party (organisation) this user is currently acting under, when different from their own party.",
        AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("pty_name_effective")]
    [JsonProperty(PropertyName = "EffectivePartyName")]
    [JsonPropertyName("EffectivePartyName")]
    public String EffectivePartyName { get; set; }

    /// <summary>
    /// Serialized but has no setter, so it is written out from the stored fields and ignored when
    /// reading JSON. Example: EffectivePartyId null and PartyId 42 give 42; EffectivePartyId 7
    /// gives 7 whatever PartyId is. DecorateExceptionWithUserModel copies this value, not
    /// EffectivePartyId.
    /// </summary>
    [JsonDocumentation(
        description: "Effective party identifier, falling back to this user's own party identifier when no effective party is set.",
        AvailableSince = "22.0")]
    [JsonProperty(PropertyName = "EffectivePartyIdDefaulted")]
    [JsonPropertyName("EffectivePartyIdDefaulted")]
    // No database mapping as derived from other value.
    public Int64? EffectivePartyIdDefaulted => EffectivePartyId ?? PartyId;

    /// <summary>
    /// The same ?? fallback as the identifier version above: null EffectivePartyUid yields
    /// PartyUid, and both null yields null.
    /// </summary>
    [JsonDocumentation(
        description: "Effective party unique identifier, falling back to this user's own party unique identifier when no effective party is set.",
        Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301",
        AvailableSince = "22.0")]
    [JsonProperty(PropertyName = "EffectivePartyUidDefaulted")]
    [JsonPropertyName("EffectivePartyUidDefaulted")]
    // No database mapping as derived from other value.
    public Guid? EffectivePartyUidDefaulted => EffectivePartyUid ?? PartyUid;

    /// <summary>
    /// Uses ?? rather than IsNullOrEmpty, so an empty EffectivePartyName is returned as it is
    /// instead of falling back to PartyName. AuditEmailAddressDefaulted behaves differently: there,
    /// an empty string does fall back.
    /// </summary>
    [JsonDocumentation(
        description: "Effective party name, falling back to this user's own party name when no effective party is set.",
        AvailableSince = "22.0")]
    [JsonProperty(PropertyName = "EffectivePartyNameDefaulted")]
    [JsonPropertyName("EffectivePartyNameDefaulted")]
    // No database mapping as derived from other value.
    public String EffectivePartyNameDefaulted => EffectivePartyName ?? PartyName;

    /// <summary>
    /// Stored in column maintained_by_draritix_flag and serialized under its C# name. No behaviour
    /// in this class depends on it.
    /// </summary>
    [JsonDocumentation(
        description: "Whether the details of this user are maintained by Draritix in Draritix Estate rather than by the user or their organisation.",
        AvailableSince = "24.0")]
    [ObtaRelbaseColumnName("maintained_by_draritix_flag")]
    [JsonProperty(PropertyName = "IsMaintainedByDraritixInBubs")]
    [JsonPropertyName("IsMaintainedByDraritixInBubs")]
    public Boolean IsMaintainedByDraritixInBubs { get; set; }

    /// <summary>
    /// Typed Int64?, unlike the Int32 and Int32? login and reset counts, and nullable, so null and
    /// zero differ.
    /// </summary>
    [JsonDocumentation(
        description: "Number of times this user was offered an introduction (a guided walkthrough or onboarding prompt).",
        AvailableSince = "24.0")]
    [ObtaRelbaseColumnName("offer_introduction_count")]
    [JsonProperty(PropertyName = "OfferIntroductionCount")]
    [JsonPropertyName("OfferIntroductionCount")]
    public Int64? OfferIntroductionCount { get; set; }

    [JsonDocumentation(
        description: "Moment (UTC) this user was last offered an introduction.",
        AvailableSince = "24.0")]
    [ObtaRelbaseColumnName("date_last_introduction_offered_utc")]
    [JsonProperty(PropertyName = "DateLastIntroductionOfferedUtc")]
    [JsonPropertyName("DateLastIntroductionOfferedUtc")]
    public DateTime? DateLastIntroductionOfferedUtc { get; set; }

    [JsonDocumentation(
        description: "Moment (UTC) this user last accepted an introduction.",
        AvailableSince = "24.0")]
    [ObtaRelbaseColumnName("date_last_introduction_accepted_utc")]
    [JsonProperty(PropertyName = "DateLastIntroductionAcceptedUtc")]
    [JsonPropertyName("DateLastIntroductionAcceptedUtc")]
    public DateTime? DateLastIntroductionAcceptedUtc { get; set; }

    [JsonDocumentation(
        description: "Moment (UTC) this user last rejected an introduction.",
        AvailableSince = "24.0")]
    [ObtaRelbaseColumnName("date_last_introduction_rejected_utc")]
    [JsonProperty(PropertyName = "DateLastIntroductionRejectedUtc")]
    [JsonPropertyName("DateLastIntroductionRejectedUtc")]
    public DateTime? DateLastIntroductionRejectedUtc { get; set; }

    [JsonDocumentation(
        description: "Moment (UTC) this user was first offered an introduction.",
        AvailableSince = "24.0")]
    [ObtaRelbaseColumnName("date_first_introduction_offered_utc")]
    [JsonProperty(PropertyName = "DateFirstIntroductionOfferedUtc")]
    [JsonPropertyName("DateFirstIntroductionOfferedUtc")]
    public DateTime? DateFirstIntroductionOfferedUtc { get; set; }

    [JsonDocumentation(
        description: "Moment (UTC) this user first accepted an introduction.",
        AvailableSince = "24.0")]
    [ObtaRelbaseColumnName("date_first_introduction_accepted_utc")]
    [JsonProperty(PropertyName = "DateFirstIntroductionAcceptedUtc")]
    [JsonPropertyName("DateFirstIntroductionAcceptedUtc")]
    public DateTime? DateFirstIntroductionAcceptedUtc { get; set; }

    [JsonDocumentation(
        description: "Moment (UTC) this user first rejected an introduction.",
        AvailableSince = "24.0")]
    [ObtaRelbaseColumnName("date_first_introduction_rejected_utc")]
    [JsonProperty(PropertyName = "DateFirstIntroductionRejectedUtc")]
    [JsonPropertyName("DateFirstIntroductionRejectedUtc")]
    public DateTime? DateFirstIntroductionRejectedUtc { get; set; }

    /// <summary>
    /// This flag and MustOfferIntroduction are stored values only. This class derives neither from
    /// the introduction dates.
    /// </summary>
    [JsonDocumentation(
        description: "Whether this user is currently eligible to be offered an introduction.",
        AvailableSince = "24.0")]
    [ObtaRelbaseColumnName("can_offer_introduction_flag")]
    [JsonProperty(PropertyName = "CanOfferIntroduction")]
    [JsonPropertyName("CanOfferIntroduction")]
    public Boolean CanOfferIntroduction { get; set; }

    [JsonDocumentation(
        description: "Whether this user must be offered an introduction the next time the opportunity arises.",
        AvailableSince = "24.0")]
    [ObtaRelbaseColumnName("must_offer_introduction_flag")]
    [JsonProperty(PropertyName = "MustOfferIntroduction")]
    [JsonPropertyName("MustOfferIntroduction")]
    public Boolean MustOfferIntroduction { get; set; }

    /// <summary>
    /// Explicit Order values 10, 20, 30 and 40 are set for both serializers. Properties without an
    /// order sort first in both Newtonsoft.Json and System.Text.Json, so these four are written
    /// last, in this sequence.
    /// </summary>
    [JsonDocumentation(
        description: "URL from which this user's profile picture can be downloaded.",
        Format = "uri",
        AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("user_icon_url")]
    [JsonProperty(
        Order = 10,
        PropertyName = "UserIconUrl"
    )]
    [JsonPropertyName("UserIconUrl")]
    [JsonPropertyOrder(10)]
    public String UserIconUrl { get; set; }
    /// <summary>
    /// Both serializers write a byte array as a base64 string and read it back the same way. Null
    /// means no embedded picture, independent of UserIconUrl.
    /// </summary>
    [JsonDocumentation(
        description: "This user's profile picture, embedded as raw bytes.",
        AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("user_icon")]
    [JsonProperty(
        Order = 20,
        PropertyName = "UserIcon"
    )]
    [JsonPropertyName("UserIcon")]
    [JsonPropertyOrder(20)]
    public Byte[] UserIcon { get; set; }

    [JsonDocumentation(
        description: "Whether this user is allowed to see views spanning multiple organisations (parties).",
        AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("ftn_allow_multi_org_view")]
    [JsonProperty(
        Order = 30,
        PropertyName = "AllowMultiOrgView"
    )]
    [JsonPropertyName("AllowMultiOrgView")]
    [JsonPropertyOrder(30)]
    public Boolean AllowMultiOrgView { get; set; }

    /// <summary>
    /// There is no column attribute, so this is serialized with the model but is not mapped to
    /// storage.
    /// </summary>
    [JsonDocumentation(
        description: "Identifier of the request this user model was produced for, for correlation with the trace and the logging.",
        AvailableSince = "24.0")]
    [JsonProperty(
        Order = 40,
        PropertyName = "RequestId"
    )]
    [JsonPropertyName("RequestId")]
    [JsonPropertyOrder(40)]
    public String RequestId { get; set; }

    // Additional information.
    [JsonDocumentation(
        description: "Display label combining the user's name (or a fallback) with their organisation name. Not part of the JSON contract; kept for the application's own use.",
        AvailableSince = "20.0")]
    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public String Label
    {
        // Built on every read with no caching. The name part follows the same order as
        // FullNameDefault and then adds the party suffix, so a change to one fallback order should
        // be mirrored in the other.
        get
        {
            // 256 is only the initial capacity; StringBuilder grows when the name and party
            // together exceed it.
            var lb = new StringBuilder(256);

            if (!String.IsNullOrEmpty(FullName))
            {
                lb.Append(FullName);
            }
            else if (!String.IsNullOrEmpty(FamilyName))
            {
                // Reached only when FullName is empty and FamilyName is not. A missing given name
                // yields the family name alone, without a leading space.
                if (String.IsNullOrEmpty(GivenName))
                {
                    lb.Append(FamilyName);
                }
                else
                {
                    // Given name, one space, then family name. Example: GivenName "G" and
                    // FamilyName "F" give "G F".
                    lb.Append(GivenName);
                    lb.Append(" ");
                    lb.Append(FamilyName);
                }
            }
            else if (!String.IsNullOrEmpty(EmailAddress))
            {
                // Reached when FullName and FamilyName are both empty, whatever GivenName holds.
                lb.Append(EmailAddress);
            }
            else
            {
                // CognitoUserId can be null. StringBuilder.Append with a null string appends
                // nothing, so the name part can be empty.
                lb.Append(CognitoUserId);
            }

            // Example: name part "G F" with PartyName "Org" yields "G F (Org)". With no name at
            // all but a party, the result starts with the space: " (Org)". With neither, the
            // result is the empty string.
            if (!String.IsNullOrEmpty(PartyName))
            {
                lb.Append(" (");
                lb.Append(PartyName);
                lb.Append(")");
            }

            return lb.ToString();
        }
    }

    [JsonDocumentation(
        description: "Draritix user identifier (IUID), built from the Cognito user identifier with its prefix. Not part of the JSON contract; kept for the application's own use.",
        AvailableSince = "22.0")]
    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public String IUID
    {
        // Recomputed on every read. A null or empty CognitoUserId still yields "cognito " with its
        // trailing space, because Append of null adds nothing.
        get
        {
            var sb = new StringBuilder(64);
            sb.Append("cognito ");
            sb.Append(CognitoUserId);

            return sb.ToString();
        }
    }

    /// <summary>Cloud identifier of this user, derived from the Cognito user identifier; null when that is absent.</summary>
    public String GetFullCognitoUserId(GlobalState owner, ExecutionOptions executionOptions)
    {
        // IsNullOrEmpty short-circuits, so the utility is never called with a null or empty
        // identifier, and the caller receives null instead.
        return String.IsNullOrEmpty(CognitoUserId)
            ? null
            : DraretroBasicUtility.GetDraritixCloudId(owner, executionOptions, CognitoUserId);
    }

    [JsonDocumentation(
        description: $"Best available name for this user: the full name, else given plus family name, else the email address, else the Cognito user identifier. Not part of the JSON contract; kept for the application's own use.",
        AvailableSince = "20.0")]
    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public String FullNameDefault
    {
        // Same fallback chain as the name part of Label, without the party suffix. Example:
        // FullName "", FamilyName "F", GivenName "" gives "F". If everything is empty, the result
        // is CognitoUserId, which can be null.
        get
        {
            // The nested conditionals are evaluated from the outside in. A non-empty FamilyName
            // stops the search even when GivenName is empty, and the email address is consulted
            // only when both FullName and FamilyName are empty.
            return !String.IsNullOrEmpty(FullName)
                ? FullName
                : !String.IsNullOrEmpty(FamilyName)
                    ? String.IsNullOrEmpty(GivenName)
                        ? FamilyName
                        : GivenName + " " + FamilyName
                    : !String.IsNullOrEmpty(EmailAddress)
                        ? EmailAddress
                        : CognitoUserId;
        }
    }

    /// <summary>
    /// Attaches this user's values to ex.Data through AddOrKeepUntyped, passing owner and
    /// executionOptions on each call. The method returns nothing and relies on the caller to
    /// rethrow or log the same exception.
    /// </summary>
    public void DecorateExceptionWithUserModel(GlobalState owner, ExecutionOptions executionOptions, Exception ex)
    {
        // A null exception is turned into a DraritixSystemException carrying code "itgenuml001"
        // and CognitoUserId, so the method ends there and decorates nothing.
        if (ex is null)
            {
            throw new DraritixSystemException(owner, executionOptions, "itgenuml001", "Missing exception to decorate.", parameter1: CognitoUserId);
            }

        if (this is not null)
            {
            // The keys are fixed strings. EmailAddress goes under a generic key here, again under
            // the cloud user key, and again as dimension 1.
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-generic-user-email-address", EmailAddress);

            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-user-remarks-review", RemarksReview);
            // Label and EffectivePartyIdDefaulted are computed at this moment, so the decorated
            // values reflect the fields as they stand at call time.
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-user-label", Label);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-user-party-effective-id", EffectivePartyIdDefaulted);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-user-bubs-gbr-id", BubsGbrId);
            // The custom format gives 17 digits with no separators: four-digit year, then month,
            // day, hour, minute, second and milliseconds. This date is non-nullable, so an
            // unassigned default value is formatted too.
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-user-date-login-start-utc", DateLogInStartUtc.ToString("yyyyMMddHHmmssfff"));
            // ?. turns a null date into a null value rather than throwing, so unset nullable dates
            // still get a key with a null value.
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-user-date-approval-change-utc", DateApprovalChangeUtc?.ToString("yyyyMMddHHmmssfff"));
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-user-date-approval-required-utc", DateApprovalRequiredUtc?.ToString("yyyyMMddHHmmssfff"));
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-user-date-bridge-first-login-utc", DateBridgeFirstLoginUtc?.ToString("yyyyMMddHHmmssfff"));
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-user-date-bridge-last-login-utc", DateBridgeLastLoginUtc?.ToString("yyyyMMddHHmmssfff"));
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-user-date-created-utc", DateCreatedUtc?.ToString("yyyyMMddHHmmssfff"));
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-user-date-first-login-utc", DateFirstLoginUtc?.ToString("yyyyMMddHHmmssfff"));
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-user-date-last-login-utc", DateLastLoginUtc?.ToString("yyyyMMddHHmmssfff"));
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-user-date-last-review-utc", DateLastReviewUtc?.ToString("yyyyMMddHHmmssfff"));
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-user-date-login-end-utc", DateLogInEndUtc?.ToString("yyyyMMddHHmmssfff"));
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-user-date-modified-utc", DateModifiedUtc?.ToString("yyyyMMddHHmmssfff"));
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-user-uid", Uid);
            // The nullable counts are passed boxed. A null count stays null, and LoginCount always
            // passes a number.
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-user-bridge-login-count", BridgeLoginCount);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-user-app-login-count", AppLoginCount);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-user-mcp-login-count", McpLoginCount);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-user-uss-login-count", UssLoginCount);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-user-vt-login-count", VtLoginCount);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-user-gmr-login-count", GmrLoginCount);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-user-login-count", LoginCount);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-user-id", Id);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-user-uid", Uid);
            // DateInstantiatedUtc uses the same 17-digit format as the other dates and is always
            // present, because its initializer sets it on every construction.
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-user-instantiated", DateInstantiatedUtc.ToString("yyyyMMddHHmmssfff"));
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-user-party-id", PartyId);

            // The raw AuditEmailAddress is stored here, not AuditEmailAddressDefaulted, so an
            // empty audit address is recorded as empty.
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-user-audit-email-address", AuditEmailAddress);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-user-cognito-user-id", CognitoUserId);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-user-email-address", EmailAddress);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-user-family-name", FamilyName);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-user-full-name", FullName);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-user-gender", Gender);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-user-given-name", GivenName);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-user-job-title", JobTitle);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-user-language-code", LanguageCode);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-user-language-code-override", UiLanguageCode);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-user-party-name", PartyName);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-user-phone-number", PhoneNumber);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-user-mobile-phone-number", MobilePhoneNumber);

            // Key information for ticketers.
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-dimension-1-name", "usr-email-address");
            // Each numbered dimension stores a fixed label under its name key and the live field
            // under its value key. Eight pairs follow, numbered 1 through 8.
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-dimension-1-value", EmailAddress);

            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-dimension-2-name", "usr-language");
            // LanguageCode is used here, not UiLanguageCode or GetLanguageCodeDefaulted, so the
            // provisioned language is recorded even when a UI override exists.
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-dimension-2-value", LanguageCode);

            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-dimension-3-name", "usr-full-name");
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-dimension-3-value", FullName);

            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-dimension-4-name", "usr-phone");
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-dimension-4-value", PhoneNumber);

            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-dimension-5-name", "usr-mobile");
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-dimension-5-value", MobilePhoneNumber);

            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-dimension-6-name", "org-name");
            // PartyName is the user's own party, not EffectivePartyNameDefaulted, so acting under
            // another party does not change this dimension.
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-dimension-6-value", PartyName);

            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-dimension-7-name", "usr-first-name");
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-dimension-7-value", GivenName);

            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-dimension-8-name", "usr-last-name");
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-dimension-8-value", FamilyName);
            }
    }
}
