using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Windows;

using AvalonDock;
using AvalonDock.Layout;

using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// The floating panes of the Query Tool's window (QueryToolWindow): the place of each floating pane is remembered (by
/// its title) when it is docked again or its window closes, and a pane that floats again gets that place back, kept
/// within the Query Tool's window.
/// </summary>
public static class QueryToolWindowHelper
{
  private static readonly ConcurrentDictionary<string, Rect> floatLayout = new ConcurrentDictionary<string, Rect>(StringComparer.Ordinal);

  /// <summary>
  /// Gives a pane that floats its remembered place and keeps it within the window.
  /// </summary>
  public static void ConstrainFloatingContent(GlobalState owner, ExecutionOptions executionOptions, LayoutContent content, Window window)
  {
    if (content == null || window == null)
    {
      return;
    }

    if (content.Title != null && floatLayout.TryGetValue(content.Title, out Rect remembered))
    {
      content.FloatingLeft   = remembered.Left;
      content.FloatingTop    = remembered.Top;
      content.FloatingWidth  = remembered.Width;
      content.FloatingHeight = remembered.Height;
    }

    double width  = Math.Min(content.FloatingWidth, window.ActualWidth);
    double height = Math.Min(content.FloatingHeight, window.ActualHeight);

    content.FloatingWidth  = width;
    content.FloatingHeight = height;
    content.FloatingLeft   = Math.Max(window.Left, Math.Min(content.FloatingLeft, window.Left + window.ActualWidth - width));
    content.FloatingTop    = Math.Max(window.Top, Math.Min(content.FloatingTop, window.Top + window.ActualHeight - height));
  }

  /// <summary>
  /// Remembers the place of each pane of the layout that has floated.
  /// </summary>
  public static void RememberFloatLayout(GlobalState owner, ExecutionOptions executionOptions, DockingManager manager)
  {
    if (manager?.Layout == null)
    {
      return;
    }

    foreach (LayoutContent content in manager.Layout.Descendents().OfType<LayoutContent>())
    {
      if (content.Title != null && content.FloatingWidth > 0 && content.FloatingHeight > 0)
      {
        floatLayout[content.Title] = new Rect(content.FloatingLeft, content.FloatingTop, content.FloatingWidth, content.FloatingHeight);
      }
    }

    DraritixTrace.WriteLine(owner, executionOptions, $"Remembered the place of {floatLayout.Count} floating panes.", "itgenqww007", logLevel: LoggingLevel.Debug);
  }
}
