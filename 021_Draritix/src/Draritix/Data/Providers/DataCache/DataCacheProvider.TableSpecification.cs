/*
 * Adds audit columns to table metadata, checks a statistics count and builds table specifications
 * for the data cache provider. VerifyDownloadGroupStatisticsCount removes duplicate statistics
 * entries by a composite text key and compares the number left with an expected count.
 * AddAuditColumns chooses provider-specific SQL fragments for the current UTC time, the user and
 * the client host, then passes them to EnsureColumnExists for twelve columns.
 * AddAuditColumnDefinitions describes the same twelve columns as DatabaseColumn objects with no
 * SQL fragments, numbered through the caller's position counter. CreateTableSpecification fixes
 * the primary key type and asks the backing provider only for a missing key name.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;

namespace Draritix.Data.Providers.DataCache;

public partial class DataCacheProvider : GenericServiceDataProvider
{

  /// <summary>
  /// Throws unless the number of distinct six-field keys equals expectedCount. Entries that repeat
  /// all six fields count once. An empty list gives 0.
  /// </summary>
  private void VerifyDownloadGroupStatisticsCount(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, List<DownloadGroupStatistics> statisticsList, int expectedCount)
  {
    // The set stores each key once, so its size is the number of distinct entries. The default
    // string comparer is ordinal and case-sensitive, so keys that differ only in letter case count
    // as two.
    HashSet<string> uniqueKeys = new HashSet<string>();

    // Enumerating a null list throws before any comparison is made. A null element throws at its
    // first field access in the key below.
    foreach (var statistics in statisticsList)
    {
      // The key joins six fields, each behind its own marker character, so that values landing
      // next to each other do not merge. Example: provider "P", container "C", partition 1, action
      // "A", object "O" and a null sub-entity give "!P/@C/#1/$A/%O/^". A null field becomes an
      // empty segment, so a null and an empty string produce the same key.
      string key =
        $"!{statistics.ProviderName}" +
        $"/@{statistics.DataContainerID}" +
        $"/#{statistics.ApplicationPartition}" +
        $"/${statistics.Action}" +
        $"/%{statistics.ObjectEntity}" +
        $"/^{statistics.SubObjectEntity}";

      // Add returns false for a key that is already present, and that result is ignored, so
      // duplicates are dropped silently. Example: three entries where two share all six fields
      // leave two keys.
      uniqueKeys.Add(key);
    }

    // The count is taken only after the whole list has been read, so it reflects every entry.
    int actualCount = uniqueKeys.Count;

    // The check is exact in both directions. With expected 5, four distinct keys throw and six
    // distinct keys throw as well. Only 5 passes.
    if (actualCount != expectedCount)
    {
      // Both counts go into the message with N0 formatting, so 12345 reads as 12,345 under an
      // English culture.
      throw
        new DraritixSystemException(
          globalState,
          executionOptions,
          "itgendch402",
          $"Obfuscation error. Expected download group statistics count: {expectedCount:N0}, actual: {actualCount:N0}.");
    }
  }


  /// <summary>
  /// Adds the twelve standard audit and origin columns under the caller's context. Every timestamp
  /// expression here is UTC. It supports the same providers as AddReplicationAuditColumns, and the
  /// two switches must stay in step.
  /// </summary>
  private void AddAuditColumns(
    GlobalState globalState,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    AnsiSqlProviderBase provider,
    TableSpecification tableSpecification,
    string context)
  {
    // Fails early, because the switch below reads provider.Name.
    if (provider is null)
    {
      // Throwing here returns before any column is touched, so a null provider leaves the table
      // specification unchanged.
      throw
        new DraritixSystemException(
          globalState,
          executionOptions,
          "itgendch459",
          "Missing provider.");
    }

    // These hold SQL text, not values, and the text is passed as is to EnsureColumnExists. Each
    // switch case either assigns all three or throws, so all three are definitely assigned before
    // the calls below read them.
    string utcNowSql, clientHostSql, userSql;

    // Unknown provider names throw with the same message code as the replication variant.
    switch (provider.Name)
    {
      // Names are matched exactly and case-sensitively, so "postgresql" falls through to the
      // default case.
      case "PostgreSql":
        // PostgreSQL's now() returns a timestamp with time zone, and 'at time zone 'utc'' converts
        // it to the UTC wall-clock time without a zone.
        utcNowSql = "( now() at time zone 'utc' )";
        // inet_client_addr() returns the client's IP address, or null when the connection uses a
        // Unix-domain socket.
        clientHostSql = "inet_client_addr()";
        userSql = "current_user";

        break;
      case "SqlServer":
        // getutcdate() returns the server's current time in UTC. host_name() returns the
        // workstation name that the client supplied. suser_sname() returns the login name.
        utcNowSql = "getutcdate()";
        clientHostSql = "host_name()";
        userSql = "suser_sname()";

        break;
      // Both Oracle provider names share one set of expressions.
      case "Oracle":
      case "OracleManaged":
        // sys_extract_utc converts systimestamp, which carries the session's time zone, into a UTC
        // timestamp.
        utcNowSql = "sys_extract_utc(systimestamp)";
        clientHostSql = "sys_context('userenv','host')";
        // The userenv os_user value is the operating-system account of the client, not the
        // database user.
        userSql = "sys_context('userenv','os_user')";

        break;
      // MySql is accepted but gets null for all three fragments. Its date, user and host columns
      // therefore receive null in both expression slots instead of a function call.
      case "MySql":
        utcNowSql = null;
        clientHostSql = null;
        userSql = null;

        break;
      default:
        throw
          new DraritixSystemException(
            globalState,
            executionOptions,
            "itgendch329",
            "The backing database provider '" + provider.Name + "' is not supported.");
    }

    // Date, user and host columns pass the same provider fragment in both slots after the boolean
    // argument. Session and transaction columns pass null and then '-'. The two origin columns
    // pass null in both slots, with true in the boolean.
    EnsureColumnExists(globalState, executionOptions, sqlExecutionStep, provider, tableSpecification, GetDateCreatedColumnName(globalState, executionOptions), "datetime", null, null, null, false, utcNowSql, utcNowSql, context, null, "Date at which the record was created (UTC).", null);
    // User and host columns are 60 long and the session, transaction and origin columns 240. These
    // match the lengths in AddAuditColumnDefinitions.
    EnsureColumnExists(globalState, executionOptions, sqlExecutionStep, provider, tableSpecification, GetCreatedByColumnName(globalState, executionOptions), "string", 60, null, null, false, userSql, userSql, context, null, "Log on code of the user that created the record.", null);
    // The value stored here is whatever the provider's host fragment returns: an IP address on
    // PostgreSQL and a host name on SQL Server and Oracle.
    EnsureColumnExists(globalState, executionOptions, sqlExecutionStep, provider, tableSpecification, GetCreatedAtColumnName(globalState, executionOptions), "string", 60, null, null, false, clientHostSql, clientHostSql, context, null, "Name of the program that created the record.", null);
    // As in the replication columns, session and transaction references default to the SQL string
    // literal '-'.
    EnsureColumnExists(globalState, executionOptions, sqlExecutionStep, provider, tableSpecification, GetSessionCreatedColumnName(globalState, executionOptions), "string", 240, null, null, false, null, "'-'", context, null, "Reference to the session that created the record.", null);
    // The calls run in order, one column at a time. An exception from any call stops the rest, so
    // a failure can leave only some of the twelve columns ensured.
    EnsureColumnExists(globalState, executionOptions, sqlExecutionStep, provider, tableSpecification, GetTransactionCreatedColumnName(globalState, executionOptions), "string", 240, null, null, false, null, "'-'", context, null, "Unique reference to the transaction that created the record.", null);
    // The five modified columns repeat the five created columns in the same order, with the same
    // types, lengths and fragments.
    EnsureColumnExists(globalState, executionOptions, sqlExecutionStep, provider, tableSpecification, GetDateModifiedColumnName(globalState, executionOptions), "datetime", null, null, null, false, utcNowSql, utcNowSql, context, null, "Date at which the record was last modified (UTC).", null);
    EnsureColumnExists(globalState, executionOptions, sqlExecutionStep, provider, tableSpecification, GetModifiedByColumnName(globalState, executionOptions), "string", 60, null, null, false, userSql, userSql, context, null, "Log on code of the user that last modified the record.", null);
    EnsureColumnExists(globalState, executionOptions, sqlExecutionStep, provider, tableSpecification, GetModifiedAtColumnName(globalState, executionOptions), "string", 60, null, null, false, clientHostSql, clientHostSql, context, null, "Name of the program that last modified the record.", null);
    EnsureColumnExists(globalState, executionOptions, sqlExecutionStep, provider, tableSpecification, GetSessionModifiedColumnName(globalState, executionOptions), "string", 240, null, null, false, null, "'-'", context, null, "Reference to the session that last modified the record.", null);
    EnsureColumnExists(globalState, executionOptions, sqlExecutionStep, provider, tableSpecification, GetTransactionModifiedColumnName(globalState, executionOptions), "string", 240, null, null, false, null, "'-'", context, null, "Unique reference to the transaction that last modified the record.", null);
    // Only the two origin columns have no fragment in either slot and pass true in the boolean.
    EnsureColumnExists(globalState, executionOptions, sqlExecutionStep, provider, tableSpecification, GetOrigSystemGroupColumnName(globalState, executionOptions), "string", 240, null, null, true, null, null, context, null, "Non-unique reference to an original system from which this record was copied.", null);
    EnsureColumnExists(globalState, executionOptions, sqlExecutionStep, provider, tableSpecification, GetOrigSystemReferenceColumnName(globalState, executionOptions), "string", 240, null, null, true, null, null, context, null, "Unique reference to an original system from which this record was copied.", null);
  }

  /// <summary>
  /// Appends twelve audit column definitions whose names are the prefix followed by each audit
  /// column name. They follow the same order and string lengths (60 and 240) as AddAuditColumns, so
  /// a change there should be mirrored here. Each column takes the current position and advances it
  /// through the ref parameter, so the caller continues numbering after them. Example: position 5
  /// on entry yields columns 5 to 16 and leaves position at 17. A null prefix concatenates as
  /// empty, leaving the names unprefixed.
  /// </summary>
  private void AddAuditColumnDefinitions(
    GlobalState globalState,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    DatabaseColumnDefinitionCollection columns,
    string prefix,
    ref int position)
  {
    // position++ passes the current value and then increments it. The first column gets the
    // position value on entry, and each following column gets one more.
    columns.Add(
      globalState,
      executionOptions,
      new DatabaseColumn(
        globalState,
        executionOptions,
        position++,
        prefix + GetDateCreatedColumnName(globalState, executionOptions),
        "datetime",
        "datetime",
        null,
        false,
        "The system time in UTC at which the record was created. This value will never change after creation of the record.",
        null,
        null,
        null,
        null,
        "{res:fenladex_created_at}",
        null,
        null,
        null,
        null,
        null,
        false,
        false,
        false,
        false,
        null,
        null,
        null,
        null,
        false,
        false,
        false,
        false,
        false,
        false,
        0,
        TextPadding.None,
        null,
        null,
        null
        ));

    // "string" maps to varchar2 of length 60 here, the same length AddAuditColumns gives this
    // column.
    columns.Add(
      globalState,
      executionOptions,
      new DatabaseColumn(
        globalState,
        executionOptions,
        position++,
        prefix + GetCreatedByColumnName(globalState, executionOptions),
        "string",
        "varchar2",
        60,
        false,
        "Who created the record.",
        null,
        null,
        null,
        null,
        "{res:fenladex_created_by}",
        null,
        null,
        null,
        null,
        null,
        false,
        false,
        false,
        false,
        null,
        null,
        null,
        null,
        false,
        false,
        false,
        false,
        false,
        false,
        0,
        TextPadding.None,
        null,
        null,
        null
        ));

    // This column is also varchar2 of length 60.
    columns.Add(
      globalState,
      executionOptions,
      new DatabaseColumn(
        globalState,
        executionOptions,
        position++,
        prefix + GetCreatedAtColumnName(globalState, executionOptions),
        "string",
        "varchar2",
        60,
        false,
        "The code of the function in the modules table from within which the user created the record. This value will never change after creation of the record.",
        null,
        null,
        null,
        null,
        "{res:fenladex_created_in}",
        null,
        null,
        null,
        null,
        null,
        false,
        false,
        false,
        false,
        null,
        null,
        null,
        null,
        false,
        false,
        false,
        false,
        false,
        false,
        0,
        TextPadding.None,
        null,
        null,
        null
        ));

    // The session and transaction columns switch to length 240.
    columns.Add(
      globalState,
      executionOptions,
      new DatabaseColumn(
        globalState,
        executionOptions,
        position++,
        prefix + GetSessionCreatedColumnName(globalState, executionOptions),
        "string",
        "varchar2",
        240,
        false,
        "The ID of the session which created the record. This value will not change after insert.",
        null,
        null,
        null,
        null,
        "{res:fenladex_session_created}",
        null,
        null,
        null,
        null,
        null,
        false,
        false,
        false,
        false,
        null,
        null,
        null,
        null,
        false,
        false,
        false,
        false,
        false,
        false,
        0,
        TextPadding.None,
        null,
        null,
        null
        ));

    // This definition matches the session column above in type, length and flags. Only the name,
    // description and resource key differ.
    columns.Add(
      globalState,
      executionOptions,
      new DatabaseColumn(
        globalState,
        executionOptions,
        position++,
        prefix + GetTransactionCreatedColumnName(globalState, executionOptions),
        "string",
        "varchar2",
        240,
        false,
        "The ID of the transaction which created the record.",
        null,
        null,
        null,
        null,
        "{res:fenladex_transaction_created}",
        null,
        null,
        null,
        null,
        null,
        false,
        false,
        false,
        false,
        null,
        null,
        null,
        null,
        false,
        false,
        false,
        false,
        false,
        false,
        0,
        TextPadding.None,
        null,
        null,
        null
        ));

    // The modified date mirrors the created date in every argument except the name, description
    // and resource key.
    columns.Add(
      globalState,
      executionOptions,
      new DatabaseColumn(
        globalState,
        executionOptions,
        position++,
        prefix + GetDateModifiedColumnName(globalState, executionOptions),
        "datetime",
        "datetime",
        null,
        false,
        "The system time in UTC at which the record was last updated. This value will change for every mutation of the record.",
        null,
        null,
        null,
        null,
        "{res:fenladex_updated_at}",
        null,
        null,
        null,
        null,
        null,
        false,
        false,
        false,
        false,
        null,
        null,
        null,
        null,
        false,
        false,
        false,
        false,
        false,
        false,
        0,
        TextPadding.None,
        null,
        null,
        null
        ));

    // The modified-by column mirrors the created-by column, with length 60.
    columns.Add(
      globalState,
      executionOptions,
      new DatabaseColumn(
        globalState,
        executionOptions,
        position++,
        prefix + GetModifiedByColumnName(globalState, executionOptions),
        "string",
        "varchar2",
        60,
        false,
        "The name of the user in the users table whom last updated the record. This value will change for every update of the record.",
        null,
        null,
        null,
        null,
        "{res:fenladex_updated_by}",
        null,
        null,
        null,
        null,
        null,
        false,
        false,
        false,
        false,
        null,
        null,
        null,
        null,
        false,
        false,
        false,
        false,
        false,
        false,
        0,
        TextPadding.None,
        null,
        null,
        null
        ));

    // The modified-at column mirrors the created-at column, also with length 60.
    columns.Add(
      globalState,
      executionOptions,
      new DatabaseColumn(
        globalState,
        executionOptions,
        position++,
        prefix + GetModifiedAtColumnName(globalState, executionOptions),
        "string",
        "varchar2",
        60,
        false,
        "The code of the function in the modules table from within which the user last updated the record. This value will change for every mutation of the record.",
        null,
        null,
        null,
        null,
        "{res:fenladex_updated_in}",
        null,
        null,
        null,
        null,
        null,
        false,
        false,
        false,
        false,
        null,
        null,
        null,
        null,
        false,
        false,
        false,
        false,
        false,
        false,
        0,
        TextPadding.None,
        null,
        null,
        null
        ));

    // The length 240 here matches the session column of the created group.
    columns.Add(
      globalState,
      executionOptions,
      new DatabaseColumn(
        globalState,
        executionOptions,
        position++,
        prefix + GetSessionModifiedColumnName(globalState, executionOptions),
        "string",
        "varchar2",
        240,
        false,
        "The ID of the session which last updated the record.",
        null,
        null,
        null,
        null,
        "{res:fenladex_session_updated}",
        null,
        null,
        null,
        null,
        null,
        false,
        false,
        false,
        false,
        null,
        null,
        null,
        null,
        false,
        false,
        false,
        false,
        false,
        false,
        0,
        TextPadding.None,
        null,
        null,
        null
        ));

    // This is the last of the ten columns that pass false in the flag slot that the origin columns
    // set to true.
    columns.Add(
      globalState,
      executionOptions,
      new DatabaseColumn(
        globalState,
        executionOptions,
        position++,
        prefix + GetTransactionModifiedColumnName(globalState, executionOptions),
        "string",
        "varchar2",
        240,
        false,
        "The ID of the transaction which last updated the record.",
        null,
        null,
        null,
        null,
        "{res:fenladex_transaction_updated}",
        null,
        null,
        null,
        null,
        null,
        false,
        false,
        false,
        false,
        null,
        null,
        null,
        null,
        false,
        false,
        false,
        false,
        false,
        false,
        0,
        TextPadding.None,
        null,
        null,
        null
        ));

    // The two origin-reference definitions are the only ones that pass true in this flag slot.
    columns.Add(
      globalState,
      executionOptions,
      new DatabaseColumn(
        globalState,
        executionOptions,
        position++,
        prefix + GetOrigSystemGroupColumnName(globalState, executionOptions),
        "string",
        "varchar2",
        240,
        false,
        "Reference for identifying the group of records on the system from which it originated. It is commonly used to group records for later validation in an application control.",
        null,
        null,
        null,
        null,
        "{res:fenladex_orig_system_group}",
        null,
        null,
        null,
        null,
        null,
        true,
        false,
        false,
        false,
        null,
        null,
        null,
        null,
        false,
        false,
        false,
        false,
        false,
        false,
        0,
        TextPadding.None,
        null,
        null,
        null
        ));

    // After this increment the caller's variable points to the slot after this origin-reference
    // column, ready for further columns.
    columns.Add(
      globalState,
      executionOptions,
      new DatabaseColumn(
        globalState,
        executionOptions,
        position++,
        prefix + GetOrigSystemReferenceColumnName(globalState, executionOptions),
        "string",
        "varchar2",
        240,
        false,
        "Reference for identifying the record on the system from which it originated.",
        null,
        null,
        null,
        null,
        "{res:fenladex_orig_system_reference}",
        null,
        null,
        null,
        null,
        null,
        true,
        false,
        false,
        false,
        null,
        null,
        null,
        null,
        false,
        false,
        false,
        false,
        false,
        false,
        0,
        TextPadding.None,
        null,
        null,
        null
        ));
  }

  /// <summary>
  /// Builds a table specification whose primary key is always decimal(15,0), which holds whole
  /// numbers up to 999,999,999,999,999. The backing provider is always resolved, even when a key
  /// name is given.
  /// </summary>
  private TableSpecification CreateTableSpecification(
    GlobalState globalState,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    string schemaName,
    string tableName,
    string primaryKeyFieldName = null,
    string context = null)
  {
    // The resolved provider is used only to read PrimaryKeyFieldName below. It is not passed into
    // the specification.
    AnsiSqlProviderBase backingProvider = LookupBackingDatabaseProvider(globalState, executionOptions, sqlExecutionStep);

    // The key type is the fixed text "decimal" for every backing provider, and precision and scale
    // are constants.
    string primaryKeyColumnType = "decimal";
    // A precision of 15 with scale 0 allows fifteen digits and no fractional part. Example:
    // 1,000,000,000,000,000 has sixteen digits and does not fit.
    short? primaryKeyColumnPrecision = 15;
    short? primaryKeyColumnScale = 0;

    // Only null or empty names fall back to the provider's key name. A whitespace-only name is
    // kept as given.
    if (string.IsNullOrEmpty(primaryKeyFieldName))
    {
      // The provider's own PrimaryKeyFieldName is used as is. If it is also null or empty, that
      // value reaches the specification unchanged, because no further check follows.
      primaryKeyFieldName = backingProvider.PrimaryKeyFieldName;
    }

    // The table provider name comes from GetTableProviderName, not from the backing provider
    // resolved above.
    return
      new TableSpecification(
        Name,
        schemaName,
        tableName,
        null,
        null,
        primaryKeyFieldName,
        primaryKeyColumnType,
        primaryKeyColumnPrecision,
        primaryKeyColumnScale,
        context
        );
  }
}
