/*
 * Computes single values from Exact Online XML tables for a spreadsheet formula: budget line
 * amounts per period, budget scenario fields, cost centre fields and translated code descriptions.
 * The three query methods share one pipeline. They parse the execution hint, check installation
 * and arguments in a fixed order and return an NA wrapper at the first failure. They then load the
 * field collection for a table named through QueryTableSoap and build a QueryObject that selects
 * the requested field and carries the filters. Finally they split the partition from the division
 * code, add division row filters and pass everything to UdfUtilities.GetResults. Condense turns a
 * GL account code filter into a condition on the account code column, and any exception becomes a
 * value-error wrapper.
 */
using System;
using System.Linq;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

using DataContext = Draritix.Producer.Data.DataContext;

namespace Draritix.Producer.Control;

public partial class UdfExactOnline : UdfBase
{
  /// <summary>
  /// Reads fieldName from the BudgetLinesPerPeriod table for one scenario and financial year,
  /// limited to an inclusive period range and narrowed by optional GL account, classification,
  /// balance type, account type, cost unit, cost centre and item arguments. The result is either an
  /// NA or value-error wrapper or whatever UdfUtilities.GetResults produces. If the classification
  /// filter cannot be built, the method returns 0. For cost unit, cost centre and item code, null
  /// and empty text mean different things: null adds no filter, while empty text keeps only rows
  /// where that attribute is null.
  /// </summary>
  public object GetEolXmlBudgetLinePeriodInformation(GlobalState     owner
                                                    , ExecutionOptions executionOptions
                                                    , string            fieldName
                                                    , string            divisionCode
                                                    , string            budgetScenarioCode
                                                    , long              budgetFinancialYear
                                                    , long              budgetFinancialPeriodFrom
                                                    , long              budgetFinancialPeriodTo
                                                    , string            glAccountCodeFilter
                                                    , string            glAccountType
                                                    , string            glAccountBalanceType
                                                    , string reportingSchemeCode
                                                    , string            classificationCode
                                                    , string            costUnitCode
                                                    , string            costCentreCode
                                                    , string            itemCode
                                                    , long classificationLevelsIncluded
                                                    , string            executionHint
                                                    , bool              isNoValueNA
                                                    , ResultAggregationMethod resultAggregationMethod
                                                    ) {

    // The hints are parsed outside the try block so that the NA paths and the catch block can both
    // pass them to the error wrappers. An exception thrown by Parse itself is not caught by this
    // method.
    var parsedHints = ExecutionHints.Parse(owner, executionOptions, executionHint);

    try
    {
      // Installation is checked before any argument. On failure the check answer is handed to the
      // NA wrapper, so the caller sees the reason from IsInstalled.
      var check = IsInstalled(owner, executionOptions);

      if (!check.IsSuccess) {
        return
          UdfUtilities.GetExcelErrorWrapperNA(owner
                                             , executionOptions
                                             , NAOrigin.NoModelAndOpenConnection
                                             , parsedHints
                                             , check
                                             );
      }

      // A null or empty field name stops the call here, before the field is checked by
      // CheckFieldName or placed in the select list.
      if (string.IsNullOrEmpty(fieldName)) {
        return
          UdfUtilities.GetExcelErrorWrapperNA(owner
                                             , executionOptions
                                             , NAOrigin.MissingFieldName
                                             , parsedHints
                                             );
      }

      // Only the validity of divisionCode is tested here. The string itself is later passed by ref
      // to Condense and SplitPartitionAndProvider, which may replace it before the division row
      // filters are added.
      if (!IsValidDivisionCode(owner, executionOptions, divisionCode)) {
        return
          UdfUtilities.GetExcelErrorWrapperNA(owner
                                             , executionOptions
                                             , NAOrigin.InvalidExactOnlineDivisionSpecification
                                             , parsedHints
                                             , null
                                             , divisionCode
                                             );
      }

      // A null or empty scenario code is reported with the detail "budgetScenarioCode:" followed
      // by nothing, because concatenating null or empty text adds no characters.
      if (string.IsNullOrEmpty(budgetScenarioCode)) {
        return
          UdfUtilities.GetExcelErrorWrapperNA(owner
                                             , executionOptions
                                             , NAOrigin.InvalidParameterValue
                                             , parsedHints
                                             , null
                                             , "budgetScenarioCode:" + budgetScenarioCode
                                             );
      }

      // Zero is rejected before the range test in IsDocumentYearValidEolSoap. Both failures report
      // the same NA origin and carry the offending year as detail.
      if (budgetFinancialYear == 0) {
        return
          UdfUtilities.GetExcelErrorWrapperNA(owner
                                             , executionOptions
                                             , NAOrigin.InvalidExactOnlineYear
                                             , parsedHints
                                             , null
                                             , budgetFinancialYear
                                             );
      }

      if (!IsDocumentYearValidEolSoap (budgetFinancialYear)) {
        return
          UdfUtilities.GetExcelErrorWrapperNA(owner
                                             , executionOptions
                                             , NAOrigin.InvalidExactOnlineYear
                                             , parsedHints
                                             , null
                                             , budgetFinancialYear
                                             );
      }

      // Each bound is tested for zero first and then by IsMonthValidEolSoap, and every failure
      // reports the offending value. Nothing compares the two bounds. With from 5 and to 3, the
      // filters below ask for periods ≥ 5 and ≤ 3, which no row meets.
      if (budgetFinancialPeriodFrom == 0) {
        return
          UdfUtilities.GetExcelErrorWrapperNA(owner
                                             , executionOptions
                                             , NAOrigin.InvalidExactOnlinePeriod
                                             , parsedHints
                                             , null
                                             , budgetFinancialPeriodFrom
                                             );
      }

      if (budgetFinancialPeriodTo == 0) {
        return
          UdfUtilities.GetExcelErrorWrapperNA(owner
                                             , executionOptions
                                             , NAOrigin.InvalidExactOnlinePeriod
                                             , parsedHints
                                             , null
                                             , budgetFinancialPeriodTo
                                             );
      }

      if (!IsMonthValidEolSoap (budgetFinancialPeriodFrom)) {
        return
          UdfUtilities.GetExcelErrorWrapperNA(owner
                                             , executionOptions
                                             , NAOrigin.InvalidExactOnlinePeriod
                                             , parsedHints
                                             , null
                                             , budgetFinancialPeriodFrom
                                             );
      }

      if (!IsMonthValidEolSoap (budgetFinancialPeriodTo)) {
        return
          UdfUtilities.GetExcelErrorWrapperNA(owner
                                             , executionOptions
                                             , NAOrigin.InvalidExactOnlinePeriod
                                             , parsedHints
                                             , null
                                             , budgetFinancialPeriodTo
                                             );
      }


      // The level count is validated on every call, even when classificationCode is empty and the
      // count is never used.
      if (!IsValidClassificationLevelsIncluded (classificationLevelsIncluded)) {
        return
          UdfUtilities.GetExcelErrorWrapperNA(owner
                                             , executionOptions
                                             , NAOrigin.InvalidExactOnlineClassificationLevelsIncluded
                                             , parsedHints
                                             , null
                                             , classificationLevelsIncluded
                                             );
      }

      // QueryTableSoap supplies the table name for BudgetLinesPerPeriod. The field collection efc
      // is looked up through the connection manager of the current DataContext.
      var entityName = QueryTableSoap("BudgetLinesPerPeriod");
      var efc        = UdfUtilities.GetEntityFieldsOfTable(owner,
                                                      executionOptions,
                                                      null,
                                                      ((DataContextBase) DataContext.Current).GetConnectionManager(owner, executionOptions),
                                                      entityName);

      // A null field collection skips the whole query and falls through to the MissingEntityFields
      // NA at the end of the try block.
      if (efc != null)
      {
        // The GL account code column is shared by the GL filter, the classification group, the
        // balance type group and the account type group, so every one of them restricts the same
        // attribute.
        var column                 = efc["PERIODS_BUDGETLINE_GLACCOUNT_CODE_ATTR"];
        var periodsBudgetLineBudgetScenarioCodeAttr = efc["PERIODS_BUDGETLINE_BUDGETLINES_BUDGET_SCENARIO_CODE_ATTR"];
        var periodsBudgetLineBudgetFinancialYear    = efc["PERIODS_BUDGETLINE_BUDGETLINES_BUDGET_FINANCIALYEAR"];
        // VALUE_ATTR is the column that the two period-bound filters below compare with
        // budgetFinancialPeriodFrom and budgetFinancialPeriodTo.
        var periodsBudgetLinePeriodAttr            = efc["VALUE_ATTR"];
        var periodsBudgetLineCostUnitAttr = efc["PERIODS_BUDGETLINE_COSTUNIT_CODE_ATTR"];
        var periodsBudgetLineCostCentreAttr = efc["PERIODS_BUDGETLINE_COSTCENTER_CODE_ATTR"];
        var periodsBudgetLineItemCodeAttr   = efc["PERIODS_BUDGETLINE_ITEM_CODE_ATTR"];

        var query = new QueryObject();

        // The field name is checked before it is wrapped in a DatabaseColumn and set as the only
        // selected field.
        UdfUtilities.CheckFieldName(owner, executionOptions, fieldName);

        query.SelectFields = new DatabaseColumnList() { new DatabaseColumn(owner
                                                                          ,executionOptions
                                                                          , fieldName)
        };

        // Condense takes divisionCode by ref. When a GL filter is given, every later step uses the
        // division code as Condense left it.
        if (!string.IsNullOrEmpty(glAccountCodeFilter)) {
          Condense(owner, executionOptions, glAccountCodeFilter, column, query, ref divisionCode);
        }

        if (!string.IsNullOrEmpty(classificationCode)) {
          // The classification filter is built for the reporting scheme and level count on the GL
          // account column. If the group cannot be built, the method returns the number 0 rather
          // than an NA wrapper.
          if (!GetEolXmlFilterGroupForClassification(owner
                                                    ,executionOptions
                                                    ,divisionCode
                                                    ,reportingSchemeCode
                                                    ,classificationCode
                                                    ,column
                                                    ,classificationLevelsIncluded
                                                    , null
                                                    , out var filterGroupBalanceLine
                                                    , out var classificationCodes))
          {
            return 0;
          }
          query.AddFilterGroup(filterGroupBalanceLine);
        }

        // Unless the fetch-all hint is set, the scenario code is also sent as the CodeParameter
        // equality filter. The column filter on the scenario code that follows is added in both
        // cases.
        if (!parsedHints.IsFetchAllRows) {
          AddEqualsFilter(owner, 
            executionOptions, 
            query, 
            CodeParameter,     
            budgetScenarioCode);
        }

        // The scenario and year column filters are added whatever the hints say, so rows from
        // other scenarios or years never reach GetResults.
        query.AddFilter(owner,
                        executionOptions,
                        periodsBudgetLineBudgetScenarioCodeAttr,
                        CompareOperator.Equals,
                        budgetScenarioCode);

        query.AddFilter(owner,
                        executionOptions,
                        periodsBudgetLineBudgetFinancialYear,
                        CompareOperator.Equals,
                        budgetFinancialYear);

        // Without fetch-all, the same year is passed as both FinancialYearFromParameter and
        // FinancialYearToParameter, so that range covers exactly one year. For example, 2023 gives
        // from 2023 and to 2023.
        if (!parsedHints.IsFetchAllRows) {
          AddEqualsFilter(owner,
            executionOptions, 
            query, 
            FinancialYearFromParameter,   
            budgetFinancialYear);
          AddEqualsFilter(owner,
            executionOptions, 
            query, 
            FinancialYearToParameter,    
            budgetFinancialYear);
        }

        // Both period bounds are inclusive: from 3 to 5 keeps periods 3, 4 and 5, and equal bounds
        // keep a single period.
        query.AddFilter(owner,
                        executionOptions,
                        periodsBudgetLinePeriodAttr,
                        CompareOperator.MoreThanOrEqual,
                        budgetFinancialPeriodFrom);

        query.AddFilter(owner,
                        executionOptions,
                        periodsBudgetLinePeriodAttr,
                        CompareOperator.LessThanOrEqual,
                        budgetFinancialPeriodTo);


        // The balance type is checked before its filter group is built from the division code and
        // the GL account column, and that group is then added to the query.
        if (!string.IsNullOrEmpty(glAccountBalanceType))
        {
          CheckExactOnlineYearsBalanceType(owner, executionOptions, glAccountBalanceType);

          var filterGroupBalanceLine = GetEolXmlBalanceLinesFilterGroupForGlAccountBalanceType(owner
                                                                                      , executionOptions
                                                                                      , divisionCode
                                                                                      , glAccountBalanceType
                                                                                      , column
                                                                                      ) ;
          query.AddFilterGroup(filterGroupBalanceLine);
        }

        // The account type group is built the same way from the division code and the GL account
        // column, and is added on its own, so it narrows the query together with any balance type
        // and classification groups.
        if (!string.IsNullOrEmpty(glAccountType))
        {
          var filterGroupBalanceLine = GetEolXmlFilterGroupForGlAccountType(owner, executionOptions, divisionCode, glAccountType, column);

          query.AddFilterGroup(filterGroupBalanceLine);
        }

        // null adds no cost unit filter, empty text keeps only rows whose cost unit is null, and
        // any other text goes through AddFilterWithSelectors.
        if (costUnitCode is not null)
        {
          if (costUnitCode == string.Empty)
          {
            query.AddFilter(owner
                          , executionOptions
                          , periodsBudgetLineCostUnitAttr
                          , CompareOperator.IsNull
                          , true
                           );
          }
          else
          {
            AddFilterWithSelectors(owner,
                                   executionOptions,
                                   query,
                                   periodsBudgetLineCostUnitAttr,
                                   costUnitCode);
          }
        }

        // The cost centre follows the same three cases as the cost unit: null adds no filter,
        // empty text matches a null cost centre, and other text goes through
        // AddFilterWithSelectors.
        if (costCentreCode is not null)
        {
          if (costCentreCode == string.Empty)
          {
            query.AddFilter(owner
                          , executionOptions
                          , periodsBudgetLineCostCentreAttr
                          , CompareOperator.IsNull
                          , true
            );
          }
          else
          {
            AddFilterWithSelectors(owner,
                                   executionOptions,
                                   query,
                                   periodsBudgetLineCostCentreAttr,
                                   costCentreCode);
          }
        }

        // The item code follows the same null and empty rules, but a non-empty code gets a plain
        // Equals filter instead of AddFilterWithSelectors.
        if (itemCode is not null)
        {
          if (itemCode == "")
          {
            query.AddFilter(owner
                          , executionOptions
                          , periodsBudgetLineItemCodeAttr
                          , CompareOperator.IsNull
                          , true
                          );
          }
          else
          {
            query.AddFilter(owner
                          , executionOptions
                          , periodsBudgetLineItemCodeAttr
                          , CompareOperator.Equals
                          , itemCode
            );
          }
        }

        // The partition is split from divisionCode before the division row filters are added.
        // SplitPartitionAndProvider takes the code by ref, so AddDivisionRowFilters receives the
        // code as that call left it.
        var partition = SplitPartitionAndProvider(owner, executionOptions, ref divisionCode);

        AddDivisionRowFilters(owner,
          executionOptions, 
          divisionCode, 
          efc, 
          query);

        // GetResults runs the query on the partition. The field collection, isNoValueNA, the
        // aggregation method, the hints and the field name are all passed through to it.
        return UdfUtilities.GetResults(owner,
                                       executionOptions,
                                       partition,
                                       efc,
                                       query,
                                       isNoValueNA,
                                       resultAggregationMethod, 
                                       parsedHints,
                                       fieldName);
      }

      return
        UdfUtilities.GetExcelErrorWrapperNA(owner
                                           , executionOptions
                                           , NAOrigin.MissingEntityFields
                                           , parsedHints
        );
    }
    catch (Exception e)
    {
      // Every exception in the try block is first handed to HandleUdfException. It is then
      // returned as a value-error wrapper with check code itgenuck030 and the full exception text
      // as detail.
      UdfUtilities.HandleUdfException(owner, executionOptions, e);

      var check =
        new UdfCheckAnswer(false
                          , "itgenuck030"
                          ,
                            "Error occurred."
                          );

      return
        UdfUtilities.GetExcelErrorWrapperValue(owner
                                              , executionOptions
                                              , ErrOrigin.Exception
                                              , parsedHints
                                              , check
                                              , $"{e}"
        );
    }
  }

