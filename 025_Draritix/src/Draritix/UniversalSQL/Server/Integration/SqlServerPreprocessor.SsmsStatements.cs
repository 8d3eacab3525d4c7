/*
 * Answers fixed SQL batches that client tools send while they connect and browse a server, by
 * recognising each batch as an exact string and handing it to a handler that builds the TDS token
 * stream to send back. `RunAsSqlStatementSqlServerManagementStudio` switches on the whole
 * statement text. On a match it calls one `Run*` handler with the shared context (owner, execution
 * options, execution step, server helper, TDS context), then passes the handler's result to
 * `LogPreProcessorAction` together with a code string and the statement. Some texts share a
 * handler, such as session option batches that go to a no-operation handler. Unknown text gets a
 * null result and is not logged.
 */
using System.Collections.Generic;

using Draritix.Basics;

using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Tokens;

namespace Draritix.UniversalSQL.Server.Integration
{
    /// <summary>
    /// Generic SQL Server pre-processor.
    /// </summary>
    static partial class SqlServerPreprocessor
    {
        /// <summary>
        /// Handles Microsoft SQL Server Management Studio queries.
        /// </summary>
        private static IAsyncEnumerable<Token> RunAsSqlStatementSqlServerManagementStudio(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            ITdsServerHelper serverHelper,
            TdsServerContext tdsServerContext,
            ref string sqlStatement)
        {
            // Stays null only when the default section runs, so a null return means none of the
            // known texts matched. Every other section assigns a handler's stream before it logs.
            IAsyncEnumerable<Token>? processed;

            // A C# string switch compares the whole text, ordinally and case-sensitively, so
            // whitespace, line endings, letter case and trailing spaces all count. For example,
            // `select SERVERPROPERTY(N'servername')` and `SELECT SERVERPROPERTY(N'ServerName')`
            // need separate cases, and a batch with one extra space anywhere falls to the default
            // section.
            switch (sqlStatement)
            {
                /*
                 SQL Server Management Studio 2021 18.12.1 V928.891 03/30/25 10:15:14.64 (SqlClient App Name: Microsoft SQL Server Management Studio - Query)
                 */
                case "DECLARE @edition sysname;\r\nSET @edition = cast(SERVERPROPERTY(N'EDITION') as sysname);\r\nSELECT case when @edition = N'SQL Azure' then 2 else 1 end as 'DatabaseEngineType',\r\nSERVERPROPERTY('EngineEdition') AS DatabaseEngineEdition,\r\nSERVERPROPERTY('ProductVersion') AS ProductVersion,\r\n@@MICROSOFTVERSION AS MicrosoftVersion;\r\nselect host_platform from sys.dm_os_host_info\r\nif @edition = N'SQL Azure' \r\n  select 'TCP' as ConnectionProtocol\r\nelse\r\n  exec ('select CONVERT(nvarchar(40),CONNECTIONPROPERTY(''net_transport'')) as ConnectionProtocol')\r\n":
                // Same batch as the case above except that two line breaks are a bare LF instead
                // of CRLF: after `sys.dm_os_host_info` and at the very end. Because matching is
                // exact, each line-ending mix that arrives needs its own label, and both labels
                // share the handler below.
                case "DECLARE @edition sysname;\r\nSET @edition = cast(SERVERPROPERTY(N'EDITION') as sysname);\r\nSELECT case when @edition = N'SQL Azure' then 2 else 1 end as 'DatabaseEngineType',\r\nSERVERPROPERTY('EngineEdition') AS DatabaseEngineEdition,\r\nSERVERPROPERTY('ProductVersion') AS ProductVersion,\r\n@@MICROSOFTVERSION AS MicrosoftVersion;\r\nselect host_platform from sys.dm_os_host_info\nif @edition = N'SQL Azure' \r\n  select 'TCP' as ConnectionProtocol\r\nelse\r\n  exec ('select CONVERT(nvarchar(40),CONNECTIONPROPERTY(''net_transport'')) as ConnectionProtocol')\n":
                    // On a real server the batch yields three result sets: engine type (2 when the
                    // edition is 'SQL Azure', otherwise 1) with engine edition, product version
                    // and `@@MICROSOFTVERSION`; then `host_platform`; then the connection
                    // protocol, fixed as 'TCP' for that edition or read from
                    // `CONNECTIONPROPERTY('net_transport')`.
                    processed = RunSsmsInitialQuery1(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        serverHelper,
                        tdsServerContext);

                    // Logging happens after the handler call, so the log receives the stream the
                    // caller will get, together with the matched text and a code that tells which
                    // case answered.
                    LogPreProcessorAction(owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext, "itgenssr079", sqlStatement, processed);
                    break;
                /*
                 SQL Server Management Studio 2021 18.12.1 V928.891 08/26/24 10:46:51.82 (SqlClient App Name: Microsoft SQL Server Management Studio - Query)
                 */
                case "IF (@@microsoftversion / 0x01000000) >= 9 AND ISNULL(IS_SRVROLEMEMBER(N'sysadmin'), 0) = 1\r\n            BEGIN\r\n                SELECT se.is_admin_endpoint AS N'AdminConnection',\r\n                \t(SELECT CAST(cfg.value AS bit) AS [ConfigValue]\r\n                    \t\tFROM\r\n                    \t\tsys.configurations AS cfg WHERE configuration_id=16387)\r\n\t\t\t        AS N'SmoEnabled'\r\n                FROM  sys.endpoints se\r\n                INNER JOIN sys.dm_exec_connections dmc ON dmc.endpoint_id = se.endpoint_id\r\n                                                                            WHERE\r\n                                                                            dmc.session_id = @@spid\r\n            END\r\n            ELSE\r\n            BEGIN\r\n\t\t        IF (@@microsoftversion / 0x01000000) >= 9\r\n\t\t        BEGIN\r\n                    SELECT CAST(0 AS BIT) AS N'AdminConnection',\r\n                        (SELECT CAST(cfg.value AS bit) AS [ConfigValue]\r\n\t                            FROM\r\n\t                            sys.configurations AS cfg WHERE configuration_id=16387)\r\n                    AS N'SmoEnabled'\r\n\t\t        END\r\n\t\t        ELSE\r\n\t\t        BEGIN\r\n                    SELECT CAST(0 AS BIT) AS N'AdminConnection',\r\n                    CAST(0 AS BIT) AS N'SmoEnabled'\r\n\t\t        END\r\n            END":
                    // The batch picks one of three single-row answers with AdminConnection and
                    // SmoEnabled columns. A sysadmin on major version 9 or later, where major is
                    // `@@microsoftversion / 0x01000000`, gets the endpoint's admin flag. Any other
                    // login on 9 or later gets 0 plus the configuration value. Older versions get
                    // 0 for both.
                    processed = RunSsmsInitialQuery2(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        serverHelper,
                        tdsServerContext);

                    LogPreProcessorAction(owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext, "itgenssr080", sqlStatement, processed);
                    break;

                /*
                 SQL Server Management Studio 2021 18.12.1 V928.891 03/30/25 10:15:14.84 (SqlClient App Name: Microsoft SQL Server Management Studio - Query)
                 */
                case @"select is_srvrolemember('sysadmin') * 1 +is_srvrolemember('serveradmin') * 2 +is_srvrolemember('setupadmin') * 4 +is_srvrolemember('securityadmin') * 8 +is_srvrolemember('processadmin') * 16 +is_srvrolemember('dbcreator') * 32 +is_srvrolemember('diskadmin') * 64+ is_srvrolemember('bulkadmin') * 128":
                    // The statement packs eight role checks into one integer by weights 1, 2, 4 …
                    // 128. A login in sysadmin (1) and dbcreator (32) would read 33 from a real
                    // server. With every role the value is 255, and with none it is 0.
                    processed = RunSsmsInitialQuery3(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        serverHelper,
                        tdsServerContext);

                    // The logged statement is the verbatim text, so lines that differ only in code
                    // can still be told apart by the text itself.
                    LogPreProcessorAction(owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext, "itgenssr081", sqlStatement, processed);
                    break;
                /*
                 SQL Server Management Studio 2021 18.12.1 V928.891 08/26/24 10:46:52.12 (SqlClient App Name: Microsoft SQL Server Management Studio - Query)
                 */
                case "SELECT\nCAST(SERVERPROPERTY('EngineEdition') AS int) AS [EngineEdition]":
                    // The statement separates SELECT from its column with a bare LF, not CRLF. It
                    // asks only for EngineEdition cast to int, in a column named EngineEdition.
                    processed = RunSsmsInitialQuery4(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        serverHelper,
                        tdsServerContext);

                    // The same code is never written by the default section, so a log entry with a
                    // code always means a recognised batch.
                    LogPreProcessorAction(owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext, "itgenssr082", sqlStatement, processed);
                    break;

                /*
                 SQL Server Management Studio 2021 18.12.1 V928.891 08/26/24 10:46:52.15 (SqlClient App Name: Microsoft SQL Server Management Studio - Query)
                 */
                case "\r\n          create table #SVer(ID int,  Name  sysname, Internal_Value int, Value nvarchar(512))\r\n          insert #SVer exec master.dbo.xp_msver\r\n          insert #SVer select t.*\r\n          from sys.dm_os_host_info\r\n          CROSS APPLY (\r\n          VALUES\r\n          (1001, 'host_platform', 0, host_platform),\r\n          (1002, 'host_distribution', 0, host_distribution),\r\n          (1003, 'host_release', 0, host_release),\r\n          (1004, 'host_service_pack_level', 0, host_service_pack_level),\r\n          (1005, 'host_sku', host_sku, ''),\r\n          (1006, 'HardwareGeneration', '', ''),\r\n          (1007, 'ServiceTier', '', ''),\r\n          (1008, 'ReservedStorageSizeMB', '0', '0'),\r\n          (1009, 'UsedStorageSizeMB', '0', '0')\r\n          ) t(id, [name], internal_value, [value])\r\n\r\n          -- Managed Instance-specific properties\r\n          if (SERVERPROPERTY('EngineEdition') = 8)\r\n          begin\r\n            DECLARE @gen4memoryPerCoreMB float = 7168.0\r\n            DECLARE @gen5memoryPerCoreMB float = 5223.0\r\n            DECLARE @physicalMemory float\r\n            DECLARE @virtual_core_count int\r\n            DECLARE @reservedStorageSize bigint\r\n            DECLARE @usedStorageSize decimal(18,2)\r\n            DECLARE @hwGeneration nvarchar(128)\r\n            DECLARE @serviceTier nvarchar(128)\r\n\r\n            SET @physicalMemory = (SELECT TOP 1 [virtual_core_count] *\r\n              (\r\n                CASE WHEN [hardware_generation] = 'Gen4' THEN @gen4memoryPerCoreMB\r\n                WHEN [hardware_generation] = 'Gen5' THEN @gen5memoryPerCoreMB\r\n                ELSE 0 END\r\n               )\r\n               FROM master.sys.server_resource_stats \r\n               ORDER BY start_time DESC)\r\n      \r\n            IF (@physicalMemory <> 0) \r\n            BEGIN\r\n              UPDATE #SVer SET [Internal_Value] =  @physicalMemory WHERE Name = N'PhysicalMemory'\r\n              UPDATE #SVer SET [Value] = CONCAT( @physicalMemory, ' (',  @physicalMemory * 1024, ')') WHERE Name = N'PhysicalMemory'\r\n            END\r\n\r\n            UPDATE #SVer SET [Internal_Value] = (SELECT TOP 1 [virtual_core_count] FROM master.sys.server_resource_stats ORDER BY start_time desc) WHERE Name = N'ProcessorCount'\r\n            UPDATE #SVer SET [Value] = [Internal_Value] WHERE Name = N'ProcessorCount'\r\n\r\n            SELECT TOP 1\r\n              @hwGeneration = [hardware_generation],\r\n              @serviceTier =[sku],\r\n              @virtual_core_count = [virtual_core_count],\r\n              @reservedStorageSize = [reserved_storage_mb],\r\n              @usedStorageSize = [storage_space_used_mb]\r\n            FROM master.sys.server_resource_stats\r\n            ORDER BY [start_time] DESC\r\n\r\n            UPDATE #SVer SET [Value] = @hwGeneration WHERE Name = N'HardwareGeneration'\r\n            UPDATE #SVer SET [Value] = @serviceTier WHERE Name = N'ServiceTier'\r\n            UPDATE #SVer SET [Value] = @reservedStorageSize WHERE Name = N'ReservedStorageSizeMB'\r\n            UPDATE #SVer SET [Value] = @usedStorageSize WHERE Name = N'UsedStorageSizeMB'\r\n          end\r\n      \n\n\nSELECT\nCAST(\r\n        serverproperty(N'Servername')\r\n       AS sysname) AS [Server_Name],\n'Server[@Name=' + quotename(CAST(\r\n        serverproperty(N'Servername')\r\n       AS sysname),'''') + ']' AS [Server_Urn],\nCAST(null AS int) AS [Server_ServerType],\n0 AS [Server_IsContainedAuthentication],\n(@@microsoftversion / 0x1000000) & 0xff AS [VersionMajor],\n(@@microsoftversion / 0x10000) & 0xff AS [VersionMinor],\n@@microsoftversion & 0xffff AS [BuildNumber],\nCAST(SERVERPROPERTY('IsSingleUser') AS bit) AS [IsSingleUser],\nCAST(SERVERPROPERTY(N'Edition') AS sysname) AS [Edition],\nCAST(SERVERPROPERTY('EngineEdition') AS int) AS [EngineEdition],\nCAST(ISNULL(SERVERPROPERTY(N'IsXTPSupported'), 0) AS bit) AS [IsXTPSupported],\nSERVERPROPERTY(N'ProductVersion') AS [VersionString],\n( select Value from #SVer where Name =N'host_platform') AS [HostPlatform],\nCAST(FULLTEXTSERVICEPROPERTY('IsFullTextInstalled') AS bit) AS [IsFullTextInstalled]\nORDER BY\n[Server_Name] ASC\n\r\n        drop table #SVer\r\n      \n":
                    processed = RunSsmsInitialQuery7(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        serverHelper,
                        tdsServerContext);

                    // The batch fills the temp table `#SVer` from `xp_msver` and host info,
                    // updates it only when EngineEdition is 8, then returns one server row and
                    // drops the table. Version columns come from `@@microsoftversion`: for
                    // 0x0F0007D0, VersionMajor = (value / 0x1000000) & 0xff = 15, VersionMinor =
                    // (value / 0x10000) & 0xff = 0, BuildNumber = value & 0xffff = 2000.
                    LogPreProcessorAction(owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext, "itgenssr083", sqlStatement, processed);
                    break;
                /*
                 SQL Server Management Studio 2021 18.12.1 V928.891 08/26/24 10:46:52.37 (SqlClient App Name: Microsoft SQL Server Management Studio - Query)
                 */
                case "\r\n        drop table #SVer\r\n      \n":
                    // no worries, we drop the table in a way which works when simulated as a no-operation.
                    processed = RunSsmsInternalNoOperation(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        serverHelper,
                        tdsServerContext);

                    // A drop arriving on its own, outside the batch that created `#SVer`, is
                    // answered by the same no-operation handler used for session SET options.
                    LogPreProcessorAction(owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext, "itgenssr084", sqlStatement, processed);
                    break;
                /*
                 SQL Server Management Studio 2021 18.12.1 V928.891 08/26/24 10:46:52.39 (SqlClient App Name: Microsoft SQL Server Management Studio - Query)
                 */
                case "SELECT \r\n  SERVERPROPERTY('EngineEdition') EngineEdition,\r\n  SERVERPROPERTY('ProductVersion') ProductVersion\r\n":
                    // Asks for EngineEdition and ProductVersion as two unaliased-by-AS columns.
                    // This differs from the line-76 text in both column count and formatting, so
                    // it has its own case and handler.
                    processed = RunSsmsInitialQuery9(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        serverHelper,
                        tdsServerContext);

                    // Every section follows the same call-then-log shape. A new statement must
                    // copy both steps, or it will be answered but leave no log entry.
                    LogPreProcessorAction(owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext, "itgenssr085", sqlStatement, processed);
                    break;
                /*
                 SQL Server Management Studio 2021 18.12.1 V928.891 08/26/24 10:46:52.40 (SqlClient App Name: Microsoft SQL Server Management Studio - Query)
                 */
                case @"select suser_sname()":
                    // `suser_sname()` with no argument returns the login name of the current
                    // session as one unnamed column.
                    processed = RunSsmsInitialQuery10(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        serverHelper,
                        tdsServerContext);

                    LogPreProcessorAction(owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext, "itgenssr086", sqlStatement, processed);
                    break;
                /*
                 SQL Server Management Studio 2021 18.12.1 V928.891 08/26/24 10:46:52.40 (SqlClient App Name: Microsoft SQL Server Management Studio - Query)
                 */
                case @"select has_dbaccess('msdb')":
                    // `has_dbaccess('msdb')` returns 1 when the session's login can access msdb
                    // and 0 when it cannot. The reply is an int, not a bit.
                    processed = RunSsmsInitialQuery11(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        serverHelper,
                        tdsServerContext);

                    LogPreProcessorAction(owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext, "itgenssr087", sqlStatement, processed);
                    break;
                /*
                 SQL Server Management Studio 2021 18.12.1 V928.891 08/26/24 10:46:52.42 (SqlClient App Name: Microsoft SQL Server Management Studio - Query)
                 */
                case @"select SERVERPROPERTY(N'servername')":
                    // Lower-case 'servername' here and 'ServerName' in the line-390 case are the
                    // same property to a real server, but they are distinct switch keys, handled
                    // by different methods.
                    processed = RunSsmsInitialQuery12(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        serverHelper,
                        tdsServerContext);

                    LogPreProcessorAction(owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext, "itgenssr088", sqlStatement, processed);
                    break;
                /*
                 SQL Server Management Studio 2021 18.12.1 V928.891 08/26/24 10:46:52.90 (SqlClient App Name: Microsoft SQL Server Management Studio - Query)
                 */
                case "SELECT\nCAST(SERVERPROPERTY('IsPolyBaseInstalled') AS bit) AS [IsPolyBaseInstalled]":
                    // Single bit column telling whether PolyBase is installed. The text uses LF
                    // line endings like the other property probes from the same client.
                    processed = RunSsmsInitialQuery13(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        serverHelper,
                        tdsServerContext);

                    LogPreProcessorAction(owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext, "itgenssr089", sqlStatement, processed);
                    break;

                /*
                 SQL Server Management Studio 2021 18.12.1 V928.891 08/26/24 10:46:52.91 (SqlClient App Name: Microsoft SQL Server Management Studio - Query)
                 */
                case "SET ROWCOUNT 0 SET TEXTSIZE 2147483647 SET NOCOUNT OFF SET CONCAT_NULL_YIELDS_NULL ON SET ARITHABORT ON SET LOCK_TIMEOUT -1 SET QUERY_GOVERNOR_COST_LIMIT 0 SET DEADLOCK_PRIORITY NORMAL SET TRANSACTION ISOLATION LEVEL READ COMMITTED  SET ANSI_NULLS ON SET ANSI_NULL_DFLT_ON ON SET ANSI_PADDING ON SET ANSI_WARNINGS ON SET CURSOR_CLOSE_ON_COMMIT OFF SET IMPLICIT_TRANSACTIONS OFF SET QUOTED_IDENTIFIER ON":
                    // This batch only sets session options (row count, text size, ANSI settings,
                    // isolation level and the like). On a real server it returns no result set, so
                    // an empty response is enough.
                    processed = RunSsmsInternalNoOperation(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        serverHelper,
                        tdsServerContext);

                    LogPreProcessorAction(owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext, "itgenssr090", sqlStatement, processed);
                    break;
                /*
                 SQL Server Management Studio 2021 18.12.1 V928.891 08/26/24 10:46:52.92 (SqlClient App Name: Microsoft SQL Server Management Studio - Query)
                 */
                case "select SERVERPROPERTY('ProductLevel');\r\nif serverproperty('EngineEdition') = 5 \r\nbegin\r\n    exec sp_executesql N'select CONVERT(NVARCHAR(36), CONTEXT_INFO())'\r\nend\r\nelse \r\nbegin\r\nselect '' \r\nend\r\nif serverproperty('EngineEdition') not in (6)\r\nbegin\r\n  begin try\r\n    exec sp_executesql N'select case when encrypt_option = N''TRUE'' then 1 else 0 end, protocol_version from sys.dm_exec_connections where session_id = @@SPID'\r\n  end try\r\n  begin catch\r\n    select -1, 0\r\n  end catch\r\nend\r\nelse \r\nbegin\r\nselect 100, 0\r\nend\r\n":
                    // Answered as three result sets: ProductLevel; then either `CONTEXT_INFO` as
                    // text when EngineEdition is 5 or an empty string; then an encryption flag and
                    // protocol version. That last set falls back to -1, 0 when the DMV query fails
                    // and is 100, 0 when EngineEdition is 6.
                    processed = RunSsmsInitialQuery15(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        serverHelper,
                        tdsServerContext);

                    LogPreProcessorAction(owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext, "itgenssr091", sqlStatement, processed);
                    break;
                /*
                 SQL Server Management Studio 2021 18.12.1 V928.891 08/26/24 10:46:52.93 (SqlClient App Name: Microsoft SQL Server Management Studio - Query)
                 */
                case "use [master];\r\nif (db_id() = 1)\r\nbegin\r\n-- contained auth is 0 when connected to master\r\nselect 0\r\nend\r\nelse\r\nbegin\r\n-- need dynamic sql so that we compile this query only when we know resource db is available\r\nexec('select case when authenticating_database_id = 1 then 0 else 1 end from\r\nsys.dm_exec_sessions where session_id = @@SPID')\r\nend;use [master]; --resetting the context":
                    // The database named in the batch's first `use` is passed to the handler, so
                    // one method serves every recognised variant. The batch reports contained
                    // authentication: 0 in master (db_id 1), otherwise derived from the session's
                    // authenticating database, and always ends with `use [master]`.
                    processed = RunSsmsInitialQuery16(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        serverHelper,
                        tdsServerContext,
                        "master");

                    // Separate codes for the master and the other database variant let the log
                    // show which `use` target arrived, even though the handler is shared.
                    LogPreProcessorAction(owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext, "itgenssr092", sqlStatement, processed);
                    break;

                /*
                 SQL Server Management Studio 2021 18.12.1 V928.891 08/26/24 10:49:21.07 (SqlClient App Name: Microsoft SQL Server Management Studio - Query)
                 */
                case "use [dmy (Dummy)];\r\nif (db_id() = 1)\r\nbegin\r\n-- contained auth is 0 when connected to master\r\nselect 0\r\nend\r\nelse\r\nbegin\r\n-- need dynamic sql so that we compile this query only when we know resource db is available\r\nexec('select case when authenticating_database_id = 1 then 0 else 1 end from\r\nsys.dm_exec_sessions where session_id = @@SPID')\r\nend;use [master]; --resetting the context":
                    // Identical to the master batch except for the `use` target, so only the
                    // database name argument changes. A batch naming any other database matches
                    // neither case and returns null.
                    processed = RunSsmsInitialQuery16(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        serverHelper,
                        tdsServerContext,
                        "dmy (Dummy)");

                    LogPreProcessorAction(owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext, "itgenssr093", sqlStatement, processed);
                    break;
                /*
                 SQL Server Management Studio 2021 18.12.1 V928.891 08/26/24 10:49:21.09 (SqlClient App Name: Microsoft SQL Server Management Studio - Query)
                 */
                case @"SELECT dtb.name AS [Name], dtb.state AS [State] FROM master.sys.databases dtb":
                    // Returns name and state for every row of `master.sys.databases`, unordered,
                    // in two columns.
                    processed = RunSsmsInitialQuery17(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        serverHelper,
                        tdsServerContext);

                    LogPreProcessorAction(owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext, "itgenssr094", sqlStatement, processed);
                    break;
                /*
                 SQL Server Management Studio 2021 18.12.1 V928.891 08/26/24 10:49:21.45 (SqlClient App Name: Microsoft SQL Server Management Studio - Query)
                 */
                case @"select @@trancount":
                    // `@@trancount` is the number of open transactions in the session. A real
                    // server answers 0 outside any explicit transaction and counts up with each
                    // nested BEGIN TRAN.
                    processed = RunSsmsInitialQuery18(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        serverHelper,
                        tdsServerContext);

                    LogPreProcessorAction(owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext, "itgenssr095", sqlStatement, processed);
                    break;
                /*
                 Visual Studio 2022 17.4.2 V17.4.2 10/10/22 09:12:59.10 (.Net DataSqlClient Driver v3.0.3.0 App Name: Source_Code_or_Installer_IDE_Telemetry)
                 */
                case "1":
                // The bare text "1" on the label above shares this section. Both texts reach
                // `RunSelectStarFromX` and the same log code, so the logged statement is the only
                // way to tell them apart.
                case "select * from x":
                    processed = RunSelectStarFromX(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        serverHelper,
                        tdsServerContext);

                    LogPreProcessorAction(owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext, "itgenssr096", sqlStatement, processed);
                    break;
                /*
                 SQL Server Access Connection Library ODBC (SqlClient App Name: Connection Library ODBC)
                 */
                case "select db_name() select name from master..sysdatabases where has_dbaccess(name)=1":
                    // The batch holds two statements on one line, so a real server returns two
                    // result sets: the current database name, then the names from
                    // `master..sysdatabases` for which `has_dbaccess` is 1.
                    processed = RunOdbcInitialQuery1(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        serverHelper,
                        tdsServerContext);

                    LogPreProcessorAction(owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext, "itgenssr097", sqlStatement, processed);
                    break;
                /*
                 SQL Server Management Studio 2021 18.12.1 V928.891 08/26/24 10:49:21.50 (SqlClient App Name: Microsoft SQL Server Management Studio - Query)
                 */
                case "\r\nselect \r\n    case \r\n        when object_id('dbo.sysdac_instances') is not null then 1             \r\n    else\r\n        0 \r\n    end\r\n":
                    // Evaluated in the current database, the query returns 1 if
                    // `dbo.sysdac_instances` exists and 0 otherwise. Its leading CRLF and the
                    // padding after `then 1` are part of the key.
                    processed = RunSsmsInitialQuery19(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        serverHelper,
                        tdsServerContext);

                    LogPreProcessorAction(owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext, "itgenssr098", sqlStatement, processed);
                    break;
                /*
                 SQL Server Management Studio 2021 18.12.1 V928.891 08/26/24 10:49:21.51 (SqlClient App Name: Microsoft SQL Server Management Studio - Query)
                 */
                case "SELECT\ncase when 1=msdb.dbo.fn_syspolicy_is_automation_enabled() and exists (select * from msdb.dbo.syspolicy_system_health_state  where target_query_expression_with_id like 'Server%' ) then 1 else 0 end AS [PolicyHealthState]":
                    // Returns PolicyHealthState as 1 only when policy automation is enabled in
                    // msdb and at least one health-state row targets an expression starting with
                    // 'Server'. Otherwise it is 0.
                    processed = RunSsmsInitialQuery20(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        serverHelper,
                        tdsServerContext);

                    LogPreProcessorAction(owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext, "itgenssr099", sqlStatement, processed);
                    break;
                /*
                 SQL Server Management Studio 2021 18.12.1 V928.891 08/26/24 10:49:21.53 (SqlClient App Name: Microsoft SQL Server Management Studio - Query)
                 */
                case "SELECT\ndtb.name AS [Name],\nCAST(0 AS bit) AS [IsFabricDatabase],\ndtb.database_id AS [ID],\nCAST(has_dbaccess(dtb.name) AS bit) AS [IsAccessible]\nFROM\nmaster.sys.databases AS dtb\nORDER BY\n[Name] ASC":
                    // Database list with Name, a constant 0 IsFabricDatabase, ID and IsAccessible
                    // from `has_dbaccess`, sorted by name ascending. The handler's rows are what
                    // the client will see for those four columns.
                    processed = RunSsmsInternalGetDatabasesVariant1(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        serverHelper,
                        tdsServerContext);

                    LogPreProcessorAction(owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext, "itgenssr100", sqlStatement, processed);
                    break;
                /*
                 SQL Server Management Studio 2021 18.12.1 V928.891 08/26/24 10:49:21.63 (SqlClient App Name: Microsoft SQL Server Management Studio - Query)
                 */
                case "SELECT\ndtb.name AS [Name],\nCAST(0 AS bit) AS [IsFabricDatabase],\ndtb.database_id AS [ID],\nCAST(case when dtb.name in ('master','model','msdb','tempdb') then 1 else dtb.is_distributor end AS bit) AS [IsSystemObject],\ndtb.collation_name AS [Collation],\nCAST(has_dbaccess(dtb.name) AS bit) AS [IsAccessible],\ndtb.name AS [DatabaseName2]\nFROM\nmaster.sys.databases AS dtb\nORDER BY\n[Name] ASC":
                    // Wider database list: IsSystemObject is 1 for master, model, msdb and tempdb
                    // and otherwise follows `is_distributor`. It adds Collation and repeats the
                    // name as DatabaseName2, so seven columns in all, sorted by name.
                    processed = RunSsmsInternalGetDatabasesVariant2(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        serverHelper,
                        tdsServerContext);

                    LogPreProcessorAction(owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext, "itgenssr101", sqlStatement, processed);
                    break;

                /*
                 SQL Server Management Studio 2021 18.12.1 V928.891 08/26/24 10:49:21.63 (SqlClient App Name: Microsoft SQL Server Management Studio - Query)
                 */
                case "SET SHOWPLAN_ALL OFF":
                case "SET SHOWPLAN_XML OFF":
                case "SET SHOWPLAN_TEXT OFF":
                case "set LOCK_TIMEOUT 5000":
                case "SET NOEXEC, PARSEONLY, FMTONLY OFF":
                case "SET LOCK_TIMEOUT 30000":
                case "SET LOCK_TIMEOUT 10000":
                    // All seven texts only toggle showplan, NOEXEC/PARSEONLY/FMTONLY or lock
                    // timeout and produce no rows on a real server. They share one no-operation
                    // handler and one log code, and only the logged statement tells which of them
                    // arrived.
                    processed = RunSsmsInternalNoOperation(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        serverHelper,
                        tdsServerContext);

                    LogPreProcessorAction(owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext, "itgenssr102", sqlStatement, processed);
                    break;

                /*
                 SQL Server Management Studio 2021 18.12.1 V928.891 08/26/24 10:49:22.30 (SqlClient App Name: Microsoft SQL Server Management Studio - Query)
                 */
                case "SELECT CASE WHEN Convert(varchar, SERVERPROPERTY(N'EDITION')) = 'SQL Data Services' OR SERVERPROPERTY(N'EngineEdition') = 5 THEN 1 ELSE 0 END":
                    // Returns 1 when the edition text is 'SQL Data Services' or EngineEdition is
                    // 5, else 0, as an unnamed int column.
                    processed = RunSsmsInitialQuery24(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        serverHelper,
                        tdsServerContext);

                    LogPreProcessorAction(owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext, "itgenssr103", sqlStatement, processed);
                    break;
                /*
                 SQL Server Management Studio 2021 18.12.1 V928.891 08/26/24 10:49:22.32 (SqlClient App Name: Microsoft SQL Server Management Studio - Query)
                 */
                case "SELECT DB_NAME()":
                    processed = RunSsmsInitialQuery25(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        serverHelper,
                        tdsServerContext);

                    LogPreProcessorAction(owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext, "itgenssr104", sqlStatement, processed);
                    break;
                /*
                 SQL Server Management Studio 2021 18.12.1 V928.891 08/26/24 10:49:22.32 (SqlClient App Name: Microsoft SQL Server Management Studio - Query)
                 */
                case "SELECT SERVERPROPERTY(N'ServerName')":
                    // Differs from the line-156 text only in letter case and the leading keyword,
                    // and is answered by a different handler.
                    processed = RunSsmsInitialQuery26(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        serverHelper,
                        tdsServerContext);

                    LogPreProcessorAction(owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext, "itgenssr105", sqlStatement, processed);
                    break;

                /*
                 SQL Server Management Studio 2021 18.12.1 V928.891 08/26/24 10:49:22.32 (SqlClient App Name: Microsoft SQL Server Management Studio - Query)
                 */
                case "SELECT CASE WHEN SERVERPROPERTY(N'EngineEdition') = 6 THEN 'true' ELSE 'false' END":
                case "SELECT CASE WHEN SERVERPROPERTY(N'Edition') In ('SQL Data Services', 'SQL Azure') OR SERVERPROPERTY(N'EngineEdition') In (5, 6) THEN 'true' ELSE 'false' END":
                    // Both texts return the string 'true' or 'false', not a bit. The first tests
                    // only EngineEdition 6, while the second also accepts editions 'SQL Data
                    // Services' or 'SQL Azure' and EngineEdition 5. Routing both to one handler
                    // gives them the same answer.
                    processed = RunSsmsInitialQuery27(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        serverHelper,
                        tdsServerContext);

                    LogPreProcessorAction(owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext, "itgenssr106", sqlStatement, processed);
                    break;

                /*
                 SQL Server Management Studio 2021 18.12.1 V928.891 10/14/22 14:15:54.94 (SqlClient App Name: Microsoft SQL Server Management Studio - Query)
                 */
                case "SELECT CASE WHEN has_dbaccess(N'master') = 1 THEN 'true' ELSE 'false' END":
                    processed = RunSsmsInitialQuery28(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        serverHelper,
                        tdsServerContext);

                    LogPreProcessorAction(owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext, "itgenssr107", sqlStatement, processed);
                    break;
                /*
                 SQL Server Management Studio 2021 18.12.1 V928.891 08/26/24 10:49:22.96 (SqlClient App Name: Microsoft SQL Server Management Studio - Query)
                 */
                case "SELECT\nuser_name() AS [UserName],\n(select schema_name()) AS [DefaultSchema]":
                    // One row with the database user name and the default schema of the current
                    // session, in columns UserName and DefaultSchema.
                    processed = RunSsmsInitialQuery29(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        serverHelper,
                        tdsServerContext);

                    LogPreProcessorAction(owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext, "itgenssr108", sqlStatement, processed);
                    break;
                /*
                 SQL Server Management Studio 2021 18.12.1 V928.891 08/26/24 10:49:22.96 (SqlClient App Name: Microsoft SQL Server Management Studio - Query)
                 */
                case "SELECT CONVERT(bit, CHARINDEX(N'_CS_', CAST(SERVERPROPERTY('Collation') AS nvarchar(255))))":
                    // CHARINDEX returns the position of '_CS_' in the server collation name, or 0
                    // when absent. Converting to bit turns any position into 1. For example,
                    // position 18 gives 1 (case-sensitive) and 0 gives 0.
                    processed = RunSsmsInitialQuery30(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        serverHelper,
                        tdsServerContext);

                    LogPreProcessorAction(owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext, "itgenssr109", sqlStatement, processed);
                    break;
                /*
                 SQL Server Management Studio 2021 18.12.1 V928.891 08/26/24 10:49:22.98 (SqlClient App Name: Microsoft SQL Server Management Studio - Query)
                 */
                case "SELECT\nCAST(\r\n        serverproperty(N'Servername')\r\n       AS sysname) AS [Name],\nCAST(\r\n        ISNULL(serverproperty(N'instancename'),N'')\r\n       AS sysname) AS [InstanceName]":
                    // Returns the server name and the instance name. ISNULL turns a null instance
                    // name, as on a default instance, into an empty string, so the column is never
                    // null.
                    processed = RunSsmsInitialQuery31(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        serverHelper,
                        tdsServerContext);

                    LogPreProcessorAction(owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext, "itgenssr110", sqlStatement, processed);
                    break;
                /*
                 SQL Server Management Studio 2021 18.12.1 V928.891 08/26/24 10:49:24.06 (SqlClient App Name: Microsoft SQL Server Management Studio - Query)
                 */
                case "SELECT\ndb_name() AS [Database_Name],\nSCHEMA_NAME(tbl.schema_id) AS [Schema],\ntbl.name AS [Name],\nCAST(\r\n case \r\n    when tbl.is_ms_shipped = 1 then 1\r\n    when (\r\n        select \r\n            major_id \r\n        from \r\n            sys.extended_properties \r\n        where \r\n            major_id = tbl.object_id and \r\n            minor_id = 0 and \r\n            class = 1 and \r\n            name = N'microsoft_database_tools_support') \r\n        is not null then 1\r\n    else 0\r\nend          \r\n             AS bit) AS [IsSystemObject],\ntbl.is_replicated AS [Replicated]\nFROM\nsys.tables AS tbl\nORDER BY\n[Database_Name] ASC,[Schema] ASC,[Name] ASC":
                    // Despite the handler's name, the statement lists tables of the current
                    // database: database name, schema, table name, IsSystemObject and Replicated,
                    // sorted by those three names. IsSystemObject is 1 for shipped tables or ones
                    // tagged with a 'microsoft_database_tools_support' extended property.
                    processed = RunSsmsInternalGetDatabasesVariant3(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        serverHelper,
                        tdsServerContext);

                    LogPreProcessorAction(owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext, "itgenssr111", sqlStatement, processed);
                    break;

                /*
                 SQL Server Management Studio 2021 18.12.1 V928.891 08/26/24 10:49:22.32 (SqlClient App Name: Microsoft SQL Server Management Studio - Query)
                 */
                case "SELECT SERVERPROPERTY('EngineEdition')":
                    // Bare property with no CAST and no alias, so the single column is unnamed,
                    // unlike the int-cast EngineEdition probes above.
                    processed = RunSsmsInitialQuery33(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        serverHelper,
                        tdsServerContext);

                    LogPreProcessorAction(owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext, "itgenssr112", sqlStatement, processed);
                    break;
                /*
                 SQL Server Management Studio 2021 18.12.1 V928.891 08/26/24 10:49:23.12 (SqlClient App Name: Microsoft SQL Server Management Studio - Query)
                 */
                case "SELECT CHARINDEX(N'_CS_', collation_name) from sys.databases WHERE name = 'master'":
                    // Position of '_CS_' in master's `collation_name`, returned as an int rather
                    // than converted to bit as in the line-445 probe, so a match yields the
                    // position itself, such as 18.
                    processed = RunSsmsInitialQuery34(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        serverHelper,
                        tdsServerContext);

                    LogPreProcessorAction(owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext, "itgenssr103", sqlStatement, processed);
                    break;

                /*
                 Microsoft SQL Server Management Studio 21.0.18.12.1 V928.891 02/19/25 12:27:09.07 (SqlClient App Name: Microsoft SQL Server Management Studio - Query)
                 */
                case @"SELECT SERVERPROPERTY('EngineEdition'), SERVERPROPERTY('productversion'), SERVERPROPERTY ('productlevel'), SERVERPROPERTY ('edition'), (SELECT CASE WHEN EXISTS (SELECT TOP 1 1 from [sys].[all_columns] WITH (NOLOCK) WHERE name = N'xml_index_type' AND OBJECT_ID(N'sys.xml_indexes') = object_id) THEN 1 ELSE 0 END AS SXI_PRESENT), @@MICROSOFTVERSION as [MicrosoftVersion]":
                    // Six unnamed-or-aliased columns in one row: edition number, product version,
                    // level, edition name, SXI_PRESENT (1 when `sys.xml_indexes` has an
                    // `xml_index_type` column, else 0) and MicrosoftVersion.
                    processed = RunSsmsInitialQuery35(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        serverHelper,
                        tdsServerContext);

                    LogPreProcessorAction(owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext, "itgenssr114", sqlStatement, processed);
                    break;

                /*
                 Microsoft SQL Server Management Studio 21.0.18.12.1 V928.891 02/19/25 12:27:09.14 (SqlClient App Name: Microsoft SQL Server Management Studio - Query)
                 */
                case @"select SERVERPROPERTY(N'Edition')":
                    // Edition name only, as one unnamed column. Other probes read the edition only
                    // inside larger statements.
                    processed = RunSsmsInitialQuery36(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        serverHelper,
                        tdsServerContext);

                    LogPreProcessorAction(owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext, "itgenssr115", sqlStatement, processed);
                    break;
                /*
                 Microsoft SQL Server Management Studio 21.0.18.12.1 V928.891 02/19/25 12:27:09.31 (SqlClient App Name: Microsoft SQL Server Management Studio - Query)
                 */
                case "SELECT\nCAST(\r\n        serverproperty(N'Servername')\r\n       AS sysname) AS [Name]":
                    // The same server-name expression as the line-458 probe without the
                    // InstanceName column, so a one-column reply is expected.
                    processed = RunSsmsInitialQuery37(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        serverHelper,
                        tdsServerContext);

                    LogPreProcessorAction(owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext, "itgenssr116", sqlStatement, processed);
                    break;
                /*
                 Microsoft SQL Server Management Studio 21.0.18.12.1 V928.891 02/19/25 12:27:51.67 (SqlClient App Name: Microsoft SQL Server Management Studio - Query)
                 */
                case @"select assemblies.name, types.assembly_class, ASSEMBLYPROPERTY(assemblies.name, 'VersionMajor') as version_major, ASSEMBLYPROPERTY(assemblies.name, 'VersionMinor') as version_minor, ASSEMBLYPROPERTY(assemblies.name, 'VersionBuild') as version_build, ASSEMBLYPROPERTY(assemblies.name, 'VersionRevision') as version_revision, ASSEMBLYPROPERTY(assemblies.name, 'CultureInfo') as culture_info, ASSEMBLYPROPERTY(assemblies.name, 'PublicKey') as public_key, is_nullable, is_fixed_length, max_length from sys.assemblies as assemblies  join sys.assembly_types as types on assemblies.assembly_id = types.assembly_id ": // with the space at the end!
                    // Lists CLR assembly types with their assembly version parts, culture, public
                    // key and type size and nullability. The key text ends in a trailing space, so
                    // a copy without it falls to the default section.
                    processed = RunSsmsInitialQuery38(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        serverHelper,
                        tdsServerContext);

                    LogPreProcessorAction(owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext, "itgenssr117", sqlStatement, processed);
                    break;
                /*
                 Microsoft SQL Server Management Studio 21.0.18.12.1 V928.891 02/19/25 12:27:51.74 (SqlClient App Name: Microsoft SQL Server Management Studio - Query)
                 */
                case @"select name, is_nullable, max_length from sys.types where is_table_type = 1":
                    // Name, nullability and max length of every user-defined table type from
                    // `sys.types`.
                    processed = RunSsmsInitialQuery39(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        serverHelper,
                        tdsServerContext);

                    LogPreProcessorAction(owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext, "itgenssr118", sqlStatement, processed);
                    break;
                /*
                 Microsoft SQL Server Management Studio 21.0.18.12.1 V928.891 02/19/25 12:27:51.90 (SqlClient App Name: Microsoft SQL Server Management Studio - Query)
                 */
                case "\r\n        declare @MasterPath nvarchar(512)\r\n        declare @LogPath nvarchar(512)\r\n        declare @ErrorLog nvarchar(512)\r\n        declare @ErrorLogPath nvarchar(512)\r\n        declare @Slash varchar = convert(varchar, serverproperty('PathSeparator'))\r\n        if (SERVERPROPERTY('EngineEdition') = 8 /* SQL Managed Instance */)\r\n        begin\r\n          select @MasterPath=substring(physical_name, 1, len(physical_name) - charindex(@Slash, reverse(physical_name))) from master.sys.database_files where file_id = 1\r\n          select @LogPath=substring(physical_name, 1, len(physical_name) - charindex(@Slash, reverse(physical_name))) from master.sys.database_files where file_id = 2\r\n        end\r\n        else\r\n        begin\r\n          select @MasterPath=substring(physical_name, 1, len(physical_name) - charindex(@Slash, reverse(physical_name))) from master.sys.database_files where name=N'master'\r\n          select @LogPath=substring(physical_name, 1, len(physical_name) - charindex(@Slash, reverse(physical_name))) from master.sys.database_files where name=N'mastlog'\r\n        end\r\n        select @ErrorLog=cast(SERVERPROPERTY(N'errorlogfilename') as nvarchar(512))\r\n        select @ErrorLogPath=IIF(@ErrorLog IS NULL, N'', substring(@ErrorLog, 1, len(@ErrorLog) - charindex(@Slash, reverse(@ErrorLog))))\r\n      \n\n\r\n        declare @SmoRoot nvarchar(512)\r\n        exec master.dbo.xp_instance_regread N'HKEY_LOCAL_MACHINE', N'SOFTWARE\\Microsoft\\MSSQLServer\\Setup', N'SQLPath', @SmoRoot OUTPUT\r\n      \n\n\nSELECT\nCAST(case when 'a' <> 'A' then 1 else 0 end AS bit) AS [IsCaseSensitive],\n@@MAX_PRECISION AS [MaxPrecision],\n@ErrorLogPath AS [ErrorLogPath],\n@SmoRoot AS [RootDirectory],\nSERVERPROPERTY('PathSeparator') AS [PathSeparator],\nCAST(FULLTEXTSERVICEPROPERTY('IsFullTextInstalled') AS bit) AS [IsFullTextInstalled],\n@LogPath AS [MasterDBLogPath],\n@MasterPath AS [MasterDBPath],\nSERVERPROPERTY(N'ProductVersion') AS [VersionString],\nCAST(SERVERPROPERTY(N'Edition') AS sysname) AS [Edition],\nCAST(SERVERPROPERTY(N'ProductLevel') AS sysname) AS [ProductLevel],\nCAST(SERVERPROPERTY('IsSingleUser') AS bit) AS [IsSingleUser],\nCAST(SERVERPROPERTY('EngineEdition') AS int) AS [EngineEdition],\nconvert(sysname, serverproperty(N'collation')) AS [Collation],\nCAST(ISNULL(SERVERPROPERTY(N'MachineName'),N'') AS sysname) AS [NetName],\nCAST(ISNULL(SERVERPROPERTY('IsClustered'),N'') AS bit) AS [IsClustered],\nSERVERPROPERTY(N'ResourceVersion') AS [ResourceVersionString],\nSERVERPROPERTY(N'ResourceLastUpdateDateTime') AS [ResourceLastUpdateDateTime],\nSERVERPROPERTY(N'CollationID') AS [CollationID],\nSERVERPROPERTY(N'ComparisonStyle') AS [ComparisonStyle],\nSERVERPROPERTY(N'SqlCharSet') AS [SqlCharSet],\nSERVERPROPERTY(N'SqlCharSetName') AS [SqlCharSetName],\nSERVERPROPERTY(N'SqlSortOrder') AS [SqlSortOrder],\nSERVERPROPERTY(N'SqlSortOrderName') AS [SqlSortOrderName],\nSERVERPROPERTY(N'BuildClrVersion') AS [BuildClrVersionString],\nISNULL(SERVERPROPERTY(N'ComputerNamePhysicalNetBIOS'),N'') AS [ComputerNamePhysicalNetBIOS],\nCAST(SERVERPROPERTY('IsPolyBaseInstalled') AS bit) AS [IsPolyBaseInstalled]":
                    processed = RunSsmsInitialQuery48(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        serverHelper,
                        tdsServerContext);

                    // Besides server properties, the batch derives folders by cutting a path after
                    // its last separator: `substring(p, 1, len(p) - charindex(@Slash,
                    // reverse(p)))`. For 'D:\db\master.mdf' (length 16) the reversed string has
                    // '\' at position 11, giving substring(1, 5) = 'D:\db'. It also reads the root
                    // directory from the registry.
                    LogPreProcessorAction(owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext, "itgenssr128", sqlStatement, processed);
                    break;
                /*
                 Microsoft SQL Server Management Studio 21.0.18.12.1 V928.891 02/19/25 12:27:52.25 (SqlClient App Name: Microsoft SQL Server Management Studio - Query)
                 */
                case "\r\n        declare @HkeyLocal nvarchar(18)\r\n        declare @ServicesRegPath nvarchar(34)\r\n        declare @SqlServiceRegPath sysname\r\n        declare @BrowserServiceRegPath sysname\r\n        declare @MSSqlServerRegPath nvarchar(31)\r\n        declare @InstanceNamesRegPath nvarchar(59)\r\n        declare @InstanceRegPath sysname\r\n        declare @SetupRegPath sysname\r\n        declare @NpRegPath sysname\r\n        declare @TcpRegPath sysname\r\n        declare @RegPathParams sysname\r\n        declare @FilestreamRegPath sysname\r\n\r\n        select @HkeyLocal=N'HKEY_LOCAL_MACHINE'\r\n\r\n        -- Instance-based paths\r\n        select @MSSqlServerRegPath=N'SOFTWARE\\Microsoft\\MSSQLServer'\r\n        select @InstanceRegPath=@MSSqlServerRegPath + N'\\MSSQLServer'\r\n        select @FilestreamRegPath=@InstanceRegPath + N'\\Filestream'\r\n        select @SetupRegPath=@MSSqlServerRegPath + N'\\Setup'\r\n        select @RegPathParams=@InstanceRegPath+'\\Parameters'\r\n\r\n        -- Services\r\n        select @ServicesRegPath=N'SYSTEM\\CurrentControlSet\\Services'\r\n        select @SqlServiceRegPath=@ServicesRegPath + N'\\MSSQLSERVER'\r\n        select @BrowserServiceRegPath=@ServicesRegPath + N'\\SQLBrowser'\r\n\r\n        -- InstanceId setting\r\n        select @InstanceNamesRegPath=N'SOFTWARE\\Microsoft\\Microsoft SQL Server\\Instance Names\\SQL'\r\n\r\n        -- Network settings\r\n        select @NpRegPath=@InstanceRegPath + N'\\SuperSocketNetLib\\Np'\r\n        select @TcpRegPath=@InstanceRegPath + N'\\SuperSocketNetLib\\Tcp'\r\n      \n\n\r\n        declare @SmoAuditLevel int\r\n        exec master.dbo.xp_instance_regread @HkeyLocal, @InstanceRegPath, N'AuditLevel', @SmoAuditLevel OUTPUT\r\n      \n\n\r\n        declare @NumErrorLogs int\r\n        exec master.dbo.xp_instance_regread @HkeyLocal, @InstanceRegPath, N'NumErrorLogs', @NumErrorLogs OUTPUT\r\n      \n\n\r\n        declare @SmoLoginMode int\r\n        exec master.dbo.xp_instance_regread @HkeyLocal, @InstanceRegPath, N'LoginMode', @SmoLoginMode OUTPUT\r\n      \n\n\r\n        declare @SmoMailProfile nvarchar(512)\r\n        exec master.dbo.xp_instance_regread @HkeyLocal, @InstanceRegPath, N'MailAccountName', @SmoMailProfile OUTPUT\r\n      \n\n\r\n        declare @BackupDirectory nvarchar(512)\r\n        if 1=isnull(cast(SERVERPROPERTY('IsLocalDB') as bit), 0)\r\n        select @BackupDirectory=cast(SERVERPROPERTY('instancedefaultdatapath') as nvarchar(512))\r\n        else\r\n        exec master.dbo.xp_instance_regread @HkeyLocal, @InstanceRegPath, N'BackupDirectory', @BackupDirectory OUTPUT\r\n      \n\n\r\n        declare @SmoPerfMonMode int\r\n        exec master.dbo.xp_instance_regread @HkeyLocal, @InstanceRegPath, N'Performance', @SmoPerfMonMode OUTPUT\r\n\r\n        if @SmoPerfMonMode is null\r\n        begin\r\n        set @SmoPerfMonMode = 1000\r\n        end\r\n      \n\n\r\n        declare @InstallSqlDataDir nvarchar(512)\r\n        exec master.dbo.xp_instance_regread @HkeyLocal, @SetupRegPath, N'SQLDataRoot', @InstallSqlDataDir OUTPUT\r\n      \n\n\r\n        declare @MasterPath nvarchar(512)\r\n        declare @LogPath nvarchar(512)\r\n        declare @ErrorLog nvarchar(512)\r\n        declare @ErrorLogPath nvarchar(512)\r\n        declare @Slash varchar = convert(varchar, serverproperty('PathSeparator'))\r\n        select @MasterPath=substring(physical_name, 1, len(physical_name) - charindex(@Slash, reverse(physical_name))) from master.sys.database_files where file_id = 1\r\n        select @LogPath=substring(physical_name, 1, len(physical_name) - charindex(@Slash, reverse(physical_name))) from master.sys.database_files where file_id = 2\r\n        select @ErrorLog=cast(SERVERPROPERTY(N'errorlogfilename') as nvarchar(512))\r\n        select @ErrorLogPath=IIF(@ErrorLog IS NULL, N'', substring(@ErrorLog, 1, len(@ErrorLog) - charindex(@Slash, reverse(@ErrorLog))))\r\n      \n\n\r\n        declare @SmoRoot nvarchar(512)\r\n        exec master.dbo.xp_instance_regread @HkeyLocal, @SetupRegPath, N'SQLPath', @SmoRoot OUTPUT\r\n      \n\n\r\n        declare @ServiceStartMode int\r\n        EXEC master.sys.xp_instance_regread @HkeyLocal, @SqlServiceRegPath, N'Start', @ServiceStartMode OUTPUT\r\n      \n\n\r\n        declare @ServiceAccount nvarchar(512)\r\n        EXEC master.sys.xp_instance_regread @HkeyLocal, @SqlServiceRegPath, N'ObjectName', @ServiceAccount OUTPUT\r\n      \n\n\r\n        declare @NamedPipesEnabled int\r\n        exec master.dbo.xp_instance_regread @HkeyLocal, @NpRegPath, N'Enabled', @NamedPipesEnabled OUTPUT\r\n      \n\n\r\n        declare @TcpEnabled int\r\n        EXEC master.sys.xp_instance_regread @HkeyLocal, @TcpRegPath, N'Enabled', @TcpEnabled OUTPUT\r\n      \n\n\r\n        declare @InstallSharedDirectory nvarchar(512)\r\n        EXEC master.sys.xp_instance_regread @HkeyLocal, @SetupRegPath, N'SQLPath', @InstallSharedDirectory OUTPUT\r\n      \n\n\r\n        declare @SqlGroup nvarchar(512)\r\n        exec master.dbo.xp_instance_regread @HkeyLocal, @SetupRegPath, N'SQLGroup', @SqlGroup OUTPUT\r\n      \n\n\r\n        declare @FilestreamLevel int\r\n        exec master.dbo.xp_instance_regread @HkeyLocal, @FilestreamRegPath, N'EnableLevel', @FilestreamLevel OUTPUT\r\n      \n\n\r\n        declare @FilestreamShareName nvarchar(512)\r\n        exec master.dbo.xp_instance_regread @HkeyLocal, @FilestreamRegPath, N'ShareName', @FilestreamShareName OUTPUT\r\n      \n\n\r\n        declare @cluster_name nvarchar(128)\r\n        declare @quorum_type tinyint\r\n        declare @quorum_state tinyint\r\n        BEGIN TRY\r\n        SELECT @cluster_name = cluster_name,\r\n        @quorum_type = quorum_type,\r\n        @quorum_state = quorum_state\r\n        FROM sys.dm_hadr_cluster\r\n        END TRY\r\n        BEGIN CATCH\r\n          IF(ERROR_NUMBER() NOT IN (297,300, 15562, 371))\r\n        BEGIN\r\n        THROW\r\n        END\r\n        END CATCH\r\n      \n\nSELECT\n@SmoAuditLevel AS [AuditLevel],\nISNULL(@NumErrorLogs, -1) AS [NumberOfLogFiles],\n(case when @SmoLoginMode < 3 then @SmoLoginMode else 9 end) AS [LoginMode],\nISNULL(@SmoMailProfile,N'') AS [MailProfile],\n@BackupDirectory AS [BackupDirectory],\n@SmoPerfMonMode AS [PerfMonMode],\nISNULL(@InstallSqlDataDir,N'') AS [InstallDataDirectory],\nCAST(@@SERVICENAME AS sysname) AS [ServiceName],\n@ErrorLogPath AS [ErrorLogPath],\n@SmoRoot AS [RootDirectory],\nCAST(case when 'a' <> 'A' then 1 else 0 end AS bit) AS [IsCaseSensitive],\n@@MAX_PRECISION AS [MaxPrecision],\nCAST(FULLTEXTSERVICEPROPERTY('IsFullTextInstalled') AS bit) AS [IsFullTextInstalled],\nSERVERPROPERTY(N'ProductVersion') AS [VersionString],\nCAST(SERVERPROPERTY(N'Edition') AS sysname) AS [Edition],\nCAST(SERVERPROPERTY(N'ProductLevel') AS sysname) AS [ProductLevel],\nCAST(ISNULL(SERVERPROPERTY(N'ProductUpdateLevel'), N'') AS sysname) AS [ProductUpdateLevel],\nCAST(SERVERPROPERTY('IsSingleUser') AS bit) AS [IsSingleUser],\nCAST(SERVERPROPERTY('EngineEdition') AS int) AS [EngineEdition],\nconvert(sysname, serverproperty(N'collation')) AS [Collation],\nCAST(ISNULL(SERVERPROPERTY('IsClustered'), 0) AS bit) AS [IsClustered],\nCAST(ISNULL(SERVERPROPERTY(N'MachineName'), N'') AS sysname) AS [NetName],\nISNULL(SERVERPROPERTY(N'ComputerNamePhysicalNetBIOS'),N'') AS [ComputerNamePhysicalNetBIOS],\nISNULL(@ServiceStartMode,2) AS [ServiceStartMode],\n@LogPath AS [MasterDBLogPath],\n@MasterPath AS [MasterDBPath],\nSERVERPROPERTY('instancedefaultdatapath') AS [DefaultFile],\nSERVERPROPERTY('instancedefaultlogpath') AS [DefaultLog],\nSERVERPROPERTY(N'ResourceVersion') AS [ResourceVersionString],\nSERVERPROPERTY(N'ResourceLastUpdateDateTime') AS [ResourceLastUpdateDateTime],\nSERVERPROPERTY(N'CollationID') AS [CollationID],\nSERVERPROPERTY(N'ComparisonStyle') AS [ComparisonStyle],\nSERVERPROPERTY(N'SqlCharSet') AS [SqlCharSet],\nSERVERPROPERTY(N'SqlCharSetName') AS [SqlCharSetName],\nSERVERPROPERTY(N'SqlSortOrder') AS [SqlSortOrder],\nSERVERPROPERTY(N'SqlSortOrderName') AS [SqlSortOrderName],\nSERVERPROPERTY(N'BuildClrVersion') AS [BuildClrVersionString],\nISNULL(@ServiceAccount,N'') AS [ServiceAccount],\nCAST(@NamedPipesEnabled AS bit) AS [NamedPipesEnabled],\nCAST(@TcpEnabled AS bit) AS [TcpEnabled],\nISNULL(@InstallSharedDirectory,N'') AS [InstallSharedDirectory],\nISNULL(suser_sname(sid_binary(ISNULL(@SqlGroup,N''))),N'') AS [SqlDomainGroup],\ncase when 1=msdb.dbo.fn_syspolicy_is_automation_enabled() and exists (select * from msdb.dbo.syspolicy_system_health_state  where target_query_expression_with_id like 'Server%' ) then 1 else 0 end AS [PolicyHealthState],\n@FilestreamLevel AS [FilestreamLevel],\nISNULL(@FilestreamShareName,N'') AS [FilestreamShareName],\n-1 AS [TapeLoadWaitTime],\nCAST(SERVERPROPERTY(N'IsHadrEnabled') AS bit) AS [IsHadrEnabled],\nSERVERPROPERTY(N'HADRManagerStatus') AS [HadrManagerStatus],\nISNULL(@cluster_name, '') AS [ClusterName],\nISNULL(@quorum_type, 4) AS [ClusterQuorumType],\nISNULL(@quorum_state, 3) AS [ClusterQuorumState],\nSUSER_SID(@ServiceAccount, 0) AS [ServiceAccountSid],\nCAST(SERVERPROPERTY('IsPolyBaseInstalled') AS bit) AS [IsPolyBaseInstalled],\nCAST(\r\n        serverproperty(N'Servername')\r\n       AS sysname) AS [Name],\nCAST(\r\n        ISNULL(serverproperty(N'instancename'),N'')\r\n       AS sysname) AS [InstanceName],\nCAST(0x0001 AS int) AS [Status],\nSERVERPROPERTY('PathSeparator') AS [PathSeparator],\n0 AS [IsContainedAuthentication],\nCAST(null AS int) AS [ServerType]":
                    processed = RunSsmsInitialQuery49(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        serverHelper,
                        tdsServerContext);

                    // The reply must cover many settings the batch reads from the registry and
                    // `sys.dm_hadr_cluster`, with ISNULL defaults: NumberOfLogFiles -1,
                    // ServiceStartMode 2, quorum type 4, quorum state 3, and PerfMonMode 1000 when
                    // unset. LoginMode keeps values below 3 and reports anything else as 9, so 2
                    // stays 2 and 3 becomes 9.
                    LogPreProcessorAction(owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext, "itgenssr129", sqlStatement, processed);
                    break;
                case "select SERVERPROPERTY('ProductLevel');":
                case "select SERVERPROPERTY('ProductLevel');\r\n":
                    // A single result set with ProductLevel. Both label forms share this handler
                    // and log code.
                    processed = RunSsmsInitialQuery50(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        serverHelper,
                        tdsServerContext);

                    // Logged like every recognised text, with the exact variant kept in the
                    // statement argument.
                    LogPreProcessorAction(owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext, "itgenssr130", sqlStatement, processed);
                    break;
                default:
                    // Unrecognised text is not logged here and yields null, leaving any further
                    // handling to the caller.
                    processed = null;
                    break;
            }

            // Either the matched handler's stream or null. `sqlStatement` is passed by reference
            // but is only read in this method.
            return processed;
        }
    }
}
