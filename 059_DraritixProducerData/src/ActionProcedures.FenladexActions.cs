using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Text;
using Draritix.Basics;
using Draritix.Producer.Data;

namespace Draritix.Data
{
    /// <summary>
    /// The repository's procedures that the Producer's screens call (those of the older ActionProcedures.specific.cs,
    /// which stays out), in the current form: each is sent to the back end under its name in FenladexActions (the
    /// providers answer an action by its name), with its parameters by name; callers that are handed no owner run
    /// under the method's own.
    /// </summary>
    public partial class ActionProcedures
    {
        /// <summary>
        /// The name of the session's user (its client identifier, not the database login).
        /// </summary>
        public string GetCurrentUserName()
        {
            return ExecuteActionScalar<string>(GlobalState.ForMethod(nameof(GetCurrentUserName)), ExecutionOptions.Current, FenladexActions.GetCurrentUserName, null, new ParameterList());
        }

        /// <summary>
        /// Measures the connection: one fill of about 100,000 bytes, then 100 empty calls. Gives the rate of the fill
        /// (characters returned over the time of that one call, per 1000) and the average time of an
        /// empty call in milliseconds.
        /// </summary>
        public decimal TestFillOutput(out double latencyInMs)
        {
            GlobalState owner = GlobalState.ForMethod(nameof(TestFillOutput));
            ExecutionOptions executionOptions = ExecutionOptions.Current;
            const int stringSizeInBytes = 100000;
            int stringSizeInChars = stringSizeInBytes / 3;
            const int iterations = 100;

            Trace.WriteLine(string.Format(@"Starting BulkFill test: {0} iterations, each returning {1} bytes...", stringSizeInChars, iterations));

            // Warming up: the fill is prepared with the expected length and iteration count.
            var parameters = new ParameterList();
            parameters.Add(owner, executionOptions, new Parameter("p_expected_length", stringSizeInChars));
            parameters.Add(owner, executionOptions, new Parameter("p_iterations", iterations));
            ExecuteAction(owner, executionOptions, FenladexActions.TestFillOutputFill, null, parameters);

            var before = DateTime.Now;
            var result = ExecuteActionScalar<string>(owner, executionOptions, FenladexActions.TestFillOutputGetOutput, null, new ParameterList());
            var roundTripInMs = (DateTime.Now - before).TotalMilliseconds;

            Trace.WriteLine(string.Format(@"...testing {0} calls ping...", iterations));

            before = DateTime.Now;

            for (int i = 0; i++ < iterations;)
            {
                ExecuteAction(owner, executionOptions, FenladexActions.TestFillOutputNop, null, new ParameterList());
            }

            latencyInMs = (DateTime.Now - before).TotalMilliseconds / iterations;

            return Convert.ToDecimal((result.Length / roundTripInMs) / 1000);
        }

        /// <summary>
        /// The lines the session's DBMS output holds (after EnableDbmsOutput).
        /// </summary>
        public string GetAllOutput()
        {
            Trace.WriteLine(@"Starting GetAllOutput");

            return ExecuteActionScalar<string>(GlobalState.ForMethod(nameof(GetAllOutput)), ExecutionOptions.Current, FenladexActions.GetAllOutput, null, new ParameterList());
        }

        public void EnableDbmsOutput()
        {
            Trace.WriteLine(@"Starting EnableDbmsOutput");

            ExecuteAction(GlobalState.ForMethod(nameof(EnableDbmsOutput)), ExecutionOptions.Current, FenladexActions.EnableDbmsOutput, null, new ParameterList());
        }

        public void DisableDbmsOutput()
        {
            Trace.WriteLine(@"Starting DisableDbmsOutput");

            ExecuteAction(GlobalState.ForMethod(nameof(DisableDbmsOutput)), ExecutionOptions.Current, FenladexActions.DisableDbmsOutput, null, new ParameterList());
        }

        /// <summary>
        /// The SQL*Loader control file of the application's export (the chunks of column 2 of the rows, joined in
        /// order); null when the action gives no rows.
        /// </summary>
        public string SqlLoaderExportCtl(GlobalState owner, ExecutionOptions executionOptions, string p_apn_code, string p_filename_prefix, RepositoryExportType p_export_type)
        {
            return SqlLoaderExport(owner, executionOptions, FenladexActions.SqlLoaderExportCtl, p_apn_code, p_filename_prefix, p_export_type, 2);
        }

