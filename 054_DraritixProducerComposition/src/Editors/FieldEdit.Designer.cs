using Draritix.Producer.Data;

namespace Draritix.Producer.Composition.Editors
{
    partial class FieldEdit
    {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.BindingSource defaultValueBindingSource;
        private Draritix.Producer.Windows.Forms.InformationButton informationButton1;
        private Draritix.Producer.Windows.Forms.InformationButton informationButton2;
        private Draritix.Producer.Windows.Forms.InformationButton informationButton3;
        private Draritix.Producer.Windows.Forms.InformationButton informationButton4;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private System.Windows.Forms.TextBox fieldEdit;
        private System.Windows.Forms.PictureBox lockButton;
        private Draritix.Producer.Windows.Forms.InformationButton informationButton5;
        private Draritix.Producer.Windows.Forms.InformationButton informationButton6;
        private Draritix.Windows.Forms.AdvancedLabel advancedLabel1;
        private Draritix.Windows.Forms.AdvancedLabel advancedLabel2;
        private Draritix.Windows.Forms.AdvancedLabel advancedLabel3;
        private Draritix.Windows.Forms.AdvancedLabel advancedLabel4;
        private Draritix.Windows.Forms.AdvancedLabel advancedLabel5;
        private System.Windows.Forms.TableLayoutPanel translationPanel;
        private System.Windows.Forms.Label NoTranslation;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.defaultValueBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.advancedLabel1 = new Draritix.Windows.Forms.AdvancedLabel();
            this.advancedLabel2 = new Draritix.Windows.Forms.AdvancedLabel();
            this.informationButton1 = new Draritix.Producer.Windows.Forms.InformationButton();
            this.informationButton2 = new Draritix.Producer.Windows.Forms.InformationButton();
            this.informationButton3 = new Draritix.Producer.Windows.Forms.InformationButton();
            this.informationButton4 = new Draritix.Producer.Windows.Forms.InformationButton();
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.lockButton = new System.Windows.Forms.PictureBox();
            this.informationButton5 = new Draritix.Producer.Windows.Forms.InformationButton();
            this.informationButton6 = new Draritix.Producer.Windows.Forms.InformationButton();
            this.advancedLabel3 = new Draritix.Windows.Forms.AdvancedLabel();
            this.advancedLabel4 = new Draritix.Windows.Forms.AdvancedLabel();
            this.advancedLabel5 = new Draritix.Windows.Forms.AdvancedLabel();
            this.translationPanel = new System.Windows.Forms.TableLayoutPanel();
            this.fieldEdit = new System.Windows.Forms.TextBox();
            this.NoTranslation = new System.Windows.Forms.Label();
            Draritix.Windows.Forms.AdvancedLabel captionLabel1 = new Draritix.Windows.Forms.AdvancedLabel();
            Draritix.Windows.Forms.AdvancedLabel captionLabel2 = new Draritix.Windows.Forms.AdvancedLabel();
            Draritix.Windows.Forms.AdvancedLabel captionLabel3 = new Draritix.Windows.Forms.AdvancedLabel();
            Draritix.Windows.Forms.AdvancedLabel captionLabel4 = new Draritix.Windows.Forms.AdvancedLabel();
            Draritix.Windows.Forms.AdvancedLabel valueLabel1 = new Draritix.Windows.Forms.AdvancedLabel();
            Draritix.Windows.Forms.AdvancedLabel valueLabel2 = new Draritix.Windows.Forms.AdvancedLabel();
            ((System.ComponentModel.ISupportInitialize)(this.defaultValueBindingSource)).BeginInit();
            this.tableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lockButton)).BeginInit();
            this.translationPanel.SuspendLayout();
            this.SuspendLayout();
            //
            // captionLabel1
            //
            captionLabel1.AutoSize = true;
            captionLabel1.Name = "captionLabel1";
            //
            // captionLabel2
            //
            captionLabel2.AutoSize = true;
            captionLabel2.Name = "captionLabel2";
            //
            // captionLabel3
            //
            captionLabel3.AutoSize = true;
            captionLabel3.Name = "captionLabel3";
            //
            // captionLabel4
            //
            captionLabel4.AutoSize = true;
            captionLabel4.Name = "captionLabel4";
            //
            // valueLabel1
            //
            valueLabel1.AutoSize = true;
            valueLabel1.Name = "valueLabel1";
            //
            // defaultValueBindingSource
            //
            this.defaultValueBindingSource.DataSource = typeof(icn_fields_v);
            //
            // valueLabel2
            //
            valueLabel2.AutoSize = true;
            valueLabel2.Name = "valueLabel2";
            //
            // advancedLabel1
            //
            this.advancedLabel1.AutoSize = true;
            this.advancedLabel1.Name = "advancedLabel1";
            //
            // advancedLabel2
            //
            this.advancedLabel2.AutoSize = true;
            this.advancedLabel2.Name = "advancedLabel2";
            //
            // informationButton1
            //
            this.informationButton1.Name = "informationButton1";
            this.informationButton1.TabStop = false;
            //
            // informationButton2
            //
            this.informationButton2.Name = "informationButton2";
            this.informationButton2.TabStop = false;
            //
            // informationButton3
            //
            this.informationButton3.Name = "informationButton3";
            this.informationButton3.TabStop = false;
            //
            // informationButton4
            //
            this.informationButton4.Name = "informationButton4";
            this.informationButton4.TabStop = false;
            //
            // tableLayoutPanel
            //
            this.tableLayoutPanel.ColumnCount = 4;
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel.Controls.Add(captionLabel1);
            this.tableLayoutPanel.Controls.Add(captionLabel2);
            this.tableLayoutPanel.Controls.Add(this.advancedLabel1);
            this.tableLayoutPanel.Controls.Add(this.advancedLabel2);
            this.tableLayoutPanel.Controls.Add(this.informationButton1);
            this.tableLayoutPanel.Controls.Add(this.informationButton2);
            this.tableLayoutPanel.Controls.Add(this.informationButton3);
            this.tableLayoutPanel.Controls.Add(this.informationButton4);
            this.tableLayoutPanel.Controls.Add(this.lockButton);
            this.tableLayoutPanel.Controls.Add(captionLabel3);
            this.tableLayoutPanel.Controls.Add(captionLabel4);
            this.tableLayoutPanel.Controls.Add(this.informationButton5);
            this.tableLayoutPanel.Controls.Add(this.informationButton6);
            this.tableLayoutPanel.Controls.Add(this.advancedLabel3);
            this.tableLayoutPanel.Controls.Add(this.advancedLabel4);
            this.tableLayoutPanel.Controls.Add(valueLabel1);
            this.tableLayoutPanel.Controls.Add(valueLabel2);
            this.tableLayoutPanel.Controls.Add(this.advancedLabel5);
            this.tableLayoutPanel.Controls.Add(this.translationPanel);
            this.tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.RowCount = 7;
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            //
            // lockButton
            //
            this.lockButton.Image = global::Draritix.Producer.Composition.Properties.Resources.unlock_16;
            this.lockButton.Name = "lockButton";
            this.lockButton.TabStop = false;
            //
            // informationButton5
            //
            this.informationButton5.Name = "informationButton5";
            this.informationButton5.TabStop = false;
            //
            // informationButton6
            //
            this.informationButton6.Name = "informationButton6";
            this.informationButton6.TabStop = false;
            //
            // advancedLabel3
            //
            this.advancedLabel3.AutoSize = true;
            this.advancedLabel3.Name = "advancedLabel3";
            //
            // advancedLabel4
            //
            this.advancedLabel4.AutoSize = true;
            this.advancedLabel4.Name = "advancedLabel4";
            //
            // advancedLabel5
            //
            this.advancedLabel5.AutoSize = true;
            this.advancedLabel5.Name = "advancedLabel5";
            //
            // translationPanel
            //
            this.translationPanel.ColumnCount = 2;
            this.translationPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.translationPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.translationPanel.Controls.Add(this.fieldEdit);
            this.translationPanel.Controls.Add(this.NoTranslation);
            this.translationPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.translationPanel.Margin = new System.Windows.Forms.Padding(0);
            this.translationPanel.Name = "translationPanel";
            this.translationPanel.RowCount = 1;
            this.translationPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            //
            // fieldEdit
            //
            this.fieldEdit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fieldEdit.Name = "fieldEdit";
            this.fieldEdit.TextChanged += new System.EventHandler(this.fieldEdit_TextChanged);
            //
            // NoTranslation
            //
            this.NoTranslation.AutoSize = true;
            this.NoTranslation.Name = "NoTranslation";
            //
            // FieldEdit
            //
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel);
            this.Name = "FieldEdit";
            ((System.ComponentModel.ISupportInitialize)(this.defaultValueBindingSource)).EndInit();
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lockButton)).EndInit();
            this.translationPanel.ResumeLayout(false);
            this.translationPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
