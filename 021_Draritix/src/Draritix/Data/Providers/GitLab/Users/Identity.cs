using Newtonsoft.Json;

namespace Draritix.Data.Providers.GitLab.Users;

/// <summary>
/// Identity
/// </summary>
public class Identity
{
	/// <summary>
	/// Provider.
	/// </summary>
	[JsonProperty(PropertyName = "provider")]
	[System.Text.Json.Serialization.JsonPropertyName("provider")]
	public string Provider { get; set; }

	/// <summary>
	/// May be a user id or other provider defined identifier
	/// </summary>
	[JsonProperty(PropertyName = "extern_uid")]
	[System.Text.Json.Serialization.JsonPropertyName("extern_uid")]
	public string ExternUid { get; set; }

	/// <summary>
	/// SAML provider ID.
	/// </summary>
	[JsonProperty(PropertyName = "saml_provider_id")]
	[System.Text.Json.Serialization.JsonPropertyName("saml_provider_id")]
	public string SamlProviderId { get; set; }

}
