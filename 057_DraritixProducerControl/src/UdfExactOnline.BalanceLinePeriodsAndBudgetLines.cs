/*
 * Three Excel-callable functions that look up a single field from Exact Online tables: balance
 * lines per period, bills of materials and budget lines. Each parses the execution hints and
 * checks for a connected model. It then validates its parameters, returning an NA wrapper at the
 * first failure, and reads the field metadata of its table. From these it builds a QueryObject
 * that selects the requested field and adds filters. It splits the division code into a provider
 * prefix and the rest, adds division row filters, and returns the result of
 * UdfUtilities.GetResults. Any exception is reported through HandleUdfException and returned as a
 * value error. The balance-line function also has an in-memory path: when it applies, it loads all
 * balance lines for a division and year once, groups them by GL account code, caches that table in
 * UdfFunctionRowsCache, and sums amounts for the requested accounts and periods.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// Contains (U)ser (D)efined (F)unctions to improve usability for Exact Online.
    /// So all the functions below can be called from Excel.
    /// </summary>
    public partial class UdfExactOnline : UdfBase
    {
        /// <summary>
        /// Returns the requested field of the balance lines per period.
        /// </summary>
        public object GetEolXmlBalanceLinePeriodInformation(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string fieldName,
            string divisionCode,
            long reportingYear,
            long reportingPeriodFrom,
            long reportingPeriodTo,
            string glAccountCode,
            string glAccountType,
            string glAccountBalanceType,
            string reportingSchemeCode,
            string classificationCode,
            bool afterEntry,
            long classificationLevelsIncluded,
            string executionHint,
            bool isNoValueNA,
            ResultAggregationMethod resultAggregationMethod)
        {
            // Hints are parsed before the try block so that the catch block can still pass them to
            // the error wrapper.
            var executionHints = ExecutionHints.Parse(owner, executionOptions, executionHint);

            try
            {
                // Requires a model data context with an open connection; on failure the check
                // answer is handed to the NA wrapper so the result carries its reason.
                var checkAnswer = UdfUtilities.HasModelDataContextAndConnected(owner, executionOptions);

                if (!checkAnswer.IsSuccess)
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.NoModelAndOpenConnection, executionHints, checkAnswer);
                }

                if (string.IsNullOrEmpty(fieldName))
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(
                        owner, executionOptions, NAOrigin.MissingFieldName, executionHints);
                }

                // The division code is validated as given; SplitPartitionAndProvider later takes
                // it by ref and continues with only the part it leaves behind.
                if (!IsValidDivisionCode(owner, executionOptions, divisionCode))
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(
                        owner, executionOptions, NAOrigin.InvalidExactOnlineDivisionSpecification, executionHints, null, divisionCode);
                }

                if (!IsDocumentYearValidEolSoap(reportingYear))
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(
                        owner, executionOptions, NAOrigin.InvalidExactOnlineYear, executionHints, null, reportingYear);
                }

                // From and To are checked one at a time; in the in-memory path a From above To
                // skips every line, so the sum stays 0.
                if (!IsMonthValidEolSoap(reportingPeriodFrom))
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(
                        owner, executionOptions, NAOrigin.InvalidExactOnlinePeriod, executionHints, null, reportingPeriodFrom);
                }

                if (!IsMonthValidEolSoap(reportingPeriodTo))
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(
                        owner, executionOptions, NAOrigin.InvalidExactOnlinePeriod, executionHints, null, reportingPeriodTo);
                }

                // Validates the number of classification levels before it reaches the
                // classification filter helpers.
                if (!IsValidClassificationLevelsIncluded(classificationLevelsIncluded))
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(
                        owner, executionOptions, NAOrigin.InvalidExactOnlineClassificationLevelsIncluded, executionHints, null, classificationLevelsIncluded);
                }

                // afterEntry true reads the "BalanceLinesPerPeriod" table; false reads
                // "BalanceLinesPerPeriodProcessed".
                string entityName = afterEntry ? QueryTableSoap("BalanceLinesPerPeriod") : QueryTableSoap("BalanceLinesPerPeriodProcessed");

                // A null field map ends the call with the MissingEntityFields NA result in the
                // else branch below.
                var entityFields = UdfUtilities.GetEntityFieldsOfTable(owner, executionOptions,
                    null, DataContext.Current.GetConnectionManager(owner, executionOptions), entityName);

                if (entityFields != null)
                {
                    // The column named columnGlAccountType maps to the balance code attribute, so
                    // filtering on it filters by GL account code.
                    var columnGlAccountType = entityFields["PERIODS_YEAR_YEARS_BALANCE_CODE_ATTR"];
                    var columnGlAccountBalanceType = entityFields["PERIODS_YEAR_YEARS_BALANCE_BALANCETYPE_ATTR"];
                    var columnReportingYear = entityFields["PERIODS_YEAR_REPORTINGYEAR_ATTR"];
                    var columnReportingPeriod = entityFields["REPORTINGPERIOD_ATTR"];
                    // The prevyears column is filtered to 0 when a reporting year is given and to
                    // 5 when the year is 0.
                    var columnPreviousYears = entityFields["prevyears"];

                    UdfUtilities.CheckFieldName(owner, executionOptions, fieldName);
                    var whereClause = new QueryObject();

                    // The requested field is the first select column, so it sits at index 0 of
                    // each result row; the in-memory path reads the amount from there.
                    whereClause.SelectFields = new DatabaseColumnList
                    {
                        new DatabaseColumn(owner, executionOptions, fieldName)
                    };

                    // The in-memory path needs lookup optimizations switched on, no balance type,
                    // no account type and FIRST aggregation. It also needs exactly one of GL
                    // account code and classification code. Example: glAccountCode "8000" with an
                    // empty classification qualifies. Passing both, or neither, falls through to
                    // the query path below.
                    if (EOL_USE_LOOKUP_OPTIMIZATIONS
                        &&
                        string.IsNullOrEmpty(glAccountBalanceType) &&
                        resultAggregationMethod == ResultAggregationMethod.FIRST &&
                        string.IsNullOrEmpty(glAccountType)
                        )
                    {
                        // To reduce latency times in user interface for not compiled macro's.

                        if (!string.IsNullOrEmpty(glAccountCode) && string.IsNullOrEmpty(classificationCode)
                            ||
                            !string.IsNullOrEmpty(classificationCode) && string.IsNullOrEmpty(glAccountCode)
                            )
                        {
                            // The split happens here because this branch returns or throws on
                            // every route, so it never reaches the second split before the general
                            // query.
                            var preloadProviderManagerPrefix = SplitPartitionAndProvider(owner, executionOptions, ref divisionCode);

                            // The key covers entity, field, provider prefix, division, year and
                            // isNoValueNA, but not account, classification or periods. One
                            // preloaded table therefore serves every account and period range for
                            // the same division and year.
                            var preloadedKey = UdfUtilities.GetFingerprint(owner, executionOptions,
                                nameof(GetEolXmlBalanceLinePeriodInformation) + "optimization",
                                new object[] { entityName, fieldName, preloadProviderManagerPrefix, divisionCode, reportingYear, isNoValueNA }
                                );

                            // Determine balances for 'prevyears'=0 upfront.

                            var preloadedEntry = UdfHub.IsCacheReadEnabled
                                ? UdfFunctionRowsCache.Current.LookupEntry(preloadedKey)
                                : null;

                            object results;
                            Dictionary<string, List<ISparseArray>> balances;

                            // A cache hit reuses the stored value as it is. With cache reads
                            // disabled the entry is always null, so the table is reloaded and
                            // stored again on every call.
                            if (preloadedEntry != null)
                            {
                                results = preloadedEntry.Value.ReturnValue;
                            }
                            else
                            {
                                DraritixTrace.WriteLine(
                                    owner, executionOptions, "Preload lookup table for " + nameof(GetEolXmlBalanceLinePeriodInformation) + ".", "itgenude054");

                                // Division filters go into the clause first, while it still
                                // selects only the requested field and carries no account or
                                // period filters.
                                AddDivisionRowFilters(owner, executionOptions, divisionCode, entityFields, whereClause);

                                // Same year rule as the general query: a given year keeps that
                                // reporting year with prevyears 0, and year 0 keeps prevyears 5
                                // rows across years.
                                if (reportingYear != 0)
                                {
                                    whereClause.AddFilter(owner, executionOptions, columnReportingYear, CompareOperator.Equals, reportingYear);
                                    whereClause.AddFilter(owner, executionOptions, columnPreviousYears, CompareOperator.Equals, 0);
                                }
                                else
                                {
                                    whereClause.AddFilter(owner, executionOptions, columnPreviousYears, CompareOperator.Equals, 5);
                                }

                                // Needed for internal processing.
                                whereClause.SelectFields.Add(columnGlAccountType);
                                // The account code is appended as column 1 and the period as
                                // column 2. The grouping below reads index 1 as the dictionary
                                // key, and the period check reads index 2.
                                whereClause.SelectFields.Add(columnReportingPeriod);

                                // No value needs to be null to avoid division by zero if result from first row is zero.

                                (object results, ResultSet resultSet) result =
                                    UdfUtilities.GetResultsWithResultSet(
                                        owner, executionOptions, preloadProviderManagerPrefix, entityFields, whereClause, isNoValueNA, ResultAggregationMethod.ANY,
                                        executionHints, fieldName);

                                // ANY aggregation is requested instead of the caller's FIRST. The
                                // code below handles only a List<ISparseArray> and replaces any
                                // other result shape with null.
                                results = result.results;

                                // When the result set has no data, the raw result is returned
                                // without being cached, so the next call queries again.
                                if (result.resultSet?.Data == null)
                                {
                                    return results;
                                }

                                // Rows are grouped by account code. Example: rows (100, "8000",
                                // 1), (50, "8000", 2) and (20, "8100", 1) give "8000" with two
                                // rows and "8100" with one.
                                if (results is List<ISparseArray> resultsList)
                                {
                                    var preloaded =
                                        new Dictionary<string, List<ISparseArray>>(resultsList.Count);

                                    foreach (var resultsListRow in resultsList)
                                    {
                                        var key = DataBasicUtility.ConvertToString(owner, executionOptions, resultsListRow[1]);

                                        // A new list is created only for the first row of a key;
                                        // the assignment below then stores it, and for later rows
                                        // it writes back the same list.
                                        if (!preloaded.TryGetValue(key, out var rows))
                                        {
                                            rows = new List<ISparseArray>(1);
                                        }

                                        rows.Add(resultsListRow);
                                        preloaded[key] = rows;
                                    }

                                    results = preloaded;
                                }
                                else
                                {
                                    // A result that is not a row list is cached as null, and the
                                    // calls that follow return that null through the else branch
                                    // further down.
                                    results = null;
                                }

                                // The grouped dictionary, or null, is stored under the preload key
                                // along with its estimated size in bytes, so later calls for other
                                // accounts or periods skip the query.
                                var value = new UdfFunctionRowsCacheEntryValue(preloadedKey, results);

                                var entryForStorage = new StorageEntry<UdfFunctionRowsCacheEntryValue>(value, null, value.GetEstimatedSizeBytes());

                                UdfFunctionRowsCache.Current.Store(owner, executionOptions, preloadedKey, entryForStorage);
                            }

                            // This cast yields null when the cached or fresh value is not the
                            // grouped dictionary.
                            balances = results as Dictionary<string, List<ISparseArray>>;

                            if (balances != null)
                            {
                                // The sum starts at 0, so accounts with no lines give 0.0 rather
                                // than NA in this path.
                                double balance = 0;

                                List<ISparseArray> balanceLinesForKey;

                                HashSet<string> glAccountCodesToUse;

                                // Only the set of account codes is taken from the classification
                                // lookup; its filter group and its boolean result are discarded
                                // here.
                                if (!string.IsNullOrEmpty(classificationCode))
                                {
                                    GetEolXmlFilterGroupForClassification(owner, executionOptions,
                                        divisionCode, reportingSchemeCode, classificationCode,
                                        columnGlAccountType, classificationLevelsIncluded, null,
                                        out FilterGroup filterGroupIgnored,
                                        out glAccountCodesToUse);
                                }
                                else if (!string.IsNullOrEmpty(glAccountCode))
                                {
                                    // The account codes are chosen by FindMatchingGLAccountCodes
                                    // from the keys of the preloaded dictionary and the requested
                                    // glAccountCode.
                                    glAccountCodesToUse = FindMatchingGLAccountCodes(
                                        owner, executionOptions, balances.Keys, glAccountCode);
                                }
                                else
                                {
                                    throw new DraritixSystemException(owner, executionOptions,
                                        "itgenude017", "Unsupported type of GL Account Balance Line Period cache use.");
                                }

                                foreach (var glAccountCodeToUse in glAccountCodesToUse)
                                {
                                    // An account without an entry in the dictionary adds nothing
                                    // to the sum.
                                    if (balances.TryGetValue(glAccountCodeToUse, out balanceLinesForKey))
                                    {
                                        foreach (var balanceLine in balanceLinesForKey)
                                        {
                                            var reportingPeriodForBalanceLine = DataUtility.ConvertToInt32(owner, executionOptions, balanceLine[2]);

                                            // A bound of 0 means that side is open. Example: From
                                            // 3 and To 5 keep periods 3, 4 and 5, while From 0 and
                                            // To 5 keep periods 1 through 5.
                                            if (reportingPeriodFrom != 0 && reportingPeriodForBalanceLine >= reportingPeriodFrom != true)
                                            {
                                                continue;
                                            }

                                            if (reportingPeriodTo != 0 && reportingPeriodForBalanceLine <= reportingPeriodTo != true)
                                            {
                                                continue;
                                            }

                                            // Amounts are converted from column 0, and a value
                                            // that converts to null counts as 0.
                                            balance += DataUtility.ConvertToDouble(owner, executionOptions, balanceLine[0]) ?? 0d;
                                        }
                                    }
                                }

                                // The result is always a double sum, whatever aggregation the
                                // caller asked for.
                                return balance;
                            }
                            else
                            {
                                return results;
                            }
                        }
                    }

                    // General path: each criterion that is given adds one filter to the clause.
                    if (!string.IsNullOrEmpty(glAccountCode))
                    {
                        whereClause.AddFilter(
                            owner, executionOptions,
                            columnGlAccountType,
                            CompareOperator.Equals, glAccountCode);
                    }

                    if (!string.IsNullOrEmpty(glAccountBalanceType))
                    {
                        // Check prevents dead ends later on.
                        CheckExactOnlineYearsBalanceType(owner, executionOptions, glAccountBalanceType);

                        // Filters on the balance-type column only after the type has passed
                        // CheckExactOnlineYearsBalanceType.
                        whereClause.AddFilter(
                            owner, executionOptions,
                            columnGlAccountBalanceType,
                            CompareOperator.Equals, glAccountBalanceType);
                    }

                    if (!string.IsNullOrEmpty(glAccountType))
                    {
                        // The filter group for the account type is combined with the other filters
                        // by AND.
                        FilterGroup filterGroup = GetEolXmlFilterGroupForGlAccountType(
                            owner, executionOptions, divisionCode, glAccountType, columnGlAccountType);

                        whereClause.AddFilterGroup(filterGroup, LogicalOperator.And);
                    }

                    if (!string.IsNullOrEmpty(classificationCode))
                    {
                        // When no classification filter can be built, the function returns the
                        // number 0 instead of an NA value.
                        if (!GetEolXmlFilterGroupForClassification(
                            owner, executionOptions, divisionCode, reportingSchemeCode, classificationCode,
                            columnGlAccountType, classificationLevelsIncluded, null,
                            out FilterGroup filterGroup, out HashSet<string> glaIgnored))
                        {
                            return 0;
                        }

                        whereClause.AddFilterGroup(filterGroup, LogicalOperator.And);
                    }

                    // The year rule matches the preload: a given year filters on it with prevyears
                    // 0, and year 0 filters on prevyears 5 alone.
                    if (reportingYear != 0)
                    {
                        whereClause.AddFilter(owner, executionOptions, columnReportingYear, CompareOperator.Equals, reportingYear);
                        whereClause.AddFilter(owner, executionOptions, columnPreviousYears, CompareOperator.Equals, 0);
                    }
                    else
                    {
                        whereClause.AddFilter(owner, executionOptions, columnPreviousYears, CompareOperator.Equals, 5);
                    }

                    // Equal bounds become a single equality. Example: 4 to 4 gives period = 4, 0
                    // to 6 gives only period <= 6, and 0 to 0 adds no period filter.
                    if (reportingPeriodFrom != 0 && reportingPeriodTo != 0 && reportingPeriodFrom == reportingPeriodTo)
                    {
                        whereClause.AddFilter(owner, executionOptions, columnReportingPeriod, CompareOperator.Equals, reportingPeriodFrom);
                    }
                    else
                    {
                        if (reportingPeriodFrom != 0)
                        {
                            whereClause.AddFilter(owner, executionOptions, columnReportingPeriod, CompareOperator.MoreThanOrEqual, reportingPeriodFrom);
                        }

                        if (reportingPeriodTo != 0)
                        {
                            whereClause.AddFilter(owner, executionOptions, columnReportingPeriod, CompareOperator.LessThanOrEqual, reportingPeriodTo);
                        }
                    }

                    // The split comes after the other filters and before the division row filters,
                    // which then use the division code as the split left it.
                    var providerManagerPrefix = SplitPartitionAndProvider(owner, executionOptions, ref divisionCode);

                    AddDivisionRowFilters(owner, executionOptions, divisionCode, entityFields, whereClause);

                    // No value needs to be null to avoid division by zero if result from first row is zero.

                    return UdfUtilities.GetResults(
                        owner, executionOptions, providerManagerPrefix, entityFields, whereClause, isNoValueNA, resultAggregationMethod,
                        executionHints, fieldName);
                }
                else
                {
                    // Reached when no field metadata was found for the chosen table.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                        owner, executionOptions, NAOrigin.MissingEntityFields, executionHints);
                }
            }
            catch (Exception ex)
            {
                // The exception is handled first, then returned as a value error that carries its
                // text and a code specific to this function.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                var checkAnswer = new UdfCheckAnswer(false,
                    "itgenuck027", "Error occurred.");

                return UdfUtilities.GetExcelErrorWrapperValue(owner, executionOptions, ErrOrigin.Exception,
                    executionHints, checkAnswer, $"{ex}");
            }
        }

        /// <summary>
        /// Retrieves the value, e.g. GROSSWEIGHT, GROSSVOLUME, from the BILLOFMATERALS of the indicated item.
        /// </summary>
        public object GetEolXmlBillOfMaterialsInformation(
            GlobalState owner, ExecutionOptions executionOptions,
            string fieldName,
            string divisionCode,
            string itemCode,
            string executionHint,
            bool isNoValueNA,
            ResultAggregationMethod resultAggregationMethod)
        {
            var executionHints = ExecutionHints.Parse(owner, executionOptions, executionHint);

            try
            {
                var checkAnswer = UdfUtilities.HasModelDataContextAndConnected(owner, executionOptions);

                // A comparison with true has the same effect as negating IsSuccess here.
                if (checkAnswer.IsSuccess != true)
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.NoModelAndOpenConnection, executionHints, checkAnswer);
                }

                if (string.IsNullOrEmpty(fieldName))
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(
                        owner, executionOptions, NAOrigin.MissingFieldName, executionHints);
                }

                if (!IsValidDivisionCode(owner, executionOptions, divisionCode))
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(
                        owner, executionOptions, NAOrigin.InvalidExactOnlineDivisionSpecification, executionHints, null, divisionCode);
                }

                // Bill-of-materials rows are read from one fixed table.
                string entityName = QueryTableSoap("BillOfMaterials");

                var entityFields = UdfUtilities.GetEntityFieldsOfTable(owner, executionOptions,
                    null, DataContext.Current.GetConnectionManager(owner, executionOptions), entityName);

                if (entityFields != null)
                {
                    var columnItemCode = entityFields["ITEM_CODE_ATTR"];

                    var whereClause = new QueryObject();

                    UdfUtilities.CheckFieldName(owner, executionOptions, fieldName);
                    whereClause.SelectFields = new DatabaseColumnList
                                                                {
                                                                    new DatabaseColumn(owner, executionOptions, fieldName)
                                                                };

                    // An empty or null item code adds no item filter, so the field is aggregated
                    // over all bill-of-materials rows of the division.
                    if (!string.IsNullOrEmpty(itemCode))
                    {
                        whereClause.AddFilter(owner, executionOptions, columnItemCode, CompareOperator.Equals, itemCode);
                    }

                    // The division is split after the item filter is added, and the code that
                    // remains is passed on to the division row filters.
                    var providerManagerPrefix = SplitPartitionAndProvider(owner, executionOptions, ref divisionCode);

                    AddDivisionRowFilters(owner, executionOptions, divisionCode, entityFields, whereClause);

                    // The aggregation method chosen by the caller decides how the matching rows
                    // are reduced to a single value.
                    return UdfUtilities.GetResults(
                        owner, executionOptions, providerManagerPrefix, entityFields, whereClause, isNoValueNA, resultAggregationMethod,
                        executionHints, fieldName);
                }
                else
                {
                    // Returned when no field metadata was found for the bill-of-materials table.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                        owner, executionOptions, NAOrigin.MissingEntityFields, executionHints);
                }
            }
            catch (Exception ex)
            {
                // Same error handling as the other functions, with its own check-answer code.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                var checkAnswer = new UdfCheckAnswer(false,
                    "itgenuck028", "Error occurred.");

                return UdfUtilities.GetExcelErrorWrapperValue(owner, executionOptions, ErrOrigin.Exception,
                    executionHints, checkAnswer, $"{ex}");
            }
        }

        /// <summary>
        /// Retrieves the value, e.g. AMOUNT, GLACCOUNT, gla:RJ-Planning, ciq:CO-V1, ciq:CO-M1, ciq:CO-M2, BUDGETYEAR, FINANCIALYEAR, or budget scenario, e.g. T, O-EersteBP, O-GewijzigdeBP or O-EersteBPExtra, from the BUDGET_BUDGETLINES of the indicated item.
        /// </summary>
        public object GetEolXmlBudgetLineInformation(
            GlobalState owner, ExecutionOptions executionOptions,
            string fieldName,
            string divisionCode,
            string budgetScenarioCode,
            long budgetFinancialYear,
            string glAccountCodeFilter,
            string costUnitCode,
            string costCentreCode,
            string itemCode,
            string executionHint,
            bool isNoValueNA,
            ResultAggregationMethod resultAggregationMethod)
        {
            var executionHints = ExecutionHints.Parse(owner, executionOptions, executionHint);

            try
            {
                var checkAnswer = UdfUtilities.HasModelDataContextAndConnected(owner, executionOptions);

                if (checkAnswer.IsSuccess != true)
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.NoModelAndOpenConnection, executionHints, checkAnswer);
                }

                if (string.IsNullOrEmpty(fieldName))
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(
                        owner, executionOptions, NAOrigin.MissingFieldName, executionHints);
                }

                if (!IsValidDivisionCode(owner, executionOptions, divisionCode))
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(
                        owner, executionOptions, NAOrigin.InvalidExactOnlineDivisionSpecification, executionHints, null, divisionCode);
                }

                // A budget scenario is required; the message carries the parameter name together
                // with the empty value.
                if (string.IsNullOrEmpty(budgetScenarioCode))
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(
                        owner, executionOptions, NAOrigin.InvalidParameterValue, executionHints, null,
                        "budgetScenarioCode:" + budgetScenarioCode);
                }

                // Year 0 is rejected here, although in the balance-line function it means that no
                // year is given.
                if (budgetFinancialYear == 0)
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(
                        owner, executionOptions, NAOrigin.InvalidExactOnlineYear, executionHints, null, budgetFinancialYear);
                }

                if (!IsDocumentYearValidEolSoap(budgetFinancialYear))
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(
                        owner, executionOptions, NAOrigin.InvalidExactOnlineYear, executionHints, null, budgetFinancialYear);
                }

                string entityName = QueryTableSoap("BudgetLines");

                var entityFields = UdfUtilities.GetEntityFieldsOfTable(owner, executionOptions,
                    null, DataContext.Current.GetConnectionManager(owner, executionOptions), entityName);

                if (entityFields != null)
                {
                    // Column lookups by attribute name; the GL account, cost unit, cost centre and
                    // item columns each take their own filter below.
                    var columnGlAccountType = entityFields["GLACCOUNT_CODE_ATTR"];
                    var columnCostUnitType = entityFields["COSTUNIT_CODE_ATTR"];
                    var columnCostCentreType = entityFields["COSTCENTER_CODE_ATTR"];
                    var columnBudgetSceneCode = entityFields["BUDGETLINES_BUDGET_SCENARIO_CODE_ATTR"];
                    var columnBudgetYear = entityFields["BUDGETLINES_BUDGET_FINANCIALYEAR"];
                    var columnItemCode = entityFields["ITEM_CODE_ATTR"];

                    var whereClause = new QueryObject();

                    UdfUtilities.CheckFieldName(owner, executionOptions, fieldName);
                    whereClause.SelectFields = new DatabaseColumnList
                                                    {
                                                        new DatabaseColumn(owner, executionOptions, fieldName)
                                                    };

                    // Condense adds the GL account filter and takes the division code by ref, so
                    // any change it makes is in place before the split.
                    if (!string.IsNullOrEmpty(glAccountCodeFilter))
                    {
                        Condense(owner, executionOptions, glAccountCodeFilter, columnGlAccountType, whereClause, ref divisionCode);
                    }

                    // A null cost unit adds no filter, an empty string keeps only lines without a
                    // cost unit, and any other value goes through AddFilterWithSelectors.
                    if (costUnitCode != null)
                    {
                        if (costUnitCode == string.Empty)
                        {
                            whereClause.AddFilter(owner, executionOptions, columnCostUnitType, CompareOperator.IsNull, true);
                        }
                        else
                        {
                            AddFilterWithSelectors(owner, executionOptions, whereClause, columnCostUnitType, costUnitCode);
                        }
                    }

                    // Cost centre follows the same three cases as cost unit: null, empty string,
                    // or a value passed to AddFilterWithSelectors.
                    if (costCentreCode != null)
                    {
                        if (costCentreCode == string.Empty)
                        {
                            whereClause.AddFilter(owner, executionOptions, columnCostCentreType, CompareOperator.IsNull, true);
                        }
                        else
                        {
                            AddFilterWithSelectors(owner, executionOptions, whereClause, columnCostCentreType, costCentreCode);
                        }
                    }

                    // Unless the hints ask to fetch all rows, the scenario is also set as an
                    // equality filter on CodeParameter.
                    if (!executionHints.IsFetchAllRows)
                    {
                        AddEqualsFilter(owner, executionOptions, whereClause, CodeParameter, budgetScenarioCode);
                    }

                    // The scenario and year column filters are added whether or not fetch-all is
                    // set.
                    whereClause.AddFilter(owner, executionOptions, columnBudgetSceneCode, CompareOperator.Equals, budgetScenarioCode);
                    whereClause.AddFilter(owner, executionOptions, columnBudgetYear, CompareOperator.Equals, budgetFinancialYear);

                    // Without fetch-all, both year parameters get the same year, which limits them
                    // to that single financial year.
                    if (!executionHints.IsFetchAllRows)
                    {
                        AddEqualsFilter(owner, executionOptions, whereClause, FinancialYearFromParameter, budgetFinancialYear);
                        AddEqualsFilter(owner, executionOptions, whereClause, FinancialYearToParameter, budgetFinancialYear);
                    }

                    // For items, null adds no filter, "" keeps only lines without an item, and any
                    // other value must match exactly.
                    if (itemCode != null)
                    {
                        if (itemCode == "")
                        {
                            whereClause.AddFilter(owner, executionOptions, columnItemCode, CompareOperator.IsNull, true);
                        }
                        else
                        {
                            whereClause.AddFilter(owner, executionOptions, columnItemCode, CompareOperator.Equals, itemCode);
                        }
                    }

                    // The split follows Condense, so it works on whatever division code Condense
                    // left behind.
                    var providerManagerPrefix = SplitPartitionAndProvider(owner, executionOptions, ref divisionCode);

                    AddDivisionRowFilters(owner, executionOptions, divisionCode, entityFields, whereClause);

                    // The remaining division code adds the row filters above, and GetResults then
                    // applies the caller's aggregation to the budget lines that match.
                    return UdfUtilities.GetResults(
                        owner, executionOptions, providerManagerPrefix, entityFields, whereClause, isNoValueNA, resultAggregationMethod,
                        executionHints, fieldName);
                }
                else
                {
                    // Returned when no field metadata was found for the budget-lines table.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                        owner, executionOptions, NAOrigin.MissingEntityFields, executionHints);
                }
            }
            catch (Exception ex)
            {
                // Same error handling as the other functions, with its own check-answer code.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                var checkAnswer = new UdfCheckAnswer(false,
                    "itgenuck029", "Error occurred.");

                return UdfUtilities.GetExcelErrorWrapperValue(owner, executionOptions, ErrOrigin.Exception,
                    executionHints, checkAnswer, $"{ex}");
            }
        }
    }
}
