using System;
using System.Windows.Forms;
using Draritix.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  ///   Event data for a changed title of a control.
  /// </summary>
  public class TitleChangedEventArgs : EventArgs
  {
    private Control control;

    /// <summary>
    /// The control is stored exactly as given, with no null check, so Control can be null.
    /// </summary>
    public TitleChangedEventArgs(Control control)
    {
      this.control = control;
    }

    /// <summary>
    ///   The control whose title changed.
    /// </summary>
    public Control Control { get { return control; } }
  }
}
