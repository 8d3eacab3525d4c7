/*
 * Six public lookups each return one requested field from a single table (item accounts, items,
 * item prices, item valuations, item warehouses, payment conditions) for an Exact Online division.
 * Each one parses the execution hints, then checks installation, field name and division code,
 * returning an NA wrapper at the first failure. It resolves the table's entity fields through the
 * current data context's connection manager and builds a QueryObject that selects the field and
 * adds one condition per supplied argument. It then splits the provider from the division code,
 * adds division filters and passes everything to UdfUtilities.GetResults. Exceptions become Value
 * wrappers.
 */
using System;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// User Defined Functions for Microsoft Excel calling into Exact Online using Draritix ProducerOffice.
    /// </summary>
    public partial class UdfExactOnline : UdfBase
    {
        /// <summary>
        /// Looks up one field of item-account rows for one item, narrowing the rows by whichever
        /// optional purchase arguments carry a value. Empty strings, a zero unitFactor and false
        /// flags add no condition. So with only itemCode given, every item-account row of that item
        /// in the division is a candidate, and the choice among several rows is left to GetResults
        /// and resultAggregationMethod.
        /// </summary>
        public object GetEolXmlItemAccountInformation(
             GlobalState owner
            , ExecutionOptions executionOptions
            , string fieldName
            , string divisionCode
            , string itemCode
            , bool usePrimary
            , bool canDropShip
            , string currencyCode
            , string unitCode
            , string unitType
            , int unitFactor
            , string executionHint
            , bool isNoValueNA
            , ResultAggregationMethod resultAggregationMethod
            )
        {
            // Hints are parsed before the try block, so every error wrapper below can use them,
            // including the one in the catch. An exception raised while parsing them is not caught
            // here and reaches the caller.
            ExecutionHints hints = ExecutionHints.Parse(owner, executionOptions, executionHint);

            try
            {
                //
                // Prerequisites.
                //

                UdfCheckAnswer checkAnswer = IsInstalled(owner, executionOptions);

                // The checks run in a fixed order and return at the first failure. A call that is
                // both uninstalled and missing a field name reports only the
                // NoModelAndOpenConnection origin. The checkAnswer is passed along so its details
                // reach the wrapper.
                if (checkAnswer.IsSuccess == false)
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.NoModelAndOpenConnection, hints, checkAnswer);

                if (string.IsNullOrEmpty(fieldName))
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingFieldName, hints, null);

                if (!IsValidDivisionCode(owner, executionOptions, divisionCode))
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.InvalidExactOnlineDivisionSpecification, hints, null, divisionCode);

                // Null and empty item codes are both rejected. In either case the detail text
                // becomes "itemCode:" with nothing after the colon, so the wrapper cannot tell the
                // two apart.
                if (string.IsNullOrEmpty(itemCode))
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.InvalidParameterValue, hints, null, "itemCode:" + itemCode);

                // QueryTableSoap turns the logical table name into the base type whose entity
                // fields are then fetched from the current data context's connection manager.
                string baseType = QueryTableSoap("ItemAccounts");

                //
                // Check if the parameters make sense.
                //
                EntityFieldCollection entityFields =
                    UdfUtilities.GetEntityFieldsOfTable(
                       owner
                      , executionOptions
                      , null
                      , DataContext.Current.GetConnectionManager(owner, executionOptions)
                      , baseType);

                // A null field collection means the table's columns could not be resolved, and the
                // else branch returns the MissingEntityFields NA instead of querying.
                if (entityFields != null)
                {
                    // All columns are looked up by their fixed upper-case names up front,
                    // including those for filters that may never be added. The item code column
                    // here carries the ITEMACCOUNTS_ prefix, unlike the plain ITEM_CODE_ATTR used
                    // for prices and valuations.
                    DatabaseColumn colItemAccounts_ItemCode_Attr = entityFields["ITEMACCOUNTS_ITEM_CODE_ATTR"];

                    DatabaseColumn colPurchaseUnit_Code_Attr = entityFields["PURCHASE_UNIT_CODE_ATTR"];
                    DatabaseColumn colPurchaseUnit_Type_Attr = entityFields["PURCHASE_UNIT_TYPE_ATTR"];
                    DatabaseColumn colPurchasePrice_CurrencyCode_Attr = entityFields["PURCHASE_PRICE_CURRENCY_CODE_ATTR"];
                    DatabaseColumn colPurchaseUnitFactor = entityFields["PURCHASE_UNITFACTOR"];

                    DatabaseColumn colItemAccounts_IsPrimary = entityFields["ISPRIMARY"];
                    DatabaseColumn colItemAccounts_CanDropShip = entityFields["CANDROPSHIP"];

                    QueryObject queryObject = new QueryObject();
                    // CheckFieldName runs before the caller's name becomes the only selected
                    // column. Any exception it raises lands in the catch block below and comes
                    // back as a Value error rather than an NA.
                    UdfUtilities.CheckFieldName(owner, executionOptions, fieldName);
                    queryObject.SelectFields = new DatabaseColumnList { new DatabaseColumn(owner, executionOptions, fieldName) };
                    // This item code condition is added unconditionally, because itemCode was
                    // verified non-empty above.
                    queryObject.AddFilter(
                        owner,
                        executionOptions,
                        colItemAccounts_ItemCode_Attr,
                        CompareOperator.Equals,
                        itemCode, null
                        );

                    // When the hints do not request all rows, AddEqualsFilter registers cItemCode
                    // with the same item code as a second, separate equality. With a fetch-all
                    // hint, only the column filter above narrows by item.
                    if (!hints.IsFetchAllRows)
                        AddEqualsFilter(owner, executionOptions, queryObject, cItemCode, itemCode);

                    // Each optional text argument adds an equality only when it is non-empty. For
                    // example, unitCode "" with unitType "X" filters on unit type alone and
                    // accepts any purchase unit code.
                    if (!string.IsNullOrEmpty(unitCode))
                        queryObject.AddFilter(
                            owner,
                            executionOptions,
                            colPurchaseUnit_Code_Attr,
                            CompareOperator.Equals,
                            unitCode, null
                            );

                    if (!string.IsNullOrEmpty(unitType))
                        queryObject.AddFilter(
                            owner,
                            executionOptions,
                            colPurchaseUnit_Type_Attr,
                            CompareOperator.Equals,
                            unitType, null
                            );

                    // The currency is matched against the purchase price currency column, not a
                    // sales one.
                    if (!string.IsNullOrEmpty(currencyCode))
                        queryObject.AddFilter(
                            owner,
                            executionOptions,
                            colPurchasePrice_CurrencyCode_Attr,
                            CompareOperator.Equals,
                            currencyCode, null
                            );

                    // Zero stands for "not given": a unitFactor of 0 adds no condition and rows
                    // with any factor match, while a factor of 2 adds PURCHASE_UNITFACTOR = 2.
                    if (unitFactor != 0)
                        queryObject.AddFilter(
                            owner,
                            executionOptions,
                            colPurchaseUnitFactor,
                            CompareOperator.Equals,
                            unitFactor, null
                            );

                    // The flag only narrows. True requires ISPRIMARY = 1, while false adds
                    // nothing, so it returns primary and non-primary rows alike rather than only
                    // non-primary ones.
                    if (usePrimary)
                        queryObject.AddFilter(
                            owner,
                            executionOptions,
                            colItemAccounts_IsPrimary,
                            CompareOperator.Equals,
                            1, null
                            );

                    // canDropShip follows the same one-sided rule as usePrimary: true requires
                    // CANDROPSHIP = 1, and false leaves the column unfiltered.
                    if (canDropShip)
                        queryObject.AddFilter(
                            owner,
                            executionOptions,
                            colItemAccounts_CanDropShip,
                            CompareOperator.Equals,
                            1, null
                            );

                    // SplitPartitionAndProvider receives divisionCode by reference and may rewrite
                    // it, separating off the provider it returns. It must run before
                    // AddDivisionRowFilters so that the filters see the rewritten code rather than
                    // the caller's combined text.
                    string provider = SplitPartitionAndProvider(owner, executionOptions, ref divisionCode);

                    // Division filters are added last, after all column filters, and receive the
                    // field collection so they can locate the table's own division columns.
                    AddDivisionRowFilters(owner, executionOptions, divisionCode, entityFields, queryObject);

                    // The provider, field collection and finished query go to GetResults together
                    // with isNoValueNA, resultAggregationMethod, hints and the requested field
                    // name, all unchanged from the caller.
                    return UdfUtilities.GetResults(owner, executionOptions, provider, entityFields, queryObject
                        , isNoValueNA
                        , resultAggregationMethod
                        , hints, fieldName);
                }
                else
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingEntityFields, hints);
                }

            }
            catch (Exception e)
            {
                // The exception is passed to HandleUdfException first and then turned into a
                // return value, so a failure during lookup or query shows up as a cell result
                // instead of propagating.
                UdfUtilities.HandleUdfException(owner, executionOptions, e);

                // Each lookup in this file builds its catch answer with its own code string, so
                // the code in a returned error identifies which lookup failed.
                UdfCheckAnswer checkAnswer = new UdfCheckAnswer(false, "itgenuck071", "Error occurred.");

                // string.Format("{0}", e) calls e.ToString(), so the detail text holds the
                // exception type, message and stack trace, not only the message.
                return UdfUtilities.GetExcelErrorWrapperValue(owner, executionOptions
                    , ErrOrigin.Exception, hints, checkAnswer, string.Format("{0}", e));
            }
        }

        /// <summary>
        /// Returns one field of the item whose CODE_ATTR equals itemCode. Beyond the shared
        /// prerequisite checks it takes no further filter arguments, so all narrowing comes from
        /// the item code, the hints and the division.
        /// </summary>
        public object GetEolXmlItemInformation(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string fieldName,
            string divisionCode,
            string itemCode,
            string executionHint,
            bool isNoValueNA,
            ResultAggregationMethod resultAggregationMethod)
        {
            // As in the other lookups, parsing outside the try means a hint parsing failure
            // escapes this method rather than becoming a Value wrapper.
            ExecutionHints hints = ExecutionHints.Parse(owner, executionOptions, executionHint);

            try
            {
                //
                // Prerequisites.
                //

                UdfCheckAnswer checkAnswer = IsInstalled(owner, executionOptions);

                if (checkAnswer.IsSuccess == false)
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.NoModelAndOpenConnection, hints, checkAnswer);

                if (string.IsNullOrEmpty(fieldName))
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingFieldName, hints, null);

                if (!IsValidDivisionCode(owner, executionOptions, divisionCode))
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.InvalidExactOnlineDivisionSpecification, hints, null, divisionCode);

                if (string.IsNullOrEmpty(itemCode))
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.InvalidParameterValue, hints, null, "itemCode:" + itemCode);

                string baseType = QueryTableSoap("Items");

                //
                // Check if the parameters make sense.
                //
                EntityFieldCollection entityFields =
                    UdfUtilities.GetEntityFieldsOfTable(
                       owner
                      , executionOptions
                      , null
                      , DataContext.Current.GetConnectionManager(owner, executionOptions)
                      , baseType);

                if (entityFields != null)
                {
                    // Items use an unprefixed CODE_ATTR column for their own code, where the
                    // related tables use item-code columns with an ITEM or table prefix.
                    DatabaseColumn colItemCode_Attr = entityFields["CODE_ATTR"];

                    QueryObject queryObject = new QueryObject();
                    UdfUtilities.CheckFieldName(owner, executionOptions, fieldName);
                    queryObject.SelectFields = new DatabaseColumnList { new DatabaseColumn(owner, executionOptions, fieldName) };
                    queryObject.AddFilter(
                        owner,
                        executionOptions,
                        colItemCode_Attr,
                        CompareOperator.Equals, itemCode, null
                        );

                    // As with item accounts, the extra cItemCode equality is skipped whenever the
                    // hints ask for all rows.
                    if (!hints.IsFetchAllRows)
                        AddEqualsFilter(owner, executionOptions, queryObject, cItemCode, itemCode);

                    string provider = SplitPartitionAndProvider(owner, executionOptions, ref divisionCode);

                    AddDivisionRowFilters(owner, executionOptions, divisionCode, entityFields, queryObject);

                    return UdfUtilities.GetResults(owner, executionOptions, provider, entityFields, queryObject, isNoValueNA, resultAggregationMethod, hints, fieldName);
                }
                else
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingEntityFields, hints);
                }

            }
            catch (Exception e)
            {
                UdfUtilities.HandleUdfException(owner, executionOptions, e);

                UdfCheckAnswer checkAnswer = new UdfCheckAnswer(false, "itgenuck072", "Error occurred.");

                return UdfUtilities.GetExcelErrorWrapperValue(owner, executionOptions
                    , ErrOrigin.Exception, hints, checkAnswer, string.Format("{0}", e));
            }
        }

        /// <summary>
        /// Looks up one field of item price rows valid on a given date. Unlike the other lookups,
        /// missing project, account and employee arguments are not ignored: they turn into IS NULL
        /// conditions. A call without them therefore selects only prices bound to none of these.
        /// Unit type, currency, unit factor and quantity stay optional and add nothing when empty
        /// or zero.
        /// </summary>
        public object GetEolXmlItemPriceInformation(
             GlobalState owner
            , ExecutionOptions executionOptions
            , string fieldName
            , string divisionCode
            , string itemCode
            , string projectCode
            , string accountCode
            , long employeeHid
            , DateTime calendarDateUtc
            , string unitType
            , int unitFactor
            , int quantity
            , string currencyCode
            , string executionHint
            , bool isNoValueNA
            , ResultAggregationMethod resultAggregationMethod
            )
        {
            ExecutionHints hints = ExecutionHints.Parse(owner, executionOptions, executionHint);

            try
            {
                //
                // Prerequisites.
                //

                UdfCheckAnswer checkAnswer = IsInstalled(owner, executionOptions);

                if (checkAnswer.IsSuccess == false)
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.NoModelAndOpenConnection, hints, checkAnswer);

                if (string.IsNullOrEmpty(fieldName))
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingFieldName, hints, null);

                if (!IsValidDivisionCode(owner, executionOptions, divisionCode))
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.InvalidExactOnlineDivisionSpecification, hints, null, divisionCode);

                if (string.IsNullOrEmpty(itemCode))
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.InvalidParameterValue, hints, null, "itemCode:" + itemCode);

                string baseType = QueryTableSoap("ItemPrices");

                //
                // Check if the parameters make sense.
                //
                EntityFieldCollection entityFields =
                    UdfUtilities.GetEntityFieldsOfTable(
                       owner
                      , executionOptions
                      , null
                      , DataContext.Current.GetConnectionManager(owner, executionOptions)
                      , baseType);


                // Each of the three _ATTR columns fetched next gets a condition in every call:
                // item by equality, and project and account by equality or IS NULL.
                if (entityFields != null)
                {
                    DatabaseColumn colItemCode_Attr = entityFields["ITEM_CODE_ATTR"];
                    DatabaseColumn colProjectCode_Attr = entityFields["PROJECT_CODE_ATTR"];
                    DatabaseColumn colAccountCode_Attr = entityFields["ACCOUNT_CODE_ATTR"];

                    DatabaseColumn colUnitType = entityFields["UNIT_TYPE_ATTR"];
                    DatabaseColumn colCurrencyCode = entityFields["CURRENCY_CODE_ATTR"];
                    DatabaseColumn colUnitFactor = entityFields["UNITFACTOR"];
                    DatabaseColumn colQuantity = entityFields["QUANTITY"];

                    DatabaseColumn colEmployee = entityFields["EMPLOYEE_EMPLOYEEHID_ATTR"];
                    DatabaseColumn colStartDate = entityFields["DATESTART"];
                    DatabaseColumn colEndDate = entityFields["DATEEND"];

                    QueryObject queryObject = new QueryObject();
                    UdfUtilities.CheckFieldName(owner, executionOptions, fieldName);
                    queryObject.SelectFields = new DatabaseColumnList { new DatabaseColumn(owner, executionOptions, fieldName) };
                    queryObject.AddFilter(
                        owner,
                        executionOptions,
                        colItemCode_Attr,
                        CompareOperator.Equals, itemCode, null
                        );

                    if (!hints.IsFetchAllRows)
                        AddEqualsFilter(owner, executionOptions, queryObject, cItemCode, itemCode);

                    // An empty projectCode does not mean "any project"; it adds PROJECT_CODE_ATTR
                    // IS NULL. For example, a price row for project P is excluded when projectCode
                    // is "", and it is among the matches when projectCode is "P".
                    if (!String.IsNullOrEmpty(projectCode))
                        queryObject.AddFilter(
                            owner,
                            executionOptions,
                            colProjectCode_Attr,
                            CompareOperator.Equals,
                            projectCode, null
                            );
                    else
                        queryObject.AddFilter(
                            owner,
                            executionOptions,
                            colProjectCode_Attr,
                            CompareOperator.IsNull,
                            true, null
                            );

                    // The account code follows the same two-way rule: a given code must match, and
                    // an empty one restricts to rows without an account.
                    if (!String.IsNullOrEmpty(accountCode))
                        queryObject.AddFilter(
                            owner,
                            executionOptions,
                            colAccountCode_Attr,
                            CompareOperator.Equals,
                            accountCode, null
                            );
                    else
                        queryObject.AddFilter(
                            owner,
                            executionOptions,
                            colAccountCode_Attr,
                            CompareOperator.IsNull,
                            true, null
                            );

                    // Unit type and currency are one-sided, unlike project and account: empty adds
                    // no condition and any stored value matches.
                    if (!string.IsNullOrEmpty(unitType))
                        queryObject.AddFilter(
                            owner,
                            executionOptions,
                            colUnitType,
                            CompareOperator.Equals,
                            unitType, null
                            );

                    if (!string.IsNullOrEmpty(currencyCode))
                        queryObject.AddFilter(
                            owner,
                            executionOptions,
                            colCurrencyCode,
                            CompareOperator.Equals,
                            currencyCode, null
                            );

                    if (unitFactor != 0)
                        queryObject.AddFilter(
                            owner,
                            executionOptions,
                            colUnitFactor,
                            CompareOperator.Equals,
                            unitFactor, null
                            );

                    // A quantity of 0 adds nothing, so rows of every quantity remain. A quantity
                    // of 10 keeps only rows whose QUANTITY equals exactly 10, and a row stored
                    // with 5 does not match.
                    if (quantity != 0)
                        queryObject.AddFilter(
                            owner,
                            executionOptions,
                            colQuantity,
                            CompareOperator.Equals,
                            quantity, null
                            );

                    // employeeHid uses the two-way rule with zero as "not given". Zero restricts
                    // to rows with no employee, while any other number must equal
                    // EMPLOYEE_EMPLOYEEHID_ATTR.
                    if (employeeHid != 0)
                        queryObject.AddFilter(
                            owner,
                            executionOptions,
                            colEmployee,
                            CompareOperator.Equals,
                            employeeHid, null
                            );
                    else
                        queryObject.AddFilter(
                            owner,
                            executionOptions,
                            colEmployee,
                            CompareOperator.IsNull,
                            true, null
                            );

                    // Dates before JustAfterBeginOfTheWorld are replaced by the current UTC time,
                    // so such a date asks for prices valid at the moment of the call. The
                    // replacement happens before both date conditions are built, so they share one
                    // instant.
                    if (calendarDateUtc < JustAfterBeginOfTheWorld)
                    {
                        calendarDateUtc = DateTime.UtcNow;
                    }

                    // The start bound is inclusive, so a row whose DATESTART equals
                    // calendarDateUtc qualifies.
                    queryObject.AddFilter(
                        owner,
                        executionOptions,
                        colStartDate,
                        CompareOperator.LessThanOrEqual,
                        calendarDateUtc, null
                    );

                    // The end-date conditions live in their own group, with the second joined by
                    // Or. With date D, a row qualifies on this side when DATEEND is after D or
                    // empty. A row ending exactly at D is excluded because MoreThan is strict,
                    // while a row with no end date is kept as open-ended.
                    FilterGroup noEndDateFilterGroup = new FilterGroup(owner, executionOptions);
                    noEndDateFilterGroup.Add(owner, executionOptions, colEndDate, CompareOperator.MoreThan, calendarDateUtc);
                    noEndDateFilterGroup.Add(owner, executionOptions, colEndDate, CompareOperator.IsNull, true, logicalOperator: LogicalOperator.Or);

                    queryObject.AddFilterGroup(noEndDateFilterGroup);

                    // The split comes after all date and code filters and before the division
                    // filters that depend on the rewritten divisionCode.
                    string provider = SplitPartitionAndProvider(owner, executionOptions, ref divisionCode);

                    AddDivisionRowFilters(owner, executionOptions, divisionCode, entityFields, queryObject);

                    return UdfUtilities.GetResults(owner, executionOptions, provider, entityFields, queryObject, isNoValueNA, resultAggregationMethod, hints, fieldName);
                }
                else
                {
                    // Reached when the ItemPrices fields could not be resolved; no query is
                    // attempted.
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingEntityFields, hints);
                }

            }
            catch (Exception e)
            {
                UdfUtilities.HandleUdfException(owner, executionOptions, e);

                UdfCheckAnswer checkAnswer = new UdfCheckAnswer(false, "itgenuck073", "Error occurred.");

                return UdfUtilities.GetExcelErrorWrapperValue(owner, executionOptions
                    , ErrOrigin.Exception, hints, checkAnswer, string.Format("{0}", e));
            }
        }

        /// <summary>
        /// Looks up one field of item valuation rows. Here the item code is optional, so with
        /// itemCode and warehouseCode both empty the query is narrowed only by division. No
        /// hint-dependent cItemCode equality is added in any case.
        /// </summary>
        public object GetEolXmlItemValuationsInformation(
             GlobalState owner
            , ExecutionOptions executionOptions
            , string fieldName
            , string divisionCode
            , string itemCode
            , string warehouseCode
            , string executionHint
            , bool isNoValueNA
            , ResultAggregationMethod resultAggregationMethod
            )
        {
            ExecutionHints hints = ExecutionHints.Parse(owner, executionOptions, executionHint);

            try
            {
                //
                // Prerequisites.
                //

                UdfCheckAnswer checkAnswer = IsInstalled(owner, executionOptions);

                if (checkAnswer.IsSuccess == false)
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.NoModelAndOpenConnection, hints, checkAnswer);

                if (string.IsNullOrEmpty(fieldName))
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingFieldName, hints, null);

                // No item code check follows, unlike the item, item account and price lookups,
                // because the code only narrows when present.
                if (!IsValidDivisionCode(owner, executionOptions, divisionCode))
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.InvalidExactOnlineDivisionSpecification, hints, null, divisionCode);

                string baseType = QueryTableSoap("ItemValuations");

                //
                // Check if the parameters make sense.
                //
                EntityFieldCollection entityFields =
                    UdfUtilities.GetEntityFieldsOfTable(
                       owner
                      , executionOptions
                      , null
                      , DataContext.Current.GetConnectionManager(owner, executionOptions)
                      , baseType);

                if (entityFields != null)
                {
                    DatabaseColumn colItemCode_Attr = entityFields["ITEM_CODE_ATTR"];
                    DatabaseColumn colWarehouseCode_Attr = entityFields["WAREHOUSE_CODE_ATTR"];
                    // Valuations resolve their division column by the name DIVISION_CODE and
                    // filter it directly, instead of calling AddDivisionRowFilters.
                    DatabaseColumn colDivisionCodeAttr = entityFields["DIVISION_CODE"];

                    QueryObject queryObject = new QueryObject();
                    UdfUtilities.CheckFieldName(owner, executionOptions, fieldName);
                    queryObject.SelectFields = new DatabaseColumnList { new DatabaseColumn(owner, executionOptions, fieldName) };

                    if (!string.IsNullOrEmpty(itemCode))
                        queryObject.AddFilter(
                            owner,
                            executionOptions,
                            colItemCode_Attr,
                            CompareOperator.Equals, itemCode, null
                            );

                    if (!string.IsNullOrEmpty(warehouseCode))
                        queryObject.AddFilter(
                            owner,
                            executionOptions,
                            colWarehouseCode_Attr,
                            CompareOperator.Equals, warehouseCode, null
                            );

                    // The split runs before the division filter below, so that filter compares
                    // against the code as rewritten by SplitPartitionAndProvider. If the rewritten
                    // code is empty, no division condition is added at all.
                    string provider = SplitPartitionAndProvider(owner, executionOptions, ref divisionCode);

                    // The division filter is added whenever a division code is given, with or
                    // without an item code.
                    if (!string.IsNullOrEmpty(divisionCode))
                        queryObject.AddFilter(
                            owner,
                            executionOptions,
                            colDivisionCodeAttr,
                            CompareOperator.Equals, divisionCode, null
                            );

                    // With no item or warehouse given, the result may cover many rows, and how
                    // they combine is left to resultAggregationMethod inside GetResults.
                    return UdfUtilities.GetResults(owner, executionOptions, provider, entityFields, queryObject, isNoValueNA, resultAggregationMethod, hints, fieldName);
                }
                else
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingEntityFields, hints);
                }

            }
            catch (Exception e)
            {
                UdfUtilities.HandleUdfException(owner, executionOptions, e);

                UdfCheckAnswer checkAnswer = new UdfCheckAnswer(false, "itgenuck074", "Error occurred.");

                return UdfUtilities.GetExcelErrorWrapperValue(owner, executionOptions
                    , ErrOrigin.Exception, hints, checkAnswer, string.Format("{0}", e));
            }
        }

        /// <summary>
        /// Looks up one field of item-warehouse rows where item and warehouse codes are both
        /// optional filters. Division filtering goes through AddDivisionRowFilters as in most
        /// lookups here.
        /// </summary>
        public object GetEolXmlItemWarehousesInformation(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string fieldName,
            string divisionCode,
            string itemCode,
            string warehouseCode,
            string executionHint,
            bool isNoValueNA,
            ResultAggregationMethod resultAggregationMethod)
        {
            ExecutionHints hints = ExecutionHints.Parse(owner, executionOptions, executionHint);

            try
            {
                //
                // Prerequisites.
                //

                UdfCheckAnswer checkAnswer = IsInstalled(owner, executionOptions);

                if (checkAnswer.IsSuccess == false)
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.NoModelAndOpenConnection, hints, checkAnswer);

                if (string.IsNullOrEmpty(fieldName))
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingFieldName, hints, null);

                if (!IsValidDivisionCode(owner, executionOptions, divisionCode))
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.InvalidExactOnlineDivisionSpecification, hints, null, divisionCode);

                string baseType = QueryTableSoap("ItemWarehouses");

                //
                // Check if the parameters make sense.
                //
                EntityFieldCollection entityFields =
                    UdfUtilities.GetEntityFieldsOfTable(
                       owner
                      , executionOptions
                      , null
                      , DataContext.Current.GetConnectionManager(owner, executionOptions)
                      , baseType);

                if (entityFields != null)
                {
                    // The item column carries the ITEMWAREHOUSES_ prefix, while the warehouse
                    // column uses the plain WAREHOUSE_CODE_ATTR name shared with valuations.
                    DatabaseColumn colItemCode_Attr = entityFields["ITEMWAREHOUSES_ITEM_CODE_ATTR"];
                    DatabaseColumn colWarehouseCode_Attr = entityFields["WAREHOUSE_CODE_ATTR"];

                    QueryObject queryObject = new QueryObject();
                    UdfUtilities.CheckFieldName(owner, executionOptions, fieldName);
                    queryObject.SelectFields = new DatabaseColumnList { new DatabaseColumn(owner, executionOptions, fieldName) };

                    if (!string.IsNullOrEmpty(itemCode))
                    {
                        queryObject.AddFilter(
                            owner,
                            executionOptions,
                            colItemCode_Attr,
                            CompareOperator.Equals, itemCode, null
                            );

                        // The cItemCode equality depends on an item code being present as well as
                        // on the hints, because it sits inside the item code branch. Without an
                        // item code, neither item condition is added.
                        if (!hints.IsFetchAllRows)
                            AddEqualsFilter(owner, executionOptions, queryObject, cItemCode, itemCode);
                    }

                    if (!string.IsNullOrEmpty(warehouseCode))
                        queryObject.AddFilter(
                            owner,
                            executionOptions,
                            colWarehouseCode_Attr,
                            CompareOperator.Equals, warehouseCode, null
                            );

                    string provider = SplitPartitionAndProvider(owner, executionOptions, ref divisionCode);

                    // The rewritten divisionCode from the previous line feeds the division
                    // filters, which is why the two calls keep this order.
                    AddDivisionRowFilters(owner, executionOptions, divisionCode, entityFields, queryObject);

                    return UdfUtilities.GetResults(owner, executionOptions, provider, entityFields, queryObject, isNoValueNA, resultAggregationMethod, hints, fieldName);
                }
                else
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingEntityFields, hints);
                }

            }
            catch (Exception e)
            {
                UdfUtilities.HandleUdfException(owner, executionOptions, e);

                UdfCheckAnswer checkAnswer = new UdfCheckAnswer(false, "itgenuck075", "Error occurred.");

                return UdfUtilities.GetExcelErrorWrapperValue(owner, executionOptions
                    , ErrOrigin.Exception, hints, checkAnswer, string.Format("{0}", e));
            }
        }

        /// <summary>
        /// Looks up one field of the payment condition whose CODE_ATTR equals paymentConditionCode.
        /// It is the only lookup in this file with a required code but no hint-dependent equality,
        /// so the hints affect only error wrapping and GetResults.
        /// </summary>
        public object GetEolXmlPaymentConditionInformation(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string fieldName,
            string divisionCode,
            string paymentConditionCode,
            string executionHint,
            bool isNoValueNA,
            ResultAggregationMethod resultAggregationMethod)
        {
            ExecutionHints hints = ExecutionHints.Parse(owner, executionOptions, executionHint);

            try
            {
                //
                // Prerequisites.
                //

                UdfCheckAnswer checkAnswer = IsInstalled(owner, executionOptions);

                if (checkAnswer.IsSuccess == false)
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.NoModelAndOpenConnection, hints, checkAnswer);

                if (string.IsNullOrEmpty(fieldName))
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingFieldName, hints, null);

                if (!IsValidDivisionCode(owner, executionOptions, divisionCode))
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.InvalidExactOnlineDivisionSpecification, hints, null, divisionCode);

                // Null and empty codes are rejected alike, with "paymentConditionCode:" and
                // nothing after it as the detail.
                if (string.IsNullOrEmpty(paymentConditionCode))
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.InvalidParameterValue, hints, null, "paymentConditionCode:" + paymentConditionCode);

                string baseType = QueryTableSoap("PaymentConditions");

                //
                // Check if the parameters make sense.
                //
                EntityFieldCollection entityFields =
                    UdfUtilities.GetEntityFieldsOfTable(
                       owner
                      , executionOptions
                      , null
                      , DataContext.Current.GetConnectionManager(owner, executionOptions)
                      , baseType);

                if (entityFields != null)
                {
                    DatabaseColumn colPaymentConditionCode_Attr = entityFields["CODE_ATTR"];

                    QueryObject queryObject = new QueryObject();
                    UdfUtilities.CheckFieldName(owner, executionOptions, fieldName);
                    queryObject.SelectFields = new DatabaseColumnList { new DatabaseColumn(owner, executionOptions, fieldName) };
                    // Like items, payment conditions use the unprefixed CODE_ATTR column; this
                    // single equality plus the division filters is the whole query.
                    queryObject.AddFilter(
                        owner,
                        executionOptions,
                        colPaymentConditionCode_Attr,
                        CompareOperator.Equals, paymentConditionCode, null
                        );

                    string provider = SplitPartitionAndProvider(owner, executionOptions, ref divisionCode);

                    AddDivisionRowFilters(owner, executionOptions, divisionCode, entityFields, queryObject);

                    return UdfUtilities.GetResults(owner, executionOptions, provider, entityFields, queryObject, isNoValueNA, resultAggregationMethod, hints, fieldName);
                }
                else
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingEntityFields, hints);
                }

            }
            catch (Exception e)
            {
                UdfUtilities.HandleUdfException(owner, executionOptions, e);

                // The catch code string here is distinct from those of the five lookups above, so
                // errors from payment condition lookups can be told apart.
                UdfCheckAnswer checkAnswer = new UdfCheckAnswer(false, "itgenuck076", "Error occurred.");

                return UdfUtilities.GetExcelErrorWrapperValue(owner, executionOptions
                    , ErrOrigin.Exception, hints, checkAnswer, string.Format("{0}", e));
            }
        }
    }
}