  /// <summary>
  /// Resolves divisionCode through IsCorrectDivisionCode, which takes it by ref and may rewrite it,
  /// and uses the keys of the returned map as the division list. GetDivisionsFilter matches
  /// glAccountCodeFilter against those divisions. One match adds an Equals condition, several add
  /// an In condition, and none adds an Equals condition on the literal "#####". In every case the
  /// account column ends up restricted rather than unfiltered.
  /// </summary>
  void Condense(GlobalState     owner
     , ExecutionOptions executionOptions
     , string            glAccountCodeFilter
     , DatabaseColumn    column
     , QueryObject query
     , ref string divisionCode
     )
  {
    // Because divisionCode is a ref parameter here, any rewrite made by IsCorrectDivisionCode
    // reaches the caller and every later step of the query.
    var divisionToFilterMap = IsCorrectDivisionCode(owner, executionOptions, ref divisionCode);

    var divisions = 
      divisionToFilterMap
        .Select(x => x.Key);

    var divisionsFilter =
      GetDivisionsFilter(owner, executionOptions, divisions, glAccountCodeFilter);

    if (divisionsFilter.Any())
    {
      // For example, a filter matching codes in two divisions gives an In condition listing both
      // codes, while a single match uses Equals with that code.
      if (divisionsFilter.Count() == 1)
      {
        query.AddFilter(owner
          , executionOptions
          , column
          , CompareOperator.Equals
          , divisionsFilter.First()
        );
      }
      else
      {
        query.AddFilter(owner
          , executionOptions
          , column
          , CompareOperator.In
          , divisionsFilter
        );
      }
    }
    else
    {
      query.AddFilter(owner
        , executionOptions
        , column
        , CompareOperator.Equals
        , "#####"
      );
    }
  }

