using System.Collections.Generic;
using System.Text.Json.Serialization;
using Draritix.Basics;

namespace Draritix.Cloud.Shared.Models
{
    /// <summary>
    /// The OpenID Connect Discovery document Draritix Cloud publishes for its identity provider, listing its endpoints
    /// and supported algorithms per the OpenID Connect Discovery 1.0 specification
    /// (https://openid.net/specs/openid-connect-discovery-1_0.html).
    /// </summary>
    [JsonDocumentation("The OpenID Connect Discovery document Draritix Cloud publishes for its identity provider, listing its endpoints and supported algorithms per the OpenID Connect Discovery 1.0 specification (https://openid.net/specs/openid-connect-discovery-1_0.html).", Title = "OpenID Metadata", AvailableSince = "20.0")]
    public class OpenIdMetadata
    {
        /// <summary>
        /// URL of the OAuth 2.0 authorization endpoint.
        /// </summary>
        [JsonDocumentation("URL of the OAuth 2.0 authorization endpoint.", Example = "https://identity.example/oauth/authorize", Format = "uri", AvailableSince = "20.0")]
        [Newtonsoft.Json.JsonProperty("authorization_endpoint")]
        [JsonPropertyName("authorization_endpoint")]
        public string AuthorizationEndpoint { get; set; }

        /// <summary>
        /// JWS signing algorithms supported for the ID token.
        /// </summary>
        [JsonDocumentation("JWS signing algorithms supported for the ID token.", Example = "RS256", AvailableSince = "20.0")]
        [Newtonsoft.Json.JsonProperty("id_token_signing_alg_values_supported")]
        [JsonPropertyName("id_token_signing_alg_values_supported")]
        public List<string> IdTokenSigningAlgValuesSupported { get; set; }

        /// <summary>
        /// Issuer identifier of this OpenID provider.
        /// </summary>
        [JsonDocumentation("Issuer identifier of this OpenID provider.", Example = "https://identity.example", Format = "uri", AvailableSince = "20.0")]
        [Newtonsoft.Json.JsonProperty("issuer")]
        [JsonPropertyName("issuer")]
        public string Issuer { get; set; }

        /// <summary>
        /// URL of the JSON Web Key Set document with this provider's signing keys.
        /// </summary>
        [JsonDocumentation("URL of the JSON Web Key Set document with this provider's signing keys.", Example = "https://identity.example/.well-known/jwks.json", Format = "uri", AvailableSince = "20.0")]
        [Newtonsoft.Json.JsonProperty("jwks_uri")]
        [JsonPropertyName("jwks_uri")]
        public string JwksUri { get; set; }

        /// <summary>
        /// OAuth 2.0 response types this provider supports.
        /// </summary>
        [JsonDocumentation("OAuth 2.0 response types this provider supports.", Example = "code", AvailableSince = "20.0")]
        [Newtonsoft.Json.JsonProperty("response_types_supported")]
        [JsonPropertyName("response_types_supported")]
        public List<string> ResponseTypesSupported { get; set; }

        /// <summary>
        /// OAuth 2.0 scopes this provider supports.
        /// </summary>
        [JsonDocumentation("OAuth 2.0 scopes this provider supports.", Example = "openid", AvailableSince = "20.0")]
        [Newtonsoft.Json.JsonProperty("scopes_supported")]
        [JsonPropertyName("scopes_supported")]
        public List<string> ScopesSupported { get; set; }

        /// <summary>
        /// Subject identifier types this provider supports.
        /// </summary>
        [JsonDocumentation("Subject identifier types this provider supports.", Example = "public", AvailableSince = "20.0")]
        [Newtonsoft.Json.JsonProperty("subject_types_supported")]
        [JsonPropertyName("subject_types_supported")]
        public List<string> SubjectTypesSupported { get; set; }

        /// <summary>
        /// URL of the OAuth 2.0 token endpoint.
        /// </summary>
        [JsonDocumentation("URL of the OAuth 2.0 token endpoint.", Example = "https://identity.example/oauth/token", Format = "uri", AvailableSince = "20.0")]
        [Newtonsoft.Json.JsonProperty("token_endpoint")]
        [JsonPropertyName("token_endpoint")]
        public string TokenEndpoint { get; set; }

        /// <summary>
        /// Client authentication methods the token endpoint supports.
        /// </summary>
        [JsonDocumentation("Client authentication methods the token endpoint supports.", Example = "client_secret_post", AvailableSince = "20.0")]
        [Newtonsoft.Json.JsonProperty("token_endpoint_auth_methods_supported")]
        [JsonPropertyName("token_endpoint_auth_methods_supported")]
        public List<string> TokenEndpointAuthMethodsSupported { get; set; }

        /// <summary>
        /// URL of the OpenID Connect UserInfo endpoint.
        /// </summary>
        [JsonDocumentation("URL of the OpenID Connect UserInfo endpoint.", Example = "https://identity.example/oauth/userinfo", Format = "uri", AvailableSince = "20.0")]
        [Newtonsoft.Json.JsonProperty("userinfo_endpoint")]
        [JsonPropertyName("userinfo_endpoint")]
        public string UserinfoEndpoint { get; set; }
    }
}
