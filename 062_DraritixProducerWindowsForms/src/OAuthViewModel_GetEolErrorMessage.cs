/*
 * Classifies the page shown in the OAuth window for DocumentLoaded, returning an error code, an
 * error message and eleven flags, the last six in a nested tuple. How it decides depends on
 * ProviderName. ExactOnline providers inspect page elements and HTML through EolUtility. Facebook
 * and PipeDrive read their own query parameters, while MicrosoftGraph and DynamicsCrm merge
 * fragment and query. A listed group reads only error_message and error_code, and any other
 * provider throws. FacebookError maps the JSON that Facebook's error element holds.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Windows.Forms;
using Newtonsoft.Json;
using HttpUtility = System.Web.HttpUtility;

namespace Draritix.Producer.Windows.Forms;

public partial class OAuthViewModel
{
    /// <summary>   An error returned by Facebook. </summary>
    [JsonDocumentationAttribute("An error returned by Facebook's OAuth error element, mirroring its field names.", Title = "Facebook Error")]
    private class FacebookError
    {   
        /// <summary>   The error code. </summary>
        private int _errorCode;
        /// <summary>   The error message. </summary>
        private string? _errorMessage;

        /// <summary> Error code. </summary>
        [JsonDocumentationAttribute("Numeric error code reported by Facebook.")]
        [Newtonsoft.Json.JsonProperty("error_code")]
        [System.Text.Json.Serialization.JsonPropertyName("error_code")]
        public int ErrorCode
        {
            get => _errorCode;
            set => _errorCode = value;
        }

        /// <summary> Error message. </summary>
        [JsonDocumentationAttribute("Human-readable error message reported by Facebook.")]
        [Newtonsoft.Json.JsonProperty("error_message")]
        [System.Text.Json.Serialization.JsonPropertyName("error_message")]
        public string? ErrorMessage
        {
            get => _errorMessage;
            set => _errorMessage = value;
        }
    }

    /// <summary> Get the first expected error out of the HTML string. </summary>
    private async
        Task<(string? errorCode, string? errorMessage, bool isUnknownClientApplication, bool isOffline, bool
            isAuthorizingApplication, bool isAuthenticatingUser, bool isAuthenticationFailed, (bool
                isInvalidOAuthParameters, bool isInvalidCallbackUrl, bool isEmailAddressNotYetVerified, bool isPasswordExpired, bool isUserInactive, 
                bool isLoginMethodNotAvailable)
            )>
        GetEolErrorMessage(GlobalState owner, ExecutionOptions executionOptions, OAuthWindow oauthWindow, string providerName)
    {
        // Every path either returns the tuple or throws. Errors get the provider and configuration
        // attached and are rethrown to DocumentLoaded, whose catch reports them and closes the
        // window.
        try
        {
            // Query and fragment parsing below reads this Url value, not the page contents.
            var currentUrl = Url;
            string? resultErrorMessage = null;
            string? resultErrorCode = null;
            // All flags start false, so a case that sets nothing reports no error.
            bool
                isUnknownClientApplication = false,
                isOffline = false,
                isAuthorizingApplication = false,
                isAuthenticatingUser = false,
                isAuthenticationFailed = false,
                isInvalidOAuthParameters = false,
                isInvalidCallbackUrl = false,
                isEmailAddressNotYetVerified = false,
                isPasswordExpired = false,
                isUserInactive = false,
                isLoginMethodNotAvailable = false;

            // The switch uses the ProviderName property; the providerName argument is used only in
            // the catch.
            switch (ProviderName)
            {
                case "Facebook":
                {
                    // Facebook: error_message and error_code come from the query first. The
                    // element with id error is read as JSON only when the query has no message.
                    var qs = HttpHelper.ParseQueryString(owner, executionOptions, currentUrl.Query);
                    resultErrorMessage = qs["error_message"];
                    resultErrorCode    = qs["error_code"];
                    isAuthorizingApplication = false;
                    isAuthenticatingUser = false;
                    isOffline = false;
                    isUnknownClientApplication = false;
                    isAuthenticationFailed = false;
                    isInvalidOAuthParameters = false;
                    isInvalidCallbackUrl = false;
                    isEmailAddressNotYetVerified = false;
                    isPasswordExpired = false;
                    isUserInactive = false;
                    isLoginMethodNotAvailable = false;

                    if (string.IsNullOrEmpty(resultErrorMessage))
                    {
                        var errorMessage = await
                            oauthWindow
                                .ExecuteJavascript(owner, executionOptions, "var e = document.getElementById('error'); e?.value;", "itgenoam070");

                        if (!string.IsNullOrEmpty(errorMessage))
                        {
                            // A null deserialisation result leaves the message null and the code
                            // an empty string, since interpolating null yields an empty text.
                            var error = JsonConvert.DeserializeObject<FacebookError>(errorMessage);
                            resultErrorMessage = error?.ErrorMessage;
                            resultErrorCode    = $"{error?.ErrorCode}";

                            break;
                        }
                    }
                        
                    break;
                }
                case "ExactOnlineAll":
                case "ExactOnlineRest":
                case "ExactOnline":
                case "ExactOnlineForDraritixBusiness":
                {
                    // Reads the text of ErrorMessages and retries once after 50 ms when it is
                    // empty.
                    var t = await oauthWindow
                        .ExecuteJavascript(owner, executionOptions, "var e = document.getElementById('ErrorMessages'); e?.innerText;", "itgenoam071");

                    if (string.IsNullOrEmpty(t))
                    {
                        await System.Threading.Tasks.Task.Delay(50); //Give the browser time to parse the page.

                        t = await
                            oauthWindow
                                .ExecuteJavascript(owner, executionOptions, "var e = document.getElementById('ErrorMessages'); e?.innerText;", "itgenoam072");
                    }

                    resultErrorMessage = t;

                    // A non-null result for the ResponseToken element clears the message and the
                    // message-based flags, so that page is not treated as an error page.
                    var r = await
                        oauthWindow
                            .ExecuteJavascript(owner, executionOptions, "var e = document.getElementById('ResponseToken'); e;", "itgenoam073");

                    // error_code comes from the Url query in every ExactOnline case, whatever the
                    // page shows.
                    var e = HttpHelper.ParseQueryString(owner, executionOptions, currentUrl.Query);
                    resultErrorCode = e["error_code"];

                    if (r != null)
                    {
                        resultErrorMessage = null;

                        isUnknownClientApplication = false;
                        isInvalidOAuthParameters = false;
                        isEmailAddressNotYetVerified = false;
                        isPasswordExpired = false;
                        isUserInactive = false;
                        isLoginMethodNotAvailable = false;
                    }
                    else if (resultErrorMessage != null)
                    {
                        // Whitespace is trimmed before EolUtility matches the message against each
                        // known condition; each check runs independently, so several flags can be
                        // true at once.
                        resultErrorMessage = resultErrorMessage.TrimAllWhitespaces();

                        isUnknownClientApplication =
                            Draritix.Data.Providers.ExactOnline.EolUtility.IsUnknownClientApplication(
                                owner,
                                executionOptions,
                                resultErrorMessage);

                        isInvalidOAuthParameters =
                            Draritix.Data.Providers.ExactOnline.EolUtility.IsInvalidOAuthParameters(
                                owner,
                                executionOptions,
                                resultErrorMessage);

                        isInvalidCallbackUrl =
                            Draritix.Data.Providers.ExactOnline.EolUtility.IsInvalidCallbackUrl(
                                owner,
                                executionOptions,
                                resultErrorMessage);

                        isEmailAddressNotYetVerified =
                            Draritix.Data.Providers.ExactOnline.EolUtility.IsEmailAddressNotYetVerified(
                                owner,
                                executionOptions,
                                resultErrorMessage);

                        isPasswordExpired =
                            Draritix.Data.Providers.ExactOnline.EolUtility.IsPasswordExpired(
                                owner,
                                executionOptions,
                                resultErrorMessage);

                        isUserInactive =
                            Draritix.Data.Providers.ExactOnline.EolUtility.IsUserInactive(
                                owner,
                                executionOptions,
                                resultErrorMessage);

                        isLoginMethodNotAvailable =
                            Draritix.Data.Providers.ExactOnline.EolUtility.IsLoginMethodNotAvailable(
                                owner,
                                executionOptions,
                                resultErrorMessage);
                    }
                    else
                    {
                        resultErrorMessage = null;

                        isUnknownClientApplication = false;
                        isInvalidOAuthParameters = false;
                        isEmailAddressNotYetVerified = false;
                        isPasswordExpired = false;
                        isUserInactive = false;
                        isLoginMethodNotAvailable = false;
                    }

                    // The HTML checks run only when no message-based terminal condition was found.
                    if (!isUnknownClientApplication && !isInvalidOAuthParameters && !isInvalidCallbackUrl && !isPasswordExpired && !isEmailAddressNotYetVerified && !isUserInactive && !isLoginMethodNotAvailable)
                    {
                        var currentHtmlContentsString = await
                            oauthWindow
                            .GetHtmlContentsAsync(owner, executionOptions);

                        if (!string.IsNullOrEmpty(currentHtmlContentsString))
                        {
                            // Plain substring tests: AllowButton together with DenyButton marks
                            // the authorization page, and PasswordField together with
                            // UserNameField marks the login page shown again.
                            isAuthorizingApplication = currentHtmlContentsString.Contains("AllowButton") && currentHtmlContentsString.Contains("DenyButton");
                            isAuthenticatingUser = currentHtmlContentsString.Contains(EOL_PASSWORD_FIELD_ELEMENT_ID) && currentHtmlContentsString.Contains(EOL_USER_NAME_FIELD_ELEMENT_NAME);
                            
                            // EolUtility judges from the code and the message. Failing that, in
                            // two-step mode the bare AuthenticationFailed code also counts as
                            // failure.
                            if (Draritix.Data.Providers.ExactOnline.EolUtility.IsAuthenticationFailed(
                                    owner,
                                    executionOptions,
                                    resultErrorCode,
                                    resultErrorMessage))
                            {
                                isAuthenticationFailed = true;
                            }
                            else if (_inTwoStepLogin)
                            {
                                isAuthenticationFailed = resultErrorCode == OAUTH_ERROR_CODE_AUTHENTICATION_FAILED;
                            }
                            else
                            {
                                isAuthenticationFailed = false;
                            }

                            // Offline and invalid callback are also judged from the whole HTML.
                            // Overwriting isInvalidCallbackUrl here only replaces false, since
                            // this block requires the message check to have found no invalid
                            // callback.
                            isOffline = Draritix.Data.Providers.ExactOnline.EolUtility.IsOffline(
                                owner,
                                executionOptions,
                                currentHtmlContentsString);
                            isInvalidCallbackUrl =
                                Draritix.Data.Providers.ExactOnline.EolUtility.IsInvalidCallbackUrl(
                                    owner,
                                    executionOptions,
                                    currentHtmlContentsString);
                            break;
                        }

                        // When there is no HTML, the page-level flags fall back to false.
                        isAuthorizingApplication = false;
                        isAuthenticatingUser = false;
                        isOffline = false;
                        isInvalidOAuthParameters = false;
                        isAuthenticationFailed = false;
                    }

                    break;
                }
                case "MicrosoftGraph":
                case "DynamicsCrm":
                    // MicrosoftGraph and DynamicsCrm: fragment and query parameters are joined
                    // into one dictionary, with empty keys dropped. error_description and error
                    // give the message and code, and every flag stays false, so a problem surfaces
                    // only through the message, which DocumentLoaded reports as an unknown error.
                    var parametersOauth = HttpHelper.ParseQueryString(owner, executionOptions, currentUrl.Fragment.TrimStart('#'));
                    var parametersUser  = HttpHelper.ParseQueryString(owner, executionOptions, currentUrl.Query);

                    var parameters =
                        parametersOauth.AllKeys
                        .Where(key => !string.IsNullOrEmpty(key))
                        .Select(key => new { Key = key, Value = parametersOauth[key] })
                        .Concat(
                            parametersUser.AllKeys
                            .Where(key => !string.IsNullOrEmpty(key))
                            .Select(key => new { Key = key, Value = parametersUser[key] }))
                        .ToDictionarySafe(owner, executionOptions, x => x.Key, x => x.Value);

                    parameters.TryGetValue("error_description", out resultErrorMessage);
                    parameters.TryGetValue("error", out resultErrorCode);

                    isOffline = false;
                    isUnknownClientApplication = false;
                    isAuthenticatingUser = false;
                    isAuthorizingApplication = false;
                    isInvalidCallbackUrl = false;
                    isEmailAddressNotYetVerified = false;
                    isPasswordExpired = false;
                    isUserInactive = false;
                    isLoginMethodNotAvailable = false;
                    isAuthenticationFailed = false;
                    isInvalidOAuthParameters = false;
                    break;
                case "VismaNet":
                case "Calendly":
                case "JiraServiceDesk":
                case "LoketNlRest":
                case "Salesforce":
                case "Teamleader":
                case "Confluence":
                case "StackExchange":
                case "Dropbox":
                case "HubSpot":
                case "Fortnox":
                case "PayPal":
                case "GitHub":
                case "GitLab":
                case "JIRA":
                case "Zoom":
                case "VismaEAccounting":
                case "Twinfield":
                case "Minox":
                case "Orbit":
                    // These providers read only error_message and error_code from the query. With
                    // every flag false, a message becomes an unknown-error report in
                    // DocumentLoaded.
                    var qs2 = HttpHelper.ParseQueryString(owner, executionOptions, currentUrl.Query);
                    resultErrorMessage = qs2["error_message"];
                    resultErrorCode = qs2["error_code"];
                    isOffline = false;
                    isUnknownClientApplication = false;
                    isAuthenticatingUser = false;
                    isAuthorizingApplication = false;
                    isInvalidCallbackUrl = false;
                    isEmailAddressNotYetVerified = false;
                    isPasswordExpired = false;
                    isUserInactive = false;
                    isLoginMethodNotAvailable = false;
                    isAuthenticationFailed = false;
                    isInvalidOAuthParameters = false;
                    break;

                case "PipeDrive":
                    var qs3 = HttpHelper.ParseQueryString(owner, executionOptions, currentUrl.Query);
                    // PipeDrive reads error and error_description, falling back to error for the
                    // message. invalid_client sets the unknown-client flag and invalid_request the
                    // invalid-parameters flag, and DocumentLoaded treats both as terminal.
                    resultErrorCode    = qs3["error"];
                    resultErrorMessage = qs3["error_description"] ?? qs3["error"];
                    isOffline = false;
                    isUnknownClientApplication = string.Equals(resultErrorCode, "invalid_client", StringComparison.Ordinal);
                    isAuthenticatingUser = false;
                    isAuthorizingApplication = false;
                    isInvalidCallbackUrl = false;
                    isEmailAddressNotYetVerified = false;
                    isPasswordExpired = false;
                    isUserInactive = false;
                    isLoginMethodNotAvailable = false;
                    isAuthenticationFailed = false;
                    isInvalidOAuthParameters = string.Equals(resultErrorCode, "invalid_request", StringComparison.Ordinal);
                    break;

                default:
                {
                    // Any provider not listed throws itgenoam009, which ends the attempt on its
                    // first counted page.
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgenoam009",
                        $"The error messages for OAuth can not be handled for the provider '{this.ProviderName}'.");
                }
            }

            // This order must match the positional deconstruction in DocumentLoaded.
            return
                (resultErrorCode,
                resultErrorMessage,
                isUnknownClientApplication,
                isOffline,
                isAuthorizingApplication,
                isAuthenticatingUser,
                isAuthenticationFailed,
                (isInvalidOAuthParameters,
                isInvalidCallbackUrl,
                isEmailAddressNotYetVerified,
                isPasswordExpired,
                isUserInactive,
                isLoginMethodNotAvailable)
                );
        }
        catch (Exception ex)
        {
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-oauth-provider", providerName);
            AddExceptionProperties(owner, executionOptions, ex);
            throw;
        }
    }
}
