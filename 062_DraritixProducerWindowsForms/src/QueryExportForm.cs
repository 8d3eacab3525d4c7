using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Properties;

using Draritix.Util;

namespace Draritix.Producer.Windows.Forms
{
  public class QueryExportForm : System.Windows.Forms.Form
  {
    private System.ComponentModel.IContainer components;
    private QueryExport queryExport1;

    public QueryExportForm()
    {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();
      // Set after InitializeComponent so the designer's placeholder title and default icon are
      // replaced at runtime, not the other way round.
      this.Icon = UtilityBase.Current.ApplicationIcon;
      this.Text = string.Format(Resources.WindowNameFormat, UtilityBase.Current.ApplicationName, DataContext.Current.Translations.fenladex_query_export_Form);
    }

    /// <summary>
    /// Call this before showing the form so the docked export panel has the query tool, grid,
    /// statement and format to work from.
    /// </summary>
    public void SetDataSource(QueryTool qryTool, UltraGrid ultraGrid, string sqlStatement, string exportFormat)
    {
      try
      {
        queryExport1.SetDataSource(qryTool, ultraGrid, sqlStatement, exportFormat);
      }
      catch (Exception ex)
      {
        // Errors from the panel are reported here rather than thrown, so callers continue and may
        // still show the form after a failure.
        UtilityBase.Current.HandleUnexpectedException(ex, true);
      }
    }

    /// <summary>
    /// Processes a dialog box key.
    /// </summary>
    /// <param name="keyData">One of the <see cref="T:System.Windows.Forms.Keys"></see> values that represents the key to process.</param>
    /// <returns>
    /// true if the key was processed by the control; otherwise, false.
    /// </returns>
    protected override bool ProcessDialogKey(Keys keyData)
    {
      switch (keyData)
      {
        // Escape closes the form even when it has no cancel button; other keys keep the normal
        // dialog handling.
        case Keys.Escape:
          Close();
          return true;
        default:
          return base.ProcessDialogKey(keyData);
      }
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if (components != null) 
        {
          components.Dispose();
        }
      }

      base.Dispose( disposing );
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.queryExport1 = new Draritix.Producer.Windows.Forms.QueryExport();
      this.SuspendLayout();
      // 
      // queryExport1
      // 
      this.queryExport1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.queryExport1.Location = new System.Drawing.Point(0, 0);
      this.queryExport1.Name = "queryExport1";
      this.queryExport1.Size = new System.Drawing.Size(640, 480);
      this.queryExport1.TabIndex = 0;
      // 
      // QueryExportForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(640, 480);
      this.Controls.Add(this.queryExport1);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "QueryExportForm";
      this.Text = "QueryExportForm";
      this.ResumeLayout(false);

    }
    #endregion
  }
}
