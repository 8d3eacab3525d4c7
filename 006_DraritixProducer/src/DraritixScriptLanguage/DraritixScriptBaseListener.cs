namespace Draritix.Producer.DraritixScriptLanguage {

using System;
using Antlr4.Runtime;
using Antlr4.Runtime.Misc;
using ErrorNodeImpl = Antlr4.Runtime.Tree.ErrorNodeImpl;
using IToken = Antlr4.Runtime.IToken;
using IErrorNode = Antlr4.Runtime.Tree.IErrorNode;
using ITerminalNode = Antlr4.Runtime.Tree.ITerminalNode;

/// <summary>
/// This class provides an empty implementation of <see cref="IDraritixScriptListener"/>,
/// which can be extended to create a listener which only needs to handle a subset
/// of the available methods.
/// </summary>
[System.CodeDom.Compiler.GeneratedCode("ANTLR", "4.6.6")]
[System.CLSCompliant(false)]
public class DraritixScriptBaseListener : IDraritixScriptListener {
	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="DraritixScript.logOnConnectionClause"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterLogOnConnectionClause([NotNull] DraritixScript.LogOnConnectionClauseContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="DraritixScript.logOnConnectionClause"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitLogOnConnectionClause([NotNull] DraritixScript.LogOnConnectionClauseContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="DraritixScript.logOnUserClause"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterLogOnUserClause([NotNull] DraritixScript.LogOnUserClauseContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="DraritixScript.logOnUserClause"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitLogOnUserClause([NotNull] DraritixScript.LogOnUserClauseContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="DraritixScript.logOnEncryptedPasswordClause"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterLogOnEncryptedPasswordClause([NotNull] DraritixScript.LogOnEncryptedPasswordClauseContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="DraritixScript.logOnEncryptedPasswordClause"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitLogOnEncryptedPasswordClause([NotNull] DraritixScript.LogOnEncryptedPasswordClauseContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="DraritixScript.logOnPasswordClause"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterLogOnPasswordClause([NotNull] DraritixScript.LogOnPasswordClauseContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="DraritixScript.logOnPasswordClause"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitLogOnPasswordClause([NotNull] DraritixScript.LogOnPasswordClauseContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="DraritixScript.logOnSilentClause"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterLogOnSilentClause([NotNull] DraritixScript.LogOnSilentClauseContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="DraritixScript.logOnSilentClause"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitLogOnSilentClause([NotNull] DraritixScript.LogOnSilentClauseContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="DraritixScript.traceOn"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterTraceOn([NotNull] DraritixScript.TraceOnContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="DraritixScript.traceOn"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitTraceOn([NotNull] DraritixScript.TraceOnContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="DraritixScript.traceOff"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterTraceOff([NotNull] DraritixScript.TraceOffContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="DraritixScript.traceOff"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitTraceOff([NotNull] DraritixScript.TraceOffContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="DraritixScript.traceToFileOn"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterTraceToFileOn([NotNull] DraritixScript.TraceToFileOnContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="DraritixScript.traceToFileOn"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitTraceToFileOn([NotNull] DraritixScript.TraceToFileOnContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="DraritixScript.traceToFileOff"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterTraceToFileOff([NotNull] DraritixScript.TraceToFileOffContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="DraritixScript.traceToFileOff"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitTraceToFileOff([NotNull] DraritixScript.TraceToFileOffContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="DraritixScript.exportResultsToFileName"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterExportResultsToFileName([NotNull] DraritixScript.ExportResultsToFileNameContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="DraritixScript.exportResultsToFileName"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitExportResultsToFileName([NotNull] DraritixScript.ExportResultsToFileNameContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="DraritixScript.exportResultsToFileNameColumn"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterExportResultsToFileNameColumn([NotNull] DraritixScript.ExportResultsToFileNameColumnContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="DraritixScript.exportResultsToFileNameColumn"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitExportResultsToFileNameColumn([NotNull] DraritixScript.ExportResultsToFileNameColumnContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="DraritixScript.splitOnOption"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterSplitOnOption([NotNull] DraritixScript.SplitOnOptionContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="DraritixScript.splitOnOption"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitSplitOnOption([NotNull] DraritixScript.SplitOnOptionContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="DraritixScript.tableNameOption"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterTableNameOption([NotNull] DraritixScript.TableNameOptionContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="DraritixScript.tableNameOption"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitTableNameOption([NotNull] DraritixScript.TableNameOptionContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="DraritixScript.columnsOption"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterColumnsOption([NotNull] DraritixScript.ColumnsOptionContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="DraritixScript.columnsOption"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitColumnsOption([NotNull] DraritixScript.ColumnsOptionContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="DraritixScript.includeHeadersOption"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterIncludeHeadersOption([NotNull] DraritixScript.IncludeHeadersOptionContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="DraritixScript.includeHeadersOption"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitIncludeHeadersOption([NotNull] DraritixScript.IncludeHeadersOptionContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="DraritixScript.includeTechnicalHeadersOption"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterIncludeTechnicalHeadersOption([NotNull] DraritixScript.IncludeTechnicalHeadersOptionContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="DraritixScript.includeTechnicalHeadersOption"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitIncludeTechnicalHeadersOption([NotNull] DraritixScript.IncludeTechnicalHeadersOptionContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="DraritixScript.excludeHeadersOption"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterExcludeHeadersOption([NotNull] DraritixScript.ExcludeHeadersOptionContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="DraritixScript.excludeHeadersOption"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitExcludeHeadersOption([NotNull] DraritixScript.ExcludeHeadersOptionContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="DraritixScript.fieldSeparatorOption"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterFieldSeparatorOption([NotNull] DraritixScript.FieldSeparatorOptionContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="DraritixScript.fieldSeparatorOption"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitFieldSeparatorOption([NotNull] DraritixScript.FieldSeparatorOptionContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="DraritixScript.recordSeparatorOption"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterRecordSeparatorOption([NotNull] DraritixScript.RecordSeparatorOptionContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="DraritixScript.recordSeparatorOption"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitRecordSeparatorOption([NotNull] DraritixScript.RecordSeparatorOptionContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="DraritixScript.quotingCharacterOption"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterQuotingCharacterOption([NotNull] DraritixScript.QuotingCharacterOptionContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="DraritixScript.quotingCharacterOption"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitQuotingCharacterOption([NotNull] DraritixScript.QuotingCharacterOptionContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="DraritixScript.escapedQuotingCharacterOption"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterEscapedQuotingCharacterOption([NotNull] DraritixScript.EscapedQuotingCharacterOptionContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="DraritixScript.escapedQuotingCharacterOption"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitEscapedQuotingCharacterOption([NotNull] DraritixScript.EscapedQuotingCharacterOptionContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="DraritixScript.includeSqlOption"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterIncludeSqlOption([NotNull] DraritixScript.IncludeSqlOptionContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="DraritixScript.includeSqlOption"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitIncludeSqlOption([NotNull] DraritixScript.IncludeSqlOptionContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="DraritixScript.excludeSqlOption"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterExcludeSqlOption([NotNull] DraritixScript.ExcludeSqlOptionContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="DraritixScript.excludeSqlOption"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitExcludeSqlOption([NotNull] DraritixScript.ExcludeSqlOptionContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="DraritixScript.limitRowsOption"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterLimitRowsOption([NotNull] DraritixScript.LimitRowsOptionContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="DraritixScript.limitRowsOption"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitLimitRowsOption([NotNull] DraritixScript.LimitRowsOptionContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="DraritixScript.containsAtLeastRowsOption"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterContainsAtLeastRowsOption([NotNull] DraritixScript.ContainsAtLeastRowsOptionContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="DraritixScript.containsAtLeastRowsOption"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitContainsAtLeastRowsOption([NotNull] DraritixScript.ContainsAtLeastRowsOptionContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="DraritixScript.fieldSeparatorInContentOption"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterFieldSeparatorInContentOption([NotNull] DraritixScript.FieldSeparatorInContentOptionContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="DraritixScript.fieldSeparatorInContentOption"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitFieldSeparatorInContentOption([NotNull] DraritixScript.FieldSeparatorInContentOptionContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="DraritixScript.replaceFieldSeparatorInContentOption"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterReplaceFieldSeparatorInContentOption([NotNull] DraritixScript.ReplaceFieldSeparatorInContentOptionContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="DraritixScript.replaceFieldSeparatorInContentOption"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitReplaceFieldSeparatorInContentOption([NotNull] DraritixScript.ReplaceFieldSeparatorInContentOptionContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="DraritixScript.recordSeparatorInContentOption"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterRecordSeparatorInContentOption([NotNull] DraritixScript.RecordSeparatorInContentOptionContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="DraritixScript.recordSeparatorInContentOption"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitRecordSeparatorInContentOption([NotNull] DraritixScript.RecordSeparatorInContentOptionContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="DraritixScript.replaceRecordSeparatorInContentOption"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterReplaceRecordSeparatorInContentOption([NotNull] DraritixScript.ReplaceRecordSeparatorInContentOptionContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="DraritixScript.replaceRecordSeparatorInContentOption"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitReplaceRecordSeparatorInContentOption([NotNull] DraritixScript.ReplaceRecordSeparatorInContentOptionContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="DraritixScript.exportDocumentsFileNameAutomatic"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterExportDocumentsFileNameAutomatic([NotNull] DraritixScript.ExportDocumentsFileNameAutomaticContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="DraritixScript.exportDocumentsFileNameAutomatic"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitExportDocumentsFileNameAutomatic([NotNull] DraritixScript.ExportDocumentsFileNameAutomaticContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="DraritixScript.exportDocumentsFileNameColumn"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterExportDocumentsFileNameColumn([NotNull] DraritixScript.ExportDocumentsFileNameColumnContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="DraritixScript.exportDocumentsFileNameColumn"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitExportDocumentsFileNameColumn([NotNull] DraritixScript.ExportDocumentsFileNameColumnContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="DraritixScript.localStatement"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterLocalStatement([NotNull] DraritixScript.LocalStatementContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="DraritixScript.localStatement"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitLocalStatement([NotNull] DraritixScript.LocalStatementContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="DraritixScript.statement"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterStatement([NotNull] DraritixScript.StatementContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="DraritixScript.statement"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitStatement([NotNull] DraritixScript.StatementContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="DraritixScript.logOnStmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterLogOnStmt([NotNull] DraritixScript.LogOnStmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="DraritixScript.logOnStmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitLogOnStmt([NotNull] DraritixScript.LogOnStmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="DraritixScript.logOnClause"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterLogOnClause([NotNull] DraritixScript.LogOnClauseContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="DraritixScript.logOnClause"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitLogOnClause([NotNull] DraritixScript.LogOnClauseContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="DraritixScript.discoverConnectionsStmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterDiscoverConnectionsStmt([NotNull] DraritixScript.DiscoverConnectionsStmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="DraritixScript.discoverConnectionsStmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitDiscoverConnectionsStmt([NotNull] DraritixScript.DiscoverConnectionsStmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="DraritixScript.preferencesStmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterPreferencesStmt([NotNull] DraritixScript.PreferencesStmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="DraritixScript.preferencesStmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitPreferencesStmt([NotNull] DraritixScript.PreferencesStmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="DraritixScript.exitStmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterExitStmt([NotNull] DraritixScript.ExitStmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="DraritixScript.exitStmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitExitStmt([NotNull] DraritixScript.ExitStmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="DraritixScript.loadLicenseStmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterLoadLicenseStmt([NotNull] DraritixScript.LoadLicenseStmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="DraritixScript.loadLicenseStmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitLoadLicenseStmt([NotNull] DraritixScript.LoadLicenseStmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="DraritixScript.configureLicenseStmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterConfigureLicenseStmt([NotNull] DraritixScript.ConfigureLicenseStmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="DraritixScript.configureLicenseStmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitConfigureLicenseStmt([NotNull] DraritixScript.ConfigureLicenseStmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="DraritixScript.diagnosticsStmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterDiagnosticsStmt([NotNull] DraritixScript.DiagnosticsStmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="DraritixScript.diagnosticsStmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitDiagnosticsStmt([NotNull] DraritixScript.DiagnosticsStmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="DraritixScript.traceStmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterTraceStmt([NotNull] DraritixScript.TraceStmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="DraritixScript.traceStmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitTraceStmt([NotNull] DraritixScript.TraceStmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="DraritixScript.traceAction"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterTraceAction([NotNull] DraritixScript.TraceActionContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="DraritixScript.traceAction"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitTraceAction([NotNull] DraritixScript.TraceActionContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="DraritixScript.dataCacheStmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterDataCacheStmt([NotNull] DraritixScript.DataCacheStmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="DraritixScript.dataCacheStmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitDataCacheStmt([NotNull] DraritixScript.DataCacheStmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="DraritixScript.executeLastSqlStmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterExecuteLastSqlStmt([NotNull] DraritixScript.ExecuteLastSqlStmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="DraritixScript.executeLastSqlStmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitExecuteLastSqlStmt([NotNull] DraritixScript.ExecuteLastSqlStmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="DraritixScript.waitStmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterWaitStmt([NotNull] DraritixScript.WaitStmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="DraritixScript.waitStmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitWaitStmt([NotNull] DraritixScript.WaitStmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="DraritixScript.onErrorStmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterOnErrorStmt([NotNull] DraritixScript.OnErrorStmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="DraritixScript.onErrorStmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitOnErrorStmt([NotNull] DraritixScript.OnErrorStmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="DraritixScript.createDirectoryStmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterCreateDirectoryStmt([NotNull] DraritixScript.CreateDirectoryStmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="DraritixScript.createDirectoryStmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitCreateDirectoryStmt([NotNull] DraritixScript.CreateDirectoryStmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="DraritixScript.moveFilesStmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterMoveFilesStmt([NotNull] DraritixScript.MoveFilesStmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="DraritixScript.moveFilesStmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitMoveFilesStmt([NotNull] DraritixScript.MoveFilesStmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="DraritixScript.deleteFilesStmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterDeleteFilesStmt([NotNull] DraritixScript.DeleteFilesStmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="DraritixScript.deleteFilesStmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitDeleteFilesStmt([NotNull] DraritixScript.DeleteFilesStmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="DraritixScript.openFileStmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterOpenFileStmt([NotNull] DraritixScript.OpenFileStmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="DraritixScript.openFileStmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitOpenFileStmt([NotNull] DraritixScript.OpenFileStmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="DraritixScript.openUrlStmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterOpenUrlStmt([NotNull] DraritixScript.OpenUrlStmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="DraritixScript.openUrlStmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitOpenUrlStmt([NotNull] DraritixScript.OpenUrlStmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="DraritixScript.showMessageStmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterShowMessageStmt([NotNull] DraritixScript.ShowMessageStmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="DraritixScript.showMessageStmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitShowMessageStmt([NotNull] DraritixScript.ShowMessageStmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="DraritixScript.hostStmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterHostStmt([NotNull] DraritixScript.HostStmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="DraritixScript.hostStmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitHostStmt([NotNull] DraritixScript.HostStmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="DraritixScript.defineStmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterDefineStmt([NotNull] DraritixScript.DefineStmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="DraritixScript.defineStmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitDefineStmt([NotNull] DraritixScript.DefineStmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="DraritixScript.undefineStmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterUndefineStmt([NotNull] DraritixScript.UndefineStmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="DraritixScript.undefineStmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitUndefineStmt([NotNull] DraritixScript.UndefineStmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="DraritixScript.columnStmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterColumnStmt([NotNull] DraritixScript.ColumnStmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="DraritixScript.columnStmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitColumnStmt([NotNull] DraritixScript.ColumnStmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="DraritixScript.remarkStmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterRemarkStmt([NotNull] DraritixScript.RemarkStmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="DraritixScript.remarkStmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitRemarkStmt([NotNull] DraritixScript.RemarkStmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="DraritixScript.exportResultsStmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterExportResultsStmt([NotNull] DraritixScript.ExportResultsStmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="DraritixScript.exportResultsStmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitExportResultsStmt([NotNull] DraritixScript.ExportResultsStmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="DraritixScript.exportResultsTarget"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterExportResultsTarget([NotNull] DraritixScript.ExportResultsTargetContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="DraritixScript.exportResultsTarget"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitExportResultsTarget([NotNull] DraritixScript.ExportResultsTargetContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="DraritixScript.exportOption"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterExportOption([NotNull] DraritixScript.ExportOptionContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="DraritixScript.exportOption"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitExportOption([NotNull] DraritixScript.ExportOptionContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="DraritixScript.exportFormat"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterExportFormat([NotNull] DraritixScript.ExportFormatContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="DraritixScript.exportFormat"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitExportFormat([NotNull] DraritixScript.ExportFormatContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="DraritixScript.exportDocumentsStmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterExportDocumentsStmt([NotNull] DraritixScript.ExportDocumentsStmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="DraritixScript.exportDocumentsStmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitExportDocumentsStmt([NotNull] DraritixScript.ExportDocumentsStmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="DraritixScript.checkSqlStmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterCheckSqlStmt([NotNull] DraritixScript.CheckSqlStmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="DraritixScript.checkSqlStmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitCheckSqlStmt([NotNull] DraritixScript.CheckSqlStmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="DraritixScript.exportDocumentsFileName"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterExportDocumentsFileName([NotNull] DraritixScript.ExportDocumentsFileNameContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="DraritixScript.exportDocumentsFileName"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitExportDocumentsFileName([NotNull] DraritixScript.ExportDocumentsFileNameContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="DraritixScript.nameList"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterNameList([NotNull] DraritixScript.NameListContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="DraritixScript.nameList"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitNameList([NotNull] DraritixScript.NameListContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="DraritixScript.name"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterName([NotNull] DraritixScript.NameContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="DraritixScript.name"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitName([NotNull] DraritixScript.NameContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="DraritixScript.numberOrVariable"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterNumberOrVariable([NotNull] DraritixScript.NumberOrVariableContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="DraritixScript.numberOrVariable"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitNumberOrVariable([NotNull] DraritixScript.NumberOrVariableContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="DraritixScript.keywordAsName"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterKeywordAsName([NotNull] DraritixScript.KeywordAsNameContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="DraritixScript.keywordAsName"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitKeywordAsName([NotNull] DraritixScript.KeywordAsNameContext context) { }

	/// <inheritdoc/>
	/// <remarks>The default implementation does nothing.</remarks>
	public virtual void EnterEveryRule([NotNull] ParserRuleContext context) { }
	/// <inheritdoc/>
	/// <remarks>The default implementation does nothing.</remarks>
	public virtual void ExitEveryRule([NotNull] ParserRuleContext context) { }
	/// <inheritdoc/>
	/// <remarks>The default implementation does nothing.</remarks>
	public virtual void VisitTerminal([NotNull] ITerminalNode node) { }
	/// <inheritdoc/>
	/// <remarks>The default implementation does nothing.</remarks>
	public virtual void VisitErrorNode([NotNull] IErrorNode node) { }
}
} // namespace Draritix.Producer.DraritixScriptLanguage
