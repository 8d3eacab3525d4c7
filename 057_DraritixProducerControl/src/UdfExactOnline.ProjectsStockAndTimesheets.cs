/*
 * Four spreadsheet lookup functions each read one field from Exact Online data (projects, project
 * planning lines, stock positions and time transactions) and return it as a cell value or an Excel
 * error wrapper. Every function runs the same pipeline. It parses execution hints, then validates
 * installation, field name, division and its own arguments. It resolves the entity's column map,
 * builds a QueryObject with AND-combined filters, and lets SplitPartitionAndProvider pick the
 * provider and adjust the division code before division row filters are added.
 * UdfUtilities.GetResults then produces the answer. Validation failures return NA wrappers, and
 * exceptions inside the pipeline become value-error wrappers.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Execution;
using System;

namespace Draritix.Producer.Control;

/// <summary>
/// UDF's for Exact Online.
/// </summary>
public partial class UdfExactOnline
    : UdfBase
{
    #region Methods

    /// <summary>
    /// Gives project meta information.
    /// </summary>
    /// <param name="owner">GlobalState that takes ownership.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="fieldName">The field which value to return.</param>
    /// <param name="divisionCode">The division code of the Eol model; if omitted defaults to the default division setting.</param>
    /// <param name="projectCode">The project code for which to return meta information.</param>
    /// <param name="executionHint">hint: select only the requested fields (speeds up performance).</param>
    /// <param name="isNoValueNA">If <c>true</c> then return NA instead of no value.</param>
    /// <param name="resultAggregationMethod">Specifies how to aggregate multiple outputs.</param>
    /// <returns>Meta information in <see cref="Object">Text</see>.</returns>
    public object GetEolXmlProjectInformation(GlobalState       owner
                                   , ExecutionOptions           executionOptions
                                   , string                     fieldName
                                   , string                     divisionCode
                                   , string                     projectCode
                                   , string                     executionHint
                                   , bool                       isNoValueNA
                                   , ResultAggregationMethod    resultAggregationMethod
                                   )
    {
        // Hints are parsed before the try block, so a failure while parsing reaches the caller as
        // an exception instead of an error value. Every later return, including the catch, reuses
        // these parsed hints when it wraps an error.
        var executionHints = ExecutionHints.Parse(owner, executionOptions, executionHint);

        // Everything from the installation check to GetResults runs inside this try, so an
        // exception in any of those steps comes back as a value-error wrapper rather than being
        // thrown.
        try
        {
            // Installation is checked first, so no argument is looked at when the model or
            // connection is not available.
            var checkAnswer = IsInstalled(owner, executionOptions);

            if (!checkAnswer.IsSuccess)
            {
                // The failing check answer is handed to the wrapper, so the NA can carry the
                // reason IsInstalled reported rather than a generic one.
                return
                    UdfUtilities.GetExcelErrorWrapperNA(
                        owner
                        , executionOptions
                        , NAOrigin.NoModelAndOpenConnection
                        , executionHints
                        , checkAnswer
                        , null);
            }

            // The checks run in a fixed order and the first failure wins. With an empty field name
            // and a bad division code, the caller sees MissingFieldName, not the division error.
            // Null and empty strings are treated alike here.
            if (string.IsNullOrEmpty(fieldName))
            {
                return
                    UdfUtilities.GetExcelErrorWrapperNA(
                        owner
                        , executionOptions
                        , NAOrigin.MissingFieldName
                        , executionHints
                        , null
                        , null);
            }

            // The raw division code is passed as the NA detail, so the error names the rejected
            // value. The same string is later split by SplitPartitionAndProvider when the query is
            // built.
            if (!IsValidDivisionCode(owner, executionOptions, divisionCode))
            {
                return
                    UdfUtilities.GetExcelErrorWrapperNA(
                        owner
                        , executionOptions
                        , NAOrigin.InvalidExactOnlineDivisionSpecification
                        , executionHints
                        , null
                        , divisionCode);
            }

            // In this function the project code is mandatory, while the other functions treat it
            // as optional. On this branch the string is null or empty, so the detail text is just
            // "projectCode:", because C# concatenation turns null into an empty string.
            if (string.IsNullOrEmpty(projectCode))
            {
                return
                    UdfUtilities.GetExcelErrorWrapperNA(
                        owner
                        , executionOptions
                        , NAOrigin.InvalidParameterValue
                        , executionHints
                        , null
                        , "projectCode:" + projectCode);
            }

            // The entity name is obtained through QueryTableRest rather than used as a literal.
            // The planning-line and time-transaction functions pick their entity names directly
            // instead.
            var entityName = QueryTableRest("Projects");

            // The column map comes through the connection manager of the current DataContext. The
            // cast throws InvalidCastException if DataContext.Current is some other type, and that
            // exception lands in the catch below as a value error.
            var entityFields =
                UdfUtilities.GetEntityFieldsOfTable(
                    owner
                    , executionOptions
                    , null
                    , ((DataContext)DataContext.Current).GetConnectionManager(owner, executionOptions)
                    , entityName
                    , null);

            // A null map means the entity's columns could not be resolved. All query building is
            // then skipped and control falls through to the MissingEntityFields NA at the end.
            if (entityFields != null)
            {
                // The project code is matched against the column that the map stores under the key
                // "CODE_ATTR".
                var filterColumnCode =
                    entityFields["CODE_ATTR"];

                var queryObject =
                    new QueryObject();

                // The field name is checked only now, after the column map is known. Any exception
                // it raises is converted by the catch into a value error, not an NA.
                UdfUtilities.CheckFieldName(owner, executionOptions, fieldName);

                // Exactly one column is selected: the one the caller asked for. Its remaining
                // DatabaseColumn arguments are left null.
                queryObject.SelectFields =
                    new DatabaseColumnList
                        {
                            new DatabaseColumn(owner, executionOptions, fieldName, null, null, null)
                        };

                // This filter is added unconditionally because projectCode was already required to
                // be non-empty. LogicalOperator.And joins it with the division filters appended
                // further down.
                queryObject
                    .AddFilter(
                        owner
                        , executionOptions
                        , filterColumnCode
                        , CompareOperator.Equals
                        , projectCode
                        , null
                        , LogicalOperator.And);

                // Unless the hints ask to fetch all rows, the project code is also passed to
                // AddEqualsFilter under CodeParameter. With IsFetchAllRows set, only the column
                // filter above narrows the rows.
                if (!executionHints.IsFetchAllRows)
                {
                    AddEqualsFilter(owner, executionOptions, queryObject, CodeParameter, projectCode);
                }

                // SplitPartitionAndProvider returns the provider id and may rewrite divisionCode
                // through ref. It must run before AddDivisionRowFilters so the row filters see the
                // adjusted code rather than the caller's original string.
                var providerIdToUse =
                    SplitPartitionAndProvider(owner, executionOptions, ref divisionCode);

                // The division filters are appended last, after all caller-driven filters, and
                // they use the column map of the same entity.
                AddDivisionRowFilters(
                    owner,
                    executionOptions,
                    divisionCode,
                    entityFields,
                    queryObject);

                // GetResults receives the provider, column map and finished query together with
                // fieldName, isNoValueNA, resultAggregationMethod and the hints. Its return value
                // goes straight back to the caller as the cell result.
                return
                    UdfUtilities
                        .GetResults(
                            owner, executionOptions
                            , providerIdToUse
                            , entityFields
                            , queryObject
                            , isNoValueNA
                            , resultAggregationMethod
                            , executionHints
                            , fieldName);
            }

            // This return is reached only when GetEntityFieldsOfTable gave back null.
            return
                UdfUtilities.GetExcelErrorWrapperNA(
                    owner
                    , executionOptions
                    , NAOrigin.MissingEntityFields
                    , executionHints
                    , null
                    , null);
        }
        catch (Exception exception)
        {
            // The exception is first passed to HandleUdfException and then turned into a returned
            // error value, so the caller gets a cell value instead of a rethrown exception.
            UdfUtilities.HandleUdfException(owner, executionOptions, exception);

            // The answer code differs for each of the four functions, so the wrapper shows which
            // lookup raised the exception.
            var answer =
                new UdfCheckAnswer(
                   false
                  , "itgenuck252"
                  , "Error occurred.");

            // Exceptions produce an ErrOrigin.Exception value error, while the validation failures
            // above produce NA wrappers. The detail is the exception's ToString text, which
            // includes type, message and stack trace.
            return UdfUtilities
                .GetExcelErrorWrapperValue(
                    owner
                    , executionOptions
                    , ErrOrigin.Exception
                    , executionHints
                    , answer
                    , string.Format("{0}", exception));
        }
    }

    /// <summary>
    /// Gives project plan meta information.
    /// </summary>
    /// <param name="owner">GlobalState that takes ownership.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="fieldName">The field which value to return.</param>
    /// <param name="divisionCode">The division code of the Eol model; if omitted defaults to the default division setting.</param>
    /// <param name="projectCode">The project code for which to return meta information; optional.</param>
    /// <param name="accountCode">The account (customer) code for which to return meta information; optional.</param>
    /// <param name="employeeHid">The employee id (not code) of the project plan lines; optional.</param>
    /// <param name="dateFrom">The first date of the meta information time span; optional.</param>
    /// <param name="dateTo">The last date of the meta information time span; optional.</param>
    /// <param name="status">The project status for which to return meta information; if omitted returns all statusses.</param>
    /// <param name="itemCode">The item code for which to return meta information; optional.</param>
    /// <param name="jobTitle">The job title for which to return meta information; optional.</param>
    /// <param name="jobGroup">The job group for which to return meta information; optional.</param>
    /// <param name="departmentCode">The department code for which to return meta information; optional.</param>
    /// <param name="costCentreCode">The cost centre code for which to return meta information; optional.</param>
    /// <param name="executionHint">hint: select only the requested fields (speeds up performance).</param>
    /// <param name="isNoValueNA">If <c>true</c> then return NA instead of no value.</param>
    /// <param name="resultAggregationMethod">Specifies how to aggregate multiple outputs.</param>
    /// <returns>Meta information in <see cref="Object">Text</see>.</returns>
    public object GetEolXmlProjectPlanningLinesInformation(GlobalState       owner
                                   , ExecutionOptions           executionOptions
                                   , string                     fieldName
                                   , string                     divisionCode
                                   , string                     projectCode
                                   , string                     accountCode
                                   , long                       employeeHid
                                   , DateTime                   dateFrom
                                   , DateTime                   dateTo
                                   , int                        status
                                   , string                     itemCode
                                   , string                     jobTitle
                                   , string                     jobGroup
                                   , string                     departmentCode
                                   , string                     costCentreCode
                                   , string                     executionHint
                                   , bool                       isNoValueNA
                                   , ResultAggregationMethod    resultAggregationMethod
                                   )
    {
        // Hints are parsed outside the try here as well, so they are available to every error
        // return, including the catch.
        var executionHints = ExecutionHints.Parse(owner, executionOptions, executionHint);

        try
        {
            // The validation order matches the project lookup: installation, then field name, then
            // division. After those come this function's account and date checks.
            var checkAnswer = IsInstalled(owner, executionOptions);

            if (!checkAnswer.IsSuccess)
            {
                return
                    UdfUtilities.GetExcelErrorWrapperNA(
                        owner
                        , executionOptions
                        , NAOrigin.NoModelAndOpenConnection
                        , executionHints
                        , checkAnswer
                        , null);
            }

            // An empty field name is rejected before any date or account work, so the
            // MissingFieldName NA takes priority over those errors.
            if (string.IsNullOrEmpty(fieldName))
            {
                return
                    UdfUtilities.GetExcelErrorWrapperNA(
                        owner
                        , executionOptions
                        , NAOrigin.MissingFieldName
                        , executionHints
                        , null
                        , null);
            }

            if (!IsValidDivisionCode(owner, executionOptions, divisionCode))
            {
                return
                    UdfUtilities.GetExcelErrorWrapperNA(
                        owner
                        , executionOptions
                        , NAOrigin.InvalidExactOnlineDivisionSpecification
                        , executionHints
                        , null
                        , divisionCode);
            }

            // The account code must pass UdfUtilities.IsLong before any query is built, and a
            // rejected value is echoed in the NA detail. The account filter itself is added later,
            // and only when the code is non-empty.
            if (!UdfUtilities.IsLong(owner, executionOptions, accountCode))
            {
                return
                    UdfUtilities.GetExcelErrorWrapperNA(
                        owner
                        , executionOptions
                        , NAOrigin.InvalidExactOnlineAccountCode
                        , executionHints
                        , null
                        , accountCode);
            }

            // The order check applies only when both dates are usable according to
            // IsZeroNullOrInvalidDate, so giving only one date skips it. Example: dateFrom on day
            // 10 and dateTo on day 5 of the same month fails the check. Equal dates pass.
            if (  !IsZeroNullOrInvalidDate(dateFrom)
               && !IsZeroNullOrInvalidDate(dateTo)
               && dateTo < dateFrom)
            {
                // Unlike the earlier checks, this one honours isNoValueNA. A reversed range gives
                // the InvalidExactOnlineDate NA when the flag is true and null (no value)
                // otherwise. The detail joins both dates with a dash in their default string form.
                return
                    isNoValueNA
                    ? UdfUtilities.GetExcelErrorWrapperNA(
                        owner
                        , executionOptions
                        , NAOrigin.InvalidExactOnlineDate
                        , executionHints
                        , null
                        , string.Format("{0}-{1}", dateFrom, dateTo))
                    : null;
            }

            // Setting any one of job title, job group, department or cost centre switches the
            // query to the Extended entity, because the columns for those filters are read only
            // from that entity's map. Example: only departmentCode given selects
            // "ProjectPlanningLinesExtended"; all four empty selects "ProjectPlanningLines".
            var entityName =
                string.IsNullOrEmpty(jobTitle) &&
                string.IsNullOrEmpty(jobGroup) &&
                string.IsNullOrEmpty(departmentCode) &&
                string.IsNullOrEmpty(costCentreCode)
                ? "ProjectPlanningLines"
                : "ProjectPlanningLinesExtended";

            // The column map is fetched for whichever entity was chosen, so every column lookup
            // below refers to that entity.
            var entityFields =
                UdfUtilities.GetEntityFieldsOfTable(
                    owner
                    , executionOptions
                    , null
                    , ((DataContext)DataContext.Current).GetConnectionManager(owner, executionOptions)
                    , entityName
                    , null);

            if (entityFields != null)
            {
                // The columns shared by both entities are read unconditionally, whether or not
                // their filter ends up being used.
                var filterColumnProject =
                    entityFields["PROJECT_CODE_ATTR"];

                var filterColumnAccount =
                    entityFields["ACCOUNT_CODE_ATTR"];

                var filterColumnItem =
                    entityFields["ITEM_CODE_ATTR"];

                var filterColumnEmployee =
                    entityFields["EMPLOYEE_EMPLOYEEHID_ATTR"];

                // filterColumnDateTo holds ENDDATE and filterColumnDateFrom holds STARTDATE.
                // Below, dateFrom is compared with the end date and dateTo with the start date,
                // which keeps the lines that overlap the requested span.
                var filterColumnDateTo =
                    entityFields["ENDDATE"];

                var filterColumnDateFrom =
                    entityFields["STARTDATE"];

                var filterColumnStatus =
                    entityFields["STATUS_ATTR"];

                // These four columns are read only for the Extended entity. They are declared
                // without a value, so both branches below must assign all four.
                DatabaseColumn filterColumnJobTitle;
                DatabaseColumn filterColumnJobGroup;
                DatabaseColumn filterColumnDepartment;
                DatabaseColumn filterColumnCostCenter;

                // The comparison uses the exact literal chosen above, so the two strings must stay
                // identical for the Extended columns to be loaded.
                if (entityName == "ProjectPlanningLinesExtended")
                {
                    filterColumnJobTitle = entityFields["JOBTITLE_CODE_ATTR"];
                    filterColumnJobGroup = entityFields["JOBTITLE_JOBGROUP_CODE_ATTR"];
                    filterColumnDepartment = entityFields["DEPARTMENT_CODE_ATTR"];
                    filterColumnCostCenter = entityFields["COSTCENTER_CODE_ATTR"];
                }
                else
                {
                    // These stay null only on the plain entity. That entity is chosen only when
                    // jobTitle, jobGroup, departmentCode and costCentreCode are all empty, so none
                    // of the four filters below ever receives a null column.
                    filterColumnJobTitle = null;
                    filterColumnJobGroup = null;
                    filterColumnDepartment = null;
                    filterColumnCostCenter = null;
                }

                var queryObject =
                    new QueryObject();

                // The requested field is validated after the column map is loaded. An exception
                // from this check ends in the catch as a value error.
                UdfUtilities.CheckFieldName(owner, executionOptions, fieldName);

                queryObject.SelectFields =
                    new DatabaseColumnList
                        {
                            new DatabaseColumn(owner, executionOptions, fieldName, null, null, null)
                        };

                // The project code is optional here. With a null or empty projectCode no project
                // filter is added, and lines of all projects stay eligible.
                if (!string.IsNullOrEmpty(projectCode))
                {
                    queryObject
                        .AddFilter(
                            owner
                            , executionOptions
                            , filterColumnProject
                            , CompareOperator.Equals
                            , projectCode
                            , null
                            , LogicalOperator.And);
                }

                // For an account code, the column filter is always added. Unless all rows are
                // fetched, AddEqualsFilter is also called with the same column and value.
                if (!string.IsNullOrEmpty(accountCode))
                {
                    queryObject
                        .AddFilter(
                            owner
                            , executionOptions
                            , filterColumnAccount
                            , CompareOperator.Equals
                            , accountCode
                            , null
                            , LogicalOperator.And);

                    if (!executionHints.IsFetchAllRows)
                    {
                        AddEqualsFilter(owner, executionOptions, queryObject, filterColumnAccount, accountCode);
                    }
                }

                // The item filter narrows rows only through the column filter; it is never passed
                // to AddEqualsFilter, whatever the hints say.
                if (!string.IsNullOrEmpty(itemCode))
                {
                    queryObject
                        .AddFilter(
                            owner
                            , executionOptions
                            , filterColumnItem
                            , CompareOperator.Equals
                            , itemCode
                            , null
                            , LogicalOperator.And);
                }

                // Zero marks "no employee". An employeeHid of 0 adds no filter, so an employee
                // whose id really is 0 cannot be selected by this argument.
                if (employeeHid != 0)
                {
                    queryObject
                        .AddFilter(
                            owner
                            , executionOptions
                            , filterColumnEmployee
                            , CompareOperator.Equals
                            , employeeHid
                            , null
                            , LogicalOperator.And);

                    if (!executionHints.IsFetchAllRows)
                    {
                        AddEqualsFilter(owner, executionOptions, queryObject, filterColumnEmployee, employeeHid);
                    }
                }

                // This is the first half of the overlap test: a line qualifies when its ENDDATE is
                // on or after dateFrom. Together with the STARTDATE filter below, a line from day
                // 10 to day 20 matches a span from day 15 to day 25 (20 ≥ 15 and 10 < 25). A line
                // ending on day 14 does not match.
                if (!IsZeroNullOrInvalidDate(dateFrom))
                {
                    queryObject
                        .AddFilter(
                            owner
                            , executionOptions
                            , filterColumnDateTo
                            , CompareOperator.MoreThanOrEqual
                            , dateFrom
                            , null
                            , LogicalOperator.And);

                    if (!executionHints.IsFetchAllRows)
                    {
                        // Besides the DateTime column filter, the date is passed to
                        // AddEqualsFilter under DateFromParameter. There it is a string of day,
                        // month and four-digit year separated by dashes.
                        AddEqualsFilter(owner, executionOptions, queryObject, DateFromParameter, StringifyFormat.FormatSafe("{0:dd-MM-yyyy}", dateFrom));
                    }
                }

                // This is the second half of the overlap test. STARTDATE must be strictly before
                // dateTo, so a line starting exactly on dateTo is excluded.
                if (!IsZeroNullOrInvalidDate(dateTo))
                {
                    queryObject
                        .AddFilter(
                            owner
                            , executionOptions
                            , filterColumnDateFrom
                            , CompareOperator.LessThan
                            , dateTo
                            , null
                            , LogicalOperator.And);

                    if (!executionHints.IsFetchAllRows)
                    {
                        AddEqualsFilter(owner, executionOptions, queryObject, DateToParameter, StringifyFormat.FormatSafe("{0:dd-MM-yyyy}", dateTo));
                    }
                }

                // A status of 0 means all statuses. Any other value must equal STATUS_ATTR exactly
                // and, unless all rows are fetched, is also passed to AddEqualsFilter against the
                // same column.
                if (status != 0)
                {
                    queryObject
                        .AddFilter(
                            owner
                            , executionOptions
                            , filterColumnStatus
                            , CompareOperator.Equals
                            , status
                            , null
                            , LogicalOperator.And);

                    if (!executionHints.IsFetchAllRows)
                    {
                        AddEqualsFilter(owner, executionOptions, queryObject, filterColumnStatus, status);
                    }
                }

                // The four Extended-only filters never go to AddEqualsFilter. They narrow rows
                // only through their column filters, regardless of IsFetchAllRows.
                if (!string.IsNullOrEmpty(jobTitle))
                {
                    queryObject
                        .AddFilter(
                            owner
                            , executionOptions
                            , filterColumnJobTitle
                            , CompareOperator.Equals
                            , jobTitle
                            , null
                            , LogicalOperator.And);
                }

                if (!string.IsNullOrEmpty(jobGroup))
                {
                    queryObject
                        .AddFilter(
                            owner
                            , executionOptions
                            , filterColumnJobGroup
                            , CompareOperator.Equals
                            , jobGroup
                            , null
                            , LogicalOperator.And);
                }

                if (!string.IsNullOrEmpty(departmentCode))
                {
                    queryObject
                        .AddFilter(
                            owner
                            , executionOptions
                            , filterColumnDepartment
                            , CompareOperator.Equals
                            , departmentCode
                            , null
                            , LogicalOperator.And);
                }

                if (!string.IsNullOrEmpty(costCentreCode))
                {
                    queryObject
                        .AddFilter(
                            owner
                            , executionOptions
                            , filterColumnCostCenter
                            , CompareOperator.Equals
                            , costCentreCode
                            , null
                            , LogicalOperator.And);
                }

                // As in the other functions, the division code is resolved only after all caller
                // filters are in place. The ref call can change divisionCode before it reaches
                // AddDivisionRowFilters.
                var providerIdToUse =
                    SplitPartitionAndProvider(owner, executionOptions, ref divisionCode);

                AddDivisionRowFilters(
                    owner,
                    executionOptions,
                    divisionCode,
                    entityFields,
                    queryObject);

                // The single selected column is the requested field, and fieldName tells
                // GetResults which column that is.
                return
                    UdfUtilities
                        .GetResults(
                            owner, executionOptions
                            , providerIdToUse
                            , entityFields
                            , queryObject
                            , isNoValueNA
                            , resultAggregationMethod
                            , executionHints
                            , fieldName);
            }

            return
                UdfUtilities.GetExcelErrorWrapperNA(
                    owner
                    , executionOptions
                    , NAOrigin.MissingEntityFields
                    , executionHints
                    , null
                    , null);
        }
        catch (Exception exception)
        {
            UdfUtilities.HandleUdfException(owner, executionOptions, exception);

            // The exception answer code here differs from those used by the project, stock and
            // timesheet functions.
            var answer =
                new UdfCheckAnswer(
                   false
                  , "itgenuck247"
                  , "Error occurred.");

            return UdfUtilities
                .GetExcelErrorWrapperValue(
                    owner
                    , executionOptions
                    , ErrOrigin.Exception
                    , executionHints
                    , answer
                    , string.Format("{0}", exception));
        }
    }

    /// <summary>
    /// Gives stock positions meta information.
    /// </summary>
    /// <param name="owner">GlobalState that takes ownership.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="fieldName">The field which value to return.</param>
    /// <param name="divisionCode">The division code of the Eol model; if omitted defaults to the default division setting.</param>
    /// <param name="itemCode">The item code for which to return meta information; optional.</param>
    /// <param name="warehouseCode">The warehouse code for which to return meta information; optional.</param>
    /// <param name="executionHint">hint: select only the requested fields (speeds up performance).</param>
    /// <param name="isNoValueNA">If <c>true</c> then return NA instead of no value.</param>
    /// <param name="resultAggregationMethod">Specifies how to aggregate multiple outputs.</param>
    /// <returns>Meta information in <see cref="Object">Text</see>.</returns>
    public object GetEolXmlStockPositionsInformation(GlobalState       owner
                                   , ExecutionOptions           executionOptions
                                   , string                     fieldName
                                   , string                     divisionCode
                                   , string                     itemCode
                                   , string                     warehouseCode
                                   , string                     executionHint
                                   , bool                       isNoValueNA
                                   , ResultAggregationMethod    resultAggregationMethod
                                   )
    {
        // This function takes no account or date arguments, so after the common installation,
        // field-name and division checks it goes straight to building the query.
        var executionHints = ExecutionHints.Parse(owner, executionOptions, executionHint);

        try
        {
            var checkAnswer = IsInstalled(owner, executionOptions);

            if (!checkAnswer.IsSuccess)
            {
                return
                    UdfUtilities.GetExcelErrorWrapperNA(
                        owner
                        , executionOptions
                        , NAOrigin.NoModelAndOpenConnection
                        , executionHints
                        , checkAnswer
                        , null);
            }

            if (string.IsNullOrEmpty(fieldName))
            {
                return
                    UdfUtilities.GetExcelErrorWrapperNA(
                        owner
                        , executionOptions
                        , NAOrigin.MissingFieldName
                        , executionHints
                        , null
                        , null);
            }

            if (!IsValidDivisionCode(owner, executionOptions, divisionCode))
            {
                return
                    UdfUtilities.GetExcelErrorWrapperNA(
                        owner
                        , executionOptions
                        , NAOrigin.InvalidExactOnlineDivisionSpecification
                        , executionHints
                        , null
                        , divisionCode);
            }

            // As in the project lookup, the entity name comes from QueryTableRest rather than a
            // literal.
            var entityName = QueryTableRest("StockPositions");

            var entityFields =
                UdfUtilities.GetEntityFieldsOfTable(
                    owner
                    , executionOptions
                    , null
                    , ((DataContext)DataContext.Current).GetConnectionManager(owner, executionOptions)
                    , entityName
                    , null);

            // With a null column map, control skips to the MissingEntityFields NA below.
            if (entityFields != null)
            {
                // Both columns are read from the map even when their filter is not used.
                var filterColumnItem =
                    entityFields["ITEM_CODE_ATTR"];

                var filterColumnWarehouse =
                    entityFields["WAREHOUSE_CODE_ATTR"];

                var queryObject =
                    new QueryObject();

                // The field name is validated only once the column map is known.
                UdfUtilities.CheckFieldName(owner, executionOptions, fieldName);

                queryObject.SelectFields =
                    new DatabaseColumnList
                        {
                            new DatabaseColumn(owner, executionOptions, fieldName, null, null, null)
                        };

                // Item and warehouse are both optional. With both empty, only the division filters
                // restrict the rows.
                if (!string.IsNullOrEmpty(itemCode))
                {
                    queryObject
                        .AddFilter(
                            owner
                            , executionOptions
                            , filterColumnItem
                            , CompareOperator.Equals
                            , itemCode
                            , null
                            , LogicalOperator.And);

                    // The item code goes to AddEqualsFilter under CodeParameter, the same key the
                    // project lookup uses for its project code.
                    if (!executionHints.IsFetchAllRows)
                    {
                        AddEqualsFilter(owner, executionOptions, queryObject, CodeParameter, itemCode);
                    }
                }

                if (!string.IsNullOrEmpty(warehouseCode))
                {
                    queryObject
                        .AddFilter(
                            owner
                            , executionOptions
                            , filterColumnWarehouse
                            , CompareOperator.Equals
                            , warehouseCode
                            , null
                            , LogicalOperator.And);

                    // For the warehouse, the column itself serves as the AddEqualsFilter key
                    // rather than a named parameter.
                    if (!executionHints.IsFetchAllRows)
                    {
                        AddEqualsFilter(owner, executionOptions, queryObject, filterColumnWarehouse, warehouseCode);
                    }
                }

                // The provider id and the possibly rewritten division code are taken together
                // before the division row filters are added.
                var providerIdToUse =
                    SplitPartitionAndProvider(owner, executionOptions, ref divisionCode);

                AddDivisionRowFilters(
                    owner,
                    executionOptions,
                    divisionCode,
                    entityFields,
                    queryObject);

                // The result of GetResults is returned unchanged. Any aggregation across several
                // matching stock rows is left to resultAggregationMethod there.
                return
                    UdfUtilities
                        .GetResults(
                            owner, executionOptions
                            , providerIdToUse
                            , entityFields
                            , queryObject
                            , isNoValueNA
                            , resultAggregationMethod
                            , executionHints
                            , fieldName);
            }

            return
                UdfUtilities.GetExcelErrorWrapperNA(
                    owner
                    , executionOptions
                    , NAOrigin.MissingEntityFields
                    , executionHints
                    , null
                    , null);
        }
        catch (Exception exception)
        {
            UdfUtilities.HandleUdfException(owner, executionOptions, exception);

            // This exception answer code is specific to the stock-position lookup.
            var answer =
                new UdfCheckAnswer(
                   false
                  , "itgenuck253"
                  , "Error occurred.");

            return UdfUtilities
                .GetExcelErrorWrapperValue(
                    owner
                    , executionOptions
                    , ErrOrigin.Exception
                    , executionHints
                    , answer
                    , string.Format("{0}", exception));
        }
    }

    /// <summary>
    /// Gives transaction meta information.
    /// </summary>
    /// <param name="owner">GlobalState that takes ownership.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="fieldName">The field which value to return.</param>
    /// <param name="divisionCode">The division code of the Eol model; if omitted defaults to the default division setting.</param>
    /// <param name="projectCode">The project code for which to return meta information; optional.</param>
    /// <param name="accountCode">The account (customer) code for which to return meta information; optional.</param>
    /// <param name="employeeHid">The employee id (not code) of the time transaction lines; optional.</param>
    /// <param name="dateFrom">The first date of the meta information time span; optional.</param>
    /// <param name="dateTo">The last date of the meta information time span; optional.</param>
    /// <param name="status">The project status for which to return meta information; if omitted returns all statusses.</param>
    /// <param name="itemCode">The item code for which to return meta information; optional.</param>
    /// <param name="jobTitle">The job title for which to return meta information; optional.</param>
    /// <param name="jobGroup">The job group for which to return meta information; optional.</param>
    /// <param name="departmentCode">The department code for which to return meta information; optional.</param>
    /// <param name="costCentreCode">The cost centre code for which to return meta information; optional.</param>
    /// <param name="quantityFrom">The lower search limit of the quantity; optional, defaults to no limit.</param>
    /// <param name="quantityTo">The upper search limit of the quantity; optional, defaults to no limit.</param>
    /// <param name="priceValueFrom">The lower search limit of the price value; optional, defaults to no limit.</param>
    /// <param name="priceValueTo">The upper search limit of the price value; optional, defaults to no limit.</param>
    /// <param name="priceTotalValueFrom">The lower search limit of the total price value; optional, defaults to no limit.</param>
    /// <param name="priceTotalValueTo">The upper search limit of the total price value; optional, defaults to no limit.</param>
    /// <param name="executionHint">hint: select only the requested fields (speeds up performance).</param>
    /// <param name="isNoValueNA">If <c>true</c> then return NA instead of no value.</param>
    /// <param name="resultAggregationMethod">Specifies how to aggregate multiple outputs.</param>
    /// <returns>Meta information in <see cref="Object">Text</see>.</returns>
    public object GetEolXmlTimesheetInformation(GlobalState       owner
                                   , ExecutionOptions           executionOptions
                                   , string                     fieldName
                                   , string                     divisionCode
                                   , string                     projectCode
                                   , string                     accountCode
                                   , long                       employeeHid
                                   , DateTime                   dateFrom
                                   , DateTime                   dateTo
                                   , int                        status
                                   , string                     itemCode
                                   , string                     jobTitle
                                   , string                     jobGroup
                                   , string                     departmentCode
                                   , string                     costCentreCode
                                   , float                      quantityFrom
                                   , float                      quantityTo
                                   , float                      priceValueFrom
                                   , float                      priceValueTo
                                   , float                      priceTotalValueFrom
                                   , float                      priceTotalValueTo
                                   , string                     executionHint
                                   , bool                       isNoValueNA
                                   , ResultAggregationMethod    resultAggregationMethod
                                   )
    {
        // This function has the widest set of optional filters. It is validated in the same order
        // as the planning-line lookup before its numeric ranges are applied.
        var executionHints = ExecutionHints.Parse(owner, executionOptions, executionHint);

        try
        {
            var checkAnswer = IsInstalled(owner, executionOptions);

            if (!checkAnswer.IsSuccess)
            {
                return
                    UdfUtilities.GetExcelErrorWrapperNA(
                        owner
                        , executionOptions
                        , NAOrigin.NoModelAndOpenConnection
                        , executionHints
                        , checkAnswer
                        , null);
            }

            if (string.IsNullOrEmpty(fieldName))
            {
                return
                    UdfUtilities.GetExcelErrorWrapperNA(
                        owner
                        , executionOptions
                        , NAOrigin.MissingFieldName
                        , executionHints
                        , null
                        , null);
            }

            if (!IsValidDivisionCode(owner, executionOptions, divisionCode))
            {
                return
                    UdfUtilities.GetExcelErrorWrapperNA(
                        owner
                        , executionOptions
                        , NAOrigin.InvalidExactOnlineDivisionSpecification
                        , executionHints
                        , null
                        , divisionCode);
            }

            // The account code must pass the IsLong check here as well, before any entity is
            // resolved.
            if (!UdfUtilities.IsLong(owner, executionOptions, accountCode))
            {
                return
                    UdfUtilities.GetExcelErrorWrapperNA(
                        owner
                        , executionOptions
                        , NAOrigin.InvalidExactOnlineAccountCode
                        , executionHints
                        , null
                        , accountCode);
            }

            // When dateTo is usable and earlier than dateFrom, the function stops with the
            // InvalidExactOnlineDate NA if isNoValueNA is true, and otherwise returns null.
            if (  !IsZeroNullOrInvalidDate(dateTo)
               && !IsZeroNullOrInvalidDate(dateTo)
               && dateTo < dateFrom)
            {
                return
                    isNoValueNA
                    ? UdfUtilities.GetExcelErrorWrapperNA(
                        owner
                        , executionOptions
                        , NAOrigin.InvalidExactOnlineDate
                        , executionHints
                        , null
                        , string.Format("{0}-{1}", dateFrom, dateTo))
                    : null;
            }

            // The choice mirrors the planning-line lookup. Any of the four organisational
            // arguments switches to "TimeTransactionsExtended"; with all four empty
            // "TimeTransactions" is used.
            var entityName =
                string.IsNullOrEmpty(jobTitle) &&
                string.IsNullOrEmpty(jobGroup) &&
                string.IsNullOrEmpty(departmentCode) &&
                string.IsNullOrEmpty(costCentreCode)
                ? "TimeTransactions"
                : "TimeTransactionsExtended";

            var entityFields =
                UdfUtilities.GetEntityFieldsOfTable(
                    owner
                    , executionOptions
                    , null
                    , ((DataContext)DataContext.Current).GetConnectionManager(owner, executionOptions)
                    , entityName
                    , null);

            if (entityFields != null)
            {
                var filterColumnProject =
                    entityFields["PROJECT_CODE_ATTR"];

                var filterColumnAccount =
                    entityFields["ACCOUNT_CODE_ATTR"];

                var filterColumnItem =
                    entityFields["ITEM_CODE_ATTR"];

                var filterColumnEmployee =
                    entityFields["EMPLOYEE_EMPLOYEEHID_ATTR"];

                // Time transactions are filtered on one DATE column, so both ends of the span are
                // compared against the same column below.
                var filterColumnDate =
                    entityFields["DATE"];

                var filterColumnStatus =
                    entityFields["STATUS_ATTR"];

                // The three numeric columns back the optional range filters on quantity, price
                // value and total price value.
                var filterColumnQuantity =
                    entityFields["QUANTITY"];

                var filterColumnPriceValue =
                    entityFields["PRICE_VALUE"];

                var filterColumnPriceTotalValue =
                    entityFields["PRICE_TOTAL_VALUE"];

                DatabaseColumn filterColumnJobTitle;
                DatabaseColumn filterColumnJobGroup;
                DatabaseColumn filterColumnDepartment;
                DatabaseColumn filterColumnCostCenter;

                // The literal must match the one chosen above. Otherwise the Extended columns
                // would stay null while a job, department or cost centre filter is requested.
                if (entityName == "TimeTransactionsExtended")
                {
                    filterColumnJobTitle = entityFields["JOBTITLE_CODE_ATTR"];
                    filterColumnJobGroup = entityFields["JOBTITLE_JOBGROUP_CODE_ATTR"];
                    filterColumnDepartment = entityFields["DEPARTMENT_CODE_ATTR"];
                    filterColumnCostCenter = entityFields["COSTCENTER_CODE_ATTR"];
                }
                else
                {
                    // The null columns are never used, because the plain entity implies all four
                    // matching arguments are empty and their filters are skipped.
                    filterColumnJobTitle = null;
                    filterColumnJobGroup = null;
                    filterColumnDepartment = null;
                    filterColumnCostCenter = null;
                }

                var queryObject =
                    new QueryObject();

                UdfUtilities.CheckFieldName(owner, executionOptions, fieldName);

                // Unlike the other three functions, this query selects three columns: the
                // requested field, CodeColumn and abl. GetResults still receives fieldName as the
                // field to report.
                queryObject.SelectFields =
                    new DatabaseColumnList
                        {
                            new DatabaseColumn(owner, executionOptions, fieldName, null, null, null)
                            , CodeColumn
                            , abl
                        };

                // The project code is optional here and is never passed to AddEqualsFilter; only
                // the column filter applies.
                if (!string.IsNullOrEmpty(projectCode))
                {
                    queryObject
                        .AddFilter(
                            owner
                            , executionOptions
                            , filterColumnProject
                            , CompareOperator.Equals
                            , projectCode
                            , null
                            , LogicalOperator.And);
                }

                // For an account code, the column filter is always added. Unless all rows are
                // fetched, the same column and value also go to AddEqualsFilter.
                if (!string.IsNullOrEmpty(accountCode))
                {
                    queryObject
                        .AddFilter(
                            owner
                            , executionOptions
                            , filterColumnAccount
                            , CompareOperator.Equals
                            , accountCode
                            , null
                            , LogicalOperator.And);

                    if (!executionHints.IsFetchAllRows)
                    {
                        AddEqualsFilter(owner, executionOptions, queryObject, filterColumnAccount, accountCode);
                    }
                }

                if (!string.IsNullOrEmpty(itemCode))
                {
                    queryObject
                        .AddFilter(
                            owner
                            , executionOptions
                            , filterColumnItem
                            , CompareOperator.Equals
                            , itemCode
                            , null
                            , LogicalOperator.And);
                }

                // An employeeHid of 0 means no employee filter. Any other value is matched exactly
                // and, outside fetch-all mode, also passed to AddEqualsFilter.
                if (employeeHid != 0)
                {
                    queryObject
                        .AddFilter(
                            owner
                            , executionOptions
                            , filterColumnEmployee
                            , CompareOperator.Equals
                            , employeeHid
                            , null
                            , LogicalOperator.And);

                    if (!executionHints.IsFetchAllRows)
                    {
                        AddEqualsFilter(owner, executionOptions, queryObject, filterColumnEmployee, employeeHid);
                    }
                }

                // The lower end of the span is inclusive: DATE must be on or after dateFrom.
                if (!IsZeroNullOrInvalidDate(dateFrom))
                {
                    queryObject
                        .AddFilter(
                            owner
                            , executionOptions
                            , filterColumnDate
                            , CompareOperator.MoreThanOrEqual
                            , dateFrom
                            , null
                            , LogicalOperator.And);

                    if (!executionHints.IsFetchAllRows)
                    {
                        // The parameter copy of the date uses the same dash-separated
                        // day-month-year text as the planning-line lookup.
                        AddEqualsFilter(owner, executionOptions, queryObject, DateFromParameter, StringifyFormat.FormatSafe("{0:dd-MM-yyyy}", dateFrom));
                    }
                }

                // The upper end is exclusive, so the span is half-open. Example: dateFrom on day 1
                // and dateTo on day 8 keep transactions dated days 1 through 7 and drop those on
                // day 8.
                if (!IsZeroNullOrInvalidDate(dateTo))
                {
                    queryObject
                        .AddFilter(
                            owner
                            , executionOptions
                            , filterColumnDate
                            , CompareOperator.LessThan
                            , dateTo
                            , null
                            , LogicalOperator.And);

                    if (!executionHints.IsFetchAllRows)
                    {
                        AddEqualsFilter(owner, executionOptions, queryObject, DateToParameter, StringifyFormat.FormatSafe("{0:dd-MM-yyyy}", dateTo));
                    }
                }

                // Status 0 leaves every status eligible. A non-zero status is matched exactly
                // against STATUS_ATTR.
                if (status != 0)
                {
                    queryObject
                        .AddFilter(
                            owner
                            , executionOptions
                            , filterColumnStatus
                            , CompareOperator.Equals
                            , status
                            , null
                            , LogicalOperator.And);

                    if (!executionHints.IsFetchAllRows)
                    {
                        AddEqualsFilter(owner, executionOptions, queryObject, filterColumnStatus, status);
                    }
                }

                // A numeric bound applies whenever it is zero or positive; only a negative value,
                // or NaN (which fails the comparison), leaves that side open. Example:
                // quantityFrom -1 and quantityTo 8 keep rows with QUANTITY ≤ 8, while quantityFrom
                // 0 and quantityTo 0 keep only rows with quantity exactly 0. None of these bounds
                // is passed to AddEqualsFilter.
                if (quantityFrom >= 0)
                {
                    queryObject
                        .AddFilter(
                            owner
                            , executionOptions
                            , filterColumnQuantity
                            , CompareOperator.MoreThanOrEqual
                            , quantityFrom
                            , null
                            , LogicalOperator.And);
                }

                // Both quantity bounds are inclusive, unlike the date range, whose upper end is
                // exclusive.
                if (quantityTo >= 0)
                {
                    queryObject
                        .AddFilter(
                            owner
                            , executionOptions
                            , filterColumnQuantity
                            , CompareOperator.LessThanOrEqual
                            , quantityTo
                            , null
                            , LogicalOperator.And);
                }

                // The price-value range follows the same rule as quantity: an inclusive lower
                // bound when the value is zero or positive.
                if (priceValueFrom >= 0)
                {
                    queryObject
                        .AddFilter(
                            owner
                            , executionOptions
                            , filterColumnPriceValue
                            , CompareOperator.MoreThanOrEqual
                            , priceValueFrom
                            , null
                            , LogicalOperator.And);
                }

                // Inclusive upper price-value bound. Because the filters are joined with And, a
                // lower bound above the upper bound matches no rows instead of being rejected.
                if (priceValueTo >= 0)
                {
                    queryObject
                        .AddFilter(
                            owner
                            , executionOptions
                            , filterColumnPriceValue
                            , CompareOperator.LessThanOrEqual
                            , priceValueTo
                            , null
                            , LogicalOperator.And);
                }

                // Total price value uses its own column but the same non-negative rule and
                // inclusive comparison.
                if (priceTotalValueFrom >= 0)
                {
                    queryObject
                        .AddFilter(
                            owner
                            , executionOptions
                            , filterColumnPriceTotalValue
                            , CompareOperator.MoreThanOrEqual
                            , priceTotalValueFrom
                            , null
                            , LogicalOperator.And);
                }

                // Inclusive upper bound on the total price value, skipped when negative.
                if (priceTotalValueTo >= 0)
                {
                    queryObject
                        .AddFilter(
                            owner
                            , executionOptions
                            , filterColumnPriceTotalValue
                            , CompareOperator.LessThanOrEqual
                            , priceTotalValueTo
                            , null
                            , LogicalOperator.And);
                }

                // These four filters are reachable only on the Extended entity, where their
                // columns were loaded from the map.
                if (!string.IsNullOrEmpty(jobTitle))
                {
                    queryObject
                        .AddFilter(
                            owner
                            , executionOptions
                            , filterColumnJobTitle
                            , CompareOperator.Equals
                            , jobTitle
                            , null
                            , LogicalOperator.And);
                }

                if (!string.IsNullOrEmpty(jobGroup))
                {
                    queryObject
                        .AddFilter(
                            owner
                            , executionOptions
                            , filterColumnJobGroup
                            , CompareOperator.Equals
                            , jobGroup
                            , null
                            , LogicalOperator.And);
                }

                if (!string.IsNullOrEmpty(departmentCode))
                {
                    queryObject
                        .AddFilter(
                            owner
                            , executionOptions
                            , filterColumnDepartment
                            , CompareOperator.Equals
                            , departmentCode
                            , null
                            , LogicalOperator.And);
                }

                if (!string.IsNullOrEmpty(costCentreCode))
                {
                    queryObject
                        .AddFilter(
                            owner
                            , executionOptions
                            , filterColumnCostCenter
                            , CompareOperator.Equals
                            , costCentreCode
                            , null
                            , LogicalOperator.And);
                }

                // Division resolution again comes after every caller filter, and the rewritten
                // divisionCode feeds AddDivisionRowFilters.
                var providerIdToUse =
                    SplitPartitionAndProvider(owner, executionOptions, ref divisionCode);

                AddDivisionRowFilters(
                    owner,
                    executionOptions,
                    divisionCode,
                    entityFields,
                    queryObject);

                // GetResults receives the three-column query built above together with the
                // aggregation method and the no-value flag.
                return
                    UdfUtilities
                        .GetResults(
                            owner, executionOptions
                            , providerIdToUse
                            , entityFields
                            , queryObject
                            , isNoValueNA
                            , resultAggregationMethod
                            , executionHints
                            , fieldName);
            }

            // This is reached only when no column map was returned for the chosen time-transaction
            // entity.
            return
                UdfUtilities.GetExcelErrorWrapperNA(
                    owner
                    , executionOptions
                    , NAOrigin.MissingEntityFields
                    , executionHints
                    , null
                    , null);
        }
        catch (Exception exception)
        {
            UdfUtilities.HandleUdfException(owner, executionOptions, exception);

            // This exception answer code is specific to the timesheet lookup.
            var answer =
                new UdfCheckAnswer(
                   false
                  , "itgenuck254"
                  , "Error occurred.");

            // As in the other functions, the full exception text becomes the detail of an
            // ErrOrigin.Exception value error.
            return UdfUtilities
                .GetExcelErrorWrapperValue(
                    owner
                    , executionOptions
                    , ErrOrigin.Exception
                    , executionHints
                    , answer
                    , string.Format("{0}", exception));
        }
    }

    #endregion
}
