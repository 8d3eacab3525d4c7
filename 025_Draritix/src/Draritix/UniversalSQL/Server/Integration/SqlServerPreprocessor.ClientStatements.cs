/*
 * Answers fixed SQL texts from known client tools with emulated token streams instead of running
 * them. Each RunAsSqlStatement* method compares the statement with exact texts, or with prefixes
 * whose values it pulls out by regex. On a match it calls the matching handler, logs the action
 * under a fixed code and returns that handler's token stream. A null result means "not handled",
 * so the caller can try the next method or run the statement normally. Only the Sumatra method
 * rewrites the caller's statement through its ref parameter, and RunAsRpcBatch chains three RPC
 * batch handlers the same way.
 */
using System.Collections.Generic;
using Draritix.Basics;
using Microsoft.Data.Tools.TdsLib.Payloads;
using RpcRequest = Microsoft.Data.Tools.TdsLib.Payloads.RpcRequest;
using Microsoft.Data.Tools.TdsLib.Tokens;
using System;
using System.Text.RegularExpressions;

namespace Draritix.UniversalSQL.Server.Integration;

/// <summary>
/// SQL server request preprocessor.
/// </summary>
static partial class SqlServerPreprocessor
{
  
  /// <summary>
  /// Handles "use [database]" statements by switching the session database instead of running them.
  /// Returns null for anything else, including a "use" whose database name is not in square
  /// brackets.
  /// </summary>
  private static IAsyncEnumerable<Token> RunAsSqlStatementGeneral(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    ITdsServerHelper serverHelper,
    TdsServerContext tdsServerContext,
    ref string sqlStatement)
  {
    // Null is the "not handled" signal that callers test, so it must stay null on every path that
    // does not match.
    IAsyncEnumerable<Token> result = null;

    // A quick case-insensitive prefix test, so the regex below only runs for candidate statements.
    if (sqlStatement.StartsWith("use ", StringComparison.OrdinalIgnoreCase))
    {
      // Each bracketed class admits either letter case, so "USE [x]" and "use [x]" both match. The
      // lazy group stops at the first closing bracket: "use [Sales]" captures "Sales".
      var r = new Regex("[U|u][S|s][E|e] \\[(.*?)\\]");

      var m = r.Match(sqlStatement);
      if (m.Success)
      {
        // Group 1 holds the text between the brackets, and a successful match always has exactly
        // one capture for it.
        var changedDatabase = m.Groups[1].Captures[0].Value;

        // Strips any leftover bracket characters at the ends of the captured name before it is
        // passed on as a plain database name.
        changedDatabase = changedDatabase.Trim('[', ']');

        // ChangeDatabase builds the token stream for the switch; that stream is what is returned,
        // not the raw statement.
        result = ChangeDatabase(
          owner,
          executionOptions,
          sqlExecutionStep,
          serverHelper,
          tdsServerContext,
          changedDatabase);

        // Every handled statement is logged with the original SQL text, a fixed action code and
        // the produced result, so each branch can be traced in the log.
        LogPreProcessorAction(
          owner,
          executionOptions,
          sqlExecutionStep,
          serverHelper,
          tdsServerContext,
          "itgenssr150",
          sqlStatement,
          result);
      }
    }

    // Still null when the prefix matched but the bracketed name did not, letting the next handler
    // see the statement.
    return result;
  }

