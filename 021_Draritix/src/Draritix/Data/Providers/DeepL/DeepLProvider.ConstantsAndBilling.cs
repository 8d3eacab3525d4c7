/*
 * Holds the DeepL provider's character budget, its glossary-aware cache keys and its metadata
 * registration. Before a request, ReserveCharacters checks and books an estimate under
 * _usageRealLock, and AdjustBilledCharacters later swaps that estimate for the count actually
 * billed. GetGlossaryEntriesHash reads a glossary's entries for a language pair, hashes them and
 * keeps the hash for a while. ComputeGlossaryFingerprint mixes such a hash into cache key
 * material, so edited entries change the key. RegisterDataContainerMetadata runs the base
 * registration and then the Define and Register steps, and attaches foreign keys last because they
 * look up the object definitions those steps create.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

using BusinessData;

using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.DeepL;

/// <summary>
/// Access to the DeepL translation API.
/// </summary>
/// <remarks>
/// Authentication
/// - There are two APIs: api.deepl.com for paid accounts and api-free.deepl.com for free accounts,
///   <see href="https://developers.deepl.com/docs/getting-started/authentication">Documentation</see>.
/// - Authentication is by HTTP header <c>Authorization: DeepL-Auth-Key {key}</c>.
/// - A free account key ends with <c>:fx</c>, which also decides the host used.
/// </remarks>
public partial class DeepLProvider : JsonProviderFromHttpBase
{
    /// <summary>
    /// Connection attribute name for the cap on billed characters.
    /// </summary>
    private const string BillableUsageCapAttributeName = "max-billed-characters";

    /// <summary>
    /// Usage attribute name under which the billed-character count is reported.
    /// </summary>
    private const string BilledCharactersUsageAttributeName = "billed-characters";

    /// <summary>
    /// ApplyDocumentMinimum uses this as the minimum charge for office and PDF documents.
    /// </summary>
    private const long DefaultMaxBilledCharacters = 50000L;

    /// <summary>
    /// Backing field of CharacterLimit; ReserveCharacters compares the running total against it.
    /// </summary>
    private long billedCharacters;

    /// <summary>
    /// Running total of booked characters. In this code it is only read or changed while holding
    /// _usageRealLock.
    /// </summary>
    private long _billedUsage;

    /// <summary>
    /// How long a glossary fingerprint stays cached, in seconds.
    /// </summary>
    private const int DefaultTranslationCacheDurationInSeconds = 600;

    /// <summary>
    /// Provider name passed when object definitions are added or looked up, so both sides use the
    /// same name.
    /// </summary>
    private const string ProviderName = "DeepL";

    /// <summary>
    /// Names of the segments that group the provider's objects, one per API area.
    /// </summary>
    private const string LanguagesSegment = "Languages";

    private const string AccountSegment = "Account";

    private const string TranslateSegment = "Translate";

    private const string WriteSegment = "Write";

    private const string DocumentsSegment = "Documents";

    private const string GlossariesSegment = "Glossaries";

    private const string StyleRulesSegment = "StyleRules";

    private const string TranslationMemoriesSegment = "TranslationMemories";

    private const string VoiceSegment = "Voice";

    private const string AdminSegment = "Admin";

    private PredefinedQueryDefinitions predefinedQueries;

    private PredefinedDomains predefinedDomains;

    /// <summary>
    /// Static, so the value is shared by every DeepLProvider instance.
    /// </summary>
    private static PredefinedPackages predefinedPackages;

    private const string ApiBaseUrl = "https://api.deepl.com";

    private const string FreeApiBaseUrl = "https://api-free.deepl.com";

    private const string FreeKeySuffix = ":fx";

    private const string AuthorizationHeader = "Authorization";

    private const string ReportingTagHeader = "X-DeepL-Reporting-Tag";

    private const string TraceIdHeader = "X-Trace-ID";

    /// <summary>
    /// Ends with a space so the key can be appended directly, giving "DeepL-Auth-Key {key}".
    /// </summary>
    private const string AuthKeyPrefix = "DeepL-Auth-Key ";

    private const string AdminApiKeyName = "admin-api-key";

    private const string ReportingTagName = "reporting-tag";

    /// <summary>
    /// Connection attribute key for the request size limit; DefaultMaxRequestSizeBytes is the
    /// matching default.
    /// </summary>
    private const string MaxRequestSizeBytesKey = "max-request-size-bytes";

    private const int DefaultMaxRequestSizeBytes = 120000;

    private string authKey;

    private string requestTag;

    private DateTime? usageRefreshedAt;


    /// <summary>
    /// JSON field name under which file contents are sent.
    /// </summary>
    private const string FileContentsField = "file_contents";

    private const int TranslationBatchSize = 100;

    private const int GlossaryBatchSize = 100;

    private const int MemoryBatchSize = 50;

    /// <summary>
    /// Maximum number of characters that may be billed.
    /// </summary>
    internal long CharacterLimit
    {
        // Reads and writes the field directly, without the lock, unlike the usage total.
        get => billedCharacters;
        set => billedCharacters = value;
    }

    /// <summary>
    /// Number of characters billed so far.
    /// </summary>
    internal long BilledCharacters
    {
        get
        {
            // The lock matches the one the writers use, so a read never lands between a check and
            // a booking.
            lock (_usageRealLock)
            {
                return _billedUsage;
            }
        }
    }

    /// <summary>
    /// Books the estimated characters and fails beforehand when the total billed characters
    /// would exceed the limit.
    /// </summary>
    /// <returns>Characters booked on the estimate.</returns>
    internal long ReserveCharacters(
        GlobalState state,
        ExecutionOptions executionOptions,
        long estimate)
    {
        // The check and the increment happen under one lock, so two concurrent reservations cannot
        // both pass against the same old total.
        lock (_usageRealLock)
        {
            // Exceeding is strictly greater than. For example, with a limit of 50000 and 48000
            // booked, an estimate of 2000 brings the total to exactly 50000 and is allowed, while
            // 3000 would make 51000 and throws. On a throw nothing is booked.
            if (_billedUsage + estimate > CharacterLimit)
            {
                throw new ValidationException(state, executionOptions, "itgendpl031",
                    Draritix.Basics.StringifyFormat.FormatSafe(
                        GetTranslation(state, executionOptions, "fenladex_dpl_billed_characters_exceeded_par3"),
                        estimate, _billedUsage, CharacterLimit));
            }

            // The estimate counts as used from now on; AdjustBilledCharacters corrects it once the
            // real figure is known.
            _billedUsage += estimate;
        }

        // Returns the booked amount so the caller can pass it back as the estimate to
        // AdjustBilledCharacters.
        return estimate;
    }

    /// <summary>
    /// Replaces an estimate with the characters actually billed for the request.
    /// </summary>
    internal void AdjustBilledCharacters(long estimate, long actual)
    {
        lock (_usageRealLock)
        {
            // Adds only the difference. With 3000 reserved and 2500 billed, the total drops by
            // 500; with 3500 billed it rises by 500. This step does not check the limit, so the
            // total may end above CharacterLimit.
            _billedUsage += actual - estimate;
        }
    }

    /// <summary>
    /// Number of source characters billed. A .docx, .doc, .pptx, .xlsx or .pdf document is
    /// billed at least 50000 characters.
    /// </summary>
    internal static long ApplyDocumentMinimum(string sourceFileName, long characters)
    {
        // The extension is compared without its dot and in lower case, so "Report.PDF" becomes
        // "pdf".
        string extension = Path.GetExtension(sourceFileName).TrimStart('.').ToLowerInvariant();

        // Only these five extensions get the minimum charge; every other file counts its
        // characters as given.
        bool billedByPayload = extension is "docx" or "doc" or "pptx" or "xlsx" or "pdf";

        // For example, a 1200-character "a.docx" counts as 50000, a 60000-character one counts as
        // 60000, and a 1200-character "a.txt" stays at 1200.
        return billedByPayload
            ? Math.Max(DefaultMaxBilledCharacters, characters)
            : characters;
    }

    /// <summary>
    /// Caching settings used for DeepL translation requests.
    /// </summary>
    internal CacheSettings GetCacheSettings(
        GlobalState instance,
        ExecutionOptions executionOptions)
    {
        // Takes the cache settings from the execution options, using this provider's
        // IsPublicDataSource flag.
        return HttpWorkerConfig.GetCacheSettingsFromExecutionOptions(instance, executionOptions, IsPublicDataSource);
    }

    /// <summary>
    /// Key of a cache entry from the key material plus the fingerprint of the glossary entries,
    /// so an updated glossary yields a new key instead of a stale translation.
    /// </summary>
    internal static string ComputeGlossaryFingerprint(
        byte[] keyMaterial,
        string glossaryFingerprint)
    {
        using SHA256 sha256 = SHA256.Create();

        // A null fingerprint is hashed as an empty string, so null and "" give the same key.
        byte[] fingerprintBytes = Encoding.UTF8.GetBytes(glossaryFingerprint ?? string.Empty);
        // The key material and the fingerprint are concatenated in that order and hashed together.
        // Changing either one changes the resulting key.
        byte[] combined = new byte[keyMaterial.Length + fingerprintBytes.Length];
        Buffer.BlockCopy(keyMaterial, 0, combined, 0, keyMaterial.Length);
        Buffer.BlockCopy(fingerprintBytes, 0, combined, keyMaterial.Length, fingerprintBytes.Length);

        // Keeps only the first 16 of the 32 SHA-256 bytes, which gives a 32-character lower-case
        // hex string.
        return ToHexString(sha256.ComputeHash(combined), 16);
    }

    /// <summary>
    /// Hash of the entries of a glossary for a language pair, cached for ten minutes.
    /// </summary>
    /// <returns>Null when the entries could not be read.</returns>
    internal string GetGlossaryEntriesHash(
        GlobalState instance,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ObjectDefinition objectDefinition,
        string glossaryId,
        string sourceLanguageCode,
        string targetLanguageCode)
    {
        // Both languages are reduced to their base code, so "EN-GB" and "en-US" share the cache
        // entry "en".
        string normalizedLanguageSource = NormalizeLanguageCode(sourceLanguageCode);
        string normalizedLanguageTarget = NormalizeLanguageCode(targetLanguageCode);

        // The cache key has the form "id|source|target", for example "g1|en|de".
        string key = glossaryId + "|" + normalizedLanguageSource + "|" + normalizedLanguageTarget;

        // LastHitDate is only set when the hash is stored (not on reads), so this measures the age
        // since the entries were last fetched.
        if (_glossaryFingerprintCache.TryGetValue(key, out (string Fingerprint, DateTime LastHitDate) cached))
        {
            double ageInSeconds = (DateTime.UtcNow - cached.LastHitDate).TotalSeconds;

            // Entries younger than 600 seconds are returned without a request; older ones fall
            // through and are fetched again.
            if (ageInSeconds < DefaultTranslationCacheDurationInSeconds)
            {
                return cached.Fingerprint;
            }
        }

        string entries;

        try
        {
            // Sends a GET to the v3 glossary entries endpoint, then reads the "entries" text of
            // the first element of the "dictionaries" array.
            entries = JsonHelpers.GetPropertyText(
                JsonHelpers.GetPropertyArray(
                    SendJsonRequest(
                        instance,
                        executionOptions,
                        sqlExecutionStep,
                        "GET",
                        $"/v3/glossaries/{EscapeId(glossaryId)}/entries?source_lang={EscapeId(normalizedLanguageSource)}&target_lang={EscapeId(normalizedLanguageTarget)}",
                        null,
                        false,
                        true,
                        GetCacheSettings(instance, executionOptions),
                        objectDefinition,
                        null,
                        null,
                        null,
                        true,
                        null),
                    "dictionaries")
                .FirstOrDefault(),
                "entries");
        }
        catch (Exception exc) when (exc is not OperationCanceledException)
        {
            // A failed read is logged as a warning and is not cached, so the next call tries the
            // request again.
            DraritixTrace.WriteLine(instance, executionOptions,
                $"Entries of glossary {glossaryId} ({normalizedLanguageSource}-{normalizedLanguageTarget}) not read, so the translation is sent uncached: {exc.Message}",
                "itgendpl032",
                LoggingLevel.Warning);
            // Returning null signals the caller to send the translation without the
            // glossary-dependent cache.
            return null;
        }

        using SHA256 sha256 = SHA256.Create();

        // Null entries hash the same as an empty entry list.
        string? fingerprint = ToHexString(
            sha256.ComputeHash(Encoding.UTF8.GetBytes(entries ?? string.Empty)),
            16);

        // Stores the hash together with the current time, which restarts the 600-second window.
        _glossaryFingerprintCache[key] = (fingerprint, DateTime.UtcNow);

        return fingerprint;
    }

    internal void ClearTranslationCache()
    {
        // Drops every cached glossary hash, so the next GetGlossaryEntriesHash call for any
        // glossary sends a request.
        _glossaryFingerprintCache.Clear();
    }

    private static string NormalizeLanguageCode(string languageCode)
    {
        // Keeps only the part before the first hyphen, in lower case. For example "PT-BR" becomes
        // "pt", and "de" stays "de".
        int hyphen = languageCode.IndexOf('-');

        return (hyphen < 0 ? languageCode : languageCode[..hyphen]).ToLowerInvariant();
    }

    private static string ToHexString(byte[] bytes, int byteCount)
    {
        // Writes two lower-case hex digits per byte for the first byteCount bytes, so byteCount
        // must not exceed the array length.
        StringBuilder sb = new StringBuilder(byteCount * 2);

        for (int i = 0; i < byteCount; i++)
        {
            sb.Append(bytes[i].ToString("x2", CultureInfo.InvariantCulture));
        }

        return sb.ToString();
    }

    /// <summary>
    /// Sets the foreign keys of the DeepL objects, both the declared ones and the conditional
    /// ones that follow from the column names.
    /// </summary>
    private void RegisterForeignKeys(
        GlobalState state,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        DataContainerMetadata dataContainerMetadata)
    {
        // Declared keys are named object_columns_fk, for example "x_a_b_fk" for object x with
        // columns a and b.
        IEnumerable<(string SchemaName, string ObjectName, ForeignKeyDefinition ForeignKey)> declaredKeys =
            ForeignKeySpecs.Select(f => (f.Item1, f.Item2, new ForeignKeyDefinition(
                f.Item2 + "_" + string.Join("_", f.Item3) + "_fk",
                f.Item3,
                f.Item4,
                f.Item5,
                f.Item6,
                KeyGuarantee.Declared)));

        // Conditional keys follow the same pattern with the suffix _cnd and are marked as a
        // textual kind with their own explanation.
        IEnumerable<(string SchemaName, string ObjectName, ForeignKeyDefinition ForeignKey)> conditionalKeys =
            ConditionalForeignKeySpecs.Select(f => (f.Item1, f.Item2, new ForeignKeyDefinition(
                f.Item2 + "_" + string.Join("_", f.Item3) + "_cnd",
                f.Item3,
                f.Item4,
                f.Item5,
                f.Item6,
                KeyGuarantee.Declared,
                ForeignKeyKind.Textual,
                "Follows from the names of the columns and held in every row of the test account on 2026-10-31; not stated by DeepL.")));

        // Grouping by schema and object lets each object receive all its declared and conditional
        // keys in one assignment.
        foreach (var group in declaredKeys.Concat(conditionalKeys).GroupBy(f => (f.SchemaName, f.ObjectName)))
        {
            // Returns null when no object of that name was registered.
            ObjectDefinition objectDefinition =
                dataContainerMetadata.GetObjectDefinitionByName(state, executionOptions, sqlExecutionStep, ProviderName, group.Key.SchemaName, group.Key.ObjectName);

            // Objects that are not found are skipped silently, so their keys are simply lost.
            if (objectDefinition != null)
            {
                // Replaces the object's ForeignKeys array instead of appending to it.
                objectDefinition.ForeignKeys = group.Select(f => f.ForeignKey).ToArray();
            }
        }
    }

    /// <summary>
    /// Catalog of the DeepL container in the execution catalogs.
    /// </summary>
    protected override string MainCatalog => "DeepL";

    /// <summary>
    /// DeepL authenticates with an API key in the Authorization header instead of OAuth.
    /// </summary>
    public override bool SupportsOAuthAuthentication => false;

    /// <summary>
    /// Builds the DeepL catalog on top of the base registration.
    /// </summary>
    protected override void RegisterDataContainerMetadata(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IConnection connection,
        DataContainerMetadata dataContainerMetadata)
    {
        // The base registration runs first, before any DeepL object is defined.
        base.RegisterDataContainerMetadata(
            owner,
            executionOptions,
            sqlExecutionStep,
            connection,
            dataContainerMetadata);

        // Each step adds one group of objects to dataContainerMetadata.
        DefineTables2(owner, executionOptions, sqlExecutionStep, dataContainerMetadata);
        DefineTableFunctions(owner, executionOptions, sqlExecutionStep, dataContainerMetadata);
        DefineObjects(owner, executionOptions, sqlExecutionStep, dataContainerMetadata);
        DefineGlossaryTables(owner, executionOptions, sqlExecutionStep, dataContainerMetadata);
        DefineStyleRuleTables(owner, executionOptions, sqlExecutionStep, dataContainerMetadata);
        RegisterDefinitions(owner, executionOptions, sqlExecutionStep, dataContainerMetadata);
        RegisterVoiceTables(owner, executionOptions, sqlExecutionStep, dataContainerMetadata);
        DefineTables(owner, executionOptions, sqlExecutionStep, dataContainerMetadata);

        // Runs last because it only finds objects the steps above have already registered; any
        // object defined after this call would get no foreign keys.
        RegisterForeignKeys(owner, executionOptions, sqlExecutionStep, dataContainerMetadata);
    }

    private ODataObjectDefinition CreateODataObjectDefinition(
        GlobalState instance,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        DataContainerMetadata dataContainerMetadata,
        string schemaOuter,
        string objectName,
        DeepLOperation operation,
        string resourceKey,
        string uri,
        string primaryKeyField,
        string[] compositePrimaryKeyFields,
        TableFunctionParameterList tableFunctionParameters,
        bool supportsInsert,
        bool supportsUpdate,
        bool supportsDelete,
        string documentationCommentOuter)
    {
        // A null parameter list makes the object a table; a non-null one makes it a table
        // function. The display name is the resource placeholder "{res:key}".
        ODataObjectDefinition objectDefinition = AddODataEntity(
            instance,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            ProviderName,
            schemaOuter,
            objectName,
            tableFunctionParameters == null ? "table" : "tablefunction",
            "{res:" + resourceKey + "}",
            uri,
            null,
            null,
            false,
            primaryKeyField,
            ODataFieldSelectionMethod.NotRequired,
            null,
            GenericProvider.STATIC_AVG_LATENCY_MS,
            GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
            GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
            GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
            null,
            tableFunctionParameters,
            supportsInsert ? uri : null,
            supportsUpdate ? uri : null,
            supportsDelete ? uri : null,
            true,
            supportsInsert,
            supportsUpdate,
            supportsDelete,
            documentationCommentOuter,
            null,
            null,
            null,
            null,
            false,
            false,
            false,
            null,
            operation);

        // A composite key is only set when one is given; otherwise the object keeps the single
        // primaryKeyField.
        if (compositePrimaryKeyFields != null)
        {
            objectDefinition.CompositePrimaryKeyFields = compositePrimaryKeyFields;
        }

        return objectDefinition;
    }

    private static TableFunctionParameterList CreateSourceTextParameterList(
        GlobalState state,
        ExecutionOptions options,
        string name,
        string documentationComment)
    {
        // The list holds just the one source text parameter; AddTranslationParameters can append
        // the optional ones afterwards.
        TableFunctionParameterList parameters = new TableFunctionParameterList(1);

        // Passes true for the flag that AddTranslationParameters sets to false for the parameters
        // it documents as optional.
        parameters.Add(new TableFunctionParameter(
            state,
            options,
            name,
            "string",
            "varchar2",
            true,
            null,
            documentationComment));

        return parameters;
    }

    private static void AddTranslationParameters(
        GlobalState state,
        ExecutionOptions options,
        TableFunctionParameterList parameters)
    {
        // Appends 19 parameters in a fixed order. Each is passed false and null, and its text
        // describes what the value does.
        parameters.Add(new TableFunctionParameter(state, options, "source_lang", "string", "varchar2", false, null,
            "Language of the text. When absent, DeepL detects it; a glossary requires it."));
        parameters.Add(new TableFunctionParameter(state, options, "context", "string", "varchar2", false, null,
            "Text that influences the translation without being translated itself. Not billed."));
        parameters.Add(new TableFunctionParameter(state, options, "formality", "string", "varchar2", false, null,
            "default, more, less, prefer_more or prefer_less."));
        parameters.Add(new TableFunctionParameter(state, options, "model_type", "string", "varchar2", false, null,
            "quality_optimized, prefer_quality_optimized or latency_optimized."));
        parameters.Add(new TableFunctionParameter(state, options, "split_sentences", "string", "varchar2", false, null,
            "0 (no splitting), 1 (default) or nonewlines."));
        parameters.Add(new TableFunctionParameter(state, options, "preserve_formatting", "boolean", "boolean", false, null,
            "Whether DeepL keeps the formatting even where it would correct it."));
        parameters.Add(new TableFunctionParameter(state, options, "tag_handling", "string", "varchar2", false, null,
            "xml or html."));
        parameters.Add(new TableFunctionParameter(state, options, "tag_handling_version", "string", "varchar2", false, null,
            "v1 or v2."));
        parameters.Add(new TableFunctionParameter(state, options, "outline_detection", "boolean", "boolean", false, null,
            "False disables the automatic detection of the XML structure."));
        parameters.Add(new TableFunctionParameter(state, options, "non_splitting_tags", "string", "varchar2", false, null,
            "Comma-separated XML tags which never split sentences."));
        parameters.Add(new TableFunctionParameter(state, options, "splitting_tags", "string", "varchar2", false, null,
            "Comma-separated XML tags which always split sentences."));
        parameters.Add(new TableFunctionParameter(state, options, "ignore_tags", "string", "varchar2", false, null,
            "Comma-separated XML tags whose content is not translated."));
        parameters.Add(new TableFunctionParameter(state, options, "glossary_id", "string", "varchar2", false, null,
            "The glossary to apply; requires source_lang."));
        parameters.Add(new TableFunctionParameter(state, options, "glossary_ids", "string", "varchar2", false, null,
            "Comma-separated list of up to 5 glossaries; excludes glossary_id."));
        parameters.Add(new TableFunctionParameter(state, options, "style_id", "string", "varchar2", false, null,
            "The style rule list to apply."));
        parameters.Add(new TableFunctionParameter(state, options, "translation_memory_id", "string", "varchar2", false, null,
            "The translation memory to apply."));
        parameters.Add(new TableFunctionParameter(state, options, "translation_memory_threshold", "int32", "int32", false, null,
            "Minimum matching percentage of a translation memory segment; below 50 is 50."));
        parameters.Add(new TableFunctionParameter(state, options, "custom_instructions", "string", "varchar2", false, null,
            "JSON array of up to 10 instructions of at most 300 characters."));
        parameters.Add(new TableFunctionParameter(state, options, "reporting_tag", "string", "varchar2", false, null,
            "Custom reporting tag of the request; overrides the connection attribute reporting-tag."));
    }
}
