using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.GitLab.Users;

/// <summary>
/// Me
/// </summary>
public class Me
{
	/// <summary>
	/// Id
	/// </summary>
	[JsonProperty(PropertyName = "id")]
	[System.Text.Json.Serialization.JsonPropertyName("id")]
	public int Id { get; set; }

	/// <summary>
	/// Username
	/// </summary>
	[JsonProperty(PropertyName = "username")]
	[System.Text.Json.Serialization.JsonPropertyName("username")]
	public string UserName { get; set; }

	/// <summary>
	/// Email
	/// </summary>
	[JsonProperty(PropertyName = "email")]
	[System.Text.Json.Serialization.JsonPropertyName("email")]
	public string EmailAddress { get; set; }

	/// <summary>
	/// Commit Email
	/// </summary>
	[JsonProperty(PropertyName = "commit_email")]
	[System.Text.Json.Serialization.JsonPropertyName("commit_email")]
	public string EmailAddressOnCommit { get; set; }

	/// <summary>
	/// Public Email
	/// </summary>
	[JsonProperty(PropertyName = "public_email")]
	[System.Text.Json.Serialization.JsonPropertyName("public_email")]
	public string PublicEmailAddress { get; set; }

	/// <summary>
	/// Name
	/// </summary>
	[JsonProperty(PropertyName = "name")]
	[System.Text.Json.Serialization.JsonPropertyName("name")]
	public string Name { get; set; }

	/// <summary>
	/// State
	/// </summary>
	[JsonProperty(PropertyName = "state")]
	[System.Text.Json.Serialization.JsonPropertyName("state")]
	public string State { get; set; }

	/// <summary>
	/// Locked
	/// </summary>
	[JsonProperty(PropertyName = "locked")]
	[System.Text.Json.Serialization.JsonPropertyName("locked")]
	public bool Locked { get; set; }

	/// <summary>
	/// Whether the user is a bot
	/// </summary>
	[JsonProperty(PropertyName = "bot")]
	[System.Text.Json.Serialization.JsonPropertyName("bot")]
	public bool Bot { get; set; }

	/// <summary>
	/// Pronouns
	/// </summary>
	[JsonProperty(PropertyName = "pronouns")]
	[System.Text.Json.Serialization.JsonPropertyName("pronouns")]
	public object Pronouns { get; set; }

	/// <summary>
	/// WorkInformation
	/// </summary>
	[JsonProperty(PropertyName = "work_information")]
	[System.Text.Json.Serialization.JsonPropertyName("work_information")]
	public object WorkInformation { get; set; }

	/// <summary>
	/// Url
	/// </summary>
	[JsonProperty(PropertyName = "avatar_url")]
	[System.Text.Json.Serialization.JsonPropertyName("avatar_url")]
	public string AvatarUrl { get; set; }

	/// <summary>
	/// Url
	/// </summary>
	[JsonProperty(PropertyName = "web_url")]
	[System.Text.Json.Serialization.JsonPropertyName("web_url")]
	public string WebUrl { get; set; }

	/// <summary>
	/// Created At (UTC)
	/// </summary>
	[JsonProperty(PropertyName = "created_at")]
	[System.Text.Json.Serialization.JsonPropertyName("created_at")]
	public DateTime? CreatedAt { get; set; }

	/// <summary>
	/// Local time as UTC value
	/// </summary>
	[JsonProperty(PropertyName = "local_time")]
	[System.Text.Json.Serialization.JsonPropertyName("local_time")]
	public DateTime? LocalTimeUtc { get; set; }

	/// <summary>
	/// Bio
	/// </summary>
	[JsonProperty(PropertyName = "bio")]
	[System.Text.Json.Serialization.JsonPropertyName("bio")]
	public string Bio { get; set; }

	/// <summary>
	/// SCIM Identities
	/// </summary>
	[JsonProperty(PropertyName = "scim_identities")]
	[System.Text.Json.Serialization.JsonPropertyName("scim_identities")]
	public List<object> ScimIdentities { get; set; }

	/// <summary>
	/// Location
	/// </summary>
	[JsonProperty(PropertyName = "location")]
	[System.Text.Json.Serialization.JsonPropertyName("location")]
	public string Location { get; set; }

	/// <summary>
	/// Skype
	/// </summary>
	[JsonProperty(PropertyName = "skype")]
	[System.Text.Json.Serialization.JsonPropertyName("skype")]
	public string Skype { get; set; }

	/// <summary>
	/// LinkedIn
	/// </summary>
	[JsonProperty(PropertyName = "linkedin")]
	[System.Text.Json.Serialization.JsonPropertyName("linkedin")]
	public string LinkedIn { get; set; }

	/// <summary>
	/// Twitter
	/// </summary>
	[JsonProperty(PropertyName = "twitter")]
	[System.Text.Json.Serialization.JsonPropertyName("twitter")]
	public string Twitter { get; set; }

