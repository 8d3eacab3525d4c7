#nullable enable annotations

namespace Draritix.Producer;

/// <summary>
/// Whether the statement running in the target of the editor is still on screen. Holding
/// <see cref="ViewPosition"/> steady lets a caller catch up with the run without moving the
/// scroll: it reads the same position before and after the catch-up, and when it did not
/// move the statement was in view and the caller ran close enough behind to keep up with
/// the emitter. The front end's caret tracker feeds the answer.
/// </summary>
public interface IExecutingStatementView
{
    /// <summary>One past the last visible line, 0 when the layout is unknown.</summary>
    int ViewPosition { get; }

    /// <summary>
    /// True when the line range from startLine to endLine is visible.
    /// </summary>
    bool IsInView(int startLine, int endLine);

    /// <summary>
    /// Scrolling moves ViewPosition, so callers comparing positions around a catch-up see the
    /// change.
    /// </summary>
    void ScrollIntoView(int startLine, int endLine);
}
