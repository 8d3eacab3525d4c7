using Draritix.Producer.Windows.Forms;
using Draritix.Windows.Forms;
using AdvancedLabel = Draritix.Windows.Forms.AdvancedLabel;
using System.ComponentModel;
using System.Data.Common;
using System.Drawing;
using System.Windows.Forms;

namespace Draritix.Producer.Composition.Editors
{
    partial class ResourceEdit
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Cleans up any resources being used.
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
            this.nameLabel = new Draritix.Windows.Forms.AdvancedLabel();
            this.descriptionLabel = new Draritix.Windows.Forms.AdvancedLabel();
            this.valueLabel = new Draritix.Windows.Forms.AdvancedLabel();
            this.bindingSourceModel = new System.Windows.Forms.BindingSource(this.components);
            this.nameInformationButton = new Draritix.Producer.Windows.Forms.InformationButton();
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.richTextBoxCommentary = new System.Windows.Forms.RichTextBox();
            this.richTextBoxDescription = new System.Windows.Forms.RichTextBox();
            this.valueInformationButton = new Draritix.Producer.Windows.Forms.InformationButton();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.nameLockerButton = new System.Windows.Forms.PictureBox();
            this.commentaryInformationButton = new Draritix.Producer.Windows.Forms.InformationButton();
            this.valueLockerButton = new System.Windows.Forms.PictureBox();
            this.descriptionLockerButton = new System.Windows.Forms.PictureBox();
            this.languageLabel = new Draritix.Windows.Forms.AdvancedLabel();
            this.languageLockerButton = new System.Windows.Forms.PictureBox();
            this.languageInformationButton = new Draritix.Producer.Windows.Forms.InformationButton();
            this.comboBoxLanguage = new System.Windows.Forms.ComboBox();
            this.bindingSourceLanguageList = new System.Windows.Forms.BindingSource(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceModel)).BeginInit();
            this.tableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nameLockerButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.valueLockerButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.descriptionLockerButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.languageLockerButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceLanguageList)).BeginInit();
            this.SuspendLayout();
            // 
            // nameLabel
            // 
            this.nameLabel.AutoSize = true;
            this.nameLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.nameLabel.Location = new System.Drawing.Point(0, 0);
            this.nameLabel.Name = "nameLabel";
            this.nameLabel.Padding = new System.Windows.Forms.Padding(5, 5, 0, 2);
            this.nameLabel.Size = new System.Drawing.Size(178, 26);
            this.nameLabel.TabIndex = 0;
            this.nameLabel.Text = "Internal Name (icn_code)";
            // 
            // descriptionLabel
            // 
            this.descriptionLabel.AutoSize = true;
            this.descriptionLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.descriptionLabel.Location = new System.Drawing.Point(0, 52);
            this.descriptionLabel.Name = "descriptionLabel";
            this.descriptionLabel.Padding = new System.Windows.Forms.Padding(5, 5, 0, 2);
            this.descriptionLabel.Size = new System.Drawing.Size(129, 26);
            this.descriptionLabel.TabIndex = 1;
            this.descriptionLabel.Text = "Bulding (icn_desc)";
            // 
            // valueLabel
            // 
            this.valueLabel.AutoSize = true;
            this.valueLabel.Location = new System.Drawing.Point(0, 156);
            this.valueLabel.Name = "valueLabel";
            this.valueLabel.Padding = new System.Windows.Forms.Padding(5, 5, 0, 2);
            this.valueLabel.Size = new System.Drawing.Size(67, 26);
            this.valueLabel.TabIndex = 2;
            this.valueLabel.Text = "Notes (icn_notes)";
            // 
            // bindingSourceModel
            // 
            this.bindingSourceModel.DataSource = typeof(icn_resources_v);
            // 
            // nameInformationButton
            // 
            this.nameInformationButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.nameInformationButton.InfoText = "This is a unique name for a specific resource. They can be used to access a consta" +
    "nt value.";
            this.nameInformationButton.Location = new System.Drawing.Point(546, 5);
            this.nameInformationButton.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.nameInformationButton.Name = "nameInformationButton";
            this.nameInformationButton.Size = new System.Drawing.Size(16, 16);
            this.nameInformationButton.TabIndex = 4;
            this.nameInformationButton.TabStop = false;
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.ColumnCount = 4;
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel.Controls.Add(this.richTextBoxCommentary, 2, 4);
            this.tableLayoutPanel.Controls.Add(this.richTextBoxDescription, 2, 2);
            this.tableLayoutPanel.Controls.Add(this.nameLabel, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.nameInformationButton, 3, 0);
            this.tableLayoutPanel.Controls.Add(this.descriptionLabel, 0, 1);
            this.tableLayoutPanel.Controls.Add(this.valueInformationButton, 3, 3);
            this.tableLayoutPanel.Controls.Add(this.textBoxName, 2, 0);
            this.tableLayoutPanel.Controls.Add(this.nameLockerButton, 1, 0);
            this.tableLayoutPanel.Controls.Add(this.valueLabel, 0, 3);
            this.tableLayoutPanel.Controls.Add(this.commentaryInformationButton, 3, 4);
            this.tableLayoutPanel.Controls.Add(this.valueLockerButton, 1, 3);
            this.tableLayoutPanel.Controls.Add(this.descriptionLockerButton, 1, 1);
            this.tableLayoutPanel.Controls.Add(this.languageLabel, 0, 5);
            this.tableLayoutPanel.Controls.Add(this.languageLockerButton, 1, 5);
            this.tableLayoutPanel.Controls.Add(this.languageInformationButton, 3, 5);
            this.tableLayoutPanel.Controls.Add(this.comboBoxLanguage, 2, 5);
            this.tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.Padding = new System.Windows.Forms.Padding(0, 0, 5, 0);
            this.tableLayoutPanel.RowCount = 6;
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 40F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 60F));
            this.tableLayoutPanel.Size = new System.Drawing.Size(562, 664);
            this.tableLayoutPanel.TabIndex = 5;
            // 
            // richTextBoxCommentary
            // 
            this.richTextBoxCommentary.AutoWordSelection = true;
            this.richTextBoxCommentary.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSourceModel, "rse_comments", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.richTextBoxCommentary.Dock = System.Windows.Forms.DockStyle.Fill;
            this.richTextBoxCommentary.Location = new System.Drawing.Point(164, 219);
            this.richTextBoxCommentary.Name = "richTextBoxCommentary";
            this.richTextBoxCommentary.Size = new System.Drawing.Size(376, 274);
            this.richTextBoxCommentary.TabIndex = 7;
            this.richTextBoxCommentary.Text = "";
            // 
            // richTextBoxDescription
            // 
            this.richTextBoxDescription.AutoWordSelection = true;
            this.richTextBoxDescription.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSourceModel, "rse_description", true));
            this.richTextBoxDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            this.richTextBoxDescription.Location = new System.Drawing.Point(164, 79);
            this.richTextBoxDescription.Name = "richTextBoxDescription";
            this.richTextBoxDescription.Size = new System.Drawing.Size(376, 50);
            this.richTextBoxDescription.TabIndex = 6;
            this.richTextBoxDescription.Text = "";
            // 
            // valueInformationButton
            // 
            this.valueInformationButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.valueInformationButton.InfoText = "General notes on this resource.";
            this.valueInformationButton.Location = new System.Drawing.Point(546, 161);
            this.valueInformationButton.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.valueInformationButton.Name = "valueInformationButton";
            this.valueInformationButton.Size = new System.Drawing.Size(16, 16);
            this.valueInformationButton.TabIndex = 5;
            this.valueInformationButton.TabStop = false;
            // 
            // textBoxName
            // 
            this.textBoxName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxName.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSourceModel, "rse_code", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.textBoxName.Location = new System.Drawing.Point(164, 3);
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.Size = new System.Drawing.Size(376, 26);
            this.textBoxName.TabIndex = 1;
            // 
            // nameLockerButton
            // 
            this.nameLockerButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.nameLockerButton.Image = global::Draritix.Producer.Composition.Properties.Resources.unlock_16;
            this.nameLockerButton.Location = new System.Drawing.Point(548, 7);
            this.nameLockerButton.Name = "nameLockerButton";
            this.nameLockerButton.Size = new System.Drawing.Size(14, 14);
            this.nameLockerButton.TabIndex = 3;
            this.nameLockerButton.TabStop = false;
            // 
            // commentaryInformationButton
            // 
            this.commentaryInformationButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.commentaryInformationButton.InfoText = "Internal or external comments which don\'t have the need to be known in the target" +
    " (source) language, or are too detailed.";
            this.commentaryInformationButton.Location = new System.Drawing.Point(546, 196);
            this.commentaryInformationButton.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.commentaryInformationButton.Name = "commentaryInformationButton";
            this.commentaryInformationButton.Size = new System.Drawing.Size(16, 16);
            this.commentaryInformationButton.TabIndex = 9;
            this.commentaryInformationButton.TabStop = false;
            // 
            // valueLockerButton
            // 
            this.valueLockerButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.valueLockerButton.Image = global::Draritix.Producer.Composition.Properties.Resources.unlock_16;
            this.valueLockerButton.Location = new System.Drawing.Point(548, 163);
            this.valueLockerButton.Name = "valueLockerButton";
            this.valueLockerButton.Size = new System.Drawing.Size(14, 14);
            this.valueLockerButton.TabIndex = 4;
            this.valueLockerButton.TabStop = false;
            // 
            // descriptionLockerButton
            // 
            this.descriptionLockerButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.descriptionLockerButton.Image = global::Draritix.Producer.Composition.Properties.Resources.unlock_16;
            this.descriptionLockerButton.Location = new System.Drawing.Point(548, 59);
            this.descriptionLockerButton.Name = "descriptionLockerButton";
            this.descriptionLockerButton.Size = new System.Drawing.Size(14, 14);
            this.descriptionLockerButton.TabIndex = 2;
            this.descriptionLockerButton.TabStop = false;
            // 
            // languageLabel
            // 
            this.languageLabel.AutoSize = true;
            this.languageLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.languageLabel.Location = new System.Drawing.Point(0, 572);
            this.languageLabel.Name = "languageLabel";
            this.languageLabel.Padding = new System.Windows.Forms.Padding(5, 5, 0, 2);
            this.languageLabel.Size = new System.Drawing.Size(93, 26);
            this.languageLabel.TabIndex = 10;
            this.languageLabel.Text = "Language";
            // 
            // languageLockerButton
            // 
            this.languageLockerButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.languageLockerButton.Image = global::Draritix.Producer.Composition.Properties.Resources.unlock_16;
            this.languageLockerButton.Location = new System.Drawing.Point(548, 577);
            this.languageLockerButton.Name = "languageLockerButton";
            this.languageLockerButton.Size = new System.Drawing.Size(14, 14);
            this.languageLockerButton.TabIndex = 11;
            this.languageLockerButton.TabStop = false;
            // 
            // languageInformationButton
            // 
            this.languageInformationButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.languageInformationButton.InfoText = "Language this resource has information stored about.";
            this.languageInformationButton.Location = new System.Drawing.Point(546, 565);
            this.languageInformationButton.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.languageInformationButton.Name = "languageInformationButton";
            this.languageInformationButton.Size = new System.Drawing.Size(16, 16);
            this.languageInformationButton.TabIndex = 13;
            this.languageInformationButton.TabStop = false;
            // 
            // comboBoxLanguage
            // 
            this.comboBoxLanguage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxLanguage.DataBindings.Add(new System.Windows.Forms.Binding("SelectedValue", this.bindingSourceModel, "rse_language", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.comboBoxLanguage.DataSource = this.bindingSourceLanguageList;
            this.comboBoxLanguage.DisplayMember = "key";
            this.comboBoxLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxLanguage.FormattingEnabled = true;
            this.comboBoxLanguage.Location = new System.Drawing.Point(164, 567);
            this.comboBoxLanguage.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.comboBoxLanguage.Name = "comboBoxLanguage";
            this.comboBoxLanguage.Size = new System.Drawing.Size(376, 28);
            this.comboBoxLanguage.TabIndex = 12;
            this.comboBoxLanguage.ValueMember = "value";
            // 
            // bindingSourceLanguageList
            // 
            this.bindingSourceLanguageList.DataSource = typeof(object);
            // 
            // EditorResourceEdit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.AutoScrollMinSize = new System.Drawing.Size(0, 520);
            this.Controls.Add(this.tableLayoutPanel);
            this.MinimumSize = new System.Drawing.Size(574, 664);
            this.Name = "EditorResourceEdit";
            this.Size = new System.Drawing.Size(562, 664);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceModel)).EndInit();
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nameLockerButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.valueLockerButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.descriptionLockerButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.languageLockerButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceLanguageList)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private AdvancedLabel nameLabel;
        private AdvancedLabel descriptionLabel;
        private AdvancedLabel valueLabel;
        private System.Windows.Forms.BindingSource bindingSourceModel;
        private InformationButton nameInformationButton;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private System.Windows.Forms.PictureBox nameLockerButton;
        private System.Windows.Forms.TextBox textBoxName;
        private InformationButton valueInformationButton;
        private InformationButton commentaryInformationButton;
        private System.Windows.Forms.PictureBox valueLockerButton;
        private System.Windows.Forms.PictureBox descriptionLockerButton;
        private System.Windows.Forms.RichTextBox richTextBoxCommentary;
        private System.Windows.Forms.RichTextBox richTextBoxDescription;
        private AdvancedLabel languageLabel;
        private System.Windows.Forms.PictureBox languageLockerButton;
        private InformationButton languageInformationButton;
        private System.Windows.Forms.ComboBox comboBoxLanguage;
        private System.Windows.Forms.BindingSource bindingSourceLanguageList;
    }
}
