// SaveRepositoryErrorForm, in no file of 054: written from its callers (Utility's repository conversion and reading). It
// shows why the repository's XML was refused and lets the user correct the XML: OK hands the corrected text back
// (NewXmlContents), any other close cancels.
using System;
using System.Drawing;
using System.Windows.Forms;
using Draritix.Producer.Data;

namespace Draritix.Producer.Composition
{
  public class SaveRepositoryErrorForm : Form
  {
    private readonly TextBox _error = new TextBox { Dock = DockStyle.Top, Height = 60, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical };
    private readonly TextBox _xml = new TextBox { Dock = DockStyle.Fill, Multiline = true, ScrollBars = ScrollBars.Both, WordWrap = false, AcceptsReturn = true, AcceptsTab = true, Font = new Font(FontFamily.GenericMonospace, 9f) };

    public SaveRepositoryErrorForm()
    {
      var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
      var cancel = new Button { Text = DataContext.Current.Translations.fenladex_cancel_button, DialogResult = DialogResult.Cancel };
      var ok = new Button { Text = DataContext.Current.Translations.fenladex_ok_button, DialogResult = DialogResult.OK };
      buttons.Controls.Add(cancel);
      buttons.Controls.Add(ok);

      Controls.Add(_xml);
      Controls.Add(_error);
      Controls.Add(buttons);
      AcceptButton = ok;
      CancelButton = cancel;
      ClientSize = new Size(800, 600);
      StartPosition = FormStartPosition.CenterParent;
    }

    /// <summary>
    /// The XML as the user left it.
    /// </summary>
    public string NewXmlContents
    {
      get { return _xml.Text; }
    }

    public void SetDataSource(Exception fault, string xmlContents)
    {
      _error.Text = fault == null ? string.Empty : fault.Message;
      _xml.Text = xmlContents;
    }
  }
}
