/*
 * Wraps Oracle PL/SQL procedures and anonymous blocks as typed C# calls on a shared data layer.
 * Each method fills a ParameterList with named values and passes it, with a procedure name or
 * block text, to one of three base helpers: ExecuteAction when nothing is read back,
 * ExecuteActionScalar for a single value, or ExecuteActionTable for rows. Row results arrive as a
 * List<object[]>. The export methods join one column of every row into a string, while Find,
 * ExplainPlan and FreeFieldSpecification first locate columns by name and then map each row into
 * an object. EnableDbmsOutput, GetAllOutput and DisableDbmsOutput are meant to be called in that
 * order around server output.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Text;
using Draritix.Data;

namespace Draritix.Producer.Data
{
    /// <summary>
    /// Server-call layer over ActionProceduresBase. It declares no fields of its own, so calls
    /// share no client-side state; any state they share lives in the database session, such as the
    /// client identifier, application info and the server output buffer.
    /// </summary>
    public class ActionProcedures : ActionProceduresBase
    {
        #region Constructor

        public ActionProcedures()
        {
        }

        #endregion

        /// <summary>
        /// Returns the session's client identifier from the USERENV context, not the database
        /// account name; when no identifier has been set on the session, sys_context yields null.
        /// </summary>
        public override string GetCurrentUserName()
        {
            var query = "begin :v_function_return := sys_context('USERENV', 'CLIENT_IDENTIFIER'); end;";

            var parameters = new ParameterList();

            var result = ExecuteActionScalar<string>(query, parameters);

            return result;
        }
        /// <summary>
        /// Reads the logon code through a server procedure that writes into the :v_function_return
        /// bind. No inputs are added, so the answer depends only on the current session.
        /// </summary>
        public virtual string GetCurrentUserLogonCode()
        {
            var query = "begin marga_misc.get_current_usr_login_code(:v_function_return); end;";

            var parameters = new ParameterList();

            var result = ExecuteActionScalar<string>(query, parameters);

            return result;
        }
        public string GetCurrentUserLanguage()
        {
            // Builds the language lookup from APEX session values, with fallbacks for calls made
            // outside APEX: the application id becomes 'notset', the user falls back to the
            // database user and the session to the USERENV session id.
            var query = "begin marga_misc.get_current_usr_language( nvl(v('APP_ID'), 'notset')\n                                    , nvl(v('APP_USER'), user)\n                                    , nvl(v('APP_SESSION'), sys_context('USERENV', 'SESSIONID'))\n                                    , :v_function_return\n                                    ); end;";
            var parameters = new ParameterList();

            var result = ExecuteActionScalar<string>(query, parameters);

            return result;
        }

        /// <summary>
        /// Asks the server to check the license for an action on a table. The result of
        /// ExecuteAction is discarded, so the method returns normally unless the call throws.
        /// </summary>
        public override void CheckLicense(string p_action, string p_table_name)
        {
            // The placeholders are positional, :1 and :2, while the list entries carry the
            // procedure's argument names; keep the Add order matching the placeholder order,
            // action first and table name second.
            var query = "begin marga_misc.check_license( p_action     => :1\n                 , p_table_name => :2\n                 ); end;";

            var parameters = new ParameterList();
            parameters.Add("p_action", p_action);
            parameters.Add("p_table_name", p_table_name);

            var actioned = ExecuteAction(query, parameters);
        }

        /// <summary>
        /// Runs the server-side logon checks, passing the caller's function, settings, connection
        /// and context together with workstation and address details. A trace line is written
        /// before the call and another after it; if the server call throws, the completion line is
        /// never written.
        /// </summary>
        public void ExecuteLogonChecks
          ( string function
          , string settings
          , string connection
          , string context
          , string p_gui_os_user
          , string p_gui_machine
          , string p_gui_module
          , string p_gui_action
          , string p_gui_ip_address_internal
          , string p_gui_ip_address_external
          )
        {
            // The call ends with a semicolon after the closing bracket before "end". Bind names must
            // match the parameter names added below.
            var query = "begin marga_api.execute_logon_checks\n( p_function => :p_function\n, p_settings => :p_settings\n, p_connection => :p_connection\n, p_context => :p_context\n, p_gui_os_user => :p_gui_os_user\n, p_gui_machine => :p_gui_machine\n, p_gui_module => :p_gui_module\n, p_gui_action => :p_gui_action\n, p_gui_ip_address_internal => :p_gui_ip_address_internal\n, p_gui_ip_address_external => :p_gui_ip_address_external\n); end;";

            // Traces the whole block text and the function name before any parameters are built,
            // so the trace records the attempt even when the call later fails.
            Trace.WriteLine
                (string.Format
                   (@"...ExecuteLogonChecks via server procedure {0} with function {1}"
                   , query
                   , function
                   )
                );

            var parameters = new ParameterList();

            parameters.Add("p_timestamp", DateTime.UtcNow);
            // Each of these entries matches one named bind in the block above, so renaming an
            // argument means changing both the block text and the Add call.
            parameters.Add("p_function", function);
            parameters.Add("p_settings", settings);
            parameters.Add("p_connection", connection);
            parameters.Add("p_context", context);
            parameters.Add("p_gui_os_user", p_gui_os_user);
            parameters.Add("p_gui_machine", p_gui_machine);
            parameters.Add("p_gui_module", p_gui_module);
            parameters.Add("p_gui_action", p_gui_action);
            parameters.Add("p_gui_ip_address_internal", p_gui_ip_address_internal);
            parameters.Add("p_gui_ip_address_external", p_gui_ip_address_external);

            var actioned = ExecuteAction(query, parameters);

            Trace.WriteLine("...ExecuteLogonChecks completed");
        }

        /// <summary>
        /// Measures two figures against test procedures: a throughput value from one large string
        /// fill, which is returned as a decimal, and the average time of a ping round trip, which
        /// is returned through latencyInMs. Any exception is rethrown unchanged.
        /// </summary>
        public decimal TestFillOutput(out double latencyInMs)
        {
            try
            {
                const int stringSizeInBytes = 100000;
                // Integer division turns the 100000 byte figure into 33333 characters, and the
                // remainder of 1 is dropped.
                int stringSizeInChars = stringSizeInBytes / 3;
                const int iterations = 100;

                Trace.WriteLine
                    (string.Format
                       (@"Starting BulkFill test: {0} iterations, each returning {1} bytes..."
                       , stringSizeInChars
                       , iterations
                       )
                    );

                // Warming up!

                var parameters = new ParameterList();

                parameters.Add("p_expected_length", stringSizeInChars);
                parameters.Add("p_iterations", iterations);

                // Warm-up call with the expected length and the iteration count. It runs before
                // the clock starts, so its cost is kept out of both measurements.
                var actioned = ExecuteAction("MARGA_ACTION_PROC.test_fill_string", parameters);

                parameters = new ParameterList();

                // The clock starts only after the warm-up call has finished and a fresh, empty
                // parameter list has been created.
                var before = DateTime.Now;

                // Only one call is timed, so its elapsed time is the time per call.
                var result = ExecuteActionScalar<string>("MARGA_ACTION_PROC.test_fill_string", "");

                var passedTime = DateTime.Now - before;
                // If the timed call finishes within the clock's resolution, this value is 0; the
                // division in the return statement then yields infinity, and Convert.ToDecimal
                // throws an OverflowException.
                var roundTripInMs = passedTime.TotalMilliseconds;

                // Test.

                Trace.WriteLine
                    (string.Format
                       (@"...testing {0} calls ping...", iterations)
                    );

                before = DateTime.Now;

                // The condition compares i before incrementing it, so the body runs for i = 0
                // through 99, which is exactly iterations times.
                for (int i = 0; i++ < iterations;)
                {
                    actioned = ExecuteAction("MARGA_ACTION_PROC.test_ping", "");
                }

                // Average ping time is the total elapsed milliseconds divided by the iteration
                // count; for example, 250 ms over 100 calls gives 2.5 ms. DateTime.Now has coarse
                // resolution, so very short totals are rounded noticeably.
                latencyInMs = (DateTime.Now - before).TotalMilliseconds / iterations;

                // The rate is characters returned by the single timed fill call divided by the
                // time of that call, then by 1000. Example: 33333 chars with a
                // 500 ms call gives 33333 / 500 / 1000 = about 0.067. The length
                // counts characters, not bytes, and a null result throws here.
                return Convert.ToDecimal((((String)result).Length / roundTripInMs) / 1000);
            }
            catch (System.Exception)
            {
                // A bare throw rethrows the original exception with its stack trace intact.
                throw;
            }
        }

        /// <summary>
        /// Returns the environment tag from the server as the site id. The block text is traced
        /// first, and no inputs are sent.
        /// </summary>
        public string GetSiteId()
        {
            const string query = "begin marga_misc.get_current_env_tag(:v_function_return); end;";

            Trace.WriteLine
                (string.Format
                   (@"...GetSiteId via server procedure {0}"
                   , query
                   )
                );

            var parameters = new ParameterList();

            var actioned = ExecuteActionScalar<string>(query, parameters);

            return actioned;
        }

        /// <summary>
        /// Downloads the content at a URL through a server procedure and returns it as raw bytes.
        /// The encoded-request switch is always sent as false, so callers cannot turn it on through
        /// this method.
        /// </summary>
        public override byte[] GetLobFromUrl(string url)
        {
            Trace.WriteLine
                (string.Format
                   (@"Starting GetLobFromUrl {0}..."
                   , url
                   )
                );

            var actionInput = new ParameterList();

            actionInput.Add("p_url", url);
            actionInput.Add("p_use_encoded_request", false);

            return ExecuteActionScalar<byte[]>("marga_misc.download_as_file", actionInput);
        }

        /// <summary>
        /// Drains the session's server output buffer into one string. The block calls
        /// dbms_output.get_line until it reports a nonzero status and appends each line plus a line
        /// feed (chr(10)), so buffered lines 'a' and 'b' come back as 'a', newline, 'b', newline.
        /// Reading consumes the lines, so a second call returns only output written since the
        /// first. The text accumulates in a varchar2(32767), which bounds how much output one call
        /// can return.
        /// </summary>
        public string GetAllOutput()
        {
            Trace.WriteLine(@"Starting GetAllOutput");

            var parameters = new ParameterList();

            var actioned = ExecuteActionScalar<string>("declare v_line varchar2(32767); v_status integer; v_lines varchar2(32767); begin loop dbms_output.get_line(v_line, v_status); exit when v_status <> 0; v_lines := v_lines || v_line || chr(10); end loop; :v_function_return := v_lines; end;"
                                                    , parameters
                                                    );

            return actioned;
        }

        /// <summary>
        /// Turns on server output buffering for the session. Call this before running the code
        /// whose output GetAllOutput should collect, because dbms_output discards lines written
        /// while output is disabled.
        /// </summary>
        public void EnableDbmsOutput()
        {
            Trace.WriteLine(@"Starting EnableDbmsOutput");

            var parameters = new ParameterList();

            var actioned = ExecuteAction("dbms_output.enable", parameters);
        }

        /// <summary>
        /// Turns server output off again, which also purges any lines still in the buffer; read
        /// them with GetAllOutput before calling this.
        /// </summary>
        public void DisableDbmsOutput()
        {
            Trace.WriteLine(@"Starting DisableDbmsOutput");

            var parameters = new ParameterList();

            var actioned = ExecuteAction("dbms_output.disable", parameters);
        }

        /// <summary>
        /// Copies an application from a source code to a target code through a server procedure.
        /// The nullable point-in-time date is passed through as given, and each boolean is sent
        /// under its own argument name, with no checks or defaults applied here. Nothing is read
        /// back.
        /// </summary>
        public void CopyApplication
        (string p_apn_code_source
        , string p_apn_code_target
        , DateTime? p_pit_date
        , bool p_incl_apn
        , bool p_incl_tbe
        , bool p_incl_tcn
        , bool p_incl_idx
        , bool p_incl_icn
        , bool p_incl_rct
        , bool p_incl_are
        , bool p_incl_viw_sc
        , bool p_incl_viw_hc
        , bool p_incl_vet
        , bool p_incl_vcn
        , bool p_incl_dst
        , bool p_incl_dmg
        , bool p_incl_drw
        , bool p_incl_mde
        , bool p_incl_mpr
        , bool p_incl_mve
        , bool p_incl_tln
        , bool p_incl_spe
        , bool p_incl_cde
        , bool p_incl_cve
        , bool p_incl_gsy
        , bool p_incl_gtm
        , bool p_incl_aur
        , bool p_incl_ale
        )
        {
            Trace.WriteLine(string.Format(@"Starting CopyApplication from {0} to {1}..."
            , p_apn_code_source
            , p_apn_code_target
                )
                );

            var actionInput = new ParameterList();

            actionInput.Add("p_apn_code_source", p_apn_code_source);
            actionInput.Add("p_apn_code_target", p_apn_code_target);
            actionInput.Add("p_pit_date", p_pit_date);
            actionInput.Add("p_incl_apn", p_incl_apn);
            actionInput.Add("p_incl_tbe", p_incl_tbe);
            actionInput.Add("p_incl_tcn", p_incl_tcn);
            actionInput.Add("p_incl_idx", p_incl_idx);
            actionInput.Add("p_incl_icn", p_incl_icn);
            actionInput.Add("p_incl_rct", p_incl_rct);
            actionInput.Add("p_incl_are", p_incl_are);
            actionInput.Add("p_incl_viw_sc", p_incl_viw_sc);
            actionInput.Add("p_incl_viw_hc", p_incl_viw_hc);
            actionInput.Add("p_incl_vet", p_incl_vet);
            actionInput.Add("p_incl_vcn", p_incl_vcn);
            actionInput.Add("p_incl_dst", p_incl_dst);
            actionInput.Add("p_incl_dmg", p_incl_dmg);
            actionInput.Add("p_incl_drw", p_incl_drw);
            actionInput.Add("p_incl_mde", p_incl_mde);
            actionInput.Add("p_incl_mpr", p_incl_mpr);
            actionInput.Add("p_incl_mve", p_incl_mve);
            actionInput.Add("p_incl_tln", p_incl_tln);
            actionInput.Add("p_incl_spe", p_incl_spe);
            actionInput.Add("p_incl_cde", p_incl_cde);
            actionInput.Add("p_incl_cve", p_incl_cve);
            actionInput.Add("p_incl_gsy", p_incl_gsy);
            actionInput.Add("p_incl_gtm", p_incl_gtm);
            actionInput.Add("p_incl_aur", p_incl_aur);
            actionInput.Add("p_incl_ale", p_incl_ale);

            var actioned = ExecuteAction("marga_repo_proc.copy_application", actionInput);
        }

        /// <summary>
        /// Fetches loader control text for one application and joins it into a single string. The
        /// export type becomes a numeric filter: Metadata sends 2, Seed 3, Translations 4 and All
        /// 5, and any other value sends 0. Each row contributes its third column (index 2) with no
        /// separator, so rows 'A' and 'B' give 'AB'. A null table result returns null, not an empty
        /// string.
        /// </summary>
        public string SqlLoaderExportCtl
        (string p_apn_code
        , string p_filename_prefix
        , RepositoryExportType p_export_type
        )
        {
            var input = new ParameterList();

            input.Add("p_apn_code", p_apn_code);
            input.Add("p_filename_prefix", p_filename_prefix);

            int index;

            switch (p_export_type)
            {
                case RepositoryExportType.Metadata:
                    {
                        index = 2;
                    }
                    break;
                case RepositoryExportType.Seed:
                    {
                        index = 3;
                    }
                    break;
                case RepositoryExportType.Translations:
                    {
                        index = 4;
                    }
                    break;
                case RepositoryExportType.All:
                    {
                        index = 5;
                    }
                    break;
                default:
                    {
                        index = 0;
                    }
                    break;
            }

            input.Add("p_desired_filter", index);

            var actioned = ExecuteActionTable("marga_repo_proc.exp_setup_for_sqlldr", input);

            // This check covers only the table wrapper; a non-null result with no rows produces an
            // empty string.
            if (actioned != null)
            {
                StringBuilder sb = new StringBuilder();

                // Result is cast to a list of object arrays, each array holding one row in the
                // column order the procedure returns.
                foreach (var x in (List<object[]>)actioned.Result)
                {
                    var str = DataUtility.ConvertToString(x[2]);

                    sb
                        .Append(str);
                }

                return sb.ToString();
            }

            return null;
        }

        /// <summary>
        /// Same shape and type-to-filter mapping as SqlLoaderExportCtl, but this calls the data
        /// export procedure and takes the fifth column (index 4) of each row, again joined with no
        /// separator.
        /// </summary>
        public string SqlLoaderExportData
        (string p_apn_code
        , string p_filename_prefix
        , RepositoryExportType p_export_type
        )
        {
            var input = new ParameterList();

            input.Add("p_apn_code", p_apn_code);
            input.Add("p_filename_prefix", p_filename_prefix);

            int index;

            switch (p_export_type)
            {
                case RepositoryExportType.Metadata:
                    {
                        index = 2;
                    }
                    break;
                case RepositoryExportType.Seed:
                    {
                        index = 3;
                    }
                    break;
                case RepositoryExportType.Translations:
                    {
                        index = 4;
                    }
                    break;
                case RepositoryExportType.All:
                    {
                        index = 5;
                    }
                    break;
                default:
                    {
                        index = 0;
                    }
                    break;
            }

            input.Add("p_desired_filter", index);

            var actioned = ExecuteActionTable("marga_repo_proc.exp_data_for_sqlldr", input);

            if (actioned != null)
            {
                StringBuilder sb = new StringBuilder();

                foreach (var x in (List<object[]>)actioned.Result)
                {
                    // Rows are concatenated exactly as returned, so any line breaks must already
                    // be part of the column values.
                    var str = DataUtility.ConvertToString(x[4]);

                    sb
                        .Append(str);
                }

                return sb.ToString();
            }

            return null;
        }

        /// <summary>
        /// Asks the server to produce a spreadsheet dump for an application, given a directory and
        /// naming values. All ten values are sent on every call, defaults included: basename
        /// 'output', sheet 'Data', the pattern '^.*$' that matches any view name, and a null system
        /// group. Nothing is read back.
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
            var input = new ParameterList();

            input.Add("p_directory", p_directory);
            input.Add("p_apn_code", p_apn_code);
            input.Add("p_basename", p_basename);
            input.Add("p_sheet_name", p_sheet_name);
            input.Add("p_max_row_ctr", p_max_row_ctr);
            input.Add("p_max_qry_time", p_max_qry_time);
            input.Add("p_max_viw_ctr", p_max_viw_ctr);
            input.Add("p_viw_name_regexp", p_viw_name_regexp);
            input.Add("p_orig_system_group", p_orig_system_group);
            input.Add("p_include_exten_columns", p_include_exten_columns);

            var actioned = ExecuteAction("marga_repo_proc.xls_dump", input);
        }


        /// <summary>
        /// Returns the XML text produced by the server select procedure. Every argument, defaults
        /// included, is sent by name; the default preamble is an XML declaration and the default
        /// date format is YYYYMMDDHH24MISS. Each row's first column is appended followed by a
        /// newline, so rows 'x' and 'y' produce 'x', newline, 'y', newline. A null table result
        /// returns null.
        /// </summary>
        public string XMLDump
        (
        string p_apn_code
        , string p_tbe_code
        , string p_qry_where_clause = null
        , string p_filter_aliases_up_re = @"."
        , string p_filter_tables_down_re = @"."
        , string p_role = null
        , int p_max_steps_down = 10
        , int p_max_steps_up = 10
        , string p_row_identification = @"Row"
        , int p_depth = 0
        , string p_preamble = @"<?xml version=""1.0"" encoding=""utf-8""?>"
        , string p_include_null_values_flag = @"N"
        , string p_date_format = @"YYYYMMDDHH24MISS"
        , string p_number_format = @""
        , string p_trim_values_flag = @"Y"
        )
        {
            StringBuilder sb = new StringBuilder();

            var input = new ParameterList();

            input.Add("p_apn_code", p_apn_code);
            input.Add("p_tbe_code", p_tbe_code);
            input.Add("p_qry_where_clause", p_qry_where_clause);
            input.Add("p_filter_aliases_up_re", p_filter_aliases_up_re);
            input.Add("p_filter_tables_down_re", p_filter_tables_down_re);
            input.Add("p_role", p_role);
            input.Add("p_max_steps_down", p_max_steps_down);
            input.Add("p_max_steps_up", p_max_steps_up);
            input.Add("p_row_identification", p_row_identification);
            input.Add("p_depth", p_depth);
            input.Add("p_preamble", p_preamble);
            input.Add("p_include_null_values_flag", p_include_null_values_flag);
            input.Add("p_date_format", p_date_format);
            input.Add("p_number_format", p_number_format);
            input.Add("p_trim_values_flag", p_trim_values_flag);

            var actioned = ExecuteActionTable("marga_repo_proc.xml_dump_select", input);

            if (actioned != null)
            {
                foreach (var x in (List<object[]>)actioned.Result)
                {
                    var str = DataUtility.ConvertToString(x[0]);

                    sb
                        .AppendLine(str);
                }

                return sb.ToString();
            }

            return null;
        }

        /// <summary>
        /// Exports a glossary as TBX text, taking the first column of each returned row and ending
        /// each with a newline. A header line is traced before the rows and then one trace line per
        /// row, so large exports produce a lot of trace output. A null table result returns null.
        /// </summary>
        public string GlossaryExportTbx
        (string p_apn_code
        , string p_gsy_code
        )
        {
            StringBuilder sb = new StringBuilder();

            var input = new ParameterList();

            input.Add("p_apn_code", p_apn_code);
            input.Add("p_gsy_code", p_gsy_code);

            var actioned = ExecuteActionTable("MARGA_TRANSLATE_PROC.tbx_export", input);

            if (actioned != null)
            {
                Trace.WriteLine
                    (string.Format(
                       "marga_repo_proc.exp_tbx_for_memory(p_apn_code=>{0}, p_gsy_code=>{1})"
                       , p_apn_code
                       , p_gsy_code)
                    );

                foreach (var x in (List<object[]>)actioned.Result)
                {
                    var str = DataUtility.ConvertToString(x[0]);

                    Trace.WriteLine
                        (string.Format(
                           "...parsing line {0}"
                           , str)
                        );

                    sb
                        .AppendLine(str);
                }

                return sb.ToString();
            }

            return null;
        }

        /// <summary>
        /// Runs the server completion procedure for one application, sending each of the eleven
        /// include flags under its own argument name. Nothing is read back.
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
            var actionInput = new ParameterList();

            actionInput.Add("p_apn_code", p_apn_code);
            actionInput.Add("p_include_vet_flag", p_include_vet_flag);
            actionInput.Add("p_include_idx_fk_flag", p_include_idx_fk_flag);
            actionInput.Add("p_include_idx_pk_flag", p_include_idx_pk_flag);
            actionInput.Add("p_include_idx_orig_flag", p_include_idx_orig_flag);
            actionInput.Add("p_include_viw_flag", p_include_viw_flag);
            actionInput.Add("p_include_rct_flag", p_include_rct_flag);
            actionInput.Add("p_include_tbe_lov_flag", p_include_tbe_lov_flag);
            actionInput.Add("p_include_viw_lov_flag", p_include_viw_lov_flag);
            actionInput.Add("p_include_cln_flag", p_include_cln_flag);
            actionInput.Add("p_include_refcln_lbl_flag", p_include_refcln_lbl_flag);
            actionInput.Add("p_include_viw_lbl_flag", p_include_viw_lbl_flag);

            var actioned = ExecuteAction("marga_repo_proc.complete", actionInput);
        }

        /// <summary>
        /// Sets the action field of the current database session through dbms_application_info,
        /// where session monitoring views can read it.
        /// </summary>
        public void SetActionForLogging(string p_action)
        {
            var input = new ParameterList();

            input.Add("p_action", p_action);

            var actioned = ExecuteAction("dbms_application_info.set_action", input);
        }

        /// <summary>
        /// Stores the page in the session's client info field through
        /// dbms_application_info.set_client_info, overwriting any client info set earlier in the
        /// same session.
        /// </summary>
        public void SetRequestedPageForLogging(string p_page)
        {
            var input = new ParameterList();

            input.Add("p_page", p_page);

            var actioned = ExecuteAction("dbms_application_info.set_client_info", input);
        }

        /// <summary>
        /// Runs the server search and maps each row to a FindResult, sorted by weight with the
        /// heaviest result first. A null table result gives an empty list, and the result count is
        /// traced in either case.
        /// </summary>
        public virtual List<FindResult> Find(string query)
        {
            var input = new ParameterList();

            input.Add("p_query", query);

            var rs = ExecuteActionTable("Draritix.FIND_ACTION.find", input);

            // Each column position starts at a fixed default, serial at 0 through description at
            // 6. The loop below replaces a default with the position of any returned column whose
            // name matches, so the same columns in another order still map correctly.
            var serial_index = 0;
            var apn_code_index = 1;
            var tbe_tab_index = 2;
            var dsp_sht_index = 3;
            var weight_index = 4;
            var url_to_navigate_index = 5;
            var description_index = 6;

            List<FindResult> list = new List<FindResult>();

            if (rs != null)
            {
                int fieldIndex = 0;

                // Column names are compared after ToLower, so 'SERIAL' and 'Serial' both match;
                // columns with other names are ignored.
                while (fieldIndex < rs.Fields.Count)
                {
                    var fieldName = rs.Fields[fieldIndex].Name.ToLower();

                    switch (fieldName)
                    {
                        case "serial":
                            serial_index = fieldIndex;
                            break;
                        case "apn_code":
                            apn_code_index = fieldIndex;
                            break;
                        case "tbe_tab":
                            tbe_tab_index = fieldIndex;
                            break;
                        case "dsp_sht":
                            dsp_sht_index = fieldIndex;
                            break;
                        case "weight":
                            weight_index = fieldIndex;
                            break;
                        case "url_to_navigate":
                            url_to_navigate_index = fieldIndex;
                            break;
                        case "description":
                            description_index = fieldIndex;
                            break;
                    }

                    ++fieldIndex;
                }

                if (serial_index == -1 ||
                    apn_code_index == -1 ||
                    tbe_tab_index == -1 ||
                    dsp_sht_index == -1 ||
                    weight_index == -1 ||
                    url_to_navigate_index == -1 ||
                    description_index == -1)
                {
                    throw new Exception(string.Format(DataContext.Current.Translations.fenladex_cannot_find_all_fields_in_query
                                                      , @"Draritix.FIND_ACTION.find"));
                }

                // The FindResult arguments follow a different order from the index declarations:
                // serial, weight, apn_code, description, tbe_tab, dsp_sht, then url_to_navigate as
                // bytes.
                foreach (Object[] row in (List<object[]>)rs.Result)
                {
                    list.Add(new FindResult(DataUtility.ConvertToString(row[serial_index])
                                            , DataUtility.ConvertToDecimal(row[weight_index])
                                            , DataUtility.ConvertToString(row[apn_code_index])
                                            , DataUtility.ConvertToString(row[description_index])
                                            , DataUtility.ConvertToDecimal(row[tbe_tab_index])
                                            , DataUtility.ConvertToString(row[dsp_sht_index])
                                            , DataUtility.ConvertToByteArr(row[url_to_navigate_index])
                                 )
                    );
                }

                // OrderByDescending is a stable sort, so results with equal weight keep the order
                // in which the server returned them.
                list = list.OrderByDescending(x => x.Weight).ToList();
            }

            Trace.WriteLine
                (string.Format
                   (@"...Find for {0} returned {1} results"
                   , query
                   , list.Count
                   )
                );

            return list;
        }

        /// <summary>
        /// Writes one log entry by calling a level-specific server procedure, whose name is the
        /// base name plus a suffix. For example, Warning selects insert_in_logging_wrn and Info
        /// selects insert_in_logging_inf, while Debug and any level without its own case fall
        /// through to _dbg. The level chooses the procedure but is not sent as a parameter.
        /// </summary>
        public override void InsertInLogging
        (LoggingLevel level
        , string p_line
        , string p_appl_user
        , string p_message_code
        , string p_gui_context
        , string p_gui_os_user
        , string p_gui_machine
        , string p_gui_module
        , string p_gui_action
        , string p_sql_statement
        , string p_parameters
        , string p_ref_table
        , string p_ref_key
        , DateTime? p_time
        , String p_stack
        , string p_gui_ip_address_internal
        , string p_gui_ip_address_external
        , string p_window_title
        , int? p_partition
        , bool? p_shown_to_user
        , string p_last_nk
        , string p_site_id
        )
        {
            var query = "Draritix.INSERT_IN_LOGGING.insert_in_logging";

            switch (level)
            {
                case LoggingLevel.Failure:
                    {
                        query += "_emr";
                    }
                    break;
                case LoggingLevel.Failure:
                    {
                        query += "_alt";
                    }
                    break;
                case LoggingLevel.Error:
                    {
                        query += "_err";
                    }
                    break;
                case LoggingLevel.Warning:
                    {
                        query += "_wrn";
                    }
                    break;
                case LoggingLevel.Info:
                    {
                        query += "_inf";
                    }
                    break;
                case LoggingLevel.Debug:
                default:
                    {
                        query += "_dbg";
                    }
                    break;
            }

            // Each entry is built as a Parameter object carrying the argument name it belongs to,
            // and entries are added in an order that differs from the method signature. The
            // nullable time, partition and shown-to-user values are passed as they are.
            var input = new ParameterList();

            input.Add(new Parameter("p_line", p_line));
            input.Add(new Parameter("p_site_id", p_site_id));
            input.Add(new Parameter("p_appl_user", p_appl_user));
            input.Add(new Parameter("p_message_code", p_message_code));
            input.Add(new Parameter("p_gui_context", p_gui_context));
            input.Add(new Parameter("p_gui_os_user", p_gui_os_user));
            input.Add(new Parameter("p_gui_machine", p_gui_machine));
            input.Add(new Parameter("p_gui_module", p_gui_module));
            input.Add(new Parameter("p_gui_action", p_gui_action));
            input.Add(new Parameter("p_sql_statement", p_sql_statement));
            input.Add(new Parameter("p_last_nk", p_last_nk));
            input.Add(new Parameter("p_ref_table", p_ref_table));
            input.Add(new Parameter("p_ref_key", p_ref_key));
            input.Add(new Parameter("p_time", p_time));
            input.Add(new Parameter("p_stack", p_stack));
            input.Add(new Parameter("p_parameters", p_parameters));
            input.Add(new Parameter("p_gui_ip_address_internal", p_gui_ip_address_internal));
            input.Add(new Parameter("p_gui_ip_address_external", p_gui_ip_address_external));
            input.Add(new Parameter("p_window_title", p_window_title));
            input.Add(new Parameter("p_partition", p_partition));
            input.Add(new Parameter("p_shown_to_user", p_shown_to_user));

            // The result is discarded, so the method reports nothing unless ExecuteAction throws.
            var rs = ExecuteAction(query, input);
        }

        /// <summary>
        /// Returns the plan lines the server reports for a SQL statement, one ExplainPlan per row
        /// in server order with no sorting. As in Find, each index starts at a fixed default, id at
        /// 0 through time at 13, and moves to wherever a column with the matching lowercased name
        /// appears; the alias index follows a column named 'alias'. A null table result gives an
        /// empty list.
        /// </summary>
        public List<ExplainPlan> ExplainPlan(string sqlStatement)
        {
            var input = new ParameterList();

            input.Add("p_sql_statement", sqlStatement);

            var rs = ExecuteActionTable("Draritix.EXPLAIN_PLAN_ACTION.explain_plan", input);

            var id_index = 0;
            var level_index = 1;
            var wait_time_index = 2;
            var operation_index = 3;
            var options_index = 4;
            var object_type_index = 5;
            var object_owner_index = 6;
            var object_name_index = 7;
            var object_alias_index = 8;
            var optimizer_index = 9;
            var cost_index = 10;
            var cardinality_index = 11;
            var cpu_cost_index = 12;
            var time_index = 13;

            List<ExplainPlan> list = new List<ExplainPlan>();

            if (rs != null)
            {
                int fieldIndex = 0;

                while (fieldIndex < rs.Fields.Count)
                {
                    var fieldName = rs.Fields[fieldIndex].Name.ToLower();

                    switch (fieldName)
                    {
                        case "id":
                            id_index = fieldIndex;
                            break;
                        case "level":
                            level_index = fieldIndex;
                            break;
                        case "description":
                            wait_time_index = fieldIndex;
                            break;
                        case "operation":
                            operation_index = fieldIndex;
                            break;
                        case "options":
                            options_index = fieldIndex;
                            break;
                        case "object_type":
                            object_type_index = fieldIndex;
                            break;
                        case "object_owner":
                            object_owner_index = fieldIndex;
                            break;
                        case "object_name":
                            object_name_index = fieldIndex;
                            break;
                        case "alias":
                            object_alias_index = fieldIndex;
                            break;
                        case "optimizer":
                            optimizer_index = fieldIndex;
                            break;
                        case "cost":
                            cost_index = fieldIndex;
                            break;
                        case "cardinality":
                            cardinality_index = fieldIndex;
                            break;
                        case "cpu_cost":
                            cpu_cost_index = fieldIndex;
                            break;
                        case "time":
                            time_index = fieldIndex;
                            break;
                    }

                    ++fieldIndex;
                }

                if (id_index == -1 ||
                    level_index == -1 ||
                    wait_time_index == -1 ||
                    operation_index == -1 ||
                    options_index == -1 ||
                    object_type_index == -1 ||
                    object_owner_index == -1 ||
                    object_name_index == -1 ||
                    object_alias_index == -1 ||
                    optimizer_index == -1 ||
                    cost_index == -1 ||
                    cardinality_index == -1 ||
                    cpu_cost_index == -1 ||
                    time_index == -1)
                {
                    throw new Exception(
                        string.Format(
                            DataContext.
                                  Current.
                                  Translations.
                                  fenladex_cannot_find_all_fields_in_query
                            , @"Draritix.EXPLAIN_PLAN_ACTION.explain_plan"
                        )
                    );
                }

                foreach (Object[] row in (List<object[]>)rs.Result)
                {
                    // Numeric plan columns are converted with ConvertToDecimal and text columns
                    // with ConvertToString, in the argument order the ExplainPlan constructor
                    // expects.
                    list.Add
                        (
                            new ExplainPlan
                                (
                                DataUtility.ConvertToDecimal(row[id_index])
                                , DataUtility.ConvertToDecimal(row[level_index])
                                , DataUtility.ConvertToDecimal(row[wait_time_index])
                                , DataUtility.ConvertToString(row[operation_index])
                                , DataUtility.ConvertToString(row[options_index])
                                , DataUtility.ConvertToString(row[object_type_index])
                                , DataUtility.ConvertToString(row[object_owner_index])
                                , DataUtility.ConvertToString(row[object_name_index])
                                , DataUtility.ConvertToString(row[object_alias_index])
                                , DataUtility.ConvertToDecimal(row[optimizer_index])
                                , DataUtility.ConvertToDecimal(row[cost_index])
                                , DataUtility.ConvertToDecimal(row[cardinality_index])
                                , DataUtility.ConvertToDecimal(row[cpu_cost_index])
                                , DataUtility.ConvertToDecimal(row[time_index])
                                )
                        );
                }
            }

            return list;
        }

        /// <summary>
        /// Fetches the free field specification for one view column and builds a FreeField from the
        /// first returned row. As in Find, the indexes default to 0 through 10 and are replaced by
        /// name matches. The individual abbreviation flag is matched under the shorter name
        /// 'freeflexfield_ffx_multi_individ_abbr_flag'. A null table result returns null.
        /// </summary>
        public FreeField FreeFieldSpecification
        (string p_apn_prefix
        , string p_viw_code
        , string p_vcn_name
        , string p_column_type
        )
        {
            ParameterList input = new ParameterList();

            input.Add("p_apn_prefix", p_apn_prefix);
            input.Add("p_viw_code", p_viw_code);
            input.Add("p_vcn_name", p_vcn_name);
            input.Add("p_column_type", p_column_type);

            var output = ExecuteActionTable("marga_ui.get_column_free_field_spec", input);

            var freeFlexField_ffx_is_free_index = 0;
            var freeFlexField_ffx_free_code_index = 1;
            var freeFlexField_ffx_free_flex_code_index = 2;
            var freeFlexField_ffx_is_multi_value_index = 3;
            var freeFlexField_ffx_multi_col_length_index = 4;
            var freeFlexField_ffx_multi_column_width_index = 5;
            var freeFlexField_ffx_multi_total_col_width_index = 6;
            var freeFlexField_ffx_multi_total_col_count_index = 7;
            var freeFlexField_ffx_multi_individual_abbr_flag_index = 8;
            var freeFlexField_ffx_multi_abbr_separator_index = 9;
            var freeFlexField_ffx_multi_abbr_length_index = 10;

            if (output != null)
            {
                int fieldIndex = 0;

                while (fieldIndex < output.Fields.Count)
                {
                    var fieldName = output.Fields[fieldIndex].Name.ToLower();

                    switch (fieldName)
                    {
                        case "freeflexfield_ffx_is_free":
                            freeFlexField_ffx_is_free_index = fieldIndex;
                            break;
                        case "freeflexfield_ffx_free_code":
                            freeFlexField_ffx_free_code_index = fieldIndex;
                            break;
                        case "freeflexfield_ffx_free_flex_code":
                            freeFlexField_ffx_free_flex_code_index = fieldIndex;
                            break;
                        case "freeflexfield_ffx_is_multi_value":
                            freeFlexField_ffx_is_multi_value_index = fieldIndex;
                            break;
                        case "freeflexfield_ffx_multi_col_length":
                            freeFlexField_ffx_multi_col_length_index = fieldIndex;
                            break;
                        case "freeflexfield_ffx_multi_column_width":
                            freeFlexField_ffx_multi_column_width_index = fieldIndex;
                            break;
                        case "freeflexfield_ffx_multi_total_col_width":
                            freeFlexField_ffx_multi_total_col_width_index = fieldIndex;
                            break;
                        case "freeflexfield_ffx_multi_total_col_count":
                            freeFlexField_ffx_multi_total_col_count_index = fieldIndex;
                            break;
                        case "freeflexfield_ffx_multi_individ_abbr_flag":
                            freeFlexField_ffx_multi_individual_abbr_flag_index = fieldIndex;
                            break;
                        case "freeflexfield_ffx_multi_abbr_separator":
                            freeFlexField_ffx_multi_abbr_separator_index = fieldIndex;
                            break;
                        case "freeflexfield_ffx_multi_abbr_length":
                            freeFlexField_ffx_multi_abbr_length_index = fieldIndex;
                            break;
                    }

                    ++fieldIndex;
                }

                if (freeFlexField_ffx_is_free_index == -1 ||
                    freeFlexField_ffx_free_code_index == -1 ||
                    freeFlexField_ffx_free_flex_code_index == -1 ||
                    freeFlexField_ffx_is_multi_value_index == -1 ||
                    freeFlexField_ffx_multi_col_length_index == -1 ||
                    freeFlexField_ffx_multi_column_width_index == -1 ||
                    freeFlexField_ffx_multi_total_col_width_index == -1 ||
                    freeFlexField_ffx_multi_total_col_count_index == -1 ||
                    freeFlexField_ffx_multi_individual_abbr_flag_index == -1 ||
                    freeFlexField_ffx_multi_abbr_separator_index == -1 ||
                    freeFlexField_ffx_multi_abbr_length_index == -1)
                {
                    throw new Exception(string.Format(DataContext.
                                                            Current.
                                                            Translations.
                                                            fenladex_cannot_find_all_fields_in_query
                                                      , @"marga_ui.get_column_free_field_spec")
                                       );
                }

                // Only the first row is used and any further rows are ignored; a result with no
                // rows throws when indexing [0].
                var row = ((List<object[]>)output.Result)[0];

                // Flags are converted with ConvertToBoolean, sizes and counts with ConvertToInt32,
                // and the codes and the separator with ConvertToString, in the order the FreeField
                // constructor takes them.
                return new FreeField
                    (DataUtility.ConvertToBoolean(row[freeFlexField_ffx_is_free_index])
                    , DataUtility.ConvertToString(row[freeFlexField_ffx_free_code_index])
                    , DataUtility.ConvertToString(row[freeFlexField_ffx_free_flex_code_index])
                    , DataUtility.ConvertToBoolean(row[freeFlexField_ffx_is_multi_value_index])
                    , DataUtility.ConvertToInt32(row[freeFlexField_ffx_multi_col_length_index])
                    , DataUtility.ConvertToInt32(row[freeFlexField_ffx_multi_column_width_index])
                    , DataUtility.ConvertToInt32(row[freeFlexField_ffx_multi_total_col_width_index])
                    , DataUtility.ConvertToInt32(row[freeFlexField_ffx_multi_total_col_count_index])
                    , DataUtility.ConvertToBoolean(row[freeFlexField_ffx_multi_individual_abbr_flag_index])
                    , DataUtility.ConvertToString(row[freeFlexField_ffx_multi_abbr_separator_index])
                    , DataUtility.ConvertToInt32(row[freeFlexField_ffx_multi_abbr_length_index])
                    );
            }

            return null;
        }
    }
}
