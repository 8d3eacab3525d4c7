using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Win32;
using Infragistics.Win.UltraWinGrid;

using Draritix.Producer;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Business.Windows.Forms;

public partial class ExplorerForm : AdvancedForm, IDocumentManager
{
    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
	    System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExplorerForm));
	    this.splitContainerLayout = new System.Windows.Forms.SplitContainer();
	    this.treeView = new System.Windows.Forms.TreeView();
	    this.contentToolStripContainer = new System.Windows.Forms.ToolStripContainer();
	    this.mainToolStripContainer = new System.Windows.Forms.ToolStripContainer();
	    this.menuStrip = new System.Windows.Forms.MenuStrip();
	    this.menuItemFileMenu = new System.Windows.Forms.ToolStripMenuItem();
	    this.menuItemExit = new System.Windows.Forms.ToolStripMenuItem();
	    this.menuItemEditMenu = new System.Windows.Forms.ToolStripMenuItem();
	    this.menuItemRefresh = new System.Windows.Forms.ToolStripMenuItem();
	    this.menuItemDevelopment = new System.Windows.Forms.ToolStripMenuItem();
	    this.menuItemQueryTool = new System.Windows.Forms.ToolStripMenuItem();
	    this.menuItemConnectionMenu = new System.Windows.Forms.ToolStripMenuItem();
	    this.menuItemAvailableRestServicesPaused = new System.Windows.Forms.ToolStripMenuItem();
	    this.menuItemSettings = new System.Windows.Forms.ToolStripMenuItem();
	    this.menuItemPreferences = new System.Windows.Forms.ToolStripMenuItem();
	    this.menuItemHelpMenu = new System.Windows.Forms.ToolStripMenuItem();
	    this.menuItemHelp = new System.Windows.Forms.ToolStripMenuItem();
	    this.menuItemWebSite = new System.Windows.Forms.ToolStripMenuItem();
	    this.menuItemDiagnostics = new System.Windows.Forms.ToolStripMenuItem();
	    this.menuItemKeyChain = new System.Windows.Forms.ToolStripMenuItem();
	    this.menuItemReleaseNotes = new System.Windows.Forms.ToolStripMenuItem();
	    this.menuItemSendFeedback = new System.Windows.Forms.ToolStripMenuItem();
	    this.menuItemLicense = new System.Windows.Forms.ToolStripMenuItem();
	    this.menuItemAbout = new System.Windows.Forms.ToolStripMenuItem();
	    this.toolStripSupport = new System.Windows.Forms.ToolStrip();
	    this.toolStripLabelDataset = new System.Windows.Forms.ToolStripLabel();
	    this.toolStripComboBoxDataset = new System.Windows.Forms.ToolStripComboBox();
	    this.toolStripButtonApplyDataset = new System.Windows.Forms.ToolStripButton();
	    this.toolStripTextBoxFilter = new System.Windows.Forms.ToolStripTextBox();
	    this.toolStripButtonOnlineAssistance = new System.Windows.Forms.ToolStripButton();
	    this.toolStripButtonForums = new System.Windows.Forms.ToolStripButton();
	    this.listView = new System.Windows.Forms.ListView();
	    this.gridFind = new Infragistics.Win.UltraWinGrid.UltraGrid();
	    ((System.ComponentModel.ISupportInitialize)(this.splitContainerLayout)).BeginInit();
	    this.splitContainerLayout.Panel1.SuspendLayout();
	    this.splitContainerLayout.Panel2.SuspendLayout();
	    this.splitContainerLayout.SuspendLayout();
	    this.contentToolStripContainer.SuspendLayout();
	    this.mainToolStripContainer.ContentPanel.SuspendLayout();
	    this.mainToolStripContainer.TopToolStripPanel.SuspendLayout();
	    this.mainToolStripContainer.SuspendLayout();
	    this.menuStrip.SuspendLayout();
	    this.toolStripSupport.SuspendLayout();
	    ((System.ComponentModel.ISupportInitialize)(this.gridFind)).BeginInit();
	    this.SuspendLayout();
	    // 
	    // splitContainer1
	    // 
	    this.splitContainerLayout.Dock = System.Windows.Forms.DockStyle.Fill;
	    this.splitContainerLayout.Location = new System.Drawing.Point(0, 0);
	    this.splitContainerLayout.Name = "splitContainer1";
	    // 
	    // splitContainer1.Panel1
	    // 
	    this.splitContainerLayout.Panel1.Controls.Add(this.treeView);
	    // 
	    // splitContainer1.Panel2
	    // 
	    this.splitContainerLayout.Panel2.Controls.Add(this.contentToolStripContainer);
	    this.splitContainerLayout.Size = new System.Drawing.Size(784, 510);
	    this.splitContainerLayout.SplitterDistance = 259;
	    this.splitContainerLayout.TabIndex = 2;
	    // 
	    // treeView
	    // 
	    this.treeView.Dock = System.Windows.Forms.DockStyle.Fill;
	    this.treeView.Location = new System.Drawing.Point(0, 0);
	    this.treeView.Name = "treeView";
	    this.treeView.Size = new System.Drawing.Size(259, 510);
	    this.treeView.TabIndex = 1;
	    // 
	    // toolStripContainer
	    // 
	    // 
	    // toolStripContainer.ContentPanel
	    // 
	    this.contentToolStripContainer.ContentPanel.Size = new System.Drawing.Size(521, 510);
	    this.contentToolStripContainer.Dock = System.Windows.Forms.DockStyle.Fill;
	    this.contentToolStripContainer.LeftToolStripPanelVisible = false;
	    this.contentToolStripContainer.Location = new System.Drawing.Point(0, 0);
	    this.contentToolStripContainer.Name = "toolStripContainer";
	    this.contentToolStripContainer.RightToolStripPanelVisible = false;
	    this.contentToolStripContainer.Size = new System.Drawing.Size(521, 510);
	    this.contentToolStripContainer.TabIndex = 0;
	    this.contentToolStripContainer.Text = "toolStripContainer1";
	    this.contentToolStripContainer.TopToolStripPanelVisible = false;
	    // 
	    // masterToolStripContainer
	    // 
	    // 
	    // masterToolStripContainer.ContentPanel
	    // 
	    this.mainToolStripContainer.ContentPanel.Controls.Add(this.splitContainerLayout);
	    this.mainToolStripContainer.ContentPanel.Margin = new System.Windows.Forms.Padding(1);
	    this.mainToolStripContainer.ContentPanel.Size = new System.Drawing.Size(784, 510);
	    this.mainToolStripContainer.Dock = System.Windows.Forms.DockStyle.Fill;
	    this.mainToolStripContainer.Location = new System.Drawing.Point(0, 0);
	    this.mainToolStripContainer.Margin = new System.Windows.Forms.Padding(1);
	    this.mainToolStripContainer.Name = "masterToolStripContainer";
	    this.mainToolStripContainer.Size = new System.Drawing.Size(784, 561);
	    this.mainToolStripContainer.TabIndex = 3;
	    this.mainToolStripContainer.Text = "masterToolStripContainer";
	    // 
	    // masterToolStripContainer.TopToolStripPanel
	    // 
	    this.mainToolStripContainer.TopToolStripPanel.Controls.Add(this.menuStrip);
	    this.mainToolStripContainer.TopToolStripPanel.Controls.Add(this.toolStripSupport);
	    // 
	    // menuStrip1
	    // 
	    this.menuStrip.Dock = System.Windows.Forms.DockStyle.None;
	    this.menuStrip.Items.AddRange(new ToolStripItem[] {
            this.menuItemFileMenu,
            this.menuItemEditMenu,
            this.menuItemDevelopment,
            this.menuItemConnectionMenu,
            this.menuItemHelpMenu});
	    this.menuStrip.Location = new System.Drawing.Point(0, 0);
	    this.menuStrip.Name = "menuStrip1";
	    this.menuStrip.Padding = new System.Windows.Forms.Padding(6, 2, 6, 2);
	    this.menuStrip.Size = new System.Drawing.Size(784, 24);
	    this.menuStrip.TabIndex = 0;
	    this.menuStrip.Text = "menuStrip1";
	    // 
	    // fileToolStripMenuItem
	    // 
	    this.menuItemFileMenu.DropDownItems.AddRange(new ToolStripItem[] {
            this.menuItemExit});
	    this.menuItemFileMenu.Name = "fileToolStripMenuItem";
	    this.menuItemFileMenu.Size = new System.Drawing.Size(37, 20);
	    this.menuItemFileMenu.Text = "File";
	    // 
	    // exitToolStripMenuItem
	    // 
	    this.menuItemExit.Image = global::Draritix.Business.Windows.Forms.Properties.Resources.exit_16;
	    this.menuItemExit.Name = "exitToolStripMenuItem";
	    this.menuItemExit.ShortcutKeyDisplayString = "";
	    this.menuItemExit.ShortcutKeys = System.Windows.Forms.Keys.F4 | System.Windows.Forms.Keys.Alt;
	    this.menuItemExit.Size = new System.Drawing.Size(134, 22);
	    this.menuItemExit.Text = "Exit";
	    this.menuItemExit.Click += new System.EventHandler(this.HandleCloseMenuItemClick);
	    // 
	    // editToolStripMenuItem
	    // 
	    this.menuItemEditMenu.DropDownItems.AddRange(new ToolStripItem[] {
            this.menuItemRefresh});
	    this.menuItemEditMenu.Name = "editToolStripMenuItem";
	    this.menuItemEditMenu.Size = new System.Drawing.Size(39, 20);
	    this.menuItemEditMenu.Text = "Edit";
	    // 
	    // refreshToolStripMenuItem
	    // 
	    this.menuItemRefresh.Name = "refreshToolStripMenuItem";
	    this.menuItemRefresh.ShortcutKeys = System.Windows.Forms.Keys.F5;
	    this.menuItemRefresh.Size = new System.Drawing.Size(132, 22);
	    this.menuItemRefresh.Text = "Refresh";
	    // 
	    // developmentToolStripMenuItem
	    // 
	    this.menuItemDevelopment.DropDownItems.AddRange(new ToolStripItem[] {
            this.menuItemQueryTool});
	    this.menuItemDevelopment.Name = "developmentToolStripMenuItem";
	    this.menuItemDevelopment.Size = new System.Drawing.Size(90, 20);
	    this.menuItemDevelopment.Text = "Development";
	    // 
	    // queryToolToolStripMenuItem
	    // 
	    this.menuItemQueryTool.Name = "queryToolToolStripMenuItem";
	    this.menuItemQueryTool.Size = new System.Drawing.Size(183, 22);
	    this.menuItemQueryTool.Text = "Draritix Query Tool";
	    this.menuItemQueryTool.Click += new System.EventHandler(this.HandleQueryMenuItemClick);
	    // 
	    // connectionToolStripMenuItem
	    // 
	    this.menuItemConnectionMenu.DropDownItems.AddRange(new ToolStripItem[] {
            this.menuItemAvailableRestServicesPaused,
            this.menuItemSettings,
            this.menuItemPreferences});
	    this.menuItemConnectionMenu.Name = "connectionToolStripMenuItem";
	    this.menuItemConnectionMenu.Size = new System.Drawing.Size(81, 20);
	    this.menuItemConnectionMenu.Text = "Connection";
	    // 
	    // connectToolStripMenuItem
	    // 
	    this.menuItemAvailableRestServicesPaused.Image = global::Draritix.Business.Windows.Forms.Properties.Resources.connect_16;
	    this.menuItemAvailableRestServicesPaused.Name = "connectToolStripMenuItem";
	    this.menuItemAvailableRestServicesPaused.Size = new System.Drawing.Size(135, 22);
	    this.menuItemAvailableRestServicesPaused.Text = "Connect";
	    this.menuItemAvailableRestServicesPaused.Click += new System.EventHandler(this.HandleLogOnMenuItemClick);
	    // 
	    // settingsToolStripMenuItem
	    // 
	    this.menuItemSettings.Image = global::Draritix.Business.Windows.Forms.Properties.Resources.settings_16;
	    this.menuItemSettings.Name = "settingsToolStripMenuItem";
	    this.menuItemSettings.Size = new System.Drawing.Size(135, 22);
	    this.menuItemSettings.Text = "Settings";
	    this.menuItemSettings.Click += new System.EventHandler(this.HandleConfigurationMenuItemClick);
	    // 
	    // preferencesToolStripMenuItem
	    // 
	    this.menuItemPreferences.Image = global::Draritix.Business.Windows.Forms.Properties.Resources.preferences_16;
	    this.menuItemPreferences.Name = "preferencesToolStripMenuItem";
	    this.menuItemPreferences.Size = new System.Drawing.Size(135, 22);
	    this.menuItemPreferences.Text = "Preferences";
	    this.menuItemPreferences.Click += new System.EventHandler(this.HandlePreferencesMenuItemClick);
	    // 
	    // helpToolStripMenuItem
	    // 
	    this.menuItemHelpMenu.DropDownItems.AddRange(new ToolStripItem[] {
            this.menuItemHelp,
            this.menuItemWebSite,
            this.menuItemDiagnostics,
            this.menuItemKeyChain,
            this.menuItemReleaseNotes,
            this.menuItemSendFeedback,
            this.menuItemLicense,
            this.menuItemAbout});
	    this.menuItemHelpMenu.Name = "helpToolStripMenuItem";
	    this.menuItemHelpMenu.Size = new System.Drawing.Size(44, 20);
	    this.menuItemHelpMenu.Text = "Help";
	    // 
	    // helpContentsToolStripMenuItem
	    // 
	    this.menuItemHelp.Image = global::Draritix.Business.Windows.Forms.Properties.Resources.help_16;
	    this.menuItemHelp.Name = "helpContentsToolStripMenuItem";
	    this.menuItemHelp.ShortcutKeys = System.Windows.Forms.Keys.F1;
	    this.menuItemHelp.Size = new System.Drawing.Size(167, 22);
	    this.menuItemHelp.Text = "Help";
	    this.menuItemHelp.Click += new System.EventHandler(this.HandleHelpMenuItemClick);
	    // 
	    // draritixWebsiteToolStripMenuItem
	    // 
	    this.menuItemWebSite.Image = global::Draritix.Business.Windows.Forms.Properties.Resources.url_16;
	    this.menuItemWebSite.Name = "draritixWebsiteToolStripMenuItem";
	    this.menuItemWebSite.Size = new System.Drawing.Size(167, 22);
	    this.menuItemWebSite.Text = "Draritix Website";
	    this.menuItemWebSite.Click += new System.EventHandler(this.HandleDraritixWebsiteMenuItemClick);
	    // 
	    // diagnosticsToolStripMenuItem
	    // 
	    this.menuItemDiagnostics.Image = global::Draritix.Business.Windows.Forms.Properties.Resources.diagnostics_16;
	    this.menuItemDiagnostics.Name = "diagnosticsToolStripMenuItem";
	    this.menuItemDiagnostics.Size = new System.Drawing.Size(167, 22);
	    this.menuItemDiagnostics.Text = "Diagnostics";
	    this.menuItemDiagnostics.Click += new System.EventHandler(this.HandleDiagnosticsMenuItemClick);
	    // 
	    // keychainToolStripMenuItem
	    // 
	    this.menuItemKeyChain.Image = global::Draritix.Producer.Windows.Forms.Properties.Resources.draritix_keychain_16;
	    this.menuItemKeyChain.Name = "keychainToolStripMenuItem";
	    this.menuItemKeyChain.Size = new System.Drawing.Size(167, 22);
	    this.menuItemKeyChain.Click += new System.EventHandler(this.HandleKeychainMenuItemClick);
	    // 
	    // releaseNotesToolStripMenuItem
	    // 
	    this.menuItemReleaseNotes.Image = global::Draritix.Business.Windows.Forms.Properties.Resources.release_notes_16;
	    this.menuItemReleaseNotes.Name = "releaseNotesToolStripMenuItem";
	    this.menuItemReleaseNotes.Size = new System.Drawing.Size(167, 22);
	    this.menuItemReleaseNotes.Text = "Release Notes";
	    this.menuItemReleaseNotes.Click += new System.EventHandler(this.HandleLicenseNotesMenuItemClick);
	    // 
	    // feedbackToolStripMenuItem
	    // 
	    this.menuItemSendFeedback.Image = global::Draritix.Business.Windows.Forms.Properties.Resources.feedback_16;
	    this.menuItemSendFeedback.Name = "feedbackToolStripMenuItem";
	    this.menuItemSendFeedback.Size = new System.Drawing.Size(167, 22);
	    this.menuItemSendFeedback.Text = "Send feedback...";
	    this.menuItemSendFeedback.Click += new System.EventHandler(this.HandleFeedbackMenuItemClick);
	    // 
	    // licenseToolStripMenuItem
	    // 
	    this.menuItemLicense.Image = global::Draritix.Business.Windows.Forms.Properties.Resources.agreement_16;
	    this.menuItemLicense.Name = "licenseToolStripMenuItem";
	    this.menuItemLicense.Size = new System.Drawing.Size(167, 22);
	    this.menuItemLicense.Text = "License";
	    this.menuItemLicense.Click += new System.EventHandler(this.HandleLicenseMenuItemClick);
	    // 
	    // aboutToolStripMenuItem
	    // 
	    this.menuItemAbout.Image = global::Draritix.Business.Windows.Forms.Properties.Resources.business_16;
	    this.menuItemAbout.Name = "aboutToolStripMenuItem";
	    this.menuItemAbout.Size = new System.Drawing.Size(167, 22);
	    this.menuItemAbout.Text = "About";
	    this.menuItemAbout.Click += new System.EventHandler(this.HandleAboutMenuItemClick);
	    // 
	    // toolStrip1
	    // 
	    this.toolStripSupport.Dock = System.Windows.Forms.DockStyle.None;
	    this.toolStripSupport.Items.AddRange(new ToolStripItem[] {
            this.toolStripLabelDataset,
            this.toolStripComboBoxDataset,
            this.toolStripButtonApplyDataset,
            this.toolStripTextBoxFilter,
            this.toolStripButtonOnlineAssistance});
	    this.toolStripSupport.Location = new System.Drawing.Point(0, 24);
	    this.toolStripSupport.Name = "toolStrip1";
	    this.toolStripSupport.Size = new System.Drawing.Size(784, 27);
	    this.toolStripSupport.Stretch = true;
	    this.toolStripSupport.TabIndex = 1;
	    // 
	    // partitionsToolStripLabel
	    // 
	    this.toolStripLabelDataset.Name = "partitionsToolStripLabel";
	    this.toolStripLabelDataset.Size = new System.Drawing.Size(0, 24);
	    // 
	    // partitionsToolStripComboBoxWithToolTip
	    // 
	    this.toolStripComboBoxDataset.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
	    this.toolStripComboBoxDataset.DropDownWidth = 300;
	    this.toolStripComboBoxDataset.Name = "partitionsToolStripComboBoxWithToolTip";
	    this.toolStripComboBoxDataset.Size = new System.Drawing.Size(250, 27);
	    // 
	    // searchToolStripButton
	    // 
	    this.toolStripButtonApplyDataset.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
	    this.toolStripButtonApplyDataset.AutoSize = false;
	    this.toolStripButtonApplyDataset.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("searchToolStripButton.BackgroundImage")));
	    this.toolStripButtonApplyDataset.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
	    this.toolStripButtonApplyDataset.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
	    this.toolStripButtonApplyDataset.Margin = new System.Windows.Forms.Padding(0, 1, 5, 2);
	    this.toolStripButtonApplyDataset.Name = "searchToolStripButton";
	    this.toolStripButtonApplyDataset.Size = new System.Drawing.Size(22, 22);
	    this.toolStripButtonApplyDataset.Click += new System.EventHandler(this.HandleSearchToolStripButtonClick);
	    // 
	    // searchToolStripTextBox
	    // 
	    this.toolStripTextBoxFilter.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
	    this.toolStripTextBoxFilter.AutoSize = false;
	    this.toolStripTextBoxFilter.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
	    this.toolStripTextBoxFilter.Name = "searchToolStripTextBox";
	    this.toolStripTextBoxFilter.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
	    this.toolStripTextBoxFilter.Size = new System.Drawing.Size(250, 23);
	    // 
	    // onlineAssistanceButton
	    // 
	    this.toolStripButtonOnlineAssistance.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
	    this.toolStripButtonOnlineAssistance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(17)))), ((int)(((byte)(150)))), ((int)(((byte)(233)))));
	    this.toolStripButtonOnlineAssistance.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
	    this.toolStripButtonOnlineAssistance.ForeColor = System.Drawing.Color.White;
	    this.toolStripButtonOnlineAssistance.Image = global::Draritix.Business.Windows.Forms.Properties.Resources.support_16;
	    this.toolStripButtonOnlineAssistance.ImageTransparentColor = System.Drawing.Color.Magenta;
	    this.toolStripButtonOnlineAssistance.Margin = new System.Windows.Forms.Padding(0, 1, 5, 2);
	    this.toolStripButtonOnlineAssistance.Name = "onlineAssistanceButton";
	    this.toolStripButtonOnlineAssistance.Padding = new System.Windows.Forms.Padding(5, 2, 8, 2);
	    this.toolStripButtonOnlineAssistance.Size = new System.Drawing.Size(136, 24);
	    this.toolStripButtonOnlineAssistance.Text = "Online Assistance";
	    this.toolStripButtonOnlineAssistance.Click += new System.EventHandler(this.HandleAssistanceMenuItemClick);
	    // 
	    // searchResultListView
	    // 
	    this.listView.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
	    this.listView.FullRowSelect = true;
	    this.listView.Location = new System.Drawing.Point(610, 27);
	    this.listView.MultiSelect = false;
	    this.listView.Name = "searchResultListView";
	    this.listView.Size = new System.Drawing.Size(293, 575);
	    this.listView.TabIndex = 0;
	    this.listView.UseCompatibleStateImageBehavior = false;
	    this.listView.View = System.Windows.Forms.View.Tile;
	    this.listView.Visible = false;
	    // 
	    // searchResultUltraGrid
	    // 
	    this.gridFind.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
	    this.gridFind.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
	    this.gridFind.DisplayLayout.GroupByBox.Hidden = true;
	    this.gridFind.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
	    this.gridFind.DisplayLayout.Override.AllowRowSummaries = AllowRowSummaries.True;
	    this.gridFind.DisplayLayout.Override.RowSelectorHeaderStyle = RowSelectorHeaderStyle.ColumnChooserButton;
	    this.gridFind.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
	    this.gridFind.DisplayLayout.UseFixedHeaders = true;
	    this.gridFind.Location = new System.Drawing.Point(616, 27);
	    this.gridFind.Name = "searchResultUltraGrid";
	    this.gridFind.Size = new System.Drawing.Size(287, 575);
	    this.gridFind.TabIndex = 4;
	    this.gridFind.Text = "searchResultUltraGrid";
	    this.gridFind.Visible = false;
	    // 
	    // ExplorerForm
	    // 
	    this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
	    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
	    this.ClientSize = new System.Drawing.Size(784, 561);
	    this.Controls.Add(this.mainToolStripContainer);
	    this.Controls.Add(this.listView);
	    this.Controls.Add(this.gridFind);
	    this.MainMenuStrip = this.menuStrip;
	    this.Name = "ExplorerForm";
	    this.Text = "Explorer";
	    this.WindowState = FormWindowState.Maximized;
	    this.splitContainerLayout.Panel1.ResumeLayout(false);
	    this.splitContainerLayout.Panel2.ResumeLayout(false);
	    ((System.ComponentModel.ISupportInitialize)(this.splitContainerLayout)).EndInit();
	    this.splitContainerLayout.ResumeLayout(false);
	    this.contentToolStripContainer.ResumeLayout(false);
	    this.contentToolStripContainer.PerformLayout();
	    this.mainToolStripContainer.ContentPanel.ResumeLayout(false);
	    this.mainToolStripContainer.TopToolStripPanel.ResumeLayout(false);
	    this.mainToolStripContainer.TopToolStripPanel.PerformLayout();
	    this.mainToolStripContainer.ResumeLayout(false);
	    this.mainToolStripContainer.PerformLayout();
	    this.menuStrip.ResumeLayout(false);
	    this.menuStrip.PerformLayout();
	    this.toolStripSupport.ResumeLayout(false);
	    this.toolStripSupport.PerformLayout();
	    ((System.ComponentModel.ISupportInitialize)(this.gridFind)).EndInit();
	    this.ResumeLayout(false);
	    InitializeGridComponent();
    }
    #endregion

}
