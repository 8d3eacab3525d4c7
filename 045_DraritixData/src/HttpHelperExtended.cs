using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// OAuth helpers.
/// </summary>
public class HttpHelperExtended
{
    /// <summary>
    /// Obtains the log on message after ConnectWithOAuth failed.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    /// <param name="manager"></param>
    /// <param name="providerDisplayName">Display name of provider (to display in a connection manager).</param>
    /// <param name="isUsingCodeGrantFlow">Is the 'traditional' code grant flow being used (and not the implicit flow).</param>
    /// <returns>Standard user message explaining the current state, e.g. that the connection was not authorized.</returns>
    public static string GetOAuthCredentialsInvalidMessageAfterLogOn(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, string providerDisplayName, bool isUsingCodeGrantFlow)
    {
        string result;

        // Without a display name there is nothing to format in, so the plain session-expired text
        // is returned.
        if (string.IsNullOrEmpty(providerDisplayName))
        {
            // With no manager the manual translation table is used; otherwise the manager's
            // translations are used.
            if (manager == null)
            {
                return
                    TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_your_session_has_expired");
            }
            else
            {
                return
                    Helpers
                        .Translations
                        .GetTranslationOfKey(owner, executionOptions, "fenladex_your_session_has_expired");
            }
        }

        // The _par1 keys hold one placeholder that is filled with the provider name below.
        if (manager == null)
        {
            if (isUsingCodeGrantFlow)
            {
                result =
                    TranslationsManual
                        .GetTranslationOfKey(owner, executionOptions, "fenladex_your_session_has_expired_cg_par1");
            }
            else
            {
                result =
                    TranslationsManual
                        .GetTranslationOfKey(owner, executionOptions, "fenladex_your_session_has_expired_ig_par1");
            }
        }
        else
        {
            if (isUsingCodeGrantFlow)
            {
                result =
                    Helpers
                        .Translations
                        .GetTranslationOfKey(owner, executionOptions, "fenladex_your_session_has_expired_cg_par1");
            }
            else
            {
                result =
                    Helpers
                        .Translations
                        .GetTranslationOfKey(owner, executionOptions, "fenladex_your_session_has_expired_ig_par1");
            }
        }

        // With a manager the display name is itself treated as a translatable text; with no
        // manager it is inserted as given.
        string realResult =
            StringifyFormat
                .FormatSafe(result,
                            manager == null
                                ? providerDisplayName
                                : Helpers
                                    .Translations
                                    .GetTranslation(owner, executionOptions, providerDisplayName));

        return
            realResult;
    }

    /// <summary>
    /// Obtains the log on tip message after ConnectWithOAuth failed.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    /// <param name="manager"></param>
    /// <param name="providerDisplayName">Display name of provider (to display in a connection manager).</param>
    /// <param name="isUsingCodeGrantFlow">Is the 'traditional' code grant flow being used (and not the implicit flow).</param>
    /// <returns>Standard user message explaining how to perform the log on again, e.g. that the connection was not authorized.</returns>
    public static string GetOAuthCredentialsInvalidTipAfterLogOn(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, string providerDisplayName, bool isUsingCodeGrantFlow)
    {
        string result;

        // With no display name the key without a placeholder is returned unformatted, still chosen
        // by grant flow.
        if (string.IsNullOrEmpty(providerDisplayName))
        {
            if (manager == null)
            {
                if (isUsingCodeGrantFlow)
                {
                    result =
                        TranslationsManual
                            .GetTranslationOfKey(owner, executionOptions, "fenladex_please_log_on_again_cg");
                }
                else
                {
                    result =
                        TranslationsManual
                            .GetTranslationOfKey(owner, executionOptions, "fenladex_please_log_on_again_ig");
                }
            }
            else
            {
                if (isUsingCodeGrantFlow)
                {
                    result =
                        Helpers
                            .Translations
                            .GetTranslationOfKey(owner, executionOptions, "fenladex_please_log_on_again_cg");
                }
                else
                {
                    result =
                        Helpers
                            .Translations
                            .GetTranslationOfKey(owner, executionOptions, "fenladex_please_log_on_again_ig");
                }
            }

            return
                result;
        }

        // Both grant-flow branches below request the same _cg_par1 key, so the flag does not
        // change the result here.
        if (manager == null)
        {
            if (isUsingCodeGrantFlow)
            {
                result =
                    TranslationsManual
                        .GetTranslationOfKey(owner, executionOptions, "fenladex_please_log_on_again_cg_par1");
            }
            else
            {
                result =
                    TranslationsManual
                        .GetTranslationOfKey(owner, executionOptions, "fenladex_please_log_on_again_cg_par1");
            }
        }
        else
        {
            if (isUsingCodeGrantFlow)
            {
                result =
                    Helpers
                        .Translations
                        .GetTranslationOfKey(owner, executionOptions, "fenladex_please_log_on_again_cg_par1");
            }
            else
            {
                result =
                    Helpers
                        .Translations
                        .GetTranslationOfKey(owner, executionOptions, "fenladex_please_log_on_again_cg_par1");
            }
        }

        string realResult =
            StringifyFormat
                .FormatSafe(result,
                            manager == null
                                ? providerDisplayName
                                : Helpers
                                    .Translations
                                    .GetTranslation(owner, executionOptions, providerDisplayName));

        return
            realResult;
    }

