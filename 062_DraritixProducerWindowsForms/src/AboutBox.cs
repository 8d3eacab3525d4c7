using System;
using System.Windows.Forms;

using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Properties;

using Lookups;

#pragma warning disable 626

namespace Draritix.Producer.Windows.Forms
{
    class AboutBox : Form
    {
        private System.ComponentModel.IContainer components;
        private TableLayoutPanel tableLayoutPanel;
        private Draritix.Windows.Forms.AdvancedLabel labelProductName;
        private Draritix.Windows.Forms.AdvancedLabel labelVersion;
        private Label labelCopyright;
        private LinkLabel urlLabel;
        private Button okButton;
        private PictureBox logoPictureBox;

        public AboutBox()
        {
            try
            {
                // This must run first, because the lines below assign to controls it creates.
                InitializeComponent();

                Text = string.Format(Resources.WindowNameFormat, UtilityBase.Current.ApplicationName, DataContext.Current.Translations.fenladex_about);
                logoPictureBox.Image = UtilityBase.Current.ApplicationLogoLarge;
                this.labelProductName.Text = "";
                labelCopyright.Text = DataContext.Current.Translations.fenladex_full_copyright;
                urlLabel.Text = "https://www.vendor.example/";

                string versionText;
                // CurrentDeployment can only be read when the application is network deployed, so
                // this check guards it. Other builds show a translated placeholder instead.
                if (System.Deployment.Application.ApplicationDeployment.IsNetworkDeployed)
                {
                    var currentVersion = System.Deployment.Application.ApplicationDeployment.CurrentDeployment.CurrentVersion;

                    versionText =
                        string.Format(
                            "{0}.{1}.{2}.{3}",
                            currentVersion.Major,
                            currentVersion.Minor,
                            currentVersion.Build,
                            currentVersion.Revision);
                }
                else
                {
                    versionText = DataContext.Current.Translations.fenladex_unpublished_version;
                }

                labelVersion.Text = string.Format("{0} {1}", DataContext.Current.Translations.fenladex_build, versionText);
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex);
            } // try
        }

        private void urlLabel_Click(object sender, EventArgs e)
        {
            // Process.Start hands the label's text to the shell.
            System.Diagnostics.Process.Start((sender as LinkLabel).Text);
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            try
            {
                if (Keys.Escape == keyData)
                {
                    Close();
                    return true;
                }

                return base.ProcessDialogKey(keyData);
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex);
            } // try

