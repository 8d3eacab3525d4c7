/*
 * Lets a user pick a target application and a software patch, either from a file or typed as XML
 * text, and passes the parsed patch on for loading. The constructor fills the application combo
 * box sorted by description and selects its first entry. readPatch deserializes XML into a
 * PatchSaveFormat and stores it in the psf field, which the file button handler and the continue
 * button handler both use. The continue handler parses the typed text when the second tab is
 * active and otherwise uses whatever psf holds. It then runs a PatchLoader and shows its change
 * list modally before closing this window.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Diagnostics;
using System.Text;
using System.Xml;
using Draritix.Data;
using Draritix.Producer.Data;
using System.Drawing;
using Draritix.Windows.Forms;
using Translations = Draritix.Producer.NotifyingTranslations;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Loader UI for the software patch loader.
    /// </summary>
    public class PatchLoaderWindow : System.Windows.Forms.Form
    {
        /// <summary>
        /// Holds the last successfully parsed patch. It is null until a read succeeds, and
        /// FileSelection_Click resets it to null when a chosen file fails to parse.
        /// </summary>
        private PatchSaveFormat psf;
        /// <summary>
        /// Created once in the constructor and reused for every file selection.
        /// </summary>
        private OpenFileDialog ofd;

        public PatchLoaderWindow()
        {
            InitializeComponent();

            this.Icon = UtilityBase.Current.ApplicationIcon;
            this.Text = UtilityBase.Current.FormatWindowTitle(DataContext.Current.TranslationKeys.fenladex_studio_apply_patch, null);
            this.Text = Translations.Current.patch_apply_software_patch;

            // Must follow InitializeComponent, which creates the controls these texts are set on.
            LoadTranslations();

            ofd = new System.Windows.Forms.OpenFileDialog();
            ofd.Filter = Translations.Current.fenladex_file_filter_spp; // "Software Patch Files (*.spp) | *.spp";

            // Populates the Combobox with the FENLADEX Applications
            this.applicationToComboBox.DisplayMember = "Description";

            // Sorting ascending on Description matches the DisplayMember, so the user sees the
            // list in alphabetical order of the text shown.
            FilterObject filter = new FilterObject();
            filter.AddSort(DataContext.Current.FenladexApplicationsVFactory.EntityFields["Description"], SortDirection.Ascending);

            FenladexApplicationsVCollection applications = DataContext.Current.FenladexApplicationsVFactory.FetchMulti(
                filter,
                true,
                null,
                false);

            foreach (FenladexApplicationsVEntity app in applications.FetchedRows)
            {
                int index = this.applicationToComboBox.Items.Add(app);
            }

            // With no applications fetched, nothing is selected, and button1_Click then shows the
            // select-application message instead of going on.
            if (applicationToComboBox.Items.Count > 0)
            {
                applicationToComboBox.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Loads the translations for this utility.
        /// </summary>
        public void LoadTranslations()
        {
            tabPage1.SetText(DataContext.Current.TranslationKeys.fenladex_uploadfile);
            tabPage2.SetText(DataContext.Current.Translations.fenladex_free_text_type);
            fileLocationLabel.SetText(DataContext.Current.TranslationKeys.fenladex_location);
            FileSelection.SetText(DataContext.Current.TranslationKeys.fenladex_select_flag);
            ApplyPatch.SetText(DataContext.Current.TranslationKeys.fenladex_continue_processing);
            targetSelectionLabel.SetText(
                    string.Concat(
                        DataContext.Current.TranslationKeys.fenladex_select_flag,
                        "áàâäãåçćĉčéèêëíìîïłñóòôöõŕšśúùûýỳŷŷÿ",
                        DataContext.Current.TranslationKeys.fenladex_apn));
        }

        private void FileSelection_Click(object sender, EventArgs e)
        {
            try
            {
                if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // The true argument lets a byte order mark in the file override UTF-8 as the
                    // encoding.
                    StreamReader stream = new System.IO.StreamReader(ofd.FileName, Encoding.UTF8, true);

                    // A file that cannot be deserialized clears psf, so button1_Click will refuse
                    // to continue on the file tab, and the syntax message is shown in the
                    // PatchValidate label.
                    if (!readPatch(stream))
                    {
                        psf = null;
                        this.PatchValidate.Text = DataContext.Current.TranslationKeys.fenladex_invalid_syntax;
                    }
                }
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex);
            }
        }

        private bool readPatch(TextReader stream)
        {
            Trace.Assert(stream != null);

            try
            {
                XmlSerializer ser = new XmlSerializer(typeof(PatchSaveFormat));

                XmlTextReader xre = new XmlTextReader(stream);
                xre.WhitespaceHandling = WhitespaceHandling.None;
                // With no resolver set, the reader does not fetch external DTDs or entities that
                // the document refers to.
                xre.XmlResolver = null;

                // CanDeserialize checks whether the reader is on a root element the serializer
                // recognises as PatchSaveFormat. Any other root returns false and leaves psf
                // unchanged.
                if (ser.CanDeserialize(xre))
                {
                    // psf is a field so that button1_Click can use it later. On the file tab that
                    // is the result of the last file read, or null when that read failed.
                    psf = (PatchSaveFormat)ser.Deserialize(xre);

                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (XmlException)
            {
                // Malformed XML counts as an ordinary invalid patch and returns false without
                // going to the unexpected-exception handler.
                return false;
            }
            catch (Exception ex)
            {
                // Any other failure is reported through the shared handler and then falls through
                // to return false.
                UtilityBase.Current.HandleUnexpectedException(ex);
            }

            return false;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            Stream stream = null;
            // SelectedItem is null when the combo box is empty or nothing is selected, so the
            // method stops with a message.
            FenladexApplicationsVEntity selectedEntity = (FenladexApplicationsVEntity)this.applicationToComboBox.SelectedItem;
            if (null == selectedEntity)
                {
                    UtilityBase.Current.HandleUnexpectedException(
                        new Exception(Translations.Current.fenladex_select_application));
                    return;
                }

            // Index 1 is tabPage2, the typed-text tab. On the file tab, psf comes from the last
            // read in FileSelection_Click.
            if (this.TabGroup.SelectedIndex == 1)
            {
                if (this.manuallyTypedPatch.Text.Length > 0)
                {
                    // The typed text is encoded to UTF-8 bytes and read back through a
                    // StreamReader, so readPatch takes the same TextReader path as for a file.
                    byte[] buffer = Encoding.UTF8.GetBytes(this.manuallyTypedPatch.Text);
                        stream = new MemoryStream(buffer);

                        StreamReader sr = new StreamReader(stream);

                        if (!readPatch(sr))
                        {
                            UtilityBase.Current.HandleUnexpectedException(new Exception(Translations.Current.fenladex_invalid_patch_file_syntax));
                            return;
                        }
                    }
                else
                    {
                    UtilityBase.Current.HandleUnexpectedException(new Exception(Translations.Current.fenladex_select_software_patch));
                    return;
                }
            }
            // Reached on the file tab when no file has been read successfully.
            if (null == psf)
            {
                UtilityBase.Current.HandleUnexpectedException(new Exception(Translations.Current.fenladex_select_software_patch));
                return;
            }
            PatchLoader pl = new PatchLoader(selectedEntity, psf);
            pl.Load();

            // The change list window is given the loader only after Load has run on it.
            PatchChangeListWindow pcl = new PatchChangeListWindow(pl);
            // This window is hidden while the change list is shown modally, and it is closed once
            // that dialog returns, whatever its result.
            Hide();
            bool? result = pcl.ShowDialog();

            Close();
        }
        #region control declaration

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit dispose. The base call runs in
            // both cases.
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.TabGroup = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.PatchValidate = new System.Windows.Forms.Label();
            this.FileSelection = new System.Windows.Forms.Button();
            this.fileLocationLabel = new System.Windows.Forms.Label();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.manuallyTypedPatch = new System.Windows.Forms.TextBox();
            this.targetSelectionLabel = new System.Windows.Forms.Label();
            this.applicationToComboBox = new System.Windows.Forms.ComboBox();
            this.ApplyPatch = new System.Windows.Forms.Button();
            this.TabGroup.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.SuspendLayout();
            // 
            // TabGroup
            // 
            this.TabGroup.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.TabGroup.Controls.Add(this.tabPage1);
            this.TabGroup.Controls.Add(this.tabPage2);
            this.TabGroup.Location = new System.Drawing.Point(10, 29);
            this.TabGroup.Name = "TabGroup";
            this.TabGroup.SelectedIndex = 0;
            this.TabGroup.Size = new System.Drawing.Size(468, 98);
            this.TabGroup.TabIndex = 8;
            // 
            // tabPage1
            // 
            this.tabPage1.AccessibleName = "tabPage1";
            this.tabPage1.Controls.Add(this.PatchValidate);
            this.tabPage1.Controls.Add(this.FileSelection);
            this.tabPage1.Controls.Add(this.fileLocationLabel);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(460, 72);
            this.tabPage1.TabIndex = 4;
            this.tabPage1.Text = "fenladex_uploadfile";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // PatchValidate
            // 
            this.PatchValidate.AutoSize = true;
            this.PatchValidate.Location = new System.Drawing.Point(17, 47);
            this.PatchValidate.Name = "PatchValidate";
            this.PatchValidate.Size = new System.Drawing.Size(0, 13);
            this.PatchValidate.TabIndex = 19;
            // 
            // FileSelection
            // 
            this.FileSelection.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.FileSelection.Location = new System.Drawing.Point(374, 12);
            this.FileSelection.Name = "FileSelection";
            this.FileSelection.Size = new System.Drawing.Size(80, 27);
            this.FileSelection.TabIndex = 13;
            this.FileSelection.Text = "...";
            this.FileSelection.UseVisualStyleBackColor = true;
            this.FileSelection.Click += new System.EventHandler(this.FileSelection_Click);
            // 
            // fileLocationLabel
            // 
            this.fileLocationLabel.AutoSize = true;
            this.fileLocationLabel.Location = new System.Drawing.Point(6, 17);
            this.fileLocationLabel.Name = "fileLocationLabel";
            this.fileLocationLabel.Size = new System.Drawing.Size(71, 13);
            this.fileLocationLabel.TabIndex = 18;
            this.fileLocationLabel.Text = "fenladex_location";
            this.fileLocationLabel.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // tabPage2
            // 
            this.tabPage2.AccessibleName = "tabPage2";
            this.tabPage2.Controls.Add(this.manuallyTypedPatch);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(460, 72);
            this.tabPage2.TabIndex = 5;
            this.tabPage2.Text = "fenladex_free_text_type";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // manuallyTypedPatch
            // 
            this.manuallyTypedPatch.AccessibleName = "patch_toforload";
            this.manuallyTypedPatch.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.manuallyTypedPatch.Location = new System.Drawing.Point(3, 4);
            this.manuallyTypedPatch.Multiline = true;
            this.manuallyTypedPatch.Name = "patch_toforload";
            this.manuallyTypedPatch.ScrollBars = ScrollBars.Vertical;
            this.manuallyTypedPatch.Size = new System.Drawing.Size(449, 63);
            this.manuallyTypedPatch.TabIndex = 10;
            // 
            // targetSelectionLabel
            // 
            this.targetSelectionLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            this.targetSelectionLabel.Location = new System.Drawing.Point(12, 9);
            this.targetSelectionLabel.Name = "targetSelectionLabel";
            this.targetSelectionLabel.Size = new System.Drawing.Size(462, 17);
            this.targetSelectionLabel.TabIndex = 6;
            this.targetSelectionLabel.Text = "fenladex_load_patchfile";
            this.targetSelectionLabel.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // applicationToComboBox
            // 
            this.applicationToComboBox.AccessibleName = "application";
            this.applicationToComboBox.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.applicationToComboBox.FormattingEnabled = true;
            this.applicationToComboBox.Location = new System.Drawing.Point(350, 5);
            this.applicationToComboBox.Name = "application";
            this.applicationToComboBox.Size = new System.Drawing.Size(128, 21);
            this.applicationToComboBox.TabIndex = 7;
            // 
            // ApplyPatch
            // 
            this.ApplyPatch.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.ApplyPatch.AutoSize = true;
            this.ApplyPatch.Location = new System.Drawing.Point(288, 132);
            this.ApplyPatch.Name = "ApplyPatch";
            this.ApplyPatch.Size = new System.Drawing.Size(190, 29);
            this.ApplyPatch.TabIndex = 9;
            this.ApplyPatch.Text = "(Verder)";
            this.ApplyPatch.UseVisualStyleBackColor = true;
            this.ApplyPatch.Click += new System.EventHandler(this.button1_Click);
            // 
            // PatchLoaderWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(489, 167);
            this.Controls.Add(this.ApplyPatch);
            this.Controls.Add(this.applicationToComboBox);
            this.Controls.Add(this.targetSelectionLabel);
            this.Controls.Add(this.TabGroup);
            this.Name = "Software Patch Inlezen";
            this.Text = "Software Patch Inlezen";
            this.TabGroup.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.ComboBox applicationToComboBox;
        /// <summary>
        /// The order in which InitializeComponent adds the tabs fixes the indices that
        /// button1_Click checks: 0 is the file page and 1 is the typed-text page.
        /// </summary>
        private System.Windows.Forms.TabControl TabGroup;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.Button FileSelection;
        private System.Windows.Forms.Label fileLocationLabel;
        private System.Windows.Forms.Label PatchValidate;
        private System.Windows.Forms.TextBox manuallyTypedPatch;
        private System.Windows.Forms.Label targetSelectionLabel;
        private System.Windows.Forms.Button ApplyPatch;
        #endregion
    }
}
