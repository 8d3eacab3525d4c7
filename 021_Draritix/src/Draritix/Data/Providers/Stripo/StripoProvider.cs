/*
 * Exposes Stripo email operations as SQL functions of a data provider. BuildPackageFunctions
 * collects each function name with its parameters, its result columns or return type, and a static
 * projection method. At query time that projection reads the named arguments, builds a JSON or
 * multipart body and sends it through the provider instance that GetProvider resolves. Emails and
 * templates share one implementation per operation; thin wrapper methods pick it with boolean
 * flags that choose the URL path and the operation name. Table functions turn the JSON reply into
 * pooled rows whose value order must match the registered column order. Copy and move also wait on
 * the background operation before they read the outcome of each id.
 */
namespace Draritix.Data.Providers.Stripo;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json.Nodes;

using App.Discretion;

using Draritix.Basics;
using Draritix.Data.Providers.OData;

/// <summary>
/// Stripo email generation and export provider.
/// </summary>
public partial class StripoProvider : JsonProviderFromHttpBase, IFileManagementProvider, IFileManagementWebAddressProvider
{
    #region Stripo API helpers

    /// <summary>
    /// A lock object private to each instance; because it is readonly, any lock taken on it always
    /// refers to the same object for the life of the provider.
    /// </summary>
    private readonly object syncRoot = new();
    /// <summary>
    /// A per-instance value in milliseconds, so 60000 is one minute; unlike syncRoot it is mutable,
    /// so each instance can hold its own setting.
    /// </summary>
    private int operationTimeoutMs   = 60000;

    /// <summary>
    /// Generates an email from a template and answers one row describing it.
    /// </summary>
    private static object GenerateEmail(
        GlobalState                  anInfo,
        ExecutionOptions             anOptions,
        SqlExecutionStep             anSqlStep,
        SparseArrayPool              anArrayPool,
        IQueryStatePerExecution?     aQueryStatePerExecution,
        Dictionary<string, object?>? anArguments,
        IDataProvider                anProvider,
        object                       anTag)
    {
        // The method is static, so the instance that sends the request comes from the anProvider
        // argument through GetProvider rather than from this.
        var lInstance = GetProvider(anInfo, anOptions, anProvider);

        // These two keys are sent on every call, unlike the optional keys added below only when
        // their argument yields a value; template_id goes through the Required getter, while
        // data_sources is stored as GetJsonRaw answers it.
        var lJson = new JsonObject
        {
            ["templateId"]  = GetInt64Required(anInfo, anOptions, anArguments, "template_id"),
            ["dataSources"] = GetJsonRaw(anInfo, anOptions, anArguments, "data_sources"),
        };

        // Raw JSON arguments keep their own name in the body; a null result leaves the key out
        // entirely rather than setting a JSON null, so an omitted argument never reaches the
        // request.
        foreach ((string lSqlName, string lJsonName) in
                 new[]
                 {
                     ("transformers", "transformers"),
                     ("composers",    "composers"),
                     ("utm",          "utm"),
                 }
                )
        {
            var lValue = GetJsonRaw(anInfo, anOptions, anArguments, lSqlName);

            if (lValue is not null)
            {
                lJson[lJsonName] = lValue;
            }
        }

        // Maps snake_case SQL names to the camelCase keys of the body, so email_name becomes
        // emailName; only null is skipped, which means an empty string is still sent.
        foreach ((string lSqlName, string lJsonName) in
                 new[]
                 {
                     ("email_name", "emailName"),
                     ("title",      "title"),
                     ("preheader",  "preheader"),
                 }
                )
        {
            string? lValue = GetString(anInfo, anOptions, anArguments, lSqlName);

            if (lValue is not null)
            {
                lJson[lJsonName] = lValue;
            }
        }

        // HasValue decides inclusion, so a folder_id of 0 is still sent as 0, while an absent one
        // adds no folderId key.
        foreach ((string lSqlName, string lJsonName) in
                 new[]
                 {
                     ("email_id",  "emailId"),
                     ("folder_id", "folderId"),
                 }
                )
        {
            var lValue = GetInt64(anInfo, anOptions, anArguments, lSqlName);

            if (lValue.HasValue)
            {
                lJson[lJsonName] = lValue.Value;
            }
        }

        // Tags arrive as one comma-separated string, and SplitIds turns it into the node stored
        // under tags; ExportToEsputnik treats its tags argument the same way.
        var lTags = GetString(anInfo, anOptions, anArguments, "tags");

        if (lTags is not null)
        {
            lJson["tags"] = SplitIds(lTags);
        }

        // Posts the body to /v1/email under the operation name generate_email and keeps the reply
        // as a JsonNode.
        JsonNode lEmail = lInstance.MakeExtendedRequestViaJson(
            anInfo,
            anOptions,
            anSqlStep,
            "generate_email",
            "POST",
            "/v1/email",
            lJson
        );

        // Builds one pooled row of four values. Rows are positional, so the order emailId, name,
        // editorUrl, previewUrl must match the columns email_id, name, editor_url and preview_url
        // registered for generate_email. Each value is read from the reply with GetPropertyString.
        var lRows = new ISparseArray[]
                    {
                        SparseArray.CreateWithPooling(
                            anInfo,
                            anOptions,
                            4,
                            anArrayPool,
                            JsonHelpers.GetPropertyString(lEmail, "emailId"),
                            JsonHelpers.GetPropertyString(lEmail, "name"),
                            JsonHelpers.GetPropertyString(lEmail, "editorUrl"),
                            JsonHelpers.GetPropertyString(lEmail, "previewUrl")
                        ),
                    };

        // Answers an array holding one row, so generate_email yields exactly one row per call.
        return lRows;
    }

