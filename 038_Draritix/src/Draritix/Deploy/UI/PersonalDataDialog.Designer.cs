namespace Draritix.Deploy.UI;

partial class PersonalDataDialog
{
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null!;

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

    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        this.imgPanel = new System.Windows.Forms.Panel();
        this.textPanel = new System.Windows.Forms.Panel();
        this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
        this.personalDataTitleLabel = new System.Windows.Forms.Label();
        this.firstNameLabel = new System.Windows.Forms.Label();
        this.firstNameTextBox = new System.Windows.Forms.TextBox();
        this.lastNameLabel = new System.Windows.Forms.Label();
        this.lastNameTextBox = new System.Windows.Forms.TextBox();
        this.phoneNumberLabel = new System.Windows.Forms.Label();
        this.phoneNumberPrefixComboBox = new System.Windows.Forms.ComboBox();
        this.phoneNumberTextBox = new System.Windows.Forms.TextBox();
        this.image = new System.Windows.Forms.PictureBox();
        this.bottomPanel = new System.Windows.Forms.Panel();
        this.bottomBorder = new System.Windows.Forms.Panel();
        this.bottomButtonPanel = new System.Windows.Forms.TableLayoutPanel();
        this.supportButton = new System.Windows.Forms.Button();
        this.backButton = new System.Windows.Forms.Button();
        this.nextButton = new System.Windows.Forms.Button();
        this.cancelButton = new System.Windows.Forms.Button();
        this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
        this.imgPanel.SuspendLayout();
        this.textPanel.SuspendLayout();
        this.tableLayoutPanel1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.image)).BeginInit();
        this.bottomPanel.SuspendLayout();
        this.bottomButtonPanel.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
        this.SuspendLayout();
        // 
        // imgPanel
        // 
        this.imgPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
        | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
        this.imgPanel.Controls.Add(this.textPanel);
        this.imgPanel.Controls.Add(this.image);
        this.imgPanel.Location = new System.Drawing.Point(0, 0);
        this.imgPanel.Name = "imgPanel";
        this.imgPanel.Size = new System.Drawing.Size(494, 312);
        this.imgPanel.TabIndex = 4;
        // 
        // textPanel
        // 
        this.textPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
        | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
        this.textPanel.Controls.Add(this.tableLayoutPanel1);
        this.textPanel.Location = new System.Drawing.Point(162, 12);
        this.textPanel.Name = "textPanel";
        this.textPanel.Size = new System.Drawing.Size(326, 294);
        this.textPanel.TabIndex = 4;
        // 
        // tableLayoutPanel1
        // 
        this.tableLayoutPanel1.ColumnCount = 1;
        this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
        this.tableLayoutPanel1.Controls.Add(this.personalDataTitleLabel, 0, 0);
        this.tableLayoutPanel1.Controls.Add(this.firstNameLabel, 0, 1);
        this.tableLayoutPanel1.Controls.Add(this.firstNameTextBox, 0, 2);
        this.tableLayoutPanel1.Controls.Add(this.lastNameLabel, 0, 3);
        this.tableLayoutPanel1.Controls.Add(this.lastNameTextBox, 0, 4);
        this.tableLayoutPanel1.Controls.Add(this.phoneNumberLabel, 0, 5);
        this.tableLayoutPanel1.Controls.Add(this.phoneNumberPrefixComboBox, 0, 6);
        this.tableLayoutPanel1.Controls.Add(this.phoneNumberTextBox, 0, 7);
        this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
        this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
        this.tableLayoutPanel1.Name = "tableLayoutPanel1";
        this.tableLayoutPanel1.RowCount = 9;
        this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 100F));
        this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
        this.tableLayoutPanel1.Size = new System.Drawing.Size(326, 294);
        this.tableLayoutPanel1.TabIndex = 5;
        // 
        // personalDataTitleLabel
        // 
        this.personalDataTitleLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
        this.personalDataTitleLabel.BackColor = System.Drawing.Color.Transparent;
        this.personalDataTitleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.personalDataTitleLabel.Location = new System.Drawing.Point(3, 0);
        this.personalDataTitleLabel.Name = "personalDataTitleLabel";
        this.personalDataTitleLabel.Size = new System.Drawing.Size(320, 61);
        this.personalDataTitleLabel.TabIndex = 0;
        this.personalDataTitleLabel.Text = "[fenladex_msi_user_data]";
        // 
        // firstNameLabel
        // 
        this.firstNameLabel.AutoSize = true;
        this.firstNameLabel.Location = new System.Drawing.Point(0, 103);
        this.firstNameLabel.Margin = new System.Windows.Forms.Padding(0, 3, 0, 1);
        this.firstNameLabel.Name = "firstNameLabel";
        this.firstNameLabel.Size = new System.Drawing.Size(137, 13);
        this.firstNameLabel.TabIndex = 1;
        this.firstNameLabel.Text = "[fenladex_msi_your_first_name]";
        // 
        // firstNameTextBox
        // 
        this.errorProvider1.SetIconPadding(this.firstNameTextBox, 2);
        this.firstNameTextBox.Location = new System.Drawing.Point(3, 120);
        this.firstNameTextBox.Margin = new System.Windows.Forms.Padding(3, 3, 20, 3);
        this.firstNameTextBox.Name = "firstNameTextBox";
        this.firstNameTextBox.Size = new System.Drawing.Size(300, 20);
        this.firstNameTextBox.TabIndex = 2;
        this.firstNameTextBox.TextChanged += new System.EventHandler(this.TextChangedFirstNameTextBox);
        // 
        // lastNameLabel
        // 
        this.lastNameLabel.AutoSize = true;
        this.lastNameLabel.Location = new System.Drawing.Point(3, 143);
        this.lastNameLabel.Name = "lastNameLabel";
        this.lastNameLabel.Size = new System.Drawing.Size(137, 13);
        this.lastNameLabel.TabIndex = 3;
        this.lastNameLabel.Text = "[fenladex_msi_your_last_name]";
        // 
        // lastNameTextBox
        // 
        this.errorProvider1.SetIconPadding(this.lastNameTextBox, 2);
        this.lastNameTextBox.Location = new System.Drawing.Point(3, 159);
        this.lastNameTextBox.Margin = new System.Windows.Forms.Padding(3, 3, 20, 3);
        this.lastNameTextBox.Name = "lastNameTextBox";
        this.lastNameTextBox.Size = new System.Drawing.Size(300, 20);
        this.lastNameTextBox.TabIndex = 4;
        this.lastNameTextBox.TextChanged += new System.EventHandler(this.TextChangedLastNameTextBox);
        // 
        // phoneNumberLabel
        // 
        this.phoneNumberLabel.AutoSize = true;
        this.phoneNumberLabel.Location = new System.Drawing.Point(0, 185);
        this.phoneNumberLabel.Margin = new System.Windows.Forms.Padding(0, 3, 0, 1);
        this.phoneNumberLabel.Name = "phoneNumberLabel";
        this.phoneNumberLabel.Size = new System.Drawing.Size(177, 13);
        this.phoneNumberLabel.TabIndex = 5;
        this.phoneNumberLabel.Text = "[fenladex_msi_your_busphone_number]";
        // 
        // phoneNumberPrefixComboBox
        // 
        this.phoneNumberPrefixComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.phoneNumberPrefixComboBox.FormattingEnabled = true;
        this.phoneNumberPrefixComboBox.Location = new System.Drawing.Point(3, 202);
        this.phoneNumberPrefixComboBox.Name = "phoneNumberPrefixComboBox";
        this.phoneNumberPrefixComboBox.Size = new System.Drawing.Size(163, 21);
        this.phoneNumberPrefixComboBox.TabIndex = 0;
        // 
        // phoneNumberTextBox
        // 
        this.errorProvider1.SetIconPadding(this.phoneNumberTextBox, 2);
        this.phoneNumberTextBox.Location = new System.Drawing.Point(3, 229);
        this.phoneNumberTextBox.Margin = new System.Windows.Forms.Padding(3, 3, 20, 3);
        this.phoneNumberTextBox.Name = "phoneNumberTextBox";
        this.phoneNumberTextBox.Size = new System.Drawing.Size(163, 20);
        this.phoneNumberTextBox.TabIndex = 6;
        this.phoneNumberTextBox.TextChanged += new System.EventHandler(this.TextChangedPhoneNumberTextBox);
        // 
        // image
        // 
        this.image.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
        | System.Windows.Forms.AnchorStyles.Left)));
        this.image.BackColor = System.Drawing.Color.White;
        this.image.Location = new System.Drawing.Point(0, 0);
        this.image.Name = "image";
        this.image.Size = new System.Drawing.Size(156, 312);
        this.image.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
        this.image.TabIndex = 0;
        this.image.TabStop = false;
        // 
        // bottomPanel
        // 
        this.bottomPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
        this.bottomPanel.BackColor = System.Drawing.SystemColors.Control;
        this.bottomPanel.Controls.Add(this.bottomBorder);
        this.bottomPanel.Controls.Add(this.bottomButtonPanel);
        this.bottomPanel.Location = new System.Drawing.Point(0, 312);
        this.bottomPanel.Name = "bottomPanel";
        this.bottomPanel.Size = new System.Drawing.Size(494, 49);
        this.bottomPanel.TabIndex = 1;
        // 
        // bottomBorder
        // 
        this.bottomBorder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
        this.bottomBorder.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.bottomBorder.Location = new System.Drawing.Point(0, 0);
        this.bottomBorder.Name = "bottomBorder";
        this.bottomBorder.Size = new System.Drawing.Size(494, 1);
        this.bottomBorder.TabIndex = 5;
        // 
        // bottomButtonPanel
        // 
        this.bottomButtonPanel.ColumnCount = 6;
        this.bottomButtonPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 90F));
        this.bottomButtonPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
        this.bottomButtonPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        this.bottomButtonPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        this.bottomButtonPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 14F));
        this.bottomButtonPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        this.bottomButtonPanel.Controls.Add(this.supportButton, 0, 0);
        this.bottomButtonPanel.Controls.Add(this.backButton, 2, 0);
        this.bottomButtonPanel.Controls.Add(this.nextButton, 3, 0);
        this.bottomButtonPanel.Controls.Add(this.cancelButton, 5, 0);
        this.bottomButtonPanel.Dock = System.Windows.Forms.DockStyle.Fill;
        this.bottomButtonPanel.Location = new System.Drawing.Point(0, 0);
        this.bottomButtonPanel.Name = "bottomButtonPanel";
        this.bottomButtonPanel.Padding = new System.Windows.Forms.Padding(4);
        this.bottomButtonPanel.RowCount = 1;
        this.bottomButtonPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
        this.bottomButtonPanel.Size = new System.Drawing.Size(494, 49);
        this.bottomButtonPanel.TabIndex = 6;
        // 
        // supportButton
        // 
        this.supportButton.AllowDrop = true;
        this.supportButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
        this.supportButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
        this.supportButton.Location = new System.Drawing.Point(7, 13);
        this.supportButton.MinimumSize = new System.Drawing.Size(100, 23);
        this.supportButton.Name = "supportButton";
        this.supportButton.Size = new System.Drawing.Size(100, 23);
        this.supportButton.TabIndex = 2;
        this.supportButton.TabStop = false;
        this.supportButton.Text = "[fenladex_msi_support]";
        this.supportButton.UseVisualStyleBackColor = true;
        this.supportButton.Click += new System.EventHandler(this.supportButton_Click);
        // 
        // backButton
        // 
        this.backButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
        this.backButton.AutoSize = true;
        this.backButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
        this.backButton.Location = new System.Drawing.Point(97, 13);
        this.backButton.MinimumSize = new System.Drawing.Size(100, 23);
        this.backButton.Name = "backButton";
        this.backButton.Size = new System.Drawing.Size(120, 23);
        this.backButton.TabIndex = 0;
        this.backButton.Text = "[fenladex_msi_wixuiback]";
        this.backButton.UseVisualStyleBackColor = true;
        this.backButton.Click += new System.EventHandler(this.backButton_Click);
        // 
        // nextButton
        // 
        this.nextButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
        this.nextButton.AutoSize = true;
        this.nextButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
        this.nextButton.Location = new System.Drawing.Point(223, 13);
        this.nextButton.MinimumSize = new System.Drawing.Size(100, 23);
        this.nextButton.Name = "nextButton";
        this.nextButton.Size = new System.Drawing.Size(116, 23);
        this.nextButton.TabIndex = 0;
        this.nextButton.Text = "[fenladex_msi_wixuinext]";
        this.nextButton.UseVisualStyleBackColor = true;
        this.nextButton.Click += new System.EventHandler(this.nextButton_Click);
        // 
        // cancelButton
        // 
        this.cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
        this.cancelButton.AutoSize = true;
        this.cancelButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
        this.cancelButton.Location = new System.Drawing.Point(359, 13);
        this.cancelButton.MinimumSize = new System.Drawing.Size(100, 23);
        this.cancelButton.Name = "cancelButton";
        this.cancelButton.Size = new System.Drawing.Size(128, 23);
        this.cancelButton.TabIndex = 0;
        this.cancelButton.Text = "[fenladex_msi_wixuicancel]";
        this.cancelButton.UseVisualStyleBackColor = true;
        this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
        // 
        // errorProvider1
        // 
        this.errorProvider1.ContainerControl = this;
        // 
        // PersonalDataDialog
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.BackColor = System.Drawing.Color.White;
        this.ClientSize = new System.Drawing.Size(494, 361);
        this.Controls.Add(this.imgPanel);
        this.Controls.Add(this.bottomPanel);
        this.Name = "PersonalDataDialog";
        this.imgPanel.ResumeLayout(false);
        this.textPanel.ResumeLayout(false);
        this.tableLayoutPanel1.ResumeLayout(false);
        this.tableLayoutPanel1.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.image)).EndInit();
        this.bottomPanel.ResumeLayout(false);
        this.bottomButtonPanel.ResumeLayout(false);
        this.bottomButtonPanel.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
        this.ResumeLayout(false);
    }

    private System.Windows.Forms.PictureBox image = null!;
    private System.Windows.Forms.Panel bottomPanel = null!;
    private System.Windows.Forms.Button backButton = null!;
    private System.Windows.Forms.Button nextButton = null!;
    private System.Windows.Forms.Button cancelButton = null!;
    private System.Windows.Forms.Label personalDataTitleLabel = null!;
    private System.Windows.Forms.Panel imgPanel = null!;
    private System.Windows.Forms.Panel bottomBorder = null!;
    private System.Windows.Forms.TableLayoutPanel bottomButtonPanel = null!;
    private System.Windows.Forms.Panel textPanel = null!;
    private System.Windows.Forms.TextBox firstNameTextBox = null!;
    private System.Windows.Forms.Label firstNameLabel = null!;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1 = null!;
    private System.Windows.Forms.Label lastNameLabel = null!;
    private System.Windows.Forms.Label phoneNumberLabel = null!;
    private System.Windows.Forms.TextBox lastNameTextBox = null!;
    private System.Windows.Forms.TextBox phoneNumberTextBox = null!;
    private System.Windows.Forms.Button supportButton = null!;
    private System.Windows.Forms.ErrorProvider errorProvider1 = null!;
    private System.Windows.Forms.ComboBox phoneNumberPrefixComboBox = null!;
}