  /// <summary>
  /// Reads fieldName from the BudgetScenarios table for the row whose code equals
  /// budgetScenarioCode. It follows the same check order and NA results as the budget line method,
  /// with no hint-driven parameter filter. Failures return NA wrappers, and exceptions return a
  /// value-error wrapper.
  /// </summary>
  public object GetEolXmlBudgetScenarioInformation(GlobalState     owner
                                                  , ExecutionOptions executionOptions
                                                  , string            fieldName
                                                  , string            divisionCode
                                                  , string            budgetScenarioCode
                                                  , string            executionHint
                                                  , bool              isNoValueNA
                                                  , ResultAggregationMethod resultAggregationMethod
                                                  )
  {
    // Parsed before the try block, as in the budget line method, so every return path can pass the
    // hints to its wrapper.
    var parsedHints = ExecutionHints.Parse(owner, executionOptions, executionHint);

    try
    {
      var check = IsInstalled(owner, executionOptions);

      if (!check.IsSuccess) {
        return
          UdfUtilities.GetExcelErrorWrapperNA(owner
                                             , executionOptions
                                             , NAOrigin.NoModelAndOpenConnection
                                             , parsedHints
                                             , check
                                             );
      }

      if (string.IsNullOrEmpty(fieldName)) {
        return
          UdfUtilities.GetExcelErrorWrapperNA(owner
                                             , executionOptions
                                             , NAOrigin.MissingFieldName
                                             , parsedHints
                                             );
      }

      if (!IsValidDivisionCode(owner, executionOptions, divisionCode)) {
        return
          UdfUtilities.GetExcelErrorWrapperNA(owner
                                             , executionOptions
                                             , NAOrigin.InvalidExactOnlineDivisionSpecification
                                             , parsedHints
                                             , null
                                             , divisionCode
                                             );
      }

      // An empty scenario code is rejected because the only filter on this table compares the code
      // column with this value.
      if (string.IsNullOrEmpty(budgetScenarioCode)) {
        return
          UdfUtilities.GetExcelErrorWrapperNA(owner
                                             , executionOptions
                                             , NAOrigin.InvalidParameterValue
                                             , parsedHints
                                             , null
                                             , "budgetScenarioCode:" + budgetScenarioCode
                                             );
      }

      var entityName = QueryTableSoap("BudgetScenarios");

      
      var efc = UdfUtilities.GetEntityFieldsOfTable(
        owner
        ,executionOptions
        ,null
        ,((DataContextBase) DataContext.Current).GetConnectionManager(owner, executionOptions)
                                                      ,entityName);

      if (efc != null)
      {
        // CODE_ATTR is the single filter column for this table. The scenario code is matched by
        // plain equality.
        var column = efc["CODE_ATTR"];

        var query = new QueryObject();

        UdfUtilities.CheckFieldName(owner, executionOptions, fieldName);

        query.SelectFields = new DatabaseColumnList() { new DatabaseColumn(owner
                                                                          ,executionOptions
                                                                          , fieldName)
        };

        query.AddFilter(owner,
                        executionOptions,
                        column,
                        CompareOperator.Equals,
                        budgetScenarioCode);

        // The partition is split before the division row filters are added, and
        // AddDivisionRowFilters uses the division code as SplitPartitionAndProvider left it.
        var partition = SplitPartitionAndProvider(owner, executionOptions, ref divisionCode);

        AddDivisionRowFilters(owner,
          executionOptions, 
          divisionCode, 
          efc, 
          query);

        return UdfUtilities.GetResults(owner,
                                       executionOptions,
                                       partition,
                                       efc,
                                       query,
                                       isNoValueNA,
                                       resultAggregationMethod, 
                                       parsedHints,
                                       fieldName);
      }

      return
        UdfUtilities.GetExcelErrorWrapperNA(owner
                                           , executionOptions
                                           , NAOrigin.MissingEntityFields
                                           , parsedHints
        );
    }
    catch (Exception e)
    {
      // Exceptions are handled the same way as in the other query methods, but with check code
      // itgenuck035 and its own message.
      UdfUtilities.HandleUdfException(owner, executionOptions, e);
          
      var check =
        new UdfCheckAnswer(false
                          , "itgenuck035"
                          ,
                            "Error on execution."
                          );

      return
        UdfUtilities.GetExcelErrorWrapperValue(owner
                                              , executionOptions
                                              , ErrOrigin.Exception
                                              , parsedHints
                                              , check
                                              , $"{e}"
        );
    }
  }