    /// <summary>
    /// Projection for copy_emails: it drops the per-execution state and the tag, then calls the
    /// shared method with anEmails true and aBreedIsCopy true.
    /// </summary>
    private static object CopyEmails(
        GlobalState                  anInfo,
        ExecutionOptions             anOptions,
        SqlExecutionStep             anSqlStep,
        SparseArrayPool              anArrayPool,
        IQueryStatePerExecution?     aQueryStatePerExecution,
        Dictionary<string, object?>? anArguments,
        IDataProvider                anProvider,
        object                       anTag)
    {
        return CopyOrMoveItems(
            anInfo,
            anOptions,
            anSqlStep,
            anArrayPool,
            anArguments,
            anProvider,
            true,
            true
        );
    }

    /// <summary>
    /// Projection for move_emails: emails with aBreedIsCopy false, so folder_id is read as required
    /// and the path ends in /emails/move.
    /// </summary>
    private static object MoveEmails(
        GlobalState                  anInfo,
        ExecutionOptions             anOptions,
        SqlExecutionStep             anSqlStep,
        SparseArrayPool              anArrayPool,
        IQueryStatePerExecution?     aQueryStatePerExecution,
        Dictionary<string, object?>? anArguments,
        IDataProvider                anProvider,
        object                       anTag)
    {
        return CopyOrMoveItems(
            anInfo,
            anOptions,
            anSqlStep,
            anArrayPool,
            anArguments,
            anProvider,
            true,
            false
        );
    }

    /// <summary>
    /// Projection for copy_templates: anEmails false selects the templates path, and because it is
    /// a copy the folder id stays optional.
    /// </summary>
    private static object CopyTemplates(
        GlobalState                  anInfo,
        ExecutionOptions             anOptions,
        SqlExecutionStep             anSqlStep,
        SparseArrayPool              anArrayPool,
        IQueryStatePerExecution?     aQueryStatePerExecution,
        Dictionary<string, object?>? anArguments,
        IDataProvider                anProvider,
        object                       anTag)
    {
        return CopyOrMoveItems(
            anInfo,
            anOptions,
            anSqlStep,
            anArrayPool,
            anArguments,
            anProvider,
            false,
            true
        );
    }

    /// <summary>
    /// Projection for move_templates: both flags are false, which gives the operation name
    /// move_templates and the path /v1/templates/move.
    /// </summary>
    private static object MoveTemplates(
        GlobalState                  anInfo,
        ExecutionOptions             anOptions,
        SqlExecutionStep             anSqlStep,
        SparseArrayPool              anArrayPool,
        IQueryStatePerExecution?     aQueryStatePerExecution,
        Dictionary<string, object?>? anArguments,
        IDataProvider                anProvider,
        object                       anTag)
    {
        return CopyOrMoveItems(
            anInfo,
            anOptions,
            anSqlStep,
            anArrayPool,
            anArguments,
            anProvider,
            false,
            false
        );
    }

    /// <summary>
    /// Flat objects of columns, one row per copy or move outcome.
    /// </summary>
    private static object CopyOrMoveItems(
        GlobalState                  anInfo,
        ExecutionOptions             anOptions,
        SqlExecutionStep             anSqlStep,
        SparseArrayPool              anArrayPool,
        Dictionary<string, object?>? anArguments,
        IDataProvider                anProvider,
        bool                         anEmails,
        bool                         aBreedIsCopy)
    {
        var lInstance = GetProvider(anInfo, anOptions, anProvider);

        // The two flags pick the path pieces. For example, anEmails true and aBreedIsCopy false
        // give lPlural emails and lVerb move, so the request below is named move_emails and posted
        // to /v1/emails/move.
        string lPlural = anEmails
            ? "emails"
            : "templates";
        string lVerb = aBreedIsCopy
            ? "copy"
            : "move";

        // ids is the only key always present, holding the value GetIdsRequired reads from the ids
        // argument.
        var lJson = new JsonObject
        {
            ["ids"] = GetIdsRequired(anInfo, anOptions, anArguments, "ids"),
        };

        // A copy reads folder_id with the nullable getter and a move with the Required one. This
        // matches the parameter lists, which mark folder_id required only for move.
        long? lFolderId = aBreedIsCopy
            ? GetInt64(anInfo, anOptions, anArguments, "folder_id")
            : GetInt64Required(anInfo, anOptions, anArguments, "folder_id");

        // Set only when present, so a copy without folder_id sends no folderId key at all.
        if (lFolderId.HasValue)
        {
            lJson["folderId"] = lFolderId;
        }

        // The reply to this POST is not the results; it is kept as a JsonNode and handed straight
        // to WaitForOperation.
        JsonNode lJobId = lInstance.MakeExtendedRequestViaJson(
            anInfo,
            anOptions,
            anSqlStep,
            lVerb + "_" + lPlural,
            "POST",
            "/v1/" + lPlural + "/" + lVerb,
            lJson
        );

        // No rows are produced until WaitForOperation returns its answer for the job; only that
        // answer is parsed for outcomes.
        JsonNode lResult = lInstance.WaitForOperation(
            anInfo,
            anOptions,
            anSqlStep,
            lJobId
        );

        // A list rather than an array, because the number of outcomes is known only while parsing.
        var lRows = new List<ISparseArray>();

        // Each outcome object becomes one row. As the registered description states, an id that
        // could not be handled still yields a row, with outcome failed and a reason.
        foreach (JsonObject lBreed in ParseOperationOutcomes(lResult))
        {
            // Five values in the order outcome, id, copy_id, copy_name, reason, which matches the
            // five columns registered for the copy and move functions. A move row reads copy_id
            // and copy_name just as a copy row does, leaving absent keys to GetPropertyString.
            lRows.Add(
                SparseArray.CreateWithPooling(
                    anInfo,
                    anOptions,
                    5,
                    anArrayPool,
                    JsonHelpers.GetPropertyString(lBreed, "outcome"),
                    JsonHelpers.GetPropertyString(lBreed, "id"),
                    JsonHelpers.GetPropertyString(lBreed, "copy_id"),
                    JsonHelpers.GetPropertyString(lBreed, "copy_name"),
                    JsonHelpers.GetPropertyString(lBreed, "reason")
                )
            );
        }

        return lRows;
    }

