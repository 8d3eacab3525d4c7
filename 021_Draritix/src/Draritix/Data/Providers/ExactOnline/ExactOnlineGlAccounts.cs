/*
 * Caches Exact Online GL account details per division in memory and answers lookups of a single
 * account by its Guid. A lookup by ID goes through GetGlAccountInformationById, which asks
 * GetDivisionGlAccounts for the division's Lazy entry. Reading that Lazy runs the locked fetch,
 * which serialises loads per division and hands over to the unlocked fetch. The unlocked fetch
 * queries the backing provider and maps the returned rows into ExactOnlineDivisionGlAccount
 * objects keyed by Id. Two concurrent dictionaries hold the shared state: one maps a division
 * number to its Lazy result, and the other records when a lookup for a division last failed, so
 * calls soon after a failure are refused without querying again. A missing account triggers one
 * forced reload that skips the HTTP cache reads before the lookup gives up.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Draritix.Basics;

namespace Draritix.Data.Providers.ExactOnline
{
    /// <summary>
    /// Information about a specific GL account.
    /// </summary>
    public class ExactOnlineDivisionGlAccount
    {
        /// <summary>
        /// GL account identifier.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// GL account type.
        ///
        /// 10: General
        /// 20: Debtor
        /// 30: Creditor
        /// 40: Creditor payment
        /// 60: Balance sheet Freq. exchange differences
        /// 65: Balance sheet Exchange differences
        /// 70: Profit and loss account
        /// 80: Var. Bank/giro account
        /// 90: General pay R. Unempl. insurance
        /// 91: General pay R. Sickness ins. Adm. Costs Employer
        /// 92: General pay R. Income Tax Prepaid
        /// 93: General pay R. Salary pay. Special Contribution
        /// 94: General pay R. Sickness ins. Adm. Costs Employees
        /// 95: General pay R. Loon Heffings Korting
        /// 96: General pay R. Income Tax Wage calculated
        /// 99: General pay R. Balance pay. Special Contribution
        ///
        /// See https://start.exactonline.nl/docs/HlpRestAPIResourcesDetails.aspx?name=GLAccounts
        /// </summary>
        public int Type { get; set; }

        /// <summary>
        /// Status if GL account is blocked.
        /// </summary>
        public bool IsBlocked { get; set; }

        /// <summary>
        /// Bkend   : Bank and Inpayment book balance
        /// Exploit : Profit and loss account balance
        /// Offbal  : Off balance sheet balance
        /// </summary>
        public string BalanceType { get; set; }

        /// <summary>
        /// Status if GL account supports compression of journal entries.
        /// </summary>
        public bool Compress { get; set; }

        /// <summary>
        /// Status if GL account should be revalued using the default currency of the division.
        /// </summary>
        public bool RevalueCurrency { get; set; }

        /// <summary>
        /// Code which represents the GL account in data imports.
        /// </summary>        
        public string SearchCode { get; set; }

        /// <summary>
        /// Description of GL account type.
        /// </summary>
        public string TypeDescription { get; set; }

        /// <summary>
        /// False (0): Costs center Required
        /// True  (1): Costs center Not allowed
        /// Empty (2): Costs center Optional
        /// </summary>
        public bool UseCostcenter { get; set; }

        /// <summary>
        /// False (0): Costs unit Required
        /// True  (1): Costs unit Not allowed
        /// Empty (2): Costs unit Optional
        /// </summary>
        public bool UseCostunit { get; set; }

        /// <summary>
        /// VAT Code (only for modules VAT 6.0 and Financial 6.0).
        /// </summary>
        public string VATCode { get; set; }

        /// <summary>
        /// C   : Credit only
        /// D   : Debet only
        /// CD  : Credit preferably
        /// DC  : Debet preferably
        /// Space: all other cases
        /// </summary>
        public string BalanceSide { get; set; }
    }

    /// <summary>
    /// Result of one division load: the division number plus its GL accounts keyed by account Id.
    /// The unlocked fetch creates an instance, which is then held as the value of a cached Lazy.
    /// Every caller reading the same cache entry therefore gets this same object until the entry is
    /// replaced.
    /// </summary>
    public class ExactOnlineDivisionGlAccounts
    {
        /// <summary>
        /// Division number of the GL accounts.
        /// </summary>
        public int DivisionNumber { get; set; }

        /// <summary>
        /// Infromation about GL accounts.
        /// </summary>
        public Dictionary<Guid, ExactOnlineDivisionGlAccount> GlAccounts { get; set; } = new Dictionary<Guid, ExactOnlineDivisionGlAccount> ();
    }

    /// <summary>
    /// Process-wide cache of GL accounts per division. An entry is replaced on a forced reload or
    /// after a cancelled load and removed after a failed load; otherwise each division is fetched
    /// at most once per entry.
    /// </summary>
    public class ExactOnlineGlAccounts
    {
        /// <summary>
        /// Maps a division number to the Lazy that produces its GL accounts. Storing a Lazy instead
        /// of the result matters because GetOrAdd and AddOrUpdate may run their factory delegates
        /// more than once under contention. Extra runs only create cheap Lazy objects, and only the
        /// stored one ever runs a fetch, since loading starts when Value is read. Constructed with
        /// a concurrency level of 2 and an initial capacity of 4.
        /// </summary>
        private ConcurrentDictionary<int, Lazy<ExactOnlineDivisionGlAccounts>> glAccounts =
            new ConcurrentDictionary<int, Lazy<ExactOnlineDivisionGlAccounts>>(2, 4);

        /// <summary>
        /// Holds, per division, the UTC time of the latest exception raised inside the try block of
        /// GetGlAccountInformationById, whatever its cause. Entries are only overwritten and never
        /// removed; a timestamp simply stops having any effect once it is more than 15 seconds old.
        /// </summary>
        private ConcurrentDictionary<int, DateTime> divisionToLastUnknownTimestampUtc = 
            new ConcurrentDictionary<int, DateTime>();

        /// <summary>
        /// GL accounts of all Exact Online divisions.
        /// </summary>
        public ConcurrentDictionary<int, Lazy<ExactOnlineDivisionGlAccounts>> GlAccounts
        {
            // Returns the live dictionary, not a copy, so code outside the class sees entries as
            // they are replaced or removed and can also change them directly.
            get
            {
                return glAccounts;
            }

            private set
            {
                glAccounts = value;
            }
        }

        /// <summary>
        /// Creates one select column at the given ordinal, appends it to the list and also returns
        /// it. Every column is declared with the text types string and varchar2, whatever the real
        /// field holds. Conversion into Guid, int, bool or string therefore happens per value when
        /// the rows are mapped.
        /// </summary>
        private DatabaseColumn AddDatabaseColumn(GlobalState owner, ExecutionOptions executionOptions, int position, DatabaseColumnList queryDatabaseColumns, string name)
        {
            DatabaseColumn result;

            result =
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    position,
                    name,
                    "string",
                    "varchar2");

            queryDatabaseColumns.Add(result);

            return result;
        }

        /// <summary>
        /// Fetches the GL accounts of a specified division while protecting multiple fetches on the backing provider for the same division.
        /// </summary>
        /// <returns>GL accounts of the specified division number.</returns>
        /// <exception cref="DraritixSystemException"></exception>
        [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true)]
        private ExactOnlineDivisionGlAccounts FetchDivisionGlAccountFromBackingProviderLocked(
            GlobalState owner,
            ExecutionOptions executionOptions,
            IDmlProvider backingProvider,
            int divisionNumber,
            bool? allowRetrieveFromHttpDiskCache,
            int? httpDiskCacheMaxAgeSec,
            bool? allowStoreInHttpDiskCache,
            bool? allowRetrieveFromHttpMemoryCache,
            int? httpMemoryCacheMaxAgeSec,
            bool? allowStoreInHttpMemoryCache,
            SqlExecutionStep sqlExecutionStep
)
        {
            // Locks on an interned string built from the method name and the division number, so
            // the text ends in -42 for division 42. Interning yields the same string object for
            // equal text, so all instances of this class share one lock per division. Loads of
            // different divisions run in parallel, while a second load of the same division, such
            // as a forced reload racing an older entry, waits for the first. The name prefix keeps
            // this lock apart from the one GetGlAccountInformationById takes for the same
            // division.
            lock (string.Intern($"{nameof(FetchDivisionGlAccountFromBackingProviderLocked)}-{divisionNumber}"))
            {
                // The lock stays held for the whole backing-provider call and row mapping, so a
                // waiting thread waits as long as the remote fetch takes.
                return
                    FetchDivisionGlAccountFromBackingProviderUnlocked(
                        owner,
                        executionOptions,
                        backingProvider,
                        divisionNumber,
                        allowRetrieveFromHttpDiskCache,
                        httpDiskCacheMaxAgeSec,
                        allowStoreInHttpDiskCache,
                        allowRetrieveFromHttpMemoryCache,
                        httpMemoryCacheMaxAgeSec,
                        allowStoreInHttpMemoryCache,
                        sqlExecutionStep
                        );
            }
        }

        /// <summary>
        /// Fetches the GL accounts of a specified division.
        /// </summary>
        /// <returns>GL accounts of the specified division number.</returns>
        /// <exception cref="DraritixSystemException"></exception>
        [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true)]
        private ExactOnlineDivisionGlAccounts FetchDivisionGlAccountFromBackingProviderUnlocked(
            GlobalState owner, 
            ExecutionOptions executionOptions, 
            IDmlProvider backingProvider, 
            int divisionNumber, 
            bool? allowRetrieveFromHttpDiskCache, 
            int? httpDiskCacheMaxAgeSec, 
            bool? allowStoreInHttpDiskCache, 
            bool? allowRetrieveFromHttpMemoryCache, 
            int? httpMemoryCacheMaxAgeSec, 
            bool? allowStoreInHttpMemoryCache, 
            SqlExecutionStep sqlExecutionStep
            )
        {
            // Traced before any work starts, so the message also appears for loads that fail
            // later.
            DraritixTrace
                .WriteLine(
                    owner,
                    executionOptions,
                    $"Place GL accounts for division {divisionNumber:N0} into object memory cache.",
                    "itgenexl178"
                    );

            // Starts with an empty account dictionary. A division whose query returns no rows
            // therefore yields this empty result instead of an exception.
            // GetGlAccountInformationById treats that empty result as its own error case after a
            // forced reload.
            ExactOnlineDivisionGlAccounts result =
                new ExactOnlineDivisionGlAccounts
                {
                    DivisionNumber = divisionNumber
                };

            EntityFieldCollection metadataProvider =
                new DynamicEntityFieldCollection(
                    "ExactOnlineREST.Financial.GLAccounts",
                    null,
                    null,
                    null,
                    null
                    );

            // Select list for the query, filled by AddDatabaseColumn in ordinal order.
            DatabaseColumnList databaseColumns = new DatabaseColumnList();

            // p is post-incremented, so the thirteen columns below receive ordinals 0 through 12
            // in the order listed, with Id at 0 and division at 12.
            int p = 0;
            AddDatabaseColumn(owner, executionOptions, p++, databaseColumns, "Id");
            AddDatabaseColumn(owner, executionOptions, p++, databaseColumns, "Type");
            AddDatabaseColumn(owner, executionOptions, p++, databaseColumns, "BalanceSide");
            AddDatabaseColumn(owner, executionOptions, p++, databaseColumns, "BalanceType");
            AddDatabaseColumn(owner, executionOptions, p++, databaseColumns, "Compress");
            AddDatabaseColumn(owner, executionOptions, p++, databaseColumns, "IsBlocked");
            AddDatabaseColumn(owner, executionOptions, p++, databaseColumns, "RevalueCurrency");
            AddDatabaseColumn(owner, executionOptions, p++, databaseColumns, "SearchCode");
            AddDatabaseColumn(owner, executionOptions, p++, databaseColumns, "TypeDescription");
            AddDatabaseColumn(owner, executionOptions, p++, databaseColumns, "UseCostcenter");
            AddDatabaseColumn(owner, executionOptions, p++, databaseColumns, "UseCostunit");
            AddDatabaseColumn(owner, executionOptions, p++, databaseColumns, "VATCode");
            AddDatabaseColumn(owner, executionOptions, p++, databaseColumns, "division");

            // Restricts the query to rows whose division equals the requested number. The filter
            // column is typed as a 32-bit integer, unlike the text-typed select columns.
            QueryObject queryObject = new QueryObject();
            queryObject
                .AddFilter(
                    owner, 
                    executionOptions, 
                    new DatabaseColumn(owner, executionOptions, "division", "int32", "number"),
                    CompareOperator.Equals,
                    divisionNumber);

            queryObject.SelectFields = databaseColumns;

            // Derives options for this single fetch from the caller's options. The partition list
            // holds just the division number as text, for example "42", and
            // ForcePartitionsOutOfContext is set. A nullable cache flag counts as false when null,
            // so a caller passing null neither reads from nor writes to that cache. The max-age
            // values are passed on as given, null included.
            ExecutionOptions executionOptionsDerived
                = new ExecutionOptions(executionOptions, $"{nameof(FetchDivisionGlAccountFromBackingProviderUnlocked)}")
                {
                    Partitions = new[] {divisionNumber.ToString()},

                    RetrieveFromDiskCache = allowRetrieveFromHttpDiskCache ?? false,
                    RetrieveFromDiskCacheMaxAgeSec = httpDiskCacheMaxAgeSec,
                    StoreInDiskCache = allowStoreInHttpDiskCache ?? false,

                    ForcePartitionsOutOfContext = true,

                    RetrieveFromHttpMemoryCache = allowRetrieveFromHttpMemoryCache ?? false,
                    RetrieveFromHttpMemoryCacheMaxAgeSec = httpMemoryCacheMaxAgeSec,
                    StoreInHttpMemoryCache = allowStoreInHttpMemoryCache ?? false
                };

            var fetched =
                backingProvider
                    .Fetch(
                        owner,
                        executionOptionsDerived,
                        sqlExecutionStep,
                        metadataProvider,
                        queryObject,
                        null,
                        false,
                        false,
                        0,
                        false);

            // A non-success status or a missing result aborts the whole load with itgeneog001, so
            // no partial account set is returned. The exception leaves the Lazy faulted, and
            // GetDivisionGlAccounts then removes that entry from the cache.
            if (!fetched.ResultStatus.IsSuccessState() || fetched.Result == null)
            {
                throw
                    new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgeneog001",
                        $"Could not fetch '{metadataProvider.FullQualifiedName}'. Invalid result status '{fetched.ResultStatus}'.");
            }

            // Column ordinals are resolved by name in the returned field list, once and before the
            // row loop. Mapping therefore does not rely on the result keeping the order of the
            // select list, and each row is then read by plain position.
            int positionId =
                fetched
                    .Result
                    .Fields
                    .GetPositionByColumnNameSafe(
                        owner,
                        executionOptions,
                        "Id");

            int positionType =
                fetched
                    .Result
                    .Fields
                    .GetPositionByColumnNameSafe(
                        owner,
                        executionOptions,
                        "Type");

            int positionBalanceSide =
                fetched
                    .Result
                    .Fields
                    .GetPositionByColumnNameSafe(
                        owner,
                        executionOptions,
                        "BalanceSide");

            int positionBalanceType =
                fetched
                    .Result
                    .Fields
                    .GetPositionByColumnNameSafe(
                        owner,
                        executionOptions,
                        "BalanceType");

            int positionCompress =
                fetched
                    .Result
                    .Fields
                    .GetPositionByColumnNameSafe(
                        owner,
                        executionOptions,
                        "Compress");

            int positionIsBlocked =
                fetched
                    .Result
                    .Fields
                    .GetPositionByColumnNameSafe(
                        owner,
                        executionOptions,
                        "IsBlocked");

            int positionRevalueCurrency =
                fetched
                    .Result
                    .Fields
                    .GetPositionByColumnNameSafe(
                        owner,
                        executionOptions,
                        "RevalueCurrency");

            int positionSearchCode =
                fetched
                    .Result
                    .Fields
                    .GetPositionByColumnNameSafe(
                        owner,
                        executionOptions,
                        "SearchCode");

            int positionTypeDescription =
                fetched
                    .Result
                    .Fields.GetPositionByColumnNameSafe(
                        owner,
                        executionOptions,
                        "TypeDescription");

            int positionUseCostcenter =
                fetched
                    .Result
                    .Fields
                    .GetPositionByColumnNameSafe(
                        owner,
                        executionOptions,
                        "UseCostcenter");

            int positionUseCostunit =
                fetched
                    .Result
                    .Fields
                    .GetPositionByColumnNameSafe(
                        owner,
                        executionOptions,
                        "UseCostunit");

            int positionVATCode =
                fetched
                    .Result
                    .Fields
                    .GetPositionByColumnNameSafe(
                        owner,
                        executionOptions,
                        "VATCode");

            // Each row becomes one account. Id and Type are mandatory, and a row missing either
            // aborts the whole division load; the flag fields fall back to false when they convert
            // to null.
            foreach (var dataRow in fetched.Result.Data)
            {
                Guid? rowId =
                    DataUtility
                        .ConvertToGuid(
                            owner,
                            executionOptions,
                            dataRow[positionId]
                            );

                // A row whose Id converts to null throws itgenecl025 and discards all rows mapped
                // so far for this division.
                if (!rowId.HasValue)
                {
                    throw
                        new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgenecl025",
                            "Missing GL account ID.");
                }

                // Type must convert to an integer. If it is missing, itgenecl026 is thrown and the
                // load is aborted the same way as for a missing Id.
                int? rowType =
                    DataUtility
                        .ConvertToInt32(
                            owner,
                            executionOptions,
                            dataRow[positionType]
                            );

                if (!rowType.HasValue)
                {
                    throw
                        new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgenecl026",
                            "Missing GL account type.");
                }

                string rowBalanceSide =
                    DataUtility
                        .ConvertToString(
                            owner,
                            executionOptions,
                            dataRow[positionBalanceSide]);

                string rowBalanceType =
                    DataUtility
                        .ConvertToString(
                            owner,
                            executionOptions,
                            dataRow[positionBalanceType]
                            );

                // A flag that converts to null is stored as false through
                // GetValueOrDefault(false). IsBlocked and RevalueCurrency below follow the same
                // rule.
                bool rowCompress =
                    DataUtility
                        .ConvertToBoolean(
                            owner,
                            executionOptions,
                            dataRow[positionCompress]
                            )
                        .GetValueOrDefault(false);

                bool rowIsBlocked =
                    DataUtility
                        .ConvertToBoolean(
                            owner,
                            executionOptions,
                            dataRow[positionIsBlocked]
                            )
                        .GetValueOrDefault(false);

                bool rowRevalueCurrency =
                    DataUtility
                        .ConvertToBoolean(
                            owner,
                            executionOptions,
                            dataRow[positionRevalueCurrency])
                        .GetValueOrDefault(false);

                string rowSearchCode =
                    DataUtility
                        .ConvertToString(
                            owner,
                            executionOptions,
                            dataRow[positionSearchCode]);

                string rowTypeDescription =
                    DataUtility
                        .ConvertToString(
                            owner,
                            executionOptions,
                            dataRow[positionTypeDescription]
                            );

                // The source value is read as a nullable integer and compared with 2 using lifted
                // comparison. For example, 0 or 1 gives true and 2 gives false. A null conversion
                // also gives true, because null != 2 evaluates to true. UseCostunit below follows
                // the same rule.
                bool rowUseCostcenter =
                    DataUtility
                        .ConvertToInt32(
                            owner,
                            executionOptions,
                            dataRow[positionUseCostcenter]
                            )
                    != 2;

                bool rowUseCostunit =
                    DataUtility
                        .ConvertToInt32(
                            owner,
                            executionOptions,
                            dataRow[positionUseCostunit]
                            )
                    != 2;

                string rowVATCode =
                    DataUtility
                        .ConvertToString(
                            owner,
                            executionOptions,
                            dataRow[positionVATCode]);

                // Copies the converted values into the account. Id and Type read .Value after the
                // null checks above have guaranteed that both hold values.
                ExactOnlineDivisionGlAccount newExactOnlineDivisionGlAccount =
                    new ExactOnlineDivisionGlAccount
                    {
                        Id = rowId.Value,
                        Type = rowType.Value,
                        BalanceSide = rowBalanceSide,
                        BalanceType = rowBalanceType,
                        Compress = rowCompress,
                        IsBlocked = rowIsBlocked,
                        RevalueCurrency = rowRevalueCurrency,
                        SearchCode = rowSearchCode,
                        TypeDescription = rowTypeDescription,
                        UseCostcenter = rowUseCostcenter,
                        UseCostunit = rowUseCostunit,
                        VATCode = rowVATCode
                    };

                // Adds the account under its Id, the same key that GetGlAccountInformationById
                // later looks up with TryGetValue.
                result.GlAccounts
                    .AddSafe(
                        owner,
                        executionOptions,
                        rowId.Value,
                        newExactOnlineDivisionGlAccount);
            }

            // Returned to the Lazy created in GetDivisionGlAccounts, which keeps it as the cached
            // value for the division.
            return result;
        }

        /// <summary>
        /// Gets the GL account information of the specific division.
        ///
        /// In case the GL account is unknown, identifies if it perhaps is known in another division.
        /// </summary>
        /// <exception cref="DraritixSqlException"></exception>
        /// <exception cref="DraritixSystemException"></exception>
        public ExactOnlineDivisionGlAccount GetGlAccountInformationById(
            GlobalState owner,
            ExecutionOptions executionOptions,
            IDmlProvider backingProvider,
            int divisionNumber,
            Guid glAccountId,
            SqlExecutionStep sqlExecutionStep
            )
        {
            // Serialises lookups per division on an interned string, as the fetch does, but with a
            // different prefix so the two locks are separate objects. This lock is taken first,
            // and the fetch lock is taken inside it while the Lazy loads. Concurrent lookups for
            // one division therefore queue up, and a caller that was waiting sees any failure time
            // recorded by the previous caller before it proceeds.
            lock (string.Intern($"{nameof(GetGlAccountInformationById)}-{divisionNumber}"))
            {
                // Refuses the lookup for 15 seconds after a recorded failure in this division,
                // whatever account ID is asked for. Example: a failure recorded at t = 100 s makes
                // a call at t = 110 s throw itgenecl023, since 100 >= 110 - 15 = 95. A call at t =
                // 116 s compares 100 with 101 and goes on to load. This throw sits outside the try
                // below, so refused calls do not extend the window.
                if(divisionToLastUnknownTimestampUtc.TryGetValue(divisionNumber, out var lastUnknownTimestampUtc))
                {
                    if (lastUnknownTimestampUtc >= DateTime.UtcNow.AddSeconds(-15))
                    {
                        throw
                            new DraritixSystemException(
                                owner,
                                executionOptions,
                                "itgenecl023",
                                $"The GL account with ID '{glAccountId}' in division {divisionNumber:N0} was established to be unknown very recently.",
                                null,
                                null,
                                glAccountId.ToString());
                    }
                }

                // Any exception inside this block is recorded as the division's failure time in
                // the catch below before it is rethrown. That includes exceptions from either
                // load, from the empty-division check and from the unknown-account check.
                try
                {
                    // The first attempt reuses whatever entry the cache already holds. Only when
                    // no entry exists does it create one with these options: HTTP disk cache reads
                    // with a maximum age of 86400 seconds (one day) and disk writes, plus HTTP
                    // memory cache reads and writes with no maximum age.
                    if (!GetDivisionGlAccounts(
                            owner,
                            executionOptions,
                            backingProvider,
                            divisionNumber,
                            false,
                            true,
                            86400,
                            true,
                            true,
                            null,
                            true,
                            sqlExecutionStep)
                        .GlAccounts
                        .TryGetValue(glAccountId, out var result))
                    {
                        DraritixTrace
                            .WriteLine(
                                owner,
                                executionOptions,
                                $"The GL account with ID '{glAccountId}' in division {divisionNumber:N0} is unknown in object cache. Reload GL accounts of division fresh from Exact Online.",
                                "itgenexl179",
                                null,
                                glAccountId.ToString(),
                                null,
                                null,
                                null,
                                null,
                                null,
                                null,
                                divisionNumber.ToString());

                        // Forced reload: the cache entry is replaced by a new Lazy, and both HTTP
                        // cache reads are switched off so the rows are not served from either
                        // cache. Results are still written to the disk and memory caches for later
                        // lookups. The reload happens at most once per call, so an ID that is
                        // still unknown fails instead of looping.
                        var divisionGlAccounts =
                            GetDivisionGlAccounts(
                                owner,
                                executionOptions,
                                backingProvider,
                                divisionNumber,
                                true,
                                false,
                                null,
                                true,
                                false,
                                null,
                                true,
                                sqlExecutionStep);

                        // A division that is still empty after the fresh load is reported as an
                        // SQL error with a translated message and hint, formatted with the
                        // division number. It is not reported as an unknown account.
                        if (divisionGlAccounts.GlAccounts.Count == 0)
                        {
                            throw
                                new DraritixSqlException(
                                    owner,
                                    executionOptions,
                                    "itgeneog003",
                                    TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eog003_user_message_par1").FormatSafe(divisionNumber),
                                    TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eog003_hint")
                                    );
                        }

                        // The fresh load has accounts but not this one, so the ID is reported as
                        // unknown with itgeneog002.
                        if (!divisionGlAccounts.GlAccounts.TryGetValue(glAccountId, out result))
                        {
                            throw
                                new DraritixSystemException(
                                    owner,
                                    executionOptions,
                                    "itgeneog002",
                                    $"The GL account with ID '{glAccountId}' in division {divisionNumber:N0} is unknown.",
                                    null,
                                    null,
                                    glAccountId.ToString());
                        }
                    }

                    // result is set at this point either by the first cached lookup or by the
                    // lookup after the reload.
                    return
                        result;
                }
                catch (Exception)
                {
                    // Records the failure time for the division. The update delegate ignores the
                    // old value and writes the current time, so the 15-second window restarts from
                    // the latest failure.
                    divisionToLastUnknownTimestampUtc
                        .AddOrUpdate(
                            divisionNumber,
                            DateTime.UtcNow,
                            (di, al) => DateTime.UtcNow);

                    // Rethrows with the original stack trace after the failure time has been
                    // recorded.
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets the GL account information of the specific division.
        /// </summary>
        public ExactOnlineDivisionGlAccounts GetDivisionGlAccounts(
            GlobalState owner,
            ExecutionOptions executionOptions,
            IDmlProvider backingProvider,
            int divisionNumber,
            bool forceReload,
            bool? allowRetrieveFromHttpDiskCache,
            int? httpDiskCacheMaxAgeSec,
            bool? allowStoreInHttpDiskCache,
            bool? allowRetrieveFromHttpMemoryCache,
            int? httpMemoryCacheMaxAgeSec,
            bool? allowStoreInHttpMemoryCache,
            SqlExecutionStep sqlExecutionStep
        )
        {
            Lazy<ExactOnlineDivisionGlAccounts> lazyDivisionGlAccounts;

            // With forceReload, AddOrUpdate installs a new Lazy whether or not the division
            // already has one, and both delegates build the same kind of Lazy. Callers already
            // holding the previous Lazy keep its value, while later lookups get the new one.
            if (forceReload)
                lazyDivisionGlAccounts =
                    GlAccounts
                        .AddOrUpdate(
                            divisionNumber,
                            (i) =>
                            {
                                // The Lazy captures this caller's owner, options, cache flags and
                                // execution step, and uses them only when its value is first read.
                                // That read may come from another thread that got the same entry.
                                // ExecutionAndPublication lets one thread run the fetch while the
                                // others wait for the same result. It also stores any exception
                                // thrown, so every later read rethrows it, which is why failed
                                // entries are replaced or removed below.
                                return
                                    new Lazy<ExactOnlineDivisionGlAccounts>(
                                        () =>
                                            FetchDivisionGlAccountFromBackingProviderLocked(
                                                owner,
                                                executionOptions,
                                                backingProvider,
                                                divisionNumber,

                                                allowRetrieveFromHttpDiskCache,
                                                httpDiskCacheMaxAgeSec,
                                                allowStoreInHttpDiskCache,

                                                allowRetrieveFromHttpMemoryCache,
                                                httpMemoryCacheMaxAgeSec,
                                                allowStoreInHttpMemoryCache,
                                                sqlExecutionStep),
                                        LazyThreadSafetyMode.ExecutionAndPublication);
                            },
                            (di, al) =>
                            {
                                return
                                    new Lazy<ExactOnlineDivisionGlAccounts>(
                                        () =>
                                            FetchDivisionGlAccountFromBackingProviderLocked(
                                                owner,
                                                executionOptions,
                                                backingProvider,
                                                divisionNumber,

                                                allowRetrieveFromHttpDiskCache,
                                                httpDiskCacheMaxAgeSec,
                                                allowStoreInHttpDiskCache,

                                                allowRetrieveFromHttpMemoryCache,
                                                httpMemoryCacheMaxAgeSec,
                                                allowStoreInHttpMemoryCache,
                                                sqlExecutionStep),
                                        LazyThreadSafetyMode.ExecutionAndPublication);
                            });
            else
                lazyDivisionGlAccounts =
                    GlAccounts
                        .GetOrAdd(
                            divisionNumber,
                            (i) =>
                            {
                                // Without forceReload, GetOrAdd returns an existing entry
                                // unchanged. The cache flags passed by this caller only matter if
                                // this call creates the entry; an entry built by an earlier caller
                                // keeps that caller's options.
                                return
                                    new Lazy<ExactOnlineDivisionGlAccounts>(
                                        () =>
                                            FetchDivisionGlAccountFromBackingProviderLocked(
                                                owner,
                                                executionOptions,
                                                backingProvider,
                                                divisionNumber,

                                                allowRetrieveFromHttpDiskCache,
                                                httpDiskCacheMaxAgeSec,
                                                allowStoreInHttpDiskCache,

                                                allowRetrieveFromHttpMemoryCache,
                                                httpMemoryCacheMaxAgeSec,
                                                allowStoreInHttpMemoryCache,
                                                sqlExecutionStep),
                                        LazyThreadSafetyMode.ExecutionAndPublication);
                            });

            // Reading Value runs the fetch if this Lazy has not loaded yet. Otherwise it waits for
            // a load in progress on another thread, returns the stored result, or rethrows the
            // stored exception.
            try
            {
                return lazyDivisionGlAccounts.Value;
            }
            catch (Exception ex) when (ex is OperationCanceledException || ex is TaskCanceledException)
            {
                // A cancelled load must not stay cached, so the entry is replaced by a new Lazy
                // and loaded once more. If that retry is cancelled too, the exception propagates.
                // Other exceptions remove the stored Lazy, so the next lookup loads again.
                lazyDivisionGlAccounts =
                    GlAccounts
                        .AddOrUpdate(
                            divisionNumber,
                            (i) =>
                            {
                                // The AddOrUpdate in this catch replaces whatever entry the
                                // division holds now. That may be a Lazy another thread installed
                                // after the cancellation, not only the cancelled one.
                                return
                                    new Lazy<ExactOnlineDivisionGlAccounts>(
                                        () =>
                                            FetchDivisionGlAccountFromBackingProviderLocked(
                                                owner,
                                                executionOptions,
                                                backingProvider,
                                                divisionNumber,

                                                allowRetrieveFromHttpDiskCache,
                                                httpDiskCacheMaxAgeSec,
                                                allowStoreInHttpDiskCache,

                                                allowRetrieveFromHttpMemoryCache,
                                                httpMemoryCacheMaxAgeSec,
                                                allowStoreInHttpMemoryCache,
                                                sqlExecutionStep),
                                        LazyThreadSafetyMode.ExecutionAndPublication);
                            },
                            (di, al) =>
                            {
                                return
                                    new Lazy<ExactOnlineDivisionGlAccounts>(
                                        () =>
                                            FetchDivisionGlAccountFromBackingProviderLocked(
                                                owner,
                                                executionOptions,
                                                backingProvider,
                                                divisionNumber,

                                                allowRetrieveFromHttpDiskCache,
                                                httpDiskCacheMaxAgeSec,
                                                allowStoreInHttpDiskCache,

                                                allowRetrieveFromHttpMemoryCache,
                                                httpMemoryCacheMaxAgeSec,
                                                allowStoreInHttpMemoryCache,
                                                sqlExecutionStep),
                                        LazyThreadSafetyMode.ExecutionAndPublication);
                            });

                // This read runs the retry load on the new Lazy. It executes inside a catch
                // clause, so an exception from it is not handled by the general catch below and
                // propagates straight to the caller.
                return
                    lazyDivisionGlAccounts.Value;
            }
            catch (Exception)
            {
                // Only this faulted entry is removed, so an entry installed meanwhile stays.
                ((ICollection<KeyValuePair<int, Lazy<ExactOnlineDivisionGlAccounts>>>)GlAccounts)
                    .Remove(new KeyValuePair<int, Lazy<ExactOnlineDivisionGlAccounts>>(divisionNumber, lazyDivisionGlAccounts));

                // Rethrows the original failure to the caller. Unless another thread installed an
                // entry meanwhile, the next call finds no entry for the division and starts a
                // fresh load.
                throw;
            }
        }
    }
}
