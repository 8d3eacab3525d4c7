namespace Draritix.Cloud.Shared.Models
{
using Draritix.Basics;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Text.Json.Serialization;


/// <summary>
/// A Cognito user following the OpenID Connect specification's 
/// standard claims (https://openid.net/specs/openid-connect-core-1_0.html#StandardClaims),
/// plus a handful of Draritix-specific sign-up properties.
/// </summary>
[JsonDocumentation("A Cognito user following the OpenID Connect specification's standard claims (https://openid.net/specs/openid-connect-core-1_0.html#StandardClaims), plus a handful of Draritix-specific sign-up properties.", AvailableSince="20.0", Title = "OpenID User Info")]
public class OpenIdUserInfo
  {
    /// <summary>
    /// Subject - Identifier for the End-User at the Issuer.
    /// </summary>
    [JsonDocumentation("Subject - Identifier for the End-User at the Issuer.", AvailableSince = "20.0")]
    [JsonProperty("sub")]
    [JsonPropertyName("sub")]
    public string sub { get; set; }

    /// <summary>
    /// End-User's full name in displayable form including all name parts, possibly including titles and suffixes, ordered according to the End-User's locale and preferences.
    /// </summary>
    [JsonDocumentation("End-User's full name in displayable form including all name parts, possibly including titles and suffixes, ordered according to the End-User's locale and preferences.", AvailableSince = "20.0")]
    [JsonProperty("name")]
    [JsonPropertyName("name")]
    public string name { get; set; }

    /// <summary>
    /// Given name(s) or first name(s) of the End-User. Note that in some cultures, people can have multiple given names; all can be present, with the names being separated by space characters.
    /// </summary>
    [JsonDocumentation("Given name(s) or first name(s) of the End-User. Note that in some cultures, people can have multiple given names; all can be present, with the names being separated by space characters.", AvailableSince = "20.0")]
    [JsonProperty("given_name")]
    [JsonPropertyName("given_name")]
    public string given_name { get; set; }

    /// <summary>
    /// Surname(s) or last name(s) of the End-User. Note that in some cultures, people can have multiple family names or no family name; all can be present, with the names being separated by space characters.
    /// </summary>
    [JsonDocumentation("Surname(s) or last name(s) of the End-User. Note that in some cultures, people can have multiple family names or no family name; all can be present, with the names being separated by space characters.", AvailableSince = "20.0")]
    [JsonProperty("family_name")]
    [JsonPropertyName("family_name")]
    public string family_name { get; set; }

    /// <summary>
    /// Middle name(s) of the End-User. Note that in some cultures, people can have multiple middle names; all can be present, with the names being separated by space characters. Also note that in some cultures, middle names are not used.
    /// </summary>
    [JsonDocumentation("Middle name(s) of the End-User. Note that in some cultures, people can have multiple middle names; all can be present, with the names being separated by space characters. Also note that in some cultures, middle names are not used.", AvailableSince = "20.0")]
    [JsonProperty("middle_name")]
    [JsonPropertyName("middle_name")]
    public string middle_name { get; set; }

    /// <summary>
    /// Casual name of the End-User that may or may not be the same as the given_name. For instance, a nickname value of Mike might be returned alongside a given_name value of Michael.
    /// </summary>
    [JsonDocumentation("Casual name of the End-User that may or may not be the same as the given_name. For instance, a nickname value of Mike might be returned alongside a given_name value of Michael.", AvailableSince = "20.0")]
    [JsonProperty("nick_name")]
    [JsonPropertyName("nick_name")]
    public string nick_name { get; set; }

    /// <summary>
    /// Shorthand name by which the End-User wishes to be referred to at the RP, such as janedoe or j.doe. This value MAY be any valid JSON string including special characters such as @, /, or whitespace. The RP MUST NOT rely upon this value being unique.
    /// </summary>
    [JsonDocumentation("Shorthand name by which the End-User wishes to be referred to at the RP, such as janedoe or j.doe. This value MAY be any valid JSON string including special characters such as @, /, or whitespace. The RP MUST NOT rely upon this value being unique.", AvailableSince = "20.0")]
    [JsonProperty("preferred_username")]
    [JsonPropertyName("preferred_username")]
    public string preferred_username { get; set; }

    /// <summary>
    /// URL of the End-User's profile page. The contents of this Web page SHOULD be about the End-User.
    /// </summary>
    [JsonDocumentation("URL of the End-User's profile page. The contents of this Web page SHOULD be about the End-User.", AvailableSince = "20.0")]
    [JsonProperty("profile")]
    [JsonPropertyName("profile")]
    public string profile { get; set; }

    /// <summary>
    /// URL of the End-User's Web page or blog. This Web page SHOULD contain information published by the End-User or an organization that the End-User is affiliated with.
    /// </summary>
    [JsonDocumentation("URL of the End-User's Web page or blog. This Web page SHOULD contain information published by the End-User or an organization that the End-User is affiliated with.", AvailableSince = "20.0")]
    [JsonProperty("website")]
    [JsonPropertyName("website")]
    public string website { get; set; }

    /// <summary>
    /// True if the End-User's e-mail address has been verified; otherwise false. When this Claim Value is true, this means that the OP took affirmative steps to ensure that this e-mail address was controlled by the End-User at the time the verification was performed. The means by which an e-mail address is verified is context-specific, and dependent upon the trust framework or contractual agreements within which the parties are operating.
    /// </summary>
    [JsonDocumentation("True if the End-User's e-mail address has been verified; otherwise false. When this Claim Value is true, this means that the OP took affirmative steps to ensure that this e-mail address was controlled by the End-User at the time the verification was performed. The means by which an e-mail address is verified is context-specific, and dependent upon the trust framework or contractual agreements within which the parties are operating.", AvailableSince = "20.0")]
    [JsonProperty("email_verified")]
    [JsonPropertyName("email_verified")]
    public bool email_verified { get; set; }

    /// <summary>
    /// End-User's preferred e-mail address. Its value MUST conform to the RFC 5322 addr-spec syntax. The RP MUST NOT rely upon this value being unique
    /// </summary>
    [JsonDocumentation("End-User's preferred e-mail address. Its value MUST conform to the RFC 5322 addr-spec syntax. The RP MUST NOT rely upon this value being unique", AvailableSince = "20.0")]
    [JsonProperty("email")]
    [JsonPropertyName("email")]
    public string email { get; set; }

    /// <summary>
    /// Additional user name (outside of Open ID specification).
    /// </summary>
    [JsonDocumentation("Additional user name (outside of Open ID specification).", AvailableSince = "20.0")]
    [JsonProperty("username")]
    [JsonPropertyName("username")]
    public string username { get; set; }

    /// <summary>
    /// End-User's gender. Values defined by this specification are female and male. Other values MAY be used when neither of the defined values are applicable.
    /// </summary>
    [JsonDocumentation("End-User's gender. Values defined by this specification are female and male. Other values MAY be used when neither of the defined values are applicable.", AvailableSince = "20.0")]
    [JsonProperty("gender")]
    [JsonPropertyName("gender")]
    public string gender { get; set; }

    /// <summary>
    /// End-User's birthday, represented as an ISO 8601:2004 YYYY-MM-DD format. The year MAY be 0000, indicating that it is omitted. To represent only the year, YYYY format is allowed. Note that depending on the underlying platform's date related function, providing just year can result in varying month and day, so the implementers need to take this factor into account to correctly process the dates.
    /// </summary>
    [JsonDocumentation("End-User's birthday, represented as an ISO 8601:2004 YYYY-MM-DD format. The year MAY be 0000, indicating that it is omitted. To represent only the year, YYYY format is allowed. Note that depending on the underlying platform's date related function, providing just year can result in varying month and day, so the implementers need to take this factor into account to correctly process the dates.", AvailableSince = "20.0")]
    [JsonProperty("birthdate")]
    [JsonPropertyName("birthdate")]
    public string birthdate { get; set; }

    /// <summary>
    /// String from zoneinfo time zone database representing the End-User's time zone. For example, Europe/Paris or America/Los_Angeles.
    /// </summary>
    [JsonDocumentation("String from zoneinfo time zone database representing the End-User's time zone. For example, Europe/Paris or America/Los_Angeles.", AvailableSince = "20.0")]
    [JsonProperty("zoneinfo")]
    [JsonPropertyName("zoneinfo")]
    public string zoneinfo { get; set; }

    /// <summary>
    /// End-User's locale, represented as a BCP47 [RFC5646] language tag. This is typically an ISO 639-1 Alpha-2 language code in lowercase and an ISO 3166-1 Alpha-2 country code in uppercase, separated by a dash. For example, en-US or fr-CA. As a compatibility note, some implementations have used an underscore as the separator rather than a dash, for example, en_US; Relying Parties MAY choose to accept this locale syntax as well.
    /// </summary>
    [JsonDocumentation("End-User's locale, represented as a BCP47 [RFC5646] language tag. This is typically an ISO 639-1 Alpha-2 language code in lowercase and an ISO 3166-1 Alpha-2 country code in uppercase, separated by a dash. For example, en-US or fr-CA. As a compatibility note, some implementations have used an underscore as the separator rather than a dash, for example, en_US; Relying Parties MAY choose to accept this locale syntax as well.", AvailableSince = "20.0")]
    [JsonProperty("locale")]
    [JsonPropertyName("locale")]
    public string locale { get; set; }

    /// <summary>
    /// End-User's preferred telephone number. E.164 is RECOMMENDED as the format of this Claim, for example, +1 (425) 555-1212 or +56 (2) 687 2400. If the phone number contains an extension, it is RECOMMENDED that the extension be represented using the RFC 3966 extension syntax, for example, +1 (604) 555-1234;ext=5678.
    /// </summary>
    [JsonDocumentation("End-User's preferred telephone number. E.164 is RECOMMENDED as the format of this Claim, for example, +1 (425) 555-1212 or +56 (2) 687 2400. If the phone number contains an extension, it is RECOMMENDED that the extension be represented using the RFC 3966 extension syntax, for example, +1 (604) 555-1234;ext=5678.", AvailableSince = "20.0")]
    [JsonProperty("phone_number")]
    [JsonPropertyName("phone_number")]
    public string phone_number { get; set; }

    /// <summary>
    /// End-User's preferred postal address. The value of the address member is a JSON [RFC4627] structure containing some or all of the members
    /// </summary>
    [JsonDocumentation("End-User's preferred postal address. The value of the address member is a JSON [RFC4627] structure containing some or all of the members", AvailableSince = "20.0")]
    [JsonProperty("address")]
    [JsonPropertyName("address")]
    public string address { get; set; }

    /// <summary>
    /// Time the End-User's information was last updated. Its value is a JSON number representing the number of seconds from 1970-01-01T0:0:0Z as measured in UTC until the date/time.
    /// </summary>
    [JsonDocumentation("Time the End-User's information was last updated. Its value is a JSON number representing the number of seconds from 1970-01-01T0:0:0Z as measured in UTC until the date/time.", AvailableSince = "20.0")]
    [JsonProperty("updated_at")]
    [JsonPropertyName("updated_at")]
    public long? updated_at { get; set; }

    /// <summary>
    /// True if the End-User's phone number has been verified; otherwise false. When this Claim Value is true, this means that the OP took affirmative steps to ensure that this phone number was controlled by the End-User at the time the verification was performed. The means by which a phone number is verified is context-specific, and dependent upon the trust framework or contractual agreements within which the parties are operating. When true, the phone_number Claim MUST be in E.164 format and any extensions MUST be represented in RFC 3966 format.
    /// </summary>
    [JsonDocumentation("True if the End-User's phone number has been verified; otherwise false. When this Claim Value is true, this means that the OP took affirmative steps to ensure that this phone number was controlled by the End-User at the time the verification was performed. The means by which a phone number is verified is context-specific, and dependent upon the trust framework or contractual agreements within which the parties are operating. When true, the phone_number Claim MUST be in E.164 format and any extensions MUST be represented in RFC 3966 format.", AvailableSince = "20.0")]
    [JsonProperty("phone_number_verified")]
    [JsonPropertyName("phone_number_verified")]
    public bool phone_number_verified { get; set; }

    /// <summary>
    /// URL of the End-User's profile picture. This URL MUST refer to an image file (for example, a PNG, JPEG, or GIF image file), rather than to a Web page containing an image. Note that this URL SHOULD specifically reference a profile photo of the End-User suitable for displaying when describing the End-User, rather than an arbitrary photo taken by the End-User.
    /// </summary>
    [JsonDocumentation("URL of the End-User's profile picture. This URL MUST refer to an image file (for example, a PNG, JPEG, or GIF image file), rather than to a Web page containing an image. Note that this URL SHOULD specifically reference a profile photo of the End-User suitable for displaying when describing the End-User, rather than an arbitrary photo taken by the End-User.", AvailableSince = "20.0")]
    [JsonProperty("picture")]
    [JsonPropertyName("picture")]
    public string picture { get; set; }

    /// <summary>
    /// Company name entered at sign-up.
    /// </summary>
    [JsonDocumentation("Company name entered at sign-up.", AvailableSince = "22.0")]
    [JsonProperty("company")]
    [JsonPropertyName("company")]
    public string company { get; set; }

    /// <summary>
    /// Mobile number entered at sign-up.
    /// </summary>
    [JsonDocumentation("Mobile number entered at sign-up.", AvailableSince = "22.0")]
    [JsonProperty("mobileNumber")]
    [JsonPropertyName("mobileNumber")]
    public string mobileNumber { get; set; }

    /// <summary>
    /// Data tool the user selected during sign-up segmentation.
    /// </summary>
    [JsonDocumentation("Data tool the user selected during sign-up segmentation.", AvailableSince = "22.0")]
    [JsonProperty("dataTool")]
    [JsonPropertyName("dataTool")]
    public string dataTool { get; set; }

    /// <summary>
    /// Data platform the user selected during sign-up segmentation.
    /// </summary>
    [JsonDocumentation("Data platform the user selected during sign-up segmentation.", AvailableSince = "22.0")]
    [JsonProperty("dataPlatform")]
    [JsonPropertyName("dataPlatform")]
    public string dataPlatform { get; set; }

    /// <summary>
    /// UTM campaign parameter captured from the marketing link the user signed up through.
    /// </summary>
    [JsonDocumentation("UTM campaign parameter captured from the marketing link the user signed up through.", AvailableSince = "22.0")]
    [JsonProperty("utmCampaign")]
    [JsonPropertyName("utmCampaign")]
    public string utmCampaign { get; set; }

    /// <summary>
    /// UTM term parameter captured from the marketing link the user signed up through.
    /// </summary>
    [JsonDocumentation("UTM term parameter captured from the marketing link the user signed up through.", AvailableSince = "22.0")]
    [JsonProperty("utmTerm")]
    [JsonPropertyName("utmTerm")]
    public string utmTerm { get; set; }

    /// <summary>
    /// IP address the user signed up from, in IPv6 notation.
    /// </summary>
    [JsonDocumentation("IP address the user signed up from, in IPv6 notation.", AvailableSince = "22.0", Example = "2001:db8::1", Format = "ipv6")]
    [JsonProperty("ipV6Address")]
    [JsonPropertyName("ipV6Address")]
    public string ipV6Address { get; set; }

    /// <summary>
    /// UTM content parameter captured from the marketing link the user signed up through.
    /// </summary>
    [JsonDocumentation("UTM content parameter captured from the marketing link the user signed up through.", AvailableSince = "22.0")]
    [JsonProperty("utmContent")]
    [JsonPropertyName("utmContent")]
    public string utmContent { get; set; }

    /// <summary>
    /// UTM medium parameter captured from the marketing link the user signed up through.
    /// </summary>
    [JsonDocumentation("UTM medium parameter captured from the marketing link the user signed up through.", AvailableSince = "22.0")]
    [JsonProperty("utmMedium")]
    [JsonPropertyName("utmMedium")]
    public string utmMedium { get; set; }

    /// <summary>
    /// UTM source parameter captured from the marketing link the user signed up through.
    /// </summary>
    [JsonDocumentation("UTM source parameter captured from the marketing link the user signed up through.", AvailableSince = "22.0")]
    [JsonProperty("utmSource")]
    [JsonPropertyName("utmSource")]
    public string utmSource { get; set; }

    /// <summary>
    /// Full name of the .NET type of this object.
    /// </summary>
    [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.OpenIdUserInfo, which tells a reader what shape the JSON has.", AvailableSince = "24.0", Example = "Draritix.Cloud.Shared.Models.OpenIdUserInfo")]
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(OpenIdUserInfo).FullName;
    }
}
