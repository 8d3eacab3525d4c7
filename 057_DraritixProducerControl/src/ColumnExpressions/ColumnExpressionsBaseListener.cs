using System;
using Antlr4.Runtime.Misc;
using IErrorNode = Antlr4.Runtime.Tree.IErrorNode;
using ITerminalNode = Antlr4.Runtime.Tree.ITerminalNode;

namespace Draritix.Producer.Control.ColumnExpressions
{
using Antlr4.Runtime;

/// <summary>
/// This class provides an empty implementation of <see cref="IColumnExpressionsListener"/>,
/// which can be extended to create a listener which only needs to handle a subset
/// of the available methods.
/// </summary>
[System.CodeDom.Compiler.GeneratedCode("ANTLR", "4.6.6")]
[System.CLSCompliant(false)]
public class ColumnExpressionsBaseListener : IColumnExpressionsListener
{
	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="ColumnExpressionsParser.unsigned_integer"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
    public virtual void EnterUnsigned_integer([NotNull] ColumnExpressionsParser.Unsigned_integerContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="ColumnExpressionsParser.unsigned_integer"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitUnsigned_integer([NotNull] ColumnExpressionsParser.Unsigned_integerContext context) { }

	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="ColumnExpressionsParser.signed_integer"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
    public virtual void EnterSigned_integer([NotNull] ColumnExpressionsParser.Signed_integerContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="ColumnExpressionsParser.signed_integer"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitSigned_integer([NotNull] ColumnExpressionsParser.Signed_integerContext context) { }

	/// <summary>
	/// Enter a parse tree produced by the <c>firstCell</c>
	/// labeled alternative in <see cref="ColumnExpressionsParser.location"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
    public virtual void EnterFirstCell([NotNull] ColumnExpressionsParser.FirstCellContext context) { }
	/// <summary>
	/// Exit a parse tree produced by the <c>firstCell</c>
	/// labeled alternative in <see cref="ColumnExpressionsParser.location"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitFirstCell([NotNull] ColumnExpressionsParser.FirstCellContext context) { }

	/// <summary>
	/// Enter a parse tree produced by the <c>lastCell</c>
	/// labeled alternative in <see cref="ColumnExpressionsParser.location"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
    public virtual void EnterLastCell([NotNull] ColumnExpressionsParser.LastCellContext context) { }
	/// <summary>
	/// Exit a parse tree produced by the <c>lastCell</c>
	/// labeled alternative in <see cref="ColumnExpressionsParser.location"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitLastCell([NotNull] ColumnExpressionsParser.LastCellContext context) { }

	/// <summary>
	/// Enter a parse tree produced by the <c>here</c>
	/// labeled alternative in <see cref="ColumnExpressionsParser.location"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
    public virtual void EnterHere([NotNull] ColumnExpressionsParser.HereContext context) { }
	/// <summary>
	/// Exit a parse tree produced by the <c>here</c>
	/// labeled alternative in <see cref="ColumnExpressionsParser.location"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitHere([NotNull] ColumnExpressionsParser.HereContext context) { }

	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="ColumnExpressionsParser.separator"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
    public virtual void EnterSeparator([NotNull] ColumnExpressionsParser.SeparatorContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="ColumnExpressionsParser.separator"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitSeparator([NotNull] ColumnExpressionsParser.SeparatorContext context) { }

	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="ColumnExpressionsParser.identifier"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
    public virtual void EnterIdentifier([NotNull] ColumnExpressionsParser.IdentifierContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="ColumnExpressionsParser.identifier"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitIdentifier([NotNull] ColumnExpressionsParser.IdentifierContext context) { }

	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="ColumnExpressionsParser.plainText"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
    public virtual void EnterPlainText([NotNull] ColumnExpressionsParser.PlainTextContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="ColumnExpressionsParser.plainText"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitPlainText([NotNull] ColumnExpressionsParser.PlainTextContext context) { }

	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="ColumnExpressionsParser.ws"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
    public virtual void EnterWs([NotNull] ColumnExpressionsParser.WsContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="ColumnExpressionsParser.ws"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitWs([NotNull] ColumnExpressionsParser.WsContext context) { }

	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="ColumnExpressionsParser.turningMethodDatabase"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
    public virtual void EnterTurningMethodDatabase([NotNull] ColumnExpressionsParser.TurningMethodDatabaseContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="ColumnExpressionsParser.turningMethodDatabase"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitTurningMethodDatabase([NotNull] ColumnExpressionsParser.TurningMethodDatabaseContext context) { }

	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="ColumnExpressionsParser.turningMethodExcel"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
    public virtual void EnterTurningMethodExcel([NotNull] ColumnExpressionsParser.TurningMethodExcelContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="ColumnExpressionsParser.turningMethodExcel"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitTurningMethodExcel([NotNull] ColumnExpressionsParser.TurningMethodExcelContext context) { }

	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="ColumnExpressionsParser.columnExpressionPrefix"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
    public virtual void EnterColumnExpressionPrefix([NotNull] ColumnExpressionsParser.ColumnExpressionPrefixContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="ColumnExpressionsParser.columnExpressionPrefix"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitColumnExpressionPrefix([NotNull] ColumnExpressionsParser.ColumnExpressionPrefixContext context) { }

	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="ColumnExpressionsParser.columnExpressionPostfix"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
    public virtual void EnterColumnExpressionPostfix([NotNull] ColumnExpressionsParser.ColumnExpressionPostfixContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="ColumnExpressionsParser.columnExpressionPostfix"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitColumnExpressionPostfix([NotNull] ColumnExpressionsParser.ColumnExpressionPostfixContext context) { }

	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="ColumnExpressionsParser.location"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
    public virtual void EnterLocation([NotNull] ColumnExpressionsParser.LocationContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="ColumnExpressionsParser.location"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitLocation([NotNull] ColumnExpressionsParser.LocationContext context) { }

	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="ColumnExpressionsParser.turningMethod"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
    public virtual void EnterTurningMethod([NotNull] ColumnExpressionsParser.TurningMethodContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="ColumnExpressionsParser.turningMethod"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitTurningMethod([NotNull] ColumnExpressionsParser.TurningMethodContext context) { }

	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="ColumnExpressionsParser.point"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
    public virtual void EnterPoint([NotNull] ColumnExpressionsParser.PointContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="ColumnExpressionsParser.point"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitPoint([NotNull] ColumnExpressionsParser.PointContext context) { }

	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="ColumnExpressionsParser.columnExpression"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
    public virtual void EnterColumnExpression([NotNull] ColumnExpressionsParser.ColumnExpressionContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="ColumnExpressionsParser.columnExpression"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitColumnExpression([NotNull] ColumnExpressionsParser.ColumnExpressionContext context) { }

	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="ColumnExpressionsParser.excelFragment"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
    public virtual void EnterExcelFragment([NotNull] ColumnExpressionsParser.ExcelFragmentContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="ColumnExpressionsParser.excelFragment"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitExcelFragment([NotNull] ColumnExpressionsParser.ExcelFragmentContext context) { }

	/// <summary>
	/// Enter a parse tree produced by <see
	/// cref="ColumnExpressionsParser.start"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
    public virtual void EnterStart([NotNull] ColumnExpressionsParser.StartContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see
	/// cref="ColumnExpressionsParser.start"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitStart([NotNull] ColumnExpressionsParser.StartContext context) { }

	/// <summary>
	/// The default implementation does nothing.
	/// </summary>
    public virtual void EnterEveryRule([NotNull] ParserRuleContext context) { }
	/// <summary>
	/// The default implementation does nothing.
	/// </summary>
	public virtual void ExitEveryRule([NotNull] ParserRuleContext context) { }

	/// <summary>
	/// The default implementation does nothing.
	/// </summary>
        public virtual void VisitTerminal([NotNull] ITerminalNode node) { }
	/// <summary>
	/// The default implementation does nothing.
	/// </summary>
        public virtual void VisitErrorNode([NotNull] IErrorNode node) { }
}
}
