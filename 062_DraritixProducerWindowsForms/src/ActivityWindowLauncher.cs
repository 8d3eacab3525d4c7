using System;
using System.Drawing;

using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// Opens the window with the activity on the connections (ConnectionActivityForm) for the activity indicators: one window
/// at a time, brought to the front when it is open already. Disposing the launcher closes it.
/// </summary>
public class ActivityWindowLauncher : IDisposable
{
  private ConnectionActivityForm form;

  public void Launch(GlobalState owner, ExecutionOptions executionOptions, ConnectionActivityTracker tracker, Icon icon)
  {
    if (form == null || form.IsDisposed)
    {
      form = new ConnectionActivityForm(owner, executionOptions, tracker, icon);
      form.Show();
      return;
    }

    form.Activate();
  }

  public void Dispose()
  {
    if (form != null && !form.IsDisposed)
    {
      form.Close();
      form.Dispose();
    }

    form = null;
  }
}

/// <summary>
/// The activity window of the WPF activity indicator (ConnectionActivityIndicator): the launcher under the indicator's name.
/// </summary>
public sealed class ConnectionActivityWindow : ActivityWindowLauncher
{
  public void Show(GlobalState owner, ExecutionOptions executionOptions, ConnectionActivityTracker tracker, Icon icon) =>
    Launch(owner, executionOptions, tracker, icon);
}
