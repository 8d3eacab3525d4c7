/*
 * Turns the features of an HTTP exchange (status code, success, still running, served from cache)
 * into a bare resource code, then prefixes it for a translation key, looks up its English
 * fallback, or tries a translation first and falls back to English. All public methods route
 * through GetBareResourceCode, so they agree on which case was chosen. That method checks in a
 * fixed order: running, cached success, missing status, a specific status code, the status class
 * range, and finally invalid answer.
 */
using System.Collections.Generic;
using System.Globalization;

namespace Draritix.Basics;

/// <summary>
/// Short status texts for an HTTP answer, resolved at runtime through the translation framework.
/// </summary>
public static class HttpStatusTexts
{
    /// <summary>
    /// Resource code prefix.
    /// </summary>
    public const string RESOURCE_CODE_PREFIX = "fenladex_http_status_";

    /// <summary>
    /// These bare codes are used both as return values of the chooser and as keys of SHORT_TEXTS.
    /// Any bare code the chooser can return needs a key there, or the dictionary indexer in
    /// GetShortText throws KeyNotFoundException.
    /// </summary>
    private const string RESOURCE_CODE_RUNNING = "running";
    private const string RESOURCE_CODE_CACHED = "cached";
    private const string RESOURCE_CODE_OK = "ok";
    private const string RESOURCE_CODE_INVALID_ANSWER = "invalid_answer";
    private const string RESOURCE_CODE_PLATFORM_ERROR = "platform_error";
    private const string RESOURCE_CODE_REJECTED = "rejected";
    private const string RESOURCE_CODE_FAILED = "failed";

    /// <summary>
    /// The resource code for a specific HTTP status code, or null if none of our lists knows that code.
    /// </summary>
    private static string? GetDescriptiveResourceCode(int httpStatusCode)
    {
        // Several codes share one resource: 301, 302, 307 and 308 give "moved"; 429 and 529 give
        // "overload"; 504, 522 and 524 give "gateway_timeout". Any other code returns null, so the
        // caller falls back to the class ranges.
        switch (httpStatusCode)
        {
            case 200:
                return RESOURCE_CODE_OK;
            case 201:
                return "created";
            case 204:
                return "no_content";
            case 301:
            case 302:
            case 307:
            case 308:
                return "moved";
            case 304:
                return "not_modified";
            case 400:
                return "bad_request";
            case 401:
                return "not_signed_in";
            case 403:
                return "no_access";
            case 404:
                return "not_found";
            case 408:
                return "timeout";
            case 409:
                return "conflict";
            case 412:
                return "changed_elsewhere";
            case 423:
                return "locked";
            case 429:
            case 529:
                return "overload";
            case 500:
                return "internal_error";
            case 502:
                return "bad_gateway";
            case 503:
                return "unavailable";
            case 504:
            case 522:
            case 524:
                return "gateway_timeout";
            case 521:
                return "server_down";
            // 590 and 599 map to the same "failed" code used for an unsuccessful exchange that has
            // no status code at all.
            case 590:
            case 599:
                return RESOURCE_CODE_FAILED;
            default:
                return null;
        }
    }

    /// <summary>
    /// The generic resource code for an HTTP exchange, given the structural features. Covers the status
    /// codes no list knows in the description, so a list always resolves to some resource.
    /// </summary>
    private static string GetBareResourceCode(int? statusCode, bool successful, bool running, bool fromCache)
    {
        // Running wins over everything else, including a known status: running with 404 gives
        // "running", not "not_found".
        if (running)
        {
            return RESOURCE_CODE_RUNNING;
        }

        // Cached applies only to a successful exchange; a cached failure falls through to the
        // status-based choice.
        if (fromCache && successful)
        {
            return RESOURCE_CODE_CACHED;
        }

        // Without a status code, only the success flag decides: "ok" or "failed".
        if (!statusCode.HasValue)
        {
            return successful ? RESOURCE_CODE_OK : RESOURCE_CODE_FAILED;
        }

        // The specific list is checked before the class ranges, so 404 gives "not_found" rather
        // than the generic "rejected". From here on the success flag is ignored: 500 with
        // successful set to true still gives "internal_error".
        var descriptive = GetDescriptiveResourceCode(statusCode.Value);

        if (descriptive != null)
        {
            return descriptive;
        }

        var code = statusCode.Value;

        // Worked ranges for codes missing from the list: 206 gives "ok", 303 gives "moved", 418
        // gives "rejected", 550 gives "platform_error", and 100 or 600 fall through to
        // "invalid_answer".
        if (code is >= 200 and < 300)
        {
            return RESOURCE_CODE_OK;
        }

        if (code is >= 300 and < 400)
        {
            return "moved";
        }

        if (code is >= 400 and < 500)
        {
            return RESOURCE_CODE_REJECTED;
        }

        if (code is >= 500 and < 600)
        {
            return RESOURCE_CODE_PLATFORM_ERROR;
        }

        return RESOURCE_CODE_INVALID_ANSWER;
    }

    /// <summary>
    /// The resource code for an HTTP exchange, given the structural features and, when available, the HTTP status code.
    /// </summary>
    public static string GetResourceCode(
        int? statusCode,
        bool successful,
        bool running = false,
        bool fromCache = false)
    {
        // The prefixed code is the same key the translated overload of GetShortText looks up, so
        // callers can store it and resolve it later.
        return RESOURCE_CODE_PREFIX + GetBareResourceCode(statusCode, successful, running, fromCache);
    }