  /// <summary>
  /// Looks up a translated description for a code value within a code domain. There is no
  /// installation check and no try block, so exceptions from the translation call are not caught by
  /// this method.
  /// </summary>
  public object GetEolXmlCodeDomainValueDescription(GlobalState     owner
                                                  , ExecutionOptions executionOptions
                                                  , string            codeDomain
                                                  , string            codeValue
                                                  , string            executionHint)
  {
    // The hints are parsed only to be passed to the NA wrappers and to the translation lookup.
    var parsedHints = ExecutionHints.Parse(owner, executionOptions, executionHint);
  
    // Both parts must be non-empty. A null or empty part would leave a key that names only the
    // domain or only the value.
    if (string.IsNullOrEmpty(codeDomain)) {
      return
        UdfUtilities.GetExcelErrorWrapperNA(owner
                                           , executionOptions
                                           , NAOrigin.InvalidParameterValue
                                           , parsedHints
                                           , null 
                                           ,"codeDomain:" + codeDomain
                                           );
    }

    if (string.IsNullOrEmpty(codeValue)) {
      return
        UdfUtilities.GetExcelErrorWrapperNA(owner
                                           , executionOptions
                                           , NAOrigin.InvalidParameterValue
                                           , parsedHints
                                           , null 
                                           ,"codeValue:" + codeValue
                                           );
    }

    // The translation key is built as "fenladex_eol_" + codeDomain + "_" + codeValue; domain "X" with
    // value "1" gives the key "fenladex_eol_X_1". An underscore inside either part makes different
    // pairs collide, so "A_B" with "C" gives the same key as "A" with "B_C".
    var result =
      UdfGeneric.GetDraritixTranslationOfKey(owner
                                             , executionOptions
                                             , "fenladex_eol_" + codeDomain + "_" + codeValue
                                             , parsedHints
                                             );

    // The translation result is returned unchanged, whatever form GetDraritixTranslationOfKey
    // gives it.
    return result;
  }

