/*
 * Backs a window where the user picks a table, view or table function as a data source or target,
 * or types an SQL statement instead. The constructor copies an existing DataSourceInfo into
 * dependency properties, wires a command that previews the chosen source in a FactsForm, and
 * starts a background task that reads database metadata. That task builds a tree of
 * AvailableObjectItem nodes on the dispatcher thread and marks the table matching TableName and
 * DataContainerAlias as selected. ConstructDataSourceInfo later searches the tree for the first
 * selected table and turns it, together with Label and Partitions, back into a DataSourceInfo.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// ViewModel for source and target for the data loader.
/// </summary>
public class DataSourceViewModel : DataLoaderViewModelBase
{
  /// <summary>
  /// When non-empty, ConstructDataSourceInfo uses Label verbatim; otherwise it composes a label
  /// from the selected table, the partitions and the container alias.
  /// </summary>
  public static readonly DependencyProperty LabelProperty =
    DependencyProperty.Register("Label", typeof(string), typeof(DataSourceViewModel));

  /// <summary>
  /// Used only while building the tree: when set, a table whose name matches TableName is
  /// preselected only if its container alias also equals this value.
  /// </summary>
  public string DataContainerAlias
  {
    get
    {
      return GetValue<string>(DataContainerAliasProperty);
    }
    set
    {
      SetValue(DataContainerAliasProperty, value);
    }
  }

  /// <summary>
  /// Full qualified name of the table to preselect, compared with GetFullQualifiedName while
  /// building the tree; it is also attached to exceptions raised by the preview and handed to
  /// FactsForm.
  /// </summary>
  public static readonly DependencyProperty TableNameProperty =
    DependencyProperty.Register("TableName", typeof(string), typeof(DataSourceViewModel));
  
  public static readonly DependencyProperty AvailableObjectsProperty =
    DependencyProperty.Register("AvailableObjects", typeof(AsyncObservableCollection<AvailableObjectItem>), typeof(DataSourceViewModel));
  
  public static readonly DependencyProperty DataContainerAliasProperty =
    DependencyProperty.Register("DataContainerAlias", typeof(string), typeof(DataSourceViewModel));

  /// <summary>
  /// Partitions are held as one comma-separated string and split on ',' again in
  /// ConstructDataSourceInfo.
  /// </summary>
  public static readonly DependencyProperty PartitionsProperty =
    DependencyProperty.Register("Partitions", typeof(string), typeof(DataSourceViewModel));

  public static readonly DependencyProperty SqlStatementProperty =
    DependencyProperty.Register("SqlStatement", typeof(string), typeof(DataSourceViewModel));

  public static readonly DependencyProperty CanUseSqlProperty =
    DependencyProperty.Register("CanUseSql", typeof(bool), typeof(DataSourceViewModel));

  /// <summary>
  /// Each of the four Include flags filters the tree: null applies no filter, true keeps only
  /// tables with that permission, and false removes every table because (false &amp;&amp; x) is
  /// always false.
  /// </summary>
  public static readonly DependencyProperty IncludeCanSelectProperty =
    DependencyProperty.Register("IncludeCanSelect", typeof(bool?), typeof(DataSourceViewModel));
  
  public static readonly DependencyProperty IncludeCanInsertProperty =
    DependencyProperty.Register("IncludeCanInsert", typeof(bool?), typeof(DataSourceViewModel));
  
  public static readonly DependencyProperty IncludeCanUpdateProperty =
    DependencyProperty.Register("IncludeCanUpdate", typeof(bool?), typeof(DataSourceViewModel));
  
  public static readonly DependencyProperty IncludeCanDeleteProperty =
    DependencyProperty.Register("IncludeCanDelete", typeof(bool?), typeof(DataSourceViewModel));

  /// <summary>
  /// When true, ConstructDataSourceInfo ignores the tree selection entirely and returns only the
  /// SQL statement.
  /// </summary>
  public static readonly DependencyProperty UseSqlProperty =
    DependencyProperty.Register("UseSql", typeof(bool), typeof(DataSourceViewModel));

  public static readonly DependencyProperty ShowFactsCommandProperty =
    DependencyProperty.Register(
      "ShowFactsCommand",
      typeof(ICommand),
      typeof(DataSourceViewModel));

  public bool CanUseSql
  {
    get
    {
      return GetValue<bool>(CanUseSqlProperty);
    }
    set
    {
      SetValue(CanUseSqlProperty, value);
    }
  }

  public bool? IncludeCanSelect
  {
    get
    {
      return GetValue<bool?>(IncludeCanSelectProperty);
    }
    set
    {
      SetValue(IncludeCanSelectProperty, value);
    }
  }
  
  public bool? IncludeCanInsert
  {
    get
    {
      return GetValue<bool?>(IncludeCanInsertProperty);
    }
    set
    {
      SetValue(IncludeCanInsertProperty, value);
    }
  }
  
  public bool? IncludeCanUpdate
  {
    get
    {
      return GetValue<bool?>(IncludeCanUpdateProperty);
    }
    set
    {
      SetValue(IncludeCanUpdateProperty, value);
    }
  }
  
  public bool? IncludeCanDelete
  {
    get
    {
      return GetValue<bool?>(IncludeCanDeleteProperty);
    }
    set
    {
      SetValue(IncludeCanDeleteProperty, value);
    }
  }

  public bool UseSql
  {
    get
    {
      return GetValue<bool>(UseSqlProperty);
    }
    set
    {
      SetValue(UseSqlProperty, value);
    }
  }
  public string SqlStatement
  {
    get
    {
      return GetValue<string>(SqlStatementProperty);
    }
    set
    {
      SetValue(SqlStatementProperty, value);
    }
  }

  public string Label
  {
    get
    {
      return GetValue<string>(LabelProperty);
    }
    set
    {
      SetValue(LabelProperty, value);
    }
  }

  public string TableName
  {
    get
    {
      return GetValue<string>(TableNameProperty);
    }
    set
    {
      SetValue(TableNameProperty, value);
    }
  }

  public AsyncObservableCollection<AvailableObjectItem> AvailableObjects
  {
    get
    {
      return GetValue<AsyncObservableCollection<AvailableObjectItem>>(AvailableObjectsProperty);
    }
    set
    {
      SetValue(AvailableObjectsProperty, value);
    }
  }

  public string Partitions
  {
    get
    {
      return GetValue<string>(PartitionsProperty);
    }
    set
    {
      SetValue(PartitionsProperty, value);
    }
  }

  public ICommand ShowFactsCommand
  {
    get
    {
      return GetValue<ICommand>(ShowFactsCommandProperty);
    }
    set
    {
      SetValue(ShowFactsCommandProperty, value);
    }
  }

  /// <summary>
  /// A null selectedObject leaves Label, alias, table, SQL and partitions at their defaults, so
  /// nothing is preselected and SQL mode stays off.
  /// </summary>
  public DataSourceViewModel(GlobalState owner, ExecutionOptions executionOptions, DataSourceInfo selectedObject, bool canUseSql, bool? includeCanSelect, bool? includeCanInsert, bool? includeCanUpdate, bool? includeCanDelete) : base(owner, executionOptions)
  {
    if (selectedObject != null)
    {
      Label = selectedObject.Label;
      DataContainerAlias = selectedObject.DataContainerAlias;
      TableName = selectedObject.TableName;
      SqlStatement = selectedObject.SqlStatement;

      Partitions = StringifyFormat.JoinNull(",", selectedObject.Partitions);

      // SQL mode is switched on only when the existing source carried a non-empty statement.
      UseSql = !string.IsNullOrEmpty(SqlStatement);
    }

    // Stored from the argument; nothing else in this class reads it.
    CanUseSql = canUseSql;

    // The Include flags are set before Task.Run below, because LoadAvailableObjects reads them
    // while filtering.
    IncludeCanSelect = includeCanSelect;
    IncludeCanInsert = includeCanInsert;
    IncludeCanUpdate = includeCanUpdate;
    IncludeCanDelete = includeCanDelete;

    // Created before the background task starts, since LoadAvailableObjects adds the container
    // nodes to this collection.
    AvailableObjects = new AsyncObservableCollection<AvailableObjectItem>();

    // Preview command: builds a DataSourceInfo from the current selection, fetches its data and
    // shows it in a modal FactsForm.
    ShowFactsCommand =
      new RelayCommand(
        delegate
        {
          try
          {
            var selectedDataSourceInfo = ConstructDataSourceInfo();

            // Null means SQL mode is off and no table in the tree is selected.
            if (selectedDataSourceInfo == null)
            {
              throw new ValidationException(
                owner,
                executionOptions,
                "itgendml001",
                DataContext.Current.Translations.fenladex_dml001_user_message);
            }
            var yieldedResultSet =
                DataLoaderHelper.GetDataForSource(
                  owner,
                  executionOptions,
                  selectedDataSourceInfo);

            var factsForm =
              new FactsForm(
                owner,
                executionOptions);

            // The fetched rows are turned into an immediate result set before the form receives
            // them; TableName is passed as given, even in SQL mode.
            factsForm.SetDataSource(
              owner,
              executionOptions,
              yieldedResultSet.ToResultSet(
                owner,
                executionOptions,
                "itgendml002",
                QueryTreeType.Immediate),
              TableName);

            factsForm.ShowDialog();
          }
          catch (Exception ex)
          {
            // Every failure, including the validation above, is tagged with TableName under a
            // fixed key and then handed to the common unexpected-exception handler.
            ex.Data
              .AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-producer-view-table-name",
                TableName);

            ApplicationErrorHelper
              .HandleUnexpectedException(
                owner,
                executionOptions,
                null,
                ex);
          }
        });

    // Token and background options are captured on the UI thread before the task starts; a
    // cancellation exception is swallowed only when this token was actually cancelled, and any
    // other exception ends the task with that exception.
    var cancellationToken = BackgroundWorkToken;
    var executionOptionsBackground = GetBackgroundWorkExecutionOptions(owner, executionOptions);

    Task.Run((() =>
    {
      try
      {
        LoadAvailableObjects(executionOptionsBackground);
      }
      catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested)
      {
      }
    }), cancellationToken);
  }

  /// <summary>
  /// Reads metadata on the calling background thread, shapes it into container, catalog, schema and
  /// table groups, then builds the visible tree on the dispatcher.
  /// </summary>
  private void LoadAvailableObjects(ExecutionOptions executionOptions)
  {
    var databaseMetadata =
      DataContext
        .Current
        .GetConnectionManager(owner, executionOptions)
        .GetDatabaseMetadata(owner, executionOptions);

    // Null metadata leaves AvailableObjects empty.
    if (databaseMetadata != null)
    {
      // Visible containers stay in display order; tables are grouped by catalog, then schema, both
      // sorted by key, and tables are sorted by name. SchemaRowCount and TableCount are taken
      // before the filters run. Besides the Include flags, a table function is kept only when
      // every required parameter has a default value, while entries without a parameter list
      // always pass. ToArray forces the whole query here, off the UI thread.
      var allDataContainers =
        databaseMetadata
          .DataContainersInDisplayOrder
          .Where(c => c.Value.Visible)
          .Select((c =>
            new
            {
              DataContainerName = c.Key,
              Provider = c.Value.OriginatingProvider,
              TableCatalogs =
                c
                  .Value
                  .Select(e => new { Metadata = e.Value })
                  .GroupBy(e => e.Metadata.CatalogName)
                  .OrderBy(e => e.Key)
                  .Select((e =>
                    new
                    {
                      CatalogName = e.Key,
                      SchemaRowCount = e.Count(),
                      TableSchemas =
                        e.GroupBy(e => e.Metadata.SchemaName)
                         .OrderBy(e => e.Key)
                         .Select((e =>
                          new
                          {
                            SchemaName = e.Key,
                            TableCount = e.Count(),
                            TableMetadatas =
                              e
                                .Where((s => !IncludeCanSelect.HasValue || (IncludeCanSelect.Value && s.Metadata.CanSelect)))
                                .Where((s => !IncludeCanInsert.HasValue || (IncludeCanInsert.Value && s.Metadata.CanInsert)))
                                .Where((s => !IncludeCanUpdate.HasValue || (IncludeCanUpdate.Value && s.Metadata.CanUpdate)))
                                .Where((s => !IncludeCanDelete.HasValue || (IncludeCanDelete.Value && s.Metadata.CanDelete)))
                                .Where(
                                  s =>
                                    s.Metadata.TableFunctionParameters == null ||
                                    s.Metadata.TableFunctionParameters.All(
                                      p => !p.IsPresenceRequired || p.DefaultValue != null))
                                .OrderBy(e => e.Metadata.TableName)
                                .ToArray()
                          }))
                          .ToArray()
                    }))
                  .ToArray()
            }))
            .ToArray();

      // If the view model was disposed during the metadata load, no tree is built.
      if (IsDisposed)
      {
        return;
      }

      // Invoke blocks the background thread until the tree is built; every change to
      // AvailableObjects and to node children happens on the dispatcher thread, at Background
      // priority.
      Dispatcher
        .Invoke(new Action(() =>
        {
          var databaseImageSourceStandard = UtilityBase
            .Current
            .CreateWpfImageSourceFromResourceUri(Owner, executionOptions,"/Resources/database_32.png");

          foreach (var dataContainer in allDataContainers)
          {
            var translatedProvider =
              Helpers
                .Translations
                .GetTranslation(
                  owner,
                  executionOptions,
                  dataContainer.Provider.CommercialName);

            string providerNodeName;

            // Example: name "hr", alias "hr_prod", translated provider "P" gives "hr_prod (P)";
            // with an empty alias or alias equal to the name it gives "hr (P)".
            if (
                !string.IsNullOrEmpty(dataContainer.Provider.DataContainerAlias) &&
                dataContainer.Provider.Name != dataContainer.Provider.DataContainerAlias)
            {
              // Not like: hr_exact (hr_exact).
              providerNodeName =
                $"{dataContainer.Provider.DataContainerAlias} ({translatedProvider})";
            }
            else
            {
              providerNodeName =
                $"{dataContainer.Provider.Name} ({translatedProvider})";
            }

            ImageSource databaseImageSource;

            // Connection providers may supply a database-specific icon; a null result, and every
            // other provider, falls back to the standard database icon.
            if (dataContainer.Provider is IConnectionDataProvider connectionDataProvider)
            {
              databaseImageSource = UtilityBase
                .Current
                .GetImageForDatabase(Owner, executionOptions,connectionDataProvider.Database, connectionDataProvider.Database?.Parent)
                  ?? databaseImageSourceStandard;
            }
            else
            {
                databaseImageSource = databaseImageSourceStandard;
            }

            // The container node is built first but joins AvailableObjects only if some table ends
            // up beneath it.
            var toContainer = new AvailableObjectItem(null, providerNodeName, databaseImageSource);

            foreach (var tableCatalog in dataContainer.TableCatalogs)
            {
              AvailableObjectItem toTableCatalog;

              // A catalog level appears only when the container does not have exactly one catalog
              // and this catalog has a name; otherwise schemas and tables attach straight to the
              // container. Example: catalogs "a" and "" give a node for "a", while the tables of
              // "" hang under the container.
              var hasMultipleCatalogs =
                dataContainer.TableCatalogs.Length != 1 &&
                !string.IsNullOrEmpty(tableCatalog.CatalogName);

              if (hasMultipleCatalogs)
              {
                var tableCatalogImage = UtilityBase
                  .Current
                  .CreateWpfImageSourceFromResourceUri(Owner, executionOptions, "/Resources/catalog_32.png");

                toTableCatalog = new AvailableObjectItem(toContainer, tableCatalog.CatalogName, tableCatalogImage);
              }
              else
              {
                toTableCatalog = toContainer;
              }

              foreach (var tableSchema in tableCatalog.TableSchemas)
              {
                AvailableObjectItem toTableSchema;
                // Same collapsing rule one level down: a lone schema, or one with an empty name,
                // adds no node and its tables attach to the catalog or container node.
                var hasMultipleSchemas =
                  tableCatalog.TableSchemas.Length != 1 &&
                  !string.IsNullOrEmpty(tableSchema.SchemaName);

                if (hasMultipleSchemas)
                {
                  var tableSchemaImage = UtilityBase
                    .Current
                    .CreateWpfImageSourceFromResourceUri(Owner, executionOptions, "/Resources/schema_32.png");

                  toTableSchema =
                    new AvailableObjectItem(
                      toTableCatalog,
                      tableSchema.SchemaName,
                      tableSchemaImage);
                }
                else
                {
                  toTableSchema = toTableCatalog;
                }

                foreach (var tableOrView in tableSchema.TableMetadatas)
                {
                  ImageSource tableImage;

                  // TableType is matched against exact strings; any other value gets the generic
                  // unknown icon.
                  switch (tableOrView.Metadata.TableType)
                  {
                    case "tablefunction":
                      tableImage = UtilityBase
                        .Current
                        .CreateWpfImageSourceFromResourceUri(Owner, executionOptions, "/Resources/table_function_32.png");
                      break;
                    case "base view":
                    case "system view":
                    case "view":
                      tableImage = UtilityBase
                        .Current
                        .CreateWpfImageSourceFromResourceUri(Owner, executionOptions, "/Resources/view_32.png");
                      break;
                    case "base table":
                    case "system table":
                    case "table":
                      tableImage = UtilityBase
                        .Current
                        .CreateWpfImageSourceFromResourceUri(Owner, executionOptions, "/Resources/table_32.png");
                      break;
                    case "tableorviewsynonym":
                      tableImage = UtilityBase
                        .Current
                        .CreateWpfImageSourceFromResourceUri(Owner, executionOptions, "/Resources/table_or_view_synonym_32.png");
                      break;
                    default:
                      tableImage = UtilityBase
                        .Current
                        .CreateWpfImageSourceFromResourceUri(Owner, executionOptions,"/Resources/unknown_image_16.png");
                      break;
                  }

                  string tableFullHeader;

                  // If supplied, use the label of the table to improve readability of table names.
                  if (!string.IsNullOrEmpty(tableOrView.Metadata.LabelPlural))
                  {
                    // Example: table "gl_acc" with a translated plural label "Accounts" is shown
                    // as "gl_acc (Accounts)".
                    var translatedLabel = Helpers.Translations.GetTranslation(Owner, executionOptions, tableOrView.Metadata.LabelPlural);

                    tableFullHeader =
                      $"{tableOrView.Metadata.TableName} ({translatedLabel})";
                  }
                  else
                  {
                    tableFullHeader = tableOrView.Metadata.TableName;
                  }

                  var tableFullQualifiedName =
                    tableOrView
                      .Metadata
                      .GetFullQualifiedName(
                        owner,
                        executionOptions);

                  // Service providers are identified by Name, others by DataContainerAlias; this
                  // value becomes DataSourceInfo.DataContainerAlias once the table is chosen.
                  var dataContainerAlias =
                    dataContainer.Provider.IsServiceProvider
                      ? dataContainer.Provider.Name
                      : dataContainer.Provider.DataContainerAlias;

                  var newAvailableTable =
                    new AvailableObjectTable(
                      toTableSchema,
                      tableFullHeader,
                      tableFullQualifiedName,
                      dataContainerAlias,
                      tableImage);

                  // With DataContainerAlias empty, a table of the same name in several containers
                  // is marked selected in each; FindSelectedTarget then returns the first in tree
                  // order.
                  if (tableFullQualifiedName == TableName)
                  {
                    if (string.IsNullOrEmpty(DataContainerAlias) ||
                        DataContainerAlias == dataContainerAlias)
                    {
                      newAvailableTable.IsSelected = true;
                    }
                  }

                  // toTableSchema may be the catalog or container node itself when those levels
                  // collapse.
                  toTableSchema.Children.Add(newAvailableTable);
                }

                // Intermediate nodes are created eagerly but attached only if they received
                // children, so schemas and catalogs whose tables were all filtered out disappear.
                if (hasMultipleSchemas && toTableSchema.Children.Count > 0)
                {
                  toTableCatalog.Children.Add(toTableSchema);
                }
              }

              if (hasMultipleCatalogs && toTableCatalog.Children.Count > 0)
              {
                toContainer.Children.Add(toTableCatalog);
              }
            }

            if (toContainer.Children.Count > 0)
            {
              AvailableObjects.Add(toContainer);
            }
          }
        }), DispatcherPriority.Background);
    }
  }

  /// <summary>
  /// Returns null when SQL mode is off and no table is selected; the preview command turns that
  /// into a ValidationException.
  /// </summary>
  public DataSourceInfo ConstructDataSourceInfo()
  {
    if (UseSql)
    {
      // SQL mode carries no table, alias or partitions; an empty Label falls back to a translated
      // default text.
      return
        new DataSourceInfo
        {
          Label = Label.IfNullOrEmpty(DataContext.Current.Translations.fenladex_sql_statement),
          SqlStatement = SqlStatement
        };
    }

    var selectedTarget = FindSelectedTarget();

    if (selectedTarget != null)
    {
      string newLabel;

      // Label takes priority; otherwise partitions and alias are appended. Example: Header
      // "orders", Partitions "p1,p2", alias "erp" gives "orders (p1,p2@erp)"; without partitions
      // it gives "orders (erp)".
      if (!string.IsNullOrEmpty(Label))
      {
        newLabel = Label;
      }
      else if (!string.IsNullOrEmpty(Partitions) &&
               !string.IsNullOrEmpty(selectedTarget.DataContainerAlias))
      {
        newLabel = $"{selectedTarget.Header} ({Partitions}@{selectedTarget.DataContainerAlias})";
      }
      else if (!string.IsNullOrEmpty(Partitions))
      {
        newLabel = $"{selectedTarget.Header} ({Partitions})";
      }
      else if (!string.IsNullOrEmpty(selectedTarget.DataContainerAlias))
      {
        newLabel = $"{selectedTarget.Header} ({selectedTarget.DataContainerAlias})";
      }
      else
      {
        newLabel = selectedTarget.Header;
      }

      // Split on ',' without trimming, so "a, b" gives "a" and " b"; an empty string gives null
      // rather than an empty array.
      var column = string.IsNullOrEmpty(Partitions) ? null : Partitions.Split(',');

      var newTarget =
        new DataSourceInfo
        {
          Label = newLabel,
          DataContainerAlias = selectedTarget.DataContainerAlias,
          TableName = selectedTarget.FullQualifiedName,
          Partitions = column
        };

      return newTarget;
    }

    return null;
  }

  /// <summary>
  /// Searches the top-level containers in collection order and stops at the first selected table.
  /// </summary>
  private AvailableObjectTable FindSelectedTarget()
  {
    foreach (var container in AvailableObjects)
    {
      var match = FindSelectedTargetInItem(container);

      if (match != null)
      {
        return match;
      }
    }

    return null;
  }

  /// <summary>
  /// Pre-order depth-first search: each child is first tested as a selected table, then searched
  /// recursively as a node, so the first selected table in display order wins.
  /// </summary>
  private AvailableObjectTable FindSelectedTargetInItem(AvailableObjectItem node)
  {
    foreach (var child in node.Children)
    {
      {
        if (child is AvailableObjectTable table)
        {
          if (table.IsSelected)
          {
            return table;
          }
        }
      }

      {
        if (child is AvailableObjectItem childNode)
        {
          var match = FindSelectedTargetInItem(childNode);

          if (match != null)
          {
            return match;
          }
        }
      }
    }

    return null;
  }
}