    /// <summary>
    /// Projection for export_email_html; the array pool is not passed on, because this export
    /// answers the response itself rather than rows.
    /// </summary>
    private static object ExportEmailHtml(
        GlobalState                  anInfo,
        ExecutionOptions             anOptions,
        SqlExecutionStep             anSqlStep,
        SparseArrayPool              anArrayPool,
        IQueryStatePerExecution?     aQueryStatePerExecution,
        Dictionary<string, object?>? anArguments,
        IDataProvider                anProvider,
        object                       anTag)
    {
        return ExportHtml(
            anInfo,
            anOptions,
            anSqlStep,
            anArguments,
            anProvider,
            true
        );
    }

    /// <summary>
    /// Projection for export_template_html; it differs from the email variant only by passing
    /// anEmail false.
    /// </summary>
    private static object ExportTemplateHtml(
        GlobalState                  anInfo,
        ExecutionOptions             anOptions,
        SqlExecutionStep             anSqlStep,
        SparseArrayPool              anArrayPool,
        IQueryStatePerExecution?     aQueryStatePerExecution,
        Dictionary<string, object?>? anArguments,
        IDataProvider                anProvider,
        object                       anTag)
    {
        return ExportHtml(
            anInfo,
            anOptions,
            anSqlStep,
            anArguments,
            anProvider,
            false
        );
    }

    /// <summary>
    /// Exports an email or template as HTML, with the options passed as query parameters.
    /// </summary>
    private static object ExportHtml(
        GlobalState                  anInfo,
        ExecutionOptions             anOptions,
        SqlExecutionStep             anSqlStep,
        Dictionary<string, object?>? anArguments,
        IDataProvider                anProvider,
        bool                         anEmail)
    {
        var lInstance = GetProvider(anInfo, anOptions, anProvider);
        // The id is formatted below with the invariant culture, so the path text does not depend
        // on the current culture.
        long lId      = GetInt64Required(anInfo, anOptions, anArguments, "id");

        // Collects name=value pairs in the order of the table below; the list stays empty when no
        // option is given.
        var lQueryParts = new List<string>();

        // The boolean options are read as strings and normalised: true in any letter case, or 1,
        // becomes true, and any other non-null text becomes false. For example, as_amp TRUE and
        // minimize 0 give asAmp=true and minimize=false, while an absent
        // include_translation_versions adds nothing.
        foreach ((string lSqlName, string lApiName) in
                 new[]
                 {
                     ("as_amp",                       "asAmp"),
                     ("include_translation_versions", "includeTranslationVersions"),
                     ("minimize",                     "minimize"),
                     ("set_image_sizes",              "setImageSizes"),
                 }
                )
        {
            string? lValue = GetString(anInfo, anOptions, anArguments, lSqlName);

            if (lValue is not null)
            {
                lQueryParts.Add(
                    lApiName + "=" + (string.Equals(lValue, "true", StringComparison.OrdinalIgnoreCase) || lValue == "1"
                        ? "true"
                        : "false"
                    )
                );
            }
        }

        // For an email with id 42 and those two options, the URL is
        // /v1/export/html/emails/42?asAmp=true&minimize=false. With no options the conditional
        // yields null, which string concatenation treats as empty, so no question mark is added.
        string lUrl = "/v1/export/html/"
                      + (anEmail
                          ? "emails"
                          : "templates"
                      )
                      + "/" + lId.ToString(CultureInfo.InvariantCulture)
                      + (lQueryParts.Count == 0
                          ? null
                          : "?" + string.Join("&", lQueryParts)
                      );

        // Sends a GET with no body and no body content type, and answers whatever SendRawRequest
        // returns. The execution statistics are discarded, and the operation name becomes
        // stripo.export_email_html or stripo.export_template_html.
        return lInstance.SendRawRequest(
            anInfo,
            anOptions,
            anSqlStep,
            "GET",
            lUrl,
            null,
            null,
            true,
            false,
            lInstance.GetUserCacheSettings(anInfo, anOptions),
            null,
            null,
            null,
            out ExecutionStatistics _,
            "stripo.export_" + (anEmail
                ? "email"
                : "template"
            ) + "_html",
            "application/octet-stream"
        );
    }

    /// <summary>
    /// Exports the email to eSputnik and answers the id of the email there.
    /// </summary>
    private static object ExportToEsputnik(
        GlobalState                  anInfo,
        ExecutionOptions             anOptions,
        SqlExecutionStep             anSqlStep,
        SparseArrayPool              anArrayPool,
        IQueryStatePerExecution?     aQueryStatePerExecution,
        Dictionary<string, object?>? anArguments,
        IDataProvider                anProvider,
        object                       anTag)
    {
        var lInstance = GetProvider(anInfo, anOptions, anProvider);

        // Three keys are always sent: the email id, the subject and the account email, each read
        // with a Required getter.
        var lJson = new JsonObject
        {
            ["emailId"]      = GetInt64Required(anInfo, anOptions, anArguments, "email_id"),
            ["subject"]      = GetStringRequired(anInfo, anOptions, anArguments, "subject"),
            ["accountEmail"] = GetStringRequired(anInfo, anOptions, anArguments, "account_email"),
        };

        // from and tags are optional and added only when non-null; tags goes through SplitIds, as
        // in GenerateEmail.
        string? lFrom = GetString(anInfo, anOptions, anArguments, "from");

        if (lFrom is not null)
        {
            lJson["from"] = lFrom;
        }

        string? lTags = GetString(anInfo, anOptions, anArguments, "tags");

        if (lTags is not null)
        {
            lJson["tags"] = SplitIds(lTags);
        }

