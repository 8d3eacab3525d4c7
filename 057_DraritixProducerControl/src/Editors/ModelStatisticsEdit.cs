/*
 * A WinForms editor panel shows usage statistics for one model record. It also sets the software
 * recorded on that model beside the top-level assembly currently running. The constructor builds
 * the controls and locks the recorded-software fields for users without a specific privilege. It
 * then fills the read-only assembly fields once. The public SetDataSource must be called next: it
 * stores the settings and model, binds the model to the recorded-software fields and writes the
 * statistics labels. The update button passes the stored model and assembly info to
 * Utility.UpdateSoftwareUsed and reports one of three messages, chosen from the counts it returns.
 */
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinDataSource;

namespace Draritix.Producer.Control.Editors;

using System;
using System.Windows.Forms;

using Draritix.Basics;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;

public class ModelStatisticsEdit
    : EditorBase
{
    /// <summary>
    /// Stored by the public SetDataSource together with the model.
    /// </summary>
    private iea_database_v iea_models_v_db_settings;
    /// <summary>
    /// The model being shown; it is null until SetDataSource runs, so the update button and the
    /// private SetDataSource depend on that call happening first.
    /// </summary>
    private iea_models_v iea_models_v_item;
    /// <summary>
    /// Read once in the constructor; these are the values the update button applies to the model.
    /// </summary>
    private AssemblyInfo remote_executor_assembly;

    public ModelStatisticsEdit()
    {
        try
        {
            InitializeComponent();

            // Without the privilege, the five recorded-software text boxes take on the panel
            // background and act as labels, and the build date picker is disabled, so those values
            // are shown but cannot be edited by hand.
            if (!Utility.Current.IsUserPrivileged(
                ownerClass,
                executionOptionsClass,
                "fenladex_control_accept_different_brand"))
            {
                foreach (AdvancedTextBox advancedTextBox in new AdvancedTextBox[]
                {
                    mdl_used_software_trademarkTextBox,
                    mdl_used_software_releaseTextBox,
                    mdl_used_software_descriptionTextBox,
                    mdl_used_software_productTextBox,
                    mdl_used_software_license_codeTextBox,

                })
                {
                    advancedTextBox.EmulatesLabel = true;
                    advancedTextBox.BackColor = BackColor;
                }

                mdl_used_software_build_dateDateTimePicker.Enabled = false;
            }

            #region Ensure up-to-date software information

            // Read at construction only, so a panel kept open goes on showing the assembly
            // information from that moment.
            remote_executor_assembly = AssemblyInfo.GetTopLevelAssemblyInformation(
                ownerClass,
                executionOptionsClass);

            assembly_build_dateDateTimePicker.Enabled = false;
            // A DateTimePicker cannot hold null, so a missing build date is shown as the picker's
            // minimum date.
            assembly_build_dateDateTimePicker.Value = remote_executor_assembly.BuildDateUtc.GetValueOrDefault(DateTimePicker.MinimumDateTime);

            assembly_descriptionTextBox.Text = remote_executor_assembly.Description;
            assembly_license_codeTextBox.Text = remote_executor_assembly.LicenseCode;
            assembly_productTextBox.Text = remote_executor_assembly.Product;
            assembly_releaseTextBox.Text = remote_executor_assembly.VersionLabel;
            assembly_trademarkTextBox.Text = remote_executor_assembly.Trademark;

            updateSoftwareToCurrentVersionButton.Text = DataContext.Current.Translations.fenladex_update_software_to_current_version;
            // The button shows for non-OEM brands, or for OEM brands when the user holds the same
            // privilege that unlocks the fields above.
            updateSoftwareToCurrentVersionButton.Visible = 
                !ProductBrand.GetApplicationBrand(ownerClass, executionOptionsClass).Oem
                || Utility.Current.IsUserPrivileged(ownerClass, executionOptionsClass, "fenladex_control_accept_different_brand");

            #endregion Ensure up-to-date software information
        }
        catch (Exception error)
        {
            // Construction errors are reported and not rethrown, so the panel is still created,
            // possibly with some fields left unfilled.
            ApplicationErrorHelper.HandleUnexpectedException(
                ownerClass,
                executionOptionsClass,
                default,
                error);
        }
    }

    /// <summary>
    /// Order matters: both fields are assigned before the private overload reads the model.
    /// </summary>
    public void SetDataSource(
        GlobalState owner,
        ExecutionOptions executionOptions,
        iea_database_v settings,
        iea_models_v model)
    {
        try
        {
            iea_models_v_db_settings = settings;
            iea_models_v_item = model;

            SetDataSource(owner, executionOptions);
        }
        catch (Exception error)
        {
            ApplicationErrorHelper.HandleUnexpectedException(
                owner,
                executionOptions,
                default,
                error);
        }
    }

    #region Reuse and other Boilerplate

    /// <summary>
    /// Assigning the model to the binding source pushes its mdl_used_software_* properties into the
    /// bound controls. Every date is formatted with "G", the current culture's short date plus long
    /// time.
    /// </summary>
    private void SetDataSource(
        GlobalState ownerClass,
        ExecutionOptions executionOptionsClass)
    {
        try
        {
            mdlBindingSource.DataSource = iea_models_v_item;

            // A null date takes the translated "never" text instead of a formatted one.
            if (!iea_models_v_item.mdl_date_last_downloaded.HasValue)
            {
                lastDownloadedLabel.Text = DataContext.Current.Translations.fenladex_last_downloaded_facts_never;
            }
            else
            {
                lastDownloadedLabel.Text =
                    StringifyFormat.FormatSafe(
                        DataContext.Current.Translations.fenladex_last_downloaded_facts_on_format,
                        iea_models_v_item.mdl_date_last_downloaded.Value.ToString("G")
                    );
            }

            if (!iea_models_v_item.mdl_date_last_uploaded.HasValue)
            {
                lastUploadedLabel.Text = DataContext.Current.Translations.fenladex_last_uploaded_facts_never;
            }
            else
            {
                lastUploadedLabel.Text =
                    StringifyFormat.FormatSafe(
                        DataContext.Current.Translations.fenladex_last_uploaded_facts_on_format,
                        iea_models_v_item.mdl_date_last_uploaded.Value.ToString("G")
                    );
            }

            // The last-opened line is always formatted, and a missing date becomes an empty
            // string, so the text appears with a blank date slot.
            lastOpenedLabel.Text =
                StringifyFormat.FormatSafe(
                    DataContext.Current.Translations.fenladex_last_opened_format,
                    iea_models_v_item.mdl_last_opened_by,
                    iea_models_v_item.mdl_last_opened_on,
                    iea_models_v_item.mdl_date_last_opened.HasValue ? iea_models_v_item.mdl_date_last_opened.Value.ToString("G") : string.Empty
                )
                ;

            // The branch depends on the updater name, not the date. The date is then read with
            // .Value, so a name without a date throws; the catch below handles it, and this label
            // and the connection label are left unchanged.
            if (string.IsNullOrEmpty(iea_models_v_item.mdl_last_updated_by))
            {
                lastUpdatedLabel.Text = DataContext.Current.Translations.fenladex_last_updated_never;
            }
            else
            {
                lastUpdatedLabel.Text =
                    StringifyFormat.FormatSafe(
                        DataContext.Current.Translations.fenladex_last_updated_format,
                        iea_models_v_item.mdl_last_updated_by,
                        iea_models_v_item.mdl_last_updated_on,
                        iea_models_v_item.mdl_date_last_updated.Value.ToString("G")
                    );
            }

            // The text is the caption, then the separator, then a space, then either the name or
            // the translated "none". With a caption "Last connection" and separator ":", the
            // result is "Last connection: none".
            if (string.IsNullOrEmpty(iea_models_v_item.mdl_last_connection_name))
            {
                lastConnectionNameLabel.Text = DataContext.Current.Translations.fenladex_last_connection_name+DataContext.Current.Translations.fenladex_colon_as_separator+" "+DataContext.Current.Translations.fenladex_none;
            }
            else
            {
                lastConnectionNameLabel.Text = DataContext.Current.Translations.fenladex_last_connection_name+DataContext.Current.Translations.fenladex_colon_as_separator+" "+iea_models_v_item.mdl_last_connection_name;
            }
        }
        catch (Exception error)
        {
            // Display errors are reported rather than rethrown, and only the labels written before
            // the failure are updated.
            ApplicationErrorHelper.HandleUnexpectedException(
                ownerClass,
                executionOptionsClass,
                default,
                error);
        }
    }

    #endregion

    private void tableLayoutPanel1_Paint(object sender, PaintEventArgs e)
    {
    }

    /// <summary>
    /// Click handler of the update button. It returns counts of updated and identical entries
    /// through out parameters, and these counts decide which message is shown.
    /// </summary>
    private void UpdateToCurrentSoftware(object? sender, EventArgs e)
    {
        try
        {
            int updateCount;
            int identicalCount;

            Utility.UpdateSoftwareUsed(
                ownerClass,
                executionOptionsClass,
                iea_models_v_item,
                remote_executor_assembly,
                out updateCount,
                out identicalCount);

            // The identical count is tested first, so 001 wins when both counts are positive.
            // Message 005 appears only when both counts are zero or less.
            if (identicalCount > 0)
            {
                GenericUIHelper.ReportMessage(
                    ownerClass,
                    executionOptionsClass,
                    default,
                    DataContext.Current.Translations.fenladex_control_mse_001_msg,
                    null,
                    null,
                    messageCode: "itgenmse001");
            }
            else if (updateCount > 0)
            {
                GenericUIHelper.ReportMessage(
                    ownerClass,
                    executionOptionsClass,
                    default,
                    DataContext.Current.Translations.fenladex_control_mse_004_msg,
                    null,
                    null,
                    messageCode: "itgenmse004");
            }
            else
            {
                GenericUIHelper.ReportMessage(
                    ownerClass,
                    executionOptionsClass,
                    default,
                    DataContext.Current.Translations.fenladex_control_mse_005_msg,
                    null,
                    null,
                    messageCode: "itgenmse005");
            }
        }
        catch
        {
            // Any failure, in the update or in reporting, is replaced by a ValidationException
            // with code itgenmse002; the original exception is not passed on.
            throw new ValidationException(
                ownerClass,
                executionOptionsClass,
                "itgenmse002",
                DataContext.Current.Translations.fenladex_mse002_user_message);
        }
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// The designer layout is a three-column table: 200 px labels, a stretching value column, and
    /// 29 px info buttons. Statistics fill rows 0–5, recorded software rows 8–13, assembly info
    /// rows 16–21, and the button row 23. Recorded-software controls bind two-way with
    /// OnPropertyChanged, so edits reach the model as they are typed.
    /// </summary>
    private void InitializeComponent()
    {
            Draritix.Producer.Windows.Forms.AdvancedLabel mdl_used_software_trademarkLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            Draritix.Producer.Windows.Forms.AdvancedLabel mdl_used_software_releaseLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            Draritix.Producer.Windows.Forms.AdvancedLabel mdl_used_software_descriptionLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            Draritix.Producer.Windows.Forms.AdvancedLabel mdl_used_software_productLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            Draritix.Producer.Windows.Forms.AdvancedLabel mdl_used_software_build_dateLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            Draritix.Producer.Windows.Forms.AdvancedLabel mdl_used_software_license_codeLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            this.assembly_trademarkLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            this.assembly_releaseLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            this.assembly_descriptionLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            this.assembly_productLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            this.assembly_build_dateLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            this.assembly_license_codeLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            this.mdlBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.statisticsLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            this.lastDownloadedLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            this.lastUploadedLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            this.lastOpenedLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            this.lastUpdatedLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.mdl_used_software_trademarkTextBox = new Draritix.Producer.Windows.Forms.AdvancedTextBox();
            this.mdl_used_software_releaseTextBox = new Draritix.Producer.Windows.Forms.AdvancedTextBox();
            this.mdl_used_software_descriptionTextBox = new Draritix.Producer.Windows.Forms.AdvancedTextBox();
            this.mdl_used_software_productTextBox = new Draritix.Producer.Windows.Forms.AdvancedTextBox();
            this.mdl_used_software_build_dateDateTimePicker = new System.Windows.Forms.DateTimePicker();
            this.mdl_used_software_license_codeTextBox = new Draritix.Producer.Windows.Forms.AdvancedTextBox();
            this.assembly_trademarkTextBox = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            this.assembly_releaseTextBox = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            this.assembly_descriptionTextBox = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            this.assembly_productTextBox = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            this.assembly_build_dateDateTimePicker = new System.Windows.Forms.DateTimePicker();
            this.assembly_license_codeTextBox = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            this.lastConnectionNameLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            this.softwareUsedLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            this.assemblyUsedLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            this.mdl_used_software_trademarkInformationButton = new Draritix.Producer.Windows.Forms.InformationButton();
            this.mdl_used_software_releaseInformationButton = new Draritix.Producer.Windows.Forms.InformationButton();
            this.mdl_used_software_descriptionInformationButton = new Draritix.Producer.Windows.Forms.InformationButton();
            this.mdl_used_software_productInformationButton = new Draritix.Producer.Windows.Forms.InformationButton();
            this.mdl_used_software_build_dateInformationButton = new Draritix.Producer.Windows.Forms.InformationButton();
            this.mdl_used_software_license_codeInformationButton = new Draritix.Producer.Windows.Forms.InformationButton();
            this.updateSoftwareToCurrentVersionButton = new System.Windows.Forms.Button();

            ((System.ComponentModel.ISupportInitialize)(this.mdlBindingSource)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // mdl_used_software_trademarkLabel
            // 
            mdl_used_software_trademarkLabel.AutoSize = true;
            mdl_used_software_trademarkLabel.Location = new System.Drawing.Point(4, 171);
            mdl_used_software_trademarkLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            mdl_used_software_trademarkLabel.Name = "mdl_used_software_trademarkLabel";
            mdl_used_software_trademarkLabel.Size = new System.Drawing.Size(187, 32);
            mdl_used_software_trademarkLabel.TabIndex = 7;
            mdl_used_software_trademarkLabel.Text = "{res:fenladex_mdl_used_software_trademark}";
            // 
            // mdl_used_software_releaseLabel
            // 
            mdl_used_software_releaseLabel.AutoSize = true;
            mdl_used_software_releaseLabel.Location = new System.Drawing.Point(4, 204);
            mdl_used_software_releaseLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            mdl_used_software_releaseLabel.Name = "mdl_used_software_releaseLabel";
            mdl_used_software_releaseLabel.Size = new System.Drawing.Size(187, 32);
            mdl_used_software_releaseLabel.TabIndex = 9;
            mdl_used_software_releaseLabel.Text = "{res:fenladex_mdl_used_software_release}";
            // 
            // mdl_used_software_descriptionLabel
            // 
            mdl_used_software_descriptionLabel.AutoSize = true;
            mdl_used_software_descriptionLabel.Location = new System.Drawing.Point(4, 237);
            mdl_used_software_descriptionLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            mdl_used_software_descriptionLabel.Name = "mdl_used_software_descriptionLabel";
            mdl_used_software_descriptionLabel.Size = new System.Drawing.Size(187, 32);
            mdl_used_software_descriptionLabel.TabIndex = 11;
            mdl_used_software_descriptionLabel.Text = "{res:fenladex_mdl_used_software_description}";
            // 
            // mdl_used_software_productLabel
            // 
            mdl_used_software_productLabel.AutoSize = true;
            mdl_used_software_productLabel.Location = new System.Drawing.Point(4, 270);
            mdl_used_software_productLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            mdl_used_software_productLabel.Name = "mdl_used_software_productLabel";
            mdl_used_software_productLabel.Size = new System.Drawing.Size(187, 32);
            mdl_used_software_productLabel.TabIndex = 13;
            mdl_used_software_productLabel.Text = "{res:fenladex_mdl_used_software_product}";
            // 
            // mdl_used_software_build_dateLabel
            // 
            mdl_used_software_build_dateLabel.AutoSize = true;
            mdl_used_software_build_dateLabel.Location = new System.Drawing.Point(4, 303);
            mdl_used_software_build_dateLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            mdl_used_software_build_dateLabel.Name = "mdl_used_software_build_dateLabel";
            mdl_used_software_build_dateLabel.Size = new System.Drawing.Size(187, 32);
            mdl_used_software_build_dateLabel.TabIndex = 15;
            mdl_used_software_build_dateLabel.Text = "{res:fenladex_mdl_used_software_build_date}";
            // 
            // mdl_used_software_license_codeLabel
            // 
            mdl_used_software_license_codeLabel.AutoSize = true;
            mdl_used_software_license_codeLabel.Location = new System.Drawing.Point(4, 336);
            mdl_used_software_license_codeLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            mdl_used_software_license_codeLabel.Name = "mdl_used_software_license_codeLabel";
            mdl_used_software_license_codeLabel.Size = new System.Drawing.Size(187, 32);
            mdl_used_software_license_codeLabel.TabIndex = 17;
            mdl_used_software_license_codeLabel.Text = "{res:fenladex_mdl_used_software_license_code}";
            // 
            // assembly_trademarkLabel
            // 
            this.assembly_trademarkLabel.AutoSize = true;
            this.assembly_trademarkLabel.Location = new System.Drawing.Point(4, 387);
            this.assembly_trademarkLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.assembly_trademarkLabel.Name = "assembly_trademarkLabel";
            this.assembly_trademarkLabel.Size = new System.Drawing.Size(192, 32);
            this.assembly_trademarkLabel.TabIndex = 7;
            this.assembly_trademarkLabel.Text = "{res:fenladex_assembly_used_software_trademark}";
            // 
            // assembly_releaseLabel
            // 
            this.assembly_releaseLabel.AutoSize = true;
            this.assembly_releaseLabel.Location = new System.Drawing.Point(4, 446);
            this.assembly_releaseLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.assembly_releaseLabel.Name = "assembly_releaseLabel";
            this.assembly_releaseLabel.Size = new System.Drawing.Size(192, 32);
            this.assembly_releaseLabel.TabIndex = 9;
            this.assembly_releaseLabel.Text = "{res:fenladex_assembly_used_software_release}";
            // 
            // assembly_descriptionLabel
            // 
            this.assembly_descriptionLabel.AutoSize = true;
            this.assembly_descriptionLabel.Location = new System.Drawing.Point(4, 505);
            this.assembly_descriptionLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.assembly_descriptionLabel.Name = "assembly_descriptionLabel";
            this.assembly_descriptionLabel.Size = new System.Drawing.Size(192, 32);
            this.assembly_descriptionLabel.TabIndex = 11;
            this.assembly_descriptionLabel.Text = "{res:fenladex_assembly_used_software_description}";
            // 
            // assembly_productLabel
            // 
            this.assembly_productLabel.AutoSize = true;
            this.assembly_productLabel.Location = new System.Drawing.Point(4, 564);
            this.assembly_productLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.assembly_productLabel.Name = "assembly_productLabel";
            this.assembly_productLabel.Size = new System.Drawing.Size(192, 32);
            this.assembly_productLabel.TabIndex = 13;
            this.assembly_productLabel.Text = "{res:fenladex_assembly_used_software_product}";
            // 
            // assembly_build_dateLabel
            // 
            this.assembly_build_dateLabel.AutoSize = true;
            this.assembly_build_dateLabel.Location = new System.Drawing.Point(4, 623);
            this.assembly_build_dateLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.assembly_build_dateLabel.Name = "assembly_build_dateLabel";
            this.assembly_build_dateLabel.Size = new System.Drawing.Size(192, 32);
            this.assembly_build_dateLabel.TabIndex = 15;
            this.assembly_build_dateLabel.Text = "{res:fenladex_assembly_used_software_build_date}";
            // 
            // assembly_license_codeLabel
            // 
            this.assembly_license_codeLabel.AutoSize = true;
            this.assembly_license_codeLabel.Location = new System.Drawing.Point(4, 655);
            this.assembly_license_codeLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.assembly_license_codeLabel.Name = "assembly_license_codeLabel";
            this.assembly_license_codeLabel.Size = new System.Drawing.Size(192, 32);
            this.assembly_license_codeLabel.TabIndex = 17;
            this.assembly_license_codeLabel.Text = "{res:fenladex_assembly_used_software_license_code}";
            // 
            // mdlBindingSource
            // 
            this.mdlBindingSource.DataSource = typeof(iea_models_v);
            // 
            // statisticsLabel
            // 
            this.statisticsLabel.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.statisticsLabel, 3);
            this.statisticsLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.statisticsLabel.Location = new System.Drawing.Point(4, 5);
            this.statisticsLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.statisticsLabel.Name = "statisticsLabel";
            this.statisticsLabel.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.statisticsLabel.Size = new System.Drawing.Size(123, 18);
            this.statisticsLabel.TabIndex = 0;
            this.statisticsLabel.Text = "{res:fenladex_statistics}";
            // 
            // lastDownloadedLabel
            // 
            this.lastDownloadedLabel.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.lastDownloadedLabel, 3);
            this.lastDownloadedLabel.Location = new System.Drawing.Point(4, 23);
            this.lastDownloadedLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lastDownloadedLabel.Name = "lastDownloadedLabel";
            this.lastDownloadedLabel.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.lastDownloadedLabel.Size = new System.Drawing.Size(135, 21);
            this.lastDownloadedLabel.TabIndex = 1;
            this.lastDownloadedLabel.Text = "<<last downloaded>>";
            // 
            // lastUploadedLabel
            // 
            this.lastUploadedLabel.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.lastUploadedLabel, 3);
            this.lastUploadedLabel.Location = new System.Drawing.Point(4, 44);
            this.lastUploadedLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lastUploadedLabel.Name = "lastUploadedLabel";
            this.lastUploadedLabel.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.lastUploadedLabel.Size = new System.Drawing.Size(118, 21);
            this.lastUploadedLabel.TabIndex = 2;
            this.lastUploadedLabel.Text = "<<last uploaded>>";
            // 
            // lastOpenedLabel
            // 
            this.lastOpenedLabel.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.lastOpenedLabel, 3);
            this.lastOpenedLabel.Location = new System.Drawing.Point(4, 65);
            this.lastOpenedLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lastOpenedLabel.Name = "lastOpenedLabel";
            this.lastOpenedLabel.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.lastOpenedLabel.Size = new System.Drawing.Size(107, 21);
            this.lastOpenedLabel.TabIndex = 3;
            this.lastOpenedLabel.Text = "<<last opened>>";
            // 
            // lastUpdatedLabel
            // 
            this.lastUpdatedLabel.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.lastUpdatedLabel, 3);
            this.lastUpdatedLabel.Location = new System.Drawing.Point(4, 86);
            this.lastUpdatedLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lastUpdatedLabel.Name = "lastUpdatedLabel";
            this.lastUpdatedLabel.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.lastUpdatedLabel.Size = new System.Drawing.Size(110, 21);
            this.lastUpdatedLabel.TabIndex = 4;
            this.lastUpdatedLabel.Text = "<<last updated>>";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoScroll = true;
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 200F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 29F));
            this.tableLayoutPanel1.Controls.Add(this.statisticsLabel, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.lastDownloadedLabel, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.lastUploadedLabel, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.lastOpenedLabel, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.lastUpdatedLabel, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.lastConnectionNameLabel, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.softwareUsedLabel, 0, 7);
            this.tableLayoutPanel1.Controls.Add(mdl_used_software_trademarkLabel, 0, 8);
            this.tableLayoutPanel1.Controls.Add(this.mdl_used_software_trademarkTextBox, 1, 8);
            this.tableLayoutPanel1.Controls.Add(this.mdl_used_software_trademarkInformationButton, 2, 8);
            this.tableLayoutPanel1.Controls.Add(mdl_used_software_releaseLabel, 0, 9);
            this.tableLayoutPanel1.Controls.Add(this.mdl_used_software_releaseTextBox, 1, 9);
            this.tableLayoutPanel1.Controls.Add(this.mdl_used_software_releaseInformationButton, 2, 9);
            this.tableLayoutPanel1.Controls.Add(mdl_used_software_descriptionLabel, 0, 10);
            this.tableLayoutPanel1.Controls.Add(this.mdl_used_software_descriptionTextBox, 1, 10);
            this.tableLayoutPanel1.Controls.Add(this.mdl_used_software_descriptionInformationButton, 2, 10);
            this.tableLayoutPanel1.Controls.Add(mdl_used_software_productLabel, 0, 11);
            this.tableLayoutPanel1.Controls.Add(this.mdl_used_software_productTextBox, 1, 11);
            this.tableLayoutPanel1.Controls.Add(this.mdl_used_software_productInformationButton, 2, 11);
            this.tableLayoutPanel1.Controls.Add(mdl_used_software_build_dateLabel, 0, 12);
            this.tableLayoutPanel1.Controls.Add(this.mdl_used_software_build_dateDateTimePicker, 1, 12);
            this.tableLayoutPanel1.Controls.Add(this.mdl_used_software_build_dateInformationButton, 2, 12);
            this.tableLayoutPanel1.Controls.Add(mdl_used_software_license_codeLabel, 0, 13);
            this.tableLayoutPanel1.Controls.Add(this.mdl_used_software_license_codeTextBox, 1, 13);
            this.tableLayoutPanel1.Controls.Add(this.mdl_used_software_license_codeInformationButton, 2, 13);
            this.tableLayoutPanel1.Controls.Add(this.assemblyUsedLabel, 0, 15);
            this.tableLayoutPanel1.Controls.Add(this.assembly_trademarkLabel, 0, 16);
            this.tableLayoutPanel1.Controls.Add(this.assembly_trademarkTextBox, 1, 16);
            this.tableLayoutPanel1.Controls.Add(this.assembly_releaseLabel, 0, 17);
            this.tableLayoutPanel1.Controls.Add(this.assembly_releaseTextBox, 1, 17);
            this.tableLayoutPanel1.Controls.Add(this.assembly_descriptionLabel, 0, 18);
            this.tableLayoutPanel1.Controls.Add(this.assembly_descriptionTextBox, 1, 18);
            this.tableLayoutPanel1.Controls.Add(this.assembly_productLabel, 0, 19);
            this.tableLayoutPanel1.Controls.Add(this.assembly_productTextBox, 1, 19);
            this.tableLayoutPanel1.Controls.Add(this.assembly_build_dateLabel, 0, 20);
            this.tableLayoutPanel1.Controls.Add(this.assembly_build_dateDateTimePicker, 1, 20);
            this.tableLayoutPanel1.Controls.Add(this.assembly_license_codeLabel, 0, 21);
            this.tableLayoutPanel1.Controls.Add(this.assembly_license_codeTextBox, 1, 21);
            this.tableLayoutPanel1.Controls.Add(this.updateSoftwareToCurrentVersionButton, 0, 23);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(4);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.tableLayoutPanel1.RowCount = 24;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(533, 800);
            this.tableLayoutPanel1.TabIndex = 0;
            this.tableLayoutPanel1.Paint += new System.Windows.Forms.PaintEventHandler(this.tableLayoutPanel1_Paint);
            // 
            // mdl_used_software_trademarkTextBox
            // 
            this.mdl_used_software_trademarkTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.mdlBindingSource, "mdl_used_software_trademark", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.mdl_used_software_trademarkTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mdl_used_software_trademarkTextBox.Location = new System.Drawing.Point(204, 175);
            this.mdl_used_software_trademarkTextBox.Margin = new System.Windows.Forms.Padding(4);
            this.mdl_used_software_trademarkTextBox.Name = "mdl_used_software_trademarkTextBox";
            this.mdl_used_software_trademarkTextBox.Size = new System.Drawing.Size(296, 22);
            this.mdl_used_software_trademarkTextBox.TabIndex = 8;
            // 
            // mdl_used_software_releaseTextBox
            // 
            this.mdl_used_software_releaseTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.mdlBindingSource, "mdl_used_software_release", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.mdl_used_software_releaseTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mdl_used_software_releaseTextBox.Location = new System.Drawing.Point(204, 208);
            this.mdl_used_software_releaseTextBox.Margin = new System.Windows.Forms.Padding(4);
            this.mdl_used_software_releaseTextBox.Name = "mdl_used_software_releaseTextBox";
            this.mdl_used_software_releaseTextBox.Size = new System.Drawing.Size(296, 22);
            this.mdl_used_software_releaseTextBox.TabIndex = 10;
            // 
            // mdl_used_software_descriptionTextBox
            // 
            this.mdl_used_software_descriptionTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.mdlBindingSource, "mdl_used_software_description", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.mdl_used_software_descriptionTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mdl_used_software_descriptionTextBox.Location = new System.Drawing.Point(204, 241);
            this.mdl_used_software_descriptionTextBox.Margin = new System.Windows.Forms.Padding(4);
            this.mdl_used_software_descriptionTextBox.Name = "mdl_used_software_descriptionTextBox";
            this.mdl_used_software_descriptionTextBox.Size = new System.Drawing.Size(296, 22);
            this.mdl_used_software_descriptionTextBox.TabIndex = 12;
            // 
            // mdl_used_software_productTextBox
            // 
            this.mdl_used_software_productTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.mdlBindingSource, "mdl_used_software_product", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.mdl_used_software_productTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mdl_used_software_productTextBox.Location = new System.Drawing.Point(204, 274);
            this.mdl_used_software_productTextBox.Margin = new System.Windows.Forms.Padding(4);
            this.mdl_used_software_productTextBox.Name = "mdl_used_software_productTextBox";
            this.mdl_used_software_productTextBox.Size = new System.Drawing.Size(296, 22);
            this.mdl_used_software_productTextBox.TabIndex = 14;
            // 
            // mdl_used_software_build_dateDateTimePicker
            // 
            this.mdl_used_software_build_dateDateTimePicker.CustomFormat = "dd-MM-yyyy HH:mm:ss";
            this.mdl_used_software_build_dateDateTimePicker.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.mdlBindingSource, "mdl_used_software_build_date", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.mdl_used_software_build_dateDateTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.mdl_used_software_build_dateDateTimePicker.Location = new System.Drawing.Point(204, 307);
            this.mdl_used_software_build_dateDateTimePicker.Margin = new System.Windows.Forms.Padding(4);
            this.mdl_used_software_build_dateDateTimePicker.Name = "mdl_used_software_build_dateDateTimePicker";
            this.mdl_used_software_build_dateDateTimePicker.Size = new System.Drawing.Size(265, 22);
            this.mdl_used_software_build_dateDateTimePicker.TabIndex = 16;
            // 
            // mdl_used_software_license_codeTextBox
            // 
            this.mdl_used_software_license_codeTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.mdlBindingSource, "mdl_used_software_license_code", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.mdl_used_software_license_codeTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mdl_used_software_license_codeTextBox.Location = new System.Drawing.Point(204, 340);
            this.mdl_used_software_license_codeTextBox.Margin = new System.Windows.Forms.Padding(4);
            this.mdl_used_software_license_codeTextBox.Name = "mdl_used_software_license_codeTextBox";
            this.mdl_used_software_license_codeTextBox.Size = new System.Drawing.Size(296, 22);
            this.mdl_used_software_license_codeTextBox.TabIndex = 18;
            // 
            // lastConnectionNameLabel
            // 
            this.lastConnectionNameLabel.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.lastConnectionNameLabel, 3);
            this.lastConnectionNameLabel.Location = new System.Drawing.Point(4, 107);
            this.lastConnectionNameLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lastConnectionNameLabel.Name = "lastConnectionNameLabel";
            this.lastConnectionNameLabel.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.lastConnectionNameLabel.Size = new System.Drawing.Size(125, 21);
            this.lastConnectionNameLabel.TabIndex = 6;
            this.lastConnectionNameLabel.Text = "<<last connection>>";
            // 
            // softwareUsedLabel
            // 
            this.softwareUsedLabel.AutoSize = true;
            this.softwareUsedLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.softwareUsedLabel.Location = new System.Drawing.Point(4, 153);
            this.softwareUsedLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.softwareUsedLabel.Name = "softwareUsedLabel";
            this.softwareUsedLabel.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.softwareUsedLabel.Size = new System.Drawing.Size(155, 18);
            this.softwareUsedLabel.TabIndex = 5;
            this.softwareUsedLabel.Text = "{res:fenladex_software_used}";
            // 
            // assemblyUsedLabel
            // 
            this.assemblyUsedLabel.AutoSize = true;
            this.assemblyUsedLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.assemblyUsedLabel.Location = new System.Drawing.Point(4, 369);
            this.assemblyUsedLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.assemblyUsedLabel.Name = "assemblyUsedLabel";
            this.assemblyUsedLabel.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.assemblyUsedLabel.Size = new System.Drawing.Size(158, 18);
            this.assemblyUsedLabel.TabIndex = 5;
            this.assemblyUsedLabel.Text = "{res:fenladex_assembly_used}";
            // 
            // assembly_trademarkTextBox
            // 
            this.assembly_trademarkTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.assembly_trademarkTextBox.Location = new System.Drawing.Point(204, 387);
            this.assembly_trademarkTextBox.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.assembly_trademarkTextBox.Name = "assembly_trademarkTextBox";
            this.assembly_trademarkTextBox.Size = new System.Drawing.Size(296, 22);
            this.assembly_trademarkTextBox.TabIndex = 8;
            // 
            // assembly_releaseTextBox
            // 
            this.assembly_releaseTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.assembly_releaseTextBox.Location = new System.Drawing.Point(204, 446);
            this.assembly_releaseTextBox.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.assembly_releaseTextBox.Name = "assembly_releaseTextBox";
            this.assembly_releaseTextBox.Size = new System.Drawing.Size(296, 22);
            this.assembly_releaseTextBox.TabIndex = 10;
            // 
            // assembly_descriptionTextBox
            // 
            this.assembly_descriptionTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.assembly_descriptionTextBox.Location = new System.Drawing.Point(204, 505);
            this.assembly_descriptionTextBox.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.assembly_descriptionTextBox.Name = "assembly_descriptionTextBox";
            this.assembly_descriptionTextBox.Size = new System.Drawing.Size(296, 22);
            this.assembly_descriptionTextBox.TabIndex = 12;
            // 
            // assembly_productTextBox
            // 
            this.assembly_productTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.assembly_productTextBox.Location = new System.Drawing.Point(204, 564);
            this.assembly_productTextBox.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.assembly_productTextBox.Name = "assembly_productTextBox";
            this.assembly_productTextBox.Size = new System.Drawing.Size(296, 22);
            this.assembly_productTextBox.TabIndex = 14;
            // 
            // assembly_build_dateDateTimePicker
            // 
            this.assembly_build_dateDateTimePicker.CustomFormat = "dd-MM-yyyy HH:mm:ss";
            this.assembly_build_dateDateTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.assembly_build_dateDateTimePicker.Location = new System.Drawing.Point(204, 627);
            this.assembly_build_dateDateTimePicker.Margin = new System.Windows.Forms.Padding(4);
            this.assembly_build_dateDateTimePicker.Name = "assembly_build_dateDateTimePicker";
            this.assembly_build_dateDateTimePicker.Size = new System.Drawing.Size(265, 22);
            this.assembly_build_dateDateTimePicker.TabIndex = 16;
            // 
            // assembly_license_codeTextBox
            // 
            this.assembly_license_codeTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.assembly_license_codeTextBox.Location = new System.Drawing.Point(204, 655);
            this.assembly_license_codeTextBox.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.assembly_license_codeTextBox.Name = "assembly_license_codeTextBox";
            this.assembly_license_codeTextBox.Size = new System.Drawing.Size(296, 22);
            this.assembly_license_codeTextBox.TabIndex = 18;
            // 
            // mdl_used_software_trademarkInformationButton
            // 
            this.mdl_used_software_trademarkInformationButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.mdl_used_software_trademarkInformationButton.InfoText = "{res:fenladex_mdl_used_software_trademark_tip}";
            this.mdl_used_software_trademarkInformationButton.Location = new System.Drawing.Point(508, 175);
            this.mdl_used_software_trademarkInformationButton.Margin = new System.Windows.Forms.Padding(4);
            this.mdl_used_software_trademarkInformationButton.MaximumSize = new System.Drawing.Size(27, 25);
            this.mdl_used_software_trademarkInformationButton.MinimumSize = new System.Drawing.Size(27, 25);
            this.mdl_used_software_trademarkInformationButton.Name = "mdl_used_software_trademarkInformationButton";
            this.mdl_used_software_trademarkInformationButton.Size = new System.Drawing.Size(27, 25);
            this.mdl_used_software_trademarkInformationButton.TabIndex = 19;
            this.mdl_used_software_trademarkInformationButton.TabStop = false;
            // 
            // mdl_used_software_releaseInformationButton
            // 
            this.mdl_used_software_releaseInformationButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.mdl_used_software_releaseInformationButton.InfoText = "{res:fenladex_mdl_used_software_release_tip}";
            this.mdl_used_software_releaseInformationButton.Location = new System.Drawing.Point(508, 208);
            this.mdl_used_software_releaseInformationButton.Margin = new System.Windows.Forms.Padding(4);
            this.mdl_used_software_releaseInformationButton.MaximumSize = new System.Drawing.Size(27, 25);
            this.mdl_used_software_releaseInformationButton.MinimumSize = new System.Drawing.Size(27, 25);
            this.mdl_used_software_releaseInformationButton.Name = "mdl_used_software_releaseInformationButton";
            this.mdl_used_software_releaseInformationButton.Size = new System.Drawing.Size(27, 25);
            this.mdl_used_software_releaseInformationButton.TabIndex = 19;
            this.mdl_used_software_releaseInformationButton.TabStop = false;
            // 
            // mdl_used_software_descriptionInformationButton
            // 
            this.mdl_used_software_descriptionInformationButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.mdl_used_software_descriptionInformationButton.InfoText = "{res:fenladex_mdl_used_software_description_tip}";
            this.mdl_used_software_descriptionInformationButton.Location = new System.Drawing.Point(508, 241);
            this.mdl_used_software_descriptionInformationButton.Margin = new System.Windows.Forms.Padding(4);
            this.mdl_used_software_descriptionInformationButton.MaximumSize = new System.Drawing.Size(27, 25);
            this.mdl_used_software_descriptionInformationButton.MinimumSize = new System.Drawing.Size(27, 25);
            this.mdl_used_software_descriptionInformationButton.Name = "mdl_used_software_descriptionInformationButton";
            this.mdl_used_software_descriptionInformationButton.Size = new System.Drawing.Size(27, 25);
            this.mdl_used_software_descriptionInformationButton.TabIndex = 19;
            this.mdl_used_software_descriptionInformationButton.TabStop = false;
            // 
            // mdl_used_software_productInformationButton
            // 
            this.mdl_used_software_productInformationButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.mdl_used_software_productInformationButton.InfoText = "{res:fenladex_mdl_used_software_product_tip}";
            this.mdl_used_software_productInformationButton.Location = new System.Drawing.Point(508, 274);
            this.mdl_used_software_productInformationButton.Margin = new System.Windows.Forms.Padding(4);
            this.mdl_used_software_productInformationButton.MaximumSize = new System.Drawing.Size(27, 25);
            this.mdl_used_software_productInformationButton.MinimumSize = new System.Drawing.Size(27, 25);
            this.mdl_used_software_productInformationButton.Name = "mdl_used_software_productInformationButton";
            this.mdl_used_software_productInformationButton.Size = new System.Drawing.Size(27, 25);
            this.mdl_used_software_productInformationButton.TabIndex = 19;
            this.mdl_used_software_productInformationButton.TabStop = false;
            // 
            // mdl_used_software_build_dateInformationButton
            // 
            this.mdl_used_software_build_dateInformationButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.mdl_used_software_build_dateInformationButton.InfoText = "{res:fenladex_mdl_used_software_build_date_tip}";
            this.mdl_used_software_build_dateInformationButton.Location = new System.Drawing.Point(508, 307);
            this.mdl_used_software_build_dateInformationButton.Margin = new System.Windows.Forms.Padding(4);
            this.mdl_used_software_build_dateInformationButton.MaximumSize = new System.Drawing.Size(27, 25);
            this.mdl_used_software_build_dateInformationButton.MinimumSize = new System.Drawing.Size(27, 25);
            this.mdl_used_software_build_dateInformationButton.Name = "mdl_used_software_build_dateInformationButton";
            this.mdl_used_software_build_dateInformationButton.Size = new System.Drawing.Size(27, 25);
            this.mdl_used_software_build_dateInformationButton.TabIndex = 19;
            this.mdl_used_software_build_dateInformationButton.TabStop = false;
            // 
            // mdl_used_software_license_codeInformationButton
            // 
            this.mdl_used_software_license_codeInformationButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.mdl_used_software_license_codeInformationButton.InfoText = "{res:fenladex_mdl_used_software_license_code_tip}";
            this.mdl_used_software_license_codeInformationButton.Location = new System.Drawing.Point(508, 340);
            this.mdl_used_software_license_codeInformationButton.Margin = new System.Windows.Forms.Padding(4);
            this.mdl_used_software_license_codeInformationButton.MaximumSize = new System.Drawing.Size(27, 25);
            this.mdl_used_software_license_codeInformationButton.MinimumSize = new System.Drawing.Size(27, 25);
            this.mdl_used_software_license_codeInformationButton.Name = "mdl_used_software_license_codeInformationButton";
            this.mdl_used_software_license_codeInformationButton.Size = new System.Drawing.Size(27, 25);
            this.mdl_used_software_license_codeInformationButton.TabIndex = 19;
            this.mdl_used_software_license_codeInformationButton.TabStop = false;

            this.tableLayoutPanel1.SetColumnSpan(this.updateSoftwareToCurrentVersionButton, 2);
            this.updateSoftwareToCurrentVersionButton.Location = new System.Drawing.Point(3, 717);
            this.updateSoftwareToCurrentVersionButton.Name = "updateSoftwareToCurrentVersionButton";
            this.updateSoftwareToCurrentVersionButton.MaximumSize = new System.Drawing.Size(334, 25);
            this.updateSoftwareToCurrentVersionButton.MinimumSize = new System.Drawing.Size(334, 25);
            this.updateSoftwareToCurrentVersionButton.TabIndex = 20;
            this.updateSoftwareToCurrentVersionButton.Size = new System.Drawing.Size(27, 25);
            this.updateSoftwareToCurrentVersionButton.Text = "{res:fenladex_update_software_to_current_version}";
            this.updateSoftwareToCurrentVersionButton.UseVisualStyleBackColor = true;
            this.updateSoftwareToCurrentVersionButton.Click += new System.EventHandler(this.UpdateToCurrentSoftware);

            // 
            // ModelStatisticsEdit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoScrollMinSize = new System.Drawing.Size(700, 600);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "ModelStatisticsEdit";
            this.Size = new System.Drawing.Size(533, 800);
            ((System.ComponentModel.ISupportInitialize)(this.mdlBindingSource)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

    }

    #endregion

    /// <summary>
    /// The designer types this as iea_models_v; SetDataSource replaces it with the actual instance.
    /// </summary>
    private System.Windows.Forms.BindingSource mdlBindingSource;
    private AdvancedLabel statisticsLabel;
    private AdvancedLabel lastDownloadedLabel;
    private AdvancedLabel lastUploadedLabel;
    private AdvancedLabel lastOpenedLabel;
    private AdvancedLabel lastUpdatedLabel;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    private AdvancedLabel lastConnectionNameLabel;
    private AdvancedLabel softwareUsedLabel;
    private AdvancedTextBox mdl_used_software_trademarkTextBox;
    private AdvancedTextBox mdl_used_software_releaseTextBox;
    private AdvancedTextBox mdl_used_software_descriptionTextBox;
    private AdvancedTextBox mdl_used_software_productTextBox;
    private System.Windows.Forms.DateTimePicker mdl_used_software_build_dateDateTimePicker;
    private AdvancedTextBox mdl_used_software_license_codeTextBox;
    private InformationButton mdl_used_software_trademarkInformationButton;
    private InformationButton mdl_used_software_releaseInformationButton;
    private InformationButton mdl_used_software_descriptionInformationButton;
    private InformationButton mdl_used_software_productInformationButton;
    private InformationButton mdl_used_software_build_dateInformationButton;
    private InformationButton mdl_used_software_license_codeInformationButton;
    private AdvancedLabel assemblyUsedLabel;
    private AdvancedLabel assembly_trademarkLabel;
    /// <summary>
    /// The assembly_* value controls are AdvancedLabel instances filled once in the constructor,
    /// with no data binding.
    /// </summary>
    private AdvancedLabel assembly_trademarkTextBox;
    private AdvancedLabel assembly_releaseLabel;
    private AdvancedLabel assembly_releaseTextBox;
    private AdvancedLabel assembly_descriptionLabel;
    private AdvancedLabel assembly_descriptionTextBox;
    private AdvancedLabel assembly_productLabel;
    private AdvancedLabel assembly_productTextBox;
    private AdvancedLabel assembly_build_dateLabel;
    private System.Windows.Forms.DateTimePicker assembly_build_dateDateTimePicker;
    private AdvancedLabel assembly_license_codeLabel;
    private AdvancedLabel assembly_license_codeTextBox;
    private System.Windows.Forms.Button updateSoftwareToCurrentVersionButton;
}
