/*
 * Provides spreadsheet functions that return one field of Exact Online general-ledger transaction
 * lines, transactions, invoices, invoice payment lines or invoice lines for a division. Every
 * function follows the same path. It parses the execution hints, runs ordered argument checks that
 * return NA wrappers, and resolves the entity's field map through the current connection manager.
 * It then builds a QueryObject with a single selected column plus filters, splits the partition
 * off the division code, adds division row filters, and hands everything to
 * UdfUtilities.GetResults for aggregation. Arguments left empty, null or zero add no filter.
 * Exceptions inside each function become a value error carrying the exception text.
 */
using System;
using System.Collections.Generic;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Control
{
    #region Class UdfExactOnline

    /// <summary>
    /// User Defined Functions supporting Exact Online tables.
    /// </summary>
    public partial class UdfExactOnline
        : UdfBase
    {
        #region Exact Online

        /// <summary>
        /// Parses the named field from the XML received as a response on retrieving Exact Online data.
        /// </summary>
        /// <param name="owner">
        /// The statement. 
        /// The connection to use for the query. 
        /// </param>
        /// <param name="executionOptions">
        ///   Overall execution options.
        /// </param>
        /// <param name="fieldName">Name of the field to use.</param>
        /// <param name="divisionCode">The name of the division table to query, e.g. exactonline700.</param>
        /// <param name="glAccountCode">GL account.</param>
        /// <param name="accountCode">Account</param>
        /// <param name="itemCode">Item</param>
        /// <param name="costCentreCode">Cost centre</param>
        /// <param name="assetCode">Asset</param>
        /// <param name="entryDateFrom">Entry date from.</param>
        /// <param name="entryDateTo">Entry date to.</param>
        /// <param name="entryFrom">Entry from.</param>
        /// <param name="entryTo">Entry to.</param>
        /// <param name="journalCode">The journal code to retrieve lines for; not specified returns transaction entries regardless of journal.</param>
        /// <param name="reportingSchemeCode">The reporting scheme code; use 'P&L' for 'Winst en verlies' structure and 'B/S' for 'Balans' structure.</param>
        /// <param name="classificationCode">The name of the G/L classification to which the G/L account should be matched, e.g. 'Out/In+'.</param>
        /// <param name="afterEntry">Include after-entry lines; not applicable for budgets.</param>
        /// <param name="lineFrom">The line from.</param>
        /// <param name="lineTo">The line to.</param>
        /// <param name="classificationLevelsIncluded">The included classifications; one bit per level where 0 is not included and 1 means included: -2147483648-2147483647.</param>
        /// <param name="executionHint">
        /// {Description: "Execution hints and new fields per line.",
        ///  Conditional: }
        /// </param>
        /// <param name="isNoValueNA">
        ///     {
        /// Description: 'If true no value (row or cell value) will be returned as missing value (null); if false an error is returned.', 
        ///  Default: false
        ///     }</param>
        /// <param name="resultAggregationMethod">
        /// 
        ///  {Description: 'The aggregation method to apply on returned values.',
        ///   Default: 'First value',
        ///   Conditional: }
        ///
        /// </param>
        /// <returns>
        /// The GL transactions for the period in the specified division.
        /// </returns>
        [ExcelFunction(
             Name           = "EOLXML_GLTRANSACTIONLINE_INFORMATION",
             Description    = "Retrieves the GL transactions for the period as offered by Exact Online for a division.")]
        [ExcelArgument(
             Name        = "field",
             Description = "The name of the attribute of the GL transaction lines, e.g. 'AnalysisDescription'.")]
        [ExcelArgument(
             Name        = "division",
             Description = "The name of the division table to query, e.g. exactonline700.")]
        [ExcelArgument(
             Name        = "glAccountCode",
             Description = "",
             DefaultArgument = null)]
        [ExcelArgument(
             Name        = "accountCode",
             Description = "",
             DefaultArgument = null)]
        [ExcelArgument(
             Name        = "itemCode",
             Description = "",
             DefaultArgument = null)]
        [ExcelArgument(
             Name        = "costCentreCode",
             Description = "",
             DefaultArgument = null)]
        [ExcelArgument(
             Name        = "assetCode",
             Description = "",
             DefaultArgument = null)]
        [ExcelArgument(
             Name        = "entryDateFrom",
             Description = "",
             DefaultArgument = "1-jan-1900")]
        [ExcelArgument(
             Name        = "entryDateTo",
             Description = "",
             DefaultArgument = "31-dec-2100")]
        [ExcelArgument(
             Name        = "entryFrom",
             Description = "",
             DefaultArgument = null)]
        [ExcelArgument(
             Name        = "entryTo",
             Description = "",
             DefaultArgument = null)]
        [ExcelArgument(
             Name        = "journalCode",
             Description = "",
             DefaultArgument = null)]
        [ExcelArgument(
             Name        = "reportingSchemeCode",
             Description = "",
             DefaultArgument = "P&L")]
        [ExcelArgument(
             Name        = "classificationCode",
             Description = "",
             DefaultArgument = null)]
        [ExcelArgument(
             Name        = "afterEntry",
             Description = "",
             DefaultArgument = "True")]
        [ExcelArgument(
             Name        = "lineFrom",
             Description = "",
             DefaultArgument = null)]
        [ExcelArgument(
             Name        = "lineTo",
             Description = "",
             DefaultArgument = null)]
        [ExcelArgument(
             Name        = "classificationLevelsIncluded",
             Description = "",
             DefaultArgument = null)]
        [ExcelArgument(
             Name        = "executionHint",
             Description = "{Description: 'Execution hints and new fields per line.',   Conditional: }",
             DefaultArgument = "")]
        [ExcelArgument(
             Name        = "isNoValueNA",
             Description = "{Description: 'If true nonexisting cells cause a missing value; if false an error is returned.',   Default: 'false'}",
             DefaultArgument = "false")]
        [ExcelArgument(
             Name        = "resultAggregationMethod",
             Description = "{ Description: 'The aggregation method to apply.', Default: 'First value', AllowedValues: '[First value, And, Or, Sum, Average, Multiply, Minimum, Maximum, Count, Count all, Count values]'  }",
             DefaultArgument = "First value")]
        public object GetEolXmlGlTransactionLinesInformation(
            GlobalState             owner,
            ExecutionOptions        executionOptions,
            String                  fieldName,
            String                  divisionCode,
            String                  glAccountCode,
            String                  accountCode,
            String                  itemCode,
            String                  costCentreCode,
            String                  assetCode,
            DateTime                entryDateFrom,
            DateTime                entryDateTo,
            long                    entryFrom,
            long                    entryTo,
            String                  journalCode,
            String                  reportingSchemeCode,
            String                  classificationCode,
            bool                    afterEntry,
            int                     lineFrom,
            int                     lineTo,
            long                    classificationLevelsIncluded,
            string                  executionHint,
            bool                    isNoValueNA,
            ResultAggregationMethod resultAggregationMethod)
        {
            // Hints are parsed before the try block, so a failure while parsing them is not turned
            // into an Excel error here and propagates to the caller. The parsed hints must exist
            // before the try because every error path, the catch included, passes them to the
            // error wrappers.
            var hints = ExecutionHints.Parse(
                owner,
                executionOptions,
                executionHint);

            // Everything after hint parsing runs inside this try. Any exception from the checks,
            // the field-map lookup, query building or result retrieval therefore ends in the catch
            // below and becomes a value error instead of escaping to the spreadsheet.
            try
            {
                // The installation check runs before any argument is looked at. When it fails,
                // none of the argument checks, the connection-manager lookup or the query below
                // are reached.
                UdfCheckAnswer check = this.IsInstalled(
                    owner,
                    executionOptions);

                // On failure the answer object itself is handed to the NA wrapper, so whatever
                // message it carries travels with the result.
                if (!check.IsSuccess)
                {
                    return
                        UdfUtilities.GetExcelErrorWrapperNA(
                            owner,
                            executionOptions,
                            NAOrigin.NoModelAndOpenConnection,
                            hints,
                            check);
                }

                // Null and "" both count as a missing field name. The checks run in a fixed order
                // and the first failure decides the result: an empty field name together with an
                // invalid division yields MissingFieldName, not the division error.
                if (String.IsNullOrEmpty(fieldName))
                {
                    return
                        UdfUtilities.GetExcelErrorWrapperNA(
                            owner,
                            executionOptions,
                            NAOrigin.MissingFieldName,
                            hints);
                }
                
                // The division code is checked in the raw form the user supplied, before
                // SplitPartitionAndProvider further down rewrites it. The rejected value is
                // attached as detail to the NA result.
                if (!IsValidDivisionCode(
                        owner,
                        executionOptions,
                        divisionCode))
                {
                    return
                        UdfUtilities.GetExcelErrorWrapperNA(
                            owner,
                            executionOptions,
                            NAOrigin.InvalidExactOnlineDivisionSpecification,
                            hints,
                            null,
                            divisionCode);
                }

                // The account code is later compared as a string, but it must first satisfy
                // UdfUtilities.IsLong. When it does not, the offending text is attached to the NA
                // result and no query is built.
                if (!UdfUtilities.IsLong(
                        owner,
                        executionOptions,
                        accountCode))
                {
                    return
                        UdfUtilities.GetExcelErrorWrapperNA(
                            owner,
                            executionOptions,
                            NAOrigin.InvalidExactOnlineAccountCode,
                            hints,
                            null,
                            accountCode);
                }

                // The level mask is validated here even when no classification code is given,
                // although it is only used by the classification filter group further down.
                if (!IsValidClassificationLevelsIncluded(
                   classificationLevelsIncluded))
                {
                    return
                        UdfUtilities.GetExcelErrorWrapperNA(
                            owner,
                            executionOptions,
                            NAOrigin.InvalidExactOnlineClassificationLevelsIncluded,
                            hints,
                            null,
                            classificationLevelsIncluded);
                }

                // A reversed date range is handled before the entity metadata is fetched, so no
                // connection work happens for it.
                if (entryDateTo < entryDateFrom)
                {
                    return
                        isNoValueNA
                        ? UdfUtilities.GetExcelErrorWrapperNA(
                              owner,
                              executionOptions,
                              NAOrigin.InvalidExactOnlineDate,
                              hints,
                              null,
                              String.Format(
                                  @"{0}-{1}",
                                  entryDateFrom,
                                  entryDateTo)
                          )
                        : null;
                }

                // The entity for GL transaction lines is resolved through QueryTableSoap. The
                // attribute keys read below (upper-case names ending in _ATTR, plus DATE) are keys
                // of that entity's field map.
                var entityName = QueryTableSoap("GLTransactionLines");

                // The field map comes from the connection manager of the current DataContext; the
                // two null arguments are passed as they stand. A null map skips all query building
                // and falls through to the MissingEntityFields NA after this block.
                var fields =
                    UdfUtilities.GetEntityFieldsOfTable(
                        owner,
                        executionOptions,
                        null,
                        DataContext
                            .Current
                            .GetConnectionManager(
                                owner,
                                executionOptions),
                        entityName,
                        null);

                // All filter construction depends on the field map, so it sits under this guard.
                // Every attribute lookup below assumes that the named key is present in the map.
                if (fields != null)
                {
                    // The attribute objects are looked up once, up front, even though only the
                    // filters for supplied arguments use them.
                    var glAccountAttr      = fields["GLACCOUNT_CODE_ATTR"];
                    var accountAttr        = fields["ACCOUNT_CODE_ATTR"];
                    var assetAttr          = fields["ASSET_CODE_ATTR"];
                    var itemAttr           = fields["ITEM_CODE_ATTR"];
                    var costCentreAttr     = fields["ITEM_CODE_ATTR"];
                    var journalAttr        = fields["GLTRANSACTION_JOURNAL_CODE_ATTR"];
                    // The DATE attribute serves both the lower and the upper entry-date bound.
                    var entryDateAttr      = fields["DATE"];
                    var statusAttr         = fields["STATUS_ATTR"];
                    var lineAttr           = fields["LINE_ATTR"];
                    var entryAttr          = fields["GLTRANSACTION_ENTRY_ATTR"];

                    // A new QueryObject per call collects the selected column, every filter and
                    // the classification group. It is the only query state and is handed to
                    // GetResults at the end.
                    var qo = new QueryObject();

                    // The field name is checked only after the field map is known and just before
                    // it becomes the select column. Its outcome is not stored, and any exception
                    // it raises lands in the catch below.
                    UdfUtilities.CheckFieldName(
                        owner,
                        executionOptions,
                        fieldName);

                    // Only the requested field is selected. The filters below refer to attribute
                    // columns that are not in the select list unless the requested field happens
                    // to be one of them.
                    qo.SelectFields = new DatabaseColumnList
                                          {
                                              new DatabaseColumn(
                                                  owner,
                                                  executionOptions,
                                                  fieldName)
                                          };

                    // Each code filter in this group follows one rule: a null or empty argument
                    // adds nothing, and a supplied value adds one exact-match filter on its
                    // attribute. For example, a glAccountCode of "8000" with every other code
                    // empty produces a single equality filter.
                    if (!String.IsNullOrEmpty(glAccountCode))
                    {
                        qo
                            .AddFilter(
                                owner,
                                executionOptions,
                                glAccountAttr,
                                CompareOperator.Equals,
                                glAccountCode);
                    }

                    // A non-empty account code reaching this point has already passed the IsLong
                    // check above. It is still passed to the filter as the original string.
                    if (!String.IsNullOrEmpty(accountCode))
                    {
                        qo
                            .AddFilter(
                                owner,
                                executionOptions,
                                accountAttr,
                                CompareOperator.Equals,
                                accountCode);
                    }

                    // The asset code filter is added only when an asset code is given.
                    if (!String.IsNullOrEmpty(assetCode))
                    {
                        qo
                            .AddFilter(
                                owner,
                                executionOptions,
                                assetAttr,
                                CompareOperator.Equals,
                                assetCode);
                    }

                    // The item code is matched exactly against the item attribute when supplied.
                    if (!String.IsNullOrEmpty(itemCode))
                    {
                        qo
                            .AddFilter(
                                owner,
                                executionOptions,
                                itemAttr,
                                CompareOperator.Equals,
                                itemCode);
                    }

                    if (!String.IsNullOrEmpty(costCentreCode))
                    {
                        qo
                            .AddFilter(
                                owner,
                                executionOptions,
                                costCentreAttr,
                                CompareOperator.Equals,
                                costCentreCode);
                    }
                    
                    // A journal code is expressed twice: as a row filter on the journal attribute,
                    // and unless all rows are fetched, as an equality on JournalCodeParameter
                    // through AddEqualsFilter.
                    if (!String.IsNullOrEmpty(journalCode))
                    {
                        qo
                            .AddFilter(
                                owner,
                                executionOptions,
                                journalAttr,
                                CompareOperator.Equals,
                                journalCode);

                        // With IsFetchAllRows set, only the named parameter is skipped. The row
                        // filter added just above still restricts the result either way.
                        if (!hints.IsFetchAllRows)
                        {
                            this.AddEqualsFilter(
                                owner,
                                executionOptions,
                                qo,
                                JournalCodeParameter,
                                journalCode);
                        }
                    }

                    // The lower date bound is applied only when IsZeroNullOrInvalidDate does not
                    // reject entryDateFrom. The comparison is inclusive, so rows dated exactly on
                    // the bound are kept.
                    if (!IsZeroNullOrInvalidDate(entryDateFrom))
                    {
                        qo.AddFilter(
                            owner,
                            executionOptions,
                            entryDateAttr,
                            CompareOperator.MoreThanOrEqual,
                            entryDateFrom);

                        // As a parameter the date is passed as text through
                        // StringifyFormat.FormatSafe with pattern dd-MM-yyyy, so 7 March 2015
                        // becomes "07-03-2015". The row filter above keeps the DateTime value
                        // itself.
                        if (!hints.IsFetchAllRows)
                        {
                            this.AddEqualsFilter(
                                owner,
                                executionOptions,
                                qo,
                                EntryDateFromParameter,
                                StringifyFormat.FormatSafe(
                                    "{0:dd-MM-yyyy}",
                                    entryDateFrom));
                        }
                    }

                    // The upper bound uses the same DATE attribute as the lower bound and is also
                    // inclusive. With entryDateFrom 1 January 2015 and entryDateTo 31 January
                    // 2015, both filters apply and rows dated between the two values, both ends
                    // included, remain.
                    if (!IsZeroNullOrInvalidDate(entryDateTo))
                    {
                        qo.AddFilter(
                            owner,
                            executionOptions,
                            fields["DATE"],
                            CompareOperator.LessThanOrEqual,
                            entryDateTo);

                        // The upper date travels as a parameter in the same dd-MM-yyyy text form
                        // as the lower one.
                        if (!hints.IsFetchAllRows)
                        {
                            this.AddEqualsFilter(
                                owner,
                                executionOptions,
                                qo,
                                EntryDateToParameter,
                                StringifyFormat.FormatSafe(
                                    "{0:dd-MM-yyyy}",
                                    entryDateTo));
                        }
                    }

                    // With afterEntry true, the argument's default, no status filter is added at
                    // all. False restricts the rows to status 50, both as a row filter and, unless
                    // all rows are fetched, as EntryStatusParameter.
                    if (!afterEntry)
                    {
                        qo.AddFilter(
                            owner,
                            executionOptions,
                            statusAttr,
                            CompareOperator.Equals,
                            50 // Entry status Final
                        );

                        // The parameter carries the same status value as the row filter above.
                        if (!hints.IsFetchAllRows)
                        {
                            this.AddEqualsFilter(
                                owner,
                                executionOptions,
                                qo,
                                EntryStatusParameter,
                                50 // Entry status Final
                            );
                        }
                    }

                    if (lineFrom != 0)
                    {
                        qo.AddFilter(
                            owner,
                            executionOptions,
                            lineAttr,
                            CompareOperator.MoreThanOrEqual,
                            lineFrom);
                    }

                    // The upper line bound is also inclusive. A lineFrom of 0 with a lineTo of 5
                    // yields a single filter keeping lines up to and including 5.
                    if (lineTo != 0)
                    {
                        qo.AddFilter(
                            owner,
                            executionOptions,
                            lineAttr,
                            CompareOperator.LessThanOrEqual,
                            lineTo);
                    }

                    // An entry number of 0 means no lower bound. Unlike the line bounds, entry
                    // bounds are also passed as named parameters.
                    if (entryFrom != 0)
                    {
                        qo.AddFilter(
                            owner,
                            executionOptions,
                            entryAttr,
                            CompareOperator.MoreThanOrEqual,
                            entryFrom);

                        // The lower entry number goes to EntryFromParameter only when the hints do
                        // not request all rows.
                        if (!hints.IsFetchAllRows)
                        {
                            this.AddEqualsFilter(
                                owner,
                                executionOptions,
                                qo,
                                EntryFromParameter,
                                entryFrom);
                        }
                    }

                    // Both entry bounds are inclusive. An entryFrom and entryTo of 1234 therefore
                    // select exactly entry 1234 through two filters.
                    if (entryTo != 0)
                    {
                        qo.AddFilter(
                            owner,
                            executionOptions,
                            entryAttr,
                            CompareOperator.LessThanOrEqual,
                            entryTo
                        );

                        // The upper entry number is mirrored to EntryToParameter under the same
                        // hint condition.
                        if (!hints.IsFetchAllRows)
                        {
                            this.AddEqualsFilter(
                                owner,
                                executionOptions,
                                qo,
                                EntryToParameter,
                                entryTo
                            );
                        }
                    }

                    // A classification code narrows the GL accounts through a filter group built
                    // by GetEolXmlFilterGroupForClassification. It is built from the raw division
                    // code, the reporting scheme code (default 'P&L'), the GL account attribute
                    // and the level mask. The set of reporting GL account codes returned through
                    // the out parameter is not used here.
                    if (!String.IsNullOrEmpty(classificationCode))
                    {
                        FilterGroup classificationGroup;
                        HashSet<String> reportingGlAccountCodes;

                        // When the helper reports failure, the function returns the number 0 as
                        // the cell result rather than an NA wrapper, and no query is run.
                        if (!GetEolXmlFilterGroupForClassification(
                                owner,
                                executionOptions,
                                divisionCode,
                                reportingSchemeCode,
                                classificationCode,
                                glAccountAttr,
                                classificationLevelsIncluded,
                                null,
                                out classificationGroup,
                                out reportingGlAccountCodes))
                        {
                            return 0;
                        }

                        // The classification conditions are attached as one group, so they stay
                        // together next to the single filters added above.
                        qo.AddFilterGroup(
                            classificationGroup);
                    }

                    // SplitPartitionAndProvider returns the partition name and rewrites
                    // divisionCode through ref. Everything above used the code as supplied; the
                    // division row filters below use the rewritten one. The call must therefore
                    // stay between the argument filters and AddDivisionRowFilters.
                    var partitionName =
                        this.SplitPartitionAndProvider(
                            owner,
                            executionOptions,
                            ref divisionCode);

                    // Division row filters are built from the rewritten division code and the
                    // field map and are added after all argument filters.
                    AddDivisionRowFilters(
                        owner,
                        executionOptions,
                        divisionCode,
                        fields,
                        qo);

                    // GetResults runs the query against the partition and reduces the values of
                    // fieldName according to resultAggregationMethod, whose default is 'First
                    // value'. isNoValueNA decides whether a missing value comes back as NA.
                    return UdfUtilities.GetResults(
                        owner,
                        executionOptions,
                        partitionName,
                        fields,
                        qo,
                        isNoValueNA,
                        resultAggregationMethod,
                        hints,
                        fieldName);
                }

                // Reached only when the field map is null; no query is attempted.
                return
                    UdfUtilities.GetExcelErrorWrapperNA(
                        owner,
                        executionOptions,
                        NAOrigin.MissingEntityFields,
                        hints);
            }
            catch (Exception ex)
            {
                // The exception is reported through HandleUdfException before the error value is
                // built.
                UdfUtilities.HandleUdfException(
                    owner,
                    executionOptions,
                    ex);

                // The answer is always unsuccessful and carries a fixed code and message. Each
                // function in this class uses its own code, so the origin of an error can be told
                // from it.
                var checkTchk = new UdfCheckAnswer(
                    false,
                    "itgenuck046",
                    "Error on execution.");

                // The full exception text, produced by String.Format, is attached as detail to a
                // value error with origin Exception. This differs from the NA results returned by
                // the validation paths.
                return
                    UdfUtilities.GetExcelErrorWrapperValue(
                        owner,
                        executionOptions,
                        ErrOrigin.Exception,
                        hints,
                        checkTchk,
                        String.Format("{0}", ex));
            }
        }

        /// <summary>
        /// Parses the named field from the XML received as a response on retrieving Exact Online data.
        /// </summary>
        /// <param name="owner">
        /// The statement. 
        /// The connection to use for the query. 
        /// </param>
        /// <param name="executionOptions">
        ///   Overall execution options.
        /// </param>
        /// <param name="fieldName">Name of the field to use.</param>
        /// <param name="divisionCode">The name of the division table to query, e.g. exactonline700.</param>
        /// <param name="entryFrom">Entry from.</param>
        /// <param name="entryTo">Entry to.</param>
        /// <param name="transactionDateFrom">Transaction date from.</param>
        /// <param name="transactionDateTo">Transaction date to.</param>
        /// <param name="journalCode">The journal code to retrieve lines for; not specified returns transaction entries regardless of journal.</param>
        /// <param name="journalType">Journal type (e.g. 100 for purchase).</param>
        /// <param name="transactionType">Transaction type (e.g. 43 for budget entries); -1 means empty.</param>
        /// <param name="executionHint">
        /// {Description: "Execution hints and new fields per line.",
        ///  Conditional: }
        /// </param>
        /// <param name="isNoValueNA">
        ///     {
        /// Description: 'If true no value (row or cell value) will be returned as missing value (null); if false an error is returned.', 
        ///  Default: false
        ///     }</param>
        /// <param name="resultAggregationMethod">
        /// 
        ///  {Description: 'The aggregation method to apply on returned values.',
        ///   Default: 'First value',
        ///   Conditional: }
        ///
        /// </param>
        /// <returns>
        /// The GL transactions for the period in the specified division.
        /// </returns>
        [ExcelFunction(
             Name           = "EOLXML_GLTRANSACTION_INFORMATION",
             Description    = "Retrieves the GL transactions for the period as offered by Exact Online for a division.")]
        [ExcelArgument(
             Name        = "field",
             Description = "The name of the attribute of the GL transaction, e.g. 'Remarks'.")]
        [ExcelArgument(
             Name        = "division",
             Description = "The name of the division table to query, e.g. exactonline700.")]
        [ExcelArgument(
             Name        = "entryDateFrom",
             Description = "",
             DefaultArgument = "1-jan-1901")]
        [ExcelArgument(
             Name        = "entryDateTo",
             Description = "",
             DefaultArgument = "31-dec-2099")]
        [ExcelArgument(
             Name        = "entryFrom",
             Description = "",
             DefaultArgument = null)]
        [ExcelArgument(
             Name        = "entryTo",
             Description = "",
             DefaultArgument = null)]
        [ExcelArgument(
             Name        = "journalCode",
             Description = "",
             DefaultArgument = null)]
        [ExcelArgument(
             Name        = "journalType",
             Description = "",
             DefaultArgument = null)]
        [ExcelArgument(
             Name        = "transactionType",
             Description = "",
             DefaultArgument = null)]
        [ExcelArgument(
             Name        = "executionHint",
             Description = "{CalculatedDefault: 'Empty string', Conditional: , Description: 'Execution hints and new fields per line.'}")]
        [ExcelArgument(
             Name        = "isNoValueNA",
             Description = "{Description: 'If true no value (row or cell value) will be returned as missing value (null); if false an error is returned.',   Default: 'false'}",
             DefaultArgument = "false")]
        [ExcelArgument(
             Name        = "resultAggregationMethod",
             Description = "{ Description: 'The aggregation method to apply.', Default: 'First value', AllowedValues: '[First value, And, Or, Sum, Average, Multiply, Minimum, Maximum, Count, Count all, Count values]'  }",
             DefaultArgument = "First value")]
        public object GetEolXmlGlTransactionsInformation(
            GlobalState             owner,
            ExecutionOptions        executionOptions,
            String                  fieldName,
            String                  divisionCode,
            long                    entryFrom,
            long                    entryTo,
            DateTime                transactionDateFrom,
            DateTime                transactionDateTo,
            String                  journalCode,
            long                    journalType,
            long                    transactionType,
            string                  executionHint,
            bool                    isNoValueNA,
            ResultAggregationMethod resultAggregationMethod)
        {
            // As in the line-level function, hints are parsed outside the try so that the catch
            // can pass them to the error wrapper.
            var hints = ExecutionHints.Parse(
                owner,
                executionOptions,
                executionHint);

            // Any exception after hint parsing is turned into a value error by the catch below.
            try
            {
                // Installation is checked before any argument, so a failed check hides argument
                // errors.
                UdfCheckAnswer check = this.IsInstalled(
                    owner,
                    executionOptions);

                if (!check.IsSuccess)
                {
                    return
                        UdfUtilities.GetExcelErrorWrapperNA(
                            owner,
                            executionOptions,
                            NAOrigin.NoModelAndOpenConnection,
                            hints,
                            check);
                }

                // A null or empty field name yields MissingFieldName before the division is looked
                // at.
                if (String.IsNullOrEmpty(fieldName))
                {
                    return
                        UdfUtilities.GetExcelErrorWrapperNA(
                            owner,
                            executionOptions,
                            NAOrigin.MissingFieldName,
                            hints);
                }

                // The raw division code is validated here and only split into partition and
                // division after all filters are built.
                if (!IsValidDivisionCode(
                        owner,
                        executionOptions,
                        divisionCode))
                {
                    return
                        UdfUtilities.GetExcelErrorWrapperNA(
                            owner,
                            executionOptions,
                            NAOrigin.InvalidExactOnlineDivisionSpecification,
                            hints,
                            null,
                            divisionCode);
                }

                #region Determine entity

                // The GL transactions entity is a different one from the lines entity. Its
                // attribute keys differ accordingly: JOURNAL_CODE_ATTR instead of
                // GLTRANSACTION_JOURNAL_CODE_ATTR, and ENTRY_ATTR instead of
                // GLTRANSACTION_ENTRY_ATTR.
                var entityName =
                    QueryTableSoap("GLTransactions");

                #endregion

                // The field map is fetched through the current connection manager in the same way
                // as for transaction lines; a null map leads to the MissingEntityFields NA.
                var fields =
                    UdfUtilities.GetEntityFieldsOfTable(
                        owner,
                        executionOptions,
                        null,
                        DataContext
                            .Current
                            .GetConnectionManager(
                                owner,
                                executionOptions),
                        entityName,
                        null);

                // All attribute lookups and filters depend on the map and sit under this guard.
                if (fields != null)
                {
                    // These variables hold attribute objects from the field map, not argument
                    // values.
                    var journalCodeAttr   = fields["JOURNAL_CODE_ATTR"];
                    var journalTypeAttr   = fields["JOURNAL_TYPE_ATTR"];
                    // transactionDate is the DATE attribute used for both date bounds, not a date
                    // value.
                    var transactionDate   = fields["DATE"];
                    // transactionNumber is the attribute that the transactionType argument is
                    // compared with.
                    var transactionNumber = fields["TRANSACTIONTYPE_NUMBER_ATTR"];
                    var entryAttr         = fields["ENTRY_ATTR"];

                    // A fresh query object per call; nothing is shared between calls.
                    var qo = new QueryObject();

                    // The field name is checked before it is turned into the select column.
                    UdfUtilities.CheckFieldName(
                        owner,
                        executionOptions,
                        fieldName);

                    // Only the requested field is selected.
                    qo.SelectFields = new DatabaseColumnList
                    {
                        new DatabaseColumn(
                            owner,
                            executionOptions,
                            fieldName)
                    };

                    // A supplied journal code becomes a row filter and, unless all rows are
                    // fetched, a JournalCodeParameter equality as well. A null or empty code adds
                    // neither.
                    if (!String.IsNullOrEmpty(journalCode))
                    {
                        qo.AddFilter(
                            owner,
                            executionOptions,
                            journalCodeAttr,
                            CompareOperator.Equals,
                            journalCode);

                        // The parameter form is skipped under IsFetchAllRows, while the row filter
                        // stays.
                        if (!hints.IsFetchAllRows)
                        {
                            this.AddEqualsFilter(
                                owner,
                                executionOptions,
                                qo,
                                JournalCodeParameter,
                                journalCode);
                        }
                    }

                    // A journal type of 0 adds no filter, and a non-zero type adds an exact match
                    // only as a row filter, without a named parameter. A value of 100 therefore
                    // yields one equality filter on the journal type attribute.
                    if (journalType != 0)
                    {
                        qo.AddFilter(
                            owner,
                            executionOptions,
                            journalTypeAttr,
                            CompareOperator.Equals,
                            journalType);
                    }

                    // Transaction dates are bounded inclusively on the DATE attribute. They are
                    // passed under the same EntryDateFromParameter and EntryDateToParameter names
                    // that the line-level function uses for entry dates.
                    if (!IsZeroNullOrInvalidDate(transactionDateFrom))
                    {
                        qo.AddFilter(
                            owner,
                            executionOptions,
                            transactionDate,
                            CompareOperator.MoreThanOrEqual,
                            transactionDateFrom);

                        // The lower bound is formatted as dd-MM-yyyy text for the parameter, so 1
                        // January 2015 becomes "01-01-2015".
                        if (!hints.IsFetchAllRows)
                        {
                            this.AddEqualsFilter(
                                owner,
                                executionOptions,
                                qo,
                                EntryDateFromParameter,
                                StringifyFormat.FormatSafe(
                                    "{0:dd-MM-yyyy}",
                                    transactionDateFrom));
                        }
                    }

                    // The upper date bound is applied only when IsZeroNullOrInvalidDate does not
                    // reject it.
                    if (!IsZeroNullOrInvalidDate(transactionDateTo))
                    {
                        qo.AddFilter(
                            owner,
                            executionOptions,
                            transactionDate,
                            CompareOperator.LessThanOrEqual,
                            transactionDateTo);

                        // The upper bound parameter uses the same text format as the lower one.
                        if (!hints.IsFetchAllRows)
                        {
                            this.AddEqualsFilter(
                                owner,
                                executionOptions,
                                qo,
                                EntryDateToParameter,
                                StringifyFormat.FormatSafe(
                                    "{0:dd-MM-yyyy}",
                                    transactionDateTo));
                        }
                    }

                    // Only 0 skips this filter; any other value, negative values included, is
                    // compared exactly with the transaction type attribute. No named parameter is
                    // added for it.
                    if (transactionType != 0)
                    {
                        qo.AddFilter(
                            owner,
                            executionOptions,
                            transactionNumber,
                            CompareOperator.Equals,
                            transactionType);
                    }

                    // Entry number bounds follow the same zero-means-absent rule and inclusive
                    // comparison as in the line-level function.
                    if (entryFrom != 0)
                    {
                        qo.AddFilter(
                            owner,
                            executionOptions,
                            entryAttr,
                            CompareOperator.MoreThanOrEqual,
                            entryFrom);

                        // The lower entry number is also sent as EntryFromParameter unless all
                        // rows are fetched.
                        if (!hints.IsFetchAllRows)
                        {
                            this.AddEqualsFilter(
                                owner,
                                executionOptions,
                                qo,
                                EntryFromParameter,
                                entryFrom);
                        }
                    }

                    // An entryTo of 0 leaves the range open at the top.
                    if (entryTo != 0)
                    {
                        qo.AddFilter(
                            owner,
                            executionOptions,
                            entryAttr,
                            CompareOperator.LessThanOrEqual,
                            entryTo
                        );

                        // The upper entry number mirrors to EntryToParameter under the same hint
                        // condition.
                        if (!hints.IsFetchAllRows)
                        {
                            this.AddEqualsFilter(
                                owner,
                                executionOptions,
                                qo,
                                EntryToParameter,
                                entryTo
                            );
                        }
                    }

                    // Splitting rewrites divisionCode through ref and yields the partition name.
                    // It has to come before the division row filters, which need the rewritten
                    // code.
                    var partitionName =
                        this.SplitPartitionAndProvider(
                            owner,
                            executionOptions,
                            ref divisionCode);

                    // Division row filters come last, after all argument filters.
                    AddDivisionRowFilters(
                        owner,
                        executionOptions,
                        divisionCode,
                        fields,
                        qo);

                    // The query runs in the partition, and the values of the one selected field
                    // are reduced by the chosen aggregation method.
                    return UdfUtilities.GetResults(
                        owner,
                        executionOptions,
                        partitionName,
                        fields,
                        qo,
                        isNoValueNA,
                        resultAggregationMethod,
                        hints,
                        fieldName);
                }

                // Reached only when no field map was found for the entity.
                return
                    UdfUtilities.GetExcelErrorWrapperNA(
                        owner,
                        executionOptions,
                        NAOrigin.MissingEntityFields,
                        hints);
            }
            catch (Exception ex)
            {
                // Reports the exception before converting it to a cell result.
                UdfUtilities.HandleUdfException(
                    owner,
                    executionOptions,
                    ex);

                // This function uses its own fixed check code, distinct from those of the other
                // functions here.
                var checkTchk = new UdfCheckAnswer(
                    false,
                    "itgenuck047",
                    "Error on execution.");

                // Returns a value error whose detail is the exception's full text.
                return
                    UdfUtilities.GetExcelErrorWrapperValue(
                        owner,
                        executionOptions,
                        ErrOrigin.Exception,
                        hints,
                        checkTchk,
                        String.Format("{0}", ex));
            }
        }

        /// <summary>
        /// Parses the named field from the XML received as a response on retrieving Exact Online data.
        /// </summary>
        /// <param name="owner">
        /// The statement. 
        /// The connection to use for the query. 
        /// </param>
        /// <param name="executionOptions">
        ///   Overall execution options.
        /// </param>
        /// <param name="fieldName">Name of the field to use.</param>
        /// <param name="divisionCode">The name of the division table to query, e.g. exactonline700.</param>
        /// <param name="invoiceNumber">Invoice number, e.g. 15004.</param>
        /// <param name="executionHint">
        /// {Description: "Execution hints and new fields per line.",
        ///  Conditional: }
        /// </param>
        /// <param name="isNoValueNA">
        ///     {
        /// Description: 'If true no value (row or cell value) will be returned as missing value (null); if false an error is returned.', 
        ///  Default: false
        ///     }
        /// </param>
        /// <param name="resultAggregationMethod">
        ///     {
        /// Description: 'The aggregation method to apply on returned values.',
        ///  Default: 'First value',
        /// Conditional: 
        ///     }
        ///
        /// </param>
        /// <returns>
        /// The invoice data for division production table exactonline.
        /// </returns>
        [ExcelFunction(
             Name           = "EOLXML_INVOICE_INFORMATION",
             Description    = "Retrieves the the invoice for the period as offered by Exact Online for a division.")]
        [ExcelArgument(
             Name        = "field",
             Description = "The name of the attribute of the invoice, e.g. 'InvoiceNumber'.")]
        [ExcelArgument(
             Name        = "division",
             Description = "The name of the division table to query, e.g. exactonline700.")]
         [ExcelArgument(
             Name        = "invoiceNumber",
             Description = "Invoice number to return data for, e.g. 15004.")]
        [ExcelArgument(
             Name        = "executionHint",
             Description = "{Description: 'Execution hints and new fields per line.',   Conditional: , CalculatedDefault: ''} ")]
        [ExcelArgument(
             Name        = "isNoValueNA",
             Description = "{Description: 'If true no value (row or cell value) will be returned as missing value (null); if false an error is returned.',   Default: 'false'}",             
             DefaultArgument = "false")]
        [ExcelArgument(
             Name        = "resultAggregationMethod",
             Description = "{ Description: 'The aggregation method to apply.', Default: 'First value', AllowedValues: '[First value, And, Or, Sum, Average, Multiply, Minimum, Maximum, Count, Count all, Count values]'  }",
             DefaultArgument = "First value"
        )]
        public object GetEolXmlInvoiceInformation(
            GlobalState             owner,
            ExecutionOptions        executionOptions,
            String                  fieldName,
            String                  divisionCode,
            int                     invoiceNumber,
            String                  executionHint,
            bool                    isNoValueNA,
            ResultAggregationMethod resultAggregationMethod)
        {
            // Parsed outside the try because the catch needs the hints for its error wrapper.
            var hints = ExecutionHints.Parse(
                owner,
                executionOptions,
                executionHint);

            // All later failures end in the catch below as a value error.
            try
            {
                // Installation is verified before the arguments are checked.
                UdfCheckAnswer check = this.IsInstalled(
                    owner,
                    executionOptions);

                if (!check.IsSuccess)
                {
                    return
                        UdfUtilities.GetExcelErrorWrapperNA(
                            owner,
                            executionOptions,
                            NAOrigin.NoModelAndOpenConnection,
                            hints,
                            check);
                }

                // The field name is checked first among the arguments.
                if (String.IsNullOrEmpty(fieldName))
                {
                    return
                        UdfUtilities.GetExcelErrorWrapperNA(
                            owner,
                            executionOptions,
                            NAOrigin.MissingFieldName,
                            hints);
                }

                // The division code is validated before it is split further down.
                if (!IsValidDivisionCode(
                        owner,
                        executionOptions,
                        divisionCode))
                {
                    return
                        UdfUtilities.GetExcelErrorWrapperNA(
                            owner,
                            executionOptions,
                            NAOrigin.InvalidExactOnlineDivisionSpecification,
                            hints,
                            null,
                            divisionCode);
                }

                // An invoice number of 0, the integer value when none is given, is rejected. The
                // detail text built by String.Format then reads "invoiceNumber:0".
                if (invoiceNumber == 0)
                {
                    return
                        UdfUtilities.GetExcelErrorWrapperNA(
                            owner,
                            executionOptions,
                            NAOrigin.InvalidParameterValue,
                            hints,
                            null,
                            String.Format(
                                @"{0}:{1}",
                                "invoiceNumber",
                                invoiceNumber));
                }

                // Invoice headers come from the Invoices entity resolved by QueryTableSoap.
                var entityName = QueryTableSoap("Invoices");

                // As in the other functions, a null field map leads to MissingEntityFields.
                var fields =
                    UdfUtilities.GetEntityFieldsOfTable(
                        owner,
                        executionOptions,
                        null,
                        DataContext
                            .Current
                            .GetConnectionManager(
                                owner,
                                executionOptions),
                        entityName,
                        null);

                // Query building needs the invoice number attribute from the map, so it sits under
                // this guard.
                if (fields != null)
                {
                    // The only attribute this function reads from the map.
                    var invoiceNumberAttr = fields["INVOICENUMBER_ATTR"];

                    // A fresh query per call holds the select column and filters.
                    var qo = new QueryObject();

                    // The field name is checked before it becomes the select column.
                    UdfUtilities.CheckFieldName(
                        owner,
                        executionOptions,
                        fieldName);

                    // One selected column, the requested field.
                    qo.SelectFields = new DatabaseColumnList
                        {
                            new DatabaseColumn(
                                owner,
                                executionOptions,
                                fieldName)
                        };

                    // The invoice number is always filtered, since 0 was already rejected above.
                    qo.AddFilter(
                        owner,
                        executionOptions,
                        invoiceNumberAttr,
                        CompareOperator.Equals,
                        invoiceNumber);

                    // Unless all rows are fetched, the number is sent as both the from and the to
                    // parameter, a range of one value: 15004 gives a from of 15004 and a to of
                    // 15004.
                    if (!hints.IsFetchAllRows)
                    {
                        this.AddEqualsFilter(
                            owner,
                            executionOptions,
                            qo,
                            InvoiceNumberFromParameter,
                            invoiceNumber);

                        // The to parameter repeats the same invoice number.
                        this.AddEqualsFilter(
                            owner,
                            executionOptions,
                            qo,
                            InvoiceNumberToParameter,
                            invoiceNumber);
                    }

                    // The partition is split off the division code only after all filters are
                    // built; divisionCode is rewritten through ref.
                    var partitionName =
                        this.SplitPartitionAndProvider(
                            owner,
                            executionOptions,
                            ref divisionCode);

                    // Uses the rewritten division code.
                    AddDivisionRowFilters(
                        owner,
                        executionOptions,
                        divisionCode,
                        fields,
                        qo);

                    // Several rows for one invoice are reduced by the aggregation method; with
                    // 'First value' a single value is returned.
                    return UdfUtilities.GetResults(
                        owner,
                        executionOptions,
                        partitionName,
                        fields,
                        qo,
                        isNoValueNA,
                        resultAggregationMethod,
                        hints,
                        fieldName);
                }

                // Reached when the Invoices entity has no field map.
                return 
                    UdfUtilities.GetExcelErrorWrapperNA(
                        owner,
                        executionOptions,
                        NAOrigin.MissingEntityFields,
                        hints);
            }
            catch (Exception ex)
            {
                // The exception is reported before the error value is built.
                UdfUtilities.HandleUdfException(
                    owner,
                    executionOptions,
                    ex);

                // Fixed, unsuccessful answer with this function's own code.
                var checkTchk = new UdfCheckAnswer(
                    false,
                    "itgenuck048",
                    "Error on execution.");

                // The exception text is carried as detail of a value error.
                return
                    UdfUtilities.GetExcelErrorWrapperValue(
                        owner,
                        executionOptions,
                        ErrOrigin.Exception,
                        hints,
                        checkTchk,
                        String.Format("{0}", ex));
            }
        }

        /// <summary>
        /// Parses the named field from the XML received as a response on retrieving Exact Online data.
        /// </summary>
        /// <param name="owner">
        /// The statement. 
        /// The connection to use for the query. 
        /// </param>
        /// <param name="executionOptions">
        ///   Overall execution options.
        /// </param>
        /// <param name="fieldName">Name of the field to use.</param>
        /// <param name="divisionCode">The name of the division table to query, e.g. exactonline700.</param>
        /// <param name="invoiceNumber">Invoice number to return data for, e.g. 15004.</param>
        /// <param name="journalCode">The journal code, e.g. '60'.</param>
        /// <param name="executionHint">
        /// {Description: "Execution hints and new fields per line.",
        ///  Conditional: }
        /// </param>
        /// <param name="isNoValueNA">
        ///     {
        /// Description: 'If true no value (row or cell value) will be returned as missing value (null); if false an error is returned.', 
        ///  Default: false
        ///     }
        /// </param>
        /// <param name="resultAggregationMethod">
        ///     {
        /// Description: 'The aggregation method to apply on returned values.',
        ///  Default: 'First value',
        /// Conditional: 
        ///     }
        ///
        /// </param>
        /// <returns>
        /// The invoice payment transaction linesdata for division production table exactonline.
        /// </returns>
        [ExcelFunction(
             Name           = "EOLXML_INVOICE_PAYMENT_INFORMATION",
             Description    = "Retrieves the the invoice payment transaction lines for the invoice as offered by Exact Online for a division.")]
        [ExcelArgument(
             Name        = "field",
             Description = "The name of the attribute of the invoice, e.g. 'InvoiceNumber'.")]
        [ExcelArgument(
             Name        = "division",
             Description = "The name of the division table to query, e.g. exactonline700.")]
         [ExcelArgument(
             Name        = "invoiceNumber",
             Description = "Invoice number to return data for, e.g. 15004.")]
        [ExcelArgument(
             Name        = "journalCode",
             Description = "The journal code, e.g. '60'.")]
        [ExcelArgument(
             Name        = "executionHint",
             Description = "{Description: 'Execution hints and new fields per line.',   Conditional: }")]
        [ExcelArgument(
             Name        = "isNoValueNA",
             Description = "{Description: 'If true no value (row or cell value) will be returned as missing value (null); if false an error is returned.',   Default: 'false'}",             
             DefaultArgument = "false")]
        [ExcelArgument(
             Name        = "resultAggregationMethod",
             Description = "{ Description: 'The aggregation method to apply.', Default: 'First value', AllowedValues: '[First value, And, Or, Sum, Average, Multiply, Minimum, Maximum, Count, Count all, Count values]'  }",
             DefaultArgument = "First value"
        )]
        public object GetEolXmlInvoicePaymentInformation(
            GlobalState             owner,
            ExecutionOptions        executionOptions,
            String                  fieldName,
            String                  divisionCode,
            int                     invoiceNumber,
            String                  journalCode,
            String                  executionHint,
            bool                    isNoValueNA,
            ResultAggregationMethod resultAggregationMethod)
        {
            // Hints are parsed before the try so that the catch can use them.
            var hints = ExecutionHints.Parse(
                owner,
                executionOptions,
                executionHint);

            // Any exception below is converted by the catch.
            try
            {
                // Installation is checked first.
                UdfCheckAnswer check = this.IsInstalled(
                    owner,
                    executionOptions);

                if (!check.IsSuccess)
                {
                    return
                        UdfUtilities.GetExcelErrorWrapperNA(
                            owner,
                            executionOptions,
                            NAOrigin.NoModelAndOpenConnection,
                            hints,
                            check);
                }

                // Rejects a missing field name before the division check.
                if (String.IsNullOrEmpty(fieldName))
                {
                    return
                        UdfUtilities.GetExcelErrorWrapperNA(
                            owner,
                            executionOptions,
                            NAOrigin.MissingFieldName,
                            hints);
                }

                // Validates the division code as supplied.
                if (!IsValidDivisionCode(
                        owner,
                        executionOptions,
                        divisionCode))
                {
                    return
                        UdfUtilities.GetExcelErrorWrapperNA(
                            owner,
                            executionOptions,
                            NAOrigin.InvalidExactOnlineDivisionSpecification,
                            hints,
                            null,
                            divisionCode);
                }

                // An invoice number of 0 is rejected in the same way as in the invoice functions.
                if (invoiceNumber == 0)
                {
                    return
                        UdfUtilities.GetExcelErrorWrapperNA(
                            owner,
                            executionOptions,
                            NAOrigin.InvalidParameterValue,
                            hints,
                            null,
                            String.Format(
                                @"{0}:{1}",
                                "invoiceNumber",
                                invoiceNumber));
                }

                // Unlike the other functions, the entity is a fixed REST entity name and is not
                // resolved through QueryTableSoap. Its field keys are therefore column names such
                // as "invoicenumber", "journalCode", "linenumber" and "glaccountcode", not
                // upper-case attribute keys.
                var entityName = "ExactOnlineREST.FinancialTransaction.TransactionLines";

                var fields =
                    UdfUtilities.GetEntityFieldsOfTable(
                        owner,
                        executionOptions,
                        null,
                        DataContext
                            .Current
                            .GetConnectionManager(
                                owner,
                                executionOptions),
                        entityName,
                        null);

                // The invoice, line number and GL account filters all need the map and sit under
                // this guard.
                if (fields != null)
                {
                    // The invoice number attribute of the transaction lines entity.
                    var invoiceNumberAttr = fields["invoicenumber"];

                    // A fresh query object for this call.
                    var qo = new QueryObject();

                    // The field name is checked before the column is created.
                    UdfUtilities.CheckFieldName(
                        owner,
                        executionOptions,
                        fieldName);

                    // The column is kept in a variable because it is used twice: in the select
                    // list and as the sort key further down.
                    var fieldColumn = new DatabaseColumn(owner, executionOptions, fieldName);

                    qo.SelectFields = new DatabaseColumnList
                    {
                        fieldColumn,
                        // Need to select the filtered column.
                        DivisionColumn
                    };

                    // Every payment line is matched exactly on the invoice number. No named
                    // parameters are added in this function, whatever the hints say.
                    qo.AddFilter(
                        owner,
                        executionOptions,
                        invoiceNumberAttr,
                        CompareOperator.Equals,
                        invoiceNumber);

                    // The journal code is optional and becomes a row filter only. Its key is
                    // looked up in the map only when a code is given.
                    if (!String.IsNullOrEmpty(journalCode))
                    {
                        var journalCodeAttr = fields["journalCode"];

                        qo.AddFilter(
                            owner,
                            executionOptions,
                            journalCodeAttr,
                            CompareOperator.Equals,
                            journalCode);
                    }

                    // Add filter "And (linenumber > 0 And linenumber < 9999)"
                    var lineNumberAttr = fields["linenumber"];

                    // Exact some times has line number 0 and is not analyzable with only transaction lines.
                    qo.AddFilter(
                        owner,
                        executionOptions,
                        lineNumberAttr,
                        CompareOperator.MoreThan,
                        0);

                    // Exact-specific deviation in data model definition. 
                    qo.AddFilter(
                        owner,
                        executionOptions,
                        lineNumberAttr,
                        CompareOperator.LessThan,
                        9999
                        );

                    // The GL account attribute serves both journal-type filter groups below.
                    var glAccountCodeAttr =
                        fields["glaccountcode"];

                    // Get lines for payments (bank (10) or cash (12) journal entries).
                    var bankGlAccountsFilterGroup =
                        GetEolXmlFilterGroupForJournalTypeGlAccounts(
                            owner,
                            executionOptions,
                            divisionCode,
                            10,
                            glAccountCodeAttr);

                    // The cash group is built by the same helper as the bank group with journal
                    // type 12. Both use the division code before it is split.
                    var cashGlAccountsFilterGroup =
                        GetEolXmlFilterGroupForJournalTypeGlAccounts(
                            owner,
                            executionOptions,
                            divisionCode,
                            12,
                            glAccountCodeAttr);

                    // An outer group holds the two journal-type groups. Since both are added with
                    // Or, a line matches when its GL account satisfies either group; an account
                    // covered only by the bank group is still kept.
                    var glAccountsFilterGroups =
                        new FilterGroup(
                            owner,
                            executionOptions);

                    // The bank group joins the outer group with Or.
                    glAccountsFilterGroups
                        .AddFilterGroup(
                            bankGlAccountsFilterGroup,
                            LogicalOperator.Or);

                    // The cash group joins with Or as well, so the order of these two calls does
                    // not narrow the result.
                    glAccountsFilterGroups
                        .AddFilterGroup(
                            cashGlAccountsFilterGroup,
                            LogicalOperator.Or);

                    // The combined group is attached to the query as a single unit, next to the
                    // invoice, journal and line-number filters.
                    qo
                        .AddFilterGroup(
                            glAccountsFilterGroups);

                    // The partition split happens only after the journal-type helpers have used
                    // the unsplit division code.
                    var partitionName =
                        this.SplitPartitionAndProvider(
                            owner,
                            executionOptions,
                            ref divisionCode);

                    // Division row filters use the rewritten code.
                    AddDivisionRowFilters(
                        owner,
                        executionOptions,
                        divisionCode,
                        fields,
                        qo);
                    
                    // Sorting by the selected field gives the rows a defined order before results
                    // are gathered. Aggregations that depend on order, such as 'First value', then
                    // follow it rather than the source order.
                    qo.AddSort(
                        owner,
                        executionOptions,
                        fieldColumn);

                    // The sorted, filtered rows are reduced by the chosen aggregation method.
                    return UdfUtilities.GetResults(
                        owner,
                        executionOptions,
                        partitionName,
                        fields,
                        qo,
                        isNoValueNA,
                        resultAggregationMethod,
                        hints,
                        fieldName);
                }

                // Reached when no field map is known for the REST entity.
                return 
                    UdfUtilities.GetExcelErrorWrapperNA(
                        owner,
                        executionOptions,
                        NAOrigin.MissingEntityFields,
                        hints);
            }
            catch (Exception ex)
            {
                // The exception is reported before the error value is built.
                UdfUtilities.HandleUdfException(
                    owner,
                    executionOptions,
                    ex);

                // This function's own fixed failure code.
                var checkTchk = new UdfCheckAnswer(
                    false,
                    "itgenuck049",
                    "Error on execution.");

                // The value error carries the exception text as detail.
                return
                    UdfUtilities.GetExcelErrorWrapperValue(
                        owner,
                        executionOptions,
                        ErrOrigin.Exception,
                        hints,
                        checkTchk,
                        String.Format("{0}", ex));
            }
        }

        /// <summary>
        /// Parses the named field from the XML received as a response on retrieving Exact Online data.
        /// </summary>
        /// <param name="owner">
        /// The statement. 
        /// The connection to use for the query. 
        /// </param>
        /// <param name="executionOptions">
        ///   Overall execution options.
        /// </param>
        /// <param name="fieldName">Name of the field to use.</param>
        /// <param name="divisionCode">The name of the division table to query, e.g. exactonline700.</param>
        /// <param name="invoiceNumber">Invoice number to return data for, e.g. 15004.</param>
        /// <param name="lineNumber">The order or invoice line number.</param>
        /// <param name="executionHint">
        /// {Description: "Execution hints and new fields per line.",
        ///  Conditional: }
        /// </param>
        /// <param name="isNoValueNA">
        ///     {
        /// Description: 'If true no value (row or cell value) will be returned as missing value (null); if false an error is returned.', 
        ///  Default: false
        ///     }
        /// </param>
        /// <param name="resultAggregationMethod">
        ///     {
        /// Description: 'The aggregation method to apply on returned values.',
        ///  Default: 'First value',
        /// Conditional: 
        ///     }
        ///
        /// </param>
        /// <returns>
        /// The invoice data for division production table exactonline.
        /// </returns>
        [ExcelFunction(
             Name           = "EOLXML_INVOICE_LINE_INFORMATION",
             Description    = "Retrieves the the invoice line for the invoice as offered by Exact Online for a division.")]
        [ExcelArgument(
             Name        = "field",
             Description = "The name of the attribute of the logical, e.g. 'InvoiceNumber'.")]
        [ExcelArgument(
             Name        = "division",
             Description = "The name of the division table to query, e.g. exactonline700.")]
         [ExcelArgument(
             Name        = "invoiceNumber",
             Description = "Invoice number, e.g. 15004.")]
         [ExcelArgument(
             Name        = "lineNumber",
             Description = "The invoice or order line number.")]
        [ExcelArgument(
             Name        = "executionHint",
             Description = "{Description: 'Execution hints and new fields per line.',   Conditional: }") ]
        [ExcelArgument(
             Name        = "isNoValueNA",
             Description = "{Description: 'If true no value (row or cell value) will be returned as missing value (null); if false an error is returned.',   Default: 'false'}",             
             DefaultArgument = "false")]
        [ExcelArgument(
             Name        = "resultAggregationMethod",
             Description = "{ Description: 'The aggregation method to apply.', Default: 'First value', AllowedValues: '[First value, And, Or, Sum, Average, Multiply, Minimum, Maximum, Count, Count all, Count values]'  }",
             DefaultArgument = "First value"
        )]
        public object GetEolXmlInvoiceLineInformation(
            GlobalState             owner,
            ExecutionOptions        executionOptions,
            String                  fieldName,
            String                  divisionCode,
            int                     invoiceNumber,
            int                     lineNumber         ,
            String                  executionHint,
            bool                    isNoValueNA,
            ResultAggregationMethod resultAggregationMethod)
        {
            // Hints are parsed outside the try so that error paths can use them.
            var hints = ExecutionHints.Parse(
                owner,
                executionOptions,
                executionHint);

            // Exceptions below become a value error in the catch.
            try
            {
                // Installation is checked before the arguments.
                UdfCheckAnswer check = this.IsInstalled(
                    owner,
                    executionOptions);

                if (!check.IsSuccess)
                {
                    return
                        UdfUtilities.GetExcelErrorWrapperNA(
                            owner,
                            executionOptions,
                            NAOrigin.NoModelAndOpenConnection,
                            hints,
                            check);
                }

                // Rejects a null or empty field name.
                if (String.IsNullOrEmpty(fieldName))
                {
                    return
                        UdfUtilities.GetExcelErrorWrapperNA(
                            owner,
                            executionOptions,
                            NAOrigin.MissingFieldName,
                            hints);
                }

                // Checks the division code as supplied.
                if (!IsValidDivisionCode(
                        owner,
                        executionOptions,
                        divisionCode))
                {
                    return
                        UdfUtilities.GetExcelErrorWrapperNA(
                            owner,
                            executionOptions,
                            NAOrigin.InvalidExactOnlineDivisionSpecification,
                            hints,
                            null,
                            divisionCode);
                }

                // An invoice number of 0 is rejected. A line number of 0, by contrast, is accepted
                // and only means "all lines".
                if (invoiceNumber == 0)
                {
                    return
                        UdfUtilities.GetExcelErrorWrapperNA(
                            owner,
                            executionOptions,
                            NAOrigin.InvalidParameterValue,
                            hints,
                            null,
                            String.Format(
                                @"{0}:{1}",
                                "invoiceNumber",
                                invoiceNumber));
                }

                // Lines are read from the InvoiceLines entity resolved by QueryTableSoap.
                var entityName = QueryTableSoap("InvoiceLines");

                // A null field map leads to the MissingEntityFields NA.
                var fields =
                    UdfUtilities.GetEntityFieldsOfTable(
                        owner,
                        executionOptions,
                        null,
                        DataContext
                            .Current
                            .GetConnectionManager(
                                owner,
                                executionOptions),
                        entityName,
                        null);

                // The attribute lookups below need the map.
                if (fields != null)
                {
                    // The invoice number is read through INVOICE_INVOICENUMBER_ATTR on the lines
                    // entity, not INVOICENUMBER_ATTR as on invoice headers.
                    var invoiceNumberAttr = fields["INVOICE_INVOICENUMBER_ATTR"];
                    // The line attribute is looked up even when no line number is given.
                    var lineAttr          = fields["LINE_ATTR"];
                    
                    // A fresh query per call.
                    var qo = new QueryObject();

                    // The field name is checked before the select column is built.
                    UdfUtilities.CheckFieldName(
                        owner,
                        executionOptions,
                        fieldName);

                    // Only the requested field is selected.
                    qo.SelectFields = new DatabaseColumnList
                    {
                        new DatabaseColumn(
                            owner,
                            executionOptions,
                            fieldName)
                    };

                    // The invoice number filter is always present.
                    qo.AddFilter(
                        owner,
                        executionOptions,
                        invoiceNumberAttr,
                        CompareOperator.Equals,
                        invoiceNumber);

                    // As for invoice headers, the number goes to both the from and the to
                    // parameter unless all rows are fetched, forming a one-value range.
                    if (!hints.IsFetchAllRows)
                    {
                        this.AddEqualsFilter(
                            owner,
                            executionOptions,
                            qo,
                            InvoiceNumberFromParameter,
                            invoiceNumber);

                        // The to parameter repeats the invoice number.
                        this.AddEqualsFilter(
                            owner,
                            executionOptions,
                            qo,
                            InvoiceNumberToParameter,
                            invoiceNumber);
                    }

                    // A line number of 0 adds no filter, so all lines of the invoice are returned
                    // and reduced by the aggregation method: with Sum over an amount field, an
                    // invoice with lines of 10 and 15 gives 25. A non-zero number keeps only that
                    // line, as a row filter without a named parameter.
                    if (lineNumber != 0)
                    {
                        qo.AddFilter(
                            owner,
                            executionOptions,
                            lineAttr,
                            CompareOperator.Equals,
                            lineNumber);
                    }

                    // The division code is rewritten through ref and the partition name returned,
                    // after all argument filters are built.
                    var partitionName =
                        this.SplitPartitionAndProvider(
                            owner,
                            executionOptions,
                            ref divisionCode);

                    // Division row filters use the rewritten code.
                    AddDivisionRowFilters(
                        owner,
                        executionOptions,
                        divisionCode,
                        fields,
                        qo);

                    // Runs the query in the partition and aggregates the selected field.
                    return UdfUtilities.GetResults(
                        owner,
                        executionOptions,
                        partitionName,
                        fields,
                        qo,
                        isNoValueNA,
                        resultAggregationMethod,
                        hints,
                        fieldName);
                }

                // Reached when the InvoiceLines entity has no field map.
                return 
                    UdfUtilities.GetExcelErrorWrapperNA(
                        owner,
                        executionOptions,
                        NAOrigin.MissingEntityFields,
                        hints);
            }
            catch (Exception ex)
            {
                // The exception is reported before the error value is built.
                UdfUtilities.HandleUdfException(
                    owner,
                    executionOptions,
                    ex);

                // Fixed, unsuccessful answer with this function's own code.
                var checkTchk = new UdfCheckAnswer(
                    false,
                    "itgenuck050",
                    "Error on execution.");

                // Returns a value error with the exception text as detail.
                return
                    UdfUtilities.GetExcelErrorWrapperValue(
                        owner,
                        executionOptions,
                        ErrOrigin.Exception,
                        hints,
                        checkTchk,
                        String.Format("{0}", ex));
            }
        }

#endregion    
    }

#endregion
}
