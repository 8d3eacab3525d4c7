using System;
using System.Collections.Generic;
using System.Data.Common;

using Draritix.Basics;

using MySql.Data.MySqlClient;

namespace Draritix.Data.Providers.MySql;

/// <summary>
/// Database provider for MySQL and MariaDB: its identity, driver, discovery group and session facts, and the state the
/// catalog scan and the session log on keep.
/// </summary>
public partial class MySqlProvider
{
  /// <summary>
  /// The statement label of the reads of the catalog (information_schema); reads of it may be run again on a new
  /// connection.
  /// </summary>
  private const string catalogReadLabel = "MySQL catalog";

  /// <summary>
  /// Execution options of the server messages, which arrive without caller context.
  /// </summary>
  private static ExecutionOptions messageExecutionOptions => ExecutionOptions.Current;

  private static readonly Guid GroupMySqlDefaultId = new Guid("0f4b8c26-93d1-4e7a-b5c2-71a9e3d64f08");

  /// <summary>
  /// The code value tables of the enum columns per table, of the last catalog scan.
  /// </summary>
  private Dictionary<(string schema, string table), List<(string sourceColumn, string domainName)>>? enumColumnCodeTables;

  /// <summary>
  /// The value domains of the enum and set columns, of the last catalog scan.
  /// </summary>
  private PredefinedDomains? enumDomains;

  private bool hostNameLoaded;

  private readonly object hostNameLock = new object();

  private string? cachedHostName;

  /// <summary>
  /// Whether the sql mode of the last log on holds NO_BACKSLASH_ESCAPES.
  /// </summary>
  private bool noBackslashEscapes;

  public MySqlProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    : base(owner, executionOptions, sqlExecutionStep)
  {
  }

  /// <summary>
  /// Most bytes of the values of one page of a bulk insert; null for no limit (the rows per page limit it then).
  /// </summary>
  public long? MaxSizeBytesInBatchedInsert { get; set; }

  public override string Name => "MySql";

  public override string DisplayName => "MySQL";

  public override string ShortName => "mysql";

  public override string Abbreviation => "mysql";

  public override string IconResourceName16 => "mysql_16.png";

  public override string IconResourceName32 => "mysql_32.png";

  public override Guid DiscoveryGroupId => GroupMySqlDefaultId;

  public override string DiscoveryGroupName => "MySQL";

  public override int DiscoveryGroupSortingOrder => 9200;

  public override string DiscoveryGroupIconResourceName16 => "mysql_16.png";

  public override string DiscoveryGroupIconResourceName32 => "mysql_32.png";

  public override int DiscoveryDatabaseSortingOrder => 10;

  public override string ProviderInvariantName => "MySql.Data.MySqlClient";

  public override string ProviderFactoryTypeName => "MySql.Data.MySqlClient.MySqlClientFactory";

  public override string AssemblyFullName => "MySql.Data, Culture=neutral, PublicKeyToken=c5687fc88969c44d";

  public override string AssemblyName => "MySql.Data";

  public override string ProviderFriendlyName => "MySQL Data Provider";

  public override string ProviderDescription => "ADO.NET driver for MySQL";

  /// <summary>
  /// Most bytes of an index entry of InnoDB with the dynamic row format.
  /// </summary>
  protected override int IndexEntryMaxBytes => 3072;

  public override char SqlPrefixParameter => '@';

  public override char SqlLikeWildcardCharacter => '%';

  public override string VirtualIndexColumnName => "bribetra$idx$";

  protected override string[] AllowedUserLogonCodeConnectionStringAttributes => ["User ID"];

  protected override string[] AllowedPasswordConnectionStringAttributes => ["Password"];

  protected override DbProviderFactory GetDbFactoryUncached(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
  {
    return MySqlClientFactory.Instance;
  }

  /// <summary>
  /// The database of the session is its partition.
  /// </summary>
  protected override string GetCurrentPartition(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection pooledConnection)
  {
    return DataBasicUtility.ConvertToString(owner, executionOptions, RetrieveSimpleScalar(owner, executionOptions, sqlExecutionStep, pooledConnection, "select /* itgenmsr101 */ database()", null, "dual"));
  }

  /// <summary>
  /// Whether the server still takes a backslash in a text as an escape: its sql mode of the session lacks
  /// NO_BACKSLASH_ESCAPES.
  /// </summary>
  private bool IsBackslashEscapesActive(GlobalState owner, ExecutionOptions executionOptions)
  {
    var connection = AcquirePooledConnection(owner, executionOptions, null, new ConnectionContext(GetUserLogOnCode(owner, executionOptions), catalogReadLabel, nameof(IsBackslashEscapesActive)));

    try
    {
      var sqlMode = DataBasicUtility.ConvertToString(owner, executionOptions, RetrieveSimpleScalar(owner, executionOptions, null, connection, "select /* itgenmsr102 */ @@session.sql_mode", null, "dual"));

      return sqlMode == null || sqlMode.IndexOf("NO_BACKSLASH_ESCAPES", StringComparison.OrdinalIgnoreCase) < 0;
    }
    finally
    {
      ReleasePooledConnection(owner, executionOptions, null, connection);
    }
  }
}
