namespace Draritix.Data
{
using Antlr4.Runtime.Misc;
using IErrorNode = Antlr4.Runtime.Tree.IErrorNode;
using ITerminalNode = Antlr4.Runtime.Tree.ITerminalNode;
using IToken = Antlr4.Runtime.IToken;
using ParserRuleContext = Antlr4.Runtime.ParserRuleContext;

/// <summary>
/// This class provides an empty implementation of <see cref="IDraritixTranslationListener"/>,
/// which can be extended to create a listener which only needs to handle a subset
/// of the available methods.
/// </summary>
[System.CodeDom.Compiler.GeneratedCode("ANTLR", "4.6.6")]
[System.CLSCompliant(false)]
public class DraritixTranslationBaseListener : IDraritixTranslationListener
{
	/// <summary>
	/// Enter a parse tree produced by <see cref="DraritixTranslation.text"/>.
	/// <para>
	/// The default implementation does nothing.
	/// </para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterText([NotNull] DraritixTranslation.TextContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DraritixTranslation.text"/>.
	/// <para>
	/// The default implementation does nothing.
	/// </para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitText([NotNull] DraritixTranslation.TextContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DraritixTranslation.segment"/>.
	/// <para>
	/// The default implementation does nothing.
	/// </para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterSegment([NotNull] DraritixTranslation.SegmentContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DraritixTranslation.segment"/>.
	/// <para>
	/// The default implementation does nothing.
	/// </para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitSegment([NotNull] DraritixTranslation.SegmentContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DraritixTranslation.translation"/>.
	/// <para>
	/// The default implementation does nothing.
	/// </para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterTranslation([NotNull] DraritixTranslation.TranslationContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DraritixTranslation.translation"/>.
	/// <para>
	/// The default implementation does nothing.
	/// </para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitTranslation([NotNull] DraritixTranslation.TranslationContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DraritixTranslation.translationParameters"/>.
	/// <para>
	/// The default implementation does nothing.
	/// </para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterTranslationParameters([NotNull] DraritixTranslation.TranslationParametersContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DraritixTranslation.translationParameters"/>.
	/// <para>
	/// The default implementation does nothing.
	/// </para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitTranslationParameters([NotNull] DraritixTranslation.TranslationParametersContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DraritixTranslation.plainText"/>.
	/// <para>
	/// The default implementation does nothing.
	/// </para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterPlainText([NotNull] DraritixTranslation.PlainTextContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DraritixTranslation.plainText"/>.
	/// <para>
	/// The default implementation does nothing.
	/// </para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitPlainText([NotNull] DraritixTranslation.PlainTextContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DraritixTranslation.identifier"/>.
	/// <para>
	/// The default implementation does nothing.
	/// </para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterIdentifier([NotNull] DraritixTranslation.IdentifierContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DraritixTranslation.identifier"/>.
	/// <para>
	/// The default implementation does nothing.
	/// </para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitIdentifier([NotNull] DraritixTranslation.IdentifierContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DraritixTranslation.translationParameterValue"/>.
	/// <para>
	/// The default implementation does nothing.
	/// </para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterTranslationParameterValue([NotNull] DraritixTranslation.TranslationParameterValueContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DraritixTranslation.translationParameterValue"/>.
	/// <para>
	/// The default implementation does nothing.
	/// </para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitTranslationParameterValue([NotNull] DraritixTranslation.TranslationParameterValueContext context) { }

	/// <inheritdoc/>
	/// <para>The default implementation does nothing.</para>
	public virtual void EnterEveryRule([NotNull] ParserRuleContext context) { }
	/// <inheritdoc/>
	/// <para>The default implementation does nothing.</para>
	public virtual void ExitEveryRule([NotNull] ParserRuleContext context) { }
	/// <inheritdoc/>
	/// <para>The default implementation does nothing.</para>
	public virtual void VisitTerminal([NotNull] ITerminalNode node) { }
	/// <inheritdoc/>
	/// <para>The default implementation does nothing.</para>
	public virtual void VisitErrorNode([NotNull] IErrorNode node) { }
}
} // namespace Draritix.Data
