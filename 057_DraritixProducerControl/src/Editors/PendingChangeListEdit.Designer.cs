namespace Draritix.Producer.Control.Editors
{
    partial class PendingChangeListEdit
    {
        private void InitializeComponent()
        {
            this.pendingChangeList1 = new PendingChangeList();
            this.SuspendLayout();
            // 
            // pendingChangeList1
            // 
            this.pendingChangeList1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pendingChangeList1.Location = new System.Drawing.Point(0, 0);
            this.pendingChangeList1.Name = "pendingChangeList1";
            this.pendingChangeList1.Size = new System.Drawing.Size(700, 650);
            this.pendingChangeList1.TabIndex = 0;
            // 
            // PendingChangeListEdit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pendingChangeList1);
            this.Name = "PendingChangeListEdit";
            this.Size = new System.Drawing.Size(700, 650);
            this.ResumeLayout(false);
        }

        private PendingChangeList pendingChangeList1;
    }
}
