/*
 * Provides an abstract, generic Windows Forms pane that edits one entity. A subclass supplies cell
 * definitions, and from them Activate builds a grid of labels and editors bound to the entity,
 * with required-field and format validation shown through an error provider. Callers first choose
 * a data source with one of the SetDataSource variants. Each variant stores the item, data item or
 * relation and sets the changed flags, and it re-runs Activate only when the pane is already
 * active. The Item getter loads the entity lazily from those fields. Saving runs PrepareSave,
 * ExecuteSave and CompleteSave in order, and SaveInBackground moves only ExecuteSave to a pool
 * thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// DetailEditPane
/// </summary>
public abstract class DetailsEditBase<T0, T1, F, EF, R, EI> : AdvancedControl, IDataSourceEntity<T0, T1, F, EF, R>, IGenericUIComponent, IEventHandlerHelper, IDocument, IDetailsEditBase
    where T0 : EntityCollectionBase<T1>, new()
    where T1 : EntityBase
    where F : FactoryBase<T1, T0, EF, R>, new()
    where EF : EntityFieldCollection
    where R : RelationCollection
    where EI : EntityInformation<T1>, new()
{
    #region Constants

    /// <summary>
    /// Key under which FunctionCode is added to an exception's Data before the error is shown to
    /// the user. Every catch block in the pane uses it.
    /// </summary>
    private const string ConstExceptionGuiModule                  = "draritix-exception-gui-module";
    /// <summary>
    /// These two keys record the runtime type name of the pane and of its factory. The Item getter
    /// adds both before rethrowing, and the outer catch of Activate adds the first.
    /// </summary>
    private const string ConstDraritixDetailsEditBaseType        = "draritix-detailseditbase-type";
    private const string ConstDraritixDetailsEditBaseFactoryType = "draritix-detailseditbase-factory-type";

    /// <summary>
    /// Display control keys, compared exactly and case-sensitively with
    /// DetailsEditFieldDefinition.DisplayControl in CreateEditControl, RefreshControlFor and the
    /// post-text layout. A definition must use these lowercase strings, or the editable branch
    /// throws for an unknown type. CreateTextBoxControl compares against string literals with the
    /// same values.
    /// </summary>
    private const string ConstControlCheckbox         = "checkbox";
    private const string ConstControlCurrency         = "currency";
    private const string ConstControlAmount           = "amount";
    private const string ConstControlInteger          = "integer";
    private const string ConstControlPercentage       = "percentage";
    private const string ConstControlDatetime         = "datetime";
    private const string ConstControlDate             = "date";
    private const string ConstControlTime             = "time";
    private const string ConstControlText             = "text";
    private const string ConstControlColor            = "color";
    private const string ConstControlTextWithButton   = "textwithbutton";
    private const string ConstControlEmailAddress     = "emailaddress";
    private const string ConstDisplayControlTelephone = "telephone";
    private const string ConstControlUrl              = "url";
    private const string ConstControlTextarea         = "textarea";
    private const string ConstControlPLSQL            = "plsql";
    private const string ConstControlPicklist         = "picklist";
    private const string ConstControlIcon             = "icon";
    private const string ConstControlImageFromUrl     = "imagefromurl";
    private const string ConstControlCustom           = "custom";
    private const string ConstControlFile             = "file";

    /// <summary>
    /// The quoted separators keep '-', ':' and the space literal whatever the current culture's
    /// separators are. These are the fallback formats for read-only date, time and datetime labels
    /// when the definition has no Format. The picker factories at the end repeat the same patterns
    /// as literals.
    /// </summary>
    private const string ConstDateTimeFormat = "dd'-'MM'-'yyyy' 'HH':'mm':'ss";
    private const string ConstDateFormat     = "dd'-'MM'-'yyyy";
    private const string ConstTimeFormat     = "HH':'mm':'ss";

    /// <summary>
    /// Line counts are used when a textarea or plsql definition has no Height. The maximum height
    /// caps the multiline plsql text box that CreateTextBoxControl builds, at 200 px.
    /// </summary>
    private const int ConstTextareaDefaultLineCount          = 6;
    private const int ConstMultilineTextboxDefaultLineCount  = 6;
    private const int ConstTextboxMaximumHeight              = 200;

    #endregion Constants

    #region Fields

    /// <summary>
    /// _isFirstInitialize stays true from the constructor until the first full build in Activate.
    /// _isDataSourceChanged is set by every data source setter and by RefreshContent, and is
    /// cleared after a rebuild. _isDataSourceSet is checked by Activate before it builds anything.
    /// _isDataSourceActivated is set at the end of Activate and cleared by Deactivate, so the
    /// setters call Activate again only while the pane is shown. The language flag is set by
    /// OnStatusChange and cleared after the refresh that it triggers.
    /// </summary>
    private bool _isFirstInitialize;
    private bool _isDataSourceChanged;
    private bool _isDataSourceSet;
    private bool _isDataSourceActivated;
    private bool _isRefreshOnLanguageChangeRequested;

    /// <summary>
    /// The error provider and the required icon are replaced on every rebuild, with the old
    /// instances disposed first. The tool strip is created once and then reused across rebuilds.
    /// </summary>
    private ErrorProvider? _validationErrorProvider;
    private Icon? _validationImageRequired;
    private ToolStrip? _toolStrip;

    /// <summary>
    /// _item can be null until the Item getter creates or fetches it. _dataItem holds the clicked
    /// row, or the parent entity in the relation case. _parentRelation lets the Item getter build a
    /// filter. _entityPrevious is the entity whose FieldChanged this pane is subscribed to, kept so
    /// that the handler can be removed later.
    /// </summary>
    private F _factory;
    private T1 _item;
    private object? _dataItem;
    private object? _dataSource2;
    private EntityRelation? _parentRelation;
    private T1 _entityPrevious;

    /// <summary>
    /// The Lazy wrapper makes GetCellDefinitions run at most once per instance, on first use of
    /// CellDefinitions, and its result is then shared by layout, validation, lookups and Dispose.
    /// </summary>
    private readonly Lazy<DetailsEditCellDefinitionCollection> _cellDefinitions;
    private readonly ToolStripButtonCollection _customToolStripButtons;

    /// <summary>
    /// Private delegate fields back the explicit event accessors, so Dispose can drop subscribers
    /// by assigning null. The generic and the non-generic saving and saved handlers are kept apart
    /// and raised one after the other.
    /// </summary>
    private EventHandler? _dataSourceChanged;
    private TitleChangedEventHandler? _titleChanged;
    private FieldChangedEventHandler<T1>? _fieldChanged;
    private ItemSavingEventHandler<T1>? _itemSaving;
    private ItemSavedEventHandler<T1>? _itemSaved;
    private ItemSavingEventHandler? _itemSavingCompatible;
    private ItemSavedEventHandler? _itemSavedCompatible;
    private EventHandler? _beforeInitialize;
    private EventHandler? _afterInitialize;
    private EventHandler? _beforeActivate;
    private EventHandler? _afterActivate;

    /// <summary>
    /// Created on the first read of the EntityInformation property through the new() constraint on
    /// EI.
    /// </summary>
    private EI _ei;

    /// <summary>
    /// Both focus targets are assigned only while they are still null. _firstFocusableControlAny
    /// takes the first enabled, editable control. _firstFocusableControlUser prefers one whose
    /// field is not already filled on a new item, and falls back to Any at the end of the build.
    /// </summary>
    private Control? _firstFocusableControlUser;
    private Control? _firstFocusableControlAny;

    /// <summary>
    /// Null means the check has not run yet. IsLegacyDetailsEditSave computes the value once by
    /// reflection and then reuses it.
    /// </summary>
    private bool? _isLegacyDetailsEditSave;

    private IDocumentManager? _documentManager;

    #endregion Fields

    #region Constructor

    /// <summary>
    /// Default constructor.
    /// </summary>
    public DetailsEditBase()
    {
        // Set to true so that the first Activate builds all controls and calls InitializeDocument.
        _isFirstInitialize = true;
        // Only a delegate is stored here. The abstract GetCellDefinitions is therefore not called
        // from the base constructor, and it runs after the subclass constructor has finished.
        _cellDefinitions = new Lazy<DetailsEditCellDefinitionCollection>(GetCellDefinitions);
        // The collection receives this pane. Activate copies its buttons into the tool strip on
        // each rebuild, and after a language change they are cleared so InitializeDocument can add
        // them again.
        _customToolStripButtons = new ToolStripButtonCollection(this);
    }

    #endregion Constructor

    /// <summary>
    /// Returns the definitions of the cells to show.
    /// </summary>
    protected abstract DetailsEditCellDefinitionCollection GetCellDefinitions();

    #region IDataSourceEntity Members

    #region DataSourceChanged

    /// <summary>
    /// Raised when the data source has changed.
    /// </summary>
    public event EventHandler DataSourceChanged
    {
        // Plain delegate combination. Handlers are invoked in the order in which they were added.
        add => _dataSourceChanged += value;
        remove => _dataSourceChanged -= value;
    }

    #endregion DataSourceChanged

    #region TitleChanged

    /// <summary>
    /// Raised when the property value has changed.
    /// </summary>
    public event TitleChangedEventHandler TitleChanged
    {
        add => _titleChanged += value;
        remove => _titleChanged -= value;
    }

    #endregion TitleChanged

    #region FieldChanged

    /// <summary>
    /// Raised when a field value has changed.
    /// </summary>
    public event FieldChangedEventHandler<T1>? FieldChanged
    {
        add => _fieldChanged += value;
        remove => _fieldChanged -= value;
    }

    #endregion FieldChanged

    #region ItemSaving

    /// <summary>
    /// Raised before the item is saved.
    /// </summary>
    public event ItemSavingEventHandler<T1>? ItemSaving
    {
        add => _itemSaving += value;
        remove => _itemSaving -= value;
    }

    /// <summary>
    /// Raised before the item is saved.
    /// </summary>
    event ItemSavingEventHandler IDetailsEditBase.ItemSaving
    {
        // Handlers added through the IDetailsEditBase interface go to a separate field.
        // PrepareSave raises them after the generic ItemSaving handlers, and a cancel from either
        // set stops the save.
        add => _itemSavingCompatible += value;
        remove => _itemSavingCompatible -= value;
    }

    #endregion ItemSaving

    #region ItemSaved

    /// <summary>
    /// Raised when the item is saved.
    /// </summary>
    public event ItemSavedEventHandler<T1>? ItemSaved
    {
        add => _itemSaved += value;
        remove => _itemSaved -= value;
    }

    /// <summary>
    /// Raised when the item is saved.
    /// </summary>
    event ItemSavedEventHandler IDetailsEditBase.ItemSaved
    {
        // Raised by CompleteSave right after the generic ItemSaved handlers, with the non-generic
        // argument type.
        add => _itemSavedCompatible += value;
        remove => _itemSavedCompatible -= value;
    }

    #endregion ItemSaved

    #region BeforeInitialize

    /// <summary>
    /// Raised before the initialize step.
    /// </summary>
    public event EventHandler BeforeInitialize
    {
        // Raised only on activations that rebuild the controls, after the BEFORE_INITIALIZE add-in
        // event and before layout is suspended.
        add => _beforeInitialize += value;
        remove => _beforeInitialize -= value;
    }

    #endregion BeforeInitialize

    #region AfterInitialize

    /// <summary>
    /// Raised after the initialize step.
    /// </summary>
    public event EventHandler AfterInitialize
    {
        // Raised after painting and layout have resumed. It is also raised when the build threw,
        // because that exception is caught and reported inside Activate.
        add => _afterInitialize += value;
        remove => _afterInitialize -= value;
    }

    #endregion AfterInitialize

    #region BeforeActivate

    /// <summary>
    /// Raised before the activate step.
    /// </summary>
    public event EventHandler BeforeActivate
    {
        // Raised only inside the rebuild block of Activate, so a plain re-activation without a
        // data change does not raise it.
        add => _beforeActivate += value;
        remove => _beforeActivate -= value;
    }

    #endregion BeforeActivate

    #region AfterActivate

    /// <summary>
    /// Raised after the activate step.
    /// </summary>
    public event EventHandler AfterActivate
    {
        // Raised on every Activate that passes the access and data source checks, before new or
        // copied items are initialized.
        add => _afterActivate += value;
        remove => _afterActivate -= value;
    }

    #endregion AfterActivate

    /// <summary>
    /// Runs whenever a window handle is created for the pane, and each run registers another
    /// subscription pair.
    /// </summary>
    protected override void OnHandleCreated(EventArgs e)
    {
        base.OnHandleCreated(e);

        // Status events are subscribed and unsubscribed through RegisterEventHandler, which pairs
        // the add and remove actions.
        ConnectionManager manager = DataContext.Current.GetConnectionManager(ownerClass, executionOptionsClass);

        void OnLanguageChanged()
        {
            manager.StatusChange += OnStatusChange;
        }

        void OnLanguageUnchanged()
        {
            manager.StatusChange -= OnStatusChange;
        }

        // The add action comes first and the remove action second. Both local functions capture
        // the same manager instance, so the removal reaches the manager that was subscribed even
        // if DataContext.Current later returns another one.
        RegisterEventHandler(OnLanguageChanged, OnLanguageUnchanged);
    }

    /// <summary>
    /// Returns true in every branch. A language change only sets a flag. The refresh happens on the
    /// next successful log-on, posted to the UI thread, and the flag is then cleared.
    /// </summary>
    private bool OnStatusChange(object sender, StatusChangeEventArgs e)
    {
        // Otherwise disposed and crashin the event handler.
        //
        if (this.IsDisposed)
        {
            return true;
        }

        // A language change only marks the pane. The rebuild waits for the next LogOnSucceeded
        // that arrives while the mark is set.
        if (Equals(e.EventType, EventType.LanguageChanged))
        {
            _isRefreshOnLanguageChangeRequested = true;
        }
        else if (Equals(e.EventType, EventType.LogOnSucceeded) &&
                 _isRefreshOnLanguageChangeRequested)
        {
            // BeginInvoke queues the refresh on the thread that owns the handle and returns at
            // once, so the status handler does not wait for the rebuild.
            BeginInvoke(new Action(() =>
            {
                var owner            = e.Owner;
                var executionOptions = e.ExecutionOptions;

                DraritixTrace.WriteLine(
                    owner
                    , executionOptions
                    , StringifyFormat.FormatSafe("Language has changed in function '{0}'."
                                    , FunctionCode
                                   )
                    , "itgendee038"
                    , loggingLevel: LoggingLevel.Info);

                // RefreshContent marks the data as changed and, if the pane is active, calls
                // Activate. Because the language flag is still set at that point, Activate clears
                // the custom buttons and calls InitializeDocument again. The flag must therefore
                // be cleared only afterwards, as on the last line of this action.
                RefreshContent(
                    ownerClass,
                    executionOptionsClass
                              );

                // The title is copied to the parent form after the rebuild, so that a form
                // implementing IDetailsEditBaseForm shows the translated title.
                RefreshTitle2ParentFormWhenPossible();

                _isRefreshOnLanguageChangeRequested = false;
            }
                            )
                       );
        }

        return true;
    }

    /// <summary>
    /// Disposes managed objects.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        // The handler is removed from the last entity observed, so that the entity does not keep
        // this control alive.
        if (_entityPrevious != null)
        {
            _entityPrevious.FieldChanged -= SpecificFieldChanged;
        }

        // DocumentManager goes through its private setter. The other assignments drop the current
        // entity, the data item and three of the event delegate chains, so subscribers are not
        // kept alive by the pane.
        DocumentManager      = null;
        _item                = null;
        _dataItem            = null;
        _dataSourceChanged   = null;
        _fieldChanged        = null;
        _titleChanged        = null;

        // Definitions are kept in a lazy cache, so their control references are cleared to release
        // the disposed controls.
        foreach (DetailsEditGroupDefinition cellDefinition in CellDefinitions.Values)
        {
            foreach (DetailsEditColumnDefinition column in cellDefinition)
            {
                foreach (DetailsEditFieldDefinition definition in column.Values)
                {
                    definition.Control = null;
                }
            }
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// Returns the cell definitions.
    /// </summary>
    public DetailsEditCellDefinitionCollection CellDefinitions
    {
        get
        {
            var cellDefinitions = _cellDefinitions.Value;
            // A subclass returning null from GetCellDefinitions throws here on every access,
            // because Lazy caches the null result.
            if (cellDefinitions == null)
            {
                throw new DraritixSystemException(
                    ownerClass,
                    executionOptionsClass,
                    "itgendee002",
                    DataContext.Current.Translations.fenladex_detailseditbase_field_definitions_missing,
                    DataContext.Current.Translations.fenladex_contact_draritix_support,
                    null,
                    FunctionCode
                                                  )
                    ;
            }

            return cellDefinitions;
        }
    }

    /// <summary>
    /// Returns the function for the UI.
    /// </summary>
    public string FunctionCode => EntityInformation.EditFunction;

    /// <summary>
    /// Returns the desired size.
    /// </summary>
    public Size DesiredSize => AdvancedForm.GetDesiredSizeStatic(ownerClass, executionOptionsClass);

    /// <summary>
    /// Returns if the entity must be saved.
    /// </summary>
    public virtual bool ShouldSave
    {
        get
        {
            // The field is read directly instead of the Item getter, so a pane whose item was
            // never loaded reports false and does not trigger a fetch.
            if (_item == null)
            {
                return false;
            }

            // A new item that already has a natural key but no primary key is reported as
            // needing a save, whatever its dirty state.
            if (_item.GetPrimaryKeyValueNullable(ownerClass, executionOptionsClass) == null &&
                _item.GetNaturalKeyValue(ownerClass, executionOptionsClass) != null
               )
            {
                return true;
            }

            // Otherwise the entity's own dirty state decides. For example, a fetched entity with
            // no edits reports false, and the same entity after one SetField reports whatever
            // IsDirty then gives.
            return (_item.IsDirty);
        }
    }

    /// <summary>
    /// Returns the default list of data fields.
    /// </summary>
    /// <returns>The fields.</returns>
    public virtual DatabaseColumnList GetDefaultFields()
    {
        // The columns of all cell definitions. The Item getter uses them as the select list of its
        // single fetch, so only displayed columns are loaded. Subclasses can override to add
        // columns.
        return CellDefinitions.GetFields();
    }

    /// <summary>
    /// Starts with a fresh entity from the factory and no data item or relation.
    /// </summary>
    public void SetDataSource()
    {
        try
        {
            // The new entity is not null, so the Item getter returns it as it is and never
            // fetches.
            _item           = Factory.CreateEntity(ownerClass, executionOptionsClass);
            _dataItem       = null;
            _parentRelation = null;

            // Both flags are set before RefreshData, so DataSourceChanged handlers and the
            // Activate below see the new state. The changed flag makes Activate rebuild all
            // controls.
            _isDataSourceChanged = true;
            _isDataSourceSet     = true;
            RefreshData();

            // Only a pane that is already active rebuilds at once. Otherwise the rebuild waits for
            // the caller's next Activate.
            if (_isDataSourceActivated)
            {
                this.Activate();
            }
        }
        catch (Exception ex)
        {
            // The function code and the natural key of the item set so far are added to the
            // exception data. The error is shown to the user and the method returns normally.
            ex.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, ConstExceptionGuiModule, FunctionCode);
            ValidationException.SetNaturalKey(ownerClass, executionOptionsClass, ex, _item?.GetNaturalKeyValue(ownerClass, executionOptionsClass));

            ApplicationErrorHelper.HandleUnexpectedException(
                ownerClass,
                executionOptionsClass,
                null,
				ex,
                showErrorToUser: true
																  );
        }
    }

    /// <summary>
    /// Sets the data source.
    /// </summary>
    /// <param name="entity">The entity.</param>
    /// <param name="dataItem">The data source, usually the row which was clicked.</param>
    public void SetDataSource(T1 entity, object dataItem = null)
    {
        try
        {
            // A non-null entity is used as it is, and dataItem is only kept for DataItem. If
            // entity is null, the Item getter later creates or fetches the entity from dataItem,
            // as after SetDataSourceObject.
            _item           = entity;
            _dataItem       = dataItem;
            _parentRelation = null;

            _isDataSourceChanged = true;
            _isDataSourceSet     = true;
            RefreshData();

            if (_isDataSourceActivated)
            {
                this.Activate();
            }
        }
        catch (Exception ex)
        {
            ex.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, ConstExceptionGuiModule, FunctionCode);
            ValidationException.SetNaturalKey(ownerClass, executionOptionsClass, ex, _item?.GetNaturalKeyValue(ownerClass, executionOptionsClass));

            ApplicationErrorHelper.HandleUnexpectedException(
                ownerClass,
                executionOptionsClass,
                null,
				ex,
                showErrorToUser: true
																  );
        }
    }

    /// <summary>
    /// Sets the data source to an item reached through a relation.
    /// </summary>
    /// <param name="item">The parent item.</param>
    /// <param name="relation">Relation used to fetch item.</param>
    /// <param name="dataItem2">Additional data source.</param>
    public void SetDataSourceRelation(IEntity item, EntityRelation relation, object dataItem2 = null)
    {
        // The item is cleared so that the Item getter fetches it later through the relation.
        try
        {
            _item          = default;
            // The parent entity becomes the data item. If no subclass conversion applies, the Item
            // getter builds its filter from the relation fields and this parent's values.
            _dataItem      = item;
            _parentRelation = relation;
            _dataSource2   = dataItem2;

            _isDataSourceChanged = true;
            _isDataSourceSet     = true;
            RefreshData();

            if (_isDataSourceActivated)
            {
                this.Activate();
            }
        }
        catch (Exception ex)
        {
            ex.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, ConstExceptionGuiModule, FunctionCode);
            ValidationException.SetNaturalKey(ownerClass, executionOptionsClass, ex, _item?.GetNaturalKeyValue(ownerClass, executionOptionsClass));

            ApplicationErrorHelper.HandleUnexpectedException(
                ownerClass,
                executionOptionsClass,
                null,
				ex,
                showErrorToUser: true
			);
        }
    }

    /// <summary>
    /// Sets the data source to a certain item and the data item.
    /// </summary>
    /// <param name="entity">The entity.</param>
    /// <param name="dataItem">The data source, usually the row which was clicked.</param>
    /// <param name="relation">Relation used to fetch item.</param>
    public void SetDataSource(T1 entity, object dataItem, EntityRelation relation)
    {
        try
        {
            // The relation matters only if entity is null. With a non-null entity the Item getter
            // never reaches the relation filter.
            _item          = entity;
            _dataItem      = dataItem;
            _parentRelation = relation;

            _isDataSourceChanged = true;
            _isDataSourceSet     = true;
            RefreshData();

            if (_isDataSourceActivated)
            {
                this.Activate();
            }
        }
        catch (Exception ex)
        {
            ex.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, ConstExceptionGuiModule, FunctionCode);
            ValidationException.SetNaturalKey(ownerClass, executionOptionsClass, ex, _item?.GetNaturalKeyValue(ownerClass, executionOptionsClass));

            ApplicationErrorHelper.HandleUnexpectedException(
                ownerClass,
                executionOptionsClass,
                null,
				ex,
                showErrorToUser: true
			);
        }
    }

    /// <summary>
    /// Sets the data source.
    /// </summary>
    /// <param name="dataItem">The data source.</param>
    protected void SetDataSourceObject(object dataItem)
    {
        try
        {
            // With the item cleared, the next Item read creates a blank entity and asks
            // ConvertDataItemToEntity for a query. No relation is set here, so a data item without
            // a matching Convert method makes the Item getter throw a ValidationException.
            _item           = default;
            _dataItem       = dataItem;
            _parentRelation = null;

            _isDataSourceChanged = true;
            _isDataSourceSet     = true;
            RefreshData();

            if (_isDataSourceActivated)
            {
                this.Activate();
            }
        }
        catch (Exception ex)
        {
            ex.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, ConstExceptionGuiModule, FunctionCode);
            ValidationException.SetNaturalKey(ownerClass, executionOptionsClass, ex, _item?.GetNaturalKeyValue(ownerClass, executionOptionsClass));

            ApplicationErrorHelper.HandleUnexpectedException(
                ownerClass,
                executionOptionsClass,
                null,
				ex,
                showErrorToUser: true
			);
        }
    }

    /// <summary>
    /// Returns the data factory.
    /// </summary>
    public F Factory => _factory ??= new F();

    /// <summary>
    /// Returns the entity information.
    /// </summary>
    public EI EntityInformation
    {
        get
        {
            // First access creates the entity information and names the GUI action with its edit
            // function. This happens once per instance, and FunctionCode triggers it too.
            if (_ei == null)
            {
                _ei = new EI();
                NameGuiAction(_ei.EditFunction);
            }

            return _ei;
        }
    }

    /// <summary>
    /// Returns the underlying data source.
    /// </summary>
    public object? DataItem              => _dataItem;

    /// <summary>
    /// Returns the current item.
    /// </summary>
    public T1? Item
    {
        get
        {
            try
            {
                // Lazy load. A fresh entity is created and, when a data item exists, replaced by a
                // single fetch. The order of lookup is: a subclass conversion, then a filter built
                // from the relation, and otherwise an exception.
                if (_item == null)
                {
                    _item = Factory.CreateEntity(ownerClass, executionOptionsClass);

                    // We need to retrieve the value.
                    if (_dataItem != null)
                    {
                        DraritixTrace.WriteLine(
                            ownerClass
                            , executionOptionsClass
                            , "Get fields related and pre-fill them."
                            , "itgendee039"
                            , loggingLevel: LoggingLevel.Info);

                        // A subclass override, or a public Convert method found by reflection, can
                        // turn the data item into a query. A null result falls through to the
                        // relation filter.
                        var qo = ConvertDataItemToEntity(_dataItem);

                        // Otherwise big exception.
                        if (qo == null &&
                            _parentRelation != null &&
                            _dataItem is IEntity parentItem
                           )
                        {
                            var relationField = _parentRelation.Target.Fields;
                            var parentField   = _parentRelation.Source.Fields;

                            // When either field array is null or empty, no query is built and the
                            // exception below is thrown.
                            if (relationField != null && relationField.Length > 0 &&
                                parentField != null && parentField.Length > 0)
                            {
                                qo = new QueryObject();

                                // Each relation target field i is read from the parent and filters
                                // on source field i. This assumes both arrays have the same
                                // length.
                                for (int i = 0; i < relationField.Length; i++)
                                {
                                    qo.AddFilter(
                                        ownerClass,
                                        executionOptionsClass,
                                        parentField[i],
                                        CompareOperator.Equals,
                                        parentItem.GetFieldValue(ownerClass, executionOptionsClass, relationField[i])
                                                );
                                }
                            }
                        }

                        // Thrown when there is no conversion and no usable relation. The fresh
                        // entity assigned above stays in _item, so a later read returns it without
                        // another fetch attempt.
                        if (qo == null)
                        {
                            throw new ValidationException(
                                ownerClass,
                                executionOptionsClass,
                                messageCode:
                                "itgendee015",
                                errorMessage:
                                StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_entity_datasource_not_converted_to_entity_on_eb,
                                              GetType().ToString()
                                             )
																     );
                        }

                        // Only need to fetch defined fields.
                        //
                        qo.SelectFields = GetDefaultFields();
                        // The fetched entity replaces the blank one. GetDefaultFields limits the
                        // query to the columns the layout displays.
                        _item = Factory.FetchSingle(ownerClass, executionOptionsClass, qo);
                    }
                }
            }
            catch (Exception ex)
            {
                // Context is added and the original exception is rethrown with "throw;", which
                // keeps its stack trace. Unlike the setters, the getter does not show the error
                // itself. Callers such as Activate catch and report it.
                ex.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, ConstDraritixDetailsEditBaseType, GetType().Name);
                if (Factory != null)
                {
                    ex.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, ConstDraritixDetailsEditBaseFactoryType, Factory.GetType().Name);
                }
                throw;
            }

            return _item;
        }
    }

    /// <summary>
    /// Converts the data item to a query object on the entity.
    /// </summary>
    /// <param name="dataItem">Data item, for example a row in a grid.</param>
    /// <returns>Query object or null if default conversion can be executed.</returns>
    protected virtual QueryObject? ConvertDataItemToEntity(object dataItem)
    {
        // A null data item gives null, which sends the Item getter on to the relation filter or to
        // its exception.
        if (dataItem == null)
        {
            return null;
        }

        // Looks up a public method named Convert that takes exactly the runtime type of the data
        // item. It returns null when there is no such method or the result is not a QueryObject.
        var mi = GetType().GetMethod("Convert", new Type[] { dataItem.GetType() });
        if (mi == null)
        {
            return null;
        }

        // Exceptions thrown inside the Convert method reach the caller wrapped in a
        // TargetInvocationException, as usual for MethodInfo.Invoke. A non-QueryObject result
        // becomes null through the "as" cast.
        return mi.Invoke(this, new object[] { dataItem }) as QueryObject;
    }

    /// <summary>
    /// List of custom buttons to add to tool strip. Will be initialized in Activate so can be used only after this event in the application.
    /// </summary>
    public ToolStripButtonCollection CustomToolStripButtons => _customToolStripButtons;

    /// <summary>
    /// Returns the control to set the focus to or null.
    /// </summary>
    /// <returns>Control if specific, otherwise null.</returns>
    public Control? FirstFocusableControl => _firstFocusableControlUser;

    #endregion IDataSourceEntity Members

    #region IDetailsEditBase members

    #region Activate

    /// <summary>
    /// Determines if a value is set.
    /// </summary>
    /// <param name="value">Value.</param>
    /// <returns>True if set, otherwise false.</returns>
    private static bool IsValueSet(object? value)
    {
        // Null and the empty string count as not set. Any other value, including 0 or false,
        // counts as set.
        return value switch
               {
                   null              => false,
                   string stValue => (!string.IsNullOrEmpty(stValue))
                   ,
                   _ => true
               };
    }

    /// <summary>
    /// Hook for derived classes to initialize the document.
    /// </summary>
    protected virtual void InitializeDocument()
    {
    }

    /// <summary>
    /// Checks access and the data source, then builds the controls on the first call or after a
    /// data change. On every call it shows the tool strip, marks the pane active, raises
    /// AFTER_ACTIVATE and initializes a new or copied item. Errors are shown to the user and not
    /// rethrown.
    /// </summary>
    public virtual void Activate()
    {
        try
        {
            // If this check throws, the outer catch reports it and nothing else runs, so the pane
            // is not marked active.
            UtilityBase.Current.CheckFormFunctionAccess(
                ownerClass,
                executionOptionsClass,
                FunctionCode
												   );

            // When the data source is not set, the || short-circuits and Item is not read.
            // Otherwise reading Item here may run the lazy create or fetch for the first time.
            if (!_isDataSourceSet || Item == null)
            {
                throw new ValidationException(
                    ownerClass,
                    executionOptionsClass,
					messageCode:
                    "itgendee016",
                    errorMessage:
                    StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_datasource_not_set_on_detailspanebase,
                                  GetType().ToString()
                                 )
																 );
            }

            // Controls are rebuilt only on the first activation or after a data source change.
            // Later activations only re-add the tool strip and raise the activate events.
            if (_isFirstInitialize || _isDataSourceChanged)
            {
                // Add-ins receive the pane and the current item before any control is removed.
                UtilityBase.Current.RaiseAddInEvent(
                    ownerClass,
                    executionOptionsClass,
                    "BEFORE_INITIALIZE",
                    FunctionCode,
                    this,
                    Item,
                    null
                                                   );

                _beforeInitialize?.Invoke(this, EventArgs.Empty);

                try
                {
                    // Layout and painting are suspended while controls are cleared and rebuilt.
                    // They are always resumed in the finally block below, even if the build
                    // throws.
                    this.SuspendLayout();
                    // Reading Handle creates the window handle if it does not exist yet, which
                    // also runs OnHandleCreated before painting is suspended.
                    WindowsUIHelper.SuspendPainting(Handle);

                    // Sometimes needed for Activate after Initialize. Otherwise not all controls are being added to the UI.
                    Controls.Clear();

                    // Remove previous "Required not filled in" items first.
                    _validationErrorProvider?.Dispose();
                    _validationErrorProvider = new ErrorProvider();
                    // The provider is attached to this pane as its container. The earlier
                    // Controls.Clear has already removed the editors of the previous build.
                    _validationErrorProvider.ContainerControl = this;

                    _validationImageRequired?.Dispose();
                    // The icon follows the dark or light theme, and its size goes through
                    // LogicalToDeviceUnits, so the 16 by 16 logical size becomes 24 by 24 at 150
                    // percent scaling.
                    _validationImageRequired = new Icon(
                        AppTheme.IsDark
                            ? Properties.Resources.field_required_dark
                            : Properties.Resources.field_required_light,
                        size: LogicalToDeviceUnits(new Size(16, 16)));
                    _validationErrorProvider.Icon = _validationImageRequired;

                    // A null add action registers only the disposal. Every rebuild registers one
                    // more, and each disposes whatever provider and icon the fields hold when it
                    // runs.
                    RegisterEventHandler(
                        null,
                        ValidationErrorProvider_Dispose
                                        );

                    // A new tool tip manager is created on each rebuild and added to the
                    // components container.
                    var toolTipManager = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(components);
                    toolTipManager.ContainingControl = this;

                    // This instance will be used for all labels of all tabs
                    Infragistics.Win.ToolTip tipInfo = new Infragistics.Win.ToolTip(this);
                    // Formatted text lets the hover handler below use markup such as bold text and
                    // line breaks in column documentation.
                    tipInfo.ToolTipTextStyle = Infragistics.Win.ToolTipTextStyle.Formatted;
                    tipInfo.DisplayStyle     = Infragistics.Win.ToolTipDisplayStyle.Office2007;
                    tipInfo.RightMargin      = 3;

                    // Stays null for a pane with a single group. In that case the group panel is
                    // added directly to this control.
                    DBLayoutPanel tabLayoutPanel;
                    // With more than one group, each group becomes an expandable box inside a
                    // scrolling panel. With a single group, its layout panel is placed directly on
                    // this control.
                    if (CellDefinitions.Count > 1)
                    {
                        // The outer panel holds one auto-size row per shown group, each containing
                        // an expandable group box.
                        tabLayoutPanel = new DBLayoutPanel();
                        tabLayoutPanel.Padding = new Padding(0, 0, 1, 0);
                        tabLayoutPanel.Dock    = DockStyle.Fill;

                        // Otherwise when the window size is smaller then the size of the UltraTabPageControl, there is no way to view the remaining part.
                        //
                        tabLayoutPanel.AutoScroll = true;

                        Controls.Add(tabLayoutPanel);
                    }
                    else
                    {
                        tabLayoutPanel = null;
                    }

                    // Row index in the outer panel. It advances only for groups that are actually
                    // built.
                    int visibleDefinition = 0;

                    foreach (DetailsEditGroupDefinition cellDefinition in CellDefinitions.Values)
                    {
                        // A default group with no columns is skipped. Because visibleDefinition is
                        // only incremented for groups that are shown, rows in tabLayoutPanel stay
                        // contiguous.
                        if (cellDefinition.IsDefault && cellDefinition.Count == 0)
                        {
                            continue;
                        }

                        // Determine if this tab should be shown, for example for tabs with specific entity types.
                        //
                        if (cellDefinition.CheckGroupShow != null)
                        {
                            // Evaluated on every rebuild, so a group can appear or disappear when
                            // the item changes, for example between entity types.
                            bool show = cellDefinition.CheckGroupShow.Invoke(this, new CheckDetailsEditGroupShowEventArgs(this));
                            if (!show)
                            {
                                continue;
                            }
                        }

                        // Each group gets its own table, with three table columns per logical
                        // column and one auto-size row per counted row.
                        DBLayoutPanel groupLayoutPanel = new DBLayoutPanel();

                        groupLayoutPanel.SuspendLayout();
                        try
                        {
                            groupLayoutPanel.AutoSize = true;

                            // Otherwise we are nested 3 times.
                            //
                            groupLayoutPanel.Dock = DockStyle.Fill;

                            // The choice depends on how many groups are defined, not how many are
                            // shown. With two groups and one hidden, the remaining one still sits
                            // in a group box inside the scrolling outer panel.
                            if (CellDefinitions.Count <= 1)
                            {
                                // Otherwise when the window size is smaller then the size of the UltraTabPageControl, there is no way to view the remaining part.
                                //
                                groupLayoutPanel.AutoScroll = true;
                            }

                            UltraExpandableGroupBox? groupBox = null;

                            if (CellDefinitions.Count > 1)
                            {
                                // The caption is the translation of the group's Name.
                                groupBox          = new UltraExpandableGroupBox();
                                groupBox.AutoSize = true;
                                groupBox.Dock     = DockStyle.Fill;
                                groupBox.Text     = Draritix.Basics.Helpers.Translations.GetTranslation(
                                    ownerClass,
                                    executionOptionsClass,
                                    cellDefinition.Name);

                                // The box auto-sizes only while it is expanded, so that a
                                // collapsed box shrinks to its header. The handler is registered
                                // through RegisterEventHandler so that it can be detached later.
                                EventHandler? expandedStateChanged =
                                    (sender,
                                     _) =>
                                    {
                                        UltraExpandableGroupBox? groupBox0 = sender as UltraExpandableGroupBox;
                                        groupBox.AutoSize = groupBox0.Expanded;
                                    };

                                RegisterEventHandler(
                                    () => { groupBox.ExpandedStateChanged += expandedStateChanged; },
                                    () => { groupBox.ExpandedStateChanged -= expandedStateChanged; }
                                                    );

                                // Initialization needs to be done before adding.
                                //
                                groupBox.Expanded = !cellDefinition.Collapsed;

                                if (!WindowsUIHelper.IsInfragisticsStyleLoaded)
                                {
                                    // Otherwise the border style isn't applied and using the raw control works.
                                    //
                                    UltraExpandableGroupBoxPanel boxPanel = new UltraExpandableGroupBoxPanel();
                                    boxPanel.Dock     = DockStyle.Fill;
                                    boxPanel.AutoSize = true;
                                    boxPanel.Controls.Add(groupLayoutPanel);

                                    groupBox.Controls.Add(boxPanel);
                                }
                                else
                                {
                                    // Otherwise the border style is applied.
                                    //
                                    groupBox.Panel.Controls.Add(groupLayoutPanel);
                                    groupBox.Panel.AutoSize = true;
                                }

                                // The row style is added before the box is placed at row
                                // visibleDefinition. Because each shown group adds exactly one
                                // row, the indexes line up.
                                tabLayoutPanel!
                                    .RowStyles
                                    .Add(
                                        new RowStyle(
                                            SizeType.AutoSize
                                                    )
                                        );

                                tabLayoutPanel
                                    .Controls
                                    .Add(
                                        groupBox,
                                        0,
                                        visibleDefinition
                                        );
                            }
                            else
                            {
                                // For a single group, the group's table is placed directly on the
                                // pane and scrolls by itself.
                                Controls.Add(groupLayoutPanel);
                            }

                            // Number of logical columns in the group. Each column's Position
                            // indexes the row counters and the occupancy grid.
                            var columnCount = cellDefinition.Count;

                            // One row counter per logical column, all starting at zero.
                            var cellCounts = new Dictionary <long, int>(columnCount);

                            for (int i = 0; i < columnCount; i++)
                            {
                                cellCounts.AddSafe(ownerClass, executionOptionsClass, i, 0);
                            }

                            // First pass: count the rows each column needs. A field of height h
                            // adds h rows to its own column. A field of width w also adds h rows
                            // to each of the w-1 columns to its right. For example, with 3
                            // columns, a field at column 0 with width 2 and height 3 adds 3 to
                            // columns 0 and 1.
                            foreach (DetailsEditColumnDefinition column in cellDefinition)
                            {
                                foreach (DetailsEditFieldDefinition definition in column.Values)
                                {
                                    // More than one row.
                                    //
                                    cellCounts[column.Position] = cellCounts[column.Position] + definition.Height.GetValueOrDefault(1);

                                    var width = definition.Width.GetValueOrDefault(1);

                                    // Even more then one columnn.
                                    //
                                    if (width > 1)
                                    {
                                        // Adjust width to highest column.
                                        //
                                        if (width > (columnCount - column.Position))
                                        {
                                            // The clipped width is written back into the
                                            // definition, so the placement pass and SetColumnSpan
                                            // use it, and later rebuilds see it already clipped.
                                            // In this branch the following columns are not added
                                            // to. For example, with 3 columns, a field at position
                                            // 2 with width 3 becomes width 1.
                                            definition.Width = columnCount - column.Position;
                                        }
                                        else
                                        {
                                            // Mark following column(s) in the column count.
                                            //
                                            for (int i = 2; i <= width; i++)
                                            {
                                                cellCounts[column.Position + i - 1] = cellCounts[column.Position + i - 1] + definition.Height.GetValueOrDefault(1);
                                            }
                                        }
                                    }
                                }
                            }

                            // Find the highest amount of rows.
                            //
                            long rowCount = 0;
                            // The table gets as many rows as its tallest column. For example,
                            // counts of 3, 5 and 2 give 5 rows.
                            foreach (int value in cellCounts.Values)
                            {
                                long maximum = value;

                                if (maximum > rowCount)
                                {
                                    rowCount = maximum;
                                }
                            }

                            // Occupancy grid indexed as [column, row], used to find the first free
                            // row for each field. Spanned cells are marked so that later fields
                            // skip them.
                            var filling = new bool[columnCount, rowCount];

                            // Column configuration.
                            //
                            for (int i = 0; i < columnCount; i++)
                            {
                                // Extra space for spacing
                                if (i > 0)
                                {
                                    // For each logical column the table has a 200 px label column
                                    // and a percent editor column. From the second logical column
                                    // on, a 20 px spacer comes first. Logical column 1 therefore
                                    // uses table columns 2 (spacer), 3 (label) and 4 (editor).
                                    groupLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20));
                                }

                                groupLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 200));
                                // Every editor column takes 100 percent, so TableLayoutPanel
                                // divides the remaining width equally among them. With two logical
                                // columns, each editor gets half.
                                groupLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
                            }

                            // Row configuration.
                            //
                            for (long i = 0; i < rowCount; i++)
                            {
                                // Auto-size rows let tall editors such as text areas set their own
                                // row height.
                                groupLayoutPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
                            }

                            // Fill the spaces.
                            //
                            int tabIndex = 0;

                            foreach (DetailsEditColumnDefinition column in cellDefinition)
                            {
                                foreach (DetailsEditFieldDefinition definition in column.Values)
                                {
                                    // Determine row where we should place this item.
                                    //
                                    var row = -1;

                                    // The search starts at the field's requested Position. If
                                    // every row from there on is taken, row stays -1.
                                    for (var i = definition.Position; i < rowCount; i++)
                                    {
                                        if (!filling[column.Position, i])
                                        {
                                            row = i;

                                            // Fill all cells where this space placement needs to be made.
                                            //
                                            var columnSpan = definition.Width.GetValueOrDefault(1);
                                            var rowSpan    = definition.Height.GetValueOrDefault(1);

                                            // Wide.
                                            //
                                            for (var j = 1; j <= columnSpan; j++)
                                            {
                                                // High.
                                                //
                                                for (var k = 1; k <= rowSpan; k++)
                                                {
                                                    // Marks every cell the field covers. For example, a
                                                    // field placed at row 2 of column 0 with width 2 and
                                                    // height 2 marks [0,2], [1,2], [0,3] and [1,3].
                                                    filling[column.Position + j - 1, i + k - 1] = true;
                                                }
                                            }

                                            break;
                                        }
                                    }

                                    // Label and editor column indexes are computed as Position *
                                    // 3, matching the three table columns per logical column
                                    // above.
                                    var labelColumn = column.Position * 3;
                                    // Position 0 gives label column 0 and editor column 1.
                                    // Position 1 gives 3 and 4, which skips spacer column 2.
                                    var editColumn = labelColumn + 1; // +2 otherwise needed also when putting some space between the different groups.

                                    // Every field gets a label cell, even when its text ends up
                                    // empty, so that editors of different fields stay aligned.
                                    var labelControl = CreateAdvancedLabelControl();

                                    var labelText =
                                        string.IsNullOrEmpty(definition.Label)
                                            ? null
                                            : Draritix.Basics.Helpers.Translations.GetTranslation(
                                                ownerClass,
                                                executionOptionsClass,
                                                definition.Label)?.Trim();

                                    // With a prefix image, the wrapper returned by WindowsUIHelper
                                    // goes into the grid. The plain label still receives the text
                                    // and is stored as LabelControl.
                                    if (definition.LabelPrefixImage != ImagePrefix.None)
                                    {
                                        var customControl =
                                            WindowsUIHelper.CreateLabelWithImagePrefix(
                                                                                       labelControl,
                                                                                       definition.LabelPrefixImage);

                                        AutomationNaming.SetName(customControl, labelText);

                                        groupLayoutPanel.Controls.Add(customControl, labelColumn, row);
                                    }
                                    else
                                    {
                                        groupLayoutPanel.Controls.Add(labelControl, labelColumn, row);
                                    }

                                    // HideLabel keeps the cell but shows no text. The translated
                                    // labelText is still used below for automation names.
                                    if (string.IsNullOrEmpty(definition.Label) || (definition.Options & DetailsEditFieldOptions.HideLabel) != DetailsEditFieldOptions.None)
                                    {
                                        labelControl.Text = string.Empty;
                                    }
                                    else
                                    {
                                        labelControl.Text = labelText;
                                    }

                                    definition.LabelControl = labelControl;

                                    // Labels of non-nullable fields are shown in bold, except for
                                    // check boxes, which always have a value.
                                    if (definition.DatabaseColumn != null && (definition.DatabaseColumn.Nullable == false && definition.DisplayControl != ConstControlCheckbox))
                                    {
                                        // Bold marks a required field, using a new Font built from
                                        // the label's current family and size.
                                        labelControl.Font = new Font(labelControl.Font.FontFamily, labelControl.Font.Size, FontStyle.Bold);
                                    }

                                    // The Tag carries the column so that the hover handler can
                                    // read its Documentation without looking up the definition.
                                    labelControl.Tag =  definition.DatabaseColumn;
                                    labelControl.MouseHover += (sender,
                                                                 _) =>
                                                               {
                                                                   // The one tool tip instance is shared by all labels,
                                                                   // so it is hidden first to keep the tip of a
                                                                   // previous label from staying visible.
                                                                   tipInfo.Hide();

                                                                   if (sender is Label label)
                                                                   {
                                                                       if (label.Tag is DatabaseColumn databaseColumn)
                                                                       {
                                                                           if (!string.IsNullOrEmpty(databaseColumn.Documentation))
                                                                           {
                                                                               // The documentation is translated and then escaped,
                                                                               // so that characters which carry meaning in
                                                                               // formatted tool tip text are shown literally.
                                                                               string tooltipEscaped =
                                                                                   WindowsUIHelper.EscapeFormattedText(
                                                                                        Draritix.Basics.Helpers.Translations.GetTranslation(
											    ownerClass,
											    executionOptionsClass,
                                                                                        databaseColumn.Documentation));

                                                                               // This prefix is searched for in the documentation.
                                                                               // Each occurrence moves to a new line in bold, and
                                                                               // the remaining line endings become <br/>.
                                                                               string sourcePrefixEscaped =
                                                                                   WindowsUIHelper.EscapeFormattedText(
                                                                                                                       string.Concat(
                                                                                                                           DataContext.Current.Translations.fenladex_source,
                                                                                                                           DataContext.Current.Translations.fenladex_colon_as_separator)
                                                                                                                      )
                                                                                   ;

                                                                               // Move the column names a little bit up.
                                                                               //
                                                                               var tooltip =
                                                                                   StringifyFormat.ReplaceLineEndings(
                                                                                                                      Regex.Replace(tooltipEscaped, "(" + sourcePrefixEscaped + ")",
                                                                                                                                    "<br/><b>$1</b>")
                                                                                                                    ,
                                                                                                                      "<br/>")
                                                                                   ;

                                                                               // The tooltip text is padded by 15 % of its length,
                                                                               // with a minimum of 5 spaces, and then a final '.'.
                                                                               // For example, 40 characters get 6 spaces.
                                                                               var extraSpace  = Math.Max((int)(tooltip.Length * 0.15), 5);


                                                                               // Need at least 2 spaces for the specific arrow
                                                                               tipInfo.ToolTipText = tooltip.PadRight(tooltip.Length + extraSpace, ' ') + ".";
                                                                               // Margins are set on each show because the instance
                                                                               // is shared.
                                                                               tipInfo.TopMargin   = 3;
                                                                               tipInfo.LeftMargin  = 3;
                                                                               tipInfo.RightMargin = 10;
                                                                               tipInfo.Show();
                                                                           }
                                                                       }
                                                                   }
                                                               };

                                    labelControl.MouseLeave += (sender,
                                                                _) =>
                                                               {
                                                                   // Hides the tip only when it is showing. The null
                                                                   // check covers the captured shared instance.
                                                                   if (tipInfo != null && tipInfo.IsVisible)
                                                                   {
                                                                       tipInfo.Hide();
                                                                   }
                                                               };

                                    // May return null, for example for an unknown read-only
                                    // display type or a custom field whose GetContent is null. The
                                    // label cell is still filled in those cases.
                                    Control? editControl = CreateEditControl(ownerClass, executionOptionsClass, definition);

                                    // Stored before the null check. When the definition has
                                    // PostText, this is the wrapper panel and not the editor, so
                                    // Validating, FindFieldForControl and GetEditControl all work
                                    // with the panel.
                                    definition.Control = editControl;

                                    AutomationNaming.SetValueName(editControl, labelText);

                                    if (editControl != null)
                                    {
                                        // Validating fires when focus leaves the control. The
                                        // handler only sets or clears the error icon and never
                                        // cancels the focus change.
                                        editControl.Validating += Control_Validating;

                                        // Text boxes with a validated display type are checked on
                                        // every keystroke, not only when focus leaves.
                                        if (editControl is TextBoxBase textBox0 && DisplayControlValidation.IsValidated(definition.DisplayControl))
                                        {
                                            // TextChanged is attached only to TextBoxBase controls
                                            // with a validated display type, so numeric, date and
                                            // picklist editors are checked only on Validating.
                                            textBox0.TextChanged += TextBox_TextChanged;

                                            if (definition.DisplayControl == ConstControlEmailAddress)
                                            {
                                                DisplayControlValidation.RefreshEmailAddressValidation(ownerClass, executionOptionsClass);
                                            }
                                        }
                                    }

                                    if (editControl != null)
                                    {
                                        // Tab order follows placement order, column by column and
                                        // then field by field within a column. Labels get no tab
                                        // index here.
                                        editControl.TabIndex = tabIndex++;
                                        editControl.Margin = WindowsUIHelper.Padding3Around;
                                        groupLayoutPanel.Controls.Add(editControl, editColumn, row);

                                        // A width of w spans 1 + (w - 1) * 3 table columns. For
                                        // example, width 2 spans 4: the editor, the spacer, and
                                        // the label and editor of the next logical column.
                                        var columnSpan = definition.Width.GetValueOrDefault(1);
                                        if (columnSpan > 1)
                                        {
                                            // Provide view size which was previously designed as distinct cells.
                                            //
                                            groupLayoutPanel.SetColumnSpan(editControl, 1 + (columnSpan - 1) * 3);
                                        }

                                        var rowSpan = definition.Height.GetValueOrDefault(1);
                                        if (rowSpan > 1)
                                        {
                                            // Row spans need no conversion, because each counted
                                            // row is one table row.
                                            groupLayoutPanel.SetRowSpan(editControl, rowSpan);
                                        }

                                        // Focus control selection.
                                        //
                                        if (editControl.Enabled                         &&
                                            definition.DatabaseColumn != null            &&
                                            !definition.ReadOnly                         &&
                                            definition.DatabaseColumn.UserChangeable     &&
                                            !definition.DatabaseColumn.DerivedValue
                                           )
                                        {
                                            // The first control that passes the checks above
                                            // becomes the general fallback focus target.
                                            _firstFocusableControlAny ??= editControl;

                                            // Specific behavior when a new item has been entered and this is the field.
                                            //
                                            var suppressNewUserOverrideField = (Item?.IsNew                         ?? false) &&
                                                                               IsValueSet(Item.GetFieldValue(
                                                                                               ownerClass,
                                                                                               executionOptionsClass,
                                                                                               definition.DatabaseColumn)
                                                                                          );
                                            // On a new item, a field that already holds a value is
                                            // not chosen as the preferred focus target. For
                                            // example, a required date that CreateEditControl just
                                            // set to today is skipped.
                                            if (_firstFocusableControlUser == null && !suppressNewUserOverrideField)
                                            {
                                                _firstFocusableControlUser = editControl;
                                            }
                                        }
                                    }
                                }
                            }

                            // Incremented inside the try, so only groups whose build did not throw
                            // advance the outer row index.
                            visibleDefinition++;
                        }
                        finally
                        {
                            // Runs for each group whether or not its build threw, so no group
                            // panel is left with layout suspended.
                            groupLayoutPanel.ResumeLayout();
                            groupLayoutPanel.PerformLayout();
                        }
                    }

                    // If no field qualified as the user focus target, the first focusable control
                    // is used.
                    _firstFocusableControlUser ??= _firstFocusableControlAny;

                    // After a language change the custom buttons are cleared, so that
                    // InitializeDocument can add them again with translated text.
                    if (_isRefreshOnLanguageChangeRequested)
                    {
                        // Clearing here only empties the collection. The tool strip is rebuilt
                        // from it further down in this method.
                        CustomToolStripButtons.Clear();
                    }

                    if (_isFirstInitialize || _isRefreshOnLanguageChangeRequested)
                    {
                        // InitializeDocument runs on the first build and after a language change,
                        // but not on ordinary data source changes. RefreshTitle then raises
                        // TitleChanged.
                        InitializeDocument();
                        RefreshTitle();
                    }
                }
                catch (Exception ex)
                {
                    // A failure while building is reported to the user, but Activate carries on.
                    // Painting resumes, the initialize and activate events are raised, and the
                    // pane is marked active with whatever controls were built.
                    ex.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, ConstExceptionGuiModule, FunctionCode);
                    ValidationException.SetNaturalKey(ownerClass, executionOptionsClass, ex, _item?.GetNaturalKeyValue(ownerClass, executionOptionsClass));

                    ApplicationErrorHelper.HandleUnexpectedException(
                        ownerClass,
                        executionOptionsClass,
                        null,
						ex,
                        showErrorToUser: true
			);
                }
                finally
                {
                    // Painting is resumed before layout, and Refresh then forces a full repaint of
                    // the rebuilt controls.
                    WindowsUIHelper.ResumePainting(Handle);
                    this.ResumeLayout();
                    this.PerformLayout();
                    Refresh();
                }

                // Add-ins are notified after painting resumes, with the item read again through
                // Item.
                UtilityBase.Current.RaiseAddInEvent(
                    ownerClass,
                    executionOptionsClass,
                    "AFTER_INITIALIZE",
                    FunctionCode,
                    this,
                    Item,
                    null
                                                   );

                _afterInitialize?.Invoke(this, EventArgs.Empty);

                UtilityBase.Current.RaiseAddInEvent(
                    ownerClass,
                    executionOptionsClass,
                    "BEFORE_ACTIVATE",
                    FunctionCode,
                    this,
                    Item,
                    null
                                                   );

                _beforeActivate?.Invoke(this, EventArgs.Empty);

                // The tool strip is detached from the panel before its items are rebuilt. It is
                // re-added below only when it has at least one item.
                if (DocumentManager is { DefaultToolStripPanel: not null } &&
                    _toolStrip != null)
                {
                    DocumentManager.DefaultToolStripPanel.Controls.Remove(_toolStrip);
                }

                if (_toolStrip == null)
                {
                    // Created once per pane. Its disposal is registered only at creation, so later
                    // rebuilds reuse it without registering again.
                    _toolStrip = new ToolStrip();
                    RegisterEventHandler(
                        null,
                        ToolStrip_Dispose);
                }

                _toolStrip.Stretch = true;
                // The custom buttons are re-added from CustomToolStripButtons on every rebuild,
                // and the help button is appended after them.
                _toolStrip.Items.Clear();

                foreach (ToolStripItem toolStripButton in CustomToolStripButtons)
                {
                    _toolStrip.Items.Add(toolStripButton);
                }

                // The help button appears only for users with the fenladex_help privilege. Its
                // returned unregister action is registered so that the click handler can be
                // removed later.
                if (UtilityBase.Current.IsUserPrivileged(ownerClass, executionOptionsClass, "fenladex_help"))
                {
                    WindowsUIHelper.CreateHelpToolstripButton(ownerClass, executionOptionsClass, ParentForm, _toolStrip, this.HelpTopic, out Action? eventUnregister);
                    if (eventUnregister != null)
                    {
                        RegisterEventHandler(null, eventUnregister);
                    }
                }

                // Cleared only after a complete rebuild. If an add-in event or handler above
                // throws, the flags stay set and the next Activate rebuilds again.
                _isFirstInitialize   = false;
                _isDataSourceChanged = false;
            }

            // Runs on every activation. The strip is added only when it is not already on the
            // panel and has items, so an empty strip is never shown. This also brings the strip
            // back after Deactivate removed it.
            if (DocumentManager                     is { DefaultToolStripPanel: not null } &&
                !DocumentManager.DefaultToolStripPanel.Controls.Contains(_toolStrip)       &&
                _toolStrip                              != null                            &&
                _toolStrip.Items.Count                  > 0
               )
            {
                DocumentManager.DefaultToolStripPanel.Controls.Add(_toolStrip);
            }

            // From here on the data source setters and RefreshContent call Activate themselves.
            _isDataSourceActivated = true;

            UtilityBase.Current.RaiseAddInEvent(
                ownerClass,
                executionOptionsClass,
                "AFTER_ACTIVATE",
                FunctionCode,
                this,
                Item,
                null
                                               );

            _afterActivate?.Invoke(this, EventArgs.Empty);

            // Initialization of new items and copies runs after AFTER_ACTIVATE, on every
            // activation while the item is new.
            if (Item is { IsNew: true } && EntityInformation != null)
            {
                // A copy gets InitializeCopy and other new items get InitializeNew. Both run after
                // add-ins and AfterActivate handlers have seen the item.
                if (Item.IsCopy)
                {
                    EntityInformation.InitializeCopy(ownerClass, executionOptionsClass, Item);
                }
                else
                {
                    EntityInformation.InitializeNew(ownerClass, executionOptionsClass, Item);
                }
            }
        }
        catch (Exception ex)
        {
            // Besides the function code, the outer catch records the pane's type name, and the
            // error is shown to the user.
            ex.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, ConstDraritixDetailsEditBaseType, GetType().Name);
            ex.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, ConstExceptionGuiModule, FunctionCode);
            ValidationException.SetNaturalKey(ownerClass, executionOptionsClass, ex, _item?.GetNaturalKeyValue(ownerClass, executionOptionsClass));

            ApplicationErrorHelper.HandleUnexpectedException(
                ownerClass,
                executionOptionsClass,
                null,
				ex,
                showErrorToUser: true
			);
        }
    }

    /// <summary>
    /// Creates the edit control for a field.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="cellDefinition">Cell definition.</param>
    /// <returns>Control.</returns>
    private Control? CreateEditControl(
        GlobalState? owner,
        ExecutionOptions executionOptions,
        DetailsEditFieldDefinition cellDefinition)
    {
        Control? customControl;

        // A definition with a column gets a display-only or an editable control. One without a
        // column can supply its own control through GetContent. Otherwise no control is created.
        if (cellDefinition.DatabaseColumn != null)
        {
            #region Specific field

            // Read-only or non-changeable columns get display-only controls. An unknown display
            // type yields no control here, instead of throwing as the editable branch does.
            if (cellDefinition.ReadOnly ||
                cellDefinition.DatabaseColumn.UserChangeable == false)
            {
                switch (cellDefinition.DisplayControl)
                {
                    case ConstControlCheckbox:
                    {
                        var cb = CreateCheckboxControl();
                        // Disabled rather than read-only, because CheckBox has no read-only mode.
                        cb.Enabled = false;

                        // formattingEnabled is true, and changes flow back on every property
                        // change. For a display-only box the binding mainly shows the value.
                        cb.DataBindings.Add(
                            "Checked"
                            , Item
                            , cellDefinition.DatabaseColumn.Name
                            , true
                            , DataSourceUpdateMode.OnPropertyChanged
                        );

                        // If new item then set it.
                        if (Item?.IsNew == true &&
                            Item.IsCopy == false)
                        {
                            // A new item that is not a copy gets false, so a read-only boolean
                            // never stays null.
                            Item.SetField(
                                owner,
                                executionOptions,
                                cellDefinition.DatabaseColumn,
                                false);
                        }

                        customControl = cb;
                        break;
                    }

                    case ConstControlCurrency:
                    case ConstControlAmount:
                    {
                        AdvancedLabel label =
                            CreateAdvancedLabelControl();

                        string? format;
                        // The Currency option lets the label apply currency formatting. Otherwise
                        // the column scale gives the format, for example scale 2 gives "N2",
                        // unless an explicit Format is set.
                        if ((cellDefinition.Options &
                            DetailsEditFieldOptions.Currency) != DetailsEditFieldOptions.None)
                        {
                            format        = null;
                            // The label applies currency formatting itself, so no binding format
                            // is passed.
                            label.IsCurrency = true;
                        }
                        else
                        {
                            format =
                                StringifyFormat.FormatSafe("N{0}", cellDefinition.DatabaseColumn.Scale);
                            if (!string.IsNullOrEmpty(cellDefinition.Format))
                            {
                                format = cellDefinition.Format;
                            }
                        }

                        label.DataBindings.Add(
                            "Text"
                            , Item
                            , cellDefinition.DatabaseColumn.Name
                            , true
                            , DataSourceUpdateMode.OnPropertyChanged
                            , null
                            , format
                        );

                        customControl = label;
                        break;
                    }

                    case ConstControlInteger:
                    {
                        Control label =
                            CreateAdvancedLabelControl();

                        // The column scale gives the format, for example "N0" for scale 0, unless
                        // Format is set. The same rule applies to percentages below, which show no
                        // % sign here.
                        var format =
                            StringifyFormat.FormatSafe("N{0}", cellDefinition.DatabaseColumn.Scale);
                        if (!string.IsNullOrEmpty(cellDefinition.Format))
                        {
                            format = cellDefinition.Format;
                        }

                        label.DataBindings.Add(
                            "Text"
                            , Item
                            , cellDefinition.DatabaseColumn.Name
                            , true
                            , DataSourceUpdateMode.OnPropertyChanged
                            , null
                            , format
                        );

                        customControl = label;
                        break;
                    }

                    case ConstControlPercentage:
                    {
                        Control label =
                            CreateAdvancedLabelControl();

                        var format =
                            StringifyFormat.FormatSafe("N{0}", cellDefinition.DatabaseColumn.Scale);
                        if (!string.IsNullOrEmpty(cellDefinition.Format))
                        {
                            format = cellDefinition.Format;
                        }

                        label.DataBindings.Add(
                            "Text"
                            , Item
                            , cellDefinition.DatabaseColumn.Name
                            , true
                            , DataSourceUpdateMode.OnPropertyChanged
                            , null
                            , format
                        );

                        customControl = label;
                        break;
                    }

                    case ConstControlDatetime:
                    {
                        Control label =
                            CreateAdvancedLabelControl();

                        string? format;

                        if (!string.IsNullOrEmpty(cellDefinition.Format))
                        {
                            format = cellDefinition.Format;
                        }
                        else
                        {
                            // The fallback pattern shows day, month, year and time with fixed
                            // separators.
                            format = ConstDateTimeFormat;
                        }

                        label.DataBindings.Add(
                            "Text"
                            , Item
                            , cellDefinition.DatabaseColumn.Name
                            , true
                            , DataSourceUpdateMode.OnPropertyChanged
                            , null
                            , format
                        );

                        customControl = label;
                        break;
                    }

                    case ConstControlDate:
                    {
                        Control label =
                            CreateAdvancedLabelControl();

                        string? format;

                        if (!string.IsNullOrEmpty(cellDefinition.Format))
                        {
                            format = cellDefinition.Format;
                        }
                        else
                        {
                            format = ConstDateFormat;
                        }

                        label.DataBindings.Add(
                            "Text"
                            , Item
                            , cellDefinition.DatabaseColumn.Name
                            , true
                            , DataSourceUpdateMode.OnPropertyChanged
                            , null
                            , format
                        );

                        customControl = label;
                        break;
                    }

                    case ConstControlTime:
                    {
                        Control label =
                            CreateAdvancedLabelControl();

                        string? format;

                        if (!string.IsNullOrEmpty(cellDefinition.Format))
                        {
                            format = cellDefinition.Format;
                        }
                        else
                        {
                            format = ConstTimeFormat;
                        }

                        label.DataBindings.Add(
                            "Text"
                            , Item
                            , cellDefinition.DatabaseColumn.Name
                            , true
                            , DataSourceUpdateMode.OnPropertyChanged
                            , null
                            , format
                        );

                        customControl = label;
                        break;
                    }

                    case ConstControlText:
                    case ConstControlColor:
                    case ConstControlTextWithButton:
                    case ConstControlEmailAddress:
                    case ConstDisplayControlTelephone:
                    case ConstControlUrl:
                    {
                        // Text-like read-only values are shown as plain labels, with no formatting
                        // and no link behavior.
                        Control label =
                            CreateAdvancedLabelControl();

                        label.DataBindings.Add(
                            "Text"
                            , Item
                            , cellDefinition.DatabaseColumn.Name
                            , true
                            , DataSourceUpdateMode.OnPropertyChanged
                        );

                        customControl = label;
                        break;
                    }

                    case ConstControlTextarea:
                    {
                        // A read-only textarea is a multiline text box with no border that
                        // swallows keystrokes. Its line count comes from Height, with 6 as the
                        // default.
                        Control label =
                            CreateMultilineTextBoxControl(
                                cellDefinition.DatabaseColumn,
                                cellDefinition.Height ?? ConstTextareaDefaultLineCount,
                                true);

                        label.DataBindings.Add(
                            "Text"
                            , Item
                            , cellDefinition.DatabaseColumn.Name
                            , true
                            , DataSourceUpdateMode.OnPropertyChanged
                        );

                        label.Tag     = cellDefinition;
                        // The height is the number of lines times the rounded font height, plus
                        // padding. Five lines are used when no Height is set, even though the
                        // control was created with 6.
                        label.Height = (cellDefinition.Height ?? 5) * Convert.ToInt32(Math.Ceiling(label.Font.GetHeight())) + label.Padding.Top + label.Padding.Bottom;

                        customControl = label;
                        break;
                    }

                    case ConstControlPLSQL:
                    {
                        Control label =
                            CreateMultilineTextBoxControl(
                                cellDefinition.DatabaseColumn,
                                cellDefinition.Height ?? ConstMultilineTextboxDefaultLineCount,
                                true);

                        label.DataBindings.Add(
                            "Text"
                            , Item
                            , cellDefinition.DatabaseColumn.Name
                            , true
                            , DataSourceUpdateMode.OnPropertyChanged
                        );

                        label.Tag     = cellDefinition;
                        // The monospace font is set before the height is computed, so the row
                        // height follows the monospace font.
                        label.Font    = new Font(FontFamily.GenericMonospace, label.Font.Size);
                        label.Height = (cellDefinition.Height ?? 5) * Convert.ToInt32(Math.Ceiling(label.Font.GetHeight())) + label.Padding.Top + label.Padding.Bottom;

                        customControl = label;
                        break;
                    }

                    default:
                        customControl = null;
                        break;
                }
            }
            else // No Readonly
            {
                switch (cellDefinition.DisplayControl)
                {
                    case ConstControlEmailAddress:
                    case ConstDisplayControlTelephone:
                    case ConstControlColor:
                    case ConstControlText:
                    {
                        // Email, telephone, color and text share one text box factory, which adds
                        // display-specific behavior such as lower-casing email addresses.
                        Control textBox =
                            CreateTextBoxControl(
                                cellDefinition.DatabaseColumn,
                                cellDefinition.DisplayControl);

                        textBox.DataBindings.Add(
                            "Text"
                            , Item
                            , cellDefinition.DatabaseColumn.Name
                            , true
                            , DataSourceUpdateMode.OnPropertyChanged
                        );

                        // The Tag holds the definition, just as for the other editable text
                        // editors.
                        textBox.Tag = cellDefinition;

                        customControl = textBox;
                        break;
                    }

                    case ConstControlTextarea:
                    {
                        // Editable text areas use a rich text box that resizes with its content
                        // through ContentsResized. The Height line below only sets the starting
                        // height.
                        Control richTextbox =
                            CreateTextAreaControl(
                                cellDefinition.DatabaseColumn,
                                cellDefinition.Height ?? ConstTextareaDefaultLineCount,
                                false);

                        richTextbox.DataBindings.Add(
                            "Text"
                            , Item
                            , cellDefinition.DatabaseColumn.Name
                            , true
                            , DataSourceUpdateMode.OnPropertyChanged
                        );

                        richTextbox.Tag = cellDefinition;

                        // For example, Height 3 with a font height of 15.3 px rounds up to 16,
                        // giving 48 px plus top and bottom padding. Without Height, 5 lines are
                        // used.
                        richTextbox.Height = (cellDefinition.Height ?? 5) * Convert.ToInt32(Math.Ceiling(richTextbox.Font.GetHeight())) + richTextbox.Padding.Top + richTextbox.Padding.Bottom;

                        customControl = richTextbox;
                        break;
                    }

                    case ConstControlPLSQL:
                    {
                        Control richTextbox =
                            CreateTextAreaControl(
                                cellDefinition.DatabaseColumn,
                                cellDefinition.Height ?? ConstMultilineTextboxDefaultLineCount,
                                false);

                        richTextbox.DataBindings.Add(
                            "Text"
                            , Item
                            , cellDefinition.DatabaseColumn.Name
                            , true
                            , DataSourceUpdateMode.OnPropertyChanged
                        );

                        richTextbox.Tag = cellDefinition;

                        // Monospace is applied before the height is computed, just as in the
                        // read-only plsql branch.
                        richTextbox.Font = new Font(FontFamily.GenericMonospace, richTextbox.Font.Size);
                        richTextbox.Height = (cellDefinition.Height ?? 5) * Convert.ToInt32(Math.Ceiling(richTextbox.Font.GetHeight())) + richTextbox.Padding.Top + richTextbox.Padding.Bottom;

                        customControl = richTextbox;
                        break;
                    }

                    case ConstControlTextWithButton:
                        // These options are required. Without them the pane throws a
                        // DraritixSystemException.
                        TextWithButtonOptions twbOptions =
                            cellDefinition.ControlOptions as TextWithButtonOptions;

                        if (twbOptions == null)
                        {
                            throw new DraritixSystemException(
                                owner
                                , executionOptions
                                , validationCode:
                                "itgendee003"
                                , errorMessage:
                                "Text with button options must be present when the display control is 'TextWithButton'."
                                                              );
                        }

                        // The reference query is the default. A GetQueryObject callback replaces
                        // it, but only for the selector below. The TextWithButton constructor
                        // still receives the original reference query.
                        QueryObject twbQueryObject = twbOptions.ReferenceQueryObject;
                        if (twbOptions.GetQueryObject != null)
                        {
                            twbQueryObject = twbOptions.GetQueryObject(
                                this
                                , new GetQueryObjectEventArgs(
                                    owner
                                    , executionOptions
                                    , this
                                    , cellDefinition.DatabaseColumn
                                    , cellDefinition.Key)
                            );
                        }

                        // A column without a maximum length passes 0.
                        var textWithButton =
                            new TextWithButton(
                                this,
                                cellDefinition.DatabaseColumn.MaximumLengthCharacters ?? 0,
                                Item,
                                cellDefinition.DatabaseColumn,
                                twbOptions.ReferenceFactory,
                                twbOptions.ReferenceImageField,
                                twbOptions.ReferenceLabelField,
                                twbOptions.LabelField,
                                twbOptions.ImageEntityField,
                                twbOptions.EmptyImage,
                                twbOptions.CouldNotFindImage,
                                twbOptions.ReferenceField,
                                twbOptions.ReferenceQueryObject,
                                // Selection event by default behavior.
                                button => {
	                                // Runs when the button is used. By then cellDefinition.Control
	                                // holds the control that was returned (or its post-text
	                                // wrapper), because Activate assigns it after this method
	                                // returns.
	                                if (button != null)
	                                {
		                                UtilityBase.Current.DefaultSelectorEvent(
		                                                                         owner
		                                                                       , executionOptions
		                                                                       , _item
		                                                                       , cellDefinition.DatabaseColumn
		                                                                       , twbOptions.ReferenceFactory
		                                                                       , twbOptions.ReferenceImageField
		                                                                       , cellDefinition.Control
		                                                                       , twbOptions.ReferenceLabelField
		                                                                       , twbOptions.LabelField
		                                                                       , twbQueryObject
		                                                                       , twbOptions.EmptyImage
		                                                                       , twbOptions.CouldNotFindImage
		                                                                       , twbOptions.ReferenceField);
	                                }
                                }
                                
                            );

                        customControl = textWithButton;
                        break;

                    case ConstControlDate:
                        NullableDateTimePicker dateControl = CreateDateControl();

                        // A Format on the definition replaces the picker's built-in pattern.
                        if (!string.IsNullOrEmpty(cellDefinition.Format))
                        {
                            dateControl.Format       = DateTimePickerFormat.Custom;
                            dateControl.CustomFormat = cellDefinition.Format;
                        }

                        if (cellDefinition.DatabaseColumn != null)
                        {
                            // A nullable or unknown nullability shows the check box, so the user
                            // can leave the date empty.
                            dateControl.ShowCheckBox = cellDefinition.DatabaseColumn.Nullable ?? true;

                            // A required date on a new item that is not a copy defaults to today.
                            // The check box is hidden for such columns and ticked only when the
                            // column is non-nullable.
                            if (cellDefinition.DatabaseColumn.Nullable == false &&
                                Item.IsNew                            &&
                                Item.IsCopy == false
                               )
                            {
                                Item.SetField(
                                    owner,
                                    executionOptions,
                                    cellDefinition.DatabaseColumn,
                                    DateTime.Today);
                            }

                            // Non-nullable columns start checked. The binding added next then sets
                            // the value from the entity.
                            dateControl.Checked = !(cellDefinition.DatabaseColumn.Nullable ?? true);
                        }

                        dateControl.DataBindings.Add(
                            "Value"
                            , Item
                            , cellDefinition.DatabaseColumn.Name
                            , true
                            , DataSourceUpdateMode.OnPropertyChanged
                        );

                        customControl = dateControl;
                        break;

                    case ConstControlDatetime:
                        // Same rules as the date picker, but a required new field defaults to the
                        // current date and time instead of midnight today.
                        NullableDateTimePicker datetimeControl = CreateDateTimeControl();

                        if (!string.IsNullOrEmpty(cellDefinition.Format))
                        {
                            datetimeControl.Format       = DateTimePickerFormat.Custom;
                            datetimeControl.CustomFormat = cellDefinition.Format;
                        }

                        if (cellDefinition.DatabaseColumn != null)
                        {
                            datetimeControl.ShowCheckBox = cellDefinition.DatabaseColumn.Nullable ?? true;

                            if (cellDefinition.DatabaseColumn.Nullable == false &&
                                Item.IsNew                            &&
                                Item.IsCopy == false
                               )
                            {
                                Item.SetField(
                                    owner,
                                    executionOptions,
                                    cellDefinition.DatabaseColumn,
                                    DateTime.Now);
                            }

                            datetimeControl.Checked = !(cellDefinition.DatabaseColumn.Nullable ?? true);
                        }

                        datetimeControl.DataBindings.Add(
                            "Value"
                            , Item
                            , cellDefinition.DatabaseColumn.Name
                            , true
                            , DataSourceUpdateMode.OnPropertyChanged
                        );

                        customControl = datetimeControl;
                        break;

                    case ConstControlTime:
                        // The time picker is limited to one day, so values are stored on
                        // DateTimePicker.MinDateTime with only the time of day varying.
                        NullableDateTimePicker timeControl = CreateTimeControl();

                        if (!string.IsNullOrEmpty(cellDefinition.Format))
                        {
                            timeControl.Format       = DateTimePickerFormat.Custom;
                            timeControl.CustomFormat = cellDefinition.Format;
                        }

                        if (cellDefinition.DatabaseColumn != null)
                        {
                            timeControl.ShowCheckBox = cellDefinition.DatabaseColumn.Nullable ?? true;

                            if (cellDefinition.DatabaseColumn.Nullable == false &&
                                Item.IsNew                            &&
                                Item.IsCopy == false
                               )
                            {
                                // Time is stored as the current time of day on the picker's minimum date,
                                // which matches the picker's one-day range.
                                Item.SetField(owner, executionOptions, cellDefinition.DatabaseColumn,
                                              DateTimePicker.MinDateTime.AddSeconds((int)DateTime.Now.TimeOfDay.TotalSeconds));
                            }

                            timeControl.Checked = !(cellDefinition.DatabaseColumn.Nullable ?? true);
                        }

                        timeControl.DataBindings.Add(
                            "Value"
                            , Item
                            , cellDefinition.DatabaseColumn.Name
                            , true
                            , DataSourceUpdateMode.OnPropertyChanged
                        );

                        customControl = timeControl;
                        break;

                    case ConstControlPicklist:
                        // The combo box is filled, and may already set the field, before
                        // SelectedValue is bound. The binding therefore starts from the value the
                        // picklist chose.
                        Control combox = CreatePicklistControl(owner, executionOptions, cellDefinition);

                        combox.DataBindings.Add(
                            "SelectedValue"
                            , Item
                            , cellDefinition.DatabaseColumn.Name
                            , true
                            , DataSourceUpdateMode.OnPropertyChanged
                        );

                        combox.Tag = cellDefinition;

                        customControl = combox;
                        break;

                    case ConstControlCheckbox:
                        Control check = CreateCheckboxControl();

                        // Null binds as Unchecked.
                        check.DataBindings.Add(
                            "CheckState"
                            , Item
                            , cellDefinition.DatabaseColumn.Name
                            , true
                            , DataSourceUpdateMode.OnPropertyChanged
                            , CheckState.Unchecked
                        );

                        customControl = check;
                        break;

                    case ConstControlCurrency:
                    case ConstControlAmount:
                        // Currency and amount fall back to a precision of 15 and a scale of 2 when
                        // the column has none.
                        NullableNumericUpDown numCurrency = new NullableNumericUpDown();
                        numCurrency.ToolTipText = DataContext.Current.Translations.fenladex_numeric_updown_amount_tip;

                        customControl = SetupNumericUpDown(cellDefinition, numCurrency, 15, 2);
                        break;

                    // PostText is written into the shared definition, so the % label appears after
                    // the editor and stays on the definition for later rebuilds.
                    case ConstControlPercentage:
                        // For human display
                        cellDefinition.PostText = "%";

                        NullableNumericUpDown posPercentage = new NullableNumericUpDown();
                        posPercentage.ToolTipText = DataContext.Current.Translations.fenladex_numeric_updown_percentage_tip;

                        // Percentages default to 3 digits of precision and 0 decimals. Integers
                        // and amounts default to a precision of 15.
                        customControl = SetupNumericUpDown(cellDefinition, posPercentage, 3, 0);
                        break;

                    case ConstControlInteger:
                        // Integers fall back to a precision of 15 and no decimals.
                        NullableNumericUpDown posInteger = new NullableNumericUpDown();
                        posInteger.ToolTipText = DataContext.Current.Translations.fenladex_numeric_updown_integer_tip;

                        customControl = SetupNumericUpDown(cellDefinition, posInteger, 15, 0);
                        break;

                    case ConstControlIcon:
                        // The options are optional. Without them there is no configured empty
                        // image.
                        var controlOptionsIcon = cellDefinition.ControlOptions as ImageFromUrlOptions;

                        // The stored bytes are turned into an image, cached under "icon-" plus the
                        // column name. When there is no usable image, an empty image is returned.
                        var imageFromDatabaseIcon = ImageUtility.GetImageFromBytes(
                            owner,
                            executionOptions,
                            DataContext.Current,
                            DataUtility.ConvertToByteArr(
                                owner,
                                executionOptions,
                                Item.GetFieldValue(
                                    owner,
                                    executionOptions,
                                    cellDefinition.DatabaseColumn
                                                  )
                            )
                            , "icon-" + cellDefinition.DatabaseColumn.Name
                            , controlOptionsIcon?.EmptyImage
                        );

                        Panel panelPicture = new Panel();
                        panelPicture.Margin = WindowsUIHelper.Padding0Around;
                        panelPicture.Dock   = DockStyle.Fill;

                        // Only a real image is resized and bordered. The default and configured
                        // empty images are left as they are.
                        if (!ReferenceEquals(imageFromDatabaseIcon, UtilityBase.Current.DefaultEmptyImage) &&
                            (controlOptionsIcon == null || !ReferenceEquals(imageFromDatabaseIcon, controlOptionsIcon.EmptyImage))
                           )
                        {
                            // The image is resized to the panel's current size, before any layout,
                            // and then bordered.
                            imageFromDatabaseIcon =
                                WindowsUIHelper.AddBorderToImage(
                                    owner,
                                    executionOptions,
                                    ImageUtility.GetResizedImage(
                                        owner,
                                        executionOptions,
                                        DataContext.Current.GetConnectionManager(owner, executionOptions),
                                        imageFromDatabaseIcon,
                                        panelPicture.Size
                                    )
                                    , panelPicture.Size
                                );
                        }

                        // Without an image, the panel is fixed to WindowsUIHelper.PictureBoxSize.
                        // Otherwise it is fixed to the image size, shrunk to fit within
                        // WindowsUIHelper.ApplePhotoFrameSize.
                        if (imageFromDatabaseIcon == null)
                        {
                            panelPicture.MinimumSize = WindowsUIHelper.PictureBoxSize;
                            panelPicture.MaximumSize = WindowsUIHelper.PictureBoxSize;
                        }
                        else
                        {
                            Size requiredSize =
                                WindowsUIHelper.ShrinkToMaximumSize(
                                    owner,
                                    executionOptions,
                                    imageFromDatabaseIcon.Size
                                    , WindowsUIHelper.ApplePhotoFrameSize
                                );

                            panelPicture.MinimumSize = requiredSize;
                            panelPicture.MaximumSize = requiredSize;
                        }

                        PictureBox picturebox = new PictureBox();

                        picturebox.Tag = cellDefinition;

                        picturebox.Image    = imageFromDatabaseIcon;

                        picturebox.Dock     = DockStyle.Fill;

                        // Zoom scales the image to the box and keeps its aspect ratio.
                        picturebox.SizeMode = PictureBoxSizeMode.Zoom;
                        panelPicture.Controls.Add(picturebox);

                        customControl = panelPicture;
                        break;

                    case ConstControlImageFromUrl:
                    case ConstControlUrl:
                        // Image URL and URL fields are both plain bound text boxes. The picture
                        // itself is not shown here, and typing is helped by URL autocompletion
                        // from the system sources.
                        TextBox urlTextBox = this.CreateTextBoxControl(
                            cellDefinition.DatabaseColumn
                            , cellDefinition.DisplayControl);

                        urlTextBox.DataBindings.Add(
                            "Text"
                            , Item
                            , cellDefinition.DatabaseColumn.Name
                            , true
                            , DataSourceUpdateMode.OnPropertyChanged
                        );

                        urlTextBox.AutoCompleteSource = AutoCompleteSource.AllUrl;

                        urlTextBox.Tag = cellDefinition;

                        customControl = urlTextBox;
                        break;

                    case ConstControlCustom:
                        if (cellDefinition.GetContent != null)
                        {
                            // The custom control comes from the definition's GetContent. It is not
                            // bound, so it must handle the entity itself.
                            customControl =
                                cellDefinition.GetContent(
                                    this,
                                    new GetContentEventArgs(0));
                        }
                        else
                        {
                            customControl =
                                null;
                        }
                        break;

                    case ConstControlFile:
                        // The file control is not bound. The field changes only when the user
                        // picks a file with its button.
                        Control fileControl = CreateFileControl(owner, executionOptions, cellDefinition.DatabaseColumn);

                        fileControl.Tag = cellDefinition;

                        customControl = fileControl;
                        break;

                    // Unknown display types for editable fields raise an exception, naming the
                    // column's own display type when the definition has none.
                    default:
                        throw new ValidationException(
                            owner,
                            executionOptions,
                            messageCode:
                            "itgendee017",
                            errorMessage:
                            StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_unknown_displaycontrol_on_detailspanebase,
                                          GetType().ToString(),
                                          cellDefinition.DatabaseColumn.Name,
                                          cellDefinition.DisplayControl ?? cellDefinition.DatabaseColumn.DisplayControl
                                         )
                                                         );
                }
            }

            #endregion Specific field
        }
        else if (cellDefinition.GetContent != null)
        {
            customControl =
                cellDefinition.GetContent(
                    this,
                    new GetContentEventArgs(78)
                                         );

            // A FlowLayoutPanel grows and fills its cell. Any other returned control is docked to
            // the left.
            if (customControl != null)
            {
                if (customControl is FlowLayoutPanel)
                {
                    var panel = (FlowLayoutPanel)customControl;
                    panel.AutoSize = true;
                    customControl.Dock     = DockStyle.Fill;
                }
                else
                {
                    customControl.Dock = DockStyle.Left;
                }
            }
        }
        else
        {
            customControl = null;
        }

        // Complete the control with post text if defined.
        //
        if (customControl != null && cellDefinition.PostText != null)
        {
            // The post text sits to the right of the editor in a one-row, two-column table, and
            // that table replaces the editor as the returned control.
            TableLayoutPanel movingPanel = new TableLayoutPanel();

            movingPanel.Dock     = DockStyle.Fill;

            movingPanel.RowCount    = 1;
            movingPanel.ColumnCount = 2;

            // Text, URL and email editors stretch across the remaining width. Other editors keep
            // their own size, so the post text follows them directly.
            if (cellDefinition.DisplayControl == ConstControlText ||
                cellDefinition.DisplayControl == ConstControlUrl ||
                cellDefinition.DisplayControl == ConstControlEmailAddress
               )
            {
                movingPanel.ColumnStyles.Add(
                    new ColumnStyle(
                        SizeType.Percent
                        ,
                        100
                    )
                );
            }
            else
            {
                movingPanel.ColumnStyles.Add(
                    new ColumnStyle(SizeType.AutoSize)
                );
            }

            movingPanel.ColumnStyles.Add(
                new ColumnStyle(SizeType.AutoSize)
            );

            // Zero margin inside the wrapper. Activate later sets the margin of the wrapper
            // itself.
            customControl.Margin = WindowsUIHelper.Padding0Around;

            movingPanel
                .Controls
                .Add(
                     customControl,
                     0,
                     0);

            var label2 = CreateAdvancedLabelControl();

            label2.Text = cellDefinition.PostText;

            movingPanel
                .Controls
                .Add(
                     label2,
                     1,
                     0);

            movingPanel.AutoSize = true;
            customControl        = movingPanel;
        }

        return customControl;
    }

    /// <summary>
    /// Configures a numeric up/down control for the field.
    /// </summary>
    /// <param name="cellDefinition">Cell definition.</param>
    /// <param name="control">Numeric up/down control.</param>
    /// <param name="defaultPrecision">Precision when the column has none.</param>
    /// <param name="defaultScale">Scale when the column has none.</param>
    /// <returns>Control.</returns>
    private Control SetupNumericUpDown(
        DetailsEditFieldDefinition cellDefinition,
        NullableNumericUpDown control,
        int defaultPrecision,
        int defaultScale)
    {
        // Anchored left and right, so the box stretches with its editor column.
        control.Anchor        = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        control.Margin        = new Padding(2, 1, 2, 1);
        // Convert.ToDecimal of a null scale gives 0 decimal places.
        control.DecimalPlaces = Convert.ToDecimal(cellDefinition.DatabaseColumn.Scale);
        // A null or true Nullable lets the box be left empty.
        control.AllowEmpty    = cellDefinition.DatabaseColumn.Nullable ?? true;

        // Digits before the decimal point are precision minus scale. For example, precision 15 and
        // scale 2 give 13 digits, so the maximum is 10^13 - 1.
        int digits = (cellDefinition.DatabaseColumn.Precision ?? defaultPrecision) - (cellDefinition.DatabaseColumn.Scale ?? defaultScale);

        // DisallowNegative is checked first, so when both options are set the range starts at 0.
        if ((cellDefinition.Options & DetailsEditFieldOptions.NumberDisallowNegative) != DetailsEditFieldOptions.None)
        {
            control.Minimum = decimal.Zero;
            control.Maximum = Convert.ToDecimal(Math.Pow(10, digits) - 1);
        }
        else if ((cellDefinition.Options & DetailsEditFieldOptions.NumberRequirePositive) != DetailsEditFieldOptions.None)
        {
            control.Minimum = decimal.One;
            control.Maximum = Convert.ToDecimal(Math.Pow(10, digits) - 1);
        }
        else
        {
            // Without sign options the range is symmetric. For example, 3 integer digits give -999
            // to 999.
            control.Minimum = Convert.ToDecimal(-1 * Math.Pow(10, digits) + 1);
            control.Maximum = Convert.ToDecimal(Math.Pow(10, digits) - 1);
        }

        // The binding uses the column scale as its format, for example "N2" for scale 2, unless
        // the definition gives a Format.
        var format =
            StringifyFormat.FormatSafe("N{0}", cellDefinition.DatabaseColumn.Scale);
        if (!string.IsNullOrEmpty(cellDefinition.Format))
        {
            format = cellDefinition.Format;
        }

        control.DataBindings.Add(
            "Value"
            , Item
            , cellDefinition.DatabaseColumn.Name
            , true
            , DataSourceUpdateMode.OnPropertyChanged
            , null
            , format
        );

        return control;
    }

    private void ExpandingGroupBoxExpandedHandler(object? sender, EventArgs e)
    {
        // Only expandable group boxes are handled. Any other sender is ignored.
        UltraExpandableGroupBox? expanding = sender as UltraExpandableGroupBox;

        if (expanding != null)
        {
            if (expanding.Expanded)
            {
                // A collapsed box is shown 26 px high.
                expanding.Size =
                    new Size(
	                    expanding.Size.Width
	                    , expanding.ExpandedSize.Height);
            }
            else
            {
                expanding.Size =
                    new Size(
	                    expanding.Size.Width, 26);
            }
        }
    }

    /// <summary>
    /// Creates the picklist.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="cellDefinition">Cell definition.</param>
    /// <param name="comboBox">Combo box.</param>
    private void InitializeControlPicklist(
        GlobalState? owner,
        ExecutionOptions executionOptions,
        DetailsEditFieldDefinition cellDefinition, NullableComboBox comboBox)
    {
        // Picklist options are required. A missing options object throws a ValidationException
        // naming the label and key.
        PicklistOptions? options = cellDefinition.ControlOptions as PicklistOptions;

        if (options == null)
        {
            throw new ValidationException(
                owner,
                executionOptions,
                messageCode:
                "itgendee018",
                errorMessage:
                StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_picklist_must_be_present_control_is_picklist_par2,
                              cellDefinition.Label,
                              cellDefinition.Key
                             )
                                         );
        }

        // A picklist needs either a ValueMember for a custom source or a ValueField for a factory
        // source.
        if (string.IsNullOrEmpty(options.ValueMember)
            && options.ValueField == null
        )
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                validationCode:
                "itgendee004",
                errorMessage:
                StringifyFormat.FormatSafe("A value member must be defined for the picklist on '{0}' (column '{1}').",
                                           cellDefinition.Label,
                                           cellDefinition.Key
                                          )
                                         );
        }

        if (options is { })
        {
            // Two sources are possible: the definition's GetDataSource callback, or the options'
            // Factory. With neither, the combo box is left without a data source.
            if (cellDefinition.GetDataSource != null)
            {
                // The callback runs each time this method runs, which includes a picklist refresh
                // through RefreshControlFor.
                var datasource = cellDefinition.GetDataSource();

                comboBox.DataSource    = datasource;
                comboBox.DisplayMember = options.DisplayMember;

                // Without a ValueMember, the display member is also used as the value.
                if (string.IsNullOrEmpty(options.ValueMember))
                {
                    comboBox.ValueMember = options.DisplayMember;
                }
                else
                {
                    comboBox.ValueMember = options.ValueMember;
                }

                // Convenience
                //
                if (cellDefinition.DatabaseColumn != null                 &&
                    (cellDefinition.DatabaseColumn.Nullable ?? true)     &&
                    datasource != null                                   &&
                    Enumerable.Count(datasource) == 1)
                {
                    // When a nullable column has exactly one choice, the field is set to that
                    // choice. Its value is read by reflection from the property named by
                    // ValueMember on the entry's runtime type.
                    var source = Enumerable.First(datasource);
                    if (cellDefinition.DatabaseColumn != null)
                    {
                        if (source != null)
                        {
                            var pi = source.GetType().GetProperty(options.ValueMember);

                            if (pi != null)
                            {
                                Item.SetField(owner, executionOptions, cellDefinition.DatabaseColumn, pi.GetValue(source, null));
                            }
                            else
                            {
                                throw new DraritixSystemException(
                                    owner,
                                    executionOptions,
                                    validationCode:
                                    "itgendee005",
                                    errorMessage:
                                    StringifyFormat.FormatSafe("Cannot find field for the value member of the picklist '{0}'.",
                                                               cellDefinition.Key
                                                              )
                                                                             );
                            }
                        }
                        else
                        {
                            throw new DraritixSystemException(
                                owner,
                                executionOptions,
                                validationCode:
                                "itgendee006",
                                errorMessage:
                                StringifyFormat.FormatSafe("Cannot determine the only item of the picklist '{0}'.",
                                                           cellDefinition.Key
                                                          )
                                                                         );
                        }
                    }
                    else
                    {
                        throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            validationCode:
                            "itgendee007",
                            errorMessage:
                            StringifyFormat.FormatSafe("A value field must be defined for the picklist '{0}'.",
                                                       cellDefinition.Key
                                                      )
            );
                    }
                }

                // An empty or null list clears the field.
                if (datasource == null ||
                    Enumerable.Count(datasource) == 0)
                {
                    // An empty or null list sets the field to null, so it cannot keep a value that
                    // is no longer offered.
                    Item.SetField(owner, executionOptions, cellDefinition.DatabaseColumn, null);
                }
            }
            else
            {
                if (options.Factory != null)
                {
                    // The factory source needs ValueField to bind SelectedValue to entity values.
                    if (options.ValueField == null)
                    {
                        throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            validationCode:
                            "itgendee023",
                            errorMessage:
                            DataContext.Current.Translations.fenladex_details_edit_base_picklist_requires_value_field
                                                                         );
                    }

                    DatabaseColumn? emptyDisplayField = null;
                    // The display member falls back to the value field when no display field is
                    // configured.
                    if (options.DisplayField != null)
                    {
                        emptyDisplayField = options.DisplayField;
                    }
                    else
                    {
                        emptyDisplayField = options.ValueField;
                    }

                    QueryObject qo = null;
                    // A callback can supply a filtered query. Without one, an empty query fetches
                    // every row of the factory's entity.
                    if (options.GetQueryObject != null)
                    {
                        qo = options.GetQueryObject(
                            this,
                            new GetQueryObjectEventArgs(
                                owner
	                                    , executionOptions
                                , this
                                , cellDefinition.DatabaseColumn
                                , cellDefinition.Key
                                                       )
                                                   );
                    }

                    if (qo == null)
                    {
                        qo = new QueryObject();
                    }

                    if (qo.SelectFields == null ||
                        qo.SelectFields.Count == 0)
                    {
                        // Add fields containing primary key and display name
                        //
                        var selectFields = new DatabaseColumnList(3);
                        // When the query selects nothing, only the primary key and the display
                        // field are fetched, plus the value field when it differs from the display
                        // column.
                        selectFields.Add(options.Factory.EntityFields.GetPrimaryKeyField(owner, executionOptions));
                        selectFields.Add(options.DisplayField);

                        // The value field is selected separately only when the display falls back
                        // to a different column.
                        if (!ReferenceEquals(emptyDisplayField, options.ValueField))
                        {
                            selectFields.Add(options.ValueField);
                        }

                        qo.SelectFields = selectFields;
                    }

                    // Fetches all matching rows of the referenced entity in one query.
                    var datasource = options.Factory.FetchMulti(owner, executionOptions, qo);

                    if (options.DisplayField == null)
                    {
                        throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            validationCode:
                            "itgendee008",
                            errorMessage:
                            StringifyFormat.FormatSafe("A display field must be defined for the nullable picklist '{0}'.",
                                                       cellDefinition.Key)
                                                                         );
                    }

                    if (options.ValueField == null)
                    {
                        throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            validationCode:
                            "itgendee009",
                            errorMessage:
                            StringifyFormat.FormatSafe("A value field must be defined for the nullable picklist '{0}'.",
                                                       cellDefinition.Key)
                                                                         );
                    }

                    // Otherwise there will be no default value set for the object.
                    //
                    if (cellDefinition.DatabaseColumn.Nullable ?? true)
                    {
                        // Empty item prepended.
                        //
                        datasource.InsertEmptyItem(
                            owner,
                            executionOptions,
                            0,
                            options.ValueField.Name,
                            null,
                            options.DisplayField.Name,
                            null);
                    }

                    // The display member is the display field, or the value field when there is
                    // none. The value member is always the value field.
                    comboBox.DataSource    = datasource;
                    comboBox.DisplayMember = emptyDisplayField.Name;
                    comboBox.ValueMember   = options.ValueField.Name;

                    // Convenience
                    //
                    if (cellDefinition.DatabaseColumn.Nullable == false &&
                        datasource != null                              &&
                        datasource.Count == 1)
                    {
                        var entity = datasource[0];

                        Item.SetField(
                            owner,
                            executionOptions,
                            cellDefinition.DatabaseColumn,
                            entity.GetFieldValue(
                                owner,
                                executionOptions,
                                options.ValueField));
                    }

                    // No rows means the field is set to null.
                    if (datasource == null ||
                        datasource.Count == 0)
                    {
                        Item.SetField(owner, executionOptions, cellDefinition.DatabaseColumn, null);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Creates the picklist.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="cellDefinition">Cell definition.</param>
    private NullableComboBox CreatePicklistControl(
        GlobalState? owner,
        ExecutionOptions executionOptions,
        DetailsEditFieldDefinition cellDefinition)
    {
        var comboBox = new NullableComboBox();

        comboBox.Anchor            = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        comboBox.Margin            = new Padding(2, 1, 2, 1);
        // Typing suggests and completes from the loaded items.
        comboBox.AutoCompleteMode   = AutoCompleteMode.SuggestAppend;
        comboBox.AutoCompleteSource = AutoCompleteSource.ListItems;
        comboBox.FormattingEnabled = true;
        // The combo box's own empty entry is switched off. For a nullable column the empty choice
        // comes from the item inserted into the fetched list.
        comboBox.ShowNullableItem  = false;

        InitializeControlPicklist(owner, executionOptions, cellDefinition, comboBox);

        return comboBox;
    }

    /// <summary>
    /// Creates the advanced label control.
    /// </summary>
    /// <param name="isRight">true if the alignment should be on the right side.</param>
    /// <returns>Advanced label control.</returns>
    private AdvancedLabel CreateAdvancedLabelControl(bool isRight = false)
    {
        // With isRight the text is right-aligned and gets 10 px right padding. Every call in this
        // class uses the default, which is left-aligned.
        return new AdvancedLabel()
               {
                   AutoSize = true,
                   Padding =
                       new Padding(
                                   0
                           , 0
                           , isRight
                               ? 10
                               : 0
                           , 0),
                   TextAlign = isRight
                                   ? ContentAlignment.TopRight
                                   : ContentAlignment.TopLeft,
                   Margin = new Padding(2, 3, 2, 3),
                   Anchor = AnchorStyles.Top | AnchorStyles.Left,
                   Dock   = DockStyle.Fill
               };
    }

    /// <summary>
    /// Creates an advanced link label.
    /// </summary>
    /// <param name="isRight">Right align.</param>
    /// <returns>Link label.</returns>
    private LinkLabel CreateLinkLabelControl(bool isRight = false)
    {
        LinkLabel toReturn =
            new LinkLabel()
            {
                AutoSize = true
            };

        toReturn.Padding =
            new Padding(
                        0
                        , 0
                        , isRight
                            ? 10
                            : 0
                        , 0);

        toReturn.TextAlign =
                isRight
                    ? ContentAlignment.TopRight
                    : ContentAlignment.TopLeft;

        toReturn.Margin = new Padding(2, 3, 2, 3);
        toReturn.Anchor = AnchorStyles.Top | AnchorStyles.Left;
        toReturn.Dock   = DockStyle.Fill;
        // A click opens the label's text as a URL through HandleLinkLabelClick.
        toReturn.Click += HandleLinkLabelClick;

        return toReturn;
    }


    /// <summary>
    /// Creates the text area control.
    /// </summary>
    /// <param name="databaseColumn">Database field.</param>
    /// <param name="lineCount">Desired number of lines.</param>
    /// <param name="isLabel">Must be used as a label.</param>
    /// <returns>Control.</returns>
    private Control CreateTextAreaControl(
        DatabaseColumn? databaseColumn,
        int lineCount,
        bool isLabel = false)
    {
        var toReturn =
            new AdvancedRichTextBox();

        toReturn.Anchor    = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top | AnchorStyles.Bottom;
        toReturn.Multiline =   true;
        toReturn.AcceptsTab =  true;
        toReturn.ScrollBars = RichTextBoxScrollBars.Both;
        toReturn.WordWrap = false;

        // The handler runs on every content resize, so the box keeps tracking its content after
        // the initial height.
        toReturn.ContentsResized += (sender,
            h) =>
                              {
                                  // Height follows the content plus 6 px, clamped between the
                                  // minimum and the 500 px maximum.
                                  if (h.NewRectangle.Height + 6 > toReturn.MaximumSize.Height)
                                  {
                                      toReturn.Height =
                                              Math.Min(h.NewRectangle.Height + 6, toReturn.MaximumSize.Height);
                                  }
                                  else
                                  {
                                      toReturn.Height =
                                              Math.Max(h.NewRectangle.Height + 6, toReturn.MinimumSize.Height);
                                  }
                              };

        // The starting font height, in pixels, used to compute the minimum height.
        var newFontHeight  = toReturn.Font.Height;
        var newCharacterWidth = ImageUtility.AverageWidthOfCharacter(ownerClass, executionOptionsClass, toReturn.Font);

        // Only new items get the full requested line count. Existing items start at two lines and
        // grow through ContentsResized.
        if (lineCount > 1 &&
            Item.IsNew)
        {
            // For example, a 15 px font with 6 lines gives 97 px. An existing item instead gets 15
            // * 2 + 7 = 37 px and grows with its content.
            newFontHeight =
                newFontHeight * lineCount + 7;
        }
        else
        {
            newFontHeight = newFontHeight * 2 + 7;
        }

        if (isLabel)
        {
            toReturn.BorderStyle = BorderStyle.None;
        }

        // When used as a label, the box is also read-only and has no border.
        toReturn.ReadOnly    = isLabel;
        toReturn.MinimumSize = new Size(0, newFontHeight);
        // A width of 0 leaves the width free, while the height is capped at 500 px.
        toReturn.MaximumSize = new Size(0, 500);

        // The custom context menu replaces the default one, and a line-wrap item is then appended
        // to it.
        ContextMenuStrip? contextMenu = WindowsUIHelper.SetEditControlCustomContextMenu(this, toReturn);
        toReturn.ContextMenuStrip = contextMenu;

        toReturn.AddLineWrapContextMenuItem();

        return
            toReturn;
    }


    /// <summary>
    /// Creates the multiline textbox control.
    /// </summary>
    /// <param name="databaseColumn">Database field.</param>
    /// <param name="lineCount">Desired number of lines.</param>
    /// <param name="isLabel">Must be used as a label.</param>
    /// <returns>Control.</returns>
    private Control CreateMultilineTextBoxControl(
        DatabaseColumn? databaseColumn,
        int lineCount,
        bool isLabel = false)
    {
        var toReturn =
            new AdvancedTextBox();

        // The box grows with its text up to MaximumLineCount lines.
        toReturn.AutoHeight = true;

        toReturn.MaximumLineCount =
            lineCount;

        toReturn.Anchor =
            AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top | AnchorStyles.Bottom;

        if (isLabel)
        {
            toReturn.BorderStyle =
                BorderStyle.None;

            // Keystrokes are swallowed when the box is shown as a label, in addition to being
            // read-only.
            toReturn.KeyPress +=
                (sender,
                 e) =>
                {
                    e.Handled = true;
                };
        }

        // For example, 6 lines with a 15 px font give a minimum height of 97 px. The maximum below
        // is 500 px.
        toReturn.MinimumSize =
            new Size(
                0
                , toReturn.Font.Height * lineCount + 7);

        toReturn.MaximumSize =
            new Size(0, 500);

        toReturn.AcceptsReturn =
            true;

        toReturn.Multiline =
            true;

        toReturn.ReadOnly =
            isLabel;

        if (databaseColumn != null)
        {
            if (databaseColumn.MaximumLengthCharacters.HasValue)
            {
                // The column's character limit caps typed and pasted text.
                toReturn.MaxLength =
                    databaseColumn.MaximumLengthCharacters.Value;
            }
        }

        return
            toReturn;
    }

    /// <summary>
    /// Creates the textbox control.
    /// </summary>
    /// <param name="databaseColumn">Column with metadata or null.</param>
    /// <param name="controlType">Display control.</param>
    private TextBox CreateTextBoxControl(DatabaseColumn? databaseColumn, string? controlType)
    {
        var toReturn = new AdvancedTextBox();
        toReturn.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        if (databaseColumn != null)
        {
            if (databaseColumn.MaximumLengthCharacters.HasValue)
            {
                toReturn.MaxLength = databaseColumn.MaximumLengthCharacters.Value;
            }
        }

        // Single-line boxes are fixed to the font height plus 5 px.
        var newFontHeight     = toReturn.Font.Height + 5;
        var perCharacterWidth = ImageUtility.AverageWidthOfCharacter(ownerClass, executionOptionsClass, toReturn.Font);
        toReturn.MinimumSize = new Size(0, newFontHeight);
        toReturn.MaximumSize = new Size(0, newFontHeight);
        toReturn.AutoHeight  = false;

        switch (controlType)
        {
            case "emailaddress":
                // Email addresses are lower-cased as they are typed.
                toReturn.CharacterCasing = CharacterCasing.Lower;

                break;

            case "plsql":
                // A plsql box is multiline, at least two single lines high, at most 200 px high
                // and up to 4 lines.
                toReturn.Anchor          = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top | AnchorStyles.Bottom;
                toReturn.MaximumLineCount = 4;
                toReturn.Multiline       = true;
                toReturn.MinimumSize     = new Size(0, newFontHeight * 2);
                toReturn.MaximumSize     = new Size(0, ConstTextboxMaximumHeight);
                break;

            case "textarea":
                throw new DraritixSystemException(
                    ownerClass, executionOptionsClass, "itgendee010",
                    "Not supported, use the CreateTextAreaControl instead.");
        }

        // Existing items and copies let plsql boxes size to their content. New blank items keep
        // the fixed size.
        if (!(Item.IsNew && !Item.IsCopy))
        {
            // For existing items and copies, a plsql box sizes itself to its content. The textarea
            // value never gets here, because it throws above.
            if (controlType == "plsql" || controlType =="textarea")
            {
                toReturn.AutoHeight = true;
            }
        }

        return
            toReturn;
    }

    /// <summary>
    /// Creates the file control.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="databaseColumn">Database column.</param>
    /// <returns>File control.</returns>
    private Control CreateFileControl(GlobalState? owner, ExecutionOptions executionOptions, DatabaseColumn databaseColumn)
    {
        // The status label takes the remaining width and the 40 px column holds the browse button.
        TableLayoutPanel mainPanel = new TableLayoutPanel();

        mainPanel.ColumnStyles.Add(
            new ColumnStyle(
                SizeType.Percent
                , 100
            )
        );

        mainPanel.ColumnStyles.Add(new ColumnStyle(
                                       SizeType.Absolute
                                       , 40
                                   )
                                  );

        // The height is fixed at 30 px, and the width is at least 100 px.
        mainPanel.MinimumSize = new Size(100, 30);
        mainPanel.MaximumSize = new Size(0, 30);
        Label label = new Label();

        label.Dock = DockStyle.Fill;
        label.Text = @"Status...";

        mainPanel.Controls.Add(label, 0, 0);
        Button openButton = new Button();

        openButton.Text = DataContext.Current.Translations.fenladex_ellipsis;
        openButton.Dock = DockStyle.Fill;

        // The button carries its column in Tag, and the click handler reads it back.
        openButton.Tag =  databaseColumn;

        openButton.Click += (sender,
                              _) =>
                            {
                                DatabaseColumn? dataItemEx = openButton.Tag as DatabaseColumn;
                                if (dataItemEx != null)
                                {
                                    // The dialog is disposed after use, whether or not the user
                                    // picked a file.
                                    using (var openFileDialog = new OpenFileDialog())
                                    {
                                        // The selected file is read in full and stored as bytes in
                                        // the column kept in the button's Tag.
                                        if (openFileDialog.ShowDialog() == DialogResult.OK)
                                        {
                                            var bytes = FileBasicUtility.ReadAllBytesFromFile(owner, executionOptions, openFileDialog.FileName, FileShare.Read);

                                            // The bytes are stored on the entity directly, so
                                            // there is no binding to update.
                                            Item.SetField(
                                                owner,
                                                executionOptions,
                                                dataItemEx,
                                                bytes
                                            );
                                        }
                                    }
                                }
                            };

        mainPanel.Controls.Add(openButton, 1, 0);

        return mainPanel;
    }

    /// <summary>
    /// Creates the checkbox control.
    /// </summary>
    private static CheckBox CreateCheckboxControl()
    {
        // Left and top anchoring keeps the box at its natural size in the cell.
        var toReturn =
            new CheckBox
            {
                AutoSize = true,
                Padding = WindowsUIHelper.Padding0Around,
                Margin = new Padding(2, 4, 2, 2),

                Location = new Point(0, 0),
                UseVisualStyleBackColor = true,
                Anchor                  = AnchorStyles.Top | AnchorStyles.Left
            };

        return
            toReturn;
    }

    /// <summary>
    /// Creates a UI control for time only.
    /// </summary>
    public static NullableDateTimePicker CreateTimeControl()
    {
        // MinDate and MaxDate span one day less a second from DateTimePicker.MinDateTime, so only
        // the time of day can be chosen with the up/down buttons.
        var timeControl = new NullableDateTimePicker
                          {
                              Anchor  = AnchorStyles.Top | AnchorStyles.Left,
                              Width   = 76,
                              Margin  = WindowsUIHelper.Padding3Around,
                              MinDate = DateTimePicker.MinDateTime,
                              MaxDate = DateTimePicker.MinDateTime.AddDays(1).AddSeconds(-1),
                              Format = DateTimePickerFormat.Custom,
                              CustomFormat = "HH':'mm':'ss",
                              ShowUpDown = true,
                              ShowCheckBox = true,
                              ShowWeekNumbers = false
                          }
            ;

        return timeControl;
    }

    /// <summary>
    /// Creates a UI control for dates and time.
    /// </summary>
    public static NullableDateTimePicker CreateDateTimeControl()
    {
        // The check box is shown by default. CreateEditControl later sets it from the column's
        // nullability.
        var datetimeControl = new NullableDateTimePicker
                              {
                                  Anchor          = AnchorStyles.Top | AnchorStyles.Left,
                                  Width           = 158,
                                  Margin          = WindowsUIHelper.Padding3Around,
                                  Format          = DateTimePickerFormat.Custom,
                                  CustomFormat    = "dd'-'MM'-'yyyy' 'HH':'mm':'ss",
                                  ShowCheckBox    = true,
                                  ShowWeekNumbers = true
                              };

        return datetimeControl;
    }

    /// <summary>
    /// Creates a UI control for dates.
    /// </summary>
    public static NullableDateTimePicker CreateDateControl()
    {
        // The same pattern as ConstDateFormat, given as a literal. Week numbers are shown in the
        // drop-down calendar.
        var dateControl = new NullableDateTimePicker
                          {
                              Anchor          = AnchorStyles.Top | AnchorStyles.Left,
                              Width           = 108,
                              Margin          = WindowsUIHelper.Padding3Around,
                              Format          = DateTimePickerFormat.Custom,
                              CustomFormat    = "dd'-'MM'-'yyyy",
                              ShowCheckBox    = true,
                              ShowWeekNumbers = true
                          };

        return dateControl;
    }

    #endregion Activate

    /// <summary>
    /// Exposing RegisterEventHandler for internal (as IDocument is in a different assembly).
    /// </summary>
    /// <param name="add">Add event handler.</param>
    /// <param name="remove">Remove event handler.</param>
    void IEventHandlerHelper.RegisterEventHandler(Action? add, Action remove)
    {
        // Forwards to the inherited protected RegisterEventHandler.
        RegisterEventHandler(add, remove);
    }

    /// <summary>
    /// Refreshes the title.
    /// </summary>
    protected void RefreshTitle()
    {
        try
        {
            // Subscribers get a new TitleChangedEventArgs for this pane. A failing handler is
            // reported to the user and not rethrown.
            if (_titleChanged != null)
            {
                _titleChanged(this, new TitleChangedEventArgs(this));
            }
        }
        catch (Exception ex)
        {
            ex.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, ConstExceptionGuiModule, FunctionCode);
            ValidationException.SetNaturalKey(ownerClass, executionOptionsClass, ex, _item?.GetNaturalKeyValue(ownerClass, executionOptionsClass));

            ApplicationErrorHelper.HandleUnexpectedException(
                ownerClass,
                executionOptionsClass,
                null,
				ex,
                showErrorToUser: true
			);
        }
    }

    /// <summary>
    /// Copies the title to the parent form when it supports a title.
    /// </summary>
    private void RefreshTitle2ParentFormWhenPossible()
    {
        if (ParentForm   is IDetailsEditBaseForm)
        {
            // The form's text is set only when it differs, so no redundant title update is made.
            string title = ((IDetailsEditBaseForm)ParentForm).Title;
            if (!string.Equals(ParentForm.Text, title))
            {
                ParentForm.Text = title;
            }
        }
    }

    /// <summary>
    /// Returns the field associated with the control.
    /// </summary>
    /// <param name="control">Control.</param>
    /// <returns>CellDefinition or null when not found.</returns>
    private DetailsEditFieldDefinition? FindFieldForControl(Control control)
    {
        foreach (DetailsEditGroupDefinition cellDefinition in CellDefinitions.Values)
        {
            foreach (DetailsEditColumnDefinition column in cellDefinition)
            {
                foreach (DetailsEditFieldDefinition definition in column.Values)
                {
                    // Matching is by reference and the first match wins. The scan goes through
                    // every group, column and field.
                    if (ReferenceEquals(definition.Control, control))
                    {
                        return definition;
                    }
                }
            }
        }

        return null;
    }

    private void ValidationErrorProvider_Dispose()
    {
        // Disposes the provider and icon that are current when the registered action runs.
        _validationErrorProvider?.Dispose();
        _validationImageRequired?.Dispose();
    }

    /// <summary>
    /// Handles the validation.
    /// </summary>
    /// <param name="sender">Sender.</param>
    /// <param name="e">Event arguments.</param>
    void Control_Validating(object? sender, CancelEventArgs e)
    {
        if (sender is Control control)
        {
            // Only marks errors. e.Cancel is never set, so focus can always leave the control.
            PerformValidation(ownerClass, executionOptionsClass, control);
        }
    }

    private void TextBox_TextChanged(object? sender,
                                             EventArgs    e)
    {
        if (sender is Control control)
        {
            // Runs on each keystroke for validated text boxes, so the icon updates while the user
            // types.
            PerformValidation(ownerClass, executionOptionsClass, control);
        }
    }

    /// <summary>
    /// Performs the validation.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="control">Control.</param>
    private void PerformValidation(GlobalState? owner, ExecutionOptions executionOptions, Control? control)
    {
        // Before the first Activate there is no provider, so validation does nothing.
        if (_validationErrorProvider == null)
        {
            return;
        }

        // Controls without a matching editable definition have any error cleared.
        DetailsEditFieldDefinition? cellDefinition = FindFieldForControl(control);
        if (cellDefinition == null ||
            cellDefinition.DatabaseColumn == null ||
            cellDefinition.ReadOnly ||
            cellDefinition.DatabaseColumn.UserChangeable == false)
        {
            SetValidationError(control, null);
            return;
        }

        // The value is read from the control itself, not from the entity, so the check sees typed
        // text before the binding has pushed it.
        object? value = GetCurrentValue(owner, executionOptions, cellDefinition);

        // Should not be empty?
        //
        if (cellDefinition.DatabaseColumn.Nullable == false &&
            cellDefinition.DatabaseColumn.DotnetDataType != "boolean"
        )
        {
            // Null and the empty string count as missing, but whitespace does not. For example, a
            // single space passes the required check, and boolean columns are never flagged.
            if (value == null ||
                ((value is string strValue) && string.IsNullOrEmpty(strValue)))
            {
                SetValidationError(control, DataContext.Current.Translations.fenladex_field_is_required);

                return;
            }
        }

        string? reasonError, reasonHuman;
        // Format checks depend on the display control, for example email addresses. The readable
        // reason is shown next to the control.
        if (DisplayControlValidation.IsContentInvalid(owner, executionOptions, cellDefinition.DisplayControl, value, out reasonError, out reasonHuman))
        {
            SetValidationError(control, reasonHuman);
            return;
        }

        SetValidationError(control, null);
    }

    /// <summary>
    /// Performs the validation.
    /// </summary>
    /// <param name="control">Control to verify.</param>
    /// <param name="message">Message, or null to reset.</param>
    private void SetValidationError(Control? control, string? message)
    {
        if (_validationErrorProvider == null)
        {
            return;
        }

        _validationErrorProvider.SetError(control, message);
        // The icon is placed at the top-left with 2 px padding.
        _validationErrorProvider.SetIconAlignment(control, ErrorIconAlignment.TopLeft);
        _validationErrorProvider.SetIconPadding(control, 2);
        // The message is mirrored into AccessibleDescription so that screen readers announce it.
        // Null clears it.
        control.AccessibleDescription = message;
    }

    /// <summary>
    /// Returns the value currently set by the control attached to this field definition (and this object).
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="cellDefinition">Field definition in this object.</param>
    private object? GetCurrentValue(
        GlobalState? owner,
        ExecutionOptions executionOptions,
        DetailsEditFieldDefinition cellDefinition)
    {
        // Only text boxes, numeric boxes and date pickers are read from the control. Their raw
        // values are a string, a numeric Value and a date Value.
        Func<object> inUIThreadAccess = null;

        switch (cellDefinition.Control)
        {
            case TextBoxBase textBox:
                inUIThreadAccess = () => textBox.Text;
                break;

            case NullableNumericUpDown numericUpDown:
                inUIThreadAccess = () => numericUpDown.Value;
                break;

            case NullableDateTimePicker dateTimePicker:
                inUIThreadAccess = () => dateTimePicker.Value;
                break;
        }

        // Access from another thread must run on the UI thread.
        //
        if (inUIThreadAccess != null)
        {
            if (InvokeRequired)
            {
                // Control values may be read while a background save is running. Invoke blocks
                // until the UI thread has read the value, so the caller receives it synchronously.
                return Invoke(inUIThreadAccess);
            }

            // Already on the UI thread, so the control is read directly.
            return inUIThreadAccess();
        }

        // Controls that are not text, numeric or date pickers fall back to the value bound on the
        // entity.
        var item = Item;

        if (cellDefinition.DatabaseColumn != null &&
            item != null)
        {
            // For other controls, including post-text wrappers and picklists, the entity's current
            // field value is returned.
            return item.GetFieldValue(
                owner,
                executionOptions,
                cellDefinition.DatabaseColumn
            );
        }

        return null;
    }

    /// <summary>
    /// Checks for controls without validation errors.
    /// </summary>
    /// <returns>Check.</returns>
    private bool PerformValidationOnAll(GlobalState? owner, ExecutionOptions executionOptions)
    {
        foreach (DetailsEditGroupDefinition cellDefinition in CellDefinitions.Values)
        {
            foreach (DetailsEditColumnDefinition column in cellDefinition)
            {
                foreach (DetailsEditFieldDefinition definition in column.Values)
                {
                    // This only re-checks content formats. Required fields are flagged only by
                    // per-control validation. The first invalid field is reported and stops the
                    // save.
                    if (definition.DatabaseColumn != null &&
                        definition.ReadOnly == false &&
                        definition.DatabaseColumn.UserChangeable &&
                        DisplayControlValidation.IsValidated(definition.DisplayControl))
                    {
                        // Values are read from the controls, so unsaved typing is checked.
                        object? value = GetCurrentValue(owner, executionOptions, definition);
                        string? reasonError, reasonHuman;
                        if (DisplayControlValidation.IsContentInvalid(owner, executionOptions, definition.DisplayControl, value, out reasonError, out reasonHuman))
                        {
                            // Transparent for the user.
                            //
                            string label = Draritix.Basics.Helpers.Translations.GetTranslation(
								owner,
								executionOptions,
                                definition.Label)?.Trim();

                            // The error reason becomes the message code and the readable reason
                            // the text, with the value (if it is a string) and the translated
                            // label as parameters. The error is shown to the user and the save
                            // stops.
                            ValidationException exceptionError = new ValidationException(
                                owner,
                                executionOptions
                                ,
                                reasonError
                                , reasonHuman
                                , parameter1: value as string
                                , parameter2: label
                                                                                        );

                            ApplicationErrorHelper.HandleUnexpectedException(
                                owner,
                                executionOptions,
                                null,
                                exceptionError,
                                showErrorToUser: true
			);

                            return false;
                        }
                    }
                }
            }
        }

        return true;
    }

    #endregion IDetailsEditBase members

    #region Save

    /// <summary>
    /// Saves the entity.
    /// </summary>
    public virtual bool Save()
    {
        // All three steps run on the calling thread. Each returns false after it has reported its
        // own failure, so callers only see the result.
        if (!PrepareSave())
        {
            return false;
        }

        if (!ExecuteSave())
        {
            return false;
        }

        return CompleteSave();
    }

    public virtual void SaveInBackground(Action<bool> whenFinished)
    {
        if (whenFinished == null)
        {
            // The callback is the only way the result is delivered, so a null callback is rejected
            // before anything else.
            throw new ArgumentNullException(nameof(whenFinished));
        }

        // Legacy pattern.
        //
        if (IsLegacyDetailsEditSave)
        {
            // A subclass that overrides Save is saved synchronously on the calling thread. The
            // result is still posted with BeginInvoke, so the callback never runs inline.
            bool savedOnCallingThread = Save();
            BeginInvoke((Action)(() => { whenFinished(savedOnCallingThread); }));
            return;
        }

        if (!PrepareSave())
        {
            // When preparation fails, the callback runs directly on the calling thread before this
            // method returns.
            whenFinished(false);
            return;
        }

        // Notifications raised by the entity during the save are marshalled onto the UI thread,
        // where handlers may safely touch the UI.
        var entity = _item;
        // The _item field is captured, so a data source change during the save does not alter
        // which entity is saved or reset.
        if (entity != null)
        {
            // While the background save runs, the entity routes its notifications through
            // RunOnUIThread. Handlers therefore run on the UI thread and not on the thread pool
            // thread.
            entity.NotificationDispatcher = RunOnUIThread;
        }

        // Runs only the data-layer save off the UI thread. PrepareSave and CompleteSave stay on
        // the UI thread because they raise events and read controls. whenFinished is marshalled
        // back with BeginInvoke, so callers always receive the result on the UI thread.
        Task.Run(() =>
        {
            bool saved;
            try
            {
                // ExecuteSave catches and reports its own exceptions and returns false, so the
                // finally block always resets the dispatcher.
                saved = ExecuteSave();
            }
            finally
            {
                // Reset on any exit.
                if (entity != null)
                {
                    entity.NotificationDispatcher = null;
                }
            }

            BeginInvoke((Action)(() =>
            {
                // CompleteSave only runs after a successful ExecuteSave. A failed save reports
                // false without raising ItemSaved.
                bool finished = saved && CompleteSave();
                // The result is delivered on the UI thread together with CompleteSave.
                whenFinished(finished);
            }));
        });
    }

    /// <summary>
    /// True if the subclass overrides the legacy <c>Save()</c> method.
    /// </summary>
    private bool IsLegacyDetailsEditSave
    {
        get
        {
            if (_isLegacyDetailsEditSave == null)
            {
                // The parameterless Save is looked up on the runtime type. If it is declared
                // anywhere other than this generic base, a subclass has overridden it. The answer
                // is computed once and cached in the nullable field.
                MethodInfo? method = GetType().GetMethod(nameof(Save), Type.EmptyTypes);
                // For example, a subclass that declares public override bool Save() makes the
                // lookup return that subclass, so the flag becomes true. Without an override the
                // declaring type is this base and the flag is false.
                _isLegacyDetailsEditSave = method != null && method.DeclaringType != typeof(DetailsEditBase<T0, T1, F, EF, R, EI>);

                if (_isLegacyDetailsEditSave == true)
                {
                    // Traced only once per instance, when the flag is first computed.
                    DraritixTrace.WriteLine(
                        ownerClass
                        , executionOptionsClass
                        , StringifyFormat.FormatSafe(
	                        "Function '{0}' overrides Save in '{1}' and is therefore saved on the thread which owns it, leaving the application unresponsive for the duration of the save.",
	                        FunctionCode,
	                        method.DeclaringType?.FullName)
                        , "itgendee056"
                        , loggingLevel: LoggingLevel.Info);
                }
            }

            return _isLegacyDetailsEditSave.Value;
        }
    }

    /// <summary>
    /// Executes an action on the UI thread.
    /// </summary>
    private void RunOnUIThread(Action action)
    {
        // Off the UI thread the action is queued and the caller does not wait. On the UI thread it
        // runs at once.
        if (InvokeRequired)
        {
            BeginInvoke(action);
        }
        else
        {
            action();
        }
    }

    /// <summary>
    /// Prepares for save.
    /// </summary>
    protected virtual bool PrepareSave()
    {
        try
        {
            // With no item, preparation succeeds and the save does nothing. Either saving event
            // can cancel the save before validation runs.
            if (_item != null)
            {
                // The generic handlers run first. If they cancel, the non-generic handlers and
                // validation do not run.
                if (_itemSaving != null)
                {
                    var e = new ItemSavingEventArgs<T1>(_item);
                    _itemSaving(this, e);

                    if (e.Cancel)
                    {
                        return false;
                    }
                }

                if (_itemSavingCompatible != null)
                {
                    var e = new ItemSavingEventArgs(_item);
                    _itemSavingCompatible(this, e);

                    if (e.Cancel)
                    {
                        return false;
                    }
                }

                // Validation runs last, after both saving events have had a chance to cancel.
                if (!PerformValidationOnAll(ownerClass, executionOptionsClass))
                {
                    return false;
                }
            }
        }
        catch (Exception ex)
        {
            // Reported with the function code and natural key. PrepareSave then returns false.
            ReportSaveFailure(ex);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Performs save.
    /// </summary>
    private bool ExecuteSave()
    {
        try
        {
            // Without an item nothing is saved, and the step still returns true.
            _item?.Save(ownerClass, executionOptionsClass);
        }
        catch (Exception ex)
        {
            ReportSaveFailure(ex);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Completes the save.
    /// </summary>
    protected virtual bool CompleteSave()
    {
        try
        {
            if (_item != null)
            {
                // Raised only when an item exists, generic handlers first. A throwing handler
                // makes the step report and return false.
                if (_itemSaved != null)
                {
                    _itemSaved(this, new ItemSavedEventArgs<T1>(_item));
                }

                if (_itemSavedCompatible != null)
                {
                    _itemSavedCompatible(this, new ItemSavedEventArgs(_item));
                }
            }
        }
        catch (Exception ex)
        {
            ReportSaveFailure(ex);
            return false;
        }

        return true;
    }

    protected void ReportSaveFailure(Exception ex)
    {
        // Protected so that overrides of PrepareSave or CompleteSave can report failures in the
        // same way.
        ex.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, ConstExceptionGuiModule, FunctionCode);
        ValidationException.SetNaturalKey(ownerClass, executionOptionsClass, ex, _item?.GetNaturalKeyValue(ownerClass, executionOptionsClass));

        ApplicationErrorHelper.HandleUnexpectedException(
            ownerClass,
            executionOptionsClass,
            null,
			ex,
            showErrorToUser: true
															  );
    }

    #endregion

    /// <summary>
    /// Refresh corresponding control for a column.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="entityField">Database column.</param>
    public void RefreshControlFor(GlobalState owner,
                                  ExecutionOptions executionOptions
                                , DatabaseColumn entityField)
    {
        try
        {
            // A null column is ignored and nothing is refreshed.
            if (entityField != null)
            {
                foreach (DetailsEditGroupDefinition cellDefinition in CellDefinitions.Values)
                {
                    foreach (DetailsEditColumnDefinition column in cellDefinition)
                    {
                        foreach (DetailsEditFieldDefinition definition in column.Values)
                        {
                            // Every definition bound to this column is processed. A throw for one
                            // of them skips the rest, and the exception is shown to the user.
                            if (ReferenceEquals(definition.DatabaseColumn, entityField))
                            {
                                // Only picklists can be refreshed, by reloading their source.
                                // Every other display type throws, and the exception is reported
                                // below.
                                switch (definition.DisplayControl)
                                {
                                    case ConstControlCheckbox:
                                    case ConstControlDatetime:
                                    case ConstControlTextarea:
                                    case ConstControlAmount:
                                    case ConstControlInteger:
                                    case ConstControlPercentage:
                                    case ConstControlDate:
                                    case ConstControlTime:
                                    case ConstControlText:
                                    case ConstControlTextWithButton:
                                    case ConstControlPLSQL:
                                        throw new DraritixSystemException(
                                            owner,
                                            executionOptions,
                                            validationCode:
                                            "itgendee011",
                                            errorMessage:
                                            StringifyFormat.FormatSafe("Cannot refresh this type of display control ({0}).",
                                                                       definition.DisplayControl.ToString())
                                                                         );


                                    case ConstControlPicklist:
                                        NullableComboBox comboBox = definition.Control as NullableComboBox;
                                        if (comboBox != null)
                                        {
                                            // The picklist source is loaded again and the
                                            // single-choice and empty-list defaults are applied
                                            // again. The SelectedValue binding stays in place.
                                            InitializeControlPicklist(owner, executionOptions, definition, comboBox);
                                        }
                                        else
                                        {
                                            throw new DraritixSystemException(
                                                owner,
                                                executionOptions,
                                                validationCode:
                                                "itgendee012",
                                                errorMessage:
                                                StringifyFormat.FormatSafe("Cannot refresh combobox. Combobox is null for field '{0}'.",
                                                                           definition.DatabaseColumn.Name)
                                                                             );
                                        }

                                        break;

                                    default:
                                        throw new DraritixSystemException(
                                            owner,
                                            executionOptions,
                                            validationCode:
                                            "itgendee013",
                                            errorMessage:
                                            StringifyFormat.FormatSafe("Cannot refresh this type of display control ({0}).",
                                                                       definition.DisplayControl.ToString())
                                                                         );
                                    }
                            }
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            ex.Data.AddOrKeepUntyped(owner, executionOptions, ConstExceptionGuiModule, FunctionCode);
            ValidationException.SetNaturalKey(owner, executionOptions, ex, _item?.GetNaturalKeyValue(owner, executionOptions));

            ApplicationErrorHelper.HandleUnexpectedException(
                owner,
                executionOptions,
                null,
				ex,
                showErrorToUser: true
															  );
        }
    }

    private void RefreshData()
    {
        try
        {
            // A cleared item unsubscribes from the previous entity. A new item is subscribed and
            // remembered so that it can be detached later.
            if (_entityPrevious != null)
            {
                // Removing the handler from the previous entity comes first, so the pane never
                // listens to two entities.
                _entityPrevious.FieldChanged -= SpecificFieldChanged;
            }

            if (_item != null)
            {
                _item.FieldChanged += SpecificFieldChanged;
                _entityPrevious = _item;
            }

            // Raised after the subscription has moved to the new entity.
            _dataSourceChanged?.Invoke(this, EventArgs.Empty);
        }
        catch (Exception ex)
        {
            ex.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, ConstExceptionGuiModule, FunctionCode);
            ValidationException.SetNaturalKey(ownerClass, executionOptionsClass, ex, _item?.GetNaturalKeyValue(ownerClass, executionOptionsClass));

            ApplicationErrorHelper.HandleUnexpectedException(
                ownerClass,
                executionOptionsClass,
                null,
				ex,
                showErrorToUser: true
															  );
        }
    }

    private void SpecificFieldChanged(object sender, FieldChangedEventArgs e)
    {
        // Only events that carry both an entity and a column are forwarded. An entity that is not
        // a T1 arrives as null.
        if (e.Entity != null &&
            e.DatabaseColumn != null)
        {
            _fieldChanged?.Invoke(this, new FieldChangedEventArgs<T1>(e.Entity as T1, e.DatabaseColumn, e.Value));
        }
    }

    /// <summary>
    /// Returns the label control in the UI for the database column (if used) or by field description.
    /// </summary>
    /// <param name="entityField">Entity field. Overrules fieldName when both are specified and not equal.</param>
    /// <param name="fieldName">Name of the field in the definition, used when entityField has no value.</param>
    /// <returns>Control or null.</returns>
    public Control? GetEditLabelControl(DatabaseColumn? entityField, string? fieldName = null)
    {
        foreach (DetailsEditGroupDefinition cellDefinition in CellDefinitions.Values)
        {
            foreach (DetailsEditColumnDefinition column in cellDefinition)
            {
                foreach (DetailsEditFieldDefinition definition in column.Values)
                {
                    // Matches by column reference or by key. The first match wins, and a null
                    // fieldName matches definitions whose key is null.
                    if ((entityField != null && ReferenceEquals(definition.DatabaseColumn, entityField)) ||
                        definition.Key == fieldName)
                    {
                        return definition.LabelControl;
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the edit control in the UI for the entity field (if used) or by field description.
    /// </summary>
    /// <param name="entityField">Entity field. Overrules fieldName when both are specified and not equal.</param>
    /// <param name="fieldName">Name of the field in the definition, used when entityField has no value.</param>
    /// <returns>Control or null.</returns>
    public Control? GetEditControl(DatabaseColumn? entityField, string? fieldName = null)
    {
        foreach (DetailsEditGroupDefinition cellDefinition in CellDefinitions.Values)
        {
            foreach (DetailsEditColumnDefinition column in cellDefinition)
            {
                foreach (DetailsEditFieldDefinition definition in column.Values)
                {
                    // Same matching rule as GetEditLabelControl. The control returned is the one
                    // stored during Activate, which is null before the first Activate and the
                    // wrapper panel when PostText is set.
                    if ((entityField != null && ReferenceEquals(definition.DatabaseColumn, entityField)) ||
                        definition.Key == fieldName)
                    {
                        return definition.Control;
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the cell definition.
    /// </summary>
    /// <param name="entityField">Entity field. Overrules fieldName when both are specified and not equal.</param>
    /// <param name="fieldName">Name of the field in the definition, used when entityField has no value.</param>
    /// <returns>Definition or null.</returns>
    public DetailsEditFieldDefinition? GetCellDefinition(DatabaseColumn? entityField, string? fieldName = null)
    {
        foreach (DetailsEditGroupDefinition cellDefinition in CellDefinitions.Values)
        {
            foreach (DetailsEditColumnDefinition column in cellDefinition)
            {
                foreach (DetailsEditFieldDefinition definition in column.Values)
                {
                    // Same matching rule. Definitions exist before Activate, so this also works
                    // before the controls are built.
                    if ((entityField != null && ReferenceEquals(definition.DatabaseColumn, entityField)) ||
                        definition.Key == fieldName)
                    {
                        return definition;
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Deactivates the control.
    /// </summary>
    public virtual bool Deactivate()
    {
        try
        {
            // Only the shared panel loses the strip. The strip itself and its items stay for the
            // next Activate.
            if
            (DocumentManager is
             {
                 DefaultToolStripPanel: not null
             }
               )
            {
                if (_toolStrip != null)
                {
                    DocumentManager.DefaultToolStripPanel.Controls.Remove(_toolStrip);
                }
            }

            // After this, data source setters no longer rebuild at once, and the next Activate
            // rebuilds if the data changed in the meantime.
            _isDataSourceActivated = false;
        }
        catch (Exception ex)
        {
            ex.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, ConstExceptionGuiModule, FunctionCode);
            ValidationException.SetNaturalKey(ownerClass, executionOptionsClass, ex, _item?.GetNaturalKeyValue(ownerClass, executionOptionsClass));

            ApplicationErrorHelper.HandleUnexpectedException(
                ownerClass,
                executionOptionsClass,
                null,
				ex,
                showErrorToUser: true
															  );
        }

        // Always true, even when removing the strip failed and was reported.
        return true;
    }

    /// <summary>
    /// Initializes the control with the document manager.
    /// </summary>
    public virtual void Initialize(IDocumentManager documentManager)
    {
        try
        {
            // Must happen before Activate for the tool strip to reach the panel. Without a manager
            // the strip is built but never shown.
            DocumentManager = documentManager;
        }
        catch (Exception ex)
        {
            ex.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, ConstExceptionGuiModule, FunctionCode);
            ValidationException.SetNaturalKey(ownerClass, executionOptionsClass, ex, _item?.GetNaturalKeyValue(ownerClass, executionOptionsClass));

            ApplicationErrorHelper.HandleUnexpectedException(
                ownerClass,
                executionOptionsClass,
                null,
				ex,
                showErrorToUser: true
															  );
        }
    }

    /// <summary>
    /// Returns the document manager.
    /// </summary>
    protected IDocumentManager? DocumentManager
    {
        // The private setter means only Initialize and Dispose change the manager.
        get => _documentManager;
        private set => _documentManager = value;
    }

    /// <summary>
    /// Refreshes all content in the control. Sometimes used when language changed.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options used.</param>
    public void RefreshContent(
        GlobalState? owner,
        ExecutionOptions executionOptions)
    {
        // Logged before the work, with the function code.
        DraritixTrace.WriteLine(
            owner
            , executionOptions
            , StringifyFormat.FormatSafe(
	            "Refresh content in function '{0}'."
	            , FunctionCode)
            , "itgendee040"
            , loggingLevel: LoggingLevel.Info);

        try
        {
            // Marks the data as changed, so that the next Activate rebuilds all controls with
            // fresh translations.
            _isDataSourceChanged = true;
            // Raises DataSourceChanged first, then asks the entity to refresh itself.
            RefreshData();

            _item?.Refresh(owner, executionOptions);

            // Only an active pane rebuilds here. Otherwise the changed flag makes the next
            // Activate rebuild.
            if (_isDataSourceActivated)
            {
                this.Activate();
            }
        }
        catch (Exception ex)
        {
            ex.Data.AddOrKeepUntyped(owner, executionOptions, ConstExceptionGuiModule, FunctionCode);
            ValidationException.SetNaturalKey(owner, executionOptions, ex, _item?.GetNaturalKeyValue(owner, executionOptions));

            ApplicationErrorHelper.HandleUnexpectedException(
                owner,
                executionOptions,
                null,
				ex,
                showErrorToUser: true
															  );
        }
    }

    /// <summary>
    /// Creates a new instance of the same type.
    /// </summary>
    /// <returns>New instance.</returns>
    internal DetailsEditBase<T0, T1, F, EF, R, EI> CloneMe()
    {
        // Requires a public parameterless constructor on the runtime type.
        DetailsEditBase<T0, T1, F, EF, R, EI>? clone =
            Activator.CreateInstance(GetType()) as DetailsEditBase<T0, T1, F, EF, R, EI>;

        // A type without a public parameterless constructor makes Activator.CreateInstance throw
        // before this check is reached.
        if (clone != null)
        {
            return clone;
        }

        throw new DraritixSystemException(
            ownerClass,
            executionOptionsClass,
            validationCode:
            "itgendee048",
            errorMessage:
            "Details edit pane could not be instantiated."
			);
    }

    /// <summary>
    /// Returns the help topic.
    /// </summary>
    public virtual string HelpTopic
    {
        // Computed on each read from the function code.
        get { return UtilityBase.Current.GetHelpTopicFromFunction(ownerClass, executionOptionsClass, FunctionCode); }
    }

    /// <summary>
    /// Returns the singular icon image in small size.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Image or null.</returns>
    public virtual Image? GetIconSmallSingular(GlobalState? owner, ExecutionOptions executionOptions)
    {
        // Delegates to the entity information. The non-singular icon methods fall back further
        // when this returns null.
        return EntityInformation.GetIconSmallSingular(owner, executionOptions);
    }

    /// <summary>
    /// Returns the singular icon image in medium size.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Image or null.</returns>
    public virtual Image? GetIconMediumSingular(GlobalState? owner, ExecutionOptions executionOptions)
    {
        return EntityInformation.GetIconMediumSingular(owner, executionOptions);
    }

    /// <summary>
    /// Returns the singular icon image in large size.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Image or null.</returns>
    public virtual Image? GetIconLargeSingular(GlobalState? owner, ExecutionOptions executionOptions)
    {
        return EntityInformation.GetIconLargeSingular(owner, executionOptions);
    }

    /// <summary>
    /// Returns the icon image in small size.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Image or null.</returns>
    public virtual Image? GetIconSmall(GlobalState? owner, ExecutionOptions executionOptions)
    {
        // Fallback order: the entity icon, then the function's icon URL, then a built-in image.
        // The medium and large variants follow the same order.
        var icon = GetIconSmallSingular(owner, executionOptions);

        if (icon == null)
        {
            icon =
                ImageUtility.GetImageFromUrl(
                    owner,
                    executionOptions,
                    DataContext.Current,
                    UtilityBase.Current.GetIconUrlFromFunction(owner, executionOptions, FunctionCode)
                                                   );
        }

        if (icon == null)
        {
            // Built-in resource used when both the entity icon and the icon URL give nothing, so
            // this method never returns null.
            icon = Properties.Resources.new_16;
        }

        return icon;
    }

    /// <summary>
    /// Returns the icon image in medium size.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Image or null.</returns>
    public virtual Image? GetIconMedium(GlobalState? owner, ExecutionOptions executionOptions)
    {
        var icon = GetIconMediumSingular(owner, executionOptions);

        if (icon == null)
        {
            icon =
                ImageUtility.GetImageFromUrl(
                    owner,
                    executionOptions,
                    DataContext.Current,
                    UtilityBase.Current.GetIconUrlFromFunction(owner, executionOptions, FunctionCode)
                                                   );
        }

        if (icon == null)
        {
            // Medium fallback resource. The order is the same as for the small icon.
            icon = Properties.Resources.new_32;
        }

        return icon;
    }

    /// <summary>
    /// Returns the icon image in large size.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Image or null.</returns>
    public virtual Image? GetIconLarge(GlobalState? owner, ExecutionOptions executionOptions)
    {
        var icon = GetIconLargeSingular(owner, executionOptions);

        if (icon == null)
        {
            icon =
                ImageUtility.GetImageFromUrl(
                    owner,
                    executionOptions,
                    DataContext.Current,
                    UtilityBase.Current.GetIconUrlFromFunction(owner, executionOptions, FunctionCode)
                                                   );
        }

        if (icon == null)
        {
            // Large fallback resource. The order is the same as for the small icon.
            icon = Properties.Resources.new_64;
        }

        return icon;
    }

    /// <summary>
    /// Returns the title of the object.
    /// </summary>
    public virtual string Title
    {
        get
        {
            // A null item is titled as a new item.
            if (Item?.IsNew != false)
            {
                // For a new or missing item, the translated singular entity label is inserted into
                // the "add item" text.
                return
                    StringifyFormat.FormatSafe(
                        DataContext.Current.Translations.fenladex_add_item_par1,
                        Draritix.Basics.Helpers.Translations.GetTranslation(ownerClass, executionOptionsClass, Factory.EntityFields.LabelSingular));
            }

            // For an existing item, the same label is inserted into the "edit item" text.
            return
                StringifyFormat.FormatSafe(
                    DataContext.Current.Translations.fenladex_edit_item,
                    Draritix.Basics.Helpers.Translations.GetTranslation(ownerClass, executionOptionsClass, Factory.EntityFields.LabelSingular));
        }
    }

    /// <summary>
    /// Is edit control.
    /// </summary>
    public virtual bool IsEditControl
    {
        // Virtual, so a subclass pane can report itself as not an edit control.
        get { return true; }
    }

    /// <summary>
    /// Returns the keywords to use in search.
    /// </summary>
    /// <param name="executionOptions">Execution options.</param>
    public List<string> GetKeywords(ExecutionOptions executionOptions)
    {
        // Keywords are the plural label, the names of non-default groups and the field labels,
        // with exact-match duplicates removed.
        List<string> toReturn = new List<string>(CellDefinitions.Values.Count);

        // The translated plural entity label comes first when it is not empty.
        string labelPlural = Draritix.Basics.Helpers.Translations.GetTranslation(ownerClass, executionOptions, Factory.EntityFields.LabelPlural);
        if (!string.IsNullOrEmpty(labelPlural))
        {
            toReturn.Add(labelPlural);
        }

        foreach (DetailsEditGroupDefinition cellDefinition in CellDefinitions.Values)
        {
            // Empty default groups are skipped, just as Activate skips them.
            if (cellDefinition.IsDefault && cellDefinition.Count == 0)
            {
                continue;
            }

            // The default group's name is not a keyword, but its fields are.
            if (!cellDefinition.IsDefault)
            {
                string? keyword =
                    Draritix.Basics.Helpers.Translations.GetTranslation(
					ownerClass,
					executionOptions,
                    cellDefinition.Name);
                // Duplicates are detected with string.Equals, which compares exactly and is
                // case-sensitive.
                if (!string.IsNullOrEmpty(keyword) &&
                    !toReturn.Exists(d => d.Equals(keyword)))
                {
                    toReturn.Add(keyword);
                }
            }

            foreach (DetailsEditColumnDefinition column in cellDefinition)
            {
                foreach (DetailsEditFieldDefinition definition in column.Values)
                {
                    string? keyword =
                        Draritix.Basics.Helpers.Translations.GetTranslation(
							ownerClass,
							executionOptions,
							definition.Label);

                    // Field labels follow the same rules: translated, not empty, and added only
                    // once.
                    if (!string.IsNullOrEmpty(keyword) &&
                        !toReturn.Exists(d => d.Equals(keyword)))
                    {
                        toReturn.Add(keyword);
                    }
                }
            }
        }

        return toReturn;
    }

    #region IDetailsEditBase Members

    /// <summary>
    /// Exposes the typed factory through the non-generic interface.
    /// </summary>
    IFactory IDetailsEditBase.Factory => Factory;

    /// <summary>
    /// Reading Item through the interface runs the same lazy creation or fetch.
    /// </summary>
    IEntity IDetailsEditBase.Item => Item;

    #endregion

    private void ToolStrip_Dispose()
    {
        // Registered once when the strip is created, and disposes the strip held at that time.
        _toolStrip?.Dispose();
    }

    private void HandleLinkLabelClick(object? sender, EventArgs e)
    {
        LinkLabel? linkLabel = sender as LinkLabel;

        if (linkLabel != null)
        {
            // The label's visible text is opened as the URL.
            WindowsUIHelper.OpenUrl(
                ownerClass,
                executionOptionsClass,
                linkLabel.Text,
                true
                                   );
        }
    }
}