  /// <summary>
  /// Recognises the setup queries that an SSMS-style client sends, each tagged with an inline
  /// comment marker, and returns an emulated answer. Any other text yields null.
  /// </summary>
  private static IAsyncEnumerable<Token> RunAsSqlStatementDraritixProducer(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    ITdsServerHelper serverHelper,
    TdsServerContext tdsServerContext,
    ref string sqlStatement)
  {
    IAsyncEnumerable<Token> result = null;

    // A C# string switch compares ordinally and is case-sensitive, so every character, including
    // whitespace, line endings and the marker comment, must match exactly.
    switch (sqlStatement)
    {
      // Each case pairs one exact query with its own RunSsmsInitialQuery handler and its own log
      // code; adding a query means adding both.
      case "select /* itgenspr064 */ serverproperty('EngineEdition')":
        result = RunSsmsInitialQuery4(
          owner,
          executionOptions,
          sqlExecutionStep,
          serverHelper,
          tdsServerContext);

        LogPreProcessorAction(
          owner,
          executionOptions,
          sqlExecutionStep,
          serverHelper,
          tdsServerContext,
          "itgenssr119",
          sqlStatement,
          result);

        break;

      case "select /* itgenspr069 */ coalesce(@@servername, serverproperty('servername'))":
        result = RunSsmsInitialQuery12(
          owner,
          executionOptions,
          sqlExecutionStep,
          serverHelper,
          tdsServerContext);

        LogPreProcessorAction(
          owner,
          executionOptions,
          sqlExecutionStep,
          serverHelper,
          tdsServerContext,
          "itgenssr120",
          sqlStatement,
          result);

        break;

      case "select /* itgenspr070 */ @@version":
        result = RunSsmsInitialQuery40(
          owner,
          executionOptions,
          sqlExecutionStep,
          serverHelper,
          tdsServerContext);

        LogPreProcessorAction(
          owner,
          executionOptions,
          sqlExecutionStep,
          serverHelper,
          tdsServerContext,
          "itgenssr121",
          sqlStatement,
          result);

        break;

      case "select /* itgenspr071 */ cast(serverproperty('ProductVersion') as varchar)":
        result = RunSsmsInitialQuery41(
          owner,
          executionOptions,
          sqlExecutionStep,
          serverHelper,
          tdsServerContext);

        LogPreProcessorAction(
          owner,
          executionOptions,
          sqlExecutionStep,
          serverHelper,
          tdsServerContext,
          "itgenssr122",
          sqlStatement,
          result);

        break;

      case "select /* itgenspr067 */ @@langid":
        result = RunSsmsInitialQuery42(
          owner,
          executionOptions,
          sqlExecutionStep,
          serverHelper,
          tdsServerContext);

        LogPreProcessorAction(
          owner,
          executionOptions,
          sqlExecutionStep,
          serverHelper,
          tdsServerContext,
          "itgenssr123",
          sqlStatement,
          result);
        
        break;

      // This text uses CRLF line endings and has a trailing CRLF. The same query sent with LF-only
      // breaks, or without the final break, misses this case and falls to default, which returns
      // null for it.
      case "select /* itgenspr065 */ serverproperty('ServerName')\r\n,      @@spid\r\n,      cast(serverproperty('Edition') as varchar) + ' ' + cast(serverproperty('ProductVersion') as varchar)\r\n,      cast(serverproperty('ProductVersion') as varchar)\r\n,      suser_name()\r\n,      dbe.compatibility_level\r\n,      dbe.collation_name\r\n,      serverproperty('Collation')\r\n,      dbe.name\r\nfrom   sys.databases dbe\r\nwhere  dbe.name = db_name()\r\n":
        result = RunSsmsInitialQuery43(
          owner,
          executionOptions,
          sqlExecutionStep,
          serverHelper,
          tdsServerContext);

        LogPreProcessorAction(
          owner,
          executionOptions,
          sqlExecutionStep,
          serverHelper,
          tdsServerContext,
          "itgenssr124",
          sqlStatement,
          result);
       
        break;

      case "select /* itgenspr085 */ dbe.name\r\n,      dbe.collation_name\r\nfrom   sys.databases dbe\r\n":
        result = RunSsmsInitialQuery44(
          owner,
          executionOptions,
          sqlExecutionStep,
          serverHelper,
          tdsServerContext);

        LogPreProcessorAction(
          owner,
          executionOptions,
          sqlExecutionStep,
          serverHelper,
          tdsServerContext,
          "itgenssr125",
          sqlStatement,
          result);
        
        break;

      case "select /* itgenspr061 */ dbe.name db_name, db_name() current_db_name from sys.databases dbe where has_dbaccess(dbe.name) = 1":
        result = RunSsmsInitialQuery45(
          owner,
          executionOptions,
          sqlExecutionStep,
          serverHelper,
          tdsServerContext);

        LogPreProcessorAction(
          owner,
          executionOptions,
          sqlExecutionStep,
          serverHelper,
          tdsServerContext,
          "itgenssr126",
          sqlStatement,
          result);
        
        break;

      case "select /* itgenspr060 */ db_name()":
        result = RunSsmsInitialQuery46(
          owner,
          executionOptions,
          sqlExecutionStep,
          serverHelper,
          tdsServerContext);

        LogPreProcessorAction(
          owner,
          executionOptions,
          sqlExecutionStep,
          serverHelper,
          tdsServerContext,
          "itgenssr127",
          sqlStatement,
          result);
        
        break;

      // Queries with a variable database name cannot be listed as exact cases, so they are
      // recognised here by prefix.
      default:
        // The two prefixes cover the same query sent with and without a leading CRLF.
        if (sqlStatement.StartsWith("select /* itgenspr062 */ tbe.table_catalog") ||
            sqlStatement.StartsWith("\r\nselect /* itgenspr062 */ tbe.table_catalog"))
        {
          // Captures the name after "from" followed by exactly three spaces, up to the next dot.
          // Example: "from   [Sales].INFORMATION_SCHEMA.TABLES" captures "[Sales]".
          var r = new Regex(".*from   (.*?)\\..*");

          var m = r.Match(sqlStatement);
          if (m.Success)
          {
            var usedDatabase = m.Groups[1].Captures[0].Value;

            // Continuing the example, "[Sales]" becomes "Sales", which is handed to
            // RunSsmsInitialQuery47 as the database to list tables for.
            usedDatabase = usedDatabase.Trim('[', ']');

            result = RunSsmsInitialQuery47(
                          owner,
                          executionOptions,
                          sqlExecutionStep,
                          serverHelper,
                          tdsServerContext,
                          usedDatabase);

            LogPreProcessorAction(
              owner,
              executionOptions,
              sqlExecutionStep,
              serverHelper,
              tdsServerContext,
              "itgenssr145",
              sqlStatement,
              result);
          }
        }
        break;
    }

    return result;
  }