        // Posts the body to /v1/export/esputnik under the operation name export_esputnik.
        JsonNode lExport = lInstance.MakeExtendedRequestViaJson(
            anInfo,
            anOptions,
            anSqlStep,
            "export_esputnik",
            "POST",
            "/v1/export/esputnik",
            lJson
        );

        // Answers only the emailId property of the reply, as a string, which fits the varchar2
        // return type this function is registered with.
        return JsonHelpers.GetPropertyString(lExport, "emailId");
    }

    /// <summary>
    /// Projection for create_email_translation_versions; it passes anEmail true and the array pool,
    /// since this function yields rows.
    /// </summary>
    private static object CreateEmailTranslationVersions(
        GlobalState                  anInfo,
        ExecutionOptions             anOptions,
        SqlExecutionStep             anSqlStep,
        SparseArrayPool              anArrayPool,
        IQueryStatePerExecution?     aQueryStatePerExecution,
        Dictionary<string, object?>? anArguments,
        IDataProvider                anProvider,
        object                       anTag)
    {
        return CreateTranslationVersions(
            anInfo,
            anOptions,
            anSqlStep,
            anArrayPool,
            anArguments,
            anProvider,
            true
        );
    }

    /// <summary>
    /// Projection for create_template_translation_versions; it is the same call with anEmail false.
    /// </summary>
    private static object CreateTemplateTranslationVersions(
        GlobalState                  anInfo,
        ExecutionOptions             anOptions,
        SqlExecutionStep             anSqlStep,
        SparseArrayPool              anArrayPool,
        IQueryStatePerExecution?     aQueryStatePerExecution,
        Dictionary<string, object?>? anArguments,
        IDataProvider                anProvider,
        object                       anTag)
    {
        return CreateTranslationVersions(
            anInfo,
            anOptions,
            anSqlStep,
            anArrayPool,
            anArguments,
            anProvider,
            false
        );
    }

    /// <summary>
    /// Flat objects of columns, one row per translation version.
    /// </summary>
    private static object CreateTranslationVersions(
        GlobalState                  anInfo,
        ExecutionOptions             anOptions,
        SqlExecutionStep             anSqlStep,
        SparseArrayPool              anArrayPool,
        Dictionary<string, object?>? anArguments,
        IDataProvider                anProvider,
        bool                         anEmail)
    {
        var lInstance = GetProvider(anInfo, anOptions, anProvider);

        // The singular also builds the path by appending s: a template with id 7 gives
        // /v1/templates/7/translation-versions.
        string lSingular = anEmail
            ? "email"
            : "template";
        long lId = GetInt64Required(anInfo, anOptions, anArguments, "id");

        // The body is a fresh JsonObject with the single key languages, filled by SplitIds from
        // the required languages argument.
        JsonNode lVersions = lInstance.MakeExtendedRequestViaJson(
            anInfo,
            anOptions,
            anSqlStep,
            "create_" + lSingular + "_translation_versions",
            "POST",
            "/v1/" + lSingular + "s/" + lId.ToString(CultureInfo.InvariantCulture)
            + "/translation-versions",
            new JsonObject
            {
                ["languages"] = SplitIds(GetStringRequired(anInfo, anOptions, anArguments, "languages")),
            }
        );

        var lRows = new List<ISparseArray>();

        // A reply that is not a JSON array, such as an object or null, falls back to the empty
        // collection expression. The function then yields zero rows instead of failing on the
        // cast.
        JsonArray lVersionArray = lVersions as JsonArray ?? [];

        // Elements are typed JsonNode? because array entries can be null; every element, null
        // included, is passed to GetPropertyString and becomes a row.
        foreach (JsonNode? lVersion in lVersionArray)
        {
            // Two values, locale then id, in the order of the locale and id columns registered for
            // this function.
            lRows.Add(
                SparseArray.CreateWithPooling(
                    anInfo,
                    anOptions,
                    2,
                    anArrayPool,
                    JsonHelpers.GetPropertyString(lVersion, "locale"),
                    JsonHelpers.GetPropertyString(lVersion, "id")
                )
            );
        }

        return lRows;
    }

    /// <summary>
    /// Projection for download_email_translation_json; like the other scalar wrappers, it drops the
    /// pool, the state and the tag.
    /// </summary>
    private static object DownloadEmailTranslationJson(
        GlobalState                  anInfo,
        ExecutionOptions             anOptions,
        SqlExecutionStep             anSqlStep,
        SparseArrayPool              anArrayPool,
        IQueryStatePerExecution?     aQueryStatePerExecution,
        Dictionary<string, object?>? anArguments,
        IDataProvider                anProvider,
        object                       anTag)
    {
        return DownloadTranslationJson(
            anInfo,
            anOptions,
            anSqlStep,
            anArguments,
            anProvider,
            true
        );
    }

    /// <summary>
    /// Projection for download_template_translation_json, with anEmail false.
    /// </summary>
    private static object DownloadTemplateTranslationJson(
        GlobalState                  anInfo,
        ExecutionOptions             anOptions,
        SqlExecutionStep             anSqlStep,
        SparseArrayPool              anArrayPool,
        IQueryStatePerExecution?     aQueryStatePerExecution,
        Dictionary<string, object?>? anArguments,
        IDataProvider                anProvider,
        object                       anTag)
    {
        return DownloadTranslationJson(
            anInfo,
            anOptions,
            anSqlStep,
            anArguments,
            anProvider,
            false
        );
    }

