using System;
using Antlr4.Runtime.Misc;
using IErrorNode = Antlr4.Runtime.Tree.IErrorNode;
using ITerminalNode = Antlr4.Runtime.Tree.ITerminalNode;

namespace Draritix.Producer.Control.ColumnExpressions
{
using Antlr4.Runtime.Tree;

/// <summary>
/// This interface defines a complete listener for a parse tree produced by
/// <see cref="ColumnExpressionsParser"/>.
/// </summary>
[System.CodeDom.Compiler.GeneratedCode("ANTLR", "4.6.6")]
[System.CLSCompliant(false)]
public interface IColumnExpressionsListener : IParseTreeListener {
	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="ColumnExpressionsParser.unsigned_integer"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterUnsigned_integer([NotNull] ColumnExpressionsParser.Unsigned_integerContext context);
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="ColumnExpressionsParser.unsigned_integer"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitUnsigned_integer([NotNull] ColumnExpressionsParser.Unsigned_integerContext context);

	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="ColumnExpressionsParser.signed_integer"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterSigned_integer([NotNull] ColumnExpressionsParser.Signed_integerContext context);
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="ColumnExpressionsParser.signed_integer"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitSigned_integer([NotNull] ColumnExpressionsParser.Signed_integerContext context);

	/// <summary>
	/// Enter a parse tree produced by the <c>firstCell</c>
	/// labeled alternative in <see cref="ColumnExpressionsParser.location"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterFirstCell([NotNull] ColumnExpressionsParser.FirstCellContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>firstCell</c>
	/// labeled alternative in <see cref="ColumnExpressionsParser.location"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitFirstCell([NotNull] ColumnExpressionsParser.FirstCellContext context);

	/// <summary>
	/// Enter a parse tree produced by the <c>lastCell</c>
	/// labeled alternative in <see cref="ColumnExpressionsParser.location"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterLastCell([NotNull] ColumnExpressionsParser.LastCellContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>lastCell</c>
	/// labeled alternative in <see cref="ColumnExpressionsParser.location"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitLastCell([NotNull] ColumnExpressionsParser.LastCellContext context);

	/// <summary>
	/// Enter a parse tree produced by the <c>here</c>
	/// labeled alternative in <see cref="ColumnExpressionsParser.location"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterHere([NotNull] ColumnExpressionsParser.HereContext context);
	/// <summary>
	/// Exit a parse tree produced by the <c>here</c>
	/// labeled alternative in <see cref="ColumnExpressionsParser.location"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitHere([NotNull] ColumnExpressionsParser.HereContext context);

	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="ColumnExpressionsParser.separator"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterSeparator([NotNull] ColumnExpressionsParser.SeparatorContext context);
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="ColumnExpressionsParser.separator"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitSeparator([NotNull] ColumnExpressionsParser.SeparatorContext context);

	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="ColumnExpressionsParser.identifier"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterIdentifier([NotNull] ColumnExpressionsParser.IdentifierContext context);
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="ColumnExpressionsParser.identifier"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitIdentifier([NotNull] ColumnExpressionsParser.IdentifierContext context);

	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="ColumnExpressionsParser.plainText"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterPlainText([NotNull] ColumnExpressionsParser.PlainTextContext context);
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="ColumnExpressionsParser.plainText"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitPlainText([NotNull] ColumnExpressionsParser.PlainTextContext context);

	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="ColumnExpressionsParser.ws"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterWs([NotNull] ColumnExpressionsParser.WsContext context);
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="ColumnExpressionsParser.ws"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitWs([NotNull] ColumnExpressionsParser.WsContext context);

	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="ColumnExpressionsParser.turningMethodDatabase"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterTurningMethodDatabase([NotNull] ColumnExpressionsParser.TurningMethodDatabaseContext context);
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="ColumnExpressionsParser.turningMethodDatabase"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitTurningMethodDatabase([NotNull] ColumnExpressionsParser.TurningMethodDatabaseContext context);

	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="ColumnExpressionsParser.turningMethodExcel"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterTurningMethodExcel([NotNull] ColumnExpressionsParser.TurningMethodExcelContext context);
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="ColumnExpressionsParser.turningMethodExcel"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitTurningMethodExcel([NotNull] ColumnExpressionsParser.TurningMethodExcelContext context);

	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="ColumnExpressionsParser.columnExpressionPrefix"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterColumnExpressionPrefix([NotNull] ColumnExpressionsParser.ColumnExpressionPrefixContext context);
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="ColumnExpressionsParser.columnExpressionPrefix"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitColumnExpressionPrefix([NotNull] ColumnExpressionsParser.ColumnExpressionPrefixContext context);

	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="ColumnExpressionsParser.columnExpressionPostfix"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterColumnExpressionPostfix([NotNull] ColumnExpressionsParser.ColumnExpressionPostfixContext context);
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="ColumnExpressionsParser.columnExpressionPostfix"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitColumnExpressionPostfix([NotNull] ColumnExpressionsParser.ColumnExpressionPostfixContext context);

	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="ColumnExpressionsParser.location"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterLocation([NotNull] ColumnExpressionsParser.LocationContext context);
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="ColumnExpressionsParser.location"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitLocation([NotNull] ColumnExpressionsParser.LocationContext context);

	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="ColumnExpressionsParser.turningMethod"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterTurningMethod([NotNull] ColumnExpressionsParser.TurningMethodContext context);
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="ColumnExpressionsParser.turningMethod"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitTurningMethod([NotNull] ColumnExpressionsParser.TurningMethodContext context);

	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="ColumnExpressionsParser.point"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterPoint([NotNull] ColumnExpressionsParser.PointContext context);
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="ColumnExpressionsParser.point"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitPoint([NotNull] ColumnExpressionsParser.PointContext context);

	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="ColumnExpressionsParser.columnExpression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterColumnExpression([NotNull] ColumnExpressionsParser.ColumnExpressionContext context);
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="ColumnExpressionsParser.columnExpression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitColumnExpression([NotNull] ColumnExpressionsParser.ColumnExpressionContext context);

	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="ColumnExpressionsParser.excelFragment"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterExcelFragment([NotNull] ColumnExpressionsParser.ExcelFragmentContext context);
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="ColumnExpressionsParser.excelFragment"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitExcelFragment([NotNull] ColumnExpressionsParser.ExcelFragmentContext context);

	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="ColumnExpressionsParser.start"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterStart([NotNull] ColumnExpressionsParser.StartContext context);
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="ColumnExpressionsParser.start"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitStart([NotNull] ColumnExpressionsParser.StartContext context);
}
} // namespace Draritix.Producer.Control.ColumnExpressions
