/*
 * Exposes the open Excel workbooks and an in-memory table of formula performance measurements as
 * queryable objects for the surrounding data-provider framework. GetDataContainerMetadata builds a
 * catalog and caches it for 60 seconds. In it, each workbook name is a catalog, list objects sit
 * under schema TABLES and workbook names under WORKBOOK_NAMES, next to the fixed
 * CONTROL.DataDictionary.UDFMeasurements table. GetObjectMetadata resolves a requested name
 * against that catalog and derives columns from Excel when a definition has no fields.
 * FetchYieldUnfilteredInternal converts the range's cells to the column types and keeps the rows
 * in a per-workbook, per-object result cache. Actions, scalars, tables and updates are not
 * supported and report Incapable.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.ExcelAddIn;
using Draritix.Producer.Windows.Forms;
using Microsoft.Office.Interop.Excel;

namespace Draritix.Producer.Control.Provider
{
    public partial class DraritixControlProvider: GenericServiceDataProvider
    {
        public const int DEFAULT_ORDER_PROVIDER = 90100;

        /// <summary>
        /// Result cache of converted Excel rows. The outer map is keyed by workbook name and
        /// compares case-insensitively, because ResetCache creates it with OrdinalIgnoreCase. Each
        /// inner map is created on first use in the fetch path with the default comparer, and is
        /// keyed case-sensitively by the object's fully qualified name. The field is only assigned
        /// in ResetCache, which must therefore have run before a fetch reaches it. Concurrent
        /// dictionaries let parallel fetches read and replace entries without extra locking.
        /// </summary>
        private ConcurrentDictionary<string, ConcurrentDictionary<string, ExcelResultCache>> workbookToTableToSetCache;

        /// <summary>
        /// Lifetime in milliseconds of the cached data container metadata.
        /// </summary>
        private const int METADATA_CACHE_LIFETIME_MS = 60000;

        /// <summary>
        /// Last catalog built by GetDataContainerMetadataInternal; null until the first call. It is
        /// read outside the lock but replaced only inside dataContainerMetadataCacheLock, together
        /// with its expiry.
        /// </summary>
        private DataContainerMetadata dataContainerMetadataCache;

        /// <summary>
        /// UTC moment after which the cached catalog is rebuilt. It is set to the build's
        /// completion time plus METADATA_CACHE_LIFETIME_MS, so a catalog finished at time T is
        /// reused until T plus 60 seconds.
        /// </summary>
        private DateTime dataContainerMetadataCacheExpiryUtc;

        /// <summary>
        /// Catalog name of the provider's own objects.
        /// </summary>
        private const string MY_SCHEMA = "CONTROL";

        /// <summary>
        /// Schema name of the data dictionary.
        /// </summary>
        private const string OWN_DATADICTIONARY = "DataDictionary";
        
        /// <summary>
        /// Table name of the UDF measurements.
        /// </summary>
        private const string OWN_UDFMEASUREMENTS = "UDFMeasurements";

        /// <summary>
        /// Schema under which every Excel list object is registered, with the workbook name as
        /// catalog. The fetch path reads such objects through the list's data body range.
        /// </summary>
        private const string OWN_TABLESCHEMA = "TABLES";

        /// <summary>
        /// Schema for workbook-level Excel names, registered as DraritixControlObjectType.Single.
        /// When the referenced range holds more than one cell, the fetch path treats its first row
        /// as a header and skips it.
        /// </summary>
        private const string OWN_NAMEDCELLSCHEMA = "WORKBOOK_NAMES";

        /// <summary>
        /// Returns null because catalogs are set per object instead: the workbook name for Excel
        /// objects and CONTROL for the measurement table.
        /// </summary>
        protected override string MainCatalog => null;

        /// <summary>
        /// Returns the category of the provider.
        /// </summary>
        public override string MainCategory => "Internal";

        /// <summary>
        /// Returns the name of the provider, such as Exact for Exact Online.
        /// </summary>
        public override string ShortName => "control";
        
        public override string Abbreviation => "ic";
        
        public override string Description => "Draritix Control model and Excel data such as ranges.";
        public override string Documentation => null;
        
        /// <summary>
        /// No logon code or password defaults. Together with the ReadOnly edit modes below, the
        /// provider offers no credential fields to fill in.
        /// </summary>
        public override string DefaultUserLogonCode => null;
        
        public override string DefaultPassword => null;
        
        public override Editability UserLogonCodeMode => Editability.ReadOnly;
        
        public override Editability PasswordMode => Editability.ReadOnly;
        
        /// <summary>
        /// Fixed GUID, so every instance reports the same default connection identifier. A new Guid
        /// struct is built on each read, but always with an equal value.
        /// </summary>
        public override Guid DefaultConnectionId => new Guid( "A7B83EC6-6509-4867-9917-7C39EA0F0740" );
        
        public override System.String UserLogOnCodeLabel => null;
        
        public override System.String IconResourceName16 => null;
        
        public override System.String IconResourceName32 => null;
        
        public override System.String PasswordLabel => null;
        
        public override System.String PasswordHint => null;
        
        public override System.String UserLogonCodeHint => null;
        
        public override System.String DocumentationURL => null;
        
        public override System.String DownloadImplementationURL => null;
        
        public override bool IsProductionUseAllowed => true;
        
        public override bool IsPublicDataSource => false;
        
        public override bool IsCommunityEdition => false;

        public override bool IsInfluencerMaximumNumberOfJoins => true;

        /// <summary>
        /// Builds the seven tunable settings of this provider. Each ProviderAttribute receives a
        /// name, a resource label, a default-value lambda, a getter and a setter. The first six
        /// read and write values held outside this provider. The last one, the Excel result-cache
        /// lifetime, is backed by the instance field cacheMaxAgeSec through GetCacheMaxAgeSec and
        /// SetCacheMaxAgeSec. A fresh ProviderAttributes collection is built on every call, so the
        /// getters report the current values each time.
        /// </summary>
        public override ProviderAttributes GetProviderAttributes(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            var result = new ProviderAttributes();

            // The four integer cache-age settings that follow share the default 46800 and differ
            // only in their name, resource key and the field their getter and setter use.
            result.Add(owner, executionOptions,
                        new ProviderAttribute<int>(
                            owner
                            , executionOptions

                            , sqlExecutionStep
                            , typeof(DraritixControlProvider)
                            , "eol-http-disk-cache-max-sec-gl-accounts"
                            , null
                            , "{res:fenladex_pae_eol_http_disk_cache_max_sec_gl_accounts}"
                            , null
                            , (g, e, p) => 46800
                            , (g, e, p) => UdfExactOnline.EOL_CACHE_MAX_AGE_SEC_GL_ACCOUNTS
                            , (g, e, p, v) => UdfExactOnline.EOL_CACHE_MAX_AGE_SEC_GL_ACCOUNTS = v
                        ));
            result.Add(owner, executionOptions,
                        new ProviderAttribute<int>(
                            owner
                            , executionOptions

                            , sqlExecutionStep
                            , typeof(DraritixControlProvider)
                            , "eol-http-disk-cache-max-sec-gl-classification-member-accounts"
                            , null
                            , "{res:fenladex_pae_eol_http_disk_cache_max_sec_gl_classification_member_accounts}"
                            , null
                            , (g, e, p) => 46800
                            , (g, e, p) => UdfExactOnline.EOL_CACHE_MAX_AGE_SEC_GL_MEMBER_ACCOUNTS
                            , (g, e, p, v) => UdfExactOnline.EOL_CACHE_MAX_AGE_SEC_GL_MEMBER_ACCOUNTS = v
                        ));
            result.Add(owner, executionOptions,
                        new ProviderAttribute<int>(
                            owner
                            , executionOptions

                            , sqlExecutionStep
                            , typeof(DraritixControlProvider)
                            , "eol-http-disk-cache-max-sec-gl-account-categories"
                            , null
                            , "{res:fenladex_pae_eol_http_disk_cache_max_sec_gl_account_categories}"
                            , null
                            , (g, e, p) => 46800
                            , (g, e, p) => UdfExactOnline.EOL_CACHE_MAX_AGE_SEC_GL_ACCOUNT_CATEGORIES
                            , (g, e, p, v) => UdfExactOnline.EOL_CACHE_MAX_AGE_SEC_GL_ACCOUNT_CATEGORIES = v
                        ));
            result.Add(owner, executionOptions,
                        new ProviderAttribute<int>(
                            owner
                            , executionOptions
                            
                            , sqlExecutionStep
                            , typeof(DraritixControlProvider)
                            , "eol-http-disk-cache-max-sec-gl-classification-member-classifications"
                            , null
                            , "{res:fenladex_pae_eol_http_disk_cache_max_sec_gl_classification_member_classifications}"
                            , null
                            , (g, e, p) => 46800
                            , (g, e, p) => UdfExactOnline.EOL_CACHE_MAX_AGE_SEC_GL_MEMBER_CLASSIFICATIONS
                            , (g, e, p, v) => UdfExactOnline.EOL_CACHE_MAX_AGE_SEC_GL_MEMBER_CLASSIFICATIONS = v
                        ));
            // Boolean switch with default true; its getter and setter pass straight through to the
            // lookup-optimization flag named in the lambdas.
            result.Add(owner, executionOptions,
                        new ProviderAttribute<bool>(
                            owner
                            , executionOptions
                            
                            , sqlExecutionStep
                            , typeof(DraritixControlProvider)
                            , "eol-use-lookup-optimizations"
                            , null
                            , "{res:fenladex_pae_eol_use_lookup_optimizations}"
                            , null
                            , (c, d, s) => true
                            , (c, d, s) => UdfExactOnline.EOL_USE_LOOKUP_OPTIMIZATIONS
                            , (c, d, s, v) => UdfExactOnline.EOL_USE_LOOKUP_OPTIMIZATIONS = v
                        ));
            // Turns the UDF result cache on or off, with default true. The value is read from and
            // written to UdfHub rather than to this provider instance.
            result.Add(owner, executionOptions,
                        new ProviderAttribute<bool>(
                            owner
                            , executionOptions
                            
                            , sqlExecutionStep
                            , typeof(DraritixControlProvider)
                            , "use-udf-result-cache"
                            , null
                            , "{res:fenladex_pae_use_udf_result_cache}"
                            , null
                            , (c, d, s) => true
                            , (c, d, s) => UdfHub.UdfCacheEnabled
                            , (c, d, s, v) => UdfHub.UdfCacheEnabled = v
                        ));
            // Lifetime in seconds for Excel result caches, default 60. Each ExcelResultCache
            // receives cacheMaxAgeSec when the fetch path builds it, so a changed value affects
            // only caches created afterwards; existing entries keep the lifetime they were given.
            result.Add(owner, executionOptions,
                        new ProviderAttribute<int>(
                            owner
                            , executionOptions

                            , sqlExecutionStep
                            , typeof(DraritixControlProvider)
                            , "excel-data-result-cache-lifetime-sec"
                            , null
                            , "{res:fenladex_pae_excel_data_result_cache_lifetime_sec}"
                            , null
                            , (c, d, p) => 60
                            , GetCacheMaxAgeSec
                            , SetCacheMaxAgeSec
                        ));

            return result;
        }

        /// <summary>
        /// Backing field of excel-data-result-cache-lifetime-sec; its initial 60 matches the
        /// attribute's default lambda, so the value is consistent before anyone sets it.
        /// </summary>
        private int cacheMaxAgeSec = 60;

        /// <summary>
        /// Guards the rebuild of dataContainerMetadataCache and its expiry so that concurrent
        /// callers build the catalog once per expiry instead of each building their own.
        /// </summary>
        private readonly object dataContainerMetadataCacheLock = new object();

        /// <summary>
        /// Adds no setup of its own; workbookToTableToSetCache stays null until ResetCache assigns
        /// it.
        /// </summary>
        public DraritixControlProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) : base(owner, executionOptions, sqlExecutionStep)
        {
        }

        public override string Name => "DraritixControl";
        public override string DisplayName => "{res:fenladex_draritix_control}";

        /// <summary>
        /// Clears the base caches, then drops every cached Excel result set by replacing the whole
        /// workbook map with an empty one. The new map compares workbook names ignoring case, so
        /// 'Book1.xlsx' and 'BOOK1.XLSX' share one entry. The metadata catalog cache is not touched
        /// here; it still expires on its own 60-second timer.
        /// </summary>
        protected override void ResetCache(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            base.ResetCache(owner, executionOptions, sqlExecutionStep);

            workbookToTableToSetCache = new ConcurrentDictionary<string, ConcurrentDictionary<string, ExcelResultCache>>(StringComparer.OrdinalIgnoreCase);

            DraritixTrace.WriteLine(owner, executionOptions, "Purge cache of Draritix Control provider.", "itgenicr018");
        }

        /// <summary>
        /// Runs the base open logic, then sets the data container identifier to this provider's
        /// Name. The identifier is passed as a delegate, built from the local function below.
        /// </summary>
        protected override void OnAfterOpenInternal(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string context)
        {
            base.OnAfterOpenInternal(owner, executionOptions, sqlExecutionStep, context);

            string GetDataContainerId()
            {
                return Name;
            }

            SetDataContainerId(owner, executionOptions, GetDataContainerId);
        }

        /// <summary>
        /// Executes no actions: every action name and parameter list gets Incapable with -1 records
        /// affected. The catch attaches the action and its parameter text to the exception data and
        /// rethrows with throw, which keeps the original stack trace.
        /// </summary>
        public override (ActionResultStatus, long) ExecuteAction(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string action, ParameterList parameters, string callSafeNameOverrule = null)
        {
            try
            {
                const long recordsAffected = -1L;

                return (ActionResultStatus.Incapable, recordsAffected);
            }
            catch (Exception e)
            {
                // Parameters are stored as their string form, or null when absent, so the
                // diagnostic entry holds text rather than the ParameterList object.
                e.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-control-provider-exec-action-action", action);
                e.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-control-provider-exec-action-parameters", parameters == null ? null : $"{parameters}");

                throw;
            }
        }

        /// <summary>
        /// Like ExecuteAction, returns Incapable with a null scalar for any input; the catch only
        /// adds the action and parameters to the exception and rethrows.
        /// </summary>
        public override (ActionResultStatus, object) ExecuteScalar(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string action, ParameterList parameters, string callSafeNameOverrule = null)
        {
            try
            {
                object scalar = null;
                
                return (ActionResultStatus.Incapable, scalar);
            }
            catch (Exception e)
            {
                e.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-control-provider-exec-scalar-action", action);
                e.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-control-provider-exec-scalar-parameters", parameters == null ? null : $"{parameters}");

                throw;
            }
        }
        /// <summary>
        /// Returns Incapable with a null result set for every action. Object data is read through
        /// FetchYieldUnfilteredInternal instead.
        /// </summary>
        public override (ActionResultStatus, ResultSet) ExecuteTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string action, ParameterList parameters, string callSafeNameOverrule = null)
        {
            try
            {
                ResultSet resultSet = null;
                
                return (ActionResultStatus.Incapable, resultSet);
            }
            catch (Exception e)
            {
                e.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-control-provider-exec-table-action", action);
                e.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-control-provider-exec-table-parameters", parameters == null ? null : $"{parameters}");

                throw;
            }
        }

        /// <summary>
        /// Reads the rows of the one object named by entityFields. The name is split into catalog,
        /// schema and table and resolved through GetObjectMetadata, and the first definition found
        /// decides the route. The measurement table is built from UdfMeasurement samples; an Excel
        /// object is served from the result cache or read from its range; anything else yields
        /// Incapable. Successful reads are recorded with RegisterSessionIO, either in the finally
        /// block or, for cache hits, in a callback. queryObject is applied only on the cache-hit
        /// route; a fresh read returns every row.
        /// </summary>
        protected override (ActionResultStatus, YieldedResultSet) FetchYieldUnfilteredInternal(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, QueryObject queryObject, ParameterList parameters, bool fetchSingle, bool fetchCountFirst, int pagingSteps, bool fetchCount)
        {
            // A null field list is rejected as a system exception before any name is split.
            if (entityFields == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenicr001", "The list of fields to retrieve is missing.");
            }

            string catalogName;
            string schemaName;
            string tableName;
            // The split runs before the try, so the outer catch can attach all three parts of the
            // name to any exception raised later.
            ObjectDefinition.SplitFullyQualifiedName(owner, executionOptions, entityFields.FullQualifiedName, out catalogName, out schemaName, out tableName);

            try
            {
            YieldedResultSet resultSet = null;

            // Start time shared by the cache-hit callback and the finally block; both measure
            // duration from here.
            var fetchStartUtc = DateTime.UtcNow;
            int roundTrips = 1;
            string partition = null;
            // Placeholder that is overwritten on every route below, with null on success,
            // 'Incapable.' on refusal, or the exception text on failure.
            var errorMessage = "UNSET-DraritixControlProvider";
            string errorMessageCode = null;
            // Flips to true on each successful route and is reported as the request outcome by
            // RegisterSessionIO.
            bool requestSuccessful = false;

            // Starts as Incapable; the finally block registers session IO only when a route has
            // changed this to Successful.
            ActionResultStatus result = ActionResultStatus.Incapable;
            DataContainerColumnMetadata dataContainerColumnMetadata;

            // The final argument is true, so an unknown object raises a ValidationException with
            // name hints instead of returning Incapable. The Incapable branches below cover the
            // remaining cases, such as a missing workbook or range.
            var metadataRetrievalResult = GetObjectMetadata(owner, executionOptions, sqlExecutionStep, new ObjectSpecification(catalogName, schemaName, tableName), true);

            dataContainerColumnMetadata = metadataRetrievalResult.Item2;

            // A failed lookup leaves the result Incapable. No session IO is registered for it,
            // because the finally block sits inside the else branch below.
            if (!metadataRetrievalResult.Item1.IsSuccessState())
            {
                result = ActionResultStatus.Incapable;
            }
            else if (dataContainerColumnMetadata == null)
            {
                result = ActionResultStatus.Incapable;
            }
            else
            {
                // Only the first entry of the returned metadata is used. GetObjectMetadata adds
                // exactly one definition on each of its success paths, so this is the requested
                // object.
                var kvp = dataContainerColumnMetadata.FirstOrDefault();
                var objectDefinition = kvp.Value;

                    // Set when the cache-hit route has arranged its own RegisterSessionIO call, so
                    // the finally block does not record the same read twice.
                    bool addedRtt = false;

                    // Pool from which every row array of this fetch is rented; the cache-hit route
                    // also hands it to RemoveLastColumn.
                    SparseArrayPool sparseArrayPool = executionOptions.GetSparseArrayObjectPool();

                    try
                    {
                        // Ordinal string comparison against
                        // CONTROL.DataDictionary.UDFMeasurements. That definition is built in
                        // RegisterDataContainerMetadata as a plain ObjectDefinition, so it would
                        // not pass the DraritixControlObjectDefinition test below; it needs this
                        // check of its own.
                        if (
                            objectDefinition.CatalogName == MY_SCHEMA
                            && objectDefinition.SchemaName == OWN_DATADICTIONARY
                            && objectDefinition.TableName == OWN_UDFMEASUREMENTS
                            )
                        {
                            // ConcurrentBag keeps no insertion order, so measurement rows reach
                            // the result set in no guaranteed order.
                            var sparseArrayBag = new ConcurrentBag<ISparseArray>();

                            // Fills the bag with one 27-slot row per measurement sample available
                            // at this moment.
                            AddMeasurements(
                                            owner
                                            , executionOptions
                                            , sparseArrayPool
                                            , Manager
                                            , sparseArrayBag
                                            );

                            // Uses the measurement definition's own 27 fields, whose order matches
                            // the slots AddMeasurements fills.
                            resultSet = new YieldedResultSet(
                                                             owner
                                                             , executionOptions
                                                             , this
                                                             , objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep)
                                                             , sparseArrayBag
                                                             );

                            result = ActionResultStatus.Successful;
                            
                            errorMessage          = null;
                            errorMessageCode      = null;
                            requestSuccessful     = true;
                        }
                        else if (objectDefinition is DraritixControlObjectDefinition)
                        {
                            var definition = (
                                                 objectDefinition as DraritixControlObjectDefinition
                                             )!;

                            // These fields give each column its target type: the multi-cell read
                            // looks them up by Position, and the one-cell read uses index 0.
                            var dataDictionaryFields = definition.GetFields(owner, executionOptions, sqlExecutionStep);

                            // A definition registered from the catalog carries its Workbook.
                            // Otherwise the workbook is looked up by catalog name, with the active
                            // workbook used when the catalog is empty; an unknown catalog name
                            // throws ValidationException itgenicr013.
                            var excelWorkbook = definition.Workbook ?? GetWorkbookFromCatalog(owner, executionOptions, catalogName: catalogName);

                            // Is the workbook available?
                            //
                            if (excelWorkbook != null)
                            {
                                // Creates an empty per-object map for a workbook seen for the
                                // first time, so the lookup below can run without a separate
                                // existence check.
                                var existsInWorkbookCache = workbookToTableToSetCache.GetOrAdd(excelWorkbook.Name, c => new ConcurrentDictionary<string, ExcelResultCache>());

                                // Inner key is the definition's fully qualified name; the workbook
                                // name is already the outer key.
                                var excelResultCacheKey = definition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

                                // Is a valid cache available?
                                if (existsInWorkbookCache.TryGetValue(excelResultCacheKey, out var excelResultCache1)
                                    && !excelResultCache1.IsInvalid)
                                {
                                    // Cache hit: nothing is reread from Excel. FilterData applies
                                    // queryObject to the cached in-memory table, and its third
                                    // tuple element holds the matching rows. Each row loses its
                                    // last column through RemoveLastColumn before it is yielded.
                                    // Select defers this per-row work until the caller enumerates.
                                    resultSet
                                        = new YieldedResultSet(
                                                               owner
                                                               , executionOptions
                                                               , this
                                                               , objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep)
                                                               , excelResultCache1
                                                                    .InMemoryTable
                                                                    .FilterData(owner, executionOptions, queryObject).Item3
                                                                    .Select(c => c.RemoveLastColumn(owner, executionOptions, sparseArrayPool))
                                                                    .Finally(
                                                                             owner
                                                                             , executionOptions
                                                                             , j =>                                                                 
                                                                             {
                                                                                           // Timing callback passed to Finally; the duration
                                                                                           // runs from fetchStartUtc to the moment Finally
                                                                                           // invokes it.
                                                                                           var durationDotnetMilliseconds = (DateTime.UtcNow - fetchStartUtc).TotalMilliseconds;

                                                                                           // Splits elapsed time with
                                                                                           // BaseSystemHelper.DurationCpuMultiplierCpu. For
                                                                                           // example, 200 ms elapsed with a multiplier of 0.25
                                                                                           // gives 50 ms CPU and 150 ms non-CPU time. Network
                                                                                           // time is reported as zero.
                                                                                           var durationCpuMilliseconds     = durationDotnetMilliseconds * BaseSystemHelper.DurationCpuMultiplierCpu;
                                                                                           var durationNonCpuMilliseconds  = durationDotnetMilliseconds - durationCpuMilliseconds;
                                                                                           var durationNetworkMilliseconds = 0.0;
                                                                                           string kind = "READ";
                                                                                           var syncCost = 0L;
                                                                                           // Unlike the finally-block registration, which
                                                                                           // reports 0 here, this one reports the size estimate
                                                                                           // of the object j handed to the callback.
                                                                                           var hostResourceSize = j.EstimatedSizeBytes;
                                                                                           // Reads the captured resultSet variable, so the
                                                                                           // count reflects the result set created by the
                                                                                           // enclosing statement; while it is still null the
                                                                                           // count is 0.
                                                                                           var recordsAffected = resultSet == null ? 0 : resultSet.Data.Count();

                                                                                           // Passes the duration cast to whole milliseconds, so
                                                                                           // 123.9 ms is reported as 123.
                                                                                           RegisterSessionIO(owner, executionOptions, sqlExecutionStep, kind, fetchStartUtc, (int)durationDotnetMilliseconds, durationCpuMilliseconds, durationNonCpuMilliseconds, durationNetworkMilliseconds, requestSuccessful, null, errorMessage, errorMessageCode, partition, hostResourceSize, syncCost, roundTrips, recordsAffected, objectDefinition, Manager.ConcurrentActions, null, parameters: parameters);
                                                                                           return default;
                                                                                       }
                                                                            )
                                                              );
                                    
                                    result                = ActionResultStatus.Successful;
                                            
                                    errorMessage          = null;
                                    errorMessageCode      = null;
                                    requestSuccessful     = true;
                                    // Marks the read as registered. The finally block still runs
                                    // on the return below and skips its own RegisterSessionIO call
                                    // because of this flag.
                                    addedRtt              = true;

                                    // Returning from inside the try still runs the finally block,
                                    // which does nothing because addedRtt is set.
                                    return (result, resultSet);
                                }
                                
                                // True only when an entry existed and reports itself invalid,
                                // meaning an expired cache is about to be replaced; a missing
                                // entry gives false. The flag only chooses whether the replacement
                                // trace is written.
                                var hadValidCache    = excelResultCache1?.IsInvalid ?? false;
                                // Keeps the old entry so the trace can report its row count and
                                // invalidation time after the new cache has replaced it.
                                var expiredCacheInfo = excelResultCache1;

                                // Only TABLES and WORKBOOK_NAMES objects can be read; any other
                                // schema ends as Incapable.
                                switch (definition.SchemaName)
                                {
                                    case OWN_TABLESCHEMA:
                                    case OWN_NAMEDCELLSCHEMA:
                                        ListObject table;
                                        Range tableAsRange;

                                        // ObjectType, not the schema, decides how the range is
                                        // found: Table looks up a list object, Single looks up a
                                        // workbook name. Either schema constant reaches both
                                        // cases.
                                        switch (definition.ObjectType)
                                        {
                                            case DraritixControlObjectType.Table:
                                                // tableName comes from the split request name, not
                                                // from the definition, so the lookup uses the name
                                                // as the caller wrote it.
                                                table = Utility.Current.GetExcelTableByName(owner, executionOptions, excelWorkbook, tableName);

                                                if (table != null)
                                                {
                                                    // A list whose range Utility judges invalid is
                                                    // treated like a missing one and leads to Incapable,
                                                    // not to an exception.
                                                    if (Utility.Current.HasInvalidListRange(owner, executionOptions, table))
                                                    {
                                                        tableAsRange = null;
                                                    }
                                                    else
                                                    {
                                                        try
                                                        {
                                                            // DataBodyRange excludes the header row, so no
                                                            // offset is needed here, unlike in the named-range
                                                            // case.
                                                            tableAsRange = table.DataBodyRange;
                                                        }
                                                        catch (Exception e)
                                                        {
                                                            // Adds the list name to the exception, so a COM
                                                            // failure while reading the body can be traced back
                                                            // to its table.
                                                            e.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-control-provider-fetch-named-range-list-name", table.Name);

                                                            throw;
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    tableAsRange = null;
                                                }
                                                break;
                                            case DraritixControlObjectType.Single:
                                                // Looks up a workbook-level Excel name; its cells
                                                // are reached through RefersToRange below.
                                                var namedRange = Utility.Current.GetExcelNamedRangeByName(owner, executionOptions, excelWorkbook, tableName);

                                                if (namedRange != null)
                                                {
                                                    if (Utility.Current.HasInvalidListRange(owner, executionOptions, namedRange))
                                                    {
                                                        tableAsRange = null;
                                                    }
                                                    else
                                                    {
                                                        try
                                                        {
                                                            tableAsRange = namedRange.RefersToRange;
                                                        }
                                                        catch (Exception e)
                                                        {
                                                            e.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-control-provider-fetch-named-range-excel-name", namedRange.Name);

                                                            throw;
                                                        }

                                                        // A multi-cell named range is read as having a
                                                        // header row: it is shifted down one row and shrunk
                                                        // by one row. For example, the 5-row range A1:C5
                                                        // becomes the 4 data rows A2:C5. A single cell is
                                                        // kept as it is and read as the value itself.
                                                        if (tableAsRange.Rows.Count != 1 || tableAsRange.Columns.Count != 1)
                                                        {
                                                            // Skip the header row.
                                                            long rowCount = tableAsRange.Rows.Count;

                                                            tableAsRange = tableAsRange.Offset[1, 0]
                                                                                       .Resize[rowCount - 1];
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    tableAsRange = null;
                                                }
                                                break;
                                            default:
                                                // Any object type other than Table and Single is a
                                                // system error that names the affected object.
                                                throw new DraritixSystemException(owner, executionOptions, "itgenicr002", $"Unexpected range type '{definition.ObjectType}' in '{definition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}'.");
                                        }

                                        // A null range, coming from a missing or invalid list or
                                        // name, goes to the Incapable branch further down.
                                        if (tableAsRange != null)
                                        {
                                            var valueArray = new List<ISparseArray>();

                                            // Both counts come from the range after any header row
                                            // has been removed, so they describe data cells only.
                                            long rowCount        = tableAsRange.Rows.Count;
                                            int  columnCnt       = tableAsRange.Columns.Count;

                                            // One-cell ranges take this route because the
                                            // multi-cell route below needs Value2 to return a
                                            // two-dimensional object array.
                                            if (rowCount == 1 && columnCnt == 1)
                                            {
                                                // Uses Value rather than Value2, so a date cell
                                                // arrives as DateTime instead of a serial number; it
                                                // is converted to the first data dictionary field's
                                                // type.
                                                object valueNonConvertedToColumnType = tableAsRange.Value;

                                                // Count failed since one element returns a number instead of an Array.
                                                if (valueNonConvertedToColumnType is int)
                                                {
                                                    // An int value is rejected with itgenicr009, naming
                                                    // both the requested table and the object; values of
                                                    // other types go on to conversion.
                                                    throw new ValidationException(
                                                                                  owner
                                                                                  , executionOptions
                                                                                  , "itgenicr009"
                                                                                  , Draritix.Basics.StringifyFormat.FormatSafe(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_icr009_msg_par2
                                                                                                                                        , tableName
                                                                                                                                        , definition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep))
                                                                                  , Draritix.Producer.Data.DataContext.Current.Translations.fenladex_icr009_hint);
                                                };

                                                // The row array's width is the column count, which
                                                // is 1 here; only slot 0 is filled.
                                                ISparseArray columnToArrayValue = SparseArray.CreateWithPooling(owner, executionOptions, columnCnt, sparseArrayPool);

                                                // A field whose nullability is unknown is treated as
                                                // nullable when its target type is resolved.
                                                var cellType = DotnetDataType.GetType(owner, executionOptions, dataDictionaryFields[0].DotnetDataType, dataDictionaryFields[0].Nullable ?? true);

                                                var rowValue       = valueNonConvertedToColumnType;
                                                columnToArrayValue[0] = DataUtility.ConvertTo(owner, executionOptions, cellType, rowValue);

                                                valueArray.Add(columnToArrayValue);
                                            }
                                            else
                                            {
                                                DraritixTrace.WriteLine(owner, executionOptions, $"Allocate array to store values from {columnCnt:N0} columns and {rowCount:N0} rows.", "itgenicr019");

                                                // Value2 returns the raw values of the whole range
                                                // in one COM call, with dates as serial numbers; the
                                                // DateTime columns below convert them with
                                                // ConvertExcelDateToDateTime.
                                                object[,] resultCache = tableAsRange.Value2;

                                                int    lbndx   = resultCache.GetLowerBound(0); // 1-based
                                                int    ubndx   = resultCache.GetUpperBound(0);
                                                int    lbndy   = resultCache.GetLowerBound(1); // 1-based
                                                int    ubndy   = resultCache.GetUpperBound(1);
                                                
                                                // Number of columns in the array, e.g. 3 for the
                                                // bounds 1 to 3; it is used as the width of each row
                                                // array.
                                                int    rndy    = ubndy - lbndy + 1;

                                                // Maps each field's Position to its .NET type. The
                                                // loop below indexes this map by the 0-based column
                                                // offset, so the positions must run 0, 1, 2 and so
                                                // on in sheet column order.
                                                var dataColumnToType = dataDictionaryFields.ToDictionarySafe(
                                                                                                             owner
                                                                                                             , executionOptions
                                                                                                             , c => c.Position
                                                                                                             , c => DotnetDataType.GetType(owner, executionOptions, c.DotnetDataType, c.Nullable ?? true));

                                                // Coordinates of arrays are 1-based.
                                                for (long row = 0; row < ubndx; row++)
                                                {
                                                    // Each Excel row becomes one pooled array as wide as
                                                    // the range.
                                                    ISparseArray columnToArrayValue = SparseArray.CreateWithPooling(owner, executionOptions, rndy, sparseArrayPool);

                                                    // col counts from 0, and the array index adds lbndy
                                                    // to it, so with the usual lower bound of 1, col 0
                                                    // reads array column 1.
                                                    for (int col = 0; col < ubndy; col++)
                                                    {
                                                        var cellType = dataColumnToType[col];
                                                        
                                                        // Converts the 0-based loop counters back to the
                                                        // array's own indices; these indices are also the
                                                        // coordinates reported in error messages.
                                                        var rowInExcel = row + lbndx;
                                                        var colInExcel = col + lbndy;
                                                        var rowValue   = resultCache[rowInExcel, colInExcel];

                                                        // Count failed since one element returns a number instead of an Array.
                                                        if (rowValue is int)
                                                        {
                                                            // An int raw value stops the whole read with
                                                            // itgenicr008, which names its row, column and the
                                                            // object.
                                                            throw new ValidationException(
                                                                                          owner
                                                                                          , executionOptions
                                                                                          , "itgenicr008"
                                                                                          , Draritix.Basics.StringifyFormat.FormatSafe(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_icr008_msg_par3
                                                                                                                                            , rowInExcel
                                                                                                                                            , colInExcel
                                                                                                                                            , definition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep))
                                                                                          , Draritix.Producer.Data.DataContext.Current.Translations.fenladex_icr008_hint);
                                                        };

                                                        object valueToStore;

                                                        try
                                                        {
                                                            // DateTime and nullable DateTime columns both use
                                                            // the Excel date conversion, because Value2 delivers
                                                            // dates as numbers.
                                                            if (
                                                                cellType.Equals(typeof(DateTime))
                                                                || cellType.Equals(typeof(DateTime?)))
                                                            {
                                                                valueToStore = Utility.Current.ConvertExcelDateToDateTime(owner, executionOptions, rowValue, true);
                                                            }
                                                            else
                                                            {
                                                                // Every other target type goes through the generic
                                                                // converter.
                                                                valueToStore = DataUtility.ConvertTo(owner, executionOptions, cellType, rowValue);
                                                            }
                                                        }
                                                        catch (Exception e)
                                                        {
                                                            // A conversion failure is rethrown as itgenicr006.
                                                            // It carries the raw value, its coordinates, the
                                                            // object name and the readable target type name, and
                                                            // keeps the original exception as the inner
                                                            // exception.
                                                            throw new ValidationException(
                                                                                          owner
                                                                                          , executionOptions
                                                                                          , "itgenicr006"
                                                                                          , Draritix.Basics.StringifyFormat.FormatSafe(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_icr006_msg_par5
                                                                                                                                            , rowValue
                                                                                                                                            , rowInExcel
                                                                                                                                            , colInExcel
                                                                                                                                            , definition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)
                                                                                                                                            , cellType.GetReadableName())
                                                                                          , Draritix.Producer.Data.DataContext.Current.Translations.fenladex_icr006_hint
                                                                                          , null
                                                                                          , null
                                                                                          , e);
                                                        }

                                                        columnToArrayValue[col] = valueToStore;
                                                    }
                                                    
                                                    // Rows are appended in Excel row order, so the fresh
                                                    // result set keeps sheet order.
                                                    valueArray.Add(columnToArrayValue);
                                                }                                                
                                            }

                                            // The fresh result set holds every row read;
                                            // queryObject is not applied here.
                                            resultSet
                                                = new YieldedResultSet(
                                                                       owner
                                                                       , executionOptions
                                                                       , this
                                                                       , definition.GetFields(owner, executionOptions, sqlExecutionStep)
                                                                       , valueArray);

                                            //
                                            // Refresh the result cache.
                                            //                                                
                                            var excelResultCacheNew = new ExcelResultCache(owner, executionOptions, Manager, objectDefinition, valueArray, cacheMaxAgeSec);
                                            
                                            // Traces only when an expired entry is being replaced;
                                            // a first read adds its entry without a trace.
                                            if (hadValidCache)
                                            {
                                                DraritixTrace.WriteLine(owner, executionOptions, $"Replace existing but expired result cache with key '{excelResultCacheKey}' with a new result set with {excelResultCacheNew.Count:N0} rows. Original result cache had {expiredCacheInfo.Count:N0} rows and expired at {expiredCacheInfo.DateInvalidation}.", "itgenicr020", recordsAffected: excelResultCacheNew.Count);
                                            }

                                            // AddOrUpdate inserts the new entry or overwrites an
                                            // existing one with it, so when two fetches of the
                                            // same key race, the later write wins.
                                            existsInWorkbookCache.AddOrUpdate(
                                                excelResultCacheKey, excelResultCacheNew
                                                , (c, d) => excelResultCacheNew);

                                            result              = ActionResultStatus.Successful;

                                            errorMessage          = null;
                                            errorMessageCode      = null;
                                            requestSuccessful     = true;
                                        }
                                        else
                                        {
                                            resultSet = null;

                                            result              = ActionResultStatus.Incapable;

                                            // The literal 'Incapable.' serves as both message and
                                            // code. Because the result stays Incapable, the
                                            // finally block does not register this read.
                                            errorMessage        = "Incapable.";
                                            errorMessageCode    = "Incapable.";
                                            requestSuccessful   = false;
                                        }

                                        break;
                                    // Schemas other than TABLES and WORKBOOK_NAMES cannot be read
                                    // from Excel.
                                    default:
                                        resultSet = null;

                                        result              = ActionResultStatus.Incapable;

                                        errorMessage        = "Incapable.";
                                        errorMessageCode    = "Incapable.";
                                        requestSuccessful   = false;
                                        break;
                                }
                            }
                            else
                            {
                                // Reached when no workbook was found. That happens only with an
                                // empty catalog and no active workbook; an unknown catalog name
                                // throws in GetWorkbookFromCatalog instead.
                                resultSet = null;

                                result              = ActionResultStatus.Incapable;

                                errorMessage        = "Incapable.";
                                errorMessageCode    = "Incapable.";
                                requestSuccessful   = false;
                            }
                        }
                        else
                        {
                            // Definitions of any other kind cannot be read by this provider.
                            resultSet = null;
                        
                            result              = ActionResultStatus.Incapable;

                            errorMessage        = "Incapable.";
                            errorMessageCode    = "Incapable.";
                            requestSuccessful   = false;
                        }
                    }
                    catch (Exception e)
                    {
                        // Records the exception text and code in the locals that RegisterSessionIO
                        // reports, then rethrows the exception unchanged.
                        errorMessage          = e.GetAllMessages(owner, executionOptions);
                        errorMessageCode      = e.GetMessageCode(owner, executionOptions, "itgenicr033");
                        requestSuccessful     = false;
                        
                        throw;
                    }
                    finally
                    {
                        // Registers only successful reads that the cache-hit callback has not
                        // already registered; Incapable results are never recorded here.
                        if (result != ActionResultStatus.Incapable && !addedRtt)
                        {
                            var durationDotnetMilliseconds = (DateTime.UtcNow - fetchStartUtc).TotalMilliseconds;

                            var durationCpuMilliseconds = durationDotnetMilliseconds * BaseSystemHelper.DurationCpuMultiplierCpu;
                            var durationNonCpuMilliseconds = durationDotnetMilliseconds - durationCpuMilliseconds;
                            var durationNetworkMilliseconds = 0.0;
                            string kind = "READ";
                            var syncCost = 0L;
                            // Host resource size is reported as 0 here, whereas the cache-hit
                            // callback reports an estimate.
                            var hostResourceSize = 0L;
                            var recordsAffected = resultSet == null ? 0 : resultSet.Data.Count();

                            RegisterSessionIO(
                                owner
                                , executionOptions
                                , sqlExecutionStep
                                , kind
                                , fetchStartUtc
                                , durationDotnetMilliseconds
                                , durationCpuMilliseconds
                                , durationNonCpuMilliseconds
                                , durationNetworkMilliseconds
                                , requestSuccessful
                                , null
                                , errorMessage
                                , errorMessageCode
                                , partition
                                , hostResourceSize
                                , syncCost
                                , roundTrips
                                , recordsAffected
                                , objectDefinition
                                , Manager.ConcurrentActions
                                , null
                                , parameters: parameters);
                        }
                    }
                }

            // Incapable results also return here, with a null result set; only the metadata step
            // and the Excel reads throw.
            return (result, resultSet);
            }
            catch (Exception e)
            {
                // Attaches the split name parts to any exception leaving the fetch, including
                // exceptions already enriched inside, before rethrowing.
                e.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-control-provider-fetch-catalog-name", catalogName);
                e.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-control-provider-fetch-table-name", tableName);
                e.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-control-provider-fetch-schema-name", schemaName);

                throw;
            }
        }

        /// <summary>
        /// Turns every current UdfMeasurement sample into one pooled 27-slot row and adds it to the
        /// bag. The slot order must stay in step with the column list built in
        /// RegisterDataContainerMetadata, from position 0, ID, to 26, EXCEL_CONTEXT, because the
        /// rows are returned under those fields in that order.
        /// </summary>
        private void AddMeasurements
            (GlobalState owner
             , ExecutionOptions executionOptions
             , SparseArrayPool sparseArrayPool
             , IProviderManager draritixControl
             , ConcurrentBag<ISparseArray> sparseArrayBag)
        {
            foreach (var sample in UdfMeasurement.GetMeasurements())
            {
                // The width 27 equals the number of assignments below. Adding a column means
                // raising this width as well as adding its DatabaseColumn.
                ISparseArray columnToArrayValue = SparseArray.CreateWithPooling(owner, executionOptions
                                                                       , 27, sparseArrayPool);

                var column = 0;
                columnToArrayValue[column++] = sample.Id;
                columnToArrayValue[column++] = sample.UdfMethodName;
                columnToArrayValue[column++] = sample.TableName;
                columnToArrayValue[column++] = sample.ColumnName;
                columnToArrayValue[column++] = sample.PartitionCode;                
                columnToArrayValue[column++] = sample.Started;
                columnToArrayValue[column++] = sample.Ended;
                // Duration is stored twice, as raw ticks of 100 ns and as whole milliseconds
                // truncated by the cast; 1.9 ms becomes 1.
                columnToArrayValue[column++] = sample.Duration.Ticks;
                columnToArrayValue[column++] = (long)sample.Duration.TotalMilliseconds;
                columnToArrayValue[column++] = sample.ExecutionHint;
                columnToArrayValue[column++] = sample.IsError;
                columnToArrayValue[column++] = sample.IsFromUdfCache;
                columnToArrayValue[column++] = sample.IsLowResMeasurement;
                columnToArrayValue[column++] = sample.ProblemCategory;
                columnToArrayValue[column++] = sample.ProblemText;
                columnToArrayValue[column++] = sample.Result;
                // The ten parameter values are stored as strings through interpolation, which
                // turns a null value into an empty string.
                columnToArrayValue[column++] = $"{sample.Parameter1Value}";
                columnToArrayValue[column++] = $"{sample.Parameter2Value}";
                columnToArrayValue[column++] = $"{sample.Parameter3Value}";
                columnToArrayValue[column++] = $"{sample.Parameter4Value}";
                columnToArrayValue[column++] = $"{sample.Parameter5Value}";
                columnToArrayValue[column++] = $"{sample.Parameter6Value}";
                columnToArrayValue[column++] = $"{sample.Parameter7Value}";
                columnToArrayValue[column++] = $"{sample.Parameter8Value}";
                columnToArrayValue[column++] = $"{sample.Parameter9Value}";
                columnToArrayValue[column++] = $"{sample.Parameter10Value}";                
                columnToArrayValue[column++] = sample.ExcelContext;                
                
                sparseArrayBag.Add(columnToArrayValue);
            }
        }

        /// <summary>
        /// Updates are not supported; always reports that nothing was found.
        /// </summary>
        /// <param name="owner">Owning connection.</param>
        /// <param name="executionOptions">Options passed to the block of code being executed.</param>
        /// <param name="sqlExecutionStep">Execution step in SQL. Usually only relevant for troubleshooting through the Trace Log.</param>
        /// <param name="entityFields"></param>
        /// <param name="queryObject"></param>
        /// <param name="values"></param>
        /// <returns>Status and number of affected records.</returns>
        public override (ActionResultStatus, long) Update(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, QueryObject queryObject, ParameterList values, ResultSet sourceContext)
        {
            // Updates are refused for every input: the status is Incapable, -1 records are
            // reported, and nothing is written to any workbook.
            var recordsAffected = -1L;

            return (ActionResultStatus.Incapable, recordsAffected);
        }

        /// <summary>
        /// Declared static, but GetDataContainerMetadata still rebuilds the catalog every 60
        /// seconds, which picks up workbooks, lists and names that appeared in between.
        /// </summary>
        public override bool IsDataModelStatic => true;

        /// <summary>
        /// Returns the cached catalog, rebuilding it with double-checked locking when it is missing
        /// or expired. The first test avoids the lock on the common path. The second test, under
        /// the lock, stops threads that queued behind a rebuild from rebuilding again. The expiry
        /// counts 60 seconds from the end of the build, not from the start of the request.
        /// </summary>
        public override DataContainerMetadata GetDataContainerMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            // now is taken before the lock. A thread that waited for another thread's rebuild
            // compares against this earlier time, finds the new expiry later, and reuses the fresh
            // catalog.
            var now = DateTime.UtcNow;

            if (dataContainerMetadataCache == null || dataContainerMetadataCacheExpiryUtc < now)
            {
                lock (dataContainerMetadataCacheLock)
                {
                    if (dataContainerMetadataCache == null || dataContainerMetadataCacheExpiryUtc < now)
                    {
                        // The build walks every open workbook, sheet, list and name through COM;
                        // other callers wait on the lock meanwhile instead of building in
                        // parallel.
                        dataContainerMetadataCache = GetDataContainerMetadataInternal(owner, executionOptions, sqlExecutionStep);

                        dataContainerMetadataCacheExpiryUtc = DateTime.UtcNow.AddMilliseconds(METADATA_CACHE_LIFETIME_MS);
                    }
                }
            }
            
            return dataContainerMetadataCache;
        }

        /// <summary>
        /// Builds a fresh catalog: RegisterDataContainerMetadata adds the measurement table and the
        /// Excel objects, then the definitions returned by GetDatabaseDerivedMetadata are added as
        /// well.
        /// </summary>
        private DataContainerMetadata GetDataContainerMetadataInternal(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            var dataContainerMetadata = new DataContainerMetadata(owner, executionOptions, this, 250);

            // Passes null as the connection; the override below only hands it on to the base.
            RegisterDataContainerMetadata(owner, executionOptions, sqlExecutionStep, null, dataContainerMetadata);

            dataContainerMetadata.AddRange(owner, executionOptions, sqlExecutionStep, GetDatabaseDerivedMetadata(owner, executionOptions, sqlExecutionStep));

            return dataContainerMetadata;
        }

        /// <summary>
        /// Fills the catalog in order: first the base entries, then the fixed measurement table,
        /// then for each open workbook its list objects and its workbook names. List objects are
        /// taken from non-model worksheets; names are kept when they resolve to a range outside
        /// model worksheets. Items that Excel refuses are skipped and counted instead of failing
        /// the whole build. Any other exception is enriched with the workbook, sheet or name and
        /// rethrown. The run ends with a summary trace, plus a warning that lists any names that
        /// could not be resolved.
        /// </summary>
        protected override void RegisterDataContainerMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection connection, DataContainerMetadata dataContainerMetadata)
        {
            base.RegisterDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection, dataContainerMetadata);

            // Without a catalog nothing can be registered, so this throws itgenicr016.
            if (dataContainerMetadata == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenicr016", "Missing data container metadata.");
            }

            // Tallies of workbooks finished, worksheets scanned, worksheets Excel refused, objects
            // added, internal objects excluded, and names holding constants.
            var cntWorkbook = 0;
            int cntWorksheets = 0;
            int cntSheetObjectsIllegal = 0;
            int cntSheetObjects = 0;
            int cntSheetObjectsInternal = 0;
            int cntNamesAsConstant = 0;

            // Utility.Current is captured once and reused in the lambdas below.
            Utility utility = Utility.Current;

            // Collects the names whose range could not be resolved, for one combined warning at
            // the end; a set keeps each name only once.
            var cellRangeResolutionFailReferences = new HashSet<string>();

            // Definition of CONTROL.DataDictionary.UDFMeasurements, the fixed table filled by
            // AddMeasurements; its columns are added below in slot order.
            var catalog = new ObjectDefinition(owner, executionOptions, MY_SCHEMA, OWN_DATADICTIONARY, OWN_UDFMEASUREMENTS, "table", "Measurements on the performance of Draritix Excel formulas.", OWN_UDFMEASUREMENTS, null, null, null, "{res:fenladex_control_udf_measurements}", null, null, null, null, true, false, false, false, null, null, true, false, null, null, null, null, null, null, null, null, true, null, null, null, null, null);

            var columns = catalog.GetFields(owner, executionOptions, sqlExecutionStep);
            // position is incremented for each column, so ID gets position 0 and EXCEL_CONTEXT
            // gets 26, the same slots AddMeasurements writes.
            var position = 0;
            
            columns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, position++, "ID", "int64", "int64", null, true, "Unique ID.", null, null, null, null, "{res:fenladex_id}", null, null, null, null, null, false));
            
            columns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, position++, "UDF_METHOD_NAME", "string", "varchar2", null, true, "Method name of UDF.", null, null, null, null, "{res:fenladex_udf_method_name}", null, null, null, null, null, false));
            columns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, position++, "TABLE_NAME", "string", "varchar2", null, true, "Table name.", null, null, null, null, "{res:fenladex_table_name}", null, null, null, null, null, true));
            columns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, position++, "COLUMN_NAME", "string", "varchar2", null, true, "Column name.", null, null, null, null, "{res:fenladex_column_name}", null, null, null, null, null, true));
            columns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, position++, "PARTITION_CODE", "string", "varchar2", null, true, "Partition code.", null, null, null, null, "{res:fenladex_partition_code}", null, null, null, null, null, true));
            columns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, position++, "START_DATE_UTC", "datetime", "datetime", null, true, "Start of the UDF (UTC).", null, null, null, null, "{res:fenladex_start}", null, null, null, null, null, false));
            columns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, position++, "END_DATE_UTC", "datetime", "datetime", null, true, "End of the UDF (UTC).", null, null, null, null, "{res:fenladex_end}", null, null, null, null, null, false));
            // Both duration columns come from the same sample; for example, 15000 ticks are 1.5
            // ms, which DURATION_MS holds as 1.
            columns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, position++, "DURATION_TICKS", "int64", "int64", null, true, "Duration in ticks of 100 ns. Divide by 10.000 to get ms.", null, null, null, null, "{res:fenladex_duration_ticks}", null, null, null, null, null, false));
            columns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, position++, "DURATION_MS", "int64", "int64", null, true, "Duration in ms.", null, null, null, null, "{res:fenladex_duration_ms}", null, null, null, null, null, false));
            columns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, position++, "EXECUTION_HINT", "string", "varchar2", null, true, "Execution hint.", null, null, null, null, "{res:fenladex_execution_hint}", null, null, null, null, null, true));

            columns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, position++, "IS_ERROR", "boolean", "boolean", null, true, "Is an error?", null, null, null, null, "{res:fenladex_is_error}", null, null, null, null, null, true));
            columns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, position++, "IS_FROM_UDF_CACHE", "boolean", "boolean", null, true, "Is result taken from UDF cache?", null, null, null, null, "{res:fenladex_is_from_udf_cache}", null, null, null, null, null, true));
            columns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, position++, "IS_LO_RES", "boolean", "boolean", null, true, "Is measurement based upon low-resolution measurement?", null, null, null, null, "{res:fenladex_is_low_resolution}", null, null, null, null, null, true));
            columns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, position++, "PROBLEM_CATEGORY", "string", "varchar2", 30, true, "Category code of possible UDF execution problem.", null, null, null, null, "{res:fenladex_problem_category}", null, null, null, null, null, true));
            columns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, position++, "PROBLEM_TEXT", "string", "varchar2", null, true, "Text of possible UDF execution problem.", null, null, null, null, "{res:fenladex_problem_text}", null, null, null, null, null, true));
            columns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, position++, "RESULT", "string", "varchar2", null, true, "Text representation of outcome.", null, null, null, null, "{res:fenladex_result}", null, null, null, null, null, true));

            columns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, position++, "PARAMETER1_VALUE", "string", "varchar2", null, true, "Parameter 1 value.", null, null, null, null, "{res:fenladex_parameter_1_value}", null, null, null, null, null, true));
            columns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, position++, "PARAMETER2_VALUE", "string", "varchar2", null, true, "Parameter 2 value.", null, null, null, null, "{res:fenladex_parameter_2_value}", null, null, null, null, null, true));
            columns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, position++, "PARAMETER3_VALUE", "string", "varchar2", null, true, "Parameter 3 value.", null, null, null, null, "{res:fenladex_parameter_3_value}", null, null, null, null, null, true));
            columns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, position++, "PARAMETER4_VALUE", "string", "varchar2", null, true, "Parameter 4 value.", null, null, null, null, "{res:fenladex_parameter_4_value}", null, null, null, null, null, true));
            columns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, position++, "PARAMETER5_VALUE", "string", "varchar2", null, true, "Parameter 5 value.", null, null, null, null, "{res:fenladex_parameter_5_value}", null, null, null, null, null, true));
            columns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, position++, "PARAMETER6_VALUE", "string", "varchar2", null, true, "Parameter 6 value.", null, null, null, null, "{res:fenladex_parameter_6_value}", null, null, null, null, null, true));
            columns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, position++, "PARAMETER7_VALUE", "string", "varchar2", null, true, "Parameter 7 value.", null, null, null, null, "{res:fenladex_parameter_7_value}", null, null, null, null, null, true));
            columns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, position++, "PARAMETER8_VALUE", "string", "varchar2", null, true, "Parameter 8 value.", null, null, null, null, "{res:fenladex_parameter_8_value}", null, null, null, null, null, true));
            columns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, position++, "PARAMETER9_VALUE", "string", "varchar2", null, true, "Parameter 9 value.", null, null, null, null, "{res:fenladex_parameter_9_value}", null, null, null, null, null, true));
            columns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, position++, "PARAMETER10_VALUE", "string", "varchar2", null, true, "Parameter 10 value.", null, null, null, null, "{res:fenladex_parameter_10_value}", null, null, null, null, null, true));
            columns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, position++, "EXCEL_CONTEXT", "string", "varchar2", null, true, "Excel context.", null, null, null, null, "{res:fenladex_excel_context}", null, null, null, null, null, true));

            // Registered under its fully qualified name, the key under which lookups find it.
            dataContainerMetadata.Add(owner, executionOptions, sqlExecutionStep, catalog.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), catalog);

            // Walks every workbook open in the Excel application; the workbook's name becomes the
            // catalog of each object registered from it.
            foreach (Microsoft.Office.Interop.Excel.Workbook workbook in UdfDataPerThreadModel.Application.Workbooks)
            {
                var workbookName = workbook.Name;

                // Author and full path are read before the try so the workbook-level catch can
                // attach them to any exception.
                string workbookAuthor = workbook.Author;
                string workbookFullName = workbook.FullName;

                try
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Add metadata for workbook '{workbookName}' on thread {System.Threading.Thread.CurrentThread.ManagedThreadId}; the thread of Excel is {UIHelper.UIThread?.ManagedThreadId}.", "itgenicr021");

                    // Each worksheet runs through DoAddWithExceptionHandling, so a COMException on
                    // one sheet skips that sheet and counts it as refused, while the other sheets
                    // are still scanned.
                    foreach (Microsoft.Office.Interop.Excel.Worksheet sheet in workbook.Worksheets)
                    {
                        if (!DoAddWithExceptionHandling(owner
                                                                        , executionOptions
                                                                        , workbookName
                                                                        , sheetGetter: () => sheet.Name
                                                                        , objectAdder: sheetName =>
                                                                      {
                                                                          // Model worksheets are left out entirely, including
                                                                          // their lists, and are not counted in cntWorksheets.
                                                                          if (!utility.IsModelWorksheet(owner, executionOptions, sheetName))
                                                                          {
                                                                              DraritixTrace.WriteLine(owner, executionOptions, $"Add metadata for worksheet '{sheetName}' within workbook '{workbookName}'.", "itgenicr022");

                                                                              // Every list object on a non-model worksheet becomes
                                                                              // a TABLES object named after the list.
                                                                              foreach (Microsoft.Office.Interop.Excel.ListObject listObject in sheet.ListObjects)
                                                                              {
                                                                                  string listName = listObject.Name;

                                                                                  // Declared outside the try so the catch can report
                                                                                  // the row count; it stays null when the failure
                                                                                  // happens before the count is read.
                                                                                  long? rowCount = null;
                                                                                  
                                                                                  try
                                                                                  {
                                                                                      // Lists with an invalid range are counted as
                                                                                      // internal objects instead of being registered.
                                                                                      if (!utility.HasInvalidListRange(owner, executionOptions, listObject))
                                                                                      {
                                                                                          try
                                                                                          {
                                                                                              // Row count of the full list range, header row
                                                                                              // included, as stored on the definition.
                                                                                              rowCount = listObject.Range.Rows.Count;
                                                                                              var definition
                                                                                                  = new DraritixControlObjectDefinition(owner, executionOptions, workbookName, OWN_TABLESCHEMA, listName, "table"
                                                                                                                             , workbook, DraritixControlObjectType.Table, null, null, null, null, rowCount, null, null);

                                                                                              dataContainerMetadata.Add(owner, executionOptions, sqlExecutionStep, definition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), definition);

                                                                                              cntSheetObjects++;
                                                                                          }
                                                                                          catch (COMException cex)
                                                                                          {
                                                                                              // A COMException on a single list goes to
                                                                                              // ApplicationErrorHelper.HandleUnexpectedException
                                                                                              // rather than to the catch below, so that catch does
                                                                                              // not attach list details to it.
                                                                                              ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, cex, false, null, true);
                                                                                          }
                                                                                      }
                                                                                      else
                                                                                      {
                                                                                          DraritixTrace.WriteLine(owner, executionOptions, $"Exclude internal worksheet list '{listName}' from available objects.", "itgenicr023");

                                                                                          cntSheetObjectsInternal++;
                                                                                      }
                                                                                  }
                                                                                  catch (Exception e)
                                                                                  {
                                                                                      e.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-control-register-metadata-sheet-list-name", listName);
                                                                                      e.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-control-register-metadata-sheet-list-internal-count", cntSheetObjectsInternal);
                                                                                      e.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-control-register-metadata-sheet-list-count", cntSheetObjects);
                                                                                      e.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-control-register-metadata-sheet-row-count", rowCount);

                                                                                      throw;
                                                                                  }
                                                                              }

                                                                              // Counts only the worksheets that were scanned, not
                                                                              // model worksheets or refused ones.
                                                                              cntWorksheets++;
                                                                          }
                                                                      }
                                                                  , () =>
                                                                    $"worksheets-registered={cntWorksheets}, {DescribeExcelState(workbook, sheet)}")
                           )
                        {
                            // DoAddWithExceptionHandling returns false only for a COMException, so
                            // this counts the sheets that Excel refused.
                            cntSheetObjectsIllegal++;
                        }
                    }

                    // Workbook names are registered as WORKBOOK_NAMES objects of type Single,
                    // after all worksheets of the same workbook have been scanned.
                    foreach (Microsoft.Office.Interop.Excel.Name name in workbook.Names)
                    {
                        var excelName = name.Name;
                        
                        // Declared outside the try so the catch can report the row count, or null
                        // when it was not reached.
                        long? rows = null;
                        
                        try
                        {
                            // Names that Utility judges invalid are counted as internal objects
                            // instead of being registered.
                            if (!utility.HasInvalidListRange(owner, executionOptions, name))
                            {
                                try
                                {
                                    // A name whose local A1 and R1C1 reference texts are equal is
                                    // treated as holding a constant and skipped. For a cell
                                    // reference the two texts differ, e.g. =Sheet1!$A$1 against
                                    // =Sheet1!R1C1.
                                    if (!(name.RefersToLocal == name.RefersToR1C1Local))
                                    {
                                        // A COMException from resolving the range lands in the
                                        // catch below, which records the name and skips it.
                                        var namedRange = name.RefersToRange;
                                        var namedSheet = namedRange.Worksheet.Name;

                                        // A name is kept when its sheet name is empty or the sheet
                                        // is not a model worksheet. Names pointing into model
                                        // worksheets are dropped without a trace or a count.
                                        if (string.IsNullOrEmpty(namedSheet) || !utility.IsModelWorksheet(owner, executionOptions, namedSheet))
                                        {
                                            // Row count of the whole referenced range, including a
                                            // header row if there is one.
                                            rows = namedRange.Rows.Count;
                                            var definition
                                                = new DraritixControlObjectDefinition(owner, executionOptions, workbookName, OWN_NAMEDCELLSCHEMA, excelName, "table"
                                                                           , workbook, DraritixControlObjectType.Single, null, null, null, null, rows, null, null);

                                            dataContainerMetadata.Add(owner, executionOptions, sqlExecutionStep, definition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), definition);

                                            cntSheetObjects++;
                                        }
                                    }
                                    else
                                    {
                                        DraritixTrace.WriteLine(owner, executionOptions, $"Exclude Excel name '{excelName}' with constant value from available objects.", "itgenicr024");

                                        cntNamesAsConstant++;
                                    }
                                }
                                catch (COMException cERangeResolutionError)
                                {
                                    // Warns for each failing name and skips it; the name is also
                                    // collected for the combined warning after all workbooks are
                                    // done.
                                    DraritixTrace.WriteLine(owner, executionOptions, $"Registration of the number of rows of named range '{excelName}' failed with: {cERangeResolutionError}. Skip the named range.", "itgenicr061", loggingLevel: LoggingLevel.Warning, tags:LoggingTags.ExceptionHandlingTags);

                                    if (!cellRangeResolutionFailReferences.Contains(excelName))
                                    {
                                        cellRangeResolutionFailReferences.Add(excelName);
                                    }
                                }
                            }
                            else
                            {
                                DraritixTrace.WriteLine(owner, executionOptions, $"Exclude internal Excel name '{excelName}' from available objects.", "itgenicr025");

                                cntSheetObjectsInternal++;
                            }
                        }
                        catch (Exception e)
                        {
                            e.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-control-register-metadata-name-name", excelName);
                            e.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-control-register-metadata-name-row-count", rows);
                            e.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-control-register-metadata-name-list-count", cntSheetObjects);
                            e.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-control-register-metadata-name-list-internal-count", cntSheetObjectsInternal);

                            throw;
                        }
                    }

                    // Counted only after all of the workbook's sheets and names have been
                    // processed without an escaping exception.
                    cntWorkbook++;
                }
                catch (Exception e)
                {
                    e.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-control-register-metadata-workbook-name", workbookName);
                    e.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-control-register-metadata-workbook-author", workbookAuthor);
                    e.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-control-register-metadata-workbook-full-name", workbookFullName);
                    e.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-control-register-metadata-workbook-count", cntWorkbook);

                    throw;
                }
            }

            DraritixTrace.WriteLine(owner, executionOptions, $"Added {cntSheetObjects:N0} metadata objects from {cntWorksheets:N0} worksheets across {cntWorkbook:N0} workbooks and {cntWorksheets:N0} worksheets. Excluded {cntSheetObjectsInternal:N0} internal objects. Skipped {cntSheetObjectsIllegal:N0} worksheets refused by Excel.", "itgenicr026");

            // The names are only traced, never thrown, so unresolved names leave the rest of the
            // catalog usable.
            if (cellRangeResolutionFailReferences.Any())
            {
                var offenders = StringifyFormat.JoinNull(", ", cellRangeResolutionFailReferences);

                var message = $"Could not determine the Excel range for the following names: {offenders}";

                DraritixTrace.WriteLine(owner, executionOptions, message, "itgenicr027", loggingLevel: LoggingLevel.Warning);
            }
        }

        /// <summary>
        /// Runs one worksheet's registration behind a COM-failure boundary. sheetGetter runs before
        /// objectAdder, so the sheet name is available to the handlers even when objectAdder fails.
        /// A COMException is logged with its HRESULT, the thread ids and a description of Excel's
        /// state, and false tells the caller to count the sheet as refused. Any other exception
        /// gets the sheet name and the Excel state attached and is rethrown. describeExcelState is
        /// called only on failure, which keeps its many COM reads off the normal path.
        /// </summary>
        private static bool DoAddWithExceptionHandling(
            GlobalState owner
            , ExecutionOptions executionOptions
            , string workbookName
            , Func<string> sheetGetter
            , Action<string> objectAdder
            , Func<string> describeExcelState)
        {
            // Stays null if reading the sheet name itself fails, and is then reported as null.
            string sheetName = null;

            try
            {
                sheetName = sheetGetter();

                objectAdder(sheetName);
                
                return true;
            }
            catch (COMException cex)
            {
                // HRESULT is printed as eight hexadecimal digits, so a negative value such as -1
                // appears as 0xFFFFFFFF.
                DraritixTrace.WriteLine(owner, executionOptions, $"Skip worksheet '{sheetName}' of workbook '{workbookName}' from available objects, since Excel refused access with HRESULT 0x{cex.HResult:X8}"
                                                                + $" on thread {System.Threading.Thread.CurrentThread.ManagedThreadId}; the thread of Excel is {UIHelper.UIThread?.ManagedThreadId}. State of Excel: {DescribeExcelAspect(describeExcelState)}. Exception: {cex}", 
                                                                    "itgenicr094", loggingLevel: LoggingLevel.Warning, tags: LoggingTags.ExceptionHandlingTags );

                // False makes the caller count this sheet as refused and continue with the next
                // sheet.
                return false;
            }
            catch (Exception ex)
            {
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-register-metadata-sheet-name", sheetName);
                // Wrapping the describer in DescribeExcelAspect means a failing state read yields
                // an unreadable marker instead of replacing the exception being rethrown.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-register-metadata-excel-state", DescribeExcelAspect(describeExcelState));

                throw;
            }
        }

        /// <summary>
        /// Builds a one-line snapshot of Excel and the current sheet for diagnostics, as
        /// comma-separated key=value pairs such as application-ready=True,
        /// workbook-read-only=False. Each property is read through DescribeExcelAspect, so a
        /// property Excel refuses shows up as an unreadable marker instead of aborting the whole
        /// description.
        /// </summary>
        private static string DescribeExcelState(Microsoft.Office.Interop.Excel.Workbook workbook, Microsoft.Office.Interop.Excel.Worksheet sheet)
        {
            var application = UdfDataPerThreadModel.Application;
            // 512 is only the initial capacity; the builder grows when the description is longer.
            var result      = new System.Text.StringBuilder(512);

            result.Append("application-ready=" + DescribeExcelAspect(() => application.Ready));
            result.Append(", application-interactive=" + DescribeExcelAspect(() => application.Interactive));
            result.Append(", application-calculation-state=" + DescribeExcelAspect(() => application.CalculationState));
            result.Append(", application-screen-updating=" + DescribeExcelAspect(() => application.ScreenUpdating));
            result.Append(", application-enable-events=" + DescribeExcelAspect(() => application.EnableEvents));
            // When there is no active workbook, ?. yields null, and the value after the key is
            // left empty.
            result.Append(", application-active-workbook=" + DescribeExcelAspect(() => application.ActiveWorkbook?.Name));
            result.Append(", application-protected-view-windows=" + DescribeExcelAspect(() => application.ProtectedViewWindows.Count));
            result.Append(", workbook-read-only=" + DescribeExcelAspect(() => workbook.ReadOnly));
            result.Append(", sheet-visible=" + DescribeExcelAspect(() => sheet.Visible));
            result.Append(", sheet-protect-contents=" + DescribeExcelAspect(() => sheet.ProtectContents));
            // Used-range address in A1 style, with the other optional Address arguments left as
            // Type.Missing.
            result.Append(", sheet-used-range=" + DescribeExcelAspect(() => sheet.UsedRange.Address[System.Type.Missing, System.Type.Missing, Microsoft.Office.Interop.Excel.XlReferenceStyle.xlA1, System.Type.Missing, System.Type.Missing]));

            return result.ToString();
        }

        /// <summary>
        /// Evaluates one property read and returns its text, or null for a null value. Any
        /// exception becomes a marker holding the exception type name and its HRESULT in eight
        /// hexadecimal digits, so describing Excel never throws.
        /// </summary>
        private static string DescribeExcelAspect(Func<object> read)
        {
            try
            {
                return read()?.ToString();
            }
            catch (Exception ex)
            {
                return $"<unreadable: {ex.GetType().Name} 0x{ex.HResult:X8}>";
            }
        }

        /// <summary>
        /// Name-only overload: wraps the name as a specification with no catalog or schema, so the
        /// main overload's active-workbook-first lookup applies.
        /// </summary>
        public override (ActionResultStatus, DataContainerColumnMetadata, string, string, string) GetObjectMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string objectName, bool raiseErrorIfNotFound)
        {
            return GetObjectMetadata(owner, executionOptions, sqlExecutionStep, new ObjectSpecification(null, null, objectName), raiseErrorIfNotFound);
        }

        /// <summary>
        /// Resolves a specification to one definition and returns it with its columns. Without a
        /// catalog, the active workbook is tried first and the unqualified specification second;
        /// with a catalog, only that catalog is searched. An unknown object returns Incapable with
        /// code itgenicr017 and a hinted message, or throws that as a ValidationException when
        /// raiseErrorIfNotFound is set. A definition that already has fields is returned as it is;
        /// otherwise its columns are derived from Excel.
        /// </summary>
        public override (ActionResultStatus, DataContainerColumnMetadata, string, string, string) GetObjectMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectSpecification objectSpecification, bool raiseErrorIfNotFound)
        {
            if (objectSpecification == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenicr015", "Missing object specification.");
            }
            
            try
            {
                ObjectDefinition objectDefinition;
                
                // Origin label for the not-found exception: all-workbooks, active-workbook or
                // catalog-<name>.
                var objectDefinitionOrigin = "all-workbooks";

                if (string.IsNullOrEmpty(objectSpecification.CatalogName))
                {
                    // Works on a clone, so the caller's specification keeps its empty catalog for
                    // the fallback lookup and for the not-found message.
                    var objectSpecificationMod = objectSpecification.Clone();
                    
                    // With no active workbook the clone keeps an empty catalog, so the first
                    // lookup matches the fallback one.
                    if (UdfDataPerThreadModel.Application.ActiveWorkbook != null)
                    {
                        var activeWorkbookName = UdfDataPerThreadModel.Application.ActiveWorkbook.Name;
                    
                        objectSpecificationMod.CatalogName = activeWorkbookName;
                    }
                    
                    // Each call to GetDataContainerMetadata can rebuild the catalog if it has
                    // expired in between; within its 60-second lifetime, all calls here share the
                    // same instance.
                    objectDefinition = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep).GetObjectDefinitionByObjectSpecification(owner, executionOptions, sqlExecutionStep, objectSpecificationMod); 
                    
                    if (objectDefinition == null)
                    {
                        objectDefinition = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep).GetObjectDefinitionByObjectSpecification(owner, executionOptions, sqlExecutionStep, objectSpecification);

                        objectDefinitionOrigin = "all-workbooks";
                    }
                    else
                    {
                        // A match in the active workbook wins even when another open workbook has
                        // an object of the same name.
                        objectDefinitionOrigin = "active-workbook";
                    }
                }
                else
                {
                    objectDefinition = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep).GetObjectDefinitionByObjectSpecification(owner, executionOptions, sqlExecutionStep, objectSpecification);

                    objectDefinitionOrigin = $"catalog-{objectSpecification.CatalogName}";
                }

                if (objectDefinition == null)
                {
                    // Asks the catalog for hints on similar names to append to the message,
                    // passing the full requested name and the limit 128.
                    var hints = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep).GetHintsForTable(owner, executionOptions, sqlExecutionStep, objectSpecification.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), 128);
                    
                    // The message is built from two translated templates. The main one takes the
                    // full name and an optional tip, and the tip wraps the hints. The tip is empty
                    // when there are no hints; otherwise it is prefixed by a space.
                    var messageUser = Draritix.Basics.StringifyFormat.FormatSafe(
                                                                                  ((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_table_with_tip_par2")
                                                                                  , objectSpecification.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)
                                                                                  , string.IsNullOrEmpty(hints) ? string.Empty : " " + Draritix.Basics.StringifyFormat.FormatSafe(
                                                                                                                                                                                   ((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_table_tip_par1")
                                                                                                                                                                                   , hints));

                    // Soft failure: returns Incapable with code itgenicr017 and the user message
                    // in the third and fourth tuple items instead of throwing.
                    if (!raiseErrorIfNotFound)
                    {
                        return (ActionResultStatus.Incapable, null, "itgenicr017", messageUser, null);
                    }

                    var ex = new ValidationException(owner, executionOptions, "itgenicr017", messageUser);
                    
                    // Only the thrown form carries the origin label; the soft return does not.
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-control-provider-get-metadata-object-origin", objectDefinitionOrigin);

                    throw ex;
                }

                    // A definition that already has fields is returned with them. When the
                    // collection is empty, the columns derived from Excel below are added to this
                    // same collection.
                    var columns = objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep);

                    if (columns != null && columns.Any())
                    {
                        var result = new DataContainerColumnMetadata();

                        // Keyed by the fully qualified name; this is the single entry that the
                        // fetch path takes with FirstOrDefault.
                        result.AddSafe(owner, executionOptions, objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), objectDefinition);

                        return (ActionResultStatus.Successful, result, null, null, null);
                    }

                    // sheetName holds the definition's catalog, which for Excel objects is the
                    // workbook name, and is used as such below.
                    var sheetName = objectDefinition.CatalogName;
                    var schema = objectDefinition.SchemaName;
                    var tableName = objectDefinition.TableName;

                    var rangeDefinition = objectDefinition as DraritixControlObjectDefinition;
                    var isExcelObject = rangeDefinition != null;
                    var isExcelWorkbookObject = isExcelObject && rangeDefinition.Workbook != null;

                    ActionResultStatus status;
                    DataContainerColumnMetadata c2;
                
                    try
                    {
                        Microsoft.Office.Interop.Excel.Workbook workbook;

                        if (isExcelObject)
                        {
                            // Falls back to a catalog lookup when the definition has no workbook
                            // attached; a null or empty catalog there means the active workbook.
                            workbook = rangeDefinition.Workbook
                                       ?? GetWorkbookFromCatalog(owner, executionOptions, sheetName);
                        }
                        else
                        {
                            workbook = GetWorkbookFromCatalog(owner, executionOptions, sheetName);
                        }

                        if (workbook != null)
                        {
                            // An empty or null schema is accepted too, so an unqualified object is
                            // tried both as a list and as a named range.
                            if (schema == OWN_TABLESCHEMA
                                || schema == OWN_NAMEDCELLSCHEMA
                                || schema == null || schema == "")
                            {
                                // A list object with the requested name is tried first; a workbook
                                // name is tried only when no such list exists.
                                var table = Utility.Current.GetExcelTableByName(owner, executionOptions, workbook, tableName);

                                if (table != null)
                                {
                                    c2 = new DataContainerColumnMetadata();

                                    int position = 0;

                                    // One column per list column, in list order; the names are
                                    // normalized and the types come from each column's list data
                                    // format.
                                    foreach (ListColumn col in table.ListColumns)
                                    {
                                        var colName = col.Name;

                                        // A list column without a header name cannot be mapped; it
                                        // stops the lookup with itgenicr010, which numbers columns
                                        // from 1.
                                        if (string.IsNullOrEmpty(colName))
                                        {
                                            throw new ValidationException(owner, executionOptions, "itgenicr010", Draritix.Basics.StringifyFormat.FormatSafe( Draritix.Producer.Data.DataContext.Current.Translations.fenladex_icr010_msg_par2, position + 1, tableName), Draritix.Producer.Data.DataContext.Current.Translations.fenladex_icr010_hint);
                                        }

                                        var colNormalized = DotnetNormalized(owner, executionOptions, colName);

                                        GetColumnTypes(owner, executionOptions, col, tableName, colNormalized, out var dotnetDataType, out var databaseDataType);

                                        // Position is passed twice: 0-based as the first argument,
                                        // before the increment, and 1-based as the last, after it;
                                        // the first column gets 0 and 1. The raw header text is
                                        // passed alongside the normalized name.
                                        columns.Add(new DatabaseColumn(owner, executionOptions, position++,
                                                                                                colNormalized,
                                                                                                dotnetDataType, databaseDataType, null,
                                                                                                false,
                                                                                                null,
                                                                                                null,
                                                                                                null,
                                                                                                null,
                                                                                                null,
                                                                                                colName,
                                                                                                null, null, null, null, null,
                                                                                                true,
                                                                                                false, false, true,
                                                                                                null,
                                                                                                position));
                                    }

                                    // Keyed by the list's own name, not by the fully qualified
                                    // name used on the populated-fields path above.
                                    c2.AddSafe(owner, executionOptions, table.Name, objectDefinition);

                                    status = ActionResultStatus.Successful;
                                }
                                else
                                {
                                    // Maybe a range?
                                    var range = Utility.Current.GetExcelNamedRangeByName(owner, executionOptions, workbook, tableName);

                                    if (range != null)
                                    {
                                        c2        = new DataContainerColumnMetadata();
                                        // The whole referenced range is inspected; when it has
                                        // several cells, its first row is taken as the headers.
                                        var cells = range.RefersToRange;

                                        int cAdded = 0;
                                        var columnCount   = cells.Columns.Count;
                                        long rowCount     = cells.Rows.Count;

                                        // A single cell becomes one column named Value, whose type
                                        // comes from the cell's number format or, when the format
                                        // gives none, from its value.
                                        if (rowCount == 1 && columnCount == 1)
                                        {
                                            Range cell = cells.Cells[1, 1];

                                            var dotnetDataType = GetCellDataType(owner, executionOptions, cell, null, tableName);
                                            var databaseDataType = DotnetDataType.DotnetDataTypeToDatabaseDataType(dotnetDataType);

                                            // cAdded starts at 0, so this column gets position 0,
                                            // with 1 as the last argument.
                                            var defPosition = cAdded++;
                                            columns.Add(new DatabaseColumn(owner, executionOptions, defPosition
                                                                                                    , "Value"
                                                                                                    , dotnetDataType, databaseDataType, null
                                                                                                    , false
                                                                                                    , null
                                                                                                    , null
                                                                                                    , null
                                                                                                    , null
                                                                                                    , null
                                                                                                    , null
                                                                                                    , null, null, null, null, null
                                                                                                    , true
                                                                                                    , false, false, true
                                                                                                    , null
                                                                                                    , 1));
                                        }
                                        else
                                        {
                                            // Coordinates of arrays are 1-based.
                                            for (int col = 1; col <= columnCount; col++)
                                            {
                                                // Every failure inside, including the empty-header
                                                // error, is rewrapped as itgenicr012, which names
                                                // the column number and keeps the first error as the
                                                // inner exception.
                                                try
                                                {
                                                    string colName;

                                                    // Header text is read from the range's first row
                                                    // through Value2 and converted to a string; a blank
                                                    // header stops the lookup with itgenicr011.
                                                    object headerValue = cells.Cells[1, col].Value2;

                                                    colName = DataBasicUtility.ConvertToString(owner, executionOptions, headerValue);

                                                    if (string.IsNullOrEmpty(colName))
                                                    {
                                                        throw new ValidationException(owner, executionOptions, "itgenicr011", Draritix.Basics.StringifyFormat.FormatSafe(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_icr011_msg_par2, col, tableName), Draritix.Producer.Data.DataContext.Current.Translations.fenladex_icr011_hint);
                                                    }

                                                    var colNormalized = DotnetNormalized(owner, executionOptions, colName);
                                                    string dataTypeCandidate;

                                                    // With data rows, the type is taken from the first
                                                    // data cell and checked against further rows; a
                                                    // header-only range types every column as string.
                                                    if (rowCount > 1)
                                                    {
                                                        // First value on the second row.
                                                        Range dataHeader = cells.Cells[2, col];

                                                        // Column slice of the full range, header included:
                                                        // offset by col - 1 columns and resized to rowCount
                                                        // rows and one column. For col 2 of B2:D10 this is
                                                        // C2:C10.
                                                        var dataColumn = cells.Offset[0, col - 1].Resize[rowCount, 1];

                                                        // GetCellDataType samples rows 3 to 12 of this
                                                        // slice; because row 1 is the header, these are data
                                                        // rows 2 to 11.
                                                        dataTypeCandidate = GetCellDataType(owner, executionOptions, dataHeader, dataColumn, tableName);
                                                    }
                                                    else
                                                    {
                                                        dataTypeCandidate = "string";
                                                    }

                                                    var databaseDataType = DotnetDataType.DotnetDataTypeToDatabaseDataType(dataTypeCandidate);

                                                    var defPosition = cAdded++;
                                                    // Here the last argument is the 1-based Excel column
                                                    // number col, while defPosition counts from 0.
                                                    columns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, defPosition
                                                                                                            , colNormalized
                                                                                                            , dataTypeCandidate, databaseDataType, null
                                                                                                            , false
                                                                                                            , null
                                                                                                            , null
                                                                                                            , null
                                                                                                            , null
                                                                                                            , null
                                                                                                            , colName
                                                                                                            , null, null, null, null, null
                                                                                                            , true
                                                                                                            , false, false, true
                                                                                                            , null
                                                                                                            , col));
                                                }
                                                catch (Exception e)
                                                {
                                                    throw new ValidationException(owner, executionOptions,
                                                                                  "itgenicr012",
                                                                                  Draritix.Basics.StringifyFormat.FormatSafe(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_icr012_msg_par2, col, tableName), null, null, null, e);
                                                }
                                            }
                                        }

                                        // Registered under the Excel name's own Name property.
                                        c2.AddSafe(owner, executionOptions, range.Name, objectDefinition);

                                        status = ActionResultStatus.Successful;
                                    }
                                    else
                                    {
                                        // Neither a list nor a workbook name matched, so the
                                        // result is Incapable with no metadata and no exception,
                                        // whatever raiseErrorIfNotFound says.
                                        status = ActionResultStatus.Incapable;
                                        c2 = null;
                                    }
                                }
                            }
                            else
                            {
                                // Schemas other than TABLES, WORKBOOK_NAMES or empty are not
                                // derived from Excel.
                                status = ActionResultStatus.Incapable;
                                c2 = null;
                            }
                        }
                        else
                        {
                            // No workbook: possible only when the catalog is empty and Excel has
                            // no active workbook.
                            status = ActionResultStatus.Incapable;
                            c2 = null;
                        }
                    }
                    catch (Exception e)
                    {
                        e.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-control-provider-get-metadata-catalog-name", sheetName);
                        e.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-control-provider-get-metadata-schema-name", schema);
                        e.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-control-provider-get-metadata-table-name", tableName);
                        e.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-control-provider-get-metadata-is-excel-object", isExcelObject);
                        e.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-control-provider-get-metadata-is-excel-workbook-object", isExcelWorkbookObject);

                        throw;
                    }

                    return (status, c2, null, null, null);
            }
            catch (Exception e)
            {
                // This outer catch adds the request itself and the error flag, so every exception
                // leaving this method names what was asked for.
                e.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-control-provider-get-metadata-object", objectSpecification == null ? null : $"{objectSpecification}");
                e.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-control-provider-get-metadata-raise-error", raiseErrorIfNotFound);

                throw;
            }
        }

        /// <summary>
        /// Normalizes column names like 'No.' to 'No'.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="executionOptions"></param>
        /// <param name="inputName"></param>
        /// <returns></returns>
        private string DotnetNormalized(GlobalState owner, ExecutionOptions executionOptions, string inputName)
        {
            // Null and empty names are returned unchanged; both callers reject such names before
            // calling.
            if (string.IsNullOrEmpty(inputName))
            {
                return inputName;
            }

            // Replace disallowed characters.
            var sb = new StringBuilder(inputName.Length);

            // Only ASCII letters and digits survive. Every other character, including spaces, dots
            // and accented letters, becomes an underscore before camel-casing, so 'Unit price
            // (EUR)' first turns into 'Unit_price__EUR_'.
            foreach (var c in inputName)
            {
                if ((c >= 'a' && c <= 'z')
                    || (c >= 'A' && c <= 'Z')
                    || (c >= '0' && c <= '9')
                   )
                {
                    sb.Append(c);
                }
                else
                {
                    sb.Append("_");
                }
            }
            
            // GetCamelCaseName receives '_' as the separator, so the underscores inserted above
            // mark the word boundaries.
            return sb.ToString().GetCamelCaseName(owner, executionOptions, '_');
        }

        /// <summary>
        /// Derives a .NET type name for one cell, first from its number format and, when the format
        /// gives no type, from the cell's value. When completeColumn is given and has more than two
        /// rows, rows 3 to 12 must hold the same type as the inspected cell. Null cells are
        /// skipped, and any mismatch throws itgenicr014.
        /// </summary>
        private string GetCellDataType(GlobalState owner, ExecutionOptions executionOptions, Range valueRange, Range completeColumn, string tableName)
        {
            if (valueRange == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenicr003", "Range missing.");
            }

            // Columns and rows are checked separately, so the two codes itgenicr004 and
            // itgenicr005 tell which dimension was wrong.
            if (valueRange.Columns.Count != 1)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenicr004", "Range must have exactly one cell.");
            }

            if (valueRange.Rows.Count != 1)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenicr005", "Range must have exactly one cell.");
            }

            string dataType;

            string valueRangeNumberFormat;

            // A failure reading NumberFormat is logged as a warning and treated as no format,
            // which leaves the value-based fallback to decide.
            try
            {                
                valueRangeNumberFormat = valueRange.NumberFormat;
            }
            catch (Exception e)
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Ignoring exception retrieving the number format of cell '{valueRange.Address[System.Type.Missing, System.Type.Missing, Microsoft.Office.Interop.Excel.XlReferenceStyle.xlA1, System.Type.Missing, System.Type.Missing]}' of table '{tableName}': {e}.","itgenicr028", loggingLevel: LoggingLevel.Warning);
                valueRangeNumberFormat = null;
            }

            // Exact matches for common format strings and the names of built-in format categories
            // come first; any other string goes to the character checks in the default branch.
            switch (valueRangeNumberFormat)
            {
                case "@":
                    dataType = "string";
                    break;

                case "ttttt":
                    dataType = "timespan";
                    break;

                // Formats without decimals map to int64, e.g. '#,##0' for a cell shown as 1,234.
                case "0":
                case "0E00":
                case "#,##0":
                    dataType = "int64";
                    break;

                // Percentage, decimal, scientific, fraction, accounting and currency formats map
                // to decimal.
                case "0.00%":
                case "0%":
                case "Percentage":
                case "0.0%":
                case "0.000%":
                case "#,##0.###############":
                case "0.000E00":
                case "0.0E00":
                case "0.00E00":
                case "#,##0.000":
                case "#,##0.00":
                case "#,##0.0":
                case "Scientific":
                case "Accounting":
                case "Fraction":
                case "Currency":
                case "Number":
                case "# ?/?":
                    dataType = "decimal";
                    break;

                // Month/day/year format variants and the Date and Time category names map to
                // datetime.
                case "m/d/y":
                case "mmmm/d/yyyy":
                case "mmmm/ddd/yy":
                case "mmmm/dddd/y":
                case "mmm/dd/yyyy":
                case "mmm/dddd/yy":
                case "mm/ddd/yyyy":
                case "m/dddd/yyyy":
                case "mmmm/d/yy":
                case "mmm/dd/yy":
                case "mm/ddd/yy":
                case "m/dddd/yy":
                case "mmmm/dd/y":
                case "mmm/ddd/y":
                case "mm/dddd/y":
                case "m/dd/yyyy":
                case "mmmm/d/y":
                case "mmm/d/yy":
                case "mmm/dd/y":
                case "m/d/yyyy":
                case "mm/dd/yy":
                case "mm/ddd/y":
                case "m/ddd/yy":
                case "m/dddd/y":
                case "mmmm/dd/yyyy":
                case "mmmm/dddd/yy":
                case "mmm/ddd/yyyy":
                case "mm/dddd/yyyy":
                case "mmmm/dd/yy":
                case "mmmm/ddd/y":
                case "mmm/d/yyyy":
                case "mmm/ddd/yy":
                case "mmm/dddd/y":
                case "mm/dd/yyyy":
                case "mm/dddd/yy":
                case "m/ddd/yyyy":
                case "mmmm/ddd/yyyy":
                case "mmm/dddd/yyyy":
                case "mmmm/dddd/yyyy":
                case "mmm/d/y":
                case "mm/dd/y":
                case "m/dd/yy":
                case "m/ddd/y":
                case "m/d/yy":
                case "m/dd/y":
                case "Date":
                case "Time":
                    dataType = "datetime";
                    break;

                default:
                    {
                        // General or no format gives no type here. General must be tested before
                        // the letter check below, because it contains 'a' and would otherwise map
                        // to datetime.
                        if (valueRangeNumberFormat == null || valueRangeNumberFormat == "General")
                        {
                            dataType = null;
                        }
                        else if (valueRangeNumberFormat.IndexOfAny(new[] { 'd', 'm', 'y', 'h', 's', 'a', 'p' }) != -1)
                        {
                            // Any of the letters d, m, y, h, s, a or p marks a date or time
                            // format, e.g. 'dd-mm-yyyy'. This test runs before the numeric one, so
                            // a format containing both such letters and numeric symbols maps to
                            // datetime.
                            dataType = "datetime";
                        }
                        else if (valueRangeNumberFormat.IndexOfAny(new[] { '#', '0', '%', '?', '/','E','e'}) != -1)
                        {
                            // Numeric symbols without those letters mean decimal, e.g. '0.0000' or
                            // '$#,##0.00'.
                            dataType = "decimal";
                        }
                        else
                        {
                            // Formats matching neither set, such as ';;;', are logged as uncommon
                            // and give no type, so the cell value decides.
                            DraritixTrace.WriteLine(owner, executionOptions, $"Uncommon cell format '{valueRangeNumberFormat}'.", "itgenicr029", loggingLevel: LoggingLevel.Warning );

                            dataType = null;
                        }

                        // A type derived from the format ends the switch here; only a null type
                        // goes on to inspect values.
                        if (dataType != null)
                        {
                            break;
                        }

                        // Uses Value, so a date cell yields DateTime and a number yields Double;
                        // the runtime type name is then mapped by GetDotnetDataType.
                        object valueExamined = valueRange.Value;
                        dataType = GetDotnetDataType(owner, executionOptions, valueExamined);

                        // Without a column, or with a column of two rows or fewer, there is
                        // nothing further to sample.
                        if (completeColumn == null || !(completeColumn.Rows.Count > 2))
                        {
                            break;
                        }

                        // First 12 values should be of the same data type.
                        for (long sample = 3; sample <= Math.Min(completeColumn.Rows.Count, 12); sample++)
                        {
                            // sample counts rows within completeColumn, starting at 3. A 5-row
                            // column has rows 3, 4 and 5 checked; a 50-row column has only rows 3
                            // to 12 checked.
                            object valueAtRow = completeColumn.Cells[sample, 1].Value;

                            // Empty cells carry no type information and are skipped.
                            if (valueAtRow == null)
                            {
                                continue;
                            }

                            string dataTypeAtRow = GetDotnetDataType(owner, executionOptions, valueAtRow);

                            // Type names are compared as strings. A text cell among numbers stops
                            // the metadata lookup with itgenicr014, which names the value, its
                            // row, the table and both types.
                            if (dataType != dataTypeAtRow)
                            {
                                throw new ValidationException(owner, executionOptions, "itgenicr014", Draritix.Basics.StringifyFormat.FormatSafe(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_icr014_msg_par5, valueAtRow, sample, tableName, dataTypeAtRow, dataType));
                            }
                        }
                        break;
                    }
                }

            // Traces every mapping, including those that end in a type taken from the value rather
            // than the format.
            DraritixTrace.WriteLine(owner, executionOptions, $"Mapped Excel number format '{valueRangeNumberFormat}' to .NET data type '{dataType}'.", "itgenicr030");

            return dataType;
        }

        /// <summary>
        /// Maps a cell value to a type name: null becomes string, and anything else is looked up by
        /// the name of its runtime type, such as Double for a numeric cell.
        /// </summary>
        private string GetDotnetDataType(GlobalState owner, ExecutionOptions executionOptions, object value1)
        {
            string dataType;

            if (value1 == null)
            {
                dataType = "string";
            }
            else
            {
                dataType = DotnetDataType.GetDataType(owner, executionOptions, value1.GetType().Name);
            }

            return dataType;
        }

        /// <summary>
        /// Finds the workbook for a catalog. An empty catalog means Excel's active workbook, which
        /// may be null; otherwise it is the open workbook whose name matches, ignoring case. A
        /// named catalog with no match throws itgenicr013, whose hint lists the names of all open
        /// workbooks. Every exception leaving here carries the requested catalog.
        /// </summary>
        private Microsoft.Office.Interop.Excel.Workbook GetWorkbookFromCatalog(GlobalState owner, ExecutionOptions executionOptions, string catalogName)
        {
            try
            {
                var result
                    = string.IsNullOrEmpty(catalogName)
                        ? UdfDataPerThreadModel.Application.ActiveWorkbook
                        : UdfDataPerThreadModel.Application.Workbooks.OfType<Microsoft.Office.Interop.Excel.Workbook>()
                                               .Where(c => string.Equals(c.Name, catalogName, StringComparison.OrdinalIgnoreCase))
                                               .FirstOrDefault();

                // Null counts as an error only when a name was asked for; with an empty catalog, a
                // missing active workbook is returned as null for the caller to handle.
                if (result == null && !string.IsNullOrEmpty(catalogName))
                {
                    throw new ValidationException(owner, executionOptions, "itgenicr013"
                                                                             , Draritix.Basics.StringifyFormat.FormatSafe(
                                                                                 ((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_scr013_user_message_par1")
                                                                                 , catalogName)
                                                                             , Draritix.Basics.StringifyFormat.FormatSafe(
                                                                                                                           ((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_scr013_hint_par1")
                                                                                                                           , StringifyFormat.JoinNull(", ", UdfDataPerThreadModel.Application.Workbooks.OfType<Microsoft.Office.Interop.Excel.Workbook>().Select(j => j.Name)))
                                                                            );
                }

                return result;
            }
            catch (Exception e)
            {
                e.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-control-provider-get-workbook-by-name-catalog", catalogName);

                throw;
            }
        }

        /// <summary>
        /// Derives the column types of a list column from its ListDataFormat, in priority order.
        /// Decimal places above zero give double; otherwise a default value gives the type of that
        /// value; otherwise the list data type decides. An untyped column is sampled through its
        /// first data cell. The database type is always derived from the chosen .NET type at the
        /// end.
        /// </summary>
        private void GetColumnTypes(GlobalState owner, ExecutionOptions executionOptions, ListColumn column, string tableName, string columnNameNormalized, out string dotnetDataType, out string databaseDataType)
        {
            var format = column.ListDataFormat;

            // Any positive number of decimal places forces double, whatever the list data type.
            if (format.DecimalPlaces > 0)
            {
                dotnetDataType = "double";
            }
            else
            {
                // Null and DBNull both count as no default value and fall through to the type
                // switch.
                if (format.DefaultValue != null && format.DefaultValue != DBNull.Value)
                {
                    object defaultValue = format.DefaultValue;

                    if (defaultValue == null)
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgenicr007", $"Can not determine type of default value '{defaultValue}' of column '{columnNameNormalized}' in list of table '{tableName}'.");
                    }

                    // The column type follows the runtime type of the default value.
                    dotnetDataType = DotnetDataType.GetDotnetDataTypeFromType(owner, executionOptions, defaultValue.GetType());
                }
                else
                {
                    switch (format.Type)
                    {
                        // Number, currency and counter list types all map to double.
                        case XlListDataType.xlListDataTypeNumber:
                        case XlListDataType.xlListDataTypeCurrency:
                        case XlListDataType.xlListDataTypeCounter:
                            dotnetDataType = "double";
                            break;
                        case XlListDataType.xlListDataTypeDateTime:
                            dotnetDataType = "datetime";
                            break;
                        case XlListDataType.xlListDataTypeCheckbox:
                            dotnetDataType = "boolean";
                            break;
                        case XlListDataType.xlListDataTypeText:
                        case XlListDataType.xlListDataTypeMultiLineText:
                        case XlListDataType.xlListDataTypeChoice:
                        case XlListDataType.xlListDataTypeChoiceMulti:
                        case XlListDataType.xlListDataTypeListLookup:
                        case XlListDataType.xlListDataTypeHyperLink:
                        case XlListDataType.xlListDataTypeMultiLineRichText:
                            dotnetDataType = "string";
                            break;
                        // No declared type: the first cell of the data body decides through
                        // GetCellDataType, without sampling further rows; a null body gives
                        // string.
                        case XlListDataType.xlListDataTypeNone:
                            var body = column.DataBodyRange;

                            if (body != null)
                            {
                                Range cell = body.Cells[1, 1];

                                dotnetDataType = GetCellDataType(owner, executionOptions, cell, null, tableName);
                            }
                            else
                            {
                                dotnetDataType = "string";
                            }

                            break;

                        // Unknown list types fall back to string and log a warning.
                        default:
                            DraritixTrace.WriteLine(owner, executionOptions, $"Unknown type '{format.Type}' of column '{columnNameNormalized}' in table '{tableName}', falling back to type 'string'.", "itgenicr031", loggingLevel: LoggingLevel.Warning);

                            dotnetDataType = "string";
                            break;
                    }
                }
            }

            // The .NET type chosen above is translated into the database type on every path.
            databaseDataType = DotnetDataType.DotnetDataTypeToDatabaseDataType(dotnetDataType);
        }

        /// <summary>
        /// Empty override that does not call the base, so nothing is added to exceptions here.
        /// </summary>
        protected override void AddProviderPropertiesToException(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ExecutionStatistics executionStatistics, Exception ex)
        {
        }
        
        /// <summary>
        /// Getter behind excel-data-result-cache-lifetime-sec; the context arguments are ignored.
        /// </summary>
        private int GetCacheMaxAgeSec(GlobalState _owner, ExecutionOptions _executionOptions, SqlExecutionStep _sqlExecutionStep)
        {
            return cacheMaxAgeSec;
        }

        /// <summary>
        /// Setter behind the same attribute. The value is stored as given and handed to every
        /// ExcelResultCache built afterwards.
        /// </summary>
        private void SetCacheMaxAgeSec(GlobalState _owner, ExecutionOptions _executionOptions, SqlExecutionStep _sqlExecutionStep, int _newValue)
        {
            cacheMaxAgeSec = _newValue;
        }
    }
}