    /// <summary>
    /// Answers the translations for the target languages as JSON.
    /// </summary>
    private static object DownloadTranslationJson(
        GlobalState                  anInfo,
        ExecutionOptions             anOptions,
        SqlExecutionStep             anSqlStep,
        Dictionary<string, object?>? anArguments,
        IDataProvider                anProvider,
        bool                         anEmail)
    {
        var lInstance = GetProvider(anInfo, anOptions, anProvider);

        // As in CreateTranslationVersions, the plural path segment is the singular plus s.
        string lSingular = anEmail
            ? "email"
            : "template";
        long lId = GetInt64Required(anInfo, anOptions, anArguments, "id");

        // The body is serialised to UTF-8 bytes here because SendRawRequest takes a byte array and
        // its content type, whereas MakeExtendedRequestViaJson takes the JsonObject itself.
        byte[] lBody = JsonHelpers.ToUtf8Bytes(
            new JsonObject
            {
                ["targetLanguages"] = SplitIds(GetStringRequired(anInfo, anOptions, anArguments, "target_languages")),
            }
        );

        // A POST to /v1/emails/{id}/translation-versions/json or the template equivalent. The
        // reply is answered as SendRawRequest returns it, without parsing, under the operation
        // name stripo.download_email_translation_json or its template form.
        return lInstance.SendRawRequest(
            anInfo,
            anOptions,
            anSqlStep,
            "POST",
            "/v1/" + lSingular + "s/" + lId.ToString(CultureInfo.InvariantCulture)
            + "/translation-versions/json",
            lBody,
            "application/json; charset=utf-8",
            false,
            false,
            lInstance.GetUserCacheSettings(anInfo, anOptions),
            null,
            null,
            null,
            out ExecutionStatistics _,
            "stripo.download_" + lSingular + "_translation_json",
            "application/json"
        );
    }

    /// <summary>
    /// Projection for apply_email_translation_json.
    /// </summary>
    private static object ApplyEmailTranslationJson(
        GlobalState                  anInfo,
        ExecutionOptions             anOptions,
        SqlExecutionStep             anSqlStep,
        SparseArrayPool              anArrayPool,
        IQueryStatePerExecution?     aQueryStatePerExecution,
        Dictionary<string, object?>? anArguments,
        IDataProvider                anProvider,
        object                       anTag)
    {
        return ApplyTranslationJson(
            anInfo,
            anOptions,
            anSqlStep,
            anArguments,
            anProvider,
            true
        );
    }

    /// <summary>
    /// Projection for apply_template_translation_json, with anEmail false.
    /// </summary>
    private static object ApplyTemplateTranslationJson(
        GlobalState                  anInfo,
        ExecutionOptions             anOptions,
        SqlExecutionStep             anSqlStep,
        SparseArrayPool              anArrayPool,
        IQueryStatePerExecution?     aQueryStatePerExecution,
        Dictionary<string, object?>? anArguments,
        IDataProvider                anProvider,
        object                       anTag)
    {
        return ApplyTranslationJson(
            anInfo,
            anOptions,
            anSqlStep,
            anArguments,
            anProvider,
            false
        );
    }

    /// <summary>
    /// Answers the id passed back, there is nothing to waste a row on.
    /// </summary>
    private static object ApplyTranslationJson(
        GlobalState                  anInfo,
        ExecutionOptions             anOptions,
        SqlExecutionStep             anSqlStep,
        Dictionary<string, object?>? anArguments,
        IDataProvider                anProvider,
        bool                         anEmail)
    {
        var lInstance = GetProvider(anInfo, anOptions, anProvider);

        string lSingular = anEmail
            ? "email"
            : "template";
        long lId = GetInt64Required(anInfo, anOptions, anArguments, "id");

        // The translation text is encoded as UTF-8 and sent as a file part named file, with the
        // file name translations.json and the type application/json, rather than as a JSON body.
        var lParts = new List<MultipartFormDataPart>
                     {
                         MultipartFormDataPart.File(
                             "file",
                             "translations.json",
                             "application/json",
                             System.Text.Encoding.UTF8.GetBytes(
                                 GetStringRequired(anInfo, anOptions, anArguments, "translation_json")
                             )
                         ),
                     };

        // A comma-separated list: the multipart form carries the field once per language.
        foreach (string lTargetLanguage in JsonHelpers.SplitCommaList(
                     GetStringRequired(anInfo, anOptions, anArguments, "target_languages")
                 )
                )
        {
            // For target_languages de,fr this appends two text parts after the file part, both
            // named targetLanguages, one holding de and one holding fr.
            lParts.Add(MultipartFormDataPart.Text("targetLanguages", lTargetLanguage));
        }

        // Build answers the body bytes and hands back the content type through the out parameter.
        // For multipart form data that content type carries the boundary separating the parts, so
        // both go into the same request below.
        byte[] lBody = MultipartFormData.Build(lParts, out string lContentType);

        // The value SendRawRequest returns is discarded; the method answers the id instead.
        lInstance.SendRawRequest(
            anInfo,
            anOptions,
            anSqlStep,
            "POST",
            "/v1/" + lSingular + "s/" + lId.ToString(CultureInfo.InvariantCulture)
            + "/translation-versions/json/apply",
            lBody,
            lContentType,
            true,
            false,
            lInstance.GetUserCacheSettings(anInfo, anOptions),
            null,
            null,
            null,
            out ExecutionStatistics _,
            "stripo.apply_" + lSingular + "_translation_json",
            "application/json"
        );

        // Answers the id it was given as invariant text, so 42 becomes "42", which fits the
        // varchar2 return type of the apply functions.
        return lId.ToString(CultureInfo.InvariantCulture);
    }
    #endregion

    #region Overridden properties

    /// <summary>
    /// The discovery members in this region describe the group the provider is listed under: its
    /// id, its resource-based name, its sorting order and its two icon resources.
    /// </summary>
    public override Guid DiscoveryGroupId => SerializableDatabaseGroup.GroupBusinessAppsDefaultId;

    public override string DiscoveryGroupName => "{res:fenladex_business_apps}";

    public override int DiscoveryGroupSortingOrder => 3000;

    public override string DiscoveryGroupIconResourceName16 => "business_apps_16.png";

    public override string DiscoveryGroupIconResourceName32 => "business_apps_32.png";

