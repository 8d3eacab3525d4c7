/*
 * Holds a fixed description of one database file, set once in the constructor. The data space id
 * is worked out from the file type rather than passed in. A static helper builds a urn path from a
 * server name and a database name.
 */
using System;
using Draritix.Basics;

namespace Draritix.UniversalSQL.Server.DataModel;

public class TdsServerDatabaseFile
{
  private readonly int _id;
  private readonly Guid _uid;
  private readonly TdsServerDatabaseFileType _type;
  private readonly int _dataSpaceId;
  private readonly string _name;
  private readonly string _urn;
  private readonly string _physicalName;

  public TdsServerDatabaseFile(GlobalState owner, ExecutionOptions executionOptions, int id, Guid uid, TdsServerDatabaseFileType type, string name, string urn, string physicalName)
  {
    var isLog = type == TdsServerDatabaseFileType.Log;

    _id = id;
    _uid = uid;
    _type = type;
    // Log files get data space 0 and every other file type gets 1.
    _dataSpaceId = isLog ? 0 : 1;
    _name = name;
    _urn = urn;
    _physicalName = physicalName;
  }

  public int Id => _id;

  public Guid Uid => _uid;

  public TdsServerDatabaseFileType Type => _type;

  public int DataSpaceId => _dataSpaceId;

  public string Name => _name;

  public string Urn => _urn;

  public string PhysicalName => _physicalName;

  public string Owner => "rdsa";

  public static string GetUrn(GlobalState owner, ExecutionOptions executionOptions, string serverName, string databaseName)
  {
    // Both names are inserted as given between single quotes, so server "A" and database "B" give
    // Server[@Name='A']/Database[@Name='B']/ plus the fixed last segment.
    return $"Server[@Name='{serverName}']/Database[@Name='{databaseName}']/xxx";
  }

}