    /// <summary>
    /// Obtains the message for a generic connect.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    /// <param name="manager"></param>
    /// <param name="providerDisplayName">The display name of the provider.</param>
    /// <param name="isUsingCodeGrantFlow">Is the 'traditional' code grant flow being used (and not the implicit flow).</param>
    /// <returns>Standard user message explaining problem with log on again.</returns>
    public static string GetOAuthCredentialsInvalidMessageOnLogOn(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, string providerDisplayName, bool isUsingCodeGrantFlow)
    {
        // With no manager the key itself is returned, not its translation.
        if (manager == null)
        {
            return
                "fenladex_could_not_open_connection_oauth";
        }
        else
        {
            return
                Helpers
                    .Translations
                    .GetTranslationOfKey(owner, executionOptions, "fenladex_could_not_open_connection_oauth");
        }
    }

    /// <summary>
    /// Obtains the message for a generic connect.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    /// <param name="manager"></param>
    /// <param name="providerDisplayName">The display name of the provider.</param>
    /// <param name="isUsingCodeGrantFlow">Is the 'traditional' code grant flow being used (and not the implicit flow).</param>
    /// <returns>Standard user message explaining how to perform log on.</returns>
    public static string GetOAuthCredentialsInvalidTipOnLogOn(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, string providerDisplayName, bool isUsingCodeGrantFlow)
    {
        // With no manager the key itself is returned, not its translation.
        if (manager == null)
        {
            return
                "fenladex_verify_log_on_credentials";
        }
        else
        {
            return
                Helpers
                    .Translations
                    .GetTranslationOfKey(owner, executionOptions, "fenladex_verify_log_on_credentials");
        }
    }

