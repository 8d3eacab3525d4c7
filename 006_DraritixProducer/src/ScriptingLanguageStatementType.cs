/*
 * Lists script statement kinds, including OnError and four OnError variants. None is declared in
 * the middle of the list, so its value is 21 and the default value is ShowMessage, not None.
 */
namespace Draritix.Producer;

public enum ScriptingLanguageStatementType
{
    ShowMessage,
    DiscoverDatabases,
    ColumnSpecification,
    ConfigureLicense,
    CreateDirectory,
    DataCache,
    DefineVariable,
    DeleteFiles,
    Diagnostics,
    ExecuteLastSql,
    Exit,
    ExitUnhandled,
    ExportDocuments,
    ExportResults,
    Preferences,
    Remark,
    UndefineVariable,
    Wait,
    OpenUrl,
    OpenFile,
    MoveFiles,
    None,
    OnError,
    LogOn,
    LoadLicense,
    OnErrorExit,
    OnErrorContinue,
    OnErrorIgnore,
    OnErrorDefault,
    Error,
    RunOsCommand,
    CheckSql,
    Trace
}
