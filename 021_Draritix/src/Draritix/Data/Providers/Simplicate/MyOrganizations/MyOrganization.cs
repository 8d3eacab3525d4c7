/*
 * Maps a response that lists trading organizations onto objects. Each property carries both
 * Newtonsoft and System.Text.Json attributes, so either serializer reads the same snake_case keys.
 * Root holds the list under "data" and any error payload under "errors".
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

using Newtonsoft.Json;

using Draritix.Data.Providers.Simplicate.Errors;

namespace Draritix.Data.Providers.Simplicate.MyOrganizations;

/// <summary>
/// Organization in Simplicate -- trading entity.
/// </summary>
public class MyOrganization
{
	[JsonProperty(PropertyName = "id")]
	[JsonPropertyName("id")]
	public string Id { get; set; }

	[JsonProperty(PropertyName = "organization_id")]
	[JsonPropertyName("organization_id")]
	public string OrganizationId { get; set; }

	[JsonProperty(PropertyName = "name")]
	[JsonPropertyName("name")]
	public string Name { get; set; }

	[JsonProperty(PropertyName = "coc_code")]
	[JsonPropertyName("coc_code")]
	public string CoCNumber { get; set; }

	[JsonProperty(PropertyName = "vat_number")]
	[JsonPropertyName("vat_number")]
	public string VatNumber { get; set; }

	[JsonProperty(PropertyName = "bank_account")]
	[JsonPropertyName("bank_account")]
	public string BankAccount { get; set; }

	/// <summary>
	/// If the "blocked" key is missing, IsBlocked keeps its default of false, so an absent key
	/// reads as not blocked.
	/// </summary>
	[JsonProperty(PropertyName = "blocked")]
	[JsonPropertyName("blocked")]
	public bool IsBlocked { get; set; }
}

/// <summary>
/// Root response element containing myorganization.
/// </summary>
public class Root
{
	/// <summary>
	/// Stays null, not empty, when the response has no "data" key, so callers should check it
	/// before iterating.
	/// </summary>
	[JsonProperty(PropertyName = "data")]
	[JsonPropertyName("data")]
	public List<MyOrganization> Data { get; set; }

	[JsonProperty(PropertyName = "errors")]
	[JsonPropertyName("errors")]
	public Errors2 Errors { get; set; }
}