    /// <summary>
    /// The short English text for an HTTP exchange, given the structural features and, when available, the HTTP status code.
    /// </summary>
    public static string GetShortText(int? statusCode, bool successful, bool running = false, bool fromCache = false)
    {
        // Gives the English fallback only, with no translation lookup.
        return SHORT_TEXTS[GetBareResourceCode(statusCode, successful, running, fromCache)];
    }

    /// <summary>
    /// The short text for an HTTP exchange, translated into the current language when the application has it.
    /// </summary>
    public static string GetShortText(
        GlobalState? owner,
        ExecutionOptions? executionOptions,
        int? statusCode,
        bool successful,
        bool running = false,
        bool fromCache = false)
    {
        // The bare code is computed once and used both for the translation key and for the
        // fallback lookup.
        var resourceCode = GetBareResourceCode(statusCode, successful, running, fromCache);

        // The translation is looked up under the prefixed key; owner and executionOptions are
        // passed on as given, even when null.
        if (TranslationsManual.GetTranslationOfKey(
                owner,
                executionOptions,
                RESOURCE_CODE_PREFIX + resourceCode,
                out var translation))
        {
            return translation;
        }

        // Reached when no translation was found for the key, so the caller still gets the English
        // text.
        return SHORT_TEXTS[resourceCode];
    }

    /// <summary>
    /// The short text with the HTTP status code in brackets.
    /// </summary>
    public static string GetShortTextWithCode(
        int? statusCode,
        bool successful,
        bool running = false,
        bool fromCache = false)
    {
        // Uses the English overload, so the result is never translated.
        var shortText = GetShortText(statusCode, successful, running, fromCache);

        // The code is left off when there is no status or the exchange is still running. For
        // example, 404 gives "Not found (404)", and a cached 200 gives "OK (cached) (200)". The
        // invariant culture keeps the digits in a fixed format.
        return !statusCode.HasValue || running
            ? shortText
            : shortText + " (" + statusCode.Value.ToString(CultureInfo.InvariantCulture) + ")";
    }

    /// <summary>
    /// English fallbacks per resource code, used when the application carries no translation.
    /// </summary>
    private static readonly Dictionary<string, string> SHORT_TEXTS = new()
    {
        [RESOURCE_CODE_RUNNING] = TranslationsManual.Untranslated("fenladex_http_status_running", "Running"),
        [RESOURCE_CODE_CACHED] = TranslationsManual.Untranslated("fenladex_http_status_cached", "OK (cached)"),
        [RESOURCE_CODE_OK] = TranslationsManual.Untranslated("fenladex_http_status_ok", "OK"),
        ["created"] = TranslationsManual.Untranslated("fenladex_http_status_created", "Created"),
        ["no_content"] = TranslationsManual.Untranslated("fenladex_http_status_no_content", "OK, no content"),
        ["moved"] = TranslationsManual.Untranslated("fenladex_http_status_moved", "Moved"),
        ["not_modified"] = TranslationsManual.Untranslated("fenladex_http_status_not_modified", "Not modified"),
        ["bad_request"] = TranslationsManual.Untranslated("fenladex_http_status_bad_request", "Bad request"),
        ["not_signed_in"] = TranslationsManual.Untranslated("fenladex_http_status_not_signed_in", "Not signed in"),
        ["no_access"] = TranslationsManual.Untranslated("fenladex_http_status_no_access", "No access"),
        ["not_found"] = TranslationsManual.Untranslated("fenladex_http_status_not_found", "Not found"),
        ["timeout"] = TranslationsManual.Untranslated("fenladex_http_status_timeout", "Timeout"),
        ["conflict"] = TranslationsManual.Untranslated("fenladex_http_status_conflict", "Conflict"),
        ["changed_elsewhere"] = TranslationsManual.Untranslated("fenladex_http_status_changed_elsewhere", "Changed elsewhere"),
        ["locked"] = TranslationsManual.Untranslated("fenladex_http_status_locked", "Locked"),
        ["overload"] = TranslationsManual.Untranslated("fenladex_http_status_overload", "Overload"),
        ["internal_error"] = TranslationsManual.Untranslated("fenladex_http_status_internal_error", "Internal error"),
        ["bad_gateway"] = TranslationsManual.Untranslated("fenladex_http_status_bad_gateway", "Bad gateway"),
        ["unavailable"] = TranslationsManual.Untranslated("fenladex_http_status_unavailable", "Unavailable"),
        ["gateway_timeout"] = TranslationsManual.Untranslated("fenladex_http_status_gateway_timeout", "Gateway timeout"),
        ["server_down"] = TranslationsManual.Untranslated("fenladex_http_status_server_down", "Server down"),
        [RESOURCE_CODE_FAILED] = TranslationsManual.Untranslated("fenladex_http_status_failed", "Connection failed"),
        [RESOURCE_CODE_INVALID_ANSWER] = TranslationsManual.Untranslated("fenladex_http_status_invalid_answer", "Invalid answer"),
        [RESOURCE_CODE_REJECTED] = TranslationsManual.Untranslated("fenladex_http_status_rejected", "Rejected"),
        [RESOURCE_CODE_PLATFORM_ERROR] = TranslationsManual.Untranslated("fenladex_http_status_platform_error", "Platform error")
    };
}
