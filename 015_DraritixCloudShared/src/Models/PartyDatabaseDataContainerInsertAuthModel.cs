/*
 * Describes the authentication to store when a data container is inserted, from a log-on code and
 * password, or a TOTP secret, to OAuth tokens or an authorization code plus everything needed to
 * redeem it. It extends the data container model and implements the update-auth interface, so code
 * written against that interface can also accept insert requests. Every credential property is an
 * independent, unchecked auto-property; which combination is filled decides the kind of
 * authentication, and nothing here enforces one. Both JSON libraries' attributes keep the wire
 * names identical.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using Draritix.Basics;
using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models
{
    [JsonDocumentation(
        "Credentials and OAuth tokens to apply when inserting a new data container's authentication, from a plain password to a full OAuth code exchange."
      , AvailableSince = "22.0"
      , Title = "Party Database Data Container Insert Authentication"
        )]
    public class PartyDatabaseDataContainerInsertAuthModel : PartyDatabaseDataContainerModel, IPartyDatabaseDataContainerUpdateAuth
    {
        /// <summary>
        /// Getter-only auto-property set by its initializer; with no setter, incoming JSON cannot
        /// change it, so it always names this class.
        /// </summary>
        [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.PartyDatabaseDataContainerInsertAuthModel, which tells a reader what shape the JSON has."
          , AvailableSince = "24.0"
          , Example = "Draritix.Cloud.Shared.Models.PartyDatabaseDataContainerInsertAuthModel"
            )]
        [JsonProperty("MetadataType")]
        [System.Text.Json.Serialization.JsonPropertyName("MetadataType")]
        public string MetadataType
        {
            get;
        } = typeof(PartyDatabaseDataContainerInsertAuthModel).FullName;

        [JsonDocumentation("Log-on code of the user to authenticate as."
          , AvailableSince = "22.0"
          , Example = "jdoe"
            )]
        [JsonProperty("UserLogOnCode")]
        [System.Text.Json.Serialization.JsonPropertyName("UserLogOnCode")]
        public string UserLogOnCode { get; set; }

        /// <summary>
        /// Stored as given, with no hashing or checks; null and empty strings are both accepted.
        /// </summary>
        [JsonDocumentation("Password to authenticate with."
          , AvailableSince = "22.0"
          , Format = "password"
            )]
        [JsonProperty("Password")]
        [System.Text.Json.Serialization.JsonPropertyName("Password")]
        public string Password { get; set; }

        [JsonDocumentation("Time-based one-time password secret to authenticate with."
          , AvailableSince = "22.0"
          , Format = "password"
            )]
        [JsonProperty("TotpSecret")]
        [System.Text.Json.Serialization.JsonPropertyName("TotpSecret")]
        public string TotpSecret { get; set; }

        /// <summary>
        /// Nullable; applies to AccessToken when tokens are supplied directly, and stays null when
        /// no expiry is known.
        /// </summary>
        [JsonDocumentation("Date and time in UTC at which the access token expires."
          , AvailableSince = "22.0"
          , Example = "2026-09-26T12:00:00Z"
            )]
        [JsonProperty("TokenExpirationUtc")]
        [System.Text.Json.Serialization.JsonPropertyName("TokenExpirationUtc")]
        public DateTime? TokenExpirationUtc { get; set; }






        /// <summary>
        /// An alternative to supplying AccessToken and RefreshToken directly; redeeming it needs
        /// RedirectUri, ClientId, ClientSecret and TokenUrl, which this model carries alongside it.
        /// </summary>
        [JsonDocumentation("OAuth authorization code to exchange for an access token."
          , AvailableSince = "22.0"
          , Format = "password"
            )]
        [JsonProperty("AuthorizationCode")]
        [System.Text.Json.Serialization.JsonPropertyName("AuthorizationCode")]
        public string AuthorizationCode { get; set; }

        /// <summary>
        /// Explicit interface implementation with no JSON attributes: it is reachable only through
        /// an IPartyDatabaseDataContainerUpdateAuth reference, and because reflection sees it as
        /// non-public, neither serializer reads or writes it by default. Its value starts false.
        /// </summary>
        bool IPartyDatabaseDataContainerUpdateAuth.ClearCredentials { get; set; }



        /// <summary>
        /// Used when tokens are already in hand; together with RefreshToken and TokenExpirationUtc
        /// this lets a caller skip the code exchange.
        /// </summary>
        [JsonDocumentation("OAuth access token to store for the data container."
          , AvailableSince = "22.0"
          , Format = "password"
            )]
        [JsonProperty("AccessToken")]
        [System.Text.Json.Serialization.JsonPropertyName("AccessToken")]
        public string AccessToken { get; set; }

        [JsonDocumentation("OAuth refresh token to store for the data container."
          , AvailableSince = "22.0"
          , Format = "password"
            )]
        [JsonProperty("RefreshToken")]
        [System.Text.Json.Serialization.JsonPropertyName("RefreshToken")]
        public string RefreshToken { get; set; }




        [JsonDocumentation("Redirect URI used in the OAuth authorization request."
          , AvailableSince = "22.0"
          , Format = "uri"
          , Example = "https://cloud.example/oauth/callback"
            )]
        [JsonProperty("RedirectUri")]
        [System.Text.Json.Serialization.JsonPropertyName("RedirectUri")]
        public string RedirectUri { get; set; }

        [JsonDocumentation("OAuth client identifier of the application requesting the token."
          , AvailableSince = "22.0"
          , Example = "cloud-client-id"
            )]
        [JsonProperty("ClientId")]
        [System.Text.Json.Serialization.JsonPropertyName("ClientId")]
        public string ClientId { get; set; }

        [JsonDocumentation("OAuth client secret of the application requesting the token."
          , AvailableSince = "22.0"
          , Format = "password"
            )]
        [JsonProperty("ClientSecret")]
        [System.Text.Json.Serialization.JsonPropertyName("ClientSecret")]
        public string ClientSecret { get; set; }

        /// <summary>
        /// Endpoint that receives the authorization code; with a null or empty value there is
        /// nowhere to redeem AuthorizationCode.
        /// </summary>
        [JsonDocumentation("URL of the OAuth token endpoint used to exchange the authorization code."
          , AvailableSince = "22.0"
          , Format = "uri"
          , Example = "https://start.exactonline.nl/api/oauth2/token"
            )]
        [JsonProperty("TokenUrl")]
        [System.Text.Json.Serialization.JsonPropertyName("TokenUrl")]
        public string TokenUrl { get; set; }

        /// <summary>
        /// Null unless the client sends it; each key/value pair is a separate parameter and no
        /// duplicate keys can exist, since this is a dictionary.
        /// </summary>
        [JsonDocumentation("Additional name/value parameters to append to the OAuth authorization URL."
          , AvailableSince = "22.0"
            )]
        [JsonProperty("AdditionalAuthorizationUrlParameters")]
        [System.Text.Json.Serialization.JsonPropertyName("AdditionalAuthorizationUrlParameters")]
        public Dictionary<string, string> AdditionalAuthorizationUrlParameters { get; set; }
    }
}
