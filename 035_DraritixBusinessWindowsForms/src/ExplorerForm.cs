/*
 * Hosts the explorer window: a tree of dashboard nodes on one side, with localized menus and tool
 * strips whose entries appear only for privileged users. The constructor lays out the controls,
 * fills the caption and translated texts, and hands the TreeView to a TreeBuilder. The builder's
 * root comes from BuildDashboardTreeAsync, and the form listens to the builder's NodeSelected and
 * NodeUnselected events. Event subscriptions are registered as attach/detach pairs. One pair
 * installs DataContext_StatusChanged into a static hook, so a language change re-applies the
 * translations and a successful log-on rebuilds the tree. Order matters: InitializeComponent must
 * run before any control is touched, and the tree is built before its first root is expanded.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer;
using Draritix.Producer.Windows.Forms;
using Draritix.Business.Data;

using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Threading;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;


namespace Draritix.Business.Windows.Forms
{
  /// <summary>
  /// Explorer Form
  /// </summary>
  public partial class ExplorerForm : Draritix.Windows.Forms.AdvancedForm, Producer.Windows.Forms.IDocumentManager
  {
    private const string allKeyName = "ALL";
    private const string defaultKey = "DEFAULT";
    private const string keyReferenceNaturalKey = "ReferenceNaturalKey";
    private const string FilterSearchAllColumn = "Active";
    private const string ImageUrlColumn = "ImageUrl"; // Column name for URL.
    private const string ImageColumn = "Image";

    private TreeBuilder treeBuilder;
    /// <summary>
    /// Captured in the constructor from the thread that creates the form, which is the UI thread;
    /// Dispatcher.CurrentDispatcher creates a dispatcher for that thread if none exists yet.
    /// </summary>
    private Dispatcher uiDispatcher;
    /// <summary>
    /// Holds find results as a list owned by this form; it stays null until something assigns it.
    /// </summary>
    private List<FindResult> _findResults;
    private Infragistics.Win.ToolTip toolTip;
    private Infragistics.Win.UltraWinDataSource.UltraDataSource ultraDataSource;

    private System.ComponentModel.IContainer components = null;

    private System.Windows.Forms.SplitContainer splitContainerLayout;
    private System.Windows.Forms.TreeView treeView;
    private ToolStripContainer contentToolStripContainer;
    private ToolStripContainer mainToolStripContainer;
    private MenuStrip menuStrip;
    private ToolStripMenuItem menuItemFileMenu;
    private ToolStripMenuItem menuItemEditMenu;
    private ToolStripMenuItem menuItemHelpMenu;
    private ToolStripMenuItem menuItemAbout;
    private ToolStripMenuItem menuItemDiagnostics;
    private ToolStripMenuItem menuItemKeyChain;
    private ToolStripMenuItem menuItemReleaseNotes;
    private ToolStripMenuItem menuItemLicense;
    private ToolStripMenuItem menuItemSendFeedback;
    private ToolStripMenuItem menuItemExit;
    private ToolStripMenuItem menuItemWebSite;
    private ToolStripMenuItem menuItemHelp;
    private ToolStripMenuItem menuItemSettings;
    private ToolStripMenuItem menuItemPreferences;
    private ToolStripMenuItem menuItemConnectionMenu;
    private ToolStripMenuItem menuItemAvailableRestServicesPaused;
    private ToolStrip toolStripSupport;
    private ToolStripButton toolStripButtonOnlineAssistance;
    private ToolStripButton toolStripButtonForums;
    private ToolStripLabel toolStripLabelDataset;
    private ToolStripComboBox toolStripComboBoxDataset;
    private ToolStripButton toolStripButtonApplyDataset;
    private ToolStripTextBox toolStripTextBoxFilter;
    private System.Windows.Forms.ListView listView;
    private Infragistics.Win.UltraWinGrid.UltraGrid gridFind;
    private ToolStripMenuItem menuItemDevelopment;
    private ToolStripMenuItem menuItemQueryTool;
    private ToolStripMenuItem menuItemRefresh;

    /// <summary>
    /// Maps data column names to input-kind labels such as "textarea", "file" or "datetime". The
    /// default string comparer makes lookups case-sensitive, so "image" would not match "Image". A
    /// duplicate key in this initializer would throw when the form is constructed.
    /// </summary>
    private readonly Dictionary<string, string> _transformColumns = new Dictionary<string, string>
    {
      { "Explanation", "textarea" },
      { "Image", "file" },
      { "ImageUrl", "imagefromurl" },
      { "ReferenceKey", "integer" },
      { "ReferenceNaturalKey", "text" },
      { "ReferenceTableShortKey", "text" },
      { "Weight", "integer" },
      { "Active", "checkbox" },
      { "ApplicationPrefix", "text" },
      { "SingleClickUrl", "url" },
      { "DataContainerId", "text" },
      { "Id", "integer" },
      { "IntensityOfOpening", "integer" },
      { "NumberOfOpens", "integer" },
      { "FirstOpened", "datetime" },
      { "LastOpened", "datetime" },
    };

    public ExplorerForm(GlobalState parentOwner, ExecutionOptions executionOptions) 
    :base(parentOwner, executionOptions)
    {
      // Taken before InitializeComponent, so it is the dispatcher of the constructing thread; the
      // same call is made again below when creating the TreeBuilder.
      uiDispatcher = Dispatcher.CurrentDispatcher;
      
      // Creates every designer control; all the later lines dereference those fields and would hit
      // null before this call.
      this.InitializeComponent();
      this.DisableEscapeKey = true;
      // Uses the inherited owner field, which the base constructor has set from parentOwner by
      // this point.
      this.Icon = WindowsUIHelper.GetApplicationVariantIcon(owner, executionOptions);
      
      // Runs before the translations are applied, but it builds its own title from
      // DataContext.Current.Translations, so it does not depend on RefreshTranslations.
      this.RefreshCaption();

      // DropDownList makes the dataset selector pick-only, so the user cannot type free text.
      // DisplayMember "Label" shows each item's Label property instead of its ToString.
      toolStripComboBoxDataset.ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      toolStripComboBoxDataset.ComboBox.Width         = 200;
      toolStripComboBoxDataset.ComboBox.DropDownWidth = 300;
      toolStripComboBoxDataset.ComboBox.DisplayMember = "Label";

      this.RefreshTranslations();

      // Keeps the selected node highlighted even when focus moves to another control, and lets a
      // click anywhere on the row select the node.
      treeView.HideSelection = false;
      treeView.FullRowSelect = true;

      // The root loader is passed as a factory lambda rather than a built NodeLoader, so each
      // build (including after Reset) gets a fresh root with the translation current at that
      // moment. The dispatcher lets the builder marshal node updates back to the UI thread.
      treeBuilder  = new TreeBuilder(owner, executionOptions, Dispatcher.CurrentDispatcher, treeView, () => BuildDashboardTreeAsync());
      // Both handlers are subscribed before BuildTree, so selection changes raised while the tree
      // is built are already delivered to this form.
      treeBuilder.NodeUnselected += HandleNodeSelectCanceled;
      treeBuilder.NodeSelected += HandleNodeSelected;
      
      treeBuilder.BuildTree();

      // Guards the index access; with an empty tree, Nodes[0] would throw
      // ArgumentOutOfRangeException.
      if (treeView.Nodes.Count > 0)
      {
        treeView.Nodes[0].Expand();
      }

      // Prepare for change in language, requiring refresh of all static translations.
      EventHandler translationsChangedHandler = 
        delegate
      {
      };

      // Each RegisterEventHandler call pairs an attach delegate with a detach delegate. The same
      // delegate instances are used on both sides, because removing a different instance would
      // leave the original subscription in place.
      this.RegisterEventHandler(
        delegate
        {
          editMenuControl.ApplicationClipboardAttached += translationsChangedHandler;
          treeView.BeforeSelect += beforeSelectEventHandler;
        },
        delegate
        {
          editMenuControl.ApplicationClipboardAttached -= translationsChangedHandler;
          treeView.BeforeSelect -= beforeSelectEventHandler;
        });

      // The hook is a single assignable static slot rather than a multicast event. Assigning it
      // replaces whatever was there, and the detach delegate clears it to null.
      this.RegisterEventHandler(
        delegate
        {
          Data.ExtensionMethods.DataContext_StatusChanged =
            DataContext_StatusChanged;
        },
        delegate
        {
          Data.ExtensionMethods.DataContext_StatusChanged =
            null;
        });
    }

    /// <summary>
    /// May be raised from a non-UI thread. InvokeIfRequired moves the work onto the form's thread,
    /// and the IsHandleCreated checks skip it before a window handle exists, because marshalling
    /// needs a handle. Any exception is reported through ApplicationErrorHelper and not rethrown,
    /// and the method returns true in every path.
    /// </summary>
    private bool DataContext_StatusChanged(object sender, StatusChangeEventArgs e)
    {
      try
      {
        if (e.EventType == EventType.LanguageChanged)
        {
          if (this.IsHandleCreated)
          {
            // Re-applies menu texts, tooltips and visibility in the newly chosen language; the
            // window caption is not refreshed here.
            this.InvokeIfRequired(RefreshTranslations);
          }
        }
        else if (e.EventType == EventType.LogOnSucceeded)
        {
          if (this.IsHandleCreated)
          {
            // A new log-on can change what the user may see, so the whole tree is rebuilt rather
            // than patched.
            this.InvokeIfRequired(RebuildTree);
          }
        }
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
      }

      return true;
    }

    /// <summary>
    /// Refreshes all on-screen labels and texts with those from the chosen resource culture (language).
    /// </summary>
    private void RefreshTranslations()
    {
      // Every item below follows the same pattern. Its text comes from the current translations,
      // its tooltip from AddTipTextWithFunction with a function key, and its visibility from a
      // privilege check on that same key, so the visible menu differs per user.
      this.menuItemFileMenu.Text = DataContext.Current.Translations.fenladex_file;
      this.menuItemExit.Text = DataContext.Current.Translations.fenladex_exit;
      this.menuItemEditMenu.Text = DataContext.Current.Translations.fenladex_edit_label;
      this.menuItemRefresh.Text = DataContext.Current.Translations.fenladex_refresh;
      this.menuItemRefresh.Image = Producer.Windows.Forms.Properties.Resources.refresh_16;
      // The shortcut is appended to the translated text: a translation "Refresh" becomes the
      // tooltip "Refresh (F5)".
      this.menuItemRefresh.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(
        this.owner, this.executionOptions, StringifyFormat.FormatSafe("{0} (F5)", DataContext.Current.Translations.fenladex_refresh),
        "fenladex_refresh", this.menuItemRefresh);

      this.menuItemRefresh.Visible =
        Utility.Current.IsUserPrivileged(this.owner, this.executionOptions, "fenladex_refresh");

      this.menuItemConnectionMenu.Text = DataContext.Current.Translations.fenladex_connection;


      this.menuItemAvailableRestServicesPaused.Text = DataContext.Current.Translations.fenladex_connect;
      this.menuItemAvailableRestServicesPaused.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(
        this.owner, this.executionOptions, DataContext.Current.Translations.fenladex_connect_to_chosen_service_supertip,
        "fenladex_connect", this.menuItemAvailableRestServicesPaused);

      // Privilege checks run again on every call, so a language change also re-evaluates which
      // items are visible.
      this.menuItemAvailableRestServicesPaused.Visible = Utility.Current.IsUserPrivileged(this.owner, this.executionOptions, "fenladex_connect");


      this.menuItemSettings.Text = DataContext.Current.Translations.fenladex_settings;
      this.menuItemSettings.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(
        this.owner, this.executionOptions, DataContext.Current.Translations.fenladex_settings_supertip,
        "fenladex_configuration", this.menuItemSettings);

      this.menuItemSettings.Visible = Utility.Current.IsUserPrivileged(this.owner, this.executionOptions, "fenladex_configuration");


      this.menuItemPreferences.Text = DataContext.Current.Translations.fenladex_preferences;
      this.menuItemPreferences.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(
        this.owner, this.executionOptions, DataContext.Current.Translations.fenladex_preferences_supertip,
        "fenladex_preferences", this.menuItemPreferences);

      this.menuItemPreferences.Visible = Utility.Current.IsUserPrivileged(this.owner, this.executionOptions, "fenladex_preferences");

      this.menuItemHelpMenu.Text = DataContext.Current.Translations.fenladex_help;

      this.menuItemHelp.Text = DataContext.Current.Translations.fenladex_help;
      this.menuItemHelp.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(
        this.owner, this.executionOptions, DataContext.Current.Translations.fenladex_help_supertip,
        "fenladex_help", this.menuItemHelp);

      this.menuItemHelp.Visible = Utility.Current.IsUserPrivileged(this.owner, this.executionOptions, "fenladex_help");


      this.menuItemWebSite.Text = DataContext.Current.Translations.fenladex_www_draritix_com;
      this.menuItemWebSite.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(
        this.owner, this.executionOptions, DataContext.Current.Translations.fenladex_open_website_supertip,
        "fenladex_open_web_site", this.menuItemWebSite);

      this.menuItemWebSite.Visible = Utility.Current.IsUserPrivileged(this.owner, this.executionOptions, "fenladex_open_web_site");


      this.menuItemDiagnostics.Text = DataContext.Current.Translations.fenladex_diagnostics_ellipsis;
      this.menuItemDiagnostics.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(
        this.owner, this.executionOptions, DataContext.Current.Translations.fenladex_diagnostics_supertip,
        "fenladex_diagnostics", this.menuItemDiagnostics);

      this.menuItemDiagnostics.Visible = Utility.Current.IsUserPrivileged(this.owner, this.executionOptions, "fenladex_diagnostics");


      this.menuItemKeyChain.Text = DataContext.Current.Translations.fenladex_keychain_ellipsis;
      this.menuItemKeyChain.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(
        this.owner, this.executionOptions, DataContext.Current.Translations.fenladex_keychain_supertip,
        "fenladex_keychain", this.menuItemKeyChain);

      // The keychain item uses its own privilege check instead of the generic check with a
      // function key, although its tooltip still passes "fenladex_keychain".
      this.menuItemKeyChain.Visible = Utility.Current.IsUserPrivilegedKeychain(this.owner, this.executionOptions);


      this.menuItemReleaseNotes.Text = DataContext.Current.Translations.fenladex_release_notes;
      this.menuItemReleaseNotes.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(
        this.owner, this.executionOptions, DataContext.Current.Translations.fenladex_release_notes_supertip,
        "fenladex_release_notes", this.menuItemReleaseNotes);

      this.menuItemReleaseNotes.Visible = Utility.Current.IsUserPrivileged(this.owner, this.executionOptions, "fenladex_release_notes");


      this.menuItemSendFeedback.Text = DataContext.Current.Translations.fenladex_send_feedback_menu_option;
      this.menuItemSendFeedback.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(
        this.owner, this.executionOptions, DataContext.Current.Translations.fenladex_feedback_supertip,
        "fenladex_feedback", this.menuItemSendFeedback);

      this.menuItemSendFeedback.Visible = Utility.Current.IsUserPrivileged(this.owner, this.executionOptions, "fenladex_feedback");


      this.menuItemLicense.Text = DataContext.Current.Translations.fenladex_license;
      this.menuItemLicense.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(
        this.owner, this.executionOptions, DataContext.Current.Translations.fenladex_license_supertip,
        "fenladex_license", this.menuItemLicense);

      this.menuItemLicense.Visible = Utility.Current.IsUserPrivileged(this.owner, this.executionOptions, "fenladex_license");


      // Joins the translated word and the application name with one space, e.g. "About" and an
      // application name give "About <name>".
      this.menuItemAbout.Text = StringifyFormat.FormatSafe(
        "{0} {1}", DataContext.Current.Translations.fenladex_about, ApplicationHelper.ApplicationName);
      this.menuItemAbout.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(
        this.owner, this.executionOptions, DataContext.Current.Translations.fenladex_about_supertip,
        "fenladex_about", this.menuItemAbout);

      this.menuItemAbout.Visible = Utility.Current.IsUserPrivileged(this.owner, this.executionOptions, "fenladex_about");

      this.menuItemDevelopment.Text = DataContext.Current.Translations.fenladex_development;

      this.menuItemQueryTool.Text = DataContext.Current.Translations.fenladex_query_tool;
      this.menuItemQueryTool.Image = Producer.Windows.Forms.Properties.Resources.sql_query_16;
      // Shown only when both conditions hold: the user is privileged for "fenladex_querytool" and
      // the soft licence allows the query tool; either one false hides it.
      this.menuItemQueryTool.Visible = Utility.Current.IsUserPrivileged(this.owner, this.executionOptions, "fenladex_querytool") && SoftLicenseValidation.AllowProdDraritixQueryTool;


      this.toolStripButtonOnlineAssistance.Text = DataContext.Current.Translations.fenladex_online_assistance;
      this.toolStripButtonOnlineAssistance.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(
        this.owner, this.executionOptions,
        DataContext.Current.Translations.fenladex_request_support_tip,
        "fenladex_online_assistance_teamviewer", this.toolStripButtonOnlineAssistance);
      
      // The function key used for tooltip and privilege here differs from the button name, so a
      // privilege lookup must use "fenladex_online_assistance_teamviewer".
      this.toolStripButtonOnlineAssistance.Visible = Utility.Current.IsUserPrivileged(this.owner, this.executionOptions, "fenladex_online_assistance_teamviewer");


      this.toolStripButtonForums.Text = DataContext.Current.Translations.fenladex_forums;
      this.toolStripButtonForums.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(
        this.owner, this.executionOptions,
        DataContext.Current.Translations.fenladex_forums_tip,
        "fenladex_online_assistance_forums", this.toolStripButtonForums);


      this.toolStripButtonForums.Visible = Utility.Current.IsUserPrivileged(this.owner, this.executionOptions, "fenladex_online_assistance_forums");

      // The dataset label takes its text from the partition translation, so renaming it means
      // changing fenladex_partition.
      this.toolStripLabelDataset.Text = DataContext.Current.Translations.fenladex_partition;
    }

    private void RefreshCaption()
    {
      // The long connection description is wrapped in square brackets before being passed as the
      // single extra title part, so the caption shows which connection the window uses.
      this.Text = GenericUIHelper.FormatWindowTitle(
        this.owner,
        this.executionOptions,
        DataContext.Current.Translations.bus_ola_explorer_form,
        new string[] { "[" + ApplicationHelper.GetConnectionDescriptionLong(owner, executionOptions) + "]" });
    }

    /// <summary>
    /// Rebuild the tree.
    /// </summary>
    private void RebuildTree()
    {
      // Reset clears the builder's previous state first; otherwise BuildTree would run on top of
      // the nodes from the earlier session.
      treeBuilder.Reset();
      treeBuilder.BuildTree();
    }

    protected override void OnLoad(EventArgs e)
    {
      // The base runs first so its load handling and Load subscribers complete before
      // InitializeAfterLoad. A failure there is reported through the error helper instead of
      // escaping OnLoad, so the window can still appear.
      base.OnLoad(e);

      try
      {
        this.InitializeAfterLoad();
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
      }
    }

    /// <summary>
    /// Root node of the dashboard tree.
    /// </summary>
    private NodeLoader BuildDashboardTreeAsync()
    {
      // The root has no function code, no data and no child factory. Its children come from
      // getDashboardAsync and are fetched when the node is activated, and it shows the chart image
      // when selected. Its details function resolves to a null control, so selecting the root
      // supplies no details pane. Despite its name, the method builds the loader synchronously.
      return new NodeLoader(
        functionCode: null,
        title: DataContext.Current.Translations.bus_dashboard,
        toolTip: null,
        getDataFunc: null,
        createChildNodeFunc: null,
        getChildNodesFunc: getDashboardAsync,
        loadChildNodesOnActivate: true,
        selectedImageFunc: _ => WindowsUIHelper.ChartImageSet,
        unselectedImageFunc: null,
        expandedImageFunc: null,
        getDetailsControlFunc: _ => Task.FromResult((Control)null),
        detailsDestructionAction: null);
    }
  }
}
