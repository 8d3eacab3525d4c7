/*
 * Holds what a token endpoint returned after an authorization code was traded: access and refresh
 * tokens, a message, the expiry time and extra provider data. Each property carries both
 * Newtonsoft.Json and System.Text.Json attributes with the same names, so the JSON looks the same
 * under either serializer. MetadataType is read-only and always reports this class's full type
 * name. Label is excluded from JSON and only formats the expiry for display.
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
        "The result of exchanging an OAuth authorization code for an access token: the new tokens, their expiration and any additional provider-specific data."
      , AvailableSince = "22.0"
      , Title = "Exchange Code For Token Result"
        )]
    public class ExchangeCodeForTokenResultModel
    {
        /// <summary>
        /// Private fields behind the get/set properties below; none are checked, so every token,
        /// message and expiry may be null.
        /// </summary>
        private string _accessToken;
        private string _refreshToken;
        private string _tokenMessage;
        private DateTime? _tokenExpirationUtc;
        private Dictionary<string, string> _additionalData;

        /// <summary>
        /// The property has no setter, so a MetadataType value in incoming JSON is not written
        /// back; reading always returns the type name fixed at construction.
        /// </summary>
        [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.ExchangeCodeForTokenResultModel, which tells a reader what shape the JSON has."
          , AvailableSince = "24.0"
          , Example = "Draritix.Cloud.Shared.Models.ExchangeCodeForTokenResultModel"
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
        /// Field initializers run before any constructor body, so this is already set when
        /// MetadataType is first read, even though it is declared after the property.
        /// </summary>
        private readonly string _metadataType = typeof(ExchangeCodeForTokenResultModel).FullName;
        [JsonDocumentation("OAuth access token obtained by exchanging the authorization code."
          , AvailableSince = "22.0"
          , Format = "password"
            )]
        [JsonProperty("AccessToken")]
        [System.Text.Json.Serialization.JsonPropertyName("AccessToken")]

        public string AccessToken
        {
            get { return _accessToken; }
            set { _accessToken = value; }
        }


        [JsonDocumentation("OAuth refresh token, when the provider issued one."
          , AvailableSince = "22.0"
          , Format = "password"
            )]
        [JsonProperty("RefreshToken")]
        [System.Text.Json.Serialization.JsonPropertyName("RefreshToken")]

        public string RefreshToken
        {
            get { return _refreshToken; }
            set { _refreshToken = value; }
        }


        [JsonDocumentation("Message returned by the token endpoint alongside the tokens."
          , AvailableSince = "22.0"
            )]
        [JsonProperty("TokenMessage")]
        [System.Text.Json.Serialization.JsonPropertyName("TokenMessage")]

        public string TokenMessage
        {
            get { return _tokenMessage; }
            set { _tokenMessage = value; }
        }


        /// <summary>
        /// Nullable, so a response with no expiry leaves this null rather than holding
        /// DateTime.MinValue.
        /// </summary>
        [JsonDocumentation("Date and time in UTC at which the access token expires."
          , Example = "2026-09-26T12:00:00Z"
          , AvailableSince = "22.0"
            )]
        [JsonProperty("TokenExpirationUtc")]
        [System.Text.Json.Serialization.JsonPropertyName("TokenExpirationUtc")]

        public DateTime? TokenExpirationUtc
        {
            get { return _tokenExpirationUtc; }
            set { _tokenExpirationUtc = value; }
        }


        [JsonDocumentation("Additional provider-specific name/value data returned alongside the tokens."
          , AvailableSince = "22.0"
            )]
        [JsonProperty("AdditionalData")]
        [System.Text.Json.Serialization.JsonPropertyName("AdditionalData")]

        public Dictionary<string, string> AdditionalData
        {
            get { return _additionalData; }
            set { _additionalData = value; }
        }

        /// <summary>
        /// Both JsonIgnore attributes are needed, one per serializer; without either, Label would
        /// appear in that serializer's output.
        /// </summary>
        [JsonDocumentation("Not part of the JSON contract; kept for the application's own use."
          , AvailableSince = "22.0"
            )]
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public string Label
        {
            get
            {
                // 128 is only the starting capacity; the builder grows if the text is longer.
                var sb = new StringBuilder(128);
                sb.Append("Token expiring at ");
                // The nullable value is boxed to object; when TokenExpirationUtc is null nothing
                // is appended, giving just "Token expiring at ". Otherwise the date is formatted
                // with the current culture, so the text can differ between machines.
                sb.Append(this.TokenExpirationUtc);
                return sb.ToString();
            }
        }
    }
}
