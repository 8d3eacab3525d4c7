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
	    this.he = new System.Windows.Forms.SplitContainer();
	    this.hf = new System.Windows.Forms.TreeView();
	    this.hg = new System.Windows.Forms.ToolStripContainer();
	    this.hh = new System.Windows.Forms.ToolStripContainer();
	    this.hi = new System.Windows.Forms.MenuStrip();
	    this.hj = new System.Windows.Forms.ToolStripMenuItem();
	    this.hr = new System.Windows.Forms.ToolStripMenuItem();
	    this.hk = new System.Windows.Forms.ToolStripMenuItem();
	    this.il = new System.Windows.Forms.ToolStripMenuItem();
	    this.ij = new System.Windows.Forms.ToolStripMenuItem();
	    this.ik = new System.Windows.Forms.ToolStripMenuItem();
	    this.ht = new System.Windows.Forms.ToolStripMenuItem();
	    this.hu = new System.Windows.Forms.ToolStripMenuItem();
	    this.hv = new System.Windows.Forms.ToolStripMenuItem();
	    this.hw = new System.Windows.Forms.ToolStripMenuItem();
	    this.hl = new System.Windows.Forms.ToolStripMenuItem();
	    this.hy = new System.Windows.Forms.ToolStripMenuItem();
	    this.hx = new System.Windows.Forms.ToolStripMenuItem();
	    this.hm = new System.Windows.Forms.ToolStripMenuItem();
	    this.ho = new System.Windows.Forms.ToolStripMenuItem();
	    this.hn = new System.Windows.Forms.ToolStripMenuItem();
	    this.hs = new System.Windows.Forms.ToolStripMenuItem();
	    this.hp = new System.Windows.Forms.ToolStripMenuItem();
	    this.hq = new System.Windows.Forms.ToolStripMenuItem();
	    this.hz = new System.Windows.Forms.ToolStrip();
	    this.ic = new System.Windows.Forms.ToolStripLabel();
	    this.id = new System.Windows.Forms.ToolStripComboBox();
	    this.ie = new System.Windows.Forms.ToolStripButton();
	    this.ig = new System.Windows.Forms.ToolStripTextBox();
	    this.ia = new System.Windows.Forms.ToolStripButton();
	    this.ib = new System.Windows.Forms.ToolStripButton();
	    this.ih = new System.Windows.Forms.ListView();
	    this.ii = new Infragistics.Win.UltraWinGrid.UltraGrid();
	    ((System.ComponentModel.ISupportInitialize)(this.he)).BeginInit();
	    this.he.Panel1.SuspendLayout();
	    this.he.Panel2.SuspendLayout();
	    this.he.SuspendLayout();
	    this.hg.SuspendLayout();
	    this.hh.ContentPanel.SuspendLayout();
	    this.hh.TopToolStripPanel.SuspendLayout();
	    this.hh.SuspendLayout();
	    this.hi.SuspendLayout();
	    this.hz.SuspendLayout();
	    ((System.ComponentModel.ISupportInitialize)(this.ii)).BeginInit();
	    this.SuspendLayout();
	    // 
	    // splitContainer1
	    // 
	    this.he.Dock = System.Windows.Forms.DockStyle.Fill;
	    this.he.Location = new System.Drawing.Point(0, 0);
	    this.he.Name = "splitContainer1";
	    // 
	    // splitContainer1.Panel1
	    // 
	    this.he.Panel1.Controls.Add(this.hf);
	    // 
	    // splitContainer1.Panel2
	    // 
	    this.he.Panel2.Controls.Add(this.hg);
	    this.he.Size = new System.Drawing.Size(784, 510);
	    this.he.SplitterDistance = 259;
	    this.he.TabIndex = 2;
	    // 
	    // treeView
	    // 
	    this.hf.Dock = System.Windows.Forms.DockStyle.Fill;
	    this.hf.Location = new System.Drawing.Point(0, 0);
	    this.hf.Name = "treeView";
	    this.hf.Size = new System.Drawing.Size(259, 510);
	    this.hf.TabIndex = 1;
	    // 
	    // toolStripContainer
	    // 
	    // 
	    // toolStripContainer.ContentPanel
	    // 
	    this.hg.ContentPanel.Size = new System.Drawing.Size(521, 510);
	    this.hg.Dock = System.Windows.Forms.DockStyle.Fill;
	    this.hg.LeftToolStripPanelVisible = false;
	    this.hg.Location = new System.Drawing.Point(0, 0);
	    this.hg.Name = "toolStripContainer";
	    this.hg.RightToolStripPanelVisible = false;
	    this.hg.Size = new System.Drawing.Size(521, 510);
	    this.hg.TabIndex = 0;
	    this.hg.Text = "toolStripContainer1";
	    this.hg.TopToolStripPanelVisible = false;
	    // 
	    // masterToolStripContainer
	    // 
	    // 
	    // masterToolStripContainer.ContentPanel
	    // 
	    this.hh.ContentPanel.Controls.Add(this.he);
	    this.hh.ContentPanel.Margin = new System.Windows.Forms.Padding(1);
	    this.hh.ContentPanel.Size = new System.Drawing.Size(784, 510);
	    this.hh.Dock = System.Windows.Forms.DockStyle.Fill;
	    this.hh.Location = new System.Drawing.Point(0, 0);
	    this.hh.Margin = new System.Windows.Forms.Padding(1);
	    this.hh.Name = "masterToolStripContainer";
	    this.hh.Size = new System.Drawing.Size(784, 561);
	    this.hh.TabIndex = 3;
	    this.hh.Text = "masterToolStripContainer";
	    // 
	    // masterToolStripContainer.TopToolStripPanel
	    // 
	    this.hh.TopToolStripPanel.Controls.Add(this.hi);
	    this.hh.TopToolStripPanel.Controls.Add(this.hz);
	    // 
	    // menuStrip1
	    // 
	    this.hi.Dock = System.Windows.Forms.DockStyle.None;
	    this.hi.Items.AddRange(new ToolStripItem[] {
            this.hj,
            this.hk,
            this.ij,
            this.ht,
            this.hl});
	    this.hi.Location = new System.Drawing.Point(0, 0);
	    this.hi.Name = "menuStrip1";
	    this.hi.Padding = new System.Windows.Forms.Padding(6, 2, 6, 2);
	    this.hi.Size = new System.Drawing.Size(784, 24);
	    this.hi.TabIndex = 0;
	    this.hi.Text = "menuStrip1";
	    // 
	    // fileToolStripMenuItem
	    // 
	    this.hj.DropDownItems.AddRange(new ToolStripItem[] {
            this.hr});
	    this.hj.Name = "fileToolStripMenuItem";
	    this.hj.Size = new System.Drawing.Size(37, 20);
	    this.hj.Text = "File";
	    // 
	    // exitToolStripMenuItem
	    // 
	    this.hr.Image = global::Draritix.Business.Windows.Forms.Properties.Resources.exit_16;
	    this.hr.Name = "exitToolStripMenuItem";
	    this.hr.ShortcutKeyDisplayString = "";
	    this.hr.ShortcutKeys = System.Windows.Forms.Keys.F4 | System.Windows.Forms.Keys.Alt;
	    this.hr.Size = new System.Drawing.Size(134, 22);
	    this.hr.Text = "Exit";
	    this.hr.Click += new System.EventHandler(this.m_exitToolStripMenuItem_Click);
	    // 
	    // editToolStripMenuItem
	    // 
	    this.hk.DropDownItems.AddRange(new ToolStripItem[] {
            this.il});
	    this.hk.Name = "editToolStripMenuItem";
	    this.hk.Size = new System.Drawing.Size(39, 20);
	    this.hk.Text = "Edit";
	    // 
	    // refreshToolStripMenuItem
	    // 
	    this.il.Name = "refreshToolStripMenuItem";
	    this.il.ShortcutKeys = System.Windows.Forms.Keys.F5;
	    this.il.Size = new System.Drawing.Size(132, 22);
	    this.il.Text = "Refresh";
	    // 
	    // developmentToolStripMenuItem
	    // 
	    this.ij.DropDownItems.AddRange(new ToolStripItem[] {
            this.ik});
	    this.ij.Name = "developmentToolStripMenuItem";
	    this.ij.Size = new System.Drawing.Size(90, 20);
	    this.ij.Text = "Development";
	    // 
	    // queryToolToolStripMenuItem
	    // 
	    this.ik.Name = "queryToolToolStripMenuItem";
	    this.ik.Size = new System.Drawing.Size(183, 22);
	    this.ik.Text = "Draritix Query Tool";
	    this.ik.Click += new System.EventHandler(this.m_queryToolToolStripMenuItem_Click);
	    // 
	    // connectionToolStripMenuItem
	    // 
	    this.ht.DropDownItems.AddRange(new ToolStripItem[] {
            this.hu,
            this.hv,
            this.hw});
	    this.ht.Name = "connectionToolStripMenuItem";
	    this.ht.Size = new System.Drawing.Size(81, 20);
	    this.ht.Text = "Connection";
	    // 
	    // connectToolStripMenuItem
	    // 
	    this.hu.Image = global::Draritix.Business.Windows.Forms.Properties.Resources.connect_16;
	    this.hu.Name = "connectToolStripMenuItem";
	    this.hu.Size = new System.Drawing.Size(135, 22);
	    this.hu.Text = "Connect";
	    this.hu.Click += new System.EventHandler(this.m_connectToolStripMenuItem_Click);
	    // 
	    // settingsToolStripMenuItem
	    // 
	    this.hv.Image = global::Draritix.Business.Windows.Forms.Properties.Resources.settings_16;
	    this.hv.Name = "settingsToolStripMenuItem";
	    this.hv.Size = new System.Drawing.Size(135, 22);
	    this.hv.Text = "Settings";
	    this.hv.Click += new System.EventHandler(this.m_settingsToolStripMenuItem_Click);
	    // 
	    // preferencesToolStripMenuItem
	    // 
	    this.hw.Image = global::Draritix.Business.Windows.Forms.Properties.Resources.preferences_16;
	    this.hw.Name = "preferencesToolStripMenuItem";
	    this.hw.Size = new System.Drawing.Size(135, 22);
	    this.hw.Text = "Preferences";
	    this.hw.Click += new System.EventHandler(this.m_preferencesToolStripMenuItem_Click);
	    // 
	    // helpToolStripMenuItem
	    // 
	    this.hl.DropDownItems.AddRange(new ToolStripItem[] {
            this.hy,
            this.hx,
            this.hm,
            this.ho,
            this.hn,
            this.hs,
            this.hp,
            this.hq});
	    this.hl.Name = "helpToolStripMenuItem";
	    this.hl.Size = new System.Drawing.Size(44, 20);
	    this.hl.Text = "Help";
	    // 
	    // helpContentsToolStripMenuItem
	    // 
	    this.hy.Image = global::Draritix.Business.Windows.Forms.Properties.Resources.help_16;
	    this.hy.Name = "helpContentsToolStripMenuItem";
	    this.hy.ShortcutKeys = System.Windows.Forms.Keys.F1;
	    this.hy.Size = new System.Drawing.Size(167, 22);
	    this.hy.Text = "Help";
	    this.hy.Click += new System.EventHandler(this.m_helpContentsToolStripMenuItem_Click);
	    // 
	    // draritixWebsiteToolStripMenuItem
	    // 
	    this.hx.Image = global::Draritix.Business.Windows.Forms.Properties.Resources.url_16;
	    this.hx.Name = "draritixWebsiteToolStripMenuItem";
	    this.hx.Size = new System.Drawing.Size(167, 22);
	    this.hx.Text = "Draritix Website";
	    this.hx.Click += new System.EventHandler(this.m_draritixWebsiteToolStripMenuItem_Click);
	    // 
	    // diagnosticsToolStripMenuItem
	    // 
	    this.hm.Image = global::Draritix.Business.Windows.Forms.Properties.Resources.diagnostics_16;
	    this.hm.Name = "diagnosticsToolStripMenuItem";
	    this.hm.Size = new System.Drawing.Size(167, 22);
	    this.hm.Text = "Diagnostics";
	    this.hm.Click += new System.EventHandler(this.m_diagnosticsToolStripMenuItem_Click);
	    // 
	    // keychainToolStripMenuItem
	    // 
	    this.ho.Image = global::Draritix.Producer.Windows.Forms.Properties.Resources.draritix_keychain_16;
	    this.ho.Name = "keychainToolStripMenuItem";
	    this.ho.Size = new System.Drawing.Size(167, 22);
	    this.ho.Click += new System.EventHandler(this.m_keychainToolStripMenuItem_Click);
	    // 
	    // releaseNotesToolStripMenuItem
	    // 
	    this.hn.Image = global::Draritix.Business.Windows.Forms.Properties.Resources.release_notes_16;
	    this.hn.Name = "releaseNotesToolStripMenuItem";
	    this.hn.Size = new System.Drawing.Size(167, 22);
	    this.hn.Text = "Release Notes";
	    this.hn.Click += new System.EventHandler(this.m_releaseNotesToolStripMenuItem_Click);
	    // 
	    // feedbackToolStripMenuItem
	    // 
	    this.hs.Image = global::Draritix.Business.Windows.Forms.Properties.Resources.feedback_16;
	    this.hs.Name = "feedbackToolStripMenuItem";
	    this.hs.Size = new System.Drawing.Size(167, 22);
	    this.hs.Text = "Send feedback...";
	    this.hs.Click += new System.EventHandler(this.m_feedbackToolStripMenuItem_Click);
	    // 
	    // licenseToolStripMenuItem
	    // 
	    this.hp.Image = global::Draritix.Business.Windows.Forms.Properties.Resources.agreement_16;
	    this.hp.Name = "licenseToolStripMenuItem";
	    this.hp.Size = new System.Drawing.Size(167, 22);
	    this.hp.Text = "License";
	    this.hp.Click += new System.EventHandler(this.m_licenseToolStripMenuItem_Click);
	    // 
	    // aboutToolStripMenuItem
	    // 
	    this.hq.Image = global::Draritix.Business.Windows.Forms.Properties.Resources.business_16;
	    this.hq.Name = "aboutToolStripMenuItem";
	    this.hq.Size = new System.Drawing.Size(167, 22);
	    this.hq.Text = "About";
	    this.hq.Click += new System.EventHandler(this.m_aboutToolStripMenuItem_Click);
	    // 
	    // toolStrip1
	    // 
	    this.hz.Dock = System.Windows.Forms.DockStyle.None;
	    this.hz.Items.AddRange(new ToolStripItem[] {
            this.ic,
            this.id,
            this.ie,
            this.ig,
            this.ia});
	    this.hz.Location = new System.Drawing.Point(0, 24);
	    this.hz.Name = "toolStrip1";
	    this.hz.Size = new System.Drawing.Size(784, 27);
	    this.hz.Stretch = true;
	    this.hz.TabIndex = 1;
	    // 
	    // partitionsToolStripLabel
	    // 
	    this.ic.Name = "partitionsToolStripLabel";
	    this.ic.Size = new System.Drawing.Size(0, 24);
	    // 
	    // partitionsToolStripComboBoxWithToolTip
	    // 
	    this.id.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
	    this.id.DropDownWidth = 300;
	    this.id.Name = "partitionsToolStripComboBoxWithToolTip";
	    this.id.Size = new System.Drawing.Size(250, 27);
	    // 
	    // searchToolStripButton
	    // 
	    this.ie.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
	    this.ie.AutoSize = false;
	    this.ie.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("searchToolStripButton.BackgroundImage")));
	    this.ie.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
	    this.ie.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
	    this.ie.Margin = new System.Windows.Forms.Padding(0, 1, 5, 2);
	    this.ie.Name = "searchToolStripButton";
	    this.ie.Size = new System.Drawing.Size(22, 22);
	    this.ie.Click += new System.EventHandler(this.m_searchToolStripButtonWithToolTip_Click);
	    // 
	    // searchToolStripTextBox
	    // 
	    this.ig.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
	    this.ig.AutoSize = false;
	    this.ig.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
	    this.ig.Name = "searchToolStripTextBox";
	    this.ig.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
	    this.ig.Size = new System.Drawing.Size(250, 23);
	    // 
	    // onlineAssistanceButton
	    // 
	    this.ia.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
	    this.ia.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(17)))), ((int)(((byte)(150)))), ((int)(((byte)(233)))));
	    this.ia.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
	    this.ia.ForeColor = System.Drawing.Color.White;
	    this.ia.Image = global::Draritix.Business.Windows.Forms.Properties.Resources.support_16;
	    this.ia.ImageTransparentColor = System.Drawing.Color.Magenta;
	    this.ia.Margin = new System.Windows.Forms.Padding(0, 1, 5, 2);
	    this.ia.Name = "onlineAssistanceButton";
	    this.ia.Padding = new System.Windows.Forms.Padding(5, 2, 8, 2);
	    this.ia.Size = new System.Drawing.Size(136, 24);
	    this.ia.Text = "Online Assistance";
	    this.ia.Click += new System.EventHandler(this.m_onlineAssistanceButton_Click);
	    // 
	    // searchResultListView
	    // 
	    this.ih.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
	    this.ih.FullRowSelect = true;
	    this.ih.Location = new System.Drawing.Point(610, 27);
	    this.ih.MultiSelect = false;
	    this.ih.Name = "searchResultListView";
	    this.ih.Size = new System.Drawing.Size(293, 575);
	    this.ih.TabIndex = 0;
	    this.ih.UseCompatibleStateImageBehavior = false;
	    this.ih.View = System.Windows.Forms.View.Tile;
	    this.ih.Visible = false;
	    // 
	    // searchResultUltraGrid
	    // 
	    this.ii.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
	    this.ii.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
	    this.ii.DisplayLayout.GroupByBox.Hidden = true;
	    this.ii.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
	    this.ii.DisplayLayout.Override.AllowRowSummaries = AllowRowSummaries.True;
	    this.ii.DisplayLayout.Override.RowSelectorHeaderStyle = RowSelectorHeaderStyle.ColumnChooserButton;
	    this.ii.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
	    this.ii.DisplayLayout.UseFixedHeaders = true;
	    this.ii.Location = new System.Drawing.Point(616, 27);
	    this.ii.Name = "searchResultUltraGrid";
	    this.ii.Size = new System.Drawing.Size(287, 575);
	    this.ii.TabIndex = 4;
	    this.ii.Text = "searchResultUltraGrid";
	    this.ii.Visible = false;
	    // 
	    // ExplorerForm
	    // 
	    this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
	    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
	    this.ClientSize = new System.Drawing.Size(784, 561);
	    this.Controls.Add(this.hh);
	    this.Controls.Add(this.ih);
	    this.Controls.Add(this.ii);
	    this.MainMenuStrip = this.hi;
	    this.Name = "ExplorerForm";
	    this.Text = "Explorer";
	    this.WindowState = FormWindowState.Maximized;
	    this.he.Panel1.ResumeLayout(false);
	    this.he.Panel2.ResumeLayout(false);
	    ((System.ComponentModel.ISupportInitialize)(this.he)).EndInit();
	    this.he.ResumeLayout(false);
	    this.hg.ResumeLayout(false);
	    this.hg.PerformLayout();
	    this.hh.ContentPanel.ResumeLayout(false);
	    this.hh.TopToolStripPanel.ResumeLayout(false);
	    this.hh.TopToolStripPanel.PerformLayout();
	    this.hh.ResumeLayout(false);
	    this.hh.PerformLayout();
	    this.hi.ResumeLayout(false);
	    this.hi.PerformLayout();
	    this.hz.ResumeLayout(false);
	    this.hz.PerformLayout();
	    ((System.ComponentModel.ISupportInitialize)(this.ii)).EndInit();
	    this.ResumeLayout(false);
	    InitializeGridComponent();
    }
    #endregion

	private void RefreshView()
	{
		// The tree is rebuilt before the search result is refreshed, so both reflect the same
		// reload.
		CreateNodes();
		RefreshSearchResult();
	}

	private void ToggleFullScreen()
	{
		Restore();
	}

	/// <summary>
	/// Returns the child node loaders.
	/// </summary>
	private async System.Threading.Tasks.Task<List<NodeLoader>>
		LoadTradingProfilesChildren(NodeLoader parentNodeLoader)
	{
		// Only supported operation is retrieve all children for the parentNodeLoader.

		var result = new List<NodeLoader>();
		
		return result;
	}

	private async System.Threading.Tasks.Task<NodeLoader>
			LoadTradingProfilesNodeLoader(
				NodeLoader parentNodeLoader,
				object row
			)
	{
		var result = new NodeLoader(this, row);
		// Trading profile nodes open without a load screen; the node loader only wraps the row
		// passed in.
		result.LoadScreenType = LoadScreenType.NoLoadScreen;
		
		return result;
	}

	private ImageSet GetTradingProfilesImageSet(
			NodeLoader nodeLoader
		)
	{
		// The key adds a "_folder" suffix to the resource name, keeping the folder icon apart from
		// the plain "bus_psn_32" image under a separate key. The icon is built inside a delegate,
		// so the folder icon is only created when the image set invokes it.
		ImageSet result =
			new ImageSet(
				"bus_psn_32_folder",
				() => 
					WindowsUIHelper.CreateFolderIconMedium(
						owner,
						executionOptions,
						Properties.Resources.bus_psn_32,
						"bus_psn_32"
					)
			);

		return result;
	}
	
	/// <summary>
	/// Returns the control for the details.
	/// </summary>
	private async System.Threading.Tasks.Task<Control> GetTradingProfilesControl(
			NodeLoader nodeLoader
		)
	{
		// Each call creates a new detail control from the node's own row and execution options, so
		// a control is never shared between nodes.
		var result = new Draritix.Business.BusinessObjects.Base.TradingProfileControl(
				nodeLoader.row,
				nodeLoader.executionOptions);

		return result;
	}


	private async void TradingProfilesTreeView_NodeMouseDoubleClick
		(
		NodeLoader nodeLoader
	) 
	{
		// The handler can receive a null loader, so it returns before touching it.
		if (nodeLoader == null)
		{
			return;
		}
	}

	/// <summary>
	/// Returns the child node loaders.
	/// </summary>
	private async System.Threading.Tasks.Task<List<NodeLoader>>
		LoadPoliciesChildren(NodeLoader parentNodeLoader)
	{
		// Only supported operation is retrieve all children for the parentNodeLoader.

		var result = new List<NodeLoader>();
		
		return result;
	}

	private async System.Threading.Tasks.Task<NodeLoader>
			LoadPoliciesNodeLoader(
				NodeLoader parentNodeLoader,
				object row
			)
	{
		var result = new NodeLoader(this, row);
		// Policy nodes open without a load screen, the same as trading profile nodes.
		result.LoadScreenType = LoadScreenType.NoLoadScreen;
		
		return result;
	}

	private ImageSet GetPoliciesImageSet(
			NodeLoader nodeLoader
		)
	{
		// The folder icon uses the same key scheme as trading profiles: "bus_ogn_32" plus
		// "_folder". It is created only when the delegate runs.
		ImageSet result =
			new ImageSet(
				"bus_ogn_32_folder",
				() => 
					WindowsUIHelper.CreateFolderIconMedium(
						owner,
						executionOptions,
						Properties.Resources.bus_ogn_32,
						"bus_ogn_32"
					)
			);

		return result;
	}
	
	/// <summary>
	/// Returns the control for the details.
	/// </summary>
	private async System.Threading.Tasks.Task<Control> GetPoliciesControl(
			NodeLoader nodeLoader
		)
	{
		var result = new Draritix.Business.BusinessObjects.Base.PolicyControl(
				nodeLoader.row,
				nodeLoader.executionOptions);

		return result;
	}


	private async void PoliciesTreeView_NodeMouseDoubleClick
		(
		NodeLoader nodeLoader
	) 
	{
		// Returns early when there is no node loader.
		if (nodeLoader == null)
		{
			return;
		}
	}

	/// <summary>
	/// Returns the child node loaders.
	/// </summary>
	private async System.Threading.Tasks.Task<List<NodeLoader>>
		LoadInvestmentSettingsChildren(NodeLoader parentNodeLoader)
	{
		// Only supported operation is retrieve all children for the parentNodeLoader.

		var result = new List<NodeLoader>();
		
		return result;
	}

	private async System.Threading.Tasks.Task<NodeLoader>
			LoadInvestmentSettingsNodeLoader(
				NodeLoader parentNodeLoader,
				object row
			)
	{
		var result = new NodeLoader(this, row);
		// Investment setting nodes also skip the load screen.
		result.LoadScreenType = LoadScreenType.NoLoadScreen;
		
		return result;
	}

	private ImageSet GetInvestmentSettingsImageSet(
			NodeLoader nodeLoader
		)
	{
		// The key is "bus_ate_32" plus "_folder", and the icon is built lazily through the
		// delegate.
		ImageSet result =
			new ImageSet(
				"bus_ate_32_folder",
				() => 
					WindowsUIHelper.CreateFolderIconMedium(
						owner,
						executionOptions,
						Properties.Resources.bus_ate_32,
						"bus_ate_32"
					)
			);

		return result;
	}
	
	/// <summary>
	/// Returns the control for the details.
	/// </summary>
	private async System.Threading.Tasks.Task<Control> GetInvestmentSettingsControl(
			NodeLoader nodeLoader
		)
	{
		var result = new Draritix.Business.BusinessObjects.Base.InvestmentSettingControl(
				nodeLoader.row,
				nodeLoader.executionOptions);

		return result;
	}


	private async void InvestmentSettingsTreeView_NodeMouseDoubleClick
		(
		NodeLoader nodeLoader
	) 
	{
		// Returns early when there is no node loader.
		if (nodeLoader == null)
		{
			return;
		}
	}

}
