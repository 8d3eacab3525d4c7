/*
 * Provides an "excel" package of script functions that build XLSX workbooks with EPPlus.
 * RegisterPackage registers each function with its parameters and a builder. Each builder checks
 * the argument count, coerces the named arguments and emits an Expression.Call to the matching
 * public static runtime method. That runtime method checks the handle's type and hands the work to
 * one of two private wrapper classes. Worksheet handles come only from add_worksheet on a workbook
 * from new. Filling a worksheet runs a query, writes an optional header row and the data rows,
 * names the range and refits column widths across the workbook.
 */
using Draritix.Basics;
using Draritix.Data;
using OfficeOpenXml;
using OfficeOpenXml.Style;
using OfficeOpenXml.Style.XmlAccess;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace Draritix.Sql.V1
{
    /// <summary>
    /// Holds no per-call state. The only static data is the cached MethodInfo set and the package
    /// name, so all workbook state travels through the opaque wrapper objects that scripts pass
    /// back in.
    /// </summary>
    public static class Excel
    {
        /// <summary>
        /// Resolved by name through reflection when the type initializes, and passed through
        /// AssertNonNullArgument with that name. Renaming a runtime method means changing its
        /// string here too. Each builder's Expression.Call must also keep its argument list in the
        /// same order and types as the method it targets.
        /// </summary>
        private static readonly MethodInfo newWorkbookMethodInfo = typeof(Excel).GetMethod("NewWorkbook", BindingFlags.Static | BindingFlags.Public).AssertNonNullArgument("NewWorkbook");
        private static readonly MethodInfo exportToXlsxMethodInfo = typeof(Excel).GetMethod("ExportToXlsx", BindingFlags.Static | BindingFlags.Public).AssertNonNullArgument("ExportToXlsx");
        private static readonly MethodInfo addWorksheetMethodInfo = typeof(Excel).GetMethod("AddWorksheet", BindingFlags.Static | BindingFlags.Public).AssertNonNullArgument("AddWorksheet");
        private static readonly MethodInfo fillUsingQueryMethodInfo = typeof(Excel).GetMethod("FillUsingQuery", BindingFlags.Static | BindingFlags.Public).AssertNonNullArgument("FillUsingQuery");
        private static readonly MethodInfo setWorksheetNameMethodInfo = typeof(Excel).GetMethod("SetWorksheetName", BindingFlags.Static | BindingFlags.Public).AssertNonNullArgument("SetWorksheetName");
        private static readonly MethodInfo setCellContentsMethodInfo = typeof(Excel).GetMethod("SetCellContents", BindingFlags.Static | BindingFlags.Public).AssertNonNullArgument("SetCellContents");
        private static readonly MethodInfo autoFitWorksheetMethodInfo = typeof(Excel).GetMethod("AutoFitWorksheet", BindingFlags.Static | BindingFlags.Public).AssertNonNullArgument("AutoFitWorksheet");
        private static readonly MethodInfo closeMethodInfo = typeof(Excel).GetMethod("Close", BindingFlags.Static | BindingFlags.Public).AssertNonNullArgument("Close");

        /// <summary>
        /// Script code reaches every function registered below through this package name, for
        /// example excel.new or excel.fill_using_query.
        /// </summary>
        private const string PackageName = "excel";

        /// <summary>
        /// Registers eight functions on one package. Each has a script name, a display title, a
        /// description, the builder that turns a call into an expression tree, and a parameter
        /// list. That list is null for "new", which takes no arguments.
        /// </summary>
        public static void RegisterPackage(
            GlobalState owner,
            ExecutionOptions executionOptions,
            PredefinedPackages packages)
        {
            // The package object returned here owns the Functions collection that every later
            // registration in this method adds to.
            var package = packages.Add(
                owner,
                executionOptions,
                PackageName,
                "Excel package",
                "The Excel package enables generation of Excel workbooks.");

            package.Functions.Add(
                owner,
                executionOptions,
                "new",
                "Create new workbook",
                "Create an empty Excel workbook which can be filled using the excel package.",
                NewWorkbookBuilder,
                null);

            // Parameters are added in the order the script passes them. The builders fetch them by
            // these exact names ("workbook", "name"), so a rename here must be matched in
            // AddWorksheetBuilder.
            var addWorksheetParameters = new TableFunctionParameterList(2);

            addWorksheetParameters.Add(
                new(
                    owner,
                    executionOptions,
                    "workbook",
                    "object",
                    "raw",
                    true,
                    null,
                    "Reference to Excel workbook.",
                    null,
                    null));
            addWorksheetParameters.Add(
                new(
                    owner,
                    executionOptions,
                    "name",
                    "string",
                    "varchar2",
                    true,
                    null,
                    "Valid name for Excel worksheet.",
                    null,
                    null));

            // Keeps the typed list that is handed to Functions.Add; the same pattern repeats for
            // every function below.
            TableFunctionParameterList addWorksheetParameterList = addWorksheetParameters;

            package.Functions.Add(
                owner,
                executionOptions,
                "add_worksheet",
                "Add worksheet",
                "Add a worksheet to an Excel workbook.",
                AddWorksheetBuilder,
                addWorksheetParameterList);

            // This list gets five entries: worksheet, query, addHeader, startPosition and
            // dataRangeName. The first two are flagged true and the last three false, and
            // FillUsingQueryBuilder accepts between two and five arguments to match.
            var fillUsingQueryParameters = new TableFunctionParameterList(4);

            fillUsingQueryParameters.Add(
                new(
                    owner,
                    executionOptions,
                    "worksheet",
                    "object",
                    "raw",
                    true,
                    null,
                    "Reference to Excel workbook.",
                    null,
                    null));
            fillUsingQueryParameters.Add(
                new(
                    owner,
                    executionOptions,
                    "query",
                    "string",
                    "varchar2",
                    true,
                    null,
                    "Draritix UniversalSQL query which returns intended contents.",
                    null,
                    null));
            // The declared default of true matches the runtime: FillUsingQuery turns a null
            // addHeader into true before writing.
            fillUsingQueryParameters.Add(
                new(
                    owner,
                    executionOptions,
                    "addHeader",
                    "boolean",
                    "boolean",
                    false,
                    true,
                    "Whether to add a header row.",
                    null,
                    null));
            // The default "A1" matches WriteResultSet, which uses column 1, row 1 when the start
            // position is null or empty.
            fillUsingQueryParameters.Add(
                new(
                    owner,
                    executionOptions,
                    "startPosition",
                    "string",
                    "varchar2",
                    false,
                    "A1",
                    "Intended top-left start position in Excel single cell notation.",
                    null,
                    null));
            // No default here. When the name is left out, WriteResultSet names the range after the
            // query's audit information, or else "resultset" followed by the worksheet index.
            fillUsingQueryParameters.Add(
                new(
                    owner,
                    executionOptions,
                    "dataRangeName",
                    "string",
                    "varchar2",
                    false,
                    null,
                    "Name of named range to create for the contents.",
                    null,
                    null));

            TableFunctionParameterList fillUsingQueryParameterList = fillUsingQueryParameters;

            package.Functions.Add(
                owner,
                executionOptions,
                "fill_using_query",
                "Store query results in workbook",
                "Store the output of a query in an Excel workbook.",
                FillUsingQueryBuilder,
                fillUsingQueryParameterList);

            // The export function takes only the workbook handle. It yields the XLSX bytes
            // produced by the workbook wrapper.
            var exportToXlsxParameters = new TableFunctionParameterList(1);

            exportToXlsxParameters.Add(
                new(
                    owner,
                    executionOptions,
                    "workbook",
                    "object",
                    "raw",
                    true,
                    null,
                    "Reference to Excel workbook.",
                    null,
                    null));

            TableFunctionParameterList exportToXlsxParameterList = exportToXlsxParameters;

            package.Functions.Add(
                owner,
                executionOptions,
                "export_to_xlsx",
                "Export to XLSX",
                "Export the current contents of an Excel workbook as an XLSX-file.",
                ExportToXlsxBuilder,
                exportToXlsxParameterList);

            // Renames a worksheet that already exists. It takes a worksheet handle, not a workbook
            // handle, unlike add_worksheet.
            var setWorksheetNameParameters = new TableFunctionParameterList(2);

            setWorksheetNameParameters.Add(
                new(
                    owner,
                    executionOptions,
                    "worksheet",
                    "object",
                    "raw",
                    true,
                    null,
                    "Reference to Excel worksheet.",
                    null,
                    null));
            setWorksheetNameParameters.Add(
                new(
                    owner,
                    executionOptions,
                    "name",
                    "string",
                    "varchar2",
                    true,
                    null,
                    "Valid name for Excel worksheet.",
                    null,
                    null));

            TableFunctionParameterList setWorksheetNameParameterList = setWorksheetNameParameters;

            package.Functions.Add(
                owner,
                executionOptions,
                "set_worksheet_name",
                "Set worksheet name",
                "Set the worksheet's name.",
                SetWorksheetNameBuilder,
                setWorksheetNameParameterList);

            // Three parameters: worksheet handle, cell address and value. The builder requires all
            // three to be present.
            var setCellContentsParameters = new TableFunctionParameterList(3);

            setCellContentsParameters.Add(
                new(
                    owner,
                    executionOptions,
                    "worksheet",
                    "object",
                    "raw",
                    true,
                    null,
                    "Reference to Excel worksheet.",
                    null,
                    null));
            setCellContentsParameters.Add(
                new(
                    owner,
                    executionOptions,
                    "cell",
                    "string",
                    "varchar2",
                    true,
                    null,
                    "Name of Excel cell to assign value to.",
                    null,
                    null));
            // Typed as raw object. The cell's number format is derived later from the runtime type
            // of the value.
            setCellContentsParameters.Add(
                new(
                    owner,
                    executionOptions,
                    "value",
                    "object",
                    "raw",
                    false,
                    null,
                    "Value for cell.",
                    null,
                    null));

            TableFunctionParameterList setCellContentsParameterList = setCellContentsParameters;

            package.Functions.Add(
                owner,
                executionOptions,
                "set_cell_contents",
                "Set the contents of a cell",
                "Set the contents of a cell.",
                SetCellContentsBuilder,
                setCellContentsParameterList);

            // Fits the columns of one worksheet. fill_using_query already refits the whole
            // workbook after every fill.
            var autoFitWorksheetParameters = new TableFunctionParameterList(1);

            autoFitWorksheetParameters.Add(
                new(
                    owner,
                    executionOptions,
                    "worksheet",
                    "object",
                    "raw",
                    true,
                    null,
                    "Reference to Excel worksheet.",
                    null,
                    null));

            TableFunctionParameterList autoFitWorksheetParameterList = autoFitWorksheetParameters;

            package.Functions.Add(
                owner,
                executionOptions,
                "autofit_worksheet",
                "Autofit the columns in a sheet",
                "Autofit the columns in a sheet.",
                AutoFitWorksheetBuilder,
                autoFitWorksheetParameterList);

            // Takes the workbook handle, and the runtime method checks that it is a workbook
            // wrapper.
            var closeParameters = new TableFunctionParameterList(1);

            closeParameters.Add(
                new(
                    owner,
                    executionOptions,
                    "workbook",
                    "object",
                    "raw",
                    true,
                    null,
                    "Reference to Excel workbook.",
                    null,
                    null));

            TableFunctionParameterList closeParameterList = closeParameters;

            package.Functions.Add(
                owner,
                executionOptions,
                "close",
                "Close the workbook",
                "Close the workbook.",
                CloseBuilder,
                closeParameterList);
        }

        /// <summary>
        /// Builds the call for excel.new. No script arguments are allowed, so the emitted call
        /// passes only the four context parameter expressions shared by all builders.
        /// </summary>
        public static Expression NewWorkbookBuilder(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            Dictionary<string, Expression> expressions,
            PSqlScope scope)
        {
            const string functionName = "NewWorkbook";

            // A minimum and maximum of zero reject any argument. The code string identifies this
            // check's error.
            ExpressionUtility.CheckParametersMinMaxForFunction(
                owner,
                executionOptions,
                scope.Manager,
                "itgenpse122",
                expressions,
                0,
                0,
                functionName);

            // The four TransformToExpression parameters stand for the owner, options, execution
            // step and query state that are supplied when the compiled expression runs.
            // NewWorkbook's signature must start with them in this order.
            return Expression.Call(
                newWorkbookMethodInfo,
                TransformToExpression
                .OwnerParameterExpression,
                TransformToExpression
                .ExecutionOptionsParameterExpression,
                TransformToExpression
                .SqlExecutionStepParameterExpression,
                TransformToExpression
                .QueryStateParameterExpression);
        }

        /// <summary>
        /// Fetches the provider manager only so the workbook wrapper can read the current user's
        /// information for document properties. It always asks for the default styles.
        /// </summary>
        public static object NewWorkbook(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IQueryStatePerExecution queryStatePerExecution)
        {
            try
            {
                var manager =
                    DefaultPSqlPackages.GetProviderManager_RemoteDb(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        queryStatePerExecution);

                return
                    new ExcelWorkbookWrapper(
                        owner,
                        executionOptions,
                        manager,
                        true);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Builds the call for excel.export_to_xlsx with exactly one argument, the workbook handle.
        /// </summary>
        public static Expression ExportToXlsxBuilder(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            Dictionary<string, Expression> expressions,
            PSqlScope scope)
        {
            const string functionName = "ExportToXlsx";

            ExpressionUtility.CheckParametersMinMaxForFunction(
                owner,
                executionOptions,
                scope.Manager,
                "itgenpse123",
                expressions,
                1,
                1,
                functionName);

            // The handle is coerced to object rather than to a concrete type. Checking that it
            // really is a workbook happens only at run time in ExportToXlsx.
            var workbookExpression =
                Coerce.ConvertToObject(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    ExpressionUtility.GetParameterByName(
                        owner,
                        executionOptions,
                        expressions,
                        "workbook",
                        true));

            return
                Expression.Call(
                    exportToXlsxMethodInfo,
                    TransformToExpression
                        .OwnerParameterExpression,
                    TransformToExpression
                        .ExecutionOptionsParameterExpression,
                    TransformToExpression
                        .SqlExecutionStepParameterExpression,
                    TransformToExpression
                        .QueryStateParameterExpression,
                    workbookExpression);
        }

        /// <summary>
        /// Returns the serialized package as a byte array. Any value that is not a workbook
        /// wrapper, including a worksheet handle or null, fails with the "excel instance invalid"
        /// message.
        /// </summary>
        public static Byte[] ExportToXlsx(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IQueryStatePerExecution queryStatePerExecution,
            object excelInstanceAsObject)
        {
            try
            {
                var manager =
                    DefaultPSqlPackages.GetProviderManager_RemoteDb(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        queryStatePerExecution);

                // The pattern match also rejects null, because `is` never matches a null
                // reference.
                if (excelInstanceAsObject is ExcelWorkbookWrapper excelInstance)
                {
                    return
                        excelInstance
                            .ToXlsx(
                                owner,
                                executionOptions);
                }

                // The codes for the invalid-handle errors differ per function (ecl004 through
                // ecl009 and ecl017), so the code alone tells which function got the bad handle.
                throw
                    new DraritixSqlException(
                            owner,
                            executionOptions,
                            "itgenecl004",
                            ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                                owner,
                                executionOptions,
                                "fenladex_sql_excel_instance_invalid"));

            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Builds the call for excel.add_worksheet. It takes exactly two arguments: the workbook
        /// handle, coerced to object, and the sheet name, coerced to string.
        /// </summary>
        public static Expression AddWorksheetBuilder(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            Dictionary<string, Expression> expressions,
            PSqlScope scope)
        {
            const string functionName = "AddWorksheet";

            ExpressionUtility.CheckParametersMinMaxForFunction(
                owner,
                executionOptions,
                scope.Manager,
                "itgenpse124",
                expressions,
                2,
                2,
                functionName);

            var workbookExpression =
                Coerce.ConvertToObject(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    ExpressionUtility.GetParameterByName(
                        owner,
                        executionOptions,
                        expressions,
                        "workbook",
                        true));

            var nameExpression =
                Coerce.ConvertToString(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    ExpressionUtility.GetParameterByName(
                        owner,
                        executionOptions,
                        expressions,
                        "name",
                        true));

            return
                Expression.Call(
                    addWorksheetMethodInfo,
                    TransformToExpression
                        .OwnerParameterExpression,
                    TransformToExpression
                        .ExecutionOptionsParameterExpression,
                    TransformToExpression
                        .SqlExecutionStepParameterExpression,
                    TransformToExpression
                        .QueryStateParameterExpression,
                    workbookExpression,
                    nameExpression);
        }

        /// <summary>
        /// Returns the new ExcelWorksheetWrapper as an opaque object. That object is what
        /// worksheet-level functions expect. The manager is passed on so the worksheet header can
        /// show the current user's name and company.
        /// </summary>
        public static Object AddWorksheet(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IQueryStatePerExecution queryStatePerExecution,
            object excelInstanceAsObject,
            string name)
        {
            try
            {
                var manager =
                    DefaultPSqlPackages.GetProviderManager_RemoteDb(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        queryStatePerExecution);

                if (excelInstanceAsObject is ExcelWorkbookWrapper excelInstance)
                {
                    return
                        excelInstance
                            .AddWorksheet(
                                owner,
                                executionOptions,
                                manager,
                                name);
                }

                throw
                    new DraritixSqlException(
                            owner,
                            executionOptions,
                            "itgenecl005",
                            ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                                owner,
                                executionOptions,
                                "fenladex_sql_excel_instance_invalid"));

            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Builds the call for excel.fill_using_query. The two required arguments are coerced
        /// directly. Each optional one is coerced only when present and otherwise replaced by a
        /// typed null constant.
        /// </summary>
        public static Expression FillUsingQueryBuilder(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            Dictionary<string, Expression> expressions,
            PSqlScope scope)
        {
            const string functionName = "FillUsingQuery";

            // Allows two to five arguments, matching the two required and three optional
            // parameters registered for this function.
            ExpressionUtility.CheckParametersMinMaxForFunction(
                owner,
                executionOptions,
                scope.Manager,
                "itgenpse125",
                expressions,
                2,
                5,
                functionName);

            // The first argument is fetched by the name "worksheet", even though the local
            // variable is called workbookExpression. FillUsingQuery then requires a worksheet
            // wrapper.
            var workbookExpression =
                Coerce.ConvertToObject(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    ExpressionUtility.GetParameterByName(
                        owner,
                        executionOptions,
                        expressions,
                        "worksheet",
                        true));

            var queryExpression =
                Coerce.ConvertToString(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    ExpressionUtility.GetParameterByName(
                        owner,
                        executionOptions,
                        expressions,
                        "query",
                        true));

            // Passing false means the parameter may be absent, in which case null is returned
            // instead of an error.
            var addHeadersParameterExpression =
                ExpressionUtility.GetParameterByName(
                    owner,
                    executionOptions,
                    expressions,
                    "addHeader",
                    false);

            // The fallback constant is typed bool? so that Expression.Call still finds an argument
            // matching FillUsingQuery's bool? parameter. An untyped null constant would not fit.
            var addHeadersExpression =
                addHeadersParameterExpression != null
                ? Coerce
                    .ConvertToBoolean(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        scope.Manager,
                        addHeadersParameterExpression,
                        true,
                        null)
                : Expression
                    .Constant(
                        null,
                        typeof(bool?));

            var startPositionParameterExpression =
                ExpressionUtility.GetParameterByName(
                    owner,
                    executionOptions,
                    expressions,
                    "startPosition",
                    false);

            // Same pattern as addHeader: a present argument is coerced to string, and an absent
            // one becomes a string-typed null that WriteResultSet reads as A1.
            var startPositionExpression =
                startPositionParameterExpression != null
                ? Coerce
                    .ConvertToString(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        startPositionParameterExpression)
                : Expression
                    .Constant(
                        null,
                        typeof(string));

            var dataRangeNameParameterExpression =
                ExpressionUtility.GetParameterByName(
                    owner,
                    executionOptions,
                    expressions,
                    "dataRangeName",
                    false);

            // An absent range name becomes a string-typed null, which lets WriteResultSet fall
            // back to a derived range name.
            var dataRangeNameExpression =
                dataRangeNameParameterExpression != null
                ? Coerce
                    .ConvertToString(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        dataRangeNameParameterExpression)
                : Expression
                    .Constant(
                        null,
                        typeof(string));

            // The argument order must match FillUsingQuery: four context expressions, then
            // worksheet, query, addHeader, startPosition and dataRangeName.
            return
                Expression.Call(
                    fillUsingQueryMethodInfo,
                    TransformToExpression
                        .OwnerParameterExpression,
                    TransformToExpression
                        .ExecutionOptionsParameterExpression,
                    TransformToExpression
                        .SqlExecutionStepParameterExpression,
                    TransformToExpression
                        .QueryStateParameterExpression,
                    workbookExpression,
                    queryExpression,
                    addHeadersExpression,
                    startPositionExpression,
                    dataRangeNameExpression);
        }

        /// <summary>
        /// Runs the query and writes its result set into the worksheet. It returns null because the
        /// function is used for its side effect. On any failure, the query and layout arguments are
        /// attached to the exception before it is rethrown.
        /// </summary>
        public static Object FillUsingQuery(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IQueryStatePerExecution queryStatePerExecution,
            object excelWorksheetInstanceAsObject,
            string query,
            bool? addHeader,
            string startPosition,
            string dataRangeName)
        {
            try
            {
                var manager =
                    DefaultPSqlPackages.GetProviderManager_RemoteDb(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        queryStatePerExecution);

                if (excelWorksheetInstanceAsObject is ExcelWorksheetWrapper excelWorksheetInstance)
                {
                    // Works on a clone, so the flag set next affects only this query and not the
                    // options of the surrounding execution.
                    var newOptions =
                        executionOptions
                            .Clone(
                                owner,
                                executionOptions,
                                "FillUsingQuery");

                    // Asks the query run to derive discretion types. The header loop later uses
                    // them through AddDiscretionNote and the per-column result types.
                    newOptions.DerivesDiscretionTypes = true;

                    // Passes the query text through the remote-database provider manager and gets
                    // a result set whose rows are read lazily in WriteResultSet.
                    YieldedResultSet executionResult =
                        manager
                            .PassthroughSqlActionTableYield(
                                owner,
                                newOptions,
                                sqlExecutionStep,
                                query,
                                null,
                                null,
                                null);

                    // A null result set gets its own error code (ecl016), separate from the
                    // invalid-handle error.
                    if (executionResult == null)
                    {
                        throw
                            new DraritixSqlException(
                                owner,
                                executionOptions,
                                "itgenecl016",
                                ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                                    owner,
                                    executionOptions,
                                    "fenladex_sql_ecl016_msg"));
                    }

                    // A null addHeader, which means the argument was omitted, becomes true here,
                    // so a header row is written by default.
                    excelWorksheetInstance
                        .WriteResultSet(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            executionResult,
                            manager,
                            addHeader ?? true,
                            startPosition,
                            dataRangeName);
                }
                else
                {
                    throw
                        new DraritixSqlException(
                                owner,
                                executionOptions,
                                "itgenecl006",
                                ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                                    owner,
                                    executionOptions,
                                    "fenladex_sql_excel_instance_invalid"));
                }

            }
            catch (Exception ex)
            {
                // AddOrKeepUntyped is used for each key, so an inner layer that already stored a
                // value under the same key is not overwritten.
                ex.Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-psql-excel-fill-query",
                    query);
                ex.Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-psql-excel-fill-add-headers",
                    addHeader);
                ex.Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-psql-excel-fill-start-position",
                    startPosition);
                ex.Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-psql-excel-fill-range-name",
                    dataRangeName);

                // A bare throw rethrows the same exception object, so the entries just added to
                // Data and the original stack trace both travel up.
                throw;
            }

            // Reached only on success, since every failure path throws.
            return null;
        }

        /// <summary>
        /// Builds the call for excel.set_worksheet_name. It takes exactly two arguments, and the
        /// first is fetched under the name "worksheet".
        /// </summary>
        public static Expression SetWorksheetNameBuilder(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            Dictionary<string, Expression> expressions,
            PSqlScope scope)
        {
            const string functionName = "SetWorksheetName";

            ExpressionUtility.CheckParametersMinMaxForFunction(
                owner,
                executionOptions,
                scope.Manager,
                "itgenpse341",
                expressions,
                2,
                2,
                functionName);

            var workbookExpression =
                Coerce.ConvertToObject(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    ExpressionUtility.GetParameterByName(
                        owner,
                        executionOptions,
                        expressions,
                        "worksheet",
                        true));

            var nameExpression =
                Coerce.ConvertToString(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    ExpressionUtility.GetParameterByName(
                        owner,
                        executionOptions,
                        expressions,
                        "name",
                        true));

            return
                Expression.Call(
                    setWorksheetNameMethodInfo,
                    TransformToExpression
                        .OwnerParameterExpression,
                    TransformToExpression
                        .ExecutionOptionsParameterExpression,
                    TransformToExpression
                        .SqlExecutionStepParameterExpression,
                    TransformToExpression
                        .QueryStateParameterExpression,
                    workbookExpression,
                    nameExpression);
        }

        /// <summary>
        /// Renames the sheet through the worksheet wrapper. On failure it records the requested
        /// name in the exception data before rethrowing.
        /// </summary>
        public static object SetWorksheetName(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IQueryStatePerExecution queryStatePerExecution,
            object excelWorksheetInstanceAsObject,
            string name)
        {
            try
            {
                var manager =
                    DefaultPSqlPackages.GetProviderManager_RemoteDb(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        queryStatePerExecution);

                if (excelWorksheetInstanceAsObject is ExcelWorksheetWrapper excelWorksheetInstance)
                {
                    excelWorksheetInstance
                        .SetWorksheetName(
                            owner,
                            executionOptions,
                            name);
                }
                else
                {
                    throw
                        new DraritixSqlException(
                                owner,
                                executionOptions,
                                "itgenecl007",
                                ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                                    owner,
                                    executionOptions,
                                    "fenladex_sql_excel_instance_invalid"));
                }

            }
            catch (Exception ex)
            {
                ex.Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-psql-excel-set-worksheet-name-name",
                    name);

                throw;
            }

            return null;
        }
        /// <summary>
        /// Builds the call for excel.set_cell_contents. It requires exactly three arguments:
        /// worksheet handle, cell address and value.
        /// </summary>
        public static Expression SetCellContentsBuilder(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            Dictionary<string, Expression> expressions,
            PSqlScope scope)
        {
            const string functionName = "SetCellContents";

            ExpressionUtility.CheckParametersMinMaxForFunction(
                owner,
                executionOptions,
                scope.Manager,
                "itgenpse131",
                expressions,
                3,
                3,
                functionName);

            var workbookExpression =
                Coerce.ConvertToObject(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    ExpressionUtility.GetParameterByName(
                        owner,
                        executionOptions,
                        expressions,
                        "worksheet",
                        true));

            var nameExpression =
                Coerce.ConvertToString(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    ExpressionUtility.GetParameterByName(
                        owner,
                        executionOptions,
                        expressions,
                        "cell",
                        true));

            // The value is fetched with the required flag set, so the call must supply it. The
            // argument-count check above already demands three arguments.
            var valueExpression =
                Coerce.ConvertToObject(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    ExpressionUtility.GetParameterByName(
                        owner,
                        executionOptions,
                        expressions,
                        "value",
                        true));

            return
                Expression.Call(
                    setCellContentsMethodInfo,
                    TransformToExpression
                        .OwnerParameterExpression,
                    TransformToExpression
                        .ExecutionOptionsParameterExpression,
                    TransformToExpression
                        .SqlExecutionStepParameterExpression,
                    TransformToExpression
                        .QueryStateParameterExpression,
                    workbookExpression,
                    nameExpression,
                    valueExpression);
        }

        /// <summary>
        /// Writes one value into one addressed cell. The wrapper picks the number format from the
        /// value's runtime type before storing it.
        /// </summary>
        public static object SetCellContents(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IQueryStatePerExecution queryStatePerExecution,
            object excelWorksheetInstanceAsObject,
            string cell,
            object value)
        {
            try
            {
                var manager =
                    DefaultPSqlPackages.GetProviderManager_RemoteDb(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        queryStatePerExecution);

                if (excelWorksheetInstanceAsObject is ExcelWorksheetWrapper excelWorksheetInstance)
                {
                    excelWorksheetInstance
                        .SetCellContents(
                            owner,
                            executionOptions,
                            cell,
                            value);
                }
                else
                {
                    throw
                        new DraritixSqlException(
                                owner,
                                executionOptions,
                                "itgenecl008",
                                ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                                    owner,
                                    executionOptions,
                                    "fenladex_sql_excel_instance_invalid"));
                }

            }
            catch (Exception)
            {
                throw;
            }

            return null;
        }
        /// <summary>
        /// Builds the call for excel.autofit_worksheet, which takes exactly the worksheet handle.
        /// </summary>
        public static Expression AutoFitWorksheetBuilder(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            Dictionary<string, Expression> expressions,
            PSqlScope scope)
        {
            const string functionName = "AutoFitWorksheet";

            ExpressionUtility.CheckParametersMinMaxForFunction(
                owner,
                executionOptions,
                scope.Manager,
                "itgenpse154",
                expressions,
                1,
                1,
                functionName);

            var workbookExpression =
                Coerce.ConvertToObject(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    ExpressionUtility.GetParameterByName(
                        owner,
                        executionOptions,
                        expressions,
                        "worksheet",
                        true));

            return
                Expression.Call(
                    autoFitWorksheetMethodInfo,
                    TransformToExpression
                        .OwnerParameterExpression,
                    TransformToExpression
                        .ExecutionOptionsParameterExpression,
                    TransformToExpression
                        .SqlExecutionStepParameterExpression,
                    TransformToExpression
                        .QueryStateParameterExpression,
                    workbookExpression);
        }

        /// <summary>
        /// Fits only the given worksheet, using the internal defaults of 4 to 127 width units. The
        /// pass after fill_using_query covers every sheet in the workbook instead.
        /// </summary>
        public static object AutoFitWorksheet(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IQueryStatePerExecution queryStatePerExecution,
            object excelWorksheetInstanceAsObject)
        {
            try
            {
                var manager =
                    DefaultPSqlPackages.GetProviderManager_RemoteDb(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        queryStatePerExecution);

                if (excelWorksheetInstanceAsObject is ExcelWorksheetWrapper excelWorksheetInstance)
                {
                    excelWorksheetInstance.AutoFitColumns(owner, executionOptions);
                }
                else
                {
                    throw
                        new DraritixSqlException(
                                owner,
                                executionOptions,
                                "itgenecl017",
                                ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                                    owner,
                                    executionOptions,
                                    "fenladex_sql_excel_instance_invalid"));
                }

            }
            catch (Exception)
            {
                throw;
            }

            return null;
        }

        /// <summary>
        /// Builds the call for excel.close. It takes exactly one argument, the workbook handle.
        /// </summary>
        public static Expression CloseBuilder(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            Dictionary<string, Expression> expressions,
            PSqlScope scope)
        {
            const string functionName = "Close";

            ExpressionUtility.CheckParametersMinMaxForFunction(
                owner,
                executionOptions,
                scope.Manager,
                "itgenpse132",
                expressions,
                1,
                1,
                functionName);

            var workbookExpression =
                Coerce.ConvertToObject(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    ExpressionUtility.GetParameterByName(
                        owner,
                        executionOptions,
                        expressions,
                        "workbook",
                        true));

            return
                Expression.Call(
                    closeMethodInfo,
                    TransformToExpression
                        .OwnerParameterExpression,
                    TransformToExpression
                        .ExecutionOptionsParameterExpression,
                    TransformToExpression
                        .SqlExecutionStepParameterExpression,
                    TransformToExpression
                        .QueryStateParameterExpression,
                    workbookExpression);
        }

        /// <summary>
        /// Returns void, so the expression built by CloseBuilder yields no value. It checks the
        /// handle type the same way the other workbook functions do.
        /// </summary>
        public static void Close(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IQueryStatePerExecution queryStatePerExecution,
            object excelInstanceAsObject)
        {
            try
            {
                var manager =
                    DefaultPSqlPackages.GetProviderManager_RemoteDb(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        queryStatePerExecution);

                if (excelInstanceAsObject is ExcelWorkbookWrapper excelInstance)
                {
                    excelInstance
                        .Close(owner, executionOptions);
                }
                else
                {
                    throw
                        new DraritixSqlException(
                            owner,
                            executionOptions,
                            "itgenecl009",
                            ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                                owner,
                                executionOptions,
                                "fenladex_sql_excel_instance_invalid"));
                }

            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Owns the EPPlus package behind a workbook handle, and with it the workbook properties
        /// and the named styles that worksheet wrappers apply to cells.
        /// </summary>
        private class ExcelWorkbookWrapper
        {
            /// <summary>
            /// The single package holding every worksheet added through AddWorksheet. ToXlsx
            /// serializes it.
            /// </summary>
            private readonly ExcelPackage package;

            /// <summary>
            /// Initializes EPPlus, creates the package, fills in the document and custom properties
            /// from the application and current user, and optionally registers two named styles.
            /// </summary>
            public ExcelWorkbookWrapper(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, bool addDefaultStyling)
            {
                // Called before CreateExcelPackage so that any package-level setup is done before
                // the package is built.
                ExcelExport
                    .ExcelPackageInit(
                        owner,
                        executionOptions);

                package =
                    ExcelExport
                        .CreateExcelPackage(
                            owner,
                            executionOptions,
                            null,
                            null);

                var applicationName = Application.GetApplicationName(owner, executionOptions);
                var applicationNameWithVersion = Application.GetApplicationNameWithVersion(owner, executionOptions);
                // The user information can be null. Every use below goes through `?.`, which
                // leaves author, company and language null in that case.
                var currentUserInformation = manager.GetUserInformation(owner, executionOptions);

                package.Compression = OfficeOpenXml.CompressionLevel.BestCompression;

                package.Encryption.Algorithm = EncryptionAlgorithm.AES256;
                package.Encryption.Password = null;
                package.Encryption.IsEncrypted = false;

                package.Workbook.Properties.Application = applicationName;
                package.Workbook.Properties.Author = currentUserInformation?.FullName;
                package.Workbook.Properties.Comments = null;
                package.Workbook.Properties.Company = currentUserInformation?.CompanyName;
                package.Workbook.Properties.Created = DateTime.UtcNow;
                // Taken from the user's language, and stored only as a custom property if it is
                // non-empty.
                string languageCode = currentUserInformation?.Language;
                package.Workbook.Properties.Status = "Downloaded";
                // The helper skips null or empty values, so a missing user language or application
                // name leaves that custom property out rather than writing an empty one.
                SetCustomPropertyValue(owner, executionOptions, package, "draritix-application-name", applicationName);
                SetCustomPropertyValue(owner, executionOptions, package, "draritix-application-version", applicationNameWithVersion);
                SetCustomPropertyValue(owner, executionOptions, package, "draritix-language-code", languageCode);

                // The style names are assigned only in this branch. The names given to
                // CreateNamedStyle must stay identical to them, because cells refer to styles by
                // name.
                if (addDefaultStyling)
                {
                    // Header...

                    HeadingStyleName = "BRIBETRA-Head";
                    DataStyleName = "BRIBETRA-Data";

                    // Creates the heading style in the workbook's style table. Cells that later
                    // set StyleName to HeadingStyleName pick up its bold font and solid fill.
                    ExcelNamedStyleXml headerNamedStyle = package.Workbook.Styles.CreateNamedStyle("BRIBETRA-Head");

                    headerNamedStyle.Style.Font.Bold = true;

                    headerNamedStyle.Style.Fill.PatternType = ExcelFillStyle.Solid;
                    // EPPlus SetColor takes alpha, red, green and blue in that order. An alpha of
                    // 255 makes the fill fully opaque.
                    headerNamedStyle.Style.Fill.BackgroundColor.SetColor(255, 0, 112, 192);
                    headerNamedStyle.Style.Font.Color.SetColor(255, 255, 255, 255);

                    // Data...

                    ExcelNamedStyleXml dataNamedStyle = package.Workbook.Styles.CreateNamedStyle("BRIBETRA-Data");

                    dataNamedStyle.Style.Font.Bold = false;

                    dataNamedStyle.Style.Fill.PatternType = ExcelFillStyle.Solid;
                    // The data fill uses the same solid pattern and full alpha, with a different
                    // colour given in hex.
                    dataNamedStyle.Style.Fill.BackgroundColor.SetColor(255, 0xE2, 0xEF, 0xDA);
                    dataNamedStyle.Style.Font.Color.SetColor(255, 89, 89, 89);
                }
            }

            /// <summary>
            /// Exposes the inner workbook so worksheet wrappers can add workbook-level names and
            /// run the workbook-wide column fit.
            /// </summary>
            public ExcelWorkbook ActualWorkbook => package.Workbook;
            /// <summary>
            /// Get-only, so it can be set only in the constructor. When default styling is off, it
            /// stays null.
            /// </summary>
            public string HeadingStyleName { get; }
            public string DataStyleName { get; }

            /// <summary>
            /// Adds the sheet to the shared package and wraps it together with a reference back to
            /// this workbook wrapper.
            /// </summary>
            public ExcelWorksheetWrapper AddWorksheet(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, string name)
            {
                var worksheet = package.Workbook.Worksheets.Add(name);

                return new ExcelWorksheetWrapper(owner, executionOptions, this, worksheet, manager);
            }

            /// <summary>
            /// Serializes the whole package, including all worksheets added so far, into an XLSX
            /// byte array.
            /// </summary>
            public byte[] ToXlsx(GlobalState owner, ExecutionOptions executionOptions)
            {
                return package.GetAsByteArray();
            }

            public void Close(GlobalState owner, ExecutionOptions executionOptions)
            {
            }

            /// <summary>
            /// Empty and null values are skipped, so no custom property is ever written with an
            /// empty value.
            /// </summary>
            private static void SetCustomPropertyValue(GlobalState owner, ExecutionOptions executionOptions, ExcelPackage package, string key, string value)
            {
                if (!string.IsNullOrEmpty(value))
                {
                    package.Workbook.Properties.SetCustomPropertyValue(key, value);
                }
            }
        }

        /// <summary>
        /// Wraps one worksheet together with its owning workbook wrapper. It holds the
        /// cell-writing, layout and column-width logic behind the worksheet-level script functions.
        /// </summary>
        private class ExcelWorksheetWrapper
        {
            /// <summary>
            /// Needed for the style names and for adding named ranges at workbook level.
            /// </summary>
            readonly ExcelWorkbookWrapper workbook;
            readonly ExcelWorksheet worksheet;

            /// <summary>
            /// Stores the references and sets the page header and footer from the current user and
            /// the application version.
            /// </summary>
            public ExcelWorksheetWrapper(GlobalState owner, ExecutionOptions executionOptions, ExcelWorkbookWrapper workbook, ExcelWorksheet worksheet, IProviderManager manager)
            {
                this.workbook = workbook;
                this.worksheet = worksheet;

                var applicationName = Application.GetApplicationName(owner, executionOptions);
                var applicationNameWithVersion = Application.GetApplicationNameWithVersion(owner, executionOptions);
                var currentUserInformation = manager.GetUserInformation(owner, executionOptions);

                // The header shows the user's full name on the left, the sheet name through the
                // Excel &A code in the centre, and the company on the right. A missing user gives
                // empty strings.
                worksheet.HeaderFooter.FirstHeader.LeftAlignedText = currentUserInformation?.FullName ?? string.Empty;
                worksheet.HeaderFooter.FirstHeader.CenteredText = "&A";
                worksheet.HeaderFooter.FirstHeader.RightAlignedText = currentUserInformation?.CompanyName ?? string.Empty;

                // The footer uses Excel codes: &D and &T for the print date and time, and &P and
                // &N for the page number and total pages. The application version goes in the
                // centre.
                worksheet.HeaderFooter.FirstFooter.LeftAlignedText = "&D &T";
                worksheet.HeaderFooter.FirstFooter.CenteredText = applicationNameWithVersion;
                worksheet.HeaderFooter.FirstFooter.RightAlignedText = "&P &N";
            }

            /// <summary>
            /// Assigns the name straight to the EPPlus worksheet.
            /// </summary>
            internal void SetWorksheetName(GlobalState owner, ExecutionOptions executionOptions, string name)
            {
                worksheet.Name =
                    name;
            }

            /// <summary>
            /// Writes an optional header row and then every data row starting at the given cell. It
            /// styles each cell, adds names and links, defines a named range over everything
            /// written, and refits the workbook's columns.
            /// </summary>
            internal void WriteResultSet(GlobalState owner, ExecutionOptions executionOptions, 
                SqlExecutionStep sqlExecutionStep, YieldedResultSet resultSet, 
                IProviderManager manager, bool addHeader, string startPosition, string dataRangeName)
            {
                var fields =
                    resultSet.Fields;

                int startX;
                int startY;

                // Parses a start such as "B3" into column 2, row 3. A null or empty position means
                // column 1, row 1.
                if (!string.IsNullOrEmpty(startPosition))
                {
                    (startX, startY) = GetExcelXyFromPosition(owner, executionOptions, startPosition);
                }
                else
                {
                    startX = 1;
                    startY = 1;
                }

                // Row cursor. It moves down one row for the header and one for each data row.
                // Afterwards it points one row past the last written row.
                int rowIndex = startY;

                // The column count comes from the result set's fields, not from the rows. Each row
                // is read for exactly this many columns.
                int maxColumns = fields.Count;

                if (addHeader)
                {
                    DraritixTrace
                        .WriteLine(
                            owner,
                            executionOptions,
                            $"Add {resultSet.Fields.Count:N0} Excel headers to worksheet '{worksheet.Name}'.",
                            "itgenecl018",
                            LoggingLevel.Debug,
                            rowsProcessed: resultSet.Fields.Count);

                    // The default XLSX export settings supply the header format and column
                    // properties used to build each label.
                    var exportSettings =
                        ExportSettings
                            .GetDefaultExportSettings(
                                ExportFormats.Xlsx);

                    int colIndex = startX;
                    foreach (DatabaseColumn field in resultSet.Fields)
                    {
                        // The label is expanded from the field, translated and then trimmed. The
                        // `?.` before Trim leaves a null translation as a null cell value instead
                        // of throwing.
                        string headerText =
                            ((ITranslator)Helpers.Translations).GetTranslation(
                                owner,
                                executionOptions,
                                DataUtility.ExpandHeaderLabel(
                                    owner,
                                    executionOptions,
                                    exportSettings.HeaderFormat,
                                    exportSettings.ColumnProperties,
                                    field))?
                                .Trim();

                        var rangeToSet =
                            worksheet
                                .Cells[rowIndex, colIndex];

                        rangeToSet.Value =
                            headerText;

                        // The named style is applied first. The alignment and number format set
                        // after it change only those parts of the cell style, which keeps the
                        // named style's font and fill.
                        rangeToSet.StyleName =
                            workbook.HeadingStyleName;

                        rangeToSet.Style.VerticalAlignment =
                            ExcelVerticalAlignment.Top;

                        rangeToSet.Style.HorizontalAlignment = 
                            GetHorizontalFieldAlignment(
                                owner,
                                executionOptions,
                                field,
                                null);

                        // With a null value, a datetime column's header cell gets the date-only
                        // format "dd-mm-yyyy", and an unknown type gets "General".
                        rangeToSet.Style.Numberformat.Format =
                            GetFieldNumberFormat(
                                owner,
                                executionOptions,
                                field.DotnetDataType,
                                null);

                        // Passes the header cell and its field to AddDiscretionNote, so anything
                        // it attaches goes on the header rather than on the data cells.
                        ExcelExport
                            .AddDiscretionNote(
                                owner,
                                executionOptions,
                                rangeToSet,
                                field);

                        colIndex++;
                    }

                    // Only runs when a header was written, so the data starts on the row after it.
                    rowIndex++;
                }

                // Computed once per column before the row loop, so each cell only looks up its
                // column's type by index when calling AddLink.
                var typesOfResults =
                    ((IEnumerable<DatabaseColumn>) fields)
                    .Select(x =>
                        DiscretionUtility.GetTypeOfResult(
                            owner,
                            executionOptions,
                            x))
                    .ToArray();

                // Passed by reference into every AddLink call, so the count carries across all
                // rows and columns of this result set.
                int rowsCount = 0;

                // Rows come from a parallel enumeration of the result set. Each row is indexed by
                // column position up to maxColumns.
                foreach (ISparseArray row in resultSet.SelectManyParallel(owner, executionOptions, sqlExecutionStep, false, "WriteResultSet", null, null))
                {
                    for (int iC = 0; iC < maxColumns; iC++)
                    {
                        // A null row still produces a fully styled row of empty cells, because
                        // every column is visited with a null value.
                        object value = row is not null ? row[iC] : null;

                        var rangeToSet =
                            worksheet
                                .Cells[rowIndex, iC + startX];

                        // Every data cell gets the data style, whether or not it has a value.
                        rangeToSet.StyleName =
                            workbook.DataStyleName;

                        rangeToSet.Style.VerticalAlignment =
                            ExcelVerticalAlignment.Top;

                        var columnDefinition =
                            resultSet.Fields[iC];

                        // A null field definition leaves the cell with the named style's alignment
                        // and number format.
                        if (columnDefinition != null)
                        {
                            rangeToSet.Style.HorizontalAlignment =
                                GetHorizontalFieldAlignment(
                                    owner,
                                    executionOptions,
                                    columnDefinition,
                                    value);

                            // The value is passed in, so datetime cells are formatted one by one.
                            // A value at midnight gets "dd-mm-yyyy", while one with any hour,
                            // minute or second gets the format that includes time.
                            rangeToSet.Style.Numberformat.Format =
                                GetFieldNumberFormat(
                                    owner,
                                    executionOptions,
                                    columnDefinition.DotnetDataType,
                                    value);
                        }

                        // Null values are not written, so the cell keeps its style but has no
                        // content and no link.
                        if (value != null)
                        {
                            rangeToSet.Value =
                                value;

                            // Gets the column's result type, the value and the shared counter, and
                            // is only reached for non-null values.
                            ExcelExport
                                .AddLink(
                                    owner,
                                    executionOptions,
                                    rangeToSet,
                                    typesOfResults[iC],
                                    value,
                                    ref rowsCount);
                        }
                    }

                    // Advances to the next sheet row even when the row was null.
                    rowIndex++;
                }

                // -- Autofit for each column...
                //
                DraritixTrace
                    .WriteLine(
                        owner,
                        executionOptions,
                        $"Fit Excel worksheet '{worksheet.Name}' contents of {maxColumns:N0} columns.",
                        "itgenecl019",
                        LoggingLevel.Debug,
                        rowsProcessed: maxColumns);

                for (int idxCol = 0; idxCol < maxColumns; idxCol++)
                {
                    worksheet
                        .Column(idxCol + 1)
                        .BestFit = true;
                }

                // Example: start "B3", a header, two fields and four rows. The header goes on row
                // 3, the data on rows 4 to 7, and rowIndex ends at 8, so endY is 7 and the range
                // is B3:C7. The header row is part of the named range.
                var endY =
                    rowIndex - 1;

                // -- Assign name to range.
                //
                var excelDataRange =
                    worksheet.Cells[startY, startX, endY, startX + maxColumns - 1];

                // The `?.` means a result set without audit information simply skips this
                // candidate name.
                string sqlQueryAuditInformationName =
                    resultSet
                        .AuditInformation?.Name;

                // Require a name for the range; else nobody can refer to it.
                //
                string rangeName;

                // Precedence: an explicit dataRangeName, then the query's audit name, then a name
                // built from the worksheet index.
                if (!string.IsNullOrEmpty(dataRangeName))
                {
                    rangeName = dataRangeName;
                }
                else if (!string.IsNullOrEmpty(sqlQueryAuditInformationName))
                {
                    rangeName = sqlQueryAuditInformationName;
                }
                else
                {
                    // The worksheet's index is used so that fills on different sheets without
                    // explicit names get different names.
                    rangeName = $"resultset{worksheet.Index}";
                }

                DraritixTrace
                    .WriteLine(
                        owner,
                        executionOptions,
                        $"Assign Excel name '{rangeName}' the range '{excelDataRange}' on worksheet '{worksheet.Name}'.",
                        "itgenecl020",
                        LoggingLevel.Debug);

                // The name is added to the workbook, not the worksheet, so it can be used from any
                // sheet.
                workbook
                    .ActualWorkbook
                    .Names.Add(rangeName, excelDataRange);

                // Refits every worksheet in the workbook after each fill. A failure there is only
                // logged, so the data written above still stays and the fill succeeds.
                try
                {
                    DraritixTrace
                        .WriteLine(
                            owner,
                            executionOptions,
                            $"Auto-fit columns on Excel workbook.",
                            "itgenecl021",
                            LoggingLevel.Debug);

                    AutoFitColumns(
                        owner,
                        executionOptions,
                        workbook.ActualWorkbook);
                }
                catch (Exception ex)
                {
                    // Logs the full exception text at warning level instead of rethrowing.
                    DraritixTrace
                        .WriteLine(
                            owner,
                            executionOptions,
                            $"Auto fitting the columns failed with error: {ex}",
                            "itgenecl022",
                            LoggingLevel.Warning);
                }
            }

            /// <summary>
            /// Declares maxWidth before minWidth, while AutoFitColumnsInternal declares minWidth
            /// first. The call below passes them in the order Internal expects, and any new call
            /// needs the same care.
            /// </summary>
            static void AutoFitColumns(GlobalState owner, ExecutionOptions executionOptions, ExcelWorkbook workbook, double maxWidth = 127.0, double minWidth = 4.0, params string[] skipWorksheets)
            {
                // Sheets are skipped only when their name exactly equals one of skipWorksheets.
                // With the default empty array, every worksheet is processed.
                foreach (ExcelWorksheet sheet in workbook.Worksheets.Where(s => !skipWorksheets.Any(str => str == s.Name)))
                {
                    AutoFitColumnsInternal(owner, executionOptions, sheet, minWidth, maxWidth);
                }
            }

            /// <summary>
            /// Fits only the wrapped worksheet, using AutoFitColumnsInternal's default limits of 4
            /// and 127.
            /// </summary>
            internal void AutoFitColumns(GlobalState owner, ExecutionOptions executionOptions)
            {
                AutoFitColumnsInternal(owner, executionOptions, worksheet);
            }

            /// <summary>
            /// Excel 2013 does not measure strings accurately enough. Apparently Excel 2010 and 2016 measure strings the same as 2013 though.
            /// </summary>
            private static SizeF MeasureString(string txt, Graphics graphics, Font font)
            {
                // Both are null on the non-Windows path of AutoFitColumnsInternal, which then
                // relies on this character-count estimate.
                if (graphics == null ||
                    font == null)
                {
                    // Estimates 6.5 pixels per character at a fixed height. For example, a
                    // 10-character text gives a width of 65. A null text counts as zero
                    // characters.
                    return new SizeF(6.5f * (txt?.Length ?? 0), 20f);
                }

                return graphics.MeasureString(txt, font, 10000);
            }

            /// <summary>
            /// Sets each column's width from the longest displayed text among its first cells.
            /// Widths are clamped between minWidth and maxWidth, and arguments outside 1 to 255 are
            /// rejected.
            /// </summary>
            private static void AutoFitColumnsInternal(GlobalState owner, ExecutionOptions executionOptions, ExcelWorksheet worksheet, double minWidth = 4.0, double maxWidth = 127)
            {
                // 255 is the largest column width Excel allows, so larger limits are refused
                // before anything is measured.
                if (maxWidth > 255)
                {
                    throw
                        new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgenecl014",
                            $"Maximum width {maxWidth:N0} exceeds the limit of {255:N0}.");
                }

                if (minWidth < 1)
                {
                    throw
                        new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgenecl015",
                            $"Minimum width {minWidth:N0} smaller than the minimum limit of {1:N0}.");
                }

                // Declared outside the try so the finally block can dispose whatever was created,
                // including when measuring fails partway through.
                Font font = null;
                Bitmap bmp = null;
                Graphics graphics = null;

                try
                {
                    // FromImage fails under Linux.
                    // System.Drawing.Common fails.
                    // 
                    if (OsPlatformUtility.IsWindows())
                    {
                        // Measures with the worksheet's default font name at size 11 on a 1x1
                        // bitmap, which exists only to provide a Graphics context.
                        font = new Font(worksheet.Cells.Style.Font.Name, 11);
                        bmp = new Bitmap(1, 1);
                        graphics = Graphics.FromImage(bmp);
                        // Pixel units keep measured widths in pixels for the division by 7 below.
                        graphics.PageUnit = GraphicsUnit.Pixel;
                    }
                    else
                    {
                        font = null;
                        bmp = null;
                        graphics = null;
                    }

                    // The width of four spaces is added to every measured column. With the
                    // fallback estimator that is 26 pixels.
                    var pad = MeasureString("    ", graphics, font);

                    // Columns are walked from 1 up to the used dimension's end column, not from
                    // the dimension's start column, so a sheet whose data starts at column C still
                    // measures columns A and B. An empty sheet has no dimension and is skipped.
                    // Dimension is read on every pass.
                    for (int colNum = 1; colNum <= (worksheet.Dimension?.End.Column ?? 0); colNum++)
                    {
                        // Starts empty, so a column with no text measures as just the padding and
                        // ends up at minWidth.
                        string longestText = string.Empty;
                        // GetExcelColumnName is zero-based, so colNum 1 becomes index 0, which is
                        // "A".
                        string colName =
                            GetExcelColumnName(
                                owner,
                                executionOptions,
                                colNum - 1);
                        // Builds a whole-column address such as "C:C". EPPlus enumerates only the
                        // cells in it that exist.
                        string colAddress =
                            colName + ":" + colName;

                        int iM = 0;

                        // Excel normally cuts the autofit at 100 rows...
                        // To improve performance, use the same limit.
                        foreach (ExcelRangeBase cell in worksheet.Cells[colAddress])
                        {
                            // Compares cell.Text, the formatted text as displayed, rather than the
                            // raw value. A later text wins only if it is strictly longer.
                            longestText = cell.Text.Length > longestText.Length ? cell.Text : longestText;

                            if (iM > 100)
                            {
                                break;
                            }

                            iM++;
                        }

                        // Compares a character count against the width limit. A text longer than
                        // maxWidth characters sets the column to maxWidth without measuring.
                        if (longestText.Length > maxWidth)
                        {
                            worksheet.Column(colNum).Width = maxWidth;
                            continue;
                        }

                        double width;

                        try
                        {
                            // Worked example with the fallback estimator: "HelloWorld" gives 65 +
                            // 26 = 91 pixels, and 91 / 7 = 13 width units.
                            width = ((MeasureString(longestText, graphics, font).Width + pad.Width) / 7); // Excel 2013 is not very accurate but usable.
                        }
                        catch (System.Runtime.InteropServices.ExternalException)
                        {
                            // If GDI+ measuring fails with an ExternalException, the width falls
                            // back to 1.2 units per character. For example, 10 characters give 12.
                            width = (longestText.Length * 1.2);
                        }

                        // Clamps into range. With the defaults, a one-character column measured at
                        // about 5 units stays 5, while a width of 2 would be raised to 4.
                        if (width > maxWidth)
                        {
                            width = maxWidth;
                        }
                        else if (width < minWidth)
                        {
                            width = minWidth;
                        }

                        worksheet.Column(colNum).Width = width;
                    }
                }
                finally
                {
                    // Disposed in the reverse order of creation. The null-conditional calls cover
                    // the non-Windows path, where nothing was created.
                    graphics?.Dispose();
                    bmp?.Dispose();
                    font?.Dispose();
                }
            }

            /// <summary>
            /// Converts a zero-based column index to letters by recursing on the quotient: 0 gives
            /// "A", 25 gives "Z", 26 gives "AA", 701 gives "ZZ" and 702 gives "AAA". Negative input
            /// throws.
            /// </summary>
            private static string GetExcelColumnName(GlobalState owner, ExecutionOptions executionOptions, long column)
            {
                if (column < 0)
                {
                    throw
                        new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgenecl013",
                            $"The Excel column with number {column} does not exist. Only use positive column numbers.");
                }

                // Each recursion level handles one letter. Subtracting 1 from the quotient is what
                // makes 26 become "A" followed by "A" rather than "B" followed by "A".
                long dividend = column / 26;
                int index = (int)(column % 26) + 65;
                if (dividend > 0L)
                {
                    return GetExcelColumnName(owner, executionOptions, dividend - 1L) + char.ConvertFromUtf32(index);
                }

                return char.ConvertFromUtf32(index);
            }

            /// <summary>
            /// Parses a single-cell reference into a (column, row) pair with both parts one-based.
            /// For example, "b3" gives (2, 3) and "AA10" gives (27, 10).
            /// </summary>
            private ValueTuple<int, int> GetExcelXyFromPosition(
                GlobalState owner,
                ExecutionOptions executionOptions,
                string position)
            {
                // Upper-casing first lets lower-case references pass the character check and the
                // letter arithmetic below.
                position = position.ToUpper();

                // Verify it contains only letters and digits.
                bool checkForLetters =
                    position
                        .All(
                            c =>
                                (c >= 'A' && c <= 'Z')
                                || (c >= '0' && c <= '9'));

                // Spaces, "$", ":" and any other character outside A–Z and 0–9 are rejected here.
                if (!checkForLetters)
                {
                    throw
                        new DraritixSqlException(
                                owner,
                                executionOptions,
                                "itgenecl010",
                                ((ITranslator)Helpers.Translations)
                                    .GetTranslationOfKey(
                                        owner,
                                        executionOptions,
                                        "fenladex_sql_excel_invalid_start_pos_par1")
                                .FormatSafe(position));
                }

                // Find the position of the first number character.
                //
                int firstIndexNumbers =
                    position
                        .Select(
                            (c, i) => (c, i))
                        .Where(
                            g =>
                                g.c >= '0' && g.c <= '9')
                        .FirstOrDefault()
                        .i;

                // FirstOrDefault on a value tuple yields index 0 when no digit exists. So "ABC"
                // and a leading digit as in "1A" both end up here.
                if (firstIndexNumbers <= 0)
                {
                    // Start with character; though that is strange: A1 and not 1A,
                    // so there will never be position zero.

                    throw
                        new DraritixSqlException(
                                owner,
                                executionOptions,
                                "itgenecl012",
                                ((ITranslator)Helpers.Translations)
                                    .GetTranslationOfKey(
                                        owner,
                                        executionOptions,
                                        "fenladex_sql_excel_invalid_start_pos_par1")
                                .FormatSafe(position));
                }

                // Everything before the first digit is the column letters. Letters after a digit,
                // as in "A1B", stay in the row part and fail the parse below.
                string x = position.Substring(0, firstIndexNumbers);

                // Base-26 place value, read from the rightmost letter. For "AA", the right A adds
                // 1 and the left A adds 26, giving 27.
                int multiplier = 1;
                int hbX = 0;

                // Revert the index to get a value starting with A at 1.
                //
                for (int i = x.Length - 1; i >= 0; i--)
                {
                    // Maps 'A' to 1 through 'Z' to 26. There is no zero digit, which is why "Z" is
                    // 26 and "AA" follows it.
                    int xi = (int)(x[i] - 65 + 1);
                    hbX += xi * multiplier;
                    multiplier *= 26;
                }

                // Parses the trailing digits as the row. A value too large for int fails TryParse
                // and is reported with ecl011.
                bool parsedIntY = int.TryParse(position.Substring(firstIndexNumbers), out int intY);

                if (!parsedIntY)
                {
                    throw
                        new DraritixSqlException(
                                owner,
                                executionOptions,
                            "itgenecl011",
                                ((ITranslator)Helpers.Translations)
                                    .GetTranslationOfKey(
                                        owner,
                                        executionOptions,
                                        "fenladex_sql_excel_invalid_start_pos_par1")
                                .FormatSafe(position));
                }

                // Returned as (x, y), meaning (column, row). WriteResultSet unpacks it into startX
                // and startY in that order.
                return (hbX, intY);
            }

            /// <summary>
            /// The format is set before the value. A null value has no type, so the cell gets the
            /// "General" format and is then cleared.
            /// </summary>
            public void SetCellContents(GlobalState owner, ExecutionOptions executionOptions, string cell, object value)
            {
                // The cell argument is used directly as an EPPlus address, so a range like "A1:B2"
                // addresses several cells at once.
                var cellObject = worksheet.Cells[cell];

                cellObject.Style.Numberformat.Format =
                    GetFieldNumberFormat(
                        owner,
                        executionOptions,
                        value != null ? DotnetDataType.GetDotnetDataTypeFromType(owner, executionOptions, value.GetType()) : null,
                        value);

                cellObject.Value =
                    value;
            }

            /// <summary>
            /// Maps a type name to an Excel number format. Null, empty and unlisted types, boolean
            /// among them, fall through to "General".
            /// </summary>
            private static string GetFieldNumberFormat(
                GlobalState owner,
                ExecutionOptions executionOptions,
                string dotnetDataType,
                object value)
            {
                if (string.IsNullOrEmpty(dotnetDataType))
                {
                    return "General";
                }

                switch (dotnetDataType)
                {
                    case "char":
                    case "guid":
                    case "string":
                        // "@" is Excel's text format, so character, GUID and string values are
                        // shown as entered rather than reinterpreted.
                        return "@";

                    case "timespan":
                    case "datetimeoffset":
                        return "ttttt";

                    case "datetime":
                        // Only a real DateTime value can select the format with time. A null or
                        // non-DateTime value in a datetime column gets the date-only format.
                        if (value is DateTime dtValue)
                        {
                            if (dtValue.Second != 0 || dtValue.Minute != 0 || dtValue.Hour != 0)
                            {
                                return "dd-mm-yyyy HH:mm:ss";
                            }
                        }

                        return "dd-mm-yyyy";

                    case "double":
                    case "decimal":
                    case "float":
                    case "uint16":
                    case "uint32":
                    case "uint64":
                    case "int16":
                    case "int32":
                    case "int64":
                        // Numeric types are listed explicitly but end at the same "General" result
                        // as the fallthrough below.
                        return "General";

                    case "null":
                    case "object":
                        break;
                }

                return "General";
            }

            /// <summary>
            /// Chooses alignment from the field's type name alone: centre for boolean, time, GUID
            /// and byte types, left for text and byte arrays, right for numbers. Anything else, or
            /// a null field, gets General.
            /// </summary>
            private static ExcelHorizontalAlignment GetHorizontalFieldAlignment(GlobalState owner, ExecutionOptions executionOptions, DatabaseColumn field, object value)
            {
                if (field is null)
                {
                    return ExcelHorizontalAlignment.General;
                }

                string dotnetDataType = field.DotnetDataType;

                switch (dotnetDataType)
                {
                    case "boolean":
                    case "timespan":
                    case "datetime":
                    case "datetimeoffset":
                    case "guid":
                    case "byte":
                    case "sbyte":
                        return ExcelHorizontalAlignment.Center;

                    case "char":
                    case "byte[]":
                    case "string":
                        return ExcelHorizontalAlignment.Left;

                    case "decimal":
                    case "float":
                    case "int16":
                    case "int32":
                    case "int64":
                    case "double":
                    case "uint16":
                    case "uint32":
                    case "uint64":
                        return ExcelHorizontalAlignment.Right;

                    case "null":
                    case "object":
                        break;
                }

                return ExcelHorizontalAlignment.General;
            }
        }
    }
}
