using System;
using Draritix.Basics;

namespace Draritix.UniversalSQL.Server.DataModel;

/// <summary>
/// An object of a database as the TDS clients see it in the catalog (sys.objects): a table, view,
/// function, procedure or user, with its id, schema and times.
/// </summary>
public abstract class TdsServerObject
{
  protected TdsServerObject(GlobalState owner, ExecutionOptions executionOptions, string name, int id, string schemaName, bool isSystemObject, bool isEncrypted, DateTime creationDateUtc, DateTime lastUpdateDateUtc, string? description)
  {
    Name = name;
    Id = id;
    SchemaName = schemaName;
    IsSystemObject = isSystemObject;
    IsEncrypted = isEncrypted;
    CreationDateUtc = creationDateUtc;
    LastUpdateDateUtc = lastUpdateDateUtc;
    Description = description;
  }

  public string Name { get; }

  /// <summary>
  /// Object id shown as object_id.
  /// </summary>
  public int Id { get; }

  public string SchemaName { get; }

  public bool IsSystemObject { get; }

  public bool IsEncrypted { get; }

  public DateTime CreationDateUtc { get; }

  public DateTime LastUpdateDateUtc { get; }

  public string? Description { get; }
}
