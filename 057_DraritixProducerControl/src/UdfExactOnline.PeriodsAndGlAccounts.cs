/*
 * Answers spreadsheet-style lookups against Exact Online tables for financial periods, GL account
 * categories and GL accounts, and resolves a division's main reporting scheme code. Each lookup
 * follows the same path. It validates the connection and its inputs and returns an NA value on the
 * first failure. It then fetches the table's column metadata, builds a QueryObject that selects
 * only the requested field, adds value and division filters, and hands the query to UdfUtilities
 * for execution and aggregation. When lookup optimizations are on and no aggregation is requested,
 * the account and category lookups preload the whole filtered table once. They keep it as a
 * code-keyed dictionary in UdfFunctionRowsCache under a fingerprint, and later calls are answered
 * from that dictionary. The private helpers return execution options with disk-cache retrieval
 * switched on and a per-table maximum age.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// Exact Online Functions.
    /// </summary>
    public partial class UdfExactOnline : UdfBase
    {
        /// <summary>
        /// Returns Exact Online XML administration financial period information.
        /// </summary>
        public object GetEolXmlFinPeriodInformation(GlobalState owner,
                                                    ExecutionOptions executionOptions,
                                                    string fieldName,
                                                    string divisionCode,
                                                    DateTime calendarDate,
                                                    long reportingYear,
                                                    long reportingPeriod,
                                                    string executionHint,
                                                    bool isNoValueNA,
                                                    ResultAggregationMethod resultAggregationMethod)
        {
            // Hints are parsed before the try block so that every NA return and the catch block's
            // error value can use them; an exception thrown by Parse itself is not caught by this
            // method.
            ExecutionHints hints = ExecutionHints.Parse(owner, executionOptions, executionHint);

            try
            {
                // The installation and connection check comes first, so no metadata lookup or
                // query is attempted when it fails; the check answer travels with the NA value to
                // explain why.
                UdfCheckAnswer connectionCheckAnswer = IsInstalled(owner, executionOptions);

                if (!connectionCheckAnswer.IsSuccess)
                {
                    return
                        UdfUtilities.GetExcelErrorWrapperNA(owner,
                                                            executionOptions,
                                                            NAOrigin.NoModelAndOpenConnection,
                                                            hints,
                                                            connectionCheckAnswer);
                }

                // A null or empty field name gives NA instead of an exception, because there would
                // be no column to select.
                if (string.IsNullOrEmpty(fieldName))
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner,
                                                               executionOptions,
                                                               NAOrigin.MissingFieldName,
                                                               hints);
                }

                // Division, year and period are checked in this order, and the first failing check
                // decides which NAOrigin the caller sees; each of these NA values carries the
                // offending input so it can be shown with the error.
                if (!IsValidDivisionCode(owner, executionOptions, divisionCode))
                {
                    return
                        UdfUtilities.GetExcelErrorWrapperNA(owner,
                                                            executionOptions,
                                                            NAOrigin.InvalidExactOnlineDivisionSpecification,
                                                            hints,
                                                            null,
                                                            divisionCode);
                }

                // The year is validated here, before the filters are built; the later test against
                // zero only decides whether a year filter is added.
                if (!IsDocumentYearValidEolSoap(reportingYear))
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner,
                                                               executionOptions,
                                                               NAOrigin.InvalidExactOnlineYear,
                                                               hints,
                                                               null,
                                                               reportingYear);
                }

                // The period gets the same treatment as the year: validation here, and the filter
                // further down only when it is not zero.
                if (!IsMonthValidEolSoap(reportingPeriod))
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner,
                                                               executionOptions,
                                                               NAOrigin.InvalidExactOnlinePeriod,
                                                               hints,
                                                               null,
                                                               reportingPeriod);
                }

                // The physical table name comes from the logical name through QueryTableSoap; the
                // two GL lookups below resolve their tables the same way.
                string tableName = QueryTableSoap("FinPeriods");

                // Column metadata for the table is needed both to resolve the named filter columns
                // and to run the query; no explicit provider is passed at this point.
                EntityFieldCollection efc = UdfUtilities.GetEntityFieldsOfTable(owner,
                                                                               executionOptions,
                                                                               null,
                                                                               Data.DataContext.Current.GetConnectionManager(owner, executionOptions),
                                                                               tableName,
                                                                               null);

                // A null collection means the table's fields could not be determined, which is
                // reported as NA instead of failing later on the column indexer.
                if (efc == null)
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner,
                                                               executionOptions,
                                                               NAOrigin.MissingEntityFields,
                                                               hints);
                }

                // These four columns are looked up by fixed names and are used only as filter
                // columns; none of them is added to the selected fields.
                DatabaseColumn startDateDatabaseColumn    = efc["DATESTART"];
                DatabaseColumn endDateDatabaseColumn      = efc["DATEEND"];
                DatabaseColumn yearNumberAttributeColumn  = efc["FINYEAR_NUMBER_ATTR"];
                DatabaseColumn periodNumberAttributeColumn = efc["NUMBER_ATTR"];

                // A fresh query object per call, so filters from one lookup never carry into the
                // next.
                QueryObject queryObject = new QueryObject();

                // The field name is checked before it becomes a select column; any exception
                // raised by the check lands in this method's catch and becomes an error value.
                UdfUtilities.CheckFieldName(owner,
                                            executionOptions,
                                            fieldName);

                // Only the requested field is selected, so GetResults works on a single column and
                // combines the matching rows according to resultAggregationMethod.
                queryObject.SelectFields
                    = new DatabaseColumnList
                    {
                        new DatabaseColumn(owner,
                                           executionOptions,
                                           fieldName)
                    };

                // DateTime.MinValue, the default for a DateTime, means no date was given and adds
                // no date filter. Otherwise both bounds use the same calendarDate, and a row must
                // satisfy the start-date condition and the end-date condition together.
                if (calendarDate != DateTime.MinValue)
                {
                    queryObject.AddFilter(owner,
                                          executionOptions,
                                          startDateDatabaseColumn,
                                          CompareOperator.MoreThanOrEqual,
                                          calendarDate);

                    queryObject.AddFilter(owner,
                                          executionOptions,
                                          endDateDatabaseColumn,
                                          CompareOperator.LessThanOrEqual,
                                          calendarDate);
                }

                // Optional filters.

                if (reportingYear != 0)
                {
                    // A reporting year of zero adds no year filter; for example year 0 with period
                    // 3 filters only on the period number, across all years.
                    queryObject.AddFilter(owner,
                                          executionOptions,
                                          yearNumberAttributeColumn,
                                          CompareOperator.Equals,
                                          reportingYear);
                }

                if (reportingPeriod != 0)
                {
                    // The period filter is less-than-or-equal, not equality. Period 3 in year 2
                    // matches period numbers 1, 2 and 3 of that year, and the aggregation method
                    // decides how those rows are combined into one answer.
                    queryObject.AddFilter(owner,
                                          executionOptions,
                                          periodNumberAttributeColumn,
                                          CompareOperator.LessThanOrEqual,
                                          reportingPeriod);
                }

                // divisionCode is passed by ref, so the row filters below, and the error data in
                // the catch block, use whatever value this call leaves in the variable; the
                // returned provider name routes the query.
                string providerName = SplitPartitionAndProvider(owner,
                                                                executionOptions,
                                                                ref divisionCode);

                // Division row filters are added after the split so they see the adjusted division
                // code; efc is passed so the filter can be built against this table's columns.
                AddDivisionRowFilters(owner,
                                              executionOptions,
                                              divisionCode,
                                              efc,
                                              queryObject);
                
                // Unlike the GL lookups, this query runs with the caller's execution options
                // unchanged, without the disk-cache settings from the helper methods.
                return
                    UdfUtilities.GetResults(owner,
                                            executionOptions,
                                            providerName,
                                            efc,
                                            queryObject,
                                            isNoValueNA,
                                            resultAggregationMethod,
                                            hints,
                                            fieldName);
            }
            catch (Exception e)
            {
                // Add our own error information.

                e.Data.AddOrKeepUntyped(owner,
                                        executionOptions,
                                        "draritix-get-eol-fin-period-field",
                                        fieldName);

                // The division recorded here is the value after SplitPartitionAndProvider if the
                // exception came after that call, and the caller's original value if it came
                // earlier.
                e.Data.AddOrKeepUntyped(owner,
                                        executionOptions,
                                        "draritix-get-eol-fin-period-division",
                                        divisionCode);

                // Year and period are recorded even though they were validated, because an
                // exception can also come from metadata, filter building or query execution.
                e.Data.AddOrKeepUntyped(owner,
                                        executionOptions,
                                        "draritix-get-eol-fin-period-year",
                                        reportingYear);

                e.Data.AddOrKeepUntyped(owner,
                                        executionOptions,
                                        "draritix-get-eol-fin-period-period",
                                        reportingPeriod);

                // The exception is passed to the shared handler and then turned into a returned
                // error value, so a failure reaches the caller as a cell value and never as a
                // thrown exception.
                UdfUtilities.HandleUdfException(owner,
                                                executionOptions,
                                                e);

                // Each public lookup in this file that returns error values uses its own fixed
                // error code, so a reported error shows which function failed; the message text is
                // the same for all of them.
                UdfCheckAnswer checkAnswer =
                    new UdfCheckAnswer(false,
                                       "itgenuck043",
                                       "Error on execution.");

                // The full exception text from ToString, including type, message and stack trace,
                // is passed as detail next to the fixed code and message.
                return
                    UdfUtilities.GetExcelErrorWrapperValue(owner,
                                                             executionOptions,
                                                             ErrOrigin.Exception,
                                                             hints,
                                                             checkAnswer,
                                                             $"{e}");
            }
        }

        /// <summary>
        /// Returns Exact Online REST API reporting scheme code.
        /// </summary>
        public object GetEolRestMainReportingSchemeCode(GlobalState owner,
                                                        ExecutionOptions executionOptions,
                                                        string divisionCode,
                                                        string reportingSchemeCode,
                                                        string executionHint)
        {
            // Unlike the other lookups here, this method rethrows from its catch, so its failures
            // reach the caller as exceptions; only the connection and division checks produce NA
            // values.
            try
            {
                // When optionally provided.

                if (!string.IsNullOrEmpty(reportingSchemeCode))
                {
                    // A supplied code is returned as it stands, before any connection or division
                    // check; for example "ABC" comes back as "ABC" even when nothing is installed.
                    return reportingSchemeCode;
                }

                // Hints are parsed only after the early return because only the NA paths below
                // need them; a parse failure is still caught, enriched and rethrown.
                ExecutionHints hints = ExecutionHints.Parse(owner, executionOptions, executionHint);

                // With no working installation the result is an NA value, not an exception, so a
                // caller can tell a missing connection apart from a division whose scheme cannot
                // be found.
                UdfCheckAnswer connectionCheckAnswer = IsInstalled(owner, executionOptions);

                if (!connectionCheckAnswer.IsSuccess)
                {
                    return
                        UdfUtilities.GetExcelErrorWrapperNA(owner,
                                                            executionOptions,
                                                            NAOrigin.NoModelAndOpenConnection,
                                                            hints,
                                                            connectionCheckAnswer);
                }

                // The division is validated before the division-information lookup, so an invalid
                // code never reaches that lookup.
                if (!IsValidDivisionCode(owner, executionOptions, divisionCode))
                {
                    return
                        UdfUtilities.GetExcelErrorWrapperNA(owner,
                                                            executionOptions,
                                                            NAOrigin.InvalidExactOnlineDivisionSpecification,
                                                            hints,
                                                            null,
                                                            divisionCode);
                }

                // Lookup division main reporting scheme code.

                object result = GetEolRestDivisionInformation(owner,
                                                                             executionOptions,
                                                                             "CODE",
                                                                             divisionCode,
                                                                             0, null, null, null, null, null, null, null,
                                                                             null,
                                                                             false,
                                                                             ResultAggregationMethod.Undefined);

                // A null from the division lookup is treated as a hard failure and thrown; it is
                // not turned into NA like the checks above.
                if (result == null)
                {
                    throw new DraritixSystemException(owner,
                                                       executionOptions,
                                                       "itgenude014",
                                                       $"Reporting scheme code missing for division '{divisionCode}'.");
                }

                // The pattern test both rejects non-string results, such as a boxed number, and
                // binds the string for the checks that follow.
                if (!(result is string reportingSchemeCodeResult))
                {
                    DraritixSystemException e
                        = new DraritixSystemException(owner,
                                                       executionOptions,
                                                       "itgenude021",
                                                       $"Reporting scheme code invalid type for division '{divisionCode}'.");

                    // The runtime type name and the value's text are attached to the exception so
                    // the unexpected result can be identified from logs.
                    string resultType = result.GetType().FullName;

                    e.Data.AddOrKeepUntyped(owner,
                                            executionOptions,
                                            "draritix-get-eol-main-report-scheme-object-type", resultType);


                    e.Data.AddOrKeepUntyped(owner,
                                            executionOptions,
                                            "draritix-get-eol-main-report-scheme-object", $"{result}");


                    // This throw is inside the try block, so the catch below also adds the
                    // division and scheme inputs before rethrowing.
                    throw e;
                }

                // An empty string is rejected as well as null, so every successful return is a
                // non-empty code.
                if (string.IsNullOrEmpty(reportingSchemeCodeResult))
                {
                    throw new DraritixSystemException(owner,
                                                       executionOptions,
                                                       "itgenude033",
                                                       $"Reporting scheme code for division '{divisionCode}' can not be determined.");
                }

                // Only this path and the early return hand back a code; every other exit is an NA
                // value or an exception.
                return reportingSchemeCodeResult;
            }
            catch (Exception e)
            {
                // Both inputs are attached under fixed keys before rethrowing; reportingSchemeCode
                // is always null or empty by this point, because a non-empty value returns before
                // anything inside the try can throw.
                e.Data.AddOrKeepUntyped(owner,
                                        executionOptions,
                                        "draritix-get-eol-main-report-scheme-division",
                                        divisionCode);

                e.Data.AddOrKeepUntyped(owner,
                                        executionOptions,
                                        "draritix-get-eol-main-report-scheme-scheme",
                                        reportingSchemeCode);

                // A bare throw rethrows the same exception object with its original stack trace
                // and the added data entries.
                throw;
            }
        }
        /// <summary>
        /// Returns Exact Online XML administration reporting classification information.
        /// </summary>
        public object GetEolXmlGlAccountCategoryInformation(GlobalState owner,
                                                            ExecutionOptions executionOptions,
                                                            string fieldName,
                                                            string divisionCode,
                                                            string reportingSchemeCode,
                                                            string classificationCode,
                                                            string executionHint,
                                                            bool isNoValueNA,
                                                            ResultAggregationMethod resultAggregationMethod)
        {
            // As in the period lookup, hints are parsed outside the try block so the catch block
            // can build its error value with them.
            ExecutionHints hints = ExecutionHints.Parse(owner, executionOptions, executionHint);

            try
            {
                // Connection and installation are checked before any input validation, so a
                // missing connection wins over any bad argument.
                UdfCheckAnswer connectionCheckAnswer = IsInstalled(owner, executionOptions);

                if (!connectionCheckAnswer.IsSuccess)
                {
                    return
                        UdfUtilities.GetExcelErrorWrapperNA(owner,
                                                            executionOptions,
                                                            NAOrigin.NoModelAndOpenConnection,
                                                            hints,
                                                            connectionCheckAnswer);
                }

                // The category lookup needs a field to return, so an empty field name gives NA
                // before anything else about the query is built.
                if (string.IsNullOrEmpty(fieldName))
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner,
                                                               executionOptions,
                                                               NAOrigin.MissingFieldName,
                                                               hints);
                }

                // The division is validated before the scheme and classification checks, so an
                // invalid division is reported even when the other inputs are also missing.
                if (!IsValidDivisionCode(owner, executionOptions, divisionCode))
                {
                    return
                        UdfUtilities.GetExcelErrorWrapperNA(owner,
                                                            executionOptions,
                                                            NAOrigin.InvalidExactOnlineDivisionSpecification,
                                                            hints,
                                                            null,
                                                            divisionCode);
                }

                // Unlike the year and period in the period lookup, the scheme code is mandatory
                // here; the NA detail has the form "reportingSchemeCode:" followed by the value,
                // which is empty or null.
                if (string.IsNullOrEmpty(reportingSchemeCode))
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner,
                                                               executionOptions,
                                                               NAOrigin.InvalidParameterValue,
                                                               hints,
                                                               null,
                                                               $"reportingSchemeCode:{reportingSchemeCode}");
                }

                // The classification code is mandatory too, because both the unoptimized filter
                // and the dictionary lookup need a key.
                if (string.IsNullOrEmpty(classificationCode))
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner,
                                                               executionOptions,
                                                               NAOrigin.InvalidParameterValue,
                                                               hints,
                                                               null,
                                                               $"classificationCode:{classificationCode}");
                }

                // The categories table is resolved from its logical name the same way as the
                // periods table.
                string tableName = QueryTableSoap("GLAccountCategories");

                // Column metadata is needed both for the code column and for the division row
                // filters added below.
                EntityFieldCollection efc = UdfUtilities.GetEntityFieldsOfTable(owner,
                                                                               executionOptions,
                                                                               null,
                                                                               Data.DataContext.Current.GetConnectionManager(owner, executionOptions),
                                                                               tableName,
                                                                               null);

                // Without metadata the code column cannot be resolved, so the method returns NA
                // here instead of failing on the indexer.
                if (efc == null)
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner,
                                                               executionOptions,
                                                               NAOrigin.MissingEntityFields,
                                                               hints);
                }

                // The code column is used in one of two ways: as an equality filter in the
                // unoptimized path, or as a second selected column in the preload path.
                DatabaseColumn classificationCodeDatabaseColumn = efc["CODE_ATTR"];

                // A new query object is created for each call, so the preload's extra select
                // column never leaks into another lookup.
                QueryObject queryObject = new QueryObject();

                // The field name is checked before it is used as the first select column, which
                // the preload path later reads at index 0.
                UdfUtilities.CheckFieldName(owner,
                                            executionOptions,
                                            fieldName);

                // The requested field is the first selected column; the preload path relies on it
                // staying at index 0 of each row.
                queryObject.SelectFields
                    = new DatabaseColumnList
                    {
                        new DatabaseColumn(owner,
                                           executionOptions,
                                           fieldName)
                    };

                // The scheme filter is applied before the two paths split, so a preloaded
                // dictionary only ever holds one scheme's rows; that is why the scheme code is
                // part of the fingerprint below.
                AddEqualsFilter(owner,
                                                            executionOptions,
                                                            queryObject,
                                                            ReportingSchemeCodeColumn,
                                                            reportingSchemeCode);

                // The split runs before either path, so the fingerprint and both queries use the
                // same provider name and adjusted division code.
                string providerName = SplitPartitionAndProvider(owner,
                                                                executionOptions,
                                                                ref divisionCode);

                // Division row filters are added here, before the branch, so both the preload
                // query and the single-code query are limited to the division.
                AddDivisionRowFilters(owner,
                                              executionOptions,
                                              divisionCode,
                                              efc,
                                              queryObject);

                // Optimization when retrieving all reporting scheme members.
                if (EOL_USE_LOOKUP_OPTIMIZATIONS
                    && resultAggregationMethod == ResultAggregationMethod.Undefined)
                {
                    // The fingerprint covers every input that shapes the preload query except
                    // classificationCode, so one cached dictionary answers every classification
                    // code. For example, calls for codes "A" and "B" with the same field,
                    // provider, division, scheme and isNoValueNA share one entry and one query.
                    string fingerprint = UdfUtilities.GetFingerprint(owner,
                                                                     executionOptions,
                                                                     "GetEolXmlGlAccountCategoryInformationoptimization",
                                                                     fieldName,
                                                                     providerName,
                                                                     divisionCode,
                                                                     reportingSchemeCode,
                                                                     isNoValueNA);

                    // When cache reads are disabled the lookup is skipped and the table is queried
                    // again, yet the result is still stored below.
                    StorageEntry<UdfFunctionRowsCacheEntryValue> entry =
                        !UdfHub.IsCacheReadEnabled
                            ? null
                            : UdfFunctionRowsCache.Current.LookupEntry(fingerprint);

                    object result;

                    if (entry != null)
                    {
                        // A cache hit holds whatever an earlier miss stored: the code-keyed
                        // dictionary, or null when the query result had an unexpected shape.
                        result = entry.Value.ReturnValue;
                    }
                    else
                    {
                        // An info-level trace marks each cache miss, so the logs show how often
                        // the full table is reloaded.
                        DraritixTrace.WriteLine(owner,
                                                 executionOptions,
                                                 "Preload lookup table for GetEolXmlGlAccountCategoryInformation.",
                                                 "itgenude058",
                                                 loggingLevel: LoggingLevel.Info);

                        // The code column is appended after the requested field, so each returned
                        // row has the field value at index 0 and the classification code at index
                        // 1; the key-building loop depends on this order.
                        queryObject.SelectFields.Add(classificationCodeDatabaseColumn);

                        // The caller asked for no aggregation, but the internal query passes
                        // FirstNotNA explicitly; the returned pair gives both the shaped result
                        // and the raw result set.
                        var internalResult =
                            UdfUtilities.GetResultsWithResultSet(owner,
                                                                 executionOptions,
                                                                 providerName,
                                                                 efc,
                                                                 queryObject,
                                                                 isNoValueNA,
                                                                 ResultAggregationMethod.FirstNotNA,
                                                                 hints,
                                                                 fieldName);

                        // Item1 is the shaped result; the raw result set is used only to check
                        // whether the query returned any data.
                        result = internalResult.Item1;

                        // When the query returned no data, the raw result is handed back without a
                        // cache entry, so the next call with the same fingerprint queries again.
                        if (internalResult.ResultSet?.Data == null)
                        {
                            return result;
                        }

                        // Only a list of sparse-array rows is turned into a lookup; the capacity
                        // is the row count, which is the upper limit on distinct codes.
                        if (result is List<ISparseArray> resultSet)
                        {
                            Dictionary<string, List<ISparseArray>> lookup = new Dictionary<string, List<ISparseArray>>(resultSet.Count);

                            foreach (ISparseArray sparseArray in resultSet)
                            {
                                // The key is the code column converted to text, so codes of any
                                // stored type are matched against the string argument.
                                String key
                                    = DataBasicUtility.ConvertToString(owner,
                                                                       executionOptions,
                                                                       sparseArray[1]);

                                // Rows with the same code are grouped in query order. For example,
                                // rows ("Revenue","8000") and ("Other","8000") give lookup["8000"]
                                // = [Revenue row, Other row], and the answer later comes from the
                                // first row.
                                if (!lookup.TryGetValue(key,
                                                        out List<ISparseArray> valueList))
                                {
                                    valueList = new List<ISparseArray>(1);
                                }

                                valueList.Add(sparseArray);

                                // Writing the list back is needed only for a new key; for an
                                // existing key it stores the same list again.
                                lookup[key] = valueList;
                            }

                            result = lookup;
                        }
                        else
                        {
                            // Any other result shape is cached as null, so later calls with this
                            // fingerprint return null until the cache entry is gone.
                            result = null;
                        }

                        // The fingerprint is stored inside the entry value as well as used as the
                        // storage key.
                        UdfFunctionRowsCacheEntryValue entryValue
                            = new UdfFunctionRowsCacheEntryValue(fingerprint,
                                                                 result);

                        // The entry's size estimate comes from the value itself, so the cache can
                        // account for a large preloaded table.
                        var newEntry
                            = new StorageEntry<UdfFunctionRowsCacheEntryValue>(entryValue,
                                                                               null,
                                                                               entryValue.GetEstimatedSizeBytes());

                        // The entry is stored under the fingerprint even when cache reads are
                        // disabled, so it is in place once reads are enabled again.
                        UdfFunctionRowsCache.Current.Store(owner,
                                                           executionOptions,
                                                           fingerprint,
                                                           newEntry);
                    }

                    // The null check is redundant next to the type test, since a null never
                    // matches a type pattern; null and non-dictionary results take the else
                    // branch.
                    if (result != null
                        && result is Dictionary<string, List<ISparseArray>> resultD)
                    {
                        object returnValue = null;

                        // The dictionary uses the default string comparer, so the match is exact
                        // and case-sensitive; "8000" does not match "08000". A code missing from
                        // the table gives null here whatever isNoValueNA is.
                        if (resultD.TryGetValue(classificationCode, out List<ISparseArray> valueList)
                            && valueList.Any())
                        {
                            // The first grouped row wins, and index 0 is the requested field.
                            returnValue =valueList[0][0];
                        }

                        return returnValue;
                    }
                    else
                    {
                        // A null or non-dictionary result is returned as it stands.
                        return result;
                    }
                }

                // No optimization.

                queryObject.AddFilter(owner,
                                      executionOptions,
                                      classificationCodeDatabaseColumn,
                                      CompareOperator.Equals,
                                      classificationCode);

                // Only the unoptimized path switches to the disk-cache options for categories; the
                // preload query above runs with the caller's options.
                ExecutionOptions queryExecutionOptions = GetExecutionOptionsGlAccountCategories(owner, executionOptions);

                // With an aggregation method given, or optimizations off, a single filtered query
                // answers the call, and the requested method combines the matching rows.
                return
                    UdfUtilities.GetResults(owner,
                                            queryExecutionOptions,
                                            providerName,
                                            efc,
                                            queryObject,
                                            isNoValueNA,
                                            resultAggregationMethod,
                                            hints,
                                            fieldName);
            }
            catch (Exception e)
            {
                // Add our own error information.

                e.Data.AddOrKeepUntyped(owner,
                                        executionOptions,
                                        "draritix-get-eol-gl-account-category-field",
                                        fieldName);

                // The division recorded here may be the value adjusted by
                // SplitPartitionAndProvider, since the split runs early in the try block.
                e.Data.AddOrKeepUntyped(owner,
                                        executionOptions,
                                        "draritix-get-eol-gl-account-category-division",
                                        divisionCode);

                // Scheme and classification codes are attached so a failed lookup can be traced to
                // its exact inputs.
                e.Data.AddOrKeepUntyped(owner,
                                        executionOptions,
                                        "draritix-get-eol-gl-account-category-reporting-scheme-code",
                                        reportingSchemeCode);

                e.Data.AddOrKeepUntyped(owner,
                                        executionOptions,
                                        "draritix-get-eol-gl-account-category-classification-code",
                                        classificationCode);

                // As in the period lookup, the exception is handled and then returned as an error
                // value instead of being rethrown.
                UdfUtilities.HandleUdfException(owner,
                                                executionOptions,
                                                e);

                // This error code tells a failure in the category lookup apart from the other two
                // lookups that return error values.
                UdfCheckAnswer checkAnswer =
                    new UdfCheckAnswer(false,
                                       "itgenuck044",
                                       "Error on execution.");

                // The exception text is passed as detail beside the fixed code and message.
                return
                    UdfUtilities.GetExcelErrorWrapperValue(owner,
                                                             executionOptions,
                                                             ErrOrigin.Exception,
                                                             hints,
                                                             checkAnswer,
                                                             $"{e}");
            }
        }

        /// <summary>
        /// Returns Exact Online XML administration gl account information.
        /// </summary>
        public object GetEolXmlGlAccountInformation(GlobalState owner,
                                                    ExecutionOptions executionOptions,
                                                    string fieldName,
                                                    string divisionCode,
                                                    string glAccountCode,
                                                    string executionHint,
                                                    bool isNoValueNA,
                                                    ResultAggregationMethod resultAggregationMethod)
        {
            // Hints are parsed outside the try block, as in the other lookups that return error
            // values.
            ExecutionHints hints = ExecutionHints.Parse(owner, executionOptions, executionHint);

            try
            {
                // The connection check comes first, so no metadata lookup or query runs without an
                // installation.
                UdfCheckAnswer connectionCheckAnswer = IsInstalled(owner, executionOptions);

                if (!connectionCheckAnswer.IsSuccess)
                {
                    return
                        UdfUtilities.GetExcelErrorWrapperNA(owner,
                                                            executionOptions,
                                                            NAOrigin.NoModelAndOpenConnection,
                                                            hints,
                                                            connectionCheckAnswer);
                }

                // An empty field name gives NA, because there would be no column to return.
                if (string.IsNullOrEmpty(fieldName))
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner,
                                                               executionOptions,
                                                               NAOrigin.MissingFieldName,
                                                               hints);
                }

                // The division is checked before the account code, so an invalid division is
                // reported first.
                if (!IsValidDivisionCode(owner, executionOptions, divisionCode))
                {
                    return
                        UdfUtilities.GetExcelErrorWrapperNA(owner,
                                                            executionOptions,
                                                            NAOrigin.InvalidExactOnlineDivisionSpecification,
                                                            hints,
                                                            null,
                                                            divisionCode);
                }

                // The account code is mandatory; the NA detail has the form "glAccountCode:"
                // followed by the empty or null value.
                if (string.IsNullOrEmpty(glAccountCode))
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner,
                                                               executionOptions,
                                                               NAOrigin.InvalidParameterValue,
                                                               hints,
                                                               null,
                                                               $"glAccountCode:{glAccountCode}");
                }

                // The accounts table is resolved from its logical name the same way as the other
                // tables.
                string tableName = QueryTableSoap("GLAccounts");

                EntityFieldCollection efc = UdfUtilities.GetEntityFieldsOfTable(owner,
                                                                               executionOptions,
                                                                               null,
                                                                               Data.DataContext.Current.GetConnectionManager(owner, executionOptions),
                                                                               tableName,
                                                                               null);

                // Missing metadata gives NA before the code column indexer is used.
                if (efc == null)
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner,
                                                               executionOptions,
                                                               NAOrigin.MissingEntityFields,
                                                               hints);
                }

                // As in the category lookup, this column becomes either the equality filter or the
                // second selected column.
                DatabaseColumn codeDatabaseColumn = efc["CODE_ATTR"];

                QueryObject queryObject = new QueryObject();

                // Unlike the category lookup, the disk-cache options are built before the branch,
                // and the preload query uses them too.
                var queryExecutionOptions = GetExecutionOptionsGlAccounts(owner, executionOptions);

                // The field is checked before it becomes the first select column, which the
                // preload path reads at index 0.
                UdfUtilities.CheckFieldName(owner,
                                            executionOptions,
                                            fieldName);

                // The requested field sits at index 0 of each row, which the preload path relies
                // on.
                queryObject.SelectFields
                    = new DatabaseColumnList
                    {
                        new DatabaseColumn(owner,
                                           executionOptions,
                                           fieldName)
                    };

                // Optimization when retrieving all accounts.
                if (EOL_USE_LOOKUP_OPTIMIZATIONS
                    && resultAggregationMethod == ResultAggregationMethod.Undefined)
                {
                    // In this method the split happens inside the optimization branch; the
                    // unoptimized path below calls it again, but only one of the two runs per
                    // call, because this branch always returns.
                    string providerName = SplitPartitionAndProvider(owner,
                                                                    executionOptions,
                                                                    ref divisionCode);

                    // The fingerprint leaves out glAccountCode, so one cached dictionary answers
                    // every account code for the same field, provider, division and isNoValueNA
                    // setting.
                    string fingerprint = UdfUtilities.GetFingerprint(owner,
                                                                     executionOptions,
                                                                     "GetEolXmlGlAccountInformationoptimization",
                                                                     fieldName,
                                                                     providerName,
                                                                     divisionCode,
                                                                     isNoValueNA);

                    // Disabled cache reads force a fresh query, but the store below still runs.
                    StorageEntry<UdfFunctionRowsCacheEntryValue> entry =
                        !UdfHub.IsCacheReadEnabled
                            ? null
                            : UdfFunctionRowsCache.Current.LookupEntry(fingerprint);

                    object result;

                    if (entry != null)
                    {
                        // A hit holds either the code-keyed dictionary or null from an earlier
                        // unexpected result shape.
                        result = entry.Value.ReturnValue;
                    }
                    else
                    {
                        // An info-level trace marks each full reload of the accounts table.
                        DraritixTrace.WriteLine(owner,
                                                 executionOptions,
                                                 "Preload lookup table for GetEolXmlGlAccountInformation.",
                                                 "itgenude059",
                                                 loggingLevel: LoggingLevel.Info);

                        // Division filters are added only on a cache miss, because the query
                        // object is used only when the table is actually loaded.
                        AddDivisionRowFilters(owner,
                                                      executionOptions,
                                                      divisionCode,
                                                      efc,
                                                      queryObject);

                        // The code column becomes index 1 of each row and is used as the
                        // dictionary key below.
                        queryObject.SelectFields.Add(codeDatabaseColumn);

                        // The preload passes FirstNotNA explicitly and runs with the disk-cache
                        // options built for accounts.
                        var internalResult =
                            UdfUtilities.GetResultsWithResultSet(owner,
                                                                 queryExecutionOptions,
                                                                 providerName,
                                                                 efc,
                                                                 queryObject,
                                                                 isNoValueNA,
                                                                 ResultAggregationMethod.FirstNotNA,
                                                                 hints,
                                                                 fieldName);

                        // Item1 is the shaped result; the raw result set only shows whether any
                        // data came back.
                        result = internalResult.Item1;

                        // No data means no cache entry, so the table is queried again on the next
                        // call.
                        if (internalResult.ResultSet?.Data == null)
                        {
                            return result;
                        }

                        // Only a list of sparse-array rows is indexed; the row count sets the
                        // dictionary's initial capacity.
                        if (result is List<ISparseArray> resultSet)
                        {
                            Dictionary<string, List<ISparseArray>> lookup = new Dictionary<string, List<ISparseArray>>(resultSet.Count);

                            foreach (ISparseArray sparseArray in resultSet)
                            {
                                // Account codes are converted to text so they can be matched
                                // against the string argument.
                                String key
                                    = DataBasicUtility.ConvertToString(owner,
                                                                       executionOptions,
                                                                       sparseArray[1]);

                                // Duplicate codes collect their rows in query order, and the first
                                // row supplies the answer.
                                if (!lookup.TryGetValue(key,
                                                        out List<ISparseArray> valueList))
                                {
                                    valueList = new List<ISparseArray>(1);
                                }

                                valueList.Add(sparseArray);

                                lookup[key] = valueList;
                            }

                            result = lookup;
                        }
                        else
                        {
                            // Any other result shape is cached as null, and later calls with this
                            // fingerprint return null.
                            result = null;
                        }

                        // The value keeps its fingerprint, and its size estimate is used for the
                        // storage entry.
                        UdfFunctionRowsCacheEntryValue entryValue
                            = new UdfFunctionRowsCacheEntryValue(fingerprint,
                                                                 result);

                        var newEntry
                            = new StorageEntry<UdfFunctionRowsCacheEntryValue>(entryValue,
                                                                               null,
                                                                               entryValue.GetEstimatedSizeBytes());

                        // The entry is stored even when cache reads are off, so it is in place
                        // once reads are enabled.
                        UdfFunctionRowsCache.Current.Store(owner,
                                                           executionOptions,
                                                           fingerprint,
                                                           newEntry);
                    }

                    // A dictionary result is searched for the account code; any other value,
                    // including null, goes to the else branch.
                    if (result != null
                        && result is Dictionary<string, List<ISparseArray>> resultD)
                    {
                        object returnValue = null;

                        // The match is exact and case-sensitive because the dictionary uses the
                        // default string comparer; an unknown code gives null, not NA.
                        if (resultD.TryGetValue(glAccountCode, out List<ISparseArray> valueList)
                            && valueList.Any())
                        {
                            // The requested field of the first row with that code is returned.
                            returnValue = valueList[0][0];
                        }

                        return returnValue;
                    }
                    else
                    {
                        // A null or non-dictionary result is returned as it stands.
                        return result;
                    }
                }

                // No optimization.

                queryObject.AddFilter(owner,
                                      executionOptions,
                                      codeDatabaseColumn,
                                      CompareOperator.Equals,
                                      glAccountCode);

                // The split runs only on this unoptimized path; its provider name and adjusted
                // division code feed the row filters and the query.
                string providerNameNonOptimization = SplitPartitionAndProvider(owner,
                                                                               executionOptions,
                                                                               ref divisionCode);


                // Division filters are added after the account-code filter but before execution;
                // the order of filters does not change which rows match.
                AddDivisionRowFilters(owner,
                                              executionOptions,
                                              divisionCode,
                                              efc,
                                              queryObject);

                // The single-code query uses the disk-cache options for accounts and applies the
                // caller's aggregation method.
                return
                    UdfUtilities.GetResults(owner,
                                            queryExecutionOptions,
                                            providerNameNonOptimization,
                                            efc,
                                            queryObject,
                                            isNoValueNA,
                                            resultAggregationMethod,
                                            hints,
                                            fieldName);
            }
            catch (Exception e)
            {
                // Unlike the other two lookups that return error values, this catch adds none of
                // the inputs to the exception data before handling it.
                UdfUtilities.HandleUdfException(owner,
                                                executionOptions,
                                                e);

                // A fixed error code marks the account lookup as the source of the failure.
                UdfCheckAnswer checkAnswer =
                    new UdfCheckAnswer(false,
                                       "itgenuck045",
                                       "Error on execution.");

                // The full exception text is passed as detail, and the caller receives an error
                // value.
                return
                    UdfUtilities.GetExcelErrorWrapperValue(owner,
                                                             executionOptions,
                                                             ErrOrigin.Exception,
                                                             hints,
                                                             checkAnswer,
                                                             $"{e}");
            }
        }

        /// <summary>
        /// Returns execution options for retrieving GL Accounts properly timed for caching.
        /// </summary>
        private ExecutionOptions GetExecutionOptionsGlAccounts(GlobalState owner,
                                                               ExecutionOptions executionOptions)
        {
            // Without caller options, a fresh set is built with no assembly and IPv6 address
            // lookup not excluded. Otherwise the flags are set on the object returned by Clone,
            // not on executionOptions itself.
            ExecutionOptions queryExecutionOptions =
                executionOptions == null
                    ? ProducerExecutionOptions
                          .GetExecutionOptions(owner,
                                               executionOptions,
                                               assembly: null,
                                               excludeIpV6AddressLookup: false,
                                               callerMemberName: $"GetExecutionOptionsGlAccounts")
                    : executionOptions.Clone(owner,
                                             executionOptions,
                                             "GetExecutionOptionsGlAccounts");

            // Disk-cache retrieval is switched on so repeated account queries can be served from
            // the disk cache.
            queryExecutionOptions.RetrieveFromDiskCache = true;
            // Cached account results are accepted up to the accounts-specific age in seconds.
            queryExecutionOptions.RetrieveFromDiskCacheMaxAgeSec = EOL_CACHE_MAX_AGE_SEC_GL_ACCOUNTS;

            return queryExecutionOptions;
        }
        /// <summary>
        /// Returns execution options for retrieving GL Account Categories properly timed for caching.
        /// </summary>
        private ExecutionOptions GetExecutionOptionsGlAccountCategories(GlobalState owner,
                                                                        ExecutionOptions executionOptions)
        {
            // Builds fresh options when the caller passes none; otherwise the flags are set on the
            // Clone result, not on the caller's instance.
            ExecutionOptions queryExecutionOptions =
                executionOptions == null
                    ? ProducerExecutionOptions
                          .GetExecutionOptions(owner,
                                               executionOptions,
                                               assembly: null,
                                               excludeIpV6AddressLookup: false,
                                               callerMemberName: $"GetExecutionOptionsGlAccountCategories")
                    : executionOptions.Clone(owner,
                                             executionOptions,
                                             "GetExecutionOptionsGlAccountCategories");

            // Disk-cache retrieval is enabled for category queries; only the unoptimized category
            // path uses these options.
            queryExecutionOptions.RetrieveFromDiskCache = true;
            // The maximum age for categories comes from its own constant, so categories and
            // accounts can use different limits.
            queryExecutionOptions.RetrieveFromDiskCacheMaxAgeSec = EOL_CACHE_MAX_AGE_SEC_GL_ACCOUNT_CATEGORIES;

            return queryExecutionOptions;
        }
        /// <summary>
        /// Returns execution options for retrieving GL Classification Member Classifications properly timed for caching.
        /// </summary>
        private ExecutionOptions GetExecutionOptionsGlClassificationMemberClassifications(GlobalState owner,
                                                               ExecutionOptions executionOptions)
        {
            // Same pattern as the two helpers above, with its own caller member name to tell these
            // options apart.
            ExecutionOptions queryExecutionOptions =
                executionOptions == null
                    ? ProducerExecutionOptions
                          .GetExecutionOptions(owner,
                                               executionOptions,
                                               assembly: null,
                                               excludeIpV6AddressLookup: false,
                                               callerMemberName: $"GetExecutionOptionsGlClassificationMemberClassifications")
                    : executionOptions.Clone(owner,
                                             executionOptions,
                                             "GetExecutionOptionsGlClassificationMemberClassifications");

            // Disk-cache retrieval is switched on for member classification queries.
            queryExecutionOptions.RetrieveFromDiskCache = true;
            // Member classifications use their own maximum age constant in seconds.
            queryExecutionOptions.RetrieveFromDiskCacheMaxAgeSec = EOL_CACHE_MAX_AGE_SEC_GL_MEMBER_CLASSIFICATIONS;

            return queryExecutionOptions;
        }
        /// <summary>
        /// Returns execution options for retrieving GL Classification Member Accounts properly timed for caching.
        /// </summary>
        private ExecutionOptions GetExecutionOptionsGlClassificationMemberAccounts(GlobalState owner,
                                                               ExecutionOptions executionOptions)
        {
            // Same pattern again: fresh options when none are given, otherwise a Clone of the
            // caller's options.
            ExecutionOptions queryExecutionOptions =
                executionOptions == null
                    ? ProducerExecutionOptions
                          .GetExecutionOptions(owner,
                                               executionOptions,
                                               assembly: null,
                                               excludeIpV6AddressLookup: false,
                                               callerMemberName: $"GetExecutionOptionsGlClassificationMemberAccounts")
                    : executionOptions.Clone(owner,
                                             executionOptions,
                                             "GetExecutionOptionsGlClassificationMemberAccounts");

            // Disk-cache retrieval is switched on for member account queries.
            queryExecutionOptions.RetrieveFromDiskCache = true;
            // Member accounts get their own maximum cache age, separate from the account and
            // classification limits.
            queryExecutionOptions.RetrieveFromDiskCacheMaxAgeSec = EOL_CACHE_MAX_AGE_SEC_GL_MEMBER_ACCOUNTS;

            return queryExecutionOptions;
        }
    }
}
