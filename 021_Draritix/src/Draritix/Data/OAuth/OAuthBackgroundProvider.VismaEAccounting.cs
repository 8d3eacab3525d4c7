/*
 * Performs a scripted browser logon to obtain an OAuth authorization code from a remote identity
 * service. It GETs the configured authentication page and reads an anti-forgery token from JSON
 * embedded in the HTML. It then POSTs the user's credentials and reads the consent page's model
 * for a second token, a consent URL and the resource scopes. Finally it POSTs the consent and
 * pulls the code from the query string of the URL the last response ended at. One cookie container
 * carries the session through the three requests, and each request targets the URL the previous
 * response arrived at. HTTP 400 responses, and 404 on the consent step, are read as pages, while
 * other web and I/O errors are logged and rethrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using Draritix.Basics;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

#pragma warning disable IDE0017

namespace Draritix.Data.OAuth;

public partial class OAuthBackgroundProvider
  : GenericServiceDataProvider
  , IOAuthProvider
  , IBasicProviderInfo {

    /// <summary>
    /// Obtains an OAuth token based on basic authentication.
    /// </summary>
    /// <param name="owner">Owner of the request.</param>
    /// <param name="executionOptions">Options for this execution.</param>
    /// <param name="sqlExecutionStep">Execution step to fill with status.</param>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    private OAuthToken GetOAuthAccessTokenForVismaEAccounting(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SerializableDatabase database, DataContainer dataContainer, string providerName, OAuthInformation oauthInfo, Credentials credentials)
    {

        // The outer try exists only so every exception, including those thrown by the checks
        // below, leaves the method tagged with the provider name.
        try
        {
            var authorizationSecretLocation = oauthInfo.AuthenticationUrl;
            var clientId = oauthInfo.ClientId;
            var responseType = oauthInfo.ResponseType;

            var maximumRedirections = 1;

            // The same container is attached to all three requests, so cookies set by the logon
            // page are sent with the credential and consent posts. Without it the posts would
            // arrive with no server session and the anti-forgery tokens would not match.
            var cookieJar = new CookieContainer();

            string url;

            url = authorizationSecretLocation;
            // ValidateUrl is called before each of the three requests, each time with the exact
            // URL about to be used.
            ValidateUrl(owner, executionOptions, url);

            var httpWebRequestLogon = HttpHelper.GetHttpGetWebRequest(owner, executionOptions, Manager, url,
    null, null, HttpPostTimeoutMs, HttpPostTimeoutMaxOnRetryMs, maximumRedirections
            );
            // The configured authentication URL is sent as Referer here and again on both later
            // posts.
            httpWebRequestLogon.Referer = authorizationSecretLocation;
            httpWebRequestLogon.Method = "GET";
            httpWebRequestLogon.CookieContainer = cookieJar;

            string callbackPageContent;
            string callbackPageUrl;

            try
            {
                // The out parameter returns the URL the response finally came from, which may
                // differ from the requested one after redirects; that URL becomes the target of
                // the credential post.
                callbackPageContent = ReadDataFromSocketsWebService(owner, executionOptions, sqlExecutionStep, httpWebRequestLogon, providerName,
                  "LogOnLoketNlAuthorization", false, out callbackPageUrl);
            }
            catch (WebException ex) when (ex.Response is HttpWebResponse { StatusCode: HttpStatusCode.BadRequest } r) {
                // A 400 response is handled as a normal page: its URL and body are used as if the
                // request had succeeded, so the page model's error message can still be read
                // below.
                callbackPageUrl    = r.ResponseUri.AbsoluteUri;
                callbackPageContent = HttpHelper.TryGetPayloadFromHttpWebResponse(owner, executionOptions, r)?.Payload; ;
            }
            catch (WebException ex) {

              try {
                    // Reading the response URL is wrapped so that a failure here cannot replace
                    // the original exception that is rethrown below.
                    callbackPageUrl = ex.Response?.ResponseUri?.AbsoluteUri;
              }
              catch(Exception) {
                    callbackPageUrl = null; 
              }


                DraritixTrace.WriteLine(owner, executionOptions, $"Suppressing web error when logging on: {ex}", "itgenobr224", null, null, null, null,
                         LoggingLevel.Error, LoggingTags.OAuthTags, providerName, null, null, null,
                         null, null, null, null, null, null, null, null, null, null, null, null, null);

                // A bare throw keeps the original stack trace; the outer catch then adds the
                // provider name.
                throw;

            }
            catch (IOException ex) {
                DraritixTrace.WriteLine(owner, executionOptions, $"Suppressing I/O error when logging on: {ex}", "itgenobr225", null, null, null, null,
                  LoggingLevel.Error, LoggingTags.OAuthTags, providerName, null, null, null,
                  null, null, null, null, null, null, null, null, null, null, null, null, null);



                throw;
            }

            // The credentials go to the page the logon GET ended on, not to the configured
            // authentication URL.
            url = callbackPageUrl;

            // The lazy group stops at the first closing script tag, and Singleline lets the dot
            // cross line breaks, so JSON spread over several lines is captured whole. Only a
            // script tag written with exactly these single-quoted attributes matches.
            var modelJsonMatchLogon = Regex.Match(callbackPageContent, @"<script id='modelJson' type='application\/json'>(.*?)</script>", RegexOptions.Singleline);
            string modelTextLogon;

            if (modelJsonMatchLogon.Success)
            {
                modelTextLogon = modelJsonMatchLogon.Groups[1].Captures[0].Value;
            }
            else
            {
                modelTextLogon = null;
            }

            if (string.IsNullOrEmpty(modelTextLogon))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenobr086", $"Could not retrieve model JSON from logon page.");
            }

            // The JSON sits inside HTML, so entities are decoded first; for example
            // &quot;errorMessage&quot; becomes "errorMessage" before parsing.
            var modelLogon = JsonConvert.DeserializeObject<JToken>(WebUtility.HtmlDecode(modelTextLogon));
            if (modelLogon is null) {
                throw new DraritixSqlException(owner, executionOptions, "itgenobr249", "Missing model.");
            }

            var errorMessageLogon             = modelLogon["errorMessage"]?.Value<string>();

            // A non-empty errorMessage in the model is shown to the user, inserted into a
            // translated message.
            if (!string.IsNullOrEmpty(errorMessageLogon))
            {
                throw new DraritixSqlException(owner, executionOptions, "itgenobr085", /* message */ StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_obr085_user_message_par1"), errorMessageLogon));
            }

            // The page chooses the field name of its token, so the name is read here and used as
            // the form key instead of a fixed name.
            var antiForgeryNameLogon          = modelLogon["antiForgery"]?["name"]?.Value<string>();
            var antiForgeryValueLogon         = modelLogon["antiForgery"]?["value"]?.Value<string>();

            if (string.IsNullOrEmpty(antiForgeryNameLogon))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenobr084", $"Could not retrieve XRSF token key from logon page.");
            }

            if (string.IsNullOrEmpty(antiForgeryValueLogon))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenobr083", $"Could not retrieve XRSF token value from logon page.");
            }

            var parametersLogon = new Dictionary<string, string>(4);

            parametersLogon.AddSafe(owner, executionOptions, "username", credentials?.UserLogOnCode);
            parametersLogon.AddSafe(owner, executionOptions, "password", credentials?.Password);
            // Posted as the submit field of the logon form, next to the two credential fields and
            // the token.
            parametersLogon.AddSafe(owner, executionOptions, "btn btn-primary", "Log in");
            parametersLogon.AddSafe(owner, executionOptions, antiForgeryNameLogon, antiForgeryValueLogon);

            // Each key and value is URL-encoded and the pairs are joined with '&'. For example,
            // user "a b" with password "p&q" gives username=a+b&password=p%26q followed by the
            // remaining fields.
            var queryStringLogon = StringifyFormat.JoinNull("&", parametersLogon.Select(kvp => $"{HttpUtility.UrlEncode(kvp.Key)}={HttpUtility.UrlEncode(kvp.Value)}"));
            var dataLogon = Encoding.UTF8.GetBytes(queryStringLogon);

            ValidateUrl(owner, executionOptions, url);

            var httpWebRequestPost = HttpHelper.GetHttpPostWebRequest(owner, executionOptions, Manager, url,
              null, null, HttpPostTimeoutMs, HttpPostTimeoutMaxOnRetryMs, maximumRedirections);

            httpWebRequestPost.Referer       = authorizationSecretLocation;
            // ContentLength is set to the byte count, not the character count. It must be set
            // before GetRequestStream is called, because HttpWebRequest rejects it once the stream
            // has been opened.
            httpWebRequestPost.ContentLength = dataLogon.Length;
            httpWebRequestPost.ContentType = "application/x-www-form-urlencoded";

            httpWebRequestPost.Method        = "POST";
            httpWebRequestPost.CookieContainer = cookieJar;

            // Disposing the stream completes the body before the response is read.
            using (var newStream = httpWebRequestPost.GetRequestStream())
            {
                newStream.Write(dataLogon, 0, dataLogon.Length);
            }

            try
            {
                callbackPageContent = ReadDataFromSocketsWebService(owner, executionOptions, sqlExecutionStep, httpWebRequestPost, providerName,
              "LogOnVismaEAccountingCredentials", false, out callbackPageUrl);
            }
            catch (WebException ex) when (ex.Response is HttpWebResponse { StatusCode: HttpStatusCode.BadRequest } r) {
                callbackPageUrl            = r.ResponseUri.AbsoluteUri;
                callbackPageContent        = HttpHelper.TryGetPayloadFromHttpWebResponse(owner, executionOptions, r)?.Payload;
            }
            catch (WebException ex) {

              try {
                    callbackPageUrl = ex.Response?.ResponseUri?.AbsoluteUri;
              }
              catch(Exception) {
                    callbackPageUrl = null; 
              }


                DraritixTrace.WriteLine(owner, executionOptions, $"Suppressing web error when logging on: {ex}", "itgenobr226", null, null, null, null,
                         LoggingLevel.Error, LoggingTags.OAuthTags, providerName, null, null, null,
                         null, null, null, null, null, null, null, null, null, null, null, null, null);

                throw;

            }
            catch (IOException ex) {
                DraritixTrace.WriteLine(owner, executionOptions, $"Suppressing I/O error when logging on: {ex}", "itgenobr227", null, null, null, null,
                  LoggingLevel.Error, LoggingTags.OAuthTags, providerName, null, null, null,
                  null, null, null, null, null, null, null, null, null, null, null, null, null);



                throw;
            }

            // The URL is anonymized before it is written to the debug log.
            DraritixTrace.WriteLine(owner, executionOptions, $"Currently navigated to '{HttpHelper.AnonymizeUrl(owner, executionOptions, callbackPageUrl, false)}'", "itgenobr228", null, null, null, null,
              LoggingLevel.Debug, LoggingTags.OAuthTags, providerName, null, null, null,
              null, null, null, null, null, null, null, null, null, null, null, null, null);

            // The response to the credential post is the consent page; its model is extracted the
            // same way as on the logon page.
            var modelJsonMatch = Regex.Match(callbackPageContent, @"<script id='modelJson' type='application\/json'>(.*?)</script>", RegexOptions.Singleline);
            string modelText;

            if (modelJsonMatch.Success)
            {
                modelText = modelJsonMatch.Groups[1].Captures[0].Value;
            }
            else
            {
                modelText = null;
            }

            if (string.IsNullOrEmpty(modelText))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenobr082", $"Could not retrieve model JSON from logon page.");
            }

            var model                         = JsonConvert.DeserializeObject<JToken>(WebUtility.HtmlDecode(modelText));
            if (model is null) {
                throw new DraritixSqlException(owner, executionOptions, "itgenobr250", "Missing model.");
            }

            var errorMessage                  = model["errorMessage"]?.Value<string>();

            if (!string.IsNullOrEmpty(errorMessage))
            {
                throw new DraritixSqlException(owner, executionOptions, "itgenobr081", /* message */ StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_obr081_user_message_par1"), errorMessage));
            }

            var antiForgeryName               = model["antiForgery"]?["name"]?.Value<string>();
            var antiForgeryValue              = model["antiForgery"]?["value"]?.Value<string>();
            var consentUrl               = model["consentUrl"]?.Value<string>();

            // Every array element is read as a string and null or empty entries are dropped. A
            // missing property yields null, which the check below rejects along with an empty
            // array.
            var resourceScopes =
              model["resourceScopes"]?
                .Select(jToken => jToken.Value<string>())
                .WhereNotNullOrEmpty().ToArray();

            if (string.IsNullOrEmpty(antiForgeryName))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenobr080", $"Could not retrieve XRSF token key from consent page.");
            }

            if (string.IsNullOrEmpty(antiForgeryValue))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenobr079", $"Could not retrieve XRSF token value from consent page.");
            }

            if (string.IsNullOrEmpty(consentUrl))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenobr078", $"Could not retrieve consent URL from consent page.");
            }

            if (resourceScopes == null || resourceScopes.Length==0)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenobr077", $"Could not retrieve scopes from consent page.");
            }

            // The consent URL is split by hand because UriBuilder takes path and query separately.
            // For example, "/consent?r=2" gives path "/consent" and query "r=2". A string that
            // starts with '?' gives index 0, so the whole string is used as the path.
            var queryStringSeparatorIndex = consentUrl.IndexOf('?');
            string consentUrlPathPart;
            string consentUrlQueryPart;

            if (queryStringSeparatorIndex > 0) {
                consentUrlPathPart = consentUrl.Substring(0, queryStringSeparatorIndex);
                consentUrlQueryPart = consentUrl.Substring(queryStringSeparatorIndex + 1);
            }
            else {
                consentUrlPathPart = consentUrl;
                consentUrlQueryPart = null;
            }

            // Scheme, host and port come from the page that returned the consent model, and only
            // path and query are replaced. With the example above, a page at "/login?x=1" leads to
            // "/consent?r=2" on the same host.
            var consentAbsoluteUrl = new UriBuilder(callbackPageUrl);
            consentAbsoluteUrl.Path = consentUrlPathPart;
            consentAbsoluteUrl.Query = consentUrlQueryPart;

            url = consentAbsoluteUrl.Uri.AbsoluteUri;
            
            // A list is used instead of a dictionary because the "scopes" key repeats once per
            // scope, which a dictionary would refuse.
            var parameters = new List<KeyValuePair<string, string>>();

            parameters.Add(new KeyValuePair<string, string>(antiForgeryName, antiForgeryValue));

            foreach (var scope in resourceScopes) {
                parameters.Add(new KeyValuePair<string, string>("scopes", scope));
            }

            // These two fields post the acceptance of the consent along with every scope the page
            // offered.
            parameters.Add(new KeyValuePair<string, string>("RememberConsent", "true"));
            parameters.Add(new KeyValuePair<string, string>("button", "yes"));

            var queryString = StringifyFormat.JoinNull("&", parameters.Select(kvp => $"{HttpUtility.UrlEncode(kvp.Key)}={HttpUtility.UrlEncode(kvp.Value)}"));
            var data = Encoding.UTF8.GetBytes(queryString);

            ValidateUrl(owner, executionOptions, url);

            httpWebRequestPost = HttpHelper.GetHttpPostWebRequest(owner, executionOptions, Manager, url,
              null, null, HttpPostTimeoutMs, HttpPostTimeoutMaxOnRetryMs, maximumRedirections);

            httpWebRequestPost.Referer       = authorizationSecretLocation;
            httpWebRequestPost.ContentLength = data.Length;
            httpWebRequestPost.ContentType   = "application/x-www-form-urlencoded";

            httpWebRequestPost.Method        = "POST";
            httpWebRequestPost.CookieContainer = cookieJar;

            using (var newStream = httpWebRequestPost.GetRequestStream())
            {
                newStream.Write(data, 0, data.Length);
            }

            try
            {
                callbackPageContent = ReadDataFromSocketsWebService(owner, executionOptions, sqlExecutionStep, httpWebRequestPost, providerName,
              "LogOnVismaEAccountingConsent", false, out callbackPageUrl);
            }
            catch (WebException ex) when (ex.Response is HttpWebResponse { StatusCode: HttpStatusCode.BadRequest } r) {
                callbackPageUrl = r.ResponseUri.AbsoluteUri;
                callbackPageContent = HttpHelper.TryGetPayloadFromHttpWebResponse(owner, executionOptions, r)?.Payload; ;
            }
            catch (WebException ex) when (ex.Response is HttpWebResponse { StatusCode: HttpStatusCode.NotFound } r) {
                // A 404 is also accepted on this last step because only the response URL is used
                // from here on, so a not-found page can still carry the code in its query.
                callbackPageUrl = r.ResponseUri.AbsoluteUri;
                callbackPageContent = HttpHelper.TryGetPayloadFromHttpWebResponse(owner, executionOptions, r)?.Payload; ;
            }
            catch (WebException ex) {

              try {
                    callbackPageUrl = ex.Response?.ResponseUri?.AbsoluteUri;
              }
              catch(Exception) {
                    callbackPageUrl = null; 
              }


                DraritixTrace.WriteLine(owner, executionOptions, $"Suppressing web error when logging on: {ex}", "itgenobr229", null, null, null, null,
                  LoggingLevel.Error, LoggingTags.OAuthTags, providerName, null, null, null,
                  null, null, null, null, null, null, null, null, null, null, null, null, null);

                throw;

            }
            catch (IOException ex) {
                DraritixTrace.WriteLine(owner, executionOptions, $"Suppressing I/O error when logging on: {ex}", "itgenobr230", null, null, null, null,
                  LoggingLevel.Error, LoggingTags.OAuthTags, providerName, null, null, null,
                  null, null, null, null, null, null, null, null, null, null, null, null, null);



                throw;
            }

            DraritixTrace.WriteLine(owner, executionOptions, $"Currently navigated to '{HttpHelper.AnonymizeUrl(owner, executionOptions, callbackPageUrl, false)}'", "itgenobr231", null, null, null, null,
              LoggingLevel.Debug, LoggingTags.OAuthTags, providerName, null, null, null,
              null, null, null, null, null, null, null, null, null, null, null, null, null);

            // From here on the code can only come from this URL, so a missing URL is an error
            // rather than a null result.
            if (string.IsNullOrEmpty(callbackPageUrl)) {
                throw new DraritixSystemException(owner, executionOptions, "itgenobr306", $"Missing response URL.");
            }

            var responseUri = new Uri(callbackPageUrl);
            var query    = HttpHelper.ParseQueryString(owner, executionOptions, responseUri.Query);
            // The response type names the query parameter that holds the code. For example, if
            // that parameter is "code", a URL ending "?code=abc&state=x" gives "abc".
            var oauthTokenValue = query[responseType.ResponseQueryParameter];

            if (!string.IsNullOrEmpty(oauthTokenValue))
            {
                OAuthFlowEvents.RegisterEvent(owner, executionOptions, this, "itgenobr076", $"Extracted Vismae eAccounting code from URL.",
                  url, clientId, null, oauthTokenValue, null, null);

                // The returned token holds the authorization code itself, with the client id and
                // the configured redirect URL kept alongside it.
                return new OAuthToken(
                  owner, executionOptions, oauthTokenValue, OAuthTokenType.AuthorizationCode, null, clientId,
                  null, oauthInfo?.RedirectUrl, this
                );
            }
        }
        catch (Exception ex) {
            // The provider name is attached under a fixed key in the exception's Data before
            // rethrowing, so callers can tell which provider failed.
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oauthprovider-provider", providerName);
            throw;
        }

        // Reached only when the final URL has no value for the response parameter.
        return null;
    }
}
