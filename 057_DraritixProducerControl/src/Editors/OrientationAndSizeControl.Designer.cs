namespace Draritix.Producer.Control.Editors
{
  partial class OrientationAndSizeControl
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.pictureBox1 = new System.Windows.Forms.PictureBox();
      this.cboInitialDirectionColumns = new System.Windows.Forms.ComboBox();
      this.orientationTypeColumnsBindingSource1 = new System.Windows.Forms.BindingSource(this.components);
      this.advancedLabel1 = new Draritix.Windows.Forms.AdvancedLabel();
      this.cboInitialDirectionRows = new System.Windows.Forms.ComboBox();
      this.BindingInitialDirectionRows = new System.Windows.Forms.BindingSource(this.components);
      this.advancedLabel2 = new Draritix.Windows.Forms.AdvancedLabel();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.orientationTypeColumnsBindingSource1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.BindingInitialDirectionRows)).BeginInit();
      this.SuspendLayout();
      // 
      // pictureBox1
      // 
      this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Left;
      this.pictureBox1.Image = global::AboutDialogs.Resources2.orientation_and_size;
      this.pictureBox1.Location = new System.Drawing.Point(0, 0);
      this.pictureBox1.Name = "pictureBox1";
      this.pictureBox1.Size = new System.Drawing.Size(128, 120);
      this.pictureBox1.TabIndex = 0;
      this.pictureBox1.TabStop = false;
      // 
      // cboInitialDirectionColumns
      // 
      this.cboInitialDirectionColumns.DataSource = this.orientationTypeColumnsBindingSource1;
      this.cboInitialDirectionColumns.DisplayMember = "Text";
      this.cboInitialDirectionColumns.FormattingEnabled = true;
      this.cboInitialDirectionColumns.Location = new System.Drawing.Point(352, 11);
      this.cboInitialDirectionColumns.Name = "cboInitialDirectionColumns";
      this.cboInitialDirectionColumns.Size = new System.Drawing.Size(210, 21);
      this.cboInitialDirectionColumns.TabIndex = 1;
      this.cboInitialDirectionColumns.ValueMember = "Id";
      this.cboInitialDirectionColumns.SelectedIndexChanged += new System.EventHandler(this.cboInitialDirectionColumns_SelectedIndexChanged);
      // 
      // orientationTypeColumnsBindingSource1
      // 
      this.orientationTypeColumnsBindingSource1.DataSource = typeof(System.Collections.Generic.KeyValuePair<string, string>);
      // 
      // advancedLabel1
      // 
      this.advancedLabel1.AutoSize = true;
      this.advancedLabel1.Location = new System.Drawing.Point(134, 11);
      this.advancedLabel1.Name = "advancedLabel1";
      this.advancedLabel1.Size = new System.Drawing.Size(87, 13);
      this.advancedLabel1.TabIndex = 2;
      this.advancedLabel1.Text = "Initial column flow";
      this.advancedLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // cboInitialDirectionRows
      // 
      this.cboInitialDirectionRows.DataSource = this.BindingInitialDirectionRows;
      this.cboInitialDirectionRows.DisplayMember = "Text";
      this.cboInitialDirectionRows.FormattingEnabled = true;
      this.cboInitialDirectionRows.Location = new System.Drawing.Point(352, 38);
      this.cboInitialDirectionRows.Name = "cboInitialDirectionRows";
      this.cboInitialDirectionRows.Size = new System.Drawing.Size(210, 21);
      this.cboInitialDirectionRows.TabIndex = 3;
      this.cboInitialDirectionRows.ValueMember = "Id";
      this.cboInitialDirectionRows.SelectedIndexChanged += new System.EventHandler(this.cboInitialDirectionRows_SelectedIndexChanged);
      // 
      // BindingInitialDirectionRows
      // 
      this.BindingInitialDirectionRows.DataSource = typeof(System.Collections.Generic.KeyValuePair<string, string>);
      // 
      // advancedLabel2
      // 
      this.advancedLabel2.AutoSize = true;
      this.advancedLabel2.Location = new System.Drawing.Point(134, 38);
      this.advancedLabel2.Name = "advancedLabel2";
      this.advancedLabel2.Size = new System.Drawing.Size(75, 13);
      this.advancedLabel2.TabIndex = 4;
      this.advancedLabel2.Text = "Initial row flow";
      this.advancedLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // OrientationAndSizeControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.Controls.Add(this.advancedLabel2);
      this.Controls.Add(this.advancedLabel1);
      this.Controls.Add(this.cboInitialDirectionRows);
      this.Controls.Add(this.cboInitialDirectionColumns);
      this.Controls.Add(this.pictureBox1);
      this.Name = "OrientationAndSizeControl";
      this.Size = new System.Drawing.Size(568, 122);
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.orientationTypeColumnsBindingSource1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.BindingInitialDirectionRows)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private System.Windows.Forms.PictureBox pictureBox1;
    private System.Windows.Forms.ComboBox cboInitialDirectionColumns;
    private Draritix.Windows.Forms.AdvancedLabel advancedLabel1;
    private System.Windows.Forms.ComboBox cboInitialDirectionRows;
    private Draritix.Windows.Forms.AdvancedLabel advancedLabel2;
    private System.Windows.Forms.BindingSource orientationTypeColumnsBindingSource1;
    private System.Windows.Forms.BindingSource BindingInitialDirectionRows;
  }
}
