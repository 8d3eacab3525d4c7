/*
 * Runs the client-side "local" statements of the Draritix scripting language and writes query
 * results to files. ProcessClientSideStatement trims the statement and asks DraritixScriptParser
 * whether it is local. If so, it parses it and dispatches on the parsed statement type. Each
 * branch evaluates its expressions against the current result set, fires a start event through
 * TraceStart, checks function access and then acts, and returns a
 * ScriptingLanguageNextStepSpecification that tells the caller how to go on. Result exports go
 * through Export, which checks the target and picks a writer per format, and written files are
 * registered through TraceEndSuccess. The one shared instance holds a single piece of state, the
 * error behaviour set by "local on error".
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Threading;
using ICSharpCode.SharpZipLib.Zip;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Core;
using Draritix.Producer.Base;
using Draritix.Producer.Data;
using Draritix.Producer.DraritixScriptLanguage;
using Draritix.Sql.V1;
using Newtonsoft.Json;

using File=System.IO.File;
using DataContext = Draritix.Producer.Data.DataContext;

// ReSharper disable AccessToStaticMemberViaDerivedType, PossibleMultipleEnumeration

namespace Draritix.Producer;

/// <summary>
/// Only one process-wide instance exists, reached through Current, because the constructor is
/// private. The static template strings and LOCAL_TEMPLATES describe statement syntax for users.
/// The only instance state is the error behaviour chosen by the latest on error statement.
/// </summary>
public class LocalQueryProcessor
{
  /// <summary>
  /// Backing field for Current; it stays null until the first read of Current creates the instance,
  /// and it is never reset afterwards.
  /// </summary>
  private static LocalQueryProcessor _localQueryProcessor;

  /// <summary>
  /// Lock object used only by the Current getter to serialise creation of the single instance.
  /// </summary>
  private static readonly object _processObject = new ();

  /// <summary>
  /// Last behaviour chosen by a "local on error" statement. It is null until such a statement has
  /// run on this instance, and it stays in place across later calls until another on error
  /// statement replaces it.
  /// </summary>
  private ScriptingLanguageNextStepSpecification _onErrorBehavior;

  /// <summary>
  /// Expected-token name that BuildFragmentErrorMessage looks for in a syntax error when deciding
  /// whether to append the quoting hint.
  /// </summary>
  private const string Quoted = "quoted";

  #region Templates

  /// <summary>
  /// Syntax pattern for result export. Parentheses hold alternatives split by "|", square brackets
  /// hold optional parts and angle brackets hold placeholders. Like every template here it ends
  /// with two line breaks, and the whole string, line breaks included, is used as a key in
  /// LOCAL_TEMPLATES.
  /// </summary>
  public static string LOCAL_EXPORT_RESULTS_STMT_TEMPLATE =
    $"local export results (as \"<FILENAME-WITH-PATH>\"|using filename column <COLUMN-NAME>) format (xlsx|csv|tsv|txt|html|rtf|docx|xps|sql|pdf|json|ndjson|jsondataset|xml|sqlselect|sqlcreatetable) [split on <COLUMN-NAME>] [tablename \"<TABLE-NAME-FOR-SQL>\"] [columns <COLUMN1>[,<COLUMN2]*] [(exclude|include|include technical) headers] [fieldseparator \"<FIELD-SEPARATOR-TEXT\"] [recordseparator \"<RECORD-SEPARATOR-TEXT>\"] [quotingcharacter \"<QUOTING-TEXT>\"] [escapedquotingcharacter \"<ESCAPED-QUOTING-TEXT>\"] [(include|exclude) sql] [limit <NUMBER> rows] [when contains at least <NUMBER> rows] [((remove|keep) field separator in content)|replace field separator in content by \"<REPLACEMENT-TEXT>\"] [((remove|keep) record separator in content)|replace record separator in content by \"<REPLACEMENT-TEXT>\"]" +
    Environment.NewLine +
    Environment.NewLine;

  /// <summary>
  /// Pattern for writing the contents of a BLOB column to files. File names are either numbered
  /// automatically or read from a column, and the actions list takes the names handled in the
  /// export documents branch.
  /// </summary>
  public static string LOCAL_EXPORT_DOCUMENTS_STMT_TEMPLATE =
    $"local export documents in <COLUMN-NAME> to \"<DIRECTORY>\" filename (automatic|column <COLUMN-NAME>) [actions <ACTION1>[,<ACTION2]*]" +
    Environment.NewLine +
    Environment.NewLine;

  /// <summary>
  /// Pattern for pausing. The seconds value is an expression that the wait branch converts to an
  /// integer, with one second as the fallback when conversion gives null.
  /// </summary>
  public static string LOCAL_WAIT_STMT_TEMPLATE =
    $"local wait <SECONDS>" +
    Environment.NewLine +
    Environment.NewLine;

  /// <summary>
  /// Pattern for choosing the error behaviour; the on error branch maps the exit variants to exit
  /// codes 0 for success, 1 for warning and 2 for failure.
  /// </summary>
  public static string LOCAL_ON_ERROR_STMT_TEMPLATE =
    $"local on error (default|continue|ignore|exit (success|failure|warning))" +
    Environment.NewLine +
    Environment.NewLine;

  /// <summary>
  /// Pattern for setting a scripting variable; the quoted value is evaluated as an expression
  /// before it is stored under the name.
  /// </summary>
  public static string LOCAL_DEFINE_STMT_TEMPLATE =
    $"local define <VARIABLE-NAME> \"<VARIABLE-VALUE>\"" +
    Environment.NewLine +
    Environment.NewLine;

  /// <summary>
  /// Pattern for removing a scripting variable by name; nothing is evaluated.
  /// </summary>
  public static string LOCAL_UNDEFINE_STMT_TEMPLATE =
    $"local undefine <VARIABLE-NAME>" +
    Environment.NewLine +
    Environment.NewLine;

  /// <summary>
  /// Pattern for column display defaults. "clear" removes the entry; otherwise a heading and an
  /// optional width are stored, with the width measured in characters or pixels depending on the
  /// user interface.
  /// </summary>
  public static string LOCAL_COLUMN_HEADER_STMT_TEMPLATE =
    $"local column <COLUMN-NAME> (clear|heading \"<HEADING>\"( width <WIDTH>))" +
    Environment.NewLine +
    Environment.NewLine;

  /// <summary>
  /// Pattern for creating a directory from an evaluated expression.
  /// </summary>
  public static string LOCAL_CREATE_DIRECTORY_STMT_TEMPLATE =
    $"local create directory \"<DIRECTORY>\"" +
    Environment.NewLine +
    Environment.NewLine;

  /// <summary>
  /// Pattern for moving files; source and target specifications are both evaluated before the move.
  /// </summary>
  public static string LOCAL_MOVE_FILES_STMT_TEMPLATE =
    $"local move files \"<SPECIFICATION>\" to \"<SPECIFICATION>\"" +
    Environment.NewLine +
    Environment.NewLine;

  public static string LOCAL_DELETE_FILES_STMT_TEMPLATE =
    $"local delete files \"<SPECIFICATION>\"" +
    Environment.NewLine +
    Environment.NewLine;

  /// <summary>
  /// Pattern for opening a file with the evaluated file name.
  /// </summary>
  public static string LOCAL_OPEN_FILE_STMT_TEMPLATE =
    $"local open file \"<FILENAME-WITH-PATH>\"" +
    Environment.NewLine +
    Environment.NewLine;

  public static string LOCAL_SHOW_MESSAGE_STMT_TEMPLATE =
    $"local show message \"<MESSAGE>\"" +
    Environment.NewLine +
    Environment.NewLine;

  /// <summary>
  /// Pattern for checking SQL syntax without running the statement.
  /// </summary>
  public static string LOCAL_CHECK_SQL_STMT_TEMPLATE =
    $"local check sql \"<SQL>\"" +
    Environment.NewLine +
    Environment.NewLine;

  public static string LOCAL_OPEN_URL_STMT_TEMPLATE =
    $"local open url \"<URL>\"" +
    Environment.NewLine +
    Environment.NewLine;

  /// <summary>
  /// Pattern for running an operating system command. Command, arguments, working directory and the
  /// optional maximum duration in milliseconds are all evaluated as expressions.
  /// </summary>
  public static string LOCAL_HOST_STMT_TEMPLATE =
    $"local host \"<OS-COMMAND>\" \"<OS-COMMAND-ARGUMENTS>\" \"<WORKING-DIRECTORY>\" [\"<MAX-DURATION-MS>\"]" +
    Environment.NewLine +
    Environment.NewLine;

  public static string LOCAL_REMARK_STMT_TEMPLATE =
    $"local remark <TEXT>" +
    Environment.NewLine +
    Environment.NewLine;

  /// <summary>
  /// Pattern for running the last server statement again through the caller's execution delegate.
  /// </summary>
  public static string LOCAL_EXECUTE_LAST_SQL_TEMPLATE =
    $"local execute last sql" +
    Environment.NewLine +
    Environment.NewLine;

  public static string LOCAL_CONFIGURE_LICENSE_STMT_TEMPLATE =
    $"local configure license" +
    Environment.NewLine +
    Environment.NewLine;

  public static string LOCAL_LOAD_LICENSE_STMT_TEMPLATE =
    $"local load license \"<FILENAME>\"" +
    Environment.NewLine +
    Environment.NewLine;

  public static string LOCAL_DIAGNOSTICS_STMT_TEMPLATE =
    $"local diagnostics" +
    Environment.NewLine +
    Environment.NewLine;

  public static string LOCAL_DATA_CACHE_STMT_TEMPLATE =
    $"local data cache" +
    Environment.NewLine +
    Environment.NewLine;

  /// <summary>
  /// Pattern for connecting to a database. The connection name is optional and "silent" is passed
  /// on to the connection check.
  /// </summary>
  public static string LOCAL_LOG_ON_STMT_TEMPLATE =
    $"local log on [connection \"<DATABASENAME>\"] [silent]" +
    Environment.NewLine +
    Environment.NewLine;

  public static string LOCAL_DISCOVER_CONNECTIONS_STMT_TEMPLATE =
    $"local discover connections" +
    Environment.NewLine +
    Environment.NewLine;

  public static string LOCAL_PREFERENCES_STMT_TEMPLATE =
    $"local preferences" +
    Environment.NewLine +
    Environment.NewLine;

  /// <summary>
  /// Pattern for ending the script; the optional exit code is an expression converted to an
  /// integer.
  /// </summary>
  public static string LOCAL_EXIT_STMT_TEMPLATE =
    $"local exit [<EXITCODE>]" +
    Environment.NewLine +
    Environment.NewLine;

  /// <summary>
  /// Maps each syntax template to its translated tip. It is built when the type's static fields are
  /// initialised, in declaration order, so the template fields above must stay declared before it.
  /// Otherwise their values would still be null when used as keys, and Dictionary throws on a null
  /// key. The tip texts are read from DataContext.Current.Translations once, at that moment, and
  /// are not refreshed afterwards.
  /// </summary>
  public static Dictionary<string, string> LOCAL_TEMPLATES = new ()
                                                             {
                                                               {
                                                                 LOCAL_EXPORT_RESULTS_STMT_TEMPLATE,
                                                                 DataContext.Current.Translations.fenladex_export_results_stmt_tip
                                                               },
                                                               {
                                                                 LOCAL_EXPORT_DOCUMENTS_STMT_TEMPLATE,
                                                                 DataContext.Current.Translations.fenladex_export_documents_stmt_tip
                                                               },
                                                               {
                                                                 LOCAL_WAIT_STMT_TEMPLATE,
                                                                 DataContext.Current.Translations.fenladex_wait_stmt_tip
                                                               },
                                                               {
                                                                 LOCAL_ON_ERROR_STMT_TEMPLATE,
                                                                 DataContext.Current.Translations.fenladex_on_error_stmt_tip
                                                               },
                                                               {
                                                                 LOCAL_DEFINE_STMT_TEMPLATE,
                                                                 DataContext.Current.Translations.fenladex_define_stmt_tip
                                                               },
                                                               {
                                                                 LOCAL_UNDEFINE_STMT_TEMPLATE,
                                                                 DataContext.Current.Translations.fenladex_undefine_stmt_tip
                                                               },
                                                               {
                                                                 LOCAL_COLUMN_HEADER_STMT_TEMPLATE,
                                                                 DataContext.Current.Translations.fenladex_column_header_stmt_tip
                                                               },
                                                               {
                                                                 LOCAL_CREATE_DIRECTORY_STMT_TEMPLATE,
                                                                 DataContext.Current.Translations.fenladex_create_directory_stmt_tip
                                                               },
                                                               {
                                                                 LOCAL_MOVE_FILES_STMT_TEMPLATE,
                                                                 DataContext.Current.Translations.fenladex_move_files_stmt_tip
                                                               },
                                                               {
                                                                 LOCAL_DELETE_FILES_STMT_TEMPLATE,
                                                                 DataContext.Current.Translations.fenladex_delete_files_stmt_tip
                                                               },
                                                               {
                                                                 LOCAL_OPEN_FILE_STMT_TEMPLATE,
                                                                 DataContext.Current.Translations.fenladex_open_file_stmt_tip
                                                               },
                                                               {
                                                                 LOCAL_SHOW_MESSAGE_STMT_TEMPLATE,
                                                                 DataContext.Current.Translations.fenladex_show_message_stmt_tip
                                                               },
                                                               {
                                                                 LOCAL_CHECK_SQL_STMT_TEMPLATE,
                                                                 DataContext.Current.Translations.fenladex_check_sql_stmt_tip
                                                               },
                                                               {
                                                                 LOCAL_OPEN_URL_STMT_TEMPLATE,
                                                                 DataContext.Current.Translations.fenladex_open_url_stmt_tip
                                                               },
                                                               {
                                                                 LOCAL_HOST_STMT_TEMPLATE,
                                                                 DataContext.Current.Translations.fenladex_host_stmt_tip
                                                               },
                                                               {
                                                                 LOCAL_REMARK_STMT_TEMPLATE,
                                                                 DataContext.Current.Translations.fenladex_remark_stmt_tip
                                                               },
                                                               {
                                                                 LOCAL_EXECUTE_LAST_SQL_TEMPLATE,
                                                                 DataContext.Current.Translations.fenladex_execute_last_sql_tip
                                                               },
                                                               {
                                                                 LOCAL_CONFIGURE_LICENSE_STMT_TEMPLATE,
                                                                 DataContext.Current.Translations.fenladex_configure_license_stmt_tip
                                                               },
                                                               {
                                                                 LOCAL_LOAD_LICENSE_STMT_TEMPLATE,
                                                                 DataContext.Current.Translations.fenladex_load_license_stmt_tip
                                                               },
                                                               {
                                                                 LOCAL_DIAGNOSTICS_STMT_TEMPLATE,
                                                                 DataContext.Current.Translations.fenladex_diagnostics_stmt_tip
                                                               },
                                                               {
                                                                 LOCAL_DATA_CACHE_STMT_TEMPLATE,
                                                                 DataContext.Current.Translations.fenladex_data_cache_stmt_tip
                                                               },
                                                               {
                                                                 LOCAL_LOG_ON_STMT_TEMPLATE,
                                                                 DataContext.Current.Translations.fenladex_log_on_stmt_tip
                                                               },
                                                               {
                                                                 LOCAL_DISCOVER_CONNECTIONS_STMT_TEMPLATE,
                                                                 DataContext.Current.Translations.fenladex_discover_connections_stmt_tip
                                                               },
                                                               {
                                                                 LOCAL_PREFERENCES_STMT_TEMPLATE,
                                                                 DataContext.Current.Translations.fenladex_preferences_stmt_tip
                                                               },
                                                               {
                                                                 LOCAL_EXIT_STMT_TEMPLATE,
                                                                 DataContext.Current.Translations.fenladex_exit_stmt_tip
                                                               }
                                                             };

  #endregion

  /// <summary>
  /// Private so that the only instance comes from Current.
  /// </summary>
  private LocalQueryProcessor()
  {
  }

  /// <summary>
  /// Returns the shared instance and creates it on first use. It checks, takes the lock and checks
  /// again, so two threads arriving together still end up sharing one instance.
  /// </summary>
  public static LocalQueryProcessor Current
  {
    get
    {
      // Fast path: once the instance exists, later reads return it without taking the lock.
      if (_localQueryProcessor == null)
      {
        lock (_processObject)
        {
          // Checked again inside the lock because another thread may have created the instance
          // while this one was waiting.
          if (_localQueryProcessor == null)
          {
            _localQueryProcessor = new LocalQueryProcessor();
          }
        }
      }

      return _localQueryProcessor;
    }
  }

  /// <summary>
  /// Error behaviour from the latest "local on error" statement. Only this class can set it, in the
  /// on error branch of ProcessClientSideStatement, and it is null before any such statement.
  /// </summary>
  public ScriptingLanguageNextStepSpecification OnErrorBehavior
  {
    get => _onErrorBehavior;
    private set => _onErrorBehavior = value;
  }

  public string InteractivePrompt => "DRARITIX> ";

  /// <summary>
  /// Prompt for continuation lines; "{0}" is a composite-format placeholder that the caller fills
  /// in, for example giving "2&gt; " when formatted with 2.
  /// </summary>
  public string InteractivePromptNextLines => "{0}> ";

  /// <summary>
  /// Announces the start of a local statement by firing a StartExecuteDraritixScript event through
  /// the connection manager. The action name is the statement type's name and the diagnostic code
  /// comes from the table below. The remaining arguments fill the event context; every branch here
  /// passes null for container, provider and table and uses the natural key for the statement's
  /// main value, such as a file name or variable name.
  /// </summary>
  private void TraceStart(
    GlobalState owner,
    ExecutionOptions executionOptions,
    ScriptingLanguageNextStepSpecification nextStepSpecification,
    string containerAlias,
    string wrapperProviderName,
    string tableName,
    string naturalKey)
  {
    // Event context for listeners; ActionName is the enum member name, for example "ExportResults"
    // for a result export.
    var context =
      new EventContext
      {
        ActionName = $"{nextStepSpecification.LastStatementType}",
        NaturalKey = naturalKey,
        DataContainerAlias = containerAlias,
        ProviderName = wrapperProviderName,
        TableName = tableName
      };

    // Each listed statement type has its own fixed diagnostic code. Any value not listed falls
    // through to the discard case and gets the last code.
    var diagnosticCode =
      nextStepSpecification.LastStatementType switch
      {
        ScriptingLanguageStatementType.ColumnSpecification => "itgenqtl121",
        ScriptingLanguageStatementType.ConfigureLicense => "itgenqtl122",
        ScriptingLanguageStatementType.CreateDirectory => "itgenqtl123",
        ScriptingLanguageStatementType.DataCache => "itgenqtl124",
        ScriptingLanguageStatementType.DefineVariable => "itgenqtl126",
        ScriptingLanguageStatementType.DeleteFiles => "itgenqtl127",
        ScriptingLanguageStatementType.Diagnostics => "itgenqtl128",
        ScriptingLanguageStatementType.DiscoverDatabases => "itgenqtl129",
        ScriptingLanguageStatementType.Error => "itgenqtl292",
        ScriptingLanguageStatementType.ExecuteLastSql => "itgenqtl136",
        ScriptingLanguageStatementType.Exit => "itgenqtl137",
        ScriptingLanguageStatementType.ExitUnhandled => "itgenqtl138",
        ScriptingLanguageStatementType.ExportDocuments => "itgenqtl139",
        ScriptingLanguageStatementType.ExportResults => "itgenqtl140",
        ScriptingLanguageStatementType.LoadLicense => "itgenqtl145",
        ScriptingLanguageStatementType.LogOn => "itgenqtl147",
        ScriptingLanguageStatementType.MoveFiles => "itgenqtl149",
        ScriptingLanguageStatementType.None => "itgenqtl150",
        ScriptingLanguageStatementType.OnError => "itgenqtl151",
        ScriptingLanguageStatementType.OnErrorContinue => "itgenqtl152",
        ScriptingLanguageStatementType.OnErrorExit => "itgenqtl153",
        ScriptingLanguageStatementType.OnErrorIgnore => "itgenqtl154",
        ScriptingLanguageStatementType.OnErrorDefault => "itgenqtl166",
        ScriptingLanguageStatementType.OpenFile => "itgenqtl155",
        ScriptingLanguageStatementType.OpenUrl => "itgenqtl156",
        ScriptingLanguageStatementType.Preferences => "itgenqtl158",
        ScriptingLanguageStatementType.Remark => "itgenqtl159",
        ScriptingLanguageStatementType.RunOsCommand => "itgenqtl160",
        ScriptingLanguageStatementType.ShowMessage => "itgenqtl162",
        ScriptingLanguageStatementType.CheckSql => "itgenqtl308",
        ScriptingLanguageStatementType.Trace => "itgentsm007",
        ScriptingLanguageStatementType.UndefineVariable => "itgenqtl164",
        ScriptingLanguageStatementType.Wait => "itgenqtl165",
        _ => "itgenqtl103"
      };

    // The event also carries the step specification itself, so listeners see the statement type
    // and the planned continuation together with the context.
    DataContext
      .Current
      .GetConnectionManager(owner, executionOptions)
      .FireEvent(
        owner,
        executionOptions,
        diagnosticCode,
        EventType.StartExecuteDraritixScript,
        context,
        nextStepSpecification);
  }

  internal static string BuildFragmentErrorMessage(
    DraritixScriptSyntaxError specificError,
    string lineColumnTemplate,
    string expectedTemplate,
    string hint)
  {
    // FormatSafe fills the template with line and column, in that order, so the template's first
    // placeholder is the line.
    var line =
      StringifyFormat.FormatSafe(
        lineColumnTemplate,
        specificError.Line,
        specificError.Column);

    // The fragment is shown as it was given, so the user sees the text around the error point.
    var culpritCodeFragment = specificError.Fragment;

    string parserMessageToUser;

    // Without expected tokens the parser's own message is used. Otherwise expectedTemplate gets
    // the expected tokens joined with ", " and the offending text; tokens "quoted" and "number"
    // give "quoted, number".
    if (specificError.ExpectedTokens.Count == 0)
    {
      parserMessageToUser = specificError.Message;
    }
    else
    {
      parserMessageToUser =
        StringifyFormat.FormatSafe(
          expectedTemplate,
          string.Join(", ", specificError.ExpectedTokens),
          specificError.OffendingText);
    }

    // The quoting hint is added when the offending text itself contains a double quote, or when a
    // quoted value was expected and the surrounding fragment contains one; in both cases a double
    // quote sits near the error.
    var quotingNear =
      specificError.OffendingText.Contains('"')
      || (specificError.ExpectedTokens.Contains(Quoted) && specificError.Fragment.Contains('"'));

    if (quotingNear)
    {
      parserMessageToUser =
        parserMessageToUser
        + " "
        + hint;
    }

    return
      line
      + Environment.NewLine
      + Environment.NewLine
      + culpritCodeFragment
      + Environment.NewLine
      + Environment.NewLine
      + parserMessageToUser;
  }

  /// <summary>
  /// Turns a parser failure into a ValidationException. An unknown statement gets a short message
  /// that names the whole original statement, under its own diagnostic code. Every other problem
  /// kind gets the positioned, fragment-based message from BuildFragmentErrorMessage together with
  /// a translated hint.
  /// </summary>
  private static Exception BuildScriptSyntaxErrorException(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string statement,
    DraritixScriptSyntaxError specificError)
  {
    if (specificError.Kind == DraritixScriptProblemKind.UnknownStatement)
    {
      return
        new ValidationException(
          owner,
          executionOptions,
          "itgenqtl010",
          StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_qt_invalid_local_stmt_par1, statement));
    }

    // The three translated texts supply the position template, the expected-token template and the
    // quoting hint used by BuildFragmentErrorMessage.
    var messageForUser =
      BuildFragmentErrorMessage(
        specificError,
        DataContext.Current.Translations.fenladex_qtl283_user_message_par2,
        DataContext.Current.Translations.fenladex_qtl283_expected_par2,
        DataContext.Current.Translations.fenladex_qtl283_quoting);

    // Every problem kind other than an unknown statement shares this one diagnostic code; the text
    // tells the cases apart.
    return
      new ValidationException(
        owner,
        executionOptions,
        "itgenqtl283",
        messageForUser,
        DataContext.Current.Translations.fenladex_qtl283_hint);
  }

  /// <summary>
  /// Runs the same parser test that ProcessClientSideStatement uses, but on the statement as
  /// passed, without the whitespace trimming applied there.
  /// </summary>
  public bool IsLocalStatement(string statement) => DraritixScriptParser.IsLocalStatement(statement);

  /// <summary>
  ///   Execute an ADO.NET SQL command.
  /// </summary>
  /// <param name="owner">Security context.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="notifier">The progress notifier in the setting where this Local Query Processor is invoked.</param>
  /// <param name="statement">The SQL statement to execute.</param>
  /// <param name="resultsGrid">The control where the results of the statement execution are to be shown.</param>
  /// <param name="resultSet">The result set of the last-executed query if any.</param>
  /// <param name="scriptingFieldDisplayDefaults">Default properties for the headers of result set columns.<</param>
  /// <param name="fetchMoreRows">Action to call in orde to fetch more result rows.</param>
  /// <param name="executeStatement">Action to call in order to execute regular SQL statements.</param>
  /// <param name="lastServerStatementExecutedWithoutExpansion">The SQL statement before expansion.</param>
  /// <param name="lastServerStatementExecuted">The last SQL statement executed with current bindings.</param>
  /// <param name="bindVariables">The bind variables (string, int, decimal, boolean).</param>
  /// <param name="showResultsInGrid">Should the results be shown in a grid at the end? Each call could overwrite the results of the previous one otherwise.</param>
  /// <param name="showStatistics">Should the statistics of the last executed SQL statement be shown at the end?</param>
  /// <param name="memorizeStatisticsInSqlHistory">Should the statistics of the last executed SQL statement be saved in the history?</param>
  /// <param name="allowPaging">Allow paging results for local, fetching more rows.</param>
  /// <param name="nextStepSpecification">The next step specification to be executed after this one.</param>
  /// <returns><c>true</c> when this is a client-side statement; otherwise <c>false</c>.</returns>
  public bool ProcessClientSideStatement(
    GlobalState owner,
    ExecutionOptions executionOptions,
    IProgressNotifier notifier,
    string statement,
    object resultsGrid,
    ResultSet resultSet,
    ExportSettingColumns scriptingFieldDisplayDefaults,
    Action<GlobalState, ExecutionOptions, long> fetchMoreRows,
    Action<GlobalState, ExecutionOptions, IProgressNotifier, string, ParameterList, bool, bool, bool, bool> executeStatement,
    string lastServerStatementExecutedWithoutExpansion,
    string lastServerStatementExecuted,
    ParameterList bindVariables,
    bool showResultsInGrid,
    bool showStatistics,
    bool memorizeStatisticsInSqlHistory,
    bool allowPaging,
    out ScriptingLanguageNextStepSpecification nextStepSpecification)
  {
    // Everything runs inside one try, so any failure from validation, parsing or a branch leaves
    // through the catch below with context added.
    try
    {
      // A null statement is an error here, unlike a non-local statement, which simply returns
      // false.
      if (statement == null)
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgenqtl048",
          "The statement has not been provided.");
      }

      ScriptingLanguageNextStepSpecification stepSpecification;

      // Every branch evaluates expressions and checks access through this utility core, so
      // processing stops before parsing when it has not been set up.
      var scriptingUtilityCore =
        UtilityBaseCore.Current;

      if (scriptingUtilityCore == null)
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgenqtl265",
          "Utility not initialized.");
      }

      // Recognition, parsing and the plain "exit" comparison all use the trimmed text, while error
      // messages and the exception data keep the original statement.
      var adjustedStatement =
        statement.TrimAllWhitespaces();

      // Statements not recognised as local skip the whole switch and go on to the plain "exit"
      // check and the non-local fallback below.
      if (DraritixScriptParser.IsLocalStatement(adjustedStatement))
      {
        // A statement can be recognised as local and still fail to parse. That failure becomes a
        // ValidationException with position and hint, or with the unknown-statement message.
        if (!DraritixScriptParser.TryParse(adjustedStatement, out var outterScriptingStatement, out var scriptSyntaxError))
        {
          throw
            BuildScriptSyntaxErrorException(
              owner,
              executionOptions,
              statement,
              scriptSyntaxError);
        }

        // Every case follows the same order: evaluate the statement's expressions against
        // resultSet, build the step specification, fire the start event through TraceStart, check
        // access, then act. Expressions are evaluated and the start event is fired before access
        // is checked. Each case except the exit statement returns
        // ScriptingLanguageNextStep.Unspecified, so the caller goes on normally.
        switch (outterScriptingStatement)
        {
          // Connects to the named database and stores the credentials in the credentials cache for
          // the active database's data containers. An absent connection name or user name
          // evaluates an empty string.
          case LogOnStatement logOnStatement:
          {
            var databaseRaw =
              scriptingUtilityCore.EvaluateScriptingExpression(
                owner,
                executionOptions,
                logOnStatement.ConnectionNameUnexpanded ?? string.Empty,
                resultSet);

            var userRaw =
              scriptingUtilityCore.EvaluateScriptingExpression(
                owner,
                executionOptions,
                logOnStatement.UserNameUnexpanded ?? string.Empty,
                resultSet);

            // ReSharper disable once UnusedVariable
            if (!string.IsNullOrEmpty(logOnStatement.PasswordUnexpanded))
            {
              // A password written as plain text in the statement is refused with an error, so a
              // password can only reach the connection in encrypted form.
              throw new DraritixSqlException(
                owner,
                executionOptions,
                "itgenqtl091",
                DataContext.Current.Translations.fenladex_qtl091_user_message,
                DataContext.Current.Translations.fenladex_qtl091_hint);
            }

            var passwordRaw =
              scriptingUtilityCore.EvaluateScriptingExpression(
                owner,
                executionOptions,
                logOnStatement.PasswordUnexpanded ?? string.Empty,
                resultSet);

            // The encrypted password is itself an expression; its evaluated value is decrypted and
            // then used as the connection password.
            if (!string.IsNullOrEmpty(logOnStatement.EncryptedPasswordUnexpanded))
            {
              var encryptedPassword =
                scriptingUtilityCore.EvaluateScriptingExpression(
                  owner,
                  executionOptions,
                  logOnStatement.EncryptedPasswordUnexpanded,
                  resultSet);

              passwordRaw =
                SecurityUtility.DecryptPasswordStrongKeyBase64(
                  owner,
                  executionOptions,
                  encryptedPassword);
            }

            // Explicit credentials are built only when the statement names a user, a password or
            // an encrypted password. With none of them, CheckConnection receives an empty
            // container.
            bool overrideCredentialsExplicitly =
              logOnStatement.UserNameUnexpanded != null
              || logOnStatement.PasswordUnexpanded != null
              || logOnStatement.EncryptedPasswordUnexpanded != null;

            // The natural key of the start event is the evaluated database name.
            stepSpecification = new ScriptingLanguageNextStepSpecification(ScriptingLanguageNextStep.Unspecified, null, false, ScriptingLanguageStatementType.LogOn);

            TraceStart(
              owner,
              executionOptions,
              stepSpecification,
              null,
              null,
              null,
              databaseRaw);

            scriptingUtilityCore.CheckBasicFunctionAccess(owner, executionOptions, "fenladex_connect");
            scriptingUtilityCore.CheckBasicFunctionAccess(owner, executionOptions, "fenladex_local_stmt_log_on");

            // Starts empty and gets at most one entry below, added under a null data container
            // alias.
            var credentialsContainer = new CredentialsContainer();

            if (overrideCredentialsExplicitly)
            {
              var newCredentials =
                new Credentials(
                  owner,
                  executionOptions,
                  userRaw,
                  passwordRaw,
                  null);

              credentialsContainer.Add(
                owner,
                executionOptions,
                null,
                newCredentials);
            }

            // The connection is opened before anything is saved, so the keychain update below
            // works on whatever database is active after this call.
            scriptingUtilityCore.CheckConnection(
              owner,
              executionOptions,
              true,
              logOnStatement.Silent,
              databaseRaw,
              credentialsContainer);

            // The database active after connecting decides what is stored; when there is none,
            // only a trace line is written.
            var dsn =
              DataContext
                .Current
                .GetConnectionManager(owner, executionOptions)
                .GetActiveDatabase(owner, executionOptions);

            if (dsn != null)
            {
              const bool onlyAllDataContainersMandatory = false;

              // Provider attributes of the active database supply the per-container overrides
              // copied into the credentials below.
              var relevantProviderAttributes =
                ProviderAttributesHelper.GetLogOnProviderAttributesFromDatabase(
                  owner,
                  executionOptions,
                  null,
                  DataContext.Current.GetConnectionManager(owner, executionOptions),
                  dsn,
                  onlyAllDataContainersMandatory,
                  out var _);

              // Tracks whether the container held any entry, so that an empty container is
              // reported by a trace line after the loop.
              bool credentialsContainerProcessed = false;

              foreach (var (dataContainerAlias, credentials) in credentialsContainer)
              {
                credentialsContainerProcessed = true;

                // Entries are matched to the database's data containers by alias. An entry whose
                // alias matches none is traced as a warning and not stored.
                var dataContainer =
                  dsn.DataContainers.FirstOrDefault(c => c.Alias == dataContainerAlias);

                if (dataContainer != null)
                {
                  // Only attributes of this data container whose display level is not Hide are
                  // copied into the credentials.
                  var relevantOverrides =
                    relevantProviderAttributes
                      .Where(c => c.DataContainer == dataContainer)
                      .Where(c => c.ValueDisplaySecurityLevel != ProviderAttributeValueDisplaySecurityLevel.Hide)
                      .ToList();

                  // Sorts by the category's log-on group order (0 when there is no category), then
                  // by display order, then by code. Two attributes in the same group with display
                  // orders 2 and 1 come out as 1 then 2.
                  relevantOverrides.Sort(
                    (
                      c,
                      d) =>
                    {
                      var result1 =
                        (c.Category?.LogOnGroupOrder ?? 0).CompareTo(d.Category?.LogOnGroupOrder ?? 0);

                      if (result1 != 0)
                      {
                        return result1;
                      }

                      var result2 =
                        c.DisplayOrder.CompareTo(d.DisplayOrder);

                      if (result2 != 0)
                      {
                        return result2;
                      }

                      return string.Compare(c.Code, d.Code);
                    });

                  // Created when missing so the overrides below always have a collection to go
                  // into.
                  if (credentials.ProviderAttributeSettings == null)
                  {
                    credentials.ProviderAttributeSettings =
                      new ConnectionStringAttributes(
                        owner,
                        executionOptions);
                  }

                  // AddOrReplace is keyed by attribute code, so a code already present in the
                  // credentials takes the provider value. The last argument is true whenever the
                  // display level is anything but its zero value.
                  foreach (var relevantOverride in relevantOverrides)
                  {
                    credentials.ProviderAttributeSettings.AddOrReplace(
                      owner,
                      executionOptions,
                      relevantOverride.Code,
                      relevantOverride.Value,
                      relevantOverride.ValueSource,
                      $"{relevantOverride.Value} Local query processor.",
                      relevantOverride.ValueDisplaySecurityLevel != 0);
                  }

                  credentials.ProviderName = dataContainer.ProviderName;

                  // For containers of type SerializableCredentialsDataContainer the credentials
                  // keep the DataContainerId they already had. For any other container the id
                  // comes from the active provider for the alias and becomes null when no provider
                  // is found.
                  if (dataContainer is not SerializableCredentialsDataContainer)
                  {
                    // ReSharper disable once AccessToDisposedClosure
                    // ReSharper disable once PossibleNullReferenceException
                    credentials.DataContainerId =
                      DataContext
                        .Current
                        .GetConnectionManager(owner, executionOptions)
                        .GetActiveProviderByConnectionAlias(
                          owner,
                          executionOptions,
                          dataContainer.Alias,
                          true)
                        ?.DataContainerId;
                  }

                  // ReSharper disable once TooWideLocalVariableScope
                  UserSettings
                    .GetCredentialsCache(
                      owner,
                      executionOptions)
                    .MaintainDataContainerCredentials(
                      owner,
                      executionOptions,
                      dsn.Parent.Name,
                      dsn.Name,
                      dataContainer.Alias,
                      credentials,
                      true);
                }
                else
                {
                  DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Strange, the alias '{dataContainerAlias}' has no associated data container.",
                    "itgenqtl167",
                    LoggingLevel.Warning);
                }
              }

              if (!credentialsContainerProcessed)
              {
                DraritixTrace.WriteLine(
                  owner,
                  executionOptions,
                  "There are no credentials containers to save data for into Draritix Keychain.",
                  "itgenqtl168");
              }
            }
            else
            {
              DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "There is no database to save data for into Draritix Keychain.",
                "itgenqtl169");
            }

            // Application settings are saved in every case, including when no database is active
            // or nothing was stored.
            scriptingUtilityCore.SaveApplicationSettings(
              owner,
              executionOptions,
              false);

            nextStepSpecification = stepSpecification;
            break;
          }

          // Opens the auto-discovery dialog. Its boolean result only selects which trace line is
          // written, and the statement completes either way.
          case DiscoverConnectionsStatement:
          {
            stepSpecification = new ScriptingLanguageNextStepSpecification(ScriptingLanguageNextStep.Unspecified, null, false, ScriptingLanguageStatementType.DiscoverDatabases);

            TraceStart(owner, executionOptions, stepSpecification, null, null, null, null);

            scriptingUtilityCore.CheckBasicFunctionAccess(owner, executionOptions, "fenladex_discover_connections");
            scriptingUtilityCore.CheckBasicFunctionAccess(owner, executionOptions, "fenladex_local_stmt_discover_connections");

            if (scriptingUtilityCore.OpenAutoDiscoveryDialog(
                  owner,
                  executionOptions,
                  false,
                  false))
            {
              DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Discovery finished. List of connections changed.",
                "itgenqtl170");
            }
            else
            {
              DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Discovery finished. No connections changed and/or added.",
                "itgenqtl171");
            }

            nextStepSpecification = stepSpecification;
            break;
          }

          // Opens the preferences dialog on the default pane; the dialog result is only written to
          // the trace.
          case PreferencesStatement:
          {
            stepSpecification = new ScriptingLanguageNextStepSpecification(ScriptingLanguageNextStep.Unspecified, null, false, ScriptingLanguageStatementType.Preferences);

            TraceStart(owner, executionOptions, stepSpecification, null, null, null, null);

            scriptingUtilityCore.CheckBasicFunctionAccess(owner, executionOptions, "fenladex_preferences");
            scriptingUtilityCore.CheckBasicFunctionAccess(owner, executionOptions, "fenladex_local_stmt_preferences");

            var preferencesActionResult =
              scriptingUtilityCore.OpenPreferencesDialog(
                owner,
                executionOptions,
                PreferencePanes.Default);

            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"Preferences finished. Result: {preferencesActionResult}",
              "itgenqtl172");

            nextStepSpecification = stepSpecification;
            break;
          }

          // Reads the license file named by the expression, extracts the license key from its text
          // and loads it, passing the file name along to LicenseHelper with the key.
          case LoadLicenseStatement loadLicenseStatement:
          {
            var inputFile =
              scriptingUtilityCore.EvaluateScriptingExpression(
                owner,
                executionOptions,
                loadLicenseStatement.LicenseFileUnexpanded,
                resultSet);

            stepSpecification = new ScriptingLanguageNextStepSpecification(ScriptingLanguageNextStep.Unspecified, null, false, ScriptingLanguageStatementType.LoadLicense);

            TraceStart(owner, executionOptions, stepSpecification, null, null, null, null);

            scriptingUtilityCore.CheckBasicFunctionAccess(owner, executionOptions, "fenladex_license");
            scriptingUtilityCore.CheckBasicFunctionAccess(owner, executionOptions, "fenladex_local_stmt_load_license");

            var content =
              FileBasicUtility.ReadAllTextFromFile(
                owner,
                executionOptions,
                inputFile);

            var licenseActivationCode =
              Basics.LicenseUtility.ExtractLicenseKeyFromText(
                owner,
                executionOptions,
                content);

            LicenseHelper.LoadLicenseCode(
              owner,
              executionOptions,
              licenseActivationCode,
              inputFile);

            nextStepSpecification = stepSpecification;
            break;
          }

          // Shows the license dialog; no expression is evaluated for this statement.
          case ConfigureLicenseStatement:
          {
            stepSpecification = new ScriptingLanguageNextStepSpecification(ScriptingLanguageNextStep.Unspecified, null, false, ScriptingLanguageStatementType.ConfigureLicense);

            TraceStart(owner, executionOptions, stepSpecification, null, null, null, null);

            scriptingUtilityCore.CheckBasicFunctionAccess(owner, executionOptions, "fenladex_license");
            scriptingUtilityCore.CheckBasicFunctionAccess(owner, executionOptions, "fenladex_local_stmt_configure_license");

            GenericUIHelper.UserInteraction.ShowLicenseDialog(owner, executionOptions, null, null);

            nextStepSpecification = stepSpecification;
            break;
          }

          // Shows the diagnostics dialog after the start event and both access checks.
          case DiagnosticsStatement:
          {
            stepSpecification = new ScriptingLanguageNextStepSpecification(ScriptingLanguageNextStep.Unspecified, null, false, ScriptingLanguageStatementType.Diagnostics);

            TraceStart(owner, executionOptions, stepSpecification, null, null, null, null);

            scriptingUtilityCore.CheckBasicFunctionAccess(owner, executionOptions, "fenladex_diagnostics");
            scriptingUtilityCore.CheckBasicFunctionAccess(owner, executionOptions, "fenladex_local_stmt_diagnostics");

            GenericUIHelper.UserInteraction.ShowDiagnosticsDialog(
              owner,
              executionOptions);

            nextStepSpecification = stepSpecification;
            break;
          }

          // Shows the data replicator dialog, checked against the data cache function and the
          // statement-specific function.
          case DataCacheStatement:
          {
            stepSpecification = new ScriptingLanguageNextStepSpecification(ScriptingLanguageNextStep.Unspecified, null, false, ScriptingLanguageStatementType.DataCache);

            TraceStart(owner, executionOptions, stepSpecification, null, null, null, null);

            scriptingUtilityCore.CheckBasicFunctionAccess(owner, executionOptions, "fenladex_data_hub_data_cache");
            scriptingUtilityCore.CheckBasicFunctionAccess(owner, executionOptions, "fenladex_local_stmt_data_cache");

            GenericUIHelper.UserInteraction.ShowDataReplicatorDialog(
              owner,
              executionOptions);

            nextStepSpecification = stepSpecification;
            break;
          }

          case WaitStatement waitStatement:
          {
            // A value that ConvertToInt32 returns as null falls back to one second. For example
            // "5" gives 5 seconds, that is 5000 ms passed to ThreadUtility.Sleep.
            var durationSeconds =
              DataUtility.ConvertToInt32(
                           owner,
                           executionOptions,
                           scriptingUtilityCore.EvaluateScriptingExpression(
                             owner,
                             executionOptions,
                             waitStatement.DurationSecondsUnexpanded,
                             resultSet)) ??
              1;

            stepSpecification = new ScriptingLanguageNextStepSpecification(ScriptingLanguageNextStep.Unspecified, null, false, ScriptingLanguageStatementType.Wait);

            // The natural key is the duration formatted with group separators, so 1200 becomes
            // "1,200" under an English culture.
            TraceStart(owner, executionOptions, stepSpecification, null, null, null, $"{durationSeconds:N0}");

            scriptingUtilityCore.CheckBasicFunctionAccess(owner, executionOptions, "fenladex_local_stmt_wait");

            // Convert from seconds to milli seconds.
            ThreadUtility.Sleep(
              owner,
              executionOptions,
              null,
              durationSeconds * 1000,
              "itgenqtl293",
              "local wait",
              null,
              null,
              0);

            nextStepSpecification = stepSpecification;
            break;
          }

          // Maps the chosen approach to a stored specification. Default leaves the next step
          // unspecified, Ignore and Continue map to steps of the same name, and the three exit
          // variants exit with codes 0 for success, 1 for warning and 2 for failure. The third
          // argument stays null here, unlike the false used by the returned steps.
          case OnErrorStatement onErrorStatement:
          {
            ScriptingLanguageNextStepSpecification onErrorBehavior;

            switch (onErrorStatement.Approach)
            {
              case OnErrorApproach.Default:
                onErrorBehavior =
                  new ScriptingLanguageNextStepSpecification(
                    ScriptingLanguageNextStep.Unspecified,
                    null,
                    null,
                    ScriptingLanguageStatementType.OnErrorDefault);
                break;

              case OnErrorApproach.Ignore:
                onErrorBehavior =
                  new ScriptingLanguageNextStepSpecification(
                    ScriptingLanguageNextStep.Ignore,
                    null,
                    null,
                    ScriptingLanguageStatementType.OnErrorIgnore);
                break;

              case OnErrorApproach.Continue:
                onErrorBehavior =
                  new ScriptingLanguageNextStepSpecification(
                    ScriptingLanguageNextStep.Continue,
                    null,
                    null,
                    ScriptingLanguageStatementType.OnErrorContinue);
                break;

              case OnErrorApproach.ExitSuccess:
                onErrorBehavior =
                  new ScriptingLanguageNextStepSpecification(
                    ScriptingLanguageNextStep.Exit,
                    0,
                    null,
                    ScriptingLanguageStatementType.OnErrorExit);
                break;

              case OnErrorApproach.ExitWarning:
                onErrorBehavior =
                  new ScriptingLanguageNextStepSpecification(
                    ScriptingLanguageNextStep.Exit,
                    1,
                    null,
                    ScriptingLanguageStatementType.OnErrorExit);
                break;

              case OnErrorApproach.ExitFailure:
                onErrorBehavior =
                  new ScriptingLanguageNextStepSpecification(
                    ScriptingLanguageNextStep.Exit,
                    2,
                    null,
                    ScriptingLanguageStatementType.OnErrorExit);
                break;

              // An approach outside the known values stops the statement before anything is
              // stored.
              default:
                throw
                  new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenqtl077",
                    $"Unknown approach '{onErrorStatement.Approach}'.");
            }

            // The returned step only reports which on error variant ran; the behaviour itself is
            // kept on the shared instance.
            stepSpecification = new ScriptingLanguageNextStepSpecification(ScriptingLanguageNextStep.Unspecified, null, false, onErrorBehavior.LastStatementType);

            TraceStart(owner, executionOptions, stepSpecification, null, null, null, null);

            scriptingUtilityCore.CheckBasicFunctionAccess(owner, executionOptions, "fenladex_local_on_error");

            // Set only after the access check has returned, so it replaces the previous behaviour
            // at the very end of the branch.
            OnErrorBehavior = onErrorBehavior;
            nextStepSpecification = stepSpecification;
            break;
          }

          case DefineVariableStatement defineVariableStatement:
          {
            // The value expression is evaluated before it is stored, so the variable holds the
            // expanded text; the name is used exactly as written.
            var value =
              scriptingUtilityCore.EvaluateScriptingExpression(
                owner,
                executionOptions,
                defineVariableStatement.ValueUnexpanded,
                resultSet);

            stepSpecification = new ScriptingLanguageNextStepSpecification(ScriptingLanguageNextStep.Unspecified, null, false, ScriptingLanguageStatementType.DefineVariable);

            TraceStart(owner, executionOptions, stepSpecification, null, null, null, defineVariableStatement.Name);

            scriptingUtilityCore.CheckBasicFunctionAccess(owner, executionOptions, "fenladex_local_stmt_define_variable");

            scriptingUtilityCore.SetScriptingVariable(
              owner,
              executionOptions,
              defineVariableStatement.Name,
              value);

            nextStepSpecification = stepSpecification;
            break;
          }

          case UndefineVariableStatement undefineVariableStatement:
          {
            // Removes the variable by name; nothing is evaluated, and the name is also the event's
            // natural key.
            stepSpecification = new ScriptingLanguageNextStepSpecification(ScriptingLanguageNextStep.Unspecified, null, false, ScriptingLanguageStatementType.UndefineVariable);

            TraceStart(owner, executionOptions, stepSpecification, null, null, null, undefineVariableStatement.Name);

            scriptingUtilityCore.CheckBasicFunctionAccess(owner, executionOptions, "fenladex_local_stmt_undefine_variable");

            scriptingUtilityCore.UnsetScriptingVariable(
              undefineVariableStatement.Name);

            nextStepSpecification = stepSpecification;
            break;
          }

          // Sets or clears the display defaults of one result column in
          // scriptingFieldDisplayDefaults, an object the caller owns. Result exports in this class
          // pass the same object on as column properties.
          case ColumnStatement columnStatement:
          {
            var columnName = columnStatement.ColumnName;

            // An absent heading evaluates an empty string, so a heading statement without text
            // stores an empty caption.
            var heading =
              scriptingUtilityCore.EvaluateScriptingExpression(
                owner,
                executionOptions,
                columnStatement.HeadingUnexpanded ?? string.Empty,
                resultSet);

            var widthString =
              scriptingUtilityCore.EvaluateScriptingExpression(
                owner,
                executionOptions,
                columnStatement.WidthUnexpanded ?? string.Empty,
                resultSet);

            // The width text is converted to an integer; an absent width evaluates an empty string
            // before the conversion.
            var width = DataUtility.ConvertToInt32(owner, executionOptions, widthString);

            stepSpecification = new ScriptingLanguageNextStepSpecification(ScriptingLanguageNextStep.Unspecified, null, false, ScriptingLanguageStatementType.ColumnSpecification);

            TraceStart(owner, executionOptions, stepSpecification, null, null, null, columnName);

            scriptingUtilityCore.CheckBasicFunctionAccess(owner, executionOptions, "fenladex_local_stmt_column_header");

            // The check for missing defaults happens only after evaluation, the start event and
            // the access check.
            if (scriptingFieldDisplayDefaults == null)
            {
              throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenqtl093",
                "Scripting field display defaults are missing.");
            }

            ExportSettingColumn fieldResultSetDisplay;

            // Clear removes the entry when it is present and does nothing otherwise; heading and
            // width are ignored in that case.
            if (columnStatement.Clear)
            {
              if (scriptingFieldDisplayDefaults.ContainsKey(columnName))
              {
                scriptingFieldDisplayDefaults.Remove(columnName);
              }
            }
            else
            {
              // A missing entry is created and added first, so the heading and width set below
              // land in the shared collection.
              if (!scriptingFieldDisplayDefaults.TryGetValue(columnName, out fieldResultSetDisplay))
              {
                fieldResultSetDisplay = new ExportSettingColumn();

                scriptingFieldDisplayDefaults.AddSafe(
                  owner,
                  executionOptions,
                  columnName,
                  fieldResultSetDisplay);
              }

              // HeaderCaptionSet marks the heading as set explicitly, even when the evaluated
              // heading is empty.
              fieldResultSetDisplay.HeaderCaptionLabel = heading;
              fieldResultSetDisplay.HeaderCaptionSet = true;

              // Width units follow the interface: characters in a text user interface, pixels
              // otherwise. The same statement with width 20 means 20 characters in a text
              // interface but 20 pixels in a windowed one.
              if (GenericUIHelper.UserInteraction.IsTextUserInterface())
              {
                fieldResultSetDisplay.CharacterWidth = width;
              }
              else
              {
                fieldResultSetDisplay.PixelWidth = width;
              }
            }

            nextStepSpecification = stepSpecification;
            break;
          }

          case CreateDirectoryStatement createDirectoryStatement:
          {
            // The evaluated directory name is both the event's natural key and the argument to
            // EnsureDirectoryExists.
            var directoryName =
              scriptingUtilityCore.EvaluateScriptingExpression(
                owner,
                executionOptions,
                createDirectoryStatement.DirectoryNameUnexpanded,
                resultSet);

            stepSpecification = new ScriptingLanguageNextStepSpecification(ScriptingLanguageNextStep.Unspecified, null, false, ScriptingLanguageStatementType.CreateDirectory);

            TraceStart(owner, executionOptions, stepSpecification, null, null, null, directoryName);

            scriptingUtilityCore.CheckBasicFunctionAccess(owner, executionOptions, "fenladex_local_stmt_create_directory");

            FileBasicUtility.EnsureDirectoryExists(
              owner,
              executionOptions,
              directoryName);

            nextStepSpecification = stepSpecification;
            break;
          }

          case MoveFilesStatement moveFilesStatement:
          {
            // Source and target specifications are both evaluated before the start event and
            // handed unchanged to FileUtility.MoveFiles.
            var sourceSpecification =
              scriptingUtilityCore.EvaluateScriptingExpression(
                owner,
                executionOptions,
                moveFilesStatement.SourceSpecificationUnexpanded,
                resultSet);

            var targetSpecification =
              scriptingUtilityCore.EvaluateScriptingExpression(
                owner,
                executionOptions,
                moveFilesStatement.TargetSpecificationUnexpanded,
                resultSet);

            stepSpecification = new ScriptingLanguageNextStepSpecification(ScriptingLanguageNextStep.Unspecified, null, false, ScriptingLanguageStatementType.MoveFiles);

            TraceStart(owner, executionOptions, stepSpecification, null, null, null, null);

            scriptingUtilityCore.CheckBasicFunctionAccess(owner, executionOptions, "fenladex_local_stmt_move_files");

            FileUtility.MoveFiles(
              owner,
              executionOptions,
              sourceSpecification,
              targetSpecification);

            nextStepSpecification = stepSpecification;
            break;
          }

          case DeleteFilesStatement deleteFilesStatement:
          {
            // The evaluated specification goes to FileUtility.EnsureFilesDeleted; it is not
            // written into the start event.
            var sourceSpecification =
              scriptingUtilityCore.EvaluateScriptingExpression(
                owner,
                executionOptions,
                deleteFilesStatement.SourceSpecificationUnexpanded,
                resultSet);

            stepSpecification = new ScriptingLanguageNextStepSpecification(ScriptingLanguageNextStep.Unspecified, null, false, ScriptingLanguageStatementType.DeleteFiles);

            TraceStart(owner, executionOptions, stepSpecification, null, null, null, null);

            scriptingUtilityCore.CheckBasicFunctionAccess(owner, executionOptions, "fenladex_local_stmt_delete_files");

            FileUtility.EnsureFilesDeleted(
              owner,
              executionOptions,
              sourceSpecification,
              1000);

            nextStepSpecification = stepSpecification;
            break;
          }

          case OpenFileStatement openFileStatement:
          {
            // The evaluated file name is the event's natural key and is opened through
            // GenericUIHelper.OpenFile.
            var fileName =
              scriptingUtilityCore.EvaluateScriptingExpression(
                owner,
                executionOptions,
                openFileStatement.FileNameUnexpanded,
                resultSet);

            stepSpecification = new ScriptingLanguageNextStepSpecification(ScriptingLanguageNextStep.Unspecified, null, false, ScriptingLanguageStatementType.OpenFile);

            TraceStart(owner, executionOptions, stepSpecification, null, null, null, fileName);

            scriptingUtilityCore.CheckBasicFunctionAccess(owner, executionOptions, "fenladex_local_stmt_open_file");

            GenericUIHelper.OpenFile(
              owner,
              executionOptions,
              fileName,
              null,
              false);

            nextStepSpecification = stepSpecification;
            break;
          }

          case ShowMessageStatement showMessageStatement:
          {
            // The evaluated message is shown as information under a fixed diagnostic code.
            var message =
              scriptingUtilityCore.EvaluateScriptingExpression(
                owner,
                executionOptions,
                showMessageStatement.MessageUnexpanded,
                resultSet);

            stepSpecification = new ScriptingLanguageNextStepSpecification(ScriptingLanguageNextStep.Unspecified, null, false, ScriptingLanguageStatementType.ShowMessage);

            TraceStart(owner, executionOptions, stepSpecification, null, null, null, null);

            scriptingUtilityCore.CheckBasicFunctionAccess(owner, executionOptions, "fenladex_local_stmt_show_message");

            GenericUIHelper.ReportMessage(
              owner,
              executionOptions,
              null,
              message,
              null,
              null,
              MessageType.Information,
              "itgenqtl037");

            nextStepSpecification = stepSpecification;
            break;
          }

          case CheckSqlStatement checkSqlStatement:
          {
            // A null evaluation result is replaced by an empty string before SqlEngine.CheckSyntax
            // runs; the success message is reported only when CheckSyntax returns.
            var sql =
              scriptingUtilityCore.EvaluateScriptingExpression(
                owner,
                executionOptions,
                checkSqlStatement.SqlUnexpanded,
                resultSet);

            stepSpecification = new ScriptingLanguageNextStepSpecification(ScriptingLanguageNextStep.Unspecified, null, false, ScriptingLanguageStatementType.CheckSql);

            TraceStart(owner, executionOptions, stepSpecification, null, null, null, null);

            Sql.V1.SqlEngine.CheckSyntax(owner, executionOptions, sql ?? string.Empty);

            GenericUIHelper.ReportMessage(
              owner,
              executionOptions,
              null,
              DataContext.Current.Translations.fenladex_qtl309_check_sql_valid,
              null,
              null,
              MessageType.Information,
              "itgenqtl309");

            nextStepSpecification = stepSpecification;
            break;
          }

          case TraceStatement traceStatement:
          {
            // The folder is evaluated only when the statement gives one, and only the ToFileOn
            // action uses it.
            var folder =
              traceStatement.FolderUnexpanded == null
                ? null
                : scriptingUtilityCore.EvaluateScriptingExpression(
                  owner,
                  executionOptions,
                  traceStatement.FolderUnexpanded,
                  resultSet);

            stepSpecification = new ScriptingLanguageNextStepSpecification(ScriptingLanguageNextStep.Unspecified, null, false, ScriptingLanguageStatementType.Trace);

            TraceStart(owner, executionOptions, stepSpecification, null, null, null, null);

            scriptingUtilityCore.CheckBasicFunctionAccess(owner, executionOptions, "fenladex_trace");

            // A settings model built for the current context receives the switch; any action not
            // listed below reports the current settings as text instead of changing them.
            TraceSettingsModel originalTraceSettings =
              new (owner, executionOptions);

            switch (traceStatement.Action)
            {
              case TraceStatementAction.On:
                originalTraceSettings.SwitchTrace(true);
                break;
              case TraceStatementAction.Off:
                originalTraceSettings.SwitchTrace(false);
                break;
              case TraceStatementAction.ToFileOn:
                originalTraceSettings.SwitchTraceToFile(true, folder);
                break;
              case TraceStatementAction.ToFileOff:
                originalTraceSettings.SwitchTraceToFile(false, null);
                break;
              default:
                GenericUIHelper.ReportMessage(
                  owner,
                  executionOptions,
                  null,
                  originalTraceSettings.DescribeAsText(),
                  null,
                  null,
                  MessageType.Information,
                  "itgentsm008");
                break;
            }

            nextStepSpecification = stepSpecification;
            break;
          }

          case ExecuteLastSqlStatement:
          {
            stepSpecification = new ScriptingLanguageNextStepSpecification(ScriptingLanguageNextStep.Unspecified, null, false, ScriptingLanguageStatementType.ExecuteLastSql);

            TraceStart(owner, executionOptions, stepSpecification, null, null, null, null);

            scriptingUtilityCore.CheckBasicFunctionAccess(owner, executionOptions, "fenladex_local_stmt_execute_last_sql");

            // Running the last statement needs the caller's delegate; without one the statement
            // fails with a validation error.
            if (executeStatement == null)
            {
              throw new ValidationException(
                owner,
                executionOptions,
                "itgenqtl100",
                DataContext.Current.Translations.fenladex_qtl100_user_message,
                DataContext.Current.Translations.fenladex_qtl100_hint);
            }

            // The delegate gets the unexpanded text of the last server statement, together with
            // the current bind variables and the display flags passed to this call.
            executeStatement(
              owner,
              executionOptions,
              notifier,
              lastServerStatementExecutedWithoutExpansion,
              bindVariables,
              showResultsInGrid,
              showStatistics,
              memorizeStatisticsInSqlHistory,
              allowPaging);

            nextStepSpecification = stepSpecification;
            break;
          }

          case OpenUrlStatement openUrlStatement:
          {
            // The evaluated address is the event's natural key and is opened through the utility
            // core.
            var uri =
              scriptingUtilityCore.EvaluateScriptingExpression(
                owner,
                executionOptions,
                openUrlStatement.UrlUnexpanded,
                resultSet);

            stepSpecification = new ScriptingLanguageNextStepSpecification(ScriptingLanguageNextStep.Unspecified, null, false, ScriptingLanguageStatementType.OpenUrl);

            TraceStart(owner, executionOptions, stepSpecification, null, null, null, uri);

            scriptingUtilityCore.CheckBasicFunctionAccess(owner, executionOptions, "fenladex_local_stmt_open_url");

            scriptingUtilityCore.OpenUrl(
              owner,
              executionOptions,
              uri);

            nextStepSpecification = stepSpecification;
            break;
          }

          // Runs an operating system command with the evaluated command, arguments, working
          // directory and optional maximum duration.
          case HostStatement hostStatement:
          {
            var command =
              scriptingUtilityCore.EvaluateScriptingExpression(
                owner,
                executionOptions,
                hostStatement.CommandUnexpanded,
                resultSet);

            var arguments =
              scriptingUtilityCore.EvaluateScriptingExpression(
                owner,
                executionOptions,
                hostStatement.ArgumentsUnexpanded,
                resultSet);

            var workingDirectory =
              scriptingUtilityCore.EvaluateScriptingExpression(
                owner,
                executionOptions,
                hostStatement.WorkingDirectoryUnexpanded,
                resultSet);

            // An absent maximum duration evaluates an empty string before the conversion below.
            var maximumDurationMsString =
              scriptingUtilityCore.EvaluateScriptingExpression(
                owner,
                executionOptions,
                hostStatement.MaximumDurationMsUnexpanded ?? string.Empty,
                resultSet);

            var maximumDurationMs =
              DataUtility.ConvertToInt32(owner, executionOptions, maximumDurationMsString);

            stepSpecification = new ScriptingLanguageNextStepSpecification(ScriptingLanguageNextStep.Unspecified, null, false, ScriptingLanguageStatementType.RunOsCommand);

            TraceStart(owner, executionOptions, stepSpecification, null, null, null, command);

            scriptingUtilityCore.CheckBasicFunctionAccess(owner, executionOptions, "fenladex_local_stmt_host");

            // A command prompt is shown unless the user interface is headless; output is never
            // suppressed in this branch.
            bool displayCommandPrompt = !GenericUIHelper.UserInteraction.HeadlessUserInterface;
            bool suppressOutput = false;

            // Registers the command with the current script execution session when there is one;
            // without a session both the begin and the end call are skipped.
            var osCommandExecution =
              ScriptExecutionSession.Current?.BeginOsCommand(command, arguments, workingDirectory, maximumDurationMs);

            // These start empty and are filled by RunOsCommand through its ref parameters.
            int? exitCode = null;
            string standardOutputCaptured = null;
            string standardErrorCaptured = null;
            bool logCaptureEnabled = false;

            try
            {
              GenericUIHelper.RunOsCommand(
                owner,
                executionOptions,
                displayCommandPrompt,
                maximumDurationMs,
                command,
                arguments,
                workingDirectory,
                suppressOutput,
                ref exitCode,
                ref standardOutputCaptured,
                ref standardErrorCaptured,
                ref logCaptureEnabled);
            }
            finally
            {
              // Runs in finally, so the session hears about the end even when RunOsCommand throws.
              // It then receives whatever exit code and output had been captured by then, possibly
              // null.
              ScriptExecutionSession.Current?.EndOsCommand(
                osCommandExecution,
                exitCode,
                logCaptureEnabled,
                standardOutputCaptured,
                standardErrorCaptured);
            }

            nextStepSpecification = stepSpecification;
            break;
          }

          case RemarkStatement:
          {
            // A remark does nothing beyond the start event and the access check.
            stepSpecification = new ScriptingLanguageNextStepSpecification(ScriptingLanguageNextStep.Unspecified, null, false, ScriptingLanguageStatementType.Remark);

            TraceStart(owner, executionOptions, stepSpecification, null, null, null, null);

            scriptingUtilityCore.CheckBasicFunctionAccess(owner, executionOptions, "fenladex_local_stmt_remark");

            nextStepSpecification = stepSpecification;
            break;
          }

          // Writes the value of one column of every row to its own file in a directory. Byte
          // arrays are written as binary and strings as UTF-8 text without a byte order mark,
          // while null or zero-length values are counted and skipped.
          case ExportDocumentsStatement exportDocumentsStatement:
          {
            var blobColumnNameExpectedData = exportDocumentsStatement.BlobColumnName;
            // An empty file name column means automatic numbered names.
            var fileNameColumnName = exportDocumentsStatement.FileNameColumnName ?? string.Empty;

            var directoryName =
              scriptingUtilityCore.EvaluateScriptingExpression(
                owner,
                executionOptions,
                exportDocumentsStatement.DirectoryNameUnexpanded,
                resultSet);

            // An empty directory means the current working directory, and a relative one is
            // resolved against it, so "docs" becomes the folder "docs" inside the working
            // directory.
            if (string.IsNullOrEmpty(directoryName))
            {
              directoryName = Helpers.Scripting.CurrentWorkingDirectory(owner, executionOptions);
            }
            else if (!FileUtility.IsPathRooted(owner, executionOptions, directoryName))
            {
              directoryName = Path.Combine(Helpers.Scripting.CurrentWorkingDirectory(owner, executionOptions), directoryName);
            }

            // Copied to an array once, so the per-row loop below can go over the actions again for
            // every file.
            var actions =
              exportDocumentsStatement.Actions?.ToArray();

            stepSpecification = new ScriptingLanguageNextStepSpecification(ScriptingLanguageNextStep.Unspecified, null, false, ScriptingLanguageStatementType.ExportDocuments);

            TraceStart(owner, executionOptions, stepSpecification, null, null, null, directoryName);

            scriptingUtilityCore.CheckBasicFunctionAccess(owner, executionOptions, "fenladex_export_documents");

            // Unlike result export, document export fails with an error when there is no result
            // set with data and fields.
            if (resultSet == null || resultSet.Data == null || resultSet.Fields == null)
            {
              throw new ValidationException(
                owner,
                executionOptions,
                "itgenqtl004",
                DataContext.Current.Translations.fenladex_yet_no_doc_to_export);
            }

            // Fetch all rows for export of the documents.
            if (fetchMoreRows != null)
            {
              // int.MaxValue asks the caller to fetch every remaining row, so the loop below
              // covers the complete result and not only the loaded page.
              fetchMoreRows(
                owner,
                executionOptions,
                int.MaxValue);
            }

            var result = resultSet;

            // Column positions are looked up once. The file name position stays -1 when names are
            // automatic and is then never read.
            var columnPositionDataExpectedData = resultSet.Fields.GetPositionByColumnNameSafe(owner, executionOptions, blobColumnNameExpectedData);

            var columnPositionFileName = -1;

            if (!string.IsNullOrEmpty(fileNameColumnName))
            {
              columnPositionFileName = resultSet.Fields.GetPositionByColumnNameSafe(owner, executionOptions, fileNameColumnName);
            }

            // totalCount counts every row, skipped ones included, and doubles as the automatic
            // file number; noDataCount counts the skipped rows.
            var totalCount = 0;
            var noDataCount = 0;

            foreach (var sparseArray in result.Data)
            {
              // Cancellation is checked once per row, so a cancelled export leaves the files
              // already written in place.
              executionOptions.CancellationToken.ThrowIfCancellationRequested();

              totalCount++;

              var blobValue = sparseArray[columnPositionDataExpectedData];

              if (blobValue == null)
              {
                noDataCount++;
                continue;
              }

              // Exactly one of these two casts succeeds for a usable value, and that decides
              // binary or text output below.
              var binaryData = blobValue as byte[];
              var binaryDataString = blobValue as string;

              // Any value other than bytes or a string stops the whole export with an error naming
              // the column; files already written stay.
              if (binaryData == null && binaryDataString == null)
              {
                throw new ValidationException(
                  owner,
                  executionOptions,
                  "itgenqtl007",
                  StringifyFormat.FormatSafe(
                    DataContext.Current.Translations.fenladex_qtl007_user_message_par1,
                    blobColumnNameExpectedData),
                  DataContext.Current.Translations.fenladex_choose_another_column);
              }

              if (binaryData is {Length: 0})
              {
                noDataCount++;
                continue;
              }

              if (binaryDataString is {Length: 0})
              {
                noDataCount++;
                continue;
              }


              string fileNameOnly;

              if (!string.IsNullOrEmpty(fileNameColumnName))
              {
                // With a file name column, that column's value must be a string; a null or
                // non-string value stops the export.
                fileNameOnly = sparseArray[columnPositionFileName] as string;

                if (fileNameOnly == null)
                {
                  throw new ValidationException(
                    owner,
                    executionOptions,
                    "itgenqtl008",
                    StringifyFormat.FormatSafe(
                      DataContext.Current.Translations.fenladex_column_no_filename_par1,
                      fileNameColumnName),
                    DataContext.Current.Translations.fenladex_choose_another_column);
                }
              }
              else
              {
                // Automatic names use the row number and an extension from the content type. Byte
                // content is inspected, strings count as plain text, and an unknown type gives
                // "obj". The third row, holding bytes for which GetExtensionForMimeType returns
                // "pdf", is written as "3.pdf" even when rows 1 and 2 were skipped.
                string extensionFromMimeType;

                if (binaryData != null)
                {
                  extensionFromMimeType =
                    FileUtility.GetMimeTypeFromStart(
                      owner,
                      executionOptions,
                      binaryData);
                }
                else
                {
                  extensionFromMimeType =
                    "text/plain";
                }

                var extension =
                  MimeType.GetExtensionForMimeType(
                    owner,
                    executionOptions,
                    extensionFromMimeType);

                if (string.IsNullOrEmpty(extension))
                {
                  extension = "obj";
                }

                fileNameOnly =
                  $"{totalCount}.{extension}";
              }

              // The name is normalised and limited to the path length left over; with a
              // 40-character directory the limit is 246 - 40 = 206 characters.
              fileNameOnly =
                FileBasicUtility.GetNormalizedFileName(
                  owner,
                  executionOptions,
                  fileNameOnly,
                  246 - directoryName.Length); // 256 - length of path - 2 quotes - 2 path separator  - 6 extension.

              // Files with the same name in one run overwrite each other, since every row writes
              // to the directory combined with its own name.
              var fullFileName = Path.Combine(directoryName, fileNameOnly);

              if (binaryData != null)
              {
                FileBasicUtility.WriteAllBytesToFile(
                  owner,
                  executionOptions,
                  fullFileName,
                  binaryData,
                  false);
              }
              else
              {
                FileBasicUtility.WriteAllTextToFile(
                  owner,
                  executionOptions,
                  fullFileName,
                  binaryDataString,
                  false,
                  EncodingUtility.Utf8NoBom);
              }

              // Each document file is registered as an export right after it is written and before
              // any actions run on it.
              TraceEndSuccess(
                owner,
                executionOptions,
                fullFileName,
                null);

              // ReSharper disable once PossibleMultipleEnumeration
              if (actions != null)
              {
                // Actions are applied per file in list order. "onerrorcontinue" and "onerrorfail"
                // only change how extraction failures later in the list are handled. So
                // "onerrorcontinue,extractzip" logs a failed extraction and goes on, while
                // "extractzip" alone rethrows it.
                var throwOnError = true;

                foreach (var action in actions)
                {
                  // Names are trimmed but compared case-sensitively; any name other than the three
                  // known ones stops the export with an error.
                  switch (action.Trim())
                  {
                    case "onerrorcontinue":
                      throwOnError = false;
                      continue;
                    case "onerrorfail":
                      throwOnError = true;
                      continue;

                    case "extractzip":
                      // Extraction needs binary content; a string value cannot be extracted and
                      // raises a validation error.
                      if (binaryData == null)
                      {
                        throw new ValidationException(
                          owner,
                          executionOptions,
                          "itgenqtl009",
                          DataContext.Current.Translations.fenladex_file_has_no_binary_contents);
                      }

                      break;

                    default:
                      throw new ValidationException(
                        owner,
                        executionOptions,
                        "itgenqtl017",
                        StringifyFormat.FormatSafe(
                          DataContext.Current.Translations.fenladex_unknown_export_document_action_par1,
                          action),
                        DataContext.Current.Translations.fenladex_please_enter_supported_action_such_as);
                  }

                  try
                  {
                    // The archive is extracted next to the file into a folder named after it
                    // without its extension, so "out/3.zip" goes to "out/3".
                    var extractToPath = Path.Combine(Path.GetDirectoryName(fullFileName), Path.GetFileNameWithoutExtension(fullFileName));

                    var fileExtractor = new FastZip();
                    fileExtractor.ExtractZip(fullFileName, extractToPath, null);

                    DraritixTrace.WriteLine(owner, executionOptions, $"Extracted zip '{fullFileName}'.", "itgenqtl174");
                  }
                  catch (Exception)
                  {
                    // A failed extraction is always logged as an error; it is rethrown only when
                    // the most recent flag before it, or the default, asks for failure.
                    DraritixTrace.WriteLine(owner, executionOptions, $"Extraction of zip '{fullFileName}' failed.", "itgenqtl175", LoggingLevel.Error);

                    if (throwOnError)
                    {
                      throw;
                    }
                  }
                }
              }
            }

            string reportMessage;
            string messageIdentifier;

            // The report mentions skipped rows only when there were any; otherwise it gives the
            // total alone under a different message code.
            if (noDataCount == 0)
            {
              reportMessage = StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_exported_document_report_par1, totalCount);
              messageIdentifier = "itgenqtl102";
            }
            else
            {
              reportMessage = StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_exported_document_report_par2, totalCount, noDataCount);
              messageIdentifier = "itgenqtl023";
            }

            GenericUIHelper.ReportMessage(
              owner,
              executionOptions,
              null,
              reportMessage,
              null,
              null,
              MessageType.Information,
              messageIdentifier);

            nextStepSpecification = stepSpecification;
            break;
          }

          // Exports the current result set to one file, or to several files split on a column.
          // Options from the statement are resolved first, with defaults per format. They are then
          // copied into one ExportSettings object that is reused, with a changing row range, for
          // every split file.
          case ExportResultsStatement exportResultsStatement:
          {
            var exportFormat = exportResultsStatement.Format;
            // File name, table name, split column and file name column are all evaluated as
            // expressions; any that is absent evaluates an empty string.
            var fileName =
              scriptingUtilityCore.EvaluateScriptingExpression(
                owner,
                executionOptions,
                exportResultsStatement.FileNameUnexpanded ?? string.Empty,
                resultSet);

            var tableName =
              scriptingUtilityCore.EvaluateScriptingExpression(
                owner,
                executionOptions,
                exportResultsStatement.TableNameUnexpanded ?? string.Empty,
                resultSet);

            var splitColumnName =
              scriptingUtilityCore.EvaluateScriptingExpression(
                owner,
                executionOptions,
                exportResultsStatement.SplitColumnName ?? string.Empty,
                resultSet);

            var fileNameColumnName =
              scriptingUtilityCore.EvaluateScriptingExpression(
                owner,
                executionOptions,
                exportResultsStatement.FileNameColumnName ?? string.Empty,
                resultSet);

            // Null when the statement lists no columns, which leaves the column choice to the
            // export code.
            var columnNames =
              exportResultsStatement.Columns?.ToArray();

            bool includeHeaders;
            string headerFormat;

            // Include uses the composed singular label as heading text and IncludeTechnical uses
            // the column name. Without a header clause the column name is used, and headers are on
            // only for formats not listed below, for example on for CSV, XLSX and HTML but off for
            // JSON, XML, plain text and the SQL formats.
            switch (exportResultsStatement.Headers)
            {
              case HeaderMode.Include:
                includeHeaders = true;
                headerFormat = "{labelsingularcomposed}";
                break;

              case HeaderMode.IncludeTechnical:
                includeHeaders = true;
                headerFormat = "{name}";
                break;

              case HeaderMode.Exclude:
                includeHeaders = false;
                headerFormat = null;
                break;

              default:
                headerFormat = "{name}";

                includeHeaders =
                  exportFormat != ExportFormats.SqlInsert
                  && exportFormat != ExportFormats.SqlSelect
                  && exportFormat != ExportFormats.Text
                  && exportFormat != ExportFormats.Json
                  && exportFormat != ExportFormats.NdJson
                  && exportFormat != ExportFormats.JsonDataSet
                  && exportFormat != ExportFormats.Xml
                  && exportFormat != ExportFormats.SqlCreateTable;
                break;
            }

            // Extra strings that make a field need quoting; filled only when records end with a
            // line break.
            var additionalNeedQuotingCharacters = new List<string>();

            var recordSeparator =
              exportResultsStatement.RecordSeparatorUnexpanded;

            var fieldSeparator =
              exportResultsStatement.FieldSeparatorUnexpanded;

            // Only CSV and TSV get a default field separator, "," and tab; every other format
            // keeps the statement's value, which may be null or empty.
            if (string.IsNullOrEmpty(fieldSeparator))
            {
              if (exportFormat == ExportFormats.Csv)
              {
                fieldSeparator = ",";
              }
              else if (exportFormat == ExportFormats.Tsv)
              {
                fieldSeparator = "\t";
              }
            }

            // CSV and TSV records default to Environment.NewLine; other formats without a record
            // separator keep none.
            if (string.IsNullOrEmpty(recordSeparator))
            {
              if (exportFormat == ExportFormats.Csv || exportFormat == ExportFormats.Tsv)
              {
                recordSeparator = Environment.NewLine;
              }
            }

            // When records end with a line break, all record separators of the technical CSV
            // preset are added as strings that need quoting, so a field holding a line break in
            // any style is quoted.
            if (recordSeparator is "\r\n" or "\n" or "\r")
            {
              additionalNeedQuotingCharacters
                .AddRange(
                  PredefinedExportSettings
                    .TechnicalCsvWithHeaders
                    .RecordSeparators);
            }

            // Separators, quoting strings and replacement texts are used as written in the
            // statement, without expression evaluation.
            var customQuotingChar =
              exportResultsStatement.QuotingCharacterUnexpanded;

            // CSV and TSV default to a double quote as quoting character and two double quotes as
            // the escaped form; other formats keep the statement's value.
            if (string.IsNullOrEmpty(customQuotingChar))
            {
              if (exportFormat == ExportFormats.Csv || exportFormat == ExportFormats.Tsv)
              {
                customQuotingChar = "\"";
              }
            }

            var customEscapedQuoteString =
              exportResultsStatement.EscapedQuotingCharacterUnexpanded;

            if (string.IsNullOrEmpty(customEscapedQuoteString))
            {
              if (exportFormat == ExportFormats.Csv || exportFormat == ExportFormats.Tsv)
              {
                customEscapedQuoteString = "\"\"";
              }
            }

            // Without an explicit SQL clause the SQL is left out.
            var includeSql =
              exportResultsStatement.IncludeSql ?? false;

            // limitRows records whether a limit was given at all; without one the maximum row
            // count is 0.
            var limitRows =
              exportResultsStatement.LimitRows.HasValue;

            var maxExportingRows =
              exportResultsStatement.LimitRows ?? 0;

            // Without an "at least" clause the minimum is 0, so any result, an empty one included,
            // passes the row-count test below.
            var containsAtLeastRows =
              exportResultsStatement.ContainsAtLeastRows ?? 0;

            // Remove and Replace are separate flags. The replacement text is kept only in Replace
            // mode and is null otherwise, for both field and record separators.
            var removeFieldSeparatorInContent =
              exportResultsStatement.FieldSeparatorInContent == SeparatorHandling.Remove;

            var replaceFieldSeparatorInContent =
              exportResultsStatement.FieldSeparatorInContent == SeparatorHandling.Replace;

            var replacementFieldSeparatorString =
              replaceFieldSeparatorInContent
                ? exportResultsStatement.FieldSeparatorReplacementUnexpanded
                : null;

            var removeRecordSeparatorInContent =
              exportResultsStatement.RecordSeparatorInContent == SeparatorHandling.Remove;

            var replaceRecordSeparatorInContent =
              exportResultsStatement.RecordSeparatorInContent == SeparatorHandling.Replace;

            var replacementRecordSeparatorString =
              replaceRecordSeparatorInContent
                ? exportResultsStatement.RecordSeparatorReplacementUnexpanded
                : null;

            stepSpecification = new ScriptingLanguageNextStepSpecification(ScriptingLanguageNextStep.Unspecified, null, false, ScriptingLanguageStatementType.ExportResults);

            // The start event's natural key is the file name as evaluated, before any
            // working-directory resolution.
            TraceStart(
              owner,
              executionOptions,
              stepSpecification,
              null,
              null,
              null,
              fileName);

            // Access is checked twice, once for the statement and once for the function code of
            // the chosen format, so a user may run exports in some formats and not in others.
            scriptingUtilityCore.CheckBasicFunctionAccess(owner, executionOptions, "fenladex_local_stmt_export_results");

            var exportFunctionCode =
              ExportFormatUtility.GetFunctionCode(
                owner,
                executionOptions,
                exportFormat);

            scriptingUtilityCore.CheckBasicFunctionAccess(
              owner,
              executionOptions,
              exportFunctionCode);

            // Without a result set, its data or its fields, nothing is exported and the statement
            // still completes normally.
            if (resultSet != null && resultSet.Data != null && resultSet.Fields != null)
            {
              // Relative file names are resolved against the current working directory; names
              // taken from a file name column during a split are not resolved this way.
              if (!FileUtility.IsPathRooted(owner, executionOptions, fileName))
              {
                fileName = Path.Combine(Helpers.Scripting.CurrentWorkingDirectory(owner, executionOptions), fileName);
              }

              // Fetch all rows for export.
              fetchMoreRows?.Invoke(
                owner,
                executionOptions,
                int.MaxValue);

              var exportSettings = new ExportSettings();

              // Column display defaults set by column statements are passed on as this same
              // object, so headings and widths set earlier apply to this export.
              exportSettings.ColumnProperties = scriptingFieldDisplayDefaults;

              exportSettings.IncludeHeaders = includeHeaders;
              exportSettings.HeaderFormat = headerFormat;

              exportSettings.FieldSeparator = fieldSeparator;

              // An empty record separator becomes null rather than a one-element array.
              exportSettings.RecordSeparators =
                !string.IsNullOrEmpty(recordSeparator) ? new[] {recordSeparator} : null;

              exportSettings.QuotingCharacter = customQuotingChar;

              exportSettings.AdditionalNeedQuotingStrings = additionalNeedQuotingCharacters;
              exportSettings.EscapedQuotingCharacter = customEscapedQuoteString;

              exportSettings.RemoveFieldSeparatorInContent = removeFieldSeparatorInContent;
              exportSettings.RemoveRecordSeparatorInContent = removeRecordSeparatorInContent;
              exportSettings.ReplaceFieldSeparatorInContent = replaceFieldSeparatorInContent;
              exportSettings.ReplacementFieldSeparator = replacementFieldSeparatorString;
              exportSettings.ReplacementRecordSeparator = replacementRecordSeparatorString;
              exportSettings.ReplaceRecordSeparatorInContent = replaceRecordSeparatorInContent;

              exportSettings.IncludeSql = includeSql;
              exportSettings.LimitRows = limitRows;
              exportSettings.MaxExportingRows = maxExportingRows;

              // The evaluated table name is used for the SQL formats.
              exportSettings.NameTargetTable = tableName;

              if (string.IsNullOrEmpty(exportSettings.NameTargetTable))
              {
                exportSettings.NameTargetTable = ":1"; // External bind variable.
              }

              // The export always goes to a file, and the file is not opened afterwards.
              exportSettings.SaveToFile = true;
              exportSettings.FileName = fileName;

              exportSettings.OpenFile = false;

              exportSettings.ExportFormat = exportFormat;
              // A null row range exports every row; the split loop below overwrites the range for
              // each file.
              exportSettings.FirstRow = null;
              exportSettings.LastRow = null;
              exportSettings.IncludedColumnNames = columnNames;

              exportSettings.LastServerStatementExecuted = lastServerStatementExecuted;

              // A file name column without a split column splits on the file name column, so each
              // run of equal names gets its own file.
              if (string.IsNullOrEmpty(splitColumnName) && !string.IsNullOrEmpty(fileNameColumnName))
              {
                splitColumnName = fileNameColumnName;
              }

              // The minimum row count gates both the split export and the single-file export.
              if (resultSet.Data.Count >= containsAtLeastRows)
              {
                if (!string.IsNullOrEmpty(splitColumnName))
                {
                  // A split export of an empty result writes no file at all.
                  if (resultSet.Data.Count > 0)
                  {
                    // Numbers the files of a split without a file name column, starting at 1.
                    int exportCounter = 1;

                    var columnPositionSplit = resultSet.Fields.GetPositionByColumnNameSafe(owner, executionOptions, splitColumnName);
                    int columnPositionFile = -1;

                    if (!string.IsNullOrEmpty(fileNameColumnName))
                    {
                      columnPositionFile = resultSet.Fields.GetPositionByColumnNameSafe(owner, executionOptions, fileNameColumnName);
                    }

                    // Rows are read in order and a new file starts whenever the split value
                    // differs from the row before, so equal values must be adjacent to share a
                    // file; values A, B, A produce three files.
                    string previousSplitValue = null;
                    string previousTargetFileNameValue = null;
                    string targetFileNameValue = null;
                    long? firstRow = null;
                    string targetFileName = null;

                    // ReSharper disable once ConvertToConstant.Local
                    for (long rowIndex = 0; rowIndex <= resultSet.Data.Count; rowIndex++)
                    {
                      // The loop runs one step past the last row; that extra step, marked by
                      // endOfFile, saves the last group.
                      executionOptions.CancellationToken.ThrowIfCancellationRequested();

                      var endOfFile = rowIndex == resultSet.Data.Count;

                      string splitValue;

                      if (!endOfFile)
                      {
                        // Values are compared as their interpolated text, so a null value becomes
                        // an empty string, which still differs from the initial null previous
                        // value.
                        splitValue = $"{resultSet.Data[(int)rowIndex][columnPositionSplit]}";
                      }
                      else
                      {
                        splitValue = "<<EOF>>";
                      }

                      // A group is saved when the value changes or the data ends, but not on the
                      // very first row, which only opens a group. For values A, A, B: row 0 opens
                      // a group at 0, row 2 saves rows 0 to 1 and opens a group at 2, and the end
                      // step saves rows 2 to 2.
                      var differ = endOfFile || splitValue != previousSplitValue;
                      var firstTime = !endOfFile && firstRow == null;
                      var save = differ && !firstTime;

                      if (save)
                      {
                        // The trace line shows the row where the change was found, the old and new
                        // values, and the file the finished group is saved as.
                        DraritixTrace.WriteLine(
                          owner,
                          executionOptions,
                          $"Split on row {rowIndex:N0} since the split column changed from '{previousSplitValue}' to '{splitValue}', save as '{targetFileName}'.",
                          "itgenqtl176");

                        // The shared settings get the inclusive row range of the group just closed
                        // before Export writes it.
                        exportSettings.FirstRow = firstRow;
                        exportSettings.LastRow = rowIndex - 1;

                        Export(
                          owner,
                          executionOptions,
                          resultSet,
                          targetFileName,
                          exportSettings);

                        // Remembers the name of the group just written, so the end step can carry
                        // it over.
                        previousTargetFileNameValue = targetFileNameValue;
                      }

                      // On every change the target for the new group is chosen, from the file name
                      // column when there is one and as a numbered name otherwise.
                      if (differ)
                      {
                        if (columnPositionFile != -1)
                        {
                          if (!endOfFile)
                          {
                            targetFileNameValue = $"{resultSet.Data[(int)rowIndex][columnPositionFile]}";
                          }
                          else
                          {
                            // At the end step there is no row to read, so the previous name
                            // carries over; nothing is saved after it.
                            targetFileNameValue = previousTargetFileNameValue;
                          }

                          // Names from the file name column are used exactly as they stand in the
                          // data.
                          targetFileName = targetFileNameValue;
                        }
                        else
                        {
                          // Numbered names are built from the base file name with suffixes "-1",
                          // "-2" and so on through GetFileNameWithSuffixBeforeExtension. At the
                          // end step this still runs once more and advances the counter, without
                          // any file being written.
                          targetFileName = FileUtility.GetFileNameWithSuffixBeforeExtension(
                                             fileName,
                                             $"-{exportCounter}");

                          exportCounter++;
                        }

                        // The new group starts at the current row, and its value becomes the one
                        // later rows are compared with.
                        firstRow = rowIndex;
                        previousSplitValue = splitValue;
                      }
                    }
                  }
                }
                else
                {
                  // Without a split the whole result goes to the single resolved file.
                  Export(
                    owner,
                    executionOptions,
                    resultSet,
                    fileName,
                    exportSettings);
                }
              }
              else
              {
                // A result with fewer rows than required is skipped with a trace line and no
                // error.
                DraritixTrace.WriteLine(
                  owner,
                  executionOptions,
                  $"Skip export since data set has only {resultSet.Data.Count:N0} rows, but at least {containsAtLeastRows:N0} are required for an export.",
                  "itgenqtl177");
              }
            }

            nextStepSpecification = stepSpecification;
            break;
          }
          case ExitStatement exitStatement:
          {
            // The exit code is evaluated even when absent, from an empty string, and converted to
            // an integer.
            var exitCode =
              DataUtility.ConvertToInt32(
                owner,
                executionOptions,
                scriptingUtilityCore.EvaluateScriptingExpression(
                  owner,
                  executionOptions,
                  exitStatement.ExitCodeUnexpanded ?? string.Empty,
                  resultSet));
            // The only local statement whose step is Exit; the caller ends the script with this
            // code.
            stepSpecification =
              new ScriptingLanguageNextStepSpecification(
                ScriptingLanguageNextStep.Exit,
                exitCode,
                false,
                ScriptingLanguageStatementType.Exit);

            // ToString on a nullable with no value gives an empty string, so an exit without a
            // code has an empty natural key.
            TraceStart(
              owner,
              executionOptions,
              stepSpecification,
              null,
              null,
              null,
              exitCode.ToString());

            scriptingUtilityCore.CheckBasicFunctionAccess(owner, executionOptions, "fenladex_local_stmt_exit");

            nextStepSpecification = stepSpecification;
            break;
          }

          default:
            // Reached only for a parsed statement type with no case above; it is reported as a
            // system error naming the type.
            throw new DraritixSystemException(
              owner,
              executionOptions,
              "itgenqtl134",
              $"There is no execution branch for the recognised statement of type '{outterScriptingStatement?.GetType().Name}'.");
        }

        // true tells the caller the statement was handled locally.
        return true;
      }

      // A bare "exit", matched exactly after trimming, ends the script with no exit code even
      // though it was not recognised as local.
      if (adjustedStatement == "exit")
      {
        stepSpecification =
          new ScriptingLanguageNextStepSpecification(
            ScriptingLanguageNextStep.Exit,
            null,
            false,
            ScriptingLanguageStatementType.Exit);

        TraceStart(owner, executionOptions, stepSpecification, null, null, null, null);

        scriptingUtilityCore.CheckBasicFunctionAccess(owner, executionOptions, "fenladex_local_stmt_exit");

        nextStepSpecification = stepSpecification;
        return true;
      }

      // This statement is not handled client-side, so skip but specify default continuation.
      stepSpecification =
        new ScriptingLanguageNextStepSpecification(
          ScriptingLanguageNextStep.Unspecified,
          null,
          false,
          ScriptingLanguageStatementType.None);

      nextStepSpecification = stepSpecification;
      return false;
    }
    catch (Exception processException)
    {
      // The statement, both forms of the last server statement, the bind variables and the flags
      // are attached under separate keys, so they travel with the exception; "throw;" rethrows it
      // with its stack trace unchanged.
      processException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-local-query-process-statement-cmd", statement);
      processException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-local-query-process-statement-last-server", lastServerStatementExecutedWithoutExpansion);
      processException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-local-query-process-statement-last-server-expanded", lastServerStatementExecuted);
      processException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-local-query-process-statement-bind-variables", bindVariables?.ToString());
      processException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-local-query-process-statement-show-results-grid", showResultsInGrid);
      processException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-local-query-process-statement-show-statistics", showStatistics);
      processException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-local-query-process-statement-memorize-statistics", memorizeStatisticsInSqlHistory);
      processException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-local-query-process-statement-allow-paging", allowPaging);

      throw;
    }
  }

  /// <summary>
  /// Checks the target and writes one file in the format from exportSettings, then registers it. A
  /// failure gets the file name attached to the exception; if a file was left behind it is still
  /// registered with the exception before the error is rethrown.
  /// </summary>
  private void Export(
    GlobalState owner,
    ExecutionOptions executionOptions,
    ResultSet result,
    string fileName,
    ExportSettings exportSettings)
  {
    try
    {
      // A missing file name or settings object is a system error, while a missing result set is a
      // validation error with a hint.
      if (string.IsNullOrEmpty(fileName))
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgenqtl094",
          "File name missing.");
      }

      if (result == null)
      {
        throw new ValidationException(
          owner,
          executionOptions,
          "itgenqtl052",
          DataContext.Current.Translations.fenladex_result_set_to_be_exported_not_provided,
          DataContext.Current.Translations.fenladex_please_provide_result_set);
      }

      if (exportSettings == null)
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgenqtl053",
          DataContext.Current.Translations.fenladex_export_settings_not_provided,
          DataContext.Current.Translations.fenladex_please_provide_export_settings);
      }

      // A file name that names an existing directory is refused before anything is written.
      if (Directory.Exists(fileName))
      {
        throw new ValidationException(
          owner,
          executionOptions,
          "itgenqtl104",
          StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_qtl104_user_message_par1, fileName),
          DataContext.Current.Translations.fenladex_qtl104_hint);
      }

      // The target directory must already exist, since Export does not create it. A file name with
      // no directory part gives an empty directory name, which Directory.Exists reports as
      // missing.
      var directoryName = Path.GetDirectoryName(fileName);

      var directoryExists =
        Directory.Exists(directoryName);

      if (!directoryExists)
      {
        throw new ValidationException(
          owner,
          executionOptions,
          "itgenqtl115",
          StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_qtl115_user_message_par2, fileName, directoryName),
          DataContext.Current.Translations.fenladex_qtl115_hint);
      }

      // Routing by format: Csv and Tsv call ExportToTsv and Text calls ExportToCsv; those two
      // methods differ in their license checks and both end in ExportToText.
      switch (exportSettings.ExportFormat)
      {
        case ExportFormats.Xlsx:
        case ExportFormats.MsExcel:
          ExportToExcel(
            owner,
            executionOptions,
            result,
            fileName,
            exportSettings);

          break;

        case ExportFormats.Csv:
          ExportToTsv(
            owner,
            executionOptions,
            result,
            fileName,
            exportSettings);

          break;

        case ExportFormats.Tsv:
          ExportToTsv(
            owner,
            executionOptions,
            result,
            fileName,
            exportSettings);

          break;

        case ExportFormats.Text:
          ExportToCsv(
            owner,
            executionOptions,
            result,
            fileName,
            exportSettings);

          break;

        case ExportFormats.Xml:
          // A StreamWriter on a path creates or overwrites the file and writes UTF-8 without a
          // byte order mark; the using block closes it before the file is registered.
          using (StreamWriter sw = new (fileName))
          {
            DataUtility.ExportToXml(
              owner,
              executionOptions,
              result,
              sw,
              exportSettings);
          }

          break;

        case ExportFormats.Json:
          using (StreamWriter sw = new (fileName))
          {
            DataUtility.ExportToJson(
              owner,
              executionOptions,
              result,
              sw,
              exportSettings);
          }

          break;

        case ExportFormats.NdJson:
          using (StreamWriter sw = new (fileName))
          {
            DataUtility.ExportToNdJson(
              owner,
              executionOptions,
              result,
              sw,
              exportSettings);
          }

          break;

        case ExportFormats.JsonDataSet:
          using (StreamWriter sw = new (fileName))
          {
            DataUtility.ExportToJsonDataSet(
              owner,
              executionOptions,
              result,
              sw,
              exportSettings);
          }

          break;

        case ExportFormats.SqlCreateTable:
          using (StreamWriter sw = new (fileName))
          {
            // The SQL text comes from the active connection provider; with no active provider the
            // text is null and the file ends up empty.
            var sql =
              DataContext
                .Current
                .GetConnectionManager(owner, executionOptions)
                .ActiveConnectionProvider
                ?.SqlCreateTableText(
                  owner,
                  executionOptions,
                  null,
                  result.Fields,
                  exportSettings);

            // The whole SQL text is built in memory first and then written in one call.
            sw.Write(sql);
          }

          break;

        case ExportFormats.SqlInsert:
          using (StreamWriter sw = new (fileName))
          {
            var sql =
              DataContext
                .Current
                .GetConnectionManager(owner, executionOptions)
                .ActiveConnectionProvider
                ?.SqlInsertText(
                  owner,
                  executionOptions,
                  null,
                  result.Fields,
                  result.Data,
                  exportSettings,
                  true);

            sw.Write(sql);
          }

          break;

        case ExportFormats.SqlSelect:
          using (StreamWriter sw = new (fileName))
          {
            var sql =
              DataContext
                .Current
                .GetConnectionManager(owner, executionOptions)
                .ActiveConnectionProvider
                ?.SqlSelectText(
                  owner,
                  executionOptions,
                  null,
                  result.Fields,
                  exportSettings,
                  true);

            sw.Write(sql);
          }

          break;

        case ExportFormats.Html:
          using (StreamWriter sw = new (fileName))
          {
            DataUtility.ExportToHtml(
              owner,
              executionOptions,
              result,
              sw,
              exportSettings);
          }

          break;

        case ExportFormats.MsRtf:
          using (StreamWriter sw = new (fileName))
          {
            DataUtility.ExportToRtf(
              owner,
              executionOptions,
              result,
              sw,
              exportSettings);
          }

          break;

        // These formats are known but not handled on this path; they raise a validation error
        // naming the format.
        case ExportFormats.MsXps:
        case ExportFormats.MsWord:
        case ExportFormats.AdobePdf:
          throw new ValidationException(
            owner,
            executionOptions,
            "itgenqtl034",
            StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_qtl034_user_message_par1, exportSettings.ExportFormat));

        default:
          // Any other format value raises a validation error with its own code.
          throw new ValidationException(
            owner,
            executionOptions,
            "itgenqtl035",
            StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_qtl035_user_message_par1, exportSettings.ExportFormat));
      }

      // Registered only after the writer has been closed, so the recorded size is the final one.
      TraceEndSuccess(
        owner,
        executionOptions,
        fileName,
        null);
    }
    catch (Exception exportException)
    {
      exportException
        .Data.AddOrKeepUntyped(
          owner,
          executionOptions,
          "draritix-producer-export-file-name",
          fileName);

      // A partly written file is still registered, with the exception, so it stays tracked; a
      // failure before the file exists registers nothing.
      if (!string.IsNullOrEmpty(fileName) && File.Exists(fileName))
      {
        TraceEndSuccess(
          owner,
          executionOptions,
          fileName,
          exportException);
      }

      throw;
    }
  }

  /// <summary>
  /// Registers a written file as a managed export with a permanent life cycle that expires ten
  /// years after the current UTC time. It is called on success with a null exception, and by Export
  /// also after a failure that left a file.
  /// </summary>
  private static void TraceEndSuccess(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string fileName,
    Exception exportException)
  {
    var fileInfo = new FileInfo(fileName);

    long? fileSize;

    // The size is null when the file does not exist at the moment of registration.
    if (!fileInfo.Exists)
    {
      fileSize = null;
    }
    else
    {
      fileSize = fileInfo.Length;
    }

    // The context ties the file to the pool identity from the execution options and to the export
    // file type.
    var fileToRegister =
      new ManagedFileContext(
        owner,
        executionOptions,
        executionOptions.PoolIdentityId,
        "itgenqtl304",
        ManagedFileTypes.Exports,
        ManagedFileLifeCycle.Permanent(
          owner,
          executionOptions,
          "export",
          DateTime.UtcNow.AddYears(10)));

    // The exception, if any, is recorded with the write, so a failed export is registered
    // differently from a successful one.
    ManagedFilesUtility
      .RegisterWrite(
        owner,
        executionOptions,
        null,
        fileToRegister,
        fileName,
        fileSize,
        null,
        exportException,
        null, null, null, null, null, null, null, null);
  }

  /// <summary>
  ///   Export to CSV or anotehr text file.
  /// </summary>
  /// <param name="owner">Security context.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="result">Result set.</param>
  /// <param name="fileName">File name to write to.</param>
  /// <param name="exportSettings">Settings used during this export.</param>
  /// <param name="fieldSeparator">String used to separate fields.</param>
  /// <param name="quotingChar">String used to quote text strings.</param>
  /// <param name="escapedQuoteString">String used to escape quote strings within text strings.</param>
  private static void ExportToText(
    GlobalState owner,
    ExecutionOptions executionOptions,
    ResultSet result,
    string fileName,
    ExportSettings exportSettings,
    string fieldSeparator = ",",
    string quotingChar = "\"",
    string escapedQuoteString = "\"\"")
  {
    // Checks its inputs and row-count license tiers, then writes through DataUtility.ExportToCsv
    // with the separators and quoting held in exportSettings.
    if (string.IsNullOrEmpty(fileName))
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenqtl095",
        "File name missing for export to CSV or text file.");
    }

    if (exportSettings == null)
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenqtl096",
        "Export settings missing for export to CSV or text file.");
    }

    if (result == null)
    {
      throw new ValidationException(
        owner,
        executionOptions,
        "itgenqtl059",
        DataContext.Current.Translations.fenladex_result_set_to_be_exported_not_provided,
        DataContext.Current.Translations.fenladex_please_provide_result_set);
    }

    // Tiers are tested from the top and only the first match applies: more than 1000 rows needs
    // the over_1000 privilege, 101 to 1000 the over_100 one, 11 to 100 the over_10 one, and 10
    // rows or fewer need none. For example 250 rows checks only the over_100 privilege.
    long rows = result.Data.Count;

    if (rows > 1000)
    {
      if (!UtilityBaseCore.Current.IsUserPrivileged(owner, executionOptions, "fenladex_export_to_csv_over_1000"))
      {
        throw new DraritixLicenceException(
          owner,
          executionOptions,
          "itgenlic197",
          StringifyFormat.FormatSafe(
            DataContext.Current.Translations.fenladex_fix_export_limit_msg,
            rows,
            1000),
          DataContext.Current.Translations.fenladex_fix_export_limit_hint);
      }
    }
    else if (rows > 100)
    {
      if (!UtilityBaseCore.Current.IsUserPrivileged(owner, executionOptions, "fenladex_export_to_csv_over_100"))
      {
        throw new DraritixLicenceException(
          owner,
          executionOptions,
          "itgenlic198",
          StringifyFormat.FormatSafe(
            DataContext.Current.Translations.fenladex_fix_export_limit_msg,
            rows,
            100),
          DataContext.Current.Translations.fenladex_fix_export_limit_hint);
      }
    }
    else if (rows > 10)
    {
      if (!UtilityBaseCore.Current.IsUserPrivileged(owner, executionOptions, "fenladex_export_to_csv_over_10"))
      {
        throw new DraritixLicenceException(
          owner,
          executionOptions,
          "itgenlic199",
          StringifyFormat.FormatSafe(
            DataContext.Current.Translations.fenladex_fix_export_limit_msg,
            rows,
            10),
          DataContext.Current.Translations.fenladex_fix_export_limit_hint);
      }
    }

    // The writer is created only after every check has passed, so a refused export leaves no file
    // behind.
    using (StreamWriter sw = new (fileName))
    {
      DataUtility
        .ExportToCsv(
          owner,
          executionOptions,
          result,
          sw,
          exportSettings);
    }
  }

  /// <summary>
  ///   Export to a comma separated value file.
  /// </summary>
  /// <param name="owner">Security context.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="result">Result set.</param>
  /// <param name="fileName">File to write result to.</param>
  /// <param name="exportSettings">Settings used during this export.</param>
  private static void ExportToCsv(
    GlobalState owner,
    ExecutionOptions executionOptions,
    ResultSet result,
    string fileName,
    ExportSettings exportSettings)
  {
    // Checks its inputs and the same privilege tiers as ExportToText, then hands over to it for
    // writing.
    if (string.IsNullOrEmpty(fileName))
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenqtl097",
        "File name missing.");
    }

    if (result == null)
    {
      throw new ValidationException(
        owner,
        executionOptions,
        "itgenqtl062",
        DataContext.Current.Translations.fenladex_result_set_to_be_exported_not_provided,
        DataContext.Current.Translations.fenladex_please_provide_result_set);
    }

    // Same tiers and privilege keys as ExportToText but different diagnostic codes. ExportToText
    // checks the same keys again, so a refusal raised here simply comes first.
    long rows = result.Data.Count;

    if (rows > 1000)
    {
      if (!UtilityBaseCore.Current.IsUserPrivileged(owner, executionOptions, "fenladex_export_to_csv_over_1000"))
      {
        throw new DraritixLicenceException(
          owner,
          executionOptions,
          "itgenlic493",
          StringifyFormat.FormatSafe(
            DataContext.Current.Translations.fenladex_fix_export_limit_msg,
            rows,
            1000),
          DataContext.Current.Translations.fenladex_fix_export_limit_hint);
      }
    }
    else if (rows > 100)
    {
      if (!UtilityBaseCore.Current.IsUserPrivileged(owner, executionOptions, "fenladex_export_to_csv_over_100"))
      {
        throw new DraritixLicenceException(
          owner,
          executionOptions,
          "itgenlic492",
          StringifyFormat.FormatSafe(
            DataContext.Current.Translations.fenladex_fix_export_limit_msg,
            rows,
            100),
          DataContext.Current.Translations.fenladex_fix_export_limit_hint);
      }
    }
    else if (rows > 10)
    {
      if (!UtilityBaseCore.Current.IsUserPrivileged(owner, executionOptions, "fenladex_export_to_csv_over_10"))
      {
        throw new DraritixLicenceException(
          owner,
          executionOptions,
          "itgenlic491",
          StringifyFormat.FormatSafe(
            DataContext.Current.Translations.fenladex_fix_export_limit_msg,
            rows,
            10),
          DataContext.Current.Translations.fenladex_fix_export_limit_hint);
      }
    }

    ExportToText(
      owner,
      executionOptions,
      result,
      fileName,
      exportSettings,
      escapedQuoteString: "\"\"");
  }

  /// <summary>
  ///   Export to a comma or tabulator separated value file.
  /// </summary>
  /// <param name="owner">Security context.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="result">Result set.</param>
  /// <param name="fileName">Ful filename w path of the file to write.</param>
  /// <param name="exportSettings">Export settings used for the export.</param>
  private static void ExportToTsv(
    GlobalState owner,
    ExecutionOptions executionOptions,
    ResultSet result,
    string fileName,
    ExportSettings exportSettings)
  {
    // Checks its inputs and license tiers for text exports, then hands over to ExportToText for
    // writing.
    if (string.IsNullOrEmpty(fileName))
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenqtl098",
        "File name missing.");
    }

    if (result == null)
    {
      throw new ValidationException(
        owner,
        executionOptions,
        "itgenqtl061",
        DataContext.Current.Translations.fenladex_result_set_to_be_exported_not_provided,
        DataContext.Current.Translations.fenladex_please_provide_result_set);
    }

    // License checks use the txt keys, and any answer other than true, null included, refuses.
    // ExportToText then also applies the CSV privilege tiers, so a TSV export of 50 rows needs
    // both the over_10 license and the over_10 privilege.
    long rows = result.Data.Count;

    if (rows > 1000)
    {
      if (UtilityBaseCore.Current.IsUserLicensed(owner, executionOptions, "fenladex_export_to_txt_over_1000") != true)
      {
        throw new DraritixLicenceException(
          owner,
          executionOptions,
          "itgenlic200",
          StringifyFormat.FormatSafe(
            DataContext.Current.Translations.fenladex_fix_export_limit_msg,
            rows,
            1000),
          DataContext.Current.Translations.fenladex_fix_export_limit_hint);
      }
    }
    else if (rows > 100)
    {
      if (UtilityBaseCore.Current.IsUserLicensed(owner, executionOptions, "fenladex_export_to_txt_over_100") != true)
      {
        throw new DraritixLicenceException(
          owner,
          executionOptions,
          "itgenlic201",
          StringifyFormat.FormatSafe(
            DataContext.Current.Translations.fenladex_fix_export_limit_msg,
            rows,
            100),
          DataContext.Current.Translations.fenladex_fix_export_limit_hint);
      }
    }
    else if (rows > 10)
    {
      if (UtilityBaseCore.Current.IsUserLicensed(owner, executionOptions, "fenladex_export_to_txt_over_10") != true)
      {
        throw new DraritixLicenceException(
          owner,
          executionOptions,
          "itgenlic202",
          StringifyFormat.FormatSafe(
            DataContext.Current.Translations.fenladex_fix_export_limit_msg,
            rows,
            10),
          DataContext.Current.Translations.fenladex_fix_export_limit_hint);
      }
    }

    ExportToText(
      owner,
      executionOptions,
      result,
      fileName,
      exportSettings,
      escapedQuoteString: "\"\"");
  }

  /// <summary>
  ///   Export to an Excel file.
  /// </summary>
  /// <param name="owner">Security context.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="result">Result set.</param>
  /// <param name="fileName">Ful filename w path of the file to write.</param>
  /// <param name="exportSettings">Export settings used for the export.</param>
  private void ExportToExcel(
    GlobalState owner,
    ExecutionOptions executionOptions,
    ResultSet result,
    string fileName,
    ExportSettings exportSettings)
  {
    // The Excel exporter takes a list of result sets; a one-element list exports this result
    // alone, and only the returned bytes are used.
    var (_, bytes) =
      ExcelExport
        .ExportToExcel(
          owner,
          executionOptions,
          DataContext.Current.GetConnectionManager(owner, executionOptions),
          exportSettings,
          new List<ResultSet> {result},
          null,
          Application.GetApplicationName(owner, executionOptions),
          Application.GetApplicationNameWithVersion(owner, executionOptions),
          null);

    // Writes the bytes in one call; Export registers the file after this method returns.
    FileBasicUtility
      .WriteAllBytesToFile(
        owner,
        executionOptions,
        fileName,
        bytes,
        false);
  }
}
