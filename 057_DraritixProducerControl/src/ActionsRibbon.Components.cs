using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using Draritix.Producer.Control.Diagnostics;
using Draritix.Producer.Control.Edit;
using Draritix.Producer.Control.Forms;
using Draritix.Producer.Control.Keychains;
using Draritix.Producer.Control.Models;
using Draritix.Producer.Control.Partitions;
using Draritix.Producer.Control.Properties;
using Draritix.Producer.Control.Select;
using Draritix.Producer.Control.Style.Information;
using Draritix.Producer.Control.Sync;
using Draritix.Producer.Control.Translate;
using Draritix.Producer.Control.Usage;
using Draritix.Producer.Data;
using Draritix.Producer.Exceptions;
using Draritix.Producer.ExceptionHandling;
using Draritix.Producer.Office;
using Draritix.Producer.Windows.Forms;
using Draritix.Producer.Windows.Forms.Util;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Tools.Ribbon;
using Draritix.Producer.Control.Forms.DatabaseInstallation;
using Draritix.Producer.Control.IP;
using Draritix.Producer.Control.Forms.Diagnostics;
using Draritix.Producer.Control.Models.Updater;
using Draritix.Producer.Control.Models.Validator;
using Draritix.Producer.Control.Release;
using Draritix.Producer.Control.Utilities;
using Draritix.Producer.Windows.Util;
using Button = Microsoft.Office.Tools.Ribbon.RibbonButton;
using Label = Microsoft.Office.Tools.Ribbon.RibbonLabel;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// Implementation of Actions Ribbon.
    /// </summary>
    public partial class ActionsRibbon : IActionRibbon
    {
        /// <summary>
        /// Initializes the ribbon shown by Excel.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ActionsRibbon));

            this.actionsTab              = this.Factory.CreateRibbonTab();
            this.documentManagementGroup = this.Factory.CreateRibbonGroup();
            this.openIPTemplateButton    = this.Factory.CreateRibbonButton();

            this.synchronizationGroup        = this.Factory.CreateRibbonGroup();
            this.syncSplitButton             = this.Factory.CreateRibbonSplitButton();
            this.syncUploadOnlyButton        = this.Factory.CreateRibbonButton();
            this.syncDownloadOnlyButton      = this.Factory.CreateRibbonButton();
            this.publishToNewModelButton     = this.Factory.CreateRibbonButton();
            this.removeDownloadedFactsButton = this.Factory.CreateRibbonButton();
            this.pendingChangesButton        = this.Factory.CreateRibbonButton();

            this.publishingGroup = this.Factory.CreateRibbonGroup();
            this.publishButton   = this.Factory.CreateRibbonButton();

            this.modelInformationGroup = this.Factory.CreateRibbonGroup();
            this.modelNameLabel        = this.Factory.CreateRibbonLabel();
            this.modelAuthorLabel      = this.Factory.CreateRibbonLabel();
            this.editParametersButton  = this.Factory.CreateRibbonButton();

            this.blockActionsGroup = this.Factory.CreateRibbonGroup();
            this.addRowButton      = this.Factory.CreateRibbonButton();
            this.removeRowButton   = this.Factory.CreateRibbonButton();

            this.fieldActionsGroup    = this.Factory.CreateRibbonGroup();
            this.chooseFieldValueButton = this.Factory.CreateRibbonButton();

            this.customizationsGroup = this.Factory.CreateRibbonGroup();
            this.custom1Button       = this.Factory.CreateRibbonButton();
            this.custom2Button       = this.Factory.CreateRibbonButton();
            this.custom3Button       = this.Factory.CreateRibbonButton();
            this.custom4Button       = this.Factory.CreateRibbonButton();
            this.custom5Button       = this.Factory.CreateRibbonButton();
            this.custom6Button       = this.Factory.CreateRibbonButton();
            this.custom7Button       = this.Factory.CreateRibbonButton();
            this.custom8Button       = this.Factory.CreateRibbonButton();
            this.custom9Button       = this.Factory.CreateRibbonButton();
            this.custom10Button      = this.Factory.CreateRibbonButton();

            this.connectionGroup     = this.Factory.CreateRibbonGroup();
            this.logOnSplitButton    = this.Factory.CreateRibbonSplitButton();
            this.logOnButton         = this.Factory.CreateRibbonButton();
            this.disconnectButton    = this.Factory.CreateRibbonButton();
            this.configurationButton = this.Factory.CreateRibbonButton();
            this.partitionRibbonMenu = this.Factory.CreateRibbonMenu();
            this.preferencesButton = this.Factory.CreateRibbonButton();

            this.helpGroup		= this.Factory.CreateRibbonGroup();
            this.requestSupportActionButton = this.Factory.CreateRibbonButton();
            this.visitForumsActionButton    = this.Factory.CreateRibbonButton();
            this.toolsSplitButton           = this.Factory.CreateRibbonSplitButton();
            this.relocateReferencesButton   = this.Factory.CreateRibbonButton();
            this.reregisterVbaIntegrationButton = this.Factory.CreateRibbonButton();
            this.translateToolButton        = this.Factory.CreateRibbonButton();
            this.applyStyleButton           = this.Factory.CreateRibbonButton();
            this.hideEmptyRowsButton        = this.Factory.CreateRibbonButton();
            this.checkStructureButton       = this.Factory.CreateRibbonButton();

            this.helpSplitButton          = this.Factory.CreateRibbonSplitButton();
            this.openHelpButton           = this.Factory.CreateRibbonButton();
            this.openWebSiteButton        = this.Factory.CreateRibbonButton();
            this.diagnosticsButton        = this.Factory.CreateRibbonButton();
            this.keychainButton           = this.Factory.CreateRibbonButton();
            this.releaseNotesButton       = this.Factory.CreateRibbonButton();
            this.feedbackButton           = this.Factory.CreateRibbonButton();
            this.licenseButton            = this.Factory.CreateRibbonButton();
            this.serverLicenseButton      = this.Factory.CreateRibbonButton();
            this.aboutButton              = this.Factory.CreateRibbonButton();

            this.developerTab = this.Factory.CreateRibbonTab();

            this.designGroup            = this.Factory.CreateRibbonGroup();
            this.installDatabaseButton  = this.Factory.CreateRibbonButton();
            this.BuildingBlockMenu      = this.Factory.CreateRibbonMenu();
            this.designModeToggleButton = this.Factory.CreateRibbonToggleButton();
            this.editModelButton        = this.Factory.CreateRibbonButton();
            this.validateModelButton    = this.Factory.CreateRibbonButton();
            this.upgradeToLatestVersionButton = this.Factory.CreateRibbonButton();
            this.removeDatabaseButton   = this.Factory.CreateRibbonButton();

            this.toolsGroup          = this.Factory.CreateRibbonGroup();
            this.queryToolButton     = this.Factory.CreateRibbonButton();
            this.dataLoaderButton    = this.Factory.CreateRibbonButton();
            this.studioButton        = this.Factory.CreateRibbonButton();
            this.dataCacheButton     = this.Factory.CreateRibbonButton();
            
            this.blockInformationGroup = this.Factory.CreateRibbonGroup();
            this.blockLabelLabel       = this.Factory.CreateRibbonLabel();
            this.blockCodeLabel        = this.Factory.CreateRibbonLabel();
            this.blockAccessControlLabel = this.Factory.CreateRibbonLabel();

            this.rowInformationGroup = this.Factory.CreateRibbonGroup();
            this.fieldLabel          = this.Factory.CreateRibbonLabel();
            this.fieldName           = this.Factory.CreateRibbonLabel();
            this.rowUniqueIdLabel    = this.Factory.CreateRibbonLabel();

            this.debuggingAndAnalysisGroup = this.Factory.CreateRibbonGroup();
            this.ipWorksheetsToggleButton  = this.Factory.CreateRibbonToggleButton();
            this.showTraceButton           = this.Factory.CreateRibbonButton();
            this.markRowAsNewButton        = this.Factory.CreateRibbonButton();
            this.markRowAsUpdatedButton    = this.Factory.CreateRibbonButton();

            this.draritixProducerRibbonMenu = this.Factory.CreateRibbonMenu();

            this.preferencesActionButton     = this.Factory.CreateRibbonButton();
            this.configurationActionButton   = this.Factory.CreateRibbonButton();
            this.aboutActionButton           = this.Factory.CreateRibbonButton();

            this.actionsTab.SuspendLayout();
            this.documentManagementGroup.SuspendLayout();
            this.synchronizationGroup.SuspendLayout();
            this.publishingGroup.SuspendLayout();
            this.modelInformationGroup.SuspendLayout();
            this.blockActionsGroup.SuspendLayout();
            this.fieldActionsGroup.SuspendLayout();
            this.customizationsGroup.SuspendLayout();
            this.connectionGroup.SuspendLayout();
            this.helpGroup.SuspendLayout();
            this.developerTab.SuspendLayout();

            this.designGroup.SuspendLayout();
            this.toolsGroup.SuspendLayout();
            this.blockInformationGroup.SuspendLayout();
            this.rowInformationGroup.SuspendLayout();
            this.debuggingAndAnalysisGroup.SuspendLayout();
            this.SuspendLayout();

            // 
            // actionsTab
            // 
            this.actionsTab.Groups.Add(this.documentManagementGroup);
            this.actionsTab.Groups.Add(this.synchronizationGroup);
            this.actionsTab.Groups.Add(this.publishingGroup);
            this.actionsTab.Groups.Add(this.modelInformationGroup);
            this.actionsTab.Groups.Add(this.blockActionsGroup);
            this.actionsTab.Groups.Add(this.fieldActionsGroup);
            this.actionsTab.Groups.Add(this.customizationsGroup);
            this.actionsTab.Groups.Add(this.connectionGroup);
            this.actionsTab.Groups.Add(this.helpGroup);
            this.actionsTab.KeyTip                         = "Z";
            this.actionsTab.Label                          = "Draritix Control";
            this.actionsTab.Name                           = "actionsTab";
            this.actionsTab.Visible                        = false;
            // 
            // documentManagementGroup
            // 
            this.documentManagementGroup.Items.Add(this.openIPTemplateButton);
            this.documentManagementGroup.Label   = "Document management";
            this.documentManagementGroup.Name    = "documentManagementGroup";
            this.documentManagementGroup.Visible = false;
            // 
            // openIPTemplateButton
            // 
            this.openIPTemplateButton.ControlSize  = RibbonControlSize.RibbonControlSizeLarge;
            this.openIPTemplateButton.Description  = "Open an Draritix Control template";
            this.openIPTemplateButton.Image        = Resources.open_from_dms_48;
            this.openIPTemplateButton.KeyTip       = "T";
            this.openIPTemplateButton.Label        = "Open &Draritix Control Template";
            this.openIPTemplateButton.Name         = "openIPTemplateButton";
            this.openIPTemplateButton.ShowImage    = true;
            this.openIPTemplateButton.Visible      = false;
            this.openIPTemplateButton.Click       += new RibbonControlEventHandler(this.openIPTemplateButton_Click);
            // 
            // synchronizationGroup
            // 
            this.synchronizationGroup.Items.Add(this.syncSplitButton);
            this.synchronizationGroup.Items.Add(this.pendingChangesButton);
            this.synchronizationGroup.Label   = "Synchronization";
            this.synchronizationGroup.Name    = "synchronizationGroup";
            this.synchronizationGroup.Visible = false;
            // 
            // syncSplitButton
            // 
            this.syncSplitButton.ButtonEnabled = false;
            this.syncSplitButton.ControlSize   = RibbonControlSize.RibbonControlSizeLarge;
            this.syncSplitButton.Enabled       = false;
            this.syncSplitButton.Image         = Resources.synchronize_64;
            this.syncSplitButton.Items.Add(this.syncUploadOnlyButton);
            this.syncSplitButton.Items.Add(this.syncDownloadOnlyButton);
            this.syncSplitButton.Items.Add(this.publishToNewModelButton);
            this.syncSplitButton.Items.Add(this.removeDownloadedFactsButton);
            this.syncSplitButton.ItemSize      = RibbonControlSize.RibbonControlSizeLarge;
            this.syncSplitButton.KeyTip        = "S";
            this.syncSplitButton.Label         = "Sync";
            this.syncSplitButton.Name          = "syncSplitButton";
            this.syncSplitButton.Visible       = false;
            this.syncSplitButton.Click        += new RibbonControlEventHandler(this.syncButton_Click);
            // 
            // syncUploadOnlyButton
            // 
            this.syncUploadOnlyButton.ControlSize      = RibbonControlSize.RibbonControlSizeLarge;
            this.syncUploadOnlyButton.Image            = Resources.upload_48;
            this.syncUploadOnlyButton.KeyTip           = "U";
            this.syncUploadOnlyButton.Label            = "Upload only";
            this.syncUploadOnlyButton.Name             = "syncUploadOnlyButton";
            this.syncUploadOnlyButton.ShowImage        = true;
            this.syncUploadOnlyButton.Visible          = false;
            this.syncUploadOnlyButton.Click           += new RibbonControlEventHandler(this.syncUploadOnlyButton_Click);
            // 
            // syncDownloadOnlyButton
            // 
            this.syncDownloadOnlyButton.ControlSize    = RibbonControlSize.RibbonControlSizeLarge;
            this.syncDownloadOnlyButton.Image          = Resources.download_48;
            this.syncDownloadOnlyButton.KeyTip         = "D";
            this.syncDownloadOnlyButton.Label          = "Download only";
            this.syncDownloadOnlyButton.Name           = "syncDownloadOnlyButton";
            this.syncDownloadOnlyButton.ShowImage      = true;
            this.syncDownloadOnlyButton.Visible        = false;
            this.syncDownloadOnlyButton.Click         += new RibbonControlEventHandler(this.syncDownloadOnlyButton_Click);
            // 
            // publishToNewModelButton
            // 
            this.publishToNewModelButton.ControlSize   = RibbonControlSize.RibbonControlSizeLarge;
            this.publishToNewModelButton.Image         = Resources.download_empty_48;
            this.publishToNewModelButton.KeyTip        = "P";
            this.publishToNewModelButton.Label         = "Publish to new model";
            this.publishToNewModelButton.Name          = "publishToNewModelButton";
            this.publishToNewModelButton.ShowImage     = true;
            this.publishToNewModelButton.Visible       = false;
            this.publishToNewModelButton.Click        += new RibbonControlEventHandler(this.publishToNewModelButton_Click);
            // 
            // removeDownloadedFactsButton
            // 
            this.removeDownloadedFactsButton.ControlSize = RibbonControlSize.RibbonControlSizeLarge;
            this.removeDownloadedFactsButton.Image       = Resources.download_empty_48;
            this.removeDownloadedFactsButton.KeyTip      = "R";
            this.removeDownloadedFactsButton.Label       = "Remove downloaded facts";
            this.removeDownloadedFactsButton.Name        = "removeDownloadedFactsButton";
            this.removeDownloadedFactsButton.ShowImage   = true;
            this.removeDownloadedFactsButton.Visible     = false;
            this.removeDownloadedFactsButton.Click      += new RibbonControlEventHandler(this.removeDownloadedFactsButton_Click);
            // 
            // pendingChangesButton
            // 
            this.pendingChangesButton.ControlSize      = RibbonControlSize.RibbonControlSizeLarge;
            this.pendingChangesButton.Image            = Resources.pending_change_64;
            this.pendingChangesButton.KeyTip           = "P";
            this.pendingChangesButton.Label            = "Pending changes";
            this.pendingChangesButton.Name             = "pendingChangesButton";
            this.pendingChangesButton.ShowImage        = true;
            this.pendingChangesButton.Visible          = false;
            this.pendingChangesButton.Click           += new RibbonControlEventHandler(this.pendingChangesButton_Click);
            //
            // publishingGroup
            // 
            this.publishingGroup.Items.Add(this.publishButton);
            this.publishingGroup.Label                     = "Publishing";
            this.publishingGroup.Name                      = "publishingGroup";
            this.publishingGroup.Visible                   = false;
            // 
            // publishButton
            // 
            this.publishButton.ControlSize             = RibbonControlSize.RibbonControlSizeLarge;
            this.publishButton.Image                   = Resources.publish_32;
            this.publishButton.KeyTip                  = "P";
            this.publishButton.Label                   = "Publish";
            this.publishButton.Name                    = "publishButton";
            this.publishButton.ShowImage               = true;
            this.publishButton.Visible                 = false;
            this.publishButton.Click                  += new RibbonControlEventHandler(this.publishButton_Click);
            // 
            // modelInformationGroup
            // 
            this.modelInformationGroup.Items.Add(this.modelNameLabel);
            this.modelInformationGroup.Items.Add(this.modelAuthorLabel);
            this.modelInformationGroup.Items.Add(this.editParametersButton);
            this.modelInformationGroup.KeyTip                 = "M";
            this.modelInformationGroup.Label                  = "Model information";
            this.modelInformationGroup.Name                   = "modelInformationGroup";
            this.modelInformationGroup.Visible                = false;
            // 
            // modelNameLabel
            // 
            this.modelNameLabel.Label                  = "<No model>";
            this.modelNameLabel.Name                   = "modelNameLabel";
            this.modelNameLabel.Visible                = false;
            // 
            // modelAuthorLabel
            // 
            this.modelAuthorLabel.Label                = "<No author>";
            this.modelAuthorLabel.Name                 = "modelAuthorLabel";
            this.modelAuthorLabel.Visible              = false;
            // 
            // editParametersButton
            // 
            this.editParametersButton.ControlSize            = RibbonControlSize.RibbonControlSizeLarge;
            this.editParametersButton.Image                  = Resources.parameter_32;
            this.editParametersButton.KeyTip                 = "P";
            this.editParametersButton.Label                  = "Edit parameters";
            this.editParametersButton.Name                   = "editParametersButton";
            this.editParametersButton.ShowImage              = true;
            this.editParametersButton.Visible                = false;
            this.editParametersButton.Click                 += new RibbonControlEventHandler(this.editParametersButton_Click);
            // 
            // blockActionsGroup
            // 
            this.blockActionsGroup.Items.Add(this.addRowButton);
            this.blockActionsGroup.Items.Add(this.removeRowButton);
            this.blockActionsGroup.KeyTip                 = "B";
            this.blockActionsGroup.Label                  = "Block actions";
            this.blockActionsGroup.Name                   = "blockActionsGroup";
            this.blockActionsGroup.Visible                = false;
            // 
            // addRowButton
            // 
            this.addRowButton.ControlSize             = RibbonControlSize.RibbonControlSizeLarge;
            this.addRowButton.Image                   = Resources.add_row_64;
            this.addRowButton.KeyTip                  = "A";
            this.addRowButton.Label                   = "Add row";
            this.addRowButton.Name                    = "addRowButton";
            this.addRowButton.ShowImage               = true;
            this.addRowButton.Visible                 = false;
            this.addRowButton.Click                  += new RibbonControlEventHandler(this.addRowButton_Click);
            // 
            // removeRowButton
            // 
            this.removeRowButton.ControlSize          = RibbonControlSize.RibbonControlSizeLarge;
            this.removeRowButton.Image                = Resources.remove_row_64;
            this.removeRowButton.KeyTip               = "R";
            this.removeRowButton.Label                = "Remove row";
            this.removeRowButton.Name                 = "removeRowButton";
            this.removeRowButton.ShowImage            = true;
            this.removeRowButton.Visible              = false;
            this.removeRowButton.Click               += new RibbonControlEventHandler(this.removeRowButton_Click);
            // 
            // fieldActionsGroup
            // 
            this.fieldActionsGroup.Items.Add(this.chooseFieldValueButton);
            this.fieldActionsGroup.KeyTip             = "F";
            this.fieldActionsGroup.Label              = "Field actions";
            this.fieldActionsGroup.Name               = "fieldActionsGroup";
            this.fieldActionsGroup.Visible            = false;
            // 
            // chooseFieldValueButton
            // 
            this.chooseFieldValueButton.ControlSize   = RibbonControlSize.RibbonControlSizeLarge;
            this.chooseFieldValueButton.Image         = Resources.choose_value_64;
            this.chooseFieldValueButton.KeyTip        = "C";
            this.chooseFieldValueButton.Label         = "Choose a value";
            this.chooseFieldValueButton.Name          = "chooseFieldValueButton";
            this.chooseFieldValueButton.ShowImage     = true;
            this.chooseFieldValueButton.Visible       = false;
            this.chooseFieldValueButton.Click        += new RibbonControlEventHandler(this.chooseFieldValueButton_Click);
            // 
            // customizationsGroup
            // 
            this.customizationsGroup.Items.Add(this.custom1Button);
            this.customizationsGroup.Items.Add(this.custom2Button);
            this.customizationsGroup.Items.Add(this.custom3Button);
            this.customizationsGroup.Items.Add(this.custom4Button);
            this.customizationsGroup.Items.Add(this.custom5Button);
            this.customizationsGroup.Items.Add(this.custom6Button);
            this.customizationsGroup.Items.Add(this.custom7Button);
            this.customizationsGroup.Items.Add(this.custom8Button);
            this.customizationsGroup.Items.Add(this.custom9Button);
            this.customizationsGroup.Items.Add(this.custom10Button);
            this.customizationsGroup.KeyTip           = "C";
            this.customizationsGroup.Label            = "Custom";
            this.customizationsGroup.Name             = "customizationsGroup";
            this.customizationsGroup.Visible          = false;
            // 
            // custom1Button
            // 
            this.custom1Button.ControlSize            = RibbonControlSize.RibbonControlSizeLarge;
            this.custom1Button.Label                  = "Custom 1";
            this.custom1Button.Name                   = "custom1Button";
            this.custom1Button.ShowImage              = true;
            this.custom1Button.Visible                = false;
            this.custom1Button.Click                 += new RibbonControlEventHandler(this.customButton_Click);
            // 
            // custom2Button
            // 
            this.custom2Button.ControlSize            = RibbonControlSize.RibbonControlSizeLarge;
            this.custom2Button.Label                  = "Custom 2";
            this.custom2Button.Name                   = "custom2Button";
            this.custom2Button.ShowImage              = true;
            this.custom2Button.Visible                = false;
            this.custom2Button.Click                 += new RibbonControlEventHandler(this.customButton_Click);
            // 
            // custom3Button
            // 
            this.custom3Button.ControlSize            = RibbonControlSize.RibbonControlSizeLarge;
            this.custom3Button.Label                  = "Custom 3";
            this.custom3Button.Name                   = "custom3Button";
            this.custom3Button.ShowImage              = true;
            this.custom3Button.Visible                = false;
            this.custom3Button.Click                 += new RibbonControlEventHandler(this.customButton_Click);
            // 
            // custom4Button
            // 
            this.custom4Button.ControlSize            = RibbonControlSize.RibbonControlSizeLarge;
            this.custom4Button.Label                  = "Custom 4";
            this.custom4Button.Name                   = "custom4Button";
            this.custom4Button.ShowImage              = true;
            this.custom4Button.Visible                = false;
            this.custom4Button.Click                 += new RibbonControlEventHandler(this.customButton_Click);
            // 
            // custom5Button
            // 
            this.custom5Button.ControlSize            = RibbonControlSize.RibbonControlSizeLarge;
            this.custom5Button.Label                  = "Custom 5";
            this.custom5Button.Name                   = "custom5Button";
            this.custom5Button.ShowImage              = true;
            this.custom5Button.Visible                = false;
            this.custom5Button.Click                 += new RibbonControlEventHandler(this.customButton_Click);
            // 
            // custom6Button
            // 
            this.custom6Button.ControlSize            = RibbonControlSize.RibbonControlSizeLarge;
            this.custom6Button.Label                  = "Custom 6";
            this.custom6Button.Name                   = "custom6Button";
            this.custom6Button.ShowImage              = true;
            this.custom6Button.Visible                = false;
            this.custom6Button.Click                 += new RibbonControlEventHandler(this.customButton_Click);
            // 
            // custom7Button
            // 
            this.custom7Button.ControlSize            = RibbonControlSize.RibbonControlSizeLarge;
            this.custom7Button.Label                  = "Custom 7";
            this.custom7Button.Name                   = "custom7Button";
            this.custom7Button.ShowImage              = true;
            this.custom7Button.Visible                = false;
            this.custom7Button.Click                 += new RibbonControlEventHandler(this.customButton_Click);
            // 
            // custom8Button
            // 
            this.custom8Button.ControlSize            = RibbonControlSize.RibbonControlSizeLarge;
            this.custom8Button.Label                  = "Custom 8";
            this.custom8Button.Name                   = "custom8Button";
            this.custom8Button.ShowImage              = true;
            this.custom8Button.Visible                = false;
            this.custom8Button.Click                 += new RibbonControlEventHandler(this.customButton_Click);
            // 
            // custom9Button
            // 
            this.custom9Button.ControlSize            = RibbonControlSize.RibbonControlSizeLarge;
            this.custom9Button.Label                  = "Custom 9";
            this.custom9Button.Name                   = "custom9Button";
            this.custom9Button.ShowImage              = true;
            this.custom9Button.Visible                = false;
            this.custom9Button.Click                 += new RibbonControlEventHandler(this.customButton_Click);
            // 
            // custom10Button
            // 
            this.custom10Button.ControlSize           = RibbonControlSize.RibbonControlSizeLarge;
            this.custom10Button.Label                 = "Custom 10";
            this.custom10Button.Name                  = "custom10Button";
            this.custom10Button.ShowImage             = true;
            this.custom10Button.Visible               = false;
            this.custom10Button.Click                += new RibbonControlEventHandler(this.customButton_Click);
            //
            // connectionGroup
            // 
            this.connectionGroup.Items.Add(this.logOnSplitButton);
            this.connectionGroup.Items.Add(this.partitionRibbonMenu);
            this.connectionGroup.Items.Add(this.preferencesButton);
            this.connectionGroup.KeyTip               = "C";
            this.connectionGroup.Label                = "Connection";
            this.connectionGroup.Name                 = "connectionGroup";
            this.connectionGroup.Visible              = false;
            // 
            // logOnSplitButton
            // 
            this.logOnSplitButton.ControlSize         = RibbonControlSize.RibbonControlSizeLarge;
            this.logOnSplitButton.Image               = (System.Drawing.Image)resources.GetObject("logOnSplitButton.Image");
            this.logOnSplitButton.Items.Add(this.logOnButton);
            this.logOnSplitButton.Items.Add(this.disconnectButton);
            this.logOnSplitButton.Items.Add(this.configurationButton);
            this.logOnSplitButton.ItemSize            = RibbonControlSize.RibbonControlSizeLarge;
            this.logOnSplitButton.KeyTip              = "C";
            this.logOnSplitButton.Label               = "Log On";
            this.logOnSplitButton.Name                = "logOnSplitButton";
            this.logOnSplitButton.Click              += new RibbonControlEventHandler(this.logOnSplitButton_Click);
            // 
            // logOnButton
            // 
            this.logOnButton.ControlSize              = RibbonControlSize.RibbonControlSizeLarge;
            this.logOnButton.Label                    = "<<log on>>";
            this.logOnButton.Name                     = "logOnButton";
            this.logOnButton.ShowImage                = true;
            this.logOnButton.Visible                  = false;
            this.logOnButton.Click                   += new RibbonControlEventHandler(this.logOnButton_Click);
            // 
            // disconnectButton
            // 
            this.disconnectButton.ControlSize         = RibbonControlSize.RibbonControlSizeLarge;
            this.disconnectButton.Image               = (System.Drawing.Image)resources.GetObject("disconnectButton.Image");
            this.disconnectButton.Label               = "<<disconnect>>";
            this.disconnectButton.Name                = "disconnectButton";
            this.disconnectButton.ShowImage           = true;
            this.disconnectButton.Visible             = false;
            this.disconnectButton.Click              += new RibbonControlEventHandler(this.disconnectButton_Click);
            // 
            // configurationButton
            // 
            this.configurationButton.ControlSize      = RibbonControlSize.RibbonControlSizeLarge;
            this.configurationButton.Image            = Draritix.Producer.Windows.Forms.Properties.Resources.settings_32;
            this.configurationButton.KeyTip           = "C";
            this.configurationButton.Label            = "Configuration...";
            this.configurationButton.Name             = "configurationButton";
            this.configurationButton.ShowImage        = true;
            this.configurationButton.Click           += new RibbonControlEventHandler(this.configurationButton_Click);
            // 
            // partitionRibbonMenu
            // 
            this.partitionRibbonMenu.ControlSize       = RibbonControlSize.RibbonControlSizeLarge;
            this.partitionRibbonMenu.Dynamic           = true;
            this.partitionRibbonMenu.Image             = Draritix.Producer.Windows.Forms.Properties.Resources.partition_64;
            this.partitionRibbonMenu.Label             = "Partition";
            this.partitionRibbonMenu.Name              = "partitionRibbonMenu";
            this.partitionRibbonMenu.ShowImage         = true;
            this.partitionRibbonMenu.Visible           = false;
            // 
            // preferencesButton
            // 
            this.preferencesButton.ControlSize        = RibbonControlSize.RibbonControlSizeLarge;
            this.preferencesButton.Image              = Draritix.Producer.Windows.Forms.Properties.Resources.preferences_32;
            this.preferencesButton.Label              = "Preferences";
            this.preferencesButton.Name               = "preferencesButton";
            this.preferencesButton.ShowImage          = true;
            this.preferencesButton.Visible            = false;
            this.preferencesButton.Click             += new RibbonControlEventHandler(this.myPreferencesButton_Click);
            // 
            // helpGroup
            // 
            this.helpGroup.Items.Add(this.visitForumsActionButton);
            this.helpGroup.Items.Add(this.requestSupportActionButton);
            this.helpGroup.Items.Add(this.toolsSplitButton);
            this.helpGroup.Items.Add(this.helpSplitButton);
            this.helpGroup.Label                       = "Help";
            this.helpGroup.Name                        = "helpGroup";
            // 
            // requestSupportActionButton
            // 
            this.requestSupportActionButton.ControlSize = RibbonControlSize.RibbonControlSizeLarge;
            this.requestSupportActionButton.Image      = (System.Drawing.Image)resources.GetObject("requestSupportActionButton.Image");
            this.requestSupportActionButton.Label      = "Online Assistance";
            this.requestSupportActionButton.Name       = "requestSupportActionButton";
            this.requestSupportActionButton.ShowImage  = true;
            this.requestSupportActionButton.Click     += new RibbonControlEventHandler(this.requestSupportActionButton_Click);
            // 
            // visitForumsActionButton
            // 
            this.visitForumsActionButton.ControlSize   = RibbonControlSize.RibbonControlSizeLarge;
            this.visitForumsActionButton.Image         = global::Draritix.Producer.Control.Properties.Resources.forums_32;
            this.visitForumsActionButton.Label         = "Product Forums";
            this.visitForumsActionButton.Name          = "visitForumsActionButton";
            this.visitForumsActionButton.ShowImage     = true;
            this.visitForumsActionButton.Click        += new RibbonControlEventHandler(this.visitForumsActionButton_Click);
            // 
            // toolsSplitButton
            // 
            this.toolsSplitButton.ControlSize         = RibbonControlSize.RibbonControlSizeLarge;
            this.toolsSplitButton.Image               = global::Draritix.Producer.Control.Properties.Resources.toolbox_48;
            this.toolsSplitButton.Items.Add(this.relocateReferencesButton);
            this.toolsSplitButton.Items.Add(this.reregisterVbaIntegrationButton);
            this.toolsSplitButton.Items.Add(this.translateToolButton);
            this.toolsSplitButton.Items.Add(this.applyStyleButton);
            this.toolsSplitButton.Items.Add(this.hideEmptyRowsButton);
            this.toolsSplitButton.Items.Add(this.checkStructureButton);
            this.toolsSplitButton.Label               = "Tools";
            this.toolsSplitButton.Name                = "toolsSplitButton";
            this.toolsSplitButton.Visible             = false;
            // 
            // relocateReferencesButton
            // 
            this.relocateReferencesButton.Description   = "Relocate references";
            this.relocateReferencesButton.Image         = global::Draritix.Producer.Control.Properties.Resources.relocate_references_16;
            this.relocateReferencesButton.Label         = "Relocate References";
            this.relocateReferencesButton.Name          = "relocateReferencesButton";
            this.relocateReferencesButton.ShowImage     = true;
            this.relocateReferencesButton.Visible       = false;
            this.relocateReferencesButton.Click        += new RibbonControlEventHandler(this.relocateReferencesButton_Click);
            // 
            // reregisterVbaIntegrationButton
            // 
            this.reregisterVbaIntegrationButton.Description = "Re-register VBA Integration";
            this.reregisterVbaIntegrationButton.Image       = global::Draritix.Producer.Control.Properties.Resources.reregister_vba_integration_16;
            this.reregisterVbaIntegrationButton.Label       = "Re-register VBA Integration";
            this.reregisterVbaIntegrationButton.Name        = "reregisterVbaIntegrationButton";
            this.reregisterVbaIntegrationButton.ShowImage   = true;
            this.reregisterVbaIntegrationButton.Visible     = false;
            this.reregisterVbaIntegrationButton.Click      += new RibbonControlEventHandler(this.reregisterVbaIntegrationButton_Click);
            // 
            // translateToolButton
            // 
            this.translateToolButton.Image             = global::Draritix.Producer.Control.Properties.Resources.translate_16;
            this.translateToolButton.Label             = "Translate";
            this.translateToolButton.Name              = "translateToolButton";
            this.translateToolButton.ShowImage         = true;
            this.translateToolButton.Visible           = false;
            this.translateToolButton.Click            += new RibbonControlEventHandler(this.translateToolButton_Click);
            // 
            // applyStyleButton
            // 
            this.applyStyleButton.Image                = global::Draritix.Producer.Control.Properties.Resources.block_16;
            this.applyStyleButton.Label                = "Apply Style";
            this.applyStyleButton.Name                 = "applyStyleButton";
            this.applyStyleButton.ShowImage            = true;
            this.applyStyleButton.Visible              = false;
            this.applyStyleButton.Click               += new RibbonControlEventHandler(this.applyStyleButton_Click);
            // 
            // hideEmptyRowsButton
            // 
            this.hideEmptyRowsButton.Image = Draritix.Producer.Control.Properties.Resources.block_16;
            this.hideEmptyRowsButton.Label = "Hide Empty Rows";
            this.hideEmptyRowsButton.Name = "hideEmptyRowsButton";
            this.hideEmptyRowsButton.ShowImage = true;
            this.hideEmptyRowsButton.Visible = false;
            this.hideEmptyRowsButton.Click += new RibbonControlEventHandler(this.hideEmptyRowsButton_Click);
            // 
            // checkStructureButton
            // 
            this.checkStructureButton.Image            = global::Draritix.Producer.Control.Properties.Resources.upgrade_database_16;
            this.checkStructureButton.Label            = "Check Structure";
            this.checkStructureButton.Name             = "checkStructureButton";
            this.checkStructureButton.ShowImage        = true;
            this.checkStructureButton.Click           += new RibbonControlEventHandler(this.checkStructureButton_Click);
            //
            // helpSplitButton
            // 
            this.helpSplitButton.ControlSize           = RibbonControlSize.RibbonControlSizeLarge;
            this.helpSplitButton.Image                 = global::Draritix.Producer.Windows.Forms.Properties.Resources.help_32;
            this.helpSplitButton.Items.Add(this.openHelpButton);
            this.helpSplitButton.Items.Add(this.openWebSiteButton);
            this.helpSplitButton.Items.Add(this.diagnosticsButton);
            this.helpSplitButton.Items.Add(this.keychainButton);
            this.helpSplitButton.Items.Add(this.releaseNotesButton);
            this.helpSplitButton.Items.Add(this.feedbackButton);
            this.helpSplitButton.Items.Add(this.licenseButton);
            this.helpSplitButton.Items.Add(this.serverLicenseButton);
            this.helpSplitButton.Items.Add(this.aboutButton);
            this.helpSplitButton.KeyTip                = "H";
            this.helpSplitButton.Label                 = "Help";
            this.helpSplitButton.Name                  = "helpSplitButton";
            this.helpSplitButton.Click                += new RibbonControlEventHandler(this.helpButton_Click);
            // 
            // openHelpButton
            // 
            this.openHelpButton.Image                  = global::Draritix.Producer.Windows.Forms.Properties.Resources.help_16;
            this.openHelpButton.KeyTip                 = "W";
            this.openHelpButton.Label                  = "Help";
            this.openHelpButton.Name                   = "openHelpButton";
            this.openHelpButton.ShowImage              = true;
            this.openHelpButton.Click                 += new RibbonControlEventHandler(this.openHelpButton_Click);
            // 
            // openWebSiteButton
            // 
            this.openWebSiteButton.Image                  = (System.Drawing.Image)resources.GetObject("openWebSiteButton.Image");
            this.openWebSiteButton.KeyTip                 = "W";
            this.openWebSiteButton.Label                  = "Draritix Website";
            this.openWebSiteButton.Name                   = "openWebSiteButton";
            this.openWebSiteButton.ShowImage              = true;
            this.openWebSiteButton.Click                 += new RibbonControlEventHandler(this.openWebSiteButton_Click);
            // 
            // diagnosticsButton
            // 
            this.diagnosticsButton.Image                   = (System.Drawing.Image)resources.GetObject("diagnosticsButton.Image");
            this.diagnosticsButton.KeyTip                  = "D";
            this.diagnosticsButton.Label                   = "Diagnostics...";
            this.diagnosticsButton.Name                    = "diagnosticsButton";
            this.diagnosticsButton.ShowImage               = true;
            this.diagnosticsButton.Click                  += new RibbonControlEventHandler(this.diagnosticsButton_Click);
            // 
            // keychainButton
            // 
            this.keychainButton.Image                      = global::Draritix.Producer.Windows.Forms.Properties.Resources.draritix_keychain_16;
            this.keychainButton.KeyTip                     = "K";
            this.keychainButton.Label                      = "Keychain...";
            this.keychainButton.Name                       = "keychainButton";
            this.keychainButton.ShowImage                  = true;
            this.keychainButton.Click                     += new RibbonControlEventHandler(this.keychainButton_Click);
            // 
            // releaseNotesButton
            // 
            this.releaseNotesButton.KeyTip                 = "D";
            this.releaseNotesButton.Label                  = "Release Notes...";
            this.releaseNotesButton.Name                   = "releaseNotesButton";
            this.releaseNotesButton.ShowImage              = true;
            this.releaseNotesButton.Visible                = false;
            this.releaseNotesButton.Click                 += new RibbonControlEventHandler(this.releaseNotesButton_Click);
            // 
            // feedbackButton
            // 
            this.feedbackButton.Image                      = (System.Drawing.Image)resources.GetObject("feedbackButton.Image");
            this.feedbackButton.KeyTip                     = "B";
            this.feedbackButton.Label                      = "Send Feedback...";
            this.feedbackButton.Name                       = "feedbackButton";
            this.feedbackButton.ShowImage                  = true;
            this.feedbackButton.Visible                    = false;
            this.feedbackButton.Click                     += new RibbonControlEventHandler(this.feedbackButton_Click);
            // 
            // licenseButton
            // 
            this.licenseButton.Image                          = (System.Drawing.Image)resources.GetObject("licenseButton.Image");
            this.licenseButton.KeyTip                         = "L";
            this.licenseButton.Label                          = "License...";
            this.licenseButton.Name                           = "licenseButton";
            this.licenseButton.ShowImage                      = true;
            this.licenseButton.Click                         += new RibbonControlEventHandler(this.licenseButton_Click);
            // 
            // serverLicenseButton
            // 
            this.serverLicenseButton.Image                        = (System.Drawing.Image)resources.GetObject("serverLicenseButton.Image");
            this.serverLicenseButton.KeyTip                       = "L";
            this.serverLicenseButton.Label                        = "Server License...";
            this.serverLicenseButton.Name                         = "serverLicenseButton";
            this.serverLicenseButton.ShowImage                    = true;
            this.serverLicenseButton.Click                       += new RibbonControlEventHandler(this.serverLicenseButton_Click);
            // 
            // aboutButton
            // 
            this.aboutButton.Image                         = (System.Drawing.Image)resources.GetObject("aboutButton.Image");
            this.aboutButton.KeyTip                        = "A";
            this.aboutButton.Label                         = "About...";
            this.aboutButton.Name                          = "aboutButton";
            this.aboutButton.ShowImage                     = true;
            this.aboutButton.Click                        += new RibbonControlEventHandler(this.aboutButton_Click);
            // 
            // developerTab
            // 
            this.developerTab.Groups.Add(this.designGroup);
            this.developerTab.Groups.Add(this.toolsGroup);
            this.developerTab.Groups.Add(this.blockInformationGroup);
            this.developerTab.Groups.Add(this.rowInformationGroup);
            this.developerTab.Groups.Add(this.debuggingAndAnalysisGroup);

            this.developerTab.Label                    = "Modeler";
            this.developerTab.Name                     = "developerTab";
            this.developerTab.Visible                  = false;
            // 
            // designGroup
            //
            this.designGroup.Items.Add(this.installDatabaseButton);
            this.designGroup.Items.Add(this.BuildingBlockMenu);
            this.designGroup.Items.Add(this.designModeToggleButton);
            this.designGroup.Items.Add(this.editModelButton);
            this.designGroup.Items.Add(this.validateModelButton);
            this.designGroup.Items.Add(this.upgradeToLatestVersionButton);
            this.designGroup.Items.Add(this.removeDatabaseButton);
            this.designGroup.Label                     = "Design";
            this.designGroup.Name                      = "designGroup";
            this.designGroup.Visible                   = false;
            // 
            // installDatabaseButton
            // 
            this.installDatabaseButton.ControlSize     = RibbonControlSize.RibbonControlSizeLarge;
            this.installDatabaseButton.Image           = global::Draritix.Producer.Control.Properties.Resources.enable_model_32;
            this.installDatabaseButton.KeyTip          = "I";
            this.installDatabaseButton.Label           = "Install database";
            this.installDatabaseButton.Name            = "installDatabaseButton";
            this.installDatabaseButton.ShowImage       = true;
            this.installDatabaseButton.Visible         = false;
            this.installDatabaseButton.Click          += new RibbonControlEventHandler(this.installDatabaseButton_Click);
            // 
            // BuildingBlockMenu
            // 
            this.BuildingBlockMenu.ControlSize         = RibbonControlSize.RibbonControlSizeLarge;
            this.BuildingBlockMenu.Dynamic             = true;
            this.BuildingBlockMenu.Image               = global::Draritix.Producer.Control.Properties.Resources.building_block_32;
            this.BuildingBlockMenu.ItemSize            = RibbonControlSize.RibbonControlSizeLarge;
            this.BuildingBlockMenu.Label               = "Building Blocks";
            this.BuildingBlockMenu.Name                = "BuildingBlockMenu";
            this.BuildingBlockMenu.ShowImage           = true;
            this.BuildingBlockMenu.Visible             = false;
            // 
            // designModeToggleButton
            // 
            this.designModeToggleButton.ControlSize    = RibbonControlSize.RibbonControlSizeLarge;
            this.designModeToggleButton.Image          = global::Draritix.Producer.Windows.Forms.Properties.Resources.design_32;
            this.designModeToggleButton.KeyTip         = "D";
            this.designModeToggleButton.Label          = "Design mode";
            this.designModeToggleButton.Name           = "designModeToggleButton";
            this.designModeToggleButton.ShowImage      = true;
            this.designModeToggleButton.Visible        = false;
            this.designModeToggleButton.Click         += new RibbonControlEventHandler(this.designModeToggleButton_Click);
            // 
            // editModelButton
            // 
            this.editModelButton.ControlSize           = RibbonControlSize.RibbonControlSizeLarge;
            this.editModelButton.Image                 = global::Draritix.Producer.Control.Properties.Resources.edit_model_32;
            this.editModelButton.KeyTip                = "E";
            this.editModelButton.Label                 = "Edit model";
            this.editModelButton.Name                  = "editModelButton";
            this.editModelButton.ShowImage             = true;
            this.editModelButton.Visible               = false;
            this.editModelButton.Click                += new RibbonControlEventHandler(this.editModelButton_Click);
            // 
            // validateModelButton
            // 
            this.validateModelButton.ControlSize       = RibbonControlSize.RibbonControlSizeLarge;
            this.validateModelButton.Image             = global::Draritix.Producer.Control.Properties.Resources.check_database_32;
            this.validateModelButton.KeyTip            = "V";
            this.validateModelButton.Label             = "Validate model";
            this.validateModelButton.Name              = "validateModelButton";
            this.validateModelButton.ShowImage         = true;
            this.validateModelButton.Visible           = false;
            this.validateModelButton.Click            += new RibbonControlEventHandler(this.validateModelButton_Click);
            // 
            // upgradeToLatestVersionButton
            // 
            this.upgradeToLatestVersionButton.ControlSize = RibbonControlSize.RibbonControlSizeLarge;
            this.upgradeToLatestVersionButton.Image       = global::Draritix.Producer.Control.Properties.Resources.upgrade_database_32;
            this.upgradeToLatestVersionButton.KeyTip      = "U";
            this.upgradeToLatestVersionButton.Label       = "Upgrade database";
            this.upgradeToLatestVersionButton.Name        = "upgradeToLatestVersionButton";
            this.upgradeToLatestVersionButton.ShowImage   = true;
            this.upgradeToLatestVersionButton.Visible     = false;
            this.upgradeToLatestVersionButton.Click      += new RibbonControlEventHandler(this.upgradeToLatestVersionButton_Click);
            // 
            // removeDatabaseButton
            // 
            this.removeDatabaseButton.ControlSize      = RibbonControlSize.RibbonControlSizeLarge;
            this.removeDatabaseButton.Image            = global::Draritix.Producer.Control.Properties.Resources.disable_model_32;
            this.removeDatabaseButton.KeyTip           = "R";
            this.removeDatabaseButton.Label            = "Remove database";
            this.removeDatabaseButton.Name             = "removeDatabaseButton";
            this.removeDatabaseButton.ShowImage        = true;
            this.removeDatabaseButton.Visible          = false;
            this.removeDatabaseButton.Click           += new RibbonControlEventHandler(this.removeDatabaseButton_Click);
            //
            // toolsGroup
            // 
            this.toolsGroup.Items.Add(this.queryToolButton);
            this.toolsGroup.Items.Add(this.dataLoaderButton);
            this.toolsGroup.Items.Add(this.studioButton);
            this.toolsGroup.Items.Add(this.dataCacheButton);
            this.toolsGroup.Label                      = "Tools";
            this.toolsGroup.Name                       = "toolsGroup";
            this.toolsGroup.Visible                    = false;
            // 
            // queryToolButton
            // 
            this.queryToolButton.ControlSize           = RibbonControlSize.RibbonControlSizeLarge;
            this.queryToolButton.Image                 = (System.Drawing.Image)resources.GetObject("queryToolButton.Image");
            this.queryToolButton.KeyTip                = "Q";
            this.queryToolButton.Label                 = "Query tool";
            this.queryToolButton.Name                  = "queryToolButton";
            this.queryToolButton.ShowImage             = true;
            this.queryToolButton.Visible               = false;
            this.queryToolButton.Click                += new RibbonControlEventHandler(this.queryToolButton_Click);
            // 
            // dataLoaderButton
            // 
            this.dataLoaderButton.ControlSize          = RibbonControlSize.RibbonControlSizeLarge;
            this.dataLoaderButton.Image                = (System.Drawing.Image)resources.GetObject("dataLoaderButton.Image");
            this.dataLoaderButton.KeyTip               = "D";
            this.dataLoaderButton.Label                = "Data Loader";
            this.dataLoaderButton.Name                 = "dataLoaderButton";
            this.dataLoaderButton.ShowImage            = true;
            this.dataLoaderButton.Click               += new RibbonControlEventHandler(this.dataLoaderButton_Click);
            // 
            // studioButton
            // 
            this.studioButton.ControlSize              = RibbonControlSize.RibbonControlSizeLarge;
            this.studioButton.Image                    = (System.Drawing.Image)resources.GetObject("studioButton.Image");
            this.studioButton.KeyTip                   = "S";
            this.studioButton.Label                    = "Studio";
            this.studioButton.Name                     = "studioButton";
            this.studioButton.ShowImage                = true;
            this.studioButton.Visible                  = false;
            this.studioButton.Click                   += new RibbonControlEventHandler(this.studioButton_Click);
            // 
            // dataCacheButton
            // 
            this.dataCacheButton.ControlSize           = RibbonControlSize.RibbonControlSizeLarge;
            this.dataCacheButton.Image                 = (System.Drawing.Image)resources.GetObject("dataCacheButton.Image");
            this.dataCacheButton.KeyTip                = "Q";
            this.dataCacheButton.Label                 = "Data Cache";
            this.dataCacheButton.Name                  = "dataCacheButton";
            this.dataCacheButton.ShowImage             = true;
            this.dataCacheButton.Click                += new RibbonControlEventHandler(this.dataCacheButton_Click);
            // 
            // blockInformationGroup
            // 
            this.blockInformationGroup.Items.Add(this.blockLabelLabel);
            this.blockInformationGroup.Items.Add(this.blockCodeLabel);
            this.blockInformationGroup.Items.Add(this.blockAccessControlLabel);
            this.blockInformationGroup.KeyTip          = "B";
            this.blockInformationGroup.Label           = "Block Information";
            this.blockInformationGroup.Name            = "blockInformationGroup";
            this.blockInformationGroup.Visible         = false;
            // 
            // blockLabelLabel
            // 
            this.blockLabelLabel.Label                 = "Block:";
            this.blockLabelLabel.Name                  = "blockLabelLabel";
            this.blockLabelLabel.Visible               = false;
            // 
            // blockCodeLabel
            // 
            this.blockCodeLabel.Label                  = "Source:";
            this.blockCodeLabel.Name                   = "blockCodeLabel";
            this.blockCodeLabel.Visible                = false;
            // 
            // blockAccessControlLabel
            // 
            this.blockAccessControlLabel.Label         = "Allow editing:";
            this.blockAccessControlLabel.Name          = "blockAccessControlLabel";
            this.blockAccessControlLabel.Visible       = false;
            //
            // rowInformationGroup
            // 
            this.rowInformationGroup.Items.Add(this.fieldLabel);
            this.rowInformationGroup.Items.Add(this.fieldName);
            this.rowInformationGroup.Items.Add(this.rowUniqueIdLabel);
            this.rowInformationGroup.KeyTip           = "R";
            this.rowInformationGroup.Label            = "Row information";
            this.rowInformationGroup.Name             = "rowInformationGroup";
            this.rowInformationGroup.Visible          = false;
            // 
            // fieldLabel
            // 
            this.fieldLabel.Label                      = "Field:";
            this.fieldLabel.Name                       = "fieldLabel";
            this.fieldLabel.Visible                    = false;
            // 
            // fieldName
            // 
            this.fieldName.Label                       = "Status:";
            this.fieldName.Name                        = "fieldName";
            this.fieldName.Visible                     = false;
            // 
            // rowUniqueIdLabel
            // 
            this.rowUniqueIdLabel.Label                = "Unique id:";
            this.rowUniqueIdLabel.Name                 = "rowUniqueIdLabel";
            this.rowUniqueIdLabel.Visible              = false;
            //
            // debuggingAndAnalysisGroup
            // 
            this.debuggingAndAnalysisGroup.Items.Add(this.ipWorksheetsToggleButton);
            this.debuggingAndAnalysisGroup.Items.Add(this.showTraceButton);
            this.debuggingAndAnalysisGroup.Items.Add(this.markRowAsNewButton);
            this.debuggingAndAnalysisGroup.Items.Add(this.markRowAsUpdatedButton);
            this.debuggingAndAnalysisGroup.KeyTip      = "D";
            this.debuggingAndAnalysisGroup.Label       = "Debug and analysis";
            this.debuggingAndAnalysisGroup.Name        = "debuggingAndAnalysisGroup";
            this.debuggingAndAnalysisGroup.Visible     = false;
            // 
            // ipWorksheetsToggleButton
            // 
            this.ipWorksheetsToggleButton.ControlSize  = RibbonControlSize.RibbonControlSizeLarge;
            this.ipWorksheetsToggleButton.Image        = global::Draritix.Producer.Control.Properties.Resources.database_32;
            this.ipWorksheetsToggleButton.KeyTip       = "W";
            this.ipWorksheetsToggleButton.Label        = "Repository worksheets";
            this.ipWorksheetsToggleButton.Name         = "ipWorksheetsToggleButton";
            this.ipWorksheetsToggleButton.ShowImage    = true;
            this.ipWorksheetsToggleButton.Visible      = false;
            this.ipWorksheetsToggleButton.Click       += new RibbonControlEventHandler(this.ipWorksheetsToggleButton_Click);
            // 
            // showTraceButton
            // 
            this.showTraceButton.ControlSize           = RibbonControlSize.RibbonControlSizeLarge;
            this.showTraceButton.Image                 = global::Draritix.Producer.Windows.Forms.Properties.Resources.trace_32;
            this.showTraceButton.KeyTip                = "T";
            this.showTraceButton.Label                 = "Show trace";
            this.showTraceButton.Name                  = "showTraceButton";
            this.showTraceButton.ShowImage             = true;
            this.showTraceButton.Visible               = false;
            this.showTraceButton.Click                += new RibbonControlEventHandler(this.showTraceButton_Click);
            // 
            // markRowAsNewButton
            // 
            this.markRowAsNewButton.ControlSize        = RibbonControlSize.RibbonControlSizeLarge;
            this.markRowAsNewButton.Image              = global::Draritix.Producer.Control.Properties.Resources.mark_row_as_new_32;
            this.markRowAsNewButton.KeyTip             = "M";
            this.markRowAsNewButton.Label              = "Mark Row as New";
            this.markRowAsNewButton.Name               = "markRowAsNewButton";
            this.markRowAsNewButton.ShowImage          = true;
            this.markRowAsNewButton.Visible            = false;
            this.markRowAsNewButton.Click             += new RibbonControlEventHandler(this.markRowAsNewButton_Click);
            // 
            // markRowAsUpdatedButton
            // 
            this.markRowAsUpdatedButton.ControlSize    = RibbonControlSize.RibbonControlSizeLarge;
            this.markRowAsUpdatedButton.Image          = global::Draritix.Producer.Control.Properties.Resources.mark_row_as_updated_32;
            this.markRowAsUpdatedButton.KeyTip         = "U";
            this.markRowAsUpdatedButton.Label          = "Mark Row as Updated";
            this.markRowAsUpdatedButton.Name           = "markRowAsUpdatedButton";
            this.markRowAsUpdatedButton.ShowImage      = true;
            this.markRowAsUpdatedButton.Visible        = false;
            this.markRowAsUpdatedButton.Click         += new RibbonControlEventHandler(this.markRowAsUpdatedButton_Click);
            //
            // draritixProducerRibbonMenu
            // 
            this.draritixProducerRibbonMenu.Image        = global::Draritix.Producer.Control.Properties.Resources.excel_addin_64;
            this.draritixProducerRibbonMenu.Items.Add(this.preferencesActionButton);
            this.draritixProducerRibbonMenu.Items.Add(this.configurationActionButton);
            this.draritixProducerRibbonMenu.Items.Add(this.aboutActionButton);
            this.draritixProducerRibbonMenu.ItemSize     = RibbonControlSize.RibbonControlSizeLarge;
            this.draritixProducerRibbonMenu.KeyTip       = "I";
            this.draritixProducerRibbonMenu.Label        = "Draritix Control";
            this.draritixProducerRibbonMenu.Name         = "draritixProducerRibbonMenu";
            this.draritixProducerRibbonMenu.ShowImage    = true;
            this.draritixProducerRibbonMenu.Title        = "Change Draritix Control settings";
            this.draritixProducerRibbonMenu.Visible      = false;
            // 
            // preferencesActionButton
            // 
            this.preferencesActionButton.ControlSize      = RibbonControlSize.RibbonControlSizeLarge;
            this.preferencesActionButton.Image            = Draritix.Producer.Windows.Forms.Properties.Resources.preferences_32;
            this.preferencesActionButton.Label            = "Preferences";
            this.preferencesActionButton.Name             = "preferencesActionButton";
            this.preferencesActionButton.ShowImage        = true;
            this.preferencesActionButton.Visible          = false;
            this.preferencesActionButton.Click           += new RibbonControlEventHandler(this.myPreferencesButton_Click);
            // 
            // configurationActionButton
            // 
            this.configurationActionButton.ControlSize    = RibbonControlSize.RibbonControlSizeLarge;
            this.configurationActionButton.Image          = Draritix.Producer.Windows.Forms.Properties.Resources.settings_32;
            this.configurationActionButton.KeyTip         = "C";
            this.configurationActionButton.Label          = "Configuration...";
            this.configurationActionButton.Name           = "configurationActionButton";
            this.configurationActionButton.ShowImage      = true;
            this.configurationActionButton.Click         += new RibbonControlEventHandler(this.configurationButton_Click);
            // 
            // aboutActionButton
            // 
            this.aboutActionButton.ControlSize            = RibbonControlSize.RibbonControlSizeLarge;
            this.aboutActionButton.Image                  = (System.Drawing.Image)resources.GetObject("aboutActionButton.Image");
            this.aboutActionButton.KeyTip                 = "A";
            this.aboutActionButton.Label                  = "About...";
            this.aboutActionButton.Name                   = "aboutActionButton";
            this.aboutActionButton.ShowImage              = true;
            this.aboutActionButton.Click                 += new RibbonControlEventHandler(this.aboutButton_Click);
            // 
            // ActionsRibbon
            // 
            this.Name                      = "ActionsRibbon";
            this.OfficeMenu.Items.Add(this.draritixProducerRibbonMenu);
            this.RibbonType                = "Microsoft.Excel.Workbook";
            this.Tabs.Add(this.actionsTab);
            this.Tabs.Add(this.developerTab);
            this.Load                     += new RibbonUIEventHandler(this.ActionsRibbon_Load);

            this.actionsTab.ResumeLayout(false);
            this.actionsTab.PerformLayout();
            this.documentManagementGroup.ResumeLayout(false);
            this.documentManagementGroup.PerformLayout();
            this.synchronizationGroup.ResumeLayout(false);
            this.synchronizationGroup.PerformLayout();
            this.publishingGroup.ResumeLayout(false);
            this.publishingGroup.PerformLayout();
            this.modelInformationGroup.ResumeLayout(false);
            this.modelInformationGroup.PerformLayout();
            this.blockActionsGroup.ResumeLayout(false);
            this.blockActionsGroup.PerformLayout();
            this.fieldActionsGroup.ResumeLayout(false);
            this.fieldActionsGroup.PerformLayout();
            this.customizationsGroup.ResumeLayout(false);
            this.customizationsGroup.PerformLayout();
            this.connectionGroup.ResumeLayout(false);
            this.connectionGroup.PerformLayout();
            this.helpGroup.ResumeLayout(false);
            this.helpGroup.PerformLayout();
            this.developerTab.ResumeLayout(false);
            this.developerTab.PerformLayout();
            this.designGroup.ResumeLayout(false);
            this.designGroup.PerformLayout();
            this.toolsGroup.ResumeLayout(false);
            this.toolsGroup.PerformLayout();
            this.blockInformationGroup.ResumeLayout(false);
            this.blockInformationGroup.PerformLayout();
            this.rowInformationGroup.ResumeLayout(false);
            this.rowInformationGroup.PerformLayout();
            this.debuggingAndAnalysisGroup.ResumeLayout(false);
            this.debuggingAndAnalysisGroup.PerformLayout();
            this.ResumeLayout(false);
        }


        #region Actions tab ribbon group controls

        #region Document management

        /// <summary>
        /// Document management allows opening an Draritix Control template.
        /// </summary>
        public RibbonButton openIPTemplateButton;

        #endregion

        #region Synchronization

        /// <summary>
        /// Synchronize data with Draritix Control.
        /// </summary>
        public RibbonSplitButton syncSplitButton;

        /// <summary>
        /// Upload data to Draritix Control.
        /// </summary>
        public RibbonButton syncUploadOnlyButton;

        /// <summary>
        /// Download data from Draritix Control.
        /// </summary>
        public RibbonButton syncDownloadOnlyButton;

        /// <summary>
        /// Publish to a new model.
        /// </summary>
        public RibbonButton publishToNewModelButton;

        /// <summary>
        /// Remove downloaded facts.
        /// </summary>
        public RibbonButton removeDownloadedFactsButton;

        /// <summary>
        /// Show information about the worksheet or sheet pending changes.
        /// </summary>
        public RibbonButton pendingChangesButton;

        #endregion

        #region Publication

        /// <summary>
        /// Publish the model.
        /// </summary>
        public RibbonButton publishButton;

        #endregion

        #region Model Information

        /// <summary>
        /// Label showing the model name.
        /// </summary>
        public RibbonLabel modelNameLabel;

        /// <summary>
        /// Label showing the model author.
        /// </summary>
        public RibbonLabel modelAuthorLabel;

        /// <summary>
        /// Edit parameters of the model.
        /// </summary>
        public RibbonButton editParametersButton;

        #endregion

        #region Block actions

        /// <summary>
        /// Add a row.
        /// </summary>
        public RibbonButton addRowButton;

        /// <summary>
        /// Remove the current row.
        /// </summary>
        public RibbonButton removeRowButton;

        #endregion

        #region Field actions

        /// <summary>
        /// Choose a value for the cell.
        /// </summary>
        public RibbonButton chooseFieldValueButton;

        #endregion

        #region Customizations

        /// <summary>
        /// First custom button.
        /// </summary>
        public RibbonButton custom1Button;

        /// <summary>
        /// Second custom button.
        /// </summary>
        public RibbonButton custom2Button;

        /// <summary>
        /// Third custom button.
        /// </summary>
        public RibbonButton custom3Button;

        /// <summary>
        /// Fourth custom button.
        /// </summary>
        public RibbonButton custom4Button;

        /// <summary>
        /// Fifth custom button.
        /// </summary>
        public RibbonButton custom5Button;

        /// <summary>
        /// Sixth custom button.
        /// </summary>
        public RibbonButton custom6Button;

        /// <summary>
        /// Seventh custom button.
        /// </summary>
        public RibbonButton custom7Button;

        /// <summary>
        /// Eighth custom button.
        /// </summary>
        public RibbonButton custom8Button;

        /// <summary>
        /// Ninth custom button.
        /// </summary>
        public RibbonButton custom9Button;

        /// <summary>
        /// Tenth custom button.
        /// </summary>
        public RibbonButton custom10Button;

        #endregion

        #region Connection

        /// <summary>
        /// Log on/Log off button for Draritix Control connection.
        /// </summary>
        public RibbonSplitButton logOnSplitButton;

        /// <summary>
        /// Log on button for Draritix Control connection.
        /// </summary>
        public RibbonButton logOnButton;

        /// <summary>
        /// Log off button for Draritix Control connection.
        /// </summary>
        public RibbonButton disconnectButton;

        /// <summary>
        /// Configuration button for Draritix Control.
        /// </summary>
        public RibbonButton configurationButton;

        /// <summary>
        /// Contains partition control.
        /// </summary>
        public RibbonMenu partitionRibbonMenu;

        /// <summary>
        /// Button to open Preferences
        /// </summary>
        public RibbonButton preferencesButton;

        #endregion

        #region Help

        /// <summary>
        /// Button to open Request Support.
        /// </summary>
        public RibbonButton requestSupportActionButton;

        /// <summary>
        /// Button to open Visit Forums.
        /// </summary>
        public RibbonButton visitForumsActionButton;

        /// <summary>
        /// Button relocate references on sheet.
        /// </summary>
        public RibbonButton relocateReferencesButton;

        /// <summary>
        /// (Re-)register VBA integration on a machine. Some companies restrict the registry from being updated.
        /// In that case another technique is used.
        /// </summary>
        public RibbonButton reregisterVbaIntegrationButton;

        /// <summary>
        /// Translate a range to an external formula.
        /// </summary>
        public RibbonButton translateToolButton;

        /// <summary>
        /// Apply style to the current block as described in the model (font name and size, font color, font style, fill color, date/number format).
        /// </summary>
        public RibbonButton applyStyleButton;

        /// <summary>
        /// Hide empty rows.
        /// </summary>
        public RibbonButton hideEmptyRowsButton;

        /// <summary>
        /// Check the sheet structure and report missing blocks or fields.
        /// Some measures like moving the sheet name may complicate this.
        /// </summary>
        public RibbonButton checkStructureButton;

        /// <summary>
        /// Button to open help.
        /// </summary>
        public RibbonButton openHelpButton;

        /// <summary>
        /// Button to open the vendor website.
        /// </summary>
        public RibbonButton openWebSiteButton;
        
        /// <summary>
        /// Button to open diagnostics.
        /// </summary>
        public RibbonButton diagnosticsButton;

        /// <summary>
        /// Button to open keychain.
        /// </summary>
        public RibbonButton keychainButton;

        /// <summary>
        /// Button to open release notes.
        /// </summary>
        public RibbonButton releaseNotesButton;

        /// <summary>
        /// Button to open feedback.
        /// </summary>
        public RibbonButton feedbackButton;

        /// <summary>
        /// Button to open license.
        /// </summary>
        public RibbonButton licenseButton;

        /// <summary>
        /// Button to open server's license.
        /// </summary>
        public RibbonButton serverLicenseButton;

        /// <summary>
        /// Button to open about.
        /// </summary>
        public RibbonButton aboutButton;

        #endregion

        /// <summary>
        /// Group for help related controls.
        /// </summary>
        public RibbonGroup helpGroup;

        /// <summary>
        /// Group for document management.
        /// </summary>
        public RibbonGroup documentManagementGroup;

        /// <summary>
        /// Group for synchronization related controls.
        /// </summary>
        public RibbonGroup synchronizationGroup;

        /// <summary>
        /// Group for publishing.
        /// </summary>
        public RibbonGroup publishingGroup;

        /// <summary>
        /// Group for model information.
        /// </summary>
        public RibbonGroup modelInformationGroup;

        /// <summary>
        /// Group for block actions.
        /// </summary>
        public RibbonGroup blockActionsGroup;

        /// <summary>
        /// Group for field action related controls.
        /// </summary>
        public RibbonGroup fieldActionsGroup;

        /// <summary>
        /// Group for customizations.
        /// </summary>
        public RibbonGroup customizationsGroup;

        /// <summary>
        /// Group for connection.
        /// </summary>
        public RibbonGroup connectionGroup;

        /// <summary>
        /// Tab holding all Excel Ribbon controls.
        /// </summary>
        public RibbonTab actionsTab;

        #endregion

        #region Tools Split Button Controls

        /// <summary>
        /// Split button to access tools.
        /// </summary>
        public RibbonSplitButton toolsSplitButton;

        #endregion

        #region Help Split Button Controls

        /// <summary>
        /// Split button to access help.
        /// </summary>
        public RibbonSplitButton helpSplitButton;

        #endregion

        #region Developer Tab Ribbon group controls

        #region Design

        /// <summary>
        /// Design management allows installing, updating and removing Draritix Control models.
        /// </summary>
        public RibbonButton installDatabaseButton;

        /// <summary>
        /// Design management allows installing, updating and removing Draritix Control models.
        /// </summary>
        public RibbonButton removeDatabaseButton;

        /// <summary>
        /// Building blocks management allows adding or updating the building blocks in the model.
        /// </summary>
        public RibbonMenu BuildingBlockMenu;

        /// <summary>
        /// Toggles design mode.
        /// </summary>
        public RibbonToggleButton designModeToggleButton;

        /// <summary>
        /// The edit model button allows the user to edit the current model.
        /// </summary>
        public RibbonButton editModelButton;

        /// <summary>
        /// The 'validate model' button allows the user to validate the current model.
        /// </summary>
        public RibbonButton validateModelButton;

        /// <summary>
        /// The 'upgrade model' button allows the user to upgrade the current database.
        /// </summary>
        public RibbonButton upgradeToLatestVersionButton;

        #endregion

        #region Tools

        /// <summary>
        /// Button to open the query tool.
        /// </summary>
        public RibbonButton queryToolButton;

        /// <summary>
        /// Button to open the Data Loader.
        /// </summary>
        public RibbonButton dataLoaderButton;

        /// <summary>
        /// Button to open Studio tool.
        /// </summary>
        public RibbonButton studioButton;

        /// <summary>
        /// Button to open the Data Cache.
        /// </summary>
        public RibbonButton dataCacheButton;

        #endregion

        #region Block Information

        /// <summary>
        /// Label showing the current block.
        /// </summary>
        public RibbonLabel blockLabelLabel;

        /// <summary>
        /// Label showing the source of the current block.
        /// </summary>
        public RibbonLabel blockCodeLabel;

        /// <summary>
        /// Label showing whether editing the current block is allowed.
        /// </summary>
        public RibbonLabel blockAccessControlLabel;

        #endregion

        #region Row Information

        /// <summary>
        /// Label showing the highlighted field.
        /// </summary>
        public RibbonLabel fieldLabel;

        /// <summary>
        /// Label showing the status of the current row.
        /// </summary>
        public RibbonLabel fieldName;

        /// <summary>
        /// Label showing the unique id of the current row.
        /// </summary>
        public RibbonLabel rowUniqueIdLabel;

        #endregion

        #region Debugging and Analysis

        /// <summary>
        /// Show repository specific worksheets.
        /// </summary>
        public RibbonToggleButton ipWorksheetsToggleButton;

        /// <summary>
        /// Show the trace.
        /// </summary>
        public RibbonButton showTraceButton;

        /// <summary>
        /// Mark current row as new.
        /// </summary>
        public RibbonButton markRowAsNewButton;

        /// <summary>
        /// Mark current row as updated.
        /// </summary>
        public RibbonButton markRowAsUpdatedButton;

        #endregion

        /// <summary>
        /// Developer tab is shown to allow editing worksheet and field definitions.
        /// </summary>
        public RibbonTab developerTab;

        /// <summary>
        /// Group for Design Management.
        /// </summary>
        public RibbonGroup designGroup;

        /// <summary>
        /// Group with tools.
        /// </summary>
        public RibbonGroup toolsGroup;

        /// <summary>
        /// Group showing current block Information.
        /// </summary>
        public RibbonGroup blockInformationGroup;

        /// <summary>
        /// Group showing current row information.
        /// </summary>
        public RibbonGroup rowInformationGroup;

        /// <summary>
        /// Group showing debug related actions.
        /// </summary>
        public RibbonGroup debuggingAndAnalysisGroup;

        #endregion

        #region Part of office button controls

        /// <summary>
        /// Top menu draritixProducerRibbonMenu in the office menu.
        /// </summary>
        public RibbonMenu draritixProducerRibbonMenu;
        
        /// <summary>
        /// Button to open About from the top menu.
        /// </summary>
        public RibbonButton aboutActionButton;
        
        /// <summary>
        /// Button to open Preferences from the top menu.
        /// </summary>
        public RibbonButton preferencesActionButton;
        
        /// <summary>
        /// Button to open Configuration from the top menu.
        /// </summary>
        public RibbonButton configurationActionButton;
        #endregion
    }
}
