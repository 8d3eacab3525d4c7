namespace Draritix.Data;

/// <summary>
/// Definition of a predefined query.
/// </summary>
public class PredefinedQueryDefinition
{
  /// <summary>
  /// Average latency of an access for statistical purposes, 
  /// i.e. the duration from command until first receive.
  /// </summary>
  public double? StaticAverageAccessLatencyMs { get; set; }

  /// <summary>
  /// Typical number of rows per minute during a full scan operation.
  /// </summary>
  public int? StaticAverageFullScanRowsPerMinute { get; set; }

  /// <summary>
  /// Typical number of rows per minute for a query or update returning only one row.
  /// </summary>
  public int? StaticAveragePointQueryRowsPerMinute { get; set; }

  /// <summary>
  /// Typical number of rows per minute for a write operation.
  /// </summary>
  public int? StaticAverageWriteRowsPerMinute { get; set; }

  /// <summary>
  /// Is the predefined query selectable?
  /// </summary>
  public bool CanSelect { get; set; }

  /// <summary>
  /// Is the predefined query deletable?
  /// </summary>
  public bool CanDelete { get; set; }

  /// <summary>
  /// Is data in the predefined query updateable?
  /// </summary>
  public bool CanUpdate { get; set; }

  /// <summary>
  /// Is data in the predefined query insertable?
  /// </summary>
  public bool CanInsert { get; set; }

  /// <summary>
  /// Can results of this query be cached at the client side.
  /// </summary>
  public bool ClientSideCacheable { get; set; }

  /// <summary>
  /// Name of the predefined query.
  /// </summary>
  public string Name { get; private set; }

  /// <summary>
  /// Plural name of the predefined query.
  /// </summary>
  public string LabelPlural { get; private set; }

  /// <summary>
  /// Description of the predefined query.
  /// </summary>
  public string Description { get; private set; }

  /// <summary>
  /// Documentation of the predefined query.
  /// </summary>
  public string Documentation { get; private set; }

  /// <summary>
  /// Technical documentation of the predefined query.
  /// </summary>
  public string TechnicalDocumentation { get; private set; }

  /// <summary>
  /// Example of the predefined query.
  /// </summary>
  public string Example { get; private set; }

  /// <summary>
  /// Fully qualified name of the table.
  /// </summary>
  public string FullQualifiedName { get; private set; }

  /// <summary>
  /// Catalog of the predefined query.
  /// </summary>
  public string CatalogName { get; private set; }

  /// <summary>
  /// Schema of the predefined query.
  /// </summary>
  public string SchemaName { get; private set; }

  /// <summary>
  /// Is the query partition specific?
  /// </summary>
  public bool IsPartitionSpecific { get; private set; }

  /// <summary>
  /// Predefined query.
  /// </summary>
  public string Query { get; private set; }

  /// <summary>
  /// Column names of the primary key in schema order, or <c>null</c> when none is declared.
  /// </summary>
  public IReadOnlyList<string> PrimaryKeyColumns { get; private set; }

  /// <summary>
  /// Foreign keys from columns of the view to tables of the provider.
  /// </summary>
  public List<ForeignKeyDefinition> ForeignKeys { get; } = new List<ForeignKeyDefinition>();