        /// <summary>
        /// The SQL*Loader data file of the application's export (the chunks of column 4 of the rows, joined in order);
        /// null when the action gives no rows.
        /// </summary>
        public string SqlLoaderExportData(GlobalState owner, ExecutionOptions executionOptions, string p_apn_code, string p_filename_prefix, RepositoryExportType p_export_type)
        {
            return SqlLoaderExport(owner, executionOptions, FenladexActions.SqlLoaderExportData, p_apn_code, p_filename_prefix, p_export_type, 4);
        }

        private string SqlLoaderExport(GlobalState owner, ExecutionOptions executionOptions, string action, string p_apn_code, string p_filename_prefix, RepositoryExportType p_export_type, int textColumn)
        {
            // The filter numbers the server expects: Metadata 2, Seed 3, Translations 4, All 5; any other 0.
            int index;

            switch (p_export_type)
            {
                case RepositoryExportType.Metadata:
                    index = 2;
                    break;
                case RepositoryExportType.Seed:
                    index = 3;
                    break;
                case RepositoryExportType.Translations:
                    index = 4;
                    break;
                case RepositoryExportType.All:
                    index = 5;
                    break;
                default:
                    index = 0;
                    break;
            }

            var input = new ParameterList();
            input.Add(owner, executionOptions, new Parameter("p_apn_code", p_apn_code));
            input.Add(owner, executionOptions, new Parameter("p_filename_prefix", p_filename_prefix));
            input.Add(owner, executionOptions, new Parameter("p_desired_filter", index));

            return JoinRows(ExecuteActionTable(owner, executionOptions, action, null, input), textColumn, false);
        }

        /// <summary>
        /// Writes the application's views as spreadsheets into the directory on the server.
        /// </summary>
        public void XLSDump(string p_directory
        , string p_apn_code
        , string p_basename = @"output"
        , string p_sheet_name = @"Data"
        , int p_max_row_ctr = 5000000
        , int p_max_qry_time = 5
        , int p_max_viw_ctr = 5000000
        , string p_viw_name_regexp = @"^.*$"
        , string p_orig_system_group = null
        , bool p_include_exten_columns = false)
        {
            GlobalState owner = GlobalState.ForMethod(nameof(XLSDump));
            ExecutionOptions executionOptions = ExecutionOptions.Current;
            var input = new ParameterList();

            input.Add(owner, executionOptions, new Parameter("p_directory", p_directory));
            input.Add(owner, executionOptions, new Parameter("p_apn_code", p_apn_code));
            input.Add(owner, executionOptions, new Parameter("p_basename", p_basename));
            input.Add(owner, executionOptions, new Parameter("p_sheet_name", p_sheet_name));
            input.Add(owner, executionOptions, new Parameter("p_max_row_ctr", p_max_row_ctr));
            input.Add(owner, executionOptions, new Parameter("p_max_qry_time", p_max_qry_time));
            input.Add(owner, executionOptions, new Parameter("p_max_viw_ctr", p_max_viw_ctr));
            input.Add(owner, executionOptions, new Parameter("p_viw_name_regexp", p_viw_name_regexp));
            input.Add(owner, executionOptions, new Parameter("p_orig_system_group", p_orig_system_group));
            input.Add(owner, executionOptions, new Parameter("p_include_exten_columns", p_include_exten_columns));

            ExecuteAction(owner, executionOptions, FenladexActions.XLSDump, null, input);
        }

