/*
 * Builds filtered queries against Exact Online tables and checks the values that feed them.
 * GetEolRestTransactionLineInformation checks installation, the field name and the division, picks
 * a REST transaction-line table, looks up its columns, adds one filter per supplied argument and
 * hands the query to UdfUtilities.GetResults. Selector strings made of comma lists, '-' ranges and
 * '*' or '_' wildcards become query filters in AddFilterWithSelectors, GetFilterForSelector and
 * AddRunTypeFilters, and in-memory predicates in ParseRunTypeCodes and GetRunTypeCodePredicate.
 * Smaller helpers build table names, check SOAP parameter ranges and add division or code filters
 * on DivisionColumn and CodeColumn.
 */
namespace Draritix.Producer.Control
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Draritix.Basics;
    using Draritix.Data;
    using Draritix.Producer.Data;
    using Infragistics.Win.UltraWinGrid;
    using System.Runtime.Versioning;
    using System.Windows.Forms;

    public partial class UdfExactOnline: UdfBase
    {
        /// <summary>
        /// Inclusive bounds for IsClientIdValidEolSoap, so 1 and 1000 pass and 1001 fails; zero is
        /// accepted there before these bounds are tested.
        /// </summary>
        private const int _clientIdMin = 1;

        private const int _clientIdMax = 1000;

        /// <summary>
        /// Inclusive bounds for IsDocumentYearValidEolSoap: 2000 and 9999 pass, 1999 fails, and
        /// zero is accepted separately.
        /// </summary>
        private const int _documentYearMin = 2000;

        private const int _documentYearMax = 9999;

        /// <summary>
        /// Returns the requested field for Exact Online transaction lines that match every
        /// non-empty argument, or an Excel NA or value error wrapper. Strings that are null or
        /// empty, numbers that are zero and dates that are null add no filter. Only glAccountCode
        /// goes through the selector syntax; every other code is an exact equality test.
        /// </summary>
        public object GetEolRestTransactionLineInformation(
            GlobalState owner, ExecutionOptions executionOptions
            , string fieldName
            , string divisionCode
            , string projectCode
            , DateTime? dateFrom
            , DateTime? dateTo
            , string glAccountCode
            , string accountCode
            , string itemCode
            , string assetCode
            , string costCenterCode
            , string costUnitCode
            , string currencyCode
            , string journalCode
            , string vatCode
            , string trackingNumber
            , string serialNumber
            , string paymentReference
            , string yourRef
            , long reportingYear
            , long reportingPeriodFrom
            , long reportingPeriodTo
            , int entryNumberFrom
            , int entryNumberTo
            , int invoiceNumberFrom
            , int invoiceNumberTo
            , string executionHint
            , bool isNoValueNA
            , Draritix.Data.ResultAggregationMethod resultAggregationMethod)
        {
            // Hints are parsed before the try block, so every error wrapper below, including the
            // one in the catch, can use them; an exception thrown here is not caught by this
            // method.
            var executionHints = ExecutionHints.Parse(owner, executionOptions, executionHint);

            try
            {
                // The checks run in a fixed order: installation, then field name, then division,
                // and the first failure returns its own NAOrigin.
                var checkAnswer = IsInstalled(owner, executionOptions);

                if (!checkAnswer.IsSuccess)
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.NoModelAndOpenConnection, executionHints, checkAnswer);
                }

                if (string.IsNullOrEmpty(fieldName))
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingFieldName, executionHints, null);
                }

                if (!IsValidDivisionCode(owner, executionOptions, divisionCode))
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.InvalidExactOnlineDivisionSpecification, executionHints, null, context: divisionCode);
                }

                // A non-empty project, GL account, account or item code selects
                // "TransactionLines"; without any of them "TransactionLinesBulk" is used. A GL
                // selector such as "1000-1999" still counts as non-empty and picks
                // "TransactionLines".
                var tableName =
                    !string.IsNullOrEmpty(projectCode)
                    || !string.IsNullOrEmpty(glAccountCode)
                    || !string.IsNullOrEmpty(accountCode)
                    || !string.IsNullOrEmpty(itemCode)
                        ? "TransactionLines"
                        : "TransactionLinesBulk";

                // No schema is passed, so the null schema adds nothing and the name becomes
                // "ExactOnlineREST..TransactionLines" with two dots.
                var fullTableName = QueryTableRest(tableName);

                // When no entity fields come back for the table, the method skips the query and
                // returns the MissingEntityFields NA at the end.
                var entityAnswer = UdfUtilities.GetEntityFieldsOfTable(owner, executionOptions, null, DataContext.Current.GetConnectionManager(owner, executionOptions), fullTableName);

                if (entityAnswer != null)
                {
                    // Columns are looked up by name in the entity collection; the filter blocks
                    // below use these variables, so each name must exist on both the bulk and the
                    // non-bulk table.
                    var projectCodeColumn = entityAnswer["ProjectCode"];
                    var dateColumn = entityAnswer["Date"];
                    var glaCodeColumn = entityAnswer["GlAccountCode"];
                    var accountCodeColumn = entityAnswer["AccountCode"];
                    var itemCodeColumn = entityAnswer["ItemCode"];
                    var assetCodeColumn = entityAnswer["AssetCode"];
                    var costCenterCodeColumn = entityAnswer["CostCenter"];
                    var costUnitCodeColumn = entityAnswer["CostUnit"];
                    var currencyCodeColumn = entityAnswer["Currency"];
                    var journalCodeColumn = entityAnswer["JournalCode"];
                    var vatCodeColumn = entityAnswer["VatCode"];
                    var trackingNumberColumn = entityAnswer["TrackingNumber"];
                    var serialNumberColumn = entityAnswer["SerialNumber"];
                    var paymentReferenceColumn = entityAnswer["PaymentReference"];
                    var yourRefColumn = entityAnswer["YourRef"];
                    var financialYearColumn = entityAnswer["FinancialYear"];
                    var financialPeriodColumn = entityAnswer["FinancialPeriod"];
                    var entryNumberColumn = entityAnswer["EntryNumber"];
                    var invoiceNumberColumn = entityAnswer["InvoiceNumber"];
                    var amountDcColumn = entityAnswer["AmountDc"];
                    var amountFcColumn = entityAnswer["AmountFc"];
                    var quantityColumn = entityAnswer["Quantity"];

                    var queryObject = new QueryObject();

                    // Checks fieldName before any filter is built; fieldName itself is passed to
                    // GetResults at the end rather than added to SelectFields.
                    UdfUtilities.CheckFieldName(owner, executionOptions, fieldName);

                    // Only the two amounts and the quantity are selected.
                    queryObject.SelectFields =
                        new DatabaseColumnList
                        {
                            amountDcColumn,
                            amountFcColumn,
                            quantityColumn
                        };

                    if (!string.IsNullOrEmpty(projectCode))
                    {
                        queryObject.AddFilter(owner, executionOptions, projectCodeColumn, CompareOperator.Equals, projectCode);
                    }

                    // Both dates give an inclusive Between, one date gives an open-ended bound:
                    // dateFrom alone becomes Date >= dateFrom.
                    if (dateFrom.HasValue || dateTo.HasValue)
                    {
                        if (dateFrom.HasValue && dateTo.HasValue)
                        {
                            queryObject.AddFilter(owner, executionOptions, dateColumn, CompareOperator.Between, dateFrom, dateTo);
                        }
                        else if (dateFrom.HasValue)
                        {
                            queryObject.AddFilter(owner, executionOptions, dateColumn, CompareOperator.MoreThanOrEqual, dateFrom);
                        }
                        else if (dateTo.HasValue)
                        {
                            queryObject.AddFilter(owner, executionOptions, dateColumn, CompareOperator.LessThanOrEqual, dateTo);
                        }
                    }

                    // Unlike the other codes, the GL account accepts lists, ranges and wildcards;
                    // a malformed range here throws ValidationException, which the catch below
                    // turns into a value error.
                    AddFilterWithSelectors(owner, executionOptions, queryObject, glaCodeColumn, glAccountCode);

                    if (!string.IsNullOrEmpty(accountCode))
                    {
                        queryObject.AddFilter(owner, executionOptions, accountCodeColumn, CompareOperator.Equals, accountCode);
                    }

                    if (!string.IsNullOrEmpty(itemCode))
                    {
                        queryObject.AddFilter(owner, executionOptions, itemCodeColumn, CompareOperator.Equals, itemCode);
                    }

                    if (!string.IsNullOrEmpty(assetCode))
                    {
                        queryObject.AddFilter(owner, executionOptions, assetCodeColumn, CompareOperator.Equals, assetCode);
                    }

                    if (!string.IsNullOrEmpty(costCenterCode))
                    {
                        queryObject.AddFilter(owner, executionOptions, costCenterCodeColumn, CompareOperator.Equals, costCenterCode);
                    }

                    if (!string.IsNullOrEmpty(costUnitCode))
                    {
                        queryObject.AddFilter(owner, executionOptions, costUnitCodeColumn, CompareOperator.Equals, costUnitCode);
                    }

                    if (!string.IsNullOrEmpty(currencyCode))
                    {
                        queryObject.AddFilter(owner, executionOptions, currencyCodeColumn, CompareOperator.Equals, currencyCode);
                    }

                    if (!string.IsNullOrEmpty(journalCode))
                    {
                        queryObject.AddFilter(owner, executionOptions, journalCodeColumn, CompareOperator.Equals, journalCode);
                    }

                    if (!string.IsNullOrEmpty(vatCode))
                    {
                        queryObject.AddFilter(owner, executionOptions, vatCodeColumn, CompareOperator.Equals, vatCode);
                    }

                    if (!string.IsNullOrEmpty(trackingNumber))
                    {
                        queryObject.AddFilter(owner, executionOptions, trackingNumberColumn, CompareOperator.Equals, trackingNumber);
                    }

                    if (!string.IsNullOrEmpty(serialNumber))
                    {
                        queryObject.AddFilter(owner, executionOptions, serialNumberColumn, CompareOperator.Equals, serialNumber);
                    }

                    if (!string.IsNullOrEmpty(paymentReference))
                    {
                        queryObject.AddFilter(owner, executionOptions, paymentReferenceColumn, CompareOperator.Equals, paymentReference);
                    }

                    if (!string.IsNullOrEmpty(yourRef))
                    {
                        queryObject.AddFilter(owner, executionOptions, yourRefColumn, CompareOperator.Equals, yourRef);
                    }

                    // Zero means no year filter, so financial year 0 cannot be asked for.
                    if (reportingYear != 0)
                    {
                        queryObject.AddFilter(owner, executionOptions, financialYearColumn, CompareOperator.Equals, reportingYear);
                    }

                    // Zero on either side means unbounded. Example: from 3 and to 0 gives
                    // FinancialPeriod >= 3; from 3 and to 6 gives Between 3 and 6.
                    if (reportingPeriodFrom != 0 || reportingPeriodTo != 0)
                    {
                        if (reportingPeriodFrom != 0 && reportingPeriodTo != 0)
                        {
                            queryObject.AddFilter(owner, executionOptions, financialPeriodColumn, CompareOperator.Between, reportingPeriodFrom, reportingPeriodTo);
                        }
                        else if (reportingPeriodFrom != 0)
                        {
                            queryObject.AddFilter(owner, executionOptions, financialPeriodColumn, CompareOperator.MoreThanOrEqual, reportingPeriodFrom);
                        }
                        else if (reportingPeriodTo != 0)
                        {
                            queryObject.AddFilter(owner, executionOptions, financialPeriodColumn, CompareOperator.LessThanOrEqual, reportingPeriodTo);
                        }
                    }

                    // Same zero-means-open rule as the periods, applied to entry numbers.
                    if (entryNumberFrom != 0 || entryNumberTo != 0)
                    {
                        if (entryNumberFrom != 0 && entryNumberTo != 0)
                        {
                            queryObject.AddFilter(owner, executionOptions, entryNumberColumn, CompareOperator.Between, entryNumberFrom, entryNumberTo);
                        }
                        else if (entryNumberFrom != 0)
                        {
                            queryObject.AddFilter(owner, executionOptions, entryNumberColumn, CompareOperator.MoreThanOrEqual, entryNumberFrom);
                        }
                        else if (entryNumberTo != 0)
                        {
                            queryObject.AddFilter(owner, executionOptions, entryNumberColumn, CompareOperator.LessThanOrEqual, entryNumberTo);
                        }
                    }

                    // Same zero-means-open rule, applied to invoice numbers.
                    if (invoiceNumberFrom != 0 || invoiceNumberTo != 0)
                    {
                        if (invoiceNumberFrom != 0 && invoiceNumberTo != 0)
                        {
                            queryObject.AddFilter(owner, executionOptions, invoiceNumberColumn, CompareOperator.Between, invoiceNumberFrom, invoiceNumberTo);
                        }
                        else if (invoiceNumberFrom != 0)
                        {
                            queryObject.AddFilter(owner, executionOptions, invoiceNumberColumn, CompareOperator.MoreThanOrEqual, invoiceNumberFrom);
                        }
                        else if (invoiceNumberTo != 0)
                        {
                            queryObject.AddFilter(owner, executionOptions, invoiceNumberColumn, CompareOperator.LessThanOrEqual, invoiceNumberTo);
                        }
                    }

                    // divisionCode is passed by ref and may come back changed, so the division
                    // filter added next uses the value left after the split, while
                    // IsValidDivisionCode above saw the value as given.
                    var connectionName = SplitPartitionAndProvider(owner, executionOptions, ref divisionCode);

                    // The division filter is added last, after all the argument filters.
                    AddDivisionRowFilters(owner, executionOptions, divisionCode, entityAnswer, queryObject);

                    return
                        UdfUtilities.GetResults(
                            owner, 
                            executionOptions, 
                            connectionName, 
                            entityAnswer, 
                            queryObject, 
                            isNoValueNA, 
                            resultAggregationMethod, 
                            executionHints, 
                            fieldName);
                }

                return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingEntityFields, executionHints, null);
            }
            catch (Exception exception)
            {
                // Any exception from the steps above is handed to HandleUdfException and then
                // returned as a value error carrying the exception text, not rethrown.
                UdfUtilities.HandleUdfException(owner, executionOptions, exception);

                var answer = new UdfCheckAnswer(false, "itgenuck255", "Error occurred.");

                return UdfUtilities.GetExcelErrorWrapperValue(owner, executionOptions, ErrOrigin.Exception, executionHints, answer, $"{exception}");
            }
        }

        /// <summary>
        /// Adds one filter for a run type selector string on the given column. Without any of '*',
        /// '_', '-' or ',' the whole text is one equality test. Comma parts are not trimmed, so "A,
        /// B" tests " B" with its leading space.
        /// </summary>
        private void AddRunTypeFilters(GlobalState owner, ExecutionOptions executionOptions, QueryObject queryObject, DatabaseColumn column, string runTypeCodes)
        {
            if (!string.IsNullOrEmpty(runTypeCodes))
            {
                // Split them up by 'OR' and use as '-' range or direct.
                if (runTypeCodes.Contains("*") 
                    || runTypeCodes.Contains("_")
                    || runTypeCodes.Contains("-")
                    || runTypeCodes.Contains(","))
                {
                    var runTypeCodeParts = runTypeCodes.Split(',');

                    var basicFilters = new List<SimpleFilter>(runTypeCodeParts.Length);

                    // Each part becomes one SimpleFilter. A '-' is checked first, so "A*-B" is a
                    // Between on "A*" and "B", not a wildcard.
                    foreach (var runTypeCode in runTypeCodeParts)
                    {
                        // "-"
                        if (runTypeCode.Contains("-"))
                        {
                            var limits = runTypeCode.Split('-');

                            // Only a single '-' forms a range; "A-B-C" splits into three parts and
                            // falls back to equality on the whole part.
                            if (limits.Length == 2)
                            {
                                var start = limits[0];
                                var end = limits[1];

                                // "A-B" gives Between A and B, "A-" gives >= A, "-B" gives <= B,
                                // and a lone "-" is compared for equality as written.
                                if (!string.IsNullOrEmpty(start) && !string.IsNullOrEmpty(end))
                                {
                                    basicFilters.Add(
                                        new SimpleFilter(
                                            owner, executionOptions, column, CompareOperator.Between, start, end));
                                }
                                else if (!string.IsNullOrEmpty(start))
                                {
                                    basicFilters.Add(
                                        new SimpleFilter(
                                            owner, executionOptions, column, CompareOperator.MoreThanOrEqual, start));
                                }
                                else if (!string.IsNullOrEmpty(end))
                                {
                                    basicFilters.Add(
                                        new SimpleFilter(
                                            owner, executionOptions, column, CompareOperator.LessThanOrEqual, end));
                                }
                                else
                                {
                                    basicFilters.Add(
                                        new SimpleFilter(owner, executionOptions, column, CompareOperator.Equals, runTypeCode));
                                }
                            }
                            else
                            {
                                basicFilters.Add(
                                    new SimpleFilter(owner, executionOptions, column, CompareOperator.Equals, runTypeCode));
                            }
                        }
                        else if (runTypeCode.Contains("*") || runTypeCode.Contains("_"))
                        {
                            // Only '*' is rewritten to '%'; '_' is left in place as the LIKE
                            // single-character wildcard, so "AB_*" becomes LIKE "AB_%".
                            var containsValue = runTypeCode.Replace('*', '%');

                            basicFilters.Add(
                                new SimpleFilter(
                                    owner, executionOptions, column, CompareOperator.Like, containsValue));
                        }
                        else
                        {
                            // All else.
                            basicFilters.Add(
                                new SimpleFilter(owner, executionOptions, column, CompareOperator.Equals, runTypeCode));
                        }
                    }

                    // One part is added directly; with several, each is set to Or inside one group
                    // so the column matches any part.
                    if (basicFilters.Count == 1)
                    {
                        queryObject.AddFilter(owner, executionOptions, basicFilters[0]);
                    }
                    else if (basicFilters.Count > 1)
                    {
                        var filterGroup = new FilterGroup(owner, executionOptions);

                        foreach (var filter in basicFilters)
                        {
                            filter.LogicalOperator = LogicalOperator.Or;

                            filterGroup.Add(owner, executionOptions, filter);
                        }

                        queryObject.AddFilterGroup(filterGroup);
                    }
                }
                else
                {
                    // All else.
                    queryObject.AddFilter(owner, executionOptions, column, CompareOperator.Equals, runTypeCodes);
                }
            }
        }

        /// <summary>
        /// Filters values in memory by a run type selector and returns them as a set; null values
        /// give null and an empty selector keeps every value.
        /// </summary>
        private HashSet<string> IntersectWithRunTypeCodes(GlobalState owner, ExecutionOptions executionOptions, IEnumerable<string> values, string runTypeCodes)
        {
            if (values == null)
            {
                return null;
            }

            if (!string.IsNullOrEmpty(runTypeCodes))
            {
                // ParseRunTypeCodes is an iterator, so it runs again inside Any for each value and
                // any ValidationException surfaces while the HashSet is being filled; with no
                // values it never runs at all.
                var filters = ParseRunTypeCodes(owner, executionOptions, runTypeCodes);

                if (filters != null)
                {
                    values = values.Where(rtc => filters.Any(filter => filter(rtc)));
                }
            }

            // The set uses GenericDataComparer.CaseSensitiveVariant, so duplicates are merged
            // according to that comparer.
            return new HashSet<string>(values, Draritix.Data.GenericDataComparer.CaseSensitiveVariant);
        }

        /// <summary>
        /// Yields one predicate per comma part, with the same split rules as AddRunTypeFilters; a
        /// value matches when any predicate returns true. Parts are not trimmed.
        /// </summary>
        private static IEnumerable<Func<string, bool>> ParseRunTypeCodes(GlobalState owner, ExecutionOptions executionOptions, string runTypeCodes)
        {
            // split them up by 'OR' and use as '-' range or direct!
            if (runTypeCodes.Contains("*") || runTypeCodes.Contains("_") || runTypeCodes.Contains("-") || runTypeCodes.Contains(","))
            {
                var runTypeCodeParts = runTypeCodes.Split(',');

                foreach (var runTypeCodePart in runTypeCodeParts)
                {
                    yield return GetRunTypeCodePredicate(owner, executionOptions, runTypeCodePart);
                }
            }
            else
            {
                // all else.
                var fullFilterTextPart = runTypeCodes;

                // owner and executionOptions are copied into locals that the yielded lambda
                // captures.
                var localOwner = owner;
                var localExecutionOptions = executionOptions;

                // Without selector characters a value matches on exact equality or through
                // MatchesValueLike with the whole text as the pattern.
                yield return
                    v => v == fullFilterTextPart
                         || SqlUtility.MatchesValueLike(localOwner, localExecutionOptions, v, fullFilterTextPart, false);
            }
        }

        /// <summary>
        /// Turns one selector part into an in-memory predicate, mirroring the query filters built
        /// by GetFilterForSelector. Here a part with more than one '-' gives equality instead of an
        /// error.
        /// </summary>
        private static Func<string, bool> GetRunTypeCodePredicate(GlobalState owner, ExecutionOptions executionOptions, string fullFilterTextPart)
        {
            Func<string, bool> predicate;

            // "-"
            if (fullFilterTextPart.Contains("-"))
            {
                var limits = fullFilterTextPart.Split('-');

                if (limits.Length == 2)
                {
                    var fromValue = limits[0];
                    var toValue = limits[1];

                    // A bound that contains any character of selectorCharacters is rejected with a
                    // ValidationException instead of being compared.
                    if (fromValue.Any(p => selectorCharacters.Contains(p)))
                    {
                        throw new ValidationException(
                            owner, executionOptions, "itgenude061",
                            DataContext.Current.Translations.fenladex_ude061_msg);
                    }

                    if (toValue.Any(p => selectorCharacters.Contains(p)))
                    {
                        throw new ValidationException(
                            owner, executionOptions, "itgenude062",
                            DataContext.Current.Translations.fenladex_ude062_msg);
                    }

                    // Ranges compare with string.CompareTo, which is culture-aware and not
                    // numeric: "10" lies within "1-5" because "10" sorts after "1" and before "5".
                    // Null or empty values never fall inside a range.
                    if (!string.IsNullOrEmpty(fromValue) && !string.IsNullOrEmpty(toValue))
                    {
                        predicate = v => !string.IsNullOrEmpty(v) && v.CompareTo(fromValue) >= 0 && v.CompareTo(toValue) <= 0;
                    }
                    else if (!string.IsNullOrEmpty(fromValue))
                    {
                        predicate = v => !string.IsNullOrEmpty(v) && v.CompareTo(fromValue) >= 0;
                    }
                    else if (!string.IsNullOrEmpty(toValue))
                    {
                        predicate = v => !string.IsNullOrEmpty(v) && v.CompareTo(toValue) <= 0;
                    }
                    else
                    {
                        // A lone "-" has two empty bounds and matches only the text "-" itself.
                        predicate = v => v == fullFilterTextPart;
                    }
                }
                else
                {
                    predicate = v => v == fullFilterTextPart;
                }
            }
            else if (fullFilterTextPart.Contains("*") || fullFilterTextPart.Contains("_"))
            {
                // Only '*' becomes '%'; '_' stays as the single-character wildcard. The false flag
                // is passed to MatchesValueLike as stringComparisonCaseSensitive.
                var filterValue = fullFilterTextPart.Replace('*', '%');

                var stringComparisonCaseSensitive = false;

                predicate = v => SqlUtility.MatchesValueLike(owner, executionOptions, v, filterValue, stringComparisonCaseSensitive);
            }
            else
            {
                // all else
                predicate = v => v == fullFilterTextPart;
            }

            return predicate;
        }

        /// <summary>
        /// Builds the query filter for one selector part, or null for an empty part so callers can
        /// skip it. A '-' is checked before the wildcards, and a part with more than one '-' throws
        /// ValidationException.
        /// </summary>
        protected SimpleFilter GetFilterForSelector(
            GlobalState owner,
            ExecutionOptions executionOptions,
            DatabaseColumn field,
            string part)
        {
            if (string.IsNullOrEmpty(part))
            {
                return null;
            }

            // split them up by 'OR' and use as '-' range or direct!
            if (part.Contains("-"))
            {
                var limits = part.Split('-');

                if (limits.Length == 2)
                {
                    var fromValue = limits[0];
                    var toValue = limits[1];

                    // Either bound containing a character of selectorCharacters is refused, with a separate
                    // message code for each side.
                    if (fromValue.Any(p => selectorCharacters.Contains(p)))
                    {
                        throw new ValidationException(
                            owner, executionOptions, "itgenude063",
                            DataContext.Current.Translations.fenladex_ude063_msg);
                    }

                    if (toValue.Any(p => selectorCharacters.Contains(p)))
                    {
                        throw new ValidationException(
                            owner, executionOptions, "itgenude064",
                            DataContext.Current.Translations.fenladex_ude064_msg);
                    }

                    // "1000-1999" gives Between, "1000-" gives >= 1000, and "-1999" gives <= 1999.
                    if (!string.IsNullOrEmpty(fromValue) && !string.IsNullOrEmpty(toValue))
                    {
                        return new SimpleFilter(owner, executionOptions, field, CompareOperator.Between, fromValue, toValue);
                    }
                    else if (!string.IsNullOrEmpty(fromValue))
                    {
                        return new SimpleFilter(owner, executionOptions, field, CompareOperator.MoreThanOrEqual, fromValue);
                    }
                    else
                    {
                        return new SimpleFilter(owner, executionOptions, field, CompareOperator.LessThanOrEqual, toValue);
                    }
                }
                else
                {
                    // Several dashes, such as "1-2-3", are refused rather than read as a range.
                    throw new ValidationException(
                        owner, executionOptions, "itgenude060",
                        DataContext.Current.Translations.fenladex_ude060_msg);
                }
            }
            else if (part.Contains("*") || part.Contains("_"))
            {
                // Example: "40*" becomes LIKE "40%"; '_' is passed on unchanged.
                part = part.Replace('*', '%');

                return new SimpleFilter(owner, executionOptions, field, CompareOperator.Like, part);
            }
            else
            {
                // all else.
                return new SimpleFilter(owner, executionOptions, field, CompareOperator.Equals, part);
            }
        }

        /// <summary>
        /// Adds the filter for a selector value such as a list, range or wildcard. The selector
        /// syntax is parsed only when the value contains a character of selectorCharacters; otherwise the whole
        /// text is one equality test. Parts are trimmed, so "1, 2" filters on "1" and "2".
        /// </summary>
        protected void AddFilterWithSelectors(
            GlobalState owner,
            ExecutionOptions executionOptions,
            QueryObject queryObject,
            DatabaseColumn field, string value)
        {
            // Null or empty values add no filter at all.
            if (!string.IsNullOrEmpty(value))
            {
                if (value.Any(p => selectorCharacters.Contains(p)))
                {
                    // First ',' for OR.
                    if (value.Contains(','))
                    {
                        // ',' split could not have been done before parsing '-', e.g. 1.2-1.3.
                        var valueParts = value.Split(',').Select(m => m.Trim()).ToArray();

                        // Example: "1000-1999, 2500*" yields an Or group with Between 1000 and
                        // 1999 and LIKE "2500%". Blank parts such as the middle of "1, ,2" return
                        // null and are skipped.
                        if (valueParts.Length > 1)
                        {
                            var filterGroup = new FilterGroup(owner, executionOptions);

                            foreach (var valuePart in valueParts)
                            {
                                var resultingFilter = GetFilterForSelector(owner, executionOptions, field, valuePart);

                                if (resultingFilter != null)
                                {
                                    // OR.
                                    resultingFilter.LogicalOperator = LogicalOperator.Or;

                                    filterGroup.Add(owner, executionOptions, resultingFilter);
                                }
                            }

                            // When every part is blank, as in ",", the group stays empty and this
                            // field gets no filter.
                            if (filterGroup.FilterCount > 0)
                            {
                                // Default is AND.
                                queryObject.AddFilterGroup(filterGroup);
                            }
                        }
                        else if (valueParts.Length == 1)
                        {
                            var resultingFilter = GetFilterForSelector(owner, executionOptions, field, valueParts[0]);

                            if (resultingFilter != null)
                            {
                                queryObject.AddFilter(owner, executionOptions, resultingFilter);
                            }
                        }
                        else
                        {
                            queryObject.AddFilter(owner, executionOptions, field, CompareOperator.Equals, value);
                        }
                    }
                    else
                    {
                        var resultingFilter = GetFilterForSelector(owner, executionOptions, field, value);

                        if (resultingFilter != null)
                        {
                            queryObject.AddFilter(owner, executionOptions, resultingFilter);
                        }
                    }
                }
                else
                {
                    // Fall back to old style: without '-', '_' and '*'.
                    queryObject.AddFilter(owner, executionOptions, field, CompareOperator.Equals, value);
                }
            }
        }

        /// <summary>
        /// Adds an equality filter on the column for the given value.
        /// </summary>
        private void AddEqualsFilter(
            GlobalState owner,
            ExecutionOptions executionOptions, 
            QueryObject queryObject,
            DatabaseColumn column, 
            object value)
        {
            queryObject.AddFilter(owner, executionOptions, column, CompareOperator.Equals, value);
        }

        /// <summary>
        /// True for default(DateTime) and for 30 December 1899, which is day zero of OLE Automation
        /// dates; both count as no date.
        /// </summary>
        private static bool IsZeroNullOrInvalidDate(DateTime dateValue)
        {
            if (dateValue == default(DateTime) || (dateValue.Year == 1899 && dateValue.Month == 12 && dateValue.Day == 30))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Prefixes a table name for the XML (SOAP) provider, for example
        /// "ExactOnlineXML.XML.Journals".
        /// </summary>
        private static string QueryTableSoap(string vlTableName)
        {
            return "ExactOnlineXML.XML." + vlTableName;
        }

        /// <summary>
        /// Builds a REST table name; a null schema adds nothing, so "ExactOnlineREST..Name" keeps
        /// two dots.
        /// </summary>
        private static string QueryTableRest(string tableName, string schemaName = null)
        {
            return "ExactOnlineREST." + schemaName + "." + tableName;
        }

        /// <summary>
        /// Zero is allowed for queries.
        /// </summary>
        private static bool IsClientIdValidEolSoap(long clientId)
        {
            // Any value from 1 to 1000 passes; a negative value or 1001 fails.
            if (clientId == 0L)
            {
                return true;
            }

            if (clientId < _clientIdMin)
            {
                return false;
            }

            if (clientId > _clientIdMax)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Zero is allowed; otherwise the year must lie from 2000 to 9999, so 1999 and 10000 fail.
        /// </summary>
        private static bool IsDocumentYearValidEolSoap(long documentYear)
        {
            if (documentYear == 0L)
            {
                return true;
            }

            if (documentYear < _documentYearMin)
            {
                return false;
            }

            if (documentYear > _documentYearMax)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Zero is allowed for queries.
        /// </summary>
        private static bool IsMonthValidEolSoap(long month)
        {
            // Only negative months fail; there is no upper bound, so 13 passes.
            if (month == 0L)
            {
                return true;
            }

            if (month >= 1L)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Adds Division = number on the shared DivisionColumn when a code is given; the code is
        /// converted with DataUtility.ConvertToLong, so "12" filters on 12.
        /// </summary>
        private static void AddDivisionRowFilters(GlobalState owner, ExecutionOptions executionOptions, string divisionCode, EntityFieldCollection entityFields, QueryObject queryObject)
        {
            if (!string.IsNullOrEmpty(divisionCode))
            {
                var divisionNumber = DataUtility.ConvertToLong(owner, executionOptions, divisionCode);

                queryObject.AddFilter(owner, executionOptions, DivisionColumn, CompareOperator.Equals, divisionNumber);
            }
        }

        /// <summary>
        /// Adds Code = code on the shared CodeColumn only when the code is non-empty.
        /// </summary>
        private static void AddCodeRowFilters(GlobalState owner, ExecutionOptions executionOptions, string code, EntityFieldCollection entityFields, QueryObject queryObject)
        {
            if (!string.IsNullOrEmpty(code))
            {
                queryObject.AddFilter(owner, executionOptions, CodeColumn, CompareOperator.Equals, code);
            }
        }
    }
}
