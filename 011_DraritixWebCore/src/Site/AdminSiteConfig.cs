using System.Text.Json.Serialization;

using Draritix.Basics;
using Draritix.Web.Core.Monitoring;
using Microsoft.Extensions.Configuration;

namespace Draritix.Web.Core.Site;

/// <summary>
/// Settings of the administration pages at /admin.
/// </summary>
public class AdminSiteConfig
{
  /// <summary>
  /// The user pools of Draritix Cloud with which the administrators sign in.
  /// </summary>
  public static readonly string[] DraritixAuthorities =
    [
      "https://cognito-idp.eu-west-1.amazonaws.com/eu-west-1_POOLID01",
      "https://cognito-idp.eu-west-1.amazonaws.com/eu-west-1_POOLID02"
    ];

  /// <summary>Whether <paramref name="authority"/> is one of the user pools of Draritix Cloud.</summary>
  public static bool IsDraritixAuthority(string? authority) =>
    authority is not null && DraritixAuthorities.Contains(authority.Trim().TrimEnd('/'), System.StringComparer.Ordinal);

  /// <summary>
  /// The value is compared ordinally against DraritixAuthorities after trimming whitespace and
  /// trailing slashes, so a trailing slash still matches but the case must match exactly.
  /// </summary>
  [JsonDocumentation(
    "Issuer of the Cognito user pool of Draritix Cloud through which the " +
    "operators sign in to the admin pages at /admin. Without it, the app " +
    "client and the operators the admin pages do not exist.",
    Example = "https://cognito-idp.eu-west-1.amazonaws.com/eu-west-1_example",
    AvailableSince = "27.0"
    )]
  [Newtonsoft.Json.JsonProperty("Authority")]
  [JsonPropertyName("Authority")]
  [ConfigurationKeyName("Authority")]
  public string? Authority { get; set; }

  [JsonDocumentation(
    "The app client of this product in the Cognito user pool, of its own and " +
    "not that of another product.",
    AvailableSince = "27.0"
    )]
  [Newtonsoft.Json.JsonProperty("ClientId")]
  [JsonPropertyName("ClientId")]
  [ConfigurationKeyName("ClientId")]
  public string? ClientId { get; set; }

  /// <summary>
  /// IsConfigured does not check this, so it may stay null for an app client without a secret.
  /// </summary>
  [JsonDocumentation(
    "The secret of the app client, if it has one; kept in the key storage.",
    Format = "password",
    AvailableSince = "27.0"
    )]
  [Newtonsoft.Json.JsonProperty("ClientSecret")]
  [JsonPropertyName("ClientSecret")]
  [ConfigurationKeyName("ClientSecret")]
  public string? ClientSecret { get; set; }

  /// <summary>
  /// Whether an authority, an app client and at least one operator are configured.
  /// </summary>
  [Newtonsoft.Json.JsonIgnore]
  [JsonIgnore]
  public bool IsConfigured => !string.IsNullOrEmpty(Authority) && !string.IsNullOrEmpty(ClientId) && AllowedAdminUserIds.Length > 0;

  /// <summary>Whether this product sends its operators to sign in at Draritix Cloud.</summary>
  [Newtonsoft.Json.JsonIgnore]
  [JsonIgnore]
  public bool IsConfiguredForDraritix => IsConfigured && IsDraritixAuthority(Authority);

  /// <summary>What is missing, for the log when the administrator part keeps unavailable.</summary>
  public string? DescribeWhyUnavailable() {
    // IsConfiguredForDraritix includes IsConfigured, so null means nothing is missing. Any other
    // result names at least one reason, because some check below must fail.
    if (IsConfiguredForDraritix) {
      return null;
    }

    // Each setting is checked on its own, so one log line names every missing setting at once.
    List<string> reasons = [];

    if (string.IsNullOrEmpty(Authority)) {
      reasons.Add("Admin:Authority is empty");
    } else if (!IsDraritixAuthority(Authority)) {
      // This lists the accepted pools, so the configured issuer can be compared with them in the
      // log.
      reasons.Add($"Admin:Authority '{ Authority }' is not a user pool of Draritix Cloud ({ string.Join(", ", DraritixAuthorities) })");
    }

    if (string.IsNullOrEmpty(ClientId)) {
      reasons.Add("Admin:ClientId is empty");
    }

    if (AllowedAdminUserIds.Length == 0) {
      reasons.Add("Admin:AllowedAdminUserIds lists no operator");
    }

    // Joins the reasons with "; " and adds a final period, e.g. "Admin:ClientId is empty;
    // Admin:AllowedAdminUserIds lists no operator."
    return $"{ string.Join("; ", reasons) }.";
  }

  /// <summary>
  /// An empty array keeps IsConfigured false, so the admin pages stay unavailable instead of
  /// admitting everyone who signs in.
  /// </summary>
  [JsonDocumentation(
    "The sub of every system operator in the Cognito user pool who may read the " +
    "admin pages; anyone else who signs in is signed out and refused.",
    AvailableSince = "27.0"
    )]
  [Newtonsoft.Json.JsonProperty("AllowedAdminUserIds")]
  [JsonPropertyName("AllowedAdminUserIds")]
  [ConfigurationKeyName("AllowedAdminUserIds")]
  public string[] AllowedAdminUserIds { get; set; } = System.Array.Empty<string>();

  /// <remarks>Before 2026-11-28 an empty list admitted every address.</remarks>
  [JsonDocumentation(
    "Addresses and ranges in CIDR notation, IPv4 or IPv6, from which /admin may be " +
    "reached besides the Draritix LAN, which is always admitted; empty for the " +
    "Draritix LAN only. Every other address is answered as not found, before the " +
    "sign-in starts. Before 2026-11-28 an empty list admitted every address.",
    Example = "[\"192.0.2.0/24\"]",
    AvailableSince = "27.0"
    )]
  [Newtonsoft.Json.JsonProperty("AdminAllowedAddresses")]
  [JsonPropertyName("AdminAllowedAddresses")]
  [ConfigurationKeyName("AdminAllowedAddresses")]
  public string[] AdminAllowedAddresses { get; set; } = System.Array.Empty<string>();

  /// <summary>
  /// This is a count of places within the load limit, defaulting to 8 when the setting is absent.
  /// </summary>
  [JsonDocumentation(
    "Places of the load limit kept for requests with the cookie of the admin " +
    "pages, so an operator gets in while the node is full.",
    Example = "8",
    Default = "8",
    AvailableSince = "27.0"
    )]
  [Newtonsoft.Json.JsonProperty("AdminConcurrency")]
  [JsonPropertyName("AdminConcurrency")]
  [ConfigurationKeyName("AdminConcurrency")]
  public int AdminConcurrency { get; set; } = 8;

  [JsonDocumentation(
    "The monitoring behind the admin pages: heartbeat, trace ring, events and " +
    "links, as for Draritix Documentation.",
    AvailableSince = "27.0"
    )]
  [Newtonsoft.Json.JsonProperty("Monitoring")]
  [JsonPropertyName("Monitoring")]
  [ConfigurationKeyName("Monitoring")]
  public AdminMonitoringOptions Monitoring { get; set; } = new();
}
