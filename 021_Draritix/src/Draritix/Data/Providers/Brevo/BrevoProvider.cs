/*
 * Sends contact activity and CRM notes to Brevo's HTTP APIs through four static handlers on the
 * partial provider class. Each handler receives the provider instance as callingProvider. Each one
 * follows the same order: confirm the caller is a BrevoProvider, read and validate named
 * arguments, parse optional JSON text into dictionaries, build a request model, serialize it with
 * Newtonsoft.Json into UTF-8 bytes, and post it through HttpWorker. The three tracking handlers
 * post to fixed automation endpoints and send the provider's AutomationKey in a request header.
 * The note handler posts to the provider's API base URL without building headers. Bad input raises
 * DraritixSqlException, a wrong provider raises DraritixSystemException, and every handler
 * discards the HTTP response.
 */
using Draritix.Basics;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.Swagger.Http;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.Brevo;

/// <summary>
/// Brevo.
/// </summary>
public partial class BrevoProvider
    : SwaggerHttpProvider,
        IFileManagementProvider
{
    /// <summary>
    /// Sends an event to a contact in Brevo (SIB).
    /// </summary>
    /// <param name="owner">The owner of the executor.</param>
    /// <param name="executionOptions">Options for execution of SQL and other commands.</param>
    /// <param name="sqlExecutionStep">Current execution step.</param>
    /// <param name="sparseArrayPool">Pool of Sparse Arrays.</param>
    /// <param name="queryStatePerExecution">Query per execution data.</param>
    /// <param name="arguments">Arguments.</param>
    /// <param name="callingProvider">Provider calling this method.</param>
    /// <param name="executionContext">Execution context.</param>
    /// <exception cref="DraritixSqlException"></exception>
    /// <exception cref="DraritixSystemException"></exception>
    private static void TrackEvent(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        SparseArrayPool sparseArrayPool,
        IQueryStatePerExecution queryStatePerExecution,
        Dictionary<string, object>? arguments,
        IDataProvider callingProvider,
        object executionContext)
    {
        // The handler is static and gets the provider only as a parameter, so this cast is what
        // gives it AutomationKey, IsPublicDataSource and the instance passed to HttpWorker. Any
        // other provider type is reported as a system exception rather than as a user-facing SQL
        // error.
        if (callingProvider is not BrevoProvider brevoProvider)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgensib045", "Provider is not Brevo provider.");
        }

        // If arguments is null or a key is absent, the null-conditional lookup passes null to
        // ConvertToString. All four values are read before any of them is validated.
        var email = DataBasicUtility.ConvertToString(owner, executionOptions, arguments?.TryGetValueOrDefault(EmailColumn));
        var eventName = DataBasicUtility.ConvertToString(owner, executionOptions, arguments?.TryGetValueOrDefault(EventKey));
        var properties = DataBasicUtility.ConvertToString(owner, executionOptions, arguments?.TryGetValueOrDefault(propertiesKey));
        var eventData = DataBasicUtility.ConvertToString(owner, executionOptions, arguments?.TryGetValueOrDefault(eventDataKey));

        // Email and event name are the only required inputs here, and an empty string is rejected
        // the same way as a missing value.
        if (String.IsNullOrEmpty(email))
        {
            throw new DraritixSqlException(owner, executionOptions, "itgensib046", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sib046_user_message"));
        }

        if (String.IsNullOrEmpty(eventName))
        {
            // The translated message gets the event argument key as its placeholder, so the user
            // sees which argument name was expected.
            throw new DraritixSqlException(owner, executionOptions, "itgensib047", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sib047_user_message_par1").FormatSafe(EventKey));
        }

        // Stays null when no properties text is given, so the request model receives null rather
        // than an empty dictionary.
        Dictionary<string, object?>? propertiesDictionary;

        if (!String.IsNullOrEmpty(properties))
        {
            // Check.

            try
            {
                // Properties must be JSON object text. For example, {"plan":"pro"} becomes a
                // one-entry dictionary, while an array such as [1,2] cannot bind to a dictionary
                // and throws into the catch below.
                propertiesDictionary = JsonConvert.DeserializeObject<Dictionary<string, object?>>(
                    properties,
                    BasicJsonUtility.DefaultJsonSerializerSettings);
            }
            catch (Exception e)
            {
                // Any parse failure becomes a user-facing SQL exception. The original error is
                // kept as the inner exception, and the message names the properties key.
                var exceptionJson = new DraritixSqlException(
                    owner,
                    executionOptions,
                    "itgensib048",
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sib048_user_message_par1").FormatSafe(propertiesKey),
                    innerException: e);

                // The raw text, passed through CutOutWithEllipsis(4096), is stored in the
                // exception's Data under its own key, so the input that failed travels with the
                // error.
                exceptionJson.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-brevo-property-json", properties?.CutOutWithEllipsis(4096));

                throw exceptionJson;
            }
        }
        else
        {
            propertiesDictionary = null;
        }

        Dictionary<string, object?>? eventDataDictionary;

        if (!String.IsNullOrEmpty(eventData))
        {
            // Check.

            try
            {
                // Event data follows the same object-only parsing rule as properties. It reports
                // its own error code and stores its text under a separate data key, so the two
                // failures can be told apart.
                eventDataDictionary = JsonConvert.DeserializeObject<Dictionary<string, object?>>(
                    eventData,
                    BasicJsonUtility.DefaultJsonSerializerSettings);
            }
            catch (Exception e)
            {
                var exceptionJson = new DraritixSqlException(
                    owner,
                    executionOptions,
                    "itgensib049",
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sib049_user_message_par1").FormatSafe(eventDataKey),
                    innerException: e);

                exceptionJson.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-brevo-event-json", eventData?.CutOutWithEllipsis(4096));

                throw exceptionJson;
            }
        }
        else
        {
            eventDataDictionary = null;
        }

        // The key is checked only after all argument validation. A call with both a missing email
        // and no automation key therefore reports the email first.
        var apiKey = brevoProvider.AutomationKey;

        if (String.IsNullOrEmpty(apiKey))
        {
            // The message and the kindRequest hint are both translated. Here the problem lies in
            // the provider's AutomationKey, not in the call's arguments.
            throw new DraritixSqlException(
                owner,
                executionOptions,
                "itgensib050",
                ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sib050_user_message"),
                kindRequest: ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sib050_hint"));
        }

        // The automation endpoint receives the key in the ma-key header, and no other custom
        // header is added.
        var headers = new Dictionary<string, string>
        {
            { "ma-key", apiKey }
        };

        // The model carries only the four gathered values, with null standing in for absent
        // properties or event data.
        var requestBody = JsonConvert.SerializeObject(
            new Sendinblue.Tracker.TrackEventRequestModel
            {
                Email = email,
                Event = eventName,
                Properties = propertiesDictionary,
                EventData = eventDataDictionary
            });

        // Encoding without a byte order mark means the body bytes begin directly with the
        // serialized object's opening brace.
        var data = EncodingUtility.Utf8NoBom.GetBytes(requestBody);

        // Cache settings are derived through ClonePredefinedAndMerge from the predefined set,
        // merging in a temporary cache type and the provider's public-data flag.
        var cacheSettings = PredefinedCacheSettings.AllUserDisabledSettings.ClonePredefinedAndMerge(
            owner,
            executionOptions,
            CacheType.Temporary,
            isPublicData: brevoProvider.IsPublicDataSource);

        // The post is labelled WRITE and goes to a fixed automation host. The return value and
        // both out values are discarded, so this method gives its caller nothing back beyond any
        // exception HttpWorker raises.
        _ = HttpWorker.Post(
            owner,
            executionOptions,
            sqlExecutionStep,
            brevoProvider,
            "WRITE",
            "https://in-automate.brevo.com/api/v2/trackEvent",
            headers,
            data,
            null,
            cacheSettings,
            null,
            null,
            true,
            null,
            out var _,
            out var _,
            "application/json",
            null,
            false,
            false,
            null,
            null,
            "tracker/trackEvent");
    }

    /// <summary>
    /// Sends a link click of a contact to Brevo (SIB).
    /// </summary>
    /// <param name="owner">The owner of the executor.</param>
    /// <param name="executionOptions">Options for execution of SQL and other commands.</param>
    /// <param name="sqlExecutionStep">Current execution step.</param>
    /// <param name="sparseArrayPool">Pool of Sparse Arrays.</param>
    /// <param name="queryStatePerExecution">Query per execution data.</param>
    /// <param name="arguments">Arguments.</param>
    /// <param name="callingProvider">Provider calling this method.</param>
    /// <param name="executionContext">Execution context.</param>
    /// <exception cref="DraritixSqlException"></exception>
    /// <exception cref="DraritixSystemException"></exception>
    private static void TrackLink(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        SparseArrayPool sparseArrayPool,
        IQueryStatePerExecution queryStatePerExecution,
        Dictionary<string, object>? arguments,
        IDataProvider callingProvider,
        object executionContext)
    {
        // This is the same guard as in TrackEvent, but with its own error code, so the rejecting
        // handler can be identified.
        if (callingProvider is not BrevoProvider brevoProvider)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgensib051", "Provider is not Brevo provider.");
        }

        var email = DataBasicUtility.ConvertToString(owner, executionOptions, arguments?.TryGetValueOrDefault(EmailColumn));
        // The link argument takes the place of the event name, and this call has no event-data
        // argument.
        var link = DataBasicUtility.ConvertToString(owner, executionOptions, arguments?.TryGetValueOrDefault(linkKey));
        var properties = DataBasicUtility.ConvertToString(owner, executionOptions, arguments?.TryGetValueOrDefault(propertiesKey));

        if (String.IsNullOrEmpty(email))
        {
            throw new DraritixSqlException(owner, executionOptions, "itgensib052", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sib052_user_message"));
        }

        // A link is required just like the email. Either one missing or empty stops the call
        // before any JSON parsing or key lookup.
        if (String.IsNullOrEmpty(link))
        {
            throw new DraritixSqlException(owner, executionOptions, "itgensib053", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sib053_user_message"));
        }

        Dictionary<string, object?>? propertiesDictionary;

        if (!String.IsNullOrEmpty(properties))
        {
            // Check.

            try
            {
                // The same object-only JSON rule applies. Properties text such as [1,2] fails here
                // and is reported under this handler's own code with the text attached.
                propertiesDictionary = JsonConvert.DeserializeObject<Dictionary<string, object?>>(
                    properties,
                    BasicJsonUtility.DefaultJsonSerializerSettings);
            }
            catch (Exception e)
            {
                var exceptionJson = new DraritixSqlException(
                    owner,
                    executionOptions,
                    "itgensib054",
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sib054_user_message_par1").FormatSafe(propertiesKey),
                    innerException: e);

                // The data key matches the one used for event properties, so diagnostics read the
                // same key regardless of which tracker failed.
                exceptionJson.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-brevo-property-json", properties?.CutOutWithEllipsis(4096));

                throw exceptionJson;
            }
        }
        else
        {
            propertiesDictionary = null;
        }

        // Link tracking uses the same automation key as event tracking. A missing key is reported
        // with this handler's own code and hint.
        var apiKey = brevoProvider.AutomationKey;

        if (String.IsNullOrEmpty(apiKey))
        {
            throw new DraritixSqlException(
                owner,
                executionOptions,
                "itgensib055",
                ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sib055_user_message"),
                kindRequest: ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sib055_hint"));
        }

        var headers = new Dictionary<string, string>
        {
            { "ma-key", apiKey }
        };

        // The link model has no event-data field, so only email, link and the optional properties
        // are serialized.
        var requestBody = JsonConvert.SerializeObject(
            new Sendinblue.Tracker.TrackLinkRequestModel
            {
                Email = email,
                Link = link,
                Properties = propertiesDictionary
            });

        var data = EncodingUtility.Utf8NoBom.GetBytes(requestBody);

        var cacheSettings = PredefinedCacheSettings.AllUserDisabledSettings.ClonePredefinedAndMerge(
            owner,
            executionOptions,
            CacheType.Temporary,
            isPublicData: brevoProvider.IsPublicDataSource);

        // Posts to the trackLink endpoint. Apart from the URL and the final endpoint label, every
        // argument matches the TrackEvent post.
        _ = HttpWorker.Post(
            owner,
            executionOptions,
            sqlExecutionStep,
            brevoProvider,
            "WRITE",
            "https://in-automate.brevo.com/api/v2/trackLink",
            headers,
            data,
            null,
            cacheSettings,
            null,
            null,
            true,
            null,
            out var _,
            out var _,
            "application/json",
            null,
            false,
            false,
            null,
            null,
            "tracker/trackLink");
    }

    /// <summary>
    /// Sends a page visit to Brevo (SIB).
    /// </summary>
    /// <param name="owner">The owner of the executor.</param>
    /// <param name="executionOptions">Options for execution of SQL and other commands.</param>
    /// <param name="sqlExecutionStep">Current execution step.</param>
    /// <param name="sparseArrayPool">Pool of Sparse Arrays.</param>
    /// <param name="queryStatePerExecution">Query per execution data.</param>
    /// <param name="arguments">Arguments.</param>
    /// <param name="callingProvider">Provider calling this method.</param>
    /// <param name="executionContext">Execution context.</param>
    /// <exception cref="DraritixSqlException"></exception>
    /// <exception cref="DraritixSystemException"></exception>
    private static void TrackPage(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        SparseArrayPool sparseArrayPool,
        IQueryStatePerExecution queryStatePerExecution,
        Dictionary<string, object>? arguments,
        IDataProvider callingProvider,
        object executionContext)
    {
        // This is the same provider guard, with a code unique to page tracking.
        if (callingProvider is not BrevoProvider brevoProvider)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgensib056", "Provider is not Brevo provider.");
        }

        var email = DataBasicUtility.ConvertToString(owner, executionOptions, arguments?.TryGetValueOrDefault(EmailColumn));
        // The page argument identifies the visited page and is read from pageKey. Properties are
        // the only optional input.
        var page = DataBasicUtility.ConvertToString(owner, executionOptions, arguments?.TryGetValueOrDefault(pageKey));
        var properties = DataBasicUtility.ConvertToString(owner, executionOptions, arguments?.TryGetValueOrDefault(propertiesKey));

        if (String.IsNullOrEmpty(email))
        {
            throw new DraritixSqlException(owner, executionOptions, "itgensib057", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sib057_user_message"));
        }

        // A missing or empty page stops the call before properties are parsed.
        if (String.IsNullOrEmpty(page))
        {
            throw new DraritixSqlException(owner, executionOptions, "itgensib058", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sib058_user_message"));
        }

        Dictionary<string, object?>? propertiesDictionary;

        if (!String.IsNullOrEmpty(properties))
        {
            // Check.

            try
            {
                // Page properties obey the same rule: only JSON object text deserializes, and
                // anything else throws into the catch below.
                propertiesDictionary = JsonConvert.DeserializeObject<Dictionary<string, object?>>(
                    properties,
                    BasicJsonUtility.DefaultJsonSerializerSettings);
            }
            catch (Exception e)
            {
                var exceptionJson = new DraritixSqlException(
                    owner,
                    executionOptions,
                    "itgensib059",
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sib059_user_message_par1").FormatSafe(propertiesKey),
                    innerException: e);

                // The failing text is attached under the shared property data key, passed through
                // CutOutWithEllipsis(4096).
                exceptionJson.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-brevo-property-json", properties?.CutOutWithEllipsis(4096));

                throw exceptionJson;
            }
        }
        else
        {
            propertiesDictionary = null;
        }

        // The automation key is checked last, after email, page and properties have all passed.
        var apiKey = brevoProvider.AutomationKey;

        if (String.IsNullOrEmpty(apiKey))
        {
            throw new DraritixSqlException(
                owner,
                executionOptions,
                "itgensib060",
                ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sib060_user_message"),
                kindRequest: ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sib060_hint"));
        }

        var headers = new Dictionary<string, string>
        {
            { "ma-key", apiKey }
        };

        // The page model carries email, page and the optional properties dictionary.
        var requestBody = JsonConvert.SerializeObject(
            new Sendinblue.Tracker.TrackPageRequestModel
            {
                Email = email,
                Page = page,
                Properties = propertiesDictionary
            });

        var data = EncodingUtility.Utf8NoBom.GetBytes(requestBody);

        var cacheSettings = PredefinedCacheSettings.AllUserDisabledSettings.ClonePredefinedAndMerge(
            owner,
            executionOptions,
            CacheType.Temporary,
            isPublicData: brevoProvider.IsPublicDataSource);

        // Posts to the trackPage endpoint with the ma-key header and discards the response, like
        // the other tracker calls.
        _ = HttpWorker.Post(
            owner,
            executionOptions,
            sqlExecutionStep,
            brevoProvider,
            "WRITE",
            "https://in-automate.brevo.com/api/v2/trackPage",
            headers,
            data,
            null,
            cacheSettings,
            null,
            null,
            true,
            null,
            out var _,
            out var _,
            "application/json",
            null,
            false,
            false,
            null,
            null,
            "tracker/trackPage");
    }

    /// <summary>
    /// Add a note for a contact, deal or company (SIB).
    /// </summary>
    /// <param name="owner">The owner of the executor.</param>
    /// <param name="executionOptions">Options for execution of SQL and other commands.</param>
    /// <param name="sqlExecutionStep">Current execution step.</param>
    /// <param name="sparseArrayPool">Pool of Sparse Arrays.</param>
    /// <param name="queryStatePerExecution">Query per execution data.</param>
    /// <param name="arguments">Arguments.</param>
    /// <param name="callingProvider">Provider calling this method.</param>
    /// <param name="executionContext">Execution context.</param>
    /// <exception cref="DraritixSqlException"></exception>
    /// <exception cref="DraritixSystemException"></exception>
    private static void InsertNote(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        SparseArrayPool sparseArrayPool,
        IQueryStatePerExecution queryStatePerExecution,
        Dictionary<string, object>? arguments,
        IDataProvider callingProvider,
        object executionContext)
    {
        // This provider guard uses its own code, distinct from the three tracker handlers.
        if (callingProvider is not BrevoProvider brevoProvider)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgensib064", "Provider is not Brevo provider.");
        }

        // The note text is read under the TextTypeName key. It is required, and at least one
        // target id list must also be supplied.
        var text = DataBasicUtility.ConvertToString(owner, executionOptions, arguments?.TryGetValueOrDefault(TextTypeName));

        if (String.IsNullOrEmpty(text))
        {
            throw new DraritixSqlException(owner, executionOptions, "itgensib065", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sib065_user_message"));
        }

        // Each id list accepts either a single scalar or an array. Any other shape, or a missing
        // argument, leaves the list null.
        long[]? contactIds;

        var contactIdsArgument = arguments?.TryGetValueOrDefault(contactIdsKey);

        if (contactIdsArgument is not null)
        {
            // A single numeric-typed value is converted to long. A value that is neither
            // numeric-typed nor an Array falls through to null.
            if (DotnetDataType.IsNumericDataType(contactIdsArgument.GetType()))
            {
                var contactId = DataUtility.ConvertToLong(owner, executionOptions, contactIdsArgument);
                // A conversion that yields no value leaves contactIds null rather than producing
                // an empty array.
                contactIds = contactId.HasValue ? [contactId.Value] : null;
            }
            else if (contactIdsArgument is Array contactIdsTest)
            {
                // Nulls are removed before the type test, so t.GetType() never runs on null.
                // Non-numeric elements map to null and are removed by the second filter. For
                // example, object[] { 5, "x", null } keeps only 5, converted to long.
                contactIds = contactIdsTest.Cast<Object>().WhereNotNull().Select(
                    t =>
                    {
                        if (!DotnetDataType.IsNumericDataType(t.GetType()))
                        {
                            return default(long?);
                        }

                        return DataUtility.ConvertToLong(owner, executionOptions, t);
                    }).WhereNotNull().ToArray();
            }
            else
            {
                contactIds = null;
            }
        }
        else
        {
            contactIds = null;
        }

        string[]? dealIds;

        var dealIdsArgument = arguments?.TryGetValueOrDefault(dealIdsKey);

        if (dealIdsArgument is not null)
        {
            // Deal ids mirror the contact handling but as strings: either one text-typed value or
            // an array, with non-text scalars leaving the list null.
            if (DotnetDataType.IsTextDataType(dealIdsArgument.GetType()))
            {
                var value = DataBasicUtility.ConvertToString(owner, executionOptions, dealIdsArgument);
                dealIds = value is not null ? [value] : null;
            }
            else if (dealIdsArgument is Array dealIdsTest)
            {
                // Array elements are converted to strings, and any element whose converted string
                // is null or empty is dropped.
                dealIds = dealIdsTest.Cast<Object>().WhereNotNull().Select(t => DataBasicUtility.ConvertToString(owner, executionOptions, t)).WhereNotNullOrEmpty().ToArray();
            }
            else
            {
                dealIds = null;
            }
        }
        else
        {
            dealIds = null;
        }

        string[]? companyIds;

        // Company ids follow the deal-id rules exactly, read from the CompanyIdsColumn key.
        var companyIdsArgument = arguments?.TryGetValueOrDefault(CompanyIdsColumn);

        if (companyIdsArgument is not null)
        {
            if (DotnetDataType.IsTextDataType(companyIdsArgument.GetType()))
            {
                var value = DataBasicUtility.ConvertToString(owner, executionOptions, companyIdsArgument);
                companyIds = value is not null ? [value] : null;
            }
            else if (companyIdsArgument is Array companyIdsTest)
            {
                // The same element filtering applies: nulls are skipped before conversion, and
                // null or empty converted strings are removed afterwards.
                companyIds = companyIdsTest.Cast<Object>().WhereNotNull().Select(t => DataBasicUtility.ConvertToString(owner, executionOptions, t)).WhereNotNullOrEmpty().ToArray();
            }
            else
            {
                companyIds = null;
            }
        }
        else
        {
            companyIds = null;
        }

        // At least one target list must be non-null. The test checks only for null, so an array
        // argument whose elements were all filtered out leaves an empty, non-null array that
        // passes.
        if (contactIds is null && dealIds is null && companyIds is null)
        {
            throw new DraritixSqlException(owner, executionOptions, "itgensib066", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sib066_user_message"));
        }

        // Line breaks in the note text become spaces, and each id list stays null when it was not
        // supplied.
        var requestBody = JsonConvert.SerializeObject(
            new Draritix.Data.Providers.Brevo.Crm.InsertNoteModel
            {
                Text = text?.Replace("\n", " "),
                ContactIds = contactIds,
                DealIds = dealIds,
                CompanyIds = companyIds
            });

        var data = EncodingUtility.Utf8NoBom.GetBytes(requestBody);

        var cacheSettings = PredefinedCacheSettings.AllUserDisabledSettings.ClonePredefinedAndMerge(
            owner,
            executionOptions,
            CacheType.Temporary,
            isPublicData: brevoProvider.IsPublicDataSource);

        // Unlike the tracker calls, this URL is the provider's API base URL with its trailing
        // slash trimmed, followed by the notes path.
        var url = brevoProvider.GetApiBaseUrlTrimSlash(owner, executionOptions, null) + "/crm/notes";

        // No header dictionary is passed, and one boolean argument is true here where the tracker
        // posts pass false. Otherwise the call has the same shape, and the response is discarded.
        _ = HttpWorker.Post(
            owner,
            executionOptions,
            sqlExecutionStep,
            brevoProvider,
            "WRITE",
            url,
            null,
            data,
            null,
            cacheSettings,
            null,
            null,
            true,
            null,
            out var _,
            out var _,
            "application/json",
            null,
            true,
            false,
            null,
            null,
            "crm/notes");
    }
}
