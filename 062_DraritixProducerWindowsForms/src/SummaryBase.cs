/*
 * Shows one entity as a tabbed summary screen, where each tab holds a details, list or other UI
 * component created from a configured data source. Callers pass the data with SetDataSource and
 * then call Activate. Activate builds the layout once, using its own tool strip container or the
 * panels of a document manager. It rebuilds the tabs whenever the data source has changed,
 * applying privilege and visibility checks and wiring each component's data, icon and title. The
 * entity is loaded lazily from the data item, through a conversion hook or a filter built from a
 * relation. Tab selection activates and deactivates the embedded documents, and a global Refresh
 * event re-runs Activate on the UI thread without rebuilding the tabs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Draritix.Data;
using Draritix.Windows.Forms;

namespace Draritix.Producer.Windows.Forms;

public abstract partial class SummaryBase<C, E, F, EF, R> : AdvancedControl, IDocumentManager, IDocument, ISummaryBase
  where C : EntityCollectionBase<E>
  where E : EntityBase
  where F : FactoryBase<E, C, EF, R>, new()
  where EF : EntityFieldCollection
  where R : RelationCollection
{
  /// <summary>
  /// True until Activate has built the tab control, image list and tool strips once; those steps
  /// never run again for this instance.
  /// </summary>
  private bool shouldInitialize;
  /// <summary>
  /// Set by the SetDataSource methods and cleared after a rebuild, so Activate rebuilds the tabs
  /// only when the data actually changed.
  /// </summary>
  private bool datasourceChanged;
  /// <summary>
  /// Activate throws (and reports the error) until one of the SetDataSource methods has set this.
  /// </summary>
  private bool datasourceSet;
  /// <summary>
  /// While true, the tab Selected and Deselected handlers do nothing, so clearing and refilling
  /// tabs inside Activate does not activate or deactivate documents on its own.
  /// </summary>
  private bool isInitializing;
  private bool alwaysShowOpenSelfButton;
  private ImageList imageList;
  private ToolStripContainer toolStripContainer;
  private ToolStrip toolStrip;
  /// <summary>
  /// Maps each data source that got a tab to the component created for it; rebuilt on every data
  /// source change and read for icons and keywords.
  /// </summary>
  private Dictionary<DataSourceableEntity<C, E, F, EF, R>, IGenericUIComponent> instances;
  private F factory;
  private E entity;
  private StatusStrip statusStrip;

  /// <summary>
  /// First call the SetDataSource and after that Activate of the abstract SummaryBase class.
  /// </summary>
  /// <param name="dataSources">The data sources to add to the summary. Each data source can be a list or a details.</param>
  /// <param name="function">The function to use for privileges or null for all.</param>
  public SummaryBase(
    DataSourceableCollection<C, E, F, EF, R> dataSources,
    string function
    )
  {
    // Forces the one-time layout build on the first Activate.
    shouldInitialize = true;
    // Subscribes to the shared provider, which outlives this control; Dispose removes the handler
    // again.
    DataContextProvider.Current.StatusChange += DataContextProvider_StatusChange;

    Datasources = dataSources.Clone();

    Function = function;
    CustomToolStripButtons = new ();

    instances =
      new Dictionary<DataSourceableEntity<C, E, F, EF, R>, IGenericUIComponent>();
  }

  private bool DataContextProvider_StatusChange(object sender, StatusChangeEventArgs e)
  {
    // Called from the shared provider, so a tab closed by the user during a query can leave this
    // control already disposed.
    if (IsDisposed)
    {
      // Kan geen controls aanraken wanneer een gebruiker tijdens een querie een tab heeft verwijderd.
      return false;
    }

    var eventType = e.EventType;
    switch (eventType)
    {
      case EventType.Refresh:
        // BeginInvoke needs a window handle and posts the refresh onto the control's UI thread, so
        // a control without a handle skips the refresh.
        if (IsHandleCreated)
        {
          BeginInvoke(new Action(() => RefreshContent()));
        }

        break;
    }

    return false;
  }

  protected override void Dispose(bool disposing)
  {
    if (disposing)
    {
      // Without this, the shared provider would keep a reference to the disposed control and keep
      // calling the handler.
      DataContextProvider.Current.StatusChange -= DataContextProvider_StatusChange;
    }

    base.Dispose(disposing);
  }

  /// <summary>
  /// The default fields as the contract of the newer screens takes them.
  /// </summary>
  DatabaseColumnList ISummaryBase.GetDefaultFields() => new DatabaseColumnList(GetDefaultFields());

  /// <summary>
  /// Haalt de standaard velden op die altijd in de query zitten.
  /// </summary>
  /// <returns>De benodigde velden.</returns>
  public virtual List<EntityField> GetDefaultFields()
  {
    // Entity assigns this list to the filter's SelectFields before fetching; derived summaries
    // override it to add the fields they need.
    return [];
  }

  /// <summary>
  /// Sets the data source.
  /// </summary>
  /// <param name="entity">The entity.</param>
  /// <param name="dataItem"></param>
  /// <param name="relation"></param>
  public void SetDataSource(E entity, object dataItem = null, EntityRelation relation = null)
  {
    try
    {
      // Storing an entity here means the Entity getter returns it directly and never fetches; a
      // null entity makes the getter derive one from dataItem.
      this.entity = entity;
      DataItem = dataItem;
      Relation = relation;

      datasourceChanged = true;
      datasourceSet = true;

      // Before the first Activate the change is only recorded; Activate then picks it up through
      // datasourceChanged.
      if (IsActivated)
      {
        Activate();
      }
    }
    catch (Exception ex)
    {
      UtilityBase.Current.HandleUnexpectedException(ex);
    }
  }

  protected void SetDataSourceObject(object dataItem)
  {
    try
    {
      // Clears entity and relation so the Entity getter has to derive the entity from the data
      // item, through ConvertDataItemToEntity.
      entity = null;
      DataItem = dataItem;
      Relation = null;

      datasourceChanged = true;
      datasourceSet = true;

      if (IsActivated)
      {
        Activate();
      }
    }
    catch (Exception ex)
    {
      UtilityBase.Current.HandleUnexpectedException(ex);
    }
  }

  /// <summary>
  /// Gets the factory for entities to show in sub screens of the summary.
  /// </summary>
  /// <value>The factory.</value>
  public F Factory
  {
    get
    {
      // Created on first use with the parameterless constructor that the generic constraint
      // requires, and then reused.
      if (factory == null)
      {
        factory = new F();
      }

      return factory;
    }
  }

  /// <summary>
  /// Gets the entity to show in sub screens of the summary.
  /// </summary>
  /// <value>The entity.</value>
  public E Entity
  {
    get
    {
      // Fetches once and caches the result; if nothing is cached and DataItem is null, the getter
      // returns null.
      if (entity == null)
      {
        if (DataItem != null)
        {
          // The conversion hook gets first say; the relation-based filter below is built only when
          // the hook returns null.
          var selectionFilter = ConvertDataItemToEntity(DataItem);
          if (selectionFilter == null)
          {
            if (Relation != null)
            {
              // The relation fallback applies only when the data item is itself an entity whose
              // field values can be read.
              if (DataItem as IEntity != null)
              {
                var parentIEntity = (IEntity)DataItem;
                var fields1 = Relation.Target.Fields;
                var fields2 = Relation.Source.Fields;
                if (fields1 != null && fields1.Length > 0
                  && fields2 != null && fields2.Length > 0)
                {
                  selectionFilter = new FilterObject();
                  // Pairs the fields by position: each source field must equal the data item's
                  // value of the target field at the same index. With target fields [A, B], source
                  // fields [X, Y] and a data item where A = 5 and B = 7, the filter is X = 5 AND Y
                  // = 7. The loop runs over the target field count.
                  for (int i = 0; i < fields1.Length; i++)
                  {
                    var filter = selectionFilter.Add(
                      fields2[i],
                      CompareOperator.Equals,
                      parentIEntity.GetField(fields1[i]),
                      null,
                      LogicalOperator.And
                    );
                  }
                }
              }
            }
          }

          if (selectionFilter == null)
          {
            // Reached when neither the hook nor the relation produced a filter; the calling
            // method's catch reports the error.
            throw new Exception(
              string.Format(Producer.Data.DataContext.Current.Translations.fenladex_entity_datasource_not_converted_to_entity_on_sb, GetType().ToString())
            );
          }

          selectionFilter.SelectFields = GetDefaultFields();

          // If the fetch returns null, the cache stays empty and the next access fetches again.
          entity = Factory.FetchSingle(selectionFilter);
        }
      }

      return entity;
    }
  }

  protected virtual FilterObject ConvertDataItemToEntity(object dataItem)
  {
    return null;
  }

  public DataSourceableCollection<C, E, F, EF, R> Datasources
  {
    get;
    private set;
  }

  /// <summary>
  /// De functie waarvan de eigenschappen worden bepaald.
  /// </summary>
  /// <value>The function.</value>
  public string Function
  {
    get;
    private set;
  }

  /// <summary>
  /// The selected thing.
  /// </summary>
  /// <value>The data item.</value>
  public object DataItem
  {
    get;
    private set;
  }

  /// <summary>
  /// De door de aanroeper opgegeven vorm van de betreffende entiteit.
  /// </summary>
  public EntityRelation Relation
  {
    get;
    private set;
  }

  /// <summary>
  /// De onderliggende control (tab).
  /// </summary>
  /// <value>The tab control.</value>
  public TabControl TabControl
  {
    get;
    private set;
  }

  /// <summary>
  /// The desired size of a child window.
  /// </summary>
  public virtual Size DesiredSize
  {
    // Default size of 700 by 560 pixels; derived summaries override it.
    get { return new Size(700, 560); }
  }

  /// <summary>
  /// The title of this summary screen.
  /// </summary>
  public virtual string Title
  {
    get
    {
      // Translates the factory's singular entity label, so the title follows the entity type and
      // not the current data.
      return ((DataContextBase)Producer.Data.DataContext.Current).GetTranslation(Factory.EntityFields.LabelSingular);
    }
  }

  /// <summary>
  /// The icon to show when this document is tabbed.
  /// </summary>
  public virtual Image IconSmall
  {
    get
    {
      // The icons come from the preferred tab's component, so they are null until Activate has
      // created the tabs.
      IGenericUIComponent tabControl = GetFirstOrDefaultTab();
      return tabControl == null ? null : tabControl.GetIconSmall(owner, executionOptions);
    }
  }

  /// <summary>
  /// Returns the first component whose data source is marked IsDefault and is not null. Otherwise
  /// it returns the first non-null component in the dictionary's enumeration order, or null when
  /// there is none.
  /// </summary>
  private IGenericUIComponent GetFirstOrDefaultTab()
  {
    KeyValuePair<DataSourceableEntity<C, E, F, EF, R>, IGenericUIComponent> defaultlyPreferredComponent = default;

    if (instances != null)
    {
      foreach (var instance in instances)
      {
        // Keeps being replaced while it holds no component, so it ends up at the first entry with
        // a non-null value.
        if (defaultlyPreferredComponent.Value == null)
        {
          defaultlyPreferredComponent = instance;
        }

        if (instance.Key.IsDefault)
        {
          var result = instance.Value;
          if (result != null)
          {
            return result;
          }
        }
      }
    }

    if (defaultlyPreferredComponent.Value != null)
    {
      var result = defaultlyPreferredComponent.Value;
      if (result != null)
      {
        return result;
      }
    }

    return null;
  }

  /// <summary>
  /// The icon to show when this document is tabbed.
  /// </summary>
  public virtual Image IconMedium
  {
    get
    {
      IGenericUIComponent tabControl = GetFirstOrDefaultTab();
      return tabControl == null ? null : tabControl.GetIconMedium(owner, executionOptions);
    }
  }

  /// <summary>
  /// The icon to show when this dialog is opened.
  /// </summary>
  public virtual Image IconLarge
  {
    get
    {
      IGenericUIComponent tabControl = GetFirstOrDefaultTab();
      return tabControl == null ? null : tabControl.GetIconLarge(owner, executionOptions);
    }
  }

  /// <summary>
  /// Is this page currently active?
  /// </summary>
  public bool IsActivated
  {
    get;
    private set;
  }

  public bool AlwaysShowOpenSelfButton
  {
    get
    {
      return alwaysShowOpenSelfButton;
    }
    set
    {
      alwaysShowOpenSelfButton = value;
    }
  }

  public ToolStripButtonCollection CustomToolStripButtons
  {
    get;
    private set;
  }

  /// <summary>
  /// Hook run during the one-time layout build, after the tab control is placed and before the tool
  /// strip is filled, so overrides can add custom tool strip buttons here.
  /// </summary>
  protected virtual void InitializeDocument()
  {

  }

  /// <summary>
  /// Activates this summary pane.
  /// </summary>
  public virtual void Activate()
  {
    // Errors anywhere in activation, including a missing data source, are passed to the
    // unexpected-exception handler instead of propagating.
    try
    {
      var tabControl = TabControl;
      // Set before any tab work and reset in finally, so the selection handlers stay silent for
      // the whole activation.
      isInitializing = true;

      if (shouldInitialize)
      {
        // Add-ins receive InitializeDataSets here and again once the layout is built.
        UtilityBase.Current.RaiseAddInEvent("InitializeDataSets", Function, this);

        Controls.Clear();

        imageList = new ();
        imageList.ColorDepth = ColorDepth.Depth32Bit;
        imageList.ImageSize = new Size(16, 16);

        TabControl = new ();
        TabControl.Dock = DockStyle.Fill;
        TabControl.ImageList = imageList;
        TabControl.Multiline = true;
        TabControl.SizeMode = TabSizeMode.Normal;

        // Whether a document manager was supplied through Initialize before the first Activate
        // decides the layout for good. Without one, the summary hosts its own tool strip
        // container, with the status strip at the bottom and the tab control in the content area.
        if (DocumentManager == null)
        {
          toolStripContainer = new ();
          toolStripContainer.Dock = DockStyle.Fill;
          Controls.Add(toolStripContainer);

          BottomToolStripPanel.Controls.Add(StatusStrip);
          toolStripContainer.ContentPanel.Controls.Add(TabControl);
        }
        else
        {
          Controls.Add(TabControl);
        }

        InitializeDocument();

        toolStrip = new ();
        toolStrip.Stretch = true;

        // Custom buttons must be added before the first Activate; later additions are not copied
        // into the tool strip.
        foreach (var cti in CustomToolStripButtons)
        {
          toolStrip.Items.Add(cti);
        }

        if (DocumentManager == null && toolStrip.Items.Count > 0)
        {
          DefaultToolStripPanel.Controls.Add(toolStrip);
        }

        TabControl.Selected += tabControl_Selected;
        TabControl.Deselected += tabControl_Deselected;
        // Later calls skip the layout block, so the handlers above are attached only once.
        shouldInitialize = false;

        UtilityBase.Current.RaiseAddInEvent("InitializeDataSets", Function, this);
      }

      // Checked after the layout build, so a summary activated without data still gets its empty
      // layout before the error is reported.
      if (!datasourceSet)
      {
        throw new Exception(
          string.Format(Producer.Data.DataContext.Current.Translations.fenladex_datasource_not_set_on_summarybase, GetType().ToString())
          );
      }

      if (datasourceChanged)
      {
        UtilityBase.Current.RaiseAddInEvent("DataSourceChange", Function, this, Entity);

        instances.Clear();

        imageList.Images.Clear();

        // Stays -1 until a data source marked IsDefault gets a tab; afterwards it holds that tab's
        // page index.
        int selectedtabindex = -1;

        // Counts the images actually added, because tabs without an icon add none. For example,
        // icons on the first and third tabs only give them indices 0 and 1.
        int tabImageIndex = 0;

        // The outgoing tab's document is deactivated explicitly, since clearing the tabs happens
        // while the Deselected handler is suppressed.
        if (TabControl.SelectedTab != null
          && TabControl.SelectedTab.Controls.Count > 0
          && TabControl.SelectedTab.Controls[0] as IDocument != null)
        {
          var document = ((IDocument)TabControl.SelectedTab.Controls[0]);
          document.Deactivate();
        }

        TabControl.Controls.Clear();

        foreach (var datasource in Datasources)
        {
          TabPage tabPage = new TabPage();

          // Refuses a tab control type equal to the entity type.
          if (datasource.ControlType == typeof(E))
          {
            throw new Exception("Control is of type entity. Dit is gevaarlijk vanwege oneindige loops omdat typen kunnen segmenteren.");
          }

          // Each data source's control type needs a public parameterless constructor.
          var c = Activator.CreateInstance(datasource.ControlType);

          tabPage.SuspendLayout();

          if (c as IDataSourceEntity<C, E, F, EF, R> != null)
          {
            var dataSourceEntity = (IDataSourceEntity<C, E, F, EF, R>)c;
            // Skips the tab when it has a function code the user lacks and either access is denied
            // outright or the control is not an edit control. For example, an unprivileged user
            // without denyAll still gets an edit control tab but not a read-only one.
            if (!string.IsNullOrEmpty(dataSourceEntity.FunctionCode) &&
              !UtilityBase.Current.IsUserPrivileged(dataSourceEntity.FunctionCode, out var denyAll) && (denyAll || !dataSourceEntity.IsEditControl))
            { // Tab niet laden
              continue;
            }

            if (dataSourceEntity as IDocument != null)
            {
              var document = (IDocument)dataSourceEntity;
              document.Initialize(this);
            }

            // Setup data source
            if (datasource.CustomDataSource == null
              || !datasource.CustomDataSource(this, dataSourceEntity, EventArgs.Empty))
            {
              if (datasource.Relation != null)
              {
                dataSourceEntity.SetDataSourceRelation(Entity, datasource.Relation, DataItem);
              }
              else
              {
                dataSourceEntity.SetDataSource(Entity, DataItem);
              }
            }

            // A CheckTabShow delegate replaces the built-in visibility rules below.
            if (datasource.CheckTabShow != null)
            {
              if (!datasource.CheckTabShow(this, new (dataSourceEntity)))
              {
                continue;
              }
            }
            else
            {
              if (dataSourceEntity as IDetailsBase != null)
              {
                var details = (IDetailsBase)dataSourceEntity;
                if (entity != null && datasource.Relation != null)
                {
                  var targetFields = datasource.Relation.Target.Fields;
                  var sourceFields = datasource.Relation.Source.Fields;
                  if (targetFields != null && targetFields.Length > 0
                    && sourceFields != null && sourceFields.Length > 0)
                  {
                    // A non-nullable target field whose matching source value on the entity is
                    // null means no related rows can exist, so the tab is hidden. For example, a
                    // non-nullable target field paired with source field X, where the entity has X
                    // = null, gives no tab.
                    bool hasChildren = true;
                    for (int i = 0; i < targetFields.Length; i++)
                    {
                      if (!targetFields[i].Nullable)
                      {
                        if (Entity.GetField(sourceFields[i]) == null)
                        {
                          hasChildren = false;
                          break;
                        }
                      }
                    }

                    if (!hasChildren)
                    {
                      continue;
                    }
                  }
                  else if (details.Item == null)
                  {
                    continue;
                  }
                }
                else if (details.Item == null)
                {
                  continue;
                }
              }
            }

            if (dataSourceEntity.GetIconSmall(owner, executionOptions) != null)
            {
              imageList.Images.Add(
                UtilityBase.Current.GetResizedImage(
                  dataSourceEntity.GetIconSmall(owner, executionOptions), imageList.ImageSize, true, true));
              tabPage.ImageIndex = tabImageIndex;
              tabImageIndex++;
            }

            if (!string.IsNullOrEmpty(dataSourceEntity.Title))
            {
              tabPage.Text = ((DataContextBase)Producer.Data.DataContext.Current).GetTranslation(dataSourceEntity.Title);
            }
            else
            {
              tabPage.Text = "<Class not found>";
            }

            // This handler finds the tab page from the sender, whereas the other component kinds
            // below capture their tab page in a closure.
            dataSourceEntity.TitleChanged += DataSourceEntity_TitleChanged;
          }
          else if (c as IDataSourceEntityToCollection<C, E, F, EF, R> != null)
          {
            var dataSourceEntity = (IDataSourceEntityToCollection<C, E, F, EF, R>)c;
            if (!string.IsNullOrEmpty(dataSourceEntity.FunctionCode) &&
              !UtilityBase.Current.IsUserPrivileged(dataSourceEntity.FunctionCode, out var denyAll) && (denyAll || !dataSourceEntity.IsEditControl))
            { // Tab niet laden
              continue;
            }

            if (dataSourceEntity as IDocument != null)
            {
              var document = (IDocument)dataSourceEntity;
              document.Initialize(this);
            }

            // Setup data source
            if (datasource.CustomDataSource == null
              || !datasource.CustomDataSource(this, dataSourceEntity, EventArgs.Empty))
            {
              dataSourceEntity.SetDataSource(Entity, datasource.Relation, DataItem);
            }

            // Tab wel laden
            if (datasource.CheckTabShow != null)
            {
              if (!datasource.CheckTabShow(this, new (dataSourceEntity)))
              {
                continue;
              }
            }

            if (dataSourceEntity as IListBase != null)
            {
              var listBase = (IListBase)dataSourceEntity;
              // Lets the list load its row count at tab creation.
              listBase.PrefetchCount();
            }

            if (dataSourceEntity.GetIconSmall(owner, executionOptions) != null)
            {
              imageList.Images.Add(
                UtilityBase.Current.GetResizedImage(
                  dataSourceEntity.GetIconSmall(owner, executionOptions), imageList.ImageSize, true, true));
              tabPage.ImageIndex = tabImageIndex;
              tabImageIndex++;
            }

            if (!string.IsNullOrEmpty(dataSourceEntity.Title))
            {
              tabPage.Text = ((DataContextBase)Producer.Data.DataContext.Current).GetTranslation(dataSourceEntity.Title);
            }
            else
            {
              tabPage.Text = "<Class not found>";
            }

            // The closure captures this iteration's tabPage, so each list updates only its own
            // tab's text.
            dataSourceEntity.TitleChanged += delegate (object sender, TitleChangedEventArgs e)
            {
              if (!string.IsNullOrEmpty(dataSourceEntity.Title))
              {
                tabPage.Text = ((DataContextBase)Producer.Data.DataContext.Current).GetTranslation(dataSourceEntity.Title);
              }
              else
              {
                tabPage.Text = "<Class not found>";
              }
            };
          }
          else if (c as IDetailsBase != null)
          {
            var details = (IDetailsBase)c;
            if (!string.IsNullOrEmpty(details.FunctionCode) &&
              !UtilityBase.Current.IsUserPrivileged(details.FunctionCode, out var denyAll) && (denyAll || !details.IsEditControl))
            { // Tab niet laden
              continue;
            }

            if (details as IDocument != null)
            {
              var document = (IDocument)details;
              document.Initialize(this);
            }

            // Setup data source
            if (datasource.CustomDataSource == null
              || !datasource.CustomDataSource(this, details, EventArgs.Empty))
            {
              // Details components always get the relation overload, which may pass a null
              // relation.
              details.SetDataSourceRelation(Entity, datasource.Relation, DataItem);
            }

            // Tab wel laden
            if (datasource.CheckTabShow != null)
            {
              if (!datasource.CheckTabShow(this, new CheckTabShowEventArgs(details)))
              {
                continue;
              }
            }
            else
            { // Tab wel laden
              // With no relation, or a relation without fields, the tab is shown only when the
              // details component already has an item.
              if (datasource.Relation != null)
              {
                var targetFields = datasource.Relation.Target.Fields;
                var sourceFields = datasource.Relation.Source.Fields;
                if (targetFields != null && targetFields.Length > 0
                  && sourceFields != null && sourceFields.Length > 0)
                {
                  bool hasChildren = true;
                  for (int i = 0; i < targetFields.Length; i++)
                  {
                    if (!targetFields[i].Nullable)
                    {
                      if (Entity.GetField(sourceFields[i]) == null)
                      {
                        hasChildren = false;
                        break;
                      }
                    }
                  }

                  if (!hasChildren)
                  {
                    continue;
                  }
                }
                else if (details.Item == null)
                {
                  continue;
                }
              }
              else if (details.Item == null)
              {
                continue;
              }
            }

            if (details.GetIconSmall(owner, executionOptions) != null)
            {
              imageList.Images.Add(
                UtilityBase.Current.GetResizedImage(
                  details.GetIconSmall(owner, executionOptions), imageList.ImageSize, true, true));
              tabPage.ImageIndex = tabImageIndex;
              tabImageIndex++;
            }

            if (!string.IsNullOrEmpty(details.Title))
            {
              tabPage.Text = ((DataContextBase)Producer.Data.DataContext.Current).GetTranslation(details.Title);
            }
            else
            {
              tabPage.Text = "<Class not found>";
            }

            details.TitleChanged += delegate (object sender, TitleChangedEventArgs e)
            {
              if (!string.IsNullOrEmpty(details.Title))
              {
                tabPage.Text = ((DataContextBase)Producer.Data.DataContext.Current).GetTranslation(details.Title);
              }
              else
              {
                tabPage.Text = "<Class not found>";
              }
            };
          }
          else if (c as IListBase != null)
          {
            var listBase = (IListBase)c;
            if (!string.IsNullOrEmpty(listBase.FunctionCode) &&
              !UtilityBase.Current.IsUserPrivileged(listBase.FunctionCode, out var denyAll) && (denyAll || !listBase.IsEditControl))
            { // Tab niet laden
              continue;
            }

            if (listBase as IDocument != null)
            {
              var document = (IDocument)listBase;
              document.Initialize(this);
            }

            // Setup data source
            if (datasource.CustomDataSource == null
              || !datasource.CustomDataSource(this, listBase, EventArgs.Empty))
            {
              listBase.SetDataSource(Entity, datasource.Relation, DataItem);
            }

            // Tab wel laden
            if (datasource.CheckTabShow != null)
            {
              if (!datasource.CheckTabShow(this, new (listBase)))
              {
                continue;
              }
            }

            if (listBase.GetIconSmall(owner, executionOptions) != null)
            {
              imageList.Images.Add(
                UtilityBase.Current.GetResizedImage(
                  listBase.GetIconSmall(owner, executionOptions), imageList.ImageSize, true, true));
              tabPage.ImageIndex = tabImageIndex;
              tabImageIndex++;
            }

            if (!string.IsNullOrEmpty(listBase.Title))
            {
              tabPage.Text = ((DataContextBase)Producer.Data.DataContext.Current).GetTranslation(listBase.Title);
            }
            else
            {
              tabPage.Text = "<Class not found>";
            }

            listBase.TitleChanged += delegate (object sender, TitleChangedEventArgs e)
            {
              if (!string.IsNullOrEmpty(listBase.Title))
              {
                tabPage.Text = ((DataContextBase)Producer.Data.DataContext.Current).GetTranslation(listBase.Title);
              }
              else
              {
                tabPage.Text = "<Class not found>";
              }
            };
          }
          else
          {
            throw new Exception("Datasource tab not of correct type");
          }


          // Windows Forms controls are docked into the page directly, while WPF elements below are
          // wrapped in an ElementHost.
          if (c as Control != null)
          {
            var uc = (Control)c;
            uc.Dock = DockStyle.Fill;
            tabPage.Controls.Add(uc);
          }

          if (c as System.Windows.UIElement != null)
          {
            var uiElement = (System.Windows.UIElement)c;

            var elementHost = new System.Windows.Forms.Integration.ElementHost();
            elementHost.Child = uiElement;
            elementHost.Dock = DockStyle.Fill;
            tabPage.Controls.Add(elementHost);
          }

          tabPage.ResumeLayout(false);
          tabPage.PerformLayout();

          TabControl.Controls.Add(tabPage);

          // Only components that got a tab are recorded, so data sources that were skipped have no
          // entry.
          instances.AddSafe(datasource, c as IGenericUIComponent);

          // The first IsDefault data source that got a tab wins; Count - 1 is the index of the
          // page just added.
          if (datasource.IsDefault && selectedtabindex < 0)
          {
            selectedtabindex = TabControl.TabPages.Count - 1;
          }
        }

        if (TabControl.TabPages.Count > 0)
        {
          if (selectedtabindex < 0)
          {
            selectedtabindex = 0;
          }

          // Because the Selected handler is suppressed during activation, the selected document is
          // activated explicitly below, including WPF documents hosted in an ElementHost.
          TabControl.SelectTab(selectedtabindex);

          if (TabControl.SelectedTab != null
            && TabControl.SelectedTab.Controls.Count > 0)
          {
            if (TabControl.SelectedTab.Controls[0] as IDocument != null)
            {
              var document = (IDocument)TabControl.SelectedTab.Controls[0];
              document.Activate();
            }
            else if (TabControl.SelectedTab.Controls[0] as System.Windows.Forms.Integration.ElementHost != null)
            {
              var elementHost = (System.Windows.Forms.Integration.ElementHost)TabControl.SelectedTab.Controls[0];
              if (elementHost.Child != null)
              {
                if (elementHost.Child as IDocument != null)
                {
                  var document = (IDocument)elementHost.Child;
                  document.Activate();
                }
              }
            }
          }
        }

        datasourceChanged = false;
      }
      // Without a rebuild, the selected tab's document is activated again, since Deactivate
      // deactivates it.
      else if (TabControl.SelectedTab != null
        && TabControl.SelectedTab.Controls.Count > 0
        && TabControl.SelectedTab.Controls[0] as IDocument != null)
      {
        ((IDocument)TabControl.SelectedTab.Controls[0]).Activate();
      }

      // With a document manager, the tool strip sits in the shared panel only while this summary
      // is active; Deactivate removes it again, and the Contains check prevents adding it twice.
      if (DocumentManager != null)
      {
        if (DocumentManager.DefaultToolStripPanel != null)
        {
          if (!DocumentManager.DefaultToolStripPanel.Controls.Contains(toolStrip)
            && toolStrip != null)
          {
            if (toolStrip.Items.Count > 0)
            {
              DocumentManager.DefaultToolStripPanel.Controls.Add(toolStrip);
            }
          }
        }
      }

      foreach (var datasource in Datasources)
      {
        if (datasource as IListBase != null)
        {
          var listBase = (IListBase)datasource;
          listBase.PrefetchCount();
        }
      }

      // Set only after a successful activation, so later SetDataSource and RefreshContent calls
      // re-run Activate immediately.
      IsActivated = true;
      UtilityBase.Current.RaiseAddInEvent("PageActivate", Function, this, Entity);
    }
    catch (Exception ex)
    {
      UtilityBase.Current.HandleUnexpectedException(ex);
    }
    finally
    {
      isInitializing = false;
    }
  }

  private void tabControl_Deselected(object sender, TabControlEventArgs e)
  {
    try
    {
      // Skipped during Activate, which handles deactivation of the outgoing tab itself.
      if (!isInitializing)
      {
        if (e.TabPage != null)
        {
          if (e.TabPage.Controls.Count > 0)
          {
            if (e.TabPage.Controls[0] as IDocument != null)
            {
              var document = (IDocument)e.TabPage.Controls[0];
              document.Deactivate();
            }
            else if (e.TabPage.Controls[0] as System.Windows.Forms.Integration.ElementHost != null)
            {
              var elementHost = (System.Windows.Forms.Integration.ElementHost)e.TabPage.Controls[0];
              if (elementHost.Child != null)
              {
                if (elementHost.Child as IDocument != null)
                {
                  var document = (IDocument)elementHost.Child;
                  document.Deactivate();
                }
              }
            }
          }
        }
      }
    }
    catch (Exception ex)
    {
      UtilityBase.Current.HandleUnexpectedException(ex);
    }
  }

  private void tabControl_Selected(object sender, TabControlEventArgs e)
  {
    try
    {
      // Skipped during Activate, which activates the newly selected tab's document itself.
      if (!isInitializing)
      {
        if (e.TabPage != null)
        {
          if (e.TabPage.Controls.Count > 0)
          {
            if (e.TabPage.Controls[0] as IDocument != null)
            {
              var document = (IDocument)e.TabPage.Controls[0];
              document.Activate();
            }
            else if (e.TabPage.Controls[0] as System.Windows.Forms.Integration.ElementHost != null)
            {
              var elementHost = (System.Windows.Forms.Integration.ElementHost)e.TabPage.Controls[0];
              if (elementHost.Child != null)
              {
                if (elementHost.Child as IDocument != null)
                {
                  var document = (IDocument)elementHost.Child;
                  document.Activate();
                }
              }
            }
          }
        }
      }
    }
    catch (Exception ex)
    {
      UtilityBase.Current.HandleUnexpectedException(ex);
    }
  }

  public void AddDetailsBase<T>(CheckTabShowEventHandler checkTabShow = null) where T : IDetailsBase
  {
    // New tabs appear only at the next rebuild, which needs a data source change.
    Datasources.Add(new (typeof(T), checkTabShow, null));
  }

  public void AddListBase<T>(CheckTabShowEventHandler checkTabShow = null) where T : IListBase
  {
    Datasources.Add(new (typeof(T), checkTabShow, null));
  }

  internal SummaryBase<C, E, F, EF, R> CreateNew()
  {
    // The concrete summary type must have a public parameterless constructor, or Activator throws.
    return (SummaryBase<C, E, F, EF, R>)Activator.CreateInstance(GetType());
  }

  public List<string> GetKeywords()
  {
    // Uses the first data source marked IsDefault, or otherwise the first data source, so it
    // expects at least one entry.
    DataSourceableEntity<C, E, F, EF, R> currentlyPreferred = null;

    foreach (var datasource in Datasources)
    {
      if (datasource.IsDefault)
      {
        currentlyPreferred = datasource;
        break;
      }
    }

    if (currentlyPreferred == null)
    {
      currentlyPreferred = Datasources[0];
    }

    // Returns null when that data source got no tab, for example because a privilege or visibility
    // check skipped it.
    if (instances.TryGetValue(currentlyPreferred, out var control))
    {
      var result = control;
      if (result != null)
      {
        return result.GetKeywords();
      }
    }

    return null;
  }

  public virtual bool Deactivate()
  {
    try
    {
      bool result = true;

      var window = (TabPage)null;
      if (TabControl != null)
      {
        window = TabControl.SelectedTab;
      }

      if (window != null)
      {
        if (window.Controls.Count > 0)
        {
          if (window.Controls[0] as IDocument != null)
          {
            var document = (IDocument)window.Controls[0];
            // The selected document may refuse; only when it agrees does the summary remove its
            // tool strip and mark itself inactive.
            result = document.Deactivate();
          }
        }
      }

      if (result)
      {
        if (DocumentManager != null)
        {
          if (DocumentManager.DefaultToolStripPanel != null
            && toolStrip != null)
          {
            DocumentManager.DefaultToolStripPanel.Controls.Remove(toolStrip);
          }
        }

        IsActivated = false;
      }
    }
    catch (Exception ex)
    {
      UtilityBase.Current.HandleUnexpectedException(ex);
    }

    return true;
  }

  public virtual void Initialize(IDocumentManager documentManager)
  {
    try
    {
      // Must be called before the first Activate for the manager's panels and status strip to
      // replace the summary's own container.
      DocumentManager = documentManager;
    }
    catch (Exception ex)
    {
      UtilityBase.Current.HandleUnexpectedException(ex);
    }
  }

  protected IDocumentManager DocumentManager
  {
    get;
    private set;
  }

  public void RefreshContent()
  {
    try
    {
      // Clearing the flag makes Activate keep the existing tabs and only re-activate the selected
      // document, after the cached entity has reloaded its data.
      datasourceChanged = false;
      entity?.Refresh();
      if (IsActivated)
      {
        Activate();
      }
    }
    catch (Exception ex)
    {
      UtilityBase.Current.HandleUnexpectedException(ex);
    }
  }

  public ToolStripPanel BottomToolStripPanel
  {
    get
    {
      // Each panel property prefers the document manager and otherwise falls back to the summary's
      // own container, which exists only after the first Activate.
      if (DocumentManager != null)
      {
        return DocumentManager.BottomToolStripPanel;
      }
      if (toolStripContainer != null)
      {
        return toolStripContainer.BottomToolStripPanel;
      }

      return null;
    }
  }

  public ToolStripPanel DefaultToolStripPanel
  {
    get
    {
      if (DocumentManager != null)
      {
        return DocumentManager.DefaultToolStripPanel;
      }
      if (toolStripContainer != null)
      {
        return toolStripContainer.BottomToolStripPanel;
      }

      return null;
    }
  }

  public ToolStripPanel LeftToolStripPanel
  {
    get
    {
      if (DocumentManager != null)
      {
        return DocumentManager.LeftToolStripPanel;
      }
      if (toolStripContainer != null)
      {
        return toolStripContainer.LeftToolStripPanel;
      }

      return null;
    }
  }

  public ToolStripPanel RightToolStripPanel
  {
    get
    {
      if (DocumentManager != null)
      {
        return DocumentManager.RightToolStripPanel;
      }
      if (toolStripContainer != null)
      {
        return toolStripContainer.RightToolStripPanel;
      }

      return null;
    }
  }

  public StatusStrip StatusStrip
  {
    get
    {
      if (DocumentManager != null)
      {
        return DocumentManager.StatusStrip;
      }
      // Created lazily without a manager; the first Activate places it in the bottom panel.
      if (statusStrip == null)
      {
        statusStrip = new ();
      }

      return statusStrip;
    }
  }

  public ToolStripContentPanel ToolStripContentPanel
  {
    get
    {
      if (DocumentManager != null)
      {
        return DocumentManager.ToolStripContentPanel;
      }
      if (toolStripContainer != null)
      {
        return toolStripContainer.ContentPanel;
      }

      return null;
    }
  }

  public ToolStripPanel TopToolStripPanel
  {
    get
    {
      if (DocumentManager != null)
      {
        return DocumentManager.TopToolStripPanel;
      }
      if (toolStripContainer != null)
      {
        return toolStripContainer.TopToolStripPanel;
      }

      return null;
    }
  }

  IEntity ISummaryBase.Entity => Entity;

  IFactory ISummaryBase.Factory => (IFactory)(object)Factory;

  /// <summary>
  /// Finds the tab page that contains the sender and refreshes its text and, if the tab has an
  /// image, the image stored at its index.
  /// </summary>
  private void DataSourceEntity_TitleChanged(object sender, TitleChangedEventArgs e)
  {
    IDataSourceEntity<C, E, F, EF, R> dataSourceEntity = null;
    try
    {
      // A failed cast is reported and leaves the variable null, which skips the update below.
      dataSourceEntity = (IDataSourceEntity<C, E, F, EF, R>)e.Control;
    }
    catch (Exception ex)
    {
      UtilityBase.Current.HandleUnexpectedException(ex);
    }

    Control control = null;
    try
    {
      control = (Control)sender;
    }
    catch (Exception ex)
    {
      UtilityBase.Current.HandleUnexpectedException(ex);
    }

    if (dataSourceEntity != null)
    {
      if (control != null)
      {
        var tabPage = UtilityBase.Current.FindParentOrSelf<TabPage>(control);
        if (tabPage != null)
        {
          if (!string.IsNullOrEmpty(dataSourceEntity.Title))
          {
            tabPage.Text = ((DataContextBase)Producer.Data.DataContext.Current).GetTranslation(dataSourceEntity.Title);
          }
          else
          {
            tabPage.Text = "<Class not found>";
          }

          // Replaces the image in place, so the tab keeps its index and the other tabs' images are
          // not shifted.
          if (tabPage.ImageIndex > -1)
          {
            imageList.Images[tabPage.ImageIndex] = UtilityBase.Current.GetResizedImage(
              dataSourceEntity.GetIconSmall(owner, executionOptions), imageList.ImageSize, true, true);
          }
        }
      }
    }
  }
}
