/*
 * Extends the DeepL provider with its catalogue metadata and its PSQL packages: one predefined
 * glossary query, ten code value tables that pair DeepL option values with labels, and three
 * packages for document translation, translation memory import and export, and voice. Each of the
 * three getters builds its result once under its own lock and then answers the cached instance.
 * The package functions shown here are static delegates. Each one first narrows the calling
 * provider with ToDeepLProvider and reads its arguments through the optional and required helpers.
 * It then issues HTTP calls through the provider's request methods and turns the JSON answer into
 * a scalar or a single row.
 */
using BusinessData;

using Draritix.Basics;

using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.DeepL;

/// <summary>
/// DeepL API.
/// </summary>
public partial class DeepLProvider : JsonProviderFromHttpBase
{
    #region Predefined query definitions

    /// <summary>
    /// Determines the predefined queries of this provider.
    /// </summary>
    /// <param name="owner">Owner of all execution.</param>
    /// <param name="executionOptions">Options to take into account for the execution.</param>
    /// <param name="sqlExecutionStep">SQL execution step for which metrics are gathered.</param>
    /// <returns>Predefined queries.</returns>
    public override PredefinedQueryDefinitions GetViews(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep)
    {
        // The first check, outside the lock, lets every call after the first return the cached
        // definitions without taking sessionLock. The second check, inside the lock, stops two
        // threads that both saw null from building the set twice.
        if (predefinedQueries == null)
        {
            lock (sessionLock)
            {
                if (predefinedQueries == null)
                {
                    // Starts from the base provider's queries, so the DeepL query is added on top
                    // of them rather than replacing them.
                    var predefinedQueryDefinitions = base.GetViews(owner, executionOptions, sqlExecutionStep);

                    // Registers GlossaryLanguagePairs, which joins LanguagesByResource('glossary')
                    // to itself. It pairs every language usable as a source with every other
                    // language usable as a target. For example, if de, en and fr are each usable
                    // both ways, the join yields six rows: every ordered pair except a language
                    // paired with itself.
                    predefinedQueryDefinitions.Add(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        "DeepL",
                        "Languages",
                        "GlossaryLanguagePairs",
                        false,
                        "select src.lang source_lang\r\n,      tgt.lang target_lang\r\nfrom   LanguagesByResource('glossary') src\r\njoin   LanguagesByResource('glossary') tgt\r\non     tgt.lang != src.lang\r\nand    tgt.usable_as_target\r\nwhere  src.usable_as_source",
                        null
                    );

                    // The field is set only after the DeepL query has been added. A later call
                    // that skips the lock therefore gets the complete set.
                    predefinedQueries = predefinedQueryDefinitions;
                }
            }
        }

        // Every call after the first answers this same instance, built with the owner and options
        // of the call that filled it.
        return predefinedQueries;
    }

    #endregion

    #region Predefined code value tables

