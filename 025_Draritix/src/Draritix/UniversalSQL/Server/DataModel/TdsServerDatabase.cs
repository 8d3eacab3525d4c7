using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Draritix.Basics;
using Draritix.UniversalSQL.Server.Integration;

namespace Draritix.UniversalSQL.Server.DataModel;

/// <summary>
/// A database as the TDS clients see it in the catalog (sys.databases), with its tables, views,
/// functions and procedures per schema, read from the helper when first asked.
/// </summary>
public class TdsServerDatabase
{
  private static int lastNumber = 4;

  protected Dictionary<string, TdsServerSchema<TdsServerTable>>? tables;

  protected Dictionary<string, TdsServerSchema<TdsServerView>>? views;

  protected Dictionary<string, TdsServerSchema<TdsServerFunction>>? functions;

  protected Dictionary<string, TdsServerSchema<TdsServerStoredProcedure>>? procedures;

  public TdsServerDatabase(GlobalState owner, ExecutionOptions executionOptions, string serverName, Guid databaseUid, string databaseName, string databaseUrn, bool metadataLoaded, DateTime freshUntil)
  {
    ServerName = serverName;
    Id = databaseUid;
    Name = databaseName;
    Urn = databaseUrn;
    MetadataLoaded = metadataLoaded;
    FreshUntil = freshUntil;
    // Database ids 1 to 4 are those of the system databases; master is 1.
    Number = databaseName == "master" ? 1 : System.Threading.Interlocked.Increment(ref lastNumber);
  }

  public string ServerName { get; }

  public Guid Id { get; }

  /// <summary>
  /// Database id shown as database_id.
  /// </summary>
  public int Number { get; }

  public string Name { get; }

  public string FullName => Name;

  public string Urn { get; }

  public bool MetadataLoaded { get; private set; }

  public DateTime FreshUntil { get; }

  /// <summary>
  /// Whether the data comes from a service rather than a database of the user.
  /// </summary>
  public bool IsServiceProvider { get; init; }

  /// <summary>
  /// The data context the metadata was read from.
  /// </summary>
  public TdsDataContext? MetadataSource { get; init; }

  public long? MetadataVersion { get; init; }

  public string Owner => "sa";

  public string Collation => "SQL_Latin1_General_CP1_CI_AS";

  public bool IsCaseSensitive => false;

  public byte CompatibilityLevel => 160;

  public string RecoveryModel => "SIMPLE";

  public string UserAccess => "MULTI_USER";

  public string Status => "ONLINE";

  public bool ReadOnly => false;

  public bool IsSqlDatawarehouse => false;

  public bool IsFullTextEnabled => false;

  public bool IsAccessible => true;

  public bool IsSystemDatabase => Name == "master";

  /// <summary>
  /// The URN of the distribution database of a parallel data warehouse; this server has none.
  /// </summary>
  public string? PdwDistributionDbOnUrn => null;

  public async Task<Dictionary<string, TdsServerTable>> GetTables(GlobalState owner, ExecutionOptions executionOptions, ITdsServerHelper serverHelper)
    => Flatten(await GetTables(owner, executionOptions, null, serverHelper).ConfigureAwait(false));

  /// <summary>
  /// The tables per schema, read once from the helper.
  /// </summary>
  public async Task<Dictionary<string, TdsServerSchema<TdsServerTable>>> GetTables(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, ITdsServerHelper serverHelper)
    => tables ??= await Load(owner, executionOptions, serverHelper.GetTables(owner, executionOptions, sqlExecutionStep, Name)).ConfigureAwait(false);

  public async Task<Dictionary<string, TdsServerView>> GetViews(GlobalState owner, ExecutionOptions executionOptions, ITdsServerHelper serverHelper)
    => Flatten(await GetViews(owner, executionOptions, null, serverHelper).ConfigureAwait(false));

  /// <summary>
  /// The views per schema, read once from the helper.
  /// </summary>
  public async Task<Dictionary<string, TdsServerSchema<TdsServerView>>> GetViews(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, ITdsServerHelper serverHelper)
    => views ??= await Load(owner, executionOptions, serverHelper.GetViews(owner, executionOptions, sqlExecutionStep, Name)).ConfigureAwait(false);

