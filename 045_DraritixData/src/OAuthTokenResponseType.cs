using System;

namespace Draritix.Data
{
    /// <summary>
    /// Response type for an OAuth(2.0) token request.
    /// </summary>
    public class OAuthTokenResponseType
    {
        /// <summary>
        /// Type code authorization code grant flow.
        /// </summary>
        public const string TYPE_AUTHORIZATION_CODE          = "code";

        /// <summary>
        /// Type code implicit grant flow.
        /// </summary>
        public const string TYPE_ACCESS_TOKEN                = "token";

        /// <summary>
        /// Type code implicit grant flow but now with another property name.
        /// </summary>
        public const string TYPE_ACCESS_TOKEN_ALTERNATIVE    = "access_token";

        /// <summary>
        /// Value indicating an authorization code grant flow request (without requesting an access token).
        /// </summary>
        public const string AuthorizationCodeGrantFlowCode = "authorization_code";

        /// <summary>
        /// Value indicating an authorization code grant flow request with client ID and client secret in the basic authentication.
        /// </summary>
        public const string AuthorizationCodeBasicAuthGrantFlowCode = "authorization_code_basic";

        /// <summary>
        /// Value indicating a request for an implicit grant flow based on an access token.
        /// </summary>
        public const string ImplicitGrantFlowCode  = "implicit_grant";

        /// <summary>
        /// Value indicating a request for an alternative implicit grant flow based on an access token by another name.
        /// </summary>
        public const string ImplicitGrantAlternativeFlowCode  = "implicit_grant_alt";
        
        /// <summary>
        /// Value indicating a flow based on client credentials.
        /// </summary>
        public const string ClientCredentialsFlowCode = "client_credentials";

        /// <summary>
        /// Value indicating a flow based on client credentials and with encoded credentials.
        /// </summary>
        public const string ClientCredentialsFlowCredentialsEncodedCode = "client_credentials_encoded";

        /// <summary>
        /// Code is the internal flow name; the request parameter is sent as the response type and
        /// the response parameter names the field read back.
        /// </summary>
        public static readonly OAuthTokenResponseType AuthorizationCodeGrantFlow = new OAuthTokenResponseType(new Guid("023B6E5C-A735-4042-B5F1-B285C74A2B6A"), "authorization_code", "code", "code", "Authorization Code Grant flow");

        public static readonly OAuthTokenResponseType AuthorizationCodeBasicAuthGrantFlow = new OAuthTokenResponseType(new Guid("44B9FFB8-E5E7-4E54-AB9B-2F5161AE2EF9"), "authorization_code_basic", "code", "code", "Authorization Code Grant flow with basic Auth");

        public static readonly OAuthTokenResponseType ImplicitGrantFlow = new OAuthTokenResponseType(new Guid("8372EEBC-5621-4B78-90AA-712A3D6AD021"), "implicit_grant", "token", "token", "Implicit Grant flow");
        
        /// <summary>
        /// This shares the code "implicit_grant" with ImplicitGrantFlow, so Code alone does not
        /// tell the two apart; Id does.
        /// </summary>
        public static readonly OAuthTokenResponseType ImplicitGrantFlowWithIdToken = new OAuthTokenResponseType(new Guid("14EB8922-830C-4B1E-9F6F-D821D7BE3682"), "implicit_grant", "id_token token", "access_token", "Implicit Grant flow with ID token");
        
        /// <summary>
        /// It requests "token" like the implicit grant flow but reads the result from
        /// "access_token".
        /// </summary>
        public static readonly OAuthTokenResponseType ImplicitGrantAlternativeFlow = new OAuthTokenResponseType(new Guid("C30638DF-7CD1-4B95-9853-AA1891CBAAB9"), "implicit_grant_alt", "token", "access_token", "Implicit Grant flow with alternative name");
        
        /// <summary>
        /// Both client credentials variants use "token" for request and response and differ only in
        /// Code, Id and Description.
        /// </summary>
        public static readonly OAuthTokenResponseType ClientCredentialsFlow = new OAuthTokenResponseType(new Guid("2C426895-84EF-4D19-A369-F637978D02FA"), "client_credentials", "token", "token", "Client Credentials flow");
        
        public static readonly OAuthTokenResponseType ClientCredentialsFlowCredentialsEncoded = new OAuthTokenResponseType(new Guid("43DADCB9-E963-493F-867B-B65E47F15E49"), "client_credentials_encoded", "token", "token", "Client Credentials flow having credentials encoded");

        /// <summary>
        /// Creates an instance of class <see cref="OAuthTokenResponseType" />.
        /// </summary>
        public OAuthTokenResponseType(Guid id, string code, string requestQueryParameter, string responseQueryParameter, string description)
        {
            // No validation is done; the instance is immutable once created.
            Id                    = id;
            Code                  = code;
            RequestQueryParameter = requestQueryParameter;
            ResponseQueryParameter = responseQueryParameter;
            Description           = description;
        }
        
        /// <summary>
        /// Returns the unique ID for this response type.
        /// </summary>
        public Guid Id { get; }

        /// <summary>
        /// Returns the code for this response code.
        /// </summary>
        public string Code { get; }

        /// <summary>
        /// Returns the request query parameter.
        /// </summary>
        public string RequestQueryParameter { get; }

        /// <summary>
        /// Returns the response query parameter.
        /// </summary>
        public string ResponseQueryParameter { get; }

        /// <summary>
        /// Description for this response type.
        /// </summary>
        public string Description { get; }
        
        /// <summary>
        /// ToString returns the description, which is what traces show, such as "Client Credentials
        /// flow".
        /// </summary>
        public override string ToString() => Description;
    }
}
