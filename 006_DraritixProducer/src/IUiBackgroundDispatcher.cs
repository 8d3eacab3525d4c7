using System;

namespace Draritix.Producer;

/// <summary>
/// A UI dispatcher that can queue work at background priority, off the WPF input path. The
/// statement front end uses it to join the live result tool as rows arrive, so the join
/// never competes with layout or input.
/// </summary>
public interface IUiBackgroundDispatcher : IUiDispatcher
{
    /// <summary>
    /// Queued at background priority, never inline: the caller runs on the background
    /// thread the query executes on.
    /// </summary>
    void PostBackground(Action action);

    /// <summary>
    /// Blocks until the UI has painted everything up to now. A join starting the next batch
    /// waits here, so the rolling window never runs ahead of the render.
    /// </summary>
    void WaitForPaint();
}
