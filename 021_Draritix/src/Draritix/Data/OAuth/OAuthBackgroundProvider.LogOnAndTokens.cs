/*
 * Performs non-interactive logon steps for OAuth providers by reading HTML pages and posting their
 * forms back with a shared cookie container. For Exact Online, CompleteLogOnWithTotpAndConsent
 * continues from a page already reached: it fills and posts a TOTP form if the page has one,
 * checks the result for a logon error, posts an approval if a consent form appears, and checks
 * again. It updates the payload and the ref url after each post. GetFormSecurityFields supplies
 * the anti-forgery fields that both posts start from. The Dynamics CRM and Microsoft Graph token
 * methods always throw, while the StackExchange method signs in with a GET and a credential POST
 * and reads the access token from the final redirect URL. Every catch adds context to the
 * exception's Data and rethrows.
 */
using Draritix.Basics;
using Draritix.Data.Providers.ExactOnline;

using System;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;
using System.Text;
using System.Net;
using System.IO;
using System.Globalization;

namespace Draritix.Data.OAuth
{
    /// <summary>
    /// OAuth background provider. 
    /// </summary>
    public partial class OAuthBackgroundProvider : GenericServiceDataProvider, IOAuthProvider, IBasicProviderInfo
    {
        /// <summary>
        /// Expects responsePayload and url to describe the page the caller has just reached, and
        /// cookieContainer to hold the session cookies from earlier steps, since both posts go to
        /// logOnUrl and rely on that session. The method returns nothing. It fails by throwing, and
        /// on return url holds the last page reached.
        /// </summary>
        private void CompleteLogOnWithTotpAndConsent(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string procedureId, string responsePayload, OAuthInformation oauthInfo, Credentials credentials, int maxRetries, string logOnUrl, CookieContainer cookieContainer, ref string url)
        {
            // The correlation id procedureId ties this trace line to the other traces of the same
            // logon attempt.
            DraritixTrace.WriteLine(
                owner, executionOptions, $"Currently navigated to '{HttpHelper.AnonymizeUrl(owner, executionOptions, url, false)}'.", "itgenobr151", null, null, null, null, LoggingLevel.Debug, LoggingTags.OAuthTags,
                correlationId: procedureId);

            // The TOTP post and the consent post share this variable. It stays null when neither
            // form is present.
            HttpWebRequest webRequest = null;

            // The TOTP branch is chosen only when the raw HTML contains this field name. A null
            // payload, or a page without the field, skips straight to the error check, so logons
            // that ask for no code pass through.
            if (responsePayload != null && responsePayload.Contains("ResponseTokenTotp$Key"))
            { // TOTP with secret / authenticator app.
                // Called with the step name "totp" before the form is filled. The consent branch
                // makes the same call with "consent".
                DivertOAuthTraceDuringAuthenticationEvents(owner, executionOptions, sqlExecutionStep, false, "totp");

                // Hidden input values arrive HTML-entity-encoded in the page, so the value is
                // decoded before it is posted back as "_Division_", where it will be URL-encoded
                // instead.
                string divisionTotp = WebUtility.HtmlDecode(HttpHelper.GetHiddenInputValueById(owner, executionOptions, responsePayload, "_Division_"));

                // A configured TOTP password takes precedence. A code is generated from the secret
                // only when no password is set.
                var password = oauthInfo.TotpPassword;

                if (string.IsNullOrEmpty(password))
                {
                    var key = oauthInfo.TotpSecret;

                    DraritixTrace.WriteLine(
                        owner, executionOptions, $"Log on to Exact Online with TOTP form for user '{credentials.UserLogOnCode}'.", "itgenobr162", null, null, null, null, LoggingLevel.Debug, LoggingTags.OAuthTags,
                        correlationId: procedureId);

                    // With neither a password nor a secret, a ValidationException names the user's
                    // logon code, and no request is sent.
                    if (string.IsNullOrEmpty(key))
                    {
                        throw new ValidationException(
                            owner,
                            executionOptions,
                            "itgenobr028",
                            StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_obr028_user_message_par1"), credentials.UserLogOnCode),
                            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_obr028_hint"));
                    }

                    // Generates the code from the secret with a 30-second time step, 6 digits and
                    // SHA1 hashing. The value changes every 30 seconds, so it is computed right
                    // before the form is posted.
                    password =
                        TimebasedOnetimePasswordGenerator.GetOneTimePassword(
                            owner,
                            executionOptions,
                            key,
                            30,
                            6,
                            bmr,
                            "SHA1"
                            );

                }

                // Starts from the anti-forgery fields of the current page and then adds the TOTP
                // form's own fields. GetFormSecurityFields throws if the page has neither token
                // kind.
                var formSecurityTotp = GetFormSecurityFields(owner, executionOptions, sqlExecutionStep, responsePayload);
                formSecurityTotp.AddSafe(owner, executionOptions, "_Division_", divisionTotp);
                formSecurityTotp.AddSafe(owner, executionOptions, "Attempts", "0");
                formSecurityTotp.AddSafe(owner, executionOptions, "Action", "0");
                formSecurityTotp.AddSafe(owner, executionOptions, "ResponseTokenTotp$Key", password);
                formSecurityTotp.AddSafe(owner, executionOptions, "LoginButton", "Login");

                // Builds the x-www-form-urlencoded body by URL-encoding each key and value and
                // joining the pairs with "&". For example, Attempts=0 and Action=0 become
                // "Attempts=0&Action=0", in the dictionary's enumeration order.
                var query = StringifyFormat.JoinNull("&", formSecurityTotp.Select(pair => $"{HttpHelper.UrlEncode(owner, executionOptions, pair.Key, false)}={HttpHelper.UrlEncode(owner, executionOptions, pair.Value, false)}"));

                this.ValidateUrl(owner, executionOptions, logOnUrl);

                // The event tells listeners that a verification-code step is under way. It carries
                // the translated action name, the provider name and the data container alias, and
                // it fires after the code is known and before the post.
                var eventContext =
                    new EventContext()
                    {
                        ActionName = Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_provide_totp_verification_code_dot"),
                        ProviderName = oauthInfo.ProviderName,
                        DataContainerAlias = oauthInfo.Alias
                    };

                this.Manager.FireEvent(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    "itgenobr301",
                    EventType.TotpProvideVerificationCode,
                    eventContext,
                    null);

                // Builds a POST with the provider's normal and retry timeouts and the caller's
                // retry limit, with no extra headers and no proxy servlet.
                webRequest =
                    HttpHelper.GetHttpPostWebRequest(
                        owner,
                        executionOptions,
                        this.Manager,
                        logOnUrl,
                        null,  // logInformation, // Some context information for logging purposes.
                        null,  // headers, // Optional specific headers to set.
                        this.HttpPostTimeoutMs, // httpPostTimeout, // The timeout value for an action.
                        this.HttpPostTimeoutMaxOnRetryMs, // httpPostTimeoutMaxOnRetry, // The timeout used when retrying.
                        maxRetries, // maxRetries, // The maximum retries on an failing action to prevent endless loops on errors.
                        false, // useDefaultCredentialsOnProxy, // True if use specific specified default credentials for the proxy server, otherwise use regular values.
                        null  // proxyServletUrl // The URL of a servlet to proxy the HTTP request and response.  
                        );

                // Reusing the caller's cookies lets the server tie this post to the session opened
                // on the earlier pages.
                webRequest.CookieContainer = cookieContainer;
                webRequest.ContentType = "application/x-www-form-urlencoded; charset=utf-8";
                webRequest.UserAgent = HttpHelper.GetDraritixProductUserAgent(owner, executionOptions);
                // Following redirects means the page read below is the one reached after the
                // server's redirects, and url becomes that final address.
                webRequest.AllowAutoRedirect = true;

                byte[] byteDataTotp = Encoding.UTF8.GetBytes(query);

                // The length is the UTF-8 byte count rather than the string length, because
                // non-ASCII characters take more than one byte. It must be set before
                // GetRequestStream is called.
                webRequest.ContentLength = byteDataTotp.Length;

                using (Stream stream = webRequest.GetRequestStream())
                {
                    stream.Write(byteDataTotp, 0, byteDataTotp.Length);
                }

                {
                    try
                    {
                        // Reads the next page and sets url to where the request ended.
                        responsePayload = ReadDataFromSocketsWebService(owner, executionOptions, sqlExecutionStep, webRequest, procedureId, "LogOnEolMFAOld", false, out url);
                    }
                    catch (WebException exception) when (exception.Response is HttpWebResponse exceptionResponse)
                    {
                        // A 400 still allows navigating to the next page to get the diagnostic.
                        var status1 = HttpHelper.GetHttpGetWebResponseStatusCode(owner, executionOptions, exceptionResponse, true);

                        // Only a 400 is tolerated: its address and body are taken as the next
                        // page, so the error check below can report the server's message. Any
                        // other status is rethrown with its stack, and a WebException without a
                        // response is not caught by the filter at all.
                        if (status1 == HttpStatusCode.BadRequest)
                        {
                            // A missing ResponseUri leaves url null.
                            url = exceptionResponse.ResponseUri?.AbsoluteUri;

                            // If no payload can be read, responsePayload becomes null, and the
                            // error check then runs on null.
                            responsePayload = HttpHelper.TryGetPayloadFromHttpWebResponse(owner, executionOptions, exceptionResponse)?.Payload;
                        }
                        else
                        {
                            throw;
                        }
                    }
                }
            }

            // Runs whether or not the TOTP branch ran. Item1 is an error id and Item2 a message,
            // and only a non-empty message counts as a failure.
            var loginErrorEmail = EolUtility.GetLoginPageErrorMessage(owner, executionOptions, responsePayload);
            {
                var id = loginErrorEmail.Item1;
                var message = loginErrorEmail.Item2;

                if (!string.IsNullOrEmpty(message))
                {
                    // Falls back to a fixed id when the page gives a message without an id.
                    id = string.IsNullOrEmpty(id) ? "itgenobr109" : id;

                    throw new DraritixSqlException(owner, executionOptions, id, message);
                }

                // Unlike the other trace lines in this method, this one goes through the
                // sensitive-line writer and carries no correlation id.
                DraritixTrace.WriteSensitiveLine(
                    owner, executionOptions, $"Currently navigated to '{HttpHelper.AnonymizeUrl(owner, executionOptions, url, false)}'.", "itgenobr175");

                // Detects the consent form by this exact markup. Any difference in attributes or
                // spacing skips the approval, and the else branch only logs.
                if (responsePayload != null && responsePayload.Contains("<div id=\"ConsentForm\">"))
                {
                    DraritixTrace.WriteLine(
                        owner, executionOptions, "Auto approve the consent form.", "itgenobr152", null, null, null, null, LoggingLevel.Debug, LoggingTags.OAuthTags, correlationId:
                        procedureId);

                    DivertOAuthTraceDuringAuthenticationEvents(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        false,
                        "consent"
                    );

                    // Reads fresh security fields from the consent page itself rather than reusing
                    // those from the TOTP page.
                    var formConsent = GetFormSecurityFields(owner, executionOptions, sqlExecutionStep, responsePayload);

                    // The added fields mimic pressing the allow button with both terms checkboxes
                    // set to "on" and PermitCompanyType 1. The "_chk" companions are posted empty.
                    formConsent.AddSafe(owner, executionOptions, "AllowButton", "Toestaan");
                    formConsent.AddSafe(owner, executionOptions, "Attempts", "0");
                    formConsent.AddSafe(owner, executionOptions, "Action", "0");
                    formConsent.AddSafe(owner, executionOptions, "ApproveAppCenterTermsAndConditions", "on");
                    formConsent.AddSafe(owner, executionOptions, "ApproveAppCenterTermsAndConditions_chk", "");
                    formConsent.AddSafe(owner, executionOptions, "ApproveAppTermsAndConditions", "on");
                    formConsent.AddSafe(owner, executionOptions, "ApproveAppTermsAndConditions_chk", "");
                    formConsent.AddSafe(owner, executionOptions, "PermitCompanyType", "1");

                    var queryConsent = StringifyFormat.JoinNull("&", formConsent.Select(pair => $"{HttpHelper.UrlEncode(owner, executionOptions, pair.Key, false)}={HttpHelper.UrlEncode(owner, executionOptions, pair.Value, false)}"));

                    // Like the TOTP form, the consent form is posted to logOnUrl, not to the
                    // current url.
                    this.ValidateUrl(owner, executionOptions, logOnUrl);

                    webRequest =
                        HttpHelper.GetHttpPostWebRequest(
                            owner,
                            executionOptions,
                            this.Manager,
                            logOnUrl,
                            null,  // logInformation, // Some context information for logging purposes.
                            null,  // headers, // Optional specific headers to set.
                            this.HttpPostTimeoutMs, // httpPostTimeout, // The timeout value for an action.
                            this.HttpPostTimeoutMaxOnRetryMs, // httpPostTimeoutMaxOnRetry, // The timeout used when retrying.
                            maxRetries, // maxRetries, // The maximum retries on an failing action to prevent endless loops on errors.
                            false, // useDefaultCredentialsOnProxy, // True if use specific specified default credentials for the proxy server, otherwise use regular values.
                            null  // proxyServletUrl // The URL of a servlet to proxy the HTTP request and response.  
                            );

                    webRequest.CookieContainer = cookieContainer;
                    webRequest.ContentType = "application/x-www-form-urlencoded; charset=utf-8";
                    webRequest.UserAgent = HttpHelper.GetDraritixProductUserAgent(owner, executionOptions);
                    webRequest.AllowAutoRedirect = true;

                    {
                        var dataFormConsent = Encoding.UTF8.GetBytes(queryConsent);

                        webRequest.ContentLength = dataFormConsent.Length;

                        using (var stream = webRequest.GetRequestStream())
                        {
                            stream.Write(dataFormConsent, 0, dataFormConsent.Length);
                        }
                    }

                    // Unlike the TOTP post, there is no 400 handling here, so any WebException
                    // propagates to the caller.
                    responsePayload = ReadDataFromSocketsWebService(owner, executionOptions, sqlExecutionStep, webRequest, procedureId, "LogOnEolOEI", false, out url);

                    DraritixTrace.WriteLine(
                        owner, executionOptions, "Auto-approved the Exact Online app consent form.", "itgenobr163", null, null, null, null, LoggingLevel.Debug, LoggingTags.OAuthTags,
                        correlationId: procedureId
                    );

                    DraritixTrace.WriteLine(
                        owner, executionOptions, $"Currently navigated after consent to '{HttpHelper.AnonymizeUrl(owner, executionOptions, url, false)}'", "itgenobr153", null, null, null, null, LoggingLevel.Debug, LoggingTags.OAuthTags,
                        correlationId: procedureId
                    );
                }
                else
                {
                    DraritixTrace.WriteLine(
                        owner, executionOptions, $"Currently navigated without consent to '{HttpHelper.AnonymizeUrl(owner, executionOptions, url, false)}'", "itgenobr164", null, null, null, null, LoggingLevel.Debug, LoggingTags.OAuthTags,
                        correlationId: procedureId
                    );
                }

                // Checks the page reached after consent, or the same page again when no consent
                // form appeared. No fallback id is applied here, so consentId may be empty when it
                // is thrown.
                loginErrorEmail = EolUtility.GetLoginPageErrorMessage(owner, executionOptions, responsePayload);
                {
                    var consentId = loginErrorEmail.Item1;
                    var consentMessage = loginErrorEmail.Item2;

                    if (!string.IsNullOrEmpty(consentMessage))
                    {
                        throw new DraritixSqlException(owner, executionOptions, consentId, consentMessage);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the anti-forgery fields to echo back in a form post. Null or empty input gives
        /// an empty dictionary. A page with a "__RequestVerificationToken" input gives a one-entry
        /// dictionary. Otherwise a "CSRFToken" input gives four entries: the token plus the
        /// view-state and event-validation fields. A page with neither throws.
        /// </summary>
        private Dictionary<string, string> GetFormSecurityFields(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string payload)
        {
            try
            {
                if (string.IsNullOrEmpty(payload))
                {
                    return new Dictionary<string, string>(0);
                }

                string csrf = HttpHelper.GetHiddenInputValueByName(owner, executionOptions, payload, "__RequestVerificationToken");
                // The lookup helper returns the whole payload when the field is absent, hence the
                // comparison with payload in addition to the empty check.
                if (!string.IsNullOrEmpty(csrf) && csrf != payload) // when not found, the payload is returned
                {
                    // Tokens shorter than 140 characters are rejected. For example, a
                    // 100-character token throws "Incorrect CSRF token length 100."
                    if (csrf.Length < 140)
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgenobr330", $"Incorrect CSRF token length {csrf.Length:N0}.");
                    }

                    var formSecurityzzz = new Dictionary<string, string>();

                    formSecurityzzz.AddSafe(owner, executionOptions, "__RequestVerificationToken", csrf);

                    return formSecurityzzz;
                }

                csrf = HttpHelper.GetHiddenInputValueById(owner, executionOptions, payload, "CSRFToken");
                if (!string.IsNullOrEmpty(csrf) && csrf != payload) // when not found, the payload is returned
                {
                    // These three hidden fields are read by id and posted back next to the CSRF
                    // token.
                    string viewState = HttpHelper.GetHiddenInputValueById(owner, executionOptions, payload, "__VIEWSTATE");

                    string viewStateGenerator = HttpHelper.GetHiddenInputValueById(owner, executionOptions, payload, "__VIEWSTATEGENERATOR");

                    string eventValidation = HttpHelper.GetHiddenInputValueById(owner, executionOptions, payload, "__EVENTVALIDATION");

                    var formSecurity = new Dictionary<string, string>();

                    formSecurity.AddSafe(owner, executionOptions, "CSRFToken", csrf);
                    formSecurity.AddSafe(owner, executionOptions, "__VIEWSTATE", viewState);
                    formSecurity.AddSafe(owner, executionOptions, "__VIEWSTATEGENERATOR", viewStateGenerator);
                    formSecurity.AddSafe(owner, executionOptions, "__EVENTVALIDATION", eventValidation);

                    return formSecurity;
                }

                // Reached when neither token kind is found. The catch below still attaches the
                // payload.
                throw new DraritixSqlException(owner, executionOptions, "itgenobr113", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_obr113_msg"));
            }
            catch (Exception e)
            {
                // Attaches up to 1024 characters of the page to the exception's Data, shortened
                // with an ellipsis, so the failing page can be inspected. AddOrKeep leaves an
                // existing entry in place, and the rethrow keeps the original stack. This covers
                // helper failures as well as the exceptions thrown above.
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oauthprovider-form-security-payload", payload?.CutOutWithEllipsis(1024));

                throw;
            }
        }

        /// <summary>
        /// Get OAuth token for Dynamics CRM.
        /// </summary>
        [Obfuscation(Feature = "renaming", Exclude = true)]
        private OAuthToken GetOAuthAccessTokenForDynamicsCrm(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SerializableDatabase database,
            DataContainer dataContainer, string providerName, OAuthInformation oauthInfo, Credentials credentials)
        {
            // Every call ends in the itgenobr020 exception, and the catch adds the provider name
            // before rethrowing.
            try
            {
                const string openIdUrlTemplate = "https://login.microsoftonline.com/{0}/v2.0/.well-known/openid-configuration";
                string tenant = "draritix.onmicrosoft.com";

                var url = string.Format(CultureInfo.InvariantCulture, openIdUrlTemplate, tenant);

                throw new DraritixSystemException(owner, executionOptions, "itgenobr020",
                    "Microsoft Dynamics CRM doesn't support ADAL v3 with client authentication any more.");
            }
            catch (Exception e)
            {
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oauthprovider-provider", providerName);

                throw;
            }
        }

        /// <summary>
        /// Get OAuth token for Microsoft Graph.
        /// </summary>
        [Obfuscation(Feature = "renaming", Exclude = true)]
        private OAuthToken GetOAuthAccessTokenForMicrosoftGraph(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SerializableDatabase database,
            DataContainer dataContainer, string providerName, OAuthInformation oauthInfo, Credentials credentials)
        {
            // Always throws itgenobr006. The catch tags the exception with the provider name.
            try
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenobr006",
                    "Background retrieval of OAuth token for Microsoft Graph is not supported.");
            }
            catch (Exception e)
            {
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oauthprovider-provider", providerName);

                throw;
            }
        }

        /// <summary>
        /// Get OAuth token for StackExchange.
        /// </summary>
        /// <see href="https://developerfeedback.stackexchange.com/questions/5570/revive-oauth-implicit-flow"/>
        [Obfuscation(Feature = "renaming", Exclude = true)]
        private OAuthToken GetOAuthAccessTokenForStackExchange(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SerializableDatabase database,
            DataContainer dataContainer, string providerName, OAuthInformation oauthInfo, Credentials credentials)
        {
            // Signs in to StackExchange in three steps: a GET of the authentication URL to collect
            // cookies and the "fkey" value, a POST of the credentials to the login page, and a
            // read of the token from the address the redirects end at.
            try
            {
                // https://api.stackexchange.com/docs/write-authentication#implicit&route=get-authenticate-oauth
                var authenticationUrl = oauthInfo.AuthenticationUrl;

                var clientId = oauthInfo.ClientId;
                var responseType = oauthInfo.ResponseType;

                // Each request in this flow gets a single retry.
                const int maxRetries = 1;

                // A new container per call carries the GET's cookies into the POST without sharing
                // sessions between calls.
                CookieContainer cookieContainer = new CookieContainer();

                {
                    this.ValidateUrl(owner, executionOptions, authenticationUrl);

                    var webRequestForResponse =
                        HttpHelper.GetHttpGetWebRequest(
                            owner,
                            executionOptions,
                            this.Manager,
                            authenticationUrl,
                            null,  // logInformation, // Some context information for logging purposes.
                            null,  // headers, // Optional specific headers to set.
                            this.HttpPostTimeoutMs, // httpPostTimeout, // The timeout value for an action.
                            this.HttpPostTimeoutMaxOnRetryMs, // httpPostTimeoutMaxOnRetry, // The timeout used when retrying.
                            maxRetries, // maxRetries, // The maximum retries on an failing action to prevent endless loops on errors.
                            false, // useDefaultCredentialsOnProxy, // True if use specific specified default credentials for the proxy server, otherwise use regular values.
                            null  // proxyServletUrl // The URL of a servlet to proxy the HTTP request and response.  
                        );

                    webRequestForResponse.CookieContainer = cookieContainer;

                    // Passes no correlation id or label, and discards the final URL.
                    var response = ReadDataFromSocketsWebService(owner, executionOptions, sqlExecutionStep, webRequestForResponse, null, null, false, out _);

                    // An empty first page stops the flow, because the "fkey" value cannot be read
                    // from it.
                    if (string.IsNullOrEmpty(response))
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgenobr011",
                            "The redirect URL for StackExchange OpenID is not available.");
                    }

                    // The hidden "fkey" value from the first page is posted back together with the
                    // credentials.
                    var formSecurityId = HttpHelper.GetHiddenInputValueById(owner, executionOptions, response, "fkey");

                    // The authentication URL is passed URL-encoded as returnurl, so after signing
                    // in the site redirects back into the authentication flow.
                    var redirectUrl = "https://stackoverflow.com/users/login?returnurl=" + HttpHelper.UrlEncode(owner, executionOptions, authenticationUrl, false);

                    this.ValidateUrl(owner, executionOptions, redirectUrl);

                    var webRequest =
                        HttpHelper.GetHttpPostWebRequest(
                            owner,
                            executionOptions,
                            this.Manager,
                            redirectUrl,
                            null,  // logInformation, // Some context information for logging purposes.
                            null,  // headers, // Optional specific headers to set.
                            this.HttpPostTimeoutMs, // httpPostTimeout, // The timeout value for an action.
                            this.HttpPostTimeoutMaxOnRetryMs, // httpPostTimeoutMaxOnRetry, // The timeout used when retrying.
                            maxRetries, // maxRetries,
                            false, // useDefaultCredentialsOnProxy, // True if use specific specified default credentials for the proxy server, otherwise use regular values.
                            null  // proxyServletUrl // The URL of a servlet to proxy the HTTP request and response.  
                        );

                    var postData = new Dictionary<string, string>(3);

                    // Null credentials give null email and password values, through the
                    // null-conditional access.
                    postData.AddSafe(owner, executionOptions, "email", credentials?.UserLogOnCode);
                    postData.AddSafe(owner, executionOptions, "password", credentials?.Password);
                    postData.AddSafe(owner, executionOptions, "fkey", formSecurityId);

                    var stringData = StringifyFormat.JoinNull("&", postData.Select(pair => $"{HttpHelper.UrlEncode(owner, executionOptions, pair.Key, false)}={HttpHelper.UrlEncode(owner, executionOptions, pair.Value, false)}"));

                    byte[] byteData = Encoding.UTF8.GetBytes(stringData);

                    webRequest.ContentLength = byteData.Length;
                    webRequest.ContentType = "application/x-www-form-urlencoded";
                    webRequest.Method = "POST";
                    webRequest.CookieContainer = cookieContainer;

                    using (Stream stream = webRequest.GetRequestStream())
                    {
                        stream.Write(byteData, 0, byteData.Length);
                    }

                    // HttpWebRequest follows redirects by default, so ResponseUri below is the
                    // final address. A non-success status throws a WebException, which the outer
                    // catch tags and rethrows.
                    var webResponse = (HttpWebResponse)webRequest.GetResponse();

                    if (string.IsNullOrEmpty(HttpHelper.TryGetPayloadFromHttpWebResponse(owner, executionOptions, webResponse)?.Payload))
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgenobr008",
                            "Cannot retrieve an OAuth token, because the OpenID provider returns an empty result.");
                    }

                    string absoluteCallbackUrl = webResponse.ResponseUri.AbsoluteUri;

                    // "nocaptcha" in the final address means the site asked for human
                    // verification, and the flow stops rather than continuing.
                    if (absoluteCallbackUrl.Contains("nocaptcha"))
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgenobr029",
                            "Cannot retrieve an OAuth token, human verification requested.");
                    }

