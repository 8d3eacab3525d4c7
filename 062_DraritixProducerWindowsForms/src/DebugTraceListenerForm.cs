/*
 * Shows Debug trace output in a window as a filterable list. On Shown, a single static
 * DebugTraceListener is added to Debug.Listeners, and its TraceWritten event stores every message
 * in sList. The same event shows a message in the list box when it matches the regex typed in the
 * filter box. A BackgroundWorker, restarted in 250 ms steps, scrolls to the newest line no more
 * often than every 2.5 seconds. Changing the filter rebuilds the list from sList. Save and Ctrl+C
 * export only the selected lines, and FormClosed detaches the listener again.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Properties;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// Form for outputting trace information.
  /// </summary>
  public class DebugTraceListenerForm
    : Form
  {
    /// <summary>
    /// If any step here throws, the exception goes to HandleUnexpectedException and the remaining
    /// steps are not run.
    /// </summary>
    public DebugTraceListenerForm()
    {
      try
      {
        InitializeComponent();

        Icon = UtilityBase.Current.ApplicationIcon;

        // These translated texts replace the ones InitializeComponent sets, so they must be
        // assigned after it.
        Text = String.Format(Resources.WindowNameFormat, UtilityBase.Current.ApplicationName, DataContext.Current.Translations.fenladex_debug_trace_form);
        clearLogToolStripButton.Text = DataContext.Current.Translations.fenladex_clear;
        saveToolStripButton.Text = DataContext.Current.Translations.fenladex_save_selected_lines;
        filterLabel.Text = DataContext.Current.Translations.fenladex_filter;

        Shown += DebugTraceListernerForm_Shown;
        FormClosed += DebugTraceListernerForm_FormClosed;

        // The worker is only started from the trace handler; each run sleeps, then the completion
        // handler either scrolls or starts another run.
        scrollDownBackgroundWorker = new BackgroundWorker();
        scrollDownBackgroundWorker.DoWork += scrollDownBackgroundWorker_DoWork;
        scrollDownBackgroundWorker.RunWorkerCompleted += scrollDownBackgroundWorker_RunWorkerCompleted;
      }
      catch (Exception e)
      {
        UtilityBase.Current.HandleUnexpectedException(e);
      }
    }

    /// <summary>
    /// ScrollDown moves doNotScrollDownBeforeTime this far into the future.
    /// </summary>
    private const int MINIMUM_TIME_MS_BETWEEN_TWO_SCROLLS = 2500;



    /// <summary>
    /// This starts at DateTime.MinValue, so the first completed worker run scrolls at once.
    /// </summary>
    private DateTime doNotScrollDownBeforeTime;
    private BackgroundWorker scrollDownBackgroundWorker;
    /// <summary>
    /// Holds every received message unfiltered, and is static so it is shared by all instances;
    /// filter changes rebuild the list box from it.
    /// </summary>
    private static List<String> sList = new List<string>();

    /// <summary>
    /// For example, after a scroll at 10:00:00.000 the deadline is 10:00:02.500, and runs
    /// completing before then restart the worker, about ten 250 ms sleeps, before scrolling again.
    /// </summary>
    void scrollDownBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      if (DateTime.Now > doNotScrollDownBeforeTime)
        ScrollDown();
      else
        scrollDownBackgroundWorker.RunWorkerAsync();
    }

    /// <summary>
    /// Selecting the last item scrolls it into view. The deadline only moves when the list has
    /// items.
    /// </summary>
    private void ScrollDown()
    {
      BeginInvoke((MethodInvoker)delegate
        {
          listBox1.SelectedItems.Clear();
          if (listBox1.Items.Count > 0)
          {
            listBox1.SelectedIndex = listBox1.Items.Count - 1;
            doNotScrollDownBeforeTime = DateTime.Now.AddMilliseconds(MINIMUM_TIME_MS_BETWEEN_TWO_SCROLLS);
          }
         });
    }

    void scrollDownBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
    {
      System.Threading.Thread.Sleep(250);
    }

    /// <summary>
    /// Created once and reused by later form instances; current is set on Shown and cleared on
    /// close.
    /// </summary>
    private static DebugTraceListener listener;

    private static DebugTraceListenerForm current;

    public static DebugTraceListenerForm Current
    {
      get { return DebugTraceListenerForm.current; }
    }

    /// <summary>
    /// Unsubscribing keeps a closed form from receiving messages; the listener object stays in the
    /// static field for the next Shown.
    /// </summary>
    private void DebugTraceListernerForm_FormClosed(object sender, FormClosedEventArgs e)
    {
      try
      {
        listener.TraceWritten -= DebugTraceListerner_TraceWritten;
        current = null;
        Debug.Listeners.Remove(listener);
      }
      catch (Exception ex)
      {
        UtilityBase.Current.HandleUnexpectedException(ex);
      }
    }

    /// <summary>
    /// Each Shown adds the listener to Debug.Listeners and subscribes this form.
    /// </summary>
    private void DebugTraceListernerForm_Shown(object sender, EventArgs e)
    {
      try
      {
        if (listener is null)
          listener = new DebugTraceListener(GlobalState.ForMethod(nameof(DebugTraceListernerForm_Shown)), null);

        int debugTraceListenerIndex = Debug.Listeners.Add(listener);

        listener.TraceWritten += DebugTraceListerner_TraceWritten;
        current = this;
      }
      catch (Exception ex)
      {
        UtilityBase.Current.HandleUnexpectedException(ex);
      }
    }

    /// <summary>
    /// Callers can be on any thread, so list changes are queued to the UI thread with BeginInvoke.
    /// An invalid pattern adds an "Error:" line plus the message, so the message still shows.
    /// Starting the worker only when idle means a burst of traces leaves one pending scroll.
    /// </summary>
    private void DebugTraceListerner_TraceWritten(
      object sender,
      TraceWrittenEventArgs e)
    {
      {
        MethodInvoker method = null;
        try 
        {
          if (method == null) { method = delegate
          {
            DebugTraceListenerForm.sList.Add(e.Message);
            if (String.IsNullOrEmpty(textBox1.Text))
            {
              this.listBox1.Items.Add(e.Message);
            }
            else
            {
              try
              {
                Regex r = new Regex(textBox1.Text);
                if (r.IsMatch(e.Message))
                  this.listBox1.Items.Add(e.Message);
              }
              catch (Exception f)
              {
                this.listBox1.Items.Add("Error: " + f.Message);
                this.listBox1.Items.Add(e.Message);
              }
            }
          }; }
          this.BeginInvoke(method);
          if (!scrollDownBackgroundWorker.IsBusy)
            scrollDownBackgroundWorker.RunWorkerAsync();
        }
        catch (Exception ex)
        {
          UtilityBase.Current.HandleUnexpectedException(ex);
        }
      };
    }

    /// <summary>
    /// Clears sList too, so a later filter change does not bring old lines back.
    /// </summary>
    private void clearLogToolStripButton_Click(
      object sender,
      EventArgs e)
    {
      {
        MethodInvoker method = null;
        try 
        {
          if (method == null) { method = () =>
          {
            this.listBox1.Items.Clear();
            DebugTraceListenerForm.sList.Clear();
          }; };
          this.BeginInvoke(method);
        }
        catch (Exception ex)
        {
          UtilityBase.Current.HandleUnexpectedException(ex);
        }
      };
    }

    /// <summary>
    /// Only selected lines are written; with none selected the file is empty.
    /// </summary>
    private void saveToolStripButton_Click(
      object sender,
      EventArgs e)
    {
      try
      {
        SaveFileDialog saveFileDialog = new SaveFileDialog();
        saveFileDialog.Filter = DataContext.Current.Translations.fenladex_log_file_format;

        if (saveFileDialog.ShowDialog() == DialogResult.OK)
          File.WriteAllText(saveFileDialog.FileName, GetListText());
      }
      catch (Exception ex)
      {
        UtilityBase.Current.HandleUnexpectedException(ex);
      }
    }

    /// <summary>
    /// Ctrl+A selects every item one at a time, since the list box allows extended multi-selection.
    /// </summary>
    private void listBox1_KeyDown(object sender, KeyEventArgs e)
    {
      try
      {
        if (e.Control && e.KeyCode == Keys.C)
        {
          Clipboard.SetData(DataFormats.Text, GetListText());
        }
        else if (e.Control && e.KeyCode == Keys.A)
        {
          for (int i = 0; i < this.listBox1.Items.Count; i++)
          {
            this.listBox1.SetSelected(i, true);
          }
        }
      }
      catch (Exception ex)
      {
        UtilityBase.Current.HandleUnexpectedException(ex);
      }
    }

    /// <summary>
    /// Every item added is a string, so the cast holds. An item that already ends in a newline is
    /// appended as is; for example "a" and "b"+NewLine give "a"+NewLine+"b"+NewLine with no blank
    /// line.
    /// </summary>
    private string GetListText()
    {
      StringBuilder sb = new StringBuilder();

      foreach (object o in this.listBox1.SelectedItems)
      {
        string s = (string)o;

        if (s.EndsWith(Environment.NewLine))
          sb.Append(s);
        else
          sb.AppendLine(s);
      }

      return sb.ToString();
    }

    /// <summary>
    /// An empty filter shows all stored lines, and an invalid pattern adds an error line before
    /// each one. Selecting Count - 1 scrolls to the end; on an empty list that is -1, which means
    /// no selection.
    /// </summary>
    private void textBox1_TextChanged(object sender, EventArgs e)
    {
      try
      {
        this.listBox1.Items.Clear();

        foreach (string s in sList)
        {
          if (String.IsNullOrEmpty(textBox1.Text))
          {
            listBox1.Items.Add(s);
            continue;
          }

          try
          {
            Regex r = new Regex(textBox1.Text);
            if (r.IsMatch(s))
              listBox1.Items.Add(s);
          }
          catch (Exception ex)
          {
            listBox1.Items.Add("Error: " + ex.Message);
            listBox1.Items.Add(s);
          }
        }

        listBox1.SelectedItems.Clear();
        listBox1.SelectedIndex = listBox1.Items.Count - 1;
      }
      catch (Exception ex)
      {
        UtilityBase.Current.HandleUnexpectedException(ex);
      }
    }

    private IContainer components;
    private ListBox listBox1;
    private ToolStripContainer toolStripContainer1;
    private ToolStrip toolStrip1;
    private ToolStripButton clearLogToolStripButton;
    private ToolStripButton saveToolStripButton;
    private ToolStripSeparator toolStripSeparator1;
    private TextBox textBox1;
    private Label filterLabel;

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// The control texts assigned here are replaced by translated ones in the constructor.
    /// </summary>
    private void InitializeComponent()
    {
      this.listBox1 = new ListBox();
      this.toolStripContainer1 = new ToolStripContainer();
      this.filterLabel = new Label();
      this.textBox1 = new TextBox();
      this.toolStrip1 = new ToolStrip();
      this.saveToolStripButton = new ToolStripButton();
      this.toolStripSeparator1 = new ToolStripSeparator();
      this.clearLogToolStripButton = new ToolStripButton();
      this.toolStripContainer1.ContentPanel.SuspendLayout();
      this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
      this.toolStripContainer1.SuspendLayout();
      this.toolStrip1.SuspendLayout();
      this.SuspendLayout();
      //
      // listBox1
      //
      this.listBox1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this.listBox1.FormattingEnabled = true;
      this.listBox1.HorizontalScrollbar = true;
      this.listBox1.Location = new Point(0, 29);
      this.listBox1.Name = Lookups.EmbeddedStringReader.ReadString(69717);
      this.listBox1.SelectionMode = SelectionMode.MultiExtended;
      this.listBox1.Size = new Size(784, 498);
      this.listBox1.TabIndex = 0;
      this.listBox1.KeyDown += this.listBox1_KeyDown;
      //
      // toolStripContainer1
      //
      this.toolStripContainer1.ContentPanel.Controls.Add(this.filterLabel);
      this.toolStripContainer1.ContentPanel.Controls.Add(this.textBox1);
      this.toolStripContainer1.ContentPanel.Controls.Add(this.listBox1);
      this.toolStripContainer1.ContentPanel.Size = new Size(784, 537);
      this.toolStripContainer1.Dock = DockStyle.Fill;
      this.toolStripContainer1.Location = new Point(0, 0);
      this.toolStripContainer1.Name = Lookups.EmbeddedStringReader.ReadString(2834);
      this.toolStripContainer1.Size = new Size(784, 562);
      this.toolStripContainer1.TabIndex = 0;
      this.toolStripContainer1.Text = Lookups.EmbeddedStringReader.ReadString(2834);
      this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStrip1);
      //
      // filterLabel
      //
      this.filterLabel.AutoSize = true;
      this.filterLabel.Location = new Point(3, 6);
      this.filterLabel.Name = Lookups.EmbeddedStringReader.ReadString(69734);
      this.filterLabel.Size = new Size(29, 13);
      this.filterLabel.TabIndex = 2;
      this.filterLabel.Text = Lookups.EmbeddedStringReader.ReadString(69757);
      //
      // textBox1
      //
      this.textBox1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.textBox1.Location = new Point(38, 3);
      this.textBox1.Name = Lookups.EmbeddedStringReader.ReadString(69772);
      this.textBox1.Size = new Size(743, 20);
      this.textBox1.TabIndex = 1;
      this.textBox1.TextChanged += this.textBox1_TextChanged;
      //
      // toolStrip1
      //
      this.toolStrip1.Dock = DockStyle.None;
      this.toolStrip1.Items.AddRange(new ToolStripItem[] {
        this.saveToolStripButton,
        this.toolStripSeparator1,
        this.clearLogToolStripButton});
      this.toolStrip1.Location = new Point(3, 0);
      this.toolStrip1.Name = Lookups.EmbeddedStringReader.ReadString(38424);
      this.toolStrip1.Size = new Size(200, 25);
      this.toolStrip1.TabIndex = 0;
      //
      // saveToolStripButton
      //
      this.saveToolStripButton.Image = Resources.saveHS;
      this.saveToolStripButton.ImageTransparentColor = Color.Magenta;
      this.saveToolStripButton.Name = Lookups.EmbeddedStringReader.ReadString(52236);
      this.saveToolStripButton.Size = new Size(127, 22);
      this.saveToolStripButton.Text = Lookups.EmbeddedStringReader.ReadString(69789);
      this.saveToolStripButton.Click += this.saveToolStripButton_Click;
      //
      // toolStripSeparator1
      //
      this.toolStripSeparator1.Name = Lookups.EmbeddedStringReader.ReadString(69806);
      this.toolStripSeparator1.Size = new Size(6, 25);
      //
      // clearLogToolStripButton
      //
      this.clearLogToolStripButton.Image = Resources.new_16;
      this.clearLogToolStripButton.ImageTransparentColor = Color.Magenta;
      this.clearLogToolStripButton.Name = Lookups.EmbeddedStringReader.ReadString(69845);
      this.clearLogToolStripButton.Size = new Size(54, 22);
      this.clearLogToolStripButton.Text = Lookups.EmbeddedStringReader.ReadString(69892);
      this.clearLogToolStripButton.Click += this.clearLogToolStripButton_Click;
      //
      // DebugTraceListenerForm
      //
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.AutoScroll = true;
      this.AutoScrollMinSize = new Size(400, 200);
      this.ClientSize = new Size(784, 562);
      this.Controls.Add(this.toolStripContainer1);
      this.MinimumSize = new Size(400, 200);
      this.Name = Lookups.EmbeddedStringReader.ReadString(69911);
      this.StartPosition = FormStartPosition.CenterParent;
      this.Text = Lookups.EmbeddedStringReader.ReadString(69956);
      this.toolStripContainer1.ContentPanel.ResumeLayout(false);
      this.toolStripContainer1.ContentPanel.PerformLayout();
      this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
      this.toolStripContainer1.TopToolStripPanel.PerformLayout();
      this.toolStripContainer1.ResumeLayout(false);
      this.toolStripContainer1.PerformLayout();
      this.toolStrip1.ResumeLayout(false);
      this.toolStrip1.PerformLayout();
      this.ResumeLayout(false);
    }
  }
}
