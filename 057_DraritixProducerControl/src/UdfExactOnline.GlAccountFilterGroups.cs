/*
 * Builds cached filter groups that restrict a caller-supplied column to GL account codes, selected
 * by balance type, by account type, or by membership in a reporting-scheme classification, and
 * maps each GL account code to its balance type. Every public-facing step first resolves the
 * division with Current.GetActivePartition, derives a fingerprint from the method name and
 * arguments, and returns the UdfFunctionCache entry when one exists. On a miss it fetches rows
 * through the connection manager, builds the result, writes a warning trace with the elapsed time
 * and stores the result under the same fingerprint. GetEOLXmlGLAccountsResultSet is the shared
 * GLAccounts query for the balance-type paths. The classification path caches its raw
 * member-account rows separately and filters them in memory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Control;

/// <summary>
/// Current User Defined Functions in Producer database for Exact Online.
/// </summary>
public partial class UdfExactOnline
    : UdfBase
{
    /// <summary>
    /// Returns a filterGroup for balance lines of a GL account with a given balance type.
    /// </summary>
    private FilterGroup GetEolXmlBalanceLinesFilterGroupForGlAccountBalanceType(GlobalState           owner,
                                                                                ExecutionOptions       executionOptions,
                                                                                String                 divisionCode,
                                                                                String                 glAccountBalanceType,
                                                                                DatabaseColumn         entityField)
    {
        // Captured before the cache lookup, so on a miss the traced time covers the lookup, the
        // query and the building of the group.
        DateTime     startDateTime = DateTime.UtcNow;

        // The resolved partition replaces the argument before the fingerprint is built, so the
        // cache key uses the resolved division and not the raw input.
        divisionCode = Current.GetActivePartition(owner, executionOptions, divisionCode);

        // The key combines the method label, division, balance type and column name. The same
        // balance type filtering two different columns gives two separate entries.
        String          fingerprint       = UdfUtilities.GetFingerprint(owner, executionOptions, "GetEolXmlBalanceLinesFilterGroupForGlAccountBalanceType", divisionCode, glAccountBalanceType, entityField.Name);
        StorageEntry<UdfFunctionCacheEntryValue> functionCacheEntry = UdfFunctionCache.Current.LookupEntry(fingerprint);

        // An entry whose Value is null counts as a miss and the group is rebuilt.
        if (functionCacheEntry?.Value != null)
        {
            return functionCacheEntry.Value.ReturnValue as FilterGroup;
        }

        FilterGroup result = new FilterGroup(owner, executionOptions);

        // divisionCode goes by ref and may be changed here. The possibly changed value is what
        // reaches the division row filters in the query, while the fingerprint above was already
        // built from the earlier value.
        String provider                 = SplitPartitionAndProvider(owner, executionOptions, ref divisionCode);

        // Passing the balance type makes the query filter on BALANCETYPE_ATTR, so only accounts of
        // that type come back with CODE_ATTR in column 0.
        ResultSet glAccountsResultSet = GetEOLXmlGLAccountsResultSet(owner, executionOptions, provider, divisionCode, glAccountBalanceType);

        if (glAccountsResultSet != null && glAccountsResultSet.Data != null && glAccountsResultSet.Data.Count > 0)
        {
            // Each code becomes its own Equals condition joined by Or. For example, codes 1000 and
            // 1100 give column = 1000 OR column = 1100, so the group grows linearly with the
            // number of accounts.
            foreach (ISparseArray glAccountRecord in glAccountsResultSet.Data)
            {
                result.Add(owner,
                           executionOptions,
                           entityField,
                           CompareOperator.Equals,
                           glAccountRecord[0],
                           LogicalOperator.Or);
            }
        }
        else
        {
            // With no matching account, a single Equals condition on the placeholder "#####" is
            // added instead, so the returned group is never empty.
            result.Add(owner,
                       executionOptions,
                       entityField,
                       CompareOperator.Equals,
                       "#####");
        }
        
        TimeSpan elapsed         = DateTime.UtcNow - startDateTime;
        // The cast truncates toward zero, so 12.7 ms is reported as 12.
        int      elapsedMillisec = (int) elapsed.TotalMilliseconds;

        // Unlike the account-type and classification paths, this trace has no threshold and is
        // written on every cache miss, at warning level.
        DraritixTrace.WriteLine(owner,
                                 executionOptions,
                                 $"Retrieval of filter group for balance type '{glAccountBalanceType}' took {elapsedMillisec:N0} ms.",
                                 "itgenude043",
                                 null,
                                 null,
                                 elapsedMillisec,
                                 null,
                                 LoggingLevel.Warning);

        UdfFunctionCacheEntryValue cacheEntryValue = new UdfFunctionCacheEntryValue(fingerprint, result);
        // The estimated byte size of the entry is handed to the storage entry, together with the
        // value.
        functionCacheEntry = new StorageEntry<UdfFunctionCacheEntryValue>(cacheEntryValue, null, cacheEntryValue.GetEstimatedSizeBytes());
        // Stored after the trace, so a later call with the same division, balance type and column
        // returns this group from the cache without querying.
        UdfFunctionCache.Current.Store(owner, executionOptions, fingerprint, functionCacheEntry);

        return result;
    }

    /// <summary>
    /// Returns the GL account balance type for the given GL account.
    /// </summary>
    private String GetEolXmlGlAccountBalanceType(GlobalState           owner,
                                                 ExecutionOptions       executionOptions,
                                                 String                 divisionCode,
                                                 String                 glAccountCode)
    {
        // The division is resolved here and then passed by ref, so the dictionary method receives
        // the resolved value and may change it further.
        divisionCode = Current.GetActivePartition(owner, executionOptions, divisionCode);

        Dictionary<String, String> glAccountBalanceTypes = GetEolXmlGlAccountBalanceTypes(owner, executionOptions, ref divisionCode);

        // If the dictionary is null, the null-conditional makes the comparison false and null is
        // returned; an unknown code also gives null. A null glAccountCode makes
        // Dictionary.TryGetValue throw ArgumentNullException.
        return glAccountBalanceTypes?.TryGetValue(glAccountCode, out String result) == true
                   ? result
                   : null;
    }

    /// <summary>
    /// Returns the dictionary with a balance type for a given GL account code.
    /// </summary>
    /// <param name="owner">Associated producer state.</param>
    /// <param name="executionOptions">Execution options for the current execution tree.</param>
    /// <param name="divisionCode">Code for the administration.</param>
    private Dictionary<String, String> GetEolXmlGlAccountBalanceTypes(GlobalState      owner,
                                                                      ExecutionOptions  executionOptions,
                                                                      ref String        divisionCode)
    {
        DateTime     startDateTime = DateTime.UtcNow;

        // Keyed on the division code alone, before SplitPartitionAndProvider runs, so one
        // dictionary per resolved division is shared by every account lookup.
        String                               fingerprint = UdfUtilities.GetFingerprint(owner, executionOptions,
                                                                                       "GetEolXmlGlAccountBalanceType",
                                                                                       divisionCode);
        StorageEntry<UdfFunctionCacheEntryValue> functionCacheEntry = UdfFunctionCache.Current.LookupEntry(fingerprint);

        // Unlike the filter group methods, any found entry is returned even when its Value is
        // null, in which case the result is null and no refetch happens.
        if (functionCacheEntry != null)
        {
            return functionCacheEntry.Value?.ReturnValue as Dictionary<String, String>;
        }

        // Start cache fill.
        String provider                 = SplitPartitionAndProvider(owner, executionOptions, ref divisionCode);

        // A null balance type skips the balance filter, so every GL account of the division is
        // fetched.
        ResultSet resultSet = GetEOLXmlGLAccountsResultSet(owner, executionOptions, provider, divisionCode, null);

        // Presized to the row count, or to zero when the result set or its data is null.
        Dictionary<String, String> result =
            new Dictionary<String, String>(resultSet?.Data?.Count ?? 0);

        if (resultSet?.Data != null)
        {
            // The XMLLine API does not return sufficient information, 
            // hence lookup in GLAccounts required.
            foreach (ISparseArray record in resultSet.Data)
            {
                // Column 0 is CODE_ATTR and column 1 is BALANCETYPE_ATTR, following the select
                // order in GetEOLXmlGLAccountsResultSet. Dictionary.Add throws ArgumentException
                // if the same code appears twice, and the default string comparer makes the keys
                // case-sensitive.
                result.Add(record[0].ConvertToString(owner, executionOptions),
                           record[1].ConvertToString(owner, executionOptions));
            }
        }

        TimeSpan elapsed         = DateTime.UtcNow - startDateTime;

        int elapsedMillisec = (int) elapsed.TotalMilliseconds;

        // Written on every miss without a threshold, at warning level.
        DraritixTrace.WriteLine(owner,
                                 executionOptions,
                                 $"Retrieval of GL account balance types took {elapsedMillisec:N0} ms.",
                                 "itgenude044",
                                 null,
                                 null,
                                 elapsedMillisec,
                                 null,
                                 LoggingLevel.Warning);

        UdfFunctionCacheEntryValue cacheEntryValue = new UdfFunctionCacheEntryValue(fingerprint, result);
        StorageEntry<UdfFunctionCacheEntryValue> storageEntry = new StorageEntry<UdfFunctionCacheEntryValue>(cacheEntryValue, null, cacheEntryValue.GetEstimatedSizeBytes());
        // Even an empty dictionary is cached, so a division without accounts is not queried again
        // while the entry lives.
        UdfFunctionCache.Current.Store(owner, executionOptions, fingerprint, storageEntry);

        return result;
    }

    /// <summary>
    /// Builds and runs the GLAccounts query selecting CODE_ATTR then BALANCETYPE_ATTR, in that
    /// order. Callers read the columns by position 0 and 1. The result may be null, and callers
    /// check for that.
    /// </summary>
    private ResultSet GetEOLXmlGLAccountsResultSet(GlobalState           owner,
                                                   ExecutionOptions      executionOptions,
                                                   String                provider,
                                                   String                divisionCode ,
                                                   String                glAccountBalanceType)
    {
        string tableName = QueryTableSoap("GLAccounts");
        // The column metadata of the table is loaded first, because the select list and filters
        // are built from its named entity fields.
        EntityFieldCollection glAccountEntityFields = UdfUtilities.GetEntityFieldsOfTable(owner,
                                                                                                     executionOptions,
                                                                                                     null,
                                                                                                     DataContext.Current.GetConnectionManager(owner, executionOptions),
                                                                                                     tableName,
                                                                                                     null);

        QueryObject glAccountQuery = new QueryObject
        {
            SelectFields =
            new DatabaseColumnList
            {
                glAccountEntityFields["CODE_ATTR"],                                                       
                glAccountEntityFields["BALANCETYPE_ATTR"],                                                       
            }
        };

        // A null or empty balance type adds no condition, which the dictionary method relies on to
        // get all accounts.
        if (!String.IsNullOrEmpty(glAccountBalanceType))
        {
            glAccountQuery.AddFilter(owner, executionOptions,
                                     glAccountEntityFields["BALANCETYPE_ATTR"],
                                     CompareOperator.Equals,
                                     glAccountBalanceType,
                                     null,
                                     LogicalOperator.And);
        }

        // Adds the division restriction to the same query object, so it is combined with the
        // balance type condition.
        AddDivisionRowFilters(owner,
                                                        executionOptions,
                                                        divisionCode,
                                                        glAccountEntityFields,
                                                        glAccountQuery);

        // The fetch runs with these adjusted options, while the connection manager itself is
        // obtained with the caller's options.
        ExecutionOptions adjustedExecutionOptions = GetExecutionOptionsGlAccounts(owner, executionOptions);

        ResultSet result = DataContext.Current.GetConnectionManager(owner, executionOptions)
                                      .Fetch(owner,
                                             adjustedExecutionOptions, null,
                                             glAccountEntityFields,
                                             glAccountQuery);
        return result;
    }

    /// <summary>
    /// Returns a filterGroup for GL account classification.
    /// </summary>
    /// <remarks>
    /// Not available on OrganizationClassificationByGLAccount since not editable.
    /// </remarks>
    private FilterGroup GetEolXmlFilterGroupForGlAccountType(GlobalState           owner,
                                                             ExecutionOptions       executionOptions,
                                                             String                 divisionCode,
                                                             String                 glAccountType,
                                                             DatabaseColumn         entityField)
    {
        // Same cache-and-trace pattern as the balance type method, but filtering GLAccounts on
        // TYPE_ATTR and selecting only CODE_ATTR.
        DateTime     startDateTime = DateTime.UtcNow;

        divisionCode = Current.GetActivePartition(owner, executionOptions, divisionCode);

        // The label differs from the balance type method's label, so a balance type and an account
        // type with the same text never share a cache entry.
        String          fingerprint       = UdfUtilities.GetFingerprint(owner, executionOptions, "GetEolXmlBalanceLinesFilterGroupForGlAccountType", divisionCode, glAccountType, entityField.Name);
        StorageEntry<UdfFunctionCacheEntryValue> functionCacheEntry = UdfFunctionCache.Current.LookupEntry(fingerprint);

        if (functionCacheEntry?.Value != null)
        {
            return functionCacheEntry.Value.ReturnValue as FilterGroup;
        }

        FilterGroup result = new FilterGroup(owner, executionOptions);

        // Fetched once and reused for the metadata and for the fetch below.
        ConnectionManager    connectionManager = DataContext.Current.GetConnectionManager(owner, executionOptions);
        
        String    tableName = QueryTableSoap("GLAccounts");
        EntityFieldCollection entityFields = UdfUtilities.GetEntityFieldsOfTable(owner,
                                                                                executionOptions,
                                                                                null,
                                                                                connectionManager,
                                                                                tableName);

        QueryObject queryObject = new QueryObject
        {
            SelectFields =
            new DatabaseColumnList
            {
                entityFields["CODE_ATTR"]
            }
        };

        // Applied even when glAccountType is null or empty, unlike the optional balance type
        // filter in GetEOLXmlGLAccountsResultSet.
        queryObject.AddFilter(owner, executionOptions,
                              entityFields["TYPE_ATTR"],
                              CompareOperator.Equals,
                              glAccountType,
                              null,
                              LogicalOperator.And);

        // Called here for its change to divisionCode through ref. The changed value is what
        // AddDivisionRowFilters receives next.
        String provider = SplitPartitionAndProvider(owner,
                                                    executionOptions,
                                                    ref divisionCode);

        AddDivisionRowFilters(owner,
                                                        executionOptions,
                                                        divisionCode,
                                                        entityFields,
                                                        queryObject);

        ExecutionOptions adjustedExecutionOptions = GetExecutionOptionsGlAccounts(owner, executionOptions);

        ResultSet resultSet =
            connectionManager.Fetch(owner,
                                    adjustedExecutionOptions, null,
                                    entityFields,
                                    queryObject);

        // CODE_ATTR is the only selected column, so record[0] is the account code.
        if (resultSet?.Data != null && resultSet.Data.Count > 0)
        {
            foreach (ISparseArray record in resultSet.Data)
            {
                result.Add(owner,
                           executionOptions,
                           entityField,
                           CompareOperator.Equals,
                           record[0],
                           LogicalOperator.Or);
            }
        }
        else
        {
            // No matching account yields the single placeholder condition, so the group is never
            // empty.
            result.Add(owner,
                       executionOptions, 
                       entityField, 
                       CompareOperator.Equals, 
                       "#####");
        }

        // Kept as a double, so the trace shows the fractional time rounded by the N0 format
        // instead of truncated.
        double elapsedMsecs = (DateTime.UtcNow - startDateTime).TotalMilliseconds;
        
        // Ideally, we would use our warning level analysis. The given one is too 'close' to the milisecond.
        if (elapsedMsecs >= 2)
        {
            // Written only when the miss took at least 2 ms.
            DraritixTrace.WriteLine(owner,
                                     executionOptions,
                                     $"Retrieval of filter group for GL account type '{glAccountType}' took {elapsedMsecs:N0} ms.",
                                     "itgenude066",
                                     null,
                                     null,
                                     elapsedMsecs,
                                     null,
                                     LoggingLevel.Warning);
        }

        UdfFunctionCacheEntryValue cacheEntryValue = new UdfFunctionCacheEntryValue(fingerprint, result);
        functionCacheEntry = new StorageEntry<UdfFunctionCacheEntryValue>(cacheEntryValue, null, cacheEntryValue.GetEstimatedSizeBytes());
        // Cached under the account-type fingerprint with the column name in the key.
        UdfFunctionCache.Current.Store(owner, executionOptions, fingerprint, functionCacheEntry);

        return result;
    }

    /// <summary>
    /// Will return the filter group for the specified classification.
    /// </summary>
    /// <remarks>
    /// Uses GLClassification as GLClassificationMemberAccounts appears not accessible.
    /// </remarks>
    private bool GetEolXmlFilterGroupForClassification(GlobalState           owner,
                                                       ExecutionOptions       executionOptions,
                                                       String                 divisionCode,
                                                       String                 reportingSchemeCode,
                                                       String                 classificationCode,
                                                       DatabaseColumn         entityField,
                                                       Int64                  classificationLevelsIncluded,
                                                       String                 filterGlAccountBalanceType,
                                                       out FilterGroup        filterGroup,
                                                       out HashSet<string>    glAccounts)
    {
        // All work runs in the try block, so every failure, including the argument checks below,
        // leaves the method with context added to its Data.
        try
        {
            DateTime startDateTime = DateTime.UtcNow;

            divisionCode = Current.GetActivePartition(owner, executionOptions, divisionCode);

            // The rule is checked by IsValidClassificationLevelsIncluded. The message states that
            // the level count must be null or positive.
            if (!IsValidClassificationLevelsIncluded(classificationLevelsIncluded))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenude009", "The number of levels down must be null or a positive value.", $"Choose a different value instead of '{classificationLevelsIncluded}'.");
            }

            // The classification code, scheme code and column are all required. Each missing value
            // throws with its own error code before any cache or query work.
            if (String.IsNullOrEmpty(classificationCode))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenude010", "Classification code missing.");
            }

            if (String.IsNullOrEmpty(reportingSchemeCode))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenude011", "Reporting scheme code missing when retrieving filter group for company '" + divisionCode +"' classification '" +  classificationCode +"'.");
            }

            if (entityField == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenude022", "Column name missing.");
            }

            // Every argument that changes the outcome is in this key. A null balance type is
            // mapped to the empty string, so null and "" share one entry, and both skip the
            // balance filter below.
            string          fingerprint       = UdfUtilities.GetFingerprint(owner, executionOptions, "GetEolXmlFilterGroupForClassification",
                                                                            divisionCode, reportingSchemeCode, classificationCode, entityField.Name, classificationLevelsIncluded, filterGlAccountBalanceType ?? String.Empty);
            // When UdfHub.IsCacheReadEnabled is off, both lookups are skipped and everything is
            // fetched again, but the results are still stored at the end.
            StorageEntry<UdfFunctionCacheEntryValue> functionCacheEntry = UdfHub.IsCacheReadEnabled ? UdfFunctionCache.Current.LookupEntry(fingerprint) : null;

            if (functionCacheEntry?.Value != null)
            {
                // The cached value is the tuple of group, account set and filled flag built at the
                // end of this method.
                Tuple<FilterGroup, HashSet<string>, bool> cachedTuple = functionCacheEntry.Value.ReturnValue as Tuple<FilterGroup, HashSet<string>, bool>;

                filterGroup = cachedTuple.Item1;
                glAccounts = cachedTuple.Item2;

                return cachedTuple.Item3;
            }

            ResultSet glAccountsResultSet = null;

            // This second key uses only division and scheme, so one fetched set of member-account
            // rows serves every classification code, level count, balance type and column in that
            // scheme. Those narrower choices are applied in memory below.
            String glAccountsResultSetFingerprint = UdfUtilities.GetFingerprint(owner, executionOptions, "GetEolXmlFilterGroupForClassification",
                                                                                "glAccountsResultSet", divisionCode, reportingSchemeCode);

            StorageEntry<UdfFunctionCacheEntryValue> glAccountsResultSetFunctionCacheEntry = UdfHub.IsCacheReadEnabled ? UdfFunctionCache.Current.LookupEntry(glAccountsResultSetFingerprint) : null;

            if (glAccountsResultSetFunctionCacheEntry?.Value != null)
            {
                glAccountsResultSet = glAccountsResultSetFunctionCacheEntry.Value.ReturnValue as ResultSet;
            }

            // Reached on a cache miss, when cache reads are disabled, or when the cached entry
            // held no result set.
            if (glAccountsResultSet == null)
            {
                string    tableName                 = QueryTableSoap("GLClassificationMemberAccounts");
                EntityFieldCollection entityFields = UdfUtilities.GetEntityFieldsOfTable(owner,
                                                                                        executionOptions,
                                                                                        null,
                                                                                        DataContext.Current.GetConnectionManager(owner, executionOptions),
                                                                                        tableName);

                // Four columns are selected and later found again by name in the result set
                // fields, so their order here does not matter to the filtering below.
                DatabaseColumn glAccountCodeColumn = entityFields["GLACCOUNT_CODE_ATTR"];
                DatabaseColumn codeColumn = entityFields["CODE_ATTR"];
                DatabaseColumn glReportingSchemeCodeColumn = entityFields["SCHEME_CODE_ATTR"];
                DatabaseColumn glAccountBalanceTypeColumn = entityFields["GLACCOUNT_BALANCE_TYPE"];

                QueryObject queryObject = new QueryObject
                {
                    SelectFields =
                    new DatabaseColumnList
                    {
                        glAccountCodeColumn,
                        codeColumn,
                        glReportingSchemeCodeColumn,
                        glAccountBalanceTypeColumn,
                    }
                };

                // Without this filter, classifications get GL accounts depending on other schemes.
                queryObject.AddFilter(owner, executionOptions, glAccountCodeColumn, CompareOperator.IsNull, false, null, LogicalOperator.And);

                if (!String.IsNullOrEmpty(reportingSchemeCode))
                {
                    DatabaseColumn schemeCodeColumn = entityFields["SCHEME_CODE_ATTR"];
                    // Besides the member table's own scheme column, the ReportingSchemeCodeColumn
                    // member is also required to equal the same scheme code.
                    DatabaseColumn classificationSchemeCodeColumn = ReportingSchemeCodeColumn;

                    queryObject.AddFilter(owner, executionOptions, schemeCodeColumn, CompareOperator.Equals, reportingSchemeCode, null, LogicalOperator.And);
                    queryObject.AddFilter(owner, executionOptions, classificationSchemeCodeColumn, CompareOperator.Equals, reportingSchemeCode, null, LogicalOperator.And);
                }

                DatabaseColumn divisionColumn = entityFields["DIVISION_CODE"];
                // The division is matched with Equals on the partition-resolved code.
                // SplitPartitionAndProvider is not called on this path.
                queryObject.AddFilter(owner, executionOptions, divisionColumn, CompareOperator.Equals, divisionCode,null, LogicalOperator.And);

                ExecutionOptions adjustedExecutionOptions = GetExecutionOptionsGlClassificationMemberAccounts(owner, executionOptions);

                glAccountsResultSet = DataContext.Current.GetConnectionManager(owner, executionOptions)
                                                 .Fetch(owner,
                                                        adjustedExecutionOptions, null,
                                                        entityFields,
                                                        queryObject);

                UdfFunctionCacheEntryValue resultSetCacheEntryValue = new UdfFunctionCacheEntryValue(glAccountsResultSetFingerprint, glAccountsResultSet);
                StorageEntry<UdfFunctionCacheEntryValue> storageEntry = new StorageEntry<UdfFunctionCacheEntryValue>(resultSetCacheEntryValue, null, resultSetCacheEntryValue.GetEstimatedSizeBytes());
                // The raw rows are stored right after fetching, before any in-memory filtering, so
                // they can be reused by calls with other classification codes.
                UdfFunctionCache.Current.Store(owner, executionOptions, glAccountsResultSetFingerprint, storageEntry);
            }

            FilterGroup result = new FilterGroup(owner, executionOptions);

            // Holds the account codes as strings for the caller, compared with
            // GenericDataComparer.CaseSensitiveVariant.
            HashSet<string> glAccountsHashSet = new HashSet<string>(GenericDataComparer.CaseSensitiveVariant);
            // Starts true and becomes false only when the fetched set is null or empty. Filters
            // that remove every row still leave it true, with an empty account set.
            bool            glAccountHashSetIsFilled = true;

            if (glAccountsResultSet?.Data != null && glAccountsResultSet.Data.Count > 0)
            {
                // Collects the same codes as objects for the In condition. Duplicates collapse, so
                // an account listed under two matching classifications appears once.
                HashSet<object> glAccountsUsed = new HashSet<object>(GenericDataComparer.CaseSensitiveVariant);

                IEnumerable<ISparseArray> glAccountRecords = glAccountsResultSet.Data;

                // The Where clauses below are lazy and run only when the foreach enumerates,
                // balance type first, then classification.
                if (!String.IsNullOrEmpty(filterGlAccountBalanceType))
                {
                    int balanceTypeEntityFieldPosition = glAccountsResultSet.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "GLACCOUNT_BALANCE_TYPE");

                    // Values that are not strings become null under as, so they never match a
                    // non-empty balance type, and the == comparison is case-sensitive.
                    glAccountRecords = glAccountRecords.Where(m => (m[balanceTypeEntityFieldPosition] as String == filterGlAccountBalanceType));
                }

                if (!String.IsNullOrEmpty(classificationCode))
                {
                    // The returned set holds the codes whose member rows are kept, derived from
                    // the classification code and the level count.
                    HashSet<string> classificationCodes = GetDependentClassificationCodes(owner,
                                                                                 executionOptions,
                                                                                 divisionCode,
                                                                                 reportingSchemeCode,
                                                                                 classificationCode,
                                                                                 classificationLevelsIncluded);

                    int classificationCodeEntityFieldPosition = glAccountsResultSet.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "CODE_ATTR");

                    // A row whose CODE_ATTR is not in classificationCodes is dropped. For example,
                    // with codes {A, A1}, a row under B is skipped.
                    glAccountRecords = glAccountRecords.Where(m => classificationCodes.Contains(m[classificationCodeEntityFieldPosition] as String));
                }

                int glAccountEntityFieldPosition = glAccountsResultSet.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "GLACCOUNT_CODE_ATTR");

                foreach (ISparseArray glAccountRecord in glAccountRecords)
                {
                    // Converted to string so the same value can go into both sets.
                    String glAccount = glAccountRecord[glAccountEntityFieldPosition].ConvertToString(owner, executionOptions);

                    glAccountsUsed.Add(glAccount);
                    glAccountsHashSet.Add(glAccount);
                }

                // A single In condition is used, unlike the per-code Or conditions of the other
                // methods. With no surviving rows, the set passed in is empty.
                result.Add(owner,
                           executionOptions,
                           entityField,
                           CompareOperator.In,
                           glAccountsUsed);
            }
            else
            {
                // With no fetched rows, the placeholder Equals condition is added and the filled
                // flag is cleared.
                result.Add(owner, executionOptions, entityField, CompareOperator.Equals, "#####");

                filterGroup = result;
                glAccounts = glAccountsHashSet;
                glAccountHashSetIsFilled = false;
            }

            // Measured from the start of the try block, so a hit in the raw-row cache still counts
            // the in-memory filtering.
            double elapsedMsecs = (DateTime.UtcNow - startDateTime).TotalMilliseconds;
        
            // Ideally, we would use our warning level analysis. The given one is too 'close' to the milisecond.
            if (elapsedMsecs >= 2)
            {
                // Traced only when at least 2 ms passed.
                DraritixTrace.WriteLine(owner,
                                         executionOptions,
                                         $"Retrieval of filter group for GL reporting scheme '{reportingSchemeCode}' classification '{classificationCode}' took {elapsedMsecs:N0} ms.",
                                         "itgenude067",
                                         null,
                                         null,
                                         elapsedMsecs,
                                         null,
                                         LoggingLevel.Warning);
            }

            // The filled flag is cached with the group and the account set, so a cache hit returns
            // the same three values as the call that built them.
            UdfFunctionCacheEntryValue cacheEntryValue = new UdfFunctionCacheEntryValue(fingerprint, new Tuple<FilterGroup, HashSet<string>, bool>(result, glAccountsHashSet, glAccountHashSetIsFilled));
            functionCacheEntry = new StorageEntry<UdfFunctionCacheEntryValue>(cacheEntryValue, null, cacheEntryValue.GetEstimatedSizeBytes());
            UdfFunctionCache.Current.Store(owner, executionOptions, fingerprint, functionCacheEntry);

            filterGroup = result;
            glAccounts = glAccountsHashSet;

            // True when member rows were fetched, even if the balance and classification filters
            // left no accounts.
            return glAccountHashSetIsFilled;
        }
        catch (Exception e)
        {
            // The divisionCode added here is the partition-resolved value once that assignment has
            // run. AddOrKeepUntyped is used for every key, so context already present on the
            // exception is not simply overwritten.
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-eol-filter-group-classification-division", divisionCode);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-eol-filter-group-classification-scheme-code", reportingSchemeCode);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-eol-filter-group-classification-code", classificationCode);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-eol-filter-group-classification-levels", classificationLevelsIncluded);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-eol-filter-group-classification-balance-type", filterGlAccountBalanceType);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-eol-filter-group-classification-column-name", entityField?.NameWithOrigin);

            // A bare throw rethrows the same exception with its original stack trace, now carrying
            // the added context.
            throw;
        }
    }
}
