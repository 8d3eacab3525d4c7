/*
 * Connects the application to Oracle databases through the unmanaged Oracle Data Provider for
 * .NET, on top of AnsiSqlProviderBaseAutoResolve. Most members return fixed values for discovery,
 * the connection dialog, the SQL dialect and the driver assembly. The remaining work has three
 * parts. GetOptionalConnectionStringProperties passes the private statement-cache and self-tuning
 * settings to OracleProviderUtility. GetClientInfo runs two sys_context queries on an open
 * connection and stores the session and host details in inherited properties. ReadDataReader turns
 * reader rows into pooled sparse arrays. Partitions are not supported, so the partition methods
 * return a PartitionInfo without asking the database.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Linq;
using System.Net;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.Oracle;

namespace Draritix.Data.Windows.Providers.Oracle
{
  /// <summary>
  /// Oracle data provider.
  /// 
  /// https://github.com/oracle/dotnet/
  /// </summary>
  public partial class OracleProvider
    : AnsiSqlProviderBaseAutoResolve
  {
    private const int maxNumberPrecision = 38;
    
    private const string defaultValueKeyword = "DEFAULT";

    private const int maxBufferBytes = 5242880;

    /// <summary>
    /// Backs AddStatementCacheSizeToConnectionString. Together with statementCacheSize, it is
    /// passed to OracleProviderUtility when the optional connection-string properties are built.
    /// </summary>
    private bool addStatementCacheSize;

    private int statementCacheSize;

    private int ddlLockTimeoutSec;

    /// <summary>
    /// Backs AddSelfTuningToConnectionString. selfTuningValue holds the value that goes with it,
    /// and both are passed positionally in GetOptionalConnectionStringProperties.
    /// </summary>
    private bool addSelfTuning;

    private bool selfTuningValue;

    private const string flagYes = "Y";

    private const string flagNo = "N";

    private int dataReaderFetchSizeBytes;

    private bool initialized;

    private const string ddlCategory = "ddl";

    private const string idAttributeName = "id";

    /// <summary>
    /// Opens an anonymous PL/SQL block by declaring the local variables used by a column check. The
    /// matching terminator is plsqlEndBlock.
    /// </summary>
    private const string columnCheckDeclarations = "\r\ndeclare\r\n  l_dummy                    pls_integer;\r\n  l_column_missing           boolean;\r\n  l_column_data_type_correct boolean;\r\n  l_column_nullable_correct  boolean;\r\nbegin";

    private const string plsqlEndBlock = "end;";

    private const int rowCapNone = 0;

    private int rowCounter;

    public OracleProvider(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep) :
      base(owner, executionOptions, sqlExecutionStep)
    { }
        
    public override Guid DiscoveryGroupId => SerializableDatabaseGroup.GroupOracleDefaultId;
    
    public override string DiscoveryGroupName => "Oracle RDBMS";

    public override int DiscoveryGroupSortingOrder => 9100;

    public override string DiscoveryGroupIconResourceName16 => "oracle_16.png";

    public override string DiscoveryGroupIconResourceName32 => "oracle_32.png";

    public override int DiscoveryDatabaseSortingOrder => 2000;
        
    public override bool SupportAuthenticationModeApplication => true;

    /// <summary>
    /// Rejects a null connection with message code itgenora108. Otherwise it returns null, which
    /// fits SupportsPartitions being false.
    /// </summary>
    protected override string GetCurrentPartition(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection connection)
    {
      if (null == connection)
        throw new DraritixSystemException(owner, executionOptions, "itgenora108", "Missing connection.");

      return null;
    }

    public override string Name => "Oracle";

    public override string DisplayName => "{res:fenladex_oracle}";

    public override string ShortName => "oracle";

    public override string Abbreviation => "ora";

    public override string Description => "{res:fenladex_oracle_win_provider_description}";

    public override string Documentation => null;

    public override string PlatformTechnicalDocumentationURL => null;

    public override string PlatformTechnicalSupportEmailAddress => null;

    public override string PlatformTechnicalSupportUrl => null;

    public override string PlatformTechnicalSupportPhoneNumber => null;

    public override string PlatformTechnicalSupportDiscordCommunity => null;

    public override string PlatformFunctionalDocumentationURL => null;

    public override string PlatformFunctionalSupportEmailAddress => null;

    public override string PlatformFunctionalSupportUrl => null;

    public override string PlatformFunctionalSupportPhoneNumber => null;

    public override string PlatformFunctionalSupportDiscordCommunity => null;

    public override string PlatformMarketplaceUrl => null;

    public override string DefaultUserLogonCode => null;

    public override string DefaultPassword => null;

    public override Editability UserLogonCodeMode => Editability.Hide;

    public override Editability PasswordMode => Editability.Hide;

    /// <summary>
    /// The literal is parsed into a new Guid on every read, so every call returns an equal value.
    /// </summary>
    public override Guid DefaultConnectionId => new Guid("978259eb-a9ea-4ebb-8812-fb8b037e3555");

    public override string UserLogOnCodeLabel => null;

    public override string PasswordLabel => null;

    public override string PasswordHint => null;

    public override string IconResourceName16 => "oracle_16.png";

    public override string IconResourceName32 => "oracle_32.png";

    public override string UserLogonCodeHint => null;

    public override string DocumentationURL => null;

    public override string DownloadImplementationURL => null;

    /// <summary>
    /// The whitelist of connection-string attributes that may carry the user logon code comes from
    /// the shared OracleProviderUtility table.
    /// </summary>
    protected override string[] AllowedUserLogonCodeConnectionStringAttributes 
      => OracleProviderUtility.ALLOWED_USER_LOGON_CODE_CONNECTION_STRING_ATTRIBUTES;

    public override bool IsProductionUseAllowed => true;

    public override bool IsPublicDataSource => false;

    public override bool IsCommunityEdition => false;

    public override bool IsInfluencerMaximumNumberOfJoins => true;

    protected override string[] AllowedPasswordConnectionStringAttributes
      => OracleProviderUtility.ALLOWED_PASSWORD_CONNECTION_STRING_ATTRIBUTES;
        
    /// <summary>
    /// Builds no SQL here. OracleProviderUtility decides the suffix that limits a query to
    /// maximumNumberOfRows.
    /// </summary>
    public override string GetSqlSuffixRowCap(long maximumNumberOfRows)
    {
      return OracleProviderUtility.GetSqlSuffixRowCap(maximumNumberOfRows);
    }

    protected override int IndexEntryMaxBytes => 4_096;

    protected override ValueTuple<int, int>? MinimumSupportedDatabaseVersion 
      => OracleProviderUtility.MINIMUM_SUPPORTED_VERSION;

    public override bool IsSupportedAsDataCacheBackingDatabase => true;

    /// <summary>
    /// Oracle binds named parameters with a colon, as in "where id = :id".
    /// </summary>
    public override char SqlPrefixParameter => ':';

    public override char SqlLikeWildcardCharacter => '%';

    /// <summary>
    /// Oracle accepts at most 1000 expressions in a single IN list, so longer value lists must be
    /// split by the caller of this property.
    /// </summary>
    public override int? SqlMaximumNumberOfValuesForIn => 1000;

    /// <summary>
    /// Read-only outside the class. The private setters are the only way to change the values that
    /// GetOptionalConnectionStringProperties forwards.
    /// </summary>
    public bool AddStatementCacheSizeToConnectionString
    {
      get => addStatementCacheSize;

      private set => addStatementCacheSize = value;
    }

    public int StatementCacheSizeInConnectionString
    {
      get => statementCacheSize;

      private set => statementCacheSize = value;
    }

    public int DdlLockTimeoutSec
    {
      get => ddlLockTimeoutSec;

      private set => ddlLockTimeoutSec = value;
    }

    public bool AddSelfTuningToConnectionString
    {
      get => addSelfTuning;

      private set => addSelfTuning = value;
    }

    public bool SelfTuningValueToConnectionString
    {
      get => selfTuningValue;

      private set => selfTuningValue = value;
    }

    /// <summary>
    /// Arguments are positional, so swapping the two booleans or the two cache values would
    /// silently change the generated properties.
    /// </summary>
    protected override Dictionary<string, ConnectionStringSetting> GetOptionalConnectionStringProperties(
      GlobalState owner,
      ExecutionOptions executionOptions)
    {
      return OracleProviderUtility.GetOptionalConnectionStringProperties(
        owner,
        executionOptions,
        DefaultConnectionTimeoutSec,
        AddStatementCacheSizeToConnectionString,
        StatementCacheSizeInConnectionString,
        AddSelfTuningToConnectionString,
        SelfTuningValueToConnectionString
      );
    }

    public override string VirtualIndexColumnName => "bribetra$idx$";

    /// <summary>
    /// When the connection is open, the first query fills the client IP, session id, client host,
    /// OS user and session user, and any failure in it propagates. The second query fills the
    /// server host, unique database name and SID, and its failure is only traced. The returned
    /// UserInformation is built whether or not either query ran.
    /// </summary>
    protected override UserInformation GetClientInfo(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Connection connection)
    {
      if (null != connection && GetNativeDatabaseConnection(owner, executionOptions, sqlExecutionStep, connection).State == ConnectionState.Open)
      {
        // This first command receives executionOptions.TimeoutSec explicitly. The second command
        // relies on CreateCommand's own default timeout.
        using (var pdc = CreateCommand(owner, executionOptions, sqlExecutionStep, connection, executionOptions.TimeoutSec))
        {
          pdc.CommandText = "select /* itgenora081 */ sys_context('USERENV', 'IP_ADDRESS'), sys_context('USERENV', 'SESSIONID'), sys_context('USERENV', 'HOST'), sys_context('USERENV', 'OS_USER'), sys_context('USERENV', 'SESSION_USER') from dual";

          DraritixTrace.WriteLine(owner, executionOptions, $"Execute Oracle command: {pdc.CommandText}", "itgenora112", logLevel: LoggingLevel.Debug);

          // The session I/O record is completed exactly once. On failure it is completed with the
          // messages, the message code and the rows read so far, just before the rethrow.
          // Otherwise it is completed as successful.
          using (var siosd = BeginSessionIO(owner, executionOptions, sqlExecutionStep, "READ", pdc.CommandText, partitionName: null, objectDefinition: null, suffix: "Session environment", parameterList: null))
          {
            long rows = 0;

            try
            {
              using (var dr = pdc.ExecuteReader())
                if (dr.Read())
                {
                  rows++;

                  IPAddress.TryParse(dr.IsDBNull(0) ? null : dr.GetString(0), out var ipAddress);

                  ClientIpV6Address = ipAddress?.MapToIPv6();
                  DbSessionId = dr.GetString(1);
                  ClientHostName = dr.GetString(2);
                  ClientOsUser = dr.GetString(3);
                  DbSessionUser = dr.GetString(4);
                }
                else
                {
                  // When no row comes back, the values are cleared so that nothing from an earlier
                  // call on this instance survives.
                  ClientIpV6Address = null;
                  DbSessionId = null;
                  ClientHostName = null;
                  ClientOsUser = null;
                  DbSessionUser = null;
                }
            }
            catch (Exception e)
            {
              siosd.Complete(owner, executionOptions, false, e.GetAllMessages(owner, executionOptions), e.GetMessageCode(owner, executionOptions, "itgenora112"), rows);
              throw;
            }
            siosd.Complete(owner, executionOptions, true, rows: rows);
          }
        }

        // Any exception from the second query is caught below, so an Oracle server that rejects
        // these sys_context parameters still yields client information.
        try
        {
          using (var pdc = CreateCommand(owner, executionOptions, sqlExecutionStep, connection))
          {
            pdc.CommandText = "select /* itgenora082 */ sys_context('USERENV', 'SERVER_HOST'), sys_context('USERENV', 'DB_UNIQUE_NAME'), sys_context('USERENV', 'SID') from dual";

            DraritixTrace.WriteLine(owner, executionOptions, $"Execute {pdc.CommandText}", "itgenora113", logLevel: LoggingLevel.Debug);

            using (var siosd = BeginSessionIO(owner, executionOptions, sqlExecutionStep, "READ", pdc.CommandText, partitionName: null, objectDefinition: null, suffix: "Session environment", parameterList: null))
            {
              long rows = 0;

              try
              {
                using (var dr = pdc.ExecuteReader())
                  if (dr.Read())
                  {
                    rows++;

                    DbHostName = dr.GetString(0);
                    DbUniqueName = dr.GetString(1);
                    DbVolatileSessionId = dr.GetString(2);
                  }
                  else
                  {
                    // The same reset as for the first query, applied only to the three server-side
                    // values.
                    DbHostName = null;
                    DbUniqueName = null;
                    DbVolatileSessionId = null;
                  }
              }
              catch (Exception e)
              {
                siosd.Complete(owner, executionOptions, false, e.GetAllMessages(owner, executionOptions), e.GetMessageCode(owner, executionOptions, "itgenora114"), rows);
                throw;
              }
              siosd.Complete(owner, executionOptions, true, rows: rows);
            }
          }
        }
        catch (Exception e2)
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"Ignore exception '{e2.Message}', might not be supported on the connected Oracle version.", "itgenora114", logLevel: LoggingLevel.Debug);
        }
      }

      // The session user reported by the database takes precedence. If it is null or empty, for
      // example when the connection was not open, the configured logon code is used instead.
      string id = DbSessionUser;

      if (String.IsNullOrEmpty(id))
        id = GetUserLogOnCode(owner, executionOptions);

      return
        new UserInformation(
          owner,
          executionOptions,
          id,
          GetUserLogOnCode(owner, executionOptions),
          GetUserLanguage(owner, executionOptions, sqlExecutionStep, connection)
        );
    }

    /// <summary>
    /// These names identify the unmanaged Oracle.DataAccess driver and its factory type for
    /// DbProviderFactory resolution.
    /// </summary>
    public override string ProviderInvariantName => "Oracle.DataAccess.Client";

    public override string ProviderFactoryTypeName => "Oracle.DataAccess.Client.OracleClientFactory";

    public override string AssemblyFullName => "Oracle.DataAccess, Culture=neutral, PublicKeyToken=89b483f429c47342";

    public override string AssemblyName => "Oracle.DataAccess";

    public override string ProviderFriendlyName => "Oracle Data Provider for .NET";

    public override string ProviderDescription => "Oracle Data Provider for .NET";

    /// <summary>
    /// Fills resultSet.Fields through EnumerateFields before reading any row. Each row is then
    /// added to resultSet.Data in reader order, with values normalized per field. A failing value
    /// is tagged with its field details and rethrown, so already read rows stay in resultSet.
    /// </summary>
    protected override void ReadDataReader(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      SparseArrayPool sparseArrayPool,
      IConnection connection,
      ResultSet resultSet,
      IDataReader dataReader)
    {
      using (TraceActivity.Start(owner, executionOptions, "fetch rows", ActivityKind.Client))
      {
        // sw is the start time used for throughput. ls is the deadline for the next time-based
        // progress trace, first set 15 seconds ahead.
        DateTime sw = DateTime.UtcNow;

        EnumerateFields(owner, executionOptions, sqlExecutionStep, connection, dataReader, resultSet.Fields);

        int numberOfFields = dataReader.FieldCount;

        long row = 0;
        
        DateTime ls = DateTime.UtcNow.AddSeconds(15);

        while (dataReader.Read())
        {
          // https://docs.oracle.com/en/database/oracle/oracle-database/19/odpnt/InteropOverview.html

          var newRow = SparseArray.CreateWithPooling(owner, executionOptions, 0, numberOfFields, sparseArrayPool);

          for (int i = 0; i < numberOfFields; i++)
          {
            var oracleDataType = resultSet.Fields[i].DatabaseDataType;

            try
            {
              object cellValue;

              // The branch is chosen by the database type name that EnumerateFields stored. Names
              // other than the ones listed fall through to plain GetValue.
              switch (oracleDataType)
              {
                case "double":
                case "number":
                case "decimal":
                  // Numeric columns are read through OracleAssemblyFacade instead of GetValue.
                  cellValue = OracleAssemblyFacade.GetOracleDecimal(dataReader, i);
                  break;
                case "varchar":
                case "char":
                case "clob":
                case "varchar2":
                  cellValue = dataReader.GetValue(i);
                  // Character and CLOB columns turn DBNull into null right away.
                  if (cellValue == DBNull.Value || cellValue == null)
                  {
                    cellValue = null;
                  }
                  break;
                case "bfile":
                  try
                  {
                    cellValue = dataReader.GetValue(i);
                  }
                  catch (Exception e)
                  {
                    // ORA-22288 on a BFILE column becomes a null cell only when
                    // ReturnNullOnOra22288 is set, and it is still traced at error level. Any
                    // other error, or the same error with the flag off, is rethrown.
                    if (e.Message.StartsWith("ORA-22288") && ReturnNullOnOra22288)
                    {
                      DraritixTrace.WriteLine(owner, executionOptions, $"Ignored ORA-22288.", "itgenora115", logLevel: LoggingLevel.Error);

                      cellValue = null;
                    }
                    else
                    {
                      throw;
                    }
                  }

                  break;
                default:
                  cellValue = dataReader.GetValue(i);
                  break;
              }

              // DBNull from the default and BFILE branches is normalized to null as well.
              if (cellValue == DBNull.Value)
              {
                cellValue = null;
              }
              else if (cellValue != null)
              {
                // The reader's declared field type is the target. A value whose runtime type
                // differs is converted to that type through DataUtility.ConvertTo.
                Type valueType = dataReader.GetFieldType(i);

                if (cellValue.GetType() != valueType)
                {
                  cellValue = DataUtility.ConvertTo(owner, executionOptions, valueType, cellValue);
                }
                else if (cellValue is DateTime cellValueAsDateTime)
                {
                  // A DateTime that already has the right type but whose Kind is Local or
                  // Unspecified is still passed through ConvertTo.
                  if (cellValueAsDateTime.Kind != DateTimeKind.Utc)
                  {
                    cellValue = DataUtility.ConvertTo(owner, executionOptions, valueType, cellValue);
                  }
                }
              }

              newRow[i] = cellValue;
            }
            catch (Exception e)
            {
              // The Oracle type, field index and field name are attached to the exception's Data.
              // The bare throw that follows keeps the original stack trace.
              e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oracle-datatype", oracleDataType);
              e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oracle-field-number", i);
              e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oracle-field-name", resultSet.Fields[i].Name);

              throw;
            }
          }

          resultSet.Data.Add(newRow);

          row++;

          // Cancellation is checked after every stored row, so an abort leaves the rows read so
          // far in resultSet.Data.
          CheckCancellationOnRowsRead(owner, executionOptions, row);

          // Progress is traced every 10,000 rows, or when 15 seconds have passed since the last
          // trace. For example, 20,000 rows in 4,000 ms give 1000 * 20000 / 4000 = 5,000 rows/sec.
          if (row % 10_000 == 0 || DateTime.UtcNow > ls)
          {
            double wallTimeMilliSec = (DateTime.UtcNow - sw).TotalMilliseconds;
            var rowsPerSec = (int)(1_000 * row / wallTimeMilliSec);
            DraritixTrace.WriteLine(owner, executionOptions, $"Retrieved {row:N0} rows from Oracle (unmanaged) in {wallTimeMilliSec:N0} ms. Throughput {rowsPerSec:N0} rows/sec.", "itgenora116", null, null, wallTimeMilliSec, row, logLevel: LoggingLevel.Debug);

            // The time deadline is reset after each trace, including traces set off by the row
            // count.
            ls = DateTime.UtcNow.AddSeconds(15);
          }
        }
      }
    }

    /// <summary>
    /// Is this provider supporting partitions?
    /// </summary>
    public override bool SupportsPartitions => false;

    /// <summary>
    /// Does the provider support running a table with no selected partitions?
    /// </summary>
    public override bool SupportsNoSelectedPartitions => false;

    /// <summary>
    /// Does the provider support running a table a multiple selected partitions?
    /// </summary>
    public override bool SupportsMultipleSelectedPartitions => false;

    /// <summary>
    /// Gets the available partitions of the Oracle database, none supported now.
    /// </summary>
    /// <returns>A list of partitions.</returns>
    public override ValueTuple<ActionResultStatus, PartitionInfo> GetPartitionsUncached(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, bool failWhenPartitionListNotAvailable)
    {
      // Always reports Ok with a PartitionInfo built only from Manager and this provider.
      // failWhenPartitionListNotAvailable has no effect.
      return
        new ValueTuple<ActionResultStatus, PartitionInfo>(
          ActionResultStatus.Ok,
          new PartitionInfo(owner, executionOptions, Manager, this)
        );
    }

    /// <summary>
    /// Keeps the same null-connection rule as GetCurrentPartition, under its own message code, but
    /// never uses the connection to find partitions.
    /// </summary>
    protected override PartitionInfo GetPartitionsFromConnection(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection connection)
    {
      if (null == connection)
        throw new DraritixSystemException(owner, executionOptions, "itgenora148", "Missing connection.");

      return
        new PartitionInfo(owner, executionOptions, Manager, this);
    }
  } 
}
