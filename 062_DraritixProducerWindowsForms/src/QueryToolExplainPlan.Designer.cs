using System.ComponentModel;
using System.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
    partial class QueryToolExplainPlan
    {
         private IContainer components = null;

         private ToolStripContainer explainPlanToolStripContainer;
         private ToolStrip explainPlanToolStrip;

        private ExplainPlan explainPlan;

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
            this.explainPlanToolStripContainer = new ToolStripContainer();
            this.explainPlan = new ExplainPlan();
            this.explainPlanToolStrip = new ToolStrip();
            this.explainPlanToolStripContainer.ContentPanel.SuspendLayout();
            this.explainPlanToolStripContainer.TopToolStripPanel.SuspendLayout();
            this.explainPlanToolStripContainer.SuspendLayout();
            this.SuspendLayout();

            //
            // explainPlanToolStrip
            //
            this.explainPlanToolStrip.Dock = DockStyle.None;
            this.explainPlanToolStrip.Location = new System.Drawing.Point(3, 0);
            this.explainPlanToolStrip.Name = "explainPlanToolStrip1";
            this.explainPlanToolStrip.Size = new System.Drawing.Size(111, 25);
            this.explainPlanToolStrip.TabIndex = 0;

            // 
            // explainPlanToolStripContainer.ContentPanel
            // 
            this.explainPlanToolStripContainer.ContentPanel.AutoScroll = true;
            this.explainPlanToolStripContainer.ContentPanel.Controls.Add(this.explainPlan);
            this.explainPlanToolStripContainer.ContentPanel.Size = new System.Drawing.Size(1066, 266);
            this.explainPlanToolStripContainer.Dock = DockStyle.Fill;
            this.explainPlanToolStripContainer.Location = new System.Drawing.Point(0, 0);
            this.explainPlanToolStripContainer.Name = "explainPlanToolStripContainer";
            this.explainPlanToolStripContainer.Size = new System.Drawing.Size(1066, 291);
            this.explainPlanToolStripContainer.TabIndex = 0;
            this.explainPlanToolStripContainer.Text = "explainPlanToolStripContainer";
            // 
            // explainPlanToolStripContainer.TopToolStripPanel
            // 
            this.explainPlanToolStripContainer.TopToolStripPanel.Controls.Add(this.explainPlanToolStrip);

            //
            // ExplainPlan
            // 
            this.explainPlan.Dock = DockStyle.Fill;
            this.explainPlan.Location = new System.Drawing.Point(0, 0);
            this.explainPlan.Name = "explainPlan";
            this.explainPlan.Size = new System.Drawing.Size(1066, 266);
            this.explainPlan.TabIndex = 0;

            //
            // QueryToolExplainPlan
            //
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.explainPlanToolStripContainer);

            this.explainPlanToolStripContainer.ContentPanel.ResumeLayout(false);
            this.explainPlanToolStripContainer.TopToolStripPanel.ResumeLayout(false);
            this.explainPlanToolStripContainer.TopToolStripPanel.PerformLayout();
            this.explainPlanToolStripContainer.ResumeLayout(false);
            this.explainPlanToolStripContainer.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
