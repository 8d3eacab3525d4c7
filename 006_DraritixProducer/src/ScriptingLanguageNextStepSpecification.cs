/*
 * Carries a next-step value, an optional exit code, an optional error flag and the type of the
 * last statement. It turns that type into a localisation placeholder through a static lookup
 * table. All four values are set in the constructor and stay writable afterwards. The label is
 * looked up on each read, so changing LastStatementType changes the label returned.
 */
using System.Collections.Generic;

namespace Draritix.Producer;

/// <summary>
/// Specification of the next step of the DraritixScript.
/// </summary>
public class ScriptingLanguageNextStepSpecification
{
    /// <summary>
    /// Backing field for ScriptingLanguageNextStep; the property reads and writes it with no extra
    /// logic, just like an auto-property would.
    /// </summary>
    private ScriptingLanguageNextStep _scriptingLanguageNextStep;

    /// <summary>
    /// No argument is checked here, so exitCode and errorOccurred may stay null and any enum value
    /// is accepted as the last statement type.
    /// </summary>
    public ScriptingLanguageNextStepSpecification(ScriptingLanguageNextStep nextStep, int? exitCode, bool? errorOccurred, ScriptingLanguageStatementType lastStatementType)
    {
        ScriptingLanguageNextStep = nextStep;
        ExitCode                  = exitCode;
        ErrorOccurred             = errorOccurred;
        LastStatementType         = lastStatementType;
    }

    public ScriptingLanguageNextStep ScriptingLanguageNextStep
    {
        get { return _scriptingLanguageNextStep; }
        set { _scriptingLanguageNextStep = value; }
    }
        
    public int? ExitCode { get; set; }
    public bool? ErrorOccurred { get; set; }

    /// <summary>
    /// Type of last statement executed.
    /// </summary>
    public ScriptingLanguageStatementType LastStatementType { get; set; }

    /// <summary>
    /// Internationalized version of the last executed statement, if applicable.
    /// </summary>
    public string LastStatementTypeLabel
    {
        get
        {
            // A type missing from the table and a type mapped to null both give null, so callers
            // cannot tell the two cases apart. CheckSql, Preferences and Trace take the second
            // path.
            if (_LastStatementTypeMap.TryGetValue(LastStatementType, out var label))
            {
                return label;
            }

            return null;
        }
    }

    /// <summary>
    /// Each value is a "{res:...}" placeholder that the getter returns unchanged, leaving
    /// resolution to whoever displays it. The collection initializer adds entries one at a time, so
    /// listing a type twice would make the static initializer throw and leave the whole class
    /// unusable. A new statement type must be added here, or its label silently comes back as null.
    /// </summary>
    private static Dictionary<ScriptingLanguageStatementType, string> _LastStatementTypeMap = new Dictionary<ScriptingLanguageStatementType, string>
    {
        {ScriptingLanguageStatementType.CheckSql, null                           },
        {ScriptingLanguageStatementType.ColumnSpecification, "{res:fenladex_script_started_column_specification}"},
        {ScriptingLanguageStatementType.ConfigureLicense, "{res:fenladex_script_started_configure_license}"},
        {ScriptingLanguageStatementType.CreateDirectory, "{res:fenladex_script_started_create_directory}"},
        {ScriptingLanguageStatementType.DataCache, "{res:fenladex_script_started_data_cache}"},
        {ScriptingLanguageStatementType.DefineVariable, "{res:fenladex_script_started_define_variable_par1}"},
        {ScriptingLanguageStatementType.DeleteFiles, "{res:fenladex_script_started_delete_files}"},
        {ScriptingLanguageStatementType.Diagnostics, "{res:fenladex_script_started_diagnostics}"},
        {ScriptingLanguageStatementType.DiscoverDatabases, "{res:fenladex_script_started_discover_databases}"},
        {ScriptingLanguageStatementType.Error, "{res:fenladex_script_started_error}"},
        {ScriptingLanguageStatementType.ExecuteLastSql, "{res:fenladex_script_started_execute_last_sql}"},
        {ScriptingLanguageStatementType.Exit, "{res:fenladex_script_started_exit}"},
        {ScriptingLanguageStatementType.ExitUnhandled, "{res:fenladex_script_started_exit_unhandled}"},
        {ScriptingLanguageStatementType.ExportDocuments, "{res:fenladex_script_started_export_documents_par1}"},
        {ScriptingLanguageStatementType.ExportResults, "{res:fenladex_script_started_export_results_par1}"},
        {ScriptingLanguageStatementType.LoadLicense, "{res:fenladex_script_started_load_license}"},
        {ScriptingLanguageStatementType.LogOn, "{res:fenladex_script_started_log_on}"},
        {ScriptingLanguageStatementType.MoveFiles, "{res:fenladex_script_started_move_files}"},
        {ScriptingLanguageStatementType.None, "{res:fenladex_script_started_none}"},
        {ScriptingLanguageStatementType.OnError, "{res:fenladex_script_started_on_error}"},
        {ScriptingLanguageStatementType.OnErrorContinue, "{res:fenladex_script_started_on_error_continue}"},
        {ScriptingLanguageStatementType.OnErrorExit, "{res:fenladex_script_started_on_error_exit}"},
        {ScriptingLanguageStatementType.OnErrorIgnore, "{res:fenladex_script_started_on_error_ignore}"},
        {ScriptingLanguageStatementType.OnErrorDefault, "{res:fenladex_script_started_on_error_default}"},
        {ScriptingLanguageStatementType.OpenFile, "{res:fenladex_script_started_open_file}"},
        {ScriptingLanguageStatementType.OpenUrl, "{res:fenladex_script_started_open_url}"},
        {ScriptingLanguageStatementType.Preferences, null                        },
        {ScriptingLanguageStatementType.Remark, "{res:fenladex_script_started_remark}"},
        {ScriptingLanguageStatementType.RunOsCommand, "{res:fenladex_script_started_run_os_command}"},
        {ScriptingLanguageStatementType.ShowMessage, "{res:fenladex_script_started_show_message}"},
        {ScriptingLanguageStatementType.Trace, null                              },
        {ScriptingLanguageStatementType.UndefineVariable, "{res:fenladex_script_started_undefined_variable_par1}"},
        {ScriptingLanguageStatementType.Wait, "{res:fenladex_script_started_wait}"}
    };
}
