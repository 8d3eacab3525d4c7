using System;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer.Control
{
    public partial class UdfExactOnline : UdfBase
    {
        /// <summary>
        /// Returns the XML of the exact online purchase lines.
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">Execution parameters.</param>
        /// <param name="fieldName">Name of requested field in PDF content XML.</param>
        /// <param name="divisionCode">Exact Online division code.</param>
        /// <param name="itemCode">Filter for item code.</param>
        /// <param name="accountCode">Filter for account code.</param>
        /// <param name="entryDateFrom">Lower bound for delivery line entry date.</param>
        /// <param name="entryDateTo">Upper bound for delivery line entry date.</param>
        /// <param name="deliveryDateFrom">Lower bound for delivery date.</param>
        /// <param name="deliveryDateTo">Upper bound for delivery date.</param>
        /// <param name="executionHint">Hints concerning UDF execution: separate by commas: NF: No Fetchall execution. The default is fetchall execution. P=mplayer execution. The default is serial execution.  Note that any connection specified takes preference over a potential active partition (connector).</param>
        /// <param name="isNoValueNA">Return NA when the result is no value.</param>
        /// <param name="resultAggregationMethod">The resultAggregationMethod is similar to Excel pivot fields: when multiple results qualify for the filters and no explicit result aggregation fields are included, then specify SUM, AVG, MIN, MAX, COUNT or ONLYONE for numeric query results or MIN, MAX, COUNT or ONLYONE for textual query results. The default value, BLANK, is similar to specifying ONLYONE.</param>
        /// <returns>The XML as text.</returns>
        /// <example>=GET_EOLXML_DELIVERYLINES_INFORMATION("FULLDATA","","","",DATE(2008;1;1);TODAY();DATE(1900;1;1);DATE(1900;1;1);"";TRUE;"")</example>
        public
            object
            GetEolXmlDeliveryLinesInformation(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, string
            fieldName, string
            divisionCode, string
            itemCode, string
            accountCode, System.DateTime
            entryDateFrom, System.DateTime
            entryDateTo, System.DateTime
            deliveryDateFrom, System.DateTime
            deliveryDateTo, string
            executionHint, bool
            isNoValueNA,
            Draritix.Data.ResultAggregationMethod
            resultAggregationMethod)
        {
            // The hints are parsed outside the try block so that the error wrappers in the catch
            // block can use them.
            ExecutionHints eh = ExecutionHints.Parse(owner, executionOptions, executionHint);

            try
            {
                // The model and connection are checked first, so that no input validation or
                // metadata lookup runs without an open connection.
                UdfCheckAnswer checkAnswer = IsInstalled(owner, executionOptions);

                if (!checkAnswer.IsSuccess)
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.NoModelAndOpenConnection, eh, checkAnswer);
                }
                // Without a field name there is nothing to select, so the function returns NA
                // before any query is built.
                if (string.IsNullOrEmpty(fieldName))
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingFieldName, eh);
                }
                if (!IsValidDivisionCode(owner, executionOptions, divisionCode))
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.InvalidExactOnlineDivisionSpecification, eh, null, divisionCode);
                }

                // The account code is validated as a whole number before it is used as an equality
                // filter on DELIVERY_ACCOUNT_CODE_ATTR.
                if (!UdfUtilities.IsLong(owner, executionOptions, accountCode))
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.InvalidExactOnlineAccountCode, eh, null, accountCode);
                }

                // Only the entry-date range is checked for reversed bounds. With isNoValueNA
                // false, a reversed range yields an empty cell (null) and not an error value.
                if (entryDateTo < entryDateFrom)
                {
                    return isNoValueNA ? 
                        UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.InvalidExactOnlineDate, eh, null, string.Format("{0}-{1}", entryDateFrom, entryDateTo)) :
                        null;
                }

                string tableName =
                    QueryTableSoap("DeliveryLines");

                // The entity fields describe the table's columns. Null means the table is unknown
                // on this connection, and the else branch returns NA.
                Draritix.Data.EntityFieldCollection entityFields = UdfUtilities.GetEntityFieldsOfTable(owner, executionOptions, null, Draritix.Producer.Data.DataContext.Current.GetConnectionManager(owner, executionOptions), tableName);

                if (entityFields != null)
                {
                    Draritix.Data.DatabaseColumn itemCodeColumn =
                        entityFields["ITEM_CODE_ATTR"];

                    Draritix.Data.DatabaseColumn accountCodeColumn =
                        entityFields["DELIVERY_ACCOUNT_CODE_ATTR"];

                    Draritix.Data.DatabaseColumn entryDateColumn =
                        entityFields["DELIVERY_ENTRYDATE_ATTR"];

                    Draritix.Data.DatabaseColumn deliveryDateColumn =
                        entityFields["DELIVERYDATE_ATTR"];

                    Draritix.Data.QueryObject autopaymentQueryObjectSingle =
                        new
                            Draritix
                            .Data
                            .QueryObject();

                    // The field name is checked before it is turned into the only selected column.
                    // Only one field is ever returned per call.
                    UdfUtilities.CheckFieldName(owner, executionOptions, fieldName);

                    // Exactly one column is selected. When several rows qualify,
                    // resultAggregationMethod decides how their values become a single cell value.
                    autopaymentQueryObjectSingle
                    .SelectFields
                        = new
                              Draritix
                              .Data
                              .DatabaseColumnList
                              {
                                  new
                                      Draritix.Data
                                      .DatabaseColumn(owner, executionOptions, fieldName)
                              };

                    // Empty text filters are skipped, so an empty argument means any value and not
                    // an empty value.
                    if (!string.IsNullOrEmpty(itemCode))
                    {
                        autopaymentQueryObjectSingle
                            .AddFilter(owner, executionOptions, itemCodeColumn, CompareOperator.Equals, itemCode);
                    }

                    if (!string.IsNullOrEmpty(accountCode))
                    {
                        autopaymentQueryObjectSingle
                            .AddFilter(owner, executionOptions, accountCodeColumn, CompareOperator.Equals, accountCode);
                    }

                    // Each date bound is added only when the date is not the undefined marker, so
                    // either side of a range can be left open. The example uses DATE(1900;1;1) for
                    // an open bound.
                    if (!IsZeroNullOrInvalidDate(entryDateFrom))
                    {
                        autopaymentQueryObjectSingle
                            .AddFilter(owner, executionOptions, entryDateColumn, CompareOperator.MoreThanOrEqual, entryDateFrom);
                    }

                    if (!IsZeroNullOrInvalidDate(entryDateTo))
                    {
                        autopaymentQueryObjectSingle
                            .AddFilter(owner, executionOptions, entryDateColumn, CompareOperator.LessThanOrEqual, entryDateTo);
                    }

                    if (!IsZeroNullOrInvalidDate(deliveryDateFrom))
                    {
                        autopaymentQueryObjectSingle
                            .AddFilter(owner, executionOptions, deliveryDateColumn, CompareOperator.MoreThanOrEqual, deliveryDateFrom);
                    }

                    if (!IsZeroNullOrInvalidDate(deliveryDateTo))
                    {
                        autopaymentQueryObjectSingle
                            .AddFilter(owner, executionOptions, deliveryDateColumn, CompareOperator.LessThanOrEqual, deliveryDateTo);
                    }

                    // SplitPartitionAndProvider must run before AddDivisionFilter. It takes the
                    // provider part out of divisionCode by reference, and the remaining code is
                    // what the division filter uses.
                    string providerName =
                        SplitPartitionAndProvider(owner, executionOptions, ref divisionCode);
                    AddDivisionRowFilters(owner, executionOptions, divisionCode, entityFields, autopaymentQueryObjectSingle);
                    // GetResults applies isNoValueNA and the aggregation method to the query
                    // outcome and returns the cell value.
                    return
                        UdfUtilities.GetResults(owner, executionOptions, providerName, entityFields, autopaymentQueryObjectSingle, isNoValueNA, resultAggregationMethod, eh, fieldName);
                }
                else
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingEntityFields, eh);
                }
            }
            catch (System.Exception argEx)
            {
                // The arguments are attached to the exception before HandleUdfException receives
                // it, so the handled exception carries the failing call's input.
                argEx.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-dle-field-name", fieldName);
                argEx.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-dle-division", divisionCode);
                argEx.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-dle-item-code", itemCode);
                argEx.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-dle-account-code", accountCode);
                argEx.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-dle-entry-date-from", entryDateFrom);
                argEx.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-dle-entry-date-to", entryDateTo);
                argEx.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-dle-delivery-date-from", deliveryDateFrom);
                argEx.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-dle-delivery-date-to", deliveryDateTo);

                UdfUtilities.HandleUdfException(owner, executionOptions, argEx);

                // Each function uses its own message code, so a reported error identifies the
                // function it came from.
                UdfCheckAnswer errorAnswer =
                   new UdfCheckAnswer(false, "itgenuck056", "Error on execution.");

                // Any exception becomes an Excel error value instead of propagating into Excel.
                // The exception text is passed along as detail.
                return
                    UdfUtilities.GetExcelErrorWrapperValue(owner, executionOptions, ErrOrigin.Exception, eh, errorAnswer, string.Format("{0}", argEx));
            }
        }
        /// <summary>
        /// Returns the XML of the exact online administration information.
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">Execution parameters.</param>
        /// <param name="fieldName">Name of requested field in XML content.</param>
        /// <param name="divisionCode">Exact Online division code.</param>
        /// <param name="executionHint">Hints concerning UDF execution: separate by commas: NF: No Fetchall execution. The default is fetchall execution. P=mplayer execution. The default is serial execution.  Note that any connection specified takes preference over a potential active partition (connector).</param>
        /// <param name="isNoValueNA">Return NA when the result is no value.</param>
        /// <param name="resultAggregationMethod">The resultAggregationMethod is similar to Excel pivot fields: when multiple results qualify for the filters and no explicit result aggregation fields are included, then specify SUM, AVG, MIN, MAX, COUNT or ONLYONE for numeric query results or MIN, MAX, COUNT or ONLYONE for textual query results. The default value, BLANK, is similar to specifying ONLYONE.</param>
        /// <returns>The XML as text.</returns>
        /// <example>=GET_EOLXML_DIVISION_INFORMATION("FULLDATA","";TRUE;"")</example>
        public
            object
            GetEolXmlDivisionInformation(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, string
            fieldName, string
            divisionCode, string
            executionHint, bool
            isNoValueNA,
            Draritix.Data.ResultAggregationMethod
            resultAggregationMethod)
        {
            // Parsed before the try block for use by the error wrappers in the catch block.
            ExecutionHints eh = ExecutionHints.Parse(owner, executionOptions, executionHint);

            try
            {
                UdfCheckAnswer checkAnswer = IsInstalled(owner, executionOptions);

                if (!checkAnswer.IsSuccess)
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.NoModelAndOpenConnection, eh, checkAnswer);
                }
                if (string.IsNullOrEmpty(fieldName))
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingFieldName, eh);
                }

                // GetActivePartition may replace an empty divisionCode with the active partition.
                // The emptiness check below therefore runs on the resolved value, and NA is
                // returned only when no division is found at all.
                divisionCode =
                    GetActivePartition(owner, executionOptions, divisionCode);

                if (string.IsNullOrEmpty(divisionCode))
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.InvalidExactOnlineDivisionSpecification, eh, null, divisionCode);

                }

                if (!IsValidDivisionCode(owner, executionOptions, divisionCode))
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.InvalidExactOnlineDivisionSpecification, eh, null, divisionCode);
                }

                string tableName =
                    QueryTableSoap("AllAdministrations");

                // The administration metadata comes from the table named by GetFullTableName,
                // using the current connection manager.
                Draritix.Data.EntityFieldCollection entityFields = UdfUtilities.GetEntityFieldsOfTable(owner, executionOptions, null, Draritix.Producer.Data.DataContext.Current.GetConnectionManager(owner, executionOptions), tableName);

                if (entityFields != null)
                {
                    Draritix.Data.DatabaseColumn codeColumn =
                        entityFields["CODE_ATTR"];

                    Draritix.Data.QueryObject autopaymentQueryObjectSingle =
                        new
                            Draritix
                            .Data
                            .QueryObject();

                    UdfUtilities.CheckFieldName(owner, executionOptions, fieldName);

                    autopaymentQueryObjectSingle
                    .SelectFields
                        = new
                              Draritix
                              .Data
                              .DatabaseColumnList
                              {
                                  new
                                      Draritix.Data
                                      .DatabaseColumn(owner, executionOptions, fieldName)
                              };

                    // SplitPartitionAndProvider rewrites divisionCode by reference, so the code
                    // filter added next uses the division part of the specification and not the
                    // full text.
                    string providerName =
                        SplitPartitionAndProvider(owner, executionOptions, ref divisionCode);

                    // Administrations are filtered directly on CODE_ATTR instead of through
                    // AddDivisionFilter, because the administration row itself is identified by
                    // the division code.
                    autopaymentQueryObjectSingle
                        .AddFilter(owner, executionOptions, codeColumn, CompareOperator.Equals, divisionCode);

                    return
                        UdfUtilities.GetResults(owner, executionOptions, providerName, entityFields, autopaymentQueryObjectSingle, isNoValueNA, resultAggregationMethod, eh, fieldName);
                }
                else
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingEntityFields, eh);
                }
            }
            catch (System.Exception argEx)
            {
                UdfUtilities.HandleUdfException(owner, executionOptions, argEx);

                // The message code is specific to the administration lookup.
                UdfCheckAnswer errorAnswer =
                   new UdfCheckAnswer(false, "itgenuck068", "Error occurred.");
                return
                    UdfUtilities.GetExcelErrorWrapperValue(owner, executionOptions, ErrOrigin.Exception, eh, errorAnswer, string.Format("{0}", argEx));
            }
        }
        /// <summary>
        /// Returns the XML of the exact online system divisions. Specify a minimal of a search filter.
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">Execution parameters.</param>
        /// <param name="fieldName">Name of requested field in XML content.</param>
        /// <param name="divisionCode">Exact Online division code.</param>
        /// <param name="hid">Filter for the Exact Online internal key. Usually not needed.</param>
        /// <param name="chamberOfCommerceNumber">Filter for the CoC number.</param>
        /// <param name="vatNumber">Filter for the VAT number.</param>
        /// <param name="email">Filter for the email address.</param>
        /// <param name="customerCode">Filter for the customer code.</param>
        /// <param name="description">Filter for the description.</param>
        /// <param name="website">Filter for the URL to the website.</param>
        /// <param name="city">Filter for the city.</param>
        /// <param name="executionHint">Hints concerning UDF execution: separate by commas: NF: No Fetchall execution. The default is fetchall execution. P=mplayer execution. The default is serial execution.  Note that any connection specified takes preference over a potential active partition (connector).</param>
        /// <param name="isNoValueNA">Return NA when the result is no value.</param>
        /// <param name="resultAggregationMethod">The resultAggregationMethod is similar to Excel pivot fields: when multiple results qualify for the filters and no explicit result aggregation fields are included, then specify SUM, AVG, MIN, MAX, COUNT or ONLYONE for numeric query results or MIN, MAX, COUNT or ONLYONE for textual query results. The default value, BLANK, is similar to specifying ONLYONE.</param>
        /// <returns>The XML as text.</returns>
        /// <example>=GET_EOLREST_DIVISION_INFORMATION("FULLDATA","","",0,"","","","","","","","",TRUE;"")</example>
        public
            object
            GetEolRestDivisionInformation(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, string
            fieldName, string
            divisionCode, long
            hid, string
            chamberOfCommerceNumber, string
            vatNumber, string
            email, string
            customerCode, string
            description, string
            website, string
            city, string
            executionHint, bool
            isNoValueNA,
            Draritix.Data.ResultAggregationMethod
            resultAggregationMethod)
        {
            ExecutionHints eh = ExecutionHints.Parse(owner, executionOptions, executionHint);

            try
            {
                UdfCheckAnswer checkAnswer = IsInstalled(owner, executionOptions);

                if (!checkAnswer.IsSuccess)
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.NoModelAndOpenConnection, eh, checkAnswer);
                }
                if (string.IsNullOrEmpty(fieldName))
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingFieldName, eh);
                }

                // Any one filter is enough to search system divisions across the connection. Only
                // when every filter is empty does the lookup fall back to the active partition,
                // and in that case a valid division is required. When a filter is given,
                // divisionCode is neither defaulted nor validated.
                if (string.IsNullOrEmpty(divisionCode)
                    && hid == 0
                    && string.IsNullOrEmpty(chamberOfCommerceNumber)
                    && string.IsNullOrEmpty(vatNumber)
                    && string.IsNullOrEmpty(email)
                    && string.IsNullOrEmpty(customerCode)
                    && string.IsNullOrEmpty(description)
                    && string.IsNullOrEmpty(website)
                    && string.IsNullOrEmpty(city)
                    )
                {                
                    divisionCode =
                        GetActivePartition(owner, executionOptions, divisionCode);

                    if (string.IsNullOrEmpty(divisionCode))
                    {
                        return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.InvalidExactOnlineDivisionSpecification, eh, null, divisionCode);

                    }

                    if (!IsValidDivisionCode(owner, executionOptions, divisionCode))
                    {
                        return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.InvalidExactOnlineDivisionSpecification, eh, null, divisionCode);
                    }
                }

                // System divisions are read from a fixed REST table name instead of
                // GetFullTableName. The column names below use that table's own casing.
                string tableName =
                    "ExactOnlineREST.System.SystemDivisions";

                // Null means the system divisions table is not available on this connection.
                Draritix.Data.EntityFieldCollection entityFields = UdfUtilities.GetEntityFieldsOfTable(owner, executionOptions, null, Draritix.Producer.Data.DataContext.Current.GetConnectionManager(owner, executionOptions), tableName);

                if (entityFields != null)
                {
                    Draritix.Data.DatabaseColumn codeColumn =
                        entityFields["code"];

                    Draritix.Data.DatabaseColumn hidColumn =
                        entityFields["Hid"];

                    Draritix.Data.DatabaseColumn cityColumn =
                        entityFields["City"];

                    Draritix.Data.DatabaseColumn websiteColumn =
                        entityFields["Website"];

                    Draritix.Data.DatabaseColumn descriptionColumn =
                        entityFields["Description"];

                    Draritix.Data.DatabaseColumn customerCodeColumn =
                        entityFields["CustomerCode"];

                    Draritix.Data.DatabaseColumn emailColumn =
                        entityFields["Email"];

                    Draritix.Data.DatabaseColumn vatNumberColumn =
                        entityFields["VATNumber"];

                    Draritix.Data.DatabaseColumn chamberOfCommerceNumberColumn =
                        entityFields["ChamberOfCommerceNumber"];

                    Draritix.Data.QueryObject autopaymentQueryObjectSingle =
                        new
                            Draritix
                            .Data
                            .QueryObject();

                    UdfUtilities.CheckFieldName(owner, executionOptions, fieldName);

                    autopaymentQueryObjectSingle
                    .SelectFields
                        = new
                              Draritix
                              .Data
                              .DatabaseColumnList
                              {
                                  new
                                      Draritix.Data
                                      .DatabaseColumn(owner, executionOptions, fieldName)
                              };

                    string providerName =
                            SplitPartitionAndProvider(owner, executionOptions, ref divisionCode);

                    // divisionCode can be empty here when other filters were given. In that case
                    // no code filter is added and the other filters alone select the division.
                    if (!string.IsNullOrEmpty(divisionCode))
                    {
                        autopaymentQueryObjectSingle
                            .AddFilter(owner, executionOptions, codeColumn, CompareOperator.Equals, divisionCode);
                    }

                    // A hid of 0 means no filter. This matches the all-empty check above.
                    if (hid != 0)
                    {
                        autopaymentQueryObjectSingle
                            .AddFilter(owner, executionOptions, hidColumn, CompareOperator.Equals, hid);
                    }

                    if (!string.IsNullOrEmpty(chamberOfCommerceNumber))
                    {
                        autopaymentQueryObjectSingle
                            .AddFilter(owner, executionOptions, chamberOfCommerceNumberColumn, CompareOperator.Equals, chamberOfCommerceNumber);
                    }

                    if (!string.IsNullOrEmpty(vatNumber))
                    {
                        autopaymentQueryObjectSingle
                            .AddFilter(owner, executionOptions, vatNumberColumn, CompareOperator.Equals, vatNumber);
                    }

                    if (!string.IsNullOrEmpty(email))
                    {
                        autopaymentQueryObjectSingle
                            .AddFilter(owner, executionOptions, emailColumn, CompareOperator.Equals, email);
                    }

                    if (!string.IsNullOrEmpty(customerCode))
                    {
                        autopaymentQueryObjectSingle
                            .AddFilter(owner, executionOptions, customerCodeColumn, CompareOperator.Equals, customerCode);
                    }

                    if (!string.IsNullOrEmpty(description))
                    {
                        autopaymentQueryObjectSingle
                            .AddFilter(owner, executionOptions, descriptionColumn, CompareOperator.Equals, description);
                    }

                    if (!string.IsNullOrEmpty(website))
                    {
                        autopaymentQueryObjectSingle
                            .AddFilter(owner, executionOptions, websiteColumn, CompareOperator.Equals, website);
                    }

                    if (!string.IsNullOrEmpty(city))
                    {
                        autopaymentQueryObjectSingle
                            .AddFilter(owner, executionOptions, cityColumn, CompareOperator.Equals, city);
                    }

                    return
                        UdfUtilities.GetResults(owner, executionOptions, providerName, entityFields, autopaymentQueryObjectSingle, isNoValueNA, resultAggregationMethod, eh, fieldName);
                }
                else
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingEntityFields, eh);
                }
            }
            catch (System.Exception argEx)
            {
                UdfUtilities.HandleUdfException(owner, executionOptions, argEx);

                UdfCheckAnswer errorAnswer =
                   new UdfCheckAnswer(false, "itgenuck057", "Error on execution.");

                return
                    UdfUtilities.GetExcelErrorWrapperValue(owner, executionOptions, ErrOrigin.Exception, eh, errorAnswer, string.Format("{0}", argEx));
            }
        }
        /// <summary>
        /// Returns the XML of the exact online employee information.
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">Execution parameters.</param>
        /// <param name="fieldName">Name of requested field in PDF content XML.</param>
        /// <param name="divisionCode">Exact Online division code.</param>
        /// <param name="employeeHid">Exact Online employee Hid to retrieve.</param>
        /// <param name="executionHint">Hints concerning UDF execution: separate by commas: NF: No Fetchall execution. The default is fetchall execution. P=mplayer execution. The default is serial execution.  Note that any connection specified takes preference over a potential active partition (connector).</param>
        /// <param name="isNoValueNA">Return NA when the result is no value.</param>
        /// <param name="resultAggregationMethod">The resultAggregationMethod is similar to Excel pivot fields: when multiple results qualify for the filters and no explicit result aggregation fields are included, then specify SUM, AVG, MIN, MAX, COUNT or ONLYONE for numeric query results or MIN, MAX, COUNT or ONLYONE for textual query results. The default value, BLANK, is similar to specifying ONLYONE.</param>
        /// <returns>The XML as text.</returns>
        /// <example>=GET_EOLXML_EMPLOYEE_INFORMATION("FULLDATA";"";123456;TRUE;"")</example>
        public
            object
            GetEolXmlEmployeeInformation(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, string
            fieldName, string
            divisionCode, long
            employeeHid, string
            executionHint, bool
            isNoValueNA,
            Draritix.Data.ResultAggregationMethod
            resultAggregationMethod)
        {
            ExecutionHints eh = ExecutionHints.Parse(owner, executionOptions, executionHint);

            try
            {
                UdfCheckAnswer checkAnswer = IsInstalled(owner, executionOptions);

                if (!checkAnswer.IsSuccess)
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.NoModelAndOpenConnection, eh, checkAnswer);
                }
                if (string.IsNullOrEmpty(fieldName))
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingFieldName, eh);
                }
                if (!IsValidDivisionCode(owner, executionOptions, divisionCode))
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.InvalidExactOnlineDivisionSpecification, eh, null, divisionCode);
                }

                // An employee Hid of 0 is rejected up front, because it is the value that stands
                // for nothing given.
                if (employeeHid == 0)
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.InvalidParameterValue, eh, null,
                        $"{nameof(employeeHid)}:{employeeHid}");
                }

                string tableName =
                    QueryTableSoap("Employees");

                Draritix.Data.EntityFieldCollection entityFields = UdfUtilities.GetEntityFieldsOfTable(owner, executionOptions, null, Draritix.Producer.Data.DataContext.Current.GetConnectionManager(owner, executionOptions), tableName);

                if (entityFields != null)
                {
                    // EMPLOYEEHID_ATTR is the only filter column besides the division filter.
                    Draritix.Data.DatabaseColumn employeeHidColumn =
                        entityFields["EMPLOYEEHID_ATTR"];

                    Draritix.Data.QueryObject autopaymentQueryObjectSingle =
                        new
                            Draritix
                            .Data
                            .QueryObject();

                    UdfUtilities.CheckFieldName(owner, executionOptions, fieldName);

                    autopaymentQueryObjectSingle
                    .SelectFields
                        = new
                              Draritix
                              .Data
                              .DatabaseColumnList
                              {
                                  new
                                      Draritix.Data
                                      .DatabaseColumn(owner, executionOptions, fieldName)
                              };

                    autopaymentQueryObjectSingle
                        .AddFilter(owner, executionOptions, employeeHidColumn, CompareOperator.Equals, employeeHid);

                    // As elsewhere, the provider is split off divisionCode before the division
                    // filter is added, and the provider name then selects the connection for
                    // GetResults.
                    string providerName =
                            SplitPartitionAndProvider(owner, executionOptions, ref divisionCode);
                    AddDivisionRowFilters(owner, executionOptions, divisionCode, entityFields, autopaymentQueryObjectSingle);
                    return
                        UdfUtilities.GetResults(owner, executionOptions, providerName, entityFields, autopaymentQueryObjectSingle, isNoValueNA, resultAggregationMethod, eh, fieldName);
                }
                else
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingEntityFields, eh);
                }
            }
            catch (System.Exception argEx)
            {
                UdfUtilities.HandleUdfException(owner, executionOptions, argEx);

                UdfCheckAnswer errorAnswer =
                   new UdfCheckAnswer(false, "itgenuck042", "Error on execution.");

                return
                    UdfUtilities.GetExcelErrorWrapperValue(owner, executionOptions, ErrOrigin.Exception, eh, errorAnswer, string.Format("{0}", argEx));

            }
        }
        /// <summary>
        /// Returns the XML of the exact online employee salary information.
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">Execution parameters.</param>
        /// <param name="fieldName">Name of requested field in PDF content XML.</param>
        /// <param name="divisionCode">Exact Online division code.</param>
        /// <param name="employeeHid">Exact Online employee Hid to retrieve.</param>
        /// <param name="calendarDateUtc">Calendar date to get employee information for.</param>
        /// <param name="executionHint">Hints concerning UDF execution: separate by commas: NF: No Fetchall execution. The default is fetchall execution. P=mplayer execution. The default is serial execution.  Note that any connection specified takes preference over a potential active partition (connector).</param>
        /// <param name="isNoValueNA">Return NA when the result is no value.</param>
        /// <param name="resultAggregationMethod">The resultAggregationMethod is similar to Excel pivot fields: when multiple results qualify for the filters and no explicit result aggregation fields are included, then specify SUM, AVG, MIN, MAX, COUNT or ONLYONE for numeric query results or MIN, MAX, COUNT or ONLYONE for textual query results. The default value, BLANK, is similar to specifying ONLYONE.</param>
        /// <returns>The XML as text.</returns>
        /// <example>=GET_EOLXML_EMPLOYEE_SALARY_INFORMATION("FULLDATA";"";123456;"" TRUE;"")</example>
        public
            object
            GetEolXmlEmploymentSalaryInformation(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, string
            fieldName, string
            divisionCode, long
            employeeHid, System.DateTime
            calendarDateUtc, string
            executionHint, bool
            isNoValueNA,
            Draritix.Data.ResultAggregationMethod
            resultAggregationMethod)
        {
            ExecutionHints eh = ExecutionHints.Parse(owner, executionOptions, executionHint);

            try
            {
                UdfCheckAnswer checkAnswer = IsInstalled(owner, executionOptions);

                if (!checkAnswer.IsSuccess)
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.NoModelAndOpenConnection, eh, checkAnswer);
                }
                if (string.IsNullOrEmpty(fieldName))
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingFieldName, eh);
                }
                if (!IsValidDivisionCode(owner, executionOptions, divisionCode))
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.InvalidExactOnlineDivisionSpecification, eh, null, divisionCode);
                }

                // The same rule applies here. A 0 Hid never reaches the query, so the salary query
                // is always limited to one employee.
                if (employeeHid == 0)
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.InvalidParameterValue, eh, null,
                        $"{nameof(employeeHid)}:{employeeHid}");
                }

                string tableName =
                    QueryTableSoap("EmploymentSalaries");

                Draritix.Data.EntityFieldCollection entityFields = UdfUtilities.GetEntityFieldsOfTable(owner, executionOptions, null, Draritix.Producer.Data.DataContext.Current.GetConnectionManager(owner, executionOptions), tableName);

                if (entityFields != null)
                {
                    // This long key reaches the employee's Hid through the employment and contract
                    // chain of the salary entity. The name must match the entity field exactly, or
                    // the indexer returns no usable column.
                    Draritix.Data.DatabaseColumn employeeHidColumn =
                        entityFields["EMPLOYMENTSALARIES_EMPLOYMENTCLA_EMPLOYMENTCLAS_EMPLOYMENT_EMPLOYEE_EMPLOYEEHID_ATTR"];

                    // The start and end dates bound the period during which a salary row applies.
                    Draritix.Data.DatabaseColumn startDateColumn =
                        entityFields["STARTDATE"];

                    Draritix.Data.DatabaseColumn endDateColumn =
                        entityFields["ENDDATE"];

                    Draritix.Data.QueryObject autopaymentQueryObjectSingle =
                        new
                            Draritix
                            .Data
                            .QueryObject();

                    UdfUtilities.CheckFieldName(owner, executionOptions, fieldName);


                    autopaymentQueryObjectSingle
                    .SelectFields
                        = new
                              Draritix
                              .Data
                              .DatabaseColumnList
                              {
                                  new
                                      Draritix.Data
                                      .DatabaseColumn(owner, executionOptions, fieldName)
                              };

                    if (employeeHid != 0)
                    {
                        autopaymentQueryObjectSingle
                            .AddFilter(owner, executionOptions, employeeHidColumn, CompareOperator.Equals, employeeHid);

                        // When the hints ask for no fetch-all, an extra hint restricts the fetch
                        // to this employee instead of loading every salary row.
                        if (!eh.IsFetchAllRows)
                        {
                            AddEqualsFilter(owner, executionOptions,
                                autopaymentQueryObjectSingle, employeeHidColumn, employeeHid);
                        }
                    }

                    // An undefined calendar date means the salary valid right now, in UTC.
                    if (IsZeroNullOrInvalidDate(calendarDateUtc))
                    {
                        calendarDateUtc =
                            DateTime.UtcNow;
                    }

                    // A salary row is valid on calendarDateUtc when it started on or before that
                    // moment and either ends on or after it or has no end date. The start filter
                    // is added to the query separately from the end-date group.
                    autopaymentQueryObjectSingle
                        .AddFilter(owner, executionOptions, startDateColumn, CompareOperator.LessThanOrEqual, calendarDateUtc);

                    // The two end-date conditions go into a FilterGroup joined by Or. This keeps
                    // open-ended salaries with a null ENDDATE in the result. Adding them as plain
                    // filters would join them with the other conditions and drop the current
                    // salary of most employees.
                    FilterGroup fg =
                        new
                            FilterGroup(owner, executionOptions);

                    fg
                        .Add(owner, executionOptions, endDateColumn, CompareOperator.MoreThanOrEqual, calendarDateUtc);
                    fg
                        .Add(owner, executionOptions, endDateColumn, CompareOperator.IsNull, true, LogicalOperator.Or);

                    autopaymentQueryObjectSingle
                        .AddFilterGroup(fg);
                    
                    string providerName =
                            SplitPartitionAndProvider(owner, executionOptions, ref divisionCode);
                    AddDivisionRowFilters(owner, executionOptions, divisionCode, entityFields, autopaymentQueryObjectSingle);
                    return
                        UdfUtilities.GetResults(owner, executionOptions, providerName, entityFields, autopaymentQueryObjectSingle, isNoValueNA, resultAggregationMethod, eh, fieldName);
                }
                else
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingEntityFields, eh);
                }
            }
            catch (System.Exception argEx)
            {
                UdfUtilities.HandleUdfException(owner, executionOptions, argEx);

                UdfCheckAnswer errorAnswer =
                   new UdfCheckAnswer(false, "itgenuck069", "Error occurred.");
                return
                    UdfUtilities.GetExcelErrorWrapperValue(owner, executionOptions, ErrOrigin.Exception, eh, errorAnswer, string.Format("{0}", argEx));
            }
        }
        /// <summary>
        /// Returns the XML of the exact online exchange rates.
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">Execution parameters.</param>
        /// <param name="fieldName">Name of requested field in PDF content XML.</param>
        /// <param name="divisionCode">Exact Online division code.</param>
        /// <param name="foreignCurrencyCode">Exact Online Currency ISO-code to use for exchange rate lookup.</param>
        /// <param name="calendarDate">Date as of which to retrieve. Will be rounded down to the day. Will select the most recent exchange rate before than moment.</param>
        /// <param name="useExactMatchOnly">TRUE when to select only the exchange rate as of exactly the calendar date specified. FALSE for selecting with a search around.</param>
        /// <param name="searchMaxDaysBefore">Maximum number of days the search should be before the calendar date specified. Not used when useExactMatchOnly is TRUE.</param>
        /// <param name="searchMaxDaysAfter">Maximum number of days the search should be after the calendar date specified. Not used when useExactMatchOnly is TRUE.</param>
        /// <param name="executionHint">Hints concerning UDF execution: separate by commas: NF: No Fetchall execution. The default is fetchall execution. P=mplayer execution. The default is serial execution.  Note that any connection specified takes preference over a potential active partition (connector).</param>
        /// <param name="isNoValueNA">Return NA when the result is no value.</param>
        /// <param name="resultAggregationMethod">The resultAggregationMethod is similar to Excel pivot fields: when multiple results qualify for the filters and no explicit result aggregation fields are included, then specify SUM, AVG, MIN, MAX, COUNT or ONLYONE for numeric query results or MIN, MAX, COUNT or ONLYONE for textual query results. The default value, BLANK, is similar to specifying ONLYONE.</param>
        /// <returns>The XML as text.</returns>
        /// <example>=GET_EOLXML_EXCHANGERATE_INFORMATION("FULLDATA";"";"GBP";DATE(1900;1;1);TRUE;0;0;"" TRUE;"")</example>
        public
            object
            GetEolXmlExchangeRateInformation(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, string
            fieldName, string
            divisionCode, string
            foreignCurrencyCode, System.DateTime
            calendarDate, bool
            useExactMatchOnly, int
            searchMaxDaysBefore, int
            searchMaxDaysAfter, string
            executionHint, bool
            isNoValueNA,
            Draritix.Data.ResultAggregationMethod
            resultAggregationMethod)
        {
            ExecutionHints eh = ExecutionHints.Parse(owner, executionOptions, executionHint);

            try
            {
                UdfCheckAnswer checkAnswer = IsInstalled(owner, executionOptions);

                if (!checkAnswer.IsSuccess)
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.NoModelAndOpenConnection, eh, checkAnswer);
                }
                if (string.IsNullOrEmpty(fieldName))
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingFieldName, eh);
                }
                if (!IsValidDivisionCode(owner, executionOptions, divisionCode))
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.InvalidExactOnlineDivisionSpecification, eh, null, divisionCode);
                }

                string tableName =
                    QueryTableSoap("ExchangeRates");

                Draritix.Data.EntityFieldCollection entityFields = UdfUtilities.GetEntityFieldsOfTable(owner, executionOptions, null, Draritix.Producer.Data.DataContext.Current.GetConnectionManager(owner, executionOptions), tableName);

                if (entityFields != null)
                {
                    // DATE is the rate's effective day and is used both for the exact match and
                    // for the window.
                    Draritix.Data.DatabaseColumn dateColumn =
                        entityFields["DATE"];

                    Draritix.Data.DatabaseColumn foreignCurrencyColumn =
                        entityFields["FOREIGNCURRENCY"];

                    Draritix.Data.QueryObject autopaymentQueryObjectSingle =
                        new
                            Draritix
                            .Data
                            .QueryObject();

                    UdfUtilities.CheckFieldName(owner, executionOptions, fieldName);


                    autopaymentQueryObjectSingle
                    .SelectFields
                        = new
                              Draritix
                              .Data
                              .DatabaseColumnList
                              {
                                  new
                                      Draritix.Data
                                      .DatabaseColumn(owner, executionOptions, fieldName)
                              };

                    // An undefined date means today in local time, not UTC as in the salary
                    // lookup.
                    if (IsZeroNullOrInvalidDate(calendarDate))
                    {
                        calendarDate =
                            System.DateTime.Today;
                    }

                    // The date is brought to whole-day precision before it is used in the filters.
                    // This matters because both the exact match and the window bounds are computed
                    // from it.
                    calendarDate =
                        calendarDate
                            .Round(TimeSpan.FromDays(1));

                    // An exact match compares the rate date with the day-level calendarDate only.
                    // The search window values are ignored on this path.
                    if (useExactMatchOnly)
                    {
                        autopaymentQueryObjectSingle
                            .AddFilter(owner, executionOptions, dateColumn, CompareOperator.Equals,
                                    calendarDate);
                    }
                    else
                    {
                        // The value -1 means no limit given for the window after the date. It
                        // defaults to 0, so no rate dated after the calendar date is accepted.
                        if (searchMaxDaysAfter == -1)
                        {
                            searchMaxDaysAfter =
                                0;
                        }

                        // The value -1 for the window before the date defaults to 31 days. For
                        // example, a calendar date of 15 March with both windows at -1 gives the
                        // range 13 February to 15 March inclusive. Any other negative value is
                        // used as given and moves that bound the other way.
                        if (searchMaxDaysBefore == -1)
                        {
                            searchMaxDaysBefore =
                                31;
                        }

                        // We are looking for an exchange rate for a foreign currency at a certain date. Hence the most appropriate exchange rate is the last one before that date.

                        autopaymentQueryObjectSingle
                            .AddFilter(owner, executionOptions, dateColumn, CompareOperator.LessThanOrEqual,
                                    calendarDate
                                        .AddDays(searchMaxDaysAfter));

                        // The lower bound subtracts searchMaxDaysBefore, while the upper bound
                        // above adds searchMaxDaysAfter. Together they form a closed range around
                        // the calendar date. If the range holds several rates, the choice between
                        // them is left to resultAggregationMethod.
                        autopaymentQueryObjectSingle
                            .AddFilter(owner, executionOptions, dateColumn, CompareOperator.MoreThanOrEqual,
                                    calendarDate
                                        .AddDays(-searchMaxDaysBefore));

                    }

                    // The currency filter is always added, even when foreignCurrencyCode is empty.
                    // In that case the query asks for rows matching an empty currency code.
                    autopaymentQueryObjectSingle
                        .AddFilter(owner, executionOptions, foreignCurrencyColumn, CompareOperator.Equals, foreignCurrencyCode);

                    // The split must happen before both the division filter and the home-currency
                    // fallback, since both use the rewritten divisionCode.
                    string providerName =
                            SplitPartitionAndProvider(owner, executionOptions, ref divisionCode);

                    AddDivisionRowFilters(owner, executionOptions, divisionCode, entityFields, autopaymentQueryObjectSingle);

                    // isNoValueNA is deliberately passed as false here so that a missing rate
                    // comes back as null instead of an error value. Only then can the
                    // home-currency fallback below run. Passing the caller's flag would turn a
                    // home-currency lookup into #N/A before the fallback is reached.
                    object result =
                            UdfUtilities.GetResults(owner, executionOptions, providerName, entityFields, autopaymentQueryObjectSingle, false, resultAggregationMethod, eh, fieldName);

                    // When no rate row qualifies, the division's own currency is fetched through
                    // GetEolXmlDivisionInformation with isNoValueNA true. If it equals the
                    // requested currency, the rate is 1 by definition. Otherwise the result stays
                    // null unless the caller asked for NA. The divisionCode passed on has already
                    // been through SplitPartitionAndProvider, so the nested call sees the stripped
                    // division code and not the original specification.
                    if (result == null)
                    {
                        // The default aggregation method is passed and the hint text is reused, so
                        // the nested lookup runs under the same execution hints.
                        string divisionCurrencyCode = GetEolXmlDivisionInformation(owner,
                                executionOptions, "CURRENCY_CODE_ATTR", divisionCode, executionHint, true, default(ResultAggregationMethod))
                            as string;

                        // If equals, the default division currency is looked.
                        if (divisionCurrencyCode == foreignCurrencyCode)
                        {
                            // A currency converts to itself at rate 1, so a home-currency request
                            // never needs a row in the rate table.
                            result = 1;
                        }
                        else if (isNoValueNA)
                        {
                            // Reached only when the rate query found nothing and the requested
                            // currency differs from the division currency. Without isNoValueNA,
                            // null is returned to the cell instead.
                            return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.NoData, eh, null,
                                "EOLExchangeRates");
                        }

                    }

                    // This can be a rate from the query, 1 for the home currency, or null when
                    // nothing matched and NA was not requested.
                    return
                        result;
                }
                else
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingEntityFields, eh);
                }
            }
            catch (System.Exception argEx)
            {
                UdfUtilities.HandleUdfException(owner, executionOptions, argEx);

                UdfCheckAnswer errorAnswer =
                   new UdfCheckAnswer(false, "itgenuck070", "Error occurred.");

                return
                    UdfUtilities.GetExcelErrorWrapperValue(owner, executionOptions, ErrOrigin.Exception, eh, errorAnswer, string.Format("{0}", argEx));
            }
        }

    }
}
