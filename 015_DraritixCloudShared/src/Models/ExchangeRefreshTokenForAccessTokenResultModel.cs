/*
 * Holds what a token endpoint returned after a refresh token was traded: new access and refresh
 * tokens, a message, the expiry and extra provider data. It mirrors the authorization-code result
 * model member for member and differs only in its type name and descriptions. Newtonsoft.Json and
 * System.Text.Json attributes give matching JSON names. MetadataType is read-only and names this
 * class, and Label is kept out of JSON and only formats the expiry.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text;
using System.Text.Json.Serialization;
using Draritix.Basics;
using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models
{
    [JsonDocumentation(
        "The result of exchanging an OAuth refresh token for a new access token: the new tokens, their expiration and any additional provider-specific data."
      , AvailableSince = "25.0"
      , Title = "Exchange Refresh Token For Access Token Result"
        )]
    public class ExchangeRefreshTokenForAccessTokenResultModel
    {
        /// <summary>
        /// Plain private storage behind the properties below; nothing validates them, so any may be
        /// null.
        /// </summary>
        private string _accessToken;
        private string _refreshToken;
        private string _tokenMessage;
        private DateTime? _tokenExpirationUtc;
        private Dictionary<string, string> _additionalData;

        /// <summary>
        /// No setter, so deserializing cannot overwrite this; it always yields this class's full
        /// name, which lets a reader tell this shape from the authorization-code result.
        /// </summary>
        [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.ExchangeRefreshTokenForAccessTokenResultModel, which tells a reader what shape the JSON has."
          , AvailableSince = "25.0"
          , Example = "Draritix.Cloud.Shared.Models.ExchangeRefreshTokenForAccessTokenResultModel"
            )]
        [JsonProperty("MetadataType")]
        [System.Text.Json.Serialization.JsonPropertyName("MetadataType")]
        public string MetadataType
        {
            get
            {
                return _metadataType;
            }
        }

        /// <summary>
        /// Set by the field initializer before any constructor body runs, so MetadataType never
        /// reads null even though this line follows the property.
        /// </summary>
        private readonly string _metadataType = typeof(ExchangeRefreshTokenForAccessTokenResultModel).FullName;
        [JsonDocumentation("New OAuth access token obtained from the refresh token."
          , AvailableSince = "25.0"
          , Format = "password"
            )]
        [JsonProperty("AccessToken")]
        [System.Text.Json.Serialization.JsonPropertyName("AccessToken")]

        public string AccessToken
        {
            get { return _accessToken; }
            set { _accessToken = value; }
        }


        [JsonDocumentation("New OAuth refresh token, when the provider issued one."
          , AvailableSince = "25.0"
          , Format = "password"
            )]
        [JsonProperty("RefreshToken")]
        [System.Text.Json.Serialization.JsonPropertyName("RefreshToken")]

        public string RefreshToken
        {
            // When the provider returns no new refresh token this stays null; the model does not
            // carry the old one forward.
            get { return _refreshToken; }
            set { _refreshToken = value; }
        }


        [JsonDocumentation("Message returned by the token endpoint alongside the tokens."
          , AvailableSince = "25.0"
            )]
        [JsonProperty("TokenMessage")]
        [System.Text.Json.Serialization.JsonPropertyName("TokenMessage")]

        public string TokenMessage
        {
            get { return _tokenMessage; }
            set { _tokenMessage = value; }
        }


        /// <summary>
        /// Nullable; a missing expiry stays null instead of becoming DateTime.MinValue.
        /// </summary>
        [JsonDocumentation("Date and time in UTC at which the new access token expires."
          , Example = "2026-09-26T12:00:00Z"
          , AvailableSince = "25.0"
            )]
        [JsonProperty("TokenExpirationUtc")]
        [System.Text.Json.Serialization.JsonPropertyName("TokenExpirationUtc")]

        public DateTime? TokenExpirationUtc
        {
            get { return _tokenExpirationUtc; }
            set { _tokenExpirationUtc = value; }
        }


        [JsonDocumentation("Additional provider-specific name/value data returned alongside the tokens."
          , AvailableSince = "25.0"
            )]
        [JsonProperty("AdditionalData")]
        [System.Text.Json.Serialization.JsonPropertyName("AdditionalData")]

        public Dictionary<string, string> AdditionalData
        {
            get { return _additionalData; }
            set { _additionalData = value; }
        }

        /// <summary>
        /// Ignored by both serializers through the paired JsonIgnore attributes; dropping either
        /// one would leak Label into that serializer's JSON.
        /// </summary>
        [JsonDocumentation("Not part of the JSON contract; kept for the application's own use."
          , AvailableSince = "25.0"
            )]
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public string Label
        {
            get
            {
                var sb = new StringBuilder(128);
                sb.Append("Token expiring at ");
                // A null TokenExpirationUtc appends nothing, so the result is just "Token expiring
                // at "; a set value is formatted with the current culture.
                sb.Append(this.TokenExpirationUtc);
                return sb.ToString();
            }
        }
    }
}
