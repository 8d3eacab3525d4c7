// PublishForm, in no file of 054: written from its caller (Utility.Publish) and the work it runs (the Office add-in's
// PublishWorkProcedure, which reports progress through a BackgroundWorker and closes the source through this form). It
// composes the copy of the template on a background worker, shows the progress, and closes with OK when the work is done,
// or with Cancel after a failure, which is reported.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Draritix.Producer.Composition
{
  public class PublishForm : Form
  {
    private readonly ProgressBar _progress = new ProgressBar { Dock = DockStyle.Top, Height = 24 };
    private readonly Label _status = new Label { Dock = DockStyle.Fill, AutoEllipsis = true };
    private readonly BackgroundWorker _worker = new BackgroundWorker { WorkerReportsProgress = true };

    private object _sourceDocument;
    private object _destinationDocument;
    private bool _closeSourceDocument;

    public PublishForm()
    {
      Controls.Add(_status);
      Controls.Add(_progress);
      ClientSize = new Size(420, 70);
      FormBorderStyle = FormBorderStyle.FixedDialog;
      ControlBox = false;
      StartPosition = FormStartPosition.CenterScreen;
      Text = Utility.Current.ApplicationName;

      _worker.DoWork += (sender, e) => Utility.Current.PublishWorkProcedure(_sourceDocument, _destinationDocument, _closeSourceDocument, this, _worker, e);
      _worker.ProgressChanged += (sender, e) =>
      {
        _progress.Value = Math.Max(_progress.Minimum, Math.Min(_progress.Maximum, e.ProgressPercentage));
        _status.Text = e.UserState == null ? string.Empty : e.UserState.ToString();
      };
      _worker.RunWorkerCompleted += (sender, e) =>
      {
        if (e.Error != null)
        {
          Utility.Current.HandleUnexpectedException(e.Error);
        }

        DialogResult = e.Error == null && !e.Cancelled ? DialogResult.OK : DialogResult.Cancel;
      };
      Shown += (sender, e) => _worker.RunWorkerAsync();
    }

    /// <summary>
    /// The template (source) composed into its copy (destination); closeSourceDocument closes the template afterwards.
    /// </summary>
    public void SetDataSource(object sourceDocument, object destinationDocument, bool closeSourceDocument)
    {
      _sourceDocument = sourceDocument;
      _destinationDocument = destinationDocument;
      _closeSourceDocument = closeSourceDocument;
    }
  }
}