  /// <summary>
  /// Matches the exact setup and dashboard queries of the client named in this method and returns
  /// emulated results, or null when no text matches.
  /// </summary>
  private static IAsyncEnumerable<Token> RunAsSqlStatementAzureDataStudio(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    ITdsServerHelper serverHelper,
    TdsServerContext tdsServerContext,
    ref string sqlStatement)
  {
    IAsyncEnumerable<Token> result = null;

    // Use strict match, because Azure Data Studio issues lot's of queries.
    switch (sqlStatement)
    {
      // Executed by Azure Data Studio.
      case @"SELECT SERVERPROPERTY('EngineEdition'), SERVERPROPERTY('productversion'), SERVERPROPERTY ('productlevel'), SERVERPROPERTY ('edition'), SERVERPROPERTY ('MachineName'), SERVERPROPERTY ('ServerName'), (SELECT CASE WHEN EXISTS (SELECT TOP 1 1 from [sys].[all_columns] WITH (NOLOCK) WHERE name = N'xml_index_type' AND OBJECT_ID(N'sys.xml_indexes') = object_id) THEN 1 ELSE 0 END AS SXI_PRESENT)":
        result = RunAzureDataStudioInitialQuery51(
          owner,
          executionOptions,
          sqlExecutionStep,
          serverHelper,
          tdsServerContext);

        LogPreProcessorAction(
          owner,
          executionOptions,
          sqlExecutionStep,
          serverHelper,
          tdsServerContext,
          "itgenssr131",
          sqlStatement,
          result);

        break;

      case "SELECT ISNULL(SESSIONPROPERTY ('ANSI_NULLS'), 0), ISNULL(SESSIONPROPERTY ('QUOTED_IDENTIFIER'), 1)":
        result = RunAzureDataStudiosInitialQuery52(
          owner,
          executionOptions,
          sqlExecutionStep,
          serverHelper,
          tdsServerContext);

        LogPreProcessorAction(
          owner,
          executionOptions,
          sqlExecutionStep,
          serverHelper,
          tdsServerContext,
          "itgenssr132",
          sqlStatement,
          result);

        break;

      // This case has no body, so it shares the next case's no-operation handler and log code.
      case "SET ROWCOUNT 0 SET TEXTSIZE 2147483647 SET NOCOUNT OFF SET CONCAT_NULL_YIELDS_NULL ON SET ARITHABORT ON SET LOCK_TIMEOUT -1 SET QUERY_GOVERNOR_COST_LIMIT -1 SET DEADLOCK_PRIORITY NORMAL SET TRANSACTION ISOLATION LEVEL READ COMMITTED  SET ANSI_NULLS ON SET ANSI_NULL_DFLT_ON ON SET ANSI_PADDING ON SET ANSI_WARNINGS ON SET CURSOR_CLOSE_ON_COMMIT OFF SET IMPLICIT_TRANSACTIONS OFF SET QUOTED_IDENTIFIER ON":

      // Session SET batches need no data back; RunSsmsInternalNoOperation answers them without
      // running anything.
      case "SET ANSI_NULLS, ANSI_PADDING, ANSI_WARNINGS, ARITHABORT, CONCAT_NULL_YIELDS_NULL, QUOTED_IDENTIFIER ON;\r\nSET NUMERIC_ROUNDABORT OFF;":
        result = RunSsmsInternalNoOperation(
          owner,
          executionOptions,
          sqlExecutionStep,
          serverHelper,
          tdsServerContext);

        LogPreProcessorAction(
          owner,
          executionOptions,
          sqlExecutionStep,
          serverHelper,
          tdsServerContext,
          "itgenssr133",
          sqlStatement,
          result);

        break;

      // The text uses LF-only line endings and a trailing LF, unlike the CRLF texts above, and
      // must stay that way to keep matching.
      case "with fs\nas\n(\n    select database_id, type, size * 8.0 / 1024 size\n    from sys.master_files\n)\nselect top 10\n    name,\n    (select sum(size) from fs where type = 0 and fs.database_id = db.database_id) DataFileSizeMB,\n    (select sum(size) from fs where type = 1 and fs.database_id = db.database_id) LogFileSizeMB\nfrom sys.databases db\nwhere database_id > 4\norder by DataFileSizeMB desc\n":
        // GetDatabasesAsync and GetSpConfigureRecordsAsync take the context first and no execution
        // step, unlike the RunAzureDataStudio handlers.
        result = GetDatabasesAsync(
          tdsServerContext,
          owner,
          executionOptions,
          serverHelper);

        LogPreProcessorAction(
          owner,
          executionOptions,
          sqlExecutionStep,
          serverHelper,
          tdsServerContext,
          "itgenssr134",
          sqlStatement,
          result);
        
        break;

      case "SELECT\ncfg.name AS [Name],\ncfg.configuration_id AS [Number],\ncfg.minimum AS [Minimum],\ncfg.maximum AS [Maximum],\ncfg.is_dynamic AS [Dynamic],\ncfg.is_advanced AS [Advanced],\ncfg.value AS [ConfigValue],\ncfg.value_in_use AS [RunValue],\ncfg.description AS [Description]\nFROM\nsys.configurations AS cfg":
        result = GetSpConfigureRecordsAsync(
          tdsServerContext,
          owner,
          executionOptions,
          serverHelper);

        LogPreProcessorAction(
          owner,
          executionOptions,
          sqlExecutionStep,
          serverHelper,
          tdsServerContext,
          "itgenssr135",
          sqlStatement,
          result);

        break;
    }

    return result;
  }

