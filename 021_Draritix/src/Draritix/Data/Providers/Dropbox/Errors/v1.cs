/*
 * Maps Dropbox JSON onto plain classes: one namespace holds the error response body, the other the
 * user account with its name, account type, team and sharing policies. Each property carries both
 * a Newtonsoft JsonProperty and a System.Text.Json JsonPropertyName with the same key, so either
 * serializer uses the same names. The classes hold no logic, so absent keys leave strings and
 * objects null and booleans false.
 */
using Newtonsoft.Json;

namespace Draritix.Data.Providers.Dropbox.Errors
{
  /// <summary>
  /// Keeps only the .tag key of the path object, as a plain string.
  /// </summary>
  public class Path
  {
    [JsonProperty(PropertyName = ".tag")]
    [System.Text.Json.Serialization.JsonPropertyName(".tag")]
    public string Tag { get; set; }
  }

  /// <summary>
  /// Tag and Path.Tag are separate levels of the error, and Path is null when the JSON has no path
  /// key, so check it before reading Path.Tag.
  /// </summary>
  public class Error
  {
    [JsonProperty(PropertyName = ".tag")]
    [System.Text.Json.Serialization.JsonPropertyName(".tag")]
    public string Tag { get; set; }

    [JsonProperty("path")]
    [System.Text.Json.Serialization.JsonPropertyName("path")]
    public Path Path { get; set; }
  }


  /// <summary>
  /// Shares its name with User.RootObject, so code that sees both namespaces must qualify it, as
  /// ProfileLinkBuilder does with User.RootObject.
  /// </summary>
  public class RootObject
  {
    [JsonProperty("error_summary")]
    [System.Text.Json.Serialization.JsonPropertyName("error_summary")]
    public string ErrorSummary { get; set; }

    [JsonProperty("error")]
    [System.Text.Json.Serialization.JsonPropertyName("error")]
    public Error Error { get; set; }
  }


}

namespace Draritix.Data.Providers.Dropbox.User
{
  /// <summary>
  /// Each name part binds on its own with no fallback, so a missing part stays null even when
  /// DisplayName is set.
  /// </summary>
  public class Name
  {
    [JsonProperty("given_name")]
    [System.Text.Json.Serialization.JsonPropertyName("given_name")]
    public string GivenName { get; set; }

    [JsonProperty("surname")]
    [System.Text.Json.Serialization.JsonPropertyName("surname")]
    public string Surname { get; set; }

    [JsonProperty("familiar_name")]
    [System.Text.Json.Serialization.JsonPropertyName("familiar_name")]
    public string FamiliarName { get; set; }

    [JsonProperty("display_name")]
    [System.Text.Json.Serialization.JsonPropertyName("display_name")]
    public string DisplayName { get; set; }

    [JsonProperty("abbreviated_name")]
    [System.Text.Json.Serialization.JsonPropertyName("abbreviated_name")]
    public string AbbreviatedName { get; set; }
  }

  /// <summary>
  /// This class and the three policy classes below share one shape, a single .tag string, and no
  /// set of allowed values is checked here.
  /// </summary>
  public class AccountType
  {
    [JsonProperty(PropertyName = ".tag")]
    [System.Text.Json.Serialization.JsonPropertyName(".tag")]
    public string Tag { get; set; }
  }

  public class SharedFolderMemberPolicy
  {
    [JsonProperty(PropertyName = ".tag")]
    [System.Text.Json.Serialization.JsonPropertyName(".tag")]
    public string Tag { get; set; }
  }

  public class SharedFolderJoinPolicy
  {
    [JsonProperty(PropertyName = ".tag")]
    [System.Text.Json.Serialization.JsonPropertyName(".tag")]
    public string Tag { get; set; }
  }

  public class SharedLinkCreatePolicy
  {
    [JsonProperty(PropertyName = ".tag")]
    [System.Text.Json.Serialization.JsonPropertyName(".tag")]
    public string Tag { get; set; }
  }

