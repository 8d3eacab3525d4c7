/*
 * A Windows Forms dialog that edits the persisted application settings, loads connection settings
 * from a settings file, shows where the application's folders live, and measures available
 * bandwidth. The constructor fills in translated texts, points the binding sources at the live
 * Settings.Default and Utility.Current objects, and loads the default settings file if one exists.
 * Picking or typing a settings file path goes through OpenSettingsFile, which reloads the
 * connections and reinitializes CacheManager.Current. OK saves the settings and closes. Any other
 * close reloads Settings.Default, dropping the edits that the bindings wrote into it.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Draritix.Producer.Data;
using Draritix.Producer.Composition.Properties;

using Draritix.Data;
using Draritix.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics;

namespace Draritix.Producer.Composition
{
    public class ConfigurationForm : Form
    {
        /// <summary>
        /// Each step runs inside one try block, so a failure partway leaves the remaining texts and
        /// fields at their designer values instead of stopping the form from being built.
        /// </summary>
        public ConfigurationForm()
        {
            components = null;

            try
            {
                InitializeComponent();

                // These assignments must come after InitializeComponent, which sets the designer's
                // placeholder texts that they replace.
                tabPage1.Text = DataContext.Current.Translations.fenladex_general;
                tabPage2.Text = DataContext.Current.Translations.fenladex_advanced;

                Icon = Utility.Current.ApplicationIcon;

                // The window title is built from a resource format string, filled with the
                // application name and the translated dialog title.
                Text = string.Format(Producer.Composition.Properties.Resources.WindowNameFormat, CacheManager.Current.ApplicationName, DataContext.Current.Translations.fenladex_ola_configuration);
                buttonOk.Text = DataContext.Current.Translations.fenladex_ok;
                buttonCancel.Text = DataContext.Current.Translations.fenladex_cancel;

                labelOLALabel.Text = DataContext.Current.Translations.fenladex_retrieve_settings_from;
                labelNumberOfConnectionsInstructions.Text = DataContext.Current.Translations.fenladex_number_of_available_connections;
                labelNumberOfConnectionsMessage.Text = DataContext.Current.Translations.fenladex_available_bandwidth + ": [TODO].";
                buttonDetectAvailableBandwidth.Text = DataContext.Current.Translations.fenladex_calculate;
                labelDevelopmentMode.Text = DataContext.Current.Translations.fenladex_development_mode;
                labelInstallLocation.Text = DataContext.Current.Translations.fenladex_install_location;
                labelTargetFolder.Text = DataContext.Current.Translations.fenladex_target_folder_installation;
                labelLokalApplicationDataFolder.Text = DataContext.Current.Translations.fenladex_configuration_file;

                // Replacing the design-time types with live instances makes the bindings work.
                // From here on, each click on the development-mode check box writes straight into
                // Settings.Default, until Save or Reload.
                settingsBindingSource.DataSource = Producer.Composition.Properties.Settings.Default;
                utilityBindingSource.DataSource = Utility.Current;

                string settingsFileName = Utility.Current.GetDefaultSettingsFileName();

                // If there is no default file, or it is missing, connectionBindingSource keeps its
                // design-time type and labelSettings keeps its placeholder text.
                if (settingsFileName != null && File.Exists(settingsFileName))
                {
                    bool result = DataContextProvider.Current.ReadSettingsFromFile(settingsFileName);

                    connectionBindingSource.DataSource = DataContextProvider.Current.Connections;

                    // With 3 connections loaded from default.ola_settings, the label reads "For 3
                    // connection(s), based on default.ola_settings".
                    this.ReadSettingsFromFile(settingsFileName, DataContextProvider.Current.Connections.Count);
                }

                textBoxInstallLocation.Text = Utility.Current.GetInstallationFolder();
                textBoxLokalApplicationDataFolder.Text = Utility.Current.GetApplicationFolder();
                textBoxApplicationDataFolder.Text = Utility.Current.GetUserConfigFileLocation();
                // The "#" format shows no digit for zero, so a bandwidth that was never measured
                // (0) shows an empty label, and 1234.6 shows as "1235".
                advancedLabelAvailableBandwidth.Text = Utility.Current.LastAvailableBandwidth.ToString("#");
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Only updates labelSettings. The file itself has already been read by
        /// DataContextProvider.Current.
        /// </summary>
        private void ReadSettingsFromFile(string fileName, int numberOfConnections)
        {
            labelSettings.Text = string.Format("For {0} connection(s), based on {1}", numberOfConnections, fileName);
        }

        /// <summary>
        /// SettingsDefined is set before Save so that the flag is persisted along with the bound
        /// edits. DialogResult is set to OK before Close, so that ConfigurationForm_FormClosed
        /// keeps the saved values.
        /// </summary>
        private void buttonOk_Click(object sender, EventArgs e)
        {
            try
            {
                Producer.Composition.Properties.Settings.Default.SettingsDefined = true;
                Producer.Composition.Properties.Settings.Default.Save();

                // A connection check runs only if CacheManager.Current is not already connected.
                if (!CacheManager.Current.IsConnected)
                {
                    bool outcome = Utility.Current.CheckConnection(true, false);
                }

                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex);
            }
        }

        private void ConfigurationForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                // Cancel, Escape (through CancelButton) and the title-bar close all arrive here
                // without OK. Reload only restores Settings.Default and leaves
                // Utility.Current.CustomSettingsFile as the user last set it.
                if (this.DialogResult != DialogResult.OK)
                {
                    // Revert back changes
                    Producer.Composition.Properties.Settings.Default.Reload();
                }
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex);
            }
        }

        private void buttonSelectCustomSettings_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog customSettingsFileDialog = new OpenFileDialog();

                // The dialog opens at the current custom settings file and lists only
                // *.ola_settings files.
                customSettingsFileDialog.FileName = Utility.Current.CustomSettingsFile;
                customSettingsFileDialog.Filter = "Settings|*.ola_settings";

                DialogResult result = customSettingsFileDialog.ShowDialog();

                if (result == DialogResult.OK)
                {
                    this.OpenSettingsFile(customSettingsFileDialog.FileName);
                }
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex);
            }
        }

        private void buttonTargetServerLibFolder_Click(object sender, EventArgs e)
        {
            try
            {
                // An empty path is ignored. Any other path, including a missing folder, is handed
                // to Process.Start, and errors go to the shared handler.
                if (String.IsNullOrEmpty(textBoxInstallLocation.Text))
                {
                    return;
                }

                // Point the install location out.
                Process.Start(textBoxInstallLocation.Text);
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex);
            }
        }

        private void buttonLokalApplicationDataFolder_Click(object sender, EventArgs e)
        {
            try
            {
                if (String.IsNullOrEmpty(textBoxLokalApplicationDataFolder.Text))
                {
                    return;
                }

                // Point the user application data folder out.
                Process.Start(textBoxLokalApplicationDataFolder.Text);
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex);
            }
        }

        private void buttonApplicationDataFolder_Click(object sender, EventArgs e)
        {
            try
            {
                if (String.IsNullOrEmpty(textBoxApplicationDataFolder.Text))
                {
                    return;
                }

                // Point the application configuration location out.
                Process.Start(textBoxApplicationDataFolder.Text);
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// This fires on every keystroke and also when the binding pushes CustomSettingsFile into
        /// the box. A file is loaded only once the text names an existing file, so partial paths
        /// typed along the way are ignored.
        /// </summary>
        private void textBoxOLAFileName_TextChanged(object sender, EventArgs e)
        {
            try
            {
                String newFile = textBoxOLAFileName.Text;

                if (File.Exists(newFile))
                {
                    this.OpenSettingsFile(newFile);
                }
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// The path is stored on Utility.Current first and then read back from there.
        /// CacheManager.Current.Initialize comes last, so it runs after the new connections are
        /// loaded.
        /// </summary>
        private void OpenSettingsFile(String newFile)
        {
            Utility.Current.CustomSettingsFile = newFile;

            bool result = DataContextProvider.Current.ReadSettingsFromFile(Utility.Current.CustomSettingsFile);

            connectionBindingSource.DataSource = DataContextProvider.Current.Connections;

            this.ReadSettingsFromFile(newFile, DataContextProvider.Current.Connections.Count);

            CacheManager.Current.Initialize();
        }
        
        /// <summary>
        /// TestFillOutput returns the bandwidth figure and passes the second value out through
        /// bandwidthElapsed. The figure is kept in LastAvailableBandwidth, which the constructor
        /// shows the next time the form opens.
        /// </summary>
        private void DetectAvailableBandwidth()
        {
            double bandwidthElapsed;

            decimal test = Draritix.Producer.Data.DataContext.Current.ActionProcedures.TestFillOutput(out bandwidthElapsed);

            advancedLabelAvailableBandwidth.Text = String.Format("The available bandwidth is {0}kbps after loading {1} pages"
                , test
                , bandwidthElapsed);

            Utility.Current.LastAvailableBandwidth = test;
        }

        private void buttonDetectAvailableBandwidth_Click(object sender, EventArgs e)
        {
            // When not connected, the click does nothing and shows no message.
            if (CacheManager.Current.IsConnected)
            {
                this.DetectAvailableBandwidth();
            }
        }

        /// <summary>
        /// components holds the three binding sources, so disposing it releases them together with
        /// the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the two tab pages and binds textBoxOLAFileName to CustomSettingsFile and
        /// checkBoxDevelopmentMode to DevelopmentMode. Both bindings update their source on every
        /// change. The Cancel button carries DialogResult.Cancel, while the OK button has none, so
        /// closing with OK depends on buttonOk_Click.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ConfigurationForm));
            labelNumberOfConnectionsInstructions = new AdvancedLabel();
            labelOLALabel = new AdvancedLabel();
            labelLokalApplicationDataFolder = new AdvancedLabel();
            labelTargetFolder = new AdvancedLabel();
            labelInstallLocation = new AdvancedLabel();
            buttonOk = new Button();
            buttonCancel = new Button();
            connectionBindingSource = new BindingSource(components);
            settingsBindingSource = new BindingSource(components);
            utilityBindingSource = new BindingSource(components);
            tabControl1 = new TabControl();
            tabPage1 = new TabPage();
            buttonDetectAvailableBandwidth = new Button();
            advancedLabelAvailableBandwidth = new AdvancedLabel();
            labelNumberOfConnectionsMessage = new AdvancedLabel();
            labelDevelopmentMode = new AdvancedLabel();
            buttonSelectOlaFile = new Button();
            labelSettings = new AdvancedLabel();
            textBoxOLAFileName = new TextBox();
            checkBoxDevelopmentMode = new CheckBox();
            tabPage2 = new TabPage();
            buttonApplicationDataFolder = new Button();
            buttonLokalApplicationDataFolder = new Button();
            buttonTargetServerLibFolder = new Button();
            textBoxApplicationDataFolder = new TextBox();
            textBoxLokalApplicationDataFolder = new TextBox();
            textBoxInstallLocation = new TextBox();
            ((ISupportInitialize)connectionBindingSource).BeginInit();
            ((ISupportInitialize)settingsBindingSource).BeginInit();
            ((ISupportInitialize)utilityBindingSource).BeginInit();
            tabControl1.SuspendLayout();
            tabPage1.SuspendLayout();
            tabPage2.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelSettings
            // 
            labelSettings.AutoSize = true;
            labelSettings.Location = new Point(3, 1);
            labelSettings.Margin = new Padding(3, 0, 3, 0);
            labelSettings.Name = "labelSettings";
            labelSettings.Size = new Size(303, 13);
            labelSettings.TabIndex = 0;
            labelSettings.Text = "For [] connections, based on [] [].";
            // 
            // labelOLALabel
            // 
            labelOLALabel.AutoSize = true;
            labelOLALabel.Location = new Point(1, 111);
            labelOLALabel.Margin = new Padding(1, 0, 1, 0);
            labelOLALabel.Name = "labelOLALabel";
            labelOLALabel.Size = new Size(172, 13);
            labelOLALabel.TabIndex = 2;
            labelOLALabel.Text = "Retrieve Lokal connection from:";
            // 
            // labelDevelopmentMode
            // 
            labelDevelopmentMode.AutoSize = true;
            labelDevelopmentMode.Location = new Point(3, 142);
            labelDevelopmentMode.Margin = new Padding(3, 0, 3, 0);
            labelDevelopmentMode.Name = "labelDevelopmentMode";
            labelDevelopmentMode.Size = new Size(98, 13);
            labelDevelopmentMode.TabIndex = 6;
            labelDevelopmentMode.Text = "Development mode";
            // 
            // labelInstallLocation
            // 
            labelInstallLocation.AutoSize = true;
            labelInstallLocation.Location = new Point(3, 24);
            labelInstallLocation.Margin = new Padding(3, 0, 3, 0);
            labelInstallLocation.Name = "labelInstallLocation";
            labelInstallLocation.Size = new Size(97, 13);
            labelInstallLocation.TabIndex = 4;
            labelInstallLocation.Text = "Target folder install";
            // 
            // labelTargetFolder
            // 
            labelTargetFolder.AutoSize = true;
            labelTargetFolder.Location = new Point(3, 93);
            labelTargetFolder.Margin = new Padding(3, 0, 3, 0);
            labelTargetFolder.Name = "labelTargetFolder";
            labelTargetFolder.Size = new Size(71, 13);
            labelTargetFolder.TabIndex = 6;
            labelTargetFolder.Text = "Target folder";
            // 
            // labelLokalApplicationDataFolder
            // 
            labelLokalApplicationDataFolder.AutoSize = true;
            labelLokalApplicationDataFolder.Location = new Point(3, 59);
            labelLokalApplicationDataFolder.Margin = new Padding(3, 0, 3, 0);
            labelLokalApplicationDataFolder.Name = "labelLokalApplicationDataFolder";
            labelLokalApplicationDataFolder.Size = new Size(101, 13);
            labelLokalApplicationDataFolder.TabIndex = 2;
            labelLokalApplicationDataFolder.Text = "Configuration file";
            // 
            // buttonOk
            // 
            buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonOk.Location = new Point(277, 590);
            buttonOk.Margin = new Padding(4);
            buttonOk.Name = "buttonOk";
            buttonOk.Size = new Size(88, 27);
            buttonOk.TabIndex = 1;
            buttonOk.Text = "&OK";
            buttonOk.UseVisualStyleBackColor = true;
            buttonOk.Click += new EventHandler(buttonOk_Click);
            // 
            // buttonCancel
            // 
            buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Location = new Point(372, 590);
            buttonCancel.Margin = new Padding(4);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new Size(88, 27);
            buttonCancel.TabIndex = 2;
            buttonCancel.Text = "&Cancel";
            buttonCancel.UseVisualStyleBackColor = true;
            // 
            // connectionBindingSource
            // 
            connectionBindingSource.DataSource = typeof(Draritix.Data.OLAConnectionDescription);
            // 
            // settingsBindingSource
            // 
            settingsBindingSource.DataSource = typeof(Producer.Composition.Properties.Settings);
            // 
            // utilityBindingSource
            // 
            utilityBindingSource.DataSource = typeof(Producer.Composition.Utility);
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Location = new Point(3, 5);
            this.tabControl1.Margin = new Padding(4);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new Size(458, 577);
            this.tabControl1.TabIndex = 14;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.buttonDetectAvailableBandwidth);
            this.tabPage1.Controls.Add(this.advancedLabelAvailableBandwidth);
            this.tabPage1.Controls.Add(this.labelNumberOfConnectionsMessage);
            this.tabPage1.Controls.Add(this.labelDevelopmentMode);
            this.tabPage1.Controls.Add(this.buttonSelectOlaFile);
            this.tabPage1.Controls.Add(this.labelSettings);
            this.tabPage1.Controls.Add(this.labelNumberOfConnectionsInstructions);
            this.tabPage1.Controls.Add(this.labelOLALabel);
            this.tabPage1.Controls.Add(this.textBoxOLAFileName);
            this.tabPage1.Controls.Add(this.checkBoxDevelopmentMode);
            this.tabPage1.Location = new Point(4, 22);
            this.tabPage1.Margin = new Padding(4);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new Padding(4);
            this.tabPage1.Size = new Size(450, 551);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "General";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // buttonDetectAvailableBandwidth
            // 
            this.buttonDetectAvailableBandwidth.Location = new Point(8, 207);
            this.buttonDetectAvailableBandwidth.Margin = new Padding(4);
            this.buttonDetectAvailableBandwidth.Name = "buttonDetectAvailableBandwidth";
            this.buttonDetectAvailableBandwidth.Size = new Size(88, 27);
            this.buttonDetectAvailableBandwidth.TabIndex = 10;
            this.buttonDetectAvailableBandwidth.Text = "Calculate";
            this.buttonDetectAvailableBandwidth.UseVisualStyleBackColor = true;
            this.buttonDetectAvailableBandwidth.Click += new EventHandler(this.buttonDetectAvailableBandwidth_Click);
            // 
            // advancedLabelAvailableBandwidth
            // 
            this.advancedLabelAvailableBandwidth.AutoSize = true;
            this.advancedLabelAvailableBandwidth.Location = new Point(8, 181);
            this.advancedLabelAvailableBandwidth.Margin = new Padding(3, 0, 3, 0);
            this.advancedLabelAvailableBandwidth.Name = "advancedLabelAvailableBandwidth";
            this.advancedLabelAvailableBandwidth.Size = new Size(152, 13);
            this.advancedLabelAvailableBandwidth.TabIndex = 12;
            // 
            // labelNumberOfConnectionsMessage
            // 
            this.labelNumberOfConnectionsMessage.AutoSize = true;
            this.labelNumberOfConnectionsMessage.Location = new Point(3, 164);
            this.labelNumberOfConnectionsMessage.Margin = new Padding(3, 0, 3, 0);
            this.labelNumberOfConnectionsMessage.Name = "labelNumberOfConnectionsMessage";
            this.labelNumberOfConnectionsMessage.Size = new Size(129, 13);
            this.labelNumberOfConnectionsMessage.TabIndex = 11;
            this.labelNumberOfConnectionsMessage.Text = "Available bandwidth: <>";
            // 
            // labelNumberOfConnectionsInstructions
            // 
            this.labelNumberOfConnectionsInstructions.AutoSize = true;
            this.labelNumberOfConnectionsInstructions.Location = new Point(3, 148);
            this.labelNumberOfConnectionsInstructions.Margin = new Padding(3, 0, 3, 0);
            this.labelNumberOfConnectionsInstructions.Name = "labelNumberOfConnectionsInstructions";
            this.labelNumberOfConnectionsInstructions.Size = new Size(132, 13);
            this.labelNumberOfConnectionsInstructions.TabIndex = 9;
            this.labelNumberOfConnectionsInstructions.Text = "Number of connections:";
            // 
            // buttonSelectOlaFile
            // 
            this.buttonSelectOlaFile.Location = new Point(349, 126);
            this.buttonSelectOlaFile.Margin = new Padding(4);
            this.buttonSelectOlaFile.Name = "buttonSelectOlaFile";
            this.buttonSelectOlaFile.Size = new Size(88, 27);
            this.buttonSelectOlaFile.TabIndex = 3;
            this.buttonSelectOlaFile.Text = "...";
            this.buttonSelectOlaFile.UseVisualStyleBackColor = true;
            this.buttonSelectOlaFile.Click += new EventHandler(this.buttonSelectCustomSettings_Click);
            // 
            // textBoxOLAFileName
            // 
            this.textBoxOLAFileName.DataBindings.Add(new Binding("Text", this.utilityBindingSource, "CustomSettingsFile", true, DataSourceUpdateMode.OnPropertyChanged));
            this.textBoxOLAFileName.Location = new Point(7, 127);
            this.textBoxOLAFileName.Margin = new Padding(4);
            this.textBoxOLAFileName.Name = "textBoxOLAFileName";
            this.textBoxOLAFileName.Size = new Size(333, 23);
            this.textBoxOLAFileName.TabIndex = 7;
            this.textBoxOLAFileName.TextChanged += new EventHandler(this.textBoxOLAFileName_TextChanged);
            // 
            // checkBoxDevelopmentMode
            // 
            this.checkBoxDevelopmentMode.DataBindings.Add(new Binding("Checked", this.settingsBindingSource, "DevelopmentMode", true, DataSourceUpdateMode.OnPropertyChanged));
            this.checkBoxDevelopmentMode.Location = new Point(7, 161);
            this.checkBoxDevelopmentMode.Margin = new Padding(4);
            this.checkBoxDevelopmentMode.Name = "checkBoxDevelopmentMode";
            this.checkBoxDevelopmentMode.Size = new Size(104, 24);
            this.checkBoxDevelopmentMode.TabIndex = 5;
            this.checkBoxDevelopmentMode.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.buttonApplicationDataFolder);
            this.tabPage2.Controls.Add(this.buttonLokalApplicationDataFolder);
            this.tabPage2.Controls.Add(this.buttonTargetServerLibFolder);
            this.tabPage2.Controls.Add(this.textBoxApplicationDataFolder);
            this.tabPage2.Controls.Add(this.textBoxLokalApplicationDataFolder);
            this.tabPage2.Controls.Add(this.labelLokalApplicationDataFolder);
            this.tabPage2.Controls.Add(this.textBoxInstallLocation);
            this.tabPage2.Controls.Add(this.labelTargetFolder);
            this.tabPage2.Controls.Add(this.labelInstallLocation);
            this.tabPage2.Location = new Point(4, 22);
            this.tabPage2.Margin = new Padding(4);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new Padding(4);
            this.tabPage2.Size = new Size(450, 551);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Advanced";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // buttonLokalApplicationDataFolder
            // 
            this.buttonLokalApplicationDataFolder.Location = new Point(357, 76);
            this.buttonLokalApplicationDataFolder.Margin = new Padding(4);
            this.buttonLokalApplicationDataFolder.Name = "buttonLokalApplicationDataFolder";
            this.buttonLokalApplicationDataFolder.Size = new Size(88, 27);
            this.buttonLokalApplicationDataFolder.TabIndex = 1;
            this.buttonLokalApplicationDataFolder.Text = "...";
            this.buttonLokalApplicationDataFolder.UseVisualStyleBackColor = true;
            this.buttonLokalApplicationDataFolder.Click += new EventHandler(this.buttonLokalApplicationDataFolder_Click);
            // 
            // buttonApplicationDataFolder
            // 
            this.buttonApplicationDataFolder.Location = new Point(357, 110);
            this.buttonApplicationDataFolder.Margin = new Padding(4);
            this.buttonApplicationDataFolder.Name = "buttonApplicationDataFolder";
            this.buttonApplicationDataFolder.Size = new Size(88, 27);
            this.buttonApplicationDataFolder.TabIndex = 3;
            this.buttonApplicationDataFolder.Text = "...";
            this.buttonApplicationDataFolder.UseVisualStyleBackColor = true;
            this.buttonApplicationDataFolder.Click += new EventHandler(this.buttonApplicationDataFolder_Click);
            // 
            // buttonTargetServerLibFolder
            // 
            this.buttonTargetServerLibFolder.Location = new Point(357, 41);
            this.buttonTargetServerLibFolder.Margin = new Padding(4);
            this.buttonTargetServerLibFolder.Name = "buttonTargetServerLibFolder";
            this.buttonTargetServerLibFolder.Size = new Size(88, 27);
            this.buttonTargetServerLibFolder.TabIndex = 7;
            this.buttonTargetServerLibFolder.Text = "...";
            this.buttonTargetServerLibFolder.UseVisualStyleBackColor = true;
            this.buttonTargetServerLibFolder.Click += new EventHandler(this.buttonTargetServerLibFolder_Click);
            // 
            // textBoxApplicationDataFolder
            // 
            this.textBoxApplicationDataFolder.BorderStyle = BorderStyle.None;
            this.textBoxApplicationDataFolder.Location = new Point(7, 112);
            this.textBoxApplicationDataFolder.Margin = new Padding(4);
            this.textBoxApplicationDataFolder.Multiline = true;
            this.textBoxApplicationDataFolder.Name = "textBoxApplicationDataFolder";
            this.textBoxApplicationDataFolder.ReadOnly = true;
            this.textBoxApplicationDataFolder.Size = new Size(343, 24);
            this.textBoxApplicationDataFolder.TabIndex = 2;
            // 
            // textBoxLokalApplicationDataFolder
            // 
            this.textBoxLokalApplicationDataFolder.BorderStyle = BorderStyle.None;
            this.textBoxLokalApplicationDataFolder.Location = new Point(7, 78);
            this.textBoxLokalApplicationDataFolder.Margin = new Padding(4);
            this.textBoxLokalApplicationDataFolder.Multiline = true;
            this.textBoxLokalApplicationDataFolder.Name = "textBoxLokalApplicationDataFolder";
            this.textBoxLokalApplicationDataFolder.ReadOnly = true;
            this.textBoxLokalApplicationDataFolder.Size = new Size(343, 24);
            this.textBoxLokalApplicationDataFolder.TabIndex = 0;
            // 
            // textBoxInstallLocation
            // 
            this.textBoxInstallLocation.BorderStyle = BorderStyle.None;
            this.textBoxInstallLocation.Location = new Point(7, 43);
            this.textBoxInstallLocation.Margin = new Padding(4);
            this.textBoxInstallLocation.Multiline = true;
            this.textBoxInstallLocation.Name = "textBoxInstallLocation";
            this.textBoxInstallLocation.ReadOnly = true;
            this.textBoxInstallLocation.Size = new Size(343, 24);
            this.textBoxInstallLocation.TabIndex = 5;
            // 
            // ConfigurationForm
            // 
            AcceptButton = buttonOk;
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            CancelButton = buttonCancel;
            ClientSize = new Size(464, 627);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(buttonCancel);
            this.Controls.Add(buttonOk);
            Icon = ((Icon)(resources.GetObject("$this.Icon")));
            Margin = new Padding(4);
            this.Name = "ConfigurationForm";
            StartPosition = FormStartPosition.CenterParent;
            Text = "ConfigurationForm";
            FormClosed += new FormClosedEventHandler(this.ConfigurationForm_FormClosed);
            ((ISupportInitialize)connectionBindingSource).EndInit();
            ((ISupportInitialize)settingsBindingSource).EndInit();
            ((ISupportInitialize)utilityBindingSource).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Created in InitializeComponent as the owner of the binding sources. Dispose checks it
        /// for null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button buttonCancel;
        /// <summary>
        /// Points at a design-time type until a settings file is read, then at
        /// DataContextProvider.Current.Connections.
        /// </summary>
        private System.Windows.Forms.BindingSource connectionBindingSource;
        private System.Windows.Forms.BindingSource settingsBindingSource;
        private System.Windows.Forms.BindingSource utilityBindingSource;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        /// <summary>
        /// Its text and Utility.Current.CustomSettingsFile update each other, and its TextChanged
        /// handler loads the file when the path exists.
        /// </summary>
        private System.Windows.Forms.TextBox textBoxOLAFileName;
        private System.Windows.Forms.Button buttonSelectOlaFile;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.TextBox textBoxApplicationDataFolder;
        private System.Windows.Forms.TextBox textBoxLokalApplicationDataFolder;
        private System.Windows.Forms.TextBox textBoxInstallLocation;
        private System.Windows.Forms.Button buttonLokalApplicationDataFolder;
        private System.Windows.Forms.Button buttonApplicationDataFolder;
        private Draritix.Windows.Forms.AdvancedLabel labelSettings;
        private Draritix.Windows.Forms.AdvancedLabel labelNumberOfConnectionsInstructions;
        private System.Windows.Forms.Button buttonDetectAvailableBandwidth;
        private System.Windows.Forms.CheckBox checkBoxDevelopmentMode;
        private System.Windows.Forms.Button buttonTargetServerLibFolder;
        private Draritix.Windows.Forms.AdvancedLabel labelNumberOfConnectionsMessage;
        private Draritix.Windows.Forms.AdvancedLabel advancedLabelAvailableBandwidth;
        private Draritix.Windows.Forms.AdvancedLabel labelDevelopmentMode;
        private Draritix.Windows.Forms.AdvancedLabel labelInstallLocation;
        private Draritix.Windows.Forms.AdvancedLabel labelLokalApplicationDataFolder;
        private Draritix.Windows.Forms.AdvancedLabel labelOLALabel;
        private Draritix.Windows.Forms.AdvancedLabel labelTargetFolder;
    }
}