  /// <summary>
  /// Handles the queries of the client named in this method. Besides exact matches and prefix
  /// extraction, it can strip a leading SET batch from the statement through ref and still return
  /// null, so the next step processes only the rest.
  /// </summary>
  private static IAsyncEnumerable<Token> RunAsSqlStatementSumatra(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    ITdsServerHelper serverHelper,
    TdsServerContext tdsServerContext,
    ref string sqlStatement)
  {
    IAsyncEnumerable<Token> result = null;

    // Exact cases are tested before default, so a statement equal to the SET batch alone is
    // answered here as a no-op and never reaches the prefix-stripping branch.
    switch (sqlStatement)
    {
      case @"select name from sys.databases where HAS_PERMS_BY_NAME('[' + replace(name,']',']]') + ']', 'DATABASE', 'SELECT') = 1":
        result = RunSumatraInitialQuery1(
          owner,
          executionOptions,
          sqlExecutionStep,
          serverHelper,
          tdsServerContext);
        
        LogPreProcessorAction(
          owner,
          executionOptions,
          sqlExecutionStep,
          serverHelper,
          tdsServerContext,
          "itgenssr136",
          sqlStatement,
          result);

        break;
        
      case "select count(*) from INFORMATION_SCHEMA.TABLES where TABLE_NAME = 'ExactLicense' and TABLE_SCHEMA = 'dbo' union all select case when count(*) = 3 then 1 else 0 end from INFORMATION_SCHEMA.TABLES where TABLE_NAME in ('Uren', 'WeekStaat', 'weburen_config') and TABLE_SCHEMA = 'sumatra' union all select case when count(*) = 4 then 1 else 0 end from INFORMATION_SCHEMA.TABLES where TABLE_NAME in ('bedryf', 'gbkmut', 'requesttasks', 'GLMaps') and TABLE_SCHEMA = 'dbo'\n":
        result = RunSumatraInitialQuery2(
          owner,
          executionOptions,
          sqlExecutionStep,
          serverHelper,
          tdsServerContext);

        LogPreProcessorAction(
          owner,
          executionOptions,
          sqlExecutionStep,
          serverHelper,
          tdsServerContext,
          "itgenssr137",
          sqlStatement,
          result);

        break;

      // Answered from the current database of the session via HandleCurrentDatabase rather than
      // from a permission lookup.
      case @"select count(*) from fn_my_permissions(null,'DATABASE') where permission_name = 'SELECT'":
        result = HandleCurrentDatabase(
          owner,
          executionOptions,
          tdsServerContext,
          serverHelper);

        LogPreProcessorAction(
          owner,
          executionOptions,
          sqlExecutionStep,
          serverHelper,
          tdsServerContext,
          "itgenssr138",
          sqlStatement,
          result);

        break;

      case @"select distinct TABLE_SCHEMA from INFORMATION_SCHEMA.TABLES order by TABLE_SCHEMA":
        result = HandleDbSchemas(
          owner,
          executionOptions,
          tdsServerContext,
          serverHelper);

        LogPreProcessorAction(
          owner,
          executionOptions,
          sqlExecutionStep,
          serverHelper,
          tdsServerContext,
          "itgenssr139",
          sqlStatement,
          result);

        break;

      // Exactly the three SET lines with a trailing LF; any statement that continues after them is
      // handled in the default branch instead.
      case "set dateformat ymd\nset datefirst 1\nset transaction isolation level read uncommitted\n":
        result = RunSsmsInternalNoOperation(
          owner,
          executionOptions,
          sqlExecutionStep,
          serverHelper,
          tdsServerContext);

        LogPreProcessorAction(
          owner,
          executionOptions,
          sqlExecutionStep,
          serverHelper,
          tdsServerContext,
          "itgenssr140",
          sqlStatement,
          result);

        break;

      // Three SELECTs in one batch are answered by a single emulated result built from the owner
      // and the execution options alone.
      case @"select @@version; select serverproperty('EngineEdition'); select databasepropertyex(db_name(), 'Collation')":
        result = EmulateServerProperty(
          owner,
          executionOptions);

        LogPreProcessorAction(
          owner,
          executionOptions,
          sqlExecutionStep,
          serverHelper,
          tdsServerContext,
          "itgenssr141",
          sqlStatement,
          result);

        break;

      // Raw string literals drop the indentation and the line breaks around them, so the compared
      // text is the single SQL line with no leading spaces.
      case
        """
        SELECT KCU.TABLE_SCHEMA, KCU.TABLE_NAME, KCU.CONSTRAINT_NAME, KCU.COLUMN_NAME FROM INFORMATION_SCHEMA.TABLE_CONSTRAINTS TC INNER JOIN INFORMATION_SCHEMA.KEY_COLUMN_USAGE KCU ON TC.TABLE_CATALOG = KCU.TABLE_CATALOG AND TC.TABLE_SCHEMA = KCU.TABLE_SCHEMA AND TC.TABLE_NAME = KCU.TABLE_NAME AND TC.CONSTRAINT_NAME = KCU.CONSTRAINT_NAME WHERE TC.CONSTRAINT_TYPE = 'PRIMARY KEY' ORDER BY KCU.TABLE_SCHEMA, KCU.TABLE_NAME, KCU.CONSTRAINT_NAME, KCU.ORDINAL_POSITION
        """:
        result = PreProcessSpecificGetPrimaryColumnsUsageOfTable(
          owner,
          executionOptions,
          tdsServerContext,
          serverHelper);

        LogPreProcessorAction(
          owner,
          executionOptions,
          sqlExecutionStep,
          serverHelper,
          tdsServerContext,
          "itgenssr142",
          sqlStatement,
          result);

        break;

      case
        """
        SELECT KCU1.TABLE_SCHEMA, KCU1.TABLE_NAME, KCU1.CONSTRAINT_NAME, KCU1.COLUMN_NAME, KCU2.TABLE_SCHEMA, KCU2.TABLE_NAME FROM INFORMATION_SCHEMA.REFERENTIAL_CONSTRAINTS RC JOIN INFORMATION_SCHEMA.KEY_COLUMN_USAGE KCU1 ON KCU1.CONSTRAINT_CATALOG = RC.CONSTRAINT_CATALOG AND KCU1.CONSTRAINT_SCHEMA = RC.CONSTRAINT_SCHEMA AND KCU1.CONSTRAINT_NAME = RC.CONSTRAINT_NAME JOIN INFORMATION_SCHEMA.KEY_COLUMN_USAGE KCU2 ON KCU2.CONSTRAINT_CATALOG = RC.UNIQUE_CONSTRAINT_CATALOG AND KCU2.CONSTRAINT_SCHEMA = RC.UNIQUE_CONSTRAINT_SCHEMA AND KCU2.CONSTRAINT_NAME = RC.UNIQUE_CONSTRAINT_NAME AND KCU2.ORDINAL_POSITION = KCU1.ORDINAL_POSITION ORDER BY KCU1.TABLE_SCHEMA, KCU1.TABLE_NAME, KCU1.CONSTRAINT_NAME, KCU2.ORDINAL_POSITION
        """:
        result = PreProcessSpecificGetForeignKeysOfTable(
          owner,
          executionOptions,
          tdsServerContext,
          serverHelper);

        LogPreProcessorAction(
          owner,
          executionOptions,
          sqlExecutionStep,
          serverHelper,
          tdsServerContext,
          "itgenssr143",
          sqlStatement,
          result);

        break;

      // The raw literal again yields one line with no surrounding whitespace, which must equal the
      // sent query character for character.
      case
        """
        select object_schema_name(c.id), object_name(c.id), c.name, value from sys.extended_properties p inner join syscolumns c on p.name = 'MS_Description' and p.minor_id = c.colid and p.major_id = c.id
        """:
        result = GetExecuteNonQueryResults(
          owner,
          executionOptions,
          tdsServerContext,
          serverHelper);

        LogPreProcessorAction(
          owner,
          executionOptions,
          sqlExecutionStep,
          serverHelper,
          tdsServerContext,
          "itgenssr144",
          sqlStatement,
          result);

        break;

      default:
        // Table-list query for one schema; the schema name follows the quoted TABLE_SCHEMA= at the
        // end of the prefix.
        if (sqlStatement.StartsWith("select TABLE_SCHEMA,TABLE_NAME,TABLE_NAME,null DESCRIPTION from INFORMATION_SCHEMA.TABLES where TABLE_SCHEMA='"))
        {
          // Takes the quoted value after TABLE_SCHEMA= with no spaces around the equals sign.
          // Example: "...where TABLE_SCHEMA='dbo'" captures "dbo". The first TABLE_SCHEMA in the
          // select list is followed by a comma, so it cannot match.
          var r1 = new Regex(".*TABLE_SCHEMA='(.*?)'.*");

          var m1 = r1.Match(sqlStatement);
          if (m1.Success)
          {
            var usedSchema = m1.Groups[1].Captures[0].Value;

            result = ExecuteTablesSchema(tdsServerContext, executionOptions, owner, serverHelper, usedSchema);

            LogPreProcessorAction(
              owner,
              executionOptions,
              sqlExecutionStep,
              serverHelper,
              tdsServerContext,
              "itgenssr146",
              sqlStatement,
              result);
          }
        }
        else if (sqlStatement.StartsWith("SELECT columnproperty(object_id('[") &&
                 sqlStatement.Contains("','IsIdentity')"))
        {
          // Each match yields schema, table and column. Example:
          // "columnproperty(object_id('[dbo].[Orders]'),'Id','IsIdentity')" gives ("dbo",
          // "Orders", "Id"). The pattern allows no spaces around the commas or parentheses.
          var r1 = new Regex("columnproperty\\(object_id\\('\\[(.*?)\\]\\.\\[(.*?)\\]'\\),'(.*?)','IsIdentity'\\)");

          // Matches collects every columnproperty call, so one batch asking about several columns
          // produces one tuple per call, in statement order.
          var m1 = r1.Matches(sqlStatement);
          if (m1.Count > 0)
          {
            // Tuples keep the order of the calls in the statement, so the order of the emulated
            // answers can follow the order of the questions.
            var listItems =
              new List<(string objectSchemaName, string objectName, string columnName)>();

            foreach (Match matchItem in m1)
            {
              var usedSchemaName = matchItem.Groups[1].Captures[0].Value;
              var usedObjectName = matchItem.Groups[2].Captures[0].Value;
              var usedColumnName = matchItem.Groups[3].Captures[0].Value;

              listItems.Add((
                usedSchemaName,
                usedObjectName,
                usedColumnName));
            }

            // Unlike the other handlers here, this one also receives the execution step along with
            // the collected column list.
            result = ExecuteTablesPrimaryKeysWithSchema(tdsServerContext, executionOptions, owner, serverHelper, listItems, sqlExecutionStep);
            
            LogPreProcessorAction(
              owner,
              executionOptions,
              sqlExecutionStep,
              serverHelper,
              tdsServerContext,
              "itgenssr147",
              sqlStatement,
              result);
          }
        }
        else if (sqlStatement.StartsWith("select t.TABLE_NAME, p.value from sys.extended_properties p, INFORMATION_SCHEMA.TABLES t where p.name = 'MS_Description' and p.minor_id = 0 and p.major_id = OBJECT_ID('[' + Replace(t.table_schema, ']', ']]') + '].[' + Replace(t.table_name, ']', ']]') + ']') and t.TABLE_SCHEMA = '"))
        {
          // This pattern expects spaces around the equals sign, "TABLE_SCHEMA = '", matching the
          // spelling in the prefix tested above.
          var r1 = new Regex(".*TABLE_SCHEMA = '(.*?)'.*");

          var m1 = r1.Match(sqlStatement);
          if (m1.Success)
          {
            var usedSchemaName = m1.Groups[1].Captures[0].Value;

            // The emulated extended properties are built from the owner, the options and the
            // context; the schema captured above is not among the arguments.
            result = PreprocessCommandExtendedProperties(owner, executionOptions, serverHelper, tdsServerContext);
            
            LogPreProcessorAction(
              owner,
              executionOptions,
              sqlExecutionStep,
              serverHelper,
              tdsServerContext,
              "itgenssr148",
              sqlStatement,
              result);
          }
        }
        else if (sqlStatement.StartsWith("set dateformat ymd\nset datefirst 1\nset transaction isolation level read uncommitted\n"))
        {
          // Removes the SET batch prefix and writes the remainder back to the caller through ref.
          // Example: the three SET lines followed by "select 1" leave "select 1".
          sqlStatement = sqlStatement.Substring(
            "set dateformat ymd\nset datefirst 1\nset transaction isolation level read uncommitted\n".Length);
          
          // Logged with the shortened statement and a null result. Null tells the caller to keep
          // processing, now with the remaining SQL only.
          LogPreProcessorAction(
            owner,
            executionOptions,
            sqlExecutionStep,
            serverHelper,
            tdsServerContext,
            "itgenssr149",
            sqlStatement,
            result);
        }

        break;
    }

    // Null unless a case or prefix branch produced a token stream; the stripping branch alone
    // still returns null.
    return result;
  }

  /// <summary>
  /// Entry point for RPC batches. It tries three client-specific handlers in a fixed order and
  /// returns the first non-null token stream, or null when none of them recognises the batch.
  /// </summary>
  public static IAsyncEnumerable<Token> RunAsRpcBatch(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    ITdsServerHelper serverHelper,
    TdsServerContext tdsServerContext,
    ref string sqlStatement,
    RpcRequest.TableValuedParameters tableValuedParameters)
  {
    // The ?? chain stops at the first non-null result, so a later handler never sees a batch an
    // earlier one claimed. A null table-valued parameter set is replaced by a new empty instance
    // in each call, so no handler receives null. sqlStatement is passed without ref, so these
    // handlers cannot rewrite the caller's statement.
    return
      RunAsRpcBatchSqlServerManagementStudio(owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext, sqlStatement,
        tableValuedParameters ?? new RpcRequest.TableValuedParameters())
      ?? RunAsRpcBatchSumatra(owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext, sqlStatement,
        tableValuedParameters ?? new RpcRequest.TableValuedParameters())
      ?? RunAsRpcBatchDraritixProducer(owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext, sqlStatement,
        tableValuedParameters ?? new RpcRequest.TableValuedParameters())
      ;
  }
  
}
