/*
 * Obtains an OAuth authorization code by scripting a browser-style login: it posts the user's
 * credentials as a form to the configured authentication URL, pulls a consent token out of the
 * returned HTML, then posts that token to the "consent" path on the same host. Both posts share
 * one cookie container, so cookies set during login are sent with the consent request, and the two
 * steps must run in that order. The code is read from a query parameter of the URL where the
 * consent step ends and is wrapped as an authorization-code token. If that parameter is empty,
 * null is returned. Any exception leaving the method gets the provider name recorded in its data
 * and is rethrown.
 */
using Draritix.Basics;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Microsoft.Net.Http.Headers;
using System.Reflection;
using System.Text.RegularExpressions;


namespace Draritix.Data.OAuth;


public partial class OAuthBackgroundProvider : GenericServiceDataProvider, IOAuthProvider, IBasicProviderInfo
{
    /// <summary>
    /// The credentials' log-on code and password are posted as "username" and "password". The
    /// result is an AuthorizationCode token that carries the client ID and the redirect URL from
    /// oauthInfo, or null when the final URL holds no code.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    // ReSharper disable once UnusedMember.Local
    private OAuthToken GetOAuthAccessTokenForLoketNlRest(GlobalState   owner,
        ExecutionOptions               executionOptions,
        SqlExecutionStep               sqlExecutionStep,
        SerializableDatabase           database,
        DataContainer                  dataContainer,
        string                         providerName,
        OAuthInformation               oauthInfo,
        Credentials                    credentials)
    {
        // This outer try lets the final catch tag every failure, including those from the Uri and
        // parsing steps near the end.
        try
        {
            string    authUrl         = oauthInfo.AuthenticationUrl;
            string    clientId        = oauthInfo.ClientId;
            OAuthTokenResponseType responseType = oauthInfo.ResponseType;

            // This value goes to both request builders, so the login and consent posts share the
            // same timeout setting.
            int HttpTimeoutSeconds = 1;

            // The consent post reuses this container, so it can only succeed with whatever session
            // cookies the login response stored here.
            CookieContainer cookieContainer = new CookieContainer();

            string reqUrl = authUrl;

            // First, a logon.
            //
            Dictionary<string, string> formData = new Dictionary<string, string>(2);

            formData.AddSafe(owner, executionOptions, "username", credentials?.UserLogOnCode);
            formData.AddSafe(owner, executionOptions, "password", credentials?.Password);

            // Only values are URL-encoded; keys are written verbatim. For example, a password
            // "a&b" is encoded so its ampersand does not split it into a second field.
            var      postData  = StringifyFormat.JoinNull("&", formData.Select(a => a.Key + "=" + a.Value.UrlEncodeSafe(owner, executionOptions)));
            byte[]   postBytes = System.Text.Encoding.UTF8.GetBytes(postData);

            // The URL is checked before any request object is built.
            ValidateUrl(owner, executionOptions, reqUrl);

            HttpWebRequest httpWebRequest = HttpHelper.GetHttpPostWebRequest(owner, executionOptions,
                Manager,
                reqUrl,
                null,
                null,
                HttpPostTimeoutMs,
                HttpPostTimeoutMaxOnRetryMs,
                HttpTimeoutSeconds,
                false,
                null,
                "POST",
                null,
                false, true);

            httpWebRequest.Referer = authUrl;

            // ContentLength must be set before GetRequestStream is opened, and it must equal the
            // number of bytes written below.
            httpWebRequest.ContentLength = postBytes.Length;
            httpWebRequest.ContentType  = "application/x-www-form-urlencoded";
            httpWebRequest.Method = "POST";

            httpWebRequest.CookieContainer = cookieContainer;

            using (var postStream = httpWebRequest.GetRequestStream())
            {
                postStream.Write(postBytes, 0, postBytes.Length);
            }

            string pageData;
            string newLocationUrl;

            try
            {
                // Returns the response body and, through the out parameter, the URL the request
                // ended on. Both feed the error check and token extraction below.
                pageData = ReadDataFromSocketsWebService(owner, executionOptions,
                    sqlExecutionStep,
                    httpWebRequest,
                    providerName,
                    "LogOnLoketNlRestCredentials",
                    false,
                    out newLocationUrl);
            }
            catch (WebException webExc) when (webExc.Response is HttpWebResponse webResponse)
            {
                // A 400 response is treated as a page rather than a failure. Its URL and body are
                // kept so the errorbox check below can show the site's own message. Any other HTTP
                // status is logged and rethrown.
                if (   HttpHelper.GetHttpGetWebResponseStatusCode(owner, executionOptions, webResponse, true)   == HttpStatusCode.BadRequest)
                {
                    newLocationUrl = webResponse.ResponseUri.AbsoluteUri;

                    pageData = HttpHelper.TryGetPayloadFromHttpWebResponse(owner, executionOptions, webResponse) ?.Payload;
                }
                else
                {
                    try
                    {
                        // An exception while reading the response URI is swallowed and leaves
                        // null. The value is only used before the rethrow.
                        newLocationUrl = webExc.Response?.ResponseUri?.AbsoluteUri;
                    }
                    catch (Exception)
                    {
                        newLocationUrl = null;
                    }

                    DraritixTrace.WriteLine(owner, executionOptions, $"Suppressing web error when logging on: {webExc}", "itgenobr218",
                        loggingLevel: LoggingLevel.Warning, LoggingTags: LoggingTags.OAuthTags, providerName: providerName);

                    throw;
                }
            }
            catch (IOException ioExc)
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Suppressing I/O error when logging on: {ioExc}", "itgenobr219",
                    loggingLevel: LoggingLevel.Warning, LoggingTags: LoggingTags.OAuthTags, providerName: providerName);

                throw;
            }

