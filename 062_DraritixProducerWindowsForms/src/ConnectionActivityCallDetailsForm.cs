using System;
using System.Drawing;
using System.Windows.Forms;

using Draritix.Basics;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// The details of one call to another system, as the activity window (ConnectionActivityForm) opens them: the call as it
/// is logged (its JSON), read only.
/// </summary>
public class ConnectionActivityCallDetailsForm : Form
{
  public ConnectionActivityCallDetailsForm(GlobalState owner, ExecutionOptions executionOptions, LoggedSessionIO call, Icon icon)
  {
    Text          = GenericUIHelper.FormatWindowTitle(owner, executionOptions, DataContext.Current.Translations.fenladex_connection_activity_details);
    Icon          = icon;
    Size          = new Size(640, 480);
    StartPosition = FormStartPosition.CenterParent;

    Controls.Add(new TextBox
    {
      Dock       = DockStyle.Fill,
      Multiline  = true,
      ReadOnly   = true,
      ScrollBars = ScrollBars.Both,
      WordWrap   = false,
      Font       = new Font(FontFamily.GenericMonospace, 9f),
      Text       = call.ToJson(owner, executionOptions)
    });
  }
}
