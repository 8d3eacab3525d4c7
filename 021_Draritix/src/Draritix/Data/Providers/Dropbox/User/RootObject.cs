namespace Draritix.Data.Providers.Dropbox.User;

/// <summary>
/// Each property is bound by its JSON key string, so a key must match the response field exactly; a
/// mismatched key leaves the property at its default.
/// </summary>
[System.Reflection.Obfuscation(
    Exclude = true,
    ApplyToMembers = true,
    Feature = "renaming")]
public class RootObject
{
    [Newtonsoft.Json.JsonPropertyAttribute("account_id")]
    public string AccountId { get; set; }
        
    [Newtonsoft.Json.JsonPropertyAttribute("name")]
    public Name Name { get; set; }
        
    [Newtonsoft.Json.JsonPropertyAttribute("email")]
    public string EmailAddress { get; set; }

    /// <summary>
    /// An absent field leaves false, so false cannot tell unverified from missing.
    /// </summary>
    [Newtonsoft.Json.JsonPropertyAttribute("email_verified")]
    public bool EmailVerified { get; set; }

    [Newtonsoft.Json.JsonPropertyAttribute("disabled")]
    public bool Disabled { get; set; }

    [Newtonsoft.Json.JsonPropertyAttribute("locale")]
    public string Locale { get; set; }

    [Newtonsoft.Json.JsonPropertyAttribute("referral_link")]
    public string ReferralLink { get; set; }

    [Newtonsoft.Json.JsonPropertyAttribute("is_paired")]
    public bool IsPaired { get; set; }

    [Newtonsoft.Json.JsonPropertyAttribute("account_type")]
    public AccountType AccountType { get; set; }

    [Newtonsoft.Json.JsonPropertyAttribute("profile_photo_url")]
    public string ProfilePhotoUrl { get; set; }

    [Newtonsoft.Json.JsonPropertyAttribute("country")]
    public string Country { get; set; }

    /// <summary>
    /// Null when the response carries no team object.
    /// </summary>
    [Newtonsoft.Json.JsonPropertyAttribute("team")]
    public Team Team { get; set; }

    [Newtonsoft.Json.JsonPropertyAttribute("team_member_id")]
    public string TeamMemberId { get; set; }
}
