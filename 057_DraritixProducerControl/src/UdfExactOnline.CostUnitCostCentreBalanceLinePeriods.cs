/*
 * Returns an amount or quantity from Exact Online cost-analysis balance lines per period, filtered
 * by division, year, period range, GL account or classification, balance type, account type, cost
 * centre and cost unit. It first checks the connection and then each argument, and returns an NA
 * error wrapper for the first check that fails. It then picks one of two balance-line tables by
 * afterEntry and resolves that table's fields. When the call asks for a plain sum and gives only a
 * GL account code or only a classification, it loads all rows for the division and year once,
 * keeps them grouped by GL account code in the shared rows cache, and sums the matching rows in
 * memory. In every other case it builds one filtered query and lets UdfUtilities.GetResults
 * aggregate it. Any exception is passed to HandleUdfException and turned into a value error
 * wrapper that carries the exception text.
 */
using Draritix.Basics;
using Draritix.Data.Providers;
using Draritix.Data;
using Draritix.Producer.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draritix.Producer.Control
{

    public partial class UdfExactOnline: UdfBase
    {
        /// <summary>
        /// Get amount or quantity for Exact Online Cost Unit Cost Centre Balance Line Period Information.
        /// </summary>
        public  object GetEolXmlCostUnitCostCentreBalanceLinePeriodInformation(
            GlobalState owner
            , ExecutionOptions executionOptions
            , string fieldName
            , string divisionCode
            , string costUnitCode
            , string costCentreCode
            , long reportingYear
            , long reportingPeriodFrom
            , long reportingPeriodTo
            , string glAccountCode
            , string glAccountType
            , string glAccountBalanceType
            , string reportingSchemeCode
            , string classificationCode
            , bool afterEntry
            , long classificationLevelsIncluded
            , string executionHint
            , bool isNoValueNA
            , ResultAggregationMethod resultAggregationMethod
            )
        {
            // Parsed before the try block so that the catch block can still hand the hints to its
            // error wrapper.
            var executionHints = ExecutionHints.Parse(owner, executionOptions, executionHint);

            try
            {
                // IsInstalled returns a check answer rather than a bool; a failed answer is passed
                // to the NA wrapper so that its reason stays attached to the error.
                var connection = IsInstalled(owner, executionOptions);

                if (!connection.IsSuccess)
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(
                        owner
                        , executionOptions
                        , NAOrigin.NoModelAndOpenConnection
                        , executionHints
                        , connection);
                }

                // The order of these checks decides which NA origin is reported when several
                // arguments are wrong: connection, field name, division, year, period from, period
                // to, then classification levels. Each failing value is passed as context.
                if (string.IsNullOrEmpty(fieldName))
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(
                        owner
                        , executionOptions
                        , NAOrigin.MissingFieldName
                        , executionHints);
                }

                if (!IsValidDivisionCode(owner, executionOptions, divisionCode))
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(
                        owner
                        , executionOptions
                        , NAOrigin.InvalidExactOnlineDivisionSpecification
                        , executionHints
                        , context: divisionCode);
                }

                if (!IsDocumentYearValidEolSoap(reportingYear))
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(
                        owner
                        , executionOptions
                        , NAOrigin.InvalidExactOnlineYear
                        , executionHints
                        , context: reportingYear);
                }

                // Both period bounds go through the same check. Further down, both the cached path
                // and the query path treat a bound of 0 as no bound.
                if (!IsMonthValidEolSoap(reportingPeriodFrom))
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(
                        owner
                        , executionOptions
                        , NAOrigin.InvalidExactOnlinePeriod
                        , executionHints
                        , context: reportingPeriodFrom);
                }

                if (!IsMonthValidEolSoap(reportingPeriodTo))
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(
                        owner
                        , executionOptions
                        , NAOrigin.InvalidExactOnlinePeriod
                        , executionHints
                        , context: reportingPeriodTo);
                }

                if (!IsValidClassificationLevelsIncluded(classificationLevelsIncluded))
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(
                        owner
                        , executionOptions
                        , NAOrigin.InvalidExactOnlineClassificationLevelsIncluded
                        , executionHints
                        , context: classificationLevelsIncluded);
                }

                // True selects BalanceLinesPerPeriodCostAnalysis and false the Processed table.
                // The chosen name also goes into the cache fingerprint, so the two tables never
                // share cached rows.
                string entityCostAnalysisBalanceLines;

                if (afterEntry)
                {
                    entityCostAnalysisBalanceLines = QueryTableSoap("BalanceLinesPerPeriodCostAnalysis");
                }
                else
                {
                    entityCostAnalysisBalanceLines = QueryTableSoap("BalanceLinesPerPeriodCostAnalysisProcessed");
                }

                // If this returns null, the whole filter block is skipped and the call falls
                // through to the MissingEntityFields NA at the end.
                var entityFieldsCostAnalysisBalanceLines = UdfUtilities.GetEntityFieldsOfTable(
                    owner
                    , executionOptions
                    , null
                    , Producer.Data.DataContext
                        .Current
                        .GetConnectionManager(owner, executionOptions)
                    , entityCostAnalysisBalanceLines);

                if (entityFieldsCostAnalysisBalanceLines != null)
                {
                    // These field handles are looked up once and shared by both paths; the
                    // previous-years field is always filtered together with the year.
                    var fieldGlAccountCode = entityFieldsCostAnalysisBalanceLines["COSTCENTER_COSTANALYSIS_PERIOD_PERIODS_YEAR_YEARS_BALANCE_CODE_ATTR"];
                    var fieldCostUnitCodeFilter = entityFieldsCostAnalysisBalanceLines["CODE_ATTR"];
                    var fieldCostCentreCodeFilter = entityFieldsCostAnalysisBalanceLines["COSTCENTER_CODE_ATTR"];
                    var fieldGlAccountBalanceType = entityFieldsCostAnalysisBalanceLines["COSTCENTER_COSTANALYSIS_PERIOD_PERIODS_YEAR_YEARS_BALANCE_BALANCETYPE_ATTR"];
                    var fieldReportingYear = entityFieldsCostAnalysisBalanceLines["COSTCENTER_COSTANALYSIS_PERIOD_PERIODS_YEAR_REPORTINGYEAR_ATTR"];
                    var fieldReportingPeriod = entityFieldsCostAnalysisBalanceLines["COSTCENTER_COSTANALYSIS_PERIOD_REPORTINGPERIOD_ATTR"];
                    var fieldPreviousYears = entityFieldsCostAnalysisBalanceLines["prevyears"];

                    // The requested field is checked and placed first in SelectFields. The cached
                    // path depends on it being at index 0 of every loaded row.
                    var queryObject = new QueryObject();

                    UdfUtilities.CheckFieldName(
                        owner
                        , executionOptions
                        , fieldName);

                    queryObject.SelectFields = new DatabaseColumnList
                    {
                        new DatabaseColumn(
                            owner
                            , executionOptions
                            , fieldName
                        )
                    };

                    // The lookup path runs only when the flag is on, no balance type and no
                    // account type are given, the aggregation is Sum, and exactly one of GL
                    // account code and classification code is set. For example, glAccountCode
                    // "8000" with the other three arguments empty takes this branch; giving both
                    // codes, or Average, goes to the query path below.
                    if (EOL_USE_LOOKUP_OPTIMIZATIONS
                        && string.IsNullOrEmpty(glAccountBalanceType)
                        && resultAggregationMethod == ResultAggregationMethod.Sum
                        && string.IsNullOrEmpty(glAccountType)
                        && (!string.IsNullOrEmpty(glAccountCode) && string.IsNullOrEmpty(classificationCode)
                            || !string.IsNullOrEmpty(classificationCode) && string.IsNullOrEmpty(glAccountCode)))
                    {
                        var cacheType = "GetEolXmlCostUnitCostCentreBalanceLinePeriodInformationoptimization";

                        // Called before the fingerprint because it rewrites divisionCode by ref.
                        // The key therefore holds the partition and the division code as left
                        // after the split.
                        var partition = SplitPartitionAndProvider(owner, executionOptions, ref divisionCode);
                    
                        // The key leaves out GL account, classification, period range, cost centre
                        // and cost unit. One loaded table therefore serves every call with the
                        // same table, field, partition, division, year and isNoValueNA, and the
                        // left-out arguments are applied in memory below.
                        var cacheKey = UdfUtilities.GetFingerprint(
                            owner
                            , executionOptions
                            , cacheType
                            , new object[]
                                {
                                entityCostAnalysisBalanceLines
                                , fieldName
                                , partition
                                , divisionCode
                                , reportingYear
                                , isNoValueNA
                                });

                        // When cache reads are disabled the lookup is skipped, but a newly built
                        // table is still stored further down.
                        var cacheEntry = UdfHub.IsCacheReadEnabled
                            ? UdfFunctionRowsCache.Current.LookupEntry(cacheKey)
                            : null;

                        object objectToReturn;
                    
                        if (cacheEntry != null)
                        {
                            // A hit can hold null when an earlier load did not produce a row list;
                            // that null is returned at the end without querying again.
                            objectToReturn = cacheEntry.Value.ReturnValue;
                        }
                        else
                        {
                            DraritixTrace.WriteLine(
                                owner
                                , executionOptions
                                , "Preload lookup table for GetEolXmlCostUnitCostCentreBalanceLinePeriodInformation."
                                , "itgenude055"
                                , null
                                , null
                                , null
                                , null
                                , LoggingLevel.Debug);

                            // The load query filters only on division and year, never on account,
                            // period, cost centre or cost unit, because the key does not include
                            // them.
                            AddDivisionRowFilters(owner, executionOptions, divisionCode, entityFieldsCostAnalysisBalanceLines, queryObject);

                            // Same year rule as the query path: a nonzero year filters on that
                            // year and on prevyears 0, while year 0 filters only on prevyears 5.
                            if (reportingYear != 0)
                            {
                                queryObject.AddFilter(
                                    owner
                                    , executionOptions
                                    , fieldReportingYear
                                    , compareOperator: CompareOperator.Equals
                                    , val: reportingYear);

                                queryObject.AddFilter(
                                    owner
                                    , executionOptions
                                    , fieldPreviousYears
                                    , compareOperator: CompareOperator.Equals
                                    , val: 0);
                            }
                            else
                            {
                                queryObject.AddFilter(
                                    owner
                                    , executionOptions
                                    , fieldPreviousYears
                                    , compareOperator: CompareOperator.Equals
                                    , val: 5);
                            }

                            // The select order fixes each row's layout for the loop below: 0 is
                            // the requested field, 1 the GL account code, 2 the reporting period,
                            // 3 the cost centre and 4 the cost unit. Reordering these calls breaks
                            // the indexes used further down.
                            queryObject.SelectFields
                                .Add(fieldGlAccountCode);
                            queryObject.SelectFields
                                .Add(fieldReportingPeriod);
                            queryObject.SelectFields
                                .Add(fieldCostCentreCodeFilter);
                            queryObject.SelectFields
                                .Add(fieldCostUnitCodeFilter);

                            // NoAggregation keeps every row separate so that the in-memory filters
                            // can still pick rows. The caller's Sum is done by the loop further
                            // down.
                            var (then, lookupResultSet) = UdfUtilities.GetResultsWithResultSet(
                                owner
                                , executionOptions
                                , partition
                                , entityFieldsCostAnalysisBalanceLines
                                , queryObject
                                , isNoValueNA
                                , ResultAggregationMethod.NoAggregation
                                , executionHints
                                , fieldName
                                );

                            objectToReturn = then;
                        
                            // With no data in the result set, the raw result is returned and
                            // nothing is cached, so the next call with the same key queries again.
                            if (lookupResultSet?.Data == null)
                            {
                                return then;
                            }

                            // Rows are grouped by their GL account code as a string. For example,
                            // rows with codes 8000, 8000 and 8100 give two keys, and the key 8000
                            // holds both of its rows in query order.
                            if (then is List<ISparseArray> lookupResults)
                            {
                                var lookupTable = new Dictionary<string, List<ISparseArray>>(lookupResults.Count);
                            
                                foreach (var lookupResult in lookupResults)
                                {
                                    var key = DataBasicUtility.ConvertToString(owner, executionOptions, lookupResult[1]);

                                    if (!lookupTable.TryGetValue(key, out var values))
                                    {
                                        values = new List<ISparseArray>(1);
                                    }

                                    values.Add(lookupResult);
                                    // Writing back is needed for a newly created list; for an
                                    // existing list it stores the same reference again.
                                    lookupTable[key] = values;
                                }

                                objectToReturn = lookupTable;
                            }
                            else
                            {
                                // Any result other than a row list is cached as null, so later
                                // hits on this key also end with a null return.
                                objectToReturn = null;
                            }

                            // The estimated size is taken from the entry itself and handed to the
                            // cache along with it.
                            var entryToStore = new UdfFunctionRowsCacheEntryValue(cacheKey, objectToReturn);

                            var storageEntry = new StorageEntry<UdfFunctionRowsCacheEntryValue>(
                                entryToStore
                                , default
                                , entryToStore.GetEstimatedSizeBytes());

                            UdfFunctionRowsCache.Current.Store(
                                owner
                                , executionOptions
                                , cacheKey
                                , storageEntry);

                        }

                        // Only a grouped table leads to the in-memory sum; anything else,
                        // including a cached null, is returned unchanged at the end of the branch.
                        if (objectToReturn != null
                            && objectToReturn is Dictionary<string, List<ISparseArray>> lookupTableToUse)
                        {
                            var result = 0D;

                            // A classification is expanded to GL account codes by
                            // GetEolXmlFilterGroupForClassification; its bool result and filter
                            // group are discarded here. A GL account code is matched against the
                            // codes actually present in the table.
                            HashSet<string> glAccountCodeSelectors;

                            if (!string.IsNullOrEmpty(classificationCode))
                            {
                                GetEolXmlFilterGroupForClassification(
                                    owner
                                    , executionOptions
                                    , divisionCode
                                    , reportingSchemeCode
                                    , classificationCode
                                    , fieldGlAccountCode
                                    , classificationLevelsIncluded
                                    , null
                                    , out var _
                                    , out glAccountCodeSelectors);
                            }
                            else if (!string.IsNullOrEmpty(glAccountCode))
                            {
                                glAccountCodeSelectors = FindMatchingGLAccountCodes(
                                    owner
                                    , executionOptions
                                    , lookupTableToUse.Keys
                                    , glAccountCode);
                            }
                            else
                            {
                                // The entry condition requires exactly one of the two codes, so
                                // this only fires if that condition and these branches drift
                                // apart.
                                throw new DraritixSystemException(
                                    owner
                                    , executionOptions
                                    , "itgenude018"
                                    , "Unsupported type of GL Account Balance Line Period Cost Analysis cache use.");
                            }

                            // The matchers are built once per call and reused for every row.
                            var costCentreCodesMatchers = CreateValueFilter(
                                owner
                                , executionOptions
                                , costCentreCode).ToArray();
                            var costUnitCodeMatchers = CreateValueFilter(owner, executionOptions
                                , costUnitCode).ToArray();

                            // The selectors are a HashSet, so each account's rows are added only
                            // once. Selectors with no rows in the table are skipped.
                            foreach (var glAccountCodeSelector in glAccountCodeSelectors)
                            {
                                if (lookupTableToUse.TryGetValue(
                                        glAccountCodeSelector
                                        , out var balanceLines))
                                {
                                    foreach (var balanceLine in balanceLines)
                                    {
                                        // The period is read from column 2. With from 2 and to 4,
                                        // rows in periods 1 and 5 are skipped and rows in periods
                                        // 2, 3 and 4 are kept; a bound of 0 leaves that side open.
                                        var reportingPeriodNext = DataUtility.ConvertToInt32(owner, executionOptions, balanceLine[2]);

                                        // The is false applies to the whole comparison, so the row
                                        // is skipped when its period is below the lower bound.
                                        if (reportingPeriodFrom != 0 && reportingPeriodNext >= reportingPeriodFrom is false)
                                        {
                                            continue;
                                        }

                                        if (reportingPeriodTo != 0 && reportingPeriodNext <= reportingPeriodTo is false)
                                        {
                                            continue;
                                        }

                                        var costCentreCodeInRow = DataBasicUtility.ConvertToString(owner, executionOptions, balanceLine[3]);
                                        var isCostCentreMatch = false;
                                        // Cost centre rule: with no matchers every row matches.
                                        // With matchers, an empty-string argument matches only
                                        // rows without a cost centre, and any other argument needs
                                        // at least one matcher to accept the row's code. The
                                        // empty-string rule is reached only when CreateValueFilter
                                        // returned a matcher.
                                        if (!(costCentreCodesMatchers is not null && costCentreCodesMatchers.Length != 0))
                                        {
                                            isCostCentreMatch = true;
                                        }
                                        else if (costCentreCode == string.Empty)
                                        {
                                            isCostCentreMatch = string.IsNullOrEmpty(costCentreCodeInRow);
                                        }
                                        else
                                        {
                                            isCostCentreMatch = costCentreCodesMatchers.Any((Func<string, bool> m) => m.Invoke(costCentreCodeInRow));
                                        }
                                        if (isCostCentreMatch)
                                        {
                                            var costUnitCodeInRow = DataBasicUtility.ConvertToString(owner, executionOptions, balanceLine[4]);
                                            var isCostUnitMatch = false;
                                            // Same three-way rule as for the cost centre, applied
                                            // to the cost unit in column 4, and only to rows that
                                            // already passed the cost-centre test.
                                            if (!(costUnitCodeMatchers is not null && costUnitCodeMatchers.Length != 0))
                                            {
                                                isCostUnitMatch = true;
                                            }
                                            else if (costUnitCode == string.Empty)
                                            {
                                                isCostUnitMatch = string.IsNullOrEmpty(costUnitCodeInRow);
                                            }
                                            else
                                            {
                                                isCostUnitMatch = costUnitCodeMatchers.Any((Func<string, bool> m) => m.Invoke(costUnitCodeInRow));
                                            }
                                            if (isCostUnitMatch)
                                            {
                                                // A value that does not convert counts as 0. When no
                                                // row matches, the result is 0 rather than NA,
                                                // because isNoValueNA only reaches the load query.
                                                result += DataUtility.ConvertToDouble(owner, executionOptions, balanceLine[0]) ?? 0;
                                            }
                                        }
                                    }
                                }
                            }

                            return result;
                        }

                        return objectToReturn;
                    }

                    // Query path, reached when the flag is off or the lookup condition fails.
                    // Every supplied argument becomes a filter on one query that the caller's
                    // aggregation then reduces.
                    if (!string.IsNullOrEmpty(glAccountCode))
                    {
                        queryObject
                            .AddFilter(
                                owner
                                , executionOptions
                                , fieldGlAccountCode
                                , compareOperator: CompareOperator.Equals
                                , val: glAccountCode);
                    }

                    if (!string.IsNullOrEmpty(classificationCode))
                    {
                        // When the classification cannot be expanded into a filter group, the call
                        // returns 0 at once and no query runs.
                        if (!GetEolXmlFilterGroupForClassification(
                            owner
                            , executionOptions
                            , divisionCode
                            , reportingSchemeCode
                            , classificationCode
                            , fieldGlAccountCode
                            , classificationLevelsIncluded
                            , null
                            , out var filterGroup
                            , out var glAccountCodeSelectors))
                        {
                            return 0;
                        }

                        queryObject.AddFilterGroup(filterGroup);
                    }

                    if (!string.IsNullOrEmpty(glAccountBalanceType))
                    {
                        // The balance type is checked before it becomes a filter; any rejection is
                        // left to CheckExactOnlineYearsBalanceType.
                        CheckExactOnlineYearsBalanceType(owner, executionOptions, glAccountBalanceType);

                        queryObject
                            .AddFilter(
                                owner
                                , executionOptions
                                , fieldGlAccountBalanceType
                                , compareOperator: CompareOperator.Equals
                                , val: glAccountBalanceType);
                    }

                    if (!string.IsNullOrEmpty(glAccountType))
                    {
                        // The account type becomes a filter group on the GL account code field and
                        // is added alongside any code or classification filters.
                        var factory = GetEolXmlFilterGroupForGlAccountType(
                            owner
                            , executionOptions
                            , divisionCode
                            , glAccountType
                            , fieldGlAccountCode);

                        queryObject.AddFilterGroup(factory);
                    }

                    // A nonzero year filters on that year and on prevyears 0, while year 0 filters
                    // only on prevyears 5; this matches the lookup path's load query.
                    if (reportingYear != 0)
                    {
                        queryObject
                            .AddFilter(
                                owner
                                , executionOptions
                                , fieldReportingYear
                                , compareOperator: CompareOperator.Equals
                                , val: reportingYear);

                        queryObject
                            .AddFilter(
                                owner
                                , executionOptions
                                , fieldPreviousYears
                                , compareOperator: CompareOperator.Equals
                                , val: 0);
                    }
                    else
                    {
                        queryObject
                            .AddFilter(
                                owner
                                , executionOptions
                                , fieldPreviousYears
                                , compareOperator: CompareOperator.Equals
                                , val: 5);
                    }

                    // The lower bound is applied as a range filter on the period field. Unless the
                    // hint asks to fetch all rows, the same bound is also set through
                    // AddEqualsFilter on ReportingPeriodFromParameter.
                    if (reportingPeriodFrom != 0)
                    {
                        queryObject
                            .AddFilter(
                                owner
                                , executionOptions
                                , fieldReportingPeriod
                                , compareOperator: CompareOperator.MoreThanOrEqual
                                , val: reportingPeriodFrom);

                        if (!executionHints.IsFetchAllRows)
                        {
                            AddEqualsFilter(
                                owner
                                , executionOptions
                                , queryObject
                                , ReportingPeriodFromParameter
                                , reportingPeriodFrom);
                        }
                    }

                    // Same pattern for the upper bound, using ReportingPeriodToParameter.
                    if (reportingPeriodTo != 0)
                    {
                        queryObject
                            .AddFilter(
                                owner
                                , executionOptions
                                , fieldReportingPeriod
                                , compareOperator: CompareOperator.LessThanOrEqual
                                , val: reportingPeriodTo);

                        if (!executionHints.IsFetchAllRows)
                        {
                            AddEqualsFilter(
                                owner
                                , executionOptions
                                , queryObject
                                , ReportingPeriodToParameter
                                , reportingPeriodTo);
                        }
                    }

                    // A null code adds no filter, an empty string keeps only rows whose cost
                    // centre is null, and any other value goes through AddFilterWithSelectors.
                    if (costCentreCode != null)
                    {
                        if (costCentreCode == string.Empty)
                        {
                            queryObject
                                .AddFilter(
                                    owner
                                    , executionOptions
                                    , fieldCostCentreCodeFilter
                                    , compareOperator: CompareOperator.IsNull
                                    , val: true);
                        }
                        else
                        {
                            AddFilterWithSelectors(
                                owner
                                , executionOptions
                                , queryObject
                                , fieldCostCentreCodeFilter
                                , costCentreCode);
                        }
                    }

                    // Same three cases for the cost unit field.
                    if (costUnitCode != null)
                    {
                        if (costUnitCode == string.Empty)
                        {
                            queryObject
                                .AddFilter(
                                    owner
                                    , executionOptions
                                    , fieldCostUnitCodeFilter
                                    , compareOperator: CompareOperator.IsNull
                                    , val: true);
                        }
                        else
                        {
                            AddFilterWithSelectors(
                                owner
                                , executionOptions
                                , queryObject
                                , fieldCostUnitCodeFilter
                                , costUnitCode);
                        }
                    }

                    {
                        // In this path the split runs only after the filters above, so the
                        // classification and account-type helpers received divisionCode as it was
                        // passed in.
                        var partition = SplitPartitionAndProvider(owner, executionOptions, ref divisionCode);

                        AddDivisionRowFilters(
                            owner
                            , executionOptions
                            , divisionCode
                            , entityFieldsCostAnalysisBalanceLines
                            , queryObject);

                        // The caller's aggregation method and isNoValueNA are applied here, unlike
                        // the lookup path, which always sums in memory.
                        return UdfUtilities.GetResults(
                            owner
                            , executionOptions
                            , partition
                            , entityFieldsCostAnalysisBalanceLines
                            , queryObject, isNoValueNA
                            , resultAggregationMethod
                            , executionHints
                            , fieldName);
                    }
                }

                // Reached only when the table's entity fields could not be resolved.
                return UdfUtilities.GetExcelErrorWrapperNA(
                    owner
                    , executionOptions
                    , NAOrigin.MissingEntityFields
                    , executionHints);
            }
            catch (Exception e)
            {
                // The exception is handled first and then reported as a value error whose text is
                // the exception's full string form, so the cell shows more than a bare NA.
                UdfUtilities.HandleUdfException(owner, executionOptions, e);

                var connection = new UdfCheckAnswer(
                    false
                    , "itgenuck036"
                    , "Error on execution.");

                return UdfUtilities.GetExcelErrorWrapperValue(
                    owner
                    , executionOptions
                    , ErrOrigin.Exception
                    , executionHints
                    , connection
                    , string.Format(
                        "{0}"
                        , e
                    ));
            }
        }
    }
}
