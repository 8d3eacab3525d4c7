/*
 * Collects predefined query definitions in a dictionary keyed by each definition's fully qualified
 * name. Definitions arrive already built, are built here from their parts, or are copied from
 * another collection. Each path stores them through AddSafe and, on failure, tags the exception
 * with the definition's name, schema and catalog before rethrowing it. Foreign keys are attached
 * afterwards by SetForeignKeys, so the views must be added before it is called.
 */
namespace Draritix.Data;

/// <summary>
/// Collection of predefined query definitions, keyed by fully qualified name.
/// </summary>
public class PredefinedQueryDefinitions : Dictionary<string, PredefinedQueryDefinition>
{
  public void Add(GlobalState owner, ExecutionOptions executionOptions, PredefinedQueryDefinition predefinedQueryDefinition)
  {
    try
    {
      // If the definition is null, reading its name throws here, and the catch below still tags
      // the exception, with null values.
      var key = predefinedQueryDefinition.FullQualifiedName;

      this.AddSafe(owner, executionOptions, key, predefinedQueryDefinition);
    }
    catch (System.Exception exception)
    {
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-predef-query-name", predefinedQueryDefinition?.Name);
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-predef-query-schema", predefinedQueryDefinition?.SchemaName);
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-predef-query-catalog", predefinedQueryDefinition?.CatalogName);

      // Rethrowing with a bare throw keeps the original stack trace along with the added data.
      throw;
    }
  }

  public void Add(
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
      IReadOnlyList<string>? primaryKeyColumns = null)
  {
    try
    {
      // Flags not passed here keep the constructor defaults: cacheable and selectable, but not
      // insertable, updatable or deletable. An invalid primary key list makes the constructor
      // throw, and the catch below tags that exception.
      var view = new PredefinedQueryDefinition(
        owner,
        executionOptions,
        sqlExecutionStep,
        catalogName,
        schemaName,
        name,
        isPartitionSpecific,
        query,
        labelPlural,
        description,
        documentation,
        example,
        technicalDocumentation,
        staticAverageAccessLatencyMs,
        staticAverageFullScanRowsPerMinute,
        staticAveragePointQueryRowsPerMinute,
        staticAverageWriteRowsPerMinute,
        primaryKeyColumns: primaryKeyColumns
      );

      var key = view.FullQualifiedName;

      this.AddSafe(owner, executionOptions, key, view);
    }
    catch (System.Exception exception)
    {
      // Tags from the parameters, because the view does not exist if its constructor threw.
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-predef-query-name", name);
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-predef-query-schema", schemaName);
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-predef-query-catalog", catalogName);

      throw;
    }
  }


  public IEnumerable<string> FullQualifiedNames => Keys;

  public IEnumerable<PredefinedQueryDefinition> Definitions => Values;

  public void AddRange(GlobalState owner, ExecutionOptions executionOptions, PredefinedQueryDefinitions views)
  {
    // A null collection adds nothing. Entries keep the keys they had in the source rather than
    // being qualified again, and entries added before a failing one stay in this collection.
    if (views is not null)
      foreach (var keyValuePair in views)
      {
        try
        {
          this.AddSafe(owner, executionOptions, keyValuePair.Key, keyValuePair.Value);
        }
        catch (System.Exception exception)
        {
          exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-predef-query-name", keyValuePair.Value.Name);
          exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-predef-query-schema", keyValuePair.Value.SchemaName);
          exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-predef-query-catalog", keyValuePair.Value.CatalogName);

          throw;
        }
      }
  }

  /// <summary>
  /// Adds the foreign keys to the views of the catalog and schema that they start from (a view not in the set is
  /// skipped); each key is named after its view, columns and referenced table.
  /// </summary>
  public void SetForeignKeys(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, string catalogName, string schemaName,
      IEnumerable<(string fromTable, IReadOnlyList<string> fromColumns, string toSchema, string toTable, IReadOnlyList<string> toColumns, ForeignKeyKind foreignKeyKind, string foreignKeyCondition)> foreignKeys)
  {
    foreach (var foreignKey in foreignKeys)
    {
      // Finds the first view whose catalog, schema and name equal the given ones by case-sensitive
      // ordinal comparison, scanning all values for each key.
      PredefinedQueryDefinition? view = Values.FirstOrDefault(v => v.CatalogName == catalogName && v.SchemaName == schemaName && v.Name == foreignKey.fromTable);

      // A key whose view is not found is dropped. From table orders with columns customer_id and
      // tenant_id to table customers, the name becomes orders_customer_id_tenant_id_customers_fk.
      // Every key is marked as declared.
      view?.ForeignKeys.Add(new ForeignKeyDefinition($"{foreignKey.fromTable}_{string.Join("_", foreignKey.fromColumns)}_{foreignKey.toTable}_fk",
        foreignKey.fromColumns, foreignKey.toSchema, foreignKey.toTable, foreignKey.toColumns, KeyGuarantee.Declared, foreignKey.foreignKeyKind, foreignKey.foreignKeyCondition));
    }
  }
}
