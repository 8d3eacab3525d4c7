/*
 * Composes a WinForms progress bar with three labels in a table layout, and exposes the bar's
 * range and value and the labels' texts as its own properties. InitializeComponent builds the
 * controls. Its layout numbers and names are fetched from EmbeddedDataReader and
 * EmbeddedStringReader rather than written as literals.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Draritix.Windows.Forms;
using Draritix.Producer.Data;
using Lookups;

namespace Draritix.Producer.Windows.Forms
{
  public class ProgressBarWithText :
    UserControl
  {
    private IContainer components;
    private TableLayoutPanel tableLayoutPanel1;
    private AdvancedLabel maxValueLabel;
    private AdvancedLabel midValueLabel;
    private ProgressBar progressBar1;
    private AdvancedLabel minValueLabel;

    public ProgressBarWithText()
    {
      InitializeComponent();
    }

    public int Minimum
    {
      get { return progressBar1.Minimum; }
      set { progressBar1.Minimum = value; }
    }

    public int Maximum
    {
      get { return progressBar1.Maximum; }
      set { progressBar1.Maximum = value; }
    }

    /// <summary>
    /// Passed straight to the ProgressBar, which throws ArgumentOutOfRangeException for a value
    /// outside Minimum to Maximum, so set the range first.
    /// </summary>
    public int Value
    {
      get { return progressBar1.Value; }
      set { progressBar1.Value = value; }
    }

    public string MinimumText
    {
      get { return minValueLabel.Text; }
      set { minValueLabel.Text = value; }
    }

    public string AverageText
    {
      get { return midValueLabel.Text; }
      set { midValueLabel.Text = value; }
    }

    public string MaximumText
    {
      get { return maxValueLabel.Text; }
      set { maxValueLabel.Text = value; }
    }

    #region IDisposable Members

    protected override void Dispose(
      bool disposing)
    {
      if (disposing)
      {
        // components is never assigned in InitializeComponent, so it can be null here.
        if (components != null)
        {
          components.Dispose();
        }
      }

      base.Dispose(disposing);
    }

    #endregion

    private void InitializeComponent()
    {
      tableLayoutPanel1 = new TableLayoutPanel();
      progressBar1 = new ProgressBar();
      minValueLabel = new AdvancedLabel();
      midValueLabel = new AdvancedLabel();
      maxValueLabel = new AdvancedLabel();
      tableLayoutPanel1.SuspendLayout();
      SuspendLayout();

      tableLayoutPanel1.ColumnCount = EmbeddedDataReader.ReadInt32(32648);
      tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle((SizeType)EmbeddedDataReader.ReadInt32(32652), EmbeddedDataReader.ReadSingle(32656)));
      tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle((SizeType)EmbeddedDataReader.ReadInt32(32660), EmbeddedDataReader.ReadSingle(32664)));
      tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle((SizeType)EmbeddedDataReader.ReadInt32(32668), EmbeddedDataReader.ReadSingle(32672)));
      tableLayoutPanel1.Controls.Add(maxValueLabel, EmbeddedDataReader.ReadInt32(32676), EmbeddedDataReader.ReadInt32(32680));
      tableLayoutPanel1.Controls.Add(midValueLabel, EmbeddedDataReader.ReadInt32(32684), EmbeddedDataReader.ReadInt32(32688));
      tableLayoutPanel1.Controls.Add(progressBar1, EmbeddedDataReader.ReadInt32(32692), EmbeddedDataReader.ReadInt32(32696));
      tableLayoutPanel1.Controls.Add(minValueLabel, EmbeddedDataReader.ReadInt32(32700), EmbeddedDataReader.ReadInt32(32704));
      tableLayoutPanel1.Dock = (DockStyle)EmbeddedDataReader.ReadInt32(32708);
      tableLayoutPanel1.Location = new Point(EmbeddedDataReader.ReadInt32(32712), EmbeddedDataReader.ReadInt32(32716));
      tableLayoutPanel1.Name = EmbeddedStringReader.ReadString(4684);
      tableLayoutPanel1.RowCount = EmbeddedDataReader.ReadInt32(32720);
      tableLayoutPanel1.RowStyles.Add(new RowStyle());
      tableLayoutPanel1.RowStyles.Add(new RowStyle());
      tableLayoutPanel1.RowStyles.Add(new RowStyle((SizeType)EmbeddedDataReader.ReadInt32(32724), EmbeddedDataReader.ReadSingle(32728)));
      tableLayoutPanel1.Size = new Size(EmbeddedDataReader.ReadInt32(32732), EmbeddedDataReader.ReadInt32(32736));
      tableLayoutPanel1.TabIndex = EmbeddedDataReader.ReadInt32(32740);

      progressBar1.Anchor = (AnchorStyles)EmbeddedDataReader.ReadInt32(32744);
      tableLayoutPanel1.SetColumnSpan(progressBar1, EmbeddedDataReader.ReadInt32(32748));
      progressBar1.Location = new Point(EmbeddedDataReader.ReadInt32(32752), EmbeddedDataReader.ReadInt32(32756));
      progressBar1.Name = EmbeddedStringReader.ReadString(47635);
      progressBar1.Size = new Size(EmbeddedDataReader.ReadInt32(32760), EmbeddedDataReader.ReadInt32(32764));
      progressBar1.TabIndex = EmbeddedDataReader.ReadInt32(32768);

      minValueLabel.Anchor = (AnchorStyles)EmbeddedDataReader.ReadInt32(32772);
      minValueLabel.AutoSize = EmbeddedDataReader.ReadInt32(32776) != 0;
      minValueLabel.Location = new Point(EmbeddedDataReader.ReadInt32(32780), EmbeddedDataReader.ReadInt32(32784));
      minValueLabel.Name = EmbeddedStringReader.ReadString(47660);
      minValueLabel.Size = new Size(EmbeddedDataReader.ReadInt32(32788), EmbeddedDataReader.ReadInt32(32792));
      minValueLabel.TabIndex = EmbeddedDataReader.ReadInt32(32796);

      midValueLabel.Anchor = (AnchorStyles)EmbeddedDataReader.ReadInt32(32800);
      midValueLabel.AutoSize = EmbeddedDataReader.ReadInt32(32804) != 0;
      midValueLabel.Location = new Point(EmbeddedDataReader.ReadInt32(32808), EmbeddedDataReader.ReadInt32(32812));
      midValueLabel.Name = EmbeddedStringReader.ReadString(47687);
      midValueLabel.Size = new Size(EmbeddedDataReader.ReadInt32(32816), EmbeddedDataReader.ReadInt32(32820));
      midValueLabel.TabIndex = EmbeddedDataReader.ReadInt32(32824);

      maxValueLabel.Anchor = (AnchorStyles)EmbeddedDataReader.ReadInt32(32828);
      maxValueLabel.AutoSize = EmbeddedDataReader.ReadInt32(32832) != 0;
      maxValueLabel.Location = new Point(EmbeddedDataReader.ReadInt32(32836), EmbeddedDataReader.ReadInt32(32840));
      maxValueLabel.Name = EmbeddedStringReader.ReadString(47714);
      maxValueLabel.Size = new Size(EmbeddedDataReader.ReadInt32(32844), EmbeddedDataReader.ReadInt32(32848));
      maxValueLabel.TabIndex = EmbeddedDataReader.ReadInt32(32852);

      AutoScaleDimensions = new SizeF(EmbeddedDataReader.ReadSingle(32856), EmbeddedDataReader.ReadSingle(32860));
      AutoScaleMode = (AutoScaleMode)EmbeddedDataReader.ReadInt32(32864);
      AutoSize = EmbeddedDataReader.ReadInt32(32868) != 0;
      Controls.Add(tableLayoutPanel1);
      MinimumSize = new Size(EmbeddedDataReader.ReadInt32(32872), EmbeddedDataReader.ReadInt32(32876));
      Name = EmbeddedStringReader.ReadString(47741);
      Size = new Size(EmbeddedDataReader.ReadInt32(32880), EmbeddedDataReader.ReadInt32(32884));
      tableLayoutPanel1.ResumeLayout(EmbeddedDataReader.ReadInt32(32888) != 0);
      tableLayoutPanel1.PerformLayout();
      ResumeLayout(EmbeddedDataReader.ReadInt32(32892) != 0);
    }
  }
}
