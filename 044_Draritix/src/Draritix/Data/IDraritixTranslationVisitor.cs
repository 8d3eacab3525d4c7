namespace Draritix.Data
{
	using Antlr4.Runtime.Misc;
	using Antlr4.Runtime.Tree;

	/// <summary>
	/// This interface defines a complete generic visitor for a parse tree produced
	/// by <see cref="DraritixTranslation"/>.
	/// </summary>
	/// <typeparam name="Result">The return type of the visit operation.</typeparam>
	[System.CodeDom.Compiler.GeneratedCode("ANTLR", "4.6.6")]
	[System.CLSCompliant(false)]
	public interface IDraritixTranslationVisitor<Result> : IParseTreeVisitor<Result>
	{
		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixTranslation.text"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitText([NotNull] DraritixTranslation.TextContext context);

		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixTranslation.segment"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitSegment([NotNull] DraritixTranslation.SegmentContext context);

		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixTranslation.translation"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitTranslation([NotNull] DraritixTranslation.TranslationContext context);

		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixTranslation.translationParameters"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitTranslationParameters([NotNull] DraritixTranslation.TranslationParametersContext context);

		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixTranslation.plainText"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitPlainText([NotNull] DraritixTranslation.PlainTextContext context);

		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixTranslation.identifier"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitIdentifier([NotNull] DraritixTranslation.IdentifierContext context);

		/// <summary>
		/// Visit a parse tree produced by <see cref="DraritixTranslation.translationParameterValue"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		/// <return>The visitor result.</return>
		Result VisitTranslationParameterValue([NotNull] DraritixTranslation.TranslationParameterValueContext context);
	}
} // namespace Draritix.Data