    /// <summary>
    /// Sorting value of this provider itself, separate from the group sorting order above.
    /// </summary>
    public override int DiscoveryDatabaseSortingOrder => 2212;
    #endregion

    /// <summary>
    /// Passes its three arguments to the base class and keeps no state of its own; the static
    /// projections reach an instance through GetProvider instead.
    /// </summary>
    public StripoProvider(
        GlobalState      anOwner,
        ExecutionOptions aConnection,
        SqlExecutionStep anSqlExecutionStep
    )
        : base(
            anOwner,
            aConnection,
            anSqlExecutionStep
        )
    {
    }

    #region Specific public properties

    public override string Name => "Stripo";

    public override string DisplayName => "Stripo";

    /// <summary>
    /// The stripo. prefix in the raw request operation names is written as a literal, so changing
    /// ShortName does not change those names.
    /// </summary>
    public override string ShortName => "stripo";

    public override string Abbreviation => "stp";

    public override string Description => "{res:fenladex_stp_provider_description}";

    /// <summary>
    /// The documentation and support members point at the public reference and support pages;
    /// members with no such contact answer null.
    /// </summary>
    public override string Documentation => "https://api.stripo.email/docs";

    public override string PlatformTechnicalDocumentationURL => "https://api.stripo.email/reference";

    public override string? PlatformTechnicalSupportEmailAddress => null;

    public override string PlatformTechnicalSupportUrl => "https://support.stripo.email";

    public override string? PlatformTechnicalSupportPhoneNumber => null;

    public override string? PlatformTechnicalSupportDiscordCommunity => null;

    public override string? PlatformFunctionalDocumentationURL =>
        "https://api.stripo.email/docs/preparing-to-create-emails";

    public override string? PlatformFunctionalSupportEmailAddress => null;

    public override string PlatformFunctionalSupportUrl => "https://support.stripo.email";

    public override string? PlatformFunctionalSupportPhoneNumber => null;

    public override string? PlatformFunctionalSupportDiscordCommunity => null;

    public override string? PlatformMarketplaceUrl => null;

    /// <summary>
    /// No default logon code or password is supplied, and the logon code stays editable by the
    /// user.
    /// </summary>
    public override string? DefaultUserLogonCode => null;

    public override string? DefaultPassword => null;

    public override Editability UserLogonCodeMode => Editability.Editable;

    /// <summary>
    /// Fits the System.Text.Json.Nodes types that the methods in this class build and read.
    /// </summary>
    public override bool UseSystemTextJson => true;

    protected override bool UseNewJsonPathSyntax => true;

    /// <summary>
    /// None of the projections in this class reads PageSize directly.
    /// </summary>
    public override int PageSize => 100;

    #endregion

    #region Provider methods