    /// <summary>
    /// Determines the code values for this provider.
    /// </summary>
    /// <param name="owner">Owner of all data.</param>
    /// <param name="executionOptions">Options to take into account for the execution.</param>
    public override PredefinedDomains GetPredefinedCodeValueTables(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // Uses the same double-checked pattern as the predefined queries, guarded by domainsLock
        // instead of sessionLock.
        if (this.predefinedDomains == null)
        {
            lock (domainsLock)
            {
                if (this.predefinedDomains == null)
                {
                    // The tables are collected in a local against MainCatalog and published to the
                    // field only once all ten have been added.
                    var predefinedDomains = new PredefinedDomains(owner, executionOptions, MainCatalog);

                    // Each table maps a code value on the left to its label. The glossary key here
                    // is the same resource name that the predefined GlossaryLanguagePairs query
                    // passes to LanguagesByResource.
                    predefinedDomains.Add(
                        owner,
                        executionOptions,
                        "LanguageResourceNames",
                        new()
                        {
                                { "translate_text", "Translate text" },
                                { "translate_document", "Translate document" },
                                { "glossary", "Glossary" },
                                { "voice", "Voice" },
                                { "write", "Write" },
                                { "style_rules", "Style rules" },
                                { "translation_memory", "Translation memory" }
                        }
                    );

                    // The three language status codes, stable, beta and early_access, each with a
                    // display label.
                    predefinedDomains.Add(
                        owner,
                        executionOptions,
                        "LanguageStatuses",
                        new()
                        {
                                { "stable", "Stable" },
                                { "beta", "Beta" },
                                { "early_access", "Early access" }
                        }
                    );

                    // These five codes are the same five that upload_document's formality
                    // parameter lists. The prefer_ codes carry the 'where supported' labels,
                    // unlike more and less.
                    predefinedDomains.Add(
                        owner,
                        executionOptions,
                        "Formalities",
                        new()
                        {
                                { "default", "Default" },
                                { "more", "More formal" },
                                { "less", "Less formal" },
                                { "prefer_more", "More formal where supported" },
                                { "prefer_less", "Less formal where supported" }
                        }
                    );

                    // Follows the same pattern as the formalities: prefer_quality_optimized is the
                    // 'where supported' form of quality_optimized, while latency_optimized has no
                    // such variant.
                    predefinedDomains.Add(
                        owner,
                        executionOptions,
                        "ModelTypes",
                        new()
                        {
                                { "quality_optimized", "Quality optimised" },
                                { "prefer_quality_optimized", "Quality optimised where supported" },
                                { "latency_optimized", "Latency optimised" }
                        }
                    );

                    // The keys 0 and 1 are strings, not numbers, so they can sit in the same
                    // text-keyed table as nonewlines.
                    predefinedDomains.Add(
                        owner,
                        executionOptions,
                        "SplitSentencesModes",
                        new()
                        {
                                { "0", "No splitting" },
                                { "1", "Split on punctuation and new lines" },
                                { "nonewlines", "Split on punctuation only" }
                        }
                    );

                    // Two tag handling codes, xml and html.
                    predefinedDomains.Add(
                        owner,
                        executionOptions,
                        "TagHandlings",
                        new()
                        {
                                { "xml", "XML" },
                                { "html", "HTML" }
                        }
                    );

                    // Five plain writing styles plus four prefer_ variants, nine entries in all;
                    // default has no prefer_ form.
                    predefinedDomains.Add(
                        owner,
                        executionOptions,
                        "WritingStyles",
                        new()
                        {
                                { "default", "Default" },
                                { "academic", "Academic" },
                                { "business", "Business" },
                                { "casual", "Casual" },
                                { "simple", "Simple" },
                                { "prefer_academic", "Academic where supported" },
                                { "prefer_business", "Business where supported" },
                                { "prefer_casual", "Casual where supported" },
                                { "prefer_simple", "Simple where supported" }
                        }
                    );

                    // Laid out like the writing styles: five plain tones plus four prefer_
                    // variants, and again default has no prefer_ form.
                    predefinedDomains.Add(
                        owner,
                        executionOptions,
                        "Tones",
                        new()
                        {
                                { "default", "Default" },
                                { "confident", "Confident" },
                                { "diplomatic", "Diplomatic" },
                                { "enthusiastic", "Enthusiastic" },
                                { "friendly", "Friendly" },
                                { "prefer_confident", "Confident where supported" },
                                { "prefer_diplomatic", "Diplomatic where supported" },
                                { "prefer_enthusiastic", "Enthusiastic where supported" },
                                { "prefer_friendly", "Friendly where supported" }
                        }
                    );

                    // The four states of an uploaded document. The upload_document description
                    // names DocumentStatusesByDocumentId as the place they are read from.
                    predefinedDomains.Add(
                        owner,
                        executionOptions,
                        "DocumentStatuses",
                        new()
                        {
                                { "queued", "Queued" },
                                { "translating", "Translating" },
                                { "done", "Done" },
                                { "error", "Error" }
                        }
                    );

                    // The five states of an asynchronous job, from awaiting_input to expired.
                    predefinedDomains.Add(
                        owner,
                        executionOptions,
                        "JobStatuses",
                        new()
                        {
                                { "awaiting_input", "Awaiting input" },
                                { "processing", "Processing" },
                                { "completed", "Completed" },
                                { "failed", "Failed" },
                                { "expired", "Expired" }
                        }
                    );

                    // Publishes the finished tables, so the unlocked check above only ever finds a
                    // complete set.
                    this.predefinedDomains = predefinedDomains;
                }
            }
        }

        // Every later call answers the same cached instance.
        return this.predefinedDomains;
    }

    #endregion

    #region Predefined packages

    /// <summary>
    /// Determines the PSQL packages for this provider.
    /// </summary>
    /// <param name="owner">Owner of the data.</param>
    /// <param name="executionOptions">Options to take into account for the execution.</param>
    /// <param name="sqlExecutionStep">SQL execution step for which metrics are gathered.</param>
    /// <returns>Definitions.</returns>
    public override PredefinedPackages GetPsqlPackages(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep)
    {
        // The cache is reached through the class name, so one set of package definitions is shared
        // by every DeepLProvider instance. The first connection to ask builds it, and all others
        // reuse it.
        if (DeepLProvider.predefinedPackages == null)
        {
            lock (packagesLock)
            {
                if (DeepLProvider.predefinedPackages == null)
                {
                    // Starts from the base provider's packages, so the three DeepL packages are
                    // added alongside them.
                    var predefinedPackages = base.GetPsqlPackages(owner, executionOptions, sqlExecutionStep);

                    // The package name appears twice, once as the key and once in the definition.
                    // The request names used by UploadDocument, such as
                    // deepl_documents.upload_document, are prefixed with it.
                    predefinedPackages.AddSafe(owner, executionOptions, "deepl_documents", new PredefinedPackage(owner, executionOptions, "deepl_documents", "Translating documents with DeepL.", null, CreateDocumentsPackage(owner, executionOptions)));
                    // Registers the translation memory package, whose functions issue requests
                    // named deepl_translation_memories.start_import and
                    // deepl_translation_memories.start_export.
                    predefinedPackages.AddSafe(owner, executionOptions, "deepl_translation_memories", new PredefinedPackage(owner, executionOptions, "deepl_translation_memories", "Importing and exporting DeepL translation memories.", null, CreateTranslationMemoryPackage(owner, executionOptions)));
                    // Registers the voice package, built by CreateVoicePackage with one scalar job
                    // function and two pipelined session functions.
                    predefinedPackages.AddSafe(owner, executionOptions, "deepl_voice", new PredefinedPackage(owner, executionOptions, "deepl_voice", "Voice translation jobs and real-time voice sessions of DeepL.", null, CreateVoicePackage(owner, executionOptions)));

                    // Assigned only after all three packages have been added, under packagesLock.
                    DeepLProvider.predefinedPackages = predefinedPackages;
                }
            }
        }

        // The same shared instance is answered to every provider instance.
        return DeepLProvider.predefinedPackages;
    }

