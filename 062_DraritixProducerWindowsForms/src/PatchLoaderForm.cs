using System;
using System.Windows.Forms;
using System.Xml;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Properties;

namespace Draritix.Producer.Windows.Forms;

public class PatchLoaderForm : AdvancedForm
{
    private PatchSaveFormat patch = null;
    private PatchSaveFormat filePatch = null;
    private const string ProgramRight = "fenladex_studio_apply_patch";

    private System.ComponentModel.IContainer components = null;
    private AdvancedTabControl TabGroup;
    private TabPage fileTabPage;
    private TabPage freeTextTabPage;
    private Button FileSelection;
    private AdvancedLabel fileLocationLabel;
    private AdvancedLabel PatchValidate;
    private AdvancedTextBox manuallyTypedPatch;
    private AdvancedLabel targetSelectionLabel;
    private ComboBox applicationToComboBox;
    private Button ApplyPatch;

    public PatchLoaderForm(
        GlobalState     parentOwner,
        ExecutionOptions    executionOptions)
        : base(parentOwner, executionOptions)
    {
        UtilityBase.Current.CheckFormFunctionAccess(owner, executionOptions, ProgramRight, false);

        InitializeComponent();
        
        Icon = WindowsUIHelper.ConvertImageToIcon(owner, executionOptions, Resources.patch_32, "patch_32");
        
        Text = GenericUIHelper.FormatWindowTitle(owner, executionOptions, DataContext.Current.Translations.fenladex_studio_apply_patch);

        LoadTranslations();

        applicationToComboBox.DisplayMember = "NK";

        var ivf = DataContext.Current.FenladexApplicationsVFactory;

        var q = new QueryObject();
        q.AddSort(owner, executionOptions, ivf.EntityFields.GetNaturalKeyFields(owner, executionOptions)[0], SortDirection.Ascending);

        var lorvarenApplicationList = ivf.FetchMulti(owner, executionOptions, q, false, 0, true);

        foreach (FenladexApplicationsVEntity entity in lorvarenApplicationList.FetchedRows)
        {
            applicationToComboBox.Items.Add(entity);
        }

        if (applicationToComboBox.Items.Count > 0)
        {
            applicationToComboBox.SelectedIndex = 0;
        }
    }

    public void LoadTranslations()
    {
        ControlExtensions.SetText(owner, executionOptions, fileTabPage, DataContext.Current.Translations.fenladex_uploadfile);
        ControlExtensions.SetText(owner, executionOptions, freeTextTabPage, DataContext.Current.Translations.fenladex_edit_patch);

        ControlExtensions.SetText(owner, executionOptions, fileLocationLabel, DataContext.Current.Translations.fenladex_location);
        ControlExtensions.SetText(owner, executionOptions, FileSelection, DataContext.Current.Translations.fenladex_select_flag);
        ControlExtensions.SetText(owner, executionOptions, ApplyPatch, DataContext.Current.Translations.fenladex_continue_processing);
        ControlExtensions.SetText(owner, executionOptions, targetSelectionLabel, DataContext.Current.Translations.fenladex_application);

        manuallyTypedPatch.SetName(DataContext.Current.Translations.fenladex_edit_patch);
        applicationToComboBox.SetName(DataContext.Current.Translations.fenladex_application);
    }

    private void FileSelection_Click(object sender, EventArgs e)
    {
        try
        {
            // Show select dialog.
            using (OpenFileDialog od = new OpenFileDialog())
            {
                od.Filter = DataContext.Current.Translations.fenladex_patch_file_format;
                if (od.ShowDialog() == DialogResult.OK)
                {
                    Exception caughtException = null;
                    long? length = null;
                    filePatch = null;

                    try
                    {
                        using (System.IO.StreamReader fs = new System.IO.StreamReader(od.FileName, Draritix.Basics.EncodingUtility.Utf8NoBom, true))
                        {
                            if (!ReadPatchFile(fs))
                            {
                                PatchValidate.Text =
                                    DataContext.Current.Translations.fenladex_invalid_syntax;
                            }

                            filePatch = this.patch;

                            length = fs.BaseStream.Length;
                        }
                    }
                    catch (Exception ex)
                    {
                        caughtException = ex;

                        throw;
                    }
                    finally
                    {
                        Draritix.Basics.ManagedFilesUtility.RegisterFileAction(
                            owner,
                            executionOptions,
                            ManagedFileStoreAction.Read,
                            ManagedFileTypes.InputAsynchronous,
                            "itgenplw004",
                            od.FileName,
                            length,
                            null,
                            false,
                            caughtException
                        );
                    }

                }
            }

        }
        catch (Exception exception)
        {
            ApplicationErrorHelper.HandleUnexpectedException(
                owner,
                executionOptions,
                null,
                exception
                );
        }
    }

