using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// Bars of the translations saved in each of the last minutes of a workbench session, one pixel
  /// column or more a minute, scaled to the busiest minute.
  /// </summary>
  public class ThroughputSparkline : Control
  {
    public const int Minutes = 30;

    public ThroughputSparkline()
    {
      SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
    }

    public TranslationThroughput Throughput { get; set; }

    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);

      if (Throughput == null)
      {
        return;
      }

      int[] counts = Throughput.PerMinute(DateTime.UtcNow, Minutes);
      int highest = Math.Max(1, counts.Max());
      float width = (float)ClientSize.Width / Minutes;

      using (Brush brush = new SolidBrush(ForeColor))
      {
        for (int minute = 0; minute < Minutes; minute++)
        {
          float height = (float)counts[minute] / highest * ClientSize.Height;
          e.Graphics.FillRectangle(brush, minute * width, ClientSize.Height - height, Math.Max(1f, width - 1f), height);
        }
      }
    }
  }

  /// <summary>
  /// The throughput of a translation workbench session: its figures and its minutes at a larger size.
  /// </summary>
  public class ThroughputForm : Form
  {
    public ThroughputForm(GlobalState owner, ExecutionOptions executionOptions, TranslationThroughput throughput)
    {
      Text = Producer.Data.DataContext.Current.Translations.fenladex_statistics;
      Size = new Size(480, 240);
      StartPosition = FormStartPosition.CenterParent;

      Controls.Add(new ThroughputSparkline { Dock = DockStyle.Fill, Throughput = throughput, ForeColor = SystemColors.Highlight });
      Controls.Add(new Label { Dock = DockStyle.Top, Height = 24, Text = throughput.Describe(DateTime.UtcNow) });
    }
  }
}
