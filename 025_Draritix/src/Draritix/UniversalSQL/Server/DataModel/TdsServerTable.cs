using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Draritix.Basics;
using Draritix.UniversalSQL.Server.Integration;

namespace Draritix.UniversalSQL.Server.DataModel;

/// <summary>
/// A table of a database as the TDS clients see it in the catalog (sys.tables), with its keys;
/// its columns are read from the helper when first asked.
/// </summary>
public class TdsServerTable
  : TdsServerObject, ITdsServerObjectWithColumns
{
  private TdsServerDatabase? _parent;

  private Dictionary<string, TdsServerColumn>? _columns;

  public TdsServerTable(GlobalState owner, ExecutionOptions executionOptions, string name, int id, string schemaName, string urn, bool isSystemObject, bool isEncrypted, DateTime creationDateUtc, DateTime lastUpdateDateUtc, string? description)
    : base(owner, executionOptions, name, id, schemaName, isSystemObject, isEncrypted, creationDateUtc, lastUpdateDateUtc, description)
  {
    Urn = urn;
  }

  public TdsServerTable(GlobalState owner, ExecutionOptions executionOptions, string name, int id, string schemaName, string urn, string? primaryKeyField, string[]? compositePrimaryKeyFields, DateTime creationDateUtc, DateTime lastUpdateDateUtc, string? description, IReadOnlyList<TdsServerKey> keys, IReadOnlyList<TdsServerForeignKey> foreignKeys)
    : this(owner, executionOptions, name, id, schemaName, urn, false, false, creationDateUtc, lastUpdateDateUtc, description)
  {
    PrimaryKeyField = primaryKeyField;
    CompositePrimaryKeyFields = compositePrimaryKeyFields;
    Keys = keys;
    ForeignKeys = foreignKeys;
  }

  public string Urn { get; }

  public string? PrimaryKeyField { get; }

  public string[]? CompositePrimaryKeyFields { get; }

  /// <summary>
  /// The columns of the primary key; none when the table has none.
  /// </summary>
  public IReadOnlyList<string> PrimaryKeyColumns
    => CompositePrimaryKeyFields is { Length: > 0 } ? CompositePrimaryKeyFields : !string.IsNullOrEmpty(PrimaryKeyField) ? [PrimaryKeyField] : [];

  public IReadOnlyList<TdsServerKey> Keys { get; } = [];

  public IReadOnlyList<TdsServerForeignKey> ForeignKeys { get; } = [];

  /// <summary>
  /// No table of this server is replicated.
  /// </summary>
  public bool IsReplicated => false;

  public TdsServerDatabase? GetParent(GlobalState owner, ExecutionOptions executionOptions) => _parent;

  public void SetParent(GlobalState owner, ExecutionOptions executionOptions, TdsServerDatabase parent)
  {
    _parent = parent;
  }

  /// <summary>
  /// The columns by name, read once from the helper.
  /// </summary>
  public async Task<Dictionary<string, TdsServerColumn>> GetColumns(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ITdsServerHelper serverHelper)
  {
    if (_columns == null)
    {
      var result = new Dictionary<string, TdsServerColumn>(StringComparer.OrdinalIgnoreCase);

      await foreach (var column in serverHelper.GetColumns(owner, executionOptions, sqlExecutionStep, _parent?.Name, SchemaName, Name).ConfigureAwait(false))
      {
        result.TryAdd(column.Name, column);
      }

      _columns = result;
    }

    return _columns;
  }

  public static string GetUrn(GlobalState owner, ExecutionOptions executionOptions, string serverName, string databaseName, string schemaName, string tableName)
    => $"Server[@Name='{serverName}']/Database[@Name='{databaseName}']/Table[@Name='{tableName}' and @Schema='{schemaName}']";
}
