/*
 * Converts the parse tree of one Draritix Script local statement into the matching LocalStatement
 * object. It also rejects parameter combinations that the grammar accepts but the statement cannot
 * hold. Build records the line and column of the statement's 'local' token in two fields, then
 * dispatches through VisitStatement to the one Visit override for the statement's rule. Every
 * override passes those saved fields to the object it creates, so Build must run before any visit.
 * Quoted text, numbers and name lists go through shared static helpers. When an option is given
 * twice or clashes with an earlier one, the Ensure helpers throw a
 * DraritixScriptStatementException carrying a DraritixScriptSyntaxError placed at that option,
 * which TryParse of DraritixScriptParser catches and returns as its error.
 */
using System;
using System.Collections.Generic;

using Antlr4.Runtime;
using Antlr4.Runtime.Tree;

using Draritix.Data;

namespace Draritix.Producer.DraritixScriptLanguage;

/// <summary>
///   Turns a parse tree of the grammar of <see cref="DraritixScript"/> into the statement object of
///   <see cref="LocalStatement"/>.
/// </summary>
/// <remarks>
///   Every statement gets the line and column of its keyword 'local'.
/// </remarks>
public sealed class DraritixScriptStatementBuilder
  : DraritixScriptBaseVisitor<LocalStatement>
{
  /// <summary>
  /// Column of the 'local' token of the statement being built. It is read by every Visit override
  /// and set only by Build, so the overrides must be reached through Build to carry the right
  /// position.
  /// </summary>
  private int columnNumber;

  /// <summary>
  /// Turns the parse tree of a statement into its statement object.
  /// </summary>
  /// <exception cref="ArgumentNullException">When <paramref name="context"/> is <see langword="null"/>.</exception>
  public LocalStatement Build(
    DraritixScript.LocalStatementContext context)
  {
    // A null tree is refused up front; the LOCAL() call below would otherwise dereference null.
    if (context == null)
    {
      throw new ArgumentNullException(nameof(context));
    }

    IToken localToken = context.LOCAL().Symbol;

    // These fields must be set before the visit below, because each override copies them into the
    // object it creates; a builder reused for another statement simply overwrites them.
    lineNumber   = localToken.Line;
    columnNumber = localToken.Column;

    // Only the statement rule is visited; the 'local' token needs no object of its own.
    LocalStatement result = Visit(context.statement());

    // A null result means the visit reached a rule for which no override here returns an object;
    // this is raised as an exception rather than as a script problem, since the text did fit the
    // grammar.
    if (result == null)
    {
      throw new InvalidOperationException(
        $"The parse tree of '{context.GetText()}' yielded no statement, which means a rule of the grammar has no counterpart in {nameof(DraritixScriptStatementBuilder)}.");
    }

    return result;
  }

  /// <summary>
  /// Only the first child is visited; the override for whichever statement rule stands there
  /// produces the result.
  /// </summary>
  public override LocalStatement VisitStatement(DraritixScript.StatementContext context)
  {
    return Visit(context.GetChild(0));
  }

  /*--------------------------------------------------------------
  Database connections.
  --------------------------------------------------------------*/

  public override LocalStatement VisitDiscoverConnectionsStmt(
    DraritixScript.DiscoverConnectionsStmtContext context)
  {
    // Statements without parameters, like this one, carry only the saved position of their 'local'
    // token.
    return new DiscoverConnectionsStatement(lineNumber, columnNumber);
  }

  /*--------------------------------------------------------------
  Settings and work environment.
  --------------------------------------------------------------*/

  public override LocalStatement VisitPreferencesStmt(
    DraritixScript.PreferencesStmtContext context)
  {
    return new PreferencesStatement(lineNumber, columnNumber);
  }

  public override LocalStatement VisitConfigureLicenseStmt(
    DraritixScript.ConfigureLicenseStmtContext context)
  {
    return new ConfigureLicenseStatement(lineNumber, columnNumber);
  }

  public override LocalStatement VisitDiagnosticsStmt(
    DraritixScript.DiagnosticsStmtContext context)
  {
    return new DiagnosticsStatement(lineNumber, columnNumber);
  }

  public override LocalStatement VisitTraceStmt(
    DraritixScript.TraceStmtContext context)
  {
    // The action is chosen by the type of alternative context that the traceAction rule produced;
    // a file name exists only for the 'to file on' alternative and stays null otherwise.
    TraceStatementAction action;
    string               outputFileName = null;

    switch (context.traceAction())
    {
      case DraritixScript.TraceOnContext:
        action = TraceStatementAction.On;
        break;

      case DraritixScript.TraceOffContext:
        action = TraceStatementAction.Off;
        break;

      case DraritixScript.TraceToFileOnContext tofileOnCtx:
        action = TraceStatementAction.ToFileOn;

        // The file name is optional even within 'to file on'; without it the statement gets a null
        // file name.
        if (tofileOnCtx.QUOTED() != null)
        {
          outputFileName = Unquote(tofileOnCtx.QUOTED());
        }

        break;

      case DraritixScript.TraceToFileOffContext:
        action = TraceStatementAction.ToFileOff;
        break;

      // Any other alternative, and also a null traceAction, which matches none of the type
      // patterns, falls through to Show.
      default:
        action = TraceStatementAction.Show;
        break;
    }

    return new TraceStatement(lineNumber, columnNumber, action, outputFileName);
  }

  public override LocalStatement VisitDataCacheStmt(
    DraritixScript.DataCacheStmtContext context)
  {
    return new DataCacheStatement(lineNumber, columnNumber);
  }

  public override LocalStatement VisitExecuteLastSqlStmt(
    DraritixScript.ExecuteLastSqlStmtContext context)
  {
    return new ExecuteLastSqlStatement(lineNumber, columnNumber);
  }

  public override LocalStatement VisitLogOnStmt(
    DraritixScript.LogOnStmtContext context)
  {
    // Each clause value starts as null, or false for silent, which also marks the clause as not
    // yet seen, so the checks below can detect a repeated clause.
    string connectionName = null;
    string userName = null;
    string encryptedPassword = null;
    string password = null;
    bool silent = false;

    // Clauses may come in any order; each is checked for repetition before its value is stored, so
    // 'connection "a" connection "b"' stops at the second one with a DuplicateOption problem.
    foreach (DraritixScript.LogOnClauseContext clauseContext in context.logOnClause())
    {
      switch (clauseContext)
      {
        case DraritixScript.LogOnConnectionClauseContext connectionCtx:
          EnsureNotRepeated(connectionName != null, connectionCtx, "connection");
          connectionName = Unquote(connectionCtx.QUOTED());
          break;

        case DraritixScript.LogOnUserClauseContext userCtx:
          EnsureNotRepeated(userName != null, userCtx, "user");
          userName = Unquote(userCtx.QUOTED());
          break;

        case DraritixScript.LogOnEncryptedPasswordClauseContext pwdEncCtx:
          EnsureNotRepeated(encryptedPassword != null, pwdEncCtx, "encryptedpassword");
          encryptedPassword = Unquote(pwdEncCtx.QUOTED());
          break;

        case DraritixScript.LogOnPasswordClauseContext pwdCtx:
          EnsureNotRepeated(password != null, pwdCtx, "password");
          password = Unquote(pwdCtx.QUOTED());
          break;

        // Every clause that is none of the four quoted ones is taken to be the silent clause.
        default:
          EnsureNotRepeated(silent, clauseContext, "silent");
          silent = true;
          break;
      }
    }

    return new LogOnStatement(lineNumber, columnNumber, connectionName, userName, encryptedPassword, password, silent);
  }

  public override LocalStatement VisitExitStmt(
    DraritixScript.ExitStmtContext context)
  {
    // The exit code is kept as the written text of a number or variable and is not evaluated here;
    // it is null when the statement gives none.
    return new ExitStatement(
      lineNumber,
      columnNumber,
      context.numberOrVariable()?.GetText());
  }

  public override LocalStatement VisitLoadLicenseStmt(
    DraritixScript.LoadLicenseStmtContext context)
  {
    return new LoadLicenseStatement(lineNumber, columnNumber, Unquote(context.QUOTED()));
  }

  public override LocalStatement VisitWaitStmt(
    DraritixScript.WaitStmtContext context)
  {
    // Unlike exit, the duration is read without a null check, so this code relies on it being
    // present; its text is stored unevaluated.
    return new WaitStatement(lineNumber, columnNumber, context.numberOrVariable().GetText());
  }

  public override LocalStatement VisitOnErrorStmt(
    DraritixScript.OnErrorStmtContext context)
  {
    OnErrorApproach approach;

    // The keywords are tested in this order and the first one found decides the approach; when
    // none of the five is present, the approach is ExitWarning.
    if (context.DEFAULT() != null)
    {
      approach = OnErrorApproach.Default;
    }
    else if (context.IGNORE() != null)
    {
      approach = OnErrorApproach.Ignore;
    }
    else if (context.CONTINUE() != null)
    {
      approach = OnErrorApproach.Continue;
    }
    else if (context.SUCCESS() != null)
    {
      approach = OnErrorApproach.ExitSuccess;
    }
    else if (context.FAILURE() != null)
    {
      approach = OnErrorApproach.ExitFailure;
    }
    else
    {
      approach = OnErrorApproach.ExitWarning;
    }

    return new OnErrorStatement(lineNumber, columnNumber, approach);
  }

  public override LocalStatement VisitCreateDirectoryStmt(
    DraritixScript.CreateDirectoryStmtContext context)
  {
    return new CreateDirectoryStatement(lineNumber, columnNumber, Unquote(context.QUOTED()));
  }

  public override LocalStatement VisitMoveFilesStmt(
    DraritixScript.MoveFilesStmtContext context)
  {
    return new MoveFilesStatement(
      lineNumber, columnNumber, Unquote(context.QUOTED(0)), Unquote(context.QUOTED(1)));
  }

  public override LocalStatement VisitDeleteFilesStmt(
    DraritixScript.DeleteFilesStmtContext context)
  {
    return new DeleteFilesStatement(lineNumber, columnNumber, Unquote(context.QUOTED()));
  }

  public override LocalStatement VisitOpenFileStmt(
    DraritixScript.OpenFileStmtContext context)
  {
    return new OpenFileStatement(lineNumber, columnNumber, Unquote(context.QUOTED()));
  }

  public override LocalStatement VisitOpenUrlStmt(
    DraritixScript.OpenUrlStmtContext context)
  {
    return new OpenUrlStatement(lineNumber, columnNumber, Unquote(context.QUOTED()));
  }

  public override LocalStatement VisitShowMessageStmt(
    DraritixScript.ShowMessageStmtContext context)
  {
    return new ShowMessageStatement(lineNumber, columnNumber, Unquote(context.QUOTED()));
  }

  public override LocalStatement VisitCheckSqlStmt(
    DraritixScript.CheckSqlStmtContext context)
  {
    return new CheckSqlStatement(lineNumber, columnNumber, Unquote(context.QUOTED()));
  }

  public override LocalStatement VisitHostStmt(
    DraritixScript.HostStmtContext context)
  {
    // QUOTED() gives the quoted arguments in the order written; the first three are read
    // unconditionally, so fewer than three would throw here, while a fourth is optional and
    // becomes null when missing.
    ITerminalNode[] parts = context.QUOTED();

    return new HostStatement(
      lineNumber,
      columnNumber,
      Unquote(parts[0]),
      Unquote(parts[1]),
      Unquote(parts[2]),
      parts.Length > 3 ? Unquote(parts[3]) : null);
  }

  /*--------------------------------------------------------------
  Variables.
  --------------------------------------------------------------*/

  public override LocalStatement VisitDefineStmt(
    DraritixScript.DefineStmtContext context)
  {
    // The variable name is kept as its raw text, while the value is stripped of its quotes.
    return new DefineVariableStatement(
      lineNumber,
      columnNumber,
      context.name().GetText(),
      Unquote(context.QUOTED()));
  }

  public override LocalStatement VisitUndefineStmt(
    DraritixScript.UndefineStmtContext context)
  {
    return new UndefineVariableStatement(lineNumber, columnNumber, context.name().GetText());
  }

  public override LocalStatement VisitColumnStmt(
    DraritixScript.ColumnStmtContext context)
  {
    // With 'clear', the quoted text is not read at all and null is passed instead; the optional
    // number or variable is passed either way, as null when absent.
    bool clear = context.CLEAR() != null;

    return new ColumnStatement(
      lineNumber,
      columnNumber,
      context.name().GetText(),
      clear,
      clear ? null : Unquote(context.QUOTED()),
      context.numberOrVariable()?.GetText());
  }

  /*--------------------------------------------------------------
  Documentation and tracing.
  --------------------------------------------------------------*/

  public override LocalStatement VisitRemarkStmt(
    DraritixScript.RemarkStmtContext context)
  {
    // A remark without text yields an empty remark rather than null.
    return new RemarkStatement(
      lineNumber,
      columnNumber,
      context.REMARK_TEXT()?.GetText() ?? string.Empty);
  }

  /*--------------------------------------------------------------
  Export of text and results.
  --------------------------------------------------------------*/

  public override LocalStatement VisitExportDocumentsStmt(
    DraritixScript.ExportDocumentsStmtContext context)
  {
    DraritixScript.NameListContext nameListContext = context.nameList();
    // The file name is either automatic or taken from a column; anything that is not the automatic
    // alternative is cast to the column alternative, and that cast throws InvalidCastException for
    // any other context type.
    bool automatic = context.exportDocumentsFileName() is DraritixScript.ExportDocumentsFileNameAutomaticContext;

    // The name list is optional; without it null is passed, otherwise its names are split and
    // trimmed by ParseNameList.
    return new ExportDocumentsStatement(
      lineNumber,
      columnNumber,
      context.name().GetText(),
      Unquote(context.QUOTED()),
      automatic,
      automatic ? null : ((DraritixScript.ExportDocumentsFileNameColumnContext)context.exportDocumentsFileName()).name().GetText(),
      nameListContext == null ? null : ParseNameList(nameListContext));
  }

  public override LocalStatement VisitExportResultsStmt(
    DraritixScript.ExportResultsStmtContext context)
  {
    string               outputFileName = null;
    string               columnInFileNameName = null;

    // The target is either a quoted file name or a column whose value gives the file name, so
    // exactly one of the two locals ends up non-null.
    switch (context.exportResultsTarget())
    {
      case DraritixScript.ExportResultsToFileNameContext toFileCtx:
        outputFileName = Unquote(toFileCtx.QUOTED());
        break;

      // Every target other than the file name alternative is cast to the column alternative.
      default:
        columnInFileNameName = ((DraritixScript.ExportResultsToFileNameColumnContext)context.exportResultsTarget()).name().GetText();
        break;
    }

    // Each option starts at null or NotSpecified, meaning 'not given'; that value is both what the
    // statement receives for an omitted option and what the repetition checks below test.
    IReadOnlyList<string> columns                    = null;
    string                  splitOnColumnName          = null;
    string                  tableName                  = null;
    HeaderMode            headerMode                 = HeaderMode.NotSpecified;
    bool?                 includeSql                 = null;
    long?                 limitRows                  = null;
    long?                 containsAtLeastRows        = null;
    SeparatorHandling     fieldSeparatorHandling     = SeparatorHandling.NotSpecified;
    string                fieldSeparatorsReplacement = null;
    SeparatorHandling     recordSeparatorHandling    = SeparatorHandling.NotSpecified;
    string                recordSeparatorsReplacement = null;
    string                fieldSeparator             = null;
    string                recordSeparator            = null;
    string                quotingCharacter           = null;
    string                escapedQuotingCharacter    = null;

    // Options may appear in any order; an option context that matches no case below is skipped
    // without effect.
    foreach (DraritixScript.ExportOptionContext optionContext in context.exportOption())
    {
      switch (optionContext)
      {
        case DraritixScript.SplitOnOptionContext splitOnCtx:
          EnsureNotRepeated(splitOnColumnName != null, optionContext, "split on");
          splitOnColumnName = splitOnCtx.name().GetText();
          break;

        case DraritixScript.TableNameOptionContext tableNameCtx:
          EnsureNotRepeated(tableName != null, optionContext, "tablename");
          tableName = Unquote(tableNameCtx.QUOTED());
          break;

        case DraritixScript.ColumnsOptionContext columnsCtx:
          EnsureNotRepeated(columns != null, optionContext, "columns");
          columns = ParseNameList(columnsCtx.nameList());
          break;

        case DraritixScript.IncludeHeadersOptionContext:
          EnsureNoHeaderMode(headerMode, optionContext, "include headers");
          headerMode = HeaderMode.Include;
          break;

        case DraritixScript.IncludeTechnicalHeadersOptionContext:
          EnsureNoHeaderMode(headerMode, optionContext, "include technical headers");
          headerMode = HeaderMode.IncludeTechnical;
          break;

        case DraritixScript.ExcludeHeadersOptionContext:
          EnsureNoHeaderMode(headerMode, optionContext, "exclude headers");
          headerMode = HeaderMode.Exclude;
          break;

        case DraritixScript.FieldSeparatorOptionContext fieldSepCtx:
          EnsureNotRepeated(fieldSeparator != null, optionContext, "fieldseparator");
          fieldSeparator = Unquote(fieldSepCtx.QUOTED());
          break;

        case DraritixScript.RecordSeparatorOptionContext recordSepCtx:
          EnsureNotRepeated(recordSeparator != null, optionContext, "recordseparator");
          recordSeparator = Unquote(recordSepCtx.QUOTED());
          break;

        case DraritixScript.QuotingCharacterOptionContext quotingCtx:
          EnsureNotRepeated(quotingCharacter != null, optionContext, "quotingcharacter");
          quotingCharacter = Unquote(quotingCtx.QUOTED());
          break;

        case DraritixScript.EscapedQuotingCharacterOptionContext escapedCtx:
          EnsureNotRepeated(escapedQuotingCharacter != null, optionContext, "escapedquotingcharacter");
          escapedQuotingCharacter = Unquote(escapedCtx.QUOTED());
          break;

        // 'include sql' and 'exclude sql' share one nullable flag, so giving both, in either
        // order, is reported as a repeated option rather than as a conflict.
        case DraritixScript.IncludeSqlOptionContext:
          EnsureNotRepeated(includeSql.HasValue, optionContext, "include sql");
          includeSql = true;
          break;

        case DraritixScript.ExcludeSqlOptionContext:
          EnsureNotRepeated(includeSql.HasValue, optionContext, "exclude sql");
          includeSql = false;
          break;

        // A row count that does not fit in a long is stored as 0; see ParseNumber.
        case DraritixScript.LimitRowsOptionContext limitRowsCtx:
          EnsureNotRepeated(limitRows.HasValue, optionContext, "limit rows");
          limitRows = ParseNumber(limitRowsCtx.NUMBER());
          break;

        case DraritixScript.ContainsAtLeastRowsOptionContext minimumRowsCtx:
          EnsureNotRepeated(containsAtLeastRows.HasValue, optionContext, "when contains at least rows");
          containsAtLeastRows = ParseNumber(minimumRowsCtx.NUMBER());
          break;

        // Keep, remove and replace for the same separator share one handling value, so 'field
        // separator in content remove' followed by a replace option for the field separator is a
        // ConflictingOptions problem; field and record separators are tracked apart.
        case DraritixScript.FieldSeparatorInContentOptionContext fieldContentCtx:
          EnsureNoSeparatorHandling(fieldSeparatorHandling, optionContext, "field separator in content");
          fieldSeparatorHandling = fieldContentCtx.REMOVE() != null ? SeparatorHandling.Remove : SeparatorHandling.Keep;
          break;

        // Only the replace alternatives carry a replacement text; for keep and remove the
        // replacement stays null.
        case DraritixScript.ReplaceFieldSeparatorInContentOptionContext fieldReplaceCtx:
          EnsureNoSeparatorHandling(fieldSeparatorHandling, optionContext, "field separator in content");
          fieldSeparatorHandling     = SeparatorHandling.Replace;
          fieldSeparatorsReplacement = Unquote(fieldReplaceCtx.QUOTED());
          break;

        case DraritixScript.RecordSeparatorInContentOptionContext recordContentCtx:
          EnsureNoSeparatorHandling(recordSeparatorHandling, optionContext, "record separator in content");
          recordSeparatorHandling = recordContentCtx.REMOVE() != null ? SeparatorHandling.Remove : SeparatorHandling.Keep;
          break;

        case DraritixScript.ReplaceRecordSeparatorInContentOptionContext recordReplaceCtx:
          EnsureNoSeparatorHandling(recordSeparatorHandling, optionContext, "record separator in content");
          recordSeparatorHandling     = SeparatorHandling.Replace;
          recordSeparatorsReplacement = Unquote(recordReplaceCtx.QUOTED());
          break;
      }
    }

    // Arguments are passed by position, and many of them are strings or nullable values, so
    // swapping two of them would still compile.
    return new ExportResultsStatement(
      lineNumber,
      columnNumber,
      outputFileName,
      columnInFileNameName,
      ParseExportFormat(context.exportFormat()),
      columns,
      splitOnColumnName,
      tableName,
      headerMode,
      includeSql,
      limitRows,
      containsAtLeastRows,
      fieldSeparatorHandling,
      fieldSeparatorsReplacement,
      recordSeparatorHandling,
      recordSeparatorsReplacement,
      fieldSeparator,
      recordSeparator,
      quotingCharacter,
      escapedQuotingCharacter);
  }

  /*--------------------------------------------------------------
  Helpers.
  --------------------------------------------------------------*/

  /// <summary>
  /// Maps the token type of the grammar-level export format to the engine's <see cref="ExportFormats"/>.
  /// </summary>
  private static ExportFormats ParseExportFormat(DraritixScript.ExportFormatContext context)
  {
    // The format is chosen by the token type of the first token of the exportFormat rule, and each
    // listed type is cast to an ExportFormats value by number; any type not listed goes to the
    // last arm. Neither side is referred to by name, so renumbering the grammar's tokens or the
    // enum changes this mapping without a compile error.
    return context.Start.Type switch
    {
      104 => (ExportFormats)10,
      91  => (ExportFormats)7,
      102 => (ExportFormats)8,
      103 => (ExportFormats)9,
      93  => (ExportFormats)0,
      98  => (ExportFormats)11,
      92  => (ExportFormats)13,
      106 => (ExportFormats)14,
      99  => (ExportFormats)15,
      97  => (ExportFormats)18,
      105 => (ExportFormats)1,
      94  => (ExportFormats)2,
      96  => (ExportFormats)3,
      95  => (ExportFormats)4,
      100 => (ExportFormats)17,
      _   => (ExportFormats)16,
    };
  }

  /// <summary>
  /// Gives back the numeric value of terminal node NUMBER.
  /// </summary>
  private static long ParseNumber(ITerminalNode node)
  {
    // long.TryParse uses the current culture's integer style; text it cannot parse, such as a
    // value above 9223372036854775807, yields 0 instead of an error.
    return long.TryParse(node.GetText(), out long value)
      ? value
      : 0;
  }

  /// <summary>
  /// Gives back the text of a terminal node QUOTED, without its quotes.
  /// </summary>
  /// <remarks>
  /// QUOTED is enclosed in double quotes and may contain doubled double quotes, which represent a single
  /// character, so both quotes are removed and the doubles unescaped.
  /// </remarks>
  private static string Unquote(ITerminalNode quoted)
  {
    // Example: the token text "a""b" becomes a"b once the outer quotes are cut and the doubled
    // quote is halved.
    string text = quoted.GetText();

    // Text shorter than two characters has no pair of quotes to remove and is returned as it is.
    if (text.Length < 2)
    {
      return text;
    }

    // The enclosing double quotes are removed and the doubled double quotes inside represent a single
    // double quote.
    return text[1..^1].Replace("\"\"", "\"");
  }

  /// <summary>
  /// Gives back the names of a namelist, in the order in which they were written.
  /// </summary>
  /// <remarks>
  /// The names are separated by comma's, so the text is split on that and each part is trimmed of the blanks around it.
  /// </remarks>
  private static IReadOnlyList<string> ParseNameList(DraritixScript.NameListContext context)
  {
    // GetText joins the texts of the rule's tokens, and the split gives one part per comma, so 'id
    // , name' yields 'id' and 'name'; two commas in a row would yield an empty name.
    string[] parts = context.GetText().Split(',');

    List<string> result = new List<string>(parts.Length);

    foreach (string part in parts)
    {
      result.Add(part.Trim());
    }

    return result;
  }

  /// <summary>
  /// Makes sure that an option or clause of a statement is not given more than once.
  /// </summary>
  /// <exception cref="DraritixScriptStatementException">
  /// When <paramref name="repeated"/> is <see langword="true"/>, holding the problem which should be reported.
  /// </exception>
  private void EnsureNotRepeated(bool repeated, ParserRuleContext context, string optionName)
  {
    // Throwing here aborts the whole build, so only the first repeated option of a statement is
    // reported.
    if (repeated)
    {
      throw new DraritixScriptStatementException(ProblemFor(DraritixScriptProblemKind.DuplicateOption, context,
                                         $"The option or clause '{optionName}' was given more than once."));
    }
  }

  /// <summary>
  /// Makes sure that the way of exporting the headers is named once.
  /// </summary>
  /// <exception cref="DraritixScriptStatementException">
  /// When <paramref name="headerMode"/> has already been determined, holding the problem which should be reported.
  /// </exception>
  private void EnsureNoHeaderMode(HeaderMode headerMode, ParserRuleContext context, string optionName)
  {
    // All three header options write one value, so any second header option fails, even a
    // repetition of the same one, and it is reported as ConflictingOptions, not DuplicateOption.
    if (headerMode != HeaderMode.NotSpecified)
    {
      throw new DraritixScriptStatementException(
        ProblemFor(
          DraritixScriptProblemKind.ConflictingOptions,
          context,
          $"The option '{optionName}' contradicts the option about the headers given before it; state at most one of 'include headers', 'include technical headers' and 'exclude headers'."));
    }
  }

  /// <summary>
  /// Makes sure that the way of handling separators in the content is named once per separator.
  /// </summary>
  /// <exception cref="DraritixScriptStatementException">
  /// When <paramref name="handling"/> has already been determined, holding the problem which should be reported.
  /// </exception>
  private void EnsureNoSeparatorHandling(SeparatorHandling handling, ParserRuleContext context, string optionName)
  {
    // As with the headers, only NotSpecified is tested, so even a repeated 'remove' for the same
    // separator counts as a conflict.
    if (handling != SeparatorHandling.NotSpecified)
    {
      throw new DraritixScriptStatementException(
        ProblemFor(
          DraritixScriptProblemKind.ConflictingOptions,
          context,
          $"The option about the '{optionName}' contradicts the option about it given before; state at most one of 'remove', 'keep' and 'replace' per separator."));
    }
  }

  /// <summary>
  /// Describes a problem of a statement by its place in the input, so a problem can be reported when the grammar meets
  /// the parameters of a statement but they contradict each other.
  /// </summary>
  private DraritixScriptSyntaxError ProblemFor(
    DraritixScriptProblemKind kind,
    ParserRuleContext context,
    string message)
  {
    // The problem is placed at the first token of the offending option, so line and column point
    // at where it begins; the option's whole text is the offending text, and no expected tokens
    // are given because the grammar itself was met.
    IToken token = context.Start;

    return new DraritixScriptSyntaxError(
      kind,
      token.Line,
      token.Column,
      context.GetText(),
      System.Array.Empty<string>(),
      DraritixScriptErrorListener.BuildFragment(token, context.GetText()),
      message);
  }

  /// <summary>
  /// Line of the 'local' token of the statement being built; this initial 1, like columnNumber's
  /// initial 0, holds only until Build sets both.
  /// </summary>
  private int lineNumber = 1;
}