        /// <summary>
        /// The rows of a table of the application as XML (one line a row of the action); null when the action gives
        /// no rows.
        /// </summary>
        public string XMLDump(string apn_code, string tbe_code, string tbe_search, string skip_rows, string fetch_rows, string memo, bool setting_convert_to_ansi, bool show_hidden, string comment, bool decode_column_values, string triggers_active, string multi_schema, string table_naming_convention, string column_naming_convention, string files_mime_type)
        {
            GlobalState owner = GlobalState.ForMethod(nameof(XMLDump));
            ExecutionOptions executionOptions = ExecutionOptions.Current;
            var input = new ParameterList();

            input.Add(owner, executionOptions, new Parameter("p_apn_code", apn_code));
            input.Add(owner, executionOptions, new Parameter("p_tbe_code", tbe_code));
            input.Add(owner, executionOptions, new Parameter("p_tbe_search", tbe_search));
            input.Add(owner, executionOptions, new Parameter("p_skip_rows", skip_rows));
            input.Add(owner, executionOptions, new Parameter("p_fetch_rows", fetch_rows));
            input.Add(owner, executionOptions, new Parameter("p_memo", memo));
            input.Add(owner, executionOptions, new Parameter("p_setting_convert_to_ansi", setting_convert_to_ansi));
            input.Add(owner, executionOptions, new Parameter("p_show_hidden", show_hidden));
            input.Add(owner, executionOptions, new Parameter("p_comment", comment));
            input.Add(owner, executionOptions, new Parameter("p_decode_column_values", decode_column_values));
            input.Add(owner, executionOptions, new Parameter("p_triggers_active", triggers_active));
            input.Add(owner, executionOptions, new Parameter("p_multi_schema", multi_schema));
            input.Add(owner, executionOptions, new Parameter("p_table_naming_convention", table_naming_convention));
            input.Add(owner, executionOptions, new Parameter("p_column_naming_convention", column_naming_convention));
            input.Add(owner, executionOptions, new Parameter("p_files_mime_type", files_mime_type));

            return JoinRows(ExecuteActionTable(owner, executionOptions, FenladexActions.XMLDump, null, input), 0, true);
        }

        /// <summary>
        /// The glossary of the application in TBX (one line a row of the action); null when the action gives no rows.
        /// </summary>
        public string GlossaryExportTbx(string p_apn_code, string p_gsy_code)
        {
            GlobalState owner = GlobalState.ForMethod(nameof(GlossaryExportTbx));
            ExecutionOptions executionOptions = ExecutionOptions.Current;
            var input = new ParameterList();

            input.Add(owner, executionOptions, new Parameter("p_apn_code", p_apn_code));
            input.Add(owner, executionOptions, new Parameter("p_gsy_code", p_gsy_code));

            Trace.WriteLine(string.Format("{0}(p_apn_code=>{1}, p_gsy_code=>{2})", FenladexActions.GlossaryExport, p_apn_code, p_gsy_code));

            return JoinRows(ExecuteActionTable(owner, executionOptions, FenladexActions.GlossaryExport, null, input), 0, true);
        }

        /// <summary>
        /// Completes the application's repository: the flags say which kinds of objects are derived.
        /// </summary>
        public void AutoComplete
        (string p_apn_code
        , bool p_include_vet_flag
        , bool p_include_idx_fk_flag
        , bool p_include_idx_pk_flag
        , bool p_include_idx_orig_flag
        , bool p_include_viw_flag
        , bool p_include_rct_flag
        , bool p_include_tbe_lov_flag
        , bool p_include_viw_lov_flag
        , bool p_include_cln_flag
        , bool p_include_refcln_lbl_flag
        , bool p_include_viw_lbl_flag
        )
        {
            GlobalState owner = GlobalState.ForMethod(nameof(AutoComplete));
            ExecutionOptions executionOptions = ExecutionOptions.Current;
            var input = new ParameterList();

            input.Add(owner, executionOptions, new Parameter("p_apn_code", p_apn_code));
            input.Add(owner, executionOptions, new Parameter("p_include_vet_flag", p_include_vet_flag));
            input.Add(owner, executionOptions, new Parameter("p_include_idx_fk_flag", p_include_idx_fk_flag));
            input.Add(owner, executionOptions, new Parameter("p_include_idx_pk_flag", p_include_idx_pk_flag));
            input.Add(owner, executionOptions, new Parameter("p_include_idx_orig_flag", p_include_idx_orig_flag));
            input.Add(owner, executionOptions, new Parameter("p_include_viw_flag", p_include_viw_flag));
            input.Add(owner, executionOptions, new Parameter("p_include_rct_flag", p_include_rct_flag));
            input.Add(owner, executionOptions, new Parameter("p_include_tbe_lov_flag", p_include_tbe_lov_flag));
            input.Add(owner, executionOptions, new Parameter("p_include_viw_lov_flag", p_include_viw_lov_flag));
            input.Add(owner, executionOptions, new Parameter("p_include_cln_flag", p_include_cln_flag));
            input.Add(owner, executionOptions, new Parameter("p_include_refcln_lbl_flag", p_include_refcln_lbl_flag));
            input.Add(owner, executionOptions, new Parameter("p_include_viw_lbl_flag", p_include_viw_lbl_flag));

            ExecuteAction(owner, executionOptions, FenladexActions.AutoComplete, null, input);
        }

