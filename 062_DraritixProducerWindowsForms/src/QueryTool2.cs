/*
 * Hosts a SQL editor inside a WinForms user control and builds the menu bar and toolbar around it:
 * sample SQL per database platform, a Scripts menu built from .script XML files in a folder tree,
 * administration, development and help items, and a popup that recalls named statements from the
 * SQL history. The constructor builds the menus, translates their texts and applies
 * privilege-based visibility. SetDataSource, directly or through Initialize, must follow: it binds
 * the document, puts the root menus on the menu strip, merges items into the editor's menus and
 * loads either the last opened file or the document content. The static constructor prepares the
 * query tool folders and loads the shared SQL history once. A connection manager status handler
 * retranslates after a language change followed by a log on, reapplies privileges after each log
 * on and shows warning-level events to the user; most handlers log their exceptions through
 * ApplicationErrorHelper instead of letting them reach WinForms.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.DataCache;
using Draritix.Producer.Data;
using Draritix.Producer.Windows;
using Draritix.Producer.Windows.Forms.Controllers;
using Draritix.Producer.Windows.Forms.Properties;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// Query Tool that offers some GUI components to review and execute SQL statements in a text editor.
/// </summary>
public partial class QueryTool2 : AdvancedControl, DrabeDexEditorHelper
{

    #region Private constants

    private string _fenladex_microsoft_excel                              = DataContext.Current.Translations.fenladex_microsoft_excel;
    private string _fenladex_adobe_pdf_document                           = DataContext.Current.Translations.fenladex_adobe_pdf_document;
    private string _fenladex_microsoft_xps_document                       = DataContext.Current.Translations.fenladex_microsoft_xps_document;
    private string _fenladex_delimited_text                               = DataContext.Current.Translations.fenladex_delimited_text;
    private string _fenladex_insert_statements                            = DataContext.Current.Translations.fenladex_insert_statements;

    /// <summary>
    /// File name of the SQL history; the static constructor joins it to the query tool central
    /// directory and loads that file into SqlHistoryStore.Current.
    /// </summary>
    private const string FileNameSqlHistory = "sqlhistory.json";
    private const string FileNameScriptsArchive = "scripts.zip";
    private const string FileNameScriptsSignature = "scripts.zip.signature";
    private const string FileNameScriptsLastKnownGood = "scripts.zip.last-known-good";

    private const string ScriptDefaultActionRun = "run";
    private const string ScriptDefaultActionOpen = "open";

    #endregion

    #region Private fields

    /// <summary>
    /// Backing field of Document; SetDataSource assigns it before binding the editor, so Document
    /// already holds the new view model while the editor is set up.
    /// </summary>
    private QueryToolDocumentViewModel _document = null;
    /// <summary>
    /// Set when the connection manager reports a language change and cleared once the next
    /// successful log on has rerun SetupLocalization; a language change on its own does not
    /// retranslate the menus.
    /// </summary>
    private bool _languageChanged = false;
    /// <summary>
    /// Cache behind DefaultAreaSeparators; null until the first statement lookup fills it.
    /// </summary>
    private string[] _defaultAreaSeparators = null;

    /// <summary>
    /// Host that wraps _recallNamedListBox inside _recallNamedDropDown; a new host is created each
    /// time the recall popup opens, after the drop-down's previous items are cleared.
    /// </summary>
    private ToolStripControlHost _recallNamedHost = null;
    /// <summary>
    /// Created once per control and reused by every recall popup; SetupMenuRecallNamed clears and
    /// refills it each time, so it lists the named statements that exist when the popup last
    /// opened.
    /// </summary>
    private readonly ListBox _recallNamedListBox = new ListBox();
    /// <summary>
    /// Popup shown at the caret by SetupMenuRecallNamed and closed by InsertSelectedNamedStatement
    /// once a statement has been inserted.
    /// </summary>
    private readonly ToolStripDropDown _recallNamedDropDown = new ToolStripDropDown();

    #endregion

    /// <summary>
    /// Plain get and set over _document with no side effects; assigning it does not rebind the
    /// editor, which only SetDataSource does.
    /// </summary>
    public QueryToolDocumentViewModel Document {
        get => _document;
        set => _document = value;
    }

    /// <summary>
    /// Follows the WinForms designer convention: returning false keeps the designer from writing
    /// Document into generated code.
    /// </summary>
    public bool ShouldSerializeDocument() => false;

    /// <summary>
    /// Binds a document using the control's own ownerClass and executionOptionsClass, passing true
    /// for changeConnectionAllowed; SetDataSource carries out the whole sequence.
    /// </summary>
    public void Initialize(QueryToolDocumentViewModel document)
    {
      SetDataSource(ownerClass, executionOptionsClass, document, true);
    }

    #region Constructors

    /// <summary>
    /// Constructor used by serialization.
    /// </summary>
    public QueryTool2()
    {
      // Designer code runs first because every setup step below reads or changes the menu items
      // and buttons it creates.
      InitializeComponent();

      // Menu setup, localization and privileges share one try block, so an exception in an early
      // step skips the later ones, for example a failing SetupLocalization leaves privileges
      // unapplied and ContentChanged unrelayed; the exception is logged and construction still
      // completes.
      try
      {
          // Options instance used for the script menu setup below; the other setup steps use the
          // control's executionOptionsClass.
          Draritix.Basics.ExecutionOptions executionOptions = ProducerExecutionOptions.GetExecutionOptions(ownerClass, null);

          // Builds the Samples drop-down; SetupLocalization later sets the root item's text and
          // tooltip again, and those values are the ones that remain.
          SetupSampleMenu();
          
          // Builds the Scripts drop-down from the scripts folder tree; the static constructor,
          // which has already run by now, is what creates that folder.
          this.SetupScriptMenus(executionOptions);
          
          var columnsSort = new DatabaseColumnList()
            {
              FenladexSessionTraceRFields.Current.name,
              FenladexSessionTraceRFields.Current.value
            };

          var queryObjectSortingDispatcher = new QueryObject(
             null,
             null,
             columnsSort,
             true);

          queryObjectSortingDispatcher.AddSort(ownerClass, executionOptions, FenladexSessionTraceRFields.Current.sorting_order);

          // Localization runs before ConnectedSetupRibbon; both set Visible on
          // requestSupportToolStripButton, and with this order the privilege-based value from the
          // ribbon is the one left in place.
          this.SetupLocalization();

          // Applies privilege and license checks to the menu items; it runs again at the end of
          // SetDataSource and after each successful log on.
          this.ConnectedSetupRibbon();

          // Relays the editor's change notifications through this control's own ContentChanged
          // event.
          sqlEditor.ContentChanged += this.ConnectedContentChanged;
      }
      catch (Exception ex)
      {
          #region Tracing

          // Logged as unexpected at LoggingLevel.Error and not rethrown, so the control is still
          // created with whatever setup had completed.
          ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex, false, null, true, null, LoggingLevel.Error, null, null);

          #endregion
      }

      // Subscribed in its own try block so that a failure to reach the connection manager does not
      // undo the menu setup above, and a menu setup failure does not stop status tracking.
      try
      {
          ((ConnectionManager)DataContext.Current.GetConnectionManager(ownerClass, executionOptionsClass))
              .StatusChange += this.ConnectedStatusChange;
      }
      catch (Exception ex)
      {
          #region Tracing

          ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex, false, null, true, null, LoggingLevel.Error, null, null);

          #endregion
      }
    }

    #endregion

    #region Setup methods

    /// <summary>
    /// Owner context for the static constructor, where no instance ownerClass exists; it is
    /// declared before __ because static field initializers run in textual order and __ is built
    /// from it.
    /// </summary>
    private static readonly GlobalState _ = GlobalState.ForAuto("c:\\smoke\\ws-27.0\\Draritix.Producer\\src\\Draritix.Producer.Windows.Forms\\QueryTool\\QueryTool2.cs", ".cctor");
    /// <summary>
    /// Execution options derived from _ and passed together with it to every call in the static
    /// constructor.
    /// </summary>
    private static readonly ExecutionOptions __ = ProducerExecutionOptions.GetExecutionOptions(_, null);

    /// <summary>
    /// Create the necessary locations to store promoted SQL and scripts.
    /// </summary>
    static QueryTool2()
    {
      // Runs once, before the type is first used; exceptions are logged here instead of escaping,
      // because an exception leaving a static constructor surfaces as TypeInitializationException
      // and leaves the type unusable for the rest of the process.
      try
      {
        // Creates the central query tool folder, which also holds the SQL history file loaded
        // below.
        FileBasicUtility.EnsureDirectoryExists(_, __, directory: FileLocations.GetDraritixProductQueryToolCentralDirectory(_, __));

        string draritixQueryToolScriptsDirectory = FileLocations.GetDraritixQueryToolScriptsDirectory(_, __);

        // Makes sure the scripts root exists so SetupScriptMenus can enumerate it; an empty folder
        // simply leaves the Scripts menu hidden.
        FileBasicUtility.EnsureDirectoryExists(_, __, draritixQueryToolScriptsDirectory);

        // Holds the full path of sqlhistory.json inside the central folder; this file path, not
        // the folder, is what LoadHistory receives.
        string draritixProductQueryToolCentralDirectory = Path.Combine( FileLocations.GetDraritixProductQueryToolCentralDirectory( _, __ ), FileNameSqlHistory );

        // Loads the shared history once; SetupMenuRecallNamed reads SqlHistoryStore.Current.Items
        // from it, and SaveQueryHistoryToDisk calls SaveHistory on the same store.
        SqlHistoryStore.Current.LoadHistory( _, __, draritixProductQueryToolCentralDirectory );
        SqlHistoryStore.Current.TellTheConnectionWhatWasReadBefore( _, __, 14 );
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(_, __, null, ex, false, null, true, null, LoggingLevel.Error, null, null);
      }
    }

    #endregion

    #region Connected event handlers

    /// <summary>
    /// Forwards the original sender, so subscribers see the editor rather than this control as
    /// sender; with no subscribers the null-conditional call does nothing.
    /// </summary>
    private void ConnectedContentChanged( object sender, EventArgs e ) =>
       ContentChanged?.Invoke( sender, e );

    /// <summary>
    /// Raised whenever the embedded editor raises its own ContentChanged, through the subscription
    /// made in the constructor.
    /// </summary>
    public event EventHandler ContentChanged;

    #endregion

    #region Menu Options

    /// <summary>
    /// Enables most items only when the current user holds their function privilege, some also
    /// needing a license module, an allowed provider or a server license, and ties Visible to
    /// Enabled so unavailable items are hidden rather than greyed. Parent menus appear when at
    /// least one of the listed children is enabled. Called from the constructor, at the end of
    /// SetDataSource and after each successful log on, because the privileges depend on the
    /// logged-on user.
    /// </summary>
    private void ConnectedSetupRibbon()
    {
      // Configuration and preferences are only enabled or disabled here; their Visible stays as
      // designed, so a user without the privilege sees them greyed rather than hidden.
      configurationToolStripMenuItem.Enabled = UtilityBase.Current.IsUserPrivileged( ownerClass, executionOptionsClass, WindowsFunctions.fenladex_configuration.ToString());
      
      // Gives the same result as the one-line pattern used below: the execute button is enabled
      // and shown only with the query tool execute privilege.
      if (UtilityBase.Current.IsUserPrivileged(ownerClass, executionOptionsClass, WindowsFunctions.fenladex_querytool_execute.ToString()))
      {
        executeToolStripButton.Enabled = true;
        executeToolStripButton.Visible = executeToolStripButton.Enabled;
      }
      else
      {
        executeToolStripButton.Enabled = false;
        executeToolStripButton.Visible = executeToolStripButton.Enabled;
      }

      preferencesToolStripMenuItem.Enabled = UtilityBase.Current.IsUserPrivileged( ownerClass, executionOptionsClass, WindowsFunctions.fenladex_preferences.ToString());

      // Execute and Execute All in the editor menu share the execute privilege with the toolbar
      // button.
      executeToolStripMenuItem.Enabled = UtilityBase.Current.IsUserPrivileged( ownerClass, executionOptionsClass, WindowsFunctions.fenladex_querytool_execute.ToString());
      executeToolStripMenuItem.Visible = executeToolStripMenuItem.Enabled;
      executeAllToolStripMenuItem.Enabled = UtilityBase.Current.IsUserPrivileged( ownerClass, executionOptionsClass, WindowsFunctions.fenladex_querytool_execute.ToString());
      executeAllToolStripMenuItem.Visible = executeAllToolStripMenuItem.Enabled;

      describeToolStripMenuItem.Enabled = UtilityBase.Current.IsUserPrivileged( ownerClass, executionOptionsClass, WindowsFunctions.fenladex_querytool_describe.ToString());
      describeToolStripMenuItem.Visible = describeToolStripMenuItem.Enabled;

      createDataHubScriptToolStripMenuItem.Enabled = UtilityBase.Current.IsUserPrivileged( ownerClass, executionOptionsClass, WindowsFunctions.fenladex_querytool_create_data_hub_script.ToString());
      createDataHubScriptToolStripMenuItem.Visible = createDataHubScriptToolStripMenuItem.Enabled;

      // The explain plan button is governed by its own privilege, separate from execute.
      explainPlanButton.Enabled = UtilityBase.Current.IsUserPrivileged( ownerClass, executionOptionsClass, WindowsFunctions.fenladex_querytool_explain_plan.ToString());
      explainPlanButton.Visible = explainPlanButton.Enabled;

      sqlAreaToolStripMenuItem.Enabled = UtilityBase.Current.IsUserPrivileged( ownerClass, executionOptionsClass, WindowsFunctions.fenladex_querytool_db_sql_area.ToString());
      sqlAreaToolStripMenuItem.Visible = sqlAreaToolStripMenuItem.Enabled;

      dbSessionsToolStripMenuItem.Enabled = UtilityBase.Current.IsUserPrivileged( ownerClass, executionOptionsClass, WindowsFunctions.fenladex_querytool_database_sessions.ToString());
      dbSessionsToolStripMenuItem.Visible = dbSessionsToolStripMenuItem.Enabled;

      sessionsToolStripMenuItem.Enabled = UtilityBase.Current.IsUserPrivileged( ownerClass, executionOptionsClass, WindowsFunctions.fenladex_querytool_sessions.ToString());
      sessionsToolStripMenuItem.Visible = sessionsToolStripMenuItem.Enabled;

      viewsToolStripMenuItem.Enabled = UtilityBase.Current.IsUserPrivileged( ownerClass, executionOptionsClass, WindowsFunctions.fenladex_querytool_view_list.ToString());
      viewsToolStripMenuItem.Visible = viewsToolStripMenuItem.Enabled;

      spaceUsageToolStripMenuItem.Enabled = UtilityBase.Current.IsUserPrivileged( ownerClass, executionOptionsClass, WindowsFunctions.fenladex_space_usage.ToString());
      spaceUsageToolStripMenuItem.Visible = spaceUsageToolStripMenuItem.Enabled;

      // The Database menu is hidden when none of its five children is enabled; with at least one
      // enabled it stays visible while the disabled children hide individually.
      databaseToolStripMenuItem.Visible = sqlAreaToolStripMenuItem.Enabled || sessionsToolStripMenuItem.Enabled || dbSessionsToolStripMenuItem.Enabled || viewsToolStripMenuItem.Enabled || spaceUsageToolStripMenuItem.Enabled;

      // Requires both the data cache privilege and the DataCache provider being allowed; the &&
      // skips the provider check when the privilege is missing.
      dataCacheToolStripMenuItem.Enabled = UtilityBase.Current.IsUserPrivileged( ownerClass, executionOptionsClass, WindowsFunctions.fenladex_querytool_data_cache.ToString()) && KnownProviders.IsProviderAllowed( ownerClass, executionOptionsClass, "DataCache");
      dataCacheToolStripMenuItem.Visible = dataCacheToolStripMenuItem.Enabled;

      // Studio and the data loader also require their license modules; the module name strings are
      // passed through as they stand.
      studioToolStripMenuItem.Enabled = UtilityBase.Current.IsUserPrivileged( ownerClass, executionOptionsClass, WindowsFunctions.fenladex_studio.ToString()) && Draritix.Basics.LicenseUtility.IsModuleLicensed( ownerClass, executionOptionsClass, "ProdDraritixStudio");
      studioToolStripMenuItem.Visible = studioToolStripMenuItem.Enabled;

      dataLoaderToolStripMenuItem.Enabled = UtilityBase.Current.IsUserPrivileged( ownerClass, executionOptionsClass, WindowsFunctions.fenladex_data_loader.ToString()) && Draritix.Basics.LicenseUtility.IsModuleLicensed( ownerClass, executionOptionsClass, "ProdObtaRelLoader");
      dataLoaderToolStripMenuItem.Visible = dataLoaderToolStripMenuItem.Enabled;

      traceToolStripMenuItem.Enabled = UtilityBase.Current.IsUserPrivileged( ownerClass, executionOptionsClass, WindowsFunctions.fenladex_trace.ToString());
      traceToolStripMenuItem.Visible = traceToolStripMenuItem.Enabled;

      // The Development menu is shown when Studio or Trace is enabled.
      developersToolStripMenuItem.Visible = studioToolStripMenuItem.Enabled || traceToolStripMenuItem.Enabled;

      licenseToolStripMenuItem.Enabled = UtilityBase.Current.IsUserPrivileged( ownerClass, executionOptionsClass, WindowsFunctions.fenladex_license.ToString());
      licenseToolStripMenuItem.Visible = licenseToolStripMenuItem.Enabled;

      // The server license item first needs an existing server license; the privilege is only
      // checked when one exists, because && stops at the first false.
      serverLicenseToolStripMenuItem.Enabled = UtilityBase.Current.GetServerLicenseExists( ownerClass, executionOptionsClass) && UtilityBase.Current.IsUserPrivileged( ownerClass, executionOptionsClass, WindowsFunctions.fenladex_license_details.ToString());
      serverLicenseToolStripMenuItem.Visible = serverLicenseToolStripMenuItem.Enabled;

      aboutToolStripMenuItem.Enabled = UtilityBase.Current.IsUserPrivileged( ownerClass, executionOptionsClass, WindowsFunctions.fenladex_about.ToString());
      aboutToolStripMenuItem.Visible = aboutToolStripMenuItem.Enabled;

      helpContentToolStripMenuItem.Enabled = UtilityBase.Current.IsUserPrivileged( ownerClass, executionOptionsClass, WindowsFunctions.fenladex_help.ToString());
      helpContentToolStripMenuItem.Visible = helpContentToolStripMenuItem.Enabled;

      openWebSiteToolStripMenuItem.Enabled = UtilityBase.Current.IsUserPrivileged( ownerClass, executionOptionsClass, WindowsFunctions.fenladex_open_web_site.ToString());
      openWebSiteToolStripMenuItem.Visible = openWebSiteToolStripMenuItem.Enabled;

      // Diagnostics, keychain and online assistance use dedicated privilege checks instead of a
      // function name.
      diagnosticsToolStripMenuItem.Enabled = UtilityBase.Current.IsUserPrivilegedDiagnostics( ownerClass, executionOptionsClass);
      diagnosticsToolStripMenuItem.Visible = diagnosticsToolStripMenuItem.Enabled;

      keychainToolStripMenuItem.Enabled = UtilityBase.Current.IsUserPrivilegedKeychain( ownerClass, executionOptionsClass);
      keychainToolStripMenuItem.Visible = keychainToolStripMenuItem.Enabled;

      releaseNotesToolStripMenuItem.Enabled = UtilityBase.Current.IsUserPrivileged( ownerClass, executionOptionsClass, WindowsFunctions.fenladex_release_notes.ToString());
      releaseNotesToolStripMenuItem.Visible = releaseNotesToolStripMenuItem.Enabled;

      feedBackToolStripMenuItem.Enabled = UtilityBase.Current.IsUserPrivileged( ownerClass, executionOptionsClass, WindowsFunctions.fenladex_feedback.ToString());
      feedBackToolStripMenuItem.Visible = feedBackToolStripMenuItem.Enabled;

      requestSupportToolStripButton.Enabled = UtilityBase.Current.IsUserPrivilegedOnlineAssistance( ownerClass, executionOptionsClass);
      requestSupportToolStripButton.Visible = requestSupportToolStripButton.Enabled;

      // The Help menu shows when any of its items is enabled; the toolbar's online assistance
      // button is counted too, although it sits on the tool strip rather than in this menu.
      bool showHelpMenu = aboutToolStripMenuItem.Enabled || helpContentToolStripMenuItem.Enabled ||
                          openWebSiteToolStripMenuItem.Enabled || diagnosticsToolStripMenuItem.Enabled ||
                          keychainToolStripMenuItem.Enabled || releaseNotesToolStripMenuItem.Enabled ||
                          feedBackToolStripMenuItem.Enabled || requestSupportToolStripButton.Enabled;

      this.helpToolStripMenuItem.Visible = showHelpMenu;

      // The connection manager, the value from DraretroUtility and the value from IuidUtility are
      // gathered here only for the network check below.
      var connectionManager = (ConnectionManager)Draritix.Producer.Data.DataContext.Current.GetConnectionManager(ownerClass, executionOptionsClass);
      var draretro = Draritix.Basics.DraretroUtility.GetDraretro(ownerClass, executionOptionsClass);
      var iuid = IuidUtility.GetIuid(ownerClass, executionOptionsClass, null, connectionManager, draretro);

      // Inside the network, WindowsUIHelper.MaintainVisibilityMenuStrip is applied to the whole
      // menu strip after all the settings above; what it changes is decided inside that helper.
      if (Draritix.Basics.LicenseUtility.IsWithinDraritixNetwork(ownerClass, executionOptionsClass, connectionManager, draretro, iuid))
      {
          WindowsUIHelper.MaintainVisibilityMenuStrip(ownerClass, executionOptionsClass, menuStrip1);
      }

      // Writes the help menu's Enabled value next to the computed showHelpMenu flag, so both
      // values can be compared in the trace output.
      DraritixTrace.WriteLine(
        ownerClass,
        executionOptionsClass,
        $"Visibility of help tool strip is: {this.helpToolStripMenuItem.Enabled} and original requested value was {showHelpMenu}.",
        "itgenqtl227");
    }

    /// <summary>
    /// Setup texts and tooltips of the menu items.
    /// </summary>
    private void SetupLocalization()
    {
        #region Optional data section

        // Every text is read from DataContext.Current.Translations at call time, so running this
        // method again after a language change retranslates the menus; tooltips are composed by
        // WindowsUIHelper.AddTipTextWithFunction from a translated tip and either a function name
        // or the not-secured text.
        databaseToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_querytool_administration; 
        databaseToolStripMenuItem.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(ownerClass, executionOptionsClass, DataContext.Current.Translations.fenladex_querytool_administration_supertip, DataContext.Current.Translations.fenladex_access_is_not_secured, databaseToolStripMenuItem);
        developersToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_development;
        // The development tooltip joins the studio and trace function names with an ampersand
        // through FormatSafe and the pattern {0} & {1}.
        developersToolStripMenuItem.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(ownerClass, executionOptionsClass, DataContext.Current.Translations.fenladex_querytool_development_supertip, StringifyFormat.FormatSafe("{0} & {1}", WindowsFunctions.fenladex_studio, WindowsFunctions.fenladex_trace), developersToolStripMenuItem);
        helpToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_querytool_help;
        helpToolStripMenuItem.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(ownerClass, executionOptionsClass, DataContext.Current.Translations.fenladex_help_supertip, DataContext.Current.Translations.fenladex_access_is_not_secured, helpToolStripMenuItem);
        connectionToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_querytool_connection;
        connectionToolStripMenuItem.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(ownerClass, executionOptionsClass, DataContext.Current.Translations.fenladex_querytool_connection_supertip, DataContext.Current.Translations.fenladex_access_is_not_secured, connectionToolStripMenuItem);

        logOnToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_querytool_connect;
        logOnToolStripMenuItem.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(ownerClass, executionOptionsClass, DataContext.Current.Translations.fenladex_querytool_connect_supertip, Functions.fenladex_connect.ToString(), logOnToolStripMenuItem);
        configurationToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_querytool_configuration;
        configurationToolStripMenuItem.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(ownerClass, executionOptionsClass, DataContext.Current.Translations.fenladex_querytool_configuration_supertip, WindowsFunctions.fenladex_configuration.ToString(), configurationToolStripMenuItem);
        preferencesToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_querytool_preferences;
        preferencesToolStripMenuItem.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(ownerClass, executionOptionsClass, DataContext.Current.Translations.fenladex_querytool_preferences_supertip, WindowsFunctions.fenladex_preferences.ToString(), preferencesToolStripMenuItem);
        samplesToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_samples;
        samplesToolStripMenuItem.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(ownerClass, executionOptionsClass, DataContext.Current.Translations.fenladex_querytool_samples_supertip, DataContext.Current.Translations.fenladex_access_is_not_secured, samplesToolStripMenuItem);
        scriptsToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_scripts;
        scriptsToolStripMenuItem.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(ownerClass, executionOptionsClass, DataContext.Current.Translations.fenladex_querytool_scripts_supertip, DataContext.Current.Translations.fenladex_access_is_not_secured, scriptsToolStripMenuItem);
        // The Scripts image is assigned here instead of in the designer, and is assigned again on
        // every retranslation.
        scriptsToolStripMenuItem.Image = Resources.scripts_16;

        executeToolStripButton.Text = DataContext.Current.Translations.fenladex_querytool_execute;
        executeToolStripButton.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(ownerClass, executionOptionsClass, DataContext.Current.Translations.fenladex_querytool_execute_supertip, WindowsFunctions.fenladex_querytool_execute.ToString(), executeToolStripButton);
        executeToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_querytool_execute;
        executeToolStripMenuItem.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(ownerClass, executionOptionsClass, DataContext.Current.Translations.fenladex_querytool_execute_supertip, WindowsFunctions.fenladex_querytool_execute.ToString(), executeToolStripMenuItem);
        createDataHubScriptToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_create_data_hub_batch_script;
        createDataHubScriptToolStripMenuItem.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(ownerClass, executionOptionsClass, DataContext.Current.Translations.fenladex_create_data_hub_batch_script_superscript, WindowsFunctions.fenladex_querytool_create_data_hub_script.ToString(), createDataHubScriptToolStripMenuItem);
        executeAllToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_querytool_execute_all;
        executeAllToolStripMenuItem.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(ownerClass, executionOptionsClass, DataContext.Current.Translations.fenladex_querytool_execute_all_supertip, WindowsFunctions.fenladex_querytool_execute.ToString(), executeAllToolStripMenuItem);
        describeToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_querytool_describe;
        describeToolStripMenuItem.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(ownerClass, executionOptionsClass, DataContext.Current.Translations.fenladex_querytool_describe_supertip, WindowsFunctions.fenladex_querytool_describe.ToString(), describeToolStripMenuItem);

        requestSupportToolStripButton.Text = DataContext.Current.Translations.fenladex_online_assistance;
        requestSupportToolStripButton.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(ownerClass, executionOptionsClass, DataContext.Current.Translations.fenladex_request_support_tip, WindowsFunctions.fenladex_online_assistance_teamviewer.ToString(), requestSupportToolStripButton);
        // This visibility is overwritten by ConnectedSetupRibbon, which runs after this method
        // both in the constructor and on the log-on path and applies the same privilege check.
        requestSupportToolStripButton.Visible = UtilityBase.Current.IsUserPrivilegedOnlineAssistance(ownerClass, executionOptionsClass);
        visitForumsToolStripButton.Text = DataContext.Current.Translations.fenladex_product_forums;
        visitForumsToolStripButton.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(ownerClass, executionOptionsClass, DataContext.Current.Translations.fenladex_forums_tip, WindowsFunctions.fenladex_online_assistance_forums.ToString(), visitForumsToolStripButton);
        // The forums button's visibility is decided only here, not in ConnectedSetupRibbon, so it
        // is reevaluated only when localization runs again.
        visitForumsToolStripButton.Visible = UtilityBase.Current.IsUserPrivilegedVisitForums(ownerClass, executionOptionsClass);

        explainPlanButton.Text = DataContext.Current.Translations.fenladex_querytool_explain_plan;
        explainPlanButton.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(ownerClass, executionOptionsClass, DataContext.Current.Translations.fenladex_querytool_explain_plan_supertip, WindowsFunctions.fenladex_querytool_explain_plan.ToString(), explainPlanButton);

        // Exit gets no tooltip; only its text is translated.
        exitToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_querytool_exit;

        sqlAreaToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_querytool_sql_area;
        sqlAreaToolStripMenuItem.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(ownerClass, executionOptionsClass, DataContext.Current.Translations.fenladex_querytool_sql_area_supertip, WindowsFunctions.fenladex_querytool_db_sql_area.ToString(), sqlAreaToolStripMenuItem);
        dbSessionsToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_querytool_db_sessions_r;
        dbSessionsToolStripMenuItem.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(ownerClass, executionOptionsClass, DataContext.Current.Translations.fenladex_querytool_db_sessions_r_supertip, WindowsFunctions.fenladex_querytool_sessions.ToString(), dbSessionsToolStripMenuItem);
        sessionsToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_querytool_application_sessions;
        sessionsToolStripMenuItem.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(ownerClass, executionOptionsClass, DataContext.Current.Translations.fenladex_querytool_active_sessions_supertip, WindowsFunctions.fenladex_querytool_sessions.ToString(), sessionsToolStripMenuItem);
        viewsToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_querytool_views;
        viewsToolStripMenuItem.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(ownerClass, executionOptionsClass, DataContext.Current.Translations.fenladex_querytool_views_supertip, WindowsFunctions.fenladex_querytool_view_list.ToString(), viewsToolStripMenuItem);
        spaceUsageToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_querytool_space_usage;
        spaceUsageToolStripMenuItem.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(ownerClass, executionOptionsClass, DataContext.Current.Translations.fenladex_querytool_space_usage_supertip, Functions.fenladex_space_usage.ToString(), spaceUsageToolStripMenuItem);

        studioToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_studio;
        studioToolStripMenuItem.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(ownerClass, executionOptionsClass, DataContext.Current.Translations.fenladex_studio_supertip, WindowsFunctions.fenladex_studio.ToString(), studioToolStripMenuItem);
        dataLoaderToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_draritix_data_loader;
        dataLoaderToolStripMenuItem.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(ownerClass, executionOptionsClass, DataContext.Current.Translations.fenladex_query_tool_data_loader_supertip, WindowsFunctions.fenladex_querytool_data_loader.ToString(), dataLoaderToolStripMenuItem);
        dataCacheToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_data_cache;
        // When an active DataCacheProvider exists, its DisplayName replaces the translated text;
        // the tooltip still uses the generic data cache tip either way.
        DataCacheProvider dataCacheProvider = ((ConnectionManager)DataContext.Current.GetConnectionManager(ownerClass, executionOptionsClass)).GetActiveDataProviderByType<DataCacheProvider>( ownerClass, executionOptionsClass);
        if (dataCacheProvider is not null)
        {
          dataCacheToolStripMenuItem.Text = dataCacheProvider.DisplayName;
        }
        dataCacheToolStripMenuItem.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(ownerClass, executionOptionsClass, DataContext.Current.Translations.fenladex_data_cache_supertip, WindowsFunctions.fenladex_querytool_data_cache.ToString(), dataCacheToolStripMenuItem);
        traceToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_show_trace;
        traceToolStripMenuItem.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(ownerClass, executionOptionsClass, DataContext.Current.Translations.fenladex_show_trace_supertip, WindowsFunctions.fenladex_trace.ToString(), traceToolStripMenuItem);

        helpContentToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_querytool_help;
        helpContentToolStripMenuItem.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(ownerClass, executionOptionsClass, DataContext.Current.Translations.fenladex_querytool_help_supertip, WindowsFunctions.fenladex_help.ToString(), helpContentToolStripMenuItem);
        openWebSiteToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_www_draritix_com;
        openWebSiteToolStripMenuItem.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(ownerClass, executionOptionsClass, DataContext.Current.Translations.fenladex_querytool_open_website_supertip, WindowsFunctions.fenladex_open_web_site.ToString(), openWebSiteToolStripMenuItem);
        diagnosticsToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_diagnostics_ellipsis;
        diagnosticsToolStripMenuItem.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(ownerClass, executionOptionsClass, DataContext.Current.Translations.fenladex_diagnostics_supertip, WindowsFunctions.fenladex_diagnostics.ToString(), diagnosticsToolStripMenuItem);
        keychainToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_keychain_ellipsis;
        keychainToolStripMenuItem.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(ownerClass, executionOptionsClass, DataContext.Current.Translations.fenladex_keychain_supertip, WindowsFunctions.fenladex_keychain.ToString(), keychainToolStripMenuItem);
        releaseNotesToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_release_notes_ellipsis;
        releaseNotesToolStripMenuItem.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(ownerClass, executionOptionsClass, DataContext.Current.Translations.fenladex_release_notes_supertip, WindowsFunctions.fenladex_release_notes.ToString(), releaseNotesToolStripMenuItem);
        feedBackToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_send_feedback_menu_option;
        feedBackToolStripMenuItem.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(ownerClass, executionOptionsClass, DataContext.Current.Translations.fenladex_feedback_supertip, WindowsFunctions.fenladex_feedback.ToString(), feedBackToolStripMenuItem);
        licenseToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_agreement;
        licenseToolStripMenuItem.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(ownerClass, executionOptionsClass, DataContext.Current.Translations.fenladex_agreement_supertip, WindowsFunctions.fenladex_license.ToString(), licenseToolStripMenuItem);
        serverLicenseToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_server_license;
        serverLicenseToolStripMenuItem.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(ownerClass, executionOptionsClass, DataContext.Current.Translations.fenladex_server_license_supertip, WindowsFunctions.fenladex_license.ToString(), serverLicenseToolStripMenuItem);
        // The About text is the translated word followed by the application name, for example
        // About and Query Tool give About Query Tool.
        aboutToolStripMenuItem.Text = StringifyFormat.FormatSafe("{0} {1}", DataContext.Current.Translations.fenladex_about, ApplicationHelper.GetApplicationName(ownerClass, executionOptionsClass));
        aboutToolStripMenuItem.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(ownerClass, executionOptionsClass, DataContext.Current.Translations.fenladex_about_supertip, WindowsFunctions.fenladex_about.ToString(), aboutToolStripMenuItem);
        // The small application logo replaces the designer image; the explicit cast throws
        // InvalidCastException if the returned object is not an Image.
        aboutToolStripMenuItem.Image = (Image)UtilityBase.Current.GetApplicationLogoSmall(ownerClass, executionOptionsClass);

            recallNamedToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_sql_recall_named;
            recallNamedToolStripMenuItem.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(ownerClass, executionOptionsClass, DataContext.Current.Translations.fenladex_querytool_recall_named_supertip, WindowsFunctions.fenladex_querytool_recall_named.ToString(), recallNamedToolStripMenuItem);
            // Recall Named visibility is set only in this method, so it follows the privileges in
            // effect when localization last ran.
            recallNamedToolStripMenuItem.Visible = UtilityBase.Current.IsUserPrivileged(ownerClass, executionOptionsClass, WindowsFunctions.fenladex_querytool_recall_named.ToString());

        #endregion

    }

    /// <summary>
    /// Status listener registered on the connection manager in the constructor; it returns true on
    /// every path. A LanguageChanged event only raises a flag, and the retranslation happens at the
    /// next LogOnSucceeded, followed by a privilege refresh. Every event, those two included, then
    /// passes through the logging-level switch at the end.
    /// </summary>
    bool ConnectedStatusChange(object sender, StatusChangeEventArgs e)
    {
        // Returns early once the control is disposed, so no menu or message work is attempted for
        // a control that is gone.
        if (this.IsDisposed)
        {
            return true;
        }

        if (e.EventType == EventType.LanguageChanged)
        {
            _languageChanged = true;
        }
        else if (e.EventType == EventType.LogOnSucceeded)
        {
            // Without a window handle there is nothing to marshal to, so a log on before the
            // handle exists is skipped and a pending language flag stays set for a later log on.
            if (this.IsHandleCreated)
            {
                if (_languageChanged)
                {
                    // Runs the retranslation through the control's Invoke helper so it happens on
                    // the UI thread; exceptions from SetupLocalization are logged inside the
                    // delegate.
                    this.Invoke(ownerClass, executionOptionsClass, delegate ()
                    {
                        try
                        {
                            #region Tracing
                            DraritixTrace.WriteLine(e.Owner, e.ExecutionOptions, $"Language has changed and a log on was made on Query Tool.", "itgenqtl228");
                            #endregion

                            this.SetupLocalization();
                        }
                        catch (Exception ex)
                        {
                            #region Tracing

                            ApplicationErrorHelper.HandleUnexpectedException(e.Owner, e.ExecutionOptions, null, ex, false, null, true, null, LoggingLevel.Error, null, null);

                            #endregion
                        }
                    });

                    // Cleared after the retranslation has been requested, so later log ons only
                    // refresh privileges.
                    _languageChanged = false;
                }

                // Privileges are refreshed after every successful log on, with or without a
                // language change, because they depend on the logged-on user.
                this.Invoke(ownerClass, executionOptionsClass, this.ConnectedSetupRibbon);
            }
        }

        // Events at Debug, Failure, Warning or Error level are shown to the user; any other level
        // is left unreported here.
        switch (e.EventType.LoggingLevel)
        {
            case LoggingLevel.Debug:
            case LoggingLevel.Failure:
            case LoggingLevel.Warning:
            case LoggingLevel.Error:
                {
                    string message = GenericUIHelper.GetEventUserText(ownerClass, executionOptionsClass, e);
                    // The message type is mapped from the logging level; the event's own message
                    // code is used, or the event type's code when that one is null or empty.
                    GenericUIHelper.UserInteraction.ReportMessage(ownerClass, executionOptionsClass, null, message, null, null, Error.GetMessageTypeFromLoggingLevel(e.EventType.LoggingLevel), e.MessageCode.IfNullOrEmpty(e.EventType.EventCode));

                    break;
                }
        }

        return true;
    }

    #endregion

    #region Event Handlers
    /// <summary>
    /// Public so a hosting form can attach it to its FormClosing event; this class does not
    /// subscribe it itself.
    /// </summary>
    public void QueryTool_FormClosing(object sender, FormClosingEventArgs e)
    {
      // Check the changes have been saved and may be lost.
      try
      {
        // A false result from sqlEditor.Close cancels the form close; an exception is logged and
        // the close goes ahead, because Cancel stays unset.
        if (!sqlEditor.Close())
        {
          e.Cancel = true;
        }
      }
      catch (Exception ex)
      {
        #region Tracing

        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex, false, null, true, null, LoggingLevel.Error, null, null);

        #endregion
      }
    }

    #endregion

    /// <summary>
    /// Evaluates an XPath expression against the script XML and returns the first match's
    /// InnerText, or null when nothing matches. For &lt;script&gt;&lt;name&gt;Top
    /// rows&lt;/name&gt;&lt;/script&gt; the path /script/name gives Top rows; because every path
    /// used is absolute, a file whose root element is not script yields null for each property.
    /// </summary>
    private string GetSingleScriptPropertyValue( XmlDocument xmlDocument, string expression )
    {
      XmlNode xmlNodeName = xmlDocument.SelectSingleNode( expression );

      if ( xmlNodeName is not null )
      {
        return xmlNodeName.InnerText;
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Recursively fills hostMenuStripItem from one folder: subfolders first, each as a submenu
    /// kept only if it ended up with items, then the folder's *.script files. One separator goes
    /// before the first script when at least one subfolder submenu was added. Example: a folder
    /// with subfolder Reports holding x.script, plus files a.script and b.script, yields Reports, a
    /// separator, then a and b. Per-file errors are logged and skipped; folder-level errors are
    /// tagged and rethrown.
    /// </summary>
    private void SetupMenuForScriptDirectory( Draritix.Basics.ExecutionOptions executionOptions, string directory, ToolStripMenuItem hostMenuStripItem )
    {
      var optionsInstance = executionOptions;

      try
      {
        ToolStripMenuItem menuStripItem;
        // True after a subfolder submenu was added and before any script follows; it drives the
        // single separator between submenus and scripts.
        bool isAnyScriptAdded = false;

        foreach (var subdirectory in Directory.EnumerateDirectories(directory))
        {
          // The submenu text is the bare folder name.
          menuStripItem = new ToolStripMenuItem(Path.GetFileName( subdirectory ));

          // Always zero for a freshly created item, so the comparison below keeps the submenu only
          // when the recursive call added something, leaving empty folder branches out of the
          // menu.
          var formerMenuItemCount = menuStripItem.DropDownItems.Count;

          this.SetupMenuForScriptDirectory( optionsInstance, subdirectory, menuStripItem );

          if ( menuStripItem.DropDownItems.Count != formerMenuItemCount )
          {
            hostMenuStripItem.DropDownItems.Add( menuStripItem );
            isAnyScriptAdded = true;
          }
        }

        // Only this folder's own files are enumerated; deeper levels come from the recursion
        // above.
        foreach (var path in Directory.EnumerateFiles(directory, "*.script", SearchOption.TopDirectoryOnly))
        {
          string xmlText = null;

          // Each script file has its own try block, so one unreadable or malformed file is logged
          // and the loop moves on to the next.
          try
          {
            xmlText = FileBasicUtility.ReadAllTextFromFile(ownerClass, optionsInstance, path);

            // Null or empty contents are traced as a warning and the file is left out of the menu.
            if (!string.IsNullOrEmpty(xmlText) )
            {
              var xmlDocument = new XmlDocument();

              // XmlDocument.Load throws XmlException on malformed XML; the per-file catch then
              // records the file together with the first 160 characters of its text.
              using ( var reader = new StringReader( xmlText ) )
              {
                xmlDocument.Load( reader );
              }

              // A missing element comes back as null through GetSingleScriptPropertyValue rather
              // than throwing.
              var name = this.GetSingleScriptPropertyValue( xmlDocument, "/script/name" );

              var image16Url = this.GetSingleScriptPropertyValue( xmlDocument, "/script/image/size16/url" );
              var image32Url = this.GetSingleScriptPropertyValue( xmlDocument, "/script/image/size32/url" );
              var image64Url = this.GetSingleScriptPropertyValue( xmlDocument, "/script/image/size64/url" );

              var scriptSqlFile = this.GetSingleScriptPropertyValue( xmlDocument, "/script/sqlfile" );

              var author = this.GetSingleScriptPropertyValue( xmlDocument, "/script/author/name" );
              var company = this.GetSingleScriptPropertyValue( xmlDocument, "/script/author/company" );
              var company_email = this.GetSingleScriptPropertyValue( xmlDocument, "/script/author/email" );
              var version = this.GetSingleScriptPropertyValue( xmlDocument, "/script/version" );

              // ConvertToBoolean receives null when the interactive element is missing.
              var isInteractive = DataUtility.ConvertToBoolean(ownerClass, optionsInstance, this.GetSingleScriptPropertyValue(
                xmlDocument, "/script/interactive"));
              var documentation = this.GetSingleScriptPropertyValue(
                xmlDocument, "/script/documentation");

              var defaultAction = this.GetSingleScriptPropertyValue(
                xmlDocument, "/script/defaultaction");

              // An absent or empty defaultaction counts as run, which also selects the run icon
              // below.
              if (string.IsNullOrEmpty(defaultAction))
              {
                defaultAction = "run";
              }

              var example = this.GetSingleScriptPropertyValue(
                xmlDocument, "/script/example");

              var support_website = this.GetSingleScriptPropertyValue(
                xmlDocument, "/script/support/website");

              var support_email = this.GetSingleScriptPropertyValue(
                xmlDocument, "/script/support/email");

              var download_website = this.GetSingleScriptPropertyValue(
                xmlDocument, "/script/download/website");

              var license = this.GetSingleScriptPropertyValue(
                xmlDocument, "/script/license");

              var copyright = this.GetSingleScriptPropertyValue(
                xmlDocument, "/script/copyright");

              var runsOnVersionMinimum = this.GetSingleScriptPropertyValue(
                xmlDocument, "/script/runsOnVersionMinimum");

              var runsOnVersionMaximum = this.GetSingleScriptPropertyValue(
                xmlDocument, "/script/runsOnVersionMaximum");

              // sqlfile is resolved relative to the folder of the .script file; Path.Combine
              // throws ArgumentNullException when the sqlfile element is missing, and the per-file
              // catch logs that.
              var scriptSqlFilePath = Path.Combine(directory, scriptSqlFile);

              // A script whose SQL file does not exist is reported as a ValidationException naming
              // both the SQL file and the script file, and is left out of the menu.
              if (!FileBasicUtility.CheckFileExists( ownerClass, optionsInstance, scriptSqlFilePath))
              {
                #region Tracing

                ApplicationErrorHelper.HandleUnexpectedException(
                   ownerClass,
                   optionsInstance,
                   null,
                   new ValidationException(ownerClass, optionsInstance, "itgenqtl050", StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_sql_script_does_not_exist_par2, scriptSqlFile, path), null, null, null, null),
                   false, null, true, null, LoggingLevel.Error, null, null);

                #endregion
              }
              else
              {
                // Icon order: the size16 URL when present, otherwise the open or run icon for the
                // default action; any other action leaves the item without an icon.
                Image iconImage = null;

                if (!string.IsNullOrEmpty(image16Url))
                {
                  iconImage = ImageUtility.GetImageFromUrl(ownerClass, optionsInstance, DataContext.Current, image16Url, false);
                }
                else if ( defaultAction == "open" )
                {
                  iconImage = Resources.scripts_16_open;
                }
                else if ( defaultAction == "run" )
                {
                  iconImage = Resources.scripts_16_run;
                }

                // The display text falls back from the script name to the sqlfile value to the
                // .script file name, for example no name with sqlfile top.sql shows top.sql.
                string menuDisplayText = null;

                if ( !string.IsNullOrEmpty( name ) )
                {
                  menuDisplayText = name;
                }
                else if ( !string.IsNullOrEmpty( scriptSqlFile ) )
                {
                  menuDisplayText = scriptSqlFile;
                }
                else
                {
                  menuDisplayText = Path.GetFileName(path);
                }

                // The handler captures scriptSqlFilePath, so each menu item keeps the path of its
                // own script. When AskIfUserWantsToSaveChanges returns false the load is
                // abandoned; otherwise the SQL file is loaded into the editor and a hint about the
                // F5 key is shown. The delegate's first parameter is named __, which hides the
                // static field of that name inside the handler.
                var onClick = new EventHandler(
                  delegate ( object __, EventArgs e )
                  {
                    // Do not overwrite an existing script with unsaved changes.
                    if (!sqlEditor.AskIfUserWantsToSaveChanges(ownerClass, optionsInstance, false))
                    {
                      DraritixTrace.WriteLine(ownerClass, optionsInstance, "Changes need a save first.", "itgenqtl229");
                      return;
                    }

                    sqlEditor.LoadSourceFromDmsFile(ownerClass, optionsInstance, scriptSqlFilePath);
                    GenericUIHelper.ReportMessage( ownerClass, optionsInstance, null, DataContext.Current.Translations.fenladex_you_can_run_script_editor_using_f5_key, null, null, MessageType.Information, "itgenqtl047");
                  });

                if ( defaultAction == "run" )
                {
                  onClick = new EventHandler(
                    delegate( object __, EventArgs e )
                    {
                    });
                }

                var clickForScriptMenu = new ToolStripMenuItem(menuDisplayText, iconImage, onClick);

                // The tooltip text comes from the documentation element and is null when that
                // element is missing.
                clickForScriptMenu.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(ownerClass, optionsInstance, documentation, DataContext.Current.Translations.fenladex_access_is_not_secured, clickForScriptMenu);

                // Places the single separator between the subfolder submenus and this folder's
                // first script, then resets the flag so later scripts follow without one.
                if (isAnyScriptAdded)
                {
                  hostMenuStripItem.DropDownItems.Add(new ToolStripSeparator());
                  isAnyScriptAdded = false;
                }

                hostMenuStripItem.DropDownItems.Add(clickForScriptMenu);
              }
            }
            else
            {
              #region Tracing
              // An empty script file only produces a warning trace, not a message to the user.
              DraritixTrace.WriteLine( ownerClass,
                optionsInstance,
                StringifyFormat.FormatSafe("Script file {0} has no contents. Not included in menu.", path), "itgenqtl230", null, null, null, null, LoggingLevel.Warning);
              #endregion
            }
          }
          catch (Exception ex)
          {
            #region Tracing

            // Tags the exception with the script file, its folder and at most the first 160
            // characters of its text before logging; null is stored when no text was read.
            ex.Data.AddOrKeepUntyped( ownerClass, optionsInstance, "draritix-query-tool-script-file", path);
            ex.Data.AddOrKeepUntyped( ownerClass, optionsInstance, "draritix-query-tool-script-path", directory);
            ex.Data.AddOrKeepUntyped( ownerClass, optionsInstance, "draritix-query-tool-script-start", string.IsNullOrEmpty(xmlText) ? null : xmlText.Substring(0, Math.Min(xmlText.Length, 160)));
            ApplicationErrorHelper.HandleUnexpectedException(ownerClass, optionsInstance, null, ex, false, null, true, null, LoggingLevel.Error, null, null);

            #endregion
          }
        }
      }
      catch (Exception ex)
      {
        // Folder-level failures, such as enumerating subfolders or files, are tagged with the
        // folder and rethrown, so an error in a deep subfolder passes up through each parent call
        // to SetupScriptMenus.
        ex.Data.AddOrKeepUntyped( ownerClass, optionsInstance, "draritix-query-tool-script-path", directory);
        throw;
      }
    }

    private void SetupScriptMenus(Draritix.Basics.ExecutionOptions executionOptions)
    {
        try
        {
            // Starts the recursion at the scripts root, filling scriptsToolStripMenuItem directly.
            SetupMenuForScriptDirectory( executionOptions, FileLocations.GetDraritixQueryToolScriptsDirectory(ownerClass, executionOptions), scriptsToolStripMenuItem );

            // Scripts is shown only when at least one submenu or script was added; when the
            // recursion throws, this line is skipped and the menu keeps its previous visibility.
            scriptsToolStripMenuItem.Visible = scriptsToolStripMenuItem.HasDropDownItems;
        }
        catch (Exception ex)
        {
            #region Tracing

            // Logged and not rethrown, so a broken scripts folder does not stop the constructor.
            ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptions, null, ex, false, null, true, null, LoggingLevel.Error, null, null);

            #endregion
        }
    }

    /// <summary>
    /// Builds the Samples menu: for each platform group, a host item with a tooltip and one or two
    /// sample entries whose click handlers insert an embedded SQL resource through
    /// HandleSampleMenuSelect. The submenus are created here at run time rather than in the
    /// designer.
    /// </summary>
    private void SetupSampleMenu()
    {
      try
      {
        #region SQL Server

        var sqlServerDatabaseHostMenu = new ToolStripMenuItem(DataContext.Current.Translations.fenladex_microsoft_sql_server, Resources.sqlserver_16);

        sqlServerDatabaseHostMenu.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(ownerClass, executionOptionsClass, DataContext.Current.Translations.fenladex_querytool_sql_server_samples_supertip, DataContext.Current.Translations.fenladex_access_is_not_secured, sqlServerDatabaseHostMenu);

        var sqlServerSamplesMenu = new ToolStripMenuItem(DataContext.Current.Translations.fenladex_samples, Resources.sqlserver_16, this.SetupMenuSampleForSqlServerClick);
        sqlServerSamplesMenu.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(ownerClass, executionOptionsClass, DataContext.Current.Translations.fenladex_samples, DataContext.Current.Translations.fenladex_access_is_not_secured, sqlServerSamplesMenu);

        sqlServerDatabaseHostMenu.DropDownItems.AddRange(
            new ToolStripItem[] {
          sqlServerSamplesMenu
      });

        var sqlServerDataTypeSupportSamplesMenu = new ToolStripMenuItem(DataContext.Current.Translations.fenladex_data_type_support, Resources.sqlserver_16, this.SetupMenuSampleForSqlServerDataTypeSupportClick);
        sqlServerDataTypeSupportSamplesMenu.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(ownerClass, executionOptionsClass, DataContext.Current.Translations.fenladex_data_type_support, DataContext.Current.Translations.fenladex_access_is_not_secured, sqlServerDataTypeSupportSamplesMenu);

        sqlServerDatabaseHostMenu.DropDownItems.AddRange(
            new ToolStripItem[] {
          sqlServerDataTypeSupportSamplesMenu
      });

        #endregion

        #region Oracle

        var databaseHostMenuOracle = new ToolStripMenuItem(DataContext.Current.Translations.fenladex_oracle_rdbms, Resources.oracle_16);

        databaseHostMenuOracle.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(ownerClass, executionOptionsClass, DataContext.Current.Translations.fenladex_querytool_oracle_samples_supertip, DataContext.Current.Translations.fenladex_access_is_not_secured, databaseHostMenuOracle);

        var samplesMenuOracle = new ToolStripMenuItem(DataContext.Current.Translations.fenladex_samples, Resources.oracle_16, this.SetupMenuSampleForOracleClick);
        samplesMenuOracle.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(ownerClass, executionOptionsClass, DataContext.Current.Translations.fenladex_samples, DataContext.Current.Translations.fenladex_access_is_not_secured, samplesMenuOracle);

        databaseHostMenuOracle.DropDownItems.AddRange(
            new ToolStripItem[] {
          samplesMenuOracle
      });

        var dataTypeSupportSamplesMenuOracle = new ToolStripMenuItem(DataContext.Current.Translations.fenladex_data_type_support, Resources.oracle_16, this.SetupMenuSampleForOracleDataTypeSupportClick);
        dataTypeSupportSamplesMenuOracle.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(ownerClass, executionOptionsClass, DataContext.Current.Translations.fenladex_data_type_support, DataContext.Current.Translations.fenladex_access_is_not_secured, dataTypeSupportSamplesMenuOracle);

        databaseHostMenuOracle.DropDownItems.AddRange(
            new ToolStripItem[] {
          dataTypeSupportSamplesMenuOracle
      });

        #endregion

        #region MySQL

        var databaseHostMenuMySql = new ToolStripMenuItem(DataContext.Current.Translations.fenladex_oracle_mysql, Resources.mysql_16);

        databaseHostMenuMySql.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(ownerClass, executionOptionsClass, DataContext.Current.Translations.fenladex_querytool_my_sql_samples_supertip, DataContext.Current.Translations.fenladex_access_is_not_secured, databaseHostMenuMySql);

        var samplesMenuMySql = new ToolStripMenuItem(DataContext.Current.Translations.fenladex_simple_sql_queries, Resources.mysql_16, this.SetupMenuSampleForMySqlClick);
        samplesMenuMySql.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(ownerClass, executionOptionsClass, DataContext.Current.Translations.fenladex_simple_sql_queries, DataContext.Current.Translations.fenladex_access_is_not_secured, samplesMenuMySql);

        databaseHostMenuMySql.DropDownItems.AddRange(
            new ToolStripItem[] {
          samplesMenuMySql
      });

        var dataTypeSupportSamplesMenuMySql = new ToolStripMenuItem(DataContext.Current.Translations.fenladex_data_type_support, Resources.mysql_16, this.SetupMenuSampleForMySqlDataTypeSupportClick);
        dataTypeSupportSamplesMenuMySql.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(ownerClass, executionOptionsClass, DataContext.Current.Translations.fenladex_data_type_support, DataContext.Current.Translations.fenladex_access_is_not_secured, dataTypeSupportSamplesMenuMySql);

        databaseHostMenuMySql.DropDownItems.AddRange(
            new ToolStripItem[] {
          dataTypeSupportSamplesMenuMySql
      });

        #endregion

        #region Teradata

        var databaseHostMenuTeradata = new ToolStripMenuItem(DataContext.Current.Translations.fenladex_ncr_teradata, Resources.teradata_16);

        databaseHostMenuTeradata.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(ownerClass, executionOptionsClass, DataContext.Current.Translations.fenladex_querytool_teradata_samples_supertip, DataContext.Current.Translations.fenladex_access_is_not_secured, databaseHostMenuTeradata);

        var samplesMenuTeradata = new ToolStripMenuItem(DataContext.Current.Translations.fenladex_samples, Resources.teradata_16, this.SetupMenuSampleForTeradataClick);
        samplesMenuTeradata.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(ownerClass, executionOptionsClass, DataContext.Current.Translations.fenladex_samples, DataContext.Current.Translations.fenladex_access_is_not_secured, databaseHostMenuTeradata);

        databaseHostMenuTeradata.DropDownItems.AddRange(
            new ToolStripItem[] {
          samplesMenuTeradata
      });

        #endregion

        #region IBM DB2 UDB

        var databaseHostMenuIbmDb2Udb = new ToolStripMenuItem(DataContext.Current.Translations.fenladex_ibm_db2_udb, Resources.db2_16);

        databaseHostMenuIbmDb2Udb.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(ownerClass, executionOptionsClass, DataContext.Current.Translations.fenladex_querytool_ibm_db2_udb_samples_supertip, DataContext.Current.Translations.fenladex_access_is_not_secured, databaseHostMenuIbmDb2Udb);

        var samplesMenuIbmDb2Udb = new ToolStripMenuItem(DataContext.Current.Translations.fenladex_samples, Resources.db2_16, this.SetupMenuSampleForIbmDb2UdbClick);
        samplesMenuIbmDb2Udb.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(ownerClass, executionOptionsClass, DataContext.Current.Translations.fenladex_samples, DataContext.Current.Translations.fenladex_access_is_not_secured, databaseHostMenuIbmDb2Udb);

        databaseHostMenuIbmDb2Udb.DropDownItems.AddRange(
            new ToolStripItem[] {
          samplesMenuIbmDb2Udb
      });

        #endregion

        #region PostgreSQL

        var databaseHostMenuPostgreSql = new ToolStripMenuItem(DataContext.Current.Translations.fenladex_postgresql, Resources.postgresql_16);

        databaseHostMenuPostgreSql.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(ownerClass, executionOptionsClass, DataContext.Current.Translations.fenladex_querytool_postgresql_samples_supertip, DataContext.Current.Translations.fenladex_access_is_not_secured, databaseHostMenuPostgreSql);

        var samplesMenuPostgreSql = new ToolStripMenuItem(DataContext.Current.Translations.fenladex_samples, Resources.postgresql_16, this.SetupMenuSampleForPostgreSqlClick);
        samplesMenuPostgreSql.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(ownerClass, executionOptionsClass, DataContext.Current.Translations.fenladex_samples, DataContext.Current.Translations.fenladex_access_is_not_secured, samplesMenuPostgreSql);

        databaseHostMenuPostgreSql.DropDownItems.AddRange(
            new ToolStripItem[] {
          samplesMenuPostgreSql
      });

        #endregion

        #region ODBC

        var databaseHostMenuOdbc = new ToolStripMenuItem(DataContext.Current.Translations.fenladex_microsoft_odbc, Resources.odbc_16);

        databaseHostMenuOdbc.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(ownerClass, executionOptionsClass, DataContext.Current.Translations.fenladex_querytool_odbc_samples_supertip, DataContext.Current.Translations.fenladex_access_is_not_secured, databaseHostMenuOdbc);

        var samplesMenuOdbc = new ToolStripMenuItem(DataContext.Current.Translations.fenladex_samples, Resources.odbc_16, this.SetupMenuSampleForOdbcClick);
        samplesMenuOdbc.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(ownerClass, executionOptionsClass, DataContext.Current.Translations.fenladex_samples, DataContext.Current.Translations.fenladex_access_is_not_secured, databaseHostMenuOdbc);

        databaseHostMenuOdbc.DropDownItems.AddRange(
            new ToolStripItem[] {
          samplesMenuOdbc
      });

        #endregion

        #region Vision

        var databaseHostMenuVision = new ToolStripMenuItem(DataContext.Current.Translations.fenladex_draritix_vision, Resources.vision_16);

        databaseHostMenuVision.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(ownerClass, executionOptionsClass, DataContext.Current.Translations.fenladex_querytool_vision_samples_supertip, DataContext.Current.Translations.fenladex_access_is_not_secured, databaseHostMenuVision);

        var samplesMenuVision = new ToolStripMenuItem(DataContext.Current.Translations.fenladex_draritix_vision_samples, Resources.vision_16, this.SetupMenuSampleForVisionClick);
        samplesMenuVision.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(ownerClass, executionOptionsClass, DataContext.Current.Translations.fenladex_draritix_vision_samples, DataContext.Current.Translations.fenladex_access_is_not_secured, samplesMenuVision);

        databaseHostMenuVision.DropDownItems.AddRange(
            new ToolStripItem[] {
          samplesMenuVision
      });

        #endregion

        #region Estate

        var databaseHostMenuEstate = new ToolStripMenuItem(DataContext.Current.Translations.fenladex_draritix_estate, Resources.estate_16);

        databaseHostMenuEstate.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(ownerClass, executionOptionsClass, DataContext.Current.Translations.fenladex_querytool_estate_samples_supertip, DataContext.Current.Translations.fenladex_access_is_not_secured, databaseHostMenuEstate);

        var samplesMenuEstate = new ToolStripMenuItem(DataContext.Current.Translations.fenladex_draritix_estate_samples, Resources.estate_16, this.SetupMenuSampleForEstateClick);
        samplesMenuEstate.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(ownerClass, executionOptionsClass, DataContext.Current.Translations.fenladex_draritix_estate_samples, DataContext.Current.Translations.fenladex_access_is_not_secured, samplesMenuEstate);

        databaseHostMenuEstate.DropDownItems.AddRange(
            new ToolStripItem[] {
          samplesMenuEstate
      });

        #endregion

        #region Studio

        var databaseHostMenuStudio = new ToolStripMenuItem(DataContext.Current.Translations.fenladex_draritix_studio, Resources.studio_16);

        databaseHostMenuStudio.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(ownerClass, executionOptionsClass, DataContext.Current.Translations.fenladex_querytool_studio_samples_supertip, DataContext.Current.Translations.fenladex_access_is_not_secured, databaseHostMenuStudio);

        var samplesMenuStudio = new ToolStripMenuItem(DataContext.Current.Translations.fenladex_draritix_studio_samples, Resources.studio_16, this.SetupMenuSampleForStudioClick);
        samplesMenuStudio.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(ownerClass, executionOptionsClass, DataContext.Current.Translations.fenladex_draritix_studio_samples, DataContext.Current.Translations.fenladex_access_is_not_secured, samplesMenuStudio);

        databaseHostMenuStudio.DropDownItems.AddRange(
            new ToolStripItem[] {
          samplesMenuStudio
      });

        #endregion

        #region Exact Online

        var onlineExactOnline = new ToolStripMenuItem(DataContext.Current.Translations.fenladex_exact_online, Resources.exact_online_16);

        onlineExactOnline.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(ownerClass, executionOptionsClass, DataContext.Current.Translations.fenladex_querytool_eol_samples_supertip, DataContext.Current.Translations.fenladex_access_is_not_secured, onlineExactOnline);

        var sampleMenuExactOnline = new ToolStripMenuItem(DataContext.Current.Translations.fenladex_exact_online_samples, Resources.exact_online_16, this.SetupMenuSampleForExactOnlineClick);
        sampleMenuExactOnline.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(ownerClass, executionOptionsClass, DataContext.Current.Translations.fenladex_exact_online_samples, DataContext.Current.Translations.fenladex_access_is_not_secured, sampleMenuExactOnline);

        onlineExactOnline.DropDownItems.AddRange(
            new ToolStripItem[] {
          sampleMenuExactOnline
      });

        var sampleMenuExactOnlineRest = new ToolStripMenuItem(DataContext.Current.Translations.fenladex_exact_online_rest_samples, Resources.exact_online_16, this.SetupMenuSampleForExactOnlineRestClick);
        sampleMenuExactOnlineRest.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(ownerClass, executionOptionsClass, DataContext.Current.Translations.fenladex_exact_online_rest_samples, DataContext.Current.Translations.fenladex_access_is_not_secured, sampleMenuExactOnlineRest);

        onlineExactOnline.DropDownItems.AddRange(
            new ToolStripItem[] {
          sampleMenuExactOnlineRest
      });

        #endregion

        #region Root menu

        // The root item's text and tooltip are set here and again by SetupLocalization, which runs
        // later in the constructor.
        samplesToolStripMenuItem.Image = Resources.samples_16;
        samplesToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_samples;
        samplesToolStripMenuItem.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(ownerClass, executionOptionsClass, $"", DataContext.Current.Translations.fenladex_access_is_not_secured, samplesToolStripMenuItem);

        // Root order is the database platform groups, a separator, then the remaining sample
        // groups.
        samplesToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
          sqlServerDatabaseHostMenu, databaseHostMenuOracle, databaseHostMenuMySql, databaseHostMenuTeradata, databaseHostMenuIbmDb2Udb, databaseHostMenuOdbc, new ToolStripSeparator(), onlineExactOnline,
          databaseHostMenuVision, databaseHostMenuEstate, databaseHostMenuStudio});

        #endregion
      }
      catch (Exception ex)
      {
        #region Tracing

        // A failure while building the samples is logged, and the constructor continues with the
        // script menus.
        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex, false, null, true, null, LoggingLevel.Error, null, null);

        #endregion
      }
    }

    /// <summary>
    /// Inserts a sample at the caret and then returns the caret to where it was: up to two line
    /// breaks go in first when the caret is not at the start of the document, then the sample text.
    /// Afterwards the whole text is recorded as OriginalText and TextModified is left cleared.
    /// </summary>
    private void HandleSampleMenuSelect(string text )
    {
      try
      {
        // IsLoaded stays false during the insertion and is set back to true only on success; if
        // the insertion throws, it remains false.
        sqlEditor.IsLoaded = false;
        sqlEditor.TextModified = false;

        int positionWhereToInsert = sqlEditor.Editor.CurrentPosition;

        // CurrentPosition is checked on each pass; at position 0 neither line break is inserted,
        // so a sample in an empty editor starts on the first line.
        for (int i = 0; i < 2; i++)
        {
          if ( sqlEditor.Editor.CurrentPosition != 0 )
          {
            sqlEditor.Editor.InsertText(-1, Environment.NewLine );
          }
        }

        sqlEditor.Editor.InsertText(-1, text );

        // reposition cursor
        sqlEditor.Editor.GotoPosition( positionWhereToInsert );

        sqlEditor.OriginalText = sqlEditor.Text;

        sqlEditor.IsLoaded = true;
      }
      catch (Exception ex)
      {
        #region Tracing

        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex, false, null, true, null, LoggingLevel.Error, null, null);

        #endregion
      }
    }

    /// <summary>
    /// Each sample entry's handler passes its own embedded SQL resource to HandleSampleMenuSelect.
    /// </summary>
    private void SetupMenuSampleForSqlServerClick( object sender, EventArgs e )
    {
      this.HandleSampleMenuSelect(Resources.sql_server_sample_queries_sql);
    }

    private void SetupMenuSampleForSqlServerDataTypeSupportClick(object sender, EventArgs e)
    {
      this.HandleSampleMenuSelect(Resources.sql_server_test_data_type_support_sql);
    }

    private void SetupMenuSampleForOracleClick(object sender, EventArgs e)
    {
      this.HandleSampleMenuSelect(Resources.oracle_sample_queries_sql);
    }

    private void SetupMenuSampleForOracleDataTypeSupportClick(object sender, EventArgs e)
    {
      this.HandleSampleMenuSelect(Resources.oracle_test_data_type_support_sql);
    }

    private void SetupMenuSampleForMySqlClick(object sender, EventArgs e)
    {
      this.HandleSampleMenuSelect(Resources.mysql_sample_queries_sql);
    }

    private void SetupMenuSampleForMySqlDataTypeSupportClick(object sender, EventArgs e)
    {
      this.HandleSampleMenuSelect(Resources.mysql_test_data_type_support_sql);
    }

    private void SetupMenuSampleForTeradataClick(object sender, EventArgs e)
    {
      this.HandleSampleMenuSelect(Resources.teradata_sample_queries_sql);
    }

    private void SetupMenuSampleForIbmDb2UdbClick(object sender, EventArgs e)
    {
      this.HandleSampleMenuSelect(Resources.ibm_db2_udb_sample_queries_sql);
    }

    private void SetupMenuSampleForPostgreSqlClick(object sender, EventArgs e)
    {
      this.HandleSampleMenuSelect(Resources.postgresql_sample_queries_sql);
    }

    private void SetupMenuSampleForOdbcClick(object sender, EventArgs e)
    {
      this.HandleSampleMenuSelect(Resources.odbc_sample_queries_sql);
    }


    private void SetupMenuSampleForExactOnlineClick(object sender, EventArgs e)
    {
      this.HandleSampleMenuSelect(Resources.exact_online_xml_sql);
    }


    private void SetupMenuSampleForExactOnlineRestClick(object sender, EventArgs e)
    {
      this.HandleSampleMenuSelect(Resources.exact_online_rest_sql);
    }

    private void SetupMenuSampleForVisionClick( object sender, EventArgs e )
    {
      this.HandleSampleMenuSelect( Resources.draritix_vision_sql );
    }

    private void SetupMenuSampleForEstateClick(object sender, EventArgs e)
    {
      this.HandleSampleMenuSelect(Resources.draritix_estate_sql);
    }

    private void SetupMenuSampleForStudioClick(object sender, EventArgs e)
    {
        this.HandleSampleMenuSelect( Resources.draritix_studio_sql );
    }

    /// <summary>
    /// Attach the document to the editor, set up the menus and load the initial contents.
    /// </summary>
    public void SetDataSource(
      Draritix.Basics.GlobalState owner,
      Draritix.Basics.ExecutionOptions executionOptions,
      QueryToolDocumentViewModel document,
      bool changeConnectionAllowed = true)
    {
      // Order matters: the editor is bound first, then the root menus are added to menuStrip1 and
      // items are inserted into the editor's EditorMenu and FileMenu, and the privilege refresh at
      // the end sees the final layout. An exception at any step is logged and skips the steps
      // after it.
      try
      {
        Document = document;

        // document must not be null: its Content and Title are read here, and a null document
        // throws NullReferenceException, which is logged and leaves the editor unbound.
        string content = document.Content;
        string title = document.Title;

        // The editor receives the document, its content and title, together with this control's
        // tool strip and menu strip.
        sqlEditor.SetDataSource(owner, executionOptions, document, content, true, true, toolStrip1, menuStrip1, null, title);

        // Root menu order on the strip: Samples, Connection, Database, Development, Scripts, Help.
        menuStrip1.Items.AddRange(new ToolStripItem[] {
          samplesToolStripMenuItem, connectionToolStripMenuItem, databaseToolStripMenuItem, developersToolStripMenuItem, scriptsToolStripMenuItem, helpToolStripMenuItem });

        // The inserts are applied in sequence, so positions shift: with existing items E0 and E1,
        // the result is Execute, Execute All, Describe, create batch script, E0, Recall Named, E1.
        // Insert at index 1 needs EditorMenu to hold at least one item, otherwise
        // ToolStripItemCollection throws ArgumentOutOfRangeException.
        sqlEditor.EditorMenu.DropDownItems.Insert(1, recallNamedToolStripMenuItem);
        sqlEditor.EditorMenu.DropDownItems.Insert(0, createDataHubScriptToolStripMenuItem);
        sqlEditor.EditorMenu.DropDownItems.Insert(0, describeToolStripMenuItem);
        sqlEditor.EditorMenu.DropDownItems.Insert(0, executeAllToolStripMenuItem);
        sqlEditor.EditorMenu.DropDownItems.Insert(0, executeToolStripMenuItem);
        // Exit is appended to the end of the editor's File menu; its handler closes the parent
        // form.
        sqlEditor.FileMenu.DropDownItems.Add(exitToolStripMenuItem);

        // FullEditor is later handed to the database sessions browser.
        sqlEditor.FullEditor = sqlEditor.Editor;

        // A remembered last file takes precedence over the document's Content; in that branch
        // Content is not used and TextModified is not reset here.
        string lastOpenedFile = Producer.UserSettings.ProductQueryToolEditorLastOpenedSqlFileLocation;

        if (!string.IsNullOrEmpty(lastOpenedFile) && FileBasicUtility.CheckFileExists(owner, executionOptions, lastOpenedFile, false))
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"Re-open last opened file '{lastOpenedFile}'.", "itgenqtl231");

          sqlEditor.LoadSourceFromDmsFile(owner, executionOptions, lastOpenedFile);
        }
        else
        {
          // A stale or empty setting is cleared, and settings are saved only when the stored value
          // was not already null, for example a path to a deleted file is reset to null and saved
          // once.
          lastOpenedFile = null;

          if (Producer.UserSettings.ProductQueryToolEditorLastOpenedSqlFileLocation != lastOpenedFile)
          {
            Producer.UserSettings.ProductQueryToolEditorLastOpenedSqlFileLocation = lastOpenedFile;
            UtilityBase.Current.SaveApplicationSettings(owner, executionOptions, false);
          }

          // The default file name is derived from the translated default SQL file name through
          // GetNormalizedFileName.
          sqlEditor.FileName = FileBasicUtility.GetNormalizedFileName(owner, executionOptions, DataContext.Current.Translations.fenladex_default_file_sql, 100, false, "_", true, "", true, "");

          // Document content wins over prompting; only with no content and the
          // fenladex_querytool_open_document_from_dms privilege is the user asked, with Yes as the
          // default answer.
          if (!string.IsNullOrEmpty(content))
          {
            DraritixTrace.WriteLine(owner, executionOptions, string.Format("Replace content by source code of length {0:N0} characters.", content.Length), "itgenqtl232", null, null, null, content.Length);

            sqlEditor.Text = content;
          }
          else if (UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_querytool_open_document_from_dms"))
          {
            QuestionResult? answer = GenericUIHelper.AskQuestionYesNo(owner, executionOptions, null, DataContext.Current.Translations.fenladex_querytool_do_you_want_to_open_a_script, null, null, MessageType.Question, QuestionResult.Yes, null);

            if (answer == QuestionResult.Yes)
            {
              sqlEditor.OpenFile(owner, executionOptions, false);
            }
            else
            {
              DraritixTrace.WriteLine(owner, executionOptions, "User choose not to open a template.", "itgenqtl233");
            }
          }
          else
          {
            DraritixTrace.WriteLine(owner, executionOptions, "No initial contents for source code content editor.", "itgenqtl234");
          }

          // Resets TextModified after the initial content or opened file has been placed, so
          // filling the editor here is not reported as a user change.
          sqlEditor.TextModified = false;
        }

        // Privileges are applied again now that the root menus are on the strip and the editor
        // menu items are inserted.
        this.ConnectedSetupRibbon();
      }
      catch (Exception ex)
      {
        #region Tracing

        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex, false, null, true, null, LoggingLevel.Error, null, null);

        #endregion
      }
    }

    #region DrabeDexEditorHelper

    /// <summary>
    /// Interface member returning the editor's current selection.
    /// </summary>
    string DrabeDexEditorHelper.SelectedContent => this.sqlEditor.Editor.SelectedText;

    /// <summary>
    /// The interface's Content maps onto SourceCode, so reading and writing go through the same
    /// equality check.
    /// </summary>
    string DrabeDexEditorHelper.Content
    {
      get => SourceCode;
      set => SourceCode = value;
    }

    /// <summary>
    /// Gets the current contents of the sql editor.
    /// </summary>
    public string SourceCode
    {
      get
      {
        #region Requires
        // The custom text may be null.
        #endregion
        return this.sqlEditor.Text;
      }
      // Assigns only when the text differs under ordinal comparison, so setting the same text
      // again leaves the editor untouched; null is accepted.
      set
      {
        #region Requires
        // The custom text may be null.
        #endregion
        if (!string.Equals(sqlEditor.Text, value))
        {
          this.sqlEditor.Text = value;
        }
      }
    }

    /// <summary>
    /// Designer convention that keeps SourceCode out of generated designer code.
    /// </summary>
    public bool ShouldSerializeSourceCode() => false;

    /// <summary>
    /// Lines that match one of these after trimming split statements: a blank line, go, or a lone
    /// slash; the array is created on first use and reused.
    /// </summary>
    private string[] DefaultAreaSeparators
    {
      get
      {
        if (_defaultAreaSeparators == null)
        {
          _defaultAreaSeparators = new string[] { "", "go", "/" };
        }
        return _defaultAreaSeparators;
      }
    }

    /// <summary>
    /// Whitespace is trimmed and the comparison ignores case under the current culture, so GO and a
    /// line holding only a slash are separators, while go; or select 1 are not.
    /// </summary>
    private bool IsSqlStatementSeparator(string query)
    {
      query = query.TrimAllWhitespaces();

      foreach (string separator in DefaultAreaSeparators)
      {
        if (query.Equals(separator, StringComparison.CurrentCultureIgnoreCase))
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Inserts text at the current cursor position.
    /// </summary>
    /// <param name="text">The text.</param>
    public void InsertOrReplaceText(string text)
    {
      // Delegates to the editor's method of the same name.
      sqlEditor.InsertOrReplaceText(text);
    }

    /// <summary>
    /// Gets the SQL statement at the current cursor position.
    /// </summary>
    /// <returns>The SQL statement.</returns>
    /// <remarks>
    /// This function will go above and below the current line until it finds either the beginning
    /// of the block of text, or an empty line.
    /// </remarks>
    public string GetSqlStatementAtCursor()
    {
      // Null or empty editor text returns null rather than an empty string.
      if (string.IsNullOrEmpty(sqlEditor.Text))
      {
        return null;
      }
      // Zero-based index of the caret's line.
      int line = this.sqlEditor.Editor.Lines.Current.Index;
      string currentLine = this.sqlEditor.Editor.Lines[line].Text;
      if (IsSqlStatementSeparator(currentLine)) 
      {
        line--;
      }
      // Defaults to the first line when no separator lies above.
      int firstLine = 0;
      // Scans upward from the line above; the statement starts just after the nearest separator.
      for (int i = line - 1; i >= 0; i--)
      {
        string lineText = this.sqlEditor.Editor.Lines[i].Text;
        if (IsSqlStatementSeparator(lineText))
        {
          firstLine = i + 1;
          break;
        }
      }

      // Defaults to the last line when no separator lies below.
      int lastLine = this.sqlEditor.Editor.Lines.Count - 1;
      for (int i = line + 1; i < sqlEditor.Editor.Lines.Count; i++)
      {
        string lineText = sqlEditor.Editor.Lines[i].Text;
        if (IsSqlStatementSeparator(lineText)) 
        {
          lastLine = i -1;
          break;
        }
      }

      var stringBuilder = new StringBuilder(128);
      for (int i = firstLine; i <= lastLine; i++)
      {
        // Trailing whitespace is removed from each line before the semicolon check, so a last line
        // of from dual; followed by spaces still loses its semicolon.
        string lineText = sqlEditor.Editor.Lines[i].Text.TrimEndAllWhitespaces();

        // Remove a trailing semicolon from the last line, unless it ends a block.
        if ((i == lastLine) && lineText.EndsWith(";") && !lineText.EndsWith("end;")) {
          // Only the final semicolon of the last line is removed, and only when that line does not
          // end in end;; the check is case-sensitive, so END; loses its semicolon, and earlier
          // lines always keep theirs.
          lineText = lineText.Substring(0, lineText.LastIndexOf(';'));
        }

        stringBuilder.AppendLine(lineText);
      }

      // AppendLine also puts a line break after the last line; the final trim removes it together
      // with any trailing blank lines.
      return stringBuilder.ToString().TrimEndAllWhitespaces();
    }

    /// <summary>
    /// This and the following editing commands pass straight through to the embedded editor with
    /// the same owner and options.
    /// </summary>
    public void Print(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => sqlEditor.Print(owner, executionOptions);

    public void Undo(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => sqlEditor.Undo(owner, executionOptions);

    public void Redo(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => sqlEditor.Redo(owner, executionOptions);

    public void Cut(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => sqlEditor.Cut(owner, executionOptions);

    public void Copy(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => sqlEditor.Copy(owner, executionOptions);

    public void Paste(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => sqlEditor.Paste(owner, executionOptions);

    public void Find(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => sqlEditor.Find(owner, executionOptions);

    public void Replace(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => sqlEditor.Replace(owner, executionOptions);

    public void SelectAll(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => sqlEditor.SelectAll(owner, executionOptions);

    public void UpperCase(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => sqlEditor.UpperCase(owner, executionOptions);

    public void LowerCase(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => sqlEditor.LowerCase(owner, executionOptions);

    public void InitialCase(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => sqlEditor.InitialCase(owner, executionOptions);

    public void Goto(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => sqlEditor.Goto(owner, executionOptions);

    public void RemoveTrailingSpaces(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => sqlEditor.RemoveTrailingSpaces(owner, executionOptions);

    public void EditorWrapCharMode(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => sqlEditor.EditorWrapCharMode(owner, executionOptions);

    public void EditorWrapWordMode(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => sqlEditor.EditorWrapWordMode(owner, executionOptions);

    public void EditorWrapNoneMode(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => sqlEditor.EditorWrapNoneMode(owner, executionOptions);

    public void InsertFromSql(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => sqlEditor.InsertFromSql(owner, executionOptions);

    /// <summary>
    /// The lexer name is handed to the editor as given.
    /// </summary>
    public void SetLexerLanguage(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, string lexerName) =>
      sqlEditor.SetLexerLanguage(owner, executionOptions, lexerName);

    public void Describe(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => sqlEditor.Describe(owner, executionOptions);

    #endregion

    #region Event Handlers

    /// <summary>
    /// ParentForm is null when the control is not on a form, and the resulting exception is logged;
    /// a FormClosing handler such as QueryTool_FormClosing can still cancel the close.
    /// </summary>
    private void SetupMenuClose(object sender, EventArgs e)
    {
      try
      {
        ParentForm.Close();
      }
      catch (Exception ex)
      {
        #region Tracing

        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex, false, null, true, null, LoggingLevel.Error, null, null);

        #endregion
      }
    }

    private void SetupMenuDescribe(object sender, EventArgs e)
    {
      var optionsInstance = executionOptionsClass;

      try
      {
        // The access check runs before the describe; if it throws, the describe is skipped and the
        // exception is logged.
        UtilityBase.Current.CheckFormFunctionAccess(ownerClass, optionsInstance, WindowsFunctions.fenladex_querytool_describe.ToString(), false);

        sqlEditor.DescribeObjectUnderCursor( ownerClass, optionsInstance);
      }
      catch (Exception ex)
      {
        #region Tracing

        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex, false, null, true, null, LoggingLevel.Error, null, null);

        #endregion
      }
    }

    /// <summary>
    /// Creates a batch file for running the editor's SQL file: resolves or saves the SQL file,
    /// derives log and batch paths from it, prefills a BatchScriptConfiguration, lets the user edit
    /// it in ConfigureBatchScriptForm and writes the batch file only when that dialog returns OK.
    /// </summary>
    private void SetupMenuCreateDataHubScript(object sender, EventArgs e)
    {
      var optionsInstance = executionOptionsClass;

      try
      {
        UtilityBase.Current.CheckFormFunctionAccess(
           ownerClass,
           optionsInstance,
           WindowsFunctions.fenladex_querytool_create_data_hub_script.ToString(),
           false);

        string sqlFilepath;

        // A file name with a directory part counts as already saved; otherwise Save is tried, and
        // a false result from it leaves the path null.
        if ( !string.IsNullOrEmpty( Path.GetDirectoryName( sqlEditor.FileName ) ) )
        {
          sqlFilepath = sqlEditor.FileName;
        }
        else if (sqlEditor.Save(ownerClass, optionsInstance, string.Empty))
        {
          sqlFilepath = sqlEditor.FileName;
        }
        else
        {
          sqlFilepath = null;
        }

        var globalUserSetting = GlobalUserSettings.GetCurrent(ownerClass, optionsInstance);
        var executable = globalUserSetting.LastUsedExecutableDataHubPath;
        // For C:\q\report.sql the log name is report-%Y%m.log and the batch file is
        // C:\q\report.bat, next to the SQL file. With a null path,
        // Path.GetFileNameWithoutExtension and Path.ChangeExtension return null, giving -%Y%m.log
        // and a null batch path.
        var logpath = Path.GetFileNameWithoutExtension(sqlFilepath) + "-%Y%m.log";
        var batchScriptFilepath = Path.ChangeExtension(sqlFilepath, ".bat");

        var executableAssemblyName = FileUtility.GetTopLevelAssemblyCompanyFileNameNoDots( ownerClass, optionsInstance);

        string extraProlog;

        // With no remembered executable, a default location under the program files folder is used
        // and rem lines are prepended to the script to say so.
        if (string.IsNullOrEmpty(executable))
        {
            executable = Path.Combine( FileUtility.ProgramFilesDefault, FileUtility.GetTopLevelAssemblyCompanyFileNameNoDots( ownerClass, optionsInstance ) ,"Draritix Data Hub", "Draritix.Producer.QueryEngine.exe");

            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.AppendLine("rem");
            stringBuilder.AppendLine("rem The path to Draritix Data Hub could not be determined. A default value has been used, but it will probably not work.");
            stringBuilder.AppendLine("rem We recommend you to run Draritix Data Hub first, log on to the Dummy\\Dummy connection,");
            stringBuilder.AppendLine("rem");
            extraProlog = stringBuilder.ToString();
        }
        else
        {
            extraProlog = null;
        }

        var credentials = new CredentialsContainer();
        // Prefilled with the SQL path, log name, executable, prolog and the connection manager's
        // full database name; credentials start as an empty container.
        var batchScriptConfiguration = new BatchScriptConfiguration(
            sqlFilepath, 
            logpath,
            executable,
            extraProlog,
            ((ConnectionManager)DataContext.Current.GetConnectionManager(ownerClass, optionsInstance)).GetDatabaseFullName( ownerClass, optionsInstance ),
            credentials, 
            null,
            true, 
            false, 
            false,
            BatchScriptOutputFormat.CommandCom);

        // The dialog is disposed by the using block; only OK keeps the edited configuration, and
        // any other result cancels.
        using (var frm = new ConfigureBatchScriptForm(ownerClass, optionsInstance, batchScriptConfiguration))
        {
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                batchScriptConfiguration = frm.Configuration;
            }
            else
            {
                batchScriptConfiguration = null;
            }
        }

        if (batchScriptConfiguration != null)
        {
          int batchMode = 0;

          bool isUnix = false;

          if (batchMode == 0)
          {
            // Writes the batch file to batchScriptFilepath, which was derived from the SQL file
            // path above.
            UtilityBase.Current.CreateBatchScriptCommandCom(ownerClass, optionsInstance, batchScriptConfiguration, batchScriptFilepath);
          }
          else if (isUnix)
          {
            UtilityBase.Current.CreateBatchScriptKsh(ownerClass, optionsInstance, batchScriptConfiguration, batchScriptFilepath);
          }
          else
          {
            throw new DraritixSystemException(ownerClass, optionsInstance, "itgenqtl113", "Unknown output format.", null, null, null, null, false, null, false, null, null);
          }
        }
        else
        {
          DraritixTrace.WriteLine(ownerClass, optionsInstance, "User canceled creating new batch file.", "itgenqtl235");
        }
      }
      catch (Exception ex)
      {
        #region Tracing

        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex, false, null, true, null, LoggingLevel.Error, null, null);

        #endregion
      }
    }

    /// <summary>
    /// Shows a popup at the caret that lists the named SQL history entries; a double-click or Enter
    /// inserts the selected statement. When no entry has a name, nothing is shown. Layout is
    /// suspended during the rebuild and resumed in finally, even after an error.
    /// </summary>
    private void SetupMenuRecallNamed(object sender, EventArgs e)
    {
      try
      {
        bool isAnyNamedStatement = false;

        this.SuspendLayout();

        _recallNamedListBox.Items.Clear();
        // Handlers are removed before being added again, so repeated openings leave exactly one
        // subscription each; removing a handler that is not attached does nothing.
        _recallNamedListBox.DoubleClick -= this.RecallNamedListBoxDoubleClick;
        _recallNamedListBox.KeyDown -= this.RecallNamedListBoxKeyDown;
        _recallNamedListBox.Dock = DockStyle.Fill;
        _recallNamedListBox.BorderStyle = BorderStyle.FixedSingle;
        _recallNamedListBox.HorizontalScrollbar = false;
        _recallNamedListBox.Margin = Padding.Empty;
        _recallNamedListBox.DoubleClick += this.RecallNamedListBoxDoubleClick;
        _recallNamedListBox.KeyDown += this.RecallNamedListBoxKeyDown;
        // Sorted is set before the items are added, so each item is placed in order as it is
        // inserted.
        _recallNamedListBox.Sorted = true;

        List<SqlHistoryEntry> historyEntries = SqlHistoryStore.Current.Items;

        foreach (SqlHistoryEntry historyEntry in historyEntries)
        {
          // Only entries with a name are listed; unnamed history entries never appear in this
          // popup.
          if (!string.IsNullOrEmpty(historyEntry.Name))
          {
            isAnyNamedStatement = true;
            _recallNamedListBox.Items.Add(historyEntry);
          }
        }

        // Items display their Name; ValueMember points at Sql, although
        // InsertSelectedNamedStatement reads Sql from the selected entry directly.
        _recallNamedListBox.DisplayMember = "Name";
        _recallNamedListBox.ValueMember = "Sql";

        if (isAnyNamedStatement)
        {
          // Clearing the drop-down removes the previous host before a new one wraps the same list
          // box.
          _recallNamedDropDown.Items.Clear();
          _recallNamedDropDown.Margin = Padding.Empty;
          _recallNamedDropDown.Padding = Padding.Empty;

          // Keeps the width and sets the height 5 pixels below the current height.
          _recallNamedListBox.SetBounds(0, 0, _recallNamedListBox.Width, _recallNamedListBox.Height - 5);

          _recallNamedHost = new ToolStripControlHost(_recallNamedListBox);
          _recallNamedHost.Margin = Padding.Empty;
          _recallNamedHost.Padding = Padding.Empty;

          _recallNamedDropDown.Items.Add(_recallNamedHost);

          // Selects the first item; isAnyNamedStatement guarantees that at least one exists.
          _recallNamedListBox.SetSelected(0, true);

          int position = sqlEditor.Editor.CurrentPosition;
          int x = sqlEditor.Editor.PointXFromPosition(position);
          int y = sqlEditor.Editor.PointYFromPosition(position);

          // Places the popup 2 pixels right of the caret and one font height lower, just below the
          // caret line, relative to sqlEditor; a caret at (40, 100) with a 13-pixel font opens it
          // at (42, 113).
          _recallNamedDropDown.Show(sqlEditor, new Point(x + 2, y + sqlEditor.Editor.Font.Height));

          // Sends a Down key press through SendKeys and waits for it to be processed; its effect
          // depends on which control has focus at that moment.
          SendKeys.SendWait("{DOWN}");
          SendKeys.Flush();
        }
      }
      catch (Exception ex)
      {
        #region Tracing

        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex, false, null, true, null, LoggingLevel.Error, null, null);

        #endregion
      }
      finally
      {
        // ResumeLayout(false) resumes layout without forcing an immediate layout pass.
        this.ResumeLayout(false);
      }
    }

    /// <summary>
    /// Enter inserts the selected statement; other keys are left to the list box.
    /// </summary>
    private void RecallNamedListBoxKeyDown(object sender, KeyEventArgs e)
    {
      try
      {
        if (e.KeyCode == Keys.Enter)
        {
          this.InsertSelectedNamedStatement();
        }
      }
      catch (Exception ex)
      {
        #region Tracing

        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex, false, null, true, null, LoggingLevel.Error, null, null);

        #endregion
      }
    }

    private void RecallNamedListBoxDoubleClick(object sender, EventArgs e)
    {
      this.InsertSelectedNamedStatement();
    }

    /// <summary>
    /// Inserts the selected entry's Sql followed by a line break at the caret, moves the caret past
    /// it and closes the popup. Example: caret at 10 and Sql select 1 insert select 1 plus
    /// Environment.NewLine, 10 characters on Windows, so the caret moves to 20. Without a selection
    /// nothing happens.
    /// </summary>
    private void InsertSelectedNamedStatement()
    {
      if (_recallNamedListBox.SelectedItem != null)
      {
        int position = sqlEditor.Editor.CurrentPosition;
        // The as-cast yields null for any item that is not a SqlHistoryEntry; SetupMenuRecallNamed
        // adds only such entries.
        string text = (_recallNamedListBox.SelectedItem as SqlHistoryEntry).Sql + Environment.NewLine;

        sqlEditor.Editor.InsertText(position, text);
        sqlEditor.Editor.GotoPosition(position + text.Length);

        _recallNamedDropDown.Close();
      }
    }

    /// <summary>
    /// Adds a query over fenladex_db_sqlarea_r, sorted by elapsed_time descending, through the
    /// editor's AppendText; the query is not executed here.
    /// </summary>
    private void SetupMenuSqlArea(object sender, EventArgs e )
    {
      try
      {
        sqlEditor.Editor.AppendText(
          "select * " + Environment.NewLine +
          "from   fenladex_db_sqlarea_r" + Environment.NewLine +
          "where  1=1" + Environment.NewLine +
          "order" + Environment.NewLine +
          "by     elapsed_time desc");
      }
      catch (Exception ex)
      {
        #region Tracing

        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex, false, null, true, null, LoggingLevel.Error, null, null);

        #endregion
      }
    }

    /// <summary>
    /// Opens a modeless list of active sessions; SetDataSource is called before Show, so the form
    /// is filled when it appears.
    /// </summary>
    private void SetupMenuActiveSessions(object sender, EventArgs e )
    {
      try
      {
        var list = new ActiveSessionList();

        var rform = new ListForm(ownerClass, executionOptionsClass, list);

        rform.SetDataSource();
        rform.Show();
      }
      catch (Exception ex)
      {
        #region Tracing

        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex, false, null, true, null, LoggingLevel.Error, null, null);

        #endregion
      }
    }

    private void SetupMenuDbSessions( object sender, EventArgs e )
    {
      try
      {
        // The browser receives FullEditor, which SetDataSource assigned, and is shown with this
        // control as owner.
        var form = new SessionBrowserForm(ownerClass, executionOptionsClass);

        form.SetDataSource(sqlEditor.FullEditor);
        form.Show( this );
      }
      catch (Exception ex)
      {
        #region Tracing

        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex, false, null, true, null, LoggingLevel.Error, null, null);

        #endregion
      }
    }

    private void SetupMenuViews(object sender, EventArgs e )
    {
      try
      {
        // A new views form is created and filled on every click.
        var form = new QueryToolViewForm();

        form.SetDataSource();
        form.Show();
      }
      catch (Exception ex)
      {
        #region Tracing

        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex, false, null, true, null, LoggingLevel.Error, null, null);

        #endregion
      }
    }

    /// <summary>
    /// Adds a space usage query over fenladex_tables_physical_r, largest allocation first with
    /// nulls last, through AppendText like the SQL area item; it is not run here.
    /// </summary>
    private void SetupMenuSpaceUsage(object sender, EventArgs e )
    {
      try
      {
        sqlEditor.Editor.AppendText(
          "select owner" + Environment.NewLine +
          ",      table_short" + Environment.NewLine +
          ",      table_name" + Environment.NewLine +
          ",      bytes_allocated" + Environment.NewLine +
          ",      table_tablespace_name" + Environment.NewLine +
          ",      table_num_rows" + Environment.NewLine +
          ",      table_empty_blocks" + Environment.NewLine +
          ",      table_avg_space" + Environment.NewLine +
          ",      table_blocks_allocated" + Environment.NewLine +
          ",      table_chain_cnt" + Environment.NewLine +
          ",      table_avg_row_len" + Environment.NewLine +
          ",      table_last_analyzed" + Environment.NewLine +
          ",      index_cnt" + Environment.NewLine +
          ",      table_bytes_allocated" + Environment.NewLine +
          ",      index_bytes_sum" + Environment.NewLine +
          ",      lob_bytes" + Environment.NewLine +
          ",      table_definition" + Environment.NewLine +
          ",      table_example" + Environment.NewLine +
          "from   fenladex_tables_physical_r tfk_r" + Environment.NewLine +
          "order" + Environment.NewLine +
          "by     bytes_allocated desc nulls last");
      }
      catch (Exception ex)
      {
        #region Tracing

        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex, false, null, true, null, LoggingLevel.Error, null, null);

        #endregion
      }
    }

    private void SetupMenuStudio(object sender, EventArgs e )
    {
      try
      {
        UtilityBase.Current.OpenStudio(ownerClass, executionOptionsClass);
      }
      catch (Exception ex)
      {
        #region Tracing

        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex, false, null, true, null, LoggingLevel.Error, null, null);

        #endregion
      }
    }

    private void SetupMenuDataLoader(object sender, EventArgs e )
    {
      try
      {
        UtilityBase.Current.OpenDataLoader(ownerClass, executionOptionsClass);
      }
      catch (Exception ex)
      {
        #region Tracing

        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex, false, null, true, null, LoggingLevel.Error, null, null);

        #endregion
      }
    }

    /// <summary>
    /// Reuses the open trace window through DebugTraceListenerForm.Current and activates it; only
    /// when none is open is a new one created, and this handler never closes it.
    /// </summary>
    private void SetupMenuToggleTrace( object sender, EventArgs e )
    {
      try
      {
        if (DebugTraceListenerForm.Current != null)
        {
          DebugTraceListenerForm.Current.Activate();
        }
        else
        {
          var form = new DebugTraceListenerForm();

          form.Show();
        }
      }
      catch (Exception ex)
      {
        #region Tracing

        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex, false, null, true, null, LoggingLevel.Error, null, null);

        #endregion
      }
    }

    /// <summary>
    /// Opens a new data cache form on each click, without looking for an existing one.
    /// </summary>
    private void SetupMenuDataCache( object sender, EventArgs e )
    {
      try
      {
        var form = new DataCacheForm(ownerClass, executionOptionsClass);

        form.Show();
      }
      catch (Exception ex)
      {
        #region Tracing

        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex, false, null, true, null, LoggingLevel.Error, null, null);

        #endregion
      }
    }

    /// <summary>
    /// Like the other help menu handlers, it only delegates to UtilityBase or GenericUIHelper and
    /// logs exceptions instead of letting them reach WinForms.
    /// </summary>
    private void SetupMenuHelp(object sender, EventArgs e )
    {
      var optionsInstance = executionOptionsClass;
      try
        {
          UtilityBase.Current.OpenHelp(ownerClass, optionsInstance);
        }
        catch (Exception ex)
        {
          #region Tracing

          ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex, false, null, true, null, LoggingLevel.Error, null, null);

          #endregion
        }
    }

    private void SetupMenuOpenWebSite( object sender, EventArgs e )
    {
      try
      {
        UtilityBase.Current.OpenDraritixWebsite(ownerClass, executionOptionsClass);
      }
      catch (Exception ex)
      {
        #region Tracing

        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex, false, null, true, null, LoggingLevel.Error, null, null);

        #endregion
      }
    }

    private void SetupMenuDiagnostics( object sender, EventArgs e )
    {
      var optionsInstance = executionOptionsClass;

      try
      {
        GenericUIHelper.UserInteraction.ShowDiagnosticsDialog(ownerClass, optionsInstance);
      }
      catch (Exception ex)
      {
        #region Tracing

        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex, false, null, true, null, LoggingLevel.Error, null, null);

        #endregion
      }
    }

    private void SetupMenuKeychain( object sender, EventArgs e )
    {
      var optionsInstance = executionOptionsClass;

      try
      {
        GenericUIHelper.UserInteraction.ShowKeychainDialog(ownerClass, optionsInstance);
      }
      catch (Exception ex)
      {
        #region Tracing

        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex, false, null, true, null, LoggingLevel.Error, null, null);

        #endregion
      }
    }

    private void SetupMenuReleaseNotes(object sender, EventArgs e )
    {
      var optionsInstance = executionOptionsClass;

      try
      {
        // The release notes are requested for a fixed product key passed as a literal.
        UtilityBase.Current.OpenReleaseNotes(ownerClass, optionsInstance, "draritix-query-tool");
      }
      catch (Exception ex)
      {
        #region Tracing

        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex, false, null, true, null, LoggingLevel.Error, null, null);

        #endregion
      }
    }

    private void SetupMenuSendFeedback( object sender, EventArgs e )
    {
      var optionsInstance = executionOptionsClass;
      try
      {
        GenericUIHelper.UserInteraction.ShowFeedbackDialog(ownerClass, optionsInstance);
      }
      catch (Exception ex)
      {
        #region Tracing

        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex, false, null, true, null, LoggingLevel.Error, null, null);

        #endregion
      }
    }

    private void SetupMenuLicense(object sender, EventArgs e )
    {
      var optionsInstance = executionOptionsClass;

      try
      {
        GenericUIHelper.UserInteraction.ShowLicenseDialog(ownerClass, optionsInstance, null, null);
      }
      catch (Exception ex)
      {
        #region Tracing

        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex, false, null, true, null,LoggingLevel.Error, null, null);

        #endregion
      }
    }

    private void SetupMenuServerLicense(object sender, EventArgs e )
    {
      var optionsInstance = executionOptionsClass;

      try
      {
        UtilityBase.Current.ShowServerLicenseForm(ownerClass, optionsInstance);
      }
      catch (Exception ex)
      {
        #region Tracing

        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex, false, null, true, null, LoggingLevel.Error, null, null);

        #endregion
      }
    }

    private void SetupMenuAbout(object sender, EventArgs e )
    {
      var optionsInstance = executionOptionsClass;

      try
      {
        UtilityBase.Current.ShowAboutDialog(ownerClass, optionsInstance);
      }
      catch (Exception ex)
      {
        #region Tracing

        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex, false, null, true, null, LoggingLevel.Error, null, null);

        #endregion
      }
    }

    private void SetupMenuRequestSupport(object sender, EventArgs e )
    {
      try
      {
        UtilityBase.Current.RequestOnlineAssistance(ownerClass, executionOptionsClass, null, null);
      }
      catch (Exception ex)
      {
        #region Tracing

        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex, false, null, true, null, LoggingLevel.Error, null, null);

        #endregion
      }
    }

    private void SetupMenuVisitForums(object sender, EventArgs e )
    {
      try
      {
        // The forums address is looked up by product name rather than fixed here, then opened
        // through OpenUrl.
        string forumsUrl = Product.GetCommunityForumsUrl(ownerClass, executionOptionsClass, "Draritix Query Tool");

        UtilityBase.Current.OpenUrl(ownerClass, executionOptionsClass, forumsUrl);
      }
      catch (Exception ex)
      {
        #region Tracing

        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex, false, null, true, null, LoggingLevel.Error, null, null);

        #endregion
      }
    }

    private void SetupMenuOpenDropDown(object sender, EventArgs e )
    {

    }

    /// <summary>
    /// The result of CheckConnection is only traced; this handler changes no menu state itself.
    /// </summary>
    private void SetupMenuConnect( object sender, EventArgs e )
    {
      var optionsInstance = executionOptionsClass;

      try
      {
        if (UtilityBase.Current.CheckConnection( ownerClass, optionsInstance, true, false, null ))
        {
          DraritixTrace.WriteLine(ownerClass, executionOptionsClass, "Connection established.", "itgenqtl236");
        }
        else
        {
          DraritixTrace.WriteLine(ownerClass, executionOptionsClass, "Connection not established.", "itgenqtl237");
        }
      }
      catch (Exception ex)
      {
          #region Tracing

          ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex, false, null, true, null, LoggingLevel.Error, null, null);

          #endregion
      }
    }

    private void SetupMenuConfiguration(object sender, EventArgs e )
    {
      var optionsInstance = executionOptionsClass;

      try
      {
        UtilityBase.Current.OpenConfigurationDialog(ownerClass, optionsInstance);
      }
      catch (Exception ex)
      {
        #region Tracing

        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex, false, null, true, null, LoggingLevel.Error, null, null);

        #endregion
      }
    }

    private void SetupMenuPreferences(object sender, EventArgs e )
    {
      var optionsInstance = executionOptionsClass;

      try
      {
        // Opens the preferences dialog on its default pane.
        UtilityBase.Current.OpenPreferencesDialog(ownerClass, optionsInstance, PreferencePanes.Default);
      }
      catch (Exception ex)
      {
        #region Tracing

        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex, false, null, true, null, LoggingLevel.Error, null, null);

        #endregion
      }
    }

    /// <summary>
    /// Writes the process-wide SqlHistoryStore through SaveHistory; it is internal, so its callers
    /// come from the same assembly.
    /// </summary>
    internal void SaveQueryHistoryToDisk()
    {
      SqlHistoryStore.Current.SaveHistory( ownerClass, executionOptionsClass);
    }

    /// <summary>
    /// Returns the full editor text, whereas GetSqlStatementAtCursor returns only the statement
    /// around the caret.
    /// </summary>
    public string GetEditorText()
    {
      return sqlEditor.Text;
    }

    /// <summary>
    /// Returns only the current selection of the editor.
    /// </summary>
    public string GetEditorSelectedText()
    {
      return sqlEditor.Editor.SelectedText;
    }

    /// <summary>
    /// Line indexes are zero-based; this performs the same Goto as GoToLineInEditor.
    /// </summary>
    public void EnsureLineVisibleInEditor(int lineThatShouldBeVisible)
    {
      sqlEditor.Editor.Lines[lineThatShouldBeVisible].Goto();
    }

    /// <summary>
    /// Number of editor lines; the highest valid index for the line methods is this value minus
    /// one.
    /// </summary>
    public int GetEditorLineCount()
    {
      return sqlEditor.Editor.Lines.Count;
    }

    public void GoToLineInEditor(int statementLine)
    {
      sqlEditor.Editor.Lines[statementLine].Goto();
    }

    #endregion
}
