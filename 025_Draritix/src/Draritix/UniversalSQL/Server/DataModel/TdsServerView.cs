using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Draritix.Basics;
using Draritix.UniversalSQL.Server.Integration;

namespace Draritix.UniversalSQL.Server.DataModel;

/// <summary>
/// A view of a database as the TDS clients see it in the catalog (sys.views), with its source
/// where it has a public one; its columns are read from the helper when first asked.
/// </summary>
public class TdsServerView
  : TdsServerObject, ITdsServerObjectWithColumns
{
  private TdsServerDatabase? _parent;

  private Dictionary<string, TdsServerColumn>? _columns;

  public TdsServerView(GlobalState owner, ExecutionOptions executionOptions, string name, int id, string schemaName, string urn, bool isSystemObject, bool isEncrypted, DateTime creationDateUtc, DateTime lastUpdateDateUtc, string? description)
    : base(owner, executionOptions, name, id, schemaName, isSystemObject, isEncrypted, creationDateUtc, lastUpdateDateUtc, description)
  {
    Urn = urn;
  }

  /// <summary>
  /// A view of the catalog of the master database.
  /// </summary>
  public TdsServerView(GlobalState owner, ExecutionOptions executionOptions, string name, string schemaName, string urn, bool isInformationViewOnly, bool isSystemView, DateTime createTimeUtc, DateTime modifyTimeUtc)
    : this(owner, executionOptions, name, 0, schemaName, urn, isSystemView, false, createTimeUtc, modifyTimeUtc, null)
  {
    IsInformationViewOnly = isInformationViewOnly;
  }

  public string Urn { get; }

  /// <summary>
  /// Whether the view only tells of the catalog and holds no data of its own.
  /// </summary>
  public bool IsInformationViewOnly { get; }

  /// <summary>
  /// The create view statement, where the view has a public source.
  /// </summary>
  public string? SourceDefinition { get; init; }

  /// <summary>
  /// The owner shown for the view in the catalog: dbo, the owner of the schemas' objects.
  /// </summary>
  public string Owner => "dbo";

  /// <summary>
  /// The definition of the view: its create view statement where it has a public source.
  /// </summary>
  public string? GetDefinition(GlobalState owner, ExecutionOptions executionOptions) => SourceDefinition;

  /// <summary>
  /// Whether the schema name matches a SQL LIKE pattern (not case-sensitive, as the collation).
  /// </summary>
  public bool PdwIsSchemaNameLike(string pattern) => Draritix.Data.SqlUtility.MatchesValueLike(null, null, SchemaName, pattern, false);

  /// <summary>
  /// Whether the name matches a SQL LIKE pattern (not case-sensitive, as the collation).
  /// </summary>
  public bool PdwIsNameLike(string pattern) => Draritix.Data.SqlUtility.MatchesValueLike(null, null, Name, pattern, false);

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

  /// <summary>
  /// The create view statement of a view under the schema it is shown in, from its public source.
  /// </summary>
  public static string GetCreateStatement(GlobalState owner, ExecutionOptions executionOptions, string schemaName, string viewName, string publicSourceDefinition)
    => $"create view [{schemaName}].[{viewName}] as{Environment.NewLine}{publicSourceDefinition}";

  public static string GetUrn(GlobalState owner, ExecutionOptions executionOptions, string serverName, string databaseName, string schemaName, string viewName)
    => $"Server[@Name='{serverName}']/Database[@Name='{databaseName}']/View[@Name='{viewName}' and @Schema='{schemaName}']";
}