                    // The whole callback URL is parsed as a query string. Because the token sits
                    // after "#", it is looked up under the redirect address followed by
                    // "#access_token" rather than under "access_token" alone.
                    var queryParameters = HttpHelper.DataAsUrlQueryStringToDictionary(owner, executionOptions, absoluteCallbackUrl);

                    if (!queryParameters.TryGetValue("https://stackexchangeclientredirect.draritix.com/#access_token", out object accessTokenObject))
                    {
                        // If no token is found, typically because sign-in did not reach the
                        // redirect, a translated validation message is thrown.
                        throw new ValidationException(
                            owner,
                            executionOptions,
                            "itgenobr010",
                            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_obr010_user_message"));
                    }

                    // The token value is converted to a string. The expiry stays null, so the
                    // returned token has no known expiry time.
                    var accessCode = DataUtility.ConvertToString(owner, executionOptions, accessTokenObject);
                    DateTime? expiresAt = null;

                    // Records the extraction with the callback URL, the client id and the access
                    // code.
                    OAuthFlowEvents.RegisterEvent(owner, executionOptions, this, "itgenobr034",
                        "Extracted StackExchange access code from URL parameter.", absoluteCallbackUrl, clientId, null,
                        accessCode, null, null);

                    // Wraps the value as an access token together with the client id, the
                    // configured redirect URL, this provider, and every parsed query parameter, so
                    // later steps can read the other values from the callback.
                    return
                        new OAuthToken(
                            owner,
                            executionOptions,
                            accessCode,
                            OAuthTokenType.AccessToken,
                            expiresAt,
                            clientId,
                            null,
                            oauthInfo?.RedirectUrl,
                            this,
                            queryParameters
                        );
                }
            }
            catch (Exception e)
            {
                // Tags any failure in this flow with the provider name and rethrows it with its
                // original stack.
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oauthprovider-provider", providerName);

                throw;
            }
        }
    }
}
