/*
 * Defines an Excel worksheet function that returns a field, usually an amount, from the Exact
 * Online cost-unit and cost-centre balance line tables, filtered by division, reporting year, GL
 * account, classification, balance type and account type. It first checks the installation and the
 * arguments in turn; each failed check returns an N/A wrapper instead of throwing. It then picks
 * one of two query paths. The lookup path preloads every balance row for a division and year into
 * a shared rows cache, grouped by GL account, and sums the matching rows in memory. The other path
 * adds all filters to one query and lets the common result routine aggregate. Any exception is
 * enriched with the call's arguments and returned as an Excel value error.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;



namespace Draritix.Producer.Control
{
    /// <summary>
    ///   User defined functions for Microsoft Excel to retrieve information from Exact Online.
    /// </summary>
    public partial class UdfExactOnline: UdfBase
    {
        /// <summary>
        /// Returns the requested field value, a summed double from the lookup path, an N/A or value
        /// error wrapper, or whatever UdfUtilities.GetResults yields. A null cost centre or cost
        /// unit code adds no filter for that column, while an empty string matches only rows where
        /// that column is null or empty.
        /// </summary>
        public object GetEolXmlCostUnitCostCentreBalanceLineInformation
            ( GlobalState          owner,
              ExecutionOptions     executionOptions,
              string               fieldName,
              string               divisionCode,
              string               costUnitCode,
              string               costCentreCode,
              long                 reportingYear,
              string               glAccountCode,
              string               glAccountType,
              string               glAccountBalanceType,
              string               reportingSchemeCode,
              string               classificationCode,
              bool                 afterEntry,
              long                 classificationLevelsIncluded,
              string               executionHint,
              bool                 isNoValueNA,
              ResultAggregationMethod resultAggregationMethod)
        {
            // Parsed before the try block so the error wrappers in the catch handler can use the
            // same effective hints as the normal returns.
            ExecutionHints executionHintEffective = ExecutionHints.Parse(owner, executionOptions, executionHint);

            try
            {
                // The checks run in a fixed order: installation and open connection, field name,
                // division, year, classification levels. The first one that fails decides which
                // N/A origin the cell shows.
                UdfCheckAnswer connectionCheck = IsInstalled(owner, executionOptions);

                if (!connectionCheck.IsSuccess)
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.NoModelAndOpenConnection, executionHintEffective, connectionCheck, null);
                }

                if (string.IsNullOrEmpty(fieldName))
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingFieldName, executionHintEffective, null, null);
                }

                if (!IsValidDivisionCode(owner, executionOptions, divisionCode))
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.InvalidExactOnlineDivisionSpecification, executionHintEffective, null, divisionCode);
                }

                // The year is checked before the zero test further down. A reporting year of 0 is
                // therefore only used below if IsDocumentYearValidEolSoap accepts it.
                if (!IsDocumentYearValidEolSoap(reportingYear))
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.InvalidExactOnlineYear, executionHintEffective, null, reportingYear);
                }

                if (!IsValidClassificationLevelsIncluded(classificationLevelsIncluded))
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.InvalidExactOnlineClassificationLevelsIncluded, executionHintEffective, null, classificationLevelsIncluded);
                }

                string objectName;

                // afterEntry selects the BalanceLinesCostAnalysis table. Otherwise the Processed
                // variant is used. Both paths below and the cache key work against the table
                // chosen here.
                if (afterEntry)
                {
                    objectName = QueryTableSoap("BalanceLinesCostAnalysis");
                }
                else
                {
                    objectName = QueryTableSoap("BalanceLinesCostAnalysisProcessed");
                }

                // When no entity fields can be found for the table, every query step is skipped
                // and the method returns the MissingEntityFields N/A at the end.
                EntityFieldCollection blcEntityFields
                                      = UdfUtilities.GetEntityFieldsOfTable
                                        ( owner, executionOptions,
                                                  null,
                                                  DataContext.Current.GetConnectionManager(owner, executionOptions),
                                                  objectName,
                                                    null
                                        );

                if (blcEntityFields != null)
                {
                    // The columns are looked up by their physical attribute names in the chosen
                    // table. They are used both as filter targets and, on the lookup path, as
                    // extra select fields.
                    DatabaseColumn glAccountCodeColumn        = blcEntityFields["COSTCENTER_COSTANALYSIS_YEAR_YEARS_BALANCE_CODE_ATTR"];
                    DatabaseColumn costUnitCodeColumn         = blcEntityFields["CODE_ATTR"];
                    DatabaseColumn costCentreCodeColumn       = blcEntityFields["COSTCENTER_CODE_ATTR"];
                    DatabaseColumn balanceColumn              = blcEntityFields["COSTCENTER_COSTANALYSIS_YEAR_YEARS_BALANCE_BALANCETYPE_ATTR"];
                    DatabaseColumn reportingYearColumn        = blcEntityFields["COSTCENTER_COSTANALYSIS_YEAR_REPORTINGYEAR_ATTR"];
                    DatabaseColumn previousYearOffsetColumn   = blcEntityFields["prevyears"];

                    // Execute.

                    QueryObject glAccountBalancesQuery = new QueryObject();

                    // The field name is validated before it becomes a column, so an invalid name
                    // fails into the catch handler rather than into the query.
                    UdfUtilities.CheckFieldName(owner, executionOptions, fieldName);

                    // The requested field is always the first select field. On the lookup path it
                    // therefore sits at index 0 of every row, and that index is what gets summed.
                    glAccountBalancesQuery.SelectFields
                                           = new DatabaseColumnList
                                             { new DatabaseColumn
                                                   ( owner, executionOptions,
                                                     fieldName
                                                   )
                                             };

                    // The cached lookup runs only when the constant EOL_USE_LOOKUP_OPTIMIZATIONS
                    // is on, aggregation is Sum, no balance type or account type is given, and
                    // exactly one of GL account code and classification code is given. For
                    // example, glAccountCode "8000" with no classification takes this path, but
                    // giving both "8000" and a classification falls through to the direct query.
                    if (EOL_USE_LOOKUP_OPTIMIZATIONS

                        && (string.IsNullOrEmpty(glAccountBalanceType)

                            && resultAggregationMethod == ResultAggregationMethod.Sum

                            && string.IsNullOrEmpty(glAccountType)
                            && ((!string.IsNullOrEmpty(glAccountCode)
                                 && string.IsNullOrEmpty(classificationCode)
                                )
                                ||
                                (!string.IsNullOrEmpty(classificationCode)
                                 && string.IsNullOrEmpty(glAccountCode)
                                )
                               )
                        )
                       )
                    {
                        // May rewrite divisionCode through the ref argument. The cache key, the
                        // division filters and the classification lookup below all see the value
                        // as returned here.
                        string objectPartitionCode = SplitPartitionAndProvider(owner, executionOptions, ref divisionCode);

                        // The key leaves out GL account, classification, cost centre and cost
                        // unit. One preloaded table per table, field, partition, division, year
                        // and N/A flag therefore serves all cells that differ only in those
                        // filters, which are applied in memory afterwards.
                        string cacheKey = UdfUtilities.GetFingerprint(owner, executionOptions, "GetEolXmlCostUnitCostCentreBalanceLineInformationoptimization", objectName, fieldName, objectPartitionCode, divisionCode, reportingYear, isNoValueNA);

                        // When cache reading is disabled, storageEntry stays null. Every call then
                        // runs the preload query and stores a fresh entry.
                        StorageEntry<UdfFunctionRowsCacheEntryValue> storageEntry = UdfHub.IsCacheReadEnabled ? UdfFunctionRowsCache.Current.LookupEntry(cacheKey)
                                                                                                     : null;

                        object result;

                        // A hit returns the stored value unchanged. This is either the grouping
                        // dictionary or null when the preload produced no sparse-array list.
                        if (storageEntry != null)
                        {
                            result = storageEntry.Value.ReturnValue;
                        }
                        else
                        {
                            DraritixTrace.WriteLine
                                ( owner, executionOptions,
                                  "Preload lookup table for GetEolXmlCostUnitCostCentreBalanceLineInformation.",
                                  "itgenude056",
                                  loggingLevel: LoggingLevel.Debug
                                );

                            // Only division and year filters go on the preload query, so it
                            // fetches every GL account, cost centre and cost unit of that division
                            // and year.
                            AddDivisionRowFilters(owner, executionOptions, divisionCode, blcEntityFields, glAccountBalancesQuery);

                            // A non-zero year filters on that year with a prevyears offset of 0.
                            // Year 0 instead filters only on a prevyears value of 5, without a
                            // year condition.
                            if (reportingYear != 0)
                            {
                                glAccountBalancesQuery.AddFilter
                                    ( owner, executionOptions,
                                      reportingYearColumn,
                                      CompareOperator.Equals,
                                      reportingYear
                                    );

                                glAccountBalancesQuery.AddFilter
                                    ( owner, executionOptions,
                                      previousYearOffsetColumn,
                                      CompareOperator.Equals,
                                      0
                                    );
                            }
                            else
                            {
                                glAccountBalancesQuery.AddFilter
                                    ( owner, executionOptions,
                                      previousYearOffsetColumn,
                                      CompareOperator.Equals,
                                      5
                                    );
                            }

                            // Added after the requested field, so in each result row index 1 holds
                            // the GL account code, index 2 the cost centre code and index 3 the
                            // cost unit code. The grouping and the matching below rely on this
                            // order.
                            glAccountBalancesQuery.SelectFields.Add(glAccountCodeColumn);
                            glAccountBalancesQuery.SelectFields.Add(costCentreCodeColumn);
                            glAccountBalancesQuery.SelectFields.Add(costUnitCodeColumn);

                            (object queryResult, ResultSet resultSet) = 
                                UdfUtilities.GetResultsWithResultSet
                                    (owner, executionOptions,
                                     objectPartitionCode,
                                     blcEntityFields,
                                     glAccountBalancesQuery,
                                     isNoValueNA,
                                     ResultAggregationMethod.Unspecified,        // Because it could contain multiple rows, so we need to manual summarize.
                                     executionHintEffective,
                                     fieldName
                                    );

                            // The result is requested with Unspecified aggregation so that the
                            // individual rows come back. Summing happens manually below, after the
                            // in-memory filters.
                            result = queryResult;

                            // Without result data, the query's own result, such as an N/A wrapper,
                            // is returned directly and nothing is cached, so the next call queries
                            // again.
                            if (resultSet?.Data == null)
                            {
                                return result;
                            }

                            // Groups the rows by GL account code so that a call can reach the rows
                            // of one account by key. For example, rows with accounts 8000, 8000
                            // and 8100 give two keys, 8000 with two rows and 8100 with one.
                            if (result is List<ISparseArray> resultAsSparseArrayList)
                            {
                                Dictionary<string, List<ISparseArray>> rowsPerGlAccount = new Dictionary<string, List<ISparseArray>>(resultAsSparseArrayList.Count);

                                foreach (ISparseArray resultElement in resultAsSparseArrayList)
                                {
                                    string glAccountInRow = DataBasicUtility.ConvertToString(owner, executionOptions, resultElement[1]);

                                    // A missing key gets a new one-element list. The assignment
                                    // below stores it, and for an existing key it simply writes
                                    // back the same list.
                                    if (!rowsPerGlAccount.TryGetValue(glAccountInRow, out List<ISparseArray> glAccountRows))
                                    {
                                        glAccountRows = new List<ISparseArray>(1);
                                    }

                                    glAccountRows.Add(resultElement);
                                    rowsPerGlAccount[glAccountInRow] = glAccountRows;
                                }

                                result = rowsPerGlAccount;
                            } else
                            {
                                // Any other result shape is cached as null, so later hits and this
                                // call both return null from the end of the lookup block.
                                result = null;
                            }

                            // The estimated size of the entry is passed into the storage entry,
                            // presumably so the rows cache can account for memory when storing it.
                            UdfFunctionRowsCacheEntryValue resultCacheEntry
                                = new UdfFunctionRowsCacheEntryValue
                                     ( cacheKey,
                                       result
                                     );

                            StorageEntry<UdfFunctionRowsCacheEntryValue> storageEntryNew = new StorageEntry<UdfFunctionRowsCacheEntryValue>
                                 ( resultCacheEntry,
                                   null,
                                   resultCacheEntry.GetEstimatedSizeBytes()
                                 );

                            UdfFunctionRowsCache.Current.Store
                                    ( owner, executionOptions,
                                      cacheKey,
                                      storageEntryNew
                                    );
                        }

                        // Reached for both a fresh preload and a cache hit. A null or
                        // non-dictionary result skips the summing and is returned as is.
                        if (result is Dictionary<string, List<ISparseArray>> rowsPerGlAccountCached)
                        {
                            double                         sum              = 0;
                            List<ISparseArray>             relevantRows;
                            HashSet<string>                relevantGlAccounts;

                            // A classification is turned into the set of GL account codes it
                            // covers. The filter group it also produces is not needed here,
                            // because the rows are already grouped by account.
                            if (!string.IsNullOrEmpty(classificationCode))
                            {
                                GetEolXmlFilterGroupForClassification(owner, executionOptions,
                                                                      divisionCode, reportingSchemeCode,
                                                                      classificationCode,
                                                                      glAccountCodeColumn,
                                                                      classificationLevelsIncluded,
                                                                      null,
                                                                      out FilterGroup classificationFilter,
                                                                      out relevantGlAccounts
                                                                     );
                            }
                            else if (!string.IsNullOrEmpty(glAccountCode))
                            {
                                // For a GL account code, the matching set is computed against the
                                // account codes actually present in the cached rows.
                                relevantGlAccounts
                                    = FindMatchingGLAccountCodes(owner, executionOptions,
                                                            rowsPerGlAccountCached.Keys,
                                                            glAccountCode
                                                           );
                            }
                            else
                            {
                                // Only reachable if the entry condition changes, since the lookup
                                // path requires exactly one of the two codes.
                                throw new DraritixSystemException(owner, executionOptions, "itgenude019", "Unsupported type of GL Account Balance Line Cost Analysis cache use.");
                            }

                            // Each code argument becomes an array of match predicates. When the
                            // array is null or empty, every row passes that filter.
                            Func<string, bool> [] valuesToMatchCostCentreCode = CreateValueFilter
                                                                                    ( owner, executionOptions,
                                                                                        costCentreCode
                                                                                    ).ToArray();

                            Func<string, bool> [] valuesToMatchCostUnitCode = CreateValueFilter
                                                                                  ( owner, executionOptions,
                                                                                      costUnitCode
                                                                                  ).ToArray();

                            // Accounts in the relevant set that have no rows in this division and
                            // year are skipped and contribute nothing.
                            foreach (string glAccountCodeRelevant in relevantGlAccounts)
                            {
                                if (rowsPerGlAccountCached.TryGetValue(glAccountCodeRelevant, out relevantRows))
                                {
                                    foreach (ISparseArray relevantRow in relevantRows)
                                    {
                                        string costCentreCodeInRow = DataBasicUtility.ConvertToString(owner, executionOptions, relevantRow[2]);

                                        // With matchers present, an empty costCentreCode accepts
                                        // only rows whose cost centre is empty, the same rule as
                                        // the IsNull filter on the direct path. Otherwise a row
                                        // passes when any matcher accepts its code. For example,
                                        // rows for cost centres A and B with amounts 100 and 50
                                        // sum to 100 when the matchers accept only A.
                                        bool matchesCostCentre
                                            = valuesToMatchCostCentreCode != null
                                              && valuesToMatchCostCentreCode.Length > 0
                                                  ? costCentreCode == string.Empty
                                                        ? string.IsNullOrEmpty(costCentreCodeInRow)
                                                        : valuesToMatchCostCentreCode.Any(m => m(costCentreCodeInRow))
                                                  : true
                                                  ;

                                        if (matchesCostCentre)
                                        {
                                            // The cost unit is tested only for rows that already
                                            // passed the cost centre test, using the same
                                            // three-way rule.
                                            string costUnitCodeInRow = DataBasicUtility.ConvertToString(owner, executionOptions, relevantRow[3]);

                                            bool matchesCostUnit
                                                = valuesToMatchCostUnitCode != null
                                                  && valuesToMatchCostUnitCode.Length > 0
                                                      ? costUnitCode == string.Empty
                                                            ? string.IsNullOrEmpty(costUnitCodeInRow)
                                                            : valuesToMatchCostUnitCode.Any(m => m(costUnitCodeInRow))
                                                      : true
                                                      ;

                                            if (matchesCostUnit)
                                            {
                                                // A value that does not convert to a double adds 0,
                                                // so such rows never turn the sum into an error.
                                                sum += DataUtility.ConvertToDouble(owner, executionOptions, relevantRow[0]) ?? 0;
                                            }
                                        }
                                    }
                                }
                            }

                            // The total is a plain double. An empty selection gives 0 and never an
                            // N/A, whatever isNoValueNA says.
                            return sum;
                        }

                        // Returns the null result when the preload did not yield a row list.
                        return result;
                    }

                    // No cache use.

                    if (!string.IsNullOrEmpty(glAccountCode))
                    {
                        // Direct path: each given argument becomes a query filter, and the
                        // aggregation method is left to GetResults.
                        glAccountBalancesQuery.AddFilter
                            ( owner, executionOptions,
                              glAccountCodeColumn,
                              CompareOperator.Equals,
                              glAccountCode
                            );
                    }

                    if (!string.IsNullOrEmpty(classificationCode))
                    {
                        // The returned flag tells whether the classification exists in the
                        // reporting scheme. Only then is its filter group added.
                        bool validClassificationFound
                            = GetEolXmlFilterGroupForClassification(owner, executionOptions,
                                                                    divisionCode, reportingSchemeCode, classificationCode, glAccountCodeColumn,
                                                                    classificationLevelsIncluded,
                                                                    null,
                                                                    out FilterGroup classificationFilter,
                                                                    out HashSet<string> relevantGlAccounts
                                                                   );

                        if (!validClassificationFound)
                        {
                            // An unknown classification yields 0 and not an N/A, so totals that
                            // reference it still add up.
                            return 0;
                        }

                        glAccountBalancesQuery.AddFilterGroup
                            ( classificationFilter,
                              LogicalOperator.And
                            );
                    }

                    if (!string.IsNullOrEmpty(glAccountBalanceType))
                    {
                        // The balance type is checked before it is used as a filter, so an
                        // unsupported value fails into the catch handler.
                        CheckExactOnlineYearsBalanceType(owner, executionOptions, glAccountBalanceType);

                        glAccountBalancesQuery.AddFilter
                            ( owner, executionOptions,
                              balanceColumn,
                              CompareOperator.Equals,
                              glAccountBalanceType
                            );
                    }

                    if (!string.IsNullOrEmpty(glAccountType))
                    {
                        // The account type is resolved into a filter group on the GL account
                        // column and combined with AND, like the classification group.
                        FilterGroup glTypeFilter
                                    = GetEolXmlFilterGroupForGlAccountType
                                        ( owner, executionOptions,
                                          divisionCode,
                                          glAccountType,
                                          glAccountCodeColumn
                                        );

                        glAccountBalancesQuery.AddFilterGroup
                            ( glTypeFilter,
                              LogicalOperator.And
                            );
                    }

                    // Same year rule as on the lookup path, so both paths select the same rows for
                    // a given year.
                    if (reportingYear != 0)
                    {
                        glAccountBalancesQuery.AddFilter
                            ( owner, executionOptions,
                              reportingYearColumn,
                              CompareOperator.Equals,
                              reportingYear
                            );

                        glAccountBalancesQuery.AddFilter
                            ( owner, executionOptions,
                              previousYearOffsetColumn,
                              CompareOperator.Equals,
                              0
                            );
                    }
                    else
                    {
                        glAccountBalancesQuery.AddFilter
                            ( owner, executionOptions,
                              previousYearOffsetColumn,
                              CompareOperator.Equals,
                              5 
                            );
                    }

                    if (costCentreCode != null)
                    {
                        // An empty string means that the cost centre must be missing. Any other
                        // text goes through AddFilterWithSelectors, which may expand selectors
                        // into several conditions.
                        if (costCentreCode == string.Empty)
                        {
                            glAccountBalancesQuery.AddFilter
                                ( owner, executionOptions,
                                  costCentreCodeColumn,
                                  CompareOperator.IsNull,
                                  true
                                );
                        }
                        else
                        {
                            AddFilterWithSelectors
                                ( owner, executionOptions,
                                  glAccountBalancesQuery,
                                  costCentreCodeColumn,
                                  costCentreCode
                                );
                        }
                    }

                    if (costUnitCode != null)
                    {
                        // Same null, empty and selector rule as for the cost centre, applied to
                        // the cost unit column.
                        if (costUnitCode == string.Empty)
                        {
                            glAccountBalancesQuery.AddFilter
                                ( owner, executionOptions,
                                  costUnitCodeColumn,
                                  CompareOperator.IsNull,
                                  true
                                );
                        }
                        else
                        {
                            AddFilterWithSelectors
                                ( owner, executionOptions,
                                  glAccountBalancesQuery,
                                  costUnitCodeColumn,
                                  costUnitCode
                                );
                        }
                    }

                    // On this path the partition split happens only after the classification and
                    // account type filters have been built from the unsplit divisionCode.
                    string objectPartitionForBlUnit = SplitPartitionAndProvider(owner, executionOptions, ref divisionCode);

                    AddDivisionRowFilters(owner, executionOptions, divisionCode, blcEntityFields, glAccountBalancesQuery);

                    // GetResults applies the caller's aggregation method and isNoValueNA to the
                    // filtered rows.
                    return UdfUtilities.GetResults
                                           ( owner, executionOptions,
                                             objectPartitionForBlUnit,
                                             blcEntityFields,
                                             glAccountBalancesQuery,
                                             isNoValueNA,
                                             resultAggregationMethod,
                                             executionHintEffective,
                                             fieldName
                                           );
                }

                return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingEntityFields, executionHintEffective, null, null);
            }
            catch (Exception ex)
            {
                // Each argument is attached to the exception data under its own key before the
                // exception is handled. The values are the current ones, so divisionCode may
                // already have been rewritten by SplitPartitionAndProvider.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-cutcceble-field-name", fieldName);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-cutcceble-division-code", divisionCode);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-cutcceble-cost-unit-code", costUnitCode);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-cutcceble-cost-centre-code", costCentreCode);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-cutcceble-reporting-year", reportingYear);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-cutcceble-gl-account-code", glAccountCode);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-cutcceble-gl-account-type", glAccountType);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-cutcceble-gl-account-balance-type", glAccountBalanceType);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-cutcceble-reporting-scheme-code", reportingSchemeCode);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-cutcceble-classification-code", classificationCode);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-cutcceble-after-entry", afterEntry);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-cutcceble-classification-levels", classificationLevelsIncluded);

                // The exception is handed to the common UDF handler first. The cell then gets a
                // value error carrying the exception text instead of the error propagating into
                // Excel.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                UdfCheckAnswer checkAnswer
                    = new UdfCheckAnswer(false, "itgenuck037", "Error on execution.");

                return UdfUtilities.GetExcelErrorWrapperValue(owner, executionOptions, ErrOrigin.Exception, executionHintEffective, checkAnswer, string.Format("{0}", ex));
            }
        }
    }
}
