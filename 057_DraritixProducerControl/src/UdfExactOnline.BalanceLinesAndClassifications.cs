/*
 * Answers spreadsheet-style function calls for three data sets: GL account balance lines, the GL
 * accounts that are members of a classification, and member classifications. Each public method
 * validates its inputs in a fixed order and returns an NA error wrapper at the first failure. It
 * then resolves the table's entity fields, builds a filtered QueryObject and lets
 * UdfUtilities.GetResults fetch and aggregate the rows. When the lookup optimisation flag is on
 * and the call qualifies, the balance line and member account methods instead preload a whole
 * division's rows once. They store them in UdfFunctionRowsCache under a fingerprint and filter
 * them in memory on every later call. Any exception is logged and turned into an error value, not
 * passed on to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Control
{
    public partial class UdfExactOnline : UdfBase
    {
    #region Balance Lines

        /// <summary>
        /// Get specific information from a balance line.
        /// </summary>
        /// <param name="owner">
        /// Execution frame owning the resources to be used in executing this command.
        /// </param>
        /// <param name="executionOptions">
        /// Execution options and flags.
        ///
        /// Determines sort options as well as caching values etc.
        /// </param>
        /// <param name="fieldName">
        /// The name of the field to fetch from the GL Accounts.
        ///
        /// Not case-sensitive.
        /// </param>
        /// <param name="divisionCode">
        /// The name of the division as obtained from a division by name;
        /// when left blank, correct division code must be implied from other selection criteria.
        /// </param>
        /// <param name="reportingYear">
        /// The reporting year for which to get the GL account balance.
        /// </param>
        /// <param name="glAccountCode">
        /// GL Account's code.
        /// </param>
        /// <param name="glAccountType">
        /// GL Account's type.
        /// </param>
        /// <param name="glAccountBalanceType">
        /// GL Account's balance type.
        /// </param>
        /// <param name="reportingSchemeCode">
        /// The classification reporting scheme for which to get the classification for the specified
        /// GL account code.
        /// </param>
        /// <param name="classificationCode">
        /// Classification code
        /// </param>
        /// <param name="executionHint">
        /// Hint and error determination: execution plan configuration string.
        ///
        /// Determines timementation language, logging severity, number formatting and how errors are handled.
        /// </param>
        /// <param name="isNoValueNA">
        /// Executes and returns the value, if the value is 'NA'.
        ///
        /// Examples: division not in session, no open data context connection, NA passed in parameter.
        /// </param>
        /// <param name="afterEntry">
        ///  true: take the balance lines;
        ///  false: take the processed balance lines.
        /// </param>
        /// <param name="resultAggregationMethod">
        /// How to combine multiple rows into a single value?
        /// </param>
        /// <returns>
        /// The field's value, with the appropriate type.
        /// </returns>
        public object GetEolXmlBalanceLineInformation(
            GlobalState                 owner,
            ExecutionOptions            executionOptions,
            string                      fieldName,
            string                      divisionCode,
            long                        reportingYear,
            string                      glAccountCode,
            string                      glAccountType,
            string                      glAccountBalanceType,
            string                      reportingSchemeCode              ,
            string                      classificationCode,
            bool                        afterEntry,
            long                        classificationLevelsIncluded,
            string                      executionHint,
            bool                        isNoValueNA,
            ResultAggregationMethod     resultAggregationMethod)

        {
            // Parsed before the try block so that the catch handler can use the hints; a failure
            // while parsing is therefore not turned into an error value by this method.
            var executionHints = ExecutionHints.Parse(owner, executionOptions, executionHint);

            try
            {
                // Installation and connection state is checked first; on failure the check result
                // is passed into the NA wrapper, so the caller sees why the function could not
                // run.
                var checkResult = IsInstalled(owner, executionOptions);

                if (!checkResult.IsSuccess)
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.NoModelAndOpenConnection, executionHints, checkResult, null);
                }

                // Without a field name there is nothing to select, so the call ends here with an
                // NA instead of reaching the query builder.
                if (string.IsNullOrEmpty(fieldName))
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingFieldName, executionHints, null, null);
                }

                // An empty divisionCode is passed to the validator as it is;
                // SplitPartitionAndProvider may later rewrite divisionCode, so this check sees the
                // caller's original text.
                if (!IsValidDivisionCode(owner, executionOptions, divisionCode))
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.InvalidExactOnlineDivisionSpecification, executionHints, null, divisionCode);
                }

                // A year of 0 is handled further down as its own case, with no year filter and a
                // prevyears filter of 5, so the validator's answer for 0 decides whether that case
                // can be reached.
                if (!IsDocumentYearValidEolSoap(reportingYear))
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.InvalidExactOnlineYear, executionHints, null, reportingYear);
                }

                // The validated level count is only used when a classification code is given,
                // where it is passed on to GetEolXmlFilterGroupForClassification.
                if (!IsValidClassificationLevelsIncluded(classificationLevelsIncluded))
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.InvalidExactOnlineClassificationLevelsIncluded, executionHints, null, classificationLevelsIncluded);
                }

                // Both branches below assign the table again, so the value set here is always
                // replaced.
                var tableName = QueryTableSoap("BalanceLines");

                // afterEntry true reads the BalanceLines table and false reads
                // BalanceLinesProcessed; both names go through QueryTableSoap before use.
                if (afterEntry)
                {
                    tableName = QueryTableSoap("BalanceLines");
                }
                else
                {
                    tableName = QueryTableSoap("BalanceLinesProcessed");
                }

                // A null result means the table's fields are not known, and the method ends in the
                // MissingEntityFields NA at the bottom.
                var entityName = UdfUtilities.GetEntityFieldsOfTable(owner, executionOptions, null, Draritix.Producer.Data.DataContext.Current.GetConnectionManager(owner, executionOptions), tableName);

                if (entityName != null)
                {
                    // Column for the GL account code; it is used as the equality filter, as the
                    // grouping key of the cached rows and as the column the classification filter
                    // groups work on.
                    var eacode = entityName["YEARS_BALANCE_CODE_ATTR"];

                    var eabtcode = entityName["YEARS_BALANCE_BALANCETYPE_ATTR"];

                    var eayear = entityName["REPORTINGYEAR_ATTR"];

                    // The filter value for this column is 0 when a reporting year is given and 5
                    // when the year is 0.
                    var eaprev = entityName["prevyears"];

                    QueryObject query = new QueryObject();

                    // Runs before the name is turned into a DatabaseColumn, so an unacceptable
                    // field name fails before any query is sent.
                    UdfUtilities.CheckFieldName(owner, executionOptions, fieldName);

                    // The requested field is the first select column, so in every row of the
                    // cached path row[0] is the value to sum.
                    query.SelectFields = new DatabaseColumnList { new DatabaseColumn(owner, executionOptions, fieldName) };

                    // The cached path is only used for plain sums without a balance type or
                    // account type filter, because the preloaded rows are filtered only by
                    // division and year and cannot answer those filters.
                    if (   EOL_USE_LOOKUP_OPTIMIZATIONS
                        && string.IsNullOrEmpty(glAccountBalanceType)
                        && resultAggregationMethod == ResultAggregationMethod.Sum
                        && string.IsNullOrEmpty(glAccountType)
                       )
                    {
                        // Exactly one of the GL account code and the classification code must be
                        // given. For example, code "8000" with no classification qualifies, but
                        // both given, or neither, falls through to the direct query below.
                        var hasGlAccountCodeFilter     = !string.IsNullOrEmpty(glAccountCode);
                        var hasClassificationFilter    = !string.IsNullOrEmpty(classificationCode);
                        var singleCriterium            = false;

                        if (hasGlAccountCodeFilter && !hasClassificationFilter)
                        {
                            singleCriterium = true;
                        }

                        if (hasClassificationFilter && !hasGlAccountCodeFilter)
                        {
                            singleCriterium = true;
                        }

                        if (singleCriterium)
                        {
                            // SplitPartitionAndProvider rewrites divisionCode through ref, so the
                            // fingerprint and the division filters use the rewritten value.
                            var optimizedProviderAlias =
                                SplitPartitionAndProvider(owner, executionOptions, ref divisionCode);

                            // The fingerprint leaves out the GL account code, classification code
                            // and scheme, so one preloaded table serves every account or
                            // classification lookup for the same table, field, provider, division,
                            // year and NA setting.
                            var fingerprint = UdfUtilities.GetFingerprint(
                                owner, executionOptions,
                                "GetEolXmlBalanceLineInformationoptimization",
                                new object[]
                                {
                                    tableName,
                                    fieldName,
                                    optimizedProviderAlias,
                                    divisionCode,
                                    reportingYear,
                                    isNoValueNA
                                });

                            // When cache reads are disabled the rows are always reloaded, but the
                            // result is still stored in the cache afterwards.
                            var entry = !UdfHub.IsCacheReadEnabled
                                    ? null
                                    : UdfFunctionRowsCache.Current.LookupEntry(fingerprint);

                            object generatedReturnValue;

                            if (entry != null)
                            {
                                // A cache hit holds either the dictionary of rows grouped by
                                // account code or null, as built by the preload branch below.
                                generatedReturnValue = entry.Value.ReturnValue;
                            }
                            else
                            {
                                DraritixTrace.WriteLine(
                                    owner, executionOptions,
                                    "Preload lookup table for GetEolXmlBalanceLineInformation.",
                                    "itgenude052",
                                    null, null, null, null,
                                    LoggingLevel.Info);

                                // Only the division and year filters are applied, so the result
                                // covers every GL account of the division and can serve any later
                                // account or classification lookup.
                                AddDivisionRowFilters(owner, executionOptions, divisionCode, entityName, query);

                                // A nonzero year asks for that year with prevyears equal to 0.
                                // Year 0 adds no year filter and asks for prevyears equal to 5
                                // instead.
                                if (reportingYear != 0)
                                {
                                    query.AddFilter(owner, executionOptions, eayear, CompareOperator.Equals, reportingYear, null, LogicalOperator.And, EquationOperation.None);
                                    query.AddFilter(owner, executionOptions, eaprev, CompareOperator.Equals, 0, null, LogicalOperator.And, EquationOperation.None);
                                }
                                else
                                {
                                    query.AddFilter(owner, executionOptions, eaprev, CompareOperator.Equals, 5, null, LogicalOperator.And, EquationOperation.None);
                                }

                                // Appended after the requested field, so the account code is
                                // row[1] in every returned row.
                                query.SelectFields.Add(eacode);

                                // Rows are fetched as an array rather than summed, because the
                                // caller's Sum is done in memory later, per matching account code.
                                var resultSet = UdfUtilities.GetResultsWithResultSet(
                                    owner,
                                    executionOptions,
                                    optimizedProviderAlias,
                                    entityName,
                                    query,
                                    isNoValueNA,
                                    ResultAggregationMethod.TopSeveralToArray,
                                    executionHints,
                                    fieldName);

                                // Item1 holds the rows or an error wrapper; Item2 carries the
                                // underlying result set.
                                var returnValue = resultSet.Item1;

                                var innerResultSet  = resultSet.Item2?.Data;
                                if (innerResultSet  == null)
                                {
                                    // Without data nothing is cached, and whatever
                                    // GetResultsWithResultSet produced, such as an error wrapper,
                                    // is returned directly.
                                    return returnValue;
                                }

                                // Create dictionary for future use.

                                // When not an error: group the rows by GL account code for future use.
                                if (returnValue is List<ISparseArray> returnValueList)
                                {
                                    // The dictionary uses the default string comparer, so account
                                    // codes that differ only in case are kept under separate keys.
                                    var rowsByEaCode = new Dictionary<string, List<ISparseArray>>(returnValueList.Count);

                                    foreach (var row in returnValueList)
                                    {
                                        // Reads the code from the column appended above; every row
                                        // becomes a member of the list for its code.
                                        var eaCode       = DataBasicUtility.ConvertToString(owner, executionOptions, row[1]);

                                        if (!rowsByEaCode.TryGetValue(eaCode, out var resultValue))
                                        {
                                            resultValue = new List<ISparseArray>(1);
                                        }

                                        resultValue.Add(row);

                                        // Writing the list back is what adds a new code's list to
                                        // the dictionary; for a code already present it stores the
                                        // same list again.
                                        rowsByEaCode[eaCode] =
                                            resultValue;
                                    }

                                    generatedReturnValue = rowsByEaCode;
                                }
                                else
                                {
                                    // A result that is not a row list is cached as null, so this
                                    // call and later cache hits for the same fingerprint return
                                    // null.
                                    generatedReturnValue = null;
                                }

                                // The entry's estimated size is passed to the storage entry along
                                // with the value, and the entry is stored under the same
                                // fingerprint that is used for lookups.
                                var functionEntry      = new UdfFunctionRowsCacheEntryValue(fingerprint, generatedReturnValue);
                                var storage            = new StorageEntry<UdfFunctionRowsCacheEntryValue>(functionEntry, null, functionEntry.GetEstimatedSizeBytes());

                                UdfFunctionRowsCache.Current.Store(owner, executionOptions, fingerprint, storage);
                            }

                            // From here we filter the already stored values...

                            if (generatedReturnValue != null && generatedReturnValue is Dictionary<string, List<ISparseArray>> rowsByEaCodeResult)
                            {
                                // Starts at zero and only grows for codes that have rows, so a
                                // lookup that matches no cached account returns 0.0 rather than
                                // NA.
                                double newReturnValue                    = 0d;
                                List<ISparseArray> currentList;

                                HashSet<string> eaCodesToConsider;

                                // Only the set of matching account codes is taken from the
                                // classification helper; its return flag and filter group are
                                // discarded on this path.
                                if (!string.IsNullOrEmpty(classificationCode))
                                {
                                    GetEolXmlFilterGroupForClassification(
                                        owner, executionOptions, divisionCode, reportingSchemeCode, classificationCode, eacode,
                                        classificationLevelsIncluded, null, out _, out eaCodesToConsider);
                                }
                                else if (!string.IsNullOrEmpty(glAccountCode))
                                {
                                    // The candidates are the account codes present in the cached
                                    // rows; which of them match glAccountCode is decided by
                                    // FindMatchingGLAccountCodes.
                                    eaCodesToConsider =
                                        FindMatchingGLAccountCodes(
                                            owner, executionOptions, rowsByEaCodeResult.Keys, glAccountCode);
                                }
                                else
                                {
                                    // With exactly one criterion required above, one of the two
                                    // branches applies; this exception is caught below and
                                    // returned as an error value.
                                    throw new DraritixSystemException(
                                        owner, executionOptions, "itgenude015",
                                        "Unsupported type of GL Account Balance Line cache use.");
                                }

                                // Codes that have no cached rows are skipped. For example, codes
                                // {"8000","8010"} with rows 100 and null under "8000" and none
                                // under "8010" sum to 100.
                                foreach (var eaCode in eaCodesToConsider)
                                {
                                    if (rowsByEaCodeResult.TryGetValue(eaCode, out currentList))
                                    {
                                        foreach (var row in currentList)
                                        {
                                            // A value that converts to null counts as 0, so empty
                                            // cells do not stop the sum.
                                            newReturnValue += Draritix.Data.DataUtility.ConvertToDouble(owner, executionOptions, row[0]) ?? 0d;
                                        }
                                    }
                                }

                                // The sum is returned as a double whatever isNoValueNA says, so an
                                // empty match gives 0 here and not NA.
                                return newReturnValue;
                            }

                            // Reached when the cached value is null, so null is returned.
                            return generatedReturnValue;
                        }
                    }

                    // The direct query path begins here; each criterion that is given adds an AND
                    // filter, and an empty criterion adds nothing.
                    if (!string.IsNullOrEmpty(glAccountCode))
                    {
                        query.AddFilter(owner, executionOptions, eacode, CompareOperator.Equals, glAccountCode, null, LogicalOperator.And, EquationOperation.None);
                    }

                    if (!string.IsNullOrEmpty(glAccountBalanceType))
                    {
                        // Throws for anything other than "B" or "W"; the exception is caught below
                        // and returned as an error value, not as NA.
                        CheckExactOnlineYearsBalanceType(owner, executionOptions, glAccountBalanceType);

                        query.AddFilter(owner, executionOptions, eabtcode, CompareOperator.Equals, glAccountBalanceType, null, LogicalOperator.And, EquationOperation.None);
                    }

                    if (!string.IsNullOrEmpty(glAccountType))
                    {
                        // The account type is turned into a filter group over the account code
                        // column for the division, and that group is ANDed into the query.
                        var classificationCriterium =
                            GetEolXmlFilterGroupForGlAccountType(
                                owner, executionOptions, divisionCode, glAccountType, eacode);

                        query.AddFilterGroup(classificationCriterium, LogicalOperator.And);
                    }

                    if (!string.IsNullOrEmpty(classificationCode))
                    {
                        // These helpers receive divisionCode as the caller passed it, because
                        // SplitPartitionAndProvider only rewrites it further down.
                        if (!GetEolXmlFilterGroupForClassification(
                                owner, executionOptions, divisionCode, reportingSchemeCode, classificationCode, eacode,
                                classificationLevelsIncluded, null, out var classificationCriterium, out _))
                        {
                            // No children in the classification: we return nothing found.
                            return 0;
                        }

                        query.AddFilterGroup(classificationCriterium, LogicalOperator.And);
                    }

                    // Same year rule as the cached path: a nonzero year filters on that year with
                    // prevyears 0, and year 0 filters on prevyears 5 only.
                    if (reportingYear != 0)
                    {
                        query.AddFilter(owner, executionOptions, eayear, CompareOperator.Equals, reportingYear, null, LogicalOperator.And, EquationOperation.None);
                        query.AddFilter(owner, executionOptions, eaprev, CompareOperator.Equals, 0, null, LogicalOperator.And, EquationOperation.None);
                    }
                    else
                    {
                        query.AddFilter(owner, executionOptions, eaprev, CompareOperator.Equals, 5, null, LogicalOperator.And, EquationOperation.None);
                    }

                    // From here on the rewritten divisionCode is used for the division filters,
                    // and the returned alias chooses the provider that runs the query.
                    var providerAlias =
                        SplitPartitionAndProvider(owner, executionOptions, ref divisionCode);

                    AddDivisionRowFilters(owner, executionOptions, divisionCode, entityName, query);

                    // The caller's aggregation method is applied to the matching rows; isNoValueNA
                    // decides whether an empty result becomes NA.
                    return
                        UdfUtilities.GetResults(
                            owner,
                            executionOptions,
                            providerAlias,
                            entityName,
                            query,
                            isNoValueNA,
                            resultAggregationMethod,
                            executionHints,
                            fieldName);
                }
                else
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingEntityFields, executionHints, null, null);
                }
            }
            catch (Exception e)
            {
                // The exception is passed to HandleUdfException, and its full text is then put
                // into the returned error value.
                UdfUtilities.HandleUdfException(owner, executionOptions, e);

                var result = new UdfCheckAnswer(false, "itgenuck024", "Error occurred.");

                return UdfUtilities.GetExcelErrorWrapperValue(owner, executionOptions, ErrOrigin.Exception, executionHints, result, $"{e}");
            }
        }

        /// <summary>
        /// Ordinal, case-sensitive check: "w" or "b" fails, and so does null, since null equals
        /// neither string.
        /// </summary>
        private static void CheckExactOnlineYearsBalanceType(
            GlobalState                 owner,
            ExecutionOptions            executionOptions,
            string                      glAccountBalanceType)
        {
            if (glAccountBalanceType != "W" && glAccountBalanceType != "B")
            {
                throw new DraritixSystemException(
                    owner, executionOptions, "itgenude016",
                    "The GL Account Balance Type must be either 'B' or 'W' when provided.");
            }
        }

    #endregion

    #region GL Classification Member classifications

    #region GL Classification Member accounts

        /// <summary>
        /// Get specific information about the GL accounts that are member of a classification.
        /// </summary>
        /// <returns>The field's value, with the appropriate type.</returns>
        public object GetEolXmlGLClassificationMemberAccountInformation(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string       fieldName,
            string       divisionCode,
            string       glAccountCode,
            string       reportingSchemeCode,
            string       executionHint,
            bool         isNoValueNA,
            ResultAggregationMethod resultAggregationMethod)
        {
            // Same order of steps as the balance line lookup: parse the hints, check installation,
            // validate the inputs, then either serve rows from the cache or query directly.
            var executionHints = ExecutionHints.Parse(owner, executionOptions, executionHint);

            try
            {
                var checkResult = IsInstalled(owner, executionOptions);

                if (!checkResult.IsSuccess)
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.NoModelAndOpenConnection, executionHints, checkResult, null);
                }

                if (string.IsNullOrEmpty(fieldName))
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingFieldName, executionHints, null, null);
                }

                // A missing scheme and a missing account code are reported with the same
                // MissingFieldName origin as a missing field, so the NA does not say which input
                // was empty.
                if (string.IsNullOrEmpty(reportingSchemeCode))
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingFieldName, executionHints, null, null);
                }

                if (string.IsNullOrEmpty(glAccountCode))
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingFieldName, executionHints, null, null);
                }

                if (!IsValidDivisionCode(owner, executionOptions, divisionCode))
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.InvalidExactOnlineDivisionSpecification, executionHints, null, divisionCode);
                }

                // The member accounts table name goes through QueryTableSoap, and its entity
                // fields are then read from the current data context's connection manager.
                var tableName = QueryTableSoap("GLClassificationMemberAccounts");

                var entityName = UdfUtilities.GetEntityFieldsOfTable(owner, executionOptions, null, Draritix.Producer.Data.DataContext.Current.GetConnectionManager(owner, executionOptions), tableName);

                // Might be many GL account codes for a single member, so optimization is viable.
                if (EOL_USE_LOOKUP_OPTIMIZATIONS
                    && resultAggregationMethod == ResultAggregationMethod.Concatenate)
                {
                    // divisionCode is rewritten here, before the fingerprint is built, so cache
                    // entries are keyed on the rewritten division.
                    var providerAlias =
                        SplitPartitionAndProvider(owner, executionOptions, ref divisionCode);

                    // The fingerprint leaves out the GL account code, so one preload per table,
                    // field, provider, division, scheme and NA setting serves every account.
                    var fingerprint = UdfUtilities.GetFingerprint(
                        owner, executionOptions,
                        "GetEolXmlGLClassificationMemberAccountInformationoptimization",
                        new object[] {
                            tableName,
                            fieldName,
                            providerAlias,
                            divisionCode,
                            reportingSchemeCode,
                            isNoValueNA});

                    // With cache reads disabled the rows are reloaded on each call and stored
                    // again afterwards.
                    var entry = !UdfHub.IsCacheReadEnabled
                            ? null
                            : UdfFunctionRowsCache.Current.LookupEntry(fingerprint);

                    object returnValue;

                    if (entry != null)
                    {
                        returnValue = entry.Value.ReturnValue;
                    }
                    else
                    {
                        DraritixTrace.WriteLine(
                            owner, executionOptions,
                            $"Preload lookup table for GetEolXmlGLClassificationMemberAccountInformation on division '{divisionCode}' and reporting scheme '{reportingSchemeCode}'.",
                            "itgenude053",
                            null, null, null, null,
                            LoggingLevel.Info,
                            null, null, null,
                            divisionCode);

                        // No select list is set on this query; the requested field and the
                        // GLACCOUNT_CODE_ATTR column are later found by name in the result set's
                        // Fields.
                        var queryAll = new QueryObject();

                        // The field name is checked even though it is not selected here, so an
                        // unacceptable name fails before the preload.
                        UdfUtilities.CheckFieldName(owner, executionOptions, fieldName);

                        // Only division and scheme filters are applied, so the preload holds every
                        // member account of the scheme in that division.
                        AddDivisionRowFilters(owner, executionOptions, divisionCode, entityName, queryAll);

                        if (!string.IsNullOrEmpty(reportingSchemeCode))
                        {
                            // No restrictions on '' (not yet) anymore; making the result smaller.
                            var rschemecode = entityName["SCHEME_CODE_ATTR"];

                            queryAll.AddFilter(owner, executionOptions, rschemecode, CompareOperator.Equals, reportingSchemeCode, null, LogicalOperator.And, EquationOperation.None);
                        }

                        // This GetResults overload takes a provider object instead of an alias, so
                        // the alias is resolved first.
                        var provider =
                            UdfUtilities.GetProviderForAlias(owner, executionOptions, providerAlias);

                        var returnValueQuery =
                            UdfUtilities.GetResults(
                                owner,
                                executionOptions,
                                provider,
                                entityName,
                                queryAll,
                                null,
                                ResultAggregationMethod.TopSeveralToArray,
                                null,
                                null,
                                fieldName,
                                null);

                        // Item1 is the function-style answer and Item2 is the raw result set.
                        returnValue   = returnValueQuery.Item1;
                        var resultSet = returnValueQuery.Item2;

                        // Without data the answer in Item1 is returned uncached, which lets a
                        // later call try again.
                        if (resultSet?.Data == null)
                        {
                            return returnValue;
                        }

                        // The whole result set is cached rather than a single answer, so each
                        // account code can be filtered from it later.
                        returnValue = resultSet;

                        // Cache for future use in this station.

                        var functionEntry      = new UdfFunctionRowsCacheEntryValue(fingerprint, returnValue);
                        var storage            = new StorageEntry<UdfFunctionRowsCacheEntryValue>(functionEntry, null, functionEntry.GetEstimatedSizeBytes());

                        UdfFunctionRowsCache.Current.Store(owner, executionOptions, fingerprint, storage);
                    }

                    // Handles both a fresh preload and a cache hit; a cached value of another type
                    // is returned unchanged further down.
                    if (returnValue is ResultSet resultSetEntry)
                    {
                        IEnumerable<ISparseArray> singleResult
                            = resultSetEntry.Data;

                        if (!string.IsNullOrEmpty(glAccountCode))
                        {
                            // The column is found by name because the preload did not fix the
                            // column order.
                            var glAccountCodeColumnPosition =
                                resultSetEntry.Fields.GetPositionByColumnNameSafe(
                                    owner, executionOptions, "GLACCOUNT_CODE_ATTR");

                            // Exact, case-sensitive string match on the account code, applied
                            // lazily as the rows are enumerated.
                            singleResult =
                                singleResult.Where(
                                    m => DataBasicUtility.ConvertToString(owner, executionOptions, m[glAccountCodeColumnPosition]) == glAccountCode);
                        }

                        // Position of the requested field in the cached rows, found by name like
                        // the account code column.
                        var resultFieldPosition = resultSetEntry.Fields.GetPositionByColumnNameSafe(owner, executionOptions, fieldName);

                        // The matching values are joined with commas. For example, two rows for
                        // account "1000" holding "A" and "B" give "A,B".
                        var newReturnValue =
                            StringifyFormat.JoinNull(
                                ",",
                                singleResult.Select<ISparseArray, object>(
                                    m => m[resultFieldPosition]));

                        // An empty join means no member rows matched; isNoValueNA then decides
                        // between an NoData NA and null.
                        if (!string.IsNullOrEmpty(newReturnValue))
                        {
                            return newReturnValue;
                        }
                        else if (isNoValueNA)
                        {
                            return UdfUtilities
                                   .GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.NoData, executionHints, null, null);
                        }
                        else
                        {
                            return null;
                        }
                    }

                    return returnValue;
                }

                // Direct query path, used when the optimisation is off or the aggregation is not
                // Concatenate.
                if (entityName != null)
                {
                    var glaccountcode           = entityName["GLACCOUNT_CODE_ATTR"];

                    // No restrictions on '' (not yet) anymore; making the result smaller.
                    var rschemecode              = entityName["SCHEME_CODE_ATTR"];

                    // The division column comes from DivisionFieldName, and it is filtered with a
                    // plain equality instead of AddDivisionRowFilters.
                    var eadivcode               = entityName[DivisionFieldName];

                    var query =
                        new QueryObject();

                    UdfUtilities.CheckFieldName(owner, executionOptions, fieldName);

                    query.SelectFields = new DatabaseColumnList { new DatabaseColumn(owner, executionOptions, fieldName) };

                    if (!string.IsNullOrEmpty(glAccountCode))
                    {
                        query.AddFilter(owner, executionOptions, glaccountcode, CompareOperator.Equals, glAccountCode, null, LogicalOperator.And, EquationOperation.None);
                    }

                    if (!string.IsNullOrEmpty(reportingSchemeCode))
                    {
                        // The scheme is applied twice: once to the table's SCHEME_CODE_ATTR column
                        // and once to ReportingSchemeCodeColumn.
                        query.AddFilter(owner, executionOptions, rschemecode, CompareOperator.Equals, reportingSchemeCode, null, LogicalOperator.And, EquationOperation.None);
                        query.AddFilter(owner, executionOptions, ReportingSchemeCodeColumn, CompareOperator.Equals, reportingSchemeCode, null, LogicalOperator.And, EquationOperation.None);
                    }

                    // The rewritten divisionCode is what the equality filter on the division
                    // column compares with.
                    var providerAlias =
                        SplitPartitionAndProvider(owner, executionOptions, ref divisionCode);

                    query.AddFilter(owner, executionOptions, eadivcode, CompareOperator.Equals, divisionCode, null, LogicalOperator.And, EquationOperation.None);

                    // The adjusted options are used only for the query; the NA and error wrappers
                    // keep the caller's options.
                    var newExecutionOptions =
                        GetExecutionOptionsGlClassificationMemberAccounts(
                            owner,
                            executionOptions);

                    // Aggregation follows the caller's method; isNoValueNA decides the answer when
                    // no rows match.
                    return
                        UdfUtilities.GetResults(
                            owner,
                            newExecutionOptions,
                            providerAlias,
                            entityName,
                            query,
                            isNoValueNA,
                            resultAggregationMethod,
                            executionHints,
                            fieldName);
                }
                else
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingEntityFields, executionHints, null, null);
                }
            }
            catch (Exception e)
            {
                // As in the other lookups, the exception is logged and its text returned inside an
                // error value with its own code.
                UdfUtilities.HandleUdfException(owner, executionOptions, e);

                var result = new UdfCheckAnswer(false, "itgenuck025", "Error occurred.");

                return UdfUtilities.GetExcelErrorWrapperValue(owner, executionOptions, ErrOrigin.Exception, executionHints, result, $"{e}");
            }
        }

    #endregion

    #region GL Classification Member classification

        /// <summary>
        /// Get rich classification information about the class of GL classification.
        /// </summary>
        public object GetEolXmlGLClassificationMemberClassificationInformation(
            GlobalState                 owner,
            ExecutionOptions            executionOptions,
            string                      fieldName,
            string                      divisionCode,
            string                      reportingSchemeCode,
            string                      classificationCode,
            string                      childClassificationCode,
            int                         depth,
            int                         childDepth,
            int                         depthDistance,
            string                      executionHint,
            bool                        isNoValueNA,
            ResultAggregationMethod     resultAggregationMethod)
        {
            // Member classification lookups never use the cache; every call builds and runs one
            // filtered query.
            var executionHints = ExecutionHints.Parse(owner, executionOptions, executionHint);

            try
            {
                var checkResult = IsInstalled(owner, executionOptions);

                if (!checkResult.IsSuccess)
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.NoModelAndOpenConnection, executionHints, checkResult, null);
                }

                if (string.IsNullOrEmpty(fieldName))
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingFieldName, executionHints, null, null);
                }

                if (!IsValidDivisionCode(owner, executionOptions, divisionCode))
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.InvalidExactOnlineDivisionSpecification, executionHints, null, divisionCode);
                }

                // The table name goes through QueryTableSoap; a null entity field set ends in the
                // MissingEntityFields NA.
                var tableName = QueryTableSoap("GLClassificationMemberClassifications");

                var entityName = UdfUtilities.GetEntityFieldsOfTable(owner, executionOptions, null, Draritix.Producer.Data.DataContext.Current.GetConnectionManager(owner, executionOptions), tableName);

                if (entityName != null)
                {
                    var query = new QueryObject();

                    UdfUtilities.CheckFieldName(owner, executionOptions, fieldName);

                    query.SelectFields = new DatabaseColumnList { new DatabaseColumn(owner, executionOptions, fieldName) };

                    // No restrictions on '' (not yet) anymore; making the result smaller.
                    if (!string.IsNullOrEmpty(reportingSchemeCode))
                    {
                        var easchemecode = entityName["SCHEME_CODE_ATTR"];

                        query.AddFilter(owner, executionOptions, easchemecode, CompareOperator.Equals, reportingSchemeCode, null, LogicalOperator.And, EquationOperation.None);
                        query.AddFilter(owner, executionOptions, ReportingSchemeCodeColumn, CompareOperator.Equals, reportingSchemeCode, null, LogicalOperator.And, EquationOperation.None);
                    }

                    // A child classification code, when given, is compared for equality with the
                    // CHILD_CODE_ATTR column.
                    if (!string.IsNullOrEmpty(childClassificationCode))
                    {
                        var eachildcode = entityName["CHILD_CODE_ATTR"];

                        query.AddFilter(owner, executionOptions, eachildcode, CompareOperator.Equals, childClassificationCode, null, LogicalOperator.And, EquationOperation.None);
                    }

                    // Zero is the default and means no filter, so a child depth of 0 cannot be
                    // asked for; 2 filters on CHILD_DEPTH equal to 2.
                    if (childDepth != default)
                    {
                        var eachilddepth = entityName["CHILD_DEPTH"];

                        query.AddFilter(owner, executionOptions, eachilddepth, CompareOperator.Equals, childDepth, null, LogicalOperator.And, EquationOperation.None);
                    }

                    // Same zero-means-absent rule for the distance between classification and
                    // child.
                    if (depthDistance != default)
                    {
                        var eadistance = entityName["DEPTH_DISTANCE"];

                        query.AddFilter(owner, executionOptions, eadistance, CompareOperator.Equals, depthDistance, null, LogicalOperator.And, EquationOperation.None);
                    }

                    // Same zero-means-absent rule for the classification's own depth.
                    if (depth != default)
                    {
                        var eaclassificationdepth = entityName["CLASSIFICATION_DEPTH"];

                        query.AddFilter(owner, executionOptions, eaclassificationdepth, CompareOperator.Equals, depth, null, LogicalOperator.And, EquationOperation.None);
                    }

                    // The parent classification code filters the CODE_ATTR column when given.
                    if (!string.IsNullOrEmpty(classificationCode))
                    {
                        var eacode = entityName["CODE_ATTR"];

                        query.AddFilter(owner, executionOptions, eacode, CompareOperator.Equals, classificationCode, null, LogicalOperator.And, EquationOperation.None);
                    }

                    // The division filter below uses divisionCode after this call has rewritten
                    // it.
                    var providerAlias =
                        SplitPartitionAndProvider(owner, executionOptions, ref divisionCode);

                    // The division column comes from DivisionFieldName and is filtered with plain
                    // equality.
                    var eadivcode = entityName[DivisionFieldName];

                    query.AddFilter(owner, executionOptions, eadivcode, CompareOperator.Equals, divisionCode, null, LogicalOperator.And, EquationOperation.None);

                    // Adjusted options are used for the query only; the error paths keep the
                    // original options.
                    var newExecutionOptions =
                        GetExecutionOptionsGlClassificationMemberClassifications(
                            owner,
                            executionOptions);

                    // All filters are ANDed, and the caller's aggregation method combines the rows
                    // that match.
                    return
                        UdfUtilities.GetResults(
                            owner,
                            newExecutionOptions,
                            providerAlias,
                            entityName,
                            query,
                            isNoValueNA,
                            resultAggregationMethod,
                            executionHints,
                            fieldName);
                }
                else
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingEntityFields, executionHints, null, null);
                }
            }
            catch (Exception e)
            {
                // Errors become an error value carrying the exception text under this lookup's own
                // answer code.
                UdfUtilities.HandleUdfException(owner, executionOptions, e);

                var result = new UdfCheckAnswer(false, "itgenuck026", "Error occurred.");

                return UdfUtilities.GetExcelErrorWrapperValue(owner, executionOptions, ErrOrigin.Exception, executionHints, result, $"{e}");
            }
        }

    #endregion

#endregion
    }
}