  /// <summary>
  /// Definition of a predefined query.
  /// </summary>
  /// <param name="owner">
  /// Owner of the connection.
  /// </param>
  /// <param name="executionOptions">
  /// Execution/translation options.
  /// </param>
  /// <param name="sqlExecutionStep">
  /// Step for which execution is performed.
  /// </param>
  /// <param name="catalogName">
  /// Catalog of the predefined query.
  /// </param>
  /// <param name="schemaName">
  /// Schema of the predefined query.
  /// </param>
  /// <param name="name">
  /// Name of the predefined query.
  /// </param>
  /// <param name="labelPlural">
  /// Plural name of the predefined query.
  /// </param>
  /// <param name="description">
  /// Description of the predefined query.
  /// </param>
  /// <param name="documentation">
  /// Documentation of the predefined query.
  /// </param>
  /// <param name="technicalDocumentation">
  /// Technical documentation of the predefined query.
  /// </param>
  /// <param name="example">
  /// Example of the predefined query.
  /// </param>
  /// <param name="isPartitionSpecific">
  /// Is the query partition specific?
  /// </param>
  /// <param name="query">
  /// Predefined query.
  /// </param>
  /// <param name="clientSideCacheable">
  /// Can results of this query be cached at the client side?
  /// </param>
  /// <param name="staticAverageAccessLatencyMs">
  /// Average latency of an access for statistical purposes, 
  /// i.e. the duration from command until first receive.
  /// </param>
  /// <param name="staticAverageFullScanRowsPerMinute">
  /// Typical number of rows per minute during a full scan operation.
  /// </param>
  /// <param name="staticAveragePointQueryRowsPerMinute">
  /// Typical number of rows per minute for a query or update returning only one row.
  /// </param>
  /// <param name="staticAverageWriteRowsPerMinute">
  /// Typical number of rows per minute for a write operation.
  /// </param>
  /// <param name="canSelect">
  /// Can the table be selected from?
  /// </param>
  /// <param name="canUpdate">
  /// Can the table be updated?
  /// </param>
  /// <param name="canInsert">
  /// Can the table be inserted into?
  /// </param>
  /// <param name="canDelete">
  /// Can the table be deleted from?
  /// </param>
  public PredefinedQueryDefinition(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep? sqlExecutionStep,
      string catalogName,
      string schemaName,
      string name,
      bool isPartitionSpecific,
      string query,
      string labelPlural,
      string? description = null,
      string? documentation = null,
      string? example = null,
      string? technicalDocumentation = null,
      double? staticAverageAccessLatencyMs = null,
      int? staticAverageFullScanRowsPerMinute = null,
      int? staticAveragePointQueryRowsPerMinute = null,
      int? staticAverageWriteRowsPerMinute = null,
      bool clientSideCacheable = true,
      bool canSelect = true,
      bool canInsert = false,
      bool canUpdate = false,
      bool canDelete = false,
      IReadOnlyList<string>? primaryKeyColumns = null)
  {
    // A primary key is optional, but when given it must name at least one column, contain no null,
    // empty or blank names, and have no duplicates ignoring case. For example "Id" and "ID" count
    // as the same column, so the list "Id, ID" is rejected.
    if (primaryKeyColumns is not null
      && (primaryKeyColumns.Count == 0
        || primaryKeyColumns.Any(string.IsNullOrWhiteSpace)
        || primaryKeyColumns.Distinct(StringComparer.OrdinalIgnoreCase).Count() != primaryKeyColumns.Count
        ))
    {
      // The message joins all given names so the offending list shows in full; an empty list
      // yields an empty quoted string between the quotes.
      throw new DraritixSystemException(owner, executionOptions, "itgengpr342", $"The primary key of view '{name}' must name one or more distinct columns, but names '{string.Join("', '", primaryKeyColumns)}'.");
    }

    // Assignments follow the validation, so a rejected primary key leaves no partly built
    // definition behind.
    CanDelete = canDelete;
    CanInsert = canInsert;
    CanSelect = canSelect;
    CanUpdate = canUpdate;
    CatalogName = catalogName;
    ClientSideCacheable = clientSideCacheable;
    Description = description;
    Documentation = documentation;
    Example = example;
    // The qualified name is computed once here and later serves as the dictionary key in
    // PredefinedQueryDefinitions, so catalog, schema and name must not change afterwards; their
    // setters are private for that reason. The trailing arguments passed to Qualify are fixed for
    // every predefined query.
    FullQualifiedName = ObjectDefinition.Qualify(owner, executionOptions, sqlExecutionStep, catalogName, schemaName, name, null, true);
    IsPartitionSpecific = isPartitionSpecific;
    LabelPlural = labelPlural;
    Name = name;
    // The list is copied into a new array so later changes by the caller to the passed list do not
    // alter the stored key. A null list stays null, meaning no primary key is declared.
    PrimaryKeyColumns = primaryKeyColumns is not null ? primaryKeyColumns.ToArray() : null;
    Query = query;
    SchemaName = schemaName;
    StaticAverageAccessLatencyMs = staticAverageAccessLatencyMs;
    StaticAverageFullScanRowsPerMinute = staticAverageFullScanRowsPerMinute;
    StaticAveragePointQueryRowsPerMinute = staticAveragePointQueryRowsPerMinute;
    StaticAverageWriteRowsPerMinute = staticAverageWriteRowsPerMinute;
    TechnicalDocumentation = technicalDocumentation;
  }
}
