/*
 * Connection handling for an abstract HTTP-based JSON provider. OnOpen checks the data container
 * against the provider name, stores the credentials, clears version data, runs the URL-check hook
 * and logs in. Any exception it raises is tagged with diagnostic context and rethrown.
 * GetProviderAttributes registers the configurable settings, each with a default, a getter and a
 * setter delegate. The API base URL lives in one field: SetApiBaseUrl validates it, ResetCache
 * clears it, and ApiBaseUrl and GetApiBaseUrlTrimSlash read it. GetResultCacheId strips the scheme
 * and common query options before calling base, so URLs that differ only in those parts map to one
 * cache id.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

using Draritix.Basics;
using Draritix.Data.Providers.Http;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.OData;

public abstract partial class JsonProviderFromHttpBase : HttpBasedProvider, IJsonConsumingProvider
{
    /// <summary>
    /// Keyed by string; a ConcurrentDictionary lets concurrent callers add and read entries without
    /// extra locking.
    /// </summary>
    private ConcurrentDictionary<string, JsonDatabaseColumnDefinitionCollection> columnDefinitionCache = new ConcurrentDictionary<string, JsonDatabaseColumnDefinitionCollection>();
    private int defaultJoinSetPointsPerRequest = 60;
    private int defaultMaxOdataFilters = 100;
    private int defaultPartitionCallsLimit = 500;
    /// <summary>
    /// MaxDepth comes from DefaultBufferLength (256). Utc handling converts local DateTime values
    /// to UTC kind during serialization.
    /// </summary>
    private readonly JsonSerializer jsonSerializer = new JsonSerializer { MaxDepth = DefaultBufferLength, DateTimeZoneHandling = DateTimeZoneHandling.Utc };

    private readonly Dictionary<string, (string, string)> lineEntities = new Dictionary<string, (string, string)>();
    private int pagingRetryCount;
    private bool isFetchInProgress;
    private bool isPartitioned;
    /// <summary>
    /// Backing field for ApiBaseUrl, assigned by SetApiBaseUrl after its syntax check passes.
    /// </summary>
    private string? lastServiceUrl;
    private bool isNativeScalarSupported;

    public JsonProviderFromHttpBase(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep)
        : base(owner, executionOptions, sqlExecutionStep)
    {
    }

    public override string MainCategory
    {
        get { return "Cloud"; }
    }

    /// <summary>
    /// Backed by pagingRetryCount and writeable only from inside this class.
    /// </summary>
    protected int MinimumNumberPartitionApiCallsRemainingHardLimit
    {
        get { return pagingRetryCount; }
        private set { pagingRetryCount = value; }
    }

    /// <summary>
    /// Backed by isFetchInProgress and writeable only from inside this class.
    /// </summary>
    protected bool CheckMandatoryFilters
    {
        get { return isFetchInProgress; }
        private set { isFetchInProgress = value; }
    }

    protected virtual bool UseNewJsonPathSyntax
    {
        get { return false; }
    }

    protected virtual bool ServiceReturnsXml
    {
        get { return false; }
    }

    /// <summary>
    /// Backed by isPartitioned; subclasses may set it.
    /// </summary>
    public bool UseBatchInsert
    {
        get { return isPartitioned; }
        protected set { isPartitioned = value; }
    }

    /// <summary>
    /// Base OnOpen runs first, then the checks in a fixed order. The catch block wraps every
    /// failure after the base call, including the exceptions thrown here.
    /// </summary>
    public override void OnOpen(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        SerializableDatabase database,
        DataContainer dataContainer,
        Credentials credentials
    )
    {
        base.OnOpen(owner, executionOptions, sqlExecutionStep, database, dataContainer, credentials);

        try
        {
            // Checked before the type test and the ProviderName read, so those never see null;
            // each check uses its own error code.
            if (null == dataContainer)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenoda840", $"No data container found for '{Name}' (user '{credentials?.UserLogOnCode}').");
            }

            if (dataContainer is not SerializableDataContainer)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenoda839", $"No data container found for '{Name}' (user '{credentials?.UserLogOnCode}').");
            }

            // Case-insensitive ordinal comparison, so a container whose ProviderName is "ODATA" is
            // accepted by a provider named "OData".
            if (!string.Equals(dataContainer.ProviderName, Name, StringComparison.OrdinalIgnoreCase))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenoda470", $"Can not use data container for '{Name}' (user '{credentials?.UserLogOnCode}').");
            }

            // Credentials are stored and the version text and number reset before the URL hook and
            // Login, so both see the current user and no earlier version.
            SetUserLogOnCode(owner, executionOptions, credentials?.UserLogOnCode);
            Password = credentials?.Password;
            SetDatabaseVersion(owner, executionOptions, null!);
            SetDatabaseVersionNumber(owner, executionOptions, null);

            // Override point that runs after credentials are set and before login; the default
            // only calls CheckUrls.
            OnAfterInitializeConnectionString(owner, executionOptions, sqlExecutionStep!);

            // A false result becomes a ValidationException whose text is the translation of the
            // key from GetInvalidPasswordMessage.
            if (!Login(owner, executionOptions, sqlExecutionStep, credentials!))
            {
                throw new ValidationException(owner, executionOptions, "itgenoda005", Translations.GetTranslationOfKey(owner, executionOptions, GetInvalidPasswordMessage()));
            }
        }
        catch (Exception e)
        {
            // Every value is read with null-conditional access, so a missing database, container
            // or credentials adds a null entry instead of raising a new exception inside the
            // handler.
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-onopen-database-licensed", database?.IsUseLicensed(owner, executionOptions));
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-onopen-name", database?.Name);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-onopen-dc-provider", dataContainer?.ProviderName);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-onopen-dc-alias", dataContainer?.Alias);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-onopen-dc-licensed", dataContainer?.IsUseLicensed(owner, executionOptions));
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-onopen-user", credentials?.UserLogOnCode);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-onopen-data-container-id", credentials?.DataContainerId);

            // A bare rethrow keeps the original exception and its stack trace, now carrying the
            // added Data entries.
            throw;
        }
    }

    /// <summary>
    /// Default hook only checks URLs; overrides that skip the base call skip CheckUrls.
    /// </summary>
    protected virtual void OnAfterInitializeConnectionString(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep
    )
    {
        CheckUrls(owner, executionOptions, sqlExecutionStep);
    }

    /// <summary>
    /// Returns a translation key rather than display text; OnOpen translates it.
    /// </summary>
    protected virtual string GetInvalidPasswordMessage()
    {
        return "fenladex_odata_incorrect_user_pwd";
    }

    public virtual JsonCheckRules GetJsonCheckRules(GlobalState owner, ExecutionOptions executionOptions)
    {
        return new JsonCheckRules();
    }

    public override bool SupportsNativeScalarRequests
    {
        get { return true; }
    }

    public virtual bool DefaultUseBatchInsert 
    {
        get { return true; }
    }

    /// <summary>
    /// Default batch size of 250 rows for batched inserts.
    /// </summary>
    public override long? DefaultMaxNumberOfRowsInBatchedInsert
    {
        get { return 250; }
    }

    protected virtual bool AllowsBatchInsert
    {
        get { return true; }
    }

    protected virtual bool CheckXmlOnInvalidCharacterReferences
    {
        get { return true; }
    }

    protected virtual bool CheckXmlOnInvalidCharacters
    {
        get { return true; }
    }

    /// <summary>
    /// Default of one; subclasses override it to allow more.
    /// </summary>
    public virtual int GetMaxParallelFillPseudoColumns(GlobalState owner, ExecutionOptions executionOptions)
    {
        return 1;
    }

    /// <summary>
    /// Null or empty text gives false. Otherwise only a literal "&lt;?xml " at position zero
    /// counts, so "&lt;?xml version=..." is true, while leading whitespace, a byte-order mark or
    /// "&lt;?XML " gives false.
    /// </summary>
    protected bool IsTextPossiblyXml(string htmlText)
    {
        if (string.IsNullOrEmpty(htmlText))
        {
            return false;
        }

        return htmlText.StartsWith("<?xml ");
    }

    /// <summary>
    /// Starts from the base attributes and appends the settings below. Some defaults are inline
    /// lambdas (500, null, 60); the rest come from resolver methods.
    /// </summary>
    public override ProviderAttributes GetProviderAttributes(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep)
    {
        ProviderAttributes providerAttributes = base.GetProviderAttributes(
            owner, executionOptions, sqlExecutionStep
        );

        providerAttributes.Add(owner, executionOptions, new ProviderAttribute<int>(owner, executionOptions, sqlExecutionStep, typeof(JsonProviderFromHttpBase), "limit-partition-calls-left", null, "{res:fenladex_pae_limit_partition_calls_left}", null!,
            (i, j, _sqlExecutionStep) => 500,
            GetMinimumNumberPartitionApiCallsRemainingHardLimit,
            SetMinimumNumberPartitionApiCallsRemainingHardLimit
        ));

        providerAttributes.Add(owner, executionOptions, new ProviderAttribute<bool>(owner, executionOptions, sqlExecutionStep, typeof(JsonProviderFromHttpBase), "add-odata-mandatory-filters", null, "{res:fenladex_pae_add_odata_mandatory_filters}", null!,
            GetDefaultAddMandatoryFilters,
            GetCheckMandatoryFilters,
            SetCheckMandatoryFilters
        ));

        // Uses the long positional constructor with a URL value kind; IsApiUrlSuppliedByUser,
        // false unless overridden, is passed in two positions.
        providerAttributes.Add(owner, executionOptions, new ProviderAttribute<string>(owner, executionOptions, sqlExecutionStep, typeof(JsonProviderFromHttpBase), "api-url", "{res:fenladex_provider_attribute_api_url}", "{res:fenladex_pae_api_url}", null!, null,
            GetApiBaseUrl,
            ApplyApiBaseUrl,
            false, true, true, IsApiUrlSuppliedByUser, default, null, 5, null, true, false, false, false, false, ProviderAttributeValueKind.Url, null, IsApiUrlSuppliedByUser
        ));

        providerAttributes.Add(owner, executionOptions, new ProviderAttribute<int?>(owner, executionOptions, sqlExecutionStep, typeof(JsonProviderFromHttpBase), "metadata-cache-max-age-sec", null, "{res:fenladex_pae_metadata_cache_max_age_sec}", null!,
            (i, j, _sqlExecutionStep) => null,
            GetMetadataCacheMaxAgeSec,
            SetMetadataCacheMaxAgeSec
        ));

        providerAttributes.Add(owner, executionOptions, new ProviderAttribute<bool>(owner, executionOptions, sqlExecutionStep, typeof(JsonProviderFromHttpBase), "use-batch-insert", null, "{res:fenladex_pae_use_batch_insert}", null!,
            GetDefaultUseBatchInsert,
            GetUseBatchInsert,
            SetUseBatchInsert
        ));

        providerAttributes.Add(owner, executionOptions, new ProviderAttribute<int>(owner, executionOptions, sqlExecutionStep, typeof(JsonProviderFromHttpBase), "join-set-points-per-request", null, "{res:fenladex_pae_join_set_points_per_request}", null!,
            (i, j, _sqlExecutionStep) => 60,
            GetValuesCountPerRequestOnJoinSet,
            SetValuesCountPerRequestOnJoinSet
        ));

        providerAttributes.Add(owner, executionOptions, new ProviderAttribute<int>(owner, executionOptions, sqlExecutionStep, typeof(JsonProviderFromHttpBase), "max-odata-filters", null, "{res:fenladex_pae_max_odata_filters}", null!,
            ResolveDefaultMaxCountODataFilters,
            GetMaxCountODataFilters,
            SetMaxCountODataFilters
        ));

        providerAttributes.Add(owner, executionOptions, new ProviderAttribute<bool>(owner, executionOptions, sqlExecutionStep, typeof(JsonProviderFromHttpBase), "filter-in-operator", null, "{res:fenladex_pae_filter_in_operator_desc}", null!,
            ResolveDefaultSupportsFilterInOperator,
            GetSupportsFilterInOperator,
            SetSupportsFilterInOperator
        ));

        providerAttributes.Add(owner, executionOptions, new ProviderAttribute<int>(owner, executionOptions, sqlExecutionStep, typeof(JsonProviderFromHttpBase), "max-odata-rewrite-in-count", null, "{res:fenladex_pae_max_odata_rewrite_in_count_desc}", null!,
            ResolveDefaultMaxRewriteInCount,
            GetMaxRewriteInCount,
            SetMaxRewriteInCount
        ));

        return providerAttributes;
    }

    /// <summary>
    /// Checks in two stages. A null definition raises a ValidationException, and an object that is
    /// not licensed raises a licence exception. Both are tagged with the object name and rethrown.
    /// </summary>
    public void ValidateObjectUse(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        ObjectDefinition? objectDefinition,
        QueryObject? queryObject
    )
    {
        try
        {
            if (objectDefinition == null)
            {
                throw new ValidationException(owner, executionOptions, "itgenoda021", Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda021_user_message"), null, null, null, null, false, null, null, null,
                    null, null, null, objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)
                );
            }

            // queryObject may be null and is passed on as is.
            if (!IsObjectUseLicensed(owner, executionOptions, objectDefinition, queryObject!))
            {
                // The contract code in the message is read with ?., so a null license info leaves
                // that format argument null.
                LicenseInfo licenseInfo = LicenseUtility.GetLicenseInfo(owner, executionOptions);

                throw new DraritixLicenceException(owner, executionOptions, "itgenoda022",
                    StringifyFormat.FormatSafe(Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_oda220_msg_par2"), objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), licenseInfo?.LicenseContractCode),
                    Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_oda220_hint"),
                    naturalKey: objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)
                );
            }
        }
        catch (Exception e)
        {
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-validation-use-object-name", objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));
            throw;
        }
    }

    public string? ApiBaseUrl 
    {
        get { return lastServiceUrl; }
    }

    /// <summary>
    /// Only acts when the value changes, so repeated calls with the same URL neither trace nor
    /// validate.
    /// </summary>
    public void SetApiBaseUrl(GlobalState owner, ExecutionOptions executionOptions, string? value)
    {
        if (lastServiceUrl != value)
        {
            owner.Trace(executionOptions, $"Set API base URL to '{value}'.", "itgenoda387");

            // Check valid URL syntax.

            if (!string.IsNullOrEmpty(value) && !HttpHelper.IsStringUrl(owner, executionOptions, value))
            {
                throw new ValidationException(owner, executionOptions, "itgenoda479", Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda479_user_message"), Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda479_hint"),
                    null, value
                );
            }

            lastServiceUrl = value;
        }
    }

    protected virtual bool IsApiUrlSuppliedByUser 
    {
        get { return false; }
    }

    /// <summary>
    /// Null or empty is returned unchanged. Trim('/') removes slashes from both ends, but it only
    /// runs when the URL ends with '/'; "svc/v1/" becomes "svc/v1" and "/svc/" becomes "svc".
    /// </summary>
    public override string? GetApiBaseUrlTrimSlash(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition)
    {
        if (String.IsNullOrEmpty(lastServiceUrl))
        {
            return lastServiceUrl;
        }

        if (lastServiceUrl.EndsWith("/"))
        {
            return lastServiceUrl.Trim('/');
        }

        return lastServiceUrl;
    }

    /// <summary>
    /// Base cache reset runs first, then the URL is cleared; passing null skips the syntax check in
    /// SetApiBaseUrl.
    /// </summary>
    protected override void ResetCache(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep)
    {
        base.ResetCache(owner, executionOptions, sqlExecutionStep);
        SetApiBaseUrl(owner, executionOptions, null!);
    }

    public virtual string ServiceUrlPartitionPlaceHolder
    {
        get { return null!; }
    }

    /// <summary>
    /// Only the URL given to base is shortened; originalAbsoluteUrl is passed on untouched.
    /// </summary>
    protected override string GetResultCacheId(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        CacheSettings cacheSettings,
        string? absoluteUrl,
        ObjectDefinition? objectDefinition,
        string? partitionCode,
        string dataContainerId,
        string prefix, string postfix, string? callSafeNameOverrule, string? originalAbsoluteUrl, bool eatIdenticalPrefixes
    )
    {
        // Replace removes every occurrence, not just a leading scheme.
        absoluteUrl = absoluteUrl?.Replace("https://", null);
        absoluteUrl = absoluteUrl?.Replace("http://", null);

        // Check whether the URL only has minor query options - drop them.

        bool hasClauses = false;

        if (!string.IsNullOrEmpty(absoluteUrl))
        {
            // Each option is cut at its first occurrence, in this order. Once a cut has happened,
            // a trailing '?' is dropped after each step.
            string[] queryParameters = new string[] { "$skip=", "$select=", "$filter=", "$expand=" };

            foreach (string queryParameter in queryParameters)
            {
                int i = absoluteUrl.IndexOf(queryParameter);

                if (i != -1)
                {
                    absoluteUrl = absoluteUrl.Substring(0, i);
                    hasClauses = true;
                }

                if (hasClauses && absoluteUrl.EndsWith("?"))
                {
                    absoluteUrl = absoluteUrl.Substring(0, absoluteUrl.Length - 1);
                }
            }
        }

        return base.GetResultCacheId(owner, executionOptions, sqlExecutionStep, cacheSettings, absoluteUrl, objectDefinition, partitionCode, dataContainerId, prefix, postfix, callSafeNameOverrule, originalAbsoluteUrl, eatIdenticalPrefixes);
    }

    /// <summary>
    /// Default adds no row-cap parameter; subclasses return URL text for the given row limit.
    /// </summary>
    protected virtual string? GetUrlParameterRowCap(long maximumNumberOfRows)
    {
        return null;
    }

    /// <summary>
    /// Object-aware overload forwards to the count-only one, so a subclass can override either.
    /// </summary>
    protected virtual string? GetUrlParameterRowCap(ODataObjectDefinition objectDefinition, long maximumNumberOfRows)
    {
        return GetUrlParameterRowCap(maximumNumberOfRows);
    }

    private static int? rowCountProbePageSizeOverride;
    private static int? rowCountProbePagesOverride;
    /// <summary>
    /// ThreadStatic gives each thread its own copy, starting as null.
    /// </summary>
    [ThreadStatic]
    private static bool? threadLocalLicenseState;
    private int pageSizeOverride;

    private const string NullLiteral = "null";
    /// <summary>
    /// Also used as the serializer's MaxDepth in the field initializer above.
    /// </summary>
    private const int DefaultBufferLength = 256;

    /// <summary>
    /// Static, so all instances share it.
    /// </summary>
    private static readonly Dictionary<string, decimal?> probabilityByValueCache = new Dictionary<string, decimal?>();
    private static char QuoteCharacter;
    private static char SplitCharacter;
    private static char[] SplitCharacters;
}
