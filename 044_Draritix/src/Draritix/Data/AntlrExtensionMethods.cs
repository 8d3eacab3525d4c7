using Antlr4.Runtime;
using Antlr4.Runtime.Misc;
using Antlr4.Runtime.Tree;

using System.Diagnostics.CodeAnalysis;

namespace Draritix.Data;

/// <summary>
/// Extension methods for antlr4.
/// </summary>
public static class AntlrExtensionMethods
{
    /// <summary>
    /// Returns the original text. The following does not work: InputStream.GetText(Interval.Of(ctx.start.StartIndex, ctx.stop.StopIndex)) as get text does not work based upon a unique identifier of a token.
    /// </summary>
    /// <param name="context">Context for which to get the original text.</param>
    /// <returns>The original text.</returns>
    [return: NotNullIfNotNull("context")]
    public static string? GetOriginalText(this ParserRuleContext? context)
    {
        if (context == null)
        {
            return null;
        }

        // Empty when the rule matched no tokens or stop lies before start, which happens for an
        // empty rule or after an error; otherwise the characters are sliced directly from the
        // input stream, so whitespace and hidden-channel text between tokens are kept.
        return context.start == null || context.stop == null || context.stop.StopIndex < context.start.StartIndex
            ? string.Empty
            : context.start.InputStream.GetText(Interval.Of(context.start.StartIndex, context.stop.StopIndex));
    }

    /// <summary>
    /// Returns the original text.
    /// </summary>
    /// <param name="context">Context for which to get the original text.</param>
    /// <returns>The original text.</returns>
    [return: NotNullIfNotNull("context")]
    public static string? GetOriginalText(this IParseTree? context)
    {
        if (context == null)
        {
            return null;
        }

        // Terminal nodes have no start/stop range, so their token text is used instead.
        return context is ParserRuleContext parserRuleContext
            ? parserRuleContext.GetOriginalText()
            : context.GetText();
    }
}