            DraritixTrace.WriteLine(owner, executionOptions, $"Currently navigated to '{HttpHelper.AnonymizeUrl(owner, executionOptions, newLocationUrl, false)}'", "itgenobr220",
                loggingLevel: LoggingLevel.Debug, LoggingTags: LoggingTags.OAuthTags, providerName: providerName);

            // The site reports a rejected login inside an errorbox div. The lazy pattern with
            // Singleline also matches across line breaks. For example, `<div id="errorbox">Invalid
            // password</div>` captures "Invalid password", which becomes the translated user
            // message. An empty capture falls through to token extraction.
            if (!string.IsNullOrEmpty(pageData) && pageData.Contains("errorbox"))
            {
                string pattern = @"<div id=""errorbox"">(.*?)</div>";
                Match  match   = Regex.Match(pageData, pattern, RegexOptions.Singleline);
                if (match.Success)
                {
                    string error = match.Groups[1].Captures[0].Value;
                    if (!string.IsNullOrEmpty(error))
                    {
                        throw new DraritixSqlException(owner, executionOptions, "itgenobr064",
                            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_obr064_user_message_par1").FormatSafe(error));
                    }
                }
            }
            
            // Second, extract token.
            //
            string consentToken = ExtractConsentToken(owner, executionOptions, pageData);

            // An empty token raises itgenobr063. A token equal to the whole page raises
            // itgenobr105. In either case no consent post is attempted.
            if (string.IsNullOrEmpty(consentToken) || consentToken == pageData)
            {
                throw new DraritixSystemException(owner, executionOptions,
                    string.IsNullOrEmpty(consentToken) ? "itgenobr063" : "itgenobr105",                                 
                    "Can't determine the consent token for the requested OAuth login.");
            }

            // Third, confirm.
            //
            reqUrl = new UriBuilder(authUrl)
            {
                Path  = "consent",
                Query = null
            }.Uri.AbsoluteUri;

            formData = new Dictionary<string, string>(1);

            formData.AddSafe(owner, executionOptions, "ConsentToken", consentToken);

            postData  = StringifyFormat.JoinNull("&", formData.Select(a => a.Key + "=" + a.Value.UrlEncodeSafe(owner, executionOptions)));
            postBytes = System.Text.Encoding.UTF8.GetBytes(postData);

            ValidateUrl(owner, executionOptions, reqUrl);

            httpWebRequest = HttpHelper.GetHttpPostWebRequest(owner, executionOptions,
                Manager,
                reqUrl,
                null,
                null,
                HttpPostTimeoutMs,
                HttpPostTimeoutMaxOnRetryMs,
                HttpTimeoutSeconds,
                false,
                null,
                "POST",
                null,
                false, true);

            httpWebRequest.Referer = authUrl;

            httpWebRequest.ContentLength = postBytes.Length;
            httpWebRequest.ContentType  = "application/x-www-form-urlencoded";
            httpWebRequest.Method = "POST";

            httpWebRequest.CookieContainer = cookieContainer;

            using (var postStream = httpWebRequest.GetRequestStream())
            {
                postStream.Write(postBytes, 0, postBytes.Length);
            }

            try
            {
                pageData = ReadDataFromSocketsWebService(owner, executionOptions,
                    sqlExecutionStep,
                    httpWebRequest,
                    providerName,
                    "LogOnLoketNlRestConsent",
                    false,
                    out newLocationUrl);
            }
            catch (WebException webExc) when (    webExc.Response is HttpWebResponse webResponse
                                              && webResponse.StatusCode == HttpStatusCode.BadRequest)
            {
                newLocationUrl = webResponse.ResponseUri.AbsoluteUri;

                pageData = HttpHelper.TryGetPayloadFromHttpWebResponse(owner, executionOptions, webResponse) ?.Payload;
            }
            catch (WebException webExc)
            {
                try
                {
                    newLocationUrl = webExc.Response?.ResponseUri?.AbsoluteUri;
                }
                catch (Exception)
                {
                    newLocationUrl = null;
                }

                // When the consent response arrives as a 303 exception, the redirect target is
                // taken from the Location header, because the code parameter lives there and not
                // in the response URI. Any other status, or an exception without an HTTP response,
                // is logged and rethrown.
                if (webExc.Response is HttpWebResponse res1)
                {
                    if (   HttpHelper.GetHttpGetWebResponseStatusCode(owner, executionOptions, res1, true) == HttpStatusCode.RedirectMethod)
                    {
                        newLocationUrl = res1.Headers[HeaderNames.Location];
                        pageData = HttpHelper.TryGetPayloadFromHttpWebResponse(owner, executionOptions, res1)
                            ?.Payload;
                    }
                    else
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, $"Suppressing web error when logging on: {webExc}", "itgenobr221",
                            loggingLevel: LoggingLevel.Warning, LoggingTags: LoggingTags.OAuthTags, providerName: providerName);

                        throw;
                    }
                }
                else
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Suppressing web error when logging on: {webExc}", "itgenobr252",
                        loggingLevel: LoggingLevel.Warning, LoggingTags: LoggingTags.OAuthTags, providerName: providerName);

                    throw;
                }
            }
            catch (IOException ioExc)
            {

                DraritixTrace.WriteLine(owner, executionOptions, $"Suppressing I/O error when logging on: {ioExc}", "itgenobr222",
                    loggingLevel: LoggingLevel.Warning, LoggingTags: LoggingTags.OAuthTags, providerName: providerName);


                throw;
            }
            
            DraritixTrace.WriteLine(owner, executionOptions, $"Currently navigated to '{HttpHelper.AnonymizeUrl(owner, executionOptions, newLocationUrl, false)}'", "itgenobr223",
                loggingLevel: LoggingLevel.Debug, LoggingTags: LoggingTags.OAuthTags, providerName: providerName);

            // Without a final URL there is no query to read the code from.
            if (string.IsNullOrEmpty(newLocationUrl))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenobr307", "Missing response URL.");
            }
            
            // The Uri constructor throws on a relative Location value. The outer catch tags that
            // exception like any other.
            Uri responseCardPickerUri = new Uri(newLocationUrl);

            // ResponseQueryParameter names the parameter to read. For example, if it is "code",
            // the query ?code=abc&state=x yields "abc".
            string code = HttpHelper.ParseQueryString(owner, executionOptions, responseCardPickerUri.Query) [responseType.ResponseQueryParameter];

            if (!string.IsNullOrEmpty(code))
            {
                // Records the consent URL, client ID and extracted code as an OAuth flow event
                // before the token is built.
                OAuthFlowEvents.RegisterEvent(owner, executionOptions, this, "itgenobr062", "Extracted Loket.nl code from URL.", reqUrl, clientId, null, code);

                return new OAuthToken(owner, executionOptions, code,
                    OAuthTokenType.AuthorizationCode, null, clientId, null, oauthInfo?.RedirectUrl, this);
            }

            return null;
        }
        catch (Exception exc)
        {
            // Attaches the provider name to the exception's Data. The bare throw keeps the
            // original stack trace.
            exc.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oauthprovider-provider", providerName);

            throw;
        }
    }
}