            // This is reached only after a handled exception, and it reports the key as processed.
            return true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (null != components)
                {
                    components.Dispose();
                } // if (null != components)
            } // if (disposing)

            base.Dispose(disposing);
        }

        /// <summary>
        /// Every layout value and default text is read from embedded data by offset. Layout is
        /// suspended until the final ResumeLayout calls.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel = new TableLayoutPanel();
            this.labelProductName = new Draritix.Windows.Forms.AdvancedLabel();
            this.labelVersion = new Draritix.Windows.Forms.AdvancedLabel();
            this.labelCopyright = new Label();
            this.urlLabel = new LinkLabel();
            this.okButton = new Button();
            this.logoPictureBox = new PictureBox();
            this.tableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.logoPictureBox).BeginInit();
            this.SuspendLayout();
            //
            // tableLayoutPanel
            //
            this.tableLayoutPanel.ColumnCount = EmbeddedDataReader.ReadInt32(20);
            this.tableLayoutPanel.ColumnStyles.Add(new ColumnStyle((SizeType)EmbeddedDataReader.ReadInt32(24), EmbeddedDataReader.ReadSingle(28)));
            this.tableLayoutPanel.Controls.Add(this.labelProductName, EmbeddedDataReader.ReadInt32(32), EmbeddedDataReader.ReadInt32(36));
            this.tableLayoutPanel.Controls.Add(this.labelVersion, EmbeddedDataReader.ReadInt32(40), EmbeddedDataReader.ReadInt32(44));
            this.tableLayoutPanel.Controls.Add(this.labelCopyright, EmbeddedDataReader.ReadInt32(48), EmbeddedDataReader.ReadInt32(52));
            this.tableLayoutPanel.Controls.Add(this.urlLabel, EmbeddedDataReader.ReadInt32(56), EmbeddedDataReader.ReadInt32(60));
            this.tableLayoutPanel.Controls.Add(this.okButton, EmbeddedDataReader.ReadInt32(64), EmbeddedDataReader.ReadInt32(68));
            this.tableLayoutPanel.Controls.Add(this.logoPictureBox, EmbeddedDataReader.ReadInt32(72), EmbeddedDataReader.ReadInt32(76));
            this.tableLayoutPanel.Dock = (DockStyle)EmbeddedDataReader.ReadInt32(80);
            this.tableLayoutPanel.Location = new System.Drawing.Point(EmbeddedDataReader.ReadInt32(84), EmbeddedDataReader.ReadInt32(88));
            this.tableLayoutPanel.Name = EmbeddedStringReader.ReadString(1);
            this.tableLayoutPanel.RowCount = EmbeddedDataReader.ReadInt32(92);
            this.tableLayoutPanel.RowStyles.Add(new RowStyle((SizeType)EmbeddedDataReader.ReadInt32(96), EmbeddedDataReader.ReadSingle(100)));
            this.tableLayoutPanel.RowStyles.Add(new RowStyle((SizeType)EmbeddedDataReader.ReadInt32(104), EmbeddedDataReader.ReadSingle(108)));
            this.tableLayoutPanel.RowStyles.Add(new RowStyle((SizeType)EmbeddedDataReader.ReadInt32(112), EmbeddedDataReader.ReadSingle(116)));
            this.tableLayoutPanel.RowStyles.Add(new RowStyle((SizeType)EmbeddedDataReader.ReadInt32(120), EmbeddedDataReader.ReadSingle(124)));
            this.tableLayoutPanel.RowStyles.Add(new RowStyle((SizeType)EmbeddedDataReader.ReadInt32(128), EmbeddedDataReader.ReadSingle(132)));
            this.tableLayoutPanel.RowStyles.Add(new RowStyle((SizeType)EmbeddedDataReader.ReadInt32(136), EmbeddedDataReader.ReadSingle(140)));
            this.tableLayoutPanel.Size = new System.Drawing.Size(EmbeddedDataReader.ReadInt32(144), EmbeddedDataReader.ReadInt32(148));
            this.tableLayoutPanel.TabIndex = EmbeddedDataReader.ReadInt32(152);
            //
            // labelProductName
            //
            this.labelProductName.Dock = (DockStyle)EmbeddedDataReader.ReadInt32(156);
            this.labelProductName.Font = new System.Drawing.Font(EmbeddedStringReader.ReadString(34), EmbeddedDataReader.ReadSingle(160), (System.Drawing.FontStyle)EmbeddedDataReader.ReadInt32(164), (System.Drawing.GraphicsUnit)EmbeddedDataReader.ReadInt32(168), (byte)EmbeddedDataReader.ReadInt32(172));
            this.labelProductName.Location = new System.Drawing.Point(EmbeddedDataReader.ReadInt32(176), EmbeddedDataReader.ReadInt32(180));
            this.labelProductName.Margin = new Padding(EmbeddedDataReader.ReadInt32(184), EmbeddedDataReader.ReadInt32(188), EmbeddedDataReader.ReadInt32(192), EmbeddedDataReader.ReadInt32(196));
            this.labelProductName.MaximumSize = new System.Drawing.Size(EmbeddedDataReader.ReadInt32(200), EmbeddedDataReader.ReadInt32(204));
            this.labelProductName.Name = EmbeddedStringReader.ReadString(75);
            this.labelProductName.Size = new System.Drawing.Size(EmbeddedDataReader.ReadInt32(208), EmbeddedDataReader.ReadInt32(212));
            this.labelProductName.TabIndex = EmbeddedDataReader.ReadInt32(216);
            this.labelProductName.Text = EmbeddedStringReader.ReadString(108);
            this.labelProductName.TextAlign = (System.Drawing.ContentAlignment)EmbeddedDataReader.ReadInt32(220);
            //
            // labelVersion
            //
            this.labelVersion.Dock = (DockStyle)EmbeddedDataReader.ReadInt32(224);
            this.labelVersion.Location = new System.Drawing.Point(EmbeddedDataReader.ReadInt32(228), EmbeddedDataReader.ReadInt32(232));
            this.labelVersion.Margin = new Padding(EmbeddedDataReader.ReadInt32(236), EmbeddedDataReader.ReadInt32(240), EmbeddedDataReader.ReadInt32(244), EmbeddedDataReader.ReadInt32(248));
            this.labelVersion.MaximumSize = new System.Drawing.Size(EmbeddedDataReader.ReadInt32(252), EmbeddedDataReader.ReadInt32(256));
            this.labelVersion.Name = EmbeddedStringReader.ReadString(157);
            this.labelVersion.Size = new System.Drawing.Size(EmbeddedDataReader.ReadInt32(260), EmbeddedDataReader.ReadInt32(264));
            this.labelVersion.TabIndex = EmbeddedDataReader.ReadInt32(268);
            this.labelVersion.Text = EmbeddedStringReader.ReadString(182);
            this.labelVersion.TextAlign = (System.Drawing.ContentAlignment)EmbeddedDataReader.ReadInt32(272);
            //
            // labelCopyright
            //
            this.labelCopyright.Dock = (DockStyle)EmbeddedDataReader.ReadInt32(276);
            this.labelCopyright.Location = new System.Drawing.Point(EmbeddedDataReader.ReadInt32(280), EmbeddedDataReader.ReadInt32(284));
            this.labelCopyright.Margin = new Padding(EmbeddedDataReader.ReadInt32(288), EmbeddedDataReader.ReadInt32(292), EmbeddedDataReader.ReadInt32(296), EmbeddedDataReader.ReadInt32(300));
            this.labelCopyright.Name = EmbeddedStringReader.ReadString(221);
            this.labelCopyright.Size = new System.Drawing.Size(EmbeddedDataReader.ReadInt32(304), EmbeddedDataReader.ReadInt32(308));
            this.labelCopyright.TabIndex = EmbeddedDataReader.ReadInt32(312);
            this.labelCopyright.Text = EmbeddedStringReader.ReadString(250);
            //
            // urlLabel
            //
            this.urlLabel.Dock = (DockStyle)EmbeddedDataReader.ReadInt32(316);
            this.urlLabel.Location = new System.Drawing.Point(EmbeddedDataReader.ReadInt32(320), EmbeddedDataReader.ReadInt32(324));
            this.urlLabel.Margin = new Padding(EmbeddedDataReader.ReadInt32(328), EmbeddedDataReader.ReadInt32(332), EmbeddedDataReader.ReadInt32(336), EmbeddedDataReader.ReadInt32(340));
            this.urlLabel.MaximumSize = new System.Drawing.Size(EmbeddedDataReader.ReadInt32(344), EmbeddedDataReader.ReadInt32(348));
            this.urlLabel.Name = EmbeddedStringReader.ReadString(269);
            this.urlLabel.Size = new System.Drawing.Size(EmbeddedDataReader.ReadInt32(352), EmbeddedDataReader.ReadInt32(356));
            this.urlLabel.TabIndex = EmbeddedDataReader.ReadInt32(360);
            this.urlLabel.TabStop = EmbeddedDataReader.ReadInt32(364) != 0;
            this.urlLabel.Text = EmbeddedStringReader.ReadString(286);
            this.urlLabel.TextAlign = (System.Drawing.ContentAlignment)EmbeddedDataReader.ReadInt32(368);
            this.urlLabel.Click += new EventHandler(this.urlLabel_Click);
            //
            // okButton
            //
            this.okButton.Anchor = (AnchorStyles)EmbeddedDataReader.ReadInt32(372);
            this.okButton.DialogResult = (DialogResult)EmbeddedDataReader.ReadInt32(376);
            this.okButton.Location = new System.Drawing.Point(EmbeddedDataReader.ReadInt32(380), EmbeddedDataReader.ReadInt32(384));
            this.okButton.Name = EmbeddedStringReader.ReadString(301);
            this.okButton.Size = new System.Drawing.Size(EmbeddedDataReader.ReadInt32(388), EmbeddedDataReader.ReadInt32(392));
            this.okButton.TabIndex = EmbeddedDataReader.ReadInt32(396);
            this.okButton.Text = EmbeddedStringReader.ReadString(318);
            //
            // logoPictureBox
            //
            this.logoPictureBox.Dock = (DockStyle)EmbeddedDataReader.ReadInt32(400);
            this.logoPictureBox.Location = new System.Drawing.Point(EmbeddedDataReader.ReadInt32(404), EmbeddedDataReader.ReadInt32(408));
            this.logoPictureBox.Name = EmbeddedStringReader.ReadString(325);
            this.logoPictureBox.Size = new System.Drawing.Size(EmbeddedDataReader.ReadInt32(412), EmbeddedDataReader.ReadInt32(416));
            this.logoPictureBox.SizeMode = (PictureBoxSizeMode)EmbeddedDataReader.ReadInt32(420);
            this.logoPictureBox.TabIndex = EmbeddedDataReader.ReadInt32(424);
            this.logoPictureBox.TabStop = EmbeddedDataReader.ReadInt32(428) != 0;
            //
            // AboutBox
            //
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(EmbeddedDataReader.ReadSingle(432), EmbeddedDataReader.ReadSingle(436));
            this.AutoScaleMode = (AutoScaleMode)EmbeddedDataReader.ReadInt32(440);
            this.ClientSize = new System.Drawing.Size(EmbeddedDataReader.ReadInt32(444), EmbeddedDataReader.ReadInt32(448));
            this.Controls.Add(this.tableLayoutPanel);
            this.FormBorderStyle = (FormBorderStyle)EmbeddedDataReader.ReadInt32(452);
            this.MaximizeBox = EmbeddedDataReader.ReadInt32(456) != 0;
            this.MinimizeBox = EmbeddedDataReader.ReadInt32(460) != 0;
            this.Name = EmbeddedStringReader.ReadString(354);
            this.Padding = new Padding(EmbeddedDataReader.ReadInt32(464));
            this.ShowIcon = EmbeddedDataReader.ReadInt32(468) != 0;
            this.ShowInTaskbar = EmbeddedDataReader.ReadInt32(472) != 0;
            this.StartPosition = (FormStartPosition)EmbeddedDataReader.ReadInt32(476);
            this.Text = EmbeddedStringReader.ReadString(371);
            this.tableLayoutPanel.ResumeLayout(EmbeddedDataReader.ReadInt32(480) != 0);
            ((System.ComponentModel.ISupportInitialize)this.logoPictureBox).EndInit();
            this.ResumeLayout(EmbeddedDataReader.ReadInt32(484) != 0);
        }
    }
}
