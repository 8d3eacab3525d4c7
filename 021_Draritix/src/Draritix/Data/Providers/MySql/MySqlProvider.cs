/*
 * Builds MySQL table and view metadata for the data dictionary. A first pass reads enum and set
 * columns, registers one value domain per column, and records in a shared field which enum columns
 * of each table point to a code value table. The table loop then reads that field to add foreign
 * keys from those columns to their domains. So ReadEnumDomains must run before the tables are
 * processed. Connections are borrowed from the pool only when the caller passes none, and each
 * failing catalogue row is collected and reported after both loops in one exception.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Draritix.Basics;

namespace Draritix.Data.Providers.MySql;

public partial class MySqlProvider : AnsiSqlProviderBase
{
  /// <summary>
  /// Counter passed in the connection context when RegisterDataContainerMetadata borrows its own
  /// connection.
  /// </summary>
  private const int COUNTER_REFRESH_ATTEMPT = 1855;

  /// <summary>
  /// Counter passed in the connection context when ReadEnumDomains borrows its own connection.
  /// </summary>
  private const int COUNTER_READ_ENUM_DOMAINS = 1732;

  /// <summary>
  /// Reads the enum and set columns and registers a value domain for each of them.
  /// For enum columns, the code value table is remembered per table, so that foreign keys
  /// to those code value tables can be added during the metadata scan.
  /// </summary>
  /// <returns>The value domains, or <c>null</c> when the columns could not be read.</returns>
  private PredefinedDomains? ReadEnumDomains(
    GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, IConnection? connection)
  {
    // Stays null when the caller supplies a connection, so the finally block releases only a
    // connection this method borrowed itself.
    Connection? pooledConnection = null;

    try
    {
      if (connection == null)
      {
        pooledConnection = AcquirePooledConnection(owner, executionOptions, sqlExecutionStep, new ConnectionContext(GetUserLogOnCode(owner, executionOptions), catalogReadLabel, nameof(ReadEnumDomains), COUNTER_READ_ENUM_DOMAINS));
        connection = pooledConnection;
      }

      // Rows come ordered by schema, table and ordinal position, so each table's enum columns are
      // recorded in column order; column 4, column_type, holds the full type definition from which
      // the allowed values are parsed.
      var resultSet = RetrieveSimpleResultSet(owner, executionOptions, sqlExecutionStep, connection,
        "select /* itgenmsr097 */ cln.table_schema\r\n"
        + ",      cln.table_name\r\n"
        + ",      cln.column_name\r\n"
        + ",      cln.data_type\r\n"
        + ",      cln.column_type\r\n"
        + "from   information_schema.columns cln\r\n"
        + "where  cln.data_type in ('enum', 'set')\r\n"
        + "and    cln.table_schema not in ('information_schema', 'performance_schema', 'mysql', 'sys')\r\n"
        + "order\r\n"
        + "by     cln.table_schema\r\n"
        + ",      cln.table_name\r\n"
        + ",      cln.ordinal_position\r\n",
        null, "information_schema.columns");

      var domains = new PredefinedDomains(owner, executionOptions, null as string);
      // Keyed by schema and table; each entry lists the enum columns and the domain name each
      // refers to. Set columns get a domain but no entry, since only the enum check below adds
      // one.
      var codeTablesByColumn = new Dictionary<(string schema, string table), List<(string sourceColumn, string domainName)>>();

      foreach (ISparseArray values in resultSet.Data)
      {
        var tableSchema = values[0] as string;
        var tableName = values[1] as string;
        var columnName = values[2] as string;
        var dataType = values[3] as string;

        // Rows with a null schema, table or column name are skipped entirely and get no domain.
        if (tableSchema != null && tableName != null && columnName != null)
        {
          // For schema shop, table orders and column status the domain is named
          // shop_orders_status.
          var domainName = $"{tableSchema}_{tableName}_{columnName}";

          var domainValues = new PredefinedDomainValues();

          // Each parsed value becomes both key and display value of the domain.
          foreach (string value in ParseEnumValues(values[4] as string))
          {
            // Skipping an empty value and any repeat keeps the first occurrence and avoids the
            // exception that Dictionary.Add throws on a duplicate key.
            if (value.Length > 0 && !((Dictionary<string, string>)domainValues).ContainsKey(value))
            {
              ((Dictionary<string, string>)domainValues).Add(value, value);
            }
          }

          domains.Add(owner, executionOptions, domainName, domainValues);

          // Compared case-insensitively, so ENUM and enum are both taken as enum columns.
          if (string.Equals(dataType, "enum", StringComparison.OrdinalIgnoreCase))
          {
            var key = (tableSchema, tableName);

            if (!codeTablesByColumn.TryGetValue(key, out var columns))
            {
              columns = new List<(string sourceColumn, string domainName)>();
              codeTablesByColumn.Add(key, columns);
            }

            columns.Add((columnName, domainName));
          }
        }
      }

      // Assigned only after the whole result set is processed, so a failure partway leaves no
      // half-filled map behind.
      enumColumnCodeTables = codeTablesByColumn;

      return domains;
    }
    catch (Exception exception) when (exception is not OperationCanceledException)
    {
      // A failure caused by cancellation is rethrown as cancellation here rather than logged; any
      // other failure is logged as a warning and the metadata scan goes on without enum domains.
      executionOptions.CancellationToken.ThrowIfCancellationRequested();

      DraritixTrace.WriteLine(owner, executionOptions,
        "The enum and set columns could not be read and get no code value tables: " + exception.Message,
        "itgenmsr098",
        LoggingLevel.Warning,
        null, null, null, null,
        LoggingTags.ExceptionHandlingTags);

      // With the map cleared, AddEnumForeignKeys returns its input unchanged, so no foreign key
      // points to a domain that was not registered.
      enumColumnCodeTables = null;

      return null;
    }
    finally
    {
      if (pooledConnection != null)
      {
        ReleasePooledConnection(owner, executionOptions, sqlExecutionStep, pooledConnection);
      }
    }
  }

  /// <summary>
  /// Adds foreign keys from the enum columns of a table to their code value tables.
  /// </summary>
  private IReadOnlyList<ForeignKeyDefinition>? AddEnumForeignKeys(
    IReadOnlyList<ForeignKeyDefinition>? foreignKeys, string? tableSchema, string? tableName)
  {
    // Read once into a local so the null check and the lookup use the same dictionary.
    var codeTablesByColumn = enumColumnCodeTables;

    if (codeTablesByColumn == null || tableSchema == null || tableName == null ||
        !codeTablesByColumn.TryGetValue((tableSchema, tableName), out var columns))
    {
      // Tables without enum columns, and every table after a failed enum scan, keep the foreign
      // key list exactly as given, null included.
      return foreignKeys;
    }

    // Works on a copy, so the list passed in is not modified.
    var result = foreignKeys == null
      ? new List<ForeignKeyDefinition>()
      : new List<ForeignKeyDefinition>(foreignKeys);

    foreach (var (sourceColumn, domainName) in columns)
    {
      // Column status of table orders in schema shop gives key orders_status_cv, referencing
      // column code of table shop_orders_status in the default catalog of the predefined domains.
      result.Add(new ForeignKeyDefinition(
        tableName + "_" + sourceColumn + "_cv",
        new[] { sourceColumn },
        PredefinedDomains.DefaultCatalogName,
        domainName,
        new[] { "code" },
        KeyGuarantee.Declared));
    }

    return result;
  }

  /// <summary>
  /// Generic Data Dictionary (applied to: table and view).
  /// </summary>
  protected override void RegisterDataContainerMetadata(
    GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, IConnection? connection,
    DataContainerMetadata dataContainerMetadata)
  {
    // Must precede the table loop below, which reads the code value tables this call stores; a
    // null result means no enum domains are available.
    enumDomains = ReadEnumDomains(owner, executionOptions, sqlExecutionStep, connection);
    
    base.RegisterDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection, dataContainerMetadata);

    // Remembered so the finally block releases only a connection borrowed here.
    bool openLazyConnection = connection == null;
    Connection? pooledConnection = null;

    if (openLazyConnection)
    {
      pooledConnection = AcquirePooledConnection(owner, executionOptions, sqlExecutionStep, new ConnectionContext(GetUserLogOnCode(owner, executionOptions), catalogReadLabel, nameof(RegisterDataContainerMetadata), COUNTER_REFRESH_ATTEMPT));
      connection = pooledConnection;
    }
    
    try
    {
      if (connection != null)
      {
        var exceptions = new List<Exception>();

        // Unique keys are read first because ReadForeignKeys takes the unique key lookup; when
        // catalogue keys are not read, both lookups stay null.
        var uniqueKeyLookup = CatalogKeysAreRead
          ? ReadUniqueKeys(owner, executionOptions, sqlExecutionStep, connection)
          : null;
        var foreignKeyLookup = CatalogKeysAreRead
          ? ReadForeignKeys(owner, executionOptions, sqlExecutionStep, connection, uniqueKeyLookup)
          : null;

        // A missing table list stops the whole method at once, unlike a failing row, which is only
        // collected.
        using (var tableInformation = GetDataDictionaryTablesTable(owner, executionOptions, sqlExecutionStep, connection))
        {
          if (tableInformation == null)
          {
            throw new DraritixSystemException(owner, executionOptions,
              "itgenmsr047",
              "The table list can not be retrieved from MySQL."
            );
          }

          // Each row has its own try block, so one bad row is recorded and the remaining rows
          // still register.
          foreach (DataRow row in tableInformation.Rows)
          {
            try
            {
              var tableCatalog = DataBasicUtility.ConvertToString(owner, executionOptions, row["table_catalog"]);
              var tableSchema = DataBasicUtility.ConvertToString(owner, executionOptions, row["table_schema"]);
              var tableName = DataBasicUtility.ConvertToString(owner, executionOptions, row["table_name"]);
              var queryableType = DataBasicUtility.ConvertToString(owner, executionOptions, row["table_type"]);

              // Lower-cased so the comparisons below ignore case; an empty type becomes null, and
              // the catalogue value BASE TABLE ends up as table.
              queryableType = !string.IsNullOrEmpty(queryableType) ? queryableType.ToLower() : null;

              if (queryableType == "base table")
              {
                queryableType = "table";
              }

              // Unescaped name joined by hyphens, e.g. def-shop-orders for catalog def, schema
              // shop and table orders.
              string fullTableNameOriginal = $"{tableCatalog}-{tableSchema}-{tableName}";

              // Schema and table are escaped separately and joined by a dot into the name used in
              // generated SQL.
              var fullTableNameEscapedSb = new StringBuilder(32);

              fullTableNameEscapedSb.Append(
                GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, tableSchema)
              );
              fullTableNameEscapedSb.Append(".");
              fullTableNameEscapedSb.Append(
                GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, tableName)
              );

              var fullTableNameEscaped = fullTableNameEscapedSb.ToString();

              // Optional catalogue columns are checked with Columns.Contains before use; an empty
              // comment becomes null.
              var containerDescription = tableInformation.Columns.Contains("table_comment")
                ? DataBasicUtility.ConvertToString(owner, executionOptions, row["table_comment"]).IfNullOrEmpty(null)
                : null;

              var revisionExpression = null as string;
              var revisionType = null as string;

              // The catalogue times are relabelled as UTC by ToUtcDateTime, not shifted.
              var createdAt = !tableInformation.Columns.Contains("create_time")
                ? null 
                : ToUtcDateTime(DataUtility.ConvertToDateTime(owner, executionOptions, row["create_time"]));
              var changedAt = !tableInformation.Columns.Contains("update_time")
                ? null 
                : ToUtcDateTime(DataUtility.ConvertToDateTime(owner, executionOptions, row["update_time"]));

              long? estimatedRowCount = null;

              // Avoid exact count(*) queries; it is too expensive.
              if (queryableType == "table" && tableInformation.Columns.Contains("table_rows"))
              {
                // A count of zero or less, or no value, leaves the estimate unknown rather than
                // claiming an empty table.
                var tableRows = DataUtility.ConvertToLong(owner, executionOptions, row["table_rows"]);
                estimatedRowCount = tableRows > 0 ? tableRows : null;
              }

              long? statisticsSizeInBytes = null;

              if (queryableType == "table" && tableInformation.Columns.Contains("data_length") &&
                  tableInformation.Columns.Contains("index_length"))
              {
                long? dataLength = DataUtility.ConvertToLong(owner, executionOptions, row["data_length"]);
                long? indexLength = DataUtility.ConvertToLong(owner, executionOptions, row["index_length"]);

                // Size is data plus index length, e.g. 16384 + 32768 = 49152 bytes; if either part
                // is missing, the size stays unknown.
                statisticsSizeInBytes = !dataLength.HasValue || !indexLength.HasValue 
                  ? null 
                  : dataLength + indexLength;
              }

              // Base tables are always reported as updatable, insertable, deletable and
              // manipulatable.
              var updatable = true;
              var insertable = true;
              var deletable = true;
              var manipulatable = true;

              var parallelQueryModeEscaped = null as string;

              var sqlPatternWrite = null as string;

              var isSqlPatternWrite = null as bool?;
              var supportsOptimizedInsert = true;

              // Unique keys are looked up only for base tables; other types get none.
              var uniqueKeys = queryableType == "table"
                ? CatalogUniqueKeyUtility.GetUniqueKeysOfObject(uniqueKeyLookup, tableSchema, tableName)
                : null;
              var primaryKeyUniqueKey = uniqueKeys?.FirstOrDefault(w => w.IsPrimaryKey);
              string? singlePrimaryKeyField;
              KeyGuarantee primaryKeyGuarantee;

              // Only a primary key of exactly one column fills singlePrimaryKeyField and its
              // guarantee; a composite key is exposed through CompositePrimaryKeyFields, and with
              // no primary key the guarantee falls back to Declared.
              if (primaryKeyUniqueKey is { ColumnNames.Count: 1 })
              {
                singlePrimaryKeyField = primaryKeyUniqueKey.ColumnNames[0];
                primaryKeyGuarantee = primaryKeyUniqueKey.Guarantee;
              }
              else
              {
                singlePrimaryKeyField = null;
                primaryKeyGuarantee = KeyGuarantee.Declared;
              }
              ObjectDefinition od = new(
                owner, executionOptions,
                tableCatalog, tableSchema, tableName,
                queryableType!, null, fullTableNameEscaped,
                singlePrimaryKeyField, containerDescription,
                revisionExpression, revisionType, createdAt, changedAt, estimatedRowCount,
                statisticsSizeInBytes,
                updatable, insertable, deletable, manipulatable,
                parallelQueryModeEscaped, sqlPatternWrite, isSqlPatternWrite, supportsOptimizedInsert,
                fullTableNameOriginal,
                GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, null)
              {
                CompositePrimaryKeyFields = CatalogUniqueKeyUtility.GetCompositePrimaryKeyFields(uniqueKeys),
                PrimaryKeyGuarantee = primaryKeyGuarantee,
                UniqueKeys = uniqueKeys,
                ForeignKeys = queryableType == "table"
                  ? AddEnumForeignKeys(
                    CatalogForeignKeyUtility.GetForeignKeysOfObject(foreignKeyLookup, tableSchema, tableName),
                    tableSchema, tableName)
                  : null
              };

              // Registered under the fully qualified name computed by the definition itself.
              dataContainerMetadata.Add(
                owner, executionOptions, sqlExecutionStep,
                od.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), od
              );
            }
            catch (Exception exception)
            {
              // The catalogue column labels are attached to the exception data to show which
              // columns the row offered; the exception is kept for the combined report instead of
              // being thrown here.
              exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-mysql-tables-columns", SqlUtility.GetDataTableColumnLabels(tableInformation), false);

              exceptions.Add(exception);
            }
          }
        }

        // views
        using (
          var viewInformation = GetDataDictionaryViewsTable(owner, executionOptions, sqlExecutionStep, connection))
        {
          // A missing view list stops the method, like a missing table list.
          if (viewInformation == null)
          {
            throw new DraritixSystemException(owner, executionOptions,
              "itgenmsr048",
              "The view list can not be retrieved from MySQL."
            );
          }

          foreach (DataRow row in viewInformation.Rows)
          {
            try
            {
              var tableCatalog = DataBasicUtility.ConvertToString(owner, executionOptions, row["table_catalog"]);
              var tableSchema = DataBasicUtility.ConvertToString(owner, executionOptions, row["table_schema"]);
              var tableName = DataBasicUtility.ConvertToString(owner, executionOptions, row["table_name"]);

              // Views take no type from the row; the type is fixed and no keys, statistics or
              // timestamps are read.
              var queryableType = "view";

              string fullTableNameOriginal = $"{tableCatalog}-{tableSchema}-{tableName}";

              var fullTableNameEscapedSb = new StringBuilder(32);

              fullTableNameEscapedSb.Append(
                GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, tableSchema)
              );
              fullTableNameEscapedSb.Append(".");
              fullTableNameEscapedSb.Append(
                GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, tableName)
              );

              var fullTableNameEscaped = fullTableNameEscapedSb.ToString();
              const string? containerDescription = null;

              const string? primaryKeyEscaped = null;

              const string? revisionExpression = null;
              const string? revisionType = null;

              DateTime? createdAt = null;
              DateTime? changedAt = null;

              long? estimatedRowCount = null;

              long? estimatedSize = null;

              const bool directPerformanceInformationRead = true;

              // A view counts as updatable unless is_updatable reads NO, ignoring case; without
              // that column it counts as updatable. Insertable and deletable copy this value.
              var updatable = !viewInformation.Columns.Contains("is_updatable")
                              || !string.Equals(
                                DataBasicUtility.ConvertToString(owner, executionOptions, row["is_updatable"]), "NO",
                                StringComparison.OrdinalIgnoreCase);

              var insertable = updatable;
              var deletable = updatable;

              const string? parallelQueryModeEscaped = null;

              const string? sqlPatternWrite = null;

              bool? isSqlPatternWrite = null;
              const bool supportsOptimizedInsert = true;

              ObjectDefinition od = new(owner, executionOptions,
                tableCatalog, tableSchema, tableName,
                queryableType, null, fullTableNameEscaped,
                primaryKeyEscaped, containerDescription,
                revisionExpression, revisionType, createdAt, changedAt, estimatedRowCount,
                estimatedSize,
                directPerformanceInformationRead, updatable, insertable, deletable,
                parallelQueryModeEscaped, sqlPatternWrite, isSqlPatternWrite, supportsOptimizedInsert,
                fullTableNameOriginal,
                GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, null);

              dataContainerMetadata.Add(owner, executionOptions, sqlExecutionStep,
                od.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), od);
            }
            catch (Exception exception)
            {
              exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-mysql-views-columns", SqlUtility.GetDataTableColumnLabels(viewInformation), false);
              exceptions.Add(exception);
            }
          }
        }

        // Objects added before a failure stay registered; all collected row failures are then
        // raised together, simplified into one inner exception.
        if (exceptions.Count != 0)
        {
          throw new DraritixSystemException(owner, executionOptions,
            "itgenmsr001",
            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_gpr_could_not_load_metadata_dot"),
            null, null, null,
            ErrorConstants.SimplifyAggregateExceptions(owner, executionOptions, exceptions)
          );
        }
      }
    }
    finally
    {
      // The connection is released only when this method opened it, even if a loop threw.
      if (openLazyConnection && pooledConnection != null)
      {
        ReleasePooledConnection(owner, executionOptions, sqlExecutionStep, pooledConnection);
      }
    }
  }

  /// <summary>
  /// Converts a catalogue timestamp to UTC.
  /// </summary>
  /// <param name="value">The value read from the catalogue.</param>
  /// <returns>The value in UTC, or <c>null</c> when no value is available.</returns>
  private static DateTime? ToUtcDateTime(DateTime? value)
  {
    // SpecifyKind keeps the clock value: 10:00 read from the catalogue stays 10:00, now marked as
    // UTC.
    return value.HasValue
      ? DateTime.SpecifyKind(value.Value, DateTimeKind.Utc)
      : null;
  }

  /// <summary>
  /// Returns the mapping (name of the .NET data type, MySQL type name and the column size)
  /// for MySQL base types not covered by the common conversion: <c>json</c>, <c>vector</c>,
  /// <c>uuid</c>, <c>inet4</c>, <c>inet6</c>, multi-bit <c>bit</c> values and the spatial types.
  /// </summary>
  /// <param name="dataType">The <c>information_schema.columns.data_type</c> value.</param>
  /// <param name="columnType">The MySQL type definition, if known, e.g. <c>vector(768)</c>.</param>
  protected internal static (string? dotNetDataType, string? odbcDataType, int? columnSize) GetSpecialColumnMapping(
    string? dataType,
    string? columnType)
  {
    // Matching is exact and case-sensitive, so the type names must arrive in lower case. A bit
    // column maps to uint64 only when its definition is known and not bit or bit(1). Unmatched
    // names fall through to the spatial check, and anything else yields three nulls so the common
    // conversion applies.
    switch (dataType)
    {
      // native JSON (MySQL 8.0+)
      case "json":
        return ("string", "longtext", null);
      // native VECTOR (MySQL 9.0+) values are sent as binary
      case "vector":
        return ("byte[]", "longblob", null);
      // UUID
      case "uuid":
        // 36 characters fit the text form of a UUID: 32 hex digits plus 4 hyphens.
        return ("string", "char", 36);
      // IPv4/IPv6
      case "inet4":
        // 15 characters fit the longest dotted IPv4 text, 255.255.255.255.
        return ("string", "varchar", 15);
      case "inet6":
        // 45 characters fit the longest IPv6 text form, including one with an embedded IPv4
        // address.
        return ("string", "varchar", 45);
      // bit values of more than one bit
      case "bit"
        when !string.IsNullOrEmpty(columnType) && columnType != "bit" && columnType != "bit(1)":
        return ("uint64", "bit", null);
    }

    // spatial types are exposed as binary
    return dataType != null && SpatialTypeNames.Contains(dataType)
      ? ("byte[]", "longblob", null)
      : (null, null, null);
  }
}
