namespace Draritix.Producer.Windows.Forms
{
  partial class HistoryListForm<C, E, F, EF, R>
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
      this.statusStrip1 = new System.Windows.Forms.StatusStrip();
      this.fetchDatePointInTimeButton = new System.Windows.Forms.Button();
      this.pointInTimeDateTimePicker = new System.Windows.Forms.DateTimePicker();
      this.chooseAPointInTimeLabel = new Draritix.Windows.Forms.AdvancedLabel();
      this.historyListBasePanel = new System.Windows.Forms.Panel();
      this.toolStripContainer1.BottomToolStripPanel.SuspendLayout();
      this.toolStripContainer1.ContentPanel.SuspendLayout();
      this.toolStripContainer1.SuspendLayout();
      this.SuspendLayout();
      // 
      // toolStripContainer1
      // 
      // 
      // toolStripContainer1.BottomToolStripPanel
      // 
      this.toolStripContainer1.BottomToolStripPanel.Controls.Add(this.statusStrip1);
      // 
      // toolStripContainer1.ContentPanel
      // 
      this.toolStripContainer1.ContentPanel.Controls.Add(this.fetchDatePointInTimeButton);
      this.toolStripContainer1.ContentPanel.Controls.Add(this.pointInTimeDateTimePicker);
      this.toolStripContainer1.ContentPanel.Controls.Add(this.chooseAPointInTimeLabel);
      this.toolStripContainer1.ContentPanel.Controls.Add(this.historyListBasePanel);
      this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(1136, 414);
      this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.toolStripContainer1.Location = new System.Drawing.Point(8, 0);
      this.toolStripContainer1.Name = "toolStripContainer1";
      this.toolStripContainer1.Size = new System.Drawing.Size(1136, 436);
      this.toolStripContainer1.TabIndex = 0;
      this.toolStripContainer1.Text = "toolStripContainer1";
      // 
      // statusStrip1
      // 
      this.statusStrip1.Dock = System.Windows.Forms.DockStyle.None;
      this.statusStrip1.Location = new System.Drawing.Point(0, 0);
      this.statusStrip1.Name = "statusStrip1";
      this.statusStrip1.Size = new System.Drawing.Size(1136, 22);
      this.statusStrip1.TabIndex = 0;
      // 
      // fetchDatePointInTimeButton
      // 
      this.fetchDatePointInTimeButton.Location = new System.Drawing.Point(520, 8);
      this.fetchDatePointInTimeButton.Name = "fetchDatePointInTimeButton";
      this.fetchDatePointInTimeButton.Size = new System.Drawing.Size(96, 24);
      this.fetchDatePointInTimeButton.TabIndex = 4;
      this.fetchDatePointInTimeButton.Text = "Fetch...";
      this.fetchDatePointInTimeButton.UseVisualStyleBackColor = true;
      this.fetchDatePointInTimeButton.Click += new System.EventHandler(this.fetchDatePointInTimeButton_Click);
      // 
      // pointInTimeDateTimePicker
      // 
      this.pointInTimeDateTimePicker.CustomFormat = "dd-MM-yyyy HH:mm:ss";
      this.pointInTimeDateTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
      this.pointInTimeDateTimePicker.Location = new System.Drawing.Point(248, 8);
      this.pointInTimeDateTimePicker.Name = "pointInTimeDateTimePicker";
      this.pointInTimeDateTimePicker.Size = new System.Drawing.Size(264, 20);
      this.pointInTimeDateTimePicker.TabIndex = 3;
      // 
      // chooseAPointInTimeLabel
      // 
      this.chooseAPointInTimeLabel.AutoSize = true;
      this.chooseAPointInTimeLabel.Location = new System.Drawing.Point(8, 8);
      this.chooseAPointInTimeLabel.Name = "chooseAPointInTimeLabel";
      this.chooseAPointInTimeLabel.Size = new System.Drawing.Size(232, 16);
      this.chooseAPointInTimeLabel.TabIndex = 2;
      this.chooseAPointInTimeLabel.Text = "Please select a date/time for a point in time:";
      // 
      // historyListBasePanel
      // 
      this.historyListBasePanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.historyListBasePanel.Location = new System.Drawing.Point(0, 32);
      this.historyListBasePanel.Name = "historyListBasePanel";
      this.historyListBasePanel.Size = new System.Drawing.Size(1136, 382);
      this.historyListBasePanel.TabIndex = 0;
      // 
      // HistoryListForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(1152, 436);
      this.Controls.Add(this.toolStripContainer1);
      this.MinimumSize = new System.Drawing.Size(1152, 472);
      this.Name = "HistoryListForm";
      this.Text = "HistoryListForm";
      this.toolStripContainer1.BottomToolStripPanel.ResumeLayout(false);
      this.toolStripContainer1.BottomToolStripPanel.PerformLayout();
      this.toolStripContainer1.ContentPanel.ResumeLayout(false);
      this.toolStripContainer1.ContentPanel.PerformLayout();
      this.toolStripContainer1.ResumeLayout(false);
      this.toolStripContainer1.PerformLayout();
      this.ResumeLayout(false);

    }

    private System.Windows.Forms.ToolStripContainer toolStripContainer1;
    private System.Windows.Forms.StatusStrip statusStrip1;
    private Draritix.Windows.Forms.AdvancedLabel chooseAPointInTimeLabel;
    private System.Windows.Forms.Panel historyListBasePanel;
    private System.Windows.Forms.DateTimePicker pointInTimeDateTimePicker;
    private System.Windows.Forms.Button fetchDatePointInTimeButton;
  }
}
