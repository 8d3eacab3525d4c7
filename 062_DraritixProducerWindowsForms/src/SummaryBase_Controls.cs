/*
 * Builds and runs the tab area of the summary. On activation it creates one tab page per
 * configured data source, decides for each tab whether it may be shown, connects the tab's control
 * to the summary's entity and records why each tab was or was not shown. Activate works in stages:
 * it builds the tab control, toolbar and context menu once, rebuilds every tab when a data source
 * is pending, and then selects and activates the default tab. The stages share the _controls map
 * from data source specification to created control, the _tabExplanations list, the image list
 * whose indexes follow the order icons were added, and _isActivating, which keeps the tab
 * selection handlers out of the way during a rebuild. Failures of single tabs are collected and
 * reported together at the end, so they do not stop the remaining tabs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Windows.Threading;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.PlugIns;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Authorization.PlugIns;

using System.Drawing.Text;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Defines a base summary control.
    /// </summary>
    /// <typeparam name="T0">DataSource type.</typeparam>
    /// <typeparam name="T1">Entity type.</typeparam>
    /// <typeparam name="T2">Entity factory type.</typeparam>
    /// <typeparam name="EF">Entity field collection type.</typeparam>
    /// <typeparam name="R">Relation collection type.</typeparam>
    /// <typeparam name="EI">Entity information type.</typeparam>
    public abstract partial class SummaryBase<T0, T1, T2, EF, R, EI>
        where T0 : EntityCollectionBase<T1>, new()
        where T1 : EntityBase
        where T2 : FactoryBase<T1, T0, EF, R>, new()
        where EF : EntityFieldCollection
        where R : RelationCollection
        where EI : EntityInformation<T1>, new()
    {
        /// <summary>
        /// Centering alignment with no wrapping.
        /// </summary>
        private static readonly StringFormat stringFormatCenterNoWrap = new StringFormat
        {
            Alignment = StringAlignment.Center,
            LineAlignment = StringAlignment.Center,
            FormatFlags = StringFormatFlags.NoWrap
        };

        /// <summary>
        /// The image list for the tabs in the summary.
        /// </summary>
        private ImageList _imageList;
        
        /// <summary>
        /// The top-level panel for the summary.
        /// </summary>
        private ToolStripContainer _standardHost;

        /// <summary>
        /// The general toolstrip.
        /// </summary>
        private ToolStrip _topToolStrip;

        /// <summary>
        /// The context menu strip activated on clicking on tabs.
        /// </summary>
        private ContextMenuStrip _tabContextMenuStrip;

        /// <summary>
        /// Keeps track of the currently created controls to activate...
        /// </summary>
        private Dictionary<DataSourceableEntity<T0, T1, T2, EF, R, EI>, IGenericUIComponent> _controls;

        /// <summary>
        /// Indicates that the summary is currently being activated.
        /// </summary>
        private bool _isActivating;

        /// <summary>
        /// Index of the default tab.
        /// </summary>
        private int _defaultIndex = -1;

        /// <summary>
        /// The label shown in place of the tab control when no tab is visible.
        /// </summary>
        private AdvancedLabel _noPrivilegesLabel;

        /// <summary>
        /// Shows the context menu for a tab.
        /// </summary>
        /// <param name="sender">Ignored.</param>
        /// <param name="e">Tab page and location of the request.</param>
        private void OnTabPageContextMenuRequested(object sender, TabPageContextMenuRequestedEventArgs e)
        {
            // The menu is rebuilt from scratch on every request, so entries never pile up across
            // clicks and the authorizations entry always belongs to the tab that was just
            // right-clicked.
            try
            {
                _tabContextMenuStrip.Items.Clear();

                var explanationItem = new ToolStripMenuItem
                {
                    Text = DataContext.Current.Translations.fenladex_explain_tabs,
                    ToolTipText = DataContext.Current.Translations.fenladex_explain_tabs_supertip
                };

                explanationItem.Click += OnExplainTabsClick;
                _tabContextMenuStrip.Items.Add(explanationItem);

                var tabPage = e.TabPage;

                // The page Tag holds the function code of the tab's control, stored there while
                // tabs are built in Activate. A page without a code gets only the explanation
                // entry.
                var controlFunction = tabPage.Tag as string;
                if (!string.IsNullOrEmpty(controlFunction))
                {
                    var authorizationsForm = UtilityBase
                        .Current
                        .CreateFunctionAuthorizationsSummaryForm(
                            ownerClass,
                            executionOptionsClass,
                            controlFunction);

                    // A null form means no authorizations summary is available for this function,
                    // and the menu then holds only the explanation entry.
                    if (authorizationsForm != null)
                    {
                        var item = new ToolStripMenuItem(
                            DataContext.Current.Translations.fenladex_authorizations,
                            authorizationsForm.GetIconSmall(ownerClass, executionOptionsClass));

                        // The lambda captures this form instance, so each menu build opens the
                        // form belonging to the function of the tab it was built for.
                        item.Click += (_, __) => authorizationsForm.Show();
                        _tabContextMenuStrip.Items.Add(item);
                    }
                }

                // The event reports a screen position, but Show expects coordinates relative to
                // the tab control, so the point is converted with PointToClient first.
                _tabContextMenuStrip
                    .Show(TabControl, TabControl.PointToClient(e.ScreenLocation));
            }
            catch (Exception ex)
            {
                // Errors are tagged with the summary's function code and passed to the central
                // handler, so they do not escape from the UI event.
                ex.Data.AddOrKeepUntyped(
                    ownerClass,
                    executionOptionsClass,
                "draritix-exception-gui-module", FunctionCode);
                ApplicationErrorHelper.HandleUnexpectedException(
                    ownerClass,
                    executionOptionsClass,
                    null,
                    ex);
            }
        }

        /// <summary>
        /// Selects the tab with the given function code.
        /// </summary>
        /// <param name="functionCode">Function code of the tab to select.</param>
        /// <returns>Was the tab found?</returns>
        public bool SelectTab(
            string functionCode)
        {
            // TabControl exists only after the first Activate, so before that this loop fails on
            // null. Matching is an exact, case-sensitive comparison with the function code stored
            // in each page's Tag, and the first matching page wins.
            foreach (TabPage tabPage in TabControl.TabPages)
            {
                if (string.Equals(tabPage.Tag as string, functionCode, StringComparison.Ordinal))
                {
                    TabControl.SelectedTab = tabPage;

                    // Setting SelectedTab to the page that is already selected raises no selection
                    // event, so the document is activated here directly to cover that case as
                    // well.
                    if (tabPage.Controls.Count > 0)
                    {
                        var iDocument = tabPage.Controls[0] as IDocument;
                        if (iDocument != null)
                        {
                            iDocument.Activate();
                        }
                        else
                        {
                            // WPF content sits inside an ElementHost, so in that case the
                            // document, if there is one, is the host's child.
                            var elementHost = tabPage.Controls[0] as ElementHost;
                            if (elementHost != null)
                            {
                                var document = elementHost.Child as IDocument;
                                if (document != null)
                                {
                                    document.Activate();
                                }
                            }
                        }
                    }

                    return true;
                }
            }

            // Returns false when no page carries the code. This includes tabs that were hidden
            // during activation, because their pages were never added to the tab control.
            return false;
        }

        /// <summary>
        /// Shows the explanation of the tabs of the summary.
        /// </summary>
        public void ShowTabExplanation()
        {
            try
            {
                // Reading Entity may fetch the entity through the factory on first use. When it
                // yields null, or the generic title helper returns null, the plain summary Title
                // is used as the heading.
                var gdt = Entity == null
                    ? Title
                    : GenericUIHelper.GetDefaultGenericTitle(ownerClass, executionOptionsClass, Title, Entity) ??
                      Title;

                // The logged count covers all explanations, which include hidden and failed tabs,
                // not just the visible ones.
                DraritixTrace
                    .WriteLine(
                        ownerClass,
                        executionOptionsClass,
                        $"Explain the {_tabExplanations.Count:N0} tabs of the summary with function '{FunctionCode}'.",
                        "itgensbe012",
                        null,
                        FunctionCode,
                        null,
                        _tabExplanations.Count,
                        LoggingLevel.Debug);

                // Besides the title and the explanation list, the form receives UtilityBase's
                // HasFunctionAuthorizationsSummaryForm value.
                var form = new SummaryTabExplanationForm(
                    ownerClass,
                    executionOptionsClass,
                    UtilityBase.Current
                        .HasFunctionAuthorizationsSummaryForm);

                form.SetDataSource(gdt,
                    _tabExplanations);

                // The form opens modeless. When the summary sits on a form, that form becomes its
                // owner; otherwise it opens without an owner.
                var parent = FindForm();
                if (parent != null)
                {
                    form.Show(parent);
                }
                else
                {
                    form.Show();
                }
            }
            catch (Exception e)
            {
                e.Data.AddOrKeepUntyped(
                    ownerClass,
                    executionOptionsClass,
                "draritix-exception-gui-module", FunctionCode);
                ApplicationErrorHelper.HandleUnexpectedException(
                    ownerClass,
                    executionOptionsClass,
                    null,
                    e);
            }
        }

        /// <summary>
        /// Creates the explanation for one data source and appends it to _tabExplanations straight
        /// away, before any visibility decision. The list therefore holds one entry per processed
        /// data source, in Datasources order, whether the tab ends up shown, hidden or failed.
        /// </summary>
        private SummaryTabExplanation CreateTabExplanation(
            DataSourceableEntity<T0, T1, T2, EF, R, EI> dataSourceableEntity,
            IGenericUIComponent control,
            string controlFunction)
        {
            var result = new SummaryTabExplanation(GetTabTitle(dataSourceableEntity, control), controlFunction);
            _tabExplanations.Add(result);

            return result;
        }

        private string GetTabTitle(DataSourceableEntity<T0, T1, T2, EF, R, EI> dataSourceableEntity, IGenericUIComponent control)
        {
            try
            {
                // Title sources are tried in order: the translated and trimmed label of the
                // relation's source side, then a list's BaseTitle, then the control's Title,
                // translated or raw. Example: a relation whose source label translates to blank
                // text falls through to the control checks.
                if (dataSourceableEntity.Relation != null && !string.IsNullOrEmpty(dataSourceableEntity.Relation.Source.Label))
                {
                    var label = Helpers.Translations.GetTranslation(
                        ownerClass,
                        executionOptionsClass, dataSourceableEntity.Relation.Source.Label)?.Trim();

                    if (!string.IsNullOrEmpty(label))
                    {
                        return label;
                    }
                }

                if (control is IListBase list && !string.IsNullOrEmpty(list.BaseTitle))
                {
                    return list.BaseTitle;
                }

                if (control != null && !string.IsNullOrEmpty(control.Title))
                {
                    return Helpers.Translations.GetTranslation(
                               ownerClass,
                               executionOptionsClass, control.Title) ?? control.Title;
                }
            }
            catch (Exception ex)
            {
                // A failure while working out the title is only logged as a warning, and the
                // explanation then shows the placeholder title.
                DraritixTrace.WriteLine(
                    ownerClass,
                    executionOptionsClass,
                    $"The title of a tab of the summary with function '{FunctionCode}' could not be determined for the explanation of its tabs: {ex}",
                    "itgensbe015",
                    null,
                    FunctionCode,
                    null,
                    null,
                    LoggingLevel.Warning);
            }
            
            // This placeholder is used when no source yields a title, including for the null
            // control passed for a failed tab.
            return "-";
        }

        /// <summary>
        /// Returns true only when the tab must be hidden for lack of rights, and in every case
        /// records exactly one outcome on the explanation. A control without a function code is
        /// always kept.
        /// </summary>
        private bool IsTabNotAuthorized(IGenericUIComponent control, string controlFunction, SummaryTabExplanation tabExplanation)
        {
            if (string.IsNullOrEmpty(controlFunction))
            {
                tabExplanation.AddOutcome(SummaryTabOutcome.NoFunction);
                return false;
            }

            // The second out value of IsUserPrivileged is discarded. editControl is only consulted
            // when the user is not privileged.
            if (UtilityBase.Current.IsUserPrivileged(ownerClass, executionOptionsClass, controlFunction, out var editControl, out _))
            {
                tabExplanation.AddOutcome(SummaryTabOutcome.Granted);
                return false;
            }

            // The user is not privileged, the editControl flag is false and the control reports
            // IsEditControl: the tab stays visible and only this outcome is recorded. Every other
            // unprivileged case hides the tab with NotGranted.
            if (!editControl && control.IsEditControl)
            {
                tabExplanation.AddOutcome(SummaryTabOutcome.EditControlNotGranted);
                return false;
            }

            tabExplanation.AddOutcome(SummaryTabOutcome.NotGranted);

            return true;
        }

        private bool IsTabHiddenByCondition(DataSourceableEntity<T0, T1, T2, EF, R, EI> dataSourceableEntity, IGenericUIComponent control, SummaryTabExplanation tabExplanation)
        {
            // Callers invoke this only when the data source has a CheckTabShow delegate. The event
            // args carry the control, and the delegate can set Reason, which is stored with the
            // Condition outcome when the tab is hidden.
            var cec = new CheckTabShowEventArgs(
                    ownerClass,
                    executionOptionsClass,
                    control);

            if (!dataSourceableEntity.CheckTabShow(this, cec))
            {
                tabExplanation.AddOutcome(SummaryTabOutcome.Condition, cec.Reason);
                return true;
            }

            return false;
        }

        private bool HasEmptyKeyField(DatabaseColumn[] targetFields, DatabaseColumn[] sourceFields, SummaryTabExplanation tabExplanation)
        {
            // Pairs fields by position, matching target i with source i, so sourceFields must be
            // at least as long as targetFields. A pair counts as empty when the target column
            // rejects nulls (an unknown Nullable counts as nullable) and the summary entity has no
            // value for the source column; without an entity every such value is null. Example:
            // targets [A not nullable, B nullable] with a null entity value for source A reports
            // source A.
            for (var i = 0; i < targetFields.Length; i++)
                if (!targetFields[i].Nullable.GetValueOrDefault(true) &&
                    Entity?.GetFieldValue(ownerClass, executionOptionsClass, sourceFields[i]) == null)
                {
                    // The outcome names the source field by its translated singular label,
                    // trimmed, or by its column name when that label yields nothing.
                    var s = Helpers.Translations.GetTranslation(
                            ownerClass,
                            executionOptionsClass, sourceFields[i].LabelSingular)
                        ?.Trim();

                    tabExplanation.AddOutcome(
                        SummaryTabOutcome.KeyFieldEmpty,
                        !string.IsNullOrEmpty(s) ? s : sourceFields[i].Name);

                    // Stops at the first empty pair, so only one field is reported even when
                    // several are empty.
                    return true;
                }

            return false;
        }

        /// <summary>
        /// The same check over a relation's entity fields.
        /// </summary>
        private bool HasEmptyKeyField(EntityField[] targetFields, EntityField[] sourceFields, SummaryTabExplanation tabExplanation)
        {
            // Each entity field is cast to DatabaseColumn, so both relation shapes share the same
            // check.
            return HasEmptyKeyField(Array.ConvertAll(targetFields, field => (DatabaseColumn)field), Array.ConvertAll(sourceFields, field => (DatabaseColumn)field), tabExplanation);
        }

        #region Initialization and deinitialization of controls

        /// <summary>
        /// Filled during each tab rebuild in Activate and cleared at the start of the next one. The
        /// explanation form and the read-only TabExplanations property both read it.
        /// </summary>
        private readonly List<SummaryTabExplanation> _tabExplanations = new List<SummaryTabExplanation>();

        /// <summary>
        /// Gets the explanations of the controls that are activated.
        /// </summary>
        public IReadOnlyList<SummaryTabExplanation> TabExplanations => _tabExplanations;

        /// <summary>
        /// Activates a document.
        /// </summary>
        public virtual void Activate()
        {
            // Collects the failures of single tabs, icons and the toolbar so that one broken part
            // does not stop the rest. All of them are thrown together near the end and handled by
            // the outer catch.
            var exceptions = new List<Exception>();

            try
            {
                // A summary with a function code requires the user to hold that function. Without
                // the right, activation stops here with a validation error before any UI is built,
                // and IsActivated keeps its previous value.
                if (!string.IsNullOrEmpty(FunctionCode) && !UtilityBase
                        .Current
                        .IsUserPrivileged(
                            ownerClass,
                            executionOptionsClass,
                            FunctionCode))
                {
                    throw new ValidationException(
                        ownerClass,
                        executionOptionsClass,
                        "itgensbe002",
                        DataContext.Current.Translations.fenladex_you_are_not_authorized_to_open_summary_for_par1
                            .FormatSafe(FunctionCode));
                }

                // While this is set, OnTabSelected and OnTabDeselected ignore the tab changes
                // caused by the rebuild. The finally block clears it on every exit.
                _isActivating = true;

                // The container, tab control, toolbar and context menu are built once here, and
                // later activations reuse them.
                if (FirstTime)
                {
                    UtilityBase.Current.RaiseAddInEvent(
                        ownerClass,
                        executionOptionsClass,
                        "BEFORE_INITIALIZE",
                        FunctionCode, // adaptionCode
                        this, // MasterObject
                        null,
                        null);

                    // Removes whatever the control already holds before the summary's own layout
                    // is added.
                    Controls.Clear();
                    _imageList?.Dispose();
                    // Every tab icon is resized to this list's ImageSize when added, so this size
                    // sets the icon size on all tabs.
                    _imageList = new ImageList
                    {
                        ColorDepth = ColorDepth.Depth32Bit,
                        ImageSize = WindowsUIHelper.SmallIconBoxSize
                    };

                    // Only a cleanup action is registered, with no subscribe action, so the image
                    // list is disposed through the base control's handler registry.
                    RegisterEventHandler(null, DisposeImageList);

                    // Owner drawing lets OnTabControlDrawItem paint the default tab's background
                    // and place the icon and text itself.
                    TabControl = new AdvancedTabControl { Dock = DockStyle.Fill, ImageList = _imageList, Multiline = true, SizeMode = TabSizeMode.FillToRight, DrawMode = TabDrawMode.OwnerDrawFixed };

                    // Without a document manager the summary hosts its own ToolStripContainer. Its
                    // bottom panel takes the status strip and its content panel takes the tab
                    // control. With a manager, the tab control is added directly and the panels
                    // come from the manager.
                    if (DocumentManager == null)
                    {
                        // So layout will be defined.
                        _standardHost = new ToolStripContainer { Dock = DockStyle.Fill };
                        this.Controls.Add(_standardHost);

                        // BottomToolStripPanel and StatusStrip fall back to local objects when no
                        // manager is set: the panel of the _standardHost assigned just above, and
                        // a StatusStrip created on first access. _standardHost must be assigned
                        // before this line, or the panel lookup returns null.
                        this.BottomToolStripPanel.Controls.Add(StatusStrip);

                        this._standardHost.ContentPanel.Controls.Add(TabControl);
                    }
                    else
                    {
                        // User will manage layout themselves.
                        this.Controls.Add(TabControl);
                    }

                    // Gives add-ons a change to modify parts like panel layout.
                    InitializeDocument();

                    // Any earlier instance is disposed before being replaced. The toolbar starts
                    // empty and joins the manager's panel only once it has items.
                    _topToolStrip?.Dispose();
                    _topToolStrip = new ToolStrip { Stretch = true };

                    RegisterEventHandler(null, DisposeTopToolStrip);

                    #region Context menu for tabs
                    _tabContextMenuStrip?.Dispose();
                    _tabContextMenuStrip = new ContextMenuStrip();

                    RegisterEventHandler(null, DisposeTabContextMenuStrip);

                    #endregion

                    // The local functions capture this tab control instance, so unsubscribing
                    // detaches from the same object that was subscribed, even if the TabControl
                    // property later refers to another one.
                    var tabControl = TabControl;

                    void SubscribeSelected()
                    {
                        tabControl.Selected += OnTabSelected;
                    }

                    void UnsubscribeSelected()
                    {
                        tabControl.Selected -= OnTabSelected;
                    }

                    void SubscribeDeselected()
                    {
                        tabControl.Deselected += OnTabDeselected;
                    }

                    void UnsubscribeDeselected()
                    {
                        tabControl.Deselected -= OnTabDeselected;
                    }

                    void SubscribeDrawItem()
                    {
                        tabControl.DrawItem += OnTabControlDrawItem;
                    }

                    void UnsubscribeDrawItem()
                    {
                        tabControl.DrawItem -= OnTabControlDrawItem;
                    }

                    void SubscribeContextMenuRequested()
                    {
                        tabControl.TabPageContextMenuRequested += OnTabPageContextMenuRequested;
                    }

                    void UnsubscribeContextMenuRequested()
                    {
                        tabControl.TabPageContextMenuRequested -= OnTabPageContextMenuRequested;
                    }

                    // Each subscribe and unsubscribe pair is handed to the base control's registry
                    // together, so each tab control event is attached and detached as a unit.
                    RegisterEventHandler(SubscribeSelected, UnsubscribeSelected);
                    RegisterEventHandler(SubscribeDeselected, UnsubscribeDeselected);
                    RegisterEventHandler(SubscribeDrawItem, UnsubscribeDrawItem);
                    RegisterEventHandler(SubscribeContextMenuRequested, UnsubscribeContextMenuRequested);

                    // Cleared before the AFTER_INITIALIZE add-in event is raised, so the one-time
                    // setup is not repeated on the next activation even if that event fails.
                    FirstTime = false;

                    UtilityBase.Current.RaiseAddInEvent(
                        ownerClass,
                        executionOptionsClass,
                        "AFTER_INITIALIZE",
                        FunctionCode, // adaptionCode
                        this, // MasterObject
                        null,
                        null);
                }

                // Activating without an earlier SetDataSource or SetDataSourceObject call is an
                // error, even though the first-time setup above has already run.
                if (!dataSourceSet)
                {
                    throw new ValidationException(
                        ownerClass,
                        executionOptionsClass,
                        "itgensbe003",
                        DataContext.Current.Translations.fenladex_datasource_not_set_on_summarybase.FormatSafe(
                            GetType().ToString()));
                }

                // This flag is set by SetDataSource and SetDataSourceObject. When it is set, every
                // tab is discarded and rebuilt from Datasources.
                if (setDataSourceOnActivate)
                {
                    // Passing Entity makes its getter resolve the entity here, which may fetch it
                    // through the factory from DataItem before any tab needs it.
                    UtilityBase.Current.RaiseAddInEvent(
                        ownerClass,
                        executionOptionsClass,
                        "BEFORE_ACTIVATE",
                        FunctionCode,
                        this,
                        Entity,
                        null);

                    // Resets everything left from the previous rebuild: the controls map, the
                    // explanations, the fetch cache, the tab icons and the default index.
                    // imgCounter starts at 0, matching the emptied image list.
                    _controls.Clear();
                    _tabExplanations.Clear();

                    EntityFetchCache?.Clear();

                    _imageList.Images.Clear();

                    _defaultIndex = -1;

                    var imgCounter = 0;

                    #region Activate documents

                    // The selected tab's document is deactivated before its control is disposed
                    // below. Only a document placed directly on the page is handled at this point.
                    if (TabControl.SelectedTab?.Controls.Count > 0 &&
                        TabControl.SelectedTab.Controls[0] is IDocument)
                    {
                        ((IDocument)TabControl.SelectedTab.Controls[0]).Deactivate();
                    }

                    SuspendLayout();

                    // Reading Handle creates the window handle if it does not exist yet. Painting
                    // and layout stay suspended until the rebuild ends, and the finally block
                    // resumes them if anything throws in between.
                    WindowsUIHelper.SuspendPainting(Handle);

                    // Disposes all previous tab pages together with their controls.
                    WindowsUIHelper.ClearAndDisposeControls(ownerClass, executionOptionsClass, TabControl.Controls);

                    // The tab control takes back the place of the message shown after an
                    // activation without visible tabs.
                    if (_noPrivilegesLabel != null)
                    {
                        // The label left by an earlier activation without visible tabs is replaced
                        // by the tab control at the same child index, so the docking order in the
                        // parent stays as it was.
                        var labelParent = _noPrivilegesLabel.Parent;
                        var labelIndex = labelParent.Controls.GetChildIndex(_noPrivilegesLabel);
                        labelParent.Controls.Remove(_noPrivilegesLabel);
                        _noPrivilegesLabel.Dispose();
                        _noPrivilegesLabel = null;
                        labelParent.Controls.Add(TabControl);
                        labelParent.Controls.SetChildIndex(TabControl, labelIndex);
                    }

                    TabControl.SuspendLayout();


                    // Builds one tab per data source specification, in order. Every entry leaves
                    // an explanation, whether it is shown, skipped with continue or failed, and a
                    // failure is recorded without ending the loop.
                    foreach (var dataSourceableEntity in Datasources)
                    {
                        SummaryTabExplanation tabExplanation = null;
                        try
                        {
                            // A missing control type is thrown and caught by this entry's catch,
                            // which records it on an explanation that has no control or function.
                            if (dataSourceableEntity.ControlType == null)
                            {
                                throw new ValidationException(
                                    ownerClass,
                                    executionOptionsClass,
                                    "itgensbe004",
                                    DataContext.Current.Translations.fenladex_control_type_missing);
                            }

                            // The control type needs a public parameterless constructor.
                            var ctrl = Activator.CreateInstance(dataSourceableEntity.ControlType);

                            var tabPage = new TabPage();
                            WindowsUIHelper.ApplyThemeToTabPage(tabPage);

                            // Disposing this scope resumes the page's layout even when a tab is
                            // skipped with continue. Skipped pages are never added to the tab
                            // control or to _controls.
                            using (new SuspendLayout(
                                ownerClass,
                                executionOptionsClass,
                                           new Control[] { tabPage }))
                            {
                                // Create UI component

                                if (ctrl is IDataSourceEntity<T0, T1, T2, EF, R> control0)
                                {
                                    // The interfaces are tested in this order and the first match
                                    // decides, so a type implementing several of them is handled
                                    // by the earliest branch. The page Tag receives the function
                                    // code, which SelectTab and the context menu rely on.
                                    var controlFunction = control0.FunctionCode;
                                    tabPage.Tag = controlFunction;

                                    tabExplanation = CreateTabExplanation(dataSourceableEntity, control0, controlFunction);

                                    try
                                    {
                                        // Unauthorized tabs are dropped before their control is
                                        // initialized or receives any data.
                                        if (IsTabNotAuthorized(control0, controlFunction, tabExplanation))
                                        {
                                            continue;
                                        }
                                    
                                        // Controls that are documents get this summary as their
                                        // document manager before any data is assigned.
                                        if (control0 is IDocument documentToInitialize)
                                        {
                                            documentToInitialize.Initialize(this);
                                        }

                                        // A CustomDataSource delegate that returns true has
                                        // supplied the data itself. When the delegate is absent or
                                        // returns false, the standard assignment runs, passing the
                                        // relation when one is configured.
                                        if (dataSourceableEntity.CustomDataSource == null || !dataSourceableEntity.CustomDataSource(this, control0, EventArgs.Empty))
                                        {
                                            if (dataSourceableEntity.Relation != null)
                                            {
                                                control0.SetDataSourceRelation(Entity, dataSourceableEntity.Relation, DataItem);
                                            }
                                            else
                                            {
                                                control0.SetDataSource(Entity, DataItem);
                                            }
                                        }

                                        // A CheckTabShow delegate replaces the built-in checks.
                                        // Without one, a details control is hidden when a required
                                        // key field is empty, or, when the relation has no key
                                        // fields or there is no relation, when the control has no
                                        // Item.
                                        if (dataSourceableEntity.CheckTabShow != null)
                                        {
                                            if (IsTabHiddenByCondition(dataSourceableEntity, control0, tabExplanation))
                                            {
                                                continue;
                                            }
                                        }
                                        else if (control0 is IDetailsBase dataSource0)
                                        {
                                            // This reads the field directly, so no fetch is
                                            // triggered. The Entity getter has normally filled the
                                            // field earlier in this activation.
                                            if (_entity != null && dataSourceableEntity.Relation != null)
                                            {
                                                var ta = dataSourceableEntity.Relation.Target.Fields;
                                                var ma = dataSourceableEntity.Relation.Source.Fields;

                                                if (ta != null && ta.Length > 0 && ma != null && ma.Length > 0)
                                                {
                                                    if (HasEmptyKeyField(ta, ma, tabExplanation))
                                                    {
                                                        continue;
                                                    }
                                                }
                                                else if (dataSource0.Item == null)
                                                {
                                                    tabExplanation.AddOutcome(SummaryTabOutcome.NoRow);
                                                    continue;
                                                }
                                            }
                                            else if (dataSource0.Item == null)
                                            {
                                                tabExplanation.AddOutcome(SummaryTabOutcome.NoRow);
                                                continue;
                                            }
                                        }

                                        // Icon failures are collected but do not hide the tab,
                                        // which is then shown without an image.
                                        try
                                        {
                                            var iconSmall = control0.GetIconSmall(ownerClass, executionOptionsClass);
                                            if (iconSmall != null)
                                            {
#pragma warning disable CA1416
                                                // The icon is resized to the image list size. The
                                                // descriptive string passed along combines a prefix,
                                                // the function code and that size.
                                                _imageList.Images.Add(
                                                    ImageUtility.GetResizedImage(
                                                        ownerClass,
                                                        executionOptionsClass,
                                                        Producer.Data.DataContext.Current.GetConnectionManager(
                                                            ownerClass,
                                                            executionOptionsClass),
                                                        iconSmall,
                                                        _imageList.ImageSize,
                                                        true,
                                                        false,
                                                        true,
                                                        true,
                                                        "details-tab-icon-small-{0}-{1}-{2}".FormatSafe(controlFunction, _imageList.ImageSize.Width,
                                                            _imageList.ImageSize.Height)));
                                                // imgCounter counts only the images actually added,
                                                // so the page's ImageIndex equals its icon's
                                                // position in the list. Example: if the first tab
                                                // has no icon and the second has one, the second
                                                // gets index 0.
                                                tabPage.ImageIndex = imgCounter;
                                                imgCounter++;
#pragma warning restore CA1416
                                            }
                                        }
                                        catch (Exception e)
                                        {
                                            exceptions.Add(e);
                                        }

                                        // Retrieve title of control

                                        if (!string.IsNullOrEmpty(control0.Title))
                                        {
                                            // Titles are translated, and an empty title is shown
                                            // as a dash.
                                            tabPage.Text = Helpers.Translations.GetTranslation(
                                                ownerClass,
                                                executionOptionsClass, control0.Title);
                                        }
                                        else
                                        {
                                            tabPage.Text = "-";
                                        }

                                        // Keeps the tab text and icon in step with later title
                                        // changes. The page is found through the sender's parents,
                                        // so the handler acts only when the sender is a Control
                                        // inside a tab page and the event names a control of this
                                        // interface.
                                        void OnControl0TitleChanged(object sender, TitleChangedEventArgs ec)
                                        {
                                            var ctrlConcrete = ec.Control as IDataSourceEntity<T0, T1, T2, EF, R>;
                                            var tCtrl = sender as Control;

                                            if (ctrlConcrete != null && tCtrl != null)
                                            {
                                                var uTabPage = WindowsUIHelper.FindParentOrSelf<TabPage>(ownerClass, executionOptionsClass, tCtrl);

                                                if (uTabPage != null)
                                                {
                                                    WindowsUIHelper.SetTabPageText(uTabPage, !string.IsNullOrEmpty(ctrlConcrete.Title)
                                                        ? Helpers.Translations.GetTranslation(
                                                            ownerClass,
                                                            executionOptionsClass, ctrlConcrete.Title)
                                                        : "-");

                                                    if (uTabPage.ImageIndex > 0)
                                                    {
#pragma warning disable CA1416
                                                        _imageList.Images[uTabPage.ImageIndex] = ImageUtility.GetResizedImage(
                                                                ownerClass,
                                                                executionOptionsClass,
                                                                Producer.Data.DataContext.Current.GetConnectionManager(
                                                                    ownerClass,
                                                                    executionOptionsClass),
                                                                ctrlConcrete.GetIconSmall(ownerClass, executionOptionsClass),
                                                                _imageList.ImageSize,
                                                                true,
                                                                false,
                                                                true,
                                                                true,
                                                                "details-tab-icon-small-{0}-{1}-{2}"
                                                                    .FormatSafe(
                                                                        controlFunction, _imageList.ImageSize.Width,
                                                                        _imageList.ImageSize.Height));
#pragma warning restore CA1416
                                                    }
                                                }
                                            }
                                        }

                                        // The handler is held in one variable so that the same
                                        // delegate is passed to both subscribe and unsubscribe.
                                        var controlTitleChanged = (TitleChangedEventHandler)OnControl0TitleChanged;

                                        void SubscribeControl0TitleChanged()
                                        {
                                            control0.TitleChanged += controlTitleChanged;
                                        }

                                        void UnsubscribeControl0TitleChanged()
                                        {
                                            control0.TitleChanged -= controlTitleChanged;
                                        }

                                        // Registers the pair with the base control's registry, in
                                        // the same way as the tab control events.
                                        RegisterEventHandler(SubscribeControl0TitleChanged, UnsubscribeControl0TitleChanged);
                                    }
                                    catch (Exception ex)
                                    {
                                        // Tags the error with the tab's function code and rethrows
                                        // it to the per-entry catch, which records it on the
                                        // explanation.
                                        ex.Data.AddOrKeepUntyped(
                                            ownerClass,
                                            executionOptionsClass,
                                        "draritix-summarybase-activate-function", controlFunction);
                                        throw;
                                    }
                                }
                                else if (ctrl is IDataSourceEntityToCollection<T0, T1, T2, EF, R> control1)
                                {
                                    // Collection controls go through the same steps as above:
                                    // authorization, document initialization, data assignment and
                                    // an optional condition. No built-in empty-row check applies
                                    // to them.
                                    var controlFunction = control1.FunctionCode;
                                    tabPage.Tag = controlFunction;

                                    tabExplanation = CreateTabExplanation(dataSourceableEntity, control1, controlFunction);

                                    try
                                    {
                                        // Check authorization
                                        if (IsTabNotAuthorized(control1, controlFunction, tabExplanation))
                                        {
                                            continue;
                                        }

                                        if (control1 is IDocument documentToInitialize)
                                        {
                                            documentToInitialize.Initialize(this);
                                        }

                                        if (dataSourceableEntity.CustomDataSource == null || !dataSourceableEntity.CustomDataSource(this, control1, EventArgs.Empty))
                                        {
                                            // The overload that takes the relation is always used,
                                            // even when the relation is null.
                                            control1.SetDataSource(Entity, dataSourceableEntity.Relation, DataItem);
                                        }

                                        if (dataSourceableEntity.CheckTabShow != null)
                                        {
                                            if (IsTabHiddenByCondition(dataSourceableEntity, control1, tabExplanation))
                                            {
                                                continue;
                                            }
                                        }

                                        try
                                        {
                                            var iconSmall = control1.GetIconSmall(ownerClass, executionOptionsClass);
                                            if (iconSmall != null)
                                            {
#pragma warning disable CA1416
                                                _imageList.Images.Add(
                                                    ImageUtility.GetResizedImage(
                                                        ownerClass,
                                                        executionOptionsClass,
                                                        Producer.Data.DataContext.Current.GetConnectionManager(
                                                            ownerClass,
                                                            executionOptionsClass),
                                                        iconSmall,
                                                        _imageList.ImageSize,
                                                        true,
                                                        false,
                                                        true,
                                                        true,
                                                        "tab-icon-small-{0}-{1}-{2}".FormatSafe(controlFunction, _imageList.ImageSize.Width,
                                                            _imageList.ImageSize.Height)));
                                                tabPage.ImageIndex = imgCounter;
                                                imgCounter++;
#pragma warning restore CA1416
                                            }
                                        }
                                        catch (Exception e)
                                        {
                                            exceptions.Add(e);
                                        }

                                        // Retrieve title of control

                                        if (!string.IsNullOrEmpty(control1.Title))
                                        {
                                            tabPage.Text = Helpers.Translations.GetTranslation(
                                                ownerClass,
                                                executionOptionsClass, control1.Title);
                                        }
                                        else
                                        {
                                            tabPage.Text = "-";
                                        }

                                        // This handler updates the captured page directly instead
                                        // of looking it up from the sender, and only the text
                                        // follows title changes.
                                        void OnControl1TitleChanged(object sender, TitleChangedEventArgs ec)
                                        {
                                            WindowsUIHelper.SetTabPageText(tabPage, !string.IsNullOrEmpty(control1.Title)
                                                ? Helpers.Translations.GetTranslation(
                                                    ownerClass,
                                                    executionOptionsClass, control1.Title)
                                                : "-");
                                        }

                                        var controlTitleChanged = (TitleChangedEventHandler)OnControl1TitleChanged;

                                        void SubscribeControl1TitleChanged()
                                        {
                                            control1.TitleChanged += controlTitleChanged;
                                        }

                                        void UnsubscribeControl1TitleChanged()
                                        {
                                            control1.TitleChanged -= controlTitleChanged;
                                        }

                                        RegisterEventHandler(SubscribeControl1TitleChanged, UnsubscribeControl1TitleChanged);
                                    }
                                    catch (Exception ex)
                                    {
                                        ex.Data.AddOrKeepUntyped(
                                            ownerClass,
                                            executionOptionsClass,
                                    "draritix-summarybase-activate-function", controlFunction);
                                        throw;
                                    }
                                }
                                else if (ctrl is IDetailsBase control3)
                                {
                                    // Plain details controls always receive their data through
                                    // SetDataSourceRelation, where the relation may be null.
                                    var controlFunction = control3.FunctionCode;
                                    tabPage.Tag = controlFunction;

                                    tabExplanation = CreateTabExplanation(dataSourceableEntity, control3, controlFunction);

                                    try
                                    {   
                                        // Check authorization
                                        if (IsTabNotAuthorized(control3, controlFunction, tabExplanation))
                                        {
                                            continue;
                                        }

                                        if (control3 is IDocument documentToInitialize)
                                        {
                                            documentToInitialize.Initialize(this);
                                        }

                                        if (dataSourceableEntity.CustomDataSource == null || !dataSourceableEntity.CustomDataSource(this, control3, EventArgs.Empty))
                                        {
                                            control3.SetDataSourceRelation(Entity, dataSourceableEntity.Relation, DataItem);
                                        }

                                        if (dataSourceableEntity.CheckTabShow != null)
                                        {
                                            if (IsTabHiddenByCondition(dataSourceableEntity, control3, tabExplanation))
                                            {
                                                continue;
                                            }
                                        }
                                        else if (dataSourceableEntity.Relation != null)
                                        {
                                            // This uses the Entity property, which may fetch. With
                                            // a relation but no entity there is nothing to relate
                                            // to, so the tab is hidden as having no row.
                                            if (Entity != null)
                                            {
                                                // When the relation has key fields, the tab is
                                                // hidden if a required key is empty. Without key
                                                // fields, it is hidden only when the control found
                                                // no Item.
                                                var dc = dataSourceableEntity.Relation.Target.Fields;
                                                var ds = dataSourceableEntity.Relation.Source.Fields;
                                                if (dc is { Length: > 0 } && ds is { Length: > 0 })
                                                {
                                                    if (HasEmptyKeyField(dc, ds, tabExplanation))
                                                    {
                                                        continue;
                                                    }
                                                }
                                                else if (control3.Item == null)
                                                {
                                                    tabExplanation.AddOutcome(SummaryTabOutcome.NoRow);
                                                    continue;
                                                }
                                            }
                                            else
                                            {
                                                tabExplanation.AddOutcome(SummaryTabOutcome.NoRow);
                                                continue;
                                            }
                                        }
                                        else
                                        {
                                            // With neither a relation nor a condition, visibility
                                            // depends only on whether the control has an Item.
                                            if (control3.Item == null)
                                            {
                                                tabExplanation.AddOutcome(SummaryTabOutcome.NoRow);
                                                continue;
                                            }
                                        }

                                        try
                                        {
                                            var iconSmall = control3.GetIconSmall(ownerClass, executionOptionsClass);
                                            if (iconSmall != null)
                                            {
#pragma warning disable CA1416
                                                _imageList.Images.Add(
                                                    ImageUtility.GetResizedImage(
                                                        ownerClass,
                                                        executionOptionsClass,
                                                        Producer.Data.DataContext.Current.GetConnectionManager(
                                                            ownerClass,
                                                            executionOptionsClass),
                                                        iconSmall,
                                                        _imageList.ImageSize,
                                                        true,
                                                        false,
                                                        true,
                                                        true,
                                                        "tab-icon-small-{0}-{1}-{2}".FormatSafe(controlFunction, _imageList.ImageSize.Width,
                                                            _imageList.ImageSize.Height)));
                                                tabPage.ImageIndex = imgCounter;
                                                imgCounter++;
#pragma warning restore CA1416
                                            }
                                        }
                                        catch (Exception e)
                                        {
                                            exceptions.Add(e);
                                        }

                                        // Retrieve title of control

                                        if (!string.IsNullOrEmpty(control3.Title))
                                        {
                                            tabPage.Text = Helpers.Translations.GetTranslation(
                                                ownerClass,
                                                executionOptionsClass, control3.Title);
                                        }
                                        else
                                        {
                                            tabPage.Text = "-";
                                        }

                                        void OnControl3TitleChanged(object sender, TitleChangedEventArgs ec)
                                        {
                                            if (!string.IsNullOrEmpty(control3.Title))
                                            {
                                                tabPage.Text = Helpers.Translations.GetTranslation(
                                                    ownerClass,
                                                    executionOptionsClass, control3.Title);
                                            }
                                            else
                                            {
                                                tabPage.Text = "-";
                                            }
                                        }

                                        var controlTitleChanged = (TitleChangedEventHandler)OnControl3TitleChanged;

                                        void SubscribeControl3TitleChanged()
                                        {
                                            control3.TitleChanged += controlTitleChanged;
                                        }

                                        void UnsubscribeControl3TitleChanged()
                                        {
                                            control3.TitleChanged -= controlTitleChanged;
                                        }

                                        RegisterEventHandler(SubscribeControl3TitleChanged, UnsubscribeControl3TitleChanged);
                                        
                                    }
                                    catch (Exception ex)
                                    {
                                        ex.Data.AddOrKeepUntyped(
                                            ownerClass,
                                            executionOptionsClass,
                                    "draritix-summarybase-activate-function", controlFunction);
                                        throw;
                                    }
                                }
                                else if (ctrl is IListBase control4)
                                {
                                    // List controls are never hidden for lacking rows. Only
                                    // authorization and a CheckTabShow condition can hide them.
                                    var controlFunction = control4.FunctionCode;
                                    tabPage.Tag = controlFunction;

                                    tabExplanation = CreateTabExplanation(dataSourceableEntity, control4, controlFunction);

                                    try
                                    {   
                                        // Check authorization
                                        if (IsTabNotAuthorized(control4, controlFunction, tabExplanation))
                                        {
                                            continue;
                                        }

                                        if (control4 is IDocument documentToInitialize)
                                        {
                                            documentToInitialize.Initialize(this);
                                        }

                                        if (dataSourceableEntity.CustomDataSource == null || !dataSourceableEntity.CustomDataSource(this, control4, EventArgs.Empty))
                                        {
                                            control4.SetDataSource(Entity, dataSourceableEntity.Relation, DataItem);
                                        }

                                        if (dataSourceableEntity.CheckTabShow != null)
                                        {
                                            if (IsTabHiddenByCondition(dataSourceableEntity, control4, tabExplanation))
                                            {
                                                continue;
                                            }
                                        }

                                        try
                                        {
                                            var iconSmall = control4.GetIconSmall(ownerClass, executionOptionsClass);
                                            if (iconSmall != null)
                                            {
#pragma warning disable CA1416

                                                _imageList.Images.Add(
                                                    ImageUtility.GetResizedImage(
                                                        ownerClass,
                                                        executionOptionsClass,
                                                        Producer.Data.DataContext.Current.GetConnectionManager(
                                                            ownerClass,
                                                            executionOptionsClass),
                                                        iconSmall,
                                                        _imageList.ImageSize,
                                                        true,
                                                        false,
                                                        true,
                                                        true,
                                                        "list-icon-small-{0}-{1}-{2}".FormatSafe(controlFunction, _imageList.ImageSize.Width,
                                                            _imageList.ImageSize.Height)));
                                                tabPage.ImageIndex = imgCounter;
                                                imgCounter++;
#pragma warning restore CA1416
                                            }
                                        }
                                        catch (Exception e)
                                        {
                                            exceptions.Add(e);
                                        }

                                        // Retrieve title of control

                                        if (!string.IsNullOrEmpty(control4.Title))
                                        {
                                            tabPage.Text = Helpers.Translations.GetTranslation(
                                                ownerClass,
                                                executionOptionsClass, control4.Title);
                                        }
                                        else
                                        {
                                            tabPage.Text = "-";
                                        }

                                        void OnControl4TitleChanged(object sender, TitleChangedEventArgs ec)
                                        {
                                            if (!string.IsNullOrEmpty(control4.Title))
                                            {
                                                tabPage.Text = Helpers.Translations.GetTranslation(
                                                    ownerClass,
                                                    executionOptionsClass, control4.Title);
                                            }
                                            else
                                            {
                                                tabPage.Text = "-";
                                            }
                                        }

                                        var controlTitleChanged = (TitleChangedEventHandler)OnControl4TitleChanged;

                                        void SubscribeControl4TitleChanged()
                                        {
                                            control4.TitleChanged += controlTitleChanged;
                                        }

                                        void UnsubscribeControl4TitleChanged()
                                        {
                                            control4.TitleChanged -= controlTitleChanged;
                                        }

                                        RegisterEventHandler(SubscribeControl4TitleChanged, UnsubscribeControl4TitleChanged);
                                    }
                                    catch (Exception ex)
                                    {
                                        ex.Data.AddOrKeepUntyped(
                                            ownerClass,
                                            executionOptionsClass,
                                    "draritix-summarybase-activate-function", controlFunction);
                                        throw;
                                    }
                                }
                                else
                                {
                                    // A control type that matches none of the four interfaces is
                                    // logged and thrown. The per-entry catch records it, and no
                                    // tab is added.
                                    DraritixTrace
                                        .WriteLine(
                                            ownerClass,
                                            executionOptionsClass,
                                            "ControlType does not derive one of the supported interfaces!",
                                            "itgensbe007",
                                            null,
                                            null,
                                            null,
                                            null,
                                            LoggingLevel.Error);

                                    throw new DraritixSystemException(
                                        ownerClass,
                                        executionOptionsClass,
                                        "itgensbe005",
                                        "Invalid type.");
                                }


                                // Windows Forms controls are docked directly on the page.
                                var c = ctrl as Control;
                                if (c != null)
                                {
                                    c.Dock = DockStyle.Fill;
                                    tabPage.Controls.Add(c);
                                }

                                // For controls which do not derive from Control, this is the case when working with WPF.
                                if (ctrl is UIElement wpfControl)
                                {
                                    // WPF elements cannot be placed on a TabPage directly, so an
                                    // ElementHost wraps them. The selection handlers look through
                                    // this host to find a document.
                                    var elementHost = new ElementHost();
                                    elementHost.Child = wpfControl;

                                    var cContainer = elementHost;

                                    cContainer.Dock = DockStyle.Fill;
                                    tabPage.Controls.Add(cContainer);
                                }
                            }

                            // This point is reached only for tabs that passed every check. The
                            // explanation then records the control and the page that became
                            // visible.
                            TabControl.Controls.Add(tabPage);
                            tabExplanation?
                                .SetVisible(
                                    ctrl as IGenericUIComponent,
                                    tabPage);

                            // Maps the data source specification to its control. GetTabUiComponent
                            // and GetKeywords use this map to find icons and help keywords.
                            _controls.AddSafe(
                                ownerClass,
                                executionOptionsClass,
                                               dataSourceableEntity, ctrl as IGenericUIComponent);

                            // The first visible tab whose specification is marked as default
                            // becomes the default, and its index is that of the page just added.
                            // Example: with two visible pages already present, a default third
                            // page gets index 2.
                            if (dataSourceableEntity.IsDefault && _defaultIndex < 0)
                            {
                                _defaultIndex = TabControl.TabPages.Count - 1;
                            }
                        }
                        catch (Exception ex)
                        {
                            // The exception is kept for the combined report. The explanation,
                            // created here if the failure happened before one existed, records it
                            // as well.
                            exceptions.Add(ex);
                            
                            tabExplanation ??= CreateTabExplanation(dataSourceableEntity, null, null);

                            tabExplanation
                                .SetException(
                                    ownerClass,
                                    executionOptionsClass,
                                    ex);
                        }
                    }

                    TabControl.ResumeLayout(true);

                    // When no default is among the visible tabs, the first tab is used instead.
                    if (TabControl.TabPages.Count > 0)
                    {
                        if (_defaultIndex < 0)
                        {
                            _defaultIndex = 0;
                        }

                        // SelectTab raises the selection event, but OnTabSelected ignores it while
                        // _isActivating is set, so the document is activated explicitly right
                        // after.
                        TabControl.SelectTab(_defaultIndex);

                        if (TabControl.SelectedTab?.Controls.Count > 0)
                        {
                            if (TabControl.SelectedTab.Controls[0] is IDocument)
                            {
                                ((IDocument)TabControl.SelectedTab.Controls[0]).Activate();
                            }
                            else if (TabControl.SelectedTab.Controls[0] is ElementHost)
                            {
                                var host = (ElementHost)TabControl.SelectedTab.Controls[0];
                                if (host.Child != null && host.Child is IDocument)
                                {
                                    ((IDocument)host.Child).Activate();
                                }
                            }
                        }
                    }
                    else
                    {
                        // With no visible tab, the tab control is replaced in its parent by a
                        // label telling the user about missing privileges. The label is kept so
                        // the next rebuild can put the tab control back.
                        var parent = TabControl.Parent;
                        parent.Controls.Remove(TabControl);

                        var col = parent.Controls;
                        var label = new AdvancedLabel
                        {
                            Text = DataContext.Current.Translations.fenladex_no_privileges_summary,
                            Dock = DockStyle.Fill,
                            AutoSize = true
                        };

                        col.Add(label);
                        _noPrivilegesLabel = label;
                    }

                    // Painting and layout resume and the whole control is repainted once all pages
                    // exist.
                    WindowsUIHelper.ResumePainting(Handle);
                    ResumeLayout(true);
                    Refresh();

                    #endregion
                }

                // The toolbar is added to the manager's default panel only when it has items and
                // is not there already; Deactivate removes it again. A failure here is collected
                // and does not stop activation.
                try
                {
                    if (DocumentManager != null)
                    {
                        if (DocumentManager.DefaultToolStripPanel != null &&
                            !DocumentManager.DefaultToolStripPanel.Controls.Contains(_topToolStrip))
                        {
                            // Switch detail page
                            if (_topToolStrip != null && _topToolStrip.Items.Count > 0)
                            {
                                DocumentManager.DefaultToolStripPanel.Controls.Add(_topToolStrip);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    exceptions.Add(e);
                }

                // Set even when some tabs failed, because those failures are only raised
                // afterwards.
                IsActivated = true;

                UtilityBase.Current.RaiseAddInEvent(
                    ownerClass,
                    executionOptionsClass,
                    "AFTER_ACTIVATE",
                    FunctionCode,
                    this,
                    Entity,
                    null);

                // All collected errors are thrown together and caught just below. This is how
                // partial failures reach the central handler while the working tabs stay in place.
                if (exceptions.Any())
                {
                    ErrorConstants.ThrowOneOrMoreExceptions(ownerClass, executionOptionsClass, exceptions);
                }
            }
            catch (Exception ex)
            {
                // Every failure, including the authorization and missing data source errors, is
                // tagged with the summary type and function code and passed to the central handler
                // instead of being rethrown here.
                ex.Data.AddOrKeepUntyped(
                    ownerClass,
                    executionOptionsClass,
                    "draritix-summarybase-type", GetType().Name);
                ex.Data.AddOrKeepUntyped(
                    ownerClass,
                    executionOptionsClass,
                "draritix-exception-gui-module", FunctionCode);
                ApplicationErrorHelper.HandleUnexpectedException(
                    ownerClass,
                    executionOptionsClass,
                    null,
                    ex);
            }
            finally
            {
                // Runs on every exit, so painting and layout are resumed and the selection
                // handlers respond to tab changes again.
                WindowsUIHelper.ResumePainting(Handle);
                ResumeLayout(true);
                TabControl?.ResumeLayout(true);
                _isActivating = false;
            }
        }

        /// <summary>
        /// Happens before the tabcontrol deactivates the currently selected tab.
        /// </summary>
        /// <param name="sender">Ignored.</param>
        /// <param name="e">Ignored.</param>
        private void OnTabDeselected(object sender, TabControlEventArgs e)
        {
            try
            {
                // Ignored during Activate, which deactivates and disposes the old pages itself.
                // Otherwise the leaving page's document is deactivated, whether it sits directly
                // on the page or inside an ElementHost.
                if (!_isActivating && e.TabPage != null && e.TabPage.Controls.Count > 0)
                {
                    if (e.TabPage.Controls[0] is IDocument)
                    {
                        ((IDocument)e.TabPage.Controls[0]).Deactivate();
                    }
                    else if (e.TabPage.Controls[0] is ElementHost)
                    {
                        var host = (ElementHost)e.TabPage.Controls[0];
                        if (host.Child != null && host.Child is IDocument)
                        {
                            ((IDocument)host.Child).Deactivate();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ex.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass,
                "draritix-exception-gui-module", FunctionCode);
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex);
            }
        }

        /// <summary>
        /// Happens before the tabcontrol activates a newly selected tab.
        /// </summary>
        /// <param name="sender">Ignored.</param>
        /// <param name="e">Ignored.</param>
        private void OnTabSelected(object sender, TabControlEventArgs e)
        {
            try
            {
                // Ignored during Activate, which activates the default tab itself. Otherwise the
                // newly selected page's document is activated, looking through an ElementHost for
                // WPF content.
                if (!_isActivating && e.TabPage != null && e.TabPage.Controls.Count > 0)
                {
                    if (e.TabPage.Controls[0] is IDocument)
                    {
                        ((IDocument)e.TabPage.Controls[0]).Activate();
                    }
                    else if (e.TabPage.Controls[0] is ElementHost)
                    {
                        var host = (ElementHost)e.TabPage.Controls[0];
                        if (host.Child != null && host.Child is IDocument)
                        {
                            ((IDocument)host.Child).Activate();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ex.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass,
                "draritix-exception-gui-module", FunctionCode);
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex);
            }
        }

        #endregion
        #region Datasource management controls

        /// <summary>
        /// Adds details view tab to the summary.
        /// </summary>
        /// <typeparam name="T">Type of the details view.</typeparam>
        /// <param name="checkTabShow">CheckTabShow function to register.</param>
        public void AddDetailsBase<T>(CheckTabShowEventHandler checkTabShow = null)
            where T : IDetailsBase
        {
            // The new specification takes effect only when the next activation rebuilds the tabs
            // from Datasources.
            Datasources
                .Add(
                    new DataSourceableEntity<T0, T1, T2, EF, R, EI>(
                        typeof(T),
                        checkTabShow));
        }

        /// <summary>
        /// Adds list view tab to the summary.
        /// </summary>
        /// <typeparam name="T">Type of the details view.</typeparam>
        /// <param name="checkTabShow">CheckTabShow function to register.</param>
        public void AddListBase<T>(CheckTabShowEventHandler checkTabShow = null)
            where T : IListBase
        {
            // Works like AddDetailsBase but only accepts list controls. Tabs appear in the order
            // of Datasources.
            Datasources
                .Add(
                    new DataSourceableEntity<T0, T1, T2, EF, R, EI>(
                        typeof(T),
                        checkTabShow));
        }

        #endregion
    }
}
