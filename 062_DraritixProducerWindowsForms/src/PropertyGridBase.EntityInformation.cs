/*
 * Shows one entity, or an entity fetched lazily from a data item, in a PropertyGrid with a toolbar
 * of privilege-gated actions. SetDataSource, SetDataSourceObject and CompareEntities store the
 * source and mark it dirty. Activate then rebuilds the grid, fed by a type descriptor built over
 * this control, and the toolbar; RefreshContent repeats that rebuild. Two BackgroundWorkers drive
 * automatic refresh: one runs a one-second tick that counts down to a deadline, the other marshals
 * the real refresh onto the UI thread. Initialize must supply a document manager before Activate,
 * and failures are tagged and passed to the application error handler instead of thrown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

using Draritix.Producer.Windows.Forms.Properties;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// A reusable base-class for any database table.
    /// </summary>
    /// <typeparam name="T0">Entity Collection Class Type</typeparam>
    /// <typeparam name="T1">Entity Class Type</typeparam>
    /// <typeparam name="T2">Factory Class Type</typeparam>
    /// <typeparam name="EF">Entity Field Collection Class Type</typeparam>
    /// <typeparam name="R">Relation Collection Class Type</typeparam>
    /// <typeparam name="EI">Entity Information Class Type</typeparam>
    public abstract partial class PropertyGridBase<T0, T1, T2, EF, R, EI> : AdvancedControl, IDocument, IPropertyGridBase, IGenericUIComponent, IEventHandlerHelper, IReadOnlyControlFromEntity<T1>
        where T0 : EntityCollectionBase<T1>, new()
        where T1 : EntityBase
        where T2 : FactoryBase<T1, T0, EF, R>, new()
        where EF : EntityFieldCollection
        where R : RelationCollection
        where EI : EntityInformation<T1>, new()
    {
        #region Instance fields

        /// <summary>
        /// True until the first complete rebuild in Activate. While it is true, Activate also
        /// creates both background workers and calls InitializeDocument, so those steps happen once
        /// per instance.
        /// </summary>
        private bool _designMode = true;
        /// <summary>
        /// Set by every data-source change and by RefreshContent. Activate rebuilds the grid and
        /// toolbar only when this flag or _designMode is true, and clears it after a full rebuild.
        /// </summary>
        private bool _needsRefresh;
        /// <summary>
        /// Becomes true once any source has been supplied and is never cleared in this class. While
        /// it is false, Activate stops with a validation error.
        /// </summary>
        private bool _dataSourceSet;
        /// <summary>
        /// True after a complete Activate pass and false after Deactivate. Setters, CompareEntities
        /// and RefreshContent call Activate at once only while it is true; otherwise the change
        /// waits for the next activation.
        /// </summary>
        private bool _initialized;

        /// <summary>
        /// Replaced by a fresh instance on each rebuild, and the previous one is disposed first. It
        /// is placed on the document manager's default tool strip panel, not inside this control.
        /// </summary>
        private ToolStrip toolStrip;
        /// <summary>
        /// Created by Activate, so it is null until the first rebuild. SelectedGridItem, the key
        /// handlers and the description-label hook all assume it exists.
        /// </summary>
        private PropertyGrid propertyGrid;
        /// <summary>
        /// Created only when the user holds the refresh privilege. Its drop-down entries carry
        /// their interval in seconds as Tag, and RefreshTimerStatusButtonImage casts that Tag back
        /// to int.
        /// </summary>
        private ToolStripSplitButton refreshToolStripMenu;

        /// <summary>
        /// Cached by the EntityInformation getter on first access.
        /// </summary>
        private EI _entityInformation;
        /// <summary>
        /// The displayed entity. When it is non-null it takes precedence over DataItem, and Item
        /// fetches from DataItem only while this field is null.
        /// </summary>
        private T1 internalEntity;

        /// <summary>
        /// Returned by FunctionCode and GetFunction and used as the key of most privilege checks in
        /// this control.
        /// </summary>
        private string _functionCode;

        private bool _preventAddToolbars;
        /// <summary>
        /// When true, Activate does not forward value changes and AddRowCommandsTo disables the
        /// edit entry.
        /// </summary>
        private bool _readOnly;

        /// <summary>
        /// Static, so every instance reads the same array. Each CompareEntities call replaces it
        /// with one flag per field of the DEFAULT category, indexed in enumeration order.
        /// </summary>
        private static bool[] propertyDifference;

        /// <summary>
        /// Set when the language changes and consumed at the next logon event, which then refreshes
        /// the content once on the UI thread.
        /// </summary>
        private bool _needsRetranslate;

        /// <summary>
        /// Each run sleeps one second, and its completion handler decides whether the deadline has
        /// passed or another tick is needed. It is created on the first rebuild only.
        /// </summary>
        private BackgroundWorker timerWorker;
        /// <summary>
        /// Performs the actual refresh by invoking RefreshContent on the UI thread. While an
        /// automatic interval is active, its completion restarts the countdown.
        /// </summary>
        private BackgroundWorker asyncRefreshWorker;

        /// <summary>
        /// Indicates whether the contents must be fetched again.
        /// </summary>
        public bool needsRefetch;

        /// <summary>
        /// Deadline for the next automatic refresh. DateTime.MinValue counts as already expired, so
        /// the next timer completion refreshes at once.
        /// </summary>
        private DateTime timerWaitingEndTimeUtc;
        /// <summary>
        /// Automatic refresh interval in seconds, exposed as RefreshInterval. 0 means refresh once
        /// with no repetition.
        /// </summary>
        private int automaticRefreshTimeoutInSeconds;

        #endregion

        #region Abstract members

        /// <summary>
        /// Creates the form to edit an item.
        /// </summary>
        protected abstract IDetailsEditBaseForm CreateEditForm(GlobalState owner, ExecutionOptions executionOptions);

        /// <summary>
        /// Creates the form to show a summary of items.
        /// </summary>
        protected abstract ISummaryBaseForm CreateSummaryForm(GlobalState owner, ExecutionOptions executionOptions);

        /// <summary>
        /// Returns the factory for the entity.
        /// </summary>
        public abstract T2 Factory { get; }

        #endregion

        #region EntityInformation

        /// <summary>
        /// Returns the description of the underlying entity with main aspects like:
        /// * Icons.
        /// * Names.
        /// * Urls.
        /// </summary>
        public EI EntityInformation
        {
            get
            {
                // EI only needs a parameterless constructor, so it is created on first access. Its
                // details function is passed to NameGuiAction once, at that point.
                if (_entityInformation == null)
                {
                    _entityInformation = new EI();
                    NameGuiAction(_entityInformation.DetailsFunction);
                }

                return _entityInformation;
            }
        }

        #endregion

        #region FunctionCode

        /// <summary>
        /// Registrated function code for this control. Is used as check with the 'view_*_results'
        /// privlege, where * is the function code. Furthermore, is used for serialization
        /// in case of MID/layout, e.g. in combination with the 'view_details' function.
        /// </summary>
        public string FunctionCode
        {
            get { return _functionCode; }
            protected set { _functionCode = value; }
        }

        /// <summary>
        /// Controls serialization of the FuntionCode property.
        /// </summary>
        /// <returns>false.</returns>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Framework")]
        public bool ShouldSerializeFunctionCode()
        {
            // Returning false keeps the Windows Forms designer from writing this property into
            // generated code. The other ShouldSerialize methods in this class follow the same
            // convention.
            return false;
        }

        #endregion

        #region PreventAddToolbars

        /// <summary>
        /// Indicates whether the tooltstrip backplane must be
        /// prevented from being added to the document or that
        /// this controls takes care off that itself.
        /// </summary>
        [DefaultValue(false)]
        public bool PreventAddToolbars
        {
            get { return _preventAddToolbars; }
            set { _preventAddToolbars = value; }
        }
        #endregion

        #region ReadOnly

        /// <summary>
        /// Readonly presentation of this property grid.
        /// </summary>
        [DefaultValue(false)]
        public bool ReadOnly
        {
            get { return _readOnly; }
            set { _readOnly = value; }
        }

        #endregion

        #region PropertyValueChanged event
        /// <summary>
        /// Adds or removes an event handler to be called when the value of some item in the grid has changed.
        /// </summary>
        public event PropertyValueChangedEventHandler PropertyValueChanged;

        #endregion

        #region DataSourceChanged event

        /// <summary>
        /// Occurs when the data source changes.
        /// </summary>
        public event EventHandler DataSourceChanged;

        #endregion

        #region TitleChanged event

        /// <summary>
        /// Occurs when the title changes.
        /// </summary>
        public event TitleChangedEventHandler TitleChanged;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructs the control with the specified properties cell-definitions
        /// and function code for right handling of privileges.
        /// </summary>
        /// <param name="cellDefinitions">Cell definitions.</param>
        /// <param name="functionCode">Function code.</param>
        public PropertyGridBase(PropertyCategoryDefinitionCollection cellDefinitions, string functionCode)
        {
            // Cell definitions are fixed at construction because the setter is private.
            // GetDefaultFields, CompareEntities and GetKeywords all read them.
            CellDefinitions = cellDefinitions; // Functions as default set of coloms since we overwrite the SetDataSource.
            FunctionCode = functionCode;

            #region Set Defalts for CustomToolStripButtons

            // Starts as an empty collection so Activate can enumerate it without a null check.
            // Items added later are put onto each rebuilt toolbar.
            CustomToolStripButtons = new ToolStripButtonCollection(null);

            #endregion
        }

        #endregion

        #region OnHandleCreated

        /// <summary>
        /// Based on the state of the control:
        /// - Refetches data if needed.
        ///
        /// Requires the handle of the container to be created for:
        /// - Remote connections.
        /// - The calculation of the toolstrips. Based in example on design-time availabilities
        ///   of the current object.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnHandleCreated(EventArgs e)
        {
            // The base handling runs first so the handle exists before the guarded steps below.
            base.OnHandleCreated(e);

            // Subscribes to connection status changes only once the handle exists, because
            // OnStatusChanged relies on BeginInvoke, which needs a handle.
            GuardLifecycleStep(
                () =>
                    {
                        RegisterEventHandlers();
                    },
                "following the connection state");

            // needsRefetch is set when a refresh was skipped, for example because OnApplyRefresh
            // or the refresh worker found no handle yet. The pending refresh is replayed now that
            // a handle exists.
            if (needsRefetch)
            {
                GuardLifecycleStep(
                    () =>
                        {
                            ApplyPendingRefresh();
                        },
                    "the first reading of the properties");
            }
        }
        #endregion

        #region Dispose (release unmanaged resources)
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // The automatic refresh state is passed to the stop helper by reference, so the helper
            // can reset the interval and the worker fields themselves.
            StopAutomaticRefresh(ref automaticRefreshTimeoutInSeconds, ref timerWorker, ref asyncRefreshWorker);

            // Drops the manager, the entity, the data item and both event invocation lists before
            // the base class disposes the child controls.
            DocumentManager = null;

            internalEntity = null;
            DataItem = null;

            DataSourceChanged = null;
            TitleChanged = null;

            base.Dispose(disposing);
        }

        #endregion

        #region CellDefinitions
        /// <summary>
        /// Gets or sets properties that will appear in this view
        /// as a set PropertyCategoryDefinitions are sorted.
        ///
        /// In case of multiple collumns, there will be columns afterwards.
        /// </summary>
        public PropertyCategoryDefinitionCollection CellDefinitions { get; private set; }


        /// <summary>
        /// Controls serialization of the CellDefinitions property.
        /// </summary>
        /// <returns>false.</returns>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Framework")]
        public bool ShouldSerializeCellDefinitions()
        {
            return false;
        }
        #endregion

        #region PropertyGrid
        /// <summary>
        /// Gets the property grid in this custom control.
        /// </summary>
        public PropertyGrid PropertyGrid
        {
            get { return propertyGrid; }
        }
        #endregion

        #region PropertyDifference
        /// <summary>
        /// Gets an array indicating per row whether a difference(!) is available.
        /// </summary>
        public bool[] PropertyDifference
        {
            // Returns the static array, so it reflects the most recent CompareEntities call on any
            // instance and is null before the first such call.
            get { return propertyDifference; }
        }
        #endregion

        #region MultiSelect

        /// <summary>
        /// Indicates whether this control tries to display multiple entities.
        ///
        /// Note that the currently set entity is the first entity which has been previously set before
        /// MultiSelect mode has been used.
        /// </summary>
        public bool MultiSelect { get; set; }


        /// <summary>
        /// Controls serialization of the EntityCollection property.
        /// </summary>
        /// <returns>false.</returns>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Framework")]
        public bool ShouldSerializeMultiSelect()
        {
            return false;
        }
        #endregion

        #region GetEntityType

        /// <summary>
        /// Returns the compile-time visible type of the internally used entity.
        /// </summary>
        /// <returns>Entity type.</returns>
        public Type GetEntityType()
        {
            // Returns the generic argument, not the runtime type of the current Item, which may be
            // a subclass.
            return typeof(T1);
        }

        #endregion

        #region SetParentForm

        /// <summary>
        /// Adds required functionality to the parent form. Must be applied early in the creation process.
        /// </summary>
        public void SetParentForm(Form form)
        {
            // Trace.Assert only reports in builds where tracing is active; the null check below
            // still guards the subscription.
            Trace.Assert(form != null, "Form cannot be null!");

            if (form != null)
            {
                // KeyPreview makes the form receive KeyDown before the focused grid does, which is
                // how OnKeyDown can intercept Tab inside the PropertyGrid.
                form.KeyPreview = true;
                ((Control)form).KeyDown += OnKeyDown;
            }
        }

        /// <summary>
        /// Handles Tab at form level while focus is inside this control. It flattens every visible
        /// grid row from the root down and selects the row after the current one. Other keys, and
        /// focus elsewhere, pass through untouched.
        /// </summary>
        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            // Improve the handling of the tab function to treat next 'visible' line.

            if (!ContainsFocus)
            {
                return;
            }

            if (e.KeyCode != Keys.Tab)
            {
                return;
            }

            // The key is claimed up front and only released again when there is no next row, so
            // Tab on the last visible row falls through to normal focus navigation.
            e.Handled = true;
            e.SuppressKeyPress = true;

            var currentItem = propertyGrid.SelectedGridItem;

            if (currentItem == null)
                return;

            var topItem = currentItem;

            // Walks up to the Root item so the search covers every category, not only the current
            // one.
            while (topItem.GridItemType != GridItemType.Root)
            {
                topItem = topItem.Parent;
            }

            List<GridItem> allVisibleItemsUnderCategory = new List<GridItem>();

            // Example: a root with category A holding p1 (expanded, with child c1) and p2 yields
            // [p1, c1, p2]. Tab on c1 selects p2, and Tab on p2 hands the key back.
            AddExpandedPVisibleProperties(topItem, allVisibleItemsUnderCategory);

            // If the current item is not in the list, for example a selected category row, IndexOf
            // returns -1 and Tab selects the first visible property.
            var indexCurrentItem = allVisibleItemsUnderCategory.IndexOf(currentItem);

            var indexNextItem = indexCurrentItem + 1;

            if (indexNextItem >= allVisibleItemsUnderCategory.Count)
            {
                e.Handled = false;
                e.SuppressKeyPress = false;

                return;
            }

            var targetItem = allVisibleItemsUnderCategory[indexNextItem];

            targetItem.Select();
        }

        /// <summary>
        /// Collects the rows a user can see, depth first. The root and categories contribute only
        /// their children, a property is added before its children, and the children of a collapsed
        /// property are skipped.
        /// </summary>
        private void AddExpandedPVisibleProperties(GridItem currentItem, List<GridItem> allVisibleItemsUnderCategory)
        {
            var type = currentItem.GridItemType;

            switch (type)
            {
                case GridItemType.Category:
                case GridItemType.Root:
                    foreach (GridItem item in currentItem.GridItems)
                    {
                        AddExpandedPVisibleProperties(item, allVisibleItemsUnderCategory);
                    }

                    break;

                case GridItemType.Property:
                    allVisibleItemsUnderCategory.Add(currentItem);

                    if (!currentItem.Expanded)
                    {
                        break;
                    }

                    foreach (GridItem item in currentItem.GridItems)
                    {
                        AddExpandedPVisibleProperties(item, allVisibleItemsUnderCategory);
                    }

                    break;

                // Array elements and item kinds not listed here are left out of the Tab order.
                case GridItemType.ArrayValue:
                    break;
                default:
                    return;
            }
        }
        #endregion

        #region OnKeyPress

        /// <summary>
        /// Hook up handling of the tab-key (explicitly) since otherwise it is not processed in the inner cell-selection.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "VS.NET")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "VS.NET")]
        private void OnKeyPress(object sender, KeyPressEventArgs e)
        {
            // Improve the handling of the tab function to treat next 'visible' line.

            try
            {
                // Reacts only to the tab character. It moves among direct siblings and, at the end
                // of a group, one level up.
                if (e.KeyChar == '\t')
                {
                    var item = (sender as PropertyGrid).SelectedGridItem;
                    var parent = item.Parent;

                    // Finds the selected item's position among its siblings. If the item is not
                    // found, i ends at Count.
                    var i = 0;

                    for (; i < parent.GridItems.Count; i++)
                    {
                        if (parent.GridItems[i] == item)
                        {
                            break;
                        }
                    }

                    // Selects the next sibling when one exists.
                    if ((i = i + 1) < parent.GridItems.Count)
                    {
                        parent.GridItems[i].Select();
                    }
                    else if (parent.GridItemType != GridItemType.Root)
                    {
                        // At the end of a nested group, moves to the next sibling of the parent,
                        // choosing that sibling's first child when it has any.
                        var grandParent = parent.Parent;

                        i = 0;
                        for (; i < grandParent.GridItems.Count; i++)
                        {
                            if (grandParent.GridItems[i] == parent)
                            {
                                break;
                            }
                        }

                        if ((i = i + 1) < grandParent.GridItems.Count)
                        {
                            if (grandParent.GridItems[i].GridItems.Count > 0)
                            {
                                // An embedded property exists
                                grandParent.GridItems[i].GridItems[0].Select();
                            }
                            else
                            {
                                // No embedded properties. Go to next parent.
                                grandParent.GridItems[i].Select();
                            }
                        }
                    }
                }
            }
            catch (Exception e2)
            {
                // The exception is tagged with the function code and the entity's natural key and
                // handed to the application error handler, instead of escaping the event handler.
                // The same pattern repeats in most handlers of this class.
                e2.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-exception-gui-module", FunctionCode);

                ValidationException.SetNaturalKey(
                    ownerClass,
                    executionOptionsClass,
                    e2,
                    internalEntity?.GetNaturalKeyValue(ownerClass, executionOptionsClass));

                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, e2);
            }
        }
        #endregion

        #region GetDefaultFields

        /// <summary>
        /// Gets the default set of fields retrieved.
        /// </summary>
        /// <returns>Default set of fields.</returns>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "To be used in descendants.")]
        public virtual DatabaseColumnList GetDefaultFields()
        {
            // Builds the column list from the fields of the cell definitions. Item assigns this
            // list as SelectFields when it fetches from a data item, and derived classes may widen
            // it.
            return new DatabaseColumnList(CellDefinitions.GetFields());
        }
        #endregion

        #region SetDataSource (implementation of IPropertyGrid)

        /// <summary>
        /// Sets the entity as source of information.
        /// </summary>
        /// <param name="entity">The entity.</param>
        public void SetDataSource(IEntity entity)
        {
            // The cast runs outside any try block, so an entity of another type raises
            // InvalidCastException to the caller, while null passes through and clears the entity.
            SetDataSource((T1)entity);
        }

        /// <summary>
        /// Sets the entity as source of information.
        /// </summary>
        /// <param name="entity">The entity.</param>
        public void SetDataSource(T1 entity)
        {
            // Showing a single entity ends any comparison mode set by CompareEntities.
            MultiSelect = false;

            try
            {
                // The entity replaces any data item, so Item returns it directly without a fetch.
                internalEntity = entity;
                DataItem = null;

                _needsRefresh = true;
                _dataSourceSet = true;

                // While the control is inactive the change is only recorded; the next Activate
                // rebuilds because _needsRefresh is set.
                if (_initialized)
                {
                    Activate();
                }
            }
            catch (Exception e)
            {
                e.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-exception-gui-module", FunctionCode);

                ValidationException.SetNaturalKey(
                    ownerClass,
                    executionOptionsClass,
                    e,
                    internalEntity?.GetNaturalKeyValue(ownerClass, executionOptionsClass));

                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, e);
            }
        }

        /// <summary>
        /// Sets the item as object as souce of information.
        /// </summary>
        /// <param name="dataItem">The data item.</param>
        protected void SetDataSourceObject(object dataItem)
        {
            MultiSelect = false;

            try
            {
                // Clearing the entity makes the Item getter fetch afresh from this data item
                // through ConvertDataItemToEntity.
                internalEntity = null;
                DataItem = dataItem;

                _needsRefresh = true;
                _dataSourceSet = true;

                if (_initialized)
                {
                    Activate();
                }
            }
            catch (Exception e)
            {
                e.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-exception-gui-module", FunctionCode);

                ValidationException.SetNaturalKey(
                    ownerClass,
                    executionOptionsClass,
                    e,
                    internalEntity?.GetNaturalKeyValue(ownerClass, executionOptionsClass));

                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, e);
            }
        }

        /// <summary>
        /// Builds a field definition with a text-typed column that carries the different-values
        /// caption and explanation. Its position, labels and display flags come from the source
        /// column, and its name, options, position, format and content getter from the source
        /// definition.
        /// </summary>
        private PropertyFieldDefinition GetDifferenceField(PropertyFieldDefinition genericDatabaseColumnDetails)
        {
            return new PropertyFieldDefinition(
                new DatabaseColumn(
                    ownerClass,
                    executionOptionsClass,
                    genericDatabaseColumnDetails.DatabaseColumn.Position,
                    genericDatabaseColumnDetails.DatabaseColumn.Name,
                    "string",
                    "varchar2",
                    20,
                    true,
                    DataContext.Current.Translations.fenladex_different_values_explanation,
                    DataContext.Current.Translations.fenladex_different_values,
                    "text",
                    null,
                    null,
                    genericDatabaseColumnDetails.DatabaseColumn.LabelSingular,
                    genericDatabaseColumnDetails.DatabaseColumn.LabelPlural,
                    genericDatabaseColumnDetails.DatabaseColumn.LabelSingularPrefix,
                    genericDatabaseColumnDetails.DatabaseColumn.LabelSingularPostfix,
                    genericDatabaseColumnDetails.DatabaseColumn.LabelPluralPrefix,
                    genericDatabaseColumnDetails.DatabaseColumn.LabelPluralPostfix,
                    genericDatabaseColumnDetails.DatabaseColumn.Nullable,
                    genericDatabaseColumnDetails.DatabaseColumn.DerivedValue,
                    genericDatabaseColumnDetails.DatabaseColumn.InfluencesInsert,
                    genericDatabaseColumnDetails.DatabaseColumn.UserChangeable,
                    genericDatabaseColumnDetails.DatabaseColumn.LabelHeading,
                    genericDatabaseColumnDetails.DatabaseColumn.DisplayOrder,
                    genericDatabaseColumnDetails.DatabaseColumn.DisplayLengthAverage,
                    genericDatabaseColumnDetails.DatabaseColumn.DisplayLengthSD,
                    genericDatabaseColumnDetails.DatabaseColumn.DisplayInFilter,
                    genericDatabaseColumnDetails.DatabaseColumn.DisplayInLOV,
                    genericDatabaseColumnDetails.DatabaseColumn.DisplayInRecord,
                    genericDatabaseColumnDetails.DatabaseColumn.DisplayInResults,
                    false,
                    false,
                    0,
                    TextPadding.None,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null),
                genericDatabaseColumnDetails.Name,
                genericDatabaseColumnDetails.Options,
                genericDatabaseColumnDetails.Position,
                genericDatabaseColumnDetails.Format,
                genericDatabaseColumnDetails.GetContent,
                "text",
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                false,
                null);
        }

        /// <summary>
        /// Returns the currently bound factory.
        /// </summary>
        IFactory IPropertyGridBase.Factory
        {
            // Explicit interface members expose the typed Factory and Item through the non-generic
            // interface. Reading Item here can trigger a fetch.
            get { return (IFactory)Factory; }
        }

        /// <summary>
        /// Returns the currently bound entity.
        /// </summary>
        IEntity IPropertyGridBase.Item
        {
            get { return (IEntity)Item; }
        }
        #endregion

        #region DataItem

        /// <summary>
        /// Sets the dataitem with the information.
        ///
        /// Note that the internal entity takes precedence over the data item.
        /// </summary>
        public object DataItem { get; private set; }

        /// <summary>
        /// Controls serialization of the DataItem property.
        /// </summary>
        /// <returns>false.</returns>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Framework")]
        public bool ShouldSerializeDataItem()
        {
            return false;
        }

        #endregion

        #region Item
        /// <summary>
        /// Gets the entity with the information.
        /// </summary>
        /// <value> the entity. </value>
        public T1 Item
        {
            get
            {
                // Fetches lazily, only when no entity is cached and a data item is set. The query
                // object gets the default fields as its selection, and the result is cached, so
                // later reads skip the fetch until the entity is cleared again.
                if (internalEntity == null && DataItem != null)
                {
                    var qo = ConvertDataItemToEntity(DataItem);

                    qo.SelectFields = GetDefaultFields();

                    internalEntity = ((FactoryBase<T1, T0, EF, R>)Factory).FetchSingle(
                        ownerClass,
                        executionOptionsClass,
                        qo);
                }

                return internalEntity;
            }
        }

        #endregion

        #region SelectedGridItem
        /// <summary>
        /// Gets or sets the currently selected grid item.
        /// </summary>
        public GridItem SelectedGridItem
        {
            // Forwards to the inner grid, which exists only after Activate has run.
            get { return propertyGrid.SelectedGridItem; }
            set { propertyGrid.SelectedGridItem = value; }
        }
        /// <summary>
        /// Controls serialization of the SelectedGridItem property.
        /// </summary>
        /// <returns>false.</returns>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Framework")]
        public bool ShouldSerializeSelectedGridItem()
        {
            return false;
        }
        #endregion

        #region ConvertDataItemToEntity

        /// <summary>
        /// Converts a data-item to an entity suiteable for this control.
        /// </summary>
        /// <param name="dataItem">Data Item to convert.</param>
        /// <returns>Queryobject to fetch the data.</returns>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "To be used in descendants.")]
        protected virtual QueryObject ConvertDataItemToEntity(object dataItem)
        {
            // Returns no query object here. Derived controls that use SetDataSourceObject override
            // this to build the query for their data item, because Item sets SelectFields on the
            // returned object.
            return null;
        }

        #endregion

        #region CustomToolStripButtons

        /// <summary>
        /// Contains the collection of ToolStripButtons that will be added to the internal toolstrip.
        ///
        /// See also the code from the Visual Studio Designer.
        /// </summary>
        public ToolStripButtonCollection CustomToolStripButtons { get; private set; }


        /// <summary>
        /// Controls serialization of the CustomToolStripButtons property.
        /// </summary>
        /// <returns>false.</returns>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Framework")]
        public bool ShouldSerializeCustomToolStripButtons()
        {
            return false;
        }
        #endregion

        #region IDocument Members
        #region initializeDocument

        /// <summary>
        /// When overridden in a derived class, registratres the document.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes", MessageId = "InitializeDocument", Justification = "Not necessary to be public.")]
        protected virtual void InitializeDocument()
        {
        }
        #endregion
        #endregion

        #region OnStatusChanged

        /// <summary>
        /// Handles a status-change for the overall application. Possible causes are:
        /// - Another data-source.
        /// - Another user.
        ///
        /// Another reason is a language change.
        /// </summary>
        /// <param name="sender">Source of the event (the internal logged-on connection).</param>
        /// <param name="statusChangeEventArgs">Arguments for the event.</param>
        /// <returns>Whether the continue.</returns>
        private bool OnStatusChanged(object sender, StatusChangeEventArgs statusChangeEventArgs)
        {
            var statusChangeEventArgs2 = statusChangeEventArgs;

            // A language change only sets a flag; the refresh that retranslates waits for the
            // following logon event.
            if (statusChangeEventArgs2.EventType == EventType.LanguageChanged)
            {
                _needsRetranslate = true;
            }
            else if (statusChangeEventArgs2.EventType == EventType.LogOnSucceeded)
            {
                // Without a handle BeginInvoke cannot be used, so the event is acknowledged and
                // skipped. A set retranslate flag stays set for a later logon.
                if (!IsHandleCreated)
                {
                    return true;
                }

                // BeginInvoke queues the work onto the UI thread, so the refresh runs there
                // whichever thread raised the status event.
                BeginInvoke(
                    (Action)(
                        () =>
                    {
                        if (_needsRetranslate)
                        {
                            var owner = statusChangeEventArgs2.Owner;
                            var executionsOptions = statusChangeEventArgs2.ExecutionOptions;

                            DraritixTrace.WriteLine(
                                owner,
                                executionsOptions,
                                $"Language has changed on property grid with function '{FunctionCode}'.",
                                "itgenpge005",
                                null,
                                null,
                                null,
                                null,
                                LoggingLevel.Debug);

                            // The refresh uses the control's own state and options; the owner and
                            // options carried by the event only go to the trace.
                            RefreshContent(ownerClass, executionOptionsClass);
                            _needsRetranslate = false;
                        }
                    }));
            }

            // Every path returns true.
            return true;
        }

        #endregion

        #region PropertyGridHideFirstRows

        /// <summary>
        /// Hides the visibility of the first rows (DocumentComment and
        /// ControlToolbar).
        /// </summary>
        /// <param name="producerPropertyGrid"></param>
        /// <param name="rows"></param>
        private void PropertyGridHideFirstRows(PropertyGrid producerPropertyGrid, int rows)
        {
            // Uses reflection on the PropertyGrid's internal child controls. It finds the control
            // whose type name matches, marks it as user-sized through a non-public field on its
            // base type, and sets its Lines property to the requested row count. Any reflection
            // failure is reported through the error handler instead of thrown.
            try
            {
                foreach (var control in (producerPropertyGrid.GetType().GetProperty("Controls").
                        GetValue(producerPropertyGrid, null) as
                        Control.ControlCollection))
                {
                    var control1 = control.GetType();
                    if ("DocComment" == control1.Name)
                    {
                        control1.BaseType.GetField("userSized",
                            System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).
                            SetValue(control, true);
                        control1.GetProperty("Lines").SetValue(control, rows, null);
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                e.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-exception-gui-module", FunctionCode);

                ValidationException.SetNaturalKey(
                    ownerClass,
                    executionOptionsClass,
                    e,
                    internalEntity?.GetNaturalKeyValue(ownerClass, executionOptionsClass));

                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, e);
            }
        }

        #endregion

        #region Activate

        /// <summary>
        /// Activates the current control when it's deactivated or
        /// has never been activated.
        /// </summary>
        public virtual void Activate()
        {
            try
            {
                // The function access check runs before anything is built.
                UtilityBase.Current.CheckFormFunctionAccess(ownerClass, executionOptionsClass, FunctionCode);

                // Edit rights need both a writable control and the change privilege for this
                // function. The result decides below whether value changes are forwarded.
                var isUserPrivilegedForChanges = !ReadOnly && UtilityBase.Current.IsUserPrivilegedForChanges(ownerClass, executionOptionsClass, FunctionCode);

                // Reading Item here may fetch from the data item. A missing source, or a fetch
                // that returns nothing, stops activation with a validation error that the catch
                // block reports.
                if (!_dataSourceSet || Item == null)
                {
                    throw new ValidationException(
                              ownerClass,
                              executionOptionsClass,
                              "itgenpge001",
                              StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_datasource_not_set_on_propertygridbase, GetType().ToString()));
                }

                // The grid and toolbar are rebuilt only on the first activation or after a source
                // change or refresh. Otherwise activation only re-attaches the existing toolbar
                // further down.
                if (_designMode || _needsRefresh)
                {
                    // All child controls are dropped and a new PropertyGrid is created on each
                    // rebuild, so handlers attached to the old grid go with it.
                    Controls.Clear();

                    //
                    // Property Grid
                    //

                    propertyGrid = new PropertyGrid();
                    propertyGrid.Location = new Point(0, 0);
                    propertyGrid.Size = Size;
                    propertyGrid.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
                    propertyGrid.AutoScroll = true;
                    // NoSort keeps the order given by the type descriptor, and
                    // PropertyGridOnPropertySortChanged blocks a switch to alphabetical sorting.
                    propertyGrid.PropertySort = PropertySort.NoSort;
                    propertyGrid.TabStop = true;

                    propertyGrid.KeyPress += OnKeyPress;
                    propertyGrid.PropertySortChanged += PropertyGridOnPropertySortChanged;

                    if (isUserPrivilegedForChanges)
                    {
                        // Value changes are forwarded only for users who may edit, so read-only
                        // viewers never raise PropertyValueChanged.
                        propertyGrid.PropertyValueChanged += OnPropertyGridPropertyValueChanged;
                    }

                    Controls.Add(propertyGrid);

                    WindowsUIHelper.ApplyThemeToControlTree(propertyGrid);

                    //
                    // Feed
                    //

                    propertyGrid.SelectedObject =
                        new PropertyGridBaseTypeDescriptor<T0, T1, T2, EF, R, EI>(ownerClass, executionOptionsClass, this);

                    //
                    // Setup event handling.
                    //

                    if (_designMode)
                    {
                        // Both workers are created only on the first rebuild, so RefreshInterval
                        // and WaitForApplyRefresh depend on Activate having completed that rebuild
                        // once.
                        asyncRefreshWorker = new BackgroundWorker();
                        asyncRefreshWorker.DoWork += AsyncRefreshWorkerOnDoWork;
                        asyncRefreshWorker.RunWorkerCompleted += AsyncRefreshWorkerOnRunWorkerCompleted;

                        timerWorker = new BackgroundWorker();
                        // Cancellation is enabled so that RefreshInterval can call CancelAsync on
                        // a running wait.
                        timerWorker.WorkerSupportsCancellation = true;
                        timerWorker.DoWork += TimerWorkerOnDoWork;
                        timerWorker.RunWorkerCompleted += TimerWorkerOnRunWorkerCompleted;

                        // InitializeDocument is a hook for derived classes and runs once, during
                        // the first rebuild.
                        InitializeDocument();
                    }

                    // Before a new toolbar is built, every control on the shared tool strip panel
                    // other than status strips is removed, not only this control's previous
                    // toolbar. The controls are gathered into a separate list first because the
                    // panel's collection cannot change while it is enumerated.
                    if (DocumentManager != null &&
                        DocumentManager.DefaultToolStripPanel != null &&
                        toolStrip != null)
                    {
                        var toRemove = new List<Control>(DocumentManager.DefaultToolStripPanel.Controls.Count);

                        foreach (Control control in DocumentManager.DefaultToolStripPanel.Controls)
                        {
                            if (!(control is StatusStrip))
                            {
                                toRemove.Add(control);
                            }
                        }

                        foreach (var control in toRemove)
                        {
                            DocumentManager.DefaultToolStripPanel.Controls.Remove(control);
                        }
                    }

                    // The previous toolbar is disposed before it is replaced.
                    toolStrip?.Dispose();

                    toolStrip = new ToolStrip
                    {
                        Stretch = true,
                    };

                    // Registers DisposeToolStrip as the remove action, with no add action, next to
                    // the other registered handlers.
                    RegisterEventHandler(null, DisposeToolStrip);

                    // The toolbar starts with the translated plural entity label as its title.
                    toolStrip.Items.Add(new ToolStripLabel(BaseTitle));

                    //
                    // 'Open' in summary screen.
                    //

                    var summaryForm = CreateSummaryForm(ownerClass, executionOptionsClass);

                    // Open appears only when a summary form exists and the user holds the
                    // privilege of that form's own function, not of this control's function.
                    if (summaryForm != null &&
                        UtilityBase.Current.IsUserPrivileged(ownerClass, executionOptionsClass, summaryForm.FunctionCode))
                    {
                        var openMenuItem = new ToolStripButton(DataContext.Current.Translations.fenladex_open, null, OnOpenMenuItemClick);

                        WindowsUIHelper.AddSeperatorIfNeeded(toolStrip);
                        toolStrip.Items.Add(openMenuItem);
                    }

                    //
                    // 'Copy' in detail screen.
                    //

                    var dialog = CreateEditForm(ownerClass, executionOptionsClass);

                    // Copy needs the change privilege on the edit form's function. Its click
                    // handler is attached through RegisterEventHandler with a matching remove
                    // action, while most other buttons here subscribe directly.
                    if (dialog != null && UtilityBase.Current.IsUserPrivilegedForChanges(ownerClass, executionOptionsClass, dialog.FunctionCode))
                    {
                        var openDetailMenuItem = new ToolStripButton(DataContext.Current.Translations.fenladex_copy_button, dialog.GetAddIconSmall(ownerClass, executionOptionsClass));

                        EventHandler openDetailMenuItemClick = OnOpenCopyDetailMenuItemClick;

                        RegisterEventHandler(
                            () =>
                            {
                                openDetailMenuItem.Click += openDetailMenuItemClick;
                            },
                            () =>
                            {
                                openDetailMenuItem.Click -= openDetailMenuItemClick;
                            });

                        openDetailMenuItem.ToolTipText =
                            WindowsUIHelper.AddTipTextWithFunction(
                                ownerClass,
                                executionOptionsClass,
                                DataContext.Current.Translations.fenladex_open_copy_details_supertip,
                                dialog.FunctionCode,
                                openDetailMenuItem);

                        toolStrip.Items.Add(openDetailMenuItem);
                    }

                    // Custom buttons are added to each rebuilt toolbar in collection order.
                    foreach (ToolStripItem toolStripButton in CustomToolStripButtons)
                    {
                        toolStrip.Items.Add(toolStripButton);
                    }

                    if (!string.IsNullOrEmpty(FunctionCode))
                    {
                        // A reports drop-down is added only when the function has menu entries;
                        // AddMenuItem turns the returned tree into nested menu items.
                        var topMenuNode = UtilityBase.Current.GetMenusByFunction(ownerClass, executionOptionsClass, FunctionCode);

                        if (topMenuNode != null && topMenuNode.Count > 0)
                        {
                            WindowsUIHelper.AddSeperatorIfNeeded(toolStrip);
                            var reportsMenu = new ToolStripDropDownButton(DataContext.Current.Translations.fenladex_reports, Resources.report_16);
                            toolStrip.Items.Add(reportsMenu);

                            AddMenuItem(ownerClass, executionOptionsClass, topMenuNode, reportsMenu, null);
                        }
                    }

                    // Audit, history, refresh, compare and help are each gated by their own fixed
                    // privilege code, not by this control's function code.
                    if (UtilityBase.Current.IsUserPrivileged(ownerClass, executionOptionsClass, "fenladex_audit"))
                    {
                        var auditMenuItem = new ToolStripButton(
                            DataContext.Current.Translations.fenladex_audit,
                            Resources.audit_16);

                        auditMenuItem.ToolTipText =
                            WindowsUIHelper.AddTipTextWithFunction(
                                ownerClass,
                                executionOptionsClass,
                                DataContext.Current.Translations.fenladex_open_audit_supertip,
                                "fenladex_audit",
                                auditMenuItem);

                        auditMenuItem.Click += OnAuditMenuItemClick;

                        WindowsUIHelper.AddSeperatorIfNeeded(toolStrip);
                        toolStrip.Items.Add(auditMenuItem);
                    }

                    if (UtilityBase.Current.IsUserPrivileged(ownerClass, executionOptionsClass, "fenladex_history"))
                    {
                        var historyMenuItem = new ToolStripButton(
                            DataContext.Current.Translations.fenladex_history,
                            Resources.history_16);
                        // Only the history button gets a Name, which makes it retrievable by key
                        // from the Items collection.
                        historyMenuItem.Name = "historyToolStripButton";

                        historyMenuItem.ToolTipText =
                            WindowsUIHelper.AddTipTextWithFunction(
                                ownerClass,
                                executionOptionsClass,
                                DataContext.Current.Translations.fenladex_open_history_supertip,
                                "fenladex_history",
                                historyMenuItem);

                        historyMenuItem.Click += OnHistoryMenuItemClick;

                        toolStrip.Items.Add(historyMenuItem);
                    }

                    //
                    // Now refresh.
                    //

                    if (UtilityBase.Current.IsUserPrivileged(ownerClass, executionOptionsClass, "fenladex_refresh"))
                    {
                        // Clicking the main part of the split button refreshes once; its drop-down
                        // offers the timed intervals.
                        refreshToolStripMenu = new ToolStripSplitButton(
                            DataContext.Current.Translations.fenladex_refresh_button,
                            Resources.refresh_16);

                        refreshToolStripMenu.ToolTipText =
                            WindowsUIHelper.AddTipTextWithFunction(
                                ownerClass,
                                executionOptionsClass,
                                DataContext.Current.Translations.fenladex_refresh_supertip,
                                "fenladex_refresh",
                                refreshToolStripMenu);
                        refreshToolStripMenu.Visible = UtilityBase.Current.IsUserPrivileged(ownerClass, executionOptionsClass, "fenladex_refresh");
                        refreshToolStripMenu.Click += OnRefreshToolStripMenuItemClick;

                        // Interval entries in seconds: 10, 30, 5 minutes, 30 minutes, and 0 for a
                        // single refresh. Each entry stores its value in Tag.
                        AddTimerMenuItems(10);
                        AddTimerMenuItems(30);

                        AddTimerMenuItems(60 * 5);
                        AddTimerMenuItems(60 * 30);

                        AddTimerMenuItems(0);

                        // Marks the entry that matches the current RefreshInterval; it must run
                        // after the entries above are added.
                        RefreshTimerStatusButtonImage();

                        WindowsUIHelper.AddSeperatorIfNeeded(toolStrip);

                        toolStrip.Items.Add(refreshToolStripMenu);
                    }

                    //
                    // Alter the definition of the table within a tool-strip menu-button.
                    //

                    UtilityBase.Current.AddDesignButton(ownerClass, executionOptionsClass, this, toolStrip, Factory.EntityFields);

                    //
                    // Compare
                    //

                    if (UtilityBase.Current.IsUserPrivileged(ownerClass, executionOptionsClass, "fenladex_studio_compare_contents"))
                    {
                        WindowsUIHelper.AddSeperatorIfNeeded(toolStrip);

                        // The compare button opens the property-difference view for entities
                        // collected elsewhere; see CompareMenuItemClick.
                        var compareActivityMenuItem = new ToolStripButton(
                            DataContext.Current.Translations.fenladex_compare)
                                                 {
                                                     Image         = Resources.compare_properties_16,
                                                     ToolTipText   = DataContext.Current.Translations.fenladex_compare_properties,
                                                 };

                        compareActivityMenuItem.Click += CompareMenuItemClick;

                        toolStrip.Items.Add(compareActivityMenuItem);
                    }

                    // A similar-items drop-down appears only when the entity information supplies
                    // a query for entities related to the current Item.
                    var queryObject = EntityInformation.QueryObjectSimilarEntities(ownerClass, executionOptionsClass, Item);

                    if (queryObject != null)
                    {
                        var versionsToolStripMenu = new ToolStripDropDownButton(DataContext.Current.Translations.fenladex_similar, Resources.patch_16);

                        // Items are fetched on the first opening only. Once the drop-down has
                        // children, later openings reuse them, including the placeholder shown for
                        // no results.
                        versionsToolStripMenu.DropDownOpening += delegate
                        {
                            try
                            {
                                if (!versionsToolStripMenu.HasDropDownItems)
                                {
                                    var versions = Factory.FetchMulti(ownerClass, executionOptionsClass, queryObject, false, 0, true);

                                    if (versions != null && versions.Count > 0)
                                    {
                                        foreach (var version in versions)
                                        {
                                            // Each menu item's click captures its own local copy
                                            // of the fetched entity.
                                            T1 _version = version;

                                            var menuItem = new ToolStripMenuItem(
                                                _version.GetNaturalKeyValue(ownerClass, executionOptionsClass),
                                                Resources.patch_16,
                                                delegate(object sender, EventArgs e)
                                            {
                                                if (sender is ToolStripMenuItem)
                                                {
                                                    try
                                                    {
                                                        ISummaryBaseForm
                                                            summaryBaseForm = CreateSummaryForm(ownerClass, executionOptionsClass);

                                                        if (_version != null)
                                                        {
                                                            // When the new summary form already carries a data
                                                            // item, the entity goes into the second argument,
                                                            // otherwise into the first, as in OpenSummaryForm.
                                                            if (summaryBaseForm.DataItem != null)
                                                            {
                                                                summaryBaseForm.SetDataSource(null, _version);
                                                            }
                                                            else
                                                            {
                                                                summaryBaseForm.SetDataSource(_version, null);
                                                            }

                                                            if (summaryBaseForm is Form)
                                                            {
                                                                ((Form)summaryBaseForm).Show();
                                                            }
                                                        }
                                                    }
                                                    catch (Exception e2)
                                                    {
                                                        e2.Data.AddOrKeepUntyped(
                                                            ownerClass,
                                                            executionOptionsClass,
                                                            "draritix-exception-gui-module",
                                                            FunctionCode);

                                                        ValidationException.SetNaturalKey(
                                                            ownerClass,
                                                            executionOptionsClass,
                                                            e2,
                                                            internalEntity?.GetNaturalKeyValue(ownerClass, executionOptionsClass));

                                                        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, e2);
                                                    }
                                                }
                                            });

                                            versionsToolStripMenu.DropDownItems.Add(menuItem);
                                        }
                                    }
                                    else
                                    {
                                        // A text-only entry shows that the query returned nothing.
                                        versionsToolStripMenu.DropDownItems.Add(DataContext.Current.Translations.fenladex_no_similar_objects);
                                    }
                                }
                            }
                            catch (Exception e2)
                            {
                                e2.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-exception-gui-module", FunctionCode);

                                ValidationException.SetNaturalKey(
                                    ownerClass,
                                    executionOptionsClass,
                                    e2,
                                    internalEntity?.GetNaturalKeyValue(ownerClass, executionOptionsClass));

                                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, e2);
                            }
                        };

                        WindowsUIHelper.AddSeperatorIfNeeded(toolStrip);
                        toolStrip.Items.Add(versionsToolStripMenu);
                    }

                    if (UtilityBase.Current.IsUserPrivileged(ownerClass, executionOptionsClass, "fenladex_help"))
                    {
                        // The help button may return a close action, which is registered as a
                        // remove action together with the other handlers.
                        WindowsUIHelper.CreateHelpToolstripButton(
                            ownerClass,
                            executionOptionsClass,
                            ParentForm,
                            toolStrip,
                            HelpTopic,
                            out var registerCloseOperation);

                        if (registerCloseOperation != null)
                        {
                            RegisterEventHandler(null, registerCloseOperation);
                        }
                    }

                    // Both flags clear only after a complete rebuild. An exception above leaves
                    // them set, so the next Activate rebuilds again.
                    _designMode = false;
                    _needsRefresh = false;
                }

                // Runs on every activation. The toolbar goes onto the shared panel only when it is
                // not already there, has items, PreventAddToolbars is off and the grid is visible.
                // DocumentManager is read directly here, so Initialize must have supplied one
                // before activation.
                if (DocumentManager.DefaultToolStripPanel != null &&
                    !DocumentManager.DefaultToolStripPanel.Controls.Contains(toolStrip) &&
                    toolStrip != null &&
                    toolStrip.Items.Count > 0 &&
                    !PreventAddToolbars &&
                    propertyGrid.Visible)
                {
                    DocumentManager.DefaultToolStripPanel.Controls.Add(toolStrip);
                }

                // Set only after a full pass, so from now on setters and RefreshContent call
                // Activate directly.
                _initialized = true;

                // The first child of the grid's first child control is taken as the description
                // label and watched for text changes.
                var labelCategoryDescription = propertyGrid.Controls[0].Controls[0] as Label;
                labelCategoryDescription.TextChanged += LabelCategoryDescriptionOnTextChanged;
            }
            catch (Exception e)
            {
                e.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-propertygridbase-type", GetType().Name);
                e.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-exception-gui-module", FunctionCode);

                ValidationException.SetNaturalKey(
                    ownerClass,
                    executionOptionsClass,
                    e,
                    internalEntity?.GetNaturalKeyValue(ownerClass, executionOptionsClass));

                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, e);
            }
        }

        /// <summary>
        /// When the description label changes while the first row of a group is selected, the text
        /// is compared with the documentation of the matching entity field. The field is looked up
        /// by the selected property descriptor's name in the factory's field collection, and a
        /// differing text is replaced by that documentation.
        /// </summary>
        private void LabelCategoryDescriptionOnTextChanged(object o, EventArgs e)
        {
            if (o is Label labelControl)
            {
                var labelProperty = propertyGrid.Controls[0].Controls[0] as Label;

                if (labelProperty != null &&
                    propertyGrid.SelectedGridItem == propertyGrid.SelectedGridItem.Parent.GridItems[0])
                {
                    if (propertyGrid.SelectedGridItem.PropertyDescriptor != null &&
                        labelControl.Text
                        != Item.Factory.EntityFields[propertyGrid.SelectedGridItem.PropertyDescriptor.Name].Documentation)
                    {
                        labelProperty.Text =
                            Item.Factory.EntityFields[propertyGrid.SelectedGridItem.PropertyDescriptor.Name].Documentation;
                    }
                }
            }
        }

        /// <summary>
        /// Creates one interval entry. Example: 300 matches case 5 * 60 and is shown with the
        /// minutes text as 300 / 60 = 5; 10 uses the seconds text; 0 and any unlisted value use the
        /// refresh-once text.
        /// </summary>
        private void AddTimerMenuItems(int refreshTimeoutSeconds)
        {
            ToolStripMenuItem refreshOnceMenuItem = null;

            switch (refreshTimeoutSeconds)
            {
                case 10:
                case 30:
                    refreshOnceMenuItem =
                        new ToolStripMenuItem(
                            StringifyFormat.FormatSafe(
                                DataContext.Current.Translations.fenladex_every_x_seconds,
                                refreshTimeoutSeconds.
                                    ToString()));
                    break;

                case 5 * 60:
                case 30 * 60:
                    refreshOnceMenuItem =
                        new ToolStripMenuItem(
                            StringifyFormat.FormatSafe(
                                DataContext.Current.Translations.fenladex_every_x_minutes,
                                (refreshTimeoutSeconds / 60)
                               .ToString()));
                    break;

                default:
                    refreshOnceMenuItem =
                        new ToolStripMenuItem(DataContext.Current.Translations.fenladex_refresh_once);
                    break;
            }

            // Tag keeps the raw seconds. OnRefreshOnceMenuItemClick reads it back, and
            // RefreshTimerStatusButtonImage compares it with RefreshInterval.
            refreshOnceMenuItem.Tag = refreshTimeoutSeconds;
            refreshOnceMenuItem.Click += OnRefreshOnceMenuItemClick;

            refreshToolStripMenu.DropDownItems.Add(refreshOnceMenuItem);
        }

        #endregion

        #region CompareEntities

        /// <summary>
        /// Shows the first of the compared entities and marks per row whether the values differ between the entities.
        /// </summary>
        /// <param name="owner">Local state.</param>
        /// <param name="executionOptions">Options for execution.</param>
        /// <param name="comparedEntities">Entities to compare.</param>
        /// <returns>The default category of cell definitions.</returns>
        public object CompareEntities(GlobalState owner, ExecutionOptions executionOptions, IEntityCollection comparedEntities)
        {
            try
            {
                // The first entity is cloned, and that clone becomes the displayed entity further
                // down.
                var firstEntity = comparedEntities[0].Clone(owner, executionOptions);

                // MultiSelect stays true until the next SetDataSource or SetDataSourceObject call.
                MultiSelect = true;

                var index = 0;

                // One flag per field in the DEFAULT category, indexed by the field's enumeration
                // position within that category.
                propertyDifference = new bool[CellDefinitions["DEFAULT"].Count];

                foreach (KeyValuePair<string, PropertyFieldDefinition> fieldDefinition in CellDefinitions["DEFAULT"])
                {
                    var firstValue = firstEntity.GetFieldValue(owner, executionOptions, fieldDefinition.Value.DatabaseColumn);

                    // Every entity, the first included, is compared with the first entity's value,
                    // so the first comparison is always equal. A field is flagged as soon as one
                    // entity differs. Example: values 1, 1, 2 flag the field; 1, 1, 1 leave it
                    // false.
                    foreach (IEntity comparedEntity in (IEnumerable)comparedEntities)
                    {
                        var comparedValue = comparedEntity.GetFieldValue(owner, executionOptions, fieldDefinition.Value.DatabaseColumn);

                        // object.Equals treats two nulls as equal and otherwise uses the boxed
                        // value's Equals, so an int 5 and a long 5 count as different.
                        if (!object.Equals(firstValue, comparedValue))
                        {
                            propertyDifference[index] = true;
                            break;
                        }
                    }

                    index++;
                }

                // The clone replaces the current entity while DataItem is left as it is. Because
                // internalEntity is now set, Item returns the clone.
                internalEntity = (T1)firstEntity;

                _needsRefresh = true;
                _dataSourceSet = true;

                if (_initialized)
                {
                    Activate();
                }
            }
            catch (Exception e)
            {
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-gui-module", FunctionCode);

                ValidationException.SetNaturalKey(
                    owner,
                    executionOptions,
                    e,
                    internalEntity?.GetNaturalKeyValue(owner, executionOptions));

                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e);
            }

            // The DEFAULT category is returned even when the comparison failed and was reported.
            return CellDefinitions["DEFAULT"];
        }

        private void CompareMenuItemClick(object sender, EventArgs e)
        {
            // Comparison needs entities gathered beforehand in Studio.ComparedEntities; without
            // them the user gets an information message instead.
            if (Studio.ComparedEntities == null)
            {
                GenericUIHelper.ReportMessage(
                    ownerClass,
                    executionOptionsClass,
                    null,
                    DataContext.Current.Translations.fenladex_select_multiple_objects_of_same_type,
                    null,
                    null,
                    MessageType.Information,
                    "itgenpge002");

                return;
            }

            UtilityBase.Current.ShowPropertyDifferences(Studio.ComparedEntities, Studio.CellDefinition);
        }

        #endregion

        #region AddMenuItem
        /// <summary>
        /// Recursively mirrors the report tree. A node with a value becomes a menu item under the
        /// given parent and its children go beneath it; a node without a value adds its children
        /// directly to the parent. A separator goes in before a sibling whose group differs from
        /// the previous sibling's group.
        /// </summary>
        private void AddMenuItem(GlobalState owner, ExecutionOptions executionOptions, Tree<string, ReportingMenuItem> topNode, ToolStripDropDownItem parent, string previousGroup)
        {
            if (!string.IsNullOrEmpty(previousGroup) && previousGroup != topNode.Value.Group)
            {
                var separator = new ToolStripSeparator();
                parent.DropDownItems.Add(separator);
            }

            if (topNode.Value != null)
            {
                ToolStripDropDownItem menuItem = new ToolStripMenuItem(topNode.Value.Name);
                menuItem.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(owner, executionOptions,
                    topNode.Value.Description, topNode.Value.Code, menuItem);
                menuItem.Tag = topNode.Value;

                if (!string.IsNullOrEmpty(topNode.Value.IconUrl))
                {
                    menuItem.Image = ImageUtility.GetImageFromUrl(
                        owner, executionOptions, DataContext.Current, topNode.Value.IconUrl);
                }

                parent.DropDownItems.Add(menuItem);
                parent = menuItem;

                // Only non-menu nodes get a click handler; menu nodes only hold children.
                if (!topNode.Value.IsMenu)
                {
                    menuItem.Click += OnReportMenuItemClick;
                }
            }

            // Children are ordered by group, then by sort order. Example: groups B, A, A become A,
            // A, B, with a separator before B because lastGroup changes from A.
            var sortedNodes =
                topNode.Values.OrderBy(o => o.Value.Group).ThenBy(r => r.Value.SortingOrder);

            string lastGroup = null;
            foreach (var child in sortedNodes)
            {
                AddMenuItem(owner, executionOptions, child, parent, lastGroup);
                lastGroup = child.Value.Group;
            }
        }
        #endregion

        #region ShowAuditForm

        /// <summary>
        /// Shows the audit form.
        /// </summary>
        public void ShowAuditForm(GlobalState owner, ExecutionOptions executionOptions, IWin32Window parentWindow)
        {
            try
            {
                T1 entity2 = Item;

                if (entity2 != null)
                {
                    string functionCode2 = FunctionCode;

                    // The audit view needs a function code for the privilege lookup, so a missing
                    // code is raised as a system error and reported by the catch block.
                    if (functionCode2 == null)
                    {
                        throw new DraritixSystemException(
                                  owner,
                                  executionOptions,
                                  "itgenpge018",
                                  "Missing function code.");
                    }
                    // The out values give the audit form both view and change rights, together
                    // with the factory's insert, update and delete capabilities.
                    var isUserPrivileged = UtilityBase.Current.IsUserPrivileged(owner, executionOptions,
                        functionCode2, out var isUserPrivilegedForChanges, out _);

                    AuditForm auditForm = new AuditForm();
                    auditForm.SetDataSource(entity2, (IFactory)Factory, functionCode2, isUserPrivileged, isUserPrivilegedForChanges,
                        Factory.EntityFields.CanInsert,
                        Factory.EntityFields.CanUpdate,
                        Factory.EntityFields.CanDelete
                    );

                    // With a parent window the audit form is shown as owned by it; without one it
                    // is shown unowned.
                    if (parentWindow != null)
                    {
                        auditForm.Show(parentWindow);
                    }
                    else
                    {
                        auditForm.Show();
                    }
                }
            }
            catch (Exception e)
            {
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-gui-module", FunctionCode);

                ValidationException.SetNaturalKey(
                    owner,
                    executionOptions,
                    e,
                    internalEntity?.GetNaturalKeyValue(owner, executionOptions));

                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e);
            }
        }
        #endregion

        #region ShowHistoryForm

        /// <summary>
        /// Shows the history form.
        /// </summary>
        public void ShowHistoryForm(GlobalState owner, ExecutionOptions executionOptions, IWin32Window parentWindow)
        {
            try
            {
                T1 entity2 = Item;

                if (entity2 != null)
                {
                    // The history form uses the same generic arguments and receives this control
                    // as well as the entity.
                    var historyDetailsForm = new HistoryDetailsForm<T0, T1, T2, EF, R, EI>(owner, executionOptions);
                    historyDetailsForm.SetDataSource(entity2, this);

                    if (parentWindow != null)
                    {
                        historyDetailsForm.Show(parentWindow);
                    }
                    else
                    {
                        historyDetailsForm.Show();
                    }
                }
            }
            catch (Exception e)
            {
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-gui-module", FunctionCode);

                ValidationException.SetNaturalKey(
                    owner,
                    executionOptions,
                    e,
                    internalEntity?.GetNaturalKeyValue(owner, executionOptions));

                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e);
            }
        }
        #endregion

        #region EditFormCustomDataSource

        /// <summary>
        /// Hook for derived controls. The default passes the attribute on only when it is a T1; any
        /// other object is ignored and the edit form gets no source.
        /// </summary>
        protected virtual void EditFormCustomDataSource(IDetailsEditBaseForm addEditForm, object attribute)
        {
            if (attribute is T1 typedAttribute)
            {
                addEditForm.SetDataSource(typedAttribute);
            }
        }

        #endregion

        #region OnSortChanged

        /// <summary>
        /// Changes the categorized alphabetical sorting mode into categorized.
        /// </summary>
        /// <param name="sender">the event sender.</param>
        /// <param name="e">the eventargs.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void PropertyGridOnPropertySortChanged(object sender, EventArgs e)
        {
            try
            {
                if (sender is PropertyGrid)
                {
                    PropertyGrid propertyGrid2 = sender as PropertyGrid;

                    // Whenever the user picks alphabetical sorting within categories, the grid is
                    // switched back to plain categorized sorting.
                    if (propertyGrid2.PropertySort == PropertySort.CategorizedAlphabetical)
                    {
                        propertyGrid2.PropertySort = PropertySort.Categorized;
                    }
                }
            }
            catch (Exception e2)
            {
                e2.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-exception-gui-module", FunctionCode);

                ValidationException.SetNaturalKey(
                    ownerClass,
                    executionOptionsClass,
                    e2,
                    internalEntity?.GetNaturalKeyValue(ownerClass, executionOptionsClass));

                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, e2);
            }
        }
        #endregion
        #region OnReportMenuItemClick

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void OnReportMenuItemClick(object sender, EventArgs e)
        {
            try
            {
                if (sender is ToolStripMenuItem toolStripMenuItem)
                {
                    // Reads the reporting definition that AddMenuItem stored in Tag and opens it
                    // with the current Item, which may first be fetched.
                    var reportingMenuItem = toolStripMenuItem.Tag as ReportingMenuItem;
                    if (reportingMenuItem != null)
                    {
                        // Show external window.

                        UtilityBase.Current.OpenReport(ownerClass, executionOptionsClass,
                            reportingMenuItem, Item);
                    }
                }
            }
            catch (Exception e2)
            {
                e2.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-exception-gui-module", FunctionCode);

                ValidationException.SetNaturalKey(
                    ownerClass,
                    executionOptionsClass,
                    e2,
                    internalEntity?.GetNaturalKeyValue(ownerClass, executionOptionsClass));

                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, e2);
            }
        }
        #endregion

        #region OnPropertyGridPropertyValueChanged
        /// <summary>
        /// Handles a property change in a property.
        /// </summary>
        /// <param name="s">Source of the changed property.</param>
        /// <param name="e">Event arguments.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "VS.NET")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "VS.NET")]
        private void OnPropertyGridPropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            // Forwards grid edits with a key-value pair as sender: this control's Tag if it is a
            // TreeNode, otherwise null, paired with the current Item.
            if (PropertyValueChanged != null)
            {
                var tags = new KeyValuePair<TreeNode, IEntity>(Tag as TreeNode, Item);

                PropertyValueChanged(
                    tags,
                    e);
            }
        }
        #endregion
        #region OnDataSourceChanged

        /// <summary>
        /// Raises the DataSourceChanged event.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void OnDataSourceChanged()
        {
            // Subscriber exceptions are caught and reported, so a failing handler does not stop
            // RefreshContent.
            try
            {
                if (DataSourceChanged != null)
                {
                    DataSourceChanged(this, System.EventArgs.Empty);
                }
            }
            catch (Exception e)
            {
                e.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-exception-gui-module", FunctionCode);

                ValidationException.SetNaturalKey(
                    ownerClass,
                    executionOptionsClass,
                    e,
                    internalEntity?.GetNaturalKeyValue(ownerClass, executionOptionsClass));

                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, e);
            }
        }
        #endregion
        #region Deactivate

        /// <summary>
        /// Deactivates the current control when it is being activated. In the sense
        /// that the event handlers have been removed.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public virtual bool Deactivate()
        {
            try
            {
                // Takes this control's toolbar off the shared panel; a later Activate with nothing
                // changed adds it back without rebuilding.
                if (DocumentManager != null &&
                    DocumentManager.DefaultToolStripPanel != null &&
                    toolStrip != null)
                {
                    DocumentManager.DefaultToolStripPanel.Controls.Remove(toolStrip);
                }

                UtilityBase.Current.IsUserPrivileged(ownerClass, executionOptionsClass, FunctionCode, out var isUserPrivileged, out _);

                if (isUserPrivileged)
                {
                    propertyGrid.PropertyValueChanged -= OnPropertyGridPropertyValueChanged;
                }

                // From now on setters only record changes until the next Activate.
                _initialized = false;
            }
            catch (Exception e)
            {
                e.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-exception-gui-module", FunctionCode);

                ValidationException.SetNaturalKey(
                    ownerClass,
                    executionOptionsClass,
                    e,
                    internalEntity?.GetNaturalKeyValue(ownerClass, executionOptionsClass));

                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, e);
            }

            // Every path returns true, even after a reported failure.
            return true;
        }
        #endregion
        #region Initialize

        /// <summary>
        /// This method is called to pass a reference to the Parent Form to a Document. Notice
        /// that when Deactivate is called, the document parent is null.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public virtual void Initialize(IDocumentManager documentManager)
        {
            try
            {
                // Only stores the manager, which Activate later uses for its toolbar handling.
                DocumentManager = documentManager;
            }
            catch (Exception e)
            {
                e.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-exception-gui-module", FunctionCode);

                ValidationException.SetNaturalKey(
                    ownerClass,
                    executionOptionsClass,
                    e,
                    internalEntity?.GetNaturalKeyValue(ownerClass, executionOptionsClass));

                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, e);
            }
        }
        #endregion
        #region DocumentManager
        /// <summary>
        /// Gets or set the document manager vor this panel. Uses the
        /// 'Has-a' relationship instead of the 'Is-a' with IDocument.
        /// </summary>
        protected IDocumentManager DocumentManager { get; private set; }

        #endregion
        #region BaseTitle
        /// <summary> 
        /// Gets the base, unmodified title of an item in the results set.
        /// </summary>
        public virtual string BaseTitle { get { return ((ITranslator)Helpers.Translations).GetTranslation(ownerClass, executionOptionsClass, Factory.EntityFields.LabelPlural)?.Trim(); } }
        #endregion
        #region GetFunction

        /// <summary>
        /// Get the function code that is used for security and mid/layout serialization.
        /// </summary>
        /// <returns>Function code.</returns>
        public string GetFunction()
        {
            return FunctionCode;
        }
        #endregion
        #region AddRowCommandsTo

        /// <summary>
        /// Adds the commands to open, edit and copy the current item to the menu.
        /// </summary>
        /// <param name="menu">Menu to add the commands to.</param>
        public void AddRowCommandsTo(ContextMenuStrip menu)
        {
            // Builds open, edit and copy entries for a context menu with the same privilege rules
            // as the toolbar. Edit and copy share the change privilege on the edit form's
            // function.
            ISummaryBaseForm summaryForm = CreateSummaryForm(ownerClass, executionOptionsClass);

            if (summaryForm != null && UtilityBase.Current.IsUserPrivileged(ownerClass, executionOptionsClass, summaryForm.FunctionCode))
            {
                var openMenuItem = new ToolStripMenuItem(DataContext.Current.Translations.fenladex_open);
                openMenuItem.Click += OnOpenContentClick;
                openMenuItem.ToolTipText =
                    WindowsUIHelper.AddTipTextWithFunction(
                        ownerClass,
                        executionOptionsClass,
                        DataContext.Current.Translations.fenladex_open_summary_supertip,
                        summaryForm.FunctionCode,
                        openMenuItem);

                menu.Items.Add(openMenuItem);
            }

            IDetailsEditBaseForm editForm = CreateEditForm(ownerClass, executionOptionsClass);

            if (editForm != null && UtilityBase.Current.IsUserPrivilegedForChanges(ownerClass, executionOptionsClass, editForm.FunctionCode))
            {
                var editMenuItem = new ToolStripMenuItem(DataContext.Current.Translations.fenladex_edit, editForm.GetEditIconSmall(ownerClass, executionOptionsClass));
                editMenuItem.Click += OnEditContentClick;
                // For a read-only control, edit stays visible but disabled and its tooltip says
                // why; copy stays enabled.
                editMenuItem.Enabled = !ReadOnly;
                editMenuItem.ToolTipText = ReadOnly
                    ? DataContext.Current.Translations.fenladex_row_read_only_supertip
                    : WindowsUIHelper.AddTipTextWithFunction(
                        ownerClass,
                        executionOptionsClass,
                        DataContext.Current.Translations.fenladex_open_edit_details_supertip,
                        editForm.FunctionCode,
                        editMenuItem);

                menu.Items.Add(editMenuItem);

                var copyMenuItem = new ToolStripMenuItem(DataContext.Current.Translations.fenladex_copy_button, editForm.GetAddIconSmall(ownerClass, executionOptionsClass));
                copyMenuItem.Click += OnCopyContentClick;
                copyMenuItem.ToolTipText =
                    WindowsUIHelper.AddTipTextWithFunction(
                        ownerClass,
                        executionOptionsClass,
                        DataContext.Current.Translations.fenladex_open_copy_details_supertip,
                        editForm.FunctionCode,
                        copyMenuItem);

                menu.Items.Add(copyMenuItem);
            }
        }
        #endregion
        #region OnOpenDetailMenuItemClick

        /// <summary>
        /// Opens the summary form for the current item.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void OnOpenMenuItemClick(object sender, EventArgs e)
        {
            try
            {
                ISummaryBaseForm
                    summaryBaseForm = CreateSummaryForm(ownerClass, executionOptionsClass);

                // Nothing is opened without an Item.
                if (Item != null)
                {
                    if (summaryBaseForm.DataItem != null)
                    {
                        summaryBaseForm.SetDataSource(null, Item);
                    }
                    else
                    {
                        summaryBaseForm.SetDataSource(Item, null);
                    }

                    if (summaryBaseForm is Form)
                    {
                        ((Form)summaryBaseForm).Show();
                    }
                }
            }
            catch (Exception e2)
            {
                e2.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-exception-gui-module", FunctionCode);

                ValidationException.SetNaturalKey(
                    ownerClass,
                    executionOptionsClass,
                    e2,
                    internalEntity?.GetNaturalKeyValue(ownerClass, executionOptionsClass));

                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, e2);
            }
        }

        /// <summary>
        /// Opens the edit form with a copy of the current item.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void OnOpenCopyDetailMenuItemClick(object sender, EventArgs e)
        {
            try
            {
                IDetailsEditBaseForm
                    addEditForm                  = CreateEditForm(ownerClass, executionOptionsClass);

                // CloneAsNew produces the copy to be edited. A null Item throws here, and the
                // catch block reports it.
                T1 newEntity = (T1)Item.CloneAsNew(ownerClass, executionOptionsClass);

                EditFormCustomDataSource(addEditForm, newEntity);

                if (addEditForm is Form)
                {
                    Form addEditFormForm = (Form)addEditForm;

                    FormClosedEventHandler formClosed = (o, args) =>
                    {
                        try
                        {
                            // A summary form opens only when the edit form closed with OK and
                            // returned an entity that has a primary key; the grid is refreshed
                            // first. Any other outcome is ignored.
                            if (addEditFormForm.DialogResult != DialogResult.OK)
                            {
                                return;
                            }

                            IDetailsEditBaseForm addEditBaseForm = o as IDetailsEditBaseForm;

                            if (addEditBaseForm == null)
                            {
                                return;
                            }

                            IEntity newItem = addEditBaseForm.Item;

                            if (newItem == null || newItem.GetPrimaryKeyValueNullable(ownerClass, executionOptionsClass) == null)
                            {
                                return;
                            }

                            RefreshContent(ownerClass, executionOptionsClass);

                            ISummaryBaseForm summaryForm =
                                CreateSummaryForm(
                                    ownerClass,
                                    executionOptionsClass);

                            summaryForm.SetDataSource(newItem, null);

                            ((Form)summaryForm).Show();
                        }
                        catch (Exception e2)
                        {
                            e2.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-exception-gui-module", FunctionCode);

                            ValidationException.SetNaturalKey(
                                ownerClass,
                                executionOptionsClass,
                                e2,
                                internalEntity?.GetNaturalKeyValue(ownerClass, executionOptionsClass));

                            ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, e2);
                        }
                    };

                    // The FormClosed subscription is registered with a matching removal, so
                    // releasing the registered handlers detaches it from the edit form.
                    RegisterEventHandler(
                        () =>
                        {
                            addEditFormForm.FormClosed += formClosed;
                        },
                        () =>
                        {
                            addEditFormForm.FormClosed -= formClosed;
                        });


                    ((Form)addEditFormForm).Show();
                }
            }
            catch (Exception e2)
            {
                e2.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-exception-gui-module", FunctionCode);

                ValidationException.SetNaturalKey(
                    ownerClass,
                    executionOptionsClass,
                    e2,
                    internalEntity?.GetNaturalKeyValue(ownerClass, executionOptionsClass));

                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, e2);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void OnAuditMenuItemClick(object sender, EventArgs e)
        {
            ShowAuditForm(ownerClass, executionOptionsClass, this);
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void OnHistoryMenuItemClick(object sender, EventArgs e)
        {
            ShowHistoryForm(ownerClass, executionOptionsClass, this);
        }

        private void OnRefreshToolStripMenuItemClick(object sender, EventArgs e)
        {
            // The main refresh button sets a zero interval, which refreshes once and ends any
            // countdown.
            RefreshInterval = 0;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void OnRefreshOnceMenuItemClick(object sender, EventArgs e)
        {
            // Only entries built by AddTimerMenuItems carry an int Tag; any other sender is
            // ignored.
            if (sender is ToolStripMenuItem toolStripMenuItem)
            {
                var o2 = toolStripMenuItem.Tag;

                if (o2 is int)
                {
                    var timeout = (int)o2;
                    RefreshInterval = timeout;
                }
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void OnOpenContentClick(object sender, EventArgs e)
        {
            OpenSummaryForm();
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void OnEditContentClick(object sender, EventArgs e)
        {
            OpenEditForm();
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void OnCopyContentClick(object sender, EventArgs e)
        {
            OpenCopyForm();
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void OpenSummaryForm()
        {
            try
            {
                ISummaryBaseForm
                    summaryBaseForm = CreateSummaryForm(ownerClass, executionOptionsClass);

                // Unlike the toolbar handler, a missing form or item ends here without any
                // message.
                if (summaryBaseForm == null || Item == null)
                {
                    return;
                }

                if (summaryBaseForm.DataItem != null)
                {
                    summaryBaseForm.SetDataSource(null, Item);
                }
                else
                {
                    summaryBaseForm.SetDataSource(Item, null);
                }

                if (summaryBaseForm is Form)
                {
                    ((Form)summaryBaseForm).Show();
                }
            }
            catch (Exception e)
            {
                ProcessException(e);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void OpenEditForm()
        {
            Form editForm;

            try
            {
                IDetailsEditBaseForm addEditForm = CreateEditForm(ownerClass, executionOptionsClass);

                if (addEditForm == null || Item == null)
                {
                    return;
                }

                // The live Item is edited, not a copy, which is why the grid is refreshed after
                // the dialog is accepted.
                EditFormCustomDataSource(addEditForm, Item);

                editForm = addEditForm as Form;

                if (editForm != null)
                {
                    // The lambda captures editForm, so DialogResult is read from the form that
                    // closed; only OK refreshes the grid.
                    editForm.FormClosed += (sender, args) =>
                    {
                        try
                        {
                            if (editForm.DialogResult == DialogResult.OK)
                            {
                                RefreshContent(ownerClass, executionOptionsClass);
                            }
                        }
                        catch (Exception e2)
                        {
                            ProcessException(e2);
                        }
                    };

                    editForm.Show();
                }
            }
            catch (Exception e)
            {
                ProcessException(e);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void OpenCopyForm()
        {
            Form editForm;

            try
            {
                IDetailsEditBaseForm addEditForm = CreateEditForm(ownerClass, executionOptionsClass);

                if (addEditForm == null || Item == null)
                {
                    return;
                }

                T1 newEntity = (T1)Item.CloneAsNew(ownerClass, executionOptionsClass);

                EditFormCustomDataSource(addEditForm, newEntity);

                editForm = addEditForm as Form;

                if (editForm != null)
                {
                    editForm.FormClosed += (sender, args) =>
                    {
                        try
                        {
                            if (editForm.DialogResult != DialogResult.OK)
                            {
                                return;
                            }

                            // The saved entity is taken from the closing form. Without one, or
                            // without a primary key, no summary form is opened.
                            IEntity newItem = (sender as IDetailsEditBaseForm)?.Item;

                            if (newItem == null)
                            {
                                return;
                            }

                            if (newItem.GetPrimaryKeyValueNullable(ownerClass, executionOptionsClass) == null)
                            {
                                return;
                            }

                            RefreshContent(ownerClass, executionOptionsClass);

                            ISummaryBaseForm summaryBaseForm = CreateSummaryForm(ownerClass, executionOptionsClass);

                            if (summaryBaseForm != null)
                            {
                                summaryBaseForm.SetDataSource(newItem, null);

                                if (summaryBaseForm is Form summaryForm)
                                {
                                    summaryForm.Show();
                                }
                            }
                        }
                        catch (Exception e2)
                        {
                            ProcessException(e2);
                        }
                    };

                    editForm.Show();
                }
            }
            catch (Exception e)
            {
                ProcessException(e);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void ProcessException(Exception e)
        {
            // Shared reporting for the open, edit and copy paths. It reads Item rather than
            // internalEntity, so building the natural key can trigger a fetch from a data item.
            e.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-exception-gui-module", FunctionCode);

            ValidationException.SetNaturalKey(
                ownerClass,
                executionOptionsClass,
                e,
                Item?.GetNaturalKeyValue(ownerClass, executionOptionsClass));

            ApplicationErrorHelper.HandleUnexpectedException(
                ownerClass,
                executionOptionsClass,
                null,
                e);
        }
        #endregion

        #region RefreshContent
        /// <summary>
        /// Refreshes the view.
        /// </summary>
        public void RefreshContent(GlobalState owner, ExecutionOptions executionOptions)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Refresh contents of property grid with function '{FunctionCode}'.",
                "itgenpge006",
                null,
                null,
                null,
                null,
                LoggingLevel.Debug);

            try
            {
                // Layout is suspended for the rebuild and resumed in the finally block, even when
                // Activate fails.
                SuspendLayout();

                _needsRefresh = true;

                // DataSourceChanged is raised before the rebuild, so subscribers run while the old
                // grid is still shown.
                OnDataSourceChanged();

                // For a data-item source the cached entity is dropped, so Activate's read of Item
                // fetches current data. A directly set entity is kept and only redrawn.
                if (DataItem != null)
                {
                    internalEntity = null;
                }

                // While inactive, only the dirty flag remains for the next activation.
                if (_initialized)
                {
                    Activate();
                }
            }
            catch (Exception e)
            {
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-gui-module", FunctionCode);

                ValidationException.SetNaturalKey(
                    owner,
                    executionOptions,
                    e,
                    internalEntity?.GetNaturalKeyValue(owner, executionOptions));

                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e);
            }
            finally
            {
                ResumeLayout(true);
            }
        }
        #endregion
        #region CreateInstance (ICreateInstance)

        /// <summary>
        /// Creates a new instance of the control.
        /// </summary>
        /// <returns>New control instance.</returns>
        internal PropertyGridBase<T0, T1, T2, EF, R, EI> CreateInstance()
        {
            // Activator.CreateInstance(Type) throws MissingMethodException when the concrete type
            // has no public parameterless constructor, and the base class only declares a
            // constructor that takes arguments.
            var controlInstance = Activator.CreateInstance(GetType()) as PropertyGridBase<T0, T1, T2, EF, R, EI>;

            if (controlInstance != null)
            {
                return controlInstance;
            }

            throw new DraritixSystemException(
                      ownerClass,
                      executionOptionsClass,
                      "itgenpge017",
                      "Property grid could not be instantiated.");
        }

        /// <summary>
        /// Creates a new instance of the control.
        /// </summary>
        /// <returns>New control instance.</returns>
        IReadOnlyControlFromEntity<T1> IReadOnlyControlFromEntity<T1>.CreateInstance()
        {
            var parent = CreateInstance();

            // The interface variant marks the new instance read-only before returning it, so that
            // instance never forwards edits.
            parent.ReadOnly = true;

            return parent;
        }

        void IReadOnlyControlFromEntity<T1>.SetItem(T1 entity)
        {
            // Goes through the typed SetDataSource, which also ends multi-select mode.
            SetDataSource(entity);
        }

        Control IReadOnlyControlFromEntity<T1>.Control => this;
        #endregion

        #region HelpTopic
        /// <summary>
        /// Gets the help topic of this control.
        /// </summary>
        public virtual string HelpTopic { get { return null; } }
        #endregion

        #region GetIconSmallSingular

        /// <summary>
        /// Returns the small 16x16 icon for singular on the errorlist as bitmap. Can be null.
        /// </summary>
        /// <param name="owner">Local state.</param>
        /// <param name="executionOptions">Options for execution.</param>
        public virtual Image GetIconSmallSingular(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Singular icons come straight from the entity information; the non-singular getters
            // below add fallbacks.
            return EntityInformation.GetIconSmallSingular(owner, executionOptions);
        }
        #endregion

        #region GetIconMediumSingular

        /// <summary>
        /// Returns the 32x32 medium icon on the errorlist for singular as bitmap. Can be null.
        /// </summary>
        /// <param name="owner">Local state.</param>
        /// <param name="executionOptions">Options for execution.</param>
        public virtual Image GetIconMediumSingular(GlobalState owner, ExecutionOptions executionOptions)
        {
            return EntityInformation.GetIconMediumSingular(owner, executionOptions);
        }
        #endregion

        #region GetIconLargeSingular

        /// <summary>
        /// Returns the 64x64 large icon on the errorlist for singular as bitmap. Can be null.
        /// </summary>
        /// <param name="owner">Local state.</param>
        /// <param name="executionOptions">Options for execution.</param>
        public virtual Image GetIconLargeSingular(GlobalState owner, ExecutionOptions executionOptions)
        {
            return EntityInformation.GetIconLargeSingular(owner, executionOptions);
        }

        #endregion

        #region GetIconSmall

        /// <summary>
        /// Returns the small 16x16 icon as bitmap, from the icon URL column. Can be null. Otherwise fetched or default.
        /// in case of unavailabilities and generic information.
        /// </summary>
        /// <param name="owner">Local state.</param>
        /// <param name="executionOptions">Options for execution.</param>
        public virtual Image GetIconSmall(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Fallback chain: the entity icon, then the icon found at this function's icon URL,
            // then the built-in 16-pixel resource.
            var icon = GetIconSmallSingular(owner, executionOptions);

            if (icon == null)
            {
                icon = ImageUtility.GetImageFromUrl(owner, executionOptions, DataContext.Current,
                    UtilityBase.Current.GetIconUrlFromFunction(owner, executionOptions, FunctionCode));
            }

            if (icon == null)
            {
                icon = Resources.details_16;
            }

            return icon;
        }

        #endregion

        #region GetIconMedium

        /// <summary>
        /// Returns the medium 32x32 icon, from the icon URL column. Can be null. Otherwise fetched or default.
        /// in case of unavailabilities and generic information.
        /// </summary>
        /// <param name="owner">Local state.</param>
        /// <param name="executionOptions">Options for execution.</param>
        public virtual Image GetIconMedium(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Same chain as GetIconSmall, with the 32-pixel resource as last resort.
            var icon = GetIconMediumSingular(owner, executionOptions);

            if (icon == null)
            {
                icon = ImageUtility.GetImageFromUrl(owner, executionOptions, DataContext.Current,
                    UtilityBase.Current.GetIconUrlFromFunction(owner, executionOptions, FunctionCode));
            }

            return icon ?? Resources.details_32;
        }

        #endregion

        #region GetIconLarge

        /// <summary>
        /// Returns the large 64x64 icon, from the icon URL column. Can be null. Otherwise fetched or default.
        /// in case of unavailabilities and generic information.
        /// </summary>
        /// <param name="owner">Local state.</param>
        /// <param name="executionOptions">Options for execution.</param>
        public virtual Image GetIconLarge(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Same chain as GetIconSmall, with the 64-pixel resource as last resort.
            var icon = GetIconLargeSingular(owner, executionOptions);

            if (icon == null)
            {
                icon = ImageUtility.GetImageFromUrl(owner, executionOptions, DataContext.Current,
                    UtilityBase.Current.GetIconUrlFromFunction(owner, executionOptions, FunctionCode));
            }

            return icon ?? Resources.details_64;
        }
        #endregion

        #region Title

        /// <summary>
        /// Retrieves the name of the control.
        /// Implementation of IControlWithIcon.
        /// </summary>
        public virtual string Title
        {
            get
            {
                // Uses the translated singular label, trimmed; a null or empty result falls back
                // to the unknown-text translation.
                string titleSingular = ((ITranslator)Helpers.Translations).GetTranslation(
                    ownerClass, executionOptionsClass,
                    Factory.EntityFields.LabelSingular)?.Trim();

                return string.IsNullOrEmpty(titleSingular) ? DataContext.Current.Translations.fenladex_unknown : titleSingular;
            }
        }

        #endregion

        #region IsEditControl

        /// <summary>
        /// Retrieves the feature that the control can be interacted with.
        /// Can for example be used for the ForeColor.
        /// Implementation of IControlWithIcon.
        /// </summary>
        public virtual bool IsEditControl
        {
            get { return true; }
        }
        #endregion

        #region GetKeywords

        /// <summary>
        /// Retrieves the keywords of the control.
        /// Implementation of IControlWithIcon.
        /// </summary>
        /// <param name="executionOptions">Settings.</param>
        public List<string> GetKeywords(ExecutionOptions executionOptions)
        {
            // The capacity is only a starting size based on the number of categories; more entries
            // can be added.
            var result = new List<string>(CellDefinitions.Values.Count);

            var titleSingular = ((ITranslator)Helpers.Translations).GetTranslation(
                ownerClass, executionOptions,
                Factory.EntityFields.LabelPlural)?.Trim();

            // The trimmed plural label comes first when it is present.
            if (!string.IsNullOrEmpty(titleSingular))
            {
                result.Add(titleSingular);
            }

            foreach (PropertyCategoryDefinition categoryDefinition in CellDefinitions.Values)
            {
                // A default category without fields is skipped entirely. A default category with
                // fields contributes its field names but never its own name.
                if (categoryDefinition.IsDefault && categoryDefinition.Count == 0)
                {
                    continue;
                }

                if (!categoryDefinition.IsDefault)
                {
                    string title = ((ITranslator)Helpers.Translations).GetTranslation(
                        ownerClass, executionOptions,
                        categoryDefinition.Name);

                    // Exists with Equals gives exact, case-sensitive de-duplication. Example: two
                    // fields whose names translate to the same caption add it once.
                    if (!string.IsNullOrEmpty(title) && !result.Exists(h => h.Equals(title)))
                    {
                        result.Add(title);
                    }
                }

                foreach (PropertyFieldDefinition definition in categoryDefinition.Values)
                {
                    string title2 = ((ITranslator)Helpers.Translations).GetTranslation(
                        ownerClass, executionOptions,
                        definition.Name);

                    if (!string.IsNullOrEmpty(title2) && !result.Exists(h => h.Equals(title2)))
                    {
                        result.Add(title2);
                    }
                }
            }

            return result;
        }
        #endregion

        #region IEventHandlerHelper
        /// <summary>
        /// The explicit implementation forwards to the inherited registration helper.
        /// </summary>
        void IEventHandlerHelper.RegisterEventHandler(Action add, Action remove)
        {
            RegisterEventHandler(add, remove);
        }
        #endregion

        #region Support for IURLConnection

        /// <summary>
        /// Indicates whether the refresh of the control is currently going on.
        /// Since the actual refresh from a remote connection can take some time, for
        /// example due to background loading of other entities,
        /// this delivers the opportunity to disable editing
        /// while refreshing the results.
        /// </summary>
        public bool IsRefreshing { get; protected set; }


        /// <summary>
        /// Controls serialization of the IsRefreshing property.
        /// </summary>
        /// <returns>false.</returns>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Framework")]
        public bool ShouldSerializeIsRefreshing()
        {
            return false;
        }

        /// <summary>
        /// Gets or sets the panel refresh interval in seconds.
        /// </summary>
        public int RefreshInterval
        {
            get { return automaticRefreshTimeoutInSeconds; }
            set
            {
                // Any new value resets the deadline to DateTime.MinValue, so the next timer
                // completion treats the wait as over.
                automaticRefreshTimeoutInSeconds = value;
                timerWaitingEndTimeUtc = DateTime.MinValue;

                try
                {
                    // The check mark moves to the new interval's entry before any other work,
                    // which needs the refresh button to exist.
                    RefreshTimerStatusButtonImage();

                    // A running wait is only cancelled, and its completion then sees the expired
                    // deadline and refreshes. Otherwise a positive interval starts a one-second
                    // tick that refreshes right after and then counts down, zero refreshes
                    // synchronously here, and a negative value only moves the check mark.
                    if (timerWorker.IsBusy)
                    {
                        timerWorker.CancelAsync();
                    }
                    else if (automaticRefreshTimeoutInSeconds > 0)
                    {
                        timerWorker.RunWorkerAsync();
                    }
                    else if (automaticRefreshTimeoutInSeconds == 0)
                    {
                        // IsRefreshing brackets the synchronous refresh so other code can see that
                        // a refresh is under way.
                        IsRefreshing = true;
                        RefreshContent(ownerClass, executionOptionsClass);
                        SetRefreshButtonText(DataContext.Current.Translations.fenladex_refresh_button);
                        IsRefreshing = false;
                    }
                }
                catch (Exception e)
                {
                    e.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-exception-gui-module", FunctionCode);

                    ValidationException.SetNaturalKey(
                        ownerClass,
                        executionOptionsClass,
                        e,
                        internalEntity?.GetNaturalKeyValue(ownerClass, executionOptionsClass));

                    ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, e);
                }
            }
        }

        /// <summary>
        /// Controls serialization of the RefreshInterval property.
        /// </summary>
        /// <returns>false.</returns>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Framework")]
        public bool ShouldSerializeRefreshInterval()
        {
            return false;
        }

        private void RefreshTimerStatusButtonImage()
        {
            // Every drop-down entry is cast to ToolStripMenuItem with an int Tag, as
            // AddTimerMenuItems creates them. The entry whose seconds equal RefreshInterval gets
            // the green image and the others none.
            foreach (ToolStripMenuItem refreshMenuItem in refreshToolStripMenu.DropDownItems)
            {
                if (((int)refreshMenuItem.Tag) == RefreshInterval)
                {
                    refreshMenuItem.Image = Resources.green_16;
                }
                else
                {
                    refreshMenuItem.Image = null;
                }
            }
        }

        /// <summary>
        /// Schedules an update of the results set using the user interface thread.
        /// </summary>
        public void WaitForApplyRefresh()
        {
            try
            {
                // Moves the deadline interval seconds into the future. Example: with 30 s the
                // deadline is now plus 30 s, and after the first one-second tick the button shows
                // about 00:29.
                timerWaitingEndTimeUtc = DateTime.UtcNow.AddSeconds(automaticRefreshTimeoutInSeconds);

                // A running tick picks up the new deadline at its next completion, so only one
                // wait loop runs at a time.
                if (!timerWorker.IsBusy && IsHandleCreated)
                {
                    timerWorker.RunWorkerAsync();
                }
                else
                {
                    DraritixTrace.WriteLine(
                        ownerClass,
                        executionOptionsClass,
                        $"{Name}: already waiting. Update timer.",
                        "itgenpge007",
                        null,
                        null,
                        null,
                        null,
                        LoggingLevel.Debug);

                    // Do nothing, worker will continue.
                }
            }
            catch (Exception e)
            {
                e.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-exception-gui-module", FunctionCode);

                ValidationException.SetNaturalKey(
                    ownerClass,
                    executionOptionsClass,
                    e,
                    internalEntity?.GetNaturalKeyValue(ownerClass, executionOptionsClass));

                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, e);
            }
        }

        private void OnApplyRefresh()
        {
            try
            {
                // Only one refresh worker runs at a time. A request while it is busy, or before
                // the handle exists, sets needsRefetch, so the running loop repeats or
                // OnHandleCreated replays the request.
                if (!asyncRefreshWorker.IsBusy && IsHandleCreated)
                {
                    asyncRefreshWorker.RunWorkerAsync();
                }
                else
                {
                    DraritixTrace.WriteLine(
                        ownerClass,
                        executionOptionsClass,
                        $"{Name}: Action skipped!",
                        "itgenpge008",
                        null,
                        null,
                        null,
                        null,
                        LoggingLevel.Debug);

                    // Wait for a next chance.
                    needsRefetch = true;
                }
            }
            catch (Exception e)
            {
                e.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-exception-gui-module", FunctionCode);

                ValidationException.SetNaturalKey(
                    ownerClass,
                    executionOptionsClass,
                    e,
                    internalEntity?.GetNaturalKeyValue(ownerClass, executionOptionsClass));

                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, e);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void AsyncRefreshWorkerOnRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            DraritixTrace.WriteLine(
                ownerClass,
                executionOptionsClass,
                $"{Name}: Worker completed...",
                "itgenpge009",
                null,
                null,
                null,
                null,
                LoggingLevel.Debug);

            // After each refresh, an active interval starts a new countdown, giving the cycle
            // wait, refresh, wait.
            if (automaticRefreshTimeoutInSeconds > 0 && !timerWorker.IsBusy)
            {
                // Resume waiting.
                WaitForApplyRefresh();
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void AsyncRefreshWorkerOnDoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Runs on a thread-pool thread, so the refresh is marshalled with Invoke. Invoke
                // blocks this worker until the UI thread finishes, which keeps the worker busy for
                // the whole refresh.
                if (IsHandleCreated && !IsDisposed && !Disposing)
                {
                    Invoke(
                        (MethodInvoker)(
                            delegate
                        {
                            // Repeats while needsRefetch was raised again during RefreshContent,
                            // for example by an OnApplyRefresh call that found this worker busy,
                            // so a request made during a refresh is not lost.
                            do
                            {
                                needsRefetch = false;

                                IsRefreshing = true;
                                RefreshContent(ownerClass, executionOptionsClass);
                                IsRefreshing = false;

                                if (needsRefetch)
                                {
                                    DraritixTrace.WriteLine(
                                        ownerClass,
                                        executionOptionsClass,
                                        $"{Name}: Needs refetch.",
                                        "itgenpge010",
                                        null,
                                        null,
                                        null,
                                        null,
                                        LoggingLevel.Debug);
                                }
                            }
                            while (needsRefetch);
                        }));
                }
                else
                {
                    // Wait for a next chance.
                    needsRefetch = true;
                }
            }
            catch (ObjectDisposedException)
            {
                // Safely ignoring exception since the user might have closed the window before last
                // resume.
            }
            catch (Exception e2)
            {
                e2.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-exception-gui-module", FunctionCode);

                ValidationException.SetNaturalKey(
                    ownerClass,
                    executionOptionsClass,
                    e2,
                    internalEntity?.GetNaturalKeyValue(ownerClass, executionOptionsClass));

                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, e2);
            }
        }

        private void TimerWorkerOnRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A cancelled wait is treated as expired.
            if (e.Cancelled)
            {
                timerWaitingEndTimeUtc = DateTime.MinValue;
            }

            // Once the deadline has passed the refresh is requested; when an interval is active,
            // the refresh worker's completion starts the next countdown.
            if (DateTime.UtcNow > timerWaitingEndTimeUtc)
            {
                DraritixTrace.WriteLine(
                    ownerClass,
                    executionOptionsClass,
                    $"{Name}: Waiting done. Apply filter...",
                    "itgenpge011",
                    null,
                    null,
                    null,
                    null,
                    LoggingLevel.Debug);

                OnApplyRefresh();

                // With a zero interval the button goes back to its plain caption, removing a
                // leftover countdown.
                if (automaticRefreshTimeoutInSeconds == 0)
                {
                    SetRefreshButtonText(DataContext.Current.Translations.fenladex_refresh_button);
                }
            }
            else if (!IsDisposed && !Disposing)
            {
                DraritixTrace.WriteLine(
                    ownerClass,
                    executionOptionsClass,
                    $"{Name}: Waiting done. Keep waiting...",
                    "itgenpge012",
                    null,
                    null,
                    null,
                    null,
                    LoggingLevel.Debug);

                // The remaining time is shown as minutes and seconds next to the caption; for
                // example, 90 seconds left displays as 01:30.
                TimeSpan timeLeft = timerWaitingEndTimeUtc - DateTime.UtcNow;

                SetRefreshButtonText(
                    StringifyFormat.FormatSafe(
                        "{0} ({1:mm\\:ss})", DataContext.Current.Translations.fenladex_refresh_button, timeLeft));

                // The next one-second tick starts only while the handle exists and an interval is
                // active; otherwise the wait loop ends here.
                if (!timerWorker.IsBusy && IsHandleCreated && automaticRefreshTimeoutInSeconds > 0)
                {
                    DraritixTrace.WriteLine(
                        ownerClass,
                        executionOptionsClass,
                        $"{Name}: Waiting done. Keep still waiting...",
                        "itgenpge013",
                        null,
                        null,
                        null,
                        null,
                        LoggingLevel.Debug);

                    // Resume waiting.
                    timerWorker.RunWorkerAsync();
                }
                else
                {
                    DraritixTrace.WriteLine(
                        ownerClass,
                        executionOptionsClass,
                        $"{Name}: Wait completed... Just update timer",
                        "itgenpge014",
                        null,
                        null,
                        null,
                        null,
                        LoggingLevel.Debug);

                    if (automaticRefreshTimeoutInSeconds == 0)
                    {
                        SetRefreshButtonText(DataContext.Current.Translations.fenladex_refresh_button);
                    }
                }
            }
            else
            {
                DraritixTrace.WriteLine(
                    ownerClass,
                    executionOptionsClass,
                    $"{Name}: Disposed!",
                    "itgenpge015",
                    null,
                    null,
                    null,
                    null,
                    LoggingLevel.Debug);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void TimerWorkerOnDoWork(object sender, DoWorkEventArgs e)
        {
            DraritixTrace.WriteLine(
                ownerClass,
                executionOptionsClass,
                $"{Name}: Start waiting...",
                "itgenpge016",
                null,
                null,
                null,
                null,
                LoggingLevel.Debug);

            // One tick is a blocking one-second sleep that never checks CancellationPending, so a
            // cancel takes effect only when the sleep ends. The completion handler makes every
            // decision.
            Thread.Sleep(1000);
        }

        /// <summary>
        /// Schedules on the main-thread to update the text on the refresh toolstrip button.
        /// </summary>
        /// <param name="text"></param>
        private void SetRefreshButtonText(string text)
        {
            // Can be reached from worker completions off the UI thread, so it calls itself again
            // through Invoke and sets the button text only on the UI thread.
            if (InvokeRequired)
            {
                Invoke((MethodInvoker)(() => SetRefreshButtonText(text)));
                return;
            }

            refreshToolStripMenu.Text = text;
        }
        #endregion

        private void RegisterEventHandlers()
        {
            // Subscribes to the connection manager's status events through RegisterEventHandler
            // with a matching removal, so this subscription is undone together with the others.
            var manager = DataContext.Current.GetConnectionManager(ownerClass, executionOptionsClass);

            RegisterEventHandler(
                () =>
                {
                    manager.StatusChange += OnStatusChanged;
                },
                () =>
                {
                    manager.StatusChange -= OnStatusChanged;
                });
        }

        private void ApplyPendingRefresh()
        {
            // Goes through OnApplyRefresh, so a busy worker again leaves needsRefetch set.
            OnApplyRefresh();
        }

        private void DisposeToolStrip()
        {
            // Disposes whichever toolbar is current at the time of the call.
            toolStrip?.Dispose();
        }
    }
}