    private bool ReadPatchFile(System.IO.TextReader stream)
    {
        System.Diagnostics.Trace.Assert(stream != null, "stream cannot be null!");

        this.patch = null;

        try
        {
            var xmlSerializer = Basics.XmlSerializerUtility.GetSerializer(typeof(PatchSaveFormat));

            XmlTextReader rd = new XmlTextReader(stream);
            rd.WhitespaceHandling = WhitespaceHandling.All;
            rd.DtdProcessing = DtdProcessing.Prohibit;

            if (xmlSerializer.CanDeserialize(rd))
            {
                this.patch = xmlSerializer.Deserialize(rd) as PatchSaveFormat;

                return true;
            }

            return false;
        }
        catch (System.Xml.XmlException)
        {
            return false;
        }
        catch (Exception exception)
        {
            ApplicationErrorHelper.HandleUnexpectedException(
                owner,
                executionOptions,
                null,
                exception
                );
        }

        return false;
    }

    private void ApplyPatch_Click(object sender, EventArgs e)
    {
        try
        {
            // Determine application.
            FenladexApplicationsVEntity applicationEntity = applicationToComboBox.SelectedItem as FenladexApplicationsVEntity;

            if (applicationEntity == null)
            {
                ApplicationErrorHelper.HandleUnexpectedException(
                    owner,
                    executionOptions,
                null,
                    new ValidationException(
                        owner,
                        executionOptions,
                        "itgenplw001",
                        DataContext.Current.Translations.fenladex_no_patch_target_was_selected
                    )
                );

                return;
            }

            PatchLoader patchLoader;

            // Determine selected patch = the open one or free text?
            if (TabGroup.SelectedIndex == 1)
            {
                if (manuallyTypedPatch.Text.Length > 0)
                {
                    var fs = new System.IO.StreamReader(new System.IO.MemoryStream(Draritix.Basics.EncodingUtility.Utf8NoBom.GetBytes(manuallyTypedPatch.Text)));

                    if (!ReadPatchFile(fs))
                    {
                        ApplicationErrorHelper.HandleUnexpectedException(
                            owner,
                            executionOptions,
                null,
                            new Basics.ValidationException(
                                owner,
                                executionOptions,
                                "itgenplw002",
                                DataContext.Current.Translations.fenladex_manually_typed_content_was_not_valid_patch_xml
                            )
                        );

                        return;
                    }
                }
                else
                {
                    this.patch = null;
                }
            }
            else
            {
                this.patch = filePatch;
            }

            if (this.patch == null)
            {
                ApplicationErrorHelper.HandleUnexpectedException(
                    owner,
                    executionOptions,
                null,
                    new Basics.ValidationException(
                        owner,
                        executionOptions,
                        "itgenplw003",
                        DataContext.Current.Translations.fenladex_no_patch_content_was_entered
                    )
                );

                return;
            }

            patchLoader = new PatchLoader(applicationEntity, this.patch);

            // Create change list and provide means to select changes to apply.
            patchLoader.Load(owner, executionOptions);

            PatchChangeListWindow form = new PatchChangeListWindow(owner, executionOptions, patchLoader);
            this.Hide();
            form.ShowDialog();
            this.Close();
        }
        catch (Exception exception)
        {
            ApplicationErrorHelper.HandleUnexpectedException(
                owner,
                executionOptions,
                null,
                exception
                );
        }
    }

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
        this.TabGroup = new AdvancedTabControl();
        this.fileTabPage = new TabPage();
        this.PatchValidate = new AdvancedLabel();
        this.FileSelection = new Button();
        this.fileLocationLabel = new AdvancedLabel();
        this.freeTextTabPage = new TabPage();
        this.manuallyTypedPatch = new AdvancedTextBox();
        this.targetSelectionLabel = new AdvancedLabel();
        this.applicationToComboBox = new ComboBox();
        this.ApplyPatch = new Button();
        this.TabGroup.SuspendLayout();
        this.fileTabPage.SuspendLayout();
        this.freeTextTabPage.SuspendLayout();
        this.SuspendLayout();
        //
        // TabGroup
        //
        this.TabGroup.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
        this.TabGroup.Controls.Add(this.fileTabPage);
        this.TabGroup.Controls.Add(this.freeTextTabPage);
        this.TabGroup.Location = new System.Drawing.Point(13, 13);
        this.TabGroup.Name = "TabGroup";
        this.TabGroup.SelectedIndex = 0;
        this.TabGroup.Size = new System.Drawing.Size(397, 357);
        this.TabGroup.TabIndex = 0;
        //
        // fileTabPage
        //
        this.fileTabPage.Controls.Add(this.PatchValidate);
        this.fileTabPage.Controls.Add(this.FileSelection);
        this.fileTabPage.Controls.Add(this.fileLocationLabel);
        this.fileTabPage.Location = new System.Drawing.Point(4, 22);
        this.fileTabPage.Name = "fileTabPage";
        this.fileTabPage.Padding = new Padding(3);
        this.fileTabPage.Size = new System.Drawing.Size(389, 331);
        this.fileTabPage.TabIndex = 0;
        this.fileTabPage.Text = "{res:fenladex_upload_file}";
        this.fileTabPage.UseVisualStyleBackColor = true;
        //
        // PatchValidate
        //
        this.PatchValidate.AutoSize = true;
        this.PatchValidate.Location = new System.Drawing.Point(89, 38);
        this.PatchValidate.Name = "PatchValidate";
        this.PatchValidate.Size = new System.Drawing.Size(0, 13);
        this.PatchValidate.TabIndex = 2;
        //
        // FileSelection
        //
        this.FileSelection.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
        this.FileSelection.Location = new System.Drawing.Point(208, 11);
        this.FileSelection.Name = "FileSelection";
        this.FileSelection.Size = new System.Drawing.Size(75, 23);
        this.FileSelection.TabIndex = 1;
        this.FileSelection.Text = "Browse";
        this.FileSelection.UseVisualStyleBackColor = true;
        this.FileSelection.Click += new EventHandler(this.FileSelection_Click);
        //
        // fileLocationLabel
        //
        this.fileLocationLabel.AutoSize = true;
        this.fileLocationLabel.Location = new System.Drawing.Point(89, 16);
        this.fileLocationLabel.Name = "fileLocationLabel";
        this.fileLocationLabel.Size = new System.Drawing.Size(78, 13);
        this.fileLocationLabel.TabIndex = 0;
        this.fileLocationLabel.Text = "- File location: -";
        this.fileLocationLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
        //
        // freeTextTabPage
        //
        this.freeTextTabPage.Controls.Add(this.manuallyTypedPatch);
        this.freeTextTabPage.Location = new System.Drawing.Point(4, 22);
        this.freeTextTabPage.Name = "freeTextTabPage";
        this.freeTextTabPage.Padding = new Padding(3);
        this.freeTextTabPage.Size = new System.Drawing.Size(389, 331);
        this.freeTextTabPage.TabIndex = 1;
        this.freeTextTabPage.Text = "{res:fenladex_edit_patch}";
        this.freeTextTabPage.UseVisualStyleBackColor = true;
        //
        // manuallyTypedPatch
        //
        this.manuallyTypedPatch.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
        this.manuallyTypedPatch.Location = new System.Drawing.Point(-4, 0);
        this.manuallyTypedPatch.Multiline = true;
        this.manuallyTypedPatch.Name = "manuallyTypedPatch";
        this.manuallyTypedPatch.ScrollBars = ScrollBars.Vertical;
        this.manuallyTypedPatch.Size = new System.Drawing.Size(397, 335);
        this.manuallyTypedPatch.TabIndex = 0;
        //
        // targetSelectionLabel
        //
        this.targetSelectionLabel.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
            | AnchorStyles.Right)));
        this.targetSelectionLabel.Location = new System.Drawing.Point(14, 387);
        this.targetSelectionLabel.Name = "targetSelectionLabel";
        this.targetSelectionLabel.Size = new System.Drawing.Size(157, 13);
        this.targetSelectionLabel.TabIndex = 1;
        this.targetSelectionLabel.Text = "-Apply patch to this application:-";
        this.targetSelectionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        //
        // applicationToComboBox
        //
        this.applicationToComboBox.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
        this.applicationToComboBox.FormattingEnabled = true;
        this.applicationToComboBox.Location = new System.Drawing.Point(178, 384);
        this.applicationToComboBox.Name = "applicationToComboBox";
        this.applicationToComboBox.Size = new System.Drawing.Size(232, 21);
        this.applicationToComboBox.TabIndex = 2;
        //
        // ApplyPatch
        //
        this.ApplyPatch.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
        this.ApplyPatch.AutoSize = true;
        this.ApplyPatch.Location = new System.Drawing.Point(305, 421);
        this.ApplyPatch.Name = "ApplyPatch";
        this.ApplyPatch.Size = new System.Drawing.Size(105, 23);
        this.ApplyPatch.TabIndex = 3;
        this.ApplyPatch.Text = "- Continue -";
        this.ApplyPatch.UseVisualStyleBackColor = true;
        this.ApplyPatch.Click += new EventHandler(this.ApplyPatch_Click);
        //
        // PatchLoaderWindow
        //
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(415, 456);
        this.Controls.Add(this.ApplyPatch);
        this.Controls.Add(this.applicationToComboBox);
        this.Controls.Add(this.targetSelectionLabel);
        this.Controls.Add(this.TabGroup);
        this.Name = "PatchLoaderWindow";
        this.Text = "PatchLoaderWindow";
        this.TabGroup.ResumeLayout(false);
        this.fileTabPage.ResumeLayout(false);
        this.fileTabPage.PerformLayout();
        this.freeTextTabPage.ResumeLayout(false);
        this.freeTextTabPage.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
