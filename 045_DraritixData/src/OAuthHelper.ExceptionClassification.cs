using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using Draritix.Basics;
using Newtonsoft.Json;

namespace Draritix.Data
{
    /// <summary>
    /// Provides support for OAuth.
    /// </summary>
    public static partial class OAuthHelper
    {
        /// <summary>
        ///   Factory providing the right exception type for an error answer of OAuth.
        /// </summary>
        /// <param name="globalState">
        ///   Global variables of the engine.
        /// </param>
        /// <param name="executionOptions">
        ///   Options like rollback on warning for the statement being executed.
        /// </param>
        /// <param name="sqlExecutionStep">
        ///   The current top level query operator.
        /// </param>
        /// <param name="providerManager">
        ///   Collection of deployed providers for queries.
        /// </param>
        /// <param name="providerAlias">
        ///   Alias of the provider used in the SQL request or <c>null</c> for all providers.
        /// </param>
        /// <param name="dataContainerAlias">
        ///   Alias of the data container (warehouse).
        /// </param>
        /// <param name="defaultMessageCode">
        ///   Message code which will be used in the exception for OAuth exchange communications which
        ///   would otherwise result in a general exception.
        /// </param>
        /// <param name="innerException">
        ///   The exception from calling OAuth which will be translated.
        /// </param>
        /// <param name="responsePayload">
        ///   Payload of the response as returned.
        /// </param>
        /// <param name="debugInformation">
        ///   Debug information how the response was obtained.
        /// </param>
        /// <param name="redirectUri">
        ///   Redirect URI. Which may be important for the end user.
        /// </param>
        /// <param name="unrecognisedResponseAffirmsAccessLoss">
        ///   When <c>true</c>, classify a response without a recognised OAuth error code on its HTTP
        ///   status: a 'bad request' is reported as <c>itgenoah182</c> and a transient status as
        ///   <c>itgenoah183</c>.
        /// </param>
        /// <returns>
        ///   <see cref="ValidationException"/> with the proper message code and attributes based on
        ///   the OAuth error code as returned by OAuth.
        /// </returns>
        private static Exception ClassifyOAuthException(
            GlobalState globalState,
            ExecutionOptions executionOptions,
            Basics.SqlExecutionStep sqlExecutionStep,
            IProviderManager providerManager,
            string providerAlias,
            string dataContainerAlias,
            string defaultMessageCode,
            Exception innerException,
            string responsePayload,
            string debugInformation,
            string redirectUri,
            bool unrecognisedResponseAffirmsAccessLoss = false)
        {
            // Cap on the anonymised answer written to the log when no OAuth error code is
            // recognised; longer excerpts are cut to their first 2000 characters.
            const int maximumPayloadLength = 2000;

            string code = null;
            string description = null;
            string errorKind = null;
            string supportInformation = null;
            Dictionary<string, string> data = null;

            // Written before any parsing, so the way the response was obtained is traced even when
            // the payload cannot be read.
            DraritixTrace.WriteSensitiveLine(globalState, executionOptions, debugInformation, "itgenoah080");

            OAuthError oAuthError = null;

            // Only text that may be JSON is deserialised; otherwise no OAuth error is read and
            // code, description, kind and data stay null, so the default message code and default
            // description are used further down.
            if (DataUtility.IsTextPossiblyJson(responsePayload))
            {
                try
                {
                    // Every parse failure is logged with its own message code and leaves the OAuth
                    // error null, so a malformed answer falls through to the defaults instead of
                    // escaping as a parse exception.
                    oAuthError =
                        JsonConvert.DeserializeObject<OAuthError>(responsePayload, BasicJsonUtility.DefaultJsonSerializerSettings);
                }
                catch (JsonSerializationException ex)
                {
                    DraritixTrace.WriteLine(globalState, executionOptions, $"Error parsing error response to JSON. Exception: {ex} for: {responsePayload}",
                        "itgenoah032",
                        LoggingLevel.Error, null, null, null, null, LoggingTags.OAuthTags);

                    oAuthError = null;
                }
                catch (JsonReaderException ex)
                {
                    DraritixTrace.WriteLine(globalState, executionOptions, $"Error reading JSON. Exception: {ex} for: {responsePayload}",
                        "itgenoah033",
                        LoggingLevel.Error, null, null, null, null, LoggingTags.OAuthTags);

                    oAuthError = null;
                }
                catch (Exception ex)
                {
                    DraritixTrace.WriteLine(globalState, executionOptions, $"Other error parsing error response as JSON. Exception: {ex} for: {responsePayload}",
                        "itgenoah034",
                        LoggingLevel.Error, null, null, null, null, LoggingTags.OAuthTags);

                    oAuthError = null;
                }
            }

            if (oAuthError != null)
            {
                // The HTTP response of the transport failure is handed to each lookup, as some
                // providers can only be classified with the response and the redirect URI.
                HttpWebResponsePayload httpWebResponsePayload = HttpHelper.TryTranslateTransportFailure(globalState, executionOptions, innerException)?.ResponsePayload;

                // For some providers the response cannot be determined directly from the OAuthError
                // but only with the availability of either the redirectUri and/or the response.
                code = oAuthError.GetErrorCodeDefault(
                    globalState,
                    executionOptions,
                    sqlExecutionStep,
                    providerAlias,
                    dataContainerAlias,
                    responsePayload,
                    null,
                    null,
                    null,
                    httpWebResponsePayload,
                    null,
                    redirectUri);

                description = oAuthError.GetErrorDescriptionDefault(
                    globalState,
                    executionOptions,
                    sqlExecutionStep,
                    providerAlias,
                    dataContainerAlias,
                    responsePayload,
                    null,
                    null,
                    null,
                    httpWebResponsePayload,
                    null,
                    redirectUri);

                errorKind = oAuthError.GetErrorKindRequestDefault(
                    globalState,
                    executionOptions,
                    sqlExecutionStep,
                    providerAlias,
                    dataContainerAlias,
                    responsePayload,
                    null,
                    null,
                    null,
                    httpWebResponsePayload,
                    null,
                    redirectUri);

                // Unlike the other lookups, no data container alias is passed here.
                data = oAuthError.GetErrorData(
                    globalState,
                    executionOptions,
                    sqlExecutionStep,
                    providerAlias,
                    null,
                    responsePayload,
                    null,
                    null,
                    null,
                    httpWebResponsePayload,
                    null,
                    redirectUri);

                // State and error URI are joined with a dash, skipping empty ones; for example
                // state "s1" and error URI "u" give "s1-u".
                supportInformation =
                    StringifyFormat.JoinNull("-", new string[] { oAuthError.State, oAuthError.ErrorUri }.Where(r => !string.IsNullOrEmpty(r)));
            }

            // This code means the answer was parsed but carried no recognised OAuth error code.
            if (code == "itgenoda469")
            {
                // No OAuth error code recognised: log an anonymised excerpt of the answer.
                string unrecognisedResponsePayload = AnonymizeTokens(responsePayload);

                if (unrecognisedResponsePayload != null && unrecognisedResponsePayload.Length > maximumPayloadLength)
                {
                    unrecognisedResponsePayload = unrecognisedResponsePayload.Substring(0, maximumPayloadLength);
                }

                DraritixTrace.WriteLine(globalState, executionOptions,
                    $"OAuth error answer of provider '{providerAlias}' on data container '{dataContainerAlias}' carries no OAuth error code and is reported as {code}. Default code from the HTTP status: '{defaultMessageCode}'. Original exception: {innerException.GetType().Name}: {innerException.Message}. Anonymised answer (at most {maximumPayloadLength:N0} characters): {unrecognisedResponsePayload}",
                    "itgenoah181",
                    LoggingLevel.Error, null, null, null, null, LoggingTags.OAuthTags);
            }

            // A bad request overrides an empty or unrecognised code only when the caller asks for
            // it; the transient check below then sees a code other than itgenoda469 and leaves it
            // as is.
            if (unrecognisedResponseAffirmsAccessLoss)
            {
                if (string.IsNullOrEmpty(code) || code == "itgenoda469")
                {
                    DraritixHttpException innerPayloadHttpException = HttpHelper.TryTranslateTransportFailure(globalState, executionOptions, innerException);
                    // Any status other than bad request, or no translatable transport failure,
                    // leaves the code unchanged here.
                    if (innerPayloadHttpException?.ResponsePayload?.StatusCode == HttpStatusCode.BadRequest)
                    {
                        code = "itgenoah182";
                    }
                }
            }

            // Also needed outside the opt-in branches, as it supplies the retry-after timing
            // below.
            HttpWebResponsePayload innerHttpWebResponsePayload = HttpHelper.TryTranslateTransportFailure(globalState, executionOptions, innerException)?.ResponsePayload;

            if (unrecognisedResponseAffirmsAccessLoss)
            {
                if (string.IsNullOrEmpty(code) || code == "itgenoda469")
                {
                    // Only reached when the code is still empty or unrecognised, so a bad request
                    // classified above is not overwritten; the description and hint are replaced
                    // together with the code.
                    if (FailureClassifier.IsTransient(FailureClassifier.ClassifyHttpStatus(innerHttpWebResponsePayload?.StatusCode)))
                    {
                        code = "itgenoah183";
                        description = ((ITranslator)Helpers.Translations).GetTranslationOfKey(globalState, executionOptions, "fenladex_sql_oah183_user_message");
                        errorKind = ((ITranslator)Helpers.Translations).GetTranslationOfKey(globalState, executionOptions, "fenladex_sql_oah183_hint");
                    }
                }
            }

            // The default code from the HTTP status is used only when nothing more specific was
            // found; an unrecognised code itgenoda469 is kept.
            if (string.IsNullOrEmpty(code))
            {
                code = defaultMessageCode;
            }

            if (string.IsNullOrEmpty(description))
            {
                description = ((ITranslator)Helpers.Translations).GetTranslationOfKey(globalState, executionOptions, "fenladex_sql_data_access_requires_active_oauth_access_token");
            }

            // The transient flag is true only for transient message codes and null otherwise, so a
            // non-transient code does not claim the failure is permanent.
            var exception = new ValidationException(globalState, executionOptions, code, description, errorKind, null, supportInformation, innerException,
                false, null,
                       // True when the message code is transient, otherwise unknown.
                       OAuthError.IsTransientMessageCode(code) ? (bool?)true : null);

            // Back-off from the provider's error data wins over a retry-after value in the HTTP
            // response; when neither is present, no retry-after is set.
            int retryAfterBackoffSeconds = 0;
            if (data != null
                && data.TryGetValue("draritix-oauth-error-backoff-sec", out string retryAfterBackoffSecString)
                && int.TryParse(retryAfterBackoffSecString, NumberStyles.Integer, CultureInfo.InvariantCulture, out int retryAfterBackoffSeconds2))
            {
                // One second is added to the provider's back-off, so a back-off of 30 seconds
                // gives a retry-after of 31.
                RetryAfterUtility.SetRetryAfterSeconds(globalState, executionOptions, exception, retryAfterBackoffSeconds2+1);
            }
            else if (
                RetryAfterUtility.TryGetRetryAfterSeconds(globalState, executionOptions, innerHttpWebResponsePayload, out retryAfterBackoffSeconds)
               )
            {
                RetryAfterUtility.SetRetryAfterSeconds(globalState, executionOptions, exception, retryAfterBackoffSeconds);
            }

            // Existing entries are kept, so error data cannot overwrite what the exception already
            // carries.
            if (data != null)
            {
                foreach (var entry in data)
                {
                    exception.Data.AddOrKeepUntyped(globalState, executionOptions, entry.Key, entry.Value);
                }
            }

            // The raw answer is attached in full, not anonymised or shortened like the logged
            // excerpt.
            exception.Data.AddOrKeepUntyped(globalState, executionOptions,
                                              "draritix-oauth-exchange-credentials-ex-payload",
                                              responsePayload);

            return exception;
        }
    }
}