    /// <summary>
    /// Obtains the HTTP headers from a response.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    /// <param name="response">Response obtained from the web service.</param>
    /// <returns>Dictionary with the headers.</returns>
    [SuppressMessage("AsyncUsage.CSharp.Naming", "AsyncIdentifierConventionAnalyzer")]
    public static Dictionary<string, string>? GetHttpHeadersDictionary(GlobalState owner, ExecutionOptions executionOptions, System.Net.HttpWebResponse response)
    {
        if (response == null)
            return null;

        System.Net.WebHeaderCollection? responseHeaders
            = response.Headers;

        if (responseHeaders == null)
            return null;

        // ToDictionary throws on duplicate keys; the OrdinalIgnoreCase comparer means keys
        // differing only in case count as duplicates.
        return
            responseHeaders
                .AllKeys
                .ToDictionary(p => MemoryUtility.StringInternOptional(p, true)!
                                  , p => response.Headers[p] != null ? MemoryUtility.StringInternOptional(response.Headers[p], false) : null,
                              
                StringComparer.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Gets the HTTP headers dictionary.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions">The execution options to use.</param>
    /// <param name="responseFacts">The HTTP web response payload containing the response headers.</param>
    /// <returns>A dictionary containing the HTTP headers, or null if the response facts or response headers are null.</returns>
    public static Dictionary<string, string>? GetHttpHeadersDictionary(GlobalState owner, ExecutionOptions executionOptions, HttpWebResponsePayload responseFacts)
    {
        // Returns null when either the payload or its header collection is null.
        if (responseFacts?.ResponseHeaders == null)
            return null;

        var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        foreach (var header in responseFacts.ResponseHeaders)
        {
            // Assigning by indexer means a later key that differs only in case overwrites an
            // earlier one instead of throwing.
            result[MemoryUtility.StringInternOptional(header.Key, true)!] = header.Value != null ? MemoryUtility.StringInternOptional(header.Value, false) : null;
        }
        
        return 
            result;
    }

    /// <summary>
    /// Gets the HTTP headers dictionary from an IDraritixHttpResponse.
    /// </summary>
    [return: NotNullIfNotNull("response")]
    public static Dictionary<string, string>? GetHttpHeadersDictionary(GlobalState owner, ExecutionOptions executionOptions, IDraritixHttpResponse response)
    {
        // The null return for a null response matches the NotNullIfNotNull contract on the return
        // value.
        if (response == null)
            return null;

        var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        foreach (var header in response.Headers)
        {
            // A later header that differs only in case overwrites the earlier entry.
            result[MemoryUtility.StringInternOptional(header.Key, true)!] = header.Value != null ? MemoryUtility.StringInternOptional(header.Value, false) : null;
        }
        
        return 
            result;
    }

    /// <summary>
    /// Processes the decimal value of a header.
    /// </summary>
    public static decimal? GetHeaderDecimal(GlobalState owner, ExecutionOptions executionOptions, Dictionary<string, string>? headers, string headerKey)
    {
        // A missing dictionary, a missing key and an empty value all give null rather than an
        // error.
        if (headers != null && headers.TryGetValue(headerKey, out string? headerValue) && !string.IsNullOrEmpty(headerValue))
        {
            try
            {
                return
                    DataUtility.ConvertToDecimal(owner, executionOptions, headerValue);
            }
            catch (Exception e)
            {
                // A value that cannot be converted is rethrown as a validation error naming the
                // value and the header, with the original as inner exception.
                throw new ValidationException(owner, executionOptions, "itgenhhr128",
                                              StringifyFormat
                                                  .FormatSafe(Helpers
                                                                  .Translations
                                                                  .GetTranslationOfKey(owner, executionOptions,
                                                                                       "fenladex_sql_fpr041_user_message_par1"),
                                                              headerValue),
                                              StringifyFormat
                                                  .FormatSafe(Helpers
                                                                  .Translations
                                                                  .GetTranslationOfKey(owner, executionOptions,
                                                                                       "fenladex_sql_fpr041_hint2_par1"),
                                                              headerKey),
                                              innerException: e);
            }
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Processes the integer value of a header.
    /// </summary>
    public static long? GetHeaderLong(GlobalState owner, ExecutionOptions executionOptions, Dictionary<string, string>? headers, string headerKey)
    {
        // A missing dictionary, a missing key and an empty value all give null rather than an
        // error.
        if (headers != null && headers.TryGetValue(headerKey, out string? headerValue) && !string.IsNullOrEmpty(headerValue))
        {
            try
            {
                return
                    DataUtility.ConvertToLong(owner, executionOptions, headerValue);
            }
            catch (Exception e)
            {
                // A conversion failure becomes a validation error that cites both the bad value
                // and the header key.
                throw new ValidationException(owner, executionOptions, "itgenhhr129",
                                              StringifyFormat
                                                  .FormatSafe(Helpers
                                                                  .Translations
                                                                  .GetTranslationOfKey(owner, executionOptions,
                                                                                       "fenladex_sql_fpr041_user_message_par1"),
                                                              headerValue),
                                              StringifyFormat
                                                  .FormatSafe(Helpers
                                                                  .Translations
                                                                  .GetTranslationOfKey(owner, executionOptions,
                                                                                       "fenladex_sql_fpr041_hint_par1"),
                                                              headerKey),
                                              innerException: e);
            }
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Processes a header value from UNIX epoch or milliseconds to a datetime.
    /// </summary>
    public static DateTime? GetHeaderUnixEpochOrMilliToDateTime(GlobalState owner, ExecutionOptions executionOptions, Dictionary<string, string>? headers, string headerKey)
    {
        // A missing dictionary, a missing key and an empty value all give null.
        if (headers != null && headers.TryGetValue(headerKey, out string? headerValue) && !string.IsNullOrEmpty(headerValue))
        {
            try
            {
                // The value is first parsed as a long, then converted by DataUtility, which
                // accepts either epoch seconds or milliseconds.
                return
                    headerValue == null
                        ? null
                        : DataUtility.ConvertUnixEpochOrMilliToDateTime(owner, executionOptions, DataUtility.ConvertToLong(owner, executionOptions, headerValue));
            }
            catch (Exception e)
            {
                // Parse and conversion failures both end up here and are reported with the header
                // key.
                throw new ValidationException(owner, executionOptions, "itgenhhr130",
                                              StringifyFormat
                                                  .FormatSafe(Helpers
                                                                  .Translations
                                                                  .GetTranslationOfKey(owner, executionOptions,
                                                                                       "fenladex_sql_knk021_user_message_par1"),
                                                              headerValue),
                                              StringifyFormat
                                                  .FormatSafe(Helpers
                                                                  .Translations
                                                                  .GetTranslationOfKey(owner, executionOptions,
                                                                                       "fenladex_sql_knk021_hint_par1"),
                                                              headerKey),
                                              innerException: e);
            }
        }
        else
        {
            return null;
        }
    }
}
