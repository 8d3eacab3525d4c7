using System;
using Antlr4.Runtime.Misc;
using Antlr4.Runtime.Tree;
using Draritix.Data;
using System.CodeDom.Compiler;

namespace Draritix.Producer.DraritixScriptLanguage
{
	/// <summary>
	/// This interface defines a complete generic visitor for a parse tree produced
	/// by <see cref="DraritixScript"/>.
	/// </summary>
	/// <typeparam name="Result">The return type of the visit operation.</typeparam>
	[GeneratedCode("ANTLR", "4.6.6")]
	[CLSCompliant(false)]
	public interface IDraritixScriptVisitor<Result> : IParseTreeVisitor<Result>
	{
		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixScript.LogOnConnectionClauseContext"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitLogOnConnectionClause([NotNull] DraritixScript.LogOnConnectionClauseContext context);
		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixScript.LogOnUserClauseContext"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitLogOnUserClause([NotNull] DraritixScript.LogOnUserClauseContext context);
		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixScript.LogOnEncryptedPasswordClauseContext"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitLogOnEncryptedPasswordClause([NotNull] DraritixScript.LogOnEncryptedPasswordClauseContext context);
		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixScript.LogOnPasswordClauseContext"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitLogOnPasswordClause([NotNull] DraritixScript.LogOnPasswordClauseContext context);
		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixScript.LogOnSilentClauseContext"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitLogOnSilentClause([NotNull] DraritixScript.LogOnSilentClauseContext context);
		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixScript.TraceOnContext"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitTraceOn([NotNull] DraritixScript.TraceOnContext context);
		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixScript.TraceOffContext"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitTraceOff([NotNull] DraritixScript.TraceOffContext context);
		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixScript.TraceToFileOnContext"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitTraceToFileOn([NotNull] DraritixScript.TraceToFileOnContext context);
		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixScript.TraceToFileOffContext"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitTraceToFileOff([NotNull] DraritixScript.TraceToFileOffContext context);
		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixScript.ExportResultsToFileNameContext"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitExportResultsToFileName([NotNull] DraritixScript.ExportResultsToFileNameContext context);
		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixScript.ExportResultsToFileNameColumnContext"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitExportResultsToFileNameColumn([NotNull] DraritixScript.ExportResultsToFileNameColumnContext context);
		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixScript.SplitOnOptionContext"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitSplitOnOption([NotNull] DraritixScript.SplitOnOptionContext context);
		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixScript.TableNameOptionContext"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitTableNameOption([NotNull] DraritixScript.TableNameOptionContext context);
		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixScript.ColumnsOptionContext"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitColumnsOption([NotNull] DraritixScript.ColumnsOptionContext context);
		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixScript.IncludeHeadersOptionContext"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitIncludeHeadersOption([NotNull] DraritixScript.IncludeHeadersOptionContext context);
		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixScript.IncludeTechnicalHeadersOptionContext"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitIncludeTechnicalHeadersOption([NotNull] DraritixScript.IncludeTechnicalHeadersOptionContext context);
		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixScript.ExcludeHeadersOptionContext"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitExcludeHeadersOption([NotNull] DraritixScript.ExcludeHeadersOptionContext context);
		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixScript.FieldSeparatorOptionContext"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitFieldSeparatorOption([NotNull] DraritixScript.FieldSeparatorOptionContext context);
		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixScript.RecordSeparatorOptionContext"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitRecordSeparatorOption([NotNull] DraritixScript.RecordSeparatorOptionContext context);
		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixScript.QuotingCharacterOptionContext"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitQuotingCharacterOption([NotNull] DraritixScript.QuotingCharacterOptionContext context);
		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixScript.EscapedQuotingCharacterOptionContext"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitEscapedQuotingCharacterOption([NotNull] DraritixScript.EscapedQuotingCharacterOptionContext context);
		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixScript.IncludeSqlOptionContext"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitIncludeSqlOption([NotNull] DraritixScript.IncludeSqlOptionContext context);
		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixScript.ExcludeSqlOptionContext"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitExcludeSqlOption([NotNull] DraritixScript.ExcludeSqlOptionContext context);
		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixScript.LimitRowsOptionContext"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitLimitRowsOption([NotNull] DraritixScript.LimitRowsOptionContext context);
		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixScript.ContainsAtLeastRowsOptionContext"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitContainsAtLeastRowsOption([NotNull] DraritixScript.ContainsAtLeastRowsOptionContext context);
		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixScript.FieldSeparatorInContentOptionContext"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitFieldSeparatorInContentOption([NotNull] DraritixScript.FieldSeparatorInContentOptionContext context);
		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixScript.ReplaceFieldSeparatorInContentOptionContext"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitReplaceFieldSeparatorInContentOption([NotNull] DraritixScript.ReplaceFieldSeparatorInContentOptionContext context);
		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixScript.RecordSeparatorInContentOptionContext"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitRecordSeparatorInContentOption([NotNull] DraritixScript.RecordSeparatorInContentOptionContext context);
		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixScript.ReplaceRecordSeparatorInContentOptionContext"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitReplaceRecordSeparatorInContentOption([NotNull] DraritixScript.ReplaceRecordSeparatorInContentOptionContext context);
		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixScript.ExportDocumentsFileNameAutomaticContext"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitExportDocumentsFileNameAutomatic([NotNull] DraritixScript.ExportDocumentsFileNameAutomaticContext context);
		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixScript.ExportDocumentsFileNameColumnContext"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitExportDocumentsFileNameColumn([NotNull] DraritixScript.ExportDocumentsFileNameColumnContext context);
		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixScript.LocalStatementContext"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitLocalStatement([NotNull] DraritixScript.LocalStatementContext context);
		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixScript.StatementContext"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitStatement([NotNull] DraritixScript.StatementContext context);
		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixScript.LogOnStmtContext"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitLogOnStmt([NotNull] DraritixScript.LogOnStmtContext context);
		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixScript.LogOnClauseContext"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitLogOnClause([NotNull] DraritixScript.LogOnClauseContext context);
		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixScript.DiscoverConnectionsStmtContext"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitDiscoverConnectionsStmt([NotNull] DraritixScript.DiscoverConnectionsStmtContext context);
		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixScript.PreferencesStmtContext"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitPreferencesStmt([NotNull] DraritixScript.PreferencesStmtContext context);
		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixScript.ExitStmtContext"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitExitStmt([NotNull] DraritixScript.ExitStmtContext context);
		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixScript.LoadLicenseStmtContext"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitLoadLicenseStmt([NotNull] DraritixScript.LoadLicenseStmtContext context);
		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixScript.ConfigureLicenseStmtContext"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitConfigureLicenseStmt([NotNull] DraritixScript.ConfigureLicenseStmtContext context);
		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixScript.DiagnosticsStmtContext"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitDiagnosticsStmt([NotNull] DraritixScript.DiagnosticsStmtContext context);
		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixScript.TraceStmtContext"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitTraceStmt([NotNull] DraritixScript.TraceStmtContext context);
		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixScript.TraceActionContext"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitTraceAction([NotNull] DraritixScript.TraceActionContext context);
		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixScript.DataCacheStmtContext"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitDataCacheStmt([NotNull] DraritixScript.DataCacheStmtContext context);
		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixScript.ExecuteLastSqlStmtContext"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitExecuteLastSqlStmt([NotNull] DraritixScript.ExecuteLastSqlStmtContext context);
		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixScript.WaitStmtContext"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitWaitStmt([NotNull] DraritixScript.WaitStmtContext context);
		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixScript.OnErrorStmtContext"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitOnErrorStmt([NotNull] DraritixScript.OnErrorStmtContext context);
		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixScript.CreateDirectoryStmtContext"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitCreateDirectoryStmt([NotNull] DraritixScript.CreateDirectoryStmtContext context);
		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixScript.MoveFilesStmtContext"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitMoveFilesStmt([NotNull] DraritixScript.MoveFilesStmtContext context);
		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixScript.DeleteFilesStmtContext"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitDeleteFilesStmt([NotNull] DraritixScript.DeleteFilesStmtContext context);
		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixScript.OpenFileStmtContext"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitOpenFileStmt([NotNull] DraritixScript.OpenFileStmtContext context);
		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixScript.OpenUrlStmtContext"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitOpenUrlStmt([NotNull] DraritixScript.OpenUrlStmtContext context);
		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixScript.ShowMessageStmtContext"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitShowMessageStmt([NotNull] DraritixScript.ShowMessageStmtContext context);
		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixScript.HostStmtContext"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitHostStmt([NotNull] DraritixScript.HostStmtContext context);
		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixScript.DefineStmtContext"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitDefineStmt([NotNull] DraritixScript.DefineStmtContext context);
		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixScript.UndefineStmtContext"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitUndefineStmt([NotNull] DraritixScript.UndefineStmtContext context);
		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixScript.ColumnStmtContext"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitColumnStmt([NotNull] DraritixScript.ColumnStmtContext context);
		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixScript.RemarkStmtContext"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitRemarkStmt([NotNull] DraritixScript.RemarkStmtContext context);
		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixScript.ExportResultsStmtContext"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitExportResultsStmt([NotNull] DraritixScript.ExportResultsStmtContext context);
		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixScript.ExportResultsTargetContext"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitExportResultsTarget([NotNull] DraritixScript.ExportResultsTargetContext context);
		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixScript.ExportOptionContext"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitExportOption([NotNull] DraritixScript.ExportOptionContext context);
		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixScript.ExportFormatContext"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitExportFormat([NotNull] DraritixScript.ExportFormatContext context);
		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixScript.ExportDocumentsStmtContext"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitExportDocumentsStmt([NotNull] DraritixScript.ExportDocumentsStmtContext context);
		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixScript.CheckSqlStmtContext"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitCheckSqlStmt([NotNull] DraritixScript.CheckSqlStmtContext context);
		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixScript.ExportDocumentsFileNameContext"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitExportDocumentsFileName([NotNull] DraritixScript.ExportDocumentsFileNameContext context);
		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixScript.NameListContext"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitNameList([NotNull] DraritixScript.NameListContext context);
		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixScript.NameContext"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitName([NotNull] DraritixScript.NameContext context);
		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixScript.NumberOrVariableContext"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitNumberOrVariable([NotNull] DraritixScript.NumberOrVariableContext context);
		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixScript.KeywordAsNameContext"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitKeywordAsName([NotNull] DraritixScript.KeywordAsNameContext context);
	}
}
