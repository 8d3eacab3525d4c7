namespace Draritix.Data
{
	using Antlr4.Runtime.Misc;
	using IParseTreeListener = Antlr4.Runtime.Tree.IParseTreeListener;

	/// <summary>
	/// This interface defines a complete listener for a parse tree produced by
	/// <see cref="DraritixTranslation"/>.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("ANTLR", "4.6.6")]
	[System.CLSCompliant(false)]
	public interface IDraritixTranslationListener : IParseTreeListener
	{
		/// <summary>
		/// Enter a parse tree produced by <see cref="DraritixTranslation.text"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		void EnterText([NotNull] DraritixTranslation.TextContext context);

		/// <summary>
		/// Exit a parse tree produced by <see cref="DraritixTranslation.text"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		void ExitText([NotNull] DraritixTranslation.TextContext context);

		/// <summary>
		/// Enter a parse tree produced by <see cref="DraritixTranslation.segment"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		void EnterSegment([NotNull] DraritixTranslation.SegmentContext context);
		/// <summary>
		/// Exit a parse tree produced by <see cref="DraritixTranslation.segment"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		void ExitSegment([NotNull] DraritixTranslation.SegmentContext context);

		/// <summary>
		/// Enter a parse tree produced by <see cref="DraritixTranslation.translation"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		void EnterTranslation([NotNull] DraritixTranslation.TranslationContext context);

		/// <summary>
		/// Exit a parse tree produced by <see cref="DraritixTranslation.translation"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		void ExitTranslation([NotNull] DraritixTranslation.TranslationContext context);

		/// <summary>
		/// Enter a parse tree produced by <see cref="DraritixTranslation.translationParameters"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		void EnterTranslationParameters([NotNull] DraritixTranslation.TranslationParametersContext context);

		/// <summary>
		/// Exit a parse tree produced by <see cref="DraritixTranslation.translationParameters"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		void ExitTranslationParameters([NotNull] DraritixTranslation.TranslationParametersContext context);

		/// <summary>
		/// Enter a parse tree produced by <see cref="DraritixTranslation.plainText"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		void EnterPlainText([NotNull] DraritixTranslation.PlainTextContext context);

		/// <summary>
		/// Exit a parse tree produced by <see cref="DraritixTranslation.plainText"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		void ExitPlainText([NotNull] DraritixTranslation.PlainTextContext context);

		/// <summary>
		/// Enter a parse tree produced by <see cref="DraritixTranslation.identifier"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		void EnterIdentifier([NotNull] DraritixTranslation.IdentifierContext context);

		/// <summary>
		/// Exit a parse tree produced by <see cref="DraritixTranslation.identifier"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		void ExitIdentifier([NotNull] DraritixTranslation.IdentifierContext context);

		/// <summary>
		/// Enter a parse tree produced by <see cref="DraritixTranslation.translationParameterValue"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		void EnterTranslationParameterValue([NotNull] DraritixTranslation.TranslationParameterValueContext context);

		/// <summary>
		/// Exit a parse tree produced by <see cref="DraritixTranslation.translationParameterValue"/>.
		/// </summary>
		/// <param name="context">The parse tree.</param>
		void ExitTranslationParameterValue([NotNull] DraritixTranslation.TranslationParameterValueContext context);
	}
} // namespace Draritix.Data
