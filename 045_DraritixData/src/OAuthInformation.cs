using System;
using Draritix.Basics;

namespace Draritix.Data
{
    /// <summary>
    /// Contains information needed to acquire or refresh an OAuth(2.0) access token.
    /// </summary>
    public class OAuthInformation
    {
        /// <summary>
        /// Creates a new instance of class <see cref="OAuthInformation"/>.
        /// </summary>
        /// <param name="owner">Owning global state.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="providerName">Name of the provider to use to acquire the authentication.</param>
        public OAuthInformation
        (GlobalState       owner,
         ExecutionOptions? executionOptions,
         string            providerName,
         string authenticationUrl,
         bool              logOff,
         OAuthTokenResponseType   responseType,
         string            scope,
         string            databaseName,
         string            alias,
         string            clientId,
         string clientSecret,
         string redirectUrl,
         string logOffUrl,
         string totpSecret,
         string totpPassword)
        {
            // The trace records the response type and client ID only; the client secret, TOTP
            // secret and TOTP password are never written to the log here.
            DraritixTrace.WriteLine
            (owner,
             executionOptions,
             "Response type: " + responseType.Description + " for client ID '" + clientId + "'.",
             "itgenoin001",
             tags: LoggingTags.OAuthTags);
            
            // Every argument is stored as given, without validation; null or empty strings are
            // kept and only show up later through IsClientSecretSet or IsTotpSecretSet.
            ProviderName        = providerName;
            AuthenticationUrl   = authenticationUrl;
            // AutoLogon, DefaultUserName, DefaultPassword, ForceUserName, ForcePassword and
            // FocusOnUserNameField are not constructor arguments, so they start at their defaults
            // and must be set afterwards.
            LogOff              = logOff;
            // ResponseType must not be null, since the trace above already reads its Description
            // before this assignment.
            ResponseType        = responseType;
            Scope               = scope;
            DatabaseName        = databaseName;
            Alias               = alias;
            // ClientId is also part of the successor registry key, so the same refresh token under
            // another client ID gets a separate entry.
            ClientId            = clientId;
            // Nothing here checks that a secret is present; callers that need one should test
            // IsClientSecretSet, which treats null and empty alike.
            ClientSecret        = clientSecret;
            RedirectUrl         = redirectUrl;
            LogOffUrl           = logOffUrl;
            // The TOTP secret and password are kept together but set independently;
            // IsTotpSecretSet looks only at the secret.
            TotpSecret          = totpSecret;
            TotpPassword        = totpPassword;
        }

        /// <summary>
        /// Defines the client ID.
        /// </summary>
        public string ClientId { get; set; } // Public to be copied to another OAuthInformation instance.

        /// <summary>
        /// Defines the client secret.
        /// </summary>
        public string ClientSecret { get; set; } // Public to be copied to another OAuthInformation instance.

        /// <summary>
        /// Indicates whether the client secret is set.
        /// </summary>
        public bool IsClientSecretSet => !String.IsNullOrEmpty(ClientSecret);

        /// <summary>
        /// Defines the name of the provider to use to acquire the authentication.
        /// </summary>
        public string ProviderName { get; set; } // Public to be copied to another OAuthInformation instance.

        /// <summary>
        /// Defines the URL for authentication server to use to acquire the authentication.
        /// </summary>
        public string AuthenticationUrl { get; set; } // Public to be copied to another OAuthInformation instance.

        /// <summary>
        /// Whether log off is requested, defaults to <c>false</c>.
        /// </summary>
        public bool LogOff { get; set; } // Public to be copied to another OAuthInformation instance.

        /// <summary>
        /// Defines the response type to request from the authorization server.
        /// </summary>
        public OAuthTokenResponseType ResponseType             { get; set; } // Public to be copied to another OAuthInformation instance.

        /// <summary>
        /// Name of the logon database, if needed.
        /// </summary>
        public string                 DatabaseName             { get; set; } // Public to be copied to another OAuthInformation instance.

        /// <summary>
        /// Alias of the logon database, if needed.
        /// </summary>
        public string                 Alias                    { get; set; } // Public to be copied to another OAuthInformation instance.

        /// <summary>
        /// Defines the scope for the logon, if any.
        /// </summary>
        public string                 Scope                    { get; set; } // Public to be copied to another OAuthInformation instance.

        /// <summary>
        /// Indicates whether auto logon should be done.
        /// </summary>
        public bool                   AutoLogon                { get; set; } // Public to be copied to another OAuthInformation instance.
        
        /// <summary>
        /// Defines the <c>DefaultUserName</c> parameter to be used to automatically logon to a website.
        /// </summary>
        public string DefaultUserName          { get; set; } // Public to be copied to another OAuthInformation instance.
        
        /// <summary>
        /// Defines the <c>DefaultPassword</c> parameter to be used to automatically logon to a website.
        /// </summary>
        public string DefaultPassword          { get; set; } // Public to be copied to another OAuthInformation instance.

        /// <summary>
        /// Defines a value indicating whether to always use the <c>DefaultUserName</c> parameter to be used to automatically logon to a website.
        /// </summary>
        public bool ForceUserName          { get; set; } // Public to be copied to another OAuthInformation instance.
        
        /// <summary>
        /// Defines a value indicating whether to always use the <c>DefaultPassword</c> parameter to be used to automatically logon to a website.
        /// </summary>
        public bool ForcePassword          { get; set; } // Public to be copied to another OAuthInformation instance.
        
        /// <summary>
        /// Defines a value indicating whether the user name should have focus first instead of the password, defaults to <c>false</c>.
        /// </summary>
        public bool FocusOnUserNameField          { get; set; } // Public to be copied to another OAuthInformation instance.

        /// <summary>
        /// Url to find the logoff-functionality for a certain system, vendor or service.
        /// </summary>
        public string LogOffUrl                 { get; set; } // Public to be copied to another OAuthInformation instance.
        
        /// <summary>
        /// Defines the redirect URL.
        /// </summary>
        public string RedirectUrl              { get; set; } // Public to be copied to another OAuthInformation instance.

        /// <summary>
        /// The TOTP secret, if any.
        /// </summary>
        public string TotpSecret               { get; set; } // Public to be copied to another OAuthInformation instance.

        /// <summary>
        /// The TOTP-related password, if any.
        /// </summary>
        public string TotpPassword             { get; set; } // Public to be copied to another OAuthInformation instance.
        
        /// <summary>
        /// Indicates whether the TOTP secret is set.
        /// </summary>
        public bool IsTotpSecretSet => !String.IsNullOrEmpty(TotpSecret);
    }
}
