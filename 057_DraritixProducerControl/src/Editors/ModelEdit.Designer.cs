namespace Draritix.Producer.Control.Editors
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    using Draritix.Basics;

    using Draritix.Producer.Data;
    using Draritix.Producer.Windows.Forms;

    public partial class ModelEdit
    {
        #region Private members

        private iea_database_v settingsIEADS;
        private iea_models_v modelIEADS;
        private bool showTriggers;

        private AdvancedTabControl TabControl;
        private TabPage generalTabPage;
        private TabPage licenseTabPage;
        private TabPage triggersTabPage;
        private TabPage statisticsTabPage;
        private ModelBasicEdit modelBasicEdit;
        private ModelTriggersEdit modelTriggersEdit;
        private ModelLicenseEdit modelLicenseEdit;
        private ModelStatisticsEdit modelStatisticsEdit;

        #endregion        

        #region Constructors

        public ModelEdit()
        {
            try
            {
                InitializeComponent();

                generalTabPage.Text = DataContext.Current.Translations.fenladex_general;
                generalTabPage.ToolTipText = DataContext.Current.Translations.fenladex_control_model_general_tab_supertip;

                if (!Utility.Current.IsUserPrivileged(ownerClass, executionOptionsClass, "fenladex_control_model_license"))
                    TabControl.TabPages.Remove(licenseTabPage);
                else
                {
                    licenseTabPage.Text = DataContext.Current.Translations.fenladex_license;
                    licenseTabPage.ToolTipText = DataContext.Current.Translations.fenladex_control_model_license_tab_supertip;
                }

                if (!Utility.Current.IsUserPrivileged(ownerClass, executionOptionsClass, "fenladex_control_model_statistics"))
                    TabControl.TabPages.Remove(statisticsTabPage);
                else
                {
                    statisticsTabPage.Text = DataContext.Current.Translations.fenladex_statistics;
                    statisticsTabPage.ToolTipText = DataContext.Current.Translations.fenladex_control_model_statistics_tab_supertip;
                }

                if (!Utility.Current.IsUserPrivileged(ownerClass, executionOptionsClass, "fenladex_control_model_triggers"))
                {
                    TabControl.TabPages.Remove(triggersTabPage);
                    showTriggers = false;
                    DraritixTrace.WriteLine(ownerClass, executionOptionsClass, "Model triggers not authorized and/or licensed.", "itgenmet001", loggingLevel: LoggingLevel.Debug);
                }
                else
                {
                    triggersTabPage.Text = DataContext.Current.Translations.fenladex_triggers;
                    triggersTabPage.ToolTipText = DataContext.Current.Translations.fenladex_control_model_triggers_tab_supertip;
                    showTriggers = true;
                }
            }
            catch (Exception e)
            {
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, e);
            }
        }

        #endregion Constructors

        #region Public methods

        public void SetDataSource(GlobalState owner, ExecutionOptions executionOptions, iea_database_v settings, iea_models_v model)
        {
            try
            {
                settingsIEADS = settings;
                modelIEADS = model;

                SetDataSource(owner, executionOptions);
            }
            catch (Exception e)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e);
            }
        }

        #endregion

        #region Private methods

        private void SetDataSource(GlobalState owner, ExecutionOptions executionOptions)
        {
            try
            {
                modelBasicEdit.SetDataSource(owner, executionOptions, settingsIEADS, modelIEADS);
                modelStatisticsEdit.SetDataSource(owner, executionOptions, settingsIEADS, modelIEADS);
                modelLicenseEdit.SetDataSource(owner, executionOptions, settingsIEADS, modelIEADS);

                if (showTriggers)
                    modelTriggersEdit.SetDataSource(owner, executionOptions, settingsIEADS, modelIEADS);
            }
            catch (Exception e)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e);
            }
        }

        private void InitializeComponent()
        {
            this.TabControl = new AdvancedTabControl();
            this.generalTabPage = new TabPage();
            this.triggersTabPage = new TabPage();
            this.licenseTabPage = new TabPage();
            this.statisticsTabPage = new TabPage();
            this.modelBasicEdit = new ModelBasicEdit();
            this.modelTriggersEdit = new ModelTriggersEdit();
            this.modelStatisticsEdit = new ModelStatisticsEdit();
            this.modelLicenseEdit = new ModelLicenseEdit();
            this.TabControl.SuspendLayout();
            this.generalTabPage.SuspendLayout();
            this.triggersTabPage.SuspendLayout();
            this.statisticsTabPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // TabControl
            // 
            this.TabControl.Controls.Add(this.generalTabPage);
            this.TabControl.Controls.Add(this.licenseTabPage);
            this.TabControl.Controls.Add(this.statisticsTabPage);
            this.TabControl.Controls.Add(this.triggersTabPage);
            this.TabControl.Dock = DockStyle.Fill;
            this.TabControl.Location = new Point(0, 0);
            this.TabControl.Name = "triggerTabPage";
            this.TabControl.SelectedIndex = 0;
            this.TabControl.Size = new Size(627, 480);
            this.TabControl.TabIndex = 0;
            // 
            // generalTabPage
            // 
            this.generalTabPage.Controls.Add(this.modelBasicEdit);
            this.generalTabPage.Location = new Point(4, 22);
            this.generalTabPage.Name = "generalTabPage";
            this.generalTabPage.Padding = new Padding(3);
            this.generalTabPage.Size = new Size(619, 454);
            this.generalTabPage.TabIndex = 0;
            this.generalTabPage.Text = "General";
            this.generalTabPage.UseVisualStyleBackColor = true;
            // 
            // triggersTabPage
            // 
            this.triggersTabPage.Controls.Add(this.modelTriggersEdit);
            this.triggersTabPage.Location = new Point(4, 22);
            this.triggersTabPage.Name = "triggersTabPage";
            this.triggersTabPage.Padding = new Padding(3);
            this.triggersTabPage.Size = new Size(619, 454);
            this.triggersTabPage.TabIndex = 1;
            this.triggersTabPage.Text = "Triggers";
            this.triggersTabPage.UseVisualStyleBackColor = true;
            // 
            // statisticsTabPage
            // 
            this.statisticsTabPage.Controls.Add(this.modelStatisticsEdit);
            this.statisticsTabPage.Location = new Point(4, 22);
            this.statisticsTabPage.Name = "statisticsTabPage";
            this.statisticsTabPage.Padding = new Padding(3);
            this.statisticsTabPage.Size = new Size(619, 454);
            this.statisticsTabPage.TabIndex = 3;
            this.statisticsTabPage.Text = "Statistics";
            this.statisticsTabPage.UseVisualStyleBackColor = true;
            // 
            // licenseTabPage
            // 
            this.licenseTabPage.Controls.Add(this.modelLicenseEdit);
            this.licenseTabPage.Location = new Point(4, 22);
            this.licenseTabPage.Name = "licenseTabPage";
            this.licenseTabPage.Padding = new Padding(3);
            this.licenseTabPage.Size = new Size(619, 454);
            this.licenseTabPage.TabIndex = 2;
            this.licenseTabPage.Text = "License";
            this.licenseTabPage.UseVisualStyleBackColor = true;
            // 
            // modelBasicEdit
            // 
            this.modelBasicEdit.Dock = DockStyle.Fill;
            this.modelBasicEdit.Location = new Point(3, 3);
            this.modelBasicEdit.Name = "modelBasicEdit";
            this.modelBasicEdit.Size = new Size(613, 448);
            this.modelBasicEdit.TabIndex = 0;
            // 
            // modelTriggersEdit
            // 
            this.modelTriggersEdit.Dock = DockStyle.Fill;
            this.modelTriggersEdit.Location = new Point(3, 3);
            this.modelTriggersEdit.Name = "modelTriggersEdit";
            this.modelTriggersEdit.Size = new Size(613, 448);
            this.modelTriggersEdit.TabIndex = 1;
            // 
            // modelStatisticsEdit
            // 
            this.modelStatisticsEdit.Dock = DockStyle.Fill;
            this.modelStatisticsEdit.Location = new Point(3, 3);
            this.modelStatisticsEdit.Name = "modelStatisticsEdit";
            this.modelStatisticsEdit.Size = new Size(613, 448);
            this.modelStatisticsEdit.TabIndex = 1;
            // 
            // modelLicenseEdit
            // 
            this.modelLicenseEdit.Dock = DockStyle.Fill;
            this.modelLicenseEdit.Location = new Point(3, 3);
            this.modelLicenseEdit.Name = "modelLicenseEdit";
            this.modelLicenseEdit.Size = new Size(613, 448);
            this.modelLicenseEdit.TabIndex = 1;
            // 
            // ModelEdit
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.TabControl);
            this.Name = "ModelEdit";
            this.Size = new Size(627, 480);
            this.TabControl.ResumeLayout(false);
            this.generalTabPage.ResumeLayout(false);
            this.triggersTabPage.ResumeLayout(false);
            this.statisticsTabPage.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion Private methods
    }
}
