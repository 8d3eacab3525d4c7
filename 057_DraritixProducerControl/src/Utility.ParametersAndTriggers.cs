/*
 * Builds SQL for list parameters, evaluates Excel formulas into values, and runs trigger SQL, as
 * part of the Utility class. ConstructSqlForParameter builds a select clause from a parameter's
 * code and value fields and gets the business object query. It then substitutes model parameters
 * into a new ParameterList and reads the query's column metadata to return both the SQL and a
 * name-to-column map. EvaluateExcelFormula asks the host Excel application to evaluate a formula,
 * turns integer error results into validation exceptions, and unwraps Range results into their raw
 * value or a date. RunTrigger checks the user's privilege for a function and then either passes
 * the parameterised SQL to the connection manager or raises a licence exception.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;

using Microsoft.Office.Interop.Excel;


namespace Draritix.Producer.Control
{
    /// <summary>
    /// Bundeling Draritix Producer Control utilities.
    /// </summary>

    public partial class Utility : UtilityBase
    {
        /// <summary>
        /// Construct Sql for a <see cref="iea_parameters_v"/>.
        /// </summary>
        /// <returns> Sql for the parameter. </returns>
        public string ConstructSqlForParameter(
            GlobalState owner
            , ExecutionOptions executionOptions
            , ModelCache modelCache
            , iea_parameters_v parameter
            , out ParameterList parameterList
            , out Dictionary<string, DatabaseColumn> originalSelectFields
            , bool formatStatement = false
            , string replaceWhere = null
            , bool allowSelectAll = false
            )
        {
            // The model cache is needed later for its Settings, from which the model parameter
            // definitions are read.
            if (modelCache == null)
            {
                throw new DraritixSystemException(
                    owner
                    , executionOptions
                    , "itgenuty242"
                    , "Model cache cannot be null.");
            }

            if (parameter == null)
            {
                throw new DraritixSystemException(
                    owner
                    , executionOptions
                    , "itgenuty243"
                    , "Parameter cannot be null.");
            }

            // The connection manager must be logged on because the column metadata is later read
            // from it.
            var connectionManager = DataContext.Current.GetConnectionManager(owner, executionOptions);

            if (!connectionManager.IsLoggedOn)
            {
                throw new DraritixSystemException(
                    owner
                    , executionOptions
                    , "itgenuty244"
                    , "Active connection is required.");
            }

            // A select of "*" is only allowed when the caller passes allowSelectAll; otherwise at
            // least one of the code or value fields must be filled.
            if (string.IsNullOrEmpty(parameter.prr_list_code_field) &&
                string.IsNullOrEmpty(parameter.prr_list_value_field) &&
                !allowSelectAll)
            {
                throw new ValidationException(
                    owner
                    , executionOptions
                    , "itgenuty288"
                    , DataContext.Current.Translations.fenladex_select_clause_must_be_provided_query_metadata);
            }

            // The list source names the business object and is used both to build the query and to
            // read its metadata.
            if (string.IsNullOrEmpty(parameter.prr_list_source))
            {
                throw new ValidationException(
                    owner
                    , executionOptions
                    , "itgenuty289"
                    , DataContext.Current.Translations.fenladex_business_object_must_be_provided_query_metadata);
            }

            var selectClauseBuilder = new StringBuilder();

            // The select clause is built as follows: code "id" with value "name" gives "id, name",
            // and code "id" with value "id" gives just "id". An empty code field gives "*" even
            // when a value field is set, so the value field is only used alongside a code field.
            if (!string.IsNullOrEmpty(parameter.prr_list_code_field))
            {
                selectClauseBuilder.Append(parameter.prr_list_code_field);

                // Skipping a value field that equals the code field avoids selecting the same
                // column twice, which would trip the unique column name check further down.
                if (parameter.prr_list_code_field != parameter.prr_list_value_field &&
                    !string.IsNullOrEmpty(parameter.prr_list_value_field))
                {
                    selectClauseBuilder.Append(", ");
                    selectClauseBuilder.Append(parameter.prr_list_value_field);
                }
            }
            else
            {
                selectClauseBuilder.Append("*");
            }

            var selectClause
                = selectClauseBuilder.ToString();

            // A non-empty replaceWhere overrides the stored where clause, while null or an empty
            // string keeps the parameter's own where clause.
            var sql
                = Current.GetQueryForBusinessObject(
                    owner
                    , executionOptions
                    , parameter.prr_list_source
                    , selectClause
                    , string.IsNullOrEmpty(replaceWhere) ? parameter.prr_list_where_clause : replaceWhere
                    , parameter.prr_list_sort_expression
                    , formatStatement
                    );

            // These are the model-wide parameter definitions that the substitution step can draw
            // values from.
            var modelParameters
                = ModelRepository.GetParameters(
                    owner
                    , executionOptions
                    , modelCache.Settings
                    );

            // Set parameters.

            parameterList
                = new ParameterList();

            // The unsubstituted SQL is kept only so the trace can show whether parameter
            // substitution changed the query.
            var originalSql
                = sql;

            // No block is passed here, since a list parameter is resolved at model level. The same
            // parameterList is then handed to the metadata query, so both calls use the same
            // parameter values.
            sql
                = ReplaceParametersInQuery(
                    owner
                    , executionOptions
                    , null
                    , parameterList
                    , modelParameters
                    , sql
                    );

            if (originalSql.Equals(sql))
            {
                DraritixTrace.WriteLine(
                    owner
                    , executionOptions
                    , "Parameters: query required no changes to include parameters."
                    , "itgenuct133"
                    );
            }
            else
            {
                DraritixTrace.WriteLine(
                    owner
                    , executionOptions
                    , StringifyFormat.FormatSafe(
                        "Parameters, changed query:{0}{1}{0}into:{0}{2}"
                        , Environment.NewLine
                        , originalSql
                        , sql)
                    , "itgenuct134"
                    );
            }

            // Fill metadata.

            originalSelectFields
                = new();

            // Metadata is requested for the substituted SQL rather than the original, so the
            // parameter placeholders match the list passed with it.
            DatabaseColumnDefinitionCollection schemaTable
                = connectionManager.GetQueryMetadata(
                    owner
                    , executionOptions
                    , parameter.prr_list_source
                    , sql
                    , parameterList
                    );

            // A null metadata collection is reported as a validation error that names the list
            // source.
            if (schemaTable == null)
            {
                throw new ValidationException(
                    owner
                    , executionOptions
                    , "itgenuty290"
                    , StringifyFormat.FormatSafe(
                        DataContext.Current.Translations.fenladex_composition_can_not_retrieve_metadata_disconnected
                        , parameter.prr_list_source));
            }

            var singularLabels
                = new HashSet<string>();

            // Column names must be unique, and a repeat name throws, so each key in
            // originalSelectFields maps to exactly one column.
            foreach (DatabaseColumn fieldMetadata in schemaTable)
            {
                if (!originalSelectFields.ContainsKey(fieldMetadata.Name))
                {
                    originalSelectFields.AddSafe(
                        owner
                        , executionOptions
                        , fieldMetadata.Name
                        , fieldMetadata);
                }
                else
                {
                    throw new ValidationException(
                        owner
                        , executionOptions
                        , "itgenuty291"
                        , StringifyFormat.FormatSafe(
                            DataContext.Current.Translations.fenladex_column_name_must_be_unique
                            , fieldMetadata.Name));
                }

                // Singular labels are also kept unique, but softly: the first column keeps the
                // label and later ones lose it. For example, if columns A and B both carry the
                // label "Amount", A keeps it and B's LabelSingular is set to null. That change is
                // made on the same column object stored in originalSelectFields.
                if (!string.IsNullOrEmpty(fieldMetadata.LabelSingular))
                {
                    if (!singularLabels.Contains(fieldMetadata.LabelSingular))
                    {
                        singularLabels.Add(fieldMetadata.LabelSingular);
                    }
                    else
                    {
                        DraritixTrace.WriteLine(
                            owner
                            , executionOptions
                            , StringifyFormat.FormatSafe(
                                "Removed label on column '{0}' since it has duplicate label '{1}'."
                                , fieldMetadata.Name
                                , fieldMetadata.LabelSingular)
                            , "itgenuct135"
                            , LoggingLevel.Warning
                            );

                        fieldMetadata.LabelSingular = null;
                    }
                }
            }

            // A query with no columns is rejected and the error names the parameter code, not the
            // list source.
            if (originalSelectFields.Count == 0)
            {
                throw new ValidationException(
                    owner
                    , executionOptions
                    , "itgenuty292"
                    , StringifyFormat.FormatSafe(
                        DataContext.Current.Translations.fenladex_query_for_block_does_not_contain_columns
                        , parameter.prr_code)
                    );
            }

            // The returned SQL is the substituted version, which matches the parameterList passed
            // back to the caller.
            return sql;
        }

        /// <summary>
        /// Picks current value or default value.
        /// </summary>
        /// <param name="parameter">Parameter to evaluate.</param>
        /// <returns>Current one.</returns>
        public string ParameterValue(iea_parameters_v parameter)
        {
            // A null or empty current value falls back to the default value, which may itself be
            // null or empty.
            return string.IsNullOrEmpty(parameter.prr_current_value) ? parameter.prr_default_value : parameter.prr_current_value;
        }

        /// <summary>
        /// Evaluates a formula in Excel to a value.
        /// </summary>
        /// <param name="owner">Owning execution state.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="formula">Formula to evaluate.</param>
        /// <returns>The value of the formula.</returns>
        public object EvaluateExcelFormula(
            GlobalState owner
            , ExecutionOptions executionOptions
            , string formula
            )
        {
            // The whole evaluation is wrapped so that any failure, including the validation
            // exceptions raised below, carries the formula text in its Data.
            try
            {
                var result
                    = Globals.ThisAddIn.Application.Evaluate(formula);

                // An int returned directly by Evaluate is treated as an Excel error value, not as
                // a number.
                if (result is int code)
                {
                    string errorCode;

                    // When a protected view window is visible, one fixed message code is used
                    // regardless of the error value. Otherwise the error value is looked up in
                    // excelErrorValueToMessageCode, and unknown values fall back to a generic
                    // code.
                    if (Globals.ThisAddIn.Application.ActiveProtectedViewWindow?.Visible ?? false)
                    {
                        errorCode = "itgenutz185";
                    }
                    else if (!excelErrorValueToMessageCode.TryGetValue(code, out errorCode))
                    {
                        errorCode = "itgenuty348";
                    }

                    var exception
                        = new ValidationException(
                            owner
                            , executionOptions
                            , errorCode
                            , DataContext.Current.Translations.fenladex_formula_evaluated_error
                        );

                    // The raw error value is stored on the exception so handlers can tell which
                    // Excel error occurred.
                    exception.Data.AddOrKeepUntyped(
                        owner
                        , executionOptions
                        , "draritix-control-excel-evaluate-formula-error-code"
                        , code
                    );

                    throw exception;
                }

                // A formula that yields a reference returns a Range, which is unwrapped into its
                // underlying value instead of being returned as a COM object.
                var rr
                    = result as Microsoft.Office.Interop.Excel.Range;

                if (rr != null)
                {
                    result
                        = rr.Value2;

                    // An int Value2 from a cell is handled as an error too, but here the message
                    // code depends only on whether protected view is showing; no lookup by error
                    // value is done.
                    if (result is int coder)
                    {
                        string rangeErrorCode;

                        if (Globals.ThisAddIn.Application.ActiveProtectedViewWindow?.Visible ?? false)
                        {
                            rangeErrorCode = "itgenuty490";
                        }
                        else
                        {
                            rangeErrorCode = "itgenutz186";
                        }

                        var exception
                            = new ValidationException(
                                owner
                                , executionOptions
                                , rangeErrorCode,
                                DataContext.Current.Translations.fenladex_formula_evaluated_error
                            );

                        exception.Data.AddOrKeepUntyped(
                            owner
                            , executionOptions
                            , "draritix-control-excel-evaluate-formula-error-code"
                            , coder
                        );

                        throw exception;
                    }
                    else if (rr.NumberFormat is string numberFormatString)
                    {
                        // The regex removes parts of the lowercased format whose letters are not
                        // date codes. These are bracketed sections other than elapsed-time ones
                        // like [h] or [mm], quoted literal text, backslash-escaped characters, and
                        // "_" or "*" with the character after it. For example, "[$-409]d-mmm-yy"
                        // becomes "d-mmm-yy", while "0.00 \"days\"" becomes "0.00 " and so is not
                        // treated as a date.
                        numberFormatString
                            = Regex.Replace(
                                numberFormatString.ToLower()
                                , @"\[(?![hms]+\])[^\]]*\]|""[^""]*""|\\.|[_*]."
                                , string.Empty);

                        // Any remaining y, m or d selects date conversion. Because m also marks
                        // minutes, time formats such as "h:mm" or "[h]:mm" take this path as well.
                        if (
                            numberFormatString.Contains('y') ||
                            numberFormatString.Contains('m') ||
                            numberFormatString.Contains('d')
                           )
                        {
                            // A failed date conversion is logged and passed to the unexpected
                            // exception handler but not rethrown. In that case result keeps the
                            // raw Value2.
                            try
                            {
                                result
                                    = ConvertExcelDateToDateTime(
                                        owner
                                        , executionOptions
                                        , result
                                        , false);
                            }
                            catch (Exception convertException)
                            {
                                DraritixTrace.WriteLine(
                                    owner
                                    , executionOptions
                                    , string.Format(
                                        "Ignore exception on parsing a range value ('{0}') to a date: {1}."
                                        , result
                                        , convertException)
                                    , "itgenuct136"
                                    , LoggingLevel.Warning
                                );

                                ApplicationErrorHelper.HandleUnexpectedException(
                                    owner
                                    , executionOptions
                                    , null
                                    , convertException
                                    );
                            }
                        }
                    }
                }

                // The value returned is the raw Evaluate result, a Range's Value2, or the
                // converted date.
                return result;
            }
            catch (Exception exception)
            {
                // Attaching the formula and using a bare rethrow keeps the original exception type
                // and stack trace.
                exception.Data.AddOrKeepUntyped(
                    owner
                    , executionOptions
                    , "draritix-control-excel-evaluate-excel-formula"
                    , formula
                );

                throw;
            }
        }

        /// <summary>
        /// Runs the Sql for the requested trigger.
        /// </summary>
        /// <param name="owner">State owning this execution.</param>
        /// <param name="executionOptions">Options for the current execution.</param>
        /// <param name="functionCode">Code of the function to perform the actions.</param>
        /// <param name="triggerType">Type of trigger.</param>
        /// <param name="triggerDescription">Description for the trigger.</param>
        /// <param name="block">Block metadata.</param>
        /// <param name="parameterList">List of evaluated parameters.</param>
        /// <param name="modelParameters">List of fixed parameter definitions.</param>
        /// <param name="sqlQuery">Sql to run.</param>
        public void RunTrigger(
            GlobalState owner
            , ExecutionOptions executionOptions
            , string functionCode
            , TriggerType triggerType
            , string triggerDescription
            , iea_blocks_v block = null
            , ParameterList parameterList = null
            , List<iea_parameters_v> modelParameters = null
            , string sqlQuery = null
            )
        {
            // Context about the trigger is added to any exception thrown in this block before it
            // is rethrown.
            try
            {
                // blockCode is null for a model-level trigger; it feeds the trace entries and the
                // state id.
                var blockCode = block?.blk_code;

                // Privilege is checked before the SQL is inspected. An empty sqlQuery therefore
                // does nothing for privileged and unprivileged users alike, and no exception is
                // raised.
                if (Current.IsUserPrivileged(owner, executionOptions, functionCode))
                {
                    if (!string.IsNullOrEmpty(sqlQuery))
                    {
                        if (block != null)
                        {
                            DraritixTrace.WriteLine(
                                owner
                                , executionOptions
                                , "Run trigger '" + triggerDescription + "' on block '" + blockCode + "'."
                                , "itgenuct137"
                                , blockCode);
                        }
                        else
                        {
                            DraritixTrace.WriteLine(
                                owner
                                , executionOptions
                                , "Run trigger '" + triggerDescription + "' on model."
                                , "itgenuct138");
                        }
                        // A null list is replaced so that substitution has somewhere to put
                        // parameter values. The caller never sees this new list.
                        if (parameterList == null)
                        {
                            parameterList = new ParameterList();
                        }

                        // Unlike parameter list SQL, the block is passed here, so substitution
                        // runs in that block's context when one is given.
                        var newSqlQuery
                            = Current.ReplaceParametersInQuery(
                                owner
                                , executionOptions
                                , block
                                , parameterList
                                , modelParameters
                                , sqlQuery
                                );

                        if (sqlQuery.Equals(newSqlQuery))
                        {
                            DraritixTrace.WriteLine(
                                owner
                                , executionOptions
                                , triggerDescription + ": query required no changes to include parameters."
                                , "itgenuct139"
                                , blockCode
                                );
                        }
                        else
                        {
                            // The message template is built in two steps. string.Format inserts
                            // the description and turns the doubled braces into single ones. For
                            // example, "Before insert" produces "Before insert, changed
                            // query:{0}{1}{0}into:{0}{2}", whose placeholders FormatSafe then
                            // fills with the newline and the two queries.
                            DraritixTrace.WriteLine(
                                owner
                                , executionOptions
                                , StringifyFormat.FormatSafe(
                                    string.Format("{0}, changed query:{{0}}{{1}}{{0}}into:{{0}}{{2}}", triggerDescription)
                                    , Environment.NewLine
                                    , sqlQuery
                                    , newSqlQuery)
                                , "itgenuct140"
                                , blockCode
                                );
                        }

                        // The state id joins block code and trigger type. For example, block "ORD"
                        // gives "ORD." followed by the trigger type name, while a model trigger
                        // uses just the trigger type name.
                        var stateIdText
                            = block != null
                                ? string.Format("{0}.{1}", blockCode, triggerType)
                                : string.Format("{0}", triggerType);

                        var connectionManager
                            = Draritix.Producer.Data.DataContext.Current.GetConnectionManager(owner, executionOptions);

                        // The substituted query is run with the same parameterList that
                        // substitution filled, so placeholders and values stay in step.
                        connectionManager.PassthroughSqlAction(
                            owner
                            , executionOptions
                            , newSqlQuery
                            , parameterList
                            , null
                            , stateIdText
                            );
                    }
                }
                else
                {
                    // Lacking the privilege only matters when there is SQL to run. The block and
                    // model variants use different codes and messages; the block one also names
                    // the block code.
                    if (!string.IsNullOrEmpty(sqlQuery))
                    {
                        if (block != null)
                        {
                            throw new DraritixLicenceException(
                                owner
                                , executionOptions
                                , "itgenlic662"
                                , StringifyFormat.FormatSafe(
                                    DataContext.Current.Translations.fenladex_lic662_user_message_par3
                                    , triggerDescription, blockCode, functionCode)
                                , DataContext.Current.Translations.fenladex_lic662_hint
                            );
                        }
                        else
                        {
                            throw new DraritixLicenceException(
                                owner
                                , executionOptions
                                , "itgenlic663"
                                , StringifyFormat.FormatSafe(
                                    DataContext.Current.Translations.fenladex_lic663_user_message_par2
                                    , triggerDescription, functionCode)
                                , DataContext.Current.Translations.fenladex_lic663_hint
                            );
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // The stored SQL is the caller's original query, cut to 240 characters, not the
                // substituted one.
                exception.Data.AddOrKeepUntyped(
                    owner
                    , executionOptions
                    , "draritix-control-trigger-run-function"
                    , functionCode
                );

                exception.Data.AddOrKeepUntyped(
                    owner
                    , executionOptions
                    , "draritix-control-trigger-run-description"
                    , triggerDescription
                );

                exception.Data.AddOrKeepUntyped(
                    owner
                    , executionOptions
                    , "draritix-control-trigger-run-sql"
                    , sqlQuery?.CutOutWithEllipsis(240)
                );

                exception.Data.AddOrKeepUntyped(
                    owner
                    , executionOptions
                    , "draritix-control-trigger-run-type"
                    , string.Format("{0}", triggerType)
                );

                exception.Data.AddOrKeepUntyped(
                    owner
                    , executionOptions
                    , "draritix-control-trigger-run-block"
                    , block?.blk_code
                );

                // parameterList here is the list created above when the caller passed null, so the
                // recorded parameters reflect what substitution produced.
                exception.Data.AddOrKeepUntyped(
                    owner
                    , executionOptions
                    , "draritix-control-trigger-run-parameters"
                    , parameterList?.ToString()
                );

                // A bare rethrow keeps the original exception and stack, now carrying the trigger
                // context.
                throw;
            }
        }
    }
}