    /// <summary>
    /// Creates a parameter of a package function.
    /// </summary>
    /// <param name="owner">Owner of all execution.</param>
    /// <param name="executionOptions">Execution options used while executing PSQL.</param>
    /// <returns>Table function parameter.</returns>
    private static TableFunctionParameter CreateParameter(GlobalState owner, ExecutionOptions executionOptions, string name, string dataType, string databaseType, bool optional, string description)
    {
        // Forwards every argument in order and passes null between the optional flag and the
        // description.
        return new TableFunctionParameter(owner, executionOptions, name, dataType, databaseType, optional, null, description);
    }

    /// <summary>
    /// Creates a text column of the rows a pipelined package function answers.
    /// </summary>
    /// <param name="owner">Owner of all execution.</param>
    /// <param name="executionOptions">Execution options used while executing PSQL.</param>
    /// <param name="position">Position of the column.</param>
    /// <param name="name">Name of the column.</param>
    /// <param name="description">Description of the column.</param>
    /// <returns>Column definition.</returns>
    private static DatabaseColumn CreateColumn(GlobalState owner, ExecutionOptions executionOptions, int position, string name, string description)
    {
        // Every column made here is typed string/varchar2, so the ids, keys, tokens and URLs that
        // the package functions answer are all carried as text. Callers number positions from 0,
        // matching the order of the values in each row they answer.
        return new DatabaseColumn(owner, executionOptions, position, name, "string", "varchar2", null, true, description, null, null, null, null, null, null, null, null, null, null, true);
    }

    /// <summary>
    /// Answers DeepL from a function, or explains why not.
    /// </summary>
    /// <param name="owner">Owner of the data.</param>
    /// <param name="executionOptions">Options to take into account for the execution.</param>
    /// <param name="provider">The provider handling the call.</param>
    /// <returns>The DeepL provider.</returns>
    private static DeepLProvider ToDeepLProvider(GlobalState owner, ExecutionOptions executionOptions, IDataProvider provider)
    {
        // Package functions are static and receive the provider only as IDataProvider. The pattern
        // match both tests the type and casts in one step.
        if (!(provider is DeepLProvider deepLProvider))
        {
            // This is raised as a system exception, not a validation exception, because it
            // concerns the connection the function was called on rather than an argument value.
            throw
                new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgendpl029",
                    "A DeepL package function was called on something other than a DeepL connection.");
        }

