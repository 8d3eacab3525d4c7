namespace Draritix.Data.TranslationParser
{
    using Antlr4.Runtime;
    using Antlr4.Runtime.Tree;
    using Draritix.Basics;
    using System.Linq;
    using System.Text;

    /// <summary>
    /// Transforms translation expression source as executed in functions as <c>translate</c>.
    /// </summary>
    public class TransformTranslationToExpression : DraritixTranslationBaseVisitor<string>
    {
        /// <summary>
        /// Per-parse state: one visitor instance serves a single Parse call, since the found flag
        /// is only ever set, never reset.
        /// </summary>
        readonly GlobalState _owner;
        readonly ExecutionOptions _executionOptions;
        readonly ITranslator _translator;
        readonly string _languageCode;

        /// <summary>
        /// Set once any key in the input, including nested parameter keys, resolves to a
        /// translation.
        /// </summary>
        bool _foundTranslation;

        /// <summary>
        /// Constructor setting context.
        /// </summary>
        public TransformTranslationToExpression(
            GlobalState owner,
            ExecutionOptions executionOptions,
            ITranslator translator,
            string languageCode)
        {
            _owner = owner;
            _executionOptions = executionOptions;
            _translator = translator;
            _languageCode = languageCode;
        }

        /// <summary>
        /// Parses input as a translation containing macros.
        /// </summary>
        /// <returns>Parsed expression as a string value.</returns>
        public static string Parse(
            GlobalState owner,
            ExecutionOptions executionOptions,
            ITranslator translator,
            string input,
            string languageCode)
        {
            // Discards the found flag for callers that only need the expanded text.
            return Parse(owner, executionOptions, translator, input, languageCode, out var _);
        }

        /// <summary>
        /// Parses input as a translation containing macros.
        /// </summary>
        /// <returns>Parsed expression as a string value.</returns>
        public static string Parse(
            GlobalState owner,
            ExecutionOptions executionOptions,
            ITranslator translator,
            string input,
            string languageCode,
            out bool foundTranslation)
        {
            var inputStream = new AntlrInputStream(input);
            var tokenStream = new CommonTokenStream(new DraritixTranslationTokens(inputStream));
            var draritixTranslation = new DraritixTranslation(tokenStream);

            // Syntax errors are reported through this listener before the tree is visited.
            draritixTranslation.AddErrorListener(new Draritix.Sql.DraritixParserErrorListener());

            var textContext = draritixTranslation.text();

            var visitor = new TransformTranslationToExpression(owner, executionOptions, translator, languageCode);

            // The whole input is expanded into plain text; nested translations are resolved
            // depth-first while visiting.
            string queryFunction = visitor.Visit(textContext);

            foundTranslation = visitor._foundTranslation;

            return queryFunction;
        }

        /// <summary>
        /// Visit a parse tree produced by <see cref="DraritixTranslation.text"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        public override string VisitText([Antlr4.Runtime.Misc.NotNull] DraritixTranslation.TextContext context)
        {
            // The capacity is only a guess of 32 characters per segment; the builder grows as
            // needed.
            var asString = new StringBuilder(context.segment().Length * 32);

            foreach (var segment in context.segment())
            {
                asString.Append(
                    Visit(segment));
            }

            return asString.ToString();
        }

        /// <summary>
        /// Visit a parse tree produced by <see cref="DraritixTranslation.translation"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        public override string VisitTranslation([Antlr4.Runtime.Misc.NotNull] DraritixTranslation.TranslationContext context)
        {
            // The key text is used as is, both for lookup and as the fallback output.
            var key = context.key.GetText();

            var translation = _translator.GetTranslationOfKey(
                _owner,
                _executionOptions,
                key,
                _languageCode,
                out var foundTranslation
            );

            // Accumulates across all keys, so one found key makes the whole parse report success.
            _foundTranslation |= foundTranslation;

            var translationParameters = context.translationParameters();

            // Null when the markup has no parameter list; each parameter is itself expanded, so
            // parameters may hold nested translations.
            var arguments = translationParameters?
                .translationParameterValue()
                .Select(Visit)
                .ToArray();

            // A length is never negative, so these checks only test whether a parameter list
            // exists; an empty list still goes through formatting or joining. Without a
            // translation, key "a" with parameters "x" and "y" yields "a x y".
            var fullTranslation =
                foundTranslation
                    ? arguments?.Length >= 0
                        ? translation.FormatSafe(
                            arguments!)
                        : translation
                    : arguments?.Length >= 0
                        ? StringifyFormat.JoinNull(
                            " ",
                            key.Yield().Concat(arguments!))
                        : key;

            return fullTranslation;
        }

        /// <summary>
        /// Visit a parse tree produced by <see cref="DraritixTranslation.translationParameterValue"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        public override string VisitTranslationParameterValue([Antlr4.Runtime.Misc.NotNull] DraritixTranslation.TranslationParameterValueContext context)
        {
            var translationContext = context.translation();

            // A parameter is either a nested translation or literal text taken verbatim.
            return translationContext != null
                ? Visit(translationContext)
                : context.GetText();
        }

        /// <summary>
        /// Visit a parse tree produced by <see cref="DraritixTranslation.segment"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        public override string VisitSegment([Antlr4.Runtime.Misc.NotNull] DraritixTranslation.SegmentContext context)
        {
            var translationContext = context.translation();

            // Segments outside translation markup are copied through unchanged.
            return translationContext != null
                ? Visit(translationContext)
                : context.GetText();
        }
    }
}
