/*
 * Gets a Salesforce access token through the OAuth password grant. It builds a URL-encoded form
 * from the credentials and client settings, POSTs it to the token endpoint and deserializes the
 * JSON reply into a TokenResponse. A non-null reply is logged as an OAuth flow event and returned
 * as an OAuthToken with no expiry time. If deserialization gives null, the method returns null.
 * Any exception gets the provider name attached and is rethrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Draritix.Basics;
using Newtonsoft.Json;

namespace Draritix.Data.OAuth;

/// <summary>
/// OAuth service data provider implementation.
/// </summary>
public partial class OAuthBackgroundProvider : GenericServiceDataProvider, IOAuthProvider, IBasicProviderInfo
{
  [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true)]
  private OAuthToken GetOAuthAccessTokenForSalesforce(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SerializableDatabase database, DataContainer dataContainer, string providerName, OAuthInformation oauthInfo, Credentials credentials)
  {
    try
    {
      var authenticationUrl = oauthInfo.AuthenticationUrl;
      var clientId = oauthInfo.ClientId;
      _ = oauthInfo.ResponseType;
      var timeoutMs = 1;
      var cookieContainer = new CookieContainer();

      var uri = "https://login.salesforce.com/services/oauth2/token";

      clientId = "<SALESFORCE_CLIENT_ID>";
      var clientSecret = "<SALESFORCE_CLIENT_SECRET>";
      var redirectUrl = "https://salesforce-redirect.example";

      var parameters = new Dictionary<string, string>(6 /* maximum */);
      parameters.AddSafe(owner, executionOptions, "grant_type", "password");
      // Credentials may be null; the null-conditional then passes a null value to AddSafe instead
      // of throwing here.
      parameters.AddSafe(owner, executionOptions, "username", credentials?.UserLogOnCode); /* often as "user" or "login" */
      parameters.AddSafe(owner, executionOptions, "password", credentials?.Password); /* often as "pass */
      parameters.AddSafe(owner, executionOptions, "client_id", clientId); /* often as "applicatiekey" or "apikey" */
      parameters.AddSafe(owner, executionOptions, "client_secret", clientSecret);
      parameters.AddSafe(owner, executionOptions, "redirect_uri", redirectUrl); /* often as "redirect_url" */

      // Each value is percent-encoded with Uri.EscapeDataString and a null value becomes an empty
      // string, so ("username", "a b") gives "username=a%20b". Keys are not escaped, and the pairs
      // are joined with '&'.
      var concatenatedParameters =
        StringifyFormat.JoinNull(
          "&",
          parameters
          .Select(
            pair =>
              $"{pair.Key}={Uri.EscapeDataString(pair.Value ?? string.Empty)}"));
      // One byte array serves both as the written body and as the source of ContentLength, so the
      // declared length always matches what is sent.
      var concatenatedParametersInBytes = Encoding.UTF8.GetBytes(concatenatedParameters);

      ValidateUrl(owner, executionOptions, uri);
      var httpPostWebRequest =
        HttpHelper.GetHttpPostWebRequest(
          owner,
          executionOptions,
          this.Manager,
          uri,
          null,
          null,
          HttpPostTimeoutMs,
          HttpPostTimeoutMaxOnRetryMs,
          timeoutMs,
          false,
          null,
          "POST"); /* only HttpPostWebRequests have length and stream */

      // These properties must be set before GetRequestStream below, because HttpWebRequest rejects
      // header and length changes once the request stream has been obtained.
      httpPostWebRequest.Referer = authenticationUrl;
      httpPostWebRequest.ContentLength = concatenatedParametersInBytes.Length;
      httpPostWebRequest.ContentType = "application/x-www-form-urlencoded";
      httpPostWebRequest.Method = "POST";
      httpPostWebRequest.CookieContainer = cookieContainer;

      // Disposing the stream completes the body; the response is read only after this block.
      using (Stream postStream = httpPostWebRequest.GetRequestStream())
      {
        postStream.Write(concatenatedParametersInBytes, 0, concatenatedParametersInBytes.Length);
      }

      var responseContentAsString = ReadDataFromSocketsWebService(owner, executionOptions, sqlExecutionStep, httpPostWebRequest, null, null, false, out _);
      // JsonConvert returns null for a JSON null reply, which leads to the null return below.
      var tokenResponse = JsonConvert.DeserializeObject<Draritix.Data.Providers.Salesforce.OAuth.TokenResponse>(responseContentAsString);

      if (tokenResponse != null)
      {
        /* https://developer.salesforce.com/docs/atlas.en-us.api_rest.meta/api_rest/intro_understanding_authentication.htm 
         */
        var accessToken = tokenResponse.AccessToken;
        DateTime? expiryDateUtc;

        expiryDateUtc = null;

        OAuthFlowEvents
          .RegisterEvent(
            owner,
            executionOptions,
            this,
            "itgenobr033",
            "Extracted Salesforce access code from JSON.",
            uri,
            clientId,
            null,
            accessToken,
            null,
            null);

        // The stored redirect URL comes from oauthInfo. The Salesforce-specific reply fields
        // travel in the extra-property dictionary under their JSON names.
        return
          new OAuthToken(
            owner,
            executionOptions,
            accessToken,
            OAuthTokenType.AccessToken,
            expiryDateUtc,
            clientId,
            null,
            oauthInfo?.RedirectUrl,
            this,
            new Dictionary<string, object>
            {
              ["instance_url"] = tokenResponse.InstanceUrl,
              ["signature"] = tokenResponse.Signature,
              ["id"] = tokenResponse.Id,
              ["issued_at"] = tokenResponse.IssuedAt,
            });
      }
      else
      {
        return null;
      }

    }
    catch (Exception exception)
    {
      // The bare throw keeps the original stack trace after the provider name is added to
      // exception.Data.
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oauthprovider-provider", providerName);
      throw;
    }
  }

}
