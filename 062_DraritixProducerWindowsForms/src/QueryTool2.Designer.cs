namespace Draritix.Producer.Windows.Forms;

partial class QueryTool2
{
    private void InitializeComponent()
    {
        this.sqlEditor = new SqlEditor();
        this.menuStrip1 = new System.Windows.Forms.MenuStrip();
        this.toolStrip1 = new System.Windows.Forms.ToolStrip();
        this.executeToolStripButton = new System.Windows.Forms.ToolStripButton();
        this.requestSupportToolStripButton = new System.Windows.Forms.ToolStripButton();
        this.visitForumsToolStripButton = new System.Windows.Forms.ToolStripButton();
        this.explainPlanButton = new System.Windows.Forms.ToolStripButton();
        this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.executeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.executeAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.describeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.createDataHubScriptToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.recallNamedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.connectionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.logOnToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.configurationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.preferencesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.databaseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.sqlAreaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.sessionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.dbSessionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.viewsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.spaceUsageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.samplesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.scriptsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.developersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.studioToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.dataLoaderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.traceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.dataCacheToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.helpContentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.openWebSiteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.diagnosticsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.keychainToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.releaseNotesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.feedBackToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.licenseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.serverLicenseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStrip1.SuspendLayout();
        this.SuspendLayout();
        // 
        // sqlEditor
        // 
        this.sqlEditor.Dock = System.Windows.Forms.DockStyle.Fill;
        this.sqlEditor.IsLoaded = false;
        this.sqlEditor.Location = new System.Drawing.Point(0, 0);
        this.sqlEditor.Name = "sqlEditor";
        this.sqlEditor.OriginalText = null;
        this.sqlEditor.Size = new System.Drawing.Size(1074, 197);
        this.sqlEditor.TabIndex = 0;
        this.sqlEditor.TextModified = false;
        // 
        // explainPlanButton
        // 
        this.explainPlanButton.Image = Properties.Resources.explain_plan_16;
        this.explainPlanButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.explainPlanButton.Name = "explainPlanButton";
        this.explainPlanButton.Size = new System.Drawing.Size(150, 22);
        this.explainPlanButton.Text = "{res:fenladex_explain_plan}";
        this.explainPlanButton.Click += new System.EventHandler(this.SetupMenuOpenDropDown);
        // 
        // menuStrip1
        // 
        this.menuStrip1.Dock = System.Windows.Forms.DockStyle.None;
        this.menuStrip1.Location = new System.Drawing.Point(0, 0);
        this.menuStrip1.Name = "menuStrip1";
        this.menuStrip1.Size = new System.Drawing.Size(1076, 24);
        this.menuStrip1.TabIndex = 0;
        this.menuStrip1.Text = "menuStrip1";
        // 
        // toolStrip1
        // 
        this.toolStrip1.Dock = System.Windows.Forms.DockStyle.None;
        this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.executeToolStripButton,
            this.explainPlanButton,
            this.visitForumsToolStripButton,
            this.requestSupportToolStripButton});
        this.toolStrip1.Location = new System.Drawing.Point(3, 24);
        this.toolStrip1.Name = "toolStrip1";
        this.toolStrip1.Size = new System.Drawing.Size(287, 25);
        this.toolStrip1.Stretch = true;
        this.toolStrip1.TabIndex = 1;
        // 
        // executeToolStripButton
        // 
        this.executeToolStripButton.Image = Properties.Resources.execute_16;
        this.executeToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.executeToolStripButton.Name = "executeToolStripButton";
        this.executeToolStripButton.Size = new System.Drawing.Size(125, 22);
        this.executeToolStripButton.Text = "{res:fenladex_execute}";
        // 
        // requestSupportToolStripButton
        // 
        this.requestSupportToolStripButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
        this.requestSupportToolStripButton.BackColor = System.Drawing.Color.FromArgb(17, 150, 233);
        this.requestSupportToolStripButton.ForeColor = System.Drawing.Color.White;
        this.requestSupportToolStripButton.Font = new System.Drawing.Font(this.requestSupportToolStripButton.Font, System.Drawing.FontStyle.Bold);
        this.requestSupportToolStripButton.Image = Properties.Resources.support_16;
        this.requestSupportToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.requestSupportToolStripButton.Name = "requestSupportToolStripButton";
        this.requestSupportToolStripButton.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
        this.requestSupportToolStripButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        this.requestSupportToolStripButton.Size = new System.Drawing.Size(140, 22);
        this.requestSupportToolStripButton.Text = "{res:fenladex_online_assistance}";
        this.requestSupportToolStripButton.Margin = new System.Windows.Forms.Padding(0, 1, 8, 2);
        this.requestSupportToolStripButton.Click += new System.EventHandler(this.SetupMenuRequestSupport);
        // 
        // visitForumsToolStripButton
        // 
        this.visitForumsToolStripButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
        this.visitForumsToolStripButton.BackColor = System.Drawing.Color.FromArgb(17, 150, 233);
        this.visitForumsToolStripButton.ForeColor = System.Drawing.Color.White;
        this.visitForumsToolStripButton.Font = new System.Drawing.Font(this.visitForumsToolStripButton.Font, System.Drawing.FontStyle.Bold);
        this.visitForumsToolStripButton.Image = Properties.Resources.support_16;
        this.visitForumsToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.visitForumsToolStripButton.Name = "visitForumsToolStripButton";
        this.visitForumsToolStripButton.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
        this.visitForumsToolStripButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        this.visitForumsToolStripButton.Size = new System.Drawing.Size(140, 22);
        this.visitForumsToolStripButton.Text = "{res:fenladex_product_forums}";
        this.visitForumsToolStripButton.Margin = new System.Windows.Forms.Padding(0, 1, 8, 2);
        this.visitForumsToolStripButton.Click += new System.EventHandler(this.SetupMenuVisitForums);
        // 
        // exitToolStripMenuItem
        // 
        this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
        this.exitToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.W;
        this.exitToolStripMenuItem.Size = new System.Drawing.Size(241, 22);
        this.exitToolStripMenuItem.Text = "{res:fenladex_exit}";
        this.exitToolStripMenuItem.Click += new System.EventHandler(this.SetupMenuClose);
        // 
        // executeToolStripMenuItem
        // 
        this.executeToolStripMenuItem.Image = Properties.Resources.execute_16;
        this.executeToolStripMenuItem.Name = "executeToolStripMenuItem";
        this.executeToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F9;
        this.executeToolStripMenuItem.Size = new System.Drawing.Size(201, 22);
        this.executeToolStripMenuItem.Text = "{res:fenladex_execute}";
        // 
        // executeAllToolStripMenuItem
        // 
        this.executeAllToolStripMenuItem.Image = Properties.Resources.execute_all_16;
        this.executeAllToolStripMenuItem.Name = "executeAllToolStripMenuItem";
        this.executeAllToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F5;
        this.executeAllToolStripMenuItem.Size = new System.Drawing.Size(201, 22);
        this.executeAllToolStripMenuItem.Text = "{res:fenladex_execute_all}";
        // 
        // describeToolStripMenuItem
        // 
        this.describeToolStripMenuItem.Name = "describeToolStripMenuItem";
        this.describeToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F4;
        this.describeToolStripMenuItem.Size = new System.Drawing.Size(201, 22);
        this.describeToolStripMenuItem.Text = "{res:fenladex_describe_object}";
        this.describeToolStripMenuItem.Click += new System.EventHandler(this.SetupMenuDescribe);
        // 
        // createDataHubScriptToolStripMenuItem
        // 
        this.createDataHubScriptToolStripMenuItem.Image = Properties.Resources.draritix_data_hub_16;
        this.createDataHubScriptToolStripMenuItem.Name = "createDataHubScriptToolStripMenuItem";
        this.createDataHubScriptToolStripMenuItem.Size = new System.Drawing.Size(201, 22);
        this.createDataHubScriptToolStripMenuItem.Text = "{res:fenladex_create_data_hub_batch_script}";
        this.createDataHubScriptToolStripMenuItem.Click += new System.EventHandler(this.SetupMenuCreateDataHubScript);
        // 
        // recallNamedToolStripMenuItem
        // 
        this.recallNamedToolStripMenuItem.Image = Properties.Resources.recall_named_16;
        this.recallNamedToolStripMenuItem.Name = "recallNamedToolStripMenuItem";
        this.recallNamedToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N;
        this.recallNamedToolStripMenuItem.Size = new System.Drawing.Size(201, 22);
        this.recallNamedToolStripMenuItem.Text = "Recall Named Statement";
        this.recallNamedToolStripMenuItem.Click += new System.EventHandler(this.SetupMenuRecallNamed);
        // 
        // connectionToolStripMenuItem
        // 
        this.connectionToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.logOnToolStripMenuItem,
            this.configurationToolStripMenuItem,
            this.preferencesToolStripMenuItem});
        this.connectionToolStripMenuItem.Name = "connectionToolStripMenuItem";
        this.connectionToolStripMenuItem.Size = new System.Drawing.Size(123, 20);
        this.connectionToolStripMenuItem.Text = "{res:fenladex_databae}";
        // 
        // logOnToolStripMenuItem
        // 
        this.logOnToolStripMenuItem.Image = Properties.Resources.connect_16;
        this.logOnToolStripMenuItem.Name = "logOnToolStripMenuItem";
        this.logOnToolStripMenuItem.Size = new System.Drawing.Size(204, 22);
        this.logOnToolStripMenuItem.Text = "{res:fenladex_connect}";
        this.logOnToolStripMenuItem.Click += new System.EventHandler(this.SetupMenuConnect);
        // 
        // configurationToolStripMenuItem
        // 
        this.configurationToolStripMenuItem.Image = Properties.Resources.settings_16;
        this.configurationToolStripMenuItem.Name = "configurationToolStripMenuItem";
        this.configurationToolStripMenuItem.Size = new System.Drawing.Size(204, 22);
        this.configurationToolStripMenuItem.Text = "{res:fenladex_configuration}";
        this.configurationToolStripMenuItem.Click += new System.EventHandler(this.SetupMenuConfiguration);
        // 
        // preferencesToolStripMenuItem
        // 
        this.preferencesToolStripMenuItem.Image = Properties.Resources.preferences_16;
        this.preferencesToolStripMenuItem.Name = "preferencesToolStripMenuItem";
        this.preferencesToolStripMenuItem.Size = new System.Drawing.Size(204, 22);
        this.preferencesToolStripMenuItem.Text = "{res:fenladex_preferences}";
        this.preferencesToolStripMenuItem.Click += new System.EventHandler(this.SetupMenuPreferences);
        // 
        // databaseToolStripMenuItem
        // 
        this.databaseToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.sqlAreaToolStripMenuItem,
            this.sessionsToolStripMenuItem,
            this.dbSessionsToolStripMenuItem,
            this.viewsToolStripMenuItem,
            this.spaceUsageToolStripMenuItem});
        this.databaseToolStripMenuItem.Name = "databaseToolStripMenuItem";
        this.databaseToolStripMenuItem.Size = new System.Drawing.Size(123, 20);
        this.databaseToolStripMenuItem.Text = "{res:fenladex_database}";
        // 
        // sqlAreaToolStripMenuItem
        // 
        this.sqlAreaToolStripMenuItem.Name = "sqlAreaToolStripMenuItem";
        this.sqlAreaToolStripMenuItem.Size = new System.Drawing.Size(203, 22);
        this.sqlAreaToolStripMenuItem.Text = "{res:fenladex_sql_area}";
        this.sqlAreaToolStripMenuItem.Click += new System.EventHandler(this.SetupMenuSqlArea);
        // 
        // sessionsToolStripMenuItem
        // 
        this.sessionsToolStripMenuItem.Name = "sessionsToolStripMenuItem";
        this.sessionsToolStripMenuItem.Size = new System.Drawing.Size(203, 22);
        this.sessionsToolStripMenuItem.Text = "{res:fenladex_sessions}";
        this.sessionsToolStripMenuItem.Click += new System.EventHandler(this.SetupMenuActiveSessions);
        // 
        // dbSessionsToolStripMenuItem
        // 
        this.dbSessionsToolStripMenuItem.Name = "dbSessionsToolStripMenuItem";
        this.dbSessionsToolStripMenuItem.Size = new System.Drawing.Size(203, 22);
        this.dbSessionsToolStripMenuItem.Text = "{res:fenladex_db_sessions_r}";
        this.dbSessionsToolStripMenuItem.Click += new System.EventHandler(this.SetupMenuDbSessions);
        // 
        // viewsToolStripMenuItem
        // 
        this.viewsToolStripMenuItem.Name = "viewsToolStripMenuItem";
        this.viewsToolStripMenuItem.Size = new System.Drawing.Size(203, 22);
        this.viewsToolStripMenuItem.Text = "{res:fenladex_views}";
        this.viewsToolStripMenuItem.Click += new System.EventHandler(this.SetupMenuViews);
        // 
        // spaceUsageToolStripMenuItem
        // 
        this.spaceUsageToolStripMenuItem.Name = "spaceUsageToolStripMenuItem";
        this.spaceUsageToolStripMenuItem.Size = new System.Drawing.Size(203, 22);
        this.spaceUsageToolStripMenuItem.Text = "{res:fenladex_space_usage}";
        this.spaceUsageToolStripMenuItem.Click += new System.EventHandler(this.SetupMenuSpaceUsage);
        // 
        // samplesToolStripMenuItem
        // 
        this.samplesToolStripMenuItem.Name = "samplesToolStripMenuItem";
        this.samplesToolStripMenuItem.Size = new System.Drawing.Size(123, 20);
        this.samplesToolStripMenuItem.Text = "{res:fenladex_samples}";
        // 
        // scriptsToolStripMenuItem
        // 
        this.scriptsToolStripMenuItem.Name = "scriptsToolStripMenuItem";
        this.scriptsToolStripMenuItem.Size = new System.Drawing.Size(123, 20);
        this.scriptsToolStripMenuItem.Text = "{res:fenladex_scripts}";
        // 
        // developersToolStripMenuItem
        // 
        this.developersToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.studioToolStripMenuItem,
            this.dataCacheToolStripMenuItem,
            this.traceToolStripMenuItem});
        this.developersToolStripMenuItem.Name = "developersToolStripMenuItem";
        this.developersToolStripMenuItem.Size = new System.Drawing.Size(73, 24);
        this.developersToolStripMenuItem.Text = "{res:fenladex_development}";
        // 
        // studioToolStripMenuItem
        // 
        this.studioToolStripMenuItem.Image = Properties.Resources.studio_16;
        this.studioToolStripMenuItem.Name = "studioToolStripMenuItem";
        this.studioToolStripMenuItem.Size = new System.Drawing.Size(191, 22);
        this.studioToolStripMenuItem.Text = "{res:fenladex_studio}";
        this.studioToolStripMenuItem.Click += new System.EventHandler(this.SetupMenuStudio);
        // 
        // dataLoaderToolStripMenuItem
        // 
        this.dataLoaderToolStripMenuItem.Image = Properties.Resources.data_loader_32;
        this.dataLoaderToolStripMenuItem.Name = "dataLoaderToolStripMenuItem";
        this.dataLoaderToolStripMenuItem.Size = new System.Drawing.Size(191, 22);
        this.dataLoaderToolStripMenuItem.Text = "{res:fenladex_data_loader}";
        this.dataLoaderToolStripMenuItem.Click += new System.EventHandler(this.SetupMenuDataLoader);
        // 
        // traceToolStripMenuItem
        // 
        this.traceToolStripMenuItem.Image = Properties.Resources.trace_16;
        this.traceToolStripMenuItem.Name = "traceToolStripMenuItem";
        this.traceToolStripMenuItem.Size = new System.Drawing.Size(191, 22);
        this.traceToolStripMenuItem.Text = "{res:fenladex_show_trace}";
        this.traceToolStripMenuItem.Click += new System.EventHandler(this.SetupMenuToggleTrace);
        // 
        // dataCacheToolStripMenuItem
        // 
        this.dataCacheToolStripMenuItem.Image = Properties.Resources.data_cache_16;
        this.dataCacheToolStripMenuItem.Name = "dataCacheToolStripMenuItem";
        this.dataCacheToolStripMenuItem.Size = new System.Drawing.Size(191, 22);
        this.dataCacheToolStripMenuItem.Text = "{res:fenladex_data_cache}";
        this.dataCacheToolStripMenuItem.Click += new System.EventHandler(this.SetupMenuDataCache);
        // 
        // helpToolStripMenuItem
        // 
        this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.helpContentToolStripMenuItem,
            this.openWebSiteToolStripMenuItem,
            this.diagnosticsToolStripMenuItem,
            this.keychainToolStripMenuItem,
            this.releaseNotesToolStripMenuItem,
            this.feedBackToolStripMenuItem,
            this.licenseToolStripMenuItem,
            this.serverLicenseToolStripMenuItem,
            this.aboutToolStripMenuItem});
        this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
        this.helpToolStripMenuItem.Size = new System.Drawing.Size(98, 20);
        this.helpToolStripMenuItem.Text = "{res:fenladex_help}";
        // 
        // helpContentToolStripMenuItem
        // 
        this.helpContentToolStripMenuItem.Image = Properties.Resources.help_16;
        this.helpContentToolStripMenuItem.Name = "helpContentToolStripMenuItem";
        this.helpContentToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F1;
        this.helpContentToolStripMenuItem.Size = new System.Drawing.Size(197, 22);
        this.helpContentToolStripMenuItem.Text = "{res:fenladex_contents}";
        this.helpContentToolStripMenuItem.Click += new System.EventHandler(this.SetupMenuHelp);
        // 
        // openWebSiteToolStripMenuItem
        // 
        this.openWebSiteToolStripMenuItem.Image = Properties.Resources.url_16;
        this.openWebSiteToolStripMenuItem.Name = "openWebSiteToolStripMenuItem";
        this.openWebSiteToolStripMenuItem.Size = new System.Drawing.Size(197, 22);
        this.openWebSiteToolStripMenuItem.Text = "OpenWeb";
        this.openWebSiteToolStripMenuItem.Click += new System.EventHandler(this.SetupMenuOpenWebSite);
        // 
        // diagnosticsToolStripMenuItem
        // 
        this.diagnosticsToolStripMenuItem.Image = Properties.Resources.diagnostics_16;
        this.diagnosticsToolStripMenuItem.Name = "diagnosticsToolStripMenuItem";
        this.diagnosticsToolStripMenuItem.Size = new System.Drawing.Size(197, 22);
        this.diagnosticsToolStripMenuItem.Text = "Diagnostics";
        this.diagnosticsToolStripMenuItem.Click += new System.EventHandler(this.SetupMenuDiagnostics);
        // 
        // keychainToolStripMenuItem
        // 
        this.keychainToolStripMenuItem.Image = Properties.Resources.draritix_keychain_16;
        this.keychainToolStripMenuItem.Name = "keychainToolStripMenuItem";
        this.keychainToolStripMenuItem.Size = new System.Drawing.Size(197, 22);
        this.keychainToolStripMenuItem.Text = "Keychain";
        this.keychainToolStripMenuItem.Click += new System.EventHandler(this.SetupMenuKeychain);
        // 
        // releaseNotesToolStripMenuItem
        // 
        this.releaseNotesToolStripMenuItem.Image = Properties.Resources.release_notes_16;
        this.releaseNotesToolStripMenuItem.Name = "releaseNotesToolStripMenuItem";
        this.releaseNotesToolStripMenuItem.Size = new System.Drawing.Size(197, 22);
        this.releaseNotesToolStripMenuItem.Text = "Release Notes";
        this.releaseNotesToolStripMenuItem.Click += new System.EventHandler(this.SetupMenuReleaseNotes);
        // 
        // feedBackToolStripMenuItem
        // 
        this.feedBackToolStripMenuItem.Image = Properties.Resources.feedback_16;
        this.feedBackToolStripMenuItem.Name = "feedBackToolStripMenuItem";
        this.feedBackToolStripMenuItem.Size = new System.Drawing.Size(197, 22);
        this.feedBackToolStripMenuItem.Text = "Feedback";
        this.feedBackToolStripMenuItem.Click += new System.EventHandler(this.SetupMenuSendFeedback);
        // 
        // licenseToolStripMenuItem
        // 
        this.licenseToolStripMenuItem.Image = Properties.Resources.agreement_16;
        this.licenseToolStripMenuItem.Name = "licenseToolStripMenuItem";
        this.licenseToolStripMenuItem.Size = new System.Drawing.Size(197, 22);
        this.licenseToolStripMenuItem.Text = "License";
        this.licenseToolStripMenuItem.Click += new System.EventHandler(this.SetupMenuLicense);
        // 
        // serverLicenseToolStripMenuItem
        // 
        this.serverLicenseToolStripMenuItem.Image = Properties.Resources.license_16;
        this.serverLicenseToolStripMenuItem.Name = "serverLicenseToolStripMenuItem";
        this.serverLicenseToolStripMenuItem.Size = new System.Drawing.Size(197, 22);
        this.serverLicenseToolStripMenuItem.Text = "Server License";
        this.serverLicenseToolStripMenuItem.Click += new System.EventHandler(this.SetupMenuServerLicense);
        // 
        // aboutToolStripMenuItem
        // 
        this.aboutToolStripMenuItem.Image = Properties.Resources.sql_query_32;
        this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
        this.aboutToolStripMenuItem.Size = new System.Drawing.Size(197, 22);
        this.aboutToolStripMenuItem.Text = "About";
        this.aboutToolStripMenuItem.Click += new System.EventHandler(this.SetupMenuAbout);
        // 
        // QueryTool2
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.sqlEditor);
        this.ImeMode = System.Windows.Forms.ImeMode.Hangul;
        this.Name = "QueryTool";
        this.Size = new System.Drawing.Size(1076, 600);
        this.toolStrip1.ResumeLayout(false);
        this.toolStrip1.PerformLayout();
        this.ResumeLayout(false);
    }

    private SqlEditor sqlEditor;
    private System.Windows.Forms.ToolStrip toolStrip1;
    private System.Windows.Forms.MenuStrip menuStrip1;
    private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem helpContentToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem openWebSiteToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem diagnosticsToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem keychainToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem releaseNotesToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem feedBackToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem licenseToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem serverLicenseToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem executeToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem executeAllToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem describeToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem createDataHubScriptToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem recallNamedToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem databaseToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem spaceUsageToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem sessionsToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem dbSessionsToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem viewsToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem sqlAreaToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem developersToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem studioToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem dataLoaderToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem traceToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem dataCacheToolStripMenuItem;
    private System.Windows.Forms.ToolStripButton executeToolStripButton;
    private System.Windows.Forms.ToolStripButton requestSupportToolStripButton;
    private System.Windows.Forms.ToolStripButton visitForumsToolStripButton;
    private System.Windows.Forms.ToolStripButton explainPlanButton;
    private System.Windows.Forms.ToolStripMenuItem logOnToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem configurationToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem preferencesToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem connectionToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem samplesToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem scriptsToolStripMenuItem;
}