  /// <summary>
  /// Each policy binds independently, so one missing key leaves only that property null.
  /// </summary>
  public class SharingPolicies
  {
    [JsonProperty("shared_folder_member_policy")]
    [System.Text.Json.Serialization.JsonPropertyName("shared_folder_member_policy")]
    public SharedFolderMemberPolicy SharedFolderMemberPolicy { get; set; }

    [JsonProperty("shared_folder_join_policy")]
    [System.Text.Json.Serialization.JsonPropertyName("shared_folder_join_policy")]
    public SharedFolderJoinPolicy SharedFolderJoinPolicy { get; set; }

    [JsonProperty("shared_link_create_policy")]
    [System.Text.Json.Serialization.JsonPropertyName("shared_link_create_policy")]
    public SharedLinkCreatePolicy SharedLinkCreatePolicy { get; set; }
  }

  public class Team
  {
    [JsonProperty("id")]
    [System.Text.Json.Serialization.JsonPropertyName("id")]
    public string Id { get; set; }

    [JsonProperty("name")]
    [System.Text.Json.Serialization.JsonPropertyName("name")]
    public string Name { get; set; }

    [JsonProperty("sharing_policies")]
    [System.Text.Json.Serialization.JsonPropertyName("sharing_policies")]
    public SharingPolicies SharingPolicies { get; set; }
  }

  public class RootObject
  {
    [JsonProperty("account_id")]
    [System.Text.Json.Serialization.JsonPropertyName("account_id")]
    public string AccountId { get; set; }

    [JsonProperty("name")]
    [System.Text.Json.Serialization.JsonPropertyName("name")]
    public Name Name { get; set; }

    /// <summary>
    /// Bound to the JSON key email, not to the property name; ProfileLinkBuilder.BuildProfileUrl
    /// appends this value to its prefix.
    /// </summary>
    [JsonProperty("email")]
    [System.Text.Json.Serialization.JsonPropertyName("email")]
    public string EmailAddress { get; set; }

    /// <summary>
    /// EmailVerified, Disabled and IsPaired are non-nullable bools, so a missing key reads as
    /// false, the same as an explicit false.
    /// </summary>
    [JsonProperty("email_verified")]
    [System.Text.Json.Serialization.JsonPropertyName("email_verified")]
    public bool EmailVerified { get; set; }

    [JsonProperty("disabled")]
    [System.Text.Json.Serialization.JsonPropertyName("disabled")]
    public bool Disabled { get; set; }

    [JsonProperty("locale")]
    [System.Text.Json.Serialization.JsonPropertyName("locale")]
    public string Locale { get; set; }

    [JsonProperty("referral_link")]
    [System.Text.Json.Serialization.JsonPropertyName("referral_link")]
    public string ReferralLink { get; set; }

    [JsonProperty("is_paired")]
    [System.Text.Json.Serialization.JsonPropertyName("is_paired")]
    public bool IsPaired { get; set; }

    [JsonProperty("account_type")]
    [System.Text.Json.Serialization.JsonPropertyName("account_type")]
    public AccountType AccountType { get; set; }

    [JsonProperty("profile_photo_url")]
    [System.Text.Json.Serialization.JsonPropertyName("profile_photo_url")]
    public string ProfilePhotoUrl { get; set; }

    [JsonProperty("country")]
    [System.Text.Json.Serialization.JsonPropertyName("country")]
    public string Country { get; set; }

    /// <summary>
    /// Null when the account JSON has no team key, so check it before reading Team.SharingPolicies.
    /// TeamMemberId is a separate top-level key and does not depend on Team.
    /// </summary>
    [JsonProperty("team")]
    [System.Text.Json.Serialization.JsonPropertyName("team")]
    public Team Team { get; set; }

    [JsonProperty("team_member_id")]
    [System.Text.Json.Serialization.JsonPropertyName("team_member_id")]
    public string TeamMemberId { get; set; }
  }


}
