/*
 * Three spreadsheet functions that read Exact Online data through the shared UDF helpers: cost
 * unit and cost centre balance totals, a cost unit field, and a reporting scheme field. Each one
 * parses execution hints, checks the installation, field name and division code in that order, and
 * then builds a QueryObject against the table's entity field collection. It then splits partition
 * and provider off the division code, adds division row filters and returns
 * UdfUtilities.GetResults. Any exception is tagged with the call's parameters in its Data and
 * turned into an Excel error value. The balance function also has an in-memory path: it loads
 * every "B" balance row of a division once, groups the rows by G/L account code in a dictionary
 * kept in UdfFunctionRowsCache, and sums the matching rows for later calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using Draritix.Basics;
using Draritix.Control.Eol;
using Draritix.Data;
using Draritix.Data.Custom;
using Draritix.Data.Util;
using Draritix.Producer.Control.Interface;
using Draritix.Producer.Control.Integration;
using Draritix.Producer.Data;
using Draritix.Producer.Data.Provider;
using Infragistics.Win.UltraWinGrid;
using Draritix.Number;
using Draritix.Util;
using Draritix.XmlBasics;
using Microsoft.Office.Interop.Excel;

using ExcelTable = Microsoft.Office.Interop.Excel.ListObject;


namespace Draritix.Producer.Control
{
  /// <summary>
  /// Class for implementing user defined functions (UDFs) for Exact Online.
  /// 
  /// Products:
  /// - Draritix Control for Excel (ICE).
  /// - Draritix Producer.
  /// </summary>
  public partial class UdfExactOnline: UdfBase
  {
    /// <summary>
    /// Gets the Cost Unit and Cost Centre based G/L Account Total Balance Line.
    /// </summary>
    /// <returns>Value.</returns>
    public object GetEolCostUnitCostCentreBalanceLineTotalsInformation( GlobalState owner,
      ExecutionOptions  executionOptions,
      string            fieldName,
      string            divisionCode,
      string            costUnitCode,
      string            costCentreCode,
      long              reportingYearExcl,
      string            glAccountCode,
      string            glAccountType,
      string            reportingSchemeCode,
      string            classificationCode,
      bool              afterEntry,
      long              classificationLevelsIncluded,
      string            executionHint,
      bool              isNoValueNA,
      ResultAggregationMethod resultAggregationMethod
      )
    {
      // Parsed before the try block so that the catch block can still pass the hints when it
      // builds the error value.
      ExecutionHints executionHints = ExecutionHints.Parse(owner, executionOptions, executionHint);

      try
      {
        // The installation check comes first; when it fails, its answer is passed along so the N/A
        // result carries the reason.
        UdfCheckAnswer checkAnswer = IsInstalled(owner, executionOptions);

        if (!checkAnswer.IsSuccess)
        {
          return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.NoModelAndOpenConnection, executionHints, checkAnswer);
        }

        if (string.IsNullOrEmpty(fieldName))
        {
          return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingFieldName, executionHints);
        }

        if (!IsValidDivisionCode(owner, executionOptions, divisionCode))
        {
          return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.InvalidExactOnlineDivisionSpecification, executionHints, null, divisionCode);
        }

        // reportingYearExcl is an exclusive upper bound on the balance year; here it is only
        // checked for validity, and later 0 means no year limit.
        if (!IsDocumentYearValidEolSoap(reportingYearExcl))
        {
          return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.InvalidExactOnlineYear, executionHints, null, reportingYearExcl);
        }

        if (!IsValidClassificationLevelsIncluded(classificationLevelsIncluded))
        {
          return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.InvalidExactOnlineClassificationLevelsIncluded, executionHints, null, classificationLevelsIncluded);
        }
        
        string queryTable;

        // Only the exact string "balance" is accepted, compared case-sensitively, so "Balance" is
        // rejected. Any other field name returns N/A with the allowed value in the detail.
        if (fieldName != "balance")
        {
          return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.InvalidParameterValue, executionHints,null, "fieldName:balance");
        }
        else
        {
          // A given G/L account whose balance type lookup returns "W" yields 0 straight away,
          // without any query against the balance table.
          if (!string.IsNullOrEmpty(glAccountCode)
            && GetEolXmlGlAccountBalanceType(owner, executionOptions, divisionCode, glAccountCode) == "W")
          {
            // Skip untreated balance lines with B/S type.

            return 0;
          }

          // afterEntry picks the table without the "Processed" suffix; false picks the "Processed"
          // variant. The rest of the method is the same for both tables.
          if (afterEntry)
          {
            queryTable = "ExactOnlineREST.Balances.BalanceLineTotalsCostAnalysisAll";
          }
          else
          {
            queryTable = "ExactOnlineREST.Balances.BalanceLineTotalsCostAnalysisAllProcessed";
          }

          // When no field metadata comes back for the table, control falls through to the
          // MissingEntityFields N/A at the end of the try block.
          EntityFieldCollection efc0 = UdfUtilities.GetEntityFieldsOfTable(owner, executionOptions, (SqlExecutionStep)null,
                                                                          DataContext.Current.GetConnectionManager(
                                                                            owner,
                                                                            executionOptions),
                                                                          queryTable,
                                                                          null);

          if (efc0 != null)
          {
            // Each clone receives the next index, 0 through 5, in the same order the columns are
            // put into SelectFields on the cached path (valueBalance first). The in-memory sums
            // read row values by each column's Position.
            int index = 0;

            DatabaseColumn valueBalance           = efc0.GetField(owner, executionOptions, fieldName).Clone(owner, executionOptions, index++);
            DatabaseColumn glAccountCodeColumn    = ((DatabaseColumn)efc0["COSTCENTER_COSTANALYSIS_YEAR_YEARS_BALANCE_CODE_ATTR"])           .Clone(owner, executionOptions, index++);
            DatabaseColumn yearColumn             = ((DatabaseColumn)efc0["COSTCENTER_COSTANALYSIS_YEAR_REPORTINGYEAR_ATTR"])                .Clone(owner, executionOptions, index++);
            DatabaseColumn costCentreCodeColumn   = ((DatabaseColumn)efc0["COSTCENTER_CODE_ATTR"])                                           .Clone(owner, executionOptions, index++);
            DatabaseColumn costUnitCodeColumn     = ((DatabaseColumn)efc0["CODE_ATTR"])                                                      .Clone(owner, executionOptions, index++);
            DatabaseColumn glAccountTypeColumn    = ((DatabaseColumn)efc0["COSTCENTER_COSTANALYSIS_YEAR_YEARS_BALANCE_BALANCETYPE_ATTR"])    .Clone(owner, executionOptions, index++);

            QueryObject qo0 = new QueryObject();
            // Both paths, cached and server-side, only see rows whose balance type column equals
            // "B".
            qo0.AddFilter(owner, executionOptions, glAccountTypeColumn, CompareOperator.Equals, "B");

            UdfUtilities.CheckFieldName(owner, executionOptions, fieldName);

            qo0.SelectFields = new DatabaseColumnList
                                 {
                                   valueBalance
                                 };

            // The result for a single Repository has been cached when the same query is repeated.

            if (EOL_USE_LOOKUP_OPTIMIZATIONS
              && resultAggregationMethod == ResultAggregationMethod.AddOptimistically
              && string.IsNullOrEmpty(glAccountType)
              && ((string.IsNullOrEmpty(glAccountCode) && !string.IsNullOrEmpty(classificationCode))
                  || (!string.IsNullOrEmpty(glAccountCode) && string.IsNullOrEmpty(classificationCode)))
              )
            {
              // The cached path is used only when lookup optimizations are on, aggregation is
              // AddOptimistically, no glAccountType is given, and exactly one of glAccountCode and
              // classificationCode is set. Example: account "8000" alone qualifies; account plus
              // classification goes to the server-side filters below. SplitPartitionAndProvider
              // returns one form of the code and rewrites divisionCode through ref, and both forms
              // are used afterwards.
              string divisionCodeWithoutPartitionProvider = SplitPartitionAndProvider(owner, executionOptions, ref divisionCode);
                                                                           
              // The key covers only the table, field name, both division forms and isNoValueNA,
              // not account, classification, year or cost codes. One cached lookup therefore
              // serves every such call for a division, and those other filters are applied in
              // memory below.
              string key = UdfUtilities.GetFingerprint(owner, executionOptions, "GetEolCostUnitCostCentreBalanceLineTotalsInformationoptimization", new object[]
                {
                  queryTable,
                  fieldName,
                  divisionCodeWithoutPartitionProvider,
                  divisionCode,
                  isNoValueNA
                });

              // With cache reading disabled, every call reloads the rows, yet the result is still
              // stored at the end of the miss branch.
              StorageEntry<UdfFunctionRowsCacheEntryValue> entryOverview = UdfHub.IsCacheReadEnabled ? UdfFunctionRowsCache.Current.LookupEntry(key) : null;

              object result;

              // A hit may hold null, stored when the loaded data was not a row list. The method
              // then returns null further down.
              if (entryOverview != null)
              {
                result = entryOverview.Value.ReturnValue;
              }
              else
              {
                DraritixTrace.WriteLine(owner, executionOptions, "Preload lookup table for GetEolCostUnitCostCentreBalanceLineTotalsInformation.",
                  "itgenude057", loggingLevel: LoggingLevel.Debug);

                // On a miss the query has only the "B" filter plus these division filters, so the
                // load fetches all balance rows of the division regardless of account, year or
                // cost codes.
                AddDivisionRowFilters(owner,
                  executionOptions,
                  divisionCode,
                  efc0,
                  qo0);

                // The extra columns are appended in clone order so that each column's Position
                // matches its place in the returned rows.
                qo0.SelectFields.Add(glAccountCodeColumn);
                qo0.SelectFields.Add(yearColumn);
                qo0.SelectFields.Add(costCentreCodeColumn);
                qo0.SelectFields.Add(costUnitCodeColumn);
                qo0.SelectFields.Add(glAccountTypeColumn);

                // First is used as the aggregation, but the value that matters is the full
                // resultSet.Data; result1 is only returned when there is no data.
                var (result1, resultSet) = UdfUtilities.GetResultsWithResultSet(owner, executionOptions,
                  divisionCodeWithoutPartitionProvider,
                  efc0,
                  qo0,
                  isNoValueNA,
                  ResultAggregationMethod.First,
                  executionHints,
                  fieldName
                );

                // Without data, the single-value result (for example an N/A wrapper) is returned
                // and nothing is cached.
                if (resultSet?.Data == null)
                {
                  return result1;
                }

                result = resultSet.Data;

                // Rows are grouped by G/L account code with the dictionary's default ordinal
                // comparer. Example: rows for accounts 1000, 1000, 2000 give key "1000" with two
                // rows and key "2000" with one.
                if (result is List<ISparseArray> resultAsArray)
                {
                  // Construct an optimized datastructure for the lookups.

                  var lookup = new Dictionary<string, List<ISparseArray>>(resultAsArray.Count);

                  foreach (var row in resultAsArray)
                  {
                    string glAccountCodeInRow = DataBasicUtility.ConvertToString(owner, executionOptions, row[glAccountCodeColumn.Position]);

                    if (!lookup.TryGetValue(glAccountCodeInRow, out var list))
                    {
                      list = new List<ISparseArray>(1);
                    }

                    list.Add(row);
                    lookup[glAccountCodeInRow] = list;
                  }

                  result = lookup;
                }
                else
                {
                  // Any other data shape is cached as null, so later calls with the same key
                  // return null instead of a total.
                  result = null;
                }

                // The entry is stored with its estimated byte size, which the cache can use for
                // its own accounting.
                var entryOverviewValue = new UdfFunctionRowsCacheEntryValue(key, result);

                var storageEntry = new StorageEntry<UdfFunctionRowsCacheEntryValue>(
                         entryOverviewValue
                       , null
                       , entryOverviewValue.GetEstimatedSizeBytes()
                       );

                UdfFunctionRowsCache.Current.Store(owner, executionOptions, key, storageEntry);
              }
              
              if (result != null)
              {
                if (result is Dictionary<string, List<ISparseArray>> lookup)
                {
                  double totalAmount = 0D;

                  HashSet<string> accountsForClassification;

                  // For a classification, the set of accounts comes from the out parameter of the
                  // classification lookup, limited to balance type "B"; the filter group it also
                  // produces is not used on this path.
                  if (!string.IsNullOrEmpty(classificationCode))
                  {
                    GetEolXmlFilterGroupForClassification(owner, executionOptions, divisionCode, reportingSchemeCode, classificationCode, glAccountCodeColumn, classificationLevelsIncluded, "B",                                                            out var fgForClassification, out accountsForClassification);
                  }
                  else if (!string.IsNullOrEmpty(glAccountCode))
                  {
                    // An account of balance type "B" is expanded against the cached account codes
                    // with FindMatchingGLAccountCodes. Any other type gives an empty set, so the
                    // total becomes 0.
                    if (this.GetEolXmlGlAccountBalanceType(owner,
                          executionOptions,
                          divisionCode,
                          glAccountCode) == "B")
                    {
                      accountsForClassification =
                        FindMatchingGLAccountCodes(owner,
                          executionOptions,
                          lookup.Keys,
                          glAccountCode);
                    }
                    else
                    {
                      // Skip untreated Balance Line Total Entries with P/L G/L Type.

                      accountsForClassification = new HashSet<string>(GenericDataComparer.CaseSensitiveVariant);
                    }
                  }
                  else
                  {
                    // The entry condition ensures exactly one of classificationCode and
                    // glAccountCode is set, so this throw is reached only if that condition
                    // changes.
                    throw new DraritixSystemException(owner,
                      executionOptions,
                      "itgenude020",
                      "Unsupported type of GL Account Balance Line Cost Analysis cache use.");
                  }

                  // Each array holds match predicates for its code. When an array is null or
                  // empty, the matching filter below lets every row pass.
                  var costCentreCodeFilters = CreateValueFilter(owner, executionOptions, costCentreCode).ToArray();
                  var costUnitCodeFilters = CreateValueFilter(owner, executionOptions, costUnitCode).ToArray();
                  
                  foreach (var glAccount in accountsForClassification)
                  {
                    if (lookup.TryGetValue(glAccount, out var rows))
                    {
                      foreach (var row in rows)
                      {
                        // The year test fails on a null year and on a row of type "W", passes
                        // every year when reportingYearExcl is 0, and otherwise keeps only earlier
                        // years. Example: with reportingYearExcl = Y, a row of year Y-1 passes and
                        // a row of year Y does not.
                        bool pasesYearFilter;

                        int? year = DataUtility.ConvertToInt32(owner, executionOptions, row[yearColumn.Position]); 
                        
                        if (year == null)
                        {
                          pasesYearFilter = false;
                        }
                        else
                        {
                          string glAccountTypeInRow = DataBasicUtility.ConvertToString(owner, executionOptions, row[glAccountTypeColumn.Position]);

                          if (glAccountTypeInRow == "W")
                          {
                            // Optimistic deselection of year balance lines.
                            
                            pasesYearFilter = false;
                          }
                          else if (reportingYearExcl == 0)
                          {
                            pasesYearFilter = true;
                          }
                          else
                          {
                            pasesYearFilter = year.Value < reportingYearExcl;
                          }
                        }

                        if (pasesYearFilter)
                        {
                          var costCentreCodeInRow = DataBasicUtility.ConvertToString(owner, executionOptions, row[costCentreCodeColumn.Position]);

                          bool passesCostCentreCodeFilter;

                          if (costCentreCodeFilters != null && costCentreCodeFilters.Length > 0)
                          {
                            // An empty cost centre code keeps only rows without a cost centre,
                            // matching the IsNull filter of the server-side path, but only when
                            // the predicate array is non-empty.
                            if (costCentreCode == string.Empty)
                            {
                              passesCostCentreCodeFilter = string.IsNullOrEmpty(costCentreCodeInRow);
                            }
                            else
                            {
                              passesCostCentreCodeFilter = costCentreCodeFilters.Any(m => m(costCentreCodeInRow));
                            }
                          }
                          else
                          {
                            passesCostCentreCodeFilter = true;
                          }

                          if (passesCostCentreCodeFilter)
                          {
                            var costUnitCodeInRow = DataBasicUtility.ConvertToString(owner, executionOptions, row[costUnitCodeColumn.Position]);
                            bool passesCostUnitCodeFilter;

                            if (costUnitCodeFilters != null && costUnitCodeFilters.Length > 0)
                            {
                              // The same empty-string rule as for cost centres: "" keeps only rows
                              // whose cost unit is null or empty.
                              if (costUnitCode == string.Empty)
                              {
                                passesCostUnitCodeFilter = string.IsNullOrEmpty(costUnitCodeInRow);
                              }
                              else
                              {
                                passesCostUnitCodeFilter = costUnitCodeFilters.Any(m => m(costUnitCodeInRow));
                              }
                            }
                            else
                            {
                              passesCostUnitCodeFilter = true;
                            }

                            if (passesCostUnitCodeFilter)
                            {
                              // A balance that cannot be converted counts as 0 through
                              // GetValueOrDefault.
                              totalAmount += DataUtility.ConvertToDouble(owner, executionOptions, row[valueBalance.Position])
                                               .GetValueOrDefault();
                            }
                          }
                        }
                      }
                    }
                  }
                  
                  // The sum is returned as a double. When no row matches it is 0, never N/A,
                  // whatever isNoValueNA says.
                  return totalAmount;
                }
              }
              
              return result;
            }

            // Server-side path: every criterion is pushed into the query instead of being checked
            // in memory.
            if (!string.IsNullOrEmpty(glAccountCode))
            {
              qo0.AddFilter(owner, executionOptions, glAccountCodeColumn, CompareOperator.Equals, glAccountCode);
            }
            
            if (!string.IsNullOrEmpty(classificationCode))
            {
              // When the classification lookup reports false, the function returns 0 without
              // querying.
              if (!GetEolXmlFilterGroupForClassification(owner, executionOptions, divisionCode, reportingSchemeCode, classificationCode,
                    glAccountCodeColumn, classificationLevelsIncluded, "B", out var fgForClassification, out _))
              {
                return 0;
              }

              qo0.AddFilterGroup(fgForClassification);
            }

            if (!string.IsNullOrEmpty(glAccountType))
            {
              FilterGroup fg = GetEolXmlFilterGroupForGlAccountType(owner, executionOptions, divisionCode, glAccountType, glAccountCodeColumn);

              qo0.AddFilterGroup(fg);
            }

            // As on the cached path, 0 means no year limit; otherwise only years strictly below
            // reportingYearExcl are included.
            if (reportingYearExcl != 0)
            {
              qo0.AddFilter(owner, executionOptions, yearColumn, CompareOperator.LessThan, reportingYearExcl);
            }

            // null applies no cost centre filter, "" requires the column to be null, and any other
            // value goes through AddFilterWithSelectors.
            if (costCentreCode != null)
            {
              if (costCentreCode == string.Empty)
              {
                qo0.AddFilter(owner, executionOptions, costCentreCodeColumn, CompareOperator.IsNull, true);
              }
              else
              {
                AddFilterWithSelectors(owner, executionOptions, qo0, costCentreCodeColumn, costCentreCode);
              }
            }
            
            if (costUnitCode != null)
            {
              if (costUnitCode == string.Empty)
              {
                qo0.AddFilter(owner, executionOptions, costUnitCodeColumn, CompareOperator.IsNull, true);
              }
              else
              {
                AddFilterWithSelectors(owner, executionOptions, qo0, costUnitCodeColumn, costUnitCode);
              }
            }

            {
              // The division is split and its row filters are added last, after all other filters,
              // and the unsplit form is what AddDivisionRowFilters receives.
              string divisionCodeWithoutPartitionProvider = SplitPartitionAndProvider(owner, executionOptions, ref divisionCode);

              AddDivisionRowFilters(owner,
                executionOptions,
                divisionCode,
                efc0,
                qo0);

              // Here the caller's resultAggregationMethod decides how multiple matching rows
              // become one value.
              return UdfUtilities.GetResults(owner, executionOptions,
                divisionCodeWithoutPartitionProvider,
                efc0,
                qo0,
                isNoValueNA,
                resultAggregationMethod,
                executionHints, fieldName);
            }
          }
        }

        // Reached only when no entity fields were found for the balance table.
        return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingEntityFields, executionHints);
      }
      catch (Exception e)
      {
        // Every parameter is attached to the exception data under keys with this method's prefix
        // before the shared handler processes the exception.
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-cutcceble-field-name", fieldName);
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-cutcceble-division-code", divisionCode);
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-cutcceble-cost-unit-code", costUnitCode);
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-cutcceble-cost-centre-code", costCentreCode);
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-cutcceble-reporting-year", reportingYearExcl);
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-cutcceble-gl-account-code", glAccountCode);
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-cutcceble-gl-account-type", glAccountType);
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-cutcceble-reporting-scheme-code", reportingSchemeCode);
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-cutcceble-classification-code", classificationCode);
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-cutcceble-after-entry", afterEntry);
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-cutcceble-classification-levels", classificationLevelsIncluded);

        UdfUtilities.HandleUdfException(owner, executionOptions, e);

        // The generic check answer and the exception text form the error value returned to the
        // sheet.
        var dummy1 = new UdfCheckAnswer(false, "itgenuck038", "Error on execution.");
        return UdfUtilities.GetExcelErrorWrapperValue(owner, executionOptions, ErrOrigin.Exception, executionHints, dummy1, $"{e}");
      }
    }

    /// <summary>
    /// Gets the information for an EOL Cost Unit.
    /// </summary>
    /// <returns>Value.</returns>
    public object GetEolXmlCostUnitInformation(GlobalState owner,
      ExecutionOptions executionOptions,
      string           fieldName,
      string           divisionCode,
      string           costUnitCode,      
      string           executionHint,
      bool             isNoValueNA,
      ResultAggregationMethod resultAggregationMethod
    )
    {
      // Same order of checks as the balance function; the hints are parsed outside the try block
      // so the catch can use them.
      ExecutionHints executionHints = ExecutionHints.Parse(owner, executionOptions, executionHint);

      try
      {
        UdfCheckAnswer checkAnswer = IsInstalled(owner, executionOptions);

        if (!checkAnswer.IsSuccess)
        {
          return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.NoModelAndOpenConnection, executionHints, checkAnswer);
        }

        if (string.IsNullOrEmpty(fieldName))
        {
          return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingFieldName, executionHints);
        }

        if (!IsValidDivisionCode(owner, executionOptions, divisionCode))
        {
          return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.InvalidExactOnlineDivisionSpecification, executionHints, null, divisionCode);
        }

        // A cost unit code is required here, unlike the balance function where null means no cost
        // unit filter.
        if (string.IsNullOrEmpty(costUnitCode))
        {
          return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.InvalidParameterValue, executionHints,null, "costUnitCode:" + costUnitCode);
        }
        
        // The table name comes from QueryTableSoap for "CostUnits", not from a fixed REST name.
        string queryTable = QueryTableSoap("CostUnits");

        EntityFieldCollection efc0 = UdfUtilities.GetEntityFieldsOfTable(owner, executionOptions, (SqlExecutionStep)null,
                                                                        DataContext.Current.GetConnectionManager(owner,
                                                                          executionOptions),
                                                                        queryTable,
                                                                        null);

        if (efc0 != null)
        {
          // The code attribute is taken from the field collection and used only for filtering,
          // never selected.
          DatabaseColumn codeAttr = efc0["CODE_ATTR"];

          QueryObject qo0 = new QueryObject();

          UdfUtilities.CheckFieldName(owner, executionOptions, fieldName);

          // The selected column is built from the checked field name, not looked up in efc0.
          DatabaseColumn selectColumn = new DatabaseColumn(owner, executionOptions, fieldName);

          qo0.SelectFields = new DatabaseColumnList
                               {
                                 selectColumn
                               };

          // The code filter is always applied; the one below adds a second equality filter on
          // CodeParameter, which the fetch-all-rows hint leaves out.
          qo0.AddFilter(owner, executionOptions, codeAttr, CompareOperator.Equals, costUnitCode);

          if (!executionHints.IsFetchAllRows)
          {
            AddEqualsFilter(owner, executionOptions, qo0, CodeParameter, costUnitCode);
          }

          {
            // The division split and filters follow the same order as in the balance function.
            string divisionCodeWithoutPartitionProvider = SplitPartitionAndProvider(owner, executionOptions, ref divisionCode);

            AddDivisionRowFilters(owner, executionOptions, divisionCode,  efc0, qo0);

            return UdfUtilities.GetResults(owner, executionOptions,
              divisionCodeWithoutPartitionProvider,
              efc0,
              qo0,
              isNoValueNA,
              resultAggregationMethod,
              executionHints, fieldName);
          }
        }

        // Reached only when the cost unit table yields no entity fields.
        return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingEntityFields, executionHints);
      }
      catch (Exception e)
      {
        // Only the three parameters of this call are attached, under keys with the "cut" prefix.
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-cut-field-name", fieldName);
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-cut-cost-unit-code", costUnitCode);
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-cut-division-code", divisionCode);

        UdfUtilities.HandleUdfException(owner, executionOptions, e);

        var dummy1 = new UdfCheckAnswer(false, "itgenuck039", "Error on execution.");
        return UdfUtilities.GetExcelErrorWrapperValue(owner, executionOptions, ErrOrigin.Exception, executionHints, dummy1, $"{e}");
      }
    }

    /// <summary>
    /// Gets the REST queryable Reporting Scheme Information for an EOL Divison.
    /// </summary>
    /// <returns>Value.</returns>
    public object GetEolRestReportingSchemeInformation(GlobalState owner,
      ExecutionOptions executionOptions,
      string           fieldName,
      string           divisionCode,
      string           code,
      bool             useMain,
      string           executionHint,
      bool             isNoValueNA,
      ResultAggregationMethod resultAggregationMethod
    )
    {
      // Same parse-then-validate sequence as the other two functions.
      ExecutionHints executionHints = ExecutionHints.Parse(owner, executionOptions, executionHint);

      try
      {
        UdfCheckAnswer checkAnswer = IsInstalled(owner, executionOptions);

        if (!checkAnswer.IsSuccess)
        {
          return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.NoModelAndOpenConnection, executionHints, checkAnswer);
        }

        if (string.IsNullOrEmpty(fieldName))
        {
          return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingFieldName, executionHints);
        }

        if (!IsValidDivisionCode(owner, executionOptions, divisionCode))
        {
          return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.InvalidExactOnlineDivisionSpecification, executionHints, null, divisionCode);
        }

        // A fixed REST table name, independent of any SOAP mapping.
        string queryTable = "ExactOnlineREST.Financial.GLSchemes";

        EntityFieldCollection efc0 = UdfUtilities.GetEntityFieldsOfTable(owner, executionOptions, (SqlExecutionStep)null,
                                                                        DataContext.Current.GetConnectionManager(owner,
                                                                          executionOptions),
                                                                        queryTable,
                                                                        null);

        if (efc0 != null)
        {
          DatabaseColumn codeAttr = efc0["CODE"];
          DatabaseColumn mainAttr = efc0["MAIN"];

          QueryObject qo0 = new QueryObject();

          UdfUtilities.CheckFieldName(owner, executionOptions, fieldName);

          DatabaseColumn selectColumn = new DatabaseColumn(owner, executionOptions, fieldName);

          // DivisionColumn is selected next to the requested field, so each result row also
          // carries its division.
          qo0.SelectFields = new DatabaseColumnList
                               {
                                 selectColumn,
                                 DivisionColumn
                               };

          // With no code given, all schemes of the division can match, and resultAggregationMethod
          // combines them.
          if (!string.IsNullOrEmpty(code))
          {
            qo0.AddFilter(owner, executionOptions, codeAttr, CompareOperator.Equals, code);
          }

          // false adds no filter at all rather than restricting to non-main schemes; only true
          // limits rows to MAIN equal to true.
          if (useMain)
          {
            qo0.AddFilter(owner, executionOptions, mainAttr, CompareOperator.Equals, useMain);
          }
          
          {
            // The division split and filters again come after the other filters.
            string divisionCodeWithoutPartitionProvider = SplitPartitionAndProvider(owner, executionOptions, ref divisionCode);

            AddDivisionRowFilters(owner, executionOptions, divisionCode,  efc0, qo0);
            
            return UdfUtilities.GetResults(owner, executionOptions,
              divisionCodeWithoutPartitionProvider,
              efc0,
              qo0,
              isNoValueNA,
              resultAggregationMethod,
              executionHints, fieldName);
          }
        }

        // Reached only when the scheme table yields no entity fields.
        return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingEntityFields, executionHints);
      }
      catch (Exception e)
      {
        // Parameters are attached with the "rptscheme" prefix, including the useMain flag.
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-rptscheme-field-name", fieldName);
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-rptscheme-division-code", divisionCode);
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-rptscheme-code", code);
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-rptscheme-use-main", useMain);

        UdfUtilities.HandleUdfException(owner, executionOptions, e);

        var dummy1 = new UdfCheckAnswer(false, "itgenuck040", "Error on execution.");
        return UdfUtilities.GetExcelErrorWrapperValue(owner, executionOptions, ErrOrigin.Exception, executionHints, dummy1, $"{e}");
      }
    }
  }
}