  public async Task<Dictionary<string, TdsServerFunction>> GetFunctions(GlobalState owner, ExecutionOptions executionOptions, ITdsServerHelper serverHelper)
    => Flatten(await GetFunctions(owner, executionOptions, null, serverHelper).ConfigureAwait(false));

  /// <summary>
  /// The functions per schema, read once from the helper.
  /// </summary>
  public async Task<Dictionary<string, TdsServerSchema<TdsServerFunction>>> GetFunctions(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, ITdsServerHelper serverHelper)
    => functions ??= await Load(owner, executionOptions, serverHelper.GetFunctions(owner, executionOptions, sqlExecutionStep, Name)).ConfigureAwait(false);

  public async Task<Dictionary<string, TdsServerStoredProcedure>> GetProcedures(GlobalState owner, ExecutionOptions executionOptions, ITdsServerHelper serverHelper)
    => Flatten(await GetStoredProcedures(owner, executionOptions, null, serverHelper).ConfigureAwait(false));

  /// <summary>
  /// The stored procedures per schema, read once from the helper.
  /// </summary>
  public async Task<Dictionary<string, TdsServerSchema<TdsServerStoredProcedure>>> GetStoredProcedures(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, ITdsServerHelper serverHelper)
    => procedures ??= await Load(owner, executionOptions, serverHelper.GetStoredProcedures(owner, executionOptions, sqlExecutionStep, Name)).ConfigureAwait(false);

  /// <summary>
  /// The tables and views per schema.
  /// </summary>
  public async Task<Dictionary<string, TdsServerSchema<TdsServerObject>>> GetObjects(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ITdsServerHelper serverHelper)
  {
    var result = new Dictionary<string, TdsServerSchema<TdsServerObject>>(StringComparer.OrdinalIgnoreCase);

    IEnumerable<TdsServerObject> all = (await GetTables(owner, executionOptions, serverHelper).ConfigureAwait(false)).Values.Cast<TdsServerObject>()
      .Concat((await GetViews(owner, executionOptions, serverHelper).ConfigureAwait(false)).Values);

    foreach (var group in all.GroupBy(o => o.SchemaName, StringComparer.OrdinalIgnoreCase))
    {
      var objects = new Dictionary<string, TdsServerObject>(Draritix.Data.SqlUtility.ColumnNameComparer);

      foreach (var o in group)
      {
        objects.TryAdd(o.Name, o);
      }

      result[group.Key] = new TdsServerSchema<TdsServerObject>(owner, executionOptions, group.Key, objects);
    }

    return result;
  }

  private async Task<Dictionary<string, TdsServerSchema<T>>> Load<T>(GlobalState owner, ExecutionOptions executionOptions, IAsyncEnumerable<T> source)
    where T : TdsServerObject
  {
    var result = new Dictionary<string, TdsServerSchema<T>>(StringComparer.OrdinalIgnoreCase);

    await foreach (T o in source.ConfigureAwait(false))
    {
      if (!result.TryGetValue(o.SchemaName ?? string.Empty, out var schema))
      {
        schema = new TdsServerSchema<T>(owner, executionOptions, o.SchemaName ?? string.Empty);
        schema.SetParent(owner, executionOptions, this);
        result[schema.Name] = schema;
      }

      schema.Objects.TryAdd(o.Name, o);
    }

    MetadataLoaded = true;

    return result;
  }

  /// <summary>
  /// The objects of all schemas by name; of two objects of one name, the first schema's wins.
  /// </summary>
  private static Dictionary<string, T> Flatten<T>(Dictionary<string, TdsServerSchema<T>> perSchema)
    where T : TdsServerObject
  {
    var result = new Dictionary<string, T>(Draritix.Data.SqlUtility.ColumnNameComparer);

    foreach (var schema in perSchema.Values)
    {
      foreach (var o in schema.Objects)
      {
        result.TryAdd(o.Key, o.Value);
      }
    }

    return result;
  }

  public static string GetUrn(GlobalState owner, ExecutionOptions executionOptions, string serverName, string databaseName)
    => $"Server[@Name='{serverName}']/Database[@Name='{databaseName}']";
}