        /// <summary>
        /// The execution plan of the statement, a row a step; the columns are found by name (those of a plan table).
        /// </summary>
        public List<ExplainPlan> ExplainPlan(string sqlStatement)
        {
            GlobalState owner = GlobalState.ForMethod(nameof(ExplainPlan));
            ExecutionOptions executionOptions = ExecutionOptions.Current;
            var input = new ParameterList();

            input.Add(owner, executionOptions, new Parameter("p_sql_statement", sqlStatement));

            var rs = ExecuteActionTable(owner, executionOptions, FenladexActions.ExplainPlan, null, input);
            var list = new List<ExplainPlan>();

            if (rs?.Data != null)
            {
                foreach (ISparseArray row in rs.Data)
                {
                    list.Add(new ExplainPlan(
                        rs.GetFieldValueFromRow<decimal?>(owner, executionOptions, "id", row),
                        rs.GetFieldValueFromRow<decimal?>(owner, executionOptions, "parent_id", row),
                        rs.GetFieldValueFromRow<decimal?>(owner, executionOptions, "depth", row),
                        rs.GetFieldValueFromRow<string>(owner, executionOptions, "operation", row),
                        rs.GetFieldValueFromRow<string>(owner, executionOptions, "options", row),
                        rs.GetFieldValueFromRow<string>(owner, executionOptions, "object_owner", row),
                        rs.GetFieldValueFromRow<string>(owner, executionOptions, "object_name", row),
                        rs.GetFieldValueFromRow<string>(owner, executionOptions, "object_type", row),
                        rs.GetFieldValueFromRow<string>(owner, executionOptions, "optimizer", row),
                        rs.GetFieldValueFromRow<decimal?>(owner, executionOptions, "cost", row),
                        rs.GetFieldValueFromRow<decimal?>(owner, executionOptions, "cpu_cost", row),
                        rs.GetFieldValueFromRow<decimal?>(owner, executionOptions, "io_cost", row),
                        rs.GetFieldValueFromRow<decimal?>(owner, executionOptions, "cardinality", row),
                        rs.GetFieldValueFromRow<decimal?>(owner, executionOptions, "bytes", row)));
                }
            }

            return list;
        }

        /// <summary>
        /// The repository's find that the Studio's main window searches with: the results by weight, heaviest first.
        /// </summary>
        public List<FindResult> Find(string query)
        {
            GlobalState owner = GlobalState.ForMethod(nameof(Find));
            ExecutionOptions executionOptions = ExecutionOptions.Current;
            var input = new ParameterList();

            input.Add(owner, executionOptions, new Parameter("p_query", query));

            var rs = ExecuteActionTable(owner, executionOptions, FenladexActions.Find, null, input);
            var list = new List<FindResult>();

            if (rs?.Data != null)
            {
                foreach (ISparseArray row in rs.Data)
                {
                    list.Add(new FindResult(
                        rs.GetFieldValueFromRow<string>(owner, executionOptions, "serial", row),
                        rs.GetFieldValueFromRow<decimal?>(owner, executionOptions, "weight", row),
                        rs.GetFieldValueFromRow<string>(owner, executionOptions, "apn_code", row),
                        rs.GetFieldValueFromRow<string>(owner, executionOptions, "description", row),
                        rs.GetFieldValueFromRow<decimal?>(owner, executionOptions, "tbe_tab", row),
                        rs.GetFieldValueFromRow<string>(owner, executionOptions, "dsp_sht", row),
                        rs.GetFieldValueFromRow<byte[]>(owner, executionOptions, "url_to_navigate", row)));
                }

                list = list.OrderByDescending(x => x.Weight).ToList();
            }

            Trace.WriteLine(string.Format(@"...Find for {0} returned {1} results", query, list.Count));

            return list;
        }

