/*
 * Helpers for DocumentLoaded that fill form fields by running JavaScript in the OAuth window.
 * WaitUntilExrpctedInformationIsPresent polls a One Exact Identity page until its sign-in or
 * verification fields appear, then fills and possibly submits them in one script. It stops when
 * the window closes or DocumentNavigateStart moves the navigation counter past the number captured
 * when the page loaded. The two attribute setters each build a one-line getElementById or
 * getElementsByName script, optionally deferred with setTimeout, and attach diagnostics to errors
 * they rethrow.
 */
using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.ExactOnline;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;
using HttpUtility = System.Web.HttpUtility;

namespace Draritix.Producer.Windows.Forms;

public partial class OAuthViewModel
    {
        #region Parallel Task Control
        /// <summary>
        /// Fills in the One Exact Identity sign-in or verification page once its fields are present.
        /// </summary>
        /// <param name="owner">            Parent owner who owns the execution resources. </param>
        /// <param name="executionOptions"> Options for controlling the execution. </param>
        /// <param name="oauthWindow">      The oauth window. </param>
        /// <param name="navigationNumber"> Number of the navigation for which the document was loaded. </param>
        private async Task WaitUntilExrpctedInformationIsPresent(
            GlobalState owner,
            ExecutionOptions executionOptions,
            OAuthWindow oauthWindow,
            int navigationNumber)
        {
            // The secret is read once, so both the state checks and the code generation below use
            // the same value.
            var totpSecret = this._totpSecret;

            // Nothing is filled when there is no user name, no password and no TOTP secret.
            if (string.IsNullOrEmpty(this._defaultUserName) && string.IsNullOrEmpty(this._defaultPassword) && string.IsNullOrEmpty(totpSecret))
                return;

            // Both the user name and the password must be present before any click, on the sign-in
            // page and the verification page alike.
            var hasCredentials = !string.IsNullOrEmpty(this._defaultUserName)
                       && !string.IsNullOrEmpty(this._defaultPassword);
            // The script returns handled once the window marker is set, signin when signInName,
            // password and next all exist, totp when totpVerificationCode and continue exist, and
            // null otherwise. These ids and strings equal the ONE_EXACT_IDENTITY_*,
            // PASSWORD_ELEMENT_NAME and OAUTH_AUTO_LOGON_* constants.
            var stateScript = "(function () { if (window.draritixAutoLogOnHandled) { return 'handled'; } if (document.getElementById('signInName') && document.getElementById('password') && document.getElementById('next')) { return 'signin'; } if (document.getElementById('totpVerificationCode') && document.getElementById('continue')) { return 'totp'; } return null; })()";

            // A 100 ms pause follows each attempt that finds neither state, so 100 attempts take
            // about ten seconds plus script time.
            for (var attempt = 1; attempt <= OAUTH_AUTO_LOGON_MAX_ATTEMPTS; attempt++)
            {
                if (oauthWindow.IsClosing)
                    return;

                // A changed counter means a newer navigation began after this page loaded, so
                // filling now could write into a different document.
                if (Volatile.Read(ref _documentNavigationStartProxyCounter) != navigationNumber)
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Stop searching the One Exact Identity fields after {attempt - 1:N0} attempt(s), since a newer navigation replaced the document.",
                        "itgenoam091");
                    return;
                }

                var state = await oauthWindow.ExecuteJavascript(owner, executionOptions, stateScript, "itgenoam090");

                // The marker from an earlier fill in this same page means the fields were already
                // handled.
                if (state == OAUTH_AUTO_LOGON_HANDLED)
                    return;

                if (state == OAUTH_AUTO_LOGON_STATE_SIGN_IN)
                {
                    // The sign-in click happens at most once per view model: after _sentUserName
                    // is set, later sign-in pages are still filled but not clicked.
                    var submit = this._autoLogOn && hasCredentials && !this.LastTryAuthenticationFailed && !this._sentUserName;

                    var script = new StringBuilder(256);
                    script.Append("(function () { var userName = document.getElementById('signInName'); var password = document.getElementById('password'); var signIn = document.getElementById('next');");
                    // The marker is set inside the page before filling, so a repeated run in the
                    // same page returns without touching the fields.
                    script.Append(" if (window.draritixAutoLogOnHandled || !userName || !password || !signIn) { return; } window.draritixAutoLogOnHandled = true;");
                    if (!string.IsNullOrEmpty(this._defaultUserName))
                    {
                        var userScript = "userName.value = '" + HttpUtility.JavaScriptStringEncode(this._defaultUserName) + "';";
                        // A forced user name overwrites the field; otherwise the default is
                        // written only when the field is empty. Values are escaped with
                        // JavaScriptStringEncode before being quoted.
                        script.Append(this._forceUserName ? " " + userScript : " if (!userName.value) { " + userScript + " }");
                    }

                    if (!string.IsNullOrEmpty(this._defaultPassword))
                    {
                        // The password field is always overwritten when a default password exists.
                        script.Append(" password.value = '" + HttpUtility.JavaScriptStringEncode(this._defaultPassword) + "';");
                    }

                    if (this._forceUserName)
                    {
                        script.Append(" userName.setAttribute('readonly', 'true');");
                    }

                    if (this._forcePassword)
                    {
                        script.Append(" password.setAttribute('readonly', 'true');");
                    }

                    if (submit)
                    {
                        script.Append(" signIn.click();");
                    }

                    script.Append(" })()");
                    await oauthWindow.ExecuteJavascriptNoResult(owner, executionOptions, script.ToString(), "itgenoam092");

                    // Recorded as sent only when the script included the click.
                    if (submit)
                        this._sentUserName = true;

                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Filled in the One Exact Identity sign-in page after {attempt:N0} attempt(s); submitted: {submit}.",
                        "itgenoam093");
                    return;
                }

                if (state == OAUTH_AUTO_LOGON_STATE_TOTP)
                {
                    // Without a secret, the verification page is left for the user to complete.
                    if (string.IsNullOrEmpty(totpSecret))
                    {
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            "The One Exact Identity verification page is left to the user, since no TOTP secret is available.",
                            "itgenoam097");
                        return;
                    }

                    // _sentPassword limits the verification click to once per view model, in the
                    // same way _sentUserName limits sign-in.
                    var submit = this._autoLogOn && hasCredentials && !this.LastTryAuthenticationFailed && !this._sentPassword;
                    var totpCode = TimebasedOnetimePasswordGenerator.GetOneTimePassword(
                        owner,
                        executionOptions,
                        totpSecret,
                        30,
                        6,
                        null,
                        "SHA1");

                    // Writes the code and clicks continue only when submitting. The marker check
                    // stops a second fill within the same page.
                    var script = "(function () { var code = document.getElementById('totpVerificationCode'); var verify = document.getElementById('continue'); if (window.draritixAutoLogOnHandled || !code || !verify) { return; } window.draritixAutoLogOnHandled = true; code.value = '" + HttpUtility.JavaScriptStringEncode(totpCode) + "';" + (submit ? " verify.click();" : null) + " })()";

                    await oauthWindow.ExecuteJavascriptNoResult(owner, executionOptions, script, "itgenoam094");

                    if (submit)
                        this._sentPassword = true;

                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Filled in the One Exact Identity verification page after {attempt:N0} attempt(s); submitted: {submit}.",
                        "itgenoam095");
                    return;
                }

                await Task.Delay(OAUTH_AUTO_LOGON_POLL_INTERVAL_MS);
            }

            // Reached only after all attempts failed; 100 × 100 puts 10,000 ms in the message.
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"No One Exact Identity sign-in or verification fields found within {OAUTH_AUTO_LOGON_POLL_INTERVAL_MS * OAUTH_AUTO_LOGON_MAX_ATTEMPTS:N0} ms.",
                "itgenoam096");
        }
        #endregion Parallel Task Control

        /// <summary> Sets control key attribute. </summary>
        /// <param name="owner">            Parent owner who owns the execution resources. </param>
        /// <param name="executionOptions"> Options for controlling the execution. </param>
        /// <param name="oauthWindow">      The oauth window. </param>
        /// <param name="elementId">        Identifier for the element. </param>
        /// <param name="attributeName">    Name of the controlling attribute. </param>
        /// <param name="attributeValue">   The controlling attribute value. </param>
        /// <param name="timeOutMs">        (Optional) the time out in ms. </param>
        private async Task SetControlKeyAttribute(
            GlobalState      owner, ExecutionOptions executionOptions, OAuthWindow oauthWindow,
            string? elementId, string? attributeName, string? attributeValue, int timeOutMs=0)
        {
            try
            {
                // A null or empty value becomes the JavaScript literal null; any other value is
                // escaped and single-quoted. The attribute name and element id are placed between
                // quotes without escaping.
                var jsAttributeValue = string.IsNullOrEmpty(attributeValue) ?
                    "null" :
                    "'" + HttpUtility.JavaScriptStringEncode(attributeValue) + "'";
                var jsAttributeName = "'" + attributeName + "'";
                var jsElementName   = "'" + elementId + "'";
                // Example: id pwd, attribute value and value x give var e =
                // document.getElementById('pwd'); if (e) { e.setAttribute('value', 'x'); }. A
                // missing element is skipped without error.
                var setScript = "var e = document.getElementById(" + jsElementName + "); if (e) { e.setAttribute(" + jsAttributeName + ", " + jsAttributeValue + "); }";

                // With a positive timeOutMs, the script only schedules the change, for example
                // setTimeout(() => { ... }, 500). The call returns before the change happens.
                if (timeOutMs > 0)
                {
                    var timedScript = $"setTimeout(() => {{ {setScript} }}, {timeOutMs})";

                    await
                        oauthWindow
                        .ExecuteJavascriptNoResult(owner, executionOptions, timedScript, "itgenoam086");
                    return;
                }

                await
                    oauthWindow
                    .ExecuteJavascriptNoResult(owner, executionOptions, setScript, "itgenoam087");
            }
            catch (Exception ex)
            {
                // Every error, including ObjectDisposedException, gets the element and attribute
                // attached and is rethrown.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-oauth-form-attr-element", elementId);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-oauth-form-attr-attribute", attributeName);
                AddExceptionProperties(owner, executionOptions, ex);
                throw;
            }
        }

        /// <summary> Sets a named element attribute. </summary>
        /// <param name="owner">            Parent owner who owns the execution resources. </param>
        /// <param name="executionOptions"> Options for controlling the execution. </param>
        /// <param name="oauthWindow">      The oauth window. </param>
        /// <param name="elementName">      Name of the element. </param>
        /// <param name="attributeName">    Name of the controlling attribute. </param>
        /// <param name="attributeValue">   The controlling attribute value. </param>
        /// <param name="timeOutMs">        (Optional) the time out in ms. </param>
        private async Task SetNamedElementAttribute(
            GlobalState      owner, ExecutionOptions executionOptions, OAuthWindow oauthWindow,
            string? elementName, string? attributeName, string? attributeValue, int timeOutMs=0) 
        {
            try
            {
                // Unlike the id-based setter, a null or empty value becomes an empty string
                // literal, not null.
                var jsAttributeValue = string.IsNullOrEmpty(attributeValue) ?
                    "'" + "'" :
                    "'" + HttpUtility.JavaScriptStringEncode(attributeValue) + "'";

                var jsAttributeName = "'" + attributeName + "'";
                var jsElementName = "'" + elementName + "'";
                // Only the first element with the given name changes; when none is found the page
                // is left as is.
                var setScript =
                    "var e = document.getElementsByName(" + jsElementName
                                                          + "); if (e && e.length > 0) { e[0].setAttribute("
                                                          + jsAttributeName
                                                          + ", "
                                                          + jsAttributeValue
                                                          + "); }";

                if (timeOutMs > 0)
                {
                    var timedScript = $"setTimeout(() => {{ {setScript} }}, {timeOutMs})";

                    await
                        oauthWindow
                        .ExecuteJavascriptNoResult(owner, executionOptions, timedScript, "itgenoam088");
                    return;
                }


                await
                    oauthWindow
                        .ExecuteJavascriptNoResult(owner, executionOptions, setScript, "itgenoam089");

            }
            catch (ObjectDisposedException)
            {
            }
            catch (Exception ex)
            {
                // ObjectDisposedException is swallowed by the catch above. All other errors get
                // the element and attribute attached and are rethrown.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-oauth-form-attr-element", elementName);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-oauth-form-attr-attribute", attributeName);
                AddExceptionProperties(owner, executionOptions, ex);
                throw;
            }
        }
    }
