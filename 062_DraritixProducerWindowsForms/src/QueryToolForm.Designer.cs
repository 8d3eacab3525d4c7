using System;
using System.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
  public class QueryToolForm : Form
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;

      public QueryToolForm()
      {
          this.InitializeComponent();

          this.Icon = UtilityBase.Current.ApplicationIcon;

          this.WindowState = FormWindowState.Maximized;

          FormClosing += new FormClosingEventHandler(QueryTool_FormClosing);

          this.FormClosed += new FormClosedEventHandler(QueryToolForm_FormClosed);         
      }

      private void QueryToolForm_FormClosed(object sender, FormClosedEventArgs e)
      {
          try
          {
            queryTool1.Deactivate();
          }
          catch (Exception error)
          {
              UtilityBase.Current.HandleUnexpectedException(error,
                                                            false,
                                                            null,
                                                            true,
                                                            string.Empty);
          }
      
      }

    public void SetDataSource(bool changeConnectionAllowed = true)
    {
      try
      {        
          queryTool1.SetDataSource(null, changeConnectionAllowed);
      }
      catch (Exception error)
      {
        throw error;
      }
    }

    /// <summary>
    /// The SQL statement in the query tool's editor.
    /// </summary>
    public string SourceCode
    {
      get { return queryTool1.SourceCode; }
      set { queryTool1.SourceCode = value; }
    }

    /// <summary>
    /// Runs the add action now, and the remove action when the form is disposed.
    /// </summary>
    public void RegisterEventHandler(Action add, Action remove = null)
    {
      add?.Invoke();
      if (remove != null)
      {
        Disposed += (sender, e) => remove();
      }
    }

    void QueryTool_FormClosing(object sender, FormClosingEventArgs e)
    {
      try
      {
        queryTool1.QueryTool_FormClosing(sender, e);
      }
      catch (Exception error)
      {
          UtilityBase.Current.HandleUnexpectedException(error,
                                                        true,
                                                        null,
                                                        true,
                                                        string.Empty);
      }
    }

    protected override bool ProcessDialogKey(Keys keyData)
    {
        if ((keyData & Keys.Control) == Keys.Control)
        {
            if ((keyData & Keys.KeyCode) == Keys.Enter)
            {
                this.Close();

                return true;
            }
        }

        return base.ProcessDialogKey(keyData);
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
            components.Dispose();
        }
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.queryTool1 = new Draritix.Producer.Windows.Forms.QueryTool();
      this.SuspendLayout();

      // queryTool1
      this.queryTool1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.queryTool1.Location = new System.Drawing.Point(0, 0);
      this.queryTool1.Name = "queryTool1";
      this.queryTool1.Size = new System.Drawing.Size(737, 474);
      this.queryTool1.TabIndex = 0;

      // QueryToolForm.
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(737, 474);
      this.Controls.Add(this.queryTool1);
      this.Name = "QueryToolForm";
      this.ResumeLayout(false);
    }

    private QueryTool queryTool1;
  }
}