    /// <summary>
    /// Collects the functions of the package into one PredefinedPackageFunctions. Each entry ties a
    /// SQL name and two descriptions to a projection and a parameter list, plus either result
    /// columns for a pipelined table function or varchar2 for a scalar function. Loops over tuples
    /// register the email and template variants from one definition.
    /// </summary>
    private static PredefinedPackageFunctions BuildPackageFunctions(
        GlobalState      anInfo,
        ExecutionOptions anOptions)
    {
        var lResult = new PredefinedPackageFunctions();

        // Eleven parameters, matching the 11 passed to the list. Their names are the argument keys
        // GenerateEmail reads, so a rename must happen in both places. Only template_id and
        // data_sources are marked required.
        var lGenerateParameters = new TableFunctionParameterList(11)
        {
            CreateStripoFunctionParameter(
                anInfo,
                anOptions,
                "template_id",
                "int64",
                "int64",
                true,
                "The template with the generation areas to fill."),
            CreateStripoFunctionParameter(
                anInfo,
                anOptions,
                "data_sources",
                "string",
                "varchar2",
                true,
                "JSON array of data sources: name, type LINK or RAW, and value."),
            CreateStripoFunctionParameter(
                anInfo,
                anOptions,
                "transformers",
                "string",
                "varchar2",
                false,
                "JSON array of transformers, such as an SRT transformer saved by name."),
            CreateStripoFunctionParameter(
                anInfo,
                anOptions,
                "composers",
                "string",
                "varchar2",
                false,
                "JSON array of composers: which source fills which generation area."),
            CreateStripoFunctionParameter(
                anInfo,
                anOptions,
                "email_name",
                "string",
                "varchar2",
                false,
                "The name of the new email."),
            CreateStripoFunctionParameter(
                anInfo,
                anOptions,
                "email_id",
                "int64",
                "int64",
                false,
                "An existing email to overwrite instead of creating one."),
            CreateStripoFunctionParameter(
                anInfo,
                anOptions,
                "folder_id",
                "int64",
                "int64",
                false,
                "The folder of the new email."),
            CreateStripoFunctionParameter(
                anInfo,
                anOptions,
                "title",
                "string",
                "varchar2",
                false,
                "The subject line."),
            CreateStripoFunctionParameter(
                anInfo,
                anOptions,
                "preheader",
                "string",
                "varchar2",
                false,
                "The preheader."),
            CreateStripoFunctionParameter(
                anInfo,
                anOptions,
                "utm",
                "string",
                "varchar2",
                false,
                "JSON object of UTM parameters: utmSource, utmMedium, utmCampaign, utmContent, utmTerm and customUtms."),
            CreateStripoFunctionParameter(
                anInfo,
                anOptions,
                "tags",
                "string",
                "varchar2",
                false,
                "Comma-separated tags of the new email."),
        };

        // Post-increment numbers the columns 0 to 3 in declaration order, which is the positional
        // order of the values in the row GenerateEmail builds.
        int lGenerateColumnIndex = 0;

        var lGenerateColumns = new SqlColumnDefinitionCollection(4)
        {
            CreateStripoFunctionColumn(anInfo, anOptions, lGenerateColumnIndex++, "email_id", "The generated email."),
            CreateStripoFunctionColumn(anInfo, anOptions, lGenerateColumnIndex++, "name", "The name of the email."),
            CreateStripoFunctionColumn(anInfo, anOptions, lGenerateColumnIndex++, "editor_url", "The URL to edit the email."),
            CreateStripoFunctionColumn(anInfo, anOptions, lGenerateColumnIndex++, "preview_url", "The URL of a preview."),
        };

        // Registered as a pipelined table function, so its result is the rows GenerateEmail
        // answers, described by the four columns above.
        lResult.AddPipelinedTableFunction(
            anInfo,
            anOptions,
            "generate_email",
            "Generates an email from a template and a data source.",
            "Fills the generation areas of the template with modules from the library, driven by the data sources, transformers and composers. Counts against the quota of emails and templates.",
            GenerateEmail,
            lGenerateParameters,
            lGenerateColumns,
            null
        );

        // copy_emails, copy_templates and their move counterparts.
        //
        // The folder id is optional for a copy and required for a move.
        foreach ((string lVerb, bool lEmails, PSqlFunctionProjection lProjection) in
                 new (string Verb, bool Emails, PSqlFunctionProjection Projection)[]
                 {
                     ("copy", true, CopyEmails),
                     ("move", true, MoveEmails),
                     ("copy", false, CopyTemplates),
                     ("move", false, MoveTemplates),
                 }
                )
        {
            // The projection in each tuple must agree with its verb and flag. Here the verb only
            // shapes the names, descriptions and the required flag of folder_id, while the wrapper
            // decides what is actually posted, so pairing copy with MoveEmails would register a
            // copy_emails function that moves.
            string lPlural = lEmails
                ? "emails"
                : "templates";

            // ids is always required; folder_id is required exactly when the verb is move, which
            // mirrors the nullable versus Required read in CopyOrMoveItems.
            var lParameters = new TableFunctionParameterList(2)
            {
                CreateStripoFunctionParameter(
                    anInfo,
                    anOptions,
                    "ids",
                    "string",
                    "varchar2",
                    true,
                    "Comma-separated ids of the " + lPlural + "."),
                CreateStripoFunctionParameter(
                    anInfo,
                    anOptions,
                    "folder_id",
                    "int64",
                    "int64",
                    lVerb == "move",
                    lVerb == "move"
                        ? "The folder to move them into."
                        : "The folder of the copies; the folder of each original when absent."),
            };

            // The counter restarts at zero for each function, so every copy or move function gets
            // columns 0 to 4.
            int lColumnIndex = 0;

            // The column order outcome, id, copy_id, copy_name, reason is the order of the values
            // CopyOrMoveItems puts in each row.
            var lColumns = new SqlColumnDefinitionCollection(5)
            {
                CreateStripoFunctionColumn(anInfo, anOptions, lColumnIndex++, "outcome", "copied, moved or failed."),
                CreateStripoFunctionColumn(anInfo, anOptions, lColumnIndex++, "id", "The " + (lEmails
                    ? "email"
                    : "template"
                ) + "; for a copy the original."),
                CreateStripoFunctionColumn(anInfo, anOptions, lColumnIndex++, "copy_id", "The copy made."),
                CreateStripoFunctionColumn(anInfo, anOptions, lColumnIndex++, "copy_name", "The name of the copy."),
                CreateStripoFunctionColumn(anInfo, anOptions, lColumnIndex++, "reason", "Why it failed."),
            };

            // The name is built as verb_plural, for example move_templates, which is the same text
            // CopyOrMoveItems uses as its operation name. The quota note is appended to the long
            // description only for copies.
            lResult.AddPipelinedTableFunction(
                anInfo,
                anOptions,
                lVerb + "_" + lPlural,
                lVerb == "copy"
                    ? "Copies " + lPlural + " into a folder."
                    : "Moves " + lPlural + " into a folder.",
                "Waits for the background operation of Stripo and answers one row per id; an id Stripo could not handle is a row with outcome failed and its reason, not an error."
                + (lVerb == "copy"
                    ? " A copy counts against the quota of emails and templates."
                    : string.Empty
                  ),
                lProjection,
                lParameters,
                lColumns,
                null
            );
        }

        // export_email_html and export_template_html.
        foreach ((bool lEmail, PSqlFunctionProjection lProjection) in
                 new (bool Email, PSqlFunctionProjection Projection)[]
                 {
                     (true, ExportEmailHtml),
                     (false, ExportTemplateHtml),
                 }
                )
        {
            // Each export is a scalar function returning varchar2, unlike the copy and move table
            // functions.
            string lSingular = lEmail
                ? "email"
                : "template";

            // The four boolean parameters carry the names ExportHtml looks up. Though declared
            // boolean here, they are read there as strings and normalised to true or false.
            lResult.AddFunction(
                anInfo,
                anOptions,
                "export_" + lSingular + "_html",
                "Exports a " + lSingular + " as an HTML file ready to send.",
                "Counts against the export quota of the organisation; the HTML as edited is in " + (lEmail
                    ? "EmailContents"
                    : "TemplateContents"
                                     ) + " at no cost.",
                lProjection,
                new TableFunctionParameterList(5)
                {
                    CreateStripoFunctionParameter(
                        anInfo,
                        anOptions,
                        "id",
                        "int64",
                        "int64",
                        true,
                        "The " + lSingular + " to export."),
                    CreateStripoFunctionParameter(
                        anInfo,
                        anOptions,
                        "as_amp",
                        "boolean",
                        "boolean",
                        false,
                        "Whether the AMP version is exported."),
                    CreateStripoFunctionParameter(
                        anInfo,
                        anOptions,
                        "include_translation_versions",
                        "boolean",
                        "boolean",
                        false,
                        "Whether the translated versions are included."),
                    CreateStripoFunctionParameter(
                        anInfo,
                        anOptions,
                        "minimize",
                        "boolean",
                        "boolean",
                        false,
                        "Whether the HTML is minimised."),
                    CreateStripoFunctionParameter(
                        anInfo,
                        anOptions,
                        "set_image_sizes",
                        "boolean",
                        "boolean",
                        false,
                        "Whether width and height are set on every image."),
                },
                "varchar2",
                null
            );
        }

        // A scalar function returning the id from the export reply. email_id, subject and
        // account_email are required and from and tags are optional, matching the getters
        // ExportToEsputnik uses.
        lResult.AddFunction(
            anInfo,
            anOptions,
            "export_esputnik",
            "Exports an email to eSputnik and answers the id of the email there.",
            "Needs an eSputnik account connected to the Stripo project. Counts against the export quota.",
            ExportToEsputnik,
            new TableFunctionParameterList(5)
            {
                CreateStripoFunctionParameter(
                    anInfo,
                    anOptions,
                    "email_id",
                    "int64",
                    "int64",
                    true,
                    "The email to export."),
                CreateStripoFunctionParameter(
                    anInfo,
                    anOptions,
                    "subject",
                    "string",
                    "varchar2",
                    true,
                    "The subject in eSputnik."),
                CreateStripoFunctionParameter(
                    anInfo,
                    anOptions,
                    "account_email",
                    "string",
                    "varchar2",
                    true,
                    "The eSputnik account connected to the project."),
                CreateStripoFunctionParameter(
                    anInfo,
                    anOptions,
                    "from",
                    "string",
                    "varchar2",
                    false,
                    "The sender."),
                CreateStripoFunctionParameter(
                    anInfo,
                    anOptions,
                    "tags",
                    "string",
                    "varchar2",
                    false,
                    "Comma-separated tags."),
            },
            "varchar2",
            null
        );

        // Creating, downloading and applying the translations of emails and templates.
        foreach ((bool lEmail, PSqlFunctionProjection lCreate, PSqlFunctionProjection lDownload, PSqlFunctionProjection lApply) in
                 new (bool Email, PSqlFunctionProjection Create, PSqlFunctionProjection Download, PSqlFunctionProjection Apply)[]
                 {
                     (true, CreateEmailTranslationVersions, DownloadEmailTranslationJson, ApplyEmailTranslationJson),
                     (false, CreateTemplateTranslationVersions, DownloadTemplateTranslationJson, ApplyTemplateTranslationJson),
                 }
                )
        {
            // Each pass registers three functions for one kind: a table function that creates
            // versions, and scalar functions that download and apply the JSON.
            string lSingular = lEmail
                ? "email"
                : "template";

            // Only the create function has result columns; download and apply return varchar2.
            int lColumnIndex = 0;

            var lColumns = new SqlColumnDefinitionCollection(2)
            {
                CreateStripoFunctionColumn(anInfo, anOptions, lColumnIndex++, "locale", "The language of the version."),
                CreateStripoFunctionColumn(anInfo, anOptions, lColumnIndex++, "id", "The " + lSingular + " holding the version."),
            };

            // Its parameters id and languages are the keys CreateTranslationVersions reads, and
            // the two columns follow the locale then id order of its rows.
            lResult.AddPipelinedTableFunction(
                anInfo,
                anOptions,
                "create_" + lSingular + "_translation_versions",
                "Creates translated versions of a " + lSingular + ".",
                "Needs the translations feature of the project; disabled, Stripo refuses with 403.",
                lCreate,
                new TableFunctionParameterList(2)
                {
                    CreateStripoFunctionParameter(
                        anInfo,
                        anOptions,
                        "id",
                        "int64",
                        "int64",
                        true,
                        "The " + lSingular + " to translate."),
                    CreateStripoFunctionParameter(
                        anInfo,
                        anOptions,
                        "languages",
                        "string",
                        "varchar2",
                        true,
                        "Comma-separated language codes."),
                },
                lColumns,
                null
            );

            // Download takes target_languages while create takes languages; the two key names
            // differ, and each must match its own projection.
            lResult.AddFunction(
                anInfo,
                anOptions,
                "download_" + lSingular + "_translation_json",
                "Answers the translations of a " + lSingular + " as JSON.",
                "The JSON can be edited and applied again.",
                lDownload,
                new TableFunctionParameterList(2)
                {
                    CreateStripoFunctionParameter(
                        anInfo,
                        anOptions,
                        "id",
                        "int64",
                        "int64",
                        true,
                        "The " + lSingular + "."),
                    CreateStripoFunctionParameter(
                        anInfo,
                        anOptions,
                        "target_languages",
                        "string",
                        "varchar2",
                        true,
                        "Comma-separated language codes."),
                },
                "varchar2",
                null
            );

            // Three required parameters. Here ApplyTranslationJson splits target_languages into
            // separate multipart text fields, whereas download sends it inside the JSON body
            // through SplitIds.
            lResult.AddFunction(
                anInfo,
                anOptions,
                "apply_" + lSingular + "_translation_json",
                "Applies translations in JSON to a " + lSingular + ".",
                "Uploads the JSON as a file, in the shape download answers.",
                lApply,
                new TableFunctionParameterList(3)
                {
                    CreateStripoFunctionParameter(
                        anInfo,
                        anOptions,
                        "id",
                        "int64",
                        "int64",
                        true,
                        "The " + lSingular + "."),
                    CreateStripoFunctionParameter(
                        anInfo,
                        anOptions,
                        "translation_json",
                        "string",
                        "varchar2",
                        true,
                        "The translations as JSON."),
                    CreateStripoFunctionParameter(
                        anInfo,
                        anOptions,
                        "target_languages",
                        "string",
                        "varchar2",
                        true,
                        "Comma-separated two-letter language codes to apply."),
                },
                "varchar2",
                null
            );
        }

        // Answers the filled collection; the method is static and uses only its two arguments.
        return lResult;
    }
    #endregion
}
