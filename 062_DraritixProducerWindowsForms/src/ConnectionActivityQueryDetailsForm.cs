using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Draritix.Basics;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// The UniversalSQL statement of a call, as the activity window (ConnectionActivityForm) opens it: the statement's text
/// (as the tracker still holds it) above the calls that the statement made; picking a call shows it in the activity
/// window.
/// </summary>
public class ConnectionActivityQueryDetailsForm : Form
{
  public ConnectionActivityQueryDetailsForm(GlobalState owner, ExecutionOptions executionOptions, Guid statementId, IReadOnlyList<LoggedSessionIO> calls,
                                            ConnectionActivityTracker tracker, Icon icon, Action<LoggedSessionIO> showCall)
  {
    Text          = GenericUIHelper.FormatWindowTitle(owner, executionOptions, DataContext.Current.Translations.fenladex_connection_activity_goto_usql);
    Icon          = icon;
    Size          = new Size(720, 520);
    StartPosition = FormStartPosition.CenterParent;

    var statement = new TextBox
    {
      Dock       = DockStyle.Top,
      Height     = 180,
      Multiline  = true,
      ReadOnly   = true,
      ScrollBars = ScrollBars.Both,
      Font       = new Font(FontFamily.GenericMonospace, 9f),
      Text       = tracker.GetUniversalSqlStatement(owner, executionOptions, statementId) ?? string.Empty
    };

    var list = new ListBox { Dock = DockStyle.Fill };

    foreach (LoggedSessionIO call in calls.Where(call => call.SqlStatementId == statementId))
    {
      list.Items.Add(call);
    }

    list.DoubleClick += (sender, e) =>
    {
      if (list.SelectedItem is LoggedSessionIO call)
      {
        showCall?.Invoke(call);
      }
    };

    Controls.Add(list);
    Controls.Add(statement);
  }
}
