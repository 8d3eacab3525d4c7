/*
 * Hosts a set of search panels as tabs and passes their item selections on to the caller.
 * SetDataSource stores the filter and reference arguments. The first Activate builds the tab
 * control, and builds its own tool strip container only when no document manager was given through
 * Initialize. Each later Activate with a changed data source rebuilds one tab per panel
 * definition, filtered by privilege, allowed table references and the CheckTabShow callback. Tab
 * Selected and Deselected events activate and deactivate the child panels. A LanguageChanged
 * status marks the tabs for retitling, which happens on the next LogOnSucceeded.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Data.Extensions;
using Draritix.Producer.Windows.Forms;
using Draritix.Windows.Forms;


namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Abstract host whose derived types supply the Title and panel definitions and may add to
    /// CustomToolStripButtons from InitializeDocument. The control is its own IDocumentManager:
    /// each panel it creates is initialized with it.
    /// </summary>
    public abstract class SearchBase : UserControl, IDocumentManager, ISearchBase, IDocument
    {
        /// <summary>
        /// Raised with this control as sender whenever any hosted panel raises its own
        /// ItemSelected.
        /// </summary>
        public event SearchItemSelectedEventHandler ItemSelected;

        /// <summary>
        /// True from construction until the first Activate has built the controls, so the layout is
        /// built once.
        /// </summary>
        private bool shouldInitialize;
        /// <summary>
        /// Set by SetDataSource; cleared after a tab rebuild or by RefreshContent. Activate
        /// rebuilds the tabs only while it is set.
        /// </summary>
        private bool datasourceChanged;
        /// <summary>
        /// Never reset once set. Activate throws, and the throw is reported, until SetDataSource
        /// has run at least once.
        /// </summary>
        private bool datasourceSet;
        /// <summary>
        /// True after Activate finishes and false after Deactivate. SetDataSource and
        /// RefreshContent re-run Activate only while it is true.
        /// </summary>
        private bool isActivated;
        /// <summary>
        /// True while Activate runs, so the tab Selected and Deselected handlers ignore the events
        /// raised by clearing and refilling tabs.
        /// </summary>
        private bool isInitializing;
        /// <summary>
        /// Set when Activate runs on an inactive control, which makes Activate re-subscribe to
        /// StatusChange.
        /// </summary>
        private bool firstLoad;
        /// <summary>
        /// Set by a LanguageChanged status and cleared only in UpdateAfterLogon. While set,
        /// Activate retitles the tabs instead of rebuilding them.
        /// </summary>
        private bool languageChanged;

        /// <summary>
        /// All five stay null until the first Activate. The status strip and container exist only
        /// when no document manager was set.
        /// </summary>
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.ToolStripContainer toolStripContainer;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.ToolStrip toolStrip;

        /// <summary>
        /// Stored by SetDataSource and passed to every panel on each rebuild.
        /// </summary>
        private FilterObject customFilter;
        private string selectedReferenceTable;
        private string selectedReferenceNaturalKey;
        private string[] allowedTableReferences;
        private Dictionary<string, object> arguments;
        private String function;

        /// <summary>
        /// Items appended to the tool strip during the first Activate; items added later are not
        /// picked up.
        /// </summary>
        private ToolStripButtonCollection customToolStripButtons;

        /// <summary>
        /// One entry per potential tab, in tab order. AddSearchPanel appends to it.
        /// </summary>
        private SearchPanelDefinitionCollection dataSources;

        public abstract String Title { get; }

        /// <summary>
        /// Only stores its arguments; no child controls exist until Activate.
        /// </summary>
        public SearchBase(SearchPanelDefinitionCollection dataSources, String function)
        {
            shouldInitialize = true;

            this.dataSources = dataSources;
            this.function = function;

            this.customToolStripButtons = new ToolStripButtonCollection();
        }

        /// <summary>
        /// Returns false once the control is disposed and true otherwise. A language change only
        /// sets a flag, and the relabel waits for the next successful logon.
        /// </summary>
        private bool DataContextProvider_StatusChange(object sender, StatusChangeEventArgs e)
        {
            if (this.IsDisposed)
                return false;

            switch (e.EventType)
            {
                case EventType.LanguageChanged:
                    languageChanged = true;
                    break;
                case EventType.LogOnSucceeded:
                    if (languageChanged)
                    {
                        // On a non-UI thread BeginInvoke queues UpdateAfterLogon on the control's
                        // thread and returns without waiting.
                        if (InvokeRequired)
                            BeginInvoke((Action)(() =>
                                {
                                    UpdateAfterLogon();
                                }));
                        else
                        {
                            UpdateAfterLogon();
                        }
                    }

                    break;
            }

            return true;
        }


        /// <summary>
        /// RefreshContent clears datasourceChanged and re-runs Activate if active. Because
        /// languageChanged is still true then, Activate takes its retitle branch.
        /// </summary>
        private void UpdateAfterLogon()
        {
            try
            {
                RefreshContent();

                if (ParentForm is ISearchBaseForm)
                {
                    // The parent form's caption is re-read so it follows the new language too.
                    ParentForm.Text = ((ISearchBaseForm)ParentForm).Title;
                }
            }
            finally
            {
                // Cleared in finally, so a failed refresh does not leave later Activate calls
                // retitling instead of rebuilding.
                languageChanged = false;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Detaching here stops the provider from calling into a disposed control; the
                // handler also checks IsDisposed.
                DataContextProvider.Current.StatusChange -= DataContextProvider_StatusChange;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Stores the arguments and flags a pending rebuild. An active control rebuilds at once;
        /// otherwise the next Activate does it. Errors are reported, not thrown.
        /// </summary>
        public virtual void SetDataSource(
            FilterObject customFilter,
            string selectedReferenceTable, string selectedReferenceNaturalKey, string[] allowedTableReferences,
            Dictionary<string, object> arguments)
        {
            try
            {
                this.customFilter = customFilter;
                this.selectedReferenceTable = selectedReferenceTable;
                this.selectedReferenceNaturalKey = selectedReferenceNaturalKey;
                this.allowedTableReferences = allowedTableReferences;
                this.arguments = arguments;

                datasourceChanged = true;
                datasourceSet = true;

                if (isActivated)
                {
                    Activate();
                }
            }
            catch (Exception exception)
            {
                UtilityBase.Current.HandleUnexpectedException(exception, false);
            }
        }

        #region IPanel Members

        public SearchPanelDefinitionCollection Datasources
        {
            get { return dataSources; }
        }

        public string Function
        {
            get { return function; }
        }

        /// <summary>
        /// Exposes the stored dictionary typed as object.
        /// </summary>
        public Object Arguments
        {
            get { return arguments; }
        }

        public TabControl TabControl
        {
            get { return tabControl; }
        }

        /// <summary>
        /// Default size of 1100 by 720, which derived types may override.
        /// </summary>
        public virtual System.Drawing.Size DesiredSize
        {
            get
            {
                return new System.Drawing.Size(1100, 720);
            }
        }

        #endregion

        #region IGenericUIComponent Members

        /// <summary>
        /// Derived types add buttons here before the first Activate copies them to the tool strip.
        /// </summary>
        public ToolStripButtonCollection CustomToolStripButtons
        {
            get { return customToolStripButtons; }
        }

        /// <summary>
        /// Hook run once, inside the first Activate, after the tab control is created and placed
        /// and while its layout is suspended.
        /// </summary>
        protected virtual void InitializeDocument()
        {

        }

        #endregion

        #region IDocument Members

        /// <summary>
        /// Runs in up to four phases: one-time layout, tab rebuild, tab retitle, then tool strip
        /// placement. Any exception is passed to HandleUnexpectedException, leaving isActivated
        /// unchanged.
        /// </summary>
        public virtual void Activate()
        {
            // The owner and options are used for panel icons, and the TitleChanged handlers keep
            // the ones from this call.
            GlobalState owner = GlobalState.ForAuto();
            ExecutionOptions executionOptions = ProducerExecutionOptions.GetExecutionOptions(owner, null);
            try
            {
                if (!isActivated)
                {
                    firstLoad = true;
                }

                if (firstLoad)
                {
                    // Removing before adding keeps a single subscription when Activate runs again
                    // after Deactivate.
                    DataContextProvider.Current.StatusChange -= DataContextProvider_StatusChange;
                    DataContextProvider.Current.StatusChange += DataContextProvider_StatusChange;

                    firstLoad = false;
                }

                isInitializing = true;

                if (shouldInitialize)
                {
                    UtilityBase.Current.RaiseAddInEvent(AddInEvents.BeforeInitialize,
                        Function, this, null);

                    // Clears any controls already on the user control before the layout is built.
                    this.Controls.Clear();

                    imageList = new System.Windows.Forms.ImageList();
                    imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
                    imageList.ImageSize = new System.Drawing.Size(16, 16);

                    this.tabControl = new System.Windows.Forms.TabControl();

                    this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
                    this.tabControl.ImageList = this.imageList;
                    this.tabControl.Multiline = true;
                    this.tabControl.SizeMode = System.Windows.Forms.TabSizeMode.FillToRight;

                    // The layout depends on whether Initialize supplied a manager before the first
                    // Activate; supplying one later does not change it.
                    if (documentManager == null)
                    {
                        this.toolStripContainer = new System.Windows.Forms.ToolStripContainer();
                        this.toolStripContainer.Dock = System.Windows.Forms.DockStyle.Fill;

                        this.Controls.Add(this.toolStripContainer);

                        this.statusStrip = new System.Windows.Forms.StatusStrip();
                        // With no manager this property returns the container's bottom panel, so
                        // the status strip sits below the tabs.
                        this.BottomToolStripPanel.Controls.Add(statusStrip);

                        this.toolStripContainer.ContentPanel.Controls.Add(this.tabControl);
                    }
                    else
                    {
                        this.Controls.Add(this.tabControl);
                    }

                    this.tabControl.SuspendLayout();

                    // 
                    // Initialize derived class.
                    // 
                    InitializeDocument();

                    // The tool strip stays detached here. It is added to the manager's default
                    // panel further down, and only when a manager exists.
                    if (toolStrip == null)
                    {
                        this.toolStrip = new System.Windows.Forms.ToolStrip();
                    }

                    this.toolStrip.Stretch = true;

                    foreach (ToolStripItem toolStripButton in CustomToolStripButtons)
                    {
                        int index = toolStrip.Items.Add(toolStripButton);
                    }

                    // Attached once, because this block runs only while shouldInitialize is true.
                    tabControl.Selected += new TabControlEventHandler(tabControl_Selected);
                    tabControl.Deselected += new TabControlEventHandler(tabControl_Deselected);

                    tabControl.ResumeLayout(false);

                    shouldInitialize = false;

                    UtilityBase.Current.RaiseAddInEvent(AddInEvents.AfterInitialize,
                        Function, this, null);
                }

                // The throw is caught below and reported. AfterInitialize may already have been
                // raised, but isActivated stays false.
                if (!datasourceSet)
                {
                    throw new Exception(string.Format(
                        DataContext.Current.Translations.fenladex_datasource_not_set_on_summarybase,
                        this.GetType().ToString()));
                }

                // A rebuild is skipped while a language change is pending, so the retitle path
                // runs instead.
                if (datasourceChanged && !languageChanged)
                {
                    UtilityBase.Current.RaiseAddInEvent(AddInEvents.BeforeActivate,
                        Function, this, null);

                    // The images are cleared because the rebuild hands out image indexes from zero
                    // again.
                    this.imageList.Images.Clear();

                    this.tabControl.SuspendLayout();

                    int selectedIndex = -1;
                    int imageIndex = 0;

                    // The current panel is deactivated before its tab is disposed. The Deselected
                    // handler cannot do it because isInitializing is true.
                    if (this.tabControl.SelectedTab != null)
                    {
                        if (this.tabControl.SelectedTab.Controls.Count > 0)
                        {
                            if (this.tabControl.SelectedTab.Controls[0] is IDocument)
                            {
                                IDocument document = (IDocument)this.tabControl.SelectedTab.Controls[0];
                                bool z = document.Deactivate();
                            }
                        }
                    }

                    // The pages are copied first because Clear empties the collection that would
                    // otherwise be enumerated for disposal.
                    List<TabPage> oldTabPages = this.tabControl.TabPages.Cast<TabPage>().ToList();
                    this.tabControl.Controls.Clear();
                    foreach (TabPage oldTabPage in oldTabPages)
                        oldTabPage.Dispose();

                    foreach (SearchPanelDefinition dataSource in this.dataSources)
                    {
                        // Throwing here stops the rest of the rebuild. datasourceChanged stays
                        // true, so the next Activate tries again.
                        if (!(typeof(ISearchPanelBase).IsAssignableFrom(dataSource.ControlType)))
                        {
                            throw new Exception(
                                "Control type should be derived from DraritixBase.Windows.Forms.ISearchPanelBase.");
                        }

                        // The panel type needs a public parameterless constructor.
                        object searchControl = Activator.CreateInstance(dataSource.ControlType);

                        if (searchControl != null)
                        {
                            ISearchPanelBase sp          = (ISearchPanelBase)searchControl;
                            System.Windows.Forms.Control spControl  = null;

                            if (searchControl is System.Windows.Forms.Control)
                            {
                                spControl = (System.Windows.Forms.Control)searchControl;
                            }

                            // A tab is skipped when IsUserPrivileged returns false and either
                            // isPrivileged is true or the panel is not an edit control. For
                            // example, false with isPrivileged false on an edit control keeps the
                            // tab.
                            if (!string.IsNullOrEmpty(sp.FunctionCode))
                            {
                                bool isPrivileged;
                                if (!(UtilityBase.Current.IsUserPrivileged(sp.FunctionCode, out isPrivileged))
                                    && (isPrivileged || !sp.IsEditControl))
                                {
                                    continue;
                                }
                            }

                            if (searchControl is IDocument)
                            {
                                IDocument document = (IDocument)searchControl;

                                // The panel is initialized with this host as its manager before
                                // the table reference filter runs, so a filtered-out panel has
                                // already been initialized.
                                document.Initialize(this);
                            }

                            // A null or empty array means no filtering. Otherwise the panel is
                            // kept when any of its TableShortKeys equals any allowed reference,
                            // ignoring case: allowed ["CUST"] keeps a panel with ["cust","ORD"].
                            if (allowedTableReferences != null)
                            {
                                if (allowedTableReferences.Length > 0)
                                {
                                    bool valid = false;

                                    foreach (string allowedTableReference in allowedTableReferences)
                                    {
                                        foreach (string spTableShortKey in sp.TableShortKeys)
                                        {
                                            if (string.Equals(allowedTableReference, spTableShortKey, StringComparison.OrdinalIgnoreCase))
                                            {
                                                valid = true;
                                                break;
                                            }
                                        }

                                        if (valid)
                                            break;
                                    }

                                    if (!valid)
                                        continue;
                                }
                            }

                            // The stored FilterObject is converted to a QueryObject for each
                            // panel.
                            sp.SetDataSource(
                                OlderSearchFilters.ToQueryObject(customFilter), selectedReferenceTable, selectedReferenceNaturalKey, allowedTableReferences,
                                this.arguments);

                            // CheckTabShow runs after SetDataSource, so the callback sees a
                            // configured panel and can still veto its tab.
                            if (dataSource.CheckTabShow != null)
                            {
                                if (!dataSource.CheckTabShow(this, new CheckTabShowEventArgs(sp)))
                                    continue;
                            }

                            sp.ItemSelected += new SearchItemSelectedEventHandler(searchPanel_ItemSelected);

                            TabPage tabPage = new TabPage();

                            // Image indexes advance only for panels with an icon. With panels A
                            // (icon), B (none) and C (icon), A gets 0, B keeps the default
                            // ImageIndex, and C gets 1.
                            if (sp.GetIconSmall(owner, executionOptions) != null)
                            {
                                imageList.Images.Add(sp.GetIconSmall(owner, executionOptions));
                                tabPage.ImageIndex = imageIndex++;
                            }

                            if (!string.IsNullOrEmpty(sp.Title))
                                tabPage.Text =
                                    DataContext.Current.GetTranslation(
                                        sp.Title);
                            else
                                tabPage.Text = "no title";
 
                            // Each title change relabels the TabPage found by walking up from the
                            // sender. A failed cast is reported and leaves that reference null,
                            // which skips the update.
                            sp.TitleChanged += (sender, e) =>
                            {
                                ISearchPanelBase sp2 = null;

                                try
                                {
                                    sp2 = (ISearchPanelBase)e.Control;
                                }
                                catch (Exception exception)
                                {
                                    UtilityBase.Current.HandleUnexpectedException(exception, false);
                                }
                               
                                Control sp2Control = null;
                                
                                try
                                {
                                    sp2Control = (Control)sender;
                                }
                                catch (Exception exception)
                                {
                                    UtilityBase.Current.HandleUnexpectedException(exception, false);
                                }

                                if (sp2 != null)
                                {
                                    if (sp2Control != null)
                                    {
                                        TabPage tvFindParentTabPage =
                                            UtilityBase.Current.FindParentOrSelf<TabPage>(sp2Control);

                                        if (tvFindParentTabPage != null)
                                        {
                                            if (!string.IsNullOrEmpty(sp2.Title))
                                                tvFindParentTabPage.Text =
                                                    DataContext.Current.GetTranslation(
                                                        sp2.Title);
                                            else
                                                tvFindParentTabPage.Text = "no title";

                                            // Only indexes above zero are refreshed, so the tab
                                            // holding image 0 keeps its first icon.
                                            if (tvFindParentTabPage.ImageIndex > 0)
                                                imageList.Images[tvFindParentTabPage.ImageIndex] = sp2.GetIconSmall(owner, executionOptions);
                                        }
                                    }
                                }
                            };

                            if (spControl != null)
                            {
                                spControl.Dock = System.Windows.Forms.DockStyle.Fill;
                                tabPage.Controls.Add(spControl);
                            }

                            tabControl.Controls.Add(tabPage);

                            // Case-sensitive match on the panel's first key. Each later match
                            // overwrites the index, so the last matching tab wins.
                            if (string.Equals(sp.TableShortKeys[0], selectedReferenceTable))
                            {
                                selectedIndex = this.tabControl.TabPages.Count - 1;
                            }
                        }
                        else
                        {
                            throw new Exception(
                                "SearchPanel could not be instantiated.");
                        }

                        // IsDefault applies only while nothing is chosen yet, and a later
                        // reference-table match still overrides it. Skipped panels never reach
                        // this check.
                        if (dataSource.IsDefault && selectedIndex < 0)
                        {
                            selectedIndex = this.tabControl.TabPages.Count - 1;
                        }
                    }

                    tabControl.ResumeLayout(false);

                    // With tabs present and nothing chosen, the first tab is selected.
                    if (this.tabControl.TabPages.Count > 0)
                    {
                        if (selectedIndex < 0)
                        {
                            selectedIndex = 0;
                        }

                        // Selecting raises Selected while isInitializing is true, so the handler
                        // ignores it and the panel is activated explicitly below.
                        this.tabControl.SelectTab(selectedIndex);

                        if (tabControl.SelectedTab.Controls.Count > 0)
                        {
                            if (this.tabControl.SelectedTab.Controls[0] is IDocument)
                            {
                                IDocument document = (IDocument)this.tabControl.SelectedTab.Controls[0];
                                document.Activate();
                            }
                        }
                    }

                    // Cleared only after a complete rebuild; an exception earlier leaves it set.
                    datasourceChanged = false;
                }

                // Only tab texts are retranslated here; icons and panels stay as they are.
                if (languageChanged)
                {
                    foreach (Control control in tabControl.Controls)
                    {
                        var tabPage = control as TabPage;

                        if (tabPage != null)
                        {
                            foreach (Control childControl in tabPage.Controls)
                            {
                                var sp = childControl as ISearchPanelBase;

                                if (sp != null)
                                {
                                    if (!string.IsNullOrEmpty(sp.Title))
                                        tabPage.Text =
                                            DataContext.Current.GetTranslation(
                                                sp.Title);
                                    else
                                        tabPage.Text = "no title";
                                }
                            }
                        }
                    }
                }

                // The tool strip is placed on the manager's default panel only when it has items
                // and is not there already; Deactivate takes it away.
                if (this.documentManager != null)
                {
                    if (this.documentManager.DefaultToolStripPanel != null)
                    {
                        if (!this.documentManager.DefaultToolStripPanel.Controls.Contains(toolStrip) &&
                            toolStrip != null)
                        {
                            if (this.toolStrip.Items.Count > 0)
                            {
                                this.documentManager.DefaultToolStripPanel.Controls.Add(this.toolStrip);
                            }
                        }
                    }
                }

                isActivated = true;

                UtilityBase.Current.RaiseAddInEvent(AddInEvents.AfterActivate,
                    Function, this, null);
            }
            catch (Exception exception)
            {
                UtilityBase.Current.HandleUnexpectedException(exception, false);
            }
            finally
            {
                // Reset even on failure so the tab handlers respond to user selections again.
                isInitializing = false;
            }
        }

        /// <summary>
        /// Deactivates the panel leaving focus when it is an IDocument; its return value is
        /// ignored.
        /// </summary>
        private void tabControl_Deselected(object sender, TabControlEventArgs e)
        {
            try
            {
                if (!isInitializing)
                {
                    if (e.TabPage != null)
                    {
                        if (e.TabPage.Controls.Count > 0)
                        {
                            if (e.TabPage.Controls[0] is IDocument)
                            {
                                IDocument id = (IDocument)e.TabPage.Controls[0];
                                bool z = id.Deactivate();
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                UtilityBase.Current.HandleUnexpectedException(exception, false);
            }
        }

        /// <summary>
        /// Activates the newly selected panel when it is an IDocument, outside of Activate's own
        /// rebuild.
        /// </summary>
        private void tabControl_Selected(object sender, TabControlEventArgs e)
        {
            try
            {
                if (!isInitializing)
                {
                    if (e.TabPage != null)
                    {
                        if (e.TabPage.Controls.Count > 0)
                        {
                            if (e.TabPage.Controls[0] is IDocument)
                            {
                                IDocument id = (IDocument)e.TabPage.Controls[0];
                                id.Activate();
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                UtilityBase.Current.HandleUnexpectedException(exception, false);
            }
        }

        /// <summary>
        /// Appends a non-default definition. It appears only on the next rebuild, which needs
        /// datasourceChanged, so SetDataSource has to follow.
        /// </summary>
        public void AddSearchPanel<T>(CheckTabShowEventHandler checkTabShow = null) where T : ISearchPanelBase
        {
            dataSources.Add(new SearchPanelDefinition(typeof(T), checkTabShow, false));
        }

        /// <summary>
        /// Builds a fresh instance of the derived type through its parameterless constructor. It
        /// has no data source or manager yet.
        /// </summary>
        internal SearchBase CreateNew()
        {
            return (SearchBase)Activator.CreateInstance(GetType());
        }

        /// <summary>
        /// Forwards the panel's arguments unchanged, with this control as sender.
        /// </summary>
        private void searchPanel_ItemSelected(object sender, SearchItemSelectedEventArgs e)
        {
            try
            {
                if (ItemSelected != null)
                {
                    ItemSelected(this, e);
                }
            }
            catch (Exception exception)
            {
                UtilityBase.Current.HandleUnexpectedException(exception, false);
            }
        }

        
        /// <summary>
        /// Removes the tool strip and marks the control inactive, and always returns true. The
        /// child panel and the StatusChange subscription are left as they are.
        /// </summary>
        public virtual bool Deactivate()
        {
            try
            {
                if (this.documentManager != null)
                {
                    if (this.documentManager.DefaultToolStripPanel != null && toolStrip!=null)
                    {
                        this.documentManager.DefaultToolStripPanel.Controls.Remove(this.toolStrip);
                    }
                }

                isActivated = false;
            }
            catch (Exception exception)
            {
                UtilityBase.Current.HandleUnexpectedException(exception, false);
            }

            return true;
        }

        /// <summary>
        /// Stores the manager. It must be called before the first Activate to choose the hosted
        /// layout.
        /// </summary>
        public virtual void Initialize(IDocumentManager documentManager)
        {
            try
            {
                this.documentManager = documentManager;
            }
            catch (Exception exception)
            {
                UtilityBase.Current.HandleUnexpectedException(exception, false);
            }
        }

        private IDocumentManager documentManager;

        protected IDocumentManager DocumentManager
        {
            get { return documentManager; }
        }

        public void RefreshContent(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => RefreshContent(); // the form that IDocumentManager calls

        /// <summary>
        /// Clearing datasourceChanged drops any pending rebuild. An active control re-runs Activate
        /// only to retitle after a language change, re-place the tool strip and raise
        /// AfterActivate.
        /// </summary>
        public void RefreshContent()
        {
            try
            {
                datasourceChanged = false;

                if (isActivated)
                {
                    Activate();
                }
            }
            catch (Exception exception)
            {
                UtilityBase.Current.HandleUnexpectedException(exception, false);
            }
        }

        #endregion

        /// <summary>
        /// Each panel property uses the manager's panel when a manager is set, otherwise the own
        /// container's, and null before the first Activate has built the container.
        /// </summary>
        public System.Windows.Forms.ToolStripPanel BottomToolStripPanel
        {
            get
            {
                if (documentManager != null)
                {
                    return documentManager.BottomToolStripPanel;
                }
                else
                {
                    if (toolStripContainer != null)
                    {
                        return toolStripContainer.BottomToolStripPanel;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Without a manager the default panel is the container's bottom panel, the same one that
        /// holds the status strip.
        /// </summary>
        public System.Windows.Forms.ToolStripPanel DefaultToolStripPanel
        {
            get
            {
                if (documentManager != null)
                {
                    return documentManager.DefaultToolStripPanel;
                }
                else
                {
                    if (toolStripContainer != null)
                    {
                        return toolStripContainer.BottomToolStripPanel;
                    }
                }

                return null;
            }
        }

        public System.Windows.Forms.ToolStripPanel LeftToolStripPanel
        {
            get
            {
                if (documentManager != null)
                {
                    return documentManager.LeftToolStripPanel;
                }
                else
                {
                    if (toolStripContainer != null)
                    {
                        return toolStripContainer.LeftToolStripPanel;
                    }
                }

                return null;
            }
        }

        public System.Windows.Forms.ToolStripPanel RightToolStripPanel
        {
            get
            {
                if (documentManager != null)
                {
                    return documentManager.RightToolStripPanel;
                }
                else
                {
                    if (toolStripContainer != null)
                    {
                        return toolStripContainer.RightToolStripPanel;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Unlike the panels, this needs no container check: with no manager it is the status strip
        /// built during the first Activate, or null before that.
        /// </summary>
        public System.Windows.Forms.StatusStrip StatusStrip
        {
            get
            {
                if (documentManager != null)
                {
                    return documentManager.StatusStrip;
                }
                else
                {
                    return statusStrip;
                }
            }
        }

        public System.Windows.Forms.ToolStripContentPanel ToolStripContentPanel
        {
            get
            {
                if (documentManager != null)
                {
                    return documentManager.ToolStripContentPanel;
                }
                else
                {
                    if (toolStripContainer != null)
                    {
                        return toolStripContainer.ContentPanel;
                    }
                }

                return null;
            }
        }

        public System.Windows.Forms.ToolStripPanel TopToolStripPanel
        {
            get
            {
                if (documentManager != null)
                {
                    return documentManager.TopToolStripPanel;
                }
                else
                {
                    if (toolStripContainer != null)
                    {
                        return toolStripContainer.TopToolStripPanel;
                    }
                }

                return null;
            }
        }

        #region IDocumentManager Members

        /// <summary>
        /// Converts the QueryObject to a FilterObject; Activate converts it back for each panel.
        /// </summary>
        void ISearchBase.SetDataSource(QueryObject customFilter, string selectedReferenceTable, string selectedReferenceNaturalKey, string[] allowedTableReferences, Dictionary<string, object> arguments)
            => SetDataSource(OlderSearchFilters.ToFilterObject(customFilter), selectedReferenceTable, selectedReferenceNaturalKey, allowedTableReferences, arguments); // the contract's filter form

        public IEntityCollection SelectedRows => ((ISearchPanelBase)tabControl.SelectedTab.Controls[0]).SelectedRows; // as SelectedRow, of the selected panel

        /// <summary>
        /// Valid only when a tab is selected and its first control is an ISearchPanelBase;
        /// otherwise the access or the cast throws.
        /// </summary>
        public IEntity SelectedRow
        {
            get
            {
                return ((ISearchPanelBase)tabControl.SelectedTab.Controls[0]).SelectedRow;
            }
        }

        #endregion
    }
}
