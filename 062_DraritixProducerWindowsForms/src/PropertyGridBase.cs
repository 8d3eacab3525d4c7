/*
 * Shows one entity, or a clone standing for a compared set, in a Windows Forms PropertyGrid with a
 * toolbar of reports, audit, refresh, compare and help items. SetDataSource, SetDataSourceObject
 * and CompareEntities only store the source and raise flags; Activate rebuilds the grid and
 * toolbar when the control is first shown or the source has changed, then docks the toolbar in the
 * document manager's panel, and Deactivate takes it out again. Initialize has to supply the
 * document manager before Activate runs. Timed refresh chains two background workers: the wait
 * worker sleeps one second per run and is restarted until the startApplyAfter deadline passes,
 * then the apply worker marshals RefreshContent onto the UI thread, and its completion starts a
 * new wait while the interval is positive. The propertyDifference and multiSelect fields are
 * static, so every instance with the same type arguments shares them.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;
using System.Linq;
using System.Diagnostics;

using Draritix.Windows.Forms;

using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
    public abstract partial class PropertyGridBase<C, E, F, EF, R>
        : AdvancedControl
        , IDocument
        , IPropertyGridBase
        where C : EntityCollectionBase<E>
        where E : EntityBase
        where F : FactoryBase<E, C, EF, R>, new()
        where EF : EntityFieldCollection
        where R : RelationCollection
    {
        #region Fields
        
        /// <summary>
        /// Stays true until the first full rebuild in Activate, which is the only pass that creates
        /// the refresh workers and calls InitializeDocument.
        /// </summary>
        private bool shouldInitialize = true;
        /// <summary>
        /// Set by SetDataSource, SetDataSourceObject, CompareEntities and RefreshContent; it forces
        /// Activate to rebuild the grid and toolbar, and the rebuild clears it only when every step
        /// before the end has succeeded.
        /// </summary>
        private bool datasourceChanged = false;
        /// <summary>
        /// Activate refuses to build, through the shared exception handler, until one of the
        /// data-source setters has set this.
        /// </summary>
        private bool datasourceSet = false;
        /// <summary>
        /// Set at the end of Activate and cleared by Deactivate; the setters rebuild at once only
        /// while it is true, otherwise the rebuild waits for the host's next Activate call.
        /// </summary>
        private bool isActivated = false;

        private ToolStrip toolStrip;
        private PropertyGrid propertyGrid;
        private ToolStripSplitButton refreshToolStripButton;

        /// <summary>
        /// The displayed entity; it is either set directly or fetched lazily from dataItem by Item,
        /// and each setter clears the other source.
        /// </summary>
        private E entity;
        /// <summary>
        /// A non-entity source that Item converts into a filter and fetches from; while it is set,
        /// RefreshContent drops the cached entity so the next access fetches it again.
        /// </summary>
        private object dataItem;
        private string function;
        private ToolStripButtonCollection customToolStripButtons;
        private PropertyCategoryDefinitionCollection cellDefinitions;
        /// <summary>
        /// One flag per "Basic" cell definition, in enumeration order, true where the compared
        /// entities disagree; it stays null until CompareEntities runs.
        /// </summary>
        private static bool[] propertyDifference;
        private IDocumentManager documentManager;
        /// <summary>
        /// Static, so SetDataSource on any instance with these type arguments clears it and
        /// CompareEntities sets it for all of them.
        /// </summary>
        private static bool multiSelect;

        /// <summary>
        /// Set when translations are being replaced and consumed by the following LanguageChanged
        /// event, so a change the user cancels does not trigger a refresh.
        /// </summary>
        private bool languageChanged;
        /// <summary>
        /// Each run sleeps one second; its completion handler either applies the refresh or starts
        /// another run, which makes it a one-second countdown tick.
        /// </summary>
        private System.ComponentModel.BackgroundWorker waitForApplyBackgroundWorker;
        /// <summary>
        /// Runs RefreshContent on the UI thread; when it completes and the interval is positive, a
        /// new countdown starts.
        /// </summary>
        private System.ComponentModel.BackgroundWorker applyRefreshBackgroundWorker;

        #endregion Fields


        /// <summary>
        /// Supplies field metadata and fetching; Item, BaseTitle, MainRootNode and the non-generic
        /// interface member all go through it.
        /// </summary>
        public abstract F Factory
        {
            get;
        }

        #region Constructor and destructor

        /// <summary>
        /// Stores the definitions and privilege function, subscribes to data-context status changes
        /// and shows a placeholder label until the first rebuild in Activate clears the controls.
        /// </summary>
        public PropertyGridBase(PropertyCategoryDefinitionCollection cellDefinitions, string function)
        {
            this.cellDefinitions = cellDefinitions;
            this.function = function;

            // To refresh when the language is changed.
            DataContextProvider.Current.StatusChange += new StatusChangeEventHandler(language_StatusChange);

            // Filled by subclasses, usually in InitializeDocument; its items are appended after
            // the title on every toolbar rebuild.
            customToolStripButtons = new ToolStripButtonCollection();

            // TEMPORARY ANNOUNCEMENT UNTIL CONTENTS IS LOADED, BECAUSE PropertyGrid IS VERY SLOW IN LOADING!
            Label labelTemp = new Label();
            // Docked to fill the control and centred; it goes away when Activate calls
            // Controls.Clear.
            labelTemp.Dock = DockStyle.Fill;
            labelTemp.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            labelTemp.Text = Draritix.Producer.Data.DataContext.Current.Translations.loading_contents_of_form;

            Controls.Add(labelTemp);
        }

        public event PropertyValueChangedEventHandler PropertyValueChanged;

        public event EventHandler DataSourceChanged;

        /// <summary>
        /// Listeners get one last DataSourceChanged before the subscriber list is cleared;
        /// unsubscribing with a new delegate works because delegate equality compares target and
        /// method, and it stops the provider's invocation list from holding on to this control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                OnDataSourceChanged();
                DataSourceChanged = null;
                DataContextProvider.Current.StatusChange -= new StatusChangeEventHandler(language_StatusChange);
            }

            base.Dispose(disposing);
        }

        #endregion Constructor and destructor


        #region Properties

        public string Function
        {
            get
            {
                return function;
            }
        }

        public PropertyCategoryDefinitionCollection CellDefinitions
        {
            get
            {
                return cellDefinitions;
            }
        }

        public PropertyGrid PropertyGrid
        {
            get
            {
                return propertyGrid;
            }
        }

        /// <summary>
        /// Returns the shared static array, so every instance sees the result of the latest
        /// CompareEntities call on any of them.
        /// </summary>
        public bool[] PropertyDifference
        {
            get
            {
                return propertyDifference;
            }
        }

        /// <summary>
        /// Backed by a static field, so a value set through one instance is seen by all instances
        /// with the same type arguments.
        /// </summary>
        public bool MultiSelect
        {
            get
            {
                return multiSelect;
            }
            set
            {
                multiSelect = value;
            }
        }

        #endregion Properties


        #region Methods

        public Type GetEntityType()
        {
            return typeof(E);
        }

        /// <summary>
        /// KeyPreview lets the form see key presses before the focused child, so Form_KeyDown can
        /// take over Tab while focus is inside this control; calling this twice attaches the
        /// handler twice.
        /// </summary>
        public void SetParentForm(Form form)
        {
            if (form == null)
            {
                throw new Exception("Unable to set parent form because no form is specified.");
            }

            form.KeyPreview = true;
            form.KeyDown += new KeyEventHandler(Form_KeyDown);            
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            return base.ProcessDialogKey(keyData);
        }

        /// <summary>
        /// Moves the selection to the next visible property within the selected item's category,
        /// using the flattened display order from FindItems; on the last item Tab is swallowed and
        /// the selection stays where it is.
        /// </summary>
        void Form_KeyDown(object sender, KeyEventArgs e)
        {
            if (!ContainsFocus)
            {
                return;
            }

            // Any other key passes through unhandled.
            if (e.KeyCode != Keys.Tab)
            {
                return;
            }

            // Marked handled before anything else, so Tab does not move focus out of the grid even
            // when nothing is selected.
            e.Handled = true;
            e.SuppressKeyPress = true;

            GridItem selectedGridItem = propertyGrid.SelectedGridItem;

            if (selectedGridItem == null)
            {
                return;
            }

            GridItem parentGridItem = selectedGridItem;
            // Climbs to the enclosing category, or to the root when the grid is sorted
            // alphabetically and has no categories (propertyGrid_PropertySortChanged switches only
            // NoSort back to Categorized).
            while (parentGridItem.GridItemType != GridItemType.Category && parentGridItem.Parent != null)
            {
                parentGridItem = parentGridItem.Parent;
            }

            // Example: a category holds A, B (expanded, with child B1) and C; the list becomes [A,
            // B, B1, C], and with B selected index 1 moves to B1, while with C selected the next
            // index 4 equals the count and nothing moves.
            List<GridItem> gridItems = new List<GridItem>();
            FindItems(parentGridItem, gridItems);

            // When a category row is selected, the climb stops on the category itself, so IndexOf
            // returns -1 and index 0 selects its first property.
            int currentItemIndex = gridItems.IndexOf(selectedGridItem);
            int desiredItemIndex = currentItemIndex + 1;
            if (desiredItemIndex >= gridItems.Count)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
            else
            {
                GridItem desiredGridItem = gridItems[desiredItemIndex];
                desiredGridItem.Select();
            }
        }

        /// <summary>
        /// Flattens items depth-first in display order: root and category rows add only their
        /// children, property rows add themselves and then their children only while expanded, and
        /// array-value rows add nothing.
        /// </summary>
        private void FindItems(GridItem item, List<GridItem> gridItems)
        {
            switch (item.GridItemType)
            {
                case GridItemType.Category:
                case GridItemType.Root:

                    foreach (GridItem gridItem in item.GridItems)
                    {
                        FindItems(gridItem, gridItems);
                    }

                    break;

                case GridItemType.Property:
                    {
                        gridItems.Add(item);

                        if (item.Expanded)
                        {
                            foreach (GridItem gridItem in item.GridItems)
                            {
                                FindItems(gridItem, gridItems);
                            }
                        }
                    }


                    break;

                case GridItemType.ArrayValue:

                    break;
            }
        }

        /// <summary>
        /// A second Tab path on the grid's own KeyPress: the Tab character, value 9, casts to
        /// Keys.Tab. It selects the next sibling, or, past the last sibling under a non-root
        /// parent, the first child of the parent's next sibling, or that sibling itself when it has
        /// no children. Any exception, such as from a missing selection, goes to the shared
        /// handler.
        /// </summary>
        void propertyGrid_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                Keys key = (Keys)e.KeyChar;
                if (key == Keys.Tab)
                {
                    PropertyGrid propertyGrid = (PropertyGrid)sender;
                    GridItem selectedGridItem = propertyGrid.SelectedGridItem;
                    GridItem parentGridItem = selectedGridItem.Parent;
                    int gridItemIndex = 0;
                    while (gridItemIndex < parentGridItem.GridItems.Count)
                    {
                        if (parentGridItem.GridItems[gridItemIndex] == selectedGridItem)
                        {
                            break;
                        }
                        gridItemIndex++;
                    }
                    // Pre-increment makes gridItemIndex equal nextItemIndex, so the Select below
                    // addresses the next sibling.
                    int nextItemIndex = ++gridItemIndex;
                    if (nextItemIndex < parentGridItem.GridItems.Count)
                    {
                        parentGridItem.GridItems[gridItemIndex].Select();
                    }
                    else
                    {
                        // At the end of a root's children there is nowhere further to go, so the
                        // selection stays.
                        if (parentGridItem.GridItemType != GridItemType.Root)
                        {
                            GridItem grandParentGridItem = parentGridItem.Parent;
                            gridItemIndex = 0;

                            while (gridItemIndex < grandParentGridItem.GridItems.Count)
                            {
                                if (grandParentGridItem.GridItems[gridItemIndex] == parentGridItem)
                                {
                                    break;
                                }
                                gridItemIndex++;
                            }

                            int nextGridItemIndex = ++gridItemIndex;
                            if (nextGridItemIndex < grandParentGridItem.GridItems.Count)
                            {
                                if (grandParentGridItem.GridItems[nextGridItemIndex].GridItems.Count > 0)
                                {
                                    grandParentGridItem.GridItems[nextGridItemIndex].GridItems[0].Select();
                                }
                                else
                                {
                                    grandParentGridItem.GridItems[nextGridItemIndex].Select();
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                UtilityBase.Current.HandleUnexpectedException(exc, false, null, false, null);
            }
        }

        /// <summary>
        /// Used as the filter's SelectFields when Item fetches from dataItem; subclasses can
        /// override it to fetch a different field set.
        /// </summary>
        public virtual List<EntityField> GetDefaultFields()
        {
            return cellDefinitions.GetFields();
        }

        #region SetDataSource methods

        /// <summary>
        /// With this method you can set the datasource for the control.
        /// </summary>
        /// <param name="entity"></param>
        public void SetDataSource(IEntity entity)
        {
            // The cast sits outside any try block, so an entity that is not an E throws
            // InvalidCastException to the caller.
            SetDataSource((E)entity);
        }

        /// <summary>
        /// With this method you can set the E entity as datasource for the control.
        /// </summary>
        /// <param name="entity"></param>
        public void SetDataSource(E entity)
        {
            // Clears the shared multi-select state, stores the entity and drops dataItem so Item
            // returns this entity instead of fetching; the grid rebuilds at once only while the
            // control is activated.
            MultiSelect = false;

            try
            {
                this.entity = entity;

                dataItem = null;
                datasourceChanged = true;
                datasourceSet = true;

                if (isActivated)
                {
                    Activate();
                }
            }
            catch (Exception exc)
            {
                UtilityBase.Current.HandleUnexpectedException(exc, false, null, false, null);
            }
        }

        /// <summary>
        /// The reverse of SetDataSource: the entity is cleared so the next Item access converts
        /// dataItem into a filter and fetches it.
        /// </summary>
        protected void SetDataSourceObject(Object dataItem)
        {
            MultiSelect = false;

            try
            {
                entity = default(E);
                this.dataItem = dataItem;

                datasourceChanged = true;
                datasourceSet = true;

                if (isActivated)
                {
                    Activate();
                }
            }
            catch (Exception exc)
            {
                UtilityBase.Current.HandleUnexpectedException(exc, false, null, false, null);
            }
        }

        /// <summary>
        /// Builds a copy of a definition that keeps its name, options, position, format and content
        /// getter and most field metadata, but passes null for the entity name, several other field
        /// arguments and the final definition argument.
        /// </summary>
        PropertyFieldDefinition ConvertToStringDefinition(PropertyFieldDefinition old)
        {
            PropertyFieldDefinition property = new PropertyFieldDefinition(
                 new EntityField(
                              old.EntityField.FieldId,
                              old.EntityField.FieldName,
                              old.EntityField.FieldType,
                              null, // Otherwise it starts using that intherhited entityname everywhere.
                              old.EntityField.MaxLength,
                              old.EntityField.FetchByDefault,
                              null,
                              null,
                              null,
                              null,
                              null,
                              old.EntityField.LabelSingular,
                              old.EntityField.LabelPlural,
                              old.EntityField.LabelSingularPrefix,
                              old.EntityField.LabelPluralPrefix,
                              old.EntityField.Nullable,
                              old.EntityField.DerivedValue,
                              old.EntityField.InfluencesInsert,
                              old.EntityField.UserChangeable,
                              old.EntityField.LabelHeading,
                              old.EntityField.DisplayOrder,
                              old.EntityField.DisplayLengthAverage,
                              old.EntityField.DisplayLengthSD,
                              old.EntityField.DisplayInFilter,
                              old.EntityField.DisplayInLOV,
                              old.EntityField.DisplayInRecord,
                              old.EntityField.DisplayInResults),
                old.Name,
                old.Options,
                old.Position,                 
                old.Format,
                old.GetContent,
                null);

             return property;
        }

        #endregion SetDataSource methods


        #region IPropertyGridBase Members

        /// <summary>
        /// Explicit members expose the generic Factory and Item through the non-generic
        /// IPropertyGridBase interface.
        /// </summary>
        IFactory IPropertyGridBase.Factory
        {
            get
            {
                return Factory;
            }
        }

        IEntity IPropertyGridBase.Item
        {
            get
            {
                return Item;
            }
        }

        public object DataItem
        {
            get
            {
                return dataItem;
            }
        }

        /// <summary>
        /// Lazily fetches and caches the entity when only a data item is set. The base
        /// ConvertDataItemToEntity returns null, so subclasses that use SetDataSourceObject have to
        /// override it, or assigning SelectFields throws; if the fetch yields null, the next access
        /// tries again.
        /// </summary>
        public E Item
        {
            get
            {
                if (entity == null)
                {
                    // No real entity set, maybe retrievable from the data item?
                    if (dataItem != null)
                    {
                        FilterObject filter = ConvertDataItemToEntity(dataItem);
                        filter.SelectFields = GetDefaultFields();
                        entity = Factory.FetchSingle(filter);
                    }
                }

                return entity;
            }
        }

        public GridItem SelectedGridItem
        {
            get
            {
                return propertyGrid.SelectedGridItem;
            }
            set
            {
                propertyGrid.SelectedGridItem = value;
            }
        }

        /// <summary>
        /// Hook for turning a data item into a single-entity filter; Item is its only caller here.
        /// </summary>
        protected virtual FilterObject ConvertDataItemToEntity(object dataItem)
        {
            return null;
        }

        #endregion IPropertyGridBase Members


        public ToolStripButtonCollection CustomToolStripButtons
        {
            get
            {
                return customToolStripButtons;
            }
        }

        /// <summary>
        /// Runs once, during the first rebuild in Activate, after the grid's SelectedObject is set
        /// and the workers exist but before the toolbar is built, so buttons added to
        /// CustomToolStripButtons here appear in the first toolbar.
        /// </summary>
        protected virtual void InitializeDocument()
        {
        }


        /// <summary>
        /// Two-step handling: SetTranslationsCalled only arms the flag, and a later LanguageChanged
        /// refreshes once and disarms it. Invoke runs RefreshContent on the UI thread and blocks
        /// the raising thread until it finishes. This handler returns false on every path.
        /// </summary>
        bool language_StatusChange(object sender, StatusChangeEventArgs e)
        {
            MethodInvoker refreshContent = null;
            switch (e.EventType)
            {
                case EventType.SetTranslationsCalled:
                    // Wait till changed, user could press cancel.
                    languageChanged = true;
                    break;
                
                case EventType.LanguageChanged:
                    if (languageChanged)
                    {
                        if (refreshContent == null)
                        {
                            refreshContent = delegate()
                            {
                                RefreshContent();
                            };
                        }

                        this.Invoke(refreshContent);
                        languageChanged = false;
                    }
                    break;
                
                default:
                    // just interested in language change events
                    break;
            }

            return false;
        }

        /// <summary>
        /// Reads the grid's Controls through reflection and, for the first child whose type name
        /// equals the given string, sets the non-public dropDown field of its base type and its
        /// DropDownHeight property to lines; any failure, such as a missing member, goes to the
        /// shared handler.
        /// </summary>
        private void ResizeDescriptionArea(PropertyGrid grid, int lines)
        {
            try
            {
                PropertyInfo pi = grid.GetType().GetProperty("Controls");

                Control.ControlCollection enumerateControl = (Control.ControlCollection)pi.GetValue(grid, null);

                foreach (object o in enumerateControl)
                {
                    Type t = o.GetType();
                    if (String.Equals("System.Windows.Forms.ToolStrip", t.Name))
                    {
                        // internal bool dropDown;
                        FieldInfo fi = t.BaseType.GetField("dropDown", BindingFlags.Instance | BindingFlags.NonPublic);
                        fi.SetValue(o, true);

                        // internal int DropDownHeight {get, set}
                        pi = t.GetProperty("DropDownHeight");
                        pi.SetValue(o, lines, null);

                        break;
                    }
                }
            }
            catch (Exception exc)
            {
                UtilityBase.Current.HandleUnexpectedException(exc, false, null, false, null);
            }
        }

        #region IDocument Members

        /// <summary>
        /// Checks privileges, rebuilds the grid and toolbar when needed, docks the toolbar and
        /// hooks the help label. A missing data source, or a missing document manager because
        /// Initialize was not called, ends in the shared exception handler.
        /// </summary>
        public virtual void Activate()
        {
            try
            {
                bool allowEdit;
                bool allowView = UtilityBase.Current.IsUserPrivileged(function, out allowEdit);

                // Reading Item here can trigger the lazy fetch from dataItem, so a data item that
                // resolves to nothing counts as no data source.
                if (!datasourceSet || Item == null)
                {
                    throw new Exception(string.Format(Producer.Data.DataContext.Current.Translations.fenladex_datasource_not_set_on_propertygridbase, this.GetType().ToString()));
                }

                // The grid and toolbar are rebuilt only on the first activation or after a source
                // change; otherwise reactivation just re-docks the existing toolbar.
                if (shouldInitialize || datasourceChanged)
                {
                    // Layout creation must happen in the initialized form.
                    Controls.Clear();
                    // The previous grid is disposed, so its event subscriptions and window handle
                    // go with it.
                    if (propertyGrid != null)
                    {
                        propertyGrid.Dispose();
                    }

                    propertyGrid = new PropertyGrid();

                    propertyGrid.Location = new Point(0, 0);
                    propertyGrid.Size = this.Size;
                    propertyGrid.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
                    propertyGrid.AutoScroll = true;
                    propertyGrid.PropertySort = PropertySort.Categorized;
                    propertyGrid.TabStop = false;
                    propertyGrid.KeyPress += new KeyPressEventHandler(propertyGrid_KeyPress);
                    propertyGrid.PropertySortChanged += new EventHandler(propertyGrid_PropertySortChanged);

                    // Value-change forwarding is wired only for users with edit rights; Deactivate
                    // unsubscribes under the same privilege check.
                    if (allowEdit)
                    {
                        propertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(propertyGrid_PropertyValueChanged);
                    }

                    Controls.Add(propertyGrid);
                    // The grid shows a PropertyGridBaseTypeDescriptor built over this control, not
                    // the entity object itself.
                    propertyGrid.SelectedObject = new PropertyGridBaseTypeDescriptor<C, E, F, EF, R>(this);

                    // The workers are created once and reused, because RefreshInterval and the
                    // completion handlers refer to these same instances.
                    if (shouldInitialize)
                    {
                        applyRefreshBackgroundWorker = new System.ComponentModel.BackgroundWorker();
                        applyRefreshBackgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.applyRefreshBackgroundWorker_DoWork);
                        applyRefreshBackgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.applyRefreshBackgroundWorker_RunWorkerCompleted);

                        waitForApplyBackgroundWorker = new System.ComponentModel.BackgroundWorker();
                        waitForApplyBackgroundWorker.WorkerSupportsCancellation = true;
                        waitForApplyBackgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.waitForApplyBackgroundWorker_DoWork);
                        waitForApplyBackgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.waitForApplyBackgroundWorker_RunWorkerCompleted);

                        InitializeDocument();
                    }

                    // On a rebuild that already had a toolbar, every non-StatusStrip control is
                    // taken out of the shared panel; they are collected first because removing
                    // inside the foreach would change the collection being enumerated.
                    if (documentManager != null)
                    {
                        if (documentManager.DefaultToolStripPanel != null && toolStrip != null)
                        {
                            List<Control> controls = new List<Control>();
                            foreach (Control control in documentManager.DefaultToolStripPanel.Controls)
                            {
                                if (control as StatusStrip == null)
                                {
                                    controls.Add(control);
                                }
                            }

                            foreach (Control control in controls)
                            {
                                documentManager.DefaultToolStripPanel.Controls.Remove(control);
                            }
                        }
                    }

                    // Adding a ToolStripItem to the new strip removes it from its previous owner's
                    // Items, so the custom buttons move over and are not disposed with the old
                    // strip.
                    ToolStrip oldToolStrip = toolStrip;
                    toolStrip = new ToolStrip();
                    toolStrip.Stretch = true;

                    // Titel
                    toolStrip.Items.Add(new ToolStripLabel(BaseTitle));

                    // Custom buttons
                    foreach (ToolStripItem item in CustomToolStripButtons)
                    {
                        toolStrip.Items.Add(item);
                    }

                    if (oldToolStrip != null)
                    {
                        oldToolStrip.Dispose();
                    }

                    // Reports and menu system.
                    if (!string.IsNullOrEmpty(function))
                    {
                        Tree<string, ReportingMenuItem> tree = UtilityBase.Current.GetMenusByFunction(
                            function);

                        if (tree != null)
                        {
                            if (tree.Count > 0)
                            {
                                UtilityBase.Current.AddSeperatorIfNeeded(toolStrip);

                                ToolStripDropDownButton reportButtonMenu =
                                    new ToolStripDropDownButton(Producer.Data.DataContext.Current.Translations.fenladex_reports, global::Draritix.Producer.Windows.Forms.Properties.Resources.report_16);

                                toolStrip.Items.Add(reportButtonMenu);
                                CreateReportMenu(tree, reportButtonMenu, null);
                            }
                        }
                    }

                    // Audit info
                    if (UtilityBase.Current.IsUserPrivileged("AU"))
                    {
                        ToolStripButton auditButton = new ToolStripButton(Producer.Data.DataContext.Current.Translations.fenladex_audit, global::Draritix.Producer.Windows.Forms.Properties.Resources.agent);
                        auditButton.Click += delegate
                        {
                            AuditForm aF = new AuditForm();
                            aF.SetDataSource(Item, Factory, function, allowView, allowEdit, false, false, false);
                            aF.Show();
                        };
                        UtilityBase.Current.AddSeperatorIfNeeded(toolStrip);
                        toolStrip.Items.Add(auditButton);
                    }

                    // Refresh
                    bool refreshAllowed = UtilityBase.Current.IsUserPrivileged("RF");

                    refreshToolStripButton = new ToolStripSplitButton(Producer.Data.DataContext.Current.Translations.fenladex_refresh_button, global::Draritix.Producer.Windows.Forms.Properties.Resources.Refresh);
                    // Clicking the main part of the split button sets the interval to 0, which is
                    // a single immediate refresh.
                    refreshToolStripButton.Click += new EventHandler(delegate(object sender, EventArgs e)
                        {
                            RefreshInterval = 0;
                        });
                    
                    // Each entry's Tag holds its interval in seconds (0, 10, 30, 60, 300); the
                    // menu-item click and SwitchRefreshSelection read it back.
                    CreateRefreshMenuItem(0);
                    CreateRefreshMenuItem(10);
                    CreateRefreshMenuItem(30);
                    CreateRefreshMenuItem(60);
                    CreateRefreshMenuItem(5 * 60);

                    // Must run after the drop-down entries exist so the current interval is marked
                    // with the green image.
                    SwitchRefreshSelection();

                    UtilityBase.Current.AddSeperatorIfNeeded(toolStrip);
                    toolStrip.Items.Add(refreshToolStripButton);

                    // Compare properties.
                    UtilityBase.Current.AddSeperatorIfNeeded(toolStrip);

                    ToolStripButton compareToolStripButton = new ToolStripButton(Producer.Data.DataContext.Current.Translations.fenladex_compare);
                    compareToolStripButton.Click += new EventHandler(compareToolStripButton_Click);
                    toolStrip.Items.Add(compareToolStripButton);
   
                    // Help
                    UtilityBase.Current.CreateHelpToolstripButton(this.ParentForm, toolStrip, HelpTopic);

                    // Reached only when every step above succeeded; after an exception the next
                    // Activate tries the rebuild again.
                    shouldInitialize = false;
                    datasourceChanged = false;
                }

                // The toolbar is docked only if it is not already in the panel, has items and the
                // grid is visible.
                if (documentManager.DefaultToolStripPanel != null)
                {
                    if (!documentManager.DefaultToolStripPanel.Controls.Contains(toolStrip))
                    {
                        if (toolStrip != null)
                        {
                            if (toolStrip.Items.Count > 0)
                            {
                                if (propertyGrid.Visible)
                                {
                                    documentManager.DefaultToolStripPanel.Controls.Add(toolStrip);
                                }
                            }
                        }
                    }
                }
                
                isActivated = true;

                // Adapt once layout actually knows the value to display for keyboard shortcut hints.
                Label x = propertyGrid.Controls["PropertyGridView"].Controls["helpPanel"] as Label;
                // If the named child controls are not found, x is null and the exception goes to
                // the handler after isActivated has already been set.
                x.TextChanged += new EventHandler(helpDisplayName_TextChanged);
            }
            catch (Exception exc)
            {
                UtilityBase.Current.HandleUnexpectedException(exc, false, null, false, null);
            }
        }

        /// <summary>
        /// For the first item among its siblings, replaces the help text with the entity field's
        /// Documentation looked up by the property descriptor's name; the inequality check matters
        /// because setting Text raises TextChanged again, and without it the handler would call
        /// itself repeatedly.
        /// </summary>
        void helpDisplayName_TextChanged(object sender, EventArgs e)
        {
            Label helpDisplayName = (Label)sender;

            if (propertyGrid.SelectedGridItem == propertyGrid.SelectedGridItem.Parent.GridItems[0])
            {
                if (propertyGrid.SelectedGridItem.PropertyDescriptor != null)
                {
                    if (helpDisplayName.Text != Item.Factory.EntityFields[propertyGrid.SelectedGridItem.PropertyDescriptor.Name].Documentation)
                    {
                        ((Label)propertyGrid.Controls["PropertyGridView"].Controls["helpPanel"]).Text =
                            Item.Factory.EntityFields[propertyGrid.SelectedGridItem.PropertyDescriptor.Name].Documentation;
                    }
                }
            }
        }
        
        /// <summary>
        /// Labels come from the seconds value: 10 and 30 read as seconds, 60 and 300 as minutes
        /// after dividing by 60 (1 and 5), and any other value, including 0, reads as refresh once.
        /// </summary>
        void CreateRefreshMenuItem(int refreshInterval)
        {
            ToolStripMenuItem refreshMenuOption = null;

            switch (refreshInterval)
            {
                case 10:
                case 30:
                    refreshMenuOption = new ToolStripMenuItem(string.Format(Producer.Data.DataContext.Current.Translations.fenladex_every_x_seconds, refreshInterval.ToString()));
                    break;
                
                case 60:
                case 5 * 60:
                    refreshMenuOption = new ToolStripMenuItem(string.Format(Producer.Data.DataContext.Current.Translations.fenladex_every_x_minutes, (refreshInterval / 60).ToString()));
                    break;
                
                default:
                    refreshMenuOption = new ToolStripMenuItem(Producer.Data.DataContext.Current.Translations.fenladex_refresh_once);
                    break;
            }

            refreshMenuOption.Tag = refreshInterval;
            refreshMenuOption.Click += new EventHandler(delegate(object sender, EventArgs e)
                {
                    // The Tag is unboxed as int, so it must hold the boxed int set above.
                    RefreshInterval = (int)((ToolStripMenuItem)sender).Tag;
                });

            refreshToolStripButton.DropDownItems.Add(refreshMenuOption);
        }

        /// <summary>
        /// Clones the first entity to stand for the set, then flags each "Basic" field whose value,
        /// compared with object.Equals, differs between the clone and any of the entities. Example:
        /// three entities with 5, 5, 7 flag the field, while 5, 5, 5 leave it false. An empty
        /// collection throws on index 0 into the handler, and the definitions are returned either
        /// way.
        /// </summary>
        public object CompareEntities(IEntityCollection comparedEntities)
        {
            try
            {
                IEntity entity = (IEntity)(((ICloneable)comparedEntities[0]).Clone());
                MultiSelect = true;

                int i = 0;
                // A new array is allocated on each call, sized to the current number of "Basic"
                // definitions, so index i lines up with enumeration order.
                propertyDifference = new bool[cellDefinitions["Basic"].Count];

                foreach (KeyValuePair<string, PropertyFieldDefinition> p in cellDefinitions["Basic"])
                {
                    object obj1 = entity.GetField(p.Value.EntityField);
                    foreach (IEntity cmpEntity in comparedEntities)
                    {
                        object obj2 = cmpEntity.GetField(p.Value.EntityField);

                        if (!object.Equals(obj1, obj2))
                        {
                            propertyDifference[i] = true;
                            break;
                        }
                    }

                    i++;
                }

                // The clone becomes the displayed entity, so edits in the grid go to the clone and
                // not to the compared entities.
                this.entity = (E)entity;

                datasourceChanged = true;
                datasourceSet = true;

                if (isActivated)
                {
                    Activate();
                }

            }
            catch (Exception exc)
            {
                UtilityBase.Current.HandleUnexpectedException(exc, false, null, false, null);
            }

            return cellDefinitions["Basic"];
        }

        /// <summary>
        /// Works from the static Studio selection; without it the user is only shown a message.
        /// </summary>
        void compareToolStripButton_Click(object sender, EventArgs e)
        {
            if (Studio.ComparedEntities == null)
            {
                DialogResult res = MessageBox.Show(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_select_multiple_objects_of_same_type);
                return;
            }

            UtilityBase.Current.ShowPropertyDifferences(Studio.ComparedEntities, Studio.CellDefinition);
        }

        /// <summary>
        /// Re-raises the grid's change with a pair of this control's Tag and the current Item as
        /// sender; Tag must be a TreeNode or null, or the cast throws.
        /// </summary>
        void propertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            if (PropertyValueChanged != null)
            {
                KeyValuePair<TreeNode, IEntity> pir = new KeyValuePair<TreeNode, IEntity>((TreeNode)this.Tag, (IEntity)this.Item);
                PropertyValueChanged(pir, e);
            }
        }

        /// <summary>
        /// Builds the report drop-down recursively. A node with a Value becomes a menu item and the
        /// parent for its children, while a node without one, such as the tree root, adds its
        /// children straight to the button. Children are ordered by Group and then SortingOrder,
        /// with a separator wherever the group changes: groups A, A, B get one separator before B.
        /// </summary>
        private void CreateReportMenu(Tree<string, ReportingMenuItem> reportMenuItem, ToolStripDropDownItem button, string previousGroup)
        {
            if (!string.IsNullOrEmpty(previousGroup))
            {
                if (previousGroup != reportMenuItem.Value.Group)
                {
                    ToolStripSeparator seperator = new ToolStripSeparator();
                    button.DropDownItems.Add(seperator);
                }
            }

            if (reportMenuItem.Value != null)
            {
                ToolStripDropDownItem menuItem = new ToolStripMenuItem(reportMenuItem.Value.Name);
                menuItem.ToolTipText = reportMenuItem.Value.Name;
                menuItem.Tag = reportMenuItem.Value;

                if (!string.IsNullOrEmpty(reportMenuItem.Value.IconUrl))
                {
                    menuItem.Image = UtilityBase.Current.GetImageFromUrl(reportMenuItem.Value.IconUrl, false, null);
                }

                button.DropDownItems.Add(menuItem);
                // Reassigning button makes the child reports nest under this item instead of under
                // its parent.
                button = menuItem;

                // Entries marked as menus only open submenus, so only leaf reports get a click
                // handler.
                if (!reportMenuItem.Value.IsMenu)
                {
                    menuItem.Click += new EventHandler(reportButton_Click);
                }
            }

            string prevGroup = null;
            foreach (Tree<string, ReportingMenuItem> rmi in reportMenuItem.Values.OrderBy(n => n.Value.Group).ThenBy(n => n.Value.SortingOrder))
            {
                CreateReportMenu(rmi, button, prevGroup);
                prevGroup = rmi.Value.Group;
            }
        }
        
        /// <summary>
        /// Categorized and alphabetical views are kept, and a switch to NoSort is turned back into
        /// Categorized.
        /// </summary>
        void propertyGrid_PropertySortChanged(object sender, EventArgs e)
        {
            if (sender as PropertyGrid != null)
            {
                PropertyGrid pg = (PropertyGrid)sender;
                if (pg.PropertySort == PropertySort.NoSort)
                {
                    pg.PropertySort = PropertySort.Categorized;
                }
            }
        }

        /// <summary>
        /// Opens the report for the current Item, which can trigger the lazy fetch from dataItem.
        /// </summary>
        void reportButton_Click(object sender, EventArgs e)
        {
            try
            {
                ToolStripMenuItem menuItem = sender as ToolStripMenuItem;

                if (menuItem != null)
                {
                    ReportingMenuItem report = menuItem.Tag as ReportingMenuItem;

                    if (report != null)
                    {
                        UtilityBase.Current.OpenReport(report, Item);
                    }
                }
            }
            catch (Exception exc)
            {
                UtilityBase.Current.HandleUnexpectedException(exc, false, null, false, null);
            }
        }

        /// <summary>
        /// Exceptions thrown by subscribers go to the shared handler, so Dispose and RefreshContent
        /// carry on after raising the event.
        /// </summary>
        void OnDataSourceChanged()
        {
            try
            {
                if (DataSourceChanged != null)
                {
                    DataSourceChanged(this, EventArgs.Empty);
                }
            }
            catch (Exception exc)
            {
                UtilityBase.Current.HandleUnexpectedException(exc, false, null, false, null);
            }
        }

        /// <summary>
        /// Takes the toolbar out of the shared panel and unsubscribes value-change forwarding under
        /// the same privilege check Activate used; it returns false on every path, and a grid that
        /// was never built ends in the handler.
        /// </summary>
        public virtual bool Deactivate()
        {
            try
            {
                if (documentManager != null)
                {
                    if (documentManager.DefaultToolStripPanel != null && toolStrip != null)
                    {
                        documentManager.DefaultToolStripPanel.Controls.Remove(toolStrip);
                    }
                }

                bool allowEdit;
                bool allowView = UtilityBase.Current.IsUserPrivileged(Function, out allowEdit);
                if (allowEdit)
                {
                    propertyGrid.PropertyValueChanged -= new PropertyValueChangedEventHandler(propertyGrid_PropertyValueChanged);
                }
                
                isActivated = false;
            }
            catch (Exception exc)
            {
                UtilityBase.Current.HandleUnexpectedException(exc, false, null, false, null);
            }

            return false;
        }
        
        /// <summary>
        /// Only stores the manager; Activate uses it without a null check, so this call has to come
        /// first.
        /// </summary>
        public virtual void Initialize(IDocumentManager documentManager)
        {
            try
            {
                this.documentManager = documentManager;
            }
            catch (Exception exc)
            {
                UtilityBase.Current.HandleUnexpectedException(exc, false, null, false, null);
            }
        }
        protected IDocumentManager DocumentManager
        {
            get
            {
                return documentManager;
            }
        }

        /// <summary>
        /// The toolbar's first label: the translated plural label of the factory's entity fields.
        /// </summary>
        public virtual string BaseTitle
        {
            get
            {
                return Producer.Data.DataContext.Current.GetTranslation(Factory.EntityFields.LabelPlural);
            }
        }

        public string GetFunction()
        {
            return Function;
        }
        
        /// <summary>
        /// Marks the source as changed, notifies listeners and, when the entity came from a data
        /// item, drops it so Item fetches it again; an entity set directly is reused as it is, and
        /// the grid rebuilds only while the control is activated.
        /// </summary>
        public void RefreshContent()
        {
            try
            {
                datasourceChanged = true;
                OnDataSourceChanged();

                if (dataItem != null)
                {
                    entity = default(E);
                }

                if (isActivated)
                {
                    Activate();
                }

            }
            catch (Exception exc)
            {
                UtilityBase.Current.HandleUnexpectedException(exc, false, null, false, null);
            }
        }
        #endregion IDocument Members

        /// <summary>
        /// Activator.CreateInstance needs a public parameterless constructor on the runtime type,
        /// which the base constructor's parameters leave to the subclass; without one it throws
        /// MissingMethodException.
        /// </summary>
        internal PropertyGridBase<C, E, F, EF, R> CreateNew()
        {
            return (PropertyGridBase<C, E, F, EF, R>)Activator.CreateInstance(GetType());
        }

        /// <summary>
        /// Provides the help file topic of the PropertyGridBase control or its public properties.
        /// </summary>
        public virtual string HelpTopic
        {
        	get
            {
                return null;
            }
        }

        private bool isRefreshing = false;

        /// <summary>
        /// True only while RefreshContent runs from a refresh request, either the one-off path in
        /// RefreshInterval or the apply worker's loop.
        /// </summary>
        public bool IsRefreshing
        {
            get
            {
                return isRefreshing;
            }
            protected set
            {
                isRefreshing = value;
            }
        }

        private int refreshInterval = 0;
        /// <summary>
        /// Gets or sets the refresh interval.
        /// </summary>
        /// <value>The refresh interval in seconds.</value>
        public int RefreshInterval
        {
            get
            {
                return refreshInterval;
            }
            // Example: choosing 30 while idle starts the wait worker with the deadline reset to
            // DateTime.MinValue, so after one second the refresh runs, and its completion sets a
            // 30-second deadline. Choosing a value while the wait is busy cancels it, and its
            // completion treats the cancel as due now. Negative values only change the highlight.
            set
            {
                // Cancel any pending refresh.
                refreshInterval = value;
                startApplyAfter = DateTime.MinValue;

                try
                {
                    SwitchRefreshSelection();

                    // Before the first rebuild in Activate the workers do not exist, and this line
                    // throws into the handler.
                    if (waitForApplyBackgroundWorker.IsBusy)
                    {
                        waitForApplyBackgroundWorker.CancelAsync();
                    }
                    else
                    {
                        if (refreshInterval > 0)
                        {
                            waitForApplyBackgroundWorker.RunWorkerAsync();
                        }
                        else
                        {
                            // An interval of 0 refreshes synchronously on the calling thread and
                            // restores the plain button text.
                            if (refreshInterval == 0)
                            {
                                IsRefreshing = true;

                                RefreshContent(); // Once

                                SetTextThreadSave(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_refresh_button);

                                IsRefreshing = false;
                            }
                        }
                    }
                }
                catch (Exception exc)
                {
                    UtilityBase.Current.HandleUnexpectedException(exc, false, null, false, null);
                }
            }
        }

        /// <summary>
        /// Every drop-down entry is cast to ToolStripMenuItem and its Tag unboxed as int, so only
        /// tagged menu items may be added to this button.
        /// </summary>
        private void SwitchRefreshSelection()
        {
            foreach (ToolStripMenuItem item in refreshToolStripButton.DropDownItems)
            {
                if ((int)item.Tag == RefreshInterval)
                {
                    item.Image = Draritix.Producer.Windows.Forms.Properties.Resources.green_16;
                }
                else
                {
                    item.Image = null;
                }
            }
        }

        /// <summary>
        /// Sets the deadline one interval from now and starts the countdown if the wait worker is
        /// idle and the handle exists; otherwise it only writes a trace line.
        /// </summary>
        public void WaitForApplyRefresh()
        {
            try
            {
                startApplyAfter = DateTime.Now.AddSeconds(refreshInterval);

                if (!waitForApplyBackgroundWorker.IsBusy && this.IsHandleCreated)
                {
                    waitForApplyBackgroundWorker.RunWorkerAsync();
                }
                else
                {
                    Trace.WriteLine(string.Format("{0} - {1}: Apply refresh {2} - Not created yet.", DateTime.Now.ToString("HH:mm:ss.ffffff"), this.Name, "waitForApply"));
                }
            }
            catch (Exception exc)
            {
                UtilityBase.Current.HandleUnexpectedException(exc, false, null, false, null);
            }
        }

        /// <summary>
        /// If the apply worker is busy or the handle is missing, it raises needsRefetch instead,
        /// which the running apply loop or ListBase_HandleCreated picks up.
        /// </summary>
        private void ApplyRefresh()
        {
            try
            {
                if (!applyRefreshBackgroundWorker.IsBusy && this.IsHandleCreated)
                {
                    applyRefreshBackgroundWorker.RunWorkerAsync();
                }
                else
                {
                    Trace.WriteLine(string.Format("{0} - {1}: Apply refresh {2} - Not created yet.", DateTime.Now.ToString("HH:mm:ss.ffffff"), this.Name, "applyRefresh"));
                    needsRefetch = true;
                }
            }
            catch (Exception exc)
            {
                UtilityBase.Current.HandleUnexpectedException(exc, false, null, false, null);
            }
        }

        /// <summary>
        /// Raised when a refresh could not run at once; while the apply loop is running, a raise
        /// from ApplyRefresh makes it run RefreshContent one more time.
        /// </summary>
        public bool needsRefetch = false;

        /// <summary>
        /// This restart is what makes the refresh periodic: each completed apply schedules the next
        /// deadline while the interval is positive.
        /// </summary>
        private void applyRefreshBackgroundWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            Trace.WriteLine(string.Format("{0} - {1}: Apply refresh {2} - Completed.", DateTime.Now.ToString("HH:mm:ss.ffffff"), this.Name, "applyRefresh"));

            if (refreshInterval > 0)
            {
                if (!waitForApplyBackgroundWorker.IsBusy)
                {
                    WaitForApplyRefresh();
                }
            }
        }

        /// <summary>
        /// Runs on a pool thread; Invoke runs the loop on the UI thread and blocks until it
        /// finishes. A control disposed in between makes Invoke throw ObjectDisposedException,
        /// which is ignored, and a missing handle only raises needsRefetch.
        /// </summary>
        private void applyRefreshBackgroundWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            MethodInvoker invoker = null;

            try
            {
                if (this.IsHandleCreated && !this.IsDisposed && !this.Disposing)
                {
                    if (invoker == null)
                    {
                        invoker = delegate()
                        {
                            do
                            {
                                needsRefetch = false;
                                IsRefreshing = true;
                                RefreshContent();
                                IsRefreshing = false;

                                if (needsRefetch)
                                {
                                    Trace.WriteLine(string.Format("{0} - {1}: Needs refetch", DateTime.Now.ToString("HH:mm:ss.ffffff"), this.Name));
                                }
                            }
                            while (needsRefetch);
                        };
                    }

                    this.Invoke(invoker);
                }
                else
                    needsRefetch = true;
            }
            catch (ObjectDisposedException)
            {
                // Ignore; closed anyway.
            }
            catch (Exception exc)
            {
                UtilityBase.Current.HandleUnexpectedException(exc, false, null, false, null);
            }
        }

        /// <summary>
        /// Runs the refresh that was deferred because the handle did not exist yet.
        /// </summary>
        private void ListBase_HandleCreated(object sender, EventArgs e)
        {
            if (needsRefetch)
            {
                ApplyRefresh();
            }
        }

        /// <summary>
        /// A cancelled countdown resets the deadline to DateTime.MinValue, so the comparison below
        /// treats it as due and applies the refresh at once.
        /// </summary>
        private void waitForApplyBackgroundWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            if (e.Cancelled)
            {
                startApplyAfter = DateTime.MinValue;
            }

            if (DateTime.Now >= startApplyAfter)
            {
                Trace.WriteLine(string.Format("{0} - {1}: Apply refresh {2} - Apply interval completed.", DateTime.Now.ToString("HH:mm:ss.ffffff"), this.Name, "waitForApply"));

                ApplyRefresh();

                if (refreshInterval == 0)
                {
                    SetTextThreadSave(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_refresh_button);
                }
            }
            else
            {
                if (!this.IsDisposed && !this.Disposing)
                {
                    Trace.WriteLine(string.Format("{0} - {1}: Apply refresh {2} - Rerun next time after {3} second(s).", DateTime.Now.ToString("HH:mm:ss.ffffff"), this.Name, "waitForApply", (startApplyAfter - DateTime.Now).TotalSeconds));
                    // The custom TimeSpan format ss shows only the seconds component: 25.4 s left
                    // shows 25, and 4 min 10 s left shows 10.
                    SetTextThreadSave(string.Format("{0} ({1:ss})", Draritix.Producer.Data.DataContext.Current.Translations.fenladex_refresh_button, (startApplyAfter - DateTime.Now)));

                    // The countdown restarts only while the interval is still positive, so
                    // switching to 0 or a negative value stops it here.
                    if (!waitForApplyBackgroundWorker.IsBusy && this.IsHandleCreated && refreshInterval > 0)
                    {
                        Trace.WriteLine(string.Format("{0} - {1}: Apply refresh {2} - Rerun next time cause not busy.", DateTime.Now.ToString("HH:mm:ss.ffffff"), this.Name, "waitForApply"));
                        waitForApplyBackgroundWorker.RunWorkerAsync(); // retry.
                    }
                    else
                    {
                        Trace.WriteLine(string.Format("{0} - {1}: Apply refresh {2} - Not retrying.", DateTime.Now.ToString("HH:mm:ss.ffffff"), this.Name, "waitForApply"));

                        if (refreshInterval == 0)
                        {
                            SetTextThreadSave(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_refresh_button);
                        }
                    }
                }
                else
                {
                    Trace.WriteLine(string.Format("{0} - {1}: Apply refresh {2} - Disposing.", DateTime.Now.ToString("HH:mm:ss.ffffff"), this.Name, "waitForApply"));
                }
            }
        }

        /// <summary>
        /// One tick of the countdown; since completion checks the deadline only after each
        /// one-second sleep, a refresh can trail its deadline by up to about a second.
        /// </summary>
        private void waitForApplyBackgroundWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            Trace.WriteLine(string.Format("{0} - {1}: Apply refresh {2} - Apply interval started.", DateTime.Now.ToString("HH:mm:ss.ffffff"), this.Name, "waitForApply"));
            System.Threading.Thread.Sleep(1000);
        }

        /// <summary>
        /// Calls from a worker thread re-enter through a synchronous Invoke, so the button text is
        /// written only on the UI thread.
        /// </summary>
        private void SetTextThreadSave(string text)
        {
            // InvokeRequired required compares the thread ID of the 
            // calling thread to the thread ID of the creating thread. 
            // If these threads are different, it returns true. 
            if (this.InvokeRequired)
            {
                MethodInvoker d = delegate
                {
                    SetTextThreadSave(text);
                };

                this.Invoke(d);
                return;
            }

            refreshToolStripButton.Text = text;
        }
        /// <summary>
        /// DateTime.MinValue means the refresh is due now; RefreshInterval and a cancelled
        /// countdown set it to that value.
        /// </summary>
        private DateTime startApplyAfter;
        #endregion Methods

        private IHierarchicalGridNode<C, E> mainRootNode;

        /// <summary>
        /// The root of this document's hierarchy of entities, below which InitializeDocument appends its nodes.
        /// </summary>
        protected IHierarchicalGridNode<C, E> MainRootNode
        {
            // Created on first access from the factory's entity fields and primary-key fields,
            // with the function passed as two of the arguments and through
            // MainDocumentComponentKind, then cached.
            get
            {
                if (mainRootNode == null)
                {
                    mainRootNode = new HierarchicalGridNode<C, E>(null, Factory.EntityFields, Factory.EntityFields.PkFields, function, function, MainDocumentComponentKind);
                }

                return mainRootNode;
            }
        }

        /// <summary>
        /// The kind of component of this document: the function it was created for.
        /// </summary>
        protected string MainDocumentComponentKind
        {
            get { return function; }
        }

        /// <summary>
        /// The repository's data context, whose translation keys name the nodes.
        /// </summary>
        protected Draritix.Producer.Data.DataContext DataContext
        {
            get { return Draritix.Producer.Data.DataContext.Current; }
        }
    }
}