  /// <summary>
  /// Reads fieldName from the CostCenters table for the row whose code equals costCentreCode.
  /// Unless the fetch-all hint is set, the code is also sent as the CodeParameter filter. The check
  /// order and error results match the other query methods.
  /// </summary>
  public object GetEolXmlCostCentreInformation(GlobalState     owner
                                                  , ExecutionOptions executionOptions
                                                  , string            fieldName
                                                  , string            divisionCode
                                                  , string            costCentreCode
                                                  , string            executionHint
                                                  , bool              isNoValueNA
                                                  , ResultAggregationMethod resultAggregationMethod
                                                  )
  {
    var parsedHints = ExecutionHints.Parse(owner, executionOptions, executionHint);

    try
    {
      var check = IsInstalled(owner, executionOptions);

      if (!check.IsSuccess) {
        return
          UdfUtilities.GetExcelErrorWrapperNA(owner
                                             , executionOptions
                                             , NAOrigin.NoModelAndOpenConnection
                                             , parsedHints
                                             , check
                                             );
      }

      if (string.IsNullOrEmpty(fieldName)) {
        return
          UdfUtilities.GetExcelErrorWrapperNA(owner
                                             , executionOptions
                                             , NAOrigin.MissingFieldName
                                             , parsedHints
                                             );
      }

      if (!IsValidDivisionCode(owner, executionOptions, divisionCode)) {
        return
          UdfUtilities.GetExcelErrorWrapperNA(owner
                                             , executionOptions
                                             , NAOrigin.InvalidExactOnlineDivisionSpecification
                                             , parsedHints
                                             , null 
                                             , divisionCode
                                             );
      }

      // An empty cost centre code is rejected here, unlike in the budget line method, where empty
      // text selects rows with no cost centre.
      if (string.IsNullOrEmpty(costCentreCode)) {
        return
          UdfUtilities.GetExcelErrorWrapperNA(owner
                                             , executionOptions
                                             , NAOrigin.InvalidParameterValue
                                             , parsedHints
                                             , null 
                                             ,"costCentreCode:" + costCentreCode
                                             );
      }

      var entityName = QueryTableSoap("CostCenters");

      var efc = UdfUtilities.GetEntityFieldsOfTable(
        owner
        ,executionOptions
        ,null
        ,((DataContextBase) DataContext.Current).GetConnectionManager(owner, executionOptions)
        ,entityName);

      if (efc != null)
      {
        // CODE_ATTR is matched with a plain Equals filter, so no selector syntax is applied to
        // costCentreCode here, unlike the cost centre filter in the budget line method.
        var column = efc["CODE_ATTR"];

        var query = new QueryObject();

        UdfUtilities.CheckFieldName(owner, executionOptions, fieldName);

        query.SelectFields = new DatabaseColumnList() { new DatabaseColumn(owner
                                                                          ,executionOptions
                                                                          , fieldName)
        };

        query.AddFilter(owner,
                        executionOptions,
                        column,
                        CompareOperator.Equals,
                        costCentreCode);

        // Without fetch-all, the code restricts the query twice: once through CodeParameter and
        // once through the column filter above. With fetch-all, only the column filter remains.
        if (!parsedHints.IsFetchAllRows) {
          AddEqualsFilter(owner,
            executionOptions, 
            query, 
            CodeParameter,
            costCentreCode);
        }

        // As in the other methods, the partition is split before the division row filters are
        // added, and the possibly rewritten divisionCode is passed on.
        var partition = SplitPartitionAndProvider(owner, executionOptions, ref divisionCode);

        AddDivisionRowFilters(owner,
          executionOptions, 
          divisionCode, 
          efc, 
          query);

        return UdfUtilities.GetResults(owner,
                                       executionOptions,
                                       partition,
                                       efc,
                                       query,
                                       isNoValueNA,
                                       resultAggregationMethod, 
                                       parsedHints,
                                       fieldName);
      }

      // A null field collection for CostCenters ends here with the MissingEntityFields NA.
      return
        UdfUtilities.GetExcelErrorWrapperNA(owner
                                           , executionOptions
                                           , NAOrigin.MissingEntityFields
                                           , parsedHints
        );
    }
    catch (Exception e)
    {
      // Exceptions are handled the same way, with check code itgenuck064 and the full exception
      // text as detail.
      UdfUtilities.HandleUdfException(owner, executionOptions, e);
          
      var check =
        new UdfCheckAnswer(false
                          , "itgenuck064"
                          ,
                            "Error occurred."
                          );

      return
        UdfUtilities.GetExcelErrorWrapperValue(owner
                                              , executionOptions
                                              , ErrOrigin.Exception
                                              , parsedHints
                                              , check
                                              , $"{e}"
        );
    }
  }
}
