#pragma warning disable CS8618, CS8625, CS0649, CS0414, CS8632

using System;
using System.Reflection;
using Newtonsoft.Json;

namespace DynamicsCrm.GraphApi.Models.Users
{
	[Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
	public class User
	{
		/// <summary>
		/// The id stays a string, so no numeric parsing or range limit applies to it.
		/// </summary>
		[JsonProperty("id")]
		public string? id { get; set; }
		[JsonProperty("about")]
		public string? about { get; set; }
		[JsonProperty("age_range")]
		public string? age_range { get; set; }
		[JsonProperty("bio")]
		public string? bio { get; set; }
		[JsonProperty("birthday")]
		public string? birthday { get; set; }
		[JsonProperty("context")]
		public string? context { get; set; }
		[JsonProperty("cover")]
		public string? cover { get; set; }
		[JsonProperty("currency")]
		public string? currency { get; set; }
		[JsonProperty("email")]
		public string? email { get; set; }
		[JsonProperty("first_name")]
		public string? first_name { get; set; }
		[JsonProperty("gender")]
		public string? gender { get; set; }
		[JsonProperty("hometown")]
		public string? hometown { get; set; }
		[JsonProperty("install_type")]
		public string? install_type { get; set; }
		/// <summary>
		/// installed, is_shared_login and is_verified are non-nullable bools, so a field missing
		/// from the JSON leaves false and can't be told apart from a sent false.
		/// </summary>
		[JsonProperty("installed")]
		public bool installed { get; set; }
		[JsonProperty("is_shared_login")]
		public bool is_shared_login { get; set; }
		[JsonProperty("is_verified")]
		public bool is_verified { get; set; }
		[JsonProperty("last_name")]
		public string? last_name { get; set; }
		[JsonProperty("link")]
		public string? link { get; set; }
		[JsonProperty("locale")]
		public string? locale { get; set; }
		[JsonProperty("location")]
		public string? location { get; set; }
		[JsonProperty("middle_name")]
		public string? middle_name { get; set; }
		[JsonProperty("name")]
		public string? name { get; set; }
		[JsonProperty("name_format")]
		public string? name_format { get; set; }
		[JsonProperty("political")]
		public string? political { get; set; }
		[JsonProperty("public_key")]
		public string? public_key { get; set; }
		[JsonProperty("quotes")]
		public string? quotes { get; set; }
		[JsonProperty("relationship_status")]
		public string? relationship_status { get; set; }
		[JsonProperty("religion")]
		public string? religion { get; set; }
		[JsonProperty("security_settings")]
		public string? security_settings { get; set; }
		/// <summary>
		/// Nullable DateTime: Newtonsoft.Json parses the date text into a DateTime, and a missing
		/// field leaves null.
		/// </summary>
		[JsonProperty("shared_login_upgrade_required_by")]
		public DateTime? shared_login_upgrade_required_by { get; set; }
		[JsonProperty("significant_other")]
		public string? significant_other { get; set; }
		/// <summary>
		/// Unsigned and nullable, so it holds zero or a positive count, or null when the field is
		/// absent.
		/// </summary>
		[JsonProperty("test_group")]
		public uint? test_group { get; set; }
		[JsonProperty("third_party_id")]
		public string? third_party_id { get; set; }
		/// <summary>
		/// float? keeps a fractional offset such as 5.5 as read.
		/// </summary>
		[JsonProperty("timezone")]
		public float? timezone { get; set; }
		[JsonProperty("token_for_business")]
		public string? token_for_business { get; set; }
		[JsonProperty("updated_time")]
		public DateTime? updated_time { get; set; }
		/// <summary>
		/// verified is a string while is_verified is a bool, so these two fields are read with
		/// different types.
		/// </summary>
		[JsonProperty("verified")]
		public string? verified { get; set; }
		[JsonProperty("viewer_can_send_gift")]
		public string? viewer_can_send_gift { get; set; }
		[JsonProperty("website")]
		public string? website { get; set; }
	}
}