	/// <summary>
	/// Discord
	/// </summary>
	[JsonProperty(PropertyName = "discord")]
	[System.Text.Json.Serialization.JsonPropertyName("discord")]
	public string Discord { get; set; }

	/// <summary>
	/// Url
	/// </summary>
	[JsonProperty(PropertyName = "website_url")]
	[System.Text.Json.Serialization.JsonPropertyName("website_url")]
	public string WebsiteUrl { get; set; }

	/// <summary>
	/// Organization
	/// </summary>
	[JsonProperty(PropertyName = "organization")]
	[System.Text.Json.Serialization.JsonPropertyName("organization")]
	public string Organization { get; set; }

	/// <summary>
	/// Job title
	/// </summary>
	[JsonProperty(PropertyName = "job_title")]
	[System.Text.Json.Serialization.JsonPropertyName("job_title")]
	public string JobTitle { get; set; }

	/// <summary>
	/// Last Login (UTC)
	/// </summary>
	[JsonProperty(PropertyName = "last_sign_in_at")]
	[System.Text.Json.Serialization.JsonPropertyName("last_sign_in_at")]
	public DateTime? LastSignInAtUtc { get; set; }

	/// <summary>
	/// Confirmed At (UTC)
	/// </summary>
	[JsonProperty(PropertyName = "confirmed_at")]
	[System.Text.Json.Serialization.JsonPropertyName("confirmed_at")]
	public DateTime? ConfirmedAt { get; set; }

	/// <summary>
	/// Last Activity On
	/// </summary>
	[JsonProperty(PropertyName = "last_activity_on")]
	[System.Text.Json.Serialization.JsonPropertyName("last_activity_on")]
	public DateTime? LastActivityOn { get; set; }

	/// <summary>
	/// Theme Id
	/// </summary>
	[JsonProperty(PropertyName = "theme_id")]
	[System.Text.Json.Serialization.JsonPropertyName("theme_id")]
	public int? ThemeId { get; set; }

	/// <summary>
	/// Color Scheme Id
	/// </summary>
	[JsonProperty(PropertyName = "color_scheme_id")]
	[System.Text.Json.Serialization.JsonPropertyName("color_scheme_id")]
	public int ColorSchemeId { get; set; }

	/// <summary>
	/// Projects Limit
	/// </summary>
	[JsonProperty(PropertyName = "projects_limit")]
	[System.Text.Json.Serialization.JsonPropertyName("projects_limit")]
	public int ProjectsLimit { get; set; }

	/// <summary>
	/// Current login (UTC)
	/// </summary>
	[JsonProperty(PropertyName = "current_sign_in_at")]
	[System.Text.Json.Serialization.JsonPropertyName("current_sign_in_at")]
	public DateTime? CurrentSignInAtUtc { get; set; }

	/// <summary>
	/// Identities
	/// </summary>
	[JsonProperty(PropertyName = "identities")]
	[System.Text.Json.Serialization.JsonPropertyName("identities")]
	public List<Identity> Identities { get; set; }

	/// <summary>
	/// Can create groups
	/// </summary>
	[JsonProperty(PropertyName = "can_create_group")]
	[System.Text.Json.Serialization.JsonPropertyName("can_create_group")]
	public bool CanCreateGroup { get; set; }

	/// <summary>
	/// Can create projects
	/// </summary>
	[JsonProperty(PropertyName = "can_create_project")]
	[System.Text.Json.Serialization.JsonPropertyName("can_create_project")]
	public bool CanCreateProject { get; set; }

	/// <summary>
	/// Two Factor Enabled
	/// </summary>
	[JsonProperty(PropertyName = "two_factor_enabled")]
	[System.Text.Json.Serialization.JsonPropertyName("two_factor_enabled")]
	public bool TwoFactorEnabled { get; set; }

	/// <summary>
	/// External
	/// </summary>
	[JsonProperty(PropertyName = "external")]
	[System.Text.Json.Serialization.JsonPropertyName("external")]
	public bool External { get; set; }

	/// <summary>
	/// Private Profile
	/// </summary>
	[JsonProperty(PropertyName = "private_profile")]
	[System.Text.Json.Serialization.JsonPropertyName("private_profile")]
	public bool PrivateProfile { get; set; }

	/// <summary>
	/// Shared Runners Minutes Limit
	/// </summary>
	[JsonProperty(PropertyName = "shared_runners_minutes_limit")]
	[System.Text.Json.Serialization.JsonPropertyName("shared_runners_minutes_limit")]
	public int? SharedRunnersMinutesLimit { get; set; }

	/// <summary>
	/// Extra Shared Runners Minutes Limit
	/// </summary>
	[JsonProperty(PropertyName = "extra_shared_runners_minutes_limit")]
	[System.Text.Json.Serialization.JsonPropertyName("extra_shared_runners_minutes_limit")]
	public int? ExtraSharedRunnersMinutesLimit { get; set; }

}
