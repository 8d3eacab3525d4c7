using System;
using System.Collections.Generic;

using Draritix.Basics;

using Newtonsoft.Json;

using System.Text.Json.Serialization;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// Credentials and OAuth tokens that update the authentication used by a data container's connector.
/// </summary>
/// <since negotiator="Draritix.Scheduler.Cloud.Auth.Model.IPartyDatabaseDataContainerUpdateAuth">22.0</since>
[JsonDocumentation(
  description:
  "Credentials and OAuth tokens to apply when updating a data container's authentication, from a plain password to a full OAuth code exchange.",
  Title = "Party Database Data Container Update Authentication",
  AvailableSince = "22.0")]
public class PartyDatabaseDataContainerUpdateAuthModel : IPartyDatabaseDataContainerUpdateAuth
{
  /// <since negotiator="Draritix.Scheduler.Cloud.Auth.Model.IPartyDatabaseDataContainerUpdateAuth">22.0</since>
  [JsonDocumentation(description: "Log-on code of the user to authenticate as.", Example = "jdoe", AvailableSince = "22.0")]
  [JsonProperty("UserLogOnCode")]
  [JsonPropertyName("UserLogOnCode")]
  public string UserLogOnCode { get; set; }

  /// <since negotiator="Draritix.Scheduler.Cloud.Auth.Model.IPartyDatabaseDataContainerUpdateAuth">22.0</since>
  [JsonDocumentation(description: "Password to authenticate with.", Format = "password", AvailableSince = "22.0")]
  [JsonProperty("Password")]
  [JsonPropertyName("Password")]
  public string Password { get; set; }

  /// <since negotiator="Draritix.Scheduler.Cloud.Auth.Model.IPartyDatabaseDataContainerUpdateAuth">22.0</since>
  [JsonDocumentation(description: "Time-based one-time password secret to authenticate with.", Format = "password", AvailableSince = "22.0")]
  [JsonProperty("TotpSecret")]
  [JsonPropertyName("TotpSecret")]
  public string TotpSecret { get; set; }

  /// <since negotiator="Draritix.Scheduler.Cloud.Auth.Model.IPartyDatabaseDataContainerUpdateAuth">22.0</since>
  [JsonDocumentation(description: "Whether to clear the data container's stored credentials instead of setting new ones.",  AvailableSince = "22.0")]
  [JsonProperty("ClearCredentials")]
  [JsonPropertyName("ClearCredentials")]
  public bool ClearCredentials { get; set; } = false;

  /// <since negotiator="Draritix.Scheduler.Cloud.Auth.Model.IPartyDatabaseDataContainerUpdateAuth">22.0</since>
  [JsonDocumentation(description: "Date and time in UTC at which the access token expires.", Example = "2026-09-26T12:00:00Z", AvailableSince = "22.0")]
  [JsonProperty("TokenExpirationUtc")]
  [JsonPropertyName("TokenExpirationUtc")]
  public DateTime? TokenExpirationUtc { get; set; }

  /// <since negotiator="Draritix.Scheduler.Cloud.Auth.Model.IPartyDatabaseDataContainerUpdateAuth">22.0</since>
  [JsonDocumentation(description: "OAuth authorization code to exchange for an access token.", Format = "password", AvailableSince = "22.0")]
  [JsonProperty("AuthorizationCode")]
  [JsonPropertyName("AuthorizationCode")]
  public string AuthorizationCode { get; set; }

  /// <since negotiator="Draritix.Scheduler.Cloud.Auth.Model.IPartyDatabaseDataContainerUpdateAuth">22.0</since>
  [JsonDocumentation(description: "OAuth access token to store for the data container.", Format = "password", AvailableSince = "22.0")]
  [JsonProperty("AccessToken")]
  [JsonPropertyName("AccessToken")]
  public string AccessToken { get; set; }

  /// <since negotiator="Draritix.Scheduler.Cloud.Auth.Model.IPartyDatabaseDataContainerUpdateAuth">22.0</since>
  [JsonDocumentation(description: "OAuth refresh token to store for the data container.", Format = "password", AvailableSince = "22.0")]
  [JsonProperty("RefreshToken")]
  [JsonPropertyName("RefreshToken")]
  public string RefreshToken { get; set; }

  /// <since negotiator="Draritix.Scheduler.Cloud.Auth.Model.IPartyDatabaseDataContainerUpdateAuth">22.0</since>
  [JsonDocumentation(description: "Redirect URI used in the OAuth authorization request.", Format = "uri", Example = "https://cloud.example/oauth/callback", AvailableSince = "22.0")]
  [JsonProperty("RedirectUri")]
  [JsonPropertyName("RedirectUri")]
  public string RedirectUri { get; set; }

  /// <since negotiator="Draritix.Scheduler.Cloud.Auth.Model.IPartyDatabaseDataContainerUpdateAuth">22.0</since>
  [JsonDocumentation(description: "OAuth client identifier of the application requesting the token.", Example = "cloud-client-id", AvailableSince = "22.0")]
  [JsonProperty("ClientId")]
  [JsonPropertyName("ClientId")]
  public string ClientId { get; set; }

  /// <since negotiator="Draritix.Scheduler.Cloud.Auth.Model.IPartyDatabaseDataContainerUpdateAuth">22.0</since>
  [JsonDocumentation(description: "OAuth client secret of the application requesting the token.", Format = "password", AvailableSince = "22.0")]
  [JsonProperty("ClientSecret")]
  [JsonPropertyName("ClientSecret")]
  public string ClientSecret { get; set; }

  /// <since negotiator="Draritix.Scheduler.Cloud.Auth.Model.IPartyDatabaseDataContainerUpdateAuth">22.0</since>
  [JsonDocumentation(description: "URL of the OAuth token endpoint used to exchange the authorization code.", Format = "uri", Example = "https://start.exactonline.nl/api/oauth2/token", AvailableSince = "22.0")]
  [JsonProperty("TokenUrl")]
  [JsonPropertyName("TokenUrl")]
  public string TokenUrl { get; set; }

  /// <since negotiator="Draritix.Scheduler.Cloud.Auth.Model.IPartyDatabaseDataContainerUpdateAuth">22.0</since>
  [JsonDocumentation(description: "Additional name/value parameters to append to the OAuth authorization URL.",  AvailableSince = "22.0")]
  [JsonProperty("AdditionalAuthorizationUrlParameters")]
  [JsonPropertyName("AdditionalAuthorizationUrlParameters")]
  public Dictionary<string, string> AdditionalAuthorizationUrlParameters { get; set; }

  /// <since negotiator="Draritix.Scheduler.Cloud.Auth.Model.IPartyDatabaseDataContainerUpdateAuth">24.0</since>
  [JsonDocumentation(description: "Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.PartyDatabaseDataContainerUpdateAuthModel, which tells a reader what shape the JSON has.", Example = "Draritix.Cloud.Shared.Models.PartyDatabaseDataContainerUpdateAuthModel", AvailableSince = "24.0")]
  [JsonProperty("MetadataType")]
  [JsonPropertyName("MetadataType")]
  public string MetadataType { get; } = typeof(PartyDatabaseDataContainerUpdateAuthModel).FullName;
}