        return deepLProvider;
    }

    /// <summary>
    /// Answers an optional non-empty string argument.
    /// </summary>
    /// <param name="owner">Owner of the data.</param>
    /// <param name="executionOptions">Options to take into account for the execution.</param>
    /// <param name="arguments">The arguments, by parameter name.</param>
    /// <param name="name">The parameter name.</param>
    /// <returns>The value, or null when it is absent or empty.</returns>
    private static string GetOptionalArgument(GlobalState owner, ExecutionOptions executionOptions, System.Collections.Generic.Dictionary<string, object> arguments, string name)
    {
        // A null dictionary and a missing key both give null. A present value is converted with
        // the invariant culture, so a number such as 75 becomes "75" whatever the session's
        // locale.
        string value =
            arguments is not null &&
            arguments.TryGetValue(name, out var candidate)
                ? DataBasicUtility.ConvertToString(owner, executionOptions, candidate, System.Globalization.CultureInfo.InvariantCulture)
                : null;

        // An empty string is folded into null, so callers only test for null. For example, a
        // file_name of '' counts as not given.
        return
            string.IsNullOrEmpty(value)
                ? null
                : value;
    }

    /// <summary>
    /// Answers a required non-empty string argument, or raises a validation exception.
    /// </summary>
    private static string GetRequiredArgument(GlobalState owner, ExecutionOptions executionOptions, System.Collections.Generic.Dictionary<string, object> arguments, string name)
    {
        // Built on GetOptionalArgument, so an empty string fails the same way a missing argument
        // does.
        string value = GetOptionalArgument(owner, executionOptions, arguments, name);

        if (value == null)
        {
            // The message comes from a translated format with the parameter name filled in, such
            // as file_name or target_lang.
            throw
                new ValidationException(
                    owner,
                    executionOptions,
                    "itgendpl016",
                    StringifyFormat.FormatSafe(
                        GetTranslation(owner, executionOptions, "fenladex_dpl_parameter_required_par1"),
                        name));
        }

        return value;
    }

    /// <summary>
    /// Answers a required binary argument, or raises a validation exception.
    /// </summary>
    private static byte[] GetRequiredBytes(GlobalState owner, ExecutionOptions executionOptions, System.Collections.Generic.Dictionary<string, object> arguments, string name)
    {
        // Only an actual byte[] with at least one byte passes. A string, a null or an empty array
        // all fall through to the exception, because no conversion is tried, unlike the string
        // helpers.
        if (arguments is not null &&
            arguments.TryGetValue(name, out var value) &&
            value is byte[] data &&
            data.Length > 0)
        {
            return data;
        }

        // Uses the same translated message as GetRequiredArgument but a different code, so binary
        // and text failures can be told apart.
        throw
            new ValidationException(
                owner,
                executionOptions,
                "itgendpl033",
                StringifyFormat.FormatSafe(
                    GetTranslation(owner, executionOptions, "fenladex_dpl_parameter_required_par1"),
                    name));
    }

    /// <summary>
    /// Issues a JSON request on behalf of a package function, counting it as quota usage.
    /// </summary>
    private System.Text.Json.Nodes.JsonNode SendJsonRequest(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        string packageFunction,
        string method,
        string path,
        System.Text.Json.Nodes.JsonNode body,
        System.Collections.Generic.Dictionary<string, string> headers = null)
    {
        // Forwards to the provider's general SendJsonRequest with fixed flags and this provider's
        // cache settings, passing packageFunction last. Callers pass the qualified function name,
        // such as deepl_translation_memories.start_export.
        return
            SendJsonRequest(
                owner,
                executionOptions,
                sqlExecutionStep,
                method,
                path,
                body,
                true,
                false,
                GetCacheSettings2(owner, executionOptions),
                null,
                null,
                null,
                headers,
                true,
                packageFunction);
    }

    /// <summary>
    /// Uploads file contents with a PUT request.
    /// </summary>
    private void UploadFileContents(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        string packageFunction,
        string path,
        byte[] body,
        string contentType,
        System.Collections.Generic.Dictionary<string, string> headers)
    {
        // Sends the raw bytes as a PUT with the given content type. In the only caller here, the
        // path is the upload_url answered by DeepL, not a path relative to the API.
        SendHttpRequest(
            owner,
            executionOptions,
            sqlExecutionStep,
            "PUT",
            path,
            body,
            contentType,
            true,
            false,
            false,
            headers,
            GetCacheSettings2(owner, executionOptions),
            null,
            null,
            null,
            out ExecutionStatistics executionStatistics,
            packageFunction,
            null);
    }

    /// <summary>
    /// Defines the functions of the document translation package.
    /// </summary>
    /// <param name="owner">Owner of all execution.</param>
    /// <param name="executionOptions">Execution options used while executing PSQL.</param>
    /// <returns>Package functions.</returns>
    private static PredefinedPackageFunctions CreateDocumentsPackage(GlobalState owner, ExecutionOptions executionOptions)
    {
        // A new collection is built on each call; it is reached only while the cached package set
        // is being filled.
        var packageFunctions = new PredefinedPackageFunctions();

        // Pipelined, so the function can answer a row with three columns. The list capacity of 13
        // matches the thirteen parameters. The first three parameters are marked true in
        // CreateParameter, and UploadDocument checks all three again itself.
        packageFunctions.AddPipelinedTableFunction(
            owner, executionOptions,
            "upload_document",
            "Uploads a document to be translated.",
            "Uploads a document to DeepL for translation and answers the document id and key. The translation runs at DeepL; its status and result are read with DocumentStatusesByDocumentId and DocumentResultsByDocumentId. docx, doc, pptx, xlsx and pdf are billed at least 50 000 characters.",
            UploadDocument,
            new TableFunctionParameterList(13)
            {
                CreateParameter(owner, executionOptions, FileContentsField, "byte[]", "blob", true, "The document to translate."),
                CreateParameter(owner, executionOptions, "file_name", "string", "varchar2", true, "The file name; its extension tells DeepL the format."),
                CreateParameter(owner, executionOptions, "target_lang", "string", "varchar2", true, "The language to translate into."),
                CreateParameter(owner, executionOptions, "source_lang", "string", "varchar2", false, "The language of the document; detected when absent."),
                CreateParameter(owner, executionOptions, "output_format", "string", "varchar2", false, "The extension of the format of the result, such as docx."),
                CreateParameter(owner, executionOptions, "formality", "string", "varchar2", false, "default, more, less, prefer_more or prefer_less."),
                CreateParameter(owner, executionOptions, "glossary_id", "string", "varchar2", false, "The glossary to apply; requires source_lang."),
                CreateParameter(owner, executionOptions, "glossary_ids", "string", "varchar2", false, "Comma-separated list of up to 5 glossaries."),
                CreateParameter(owner, executionOptions, "style_id", "string", "varchar2", false, "The style rule list to apply."),
                CreateParameter(owner, executionOptions, "translation_memory_id", "string", "varchar2", false, "The translation memory to apply."),
                CreateParameter(owner, executionOptions, "translation_memory_threshold", "int32", "int32", false, "Minimum matching percentage of a translation memory segment."),
                CreateParameter(owner, executionOptions, "enable_watermark", "boolean", "boolean", false, "Whether a Translated by DeepL watermark is added; docx and pdf only."),
                CreateParameter(owner, executionOptions, "enable_quality_evaluation", "boolean", "boolean", false, "Whether a quality evaluation is made; a beta for select customers.")
            },
            new SqlColumnDefinitionCollection(3)
            {
                CreateColumn(owner, executionOptions, 0, "document_id", "The document id, for DocumentStatusesByDocumentId and DocumentResultsByDocumentId."),
                CreateColumn(owner, executionOptions, 1, "document_key", "The key which encrypts the document at DeepL; needed with the id, and not stored by DeepL for the caller."),
                CreateColumn(owner, executionOptions, 2, "quality_evaluation_job_id", "The job of the quality evaluation, when one was asked for.")
            }
        );

        // Answers the single-function collection for the deepl_documents package.
        return packageFunctions;
    }

    /// <summary>
    /// Uploads a document to be translated.
    /// </summary>
    /// <param name="owner">Owner of the data.</param>
    /// <param name="executionOptions">Options to take into account for the execution.</param>
    /// <param name="sqlExecutionStep">SQL execution step for which metrics are gathered.</param>
    /// <param name="sparseArrayPool">Optional pool for the array.</param>
    /// <param name="queryStatePerExecution">Query state accross 'nested' (recursive) calls to the same GetData endpoint within this execution. Can be used to de-duplicate (recursive) accesses.</param>
    /// <param name="arguments">Function arguments.</param>
    /// <param name="provider">The provider handling the call.</param>
    /// <param name="tag">Optional passed object.</param>
    /// <returns>An array with the document id, its key, and the quality evaluation job id.</returns>
    private static object UploadDocument(
        GlobalState owner, ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool,
        IQueryStatePerExecution queryStatePerExecution, System.Collections.Generic.Dictionary<string, object> arguments,
        IDataProvider provider, object tag)
    {
        // A wrong provider type is rejected before any argument is read.
        var deepLProvider = ToDeepLProvider(owner, executionOptions, provider);

        // Both required checks run before anything is built or reserved. A missing file name or
        // empty document therefore raises before any characters are counted or any request is
        // made.
        string fileName = GetRequiredArgument(owner, executionOptions, arguments, "file_name");
        // The document bytes go unchanged into the file part below; their length is also what the
        // character reservation is computed from.
        byte[] document = GetRequiredBytes(owner, executionOptions, arguments, FileContentsField);

        // The file part always uses application/octet-stream. As the file_name description says,
        // its extension is what tells DeepL the format. target_lang is required and always sent.
        var parts = new System.Collections.Generic.List<MultipartFormDataPart>
        {
            MultipartFormDataPart.File("file", fileName, "application/octet-stream", document),
            MultipartFormDataPart.Text("target_lang", GetRequiredArgument(owner, executionOptions, arguments, "target_lang"))
        };

        // Each optional name here doubles as the form field name. A field is sent only when its
        // argument is present and not empty, so absent options leave DeepL's own defaults in
        // place.
        foreach (string text in new[]
            {
                "source_lang", "output_format", "formality", "glossary_id", "glossary_ids",
                "style_id", "translation_memory_id", "translation_memory_threshold", "enable_watermark",
                "enable_quality_evaluation"
            })
        {
            // Reuses GetOptionalArgument, so numbers and booleans arrive as invariant-culture text
            // before being added as form fields.
            string value = GetOptionalArgument(owner, executionOptions, arguments, text);

            if (value != null)
            {
                // Values reading true or false in any casing are sent in lower case, so True
                // becomes true and FALSE becomes false. Any other value, such as DE or 75, is sent
                // exactly as given.
                parts.Add(
                    MultipartFormDataPart.Text(
                        text,
                        value.ToLowerInvariant() is "true" or "false"
                            ? value.ToLowerInvariant()
                            : value));
            }
        }

        // Besides the body, Build answers the content type header. That header must go with this
        // exact body, since a multipart header names the boundary that separates the parts.
        byte[] body =
            MultipartFormData.Build(
                parts,
                out string contentTypeHeader);

        // Characters are reserved before the request, using an amount ApplyDocumentMinimum derives
        // from the file name and the byte length rather than from the text. reserved keeps that
        // amount for the failure path below.
        long reserved = deepLProvider.ReserveCharacters(
            owner,
            executionOptions,
            ApplyDocumentMinimum(fileName, document.Length));

        // Declared outside the try so the answer is still in scope for parsing after the request
        // succeeds.
        string answer;

        // Only the request sits in the try. A failure while reading the answer after a successful
        // upload leaves the reservation as it is.
        try
        {
            // Posts to /v2/document with the multipart body and its matching header, naming the
            // call deepl_documents.upload_document.
            answer =
                deepLProvider.SendHttpRequest(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    "POST",
                    "/v2/document",
                    body,
                    contentTypeHeader,
                    true,
                    false,
                    true,
                    null,
                    deepLProvider.GetCacheSettings2(owner, executionOptions),
                    null,
                    null,
                    null,
                    out ExecutionStatistics executionStatistics,
                    "deepl_documents.upload_document",
                    null
                );
        }
        catch (System.Exception)
        {
            // On any failure of the request, the reservation is adjusted to 0 billed characters
            // before the exception continues.
            deepLProvider.AdjustBilledCharacters(reserved, 0);

            // A bare throw rethrows the original exception with its stack trace intact.
            throw;
        }

        // The reply is parsed once, and the three ids are read from that one node.
        var document2 = global::BusinessData.JsonHelpers.ParseJson(answer);

        // Answers exactly one row whose three values are in the same order as the declared columns
        // document_id, document_key and quality_evaluation_job_id. The row is drawn from
        // sparseArrayPool when one is passed.
        return
            new ISparseArray[]
            {
                SparseArray.CreateWithPooling(
                    owner, executionOptions,
                    3, sparseArrayPool,
                    global::BusinessData.JsonHelpers.GetPropertyText(document2, "document_id"),
                    global::BusinessData.JsonHelpers.GetPropertyText(document2, "document_key"),
                    global::BusinessData.JsonHelpers.GetPropertyText(document2, "quality_evaluation_job_id")
                )
            };
    }

    /// <summary>
    /// Defines the functions of the translation memory package.
    /// </summary>
    /// <param name="owner">Owner of all execution.</param>
    /// <param name="executionOptions">Execution options used while executing PSQL.</param>
    /// <returns>Package functions.</returns>
    private static PredefinedPackageFunctions CreateTranslationMemoryPackage(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Like the document package, this collection is built only while the shared package set is
        // being filled.
        var packageFunctions = new PredefinedPackageFunctions();

        // A scalar varchar2 function, not a pipelined one, because its only answer is the id of
        // the import job.
        packageFunctions.AddFunction(
            owner, executionOptions,
            "start_import",
            "Imports a TMX file as a new translation memory and answers the id of the import job.",
            "Declares the file to DeepL, uploads it to the signed URL DeepL answers, and answers the job id; TranslationMemoryJobsByJobId says when the new translation memory is ready.",
            StartTranslationMemoryImport,
            new TableFunctionParameterList(3)
            {
                CreateParameter(owner, executionOptions, FileContentsField, "byte[]", "blob", true, "The TMX file, at most 1 GB."),
                CreateParameter(owner, executionOptions, "file_name", "string", "varchar2", true, "The file name, at most 100 characters."),
                CreateParameter(owner, executionOptions, "display_name", "string", "varchar2", false, "The name of the new translation memory.")
            },
            "varchar2"
        );

        // Also scalar, answering just the export job id. The file itself comes later from
        // TranslationMemoryExportFilesByJobId.
        packageFunctions.AddFunction(
            owner, executionOptions,
            "start_export",
            "Exports a translation memory as TMX and answers the id of the export job.",
            "Answers the id of the export job; TranslationMemoryExportFilesByJobId reads the file once the job has completed.",
            StartTranslationMemoryExport,
            new TableFunctionParameterList(1)
            {
                CreateParameter(owner, executionOptions, "translation_memory_id", "string", "varchar2", true, "The translation memory to export.")
            },
            "varchar2"
        );

        // Answers the two functions of the deepl_translation_memories package.
        return packageFunctions;
    }

    /// <summary>
    /// Starts the import of a TMX file as a new translation memory.
    /// </summary>
    /// <param name="owner">Owner of the data.</param>
    /// <param name="executionOptions">Options to take into account for the execution.</param>
    /// <param name="sqlExecutionStep">SQL execution step for which metrics are gathered.</param>
    /// <param name="sparseArrayPool">Optional pool for the array.</param>
    /// <param name="queryStatePerExecution">Query state accross 'nested' (recursive) calls to the same GetData endpoint within this execution. Can be used to de-duplicate (recursive) accesses.</param>
    /// <param name="arguments">Function arguments.</param>
    /// <param name="provider">The provider handling the call.</param>
    /// <param name="tag">Optional passed object.</param>
    /// <returns>The id of the import job.</returns>
    private static object StartTranslationMemoryImport(
        GlobalState owner, ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool,
        IQueryStatePerExecution queryStatePerExecution, System.Collections.Generic.Dictionary<string, object> arguments,
        IDataProvider provider, object tag)
    {
        // Narrows the provider before anything else, exactly as the other package functions do.
        var deepLProvider = ToDeepLProvider(owner, executionOptions, provider);

        // The bytes are read first because the declaration below takes content_length from their
        // length.
        byte[] document = GetRequiredBytes(owner, executionOptions, arguments, FileContentsField);

        // Declares the file before any upload. A 2048-byte file, for example, is declared with
        // content_length 2048. content_type is always application/xml, whatever the file name.
        var content = new System.Text.Json.Nodes.JsonObject
        {
            ["source_file"] = new System.Text.Json.Nodes.JsonObject
            {
                ["file_name"] = GetRequiredArgument(owner, executionOptions, arguments, "file_name"),
                ["content_type"] = "application/xml",
                ["content_length"] = document.Length
            }
        };

        // An empty display name counts as absent.
        string displayName = GetOptionalArgument(owner, executionOptions, arguments, "display_name");

        if (displayName != null)
        {
            // The parameters object is added only when a display name is given; otherwise the body
            // holds source_file alone.
            content["parameters"] =
                new System.Text.Json.Nodes.JsonObject
                {
                    ["display_name"] = displayName
                };
        }

        // This is the first of the two calls: its answer carries both the upload_url used next and
        // the job_id answered at the end.
        var importJob =
            deepLProvider.SendJsonRequest(
                owner,
                executionOptions,
                sqlExecutionStep,
                "deepl_translation_memories.start_import",
                "POST",
                "/v3/translation_memories/import",
                content
            );

        // The upload URL is read from the declaration's answer, so the upload below cannot happen
        // before the declaration has succeeded.
        string uploadUrl = global::BusinessData.JsonHelpers.GetPropertyText(importJob, "upload_url");

        // If the answer has no upload_url, no upload is made and the job id is still answered.
        if (uploadUrl != null)
        {
            // The second call sends the bytes with the same content type that was declared. The
            // request name ends in " upload", so the two calls of one import can be told apart.
            deepLProvider.UploadFileContents(
                owner,
                executionOptions,
                sqlExecutionStep,
                "deepl_translation_memories.start_import upload",
                uploadUrl,
                document,
                "application/xml",
                null
            );
        }

        // Answers the job id, not a translation memory id. As the function description says,
        // TranslationMemoryJobsByJobId tells when the new memory is ready.
        return global::BusinessData.JsonHelpers.GetPropertyText(importJob, "job_id");
    }

    /// <summary>
    /// Starts the export of a translation memory as a TMX file.
    /// </summary>
    /// <param name="owner">Owner of the data.</param>
    /// <param name="executionOptions">Options to take into account for the execution.</param>
    /// <param name="sqlExecutionStep">SQL execution step for which metrics are gathered.</param>
    /// <param name="sparseArrayPool">Optional pool for the array.</param>
    /// <param name="queryStatePerExecution">Query state accross 'nested' (recursive) calls to the same GetData endpoint within this execution. Can be used to de-duplicate (recursive) accesses.</param>
    /// <param name="arguments">Function arguments.</param>
    /// <param name="provider">The provider handling the call.</param>
    /// <param name="tag">Optional passed object.</param>
    /// <returns>The id of the export job.</returns>
    private static object StartTranslationMemoryExport(
        GlobalState owner, ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool,
        IQueryStatePerExecution queryStatePerExecution, System.Collections.Generic.Dictionary<string, object> arguments,
        IDataProvider provider, object tag)
    {
        // Rejects any provider that is not a DeepL connection before the argument is read.
        var deepLProvider = ToDeepLProvider(owner, executionOptions, provider);

        // A missing or empty id raises the validation error before any request is made.
        string translationMemoryId = GetRequiredArgument(owner, executionOptions, arguments, "translation_memory_id");

        // The id is passed through EscapeId before being placed into the path segment. The request
        // has no body.
        var exportJob =
            deepLProvider.SendJsonRequest(
                owner,
                executionOptions,
                sqlExecutionStep,
                "deepl_translation_memories.start_export",
                "POST",
                $"/v3/translation_memories/{EscapeId(translationMemoryId)}/export",
                null
            );

        // Answers the job id of the export. The export file is read separately once the job has
        // completed.
        return global::BusinessData.JsonHelpers.GetPropertyText(exportJob, "job_id");
    }

    /// <summary>
    /// Defines the functions of the voice package.
    /// </summary>
    /// <param name="owner">Owner of all execution.</param>
    /// <param name="executionOptions">Execution options used while executing PSQL.</param>
    /// <returns>Package functions.</returns>
    private static PredefinedPackageFunctions CreateVoicePackage(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Like the other package builders, this runs only while the shared package set is being
        // filled.
        var packageFunctions = new PredefinedPackageFunctions();

        // Scalar, answering the job id. targets is passed as the text of a JSON array, with each
        // entry giving a language and a type.
        packageFunctions.AddFunction(
            owner, executionOptions,
            "start_translate_job",
            "Starts the translation of an audio file and answers the id of the job.",
            "Creates the job, uploads the audio with the signature DeepL answers, and answers the job id; VoiceTranslateJobResultsByJobId and VoiceTranslateJobResultFilesByJobId read the results. Billed per minute.",
            StartVoiceTranslateJob,
            new TableFunctionParameterList(5)
            {
                CreateParameter(owner, executionOptions, FileContentsField, "byte[]", "blob", true, "The audio file, at most 1 GB."),
                CreateParameter(owner, executionOptions, "file_name", "string", "varchar2", true, "The file name."),
                CreateParameter(owner, executionOptions, "content_type", "string", "varchar2", true, "audio/mpeg, audio/wav, audio/ogg, audio/flac, audio/mp4 or audio/webm."),
                CreateParameter(owner, executionOptions, "targets", "string", "varchar2", true, "JSON array of targets, each an object with language and type, such as text/plain or audio/opus."),
                CreateParameter(owner, executionOptions, "source_language", "string", "varchar2", false, "The language spoken; detected when absent.")
            },
            "varchar2"
        );

        // This one column collection is shared by both session functions below, so they answer
        // rows of the same three-column shape.
        var columns = new SqlColumnDefinitionCollection(3)
        {
            CreateColumn(owner, executionOptions, 0, "streaming_url", "The WebSocket URL to stream the audio to."),
            CreateColumn(owner, executionOptions, 1, "token", "The ephemeral token for the stream; a credential with a short life."),
            CreateColumn(owner, executionOptions, 2, "session_id", "The session id; for DeepL's internal use.")
        };

        // Thirteen parameters, of which only source_media_content_type is marked true. The target
        // and media options are all left to CreateRealtimeSession to pass on when given.
        packageFunctions.AddPipelinedTableFunction(
            owner, executionOptions,
            "create_realtime_session",
            "Creates a real-time voice session.",
            "Answers the WebSocket URL and token of a new session; the stream itself is outside SQL (design X-2).",
            CreateRealtimeSession,
            new TableFunctionParameterList(13)
            {
                CreateParameter(owner, executionOptions, "source_media_content_type", "string", "varchar2", true, "The audio format streamed, such as audio/auto or audio/ogg;codecs=opus."),
                CreateParameter(owner, executionOptions, "target_languages", "string", "varchar2", false, "Comma-separated list of up to 5 languages to translate into."),
                CreateParameter(owner, executionOptions, "source_language", "string", "varchar2", false, "The language spoken."),
                CreateParameter(owner, executionOptions, "source_language_mode", "string", "varchar2", false, "auto (a hint) or fixed."),
                CreateParameter(owner, executionOptions, "message_format", "string", "varchar2", false, "json or msgpack."),
                CreateParameter(owner, executionOptions, "target_media_languages", "string", "varchar2", false, "The language to synthesise speech in."),
                CreateParameter(owner, executionOptions, "target_media_content_type", "string", "varchar2", false, "The audio format of synthesised speech."),
                CreateParameter(owner, executionOptions, "target_media_voice", "string", "varchar2", false, "male, female or match."),
                CreateParameter(owner, executionOptions, "spoken_terms_id", "string", "varchar2", false, "The spoken terms collection to inform the transcription."),
                CreateParameter(owner, executionOptions, "glossary_id", "string", "varchar2", false, "The glossary for the translations."),
                CreateParameter(owner, executionOptions, "glossary_ids", "string", "varchar2", false, "Comma-separated glossaries in order of priority."),
                CreateParameter(owner, executionOptions, "formality", "string", "varchar2", false, "default, formal, more, informal or less."),
                CreateParameter(owner, executionOptions, "reporting_tag", "string", "varchar2", false, "Custom reporting tag of the session; overrides the connection attribute reporting-tag.")
            },
            columns
        );

        // Takes just the latest token and answers a row with the same columns as
        // create_realtime_session.
        packageFunctions.AddPipelinedTableFunction(
            owner, executionOptions,
            "reconnect_realtime_session",
            "Reconnects to a real-time voice session.",
            "Exchanges the latest token of a session for a new WebSocket URL and token.",
            ReconnectRealtimeSession,
            new TableFunctionParameterList(1)
            {
                CreateParameter(owner, executionOptions, "token", "string", "varchar2", true, "The latest token of the session.")
            },
            columns
        );

        // Answers three functions: start_translate_job, create_realtime_session and
        // reconnect_realtime_session.
        return packageFunctions;
    }

    #endregion
}