        /// <summary>
        /// The thumbnail of the current user, through the general data action that the providers answer (its mime
        /// type, bytes and picture URL, see GeneralDataActionKeywords); false when no provider gives a row.
        /// </summary>
        public bool GetUserThumbnail(GlobalState owner, ExecutionOptions executionOptions, out string mimeType, out byte[] thumbnail, out string pictureUrl)
        {
            var rs = ExecuteActionTable(owner, executionOptions, "GetCurrentUserThumbnail", null, new ParameterList());

            if (rs?.Data == null || rs.Data.Count == 0)
            {
                mimeType = null;
                thumbnail = null;
                pictureUrl = null;
                return false;
            }

            ISparseArray row = rs.Data[0];
            mimeType = rs.GetFieldValueFromRow<string>(owner, executionOptions, GeneralDataActionKeywords.CURRENT_USER_THUMBNAIL_MIME_TYPE, row);
            thumbnail = rs.GetFieldValueFromRow<byte[]>(owner, executionOptions, GeneralDataActionKeywords.CURRENT_USER_THUMBNAIL_BYTES, row);
            pictureUrl = rs.GetFieldValueFromRow<string>(owner, executionOptions, GeneralDataActionKeywords.CURRENT_USER_THUMBNAIL_PICTURE_URL, row);
            return true;
        }

        /// <summary>
        /// Copies the application's repository (as it stood at the point in time, when given) to the target
        /// application: the include flags name the kinds of objects copied, by their parameter names.
        /// </summary>
        public void CopyApplication(string p_apn_code_source, string p_apn_code_target, DateTime? p_pit_date, IDictionary<string, bool> includeFlags)
        {
            GlobalState owner = GlobalState.ForMethod(nameof(CopyApplication));
            ExecutionOptions executionOptions = ExecutionOptions.Current;
            var input = new ParameterList();

            input.Add(owner, executionOptions, new Parameter("p_apn_code_source", p_apn_code_source));
            input.Add(owner, executionOptions, new Parameter("p_apn_code_target", p_apn_code_target));
            input.Add(owner, executionOptions, new Parameter("p_pit_date", p_pit_date));

            foreach (KeyValuePair<string, bool> includeFlag in includeFlags)
            {
                input.Add(owner, executionOptions, new Parameter(includeFlag.Key, includeFlag.Value));
            }

            Trace.WriteLine(string.Format(@"Starting CopyApplication from {0} to {1}...", p_apn_code_source, p_apn_code_target));

            ExecuteAction(owner, executionOptions, FenladexActions.CopyApplication, null, input);
        }

        /// <summary>
        /// The text of the given column of each row, joined in order (as lines, or directly); null without a result.
        /// </summary>
        private static string JoinRows(ResultSet resultSet, int column, bool asLines)
        {
            if (resultSet?.Data == null)
            {
                return null;
            }

            var sb = new StringBuilder();

            foreach (ISparseArray row in resultSet.Data)
            {
                var text = DataUtility.ConvertToString(row[column]);

                if (asLines)
                {
                    sb.AppendLine(text);
                }
                else
                {
                    sb.Append(text);
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Names the action that the session runs now, for the server's session monitoring.
        /// </summary>
        public void SetActionForLogging(string p_action)
        {
            GlobalState owner = GlobalState.ForMethod(nameof(SetActionForLogging));
            ExecutionOptions executionOptions = ExecutionOptions.Current;
            var parameters = new ParameterList();
            parameters.Add(owner, executionOptions, new Parameter("p_action", p_action));
            ExecuteAction(owner, executionOptions, FenladexActions.SetActionForLogging, null, parameters);
        }

        /// <summary>
        /// Names the action that the session runs now, for the server's session monitoring, under the caller's state.
        /// </summary>
        public void SetActionForLogging(GlobalState owner, ExecutionOptions executionOptions, string p_action)
        {
            var parameters = new ParameterList();
            parameters.Add(owner, executionOptions, new Parameter("p_action", p_action));
            ExecuteAction(owner, executionOptions, FenladexActions.SetActionForLogging, null, parameters);
        }

        /// <summary>
        /// Names the page (the document) that the session works on now, for the server's session monitoring.
        /// </summary>
        public void SetRequestedPageForLogging(GlobalState owner, ExecutionOptions executionOptions, string p_page)
        {
            var parameters = new ParameterList();
            parameters.Add(owner, executionOptions, new Parameter("p_page", p_page));
            ExecuteAction(owner, executionOptions, FenladexActions.SetRequestedPageForLogging, null, parameters);
        }
    }
}
