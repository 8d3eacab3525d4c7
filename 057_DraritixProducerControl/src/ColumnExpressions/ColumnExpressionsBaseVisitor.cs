using System;
using Antlr4.Runtime.Misc;
using Antlr4.Runtime.Tree;

namespace Draritix.Producer.Control.ColumnExpressions
{
using Antlr4.Runtime;

/// <summary>
/// This class provides an empty implementation of {@link IColumnExpressionsVisitor}, which can be extended to create a visitor which only needs to handle a subset
/// of the available methods.
/// </summary>
/// <typeparam name="Result">The return type of the visit operation. Use <see cref="object"/> for operations with no return type.</typeparam>
[System.CodeDom.Compiler.GeneratedCode("ANTLR", "4.6.6")]
[System.CLSCompliant(false)]
public class ColumnExpressionsBaseVisitor<Result> : AbstractParseTreeVisitor<Result>, IColumnExpressionsVisitor<Result> {
	/// <summary>
	/// Visit a parse tree produced by <see
	/// cref="ColumnExpressionsParser.unsigned_integer"/>.
	/// <para>The default implementation returns the result of calling
	/// <see cref="AbstractParseTreeVisitor{Result}.VisitChildren(IRuleNode)"/>
	/// on <paramref name="context"/>.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
    public virtual Result VisitUnsigned_integer([NotNull] ColumnExpressionsParser.Unsigned_integerContext context) { return VisitChildren(context); }
	/// <summary>
	/// Visit a parse tree produced by <see
	/// cref="ColumnExpressionsParser.signed_integer"/>.
	/// <para>The default implementation returns the result of calling
	/// <see cref="AbstractParseTreeVisitor{Result}.VisitChildren(IRuleNode)"/>
	/// on <paramref name="context"/>.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
    public virtual Result VisitSigned_integer([NotNull] ColumnExpressionsParser.Signed_integerContext context) { return VisitChildren(context); }
	/// <summary>
	/// Visit a parse tree produced by the <c>firstCell</c>
	/// labeled alternative in <see cref="ColumnExpressionsParser.location"/>.
	/// <para>The default implementation returns the result of calling
	/// <see cref="AbstractParseTreeVisitor{Result}.VisitChildren(IRuleNode)"/>
	/// on <paramref name="context"/>.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
    public virtual Result VisitFirstCell([NotNull] ColumnExpressionsParser.FirstCellContext context) { return VisitChildren(context); }
	/// <summary>
	/// Visit a parse tree produced by the <c>lastCell</c>
	/// labeled alternative in <see cref="ColumnExpressionsParser.location"/>.
	/// <para>The default implementation returns the result of calling
	/// <see cref="AbstractParseTreeVisitor{Result}.VisitChildren(IRuleNode)"/>
	/// on <paramref name="context"/>.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
    public virtual Result VisitLastCell([NotNull] ColumnExpressionsParser.LastCellContext context) { return VisitChildren(context); }
	/// <summary>
	/// Visit a parse tree produced by the <c>here</c>
	/// labeled alternative in <see cref="ColumnExpressionsParser.location"/>.
	/// <para>The default implementation returns the result of calling
	/// <see cref="AbstractParseTreeVisitor{Result}.VisitChildren(IRuleNode)"/>
	/// on <paramref name="context"/>.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
    public virtual Result VisitHere([NotNull] ColumnExpressionsParser.HereContext context) { return VisitChildren(context); }
	/// <summary>
	/// Visit a parse tree produced by <see
	/// cref="ColumnExpressionsParser.separator"/>.
	/// <para>The default implementation returns the result of calling
	/// <see cref="AbstractParseTreeVisitor{Result}.VisitChildren(IRuleNode)"/>
	/// on <paramref name="context"/>.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
    public virtual Result VisitSeparator([NotNull] ColumnExpressionsParser.SeparatorContext context) { return VisitChildren(context); }
	/// <summary>
	/// Visit a parse tree produced by <see
	/// cref="ColumnExpressionsParser.identifier"/>.
	/// <para>The default implementation returns the result of calling
	/// <see cref="AbstractParseTreeVisitor{Result}.VisitChildren(IRuleNode)"/>
	/// on <paramref name="context"/>.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
    public virtual Result VisitIdentifier([NotNull] ColumnExpressionsParser.IdentifierContext context) { return VisitChildren(context); }
	/// <summary>
	/// Visit a parse tree produced by <see
	/// cref="ColumnExpressionsParser.plainText"/>.
	/// <para>The default implementation returns the result of calling
	/// <see cref="AbstractParseTreeVisitor{Result}.VisitChildren(IRuleNode)"/>
	/// on <paramref name="context"/>.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
    public virtual Result VisitPlainText([NotNull] ColumnExpressionsParser.PlainTextContext context) { return VisitChildren(context); }
	/// <summary>
	/// Visit a parse tree produced by <see
	/// cref="ColumnExpressionsParser.ws"/>.
	/// <para>The default implementation returns the result of calling
	/// <see cref="AbstractParseTreeVisitor{Result}.VisitChildren(IRuleNode)"/>
	/// on <paramref name="context"/>.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
    public virtual Result VisitWs([NotNull] ColumnExpressionsParser.WsContext context) { return VisitChildren(context); }
	/// <summary>
	/// Visit a parse tree produced by <see
	/// cref="ColumnExpressionsParser.turningMethodDatabase"/>.
	/// <para>The default implementation returns the result of calling
	/// <see cref="AbstractParseTreeVisitor{Result}.VisitChildren(IRuleNode)"/>
	/// on <paramref name="context"/>.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
    public virtual Result VisitTurningMethodDatabase([NotNull] ColumnExpressionsParser.TurningMethodDatabaseContext context) { return VisitChildren(context); }
	/// <summary>
	/// Visit a parse tree produced by <see
	/// cref="ColumnExpressionsParser.turningMethodExcel"/>.
	/// <para>The default implementation returns the result of calling
	/// <see cref="AbstractParseTreeVisitor{Result}.VisitChildren(IRuleNode)"/>
	/// on <paramref name="context"/>.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
    public virtual Result VisitTurningMethodExcel([NotNull] ColumnExpressionsParser.TurningMethodExcelContext context) { return VisitChildren(context); }
	/// <summary>
	/// Visit a parse tree produced by <see
	/// cref="ColumnExpressionsParser.columnExpressionPrefix"/>.
	/// <para>The default implementation returns the result of calling
	/// <see cref="AbstractParseTreeVisitor{Result}.VisitChildren(IRuleNode)"/>
	/// on <paramref name="context"/>.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
    public virtual Result VisitColumnExpressionPrefix([NotNull] ColumnExpressionsParser.ColumnExpressionPrefixContext context) { return VisitChildren(context); }
	/// <summary>
	/// Visit a parse tree produced by <see
	/// cref="ColumnExpressionsParser.columnExpressionPostfix"/>.
	/// <para>The default implementation returns the result of calling
	/// <see cref="AbstractParseTreeVisitor{Result}.VisitChildren(IRuleNode)"/>
	/// on <paramref name="context"/>.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
    public virtual Result VisitColumnExpressionPostfix([NotNull] ColumnExpressionsParser.ColumnExpressionPostfixContext context) { return VisitChildren(context); }
	/// <summary>
	/// Visit a parse tree produced by <see
	/// cref="ColumnExpressionsParser.location"/>.
	/// <para>The default implementation returns the result of calling
	/// <see cref="AbstractParseTreeVisitor{Result}.VisitChildren(IRuleNode)"/>
	/// on <paramref name="context"/>.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
    public virtual Result VisitLocation([NotNull] ColumnExpressionsParser.LocationContext context) { return VisitChildren(context); }
	/// <summary>
	/// Visit a parse tree produced by <see
	/// cref="ColumnExpressionsParser.turningMethod"/>.
	/// <para>The default implementation returns the result of calling
	/// <see cref="AbstractParseTreeVisitor{Result}.VisitChildren(IRuleNode)"/>
	/// on <paramref name="context"/>.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
    public virtual Result VisitTurningMethod([NotNull] ColumnExpressionsParser.TurningMethodContext context) { return VisitChildren(context); }
	/// <summary>
	/// Visit a parse tree produced by <see
	/// cref="ColumnExpressionsParser.point"/>.
	/// <para>The default implementation returns the result of calling
	/// <see cref="AbstractParseTreeVisitor{Result}.VisitChildren(IRuleNode)"/>
	/// on <paramref name="context"/>.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
    public virtual Result VisitPoint([NotNull] ColumnExpressionsParser.PointContext context) { return VisitChildren(context); }
	/// <summary>
	/// Visit a parse tree produced by <see
	/// cref="ColumnExpressionsParser.columnExpression"/>.
	/// <para>The default implementation returns the result of calling
	/// <see cref="AbstractParseTreeVisitor{Result}.VisitChildren(IRuleNode)"/>
	/// on <paramref name="context"/>.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
    public virtual Result VisitColumnExpression([NotNull] ColumnExpressionsParser.ColumnExpressionContext context) { return VisitChildren(context); }
	/// <summary>
	/// Visit a parse tree produced by <see
	/// cref="ColumnExpressionsParser.excelFragment"/>.
	/// <para>The default implementation returns the result of calling
	/// <see cref="AbstractParseTreeVisitor{Result}.VisitChildren(IRuleNode)"/>
	/// on <paramref name="context"/>.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
    public virtual Result VisitExcelFragment([NotNull] ColumnExpressionsParser.ExcelFragmentContext context) { return VisitChildren(context); }
	/// <summary>
	/// Visit a parse tree produced by <see
	/// cref="ColumnExpressionsParser.start"/>.
	/// <para>The default implementation returns the result of calling
	/// <see cref="AbstractParseTreeVisitor{Result}.VisitChildren(IRuleNode)"/>
	/// on <paramref name="context"/>.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
    public virtual Result VisitStart([NotNull] ColumnExpressionsParser.StartContext context) { return VisitChildren(context); }
}
}
