/*
 * Exchanges a stored OAuth refresh token for a new access token at the token URL of an OAuth
 * endpoint resolved from the data container's connection attributes. If no refresh token is held,
 * it hands over to Manager.RefreshOAuthToken instead of calling the endpoint. Otherwise it checks
 * client ID, client secret and token URL, posts a form-encoded refresh-token grant, parses the
 * JSON reply, and stores the access token with its expiry through SetOAuthToken, plus any changed
 * refresh token. Each step is recorded in OAuthFlowEvents and the trace, and any exception gets
 * endpoint details and token counters attached to its Data before it is rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;
using Newtonsoft.Json.Linq;
using Draritix.Data.Providers.OData.OAuth;

namespace Draritix.Data.Providers.OData;

public abstract partial class ODataWithOAuthProvider : ODataProvider, ISupportsOAuth
  {
    /// <summary>
    /// Returns true only when a non-empty reply yielded an access token that was stored. Returns
    /// false when no endpoint is found or the POST returns empty text. When no refresh token is
    /// held, it returns whatever Manager.RefreshOAuthToken returns. All other failures surface as
    /// exceptions.
    /// </summary>
    private bool AcquireOAuthAccessTokenUnlocked
    (
        Draritix.Basics.GlobalState          owner,
        Draritix.Basics.ExecutionOptions     executionOptions,
        Draritix.Basics.SqlExecutionStep     sqlExecutionStep       
    )
    {
        // With no refresh token there is nothing to exchange, so control and the result pass to
        // Manager.RefreshOAuthToken. Endpoint lookup and every step below are skipped.
        if (string.IsNullOrEmpty(this.OAuthRefreshToken))
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"No {this.DisplayName} OAuth refresh token available. Try to show the logon dialog client side.", "itgenoda551", logCallsOwnershipFormat: LoggingTags.OAuthTags, dataProvider: this.Name, dataContainerName: this.DataContainerAlias);
          
          return Manager.RefreshOAuthToken(owner, executionOptions, sqlExecutionStep, this);
        }

        bool                       encrypted;
        // throwExceptionWhenNotSet is false, so missing attributes do not throw here. The
        // attributes feed endpoint resolution and the missing-secret trace further down.
        ConnectionStringAttributes connectionAttributes = this.DataContainer.GetConnectionAttributes(owner, executionOptions, throwExceptionWhenNotSet: false, out encrypted);

        OAuthAuthEndpoint endpoint = 
          this.GetOAuthAuthenticationEndpoint
                (
                  owner, 
                  executionOptions, 
                  sqlExecutionStep, 
                  this.ApiBaseUrl, 
                  connectionAttributes);

        // This check sits before the try block, so the false return comes without the
        // exception-data enrichment done in the catch below.
        if (endpoint == null)
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"No {this.DisplayName} OAuth end point information available.", "itgenoda552", logCallsOwnershipFormat: LoggingTags.OAuthTags, dataProvider: this.Name, dataContainerName: this.DataContainerAlias);
          return false;
        };

        // The secret and its flag are captured before the try so the catch block can report
        // isClientSecretSet.
        string    clientSecret     = endpoint.ClientSecret;
        bool      isClientSecretSet = endpoint.IsClientSecretSet;
        string    refreshToken     = null;
        // Stays null when the reply has no expires_in, which in turn leaves validUntil null.
        int?      accessExpiresInSeconds = null;

        // Every exception from here on, including the validation exceptions thrown below, passes
        // through the catch that attaches endpoint and counter data.
        try
        {
          // The URL and refresh token go through HttpHelper.AnonymizeUrl and AnonymizeToken before
          // logging. For the secret, only a set/not-set flag is written.
          DraritixTrace.WriteLine(owner, executionOptions, $"Retrieve new {this.DisplayName} access token from OAuth URL '{HttpHelper.AnonymizeUrl(owner, executionOptions, endpoint.TokenUrl)}' using refresh token '{HttpHelper.AnonymizeToken(owner, executionOptions, OAuthRefreshToken)}' for client ID '{endpoint.ClientId}', client secret defined: {isClientSecretSet}.", "itgenoda553", logCallsOwnershipFormat: LoggingTags.OAuthTags, dataProvider: this.Name, dataContainerName: this.DataContainerAlias);

            // The refresh-token counter is logged with its last UTC timestamp when one has been
            // recorded, and without it otherwise.
            if (LastTimeOauthRefreshTokenSetUtc != null)
            {
              DraritixTrace.WriteLine(owner, executionOptions, $"A new {this.DisplayName} refresh token was retrieved {OauthRefreshTokenUpdates:N0} times. Last one was retrieved at {LastTimeOauthRefreshTokenSetUtc.Value.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")} (UTC).", "itgenoda554", logCallsOwnershipFormat: LoggingTags.OAuthTags, queryCount: OauthRefreshTokenUpdates, dataProvider: this.Name, dataContainerName: this.DataContainerAlias);
            } 
            else
            {
              DraritixTrace.WriteLine(owner, executionOptions, $"A new {this.DisplayName} refresh token was retrieved {OauthRefreshTokenUpdates:N0} times.", "itgenoda555", queryCount: OauthRefreshTokenUpdates, logCallsOwnershipFormat: LoggingTags.OAuthTags, dataProvider: this.Name, dataContainerName: this.DataContainerAlias);
            }

            // Same pattern as above, for the access-token counter and its timestamp.
            if (LastTimeOAuthTokenSetUtc != null)
            {
              DraritixTrace.WriteLine(owner, executionOptions, $"A {this.DisplayName} token was retrieved {OAuthTokenUpdates:N0} times. Last one was retrieved at {LastTimeOAuthTokenSetUtc.Value.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")} (UTC).", "itgenoda556", queryCount: OAuthTokenUpdates, logCallsOwnershipFormat: LoggingTags.OAuthTags, dataProvider: this.Name, dataContainerName: this.DataContainerAlias);
            } 
            else
            {
              DraritixTrace.WriteLine(owner, executionOptions, $"A {this.DisplayName} token was retrieved {OAuthTokenUpdates:N0} times.", "itgenoda557", queryCount: OAuthTokenUpdates, logCallsOwnershipFormat: LoggingTags.OAuthTags, dataProvider: this.Name, dataContainerName: this.DataContainerAlias);
            }
            
            if (string.IsNullOrEmpty(OAuthRefreshToken))
            {
              throw new DraritixSystemException(owner, executionOptions, "itgenoda194", $"{this.DisplayName} Refresh token is not set.", "itgenoda558");
            }
  
            // The preconditions run in a fixed order: refresh token, client ID, client secret,
            // then token URL. The first missing one throws.
            if (string.IsNullOrEmpty(endpoint.ClientId))
            {
              throw new DraritixSystemException(owner, executionOptions, "itgenoda195", $"{this.DisplayName} client ID is not set.", "itgenoda559");
            }
            
            if (string.IsNullOrEmpty(clientSecret))
            {
              // Only the composed connection string without values is traced, so the attribute
              // origins can be checked without exposing values.
              DraritixTrace.WriteLine(owner, executionOptions, $"{this.DisplayName} end point client secret not available on refresh OAuth access token using information from the following connection string attributes: {connectionAttributes.ComposedConnectionStringWithoutValuesAndWithOrigin}.", "itgenoda560", logCallsOwnershipFormat: LoggingTags.OAuthTags, dataProvider: this.Name, dataContainerName: this.DataContainerAlias);

              DraritixSystemException ex = new DraritixSystemException(owner, executionOptions, "itgenoda196", $"No client secret set for {this.DisplayName} client ID '{endpoint.ClientId}'.");
              // The API base URL is attached so the failing configuration can be found from the
              // exception alone.
              ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-api-base-url", this.ApiBaseUrl);
              
              throw ex;
            };
  
            if (string.IsNullOrEmpty(endpoint.TokenUrl))
            {
              throw new DraritixSystemException(owner, executionOptions, "itgenoda197", $"{this.DisplayName} token URL is not set.");
            }
  
            string refreshTokenBody = this.OAuthRefreshToken;
            
            // Holds the four fields of a refresh-token grant. The client credentials travel in the
            // form body rather than in a header. The capacity matches the four entries.
            Dictionary<string, string> parameters = new Dictionary<string, string>(4);
            parameters.AddSafe(owner, executionOptions,"grant_type", "refresh_token");
            parameters.AddSafe(owner, executionOptions,"refresh_token", refreshTokenBody);
            parameters.AddSafe(owner, executionOptions,"client_id", endpoint.ClientId);
            parameters.AddSafe(owner, executionOptions,"client_secret", clientSecret);
            
            // Expiry is measured from before the request. For example, a start of 10:00:00 with
            // expires_in 3600 gives validUntil 11:00:00, even if the reply arrives at 10:00:02.
            // The token is therefore treated as expiring slightly early rather than late.
            var start = DateTime.UtcNow;
            
            ObjectDefinition objectDefinition = null;
            QueryObject queryObject = null;
            // The settings are cloned from PredefinedCacheSettings.AllUserDisabledSettings with
            // the Transient cache type. The request itself also passes cacheIgnore: true.
            CacheSettings cacheSettingsEffective = PredefinedCacheSettings.AllUserDisabledSettings.ClonePredefinedAndMerge(owner, executionOptions, CacheType.Transient, IsPublicDataSource);
            
            string text;

            try
              {
                // The request event is registered before the call, so the flow table already
                // contains this attempt if the POST throws.
                base.OAuthFlowEvents.RegisterEvent(owner, executionOptions, this, "itgenoda211", $"Request new {this.DisplayName} access token.", endpoint.TokenUrl, endpoint.ClientId, clientSecret, null, refreshTokenBody);

                text =
                  PostFormUrlEncoded
                  (
                      owner,
                      executionOptions,
                      sqlExecutionStep,
                      endpoint.TokenUrl,
                      null,
                      parameters,
                      cacheSettingsEffective,
                      objectDefinition,
                      queryObject,
                      true,
                      out var executionStatistics,
                      out var errorProcessingInstructions,
                      queryNotDurable:                    false,
                      cacheIgnore:                        true,
                      resultTypeName:                     "DEFAULT",
                      resultTypeForInterpretation:        "Token", 
                      defaultResponseContentType:         "application/json"
                  );
              }
              catch (Exception)
              {
                // Writes the flow-event table (GetTableText with 25) through WriteSensitiveLine,
                // then rethrows so the outer catch still enriches the exception.
                DraritixTrace.WriteSensitiveLine(owner, executionOptions, base.OAuthFlowEvents.GetTableText(owner, executionOptions, 25), "itgenoda708");
                
                throw;
              }

            // A null or empty reply is not treated as an exception. It is registered as event
            // itgenoda208 and the method returns false.
            if(!string.IsNullOrEmpty(text))
            {
              // A reply starting with "<" is treated as markup rather than JSON, and the raw text
              // is attached for diagnosis. A reply with leading whitespace skips this check and
              // fails in JObject.Parse instead.
              if (text.StartsWith("<"))
                {
                  DraritixSystemException exceptionHTML = new DraritixSystemException(owner, executionOptions, "itgenoda455", ((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_response_not_valid_json"));
                  
                  exceptionHTML.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-refresh-oauth-access-token-response", text);
                  
                  throw exceptionHTML;
                };
                
                var    responseJsonText = JObject.Parse(text);

                string accessToken      = null;

                if (string.IsNullOrEmpty(accessToken))
                {
                  // The standard access_token field is tried first.
                  accessToken = (string)responseJsonText["access_token"];
                }

                if (string.IsNullOrEmpty(accessToken))
                {
                  // If access_token is absent or empty, the reply's "token" field is used as a
                  // fallback.
                  accessToken = (string)responseJsonText["token"];
                }
                
                string tokenType         = (string)responseJsonText["token_type"];
                refreshToken             = (string)responseJsonText["refresh_token"];
                // A missing expires_in yields null here rather than an exception.
                accessExpiresInSeconds   = (int?)responseJsonText["expires_in"];
                // Copied into br_ so the catch block can report it under the expires-sec key.
                br_                      = accessExpiresInSeconds;
                
                // BE CAREFUL! THIS DICTIONARY CONTAINS SECRETS!
                var jsonResponseData     = responseJsonText.ToObject<Dictionary<string, object>>();
                
                // With no expiry in the reply, the stored token gets no validUntil.
                DateTime? validUntil = 
                  (accessExpiresInSeconds == null) 
                  ? (DateTime?)null 
                  : start.AddSeconds(accessExpiresInSeconds.Value);

                // An exception is raised only after all fields are read, and it is enriched by the
                // outer catch like any other.
                if (string.IsNullOrEmpty(accessToken))
                {
                  throw new ValidationException(owner, executionOptions, "itgenoda759", "Could not extract access token from OAuth response.");
                }

                // Register 
                SetOAuthToken(owner, executionOptions, new Draritix.Data.Providers.OData.OAuth.OAuthToken(owner, executionOptions, accessToken, Draritix.Data.Providers.OData.OAuth.OAuthTokenType.AccessToken, validUntil, endpoint.ClientId, clientSecret, endpoint.RedirectUrl, this, jsonResponseData) );

                // This event is registered after SetOAuthToken, so it records a token that is
                // already stored.
                base.OAuthFlowEvents.RegisterEvent(owner, executionOptions, this, "itgenoda209", $"Acquired new {this.DisplayName} access token.", endpoint.TokenUrl, endpoint.ClientId, clientSecret, accessToken, refreshTokenBody, validUntilUtc: validUntil);

                // The stored refresh token is replaced only when the reply carries a non-empty one
                // that differs. An absent refresh_token keeps the current token, so servers that
                // do not rotate tokens keep working.
                if (!string.IsNullOrEmpty(refreshToken) && this.OAuthRefreshToken != refreshToken)
                {
                  DraritixTrace.WriteLine(owner, executionOptions, $"A new {this.DisplayName} refresh token has been received.", "itgenoda561", logCallsOwnershipFormat: LoggingTags.OAuthTags, dataProvider: this.Name, dataContainerName: this.DataContainerAlias);
                  
                  SetOAuthRefreshToken(owner, executionOptions, refreshToken);           
                  
                  DraritixTrace.WriteLine(owner, executionOptions, $"Retrieved new {this.DisplayName} OAuth access token with new refresh token. The access token expires in {accessExpiresInSeconds:N0} seconds at {validUntil?.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")} (UTC).", "itgenoda562", logCallsOwnershipFormat: LoggingTags.OAuthTags, dataProvider: this.Name, dataContainerName: this.DataContainerAlias);

                  base.OAuthFlowEvents.RegisterEvent(owner, executionOptions, this, "itgenoda210", $"Received new {this.DisplayName} refresh token when acquiring access token.", endpoint.TokenUrl, endpoint.ClientId, clientSecret, accessToken, refreshToken, validUntilUtc: validUntil);
                }
                else
                {
                  DraritixTrace.WriteLine(owner, executionOptions, $"Retrieved {this.DisplayName} OAuth access token with NO new refresh token. The access token expires in {accessExpiresInSeconds:N0} seconds at {validUntil?.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")} (UTC).", "itgenoda563", logCallsOwnershipFormat: LoggingTags.OAuthTags, dataProvider: this.Name, dataContainerName: this.DataContainerAlias);
                }
                
                // Reports the elapsed time from the pre-request start to now, which includes
                // parsing and storing.
                RaiseOAuthTokenRefreshEvent
                (
                  owner, 
                  executionOptions, 
                  sqlExecutionStep, 
                  "itgenoda495", 
                  ((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eventcontext_got_oauth_token_refresh"), 
                  DateTime.UtcNow - start
                );
                
                return true;
            }
            else
            {
              base.OAuthFlowEvents.RegisterEvent(owner, executionOptions, this, "itgenoda208", $"Could not get {this.DisplayName} access token.", endpoint.TokenUrl, endpoint.ClientId, clientSecret, null, refreshTokenBody);

              return false;
            };
        }
        catch (Exception ex)
        {
          // Here endpoint cannot be null, because the null case returned before the try.
          ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-client-id", endpoint.ClientId);        
          ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-refresh-has-totp-secret", endpoint.IsTotpSecretSet);        
          ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-refresh-has-client-secret", isClientSecretSet);        
          ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-refresh-authentication-url", endpoint.AuthenticationUrl);        
          ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-refresh-redirect-url", endpoint.RedirectUrl);        
          ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-refresh-scope", endpoint.Scope);        
          ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-refresh-token-url", endpoint.TokenUrl);
          ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-refresh-refresh-count", OauthRefreshTokenUpdates);
          ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-refresh-access-count", OAuthTokenUpdates);
          // Timestamps are added as yyyyMMddHHmmssfff strings, or null when never set.
          ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-refresh-last-oauth-refresh-set", LastTimeOauthRefreshTokenSetUtc?.ToString("yyyyMMddHHmmssfff"));
          ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-refresh-last-oauth-access-set", LastTimeOAuthTokenSetUtc?.ToString("yyyyMMddHHmmssfff"));
          ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-refresh-last-oauth-token-expires-sec", br_);
          
          // A bare throw keeps the original stack trace while carrying the Data entries added
          // above.
          throw;
        }
      }
  }
