/*
 * Picks a prepared result for a client tool's query by matching its exact text. DispatchQuery
 * compares the incoming SQL with literal strings in a switch. On a match it hands the same context
 * objects it received to one result builder. In the first four groups of cases it also passes the
 * builder's tokens and a label to LogSql before returning them. Text that matches no case yields
 * null. The constants hold further fixed query texts, length limits and session scripts.
 */
using System.Collections.Generic;
using Draritix.Basics;
using Draritix.UniversalSQL.Server;
using Draritix.UniversalSQL.Server.Integration;
using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Tokens;

namespace App.JobServer.Tokens
{
    /// <summary>
    /// Returns prepared result tokens for well-known metadata and session queries sent by SQL Server client tools.
    /// Returns null when the query is not recognized.
    /// </summary>
    internal static partial class FilterClosures
    {
        /// <summary>
        /// Each query constant is a complete statement, including its inline comment label. The
        /// longer ones keep their \r\n breaks, so every character of the text is fixed.
        /// </summary>
        private const string LanguageIdQuery = "select /* itgenspr067 */ @@langid";
        private const string ProductVersionQuery = "select /* itgenspr071 */ cast(serverproperty('ProductVersion') as varchar)";
        private const string ServerVersionQuery = "select /* itgenspr070 */ @@version";
        private const string EngineEditionQuery = "select /* itgenspr064 */ serverproperty('EngineEdition')";
        private const string ServerNameQuery = "select /* itgenspr069 */ coalesce(@@servername, serverproperty('servername'))";
        /// <summary>
        /// Returns one row per database for which has_dbaccess is 1, and repeats the current
        /// database name as a second column on every row.
        /// </summary>
        private const string DatabaseListQuery = "select /* itgenspr061 */ dbe.name db_name, db_name() current_db_name from sys.databases dbe where has_dbaccess(dbe.name) = 1";
        private const string CurrentDatabaseQuery = "select /* itgenspr060 */ db_name()";
        /// <summary>
        /// Selects nine columns from sys.databases and filters on db_name(), so it yields one row
        /// for the connection's current database.
        /// </summary>
        private const string ServerInfoQuery = "select /* itgenspr065 */ serverproperty('ServerName')\r\n,      @@spid\r\n,      cast(serverproperty('Edition') as varchar) + ' ' + cast(serverproperty('ProductVersion') as varchar)\r\n,      cast(serverproperty('ProductVersion') as varchar)\r\n,      suser_name()\r\n,      dbe.compatibility_level\r\n,      dbe.collation_name\r\n,      serverproperty('Collation')\r\n,      dbe.name\r\nfrom   sys.databases dbe\r\nwhere  dbe.name = db_name()\r\n";
        /// <summary>
        /// Unlike ServerInfoQuery there is no where clause, so this lists the name and collation of
        /// every row in sys.databases.
        /// </summary>
        private const string DatabaseCollationQuery = "select /* itgenspr085 */ dbe.name\r\n,      dbe.collation_name\r\nfrom   sys.databases dbe\r\n";
        private const int SysNameLength = 128;
        private const int ShortStringLength = 254;
        private const int NVarCharMaxLength = 4000;
        private const short TypeCodeFirst = 91;
        private const short TypeCodeSecond = 92;
        private const short TypeCodeThird = 93;
        private const short TypeCodeNine = 9;
        private const short TypeCodeTen = 10;
        private const short TypeCodeEleven = 11;
        /// <summary>
        /// SET FMTONLY ON makes SQL Server return column metadata without rows, so a statement with
        /// this prefix describes the shape of a TOP 1 result.
        /// </summary>
        private const string SchemaOnlyPrefix = "set fmtonly on SELECT TOP 1";
        /// <summary>
        /// Sets year-month-day date parsing, Monday as the first weekday (datefirst 1) and
        /// read-uncommitted isolation; the statements are separated by \n.
        /// </summary>
        private const string SessionSetupScript = "set dateformat ymd\nset datefirst 1\nset transaction isolation level read uncommitted\n";
        /// <summary>
        /// Turns FMTONLY off and then back on, leaving it on at the end; the text begins with a
        /// space.
        /// </summary>
        private const string FmtOnlyToggleScript = " SET FMTONLY OFF; SET FMTONLY ON;";

        /// <summary>
        /// Returns the tokens of the matching builder, or null when sql equals no case. A null sql
        /// also falls to the default branch, because no case matches null. Matching uses C# string
        /// equality, which is ordinal and case-sensitive. Any change in spacing, letter case, line
        /// endings or comment text therefore misses. For example, a \n-only copy of a \r\n case
        /// gets null. Every builder receives all six context arguments unchanged.
        /// </summary>
        private static IAsyncEnumerable<Token> DispatchQuery(GlobalState gs, ExecutionOptions eo, SqlExecutionStep sqlExecutionStep, ITdsServerHelper serverPhysicalConnection, TdsServerContext tdsServerContext, TdsVersion tdsVersion, ref string sql)
        {
            // Fully qualified Token type, the same one the method's declared return type resolves
            // to through the TdsLib.Tokens using directive.
            IAsyncEnumerable<Microsoft.Data.Tools.TdsLib.Tokens.Token> tokensToReturn;

            // One builder per recognised text; several texts share a builder by stacking case
            // labels.
            switch (sql)
            {
                // Two variants differ only by WITH (NOLOCK) on sys.all_columns, so both spellings
                // get the same product-version result.
                case "SELECT SERVERPROPERTY('EngineEdition'), SERVERPROPERTY('productversion'), SERVERPROPERTY ('productlevel'), SERVERPROPERTY ('edition'), SERVERPROPERTY ('MachineName'), SERVERPROPERTY ('ServerName'), (SELECT CASE WHEN EXISTS (SELECT TOP 1 1 from [sys].[all_columns] WITH (NOLOCK) WHERE name = N'xml_index_type' AND OBJECT_ID(N'sys.xml_indexes') = object_id) THEN 1 ELSE 0 END AS SXI_PRESENT)":
                case "SELECT SERVERPROPERTY('EngineEdition'), SERVERPROPERTY('productversion'), SERVERPROPERTY ('productlevel'), SERVERPROPERTY ('edition'), SERVERPROPERTY ('MachineName'), SERVERPROPERTY ('ServerName'), (SELECT CASE WHEN EXISTS (SELECT TOP 1 1 from [sys].[all_columns] WHERE name = N'xml_index_type' AND OBJECT_ID(N'sys.xml_indexes') = object_id) THEN 1 ELSE 0 END AS SXI_PRESENT)":
                    // Builds the tokens first, so LogSql receives the same sequence the method
                    // returns.
                    tokensToReturn = productVersionQueryResult(gs, eo, sqlExecutionStep, serverPhysicalConnection, tdsServerContext, tdsVersion);
                    // The literal label passed here, and in the next three logged cases, is
                    // distinct per group, so a logged entry can be told apart by group.
                    LogSql(gs, eo, sqlExecutionStep, serverPhysicalConnection, tdsServerContext, "itgenssr131", sql, tokensToReturn);
                    break;
                // Reads session ANSI_NULLS and QUOTED_IDENTIFIER values; ISNULL defaults them to 0
                // and 1.
                case "SELECT ISNULL(SESSIONPROPERTY ('ANSI_NULLS'), 0), ISNULL(SESSIONPROPERTY ('QUOTED_IDENTIFIER'), 1)":
                    tokensToReturn = sessionValuesQueryResult(gs, eo, sqlExecutionStep, serverPhysicalConnection, tdsServerContext, tdsVersion);
                    LogSql(gs, eo, sqlExecutionStep, serverPhysicalConnection, tdsServerContext, "itgenssr132", sql, tokensToReturn);
                    break;
                // This label and the next are two different batches of SET statements. Both end in
                // the same setStatementsQueryResult call, so either spelling gets the same answer.
                case
                    "SET ROWCOUNT 0 SET TEXTSIZE 2147483647 SET NOCOUNT OFF SET CONCAT_NULL_YIELDS_NULL ON SET ARITHABORT ON SET LOCK_TIMEOUT -1 SET QUERY_GOVERNOR_COST_LIMIT -1 SET DEADLOCK_PRIORITY NORMAL SET TRANSACTION ISOLATION LEVEL READ COMMITTED  SET ANSI_NULLS ON SET ANSI_NULL_DFLT_ON ON SET ANSI_PADDING ON SET ANSI_WARNINGS ON SET CURSOR_CLOSE_ON_COMMIT OFF SET IMPLICIT_TRANSACTIONS OFF SET QUOTED_IDENTIFIER ON":
                case "SET ANSI_NULLS, ANSI_PADDING, ANSI_WARNINGS, ARITHABORT, CONCAT_NULL_YIELDS_NULL, QUOTED_IDENTIFIER ON;\r\nSET NUMERIC_ROUNDABORT OFF;":
                    tokensToReturn = setStatementsQueryResult(gs, eo, sqlExecutionStep, serverPhysicalConnection, tdsServerContext, tdsVersion);
                    LogSql(gs, eo, sqlExecutionStep, serverPhysicalConnection, tdsServerContext, "itgenssr133", sql, tokensToReturn);
                    break;
                // Top ten user databases by data file size; the sizes are in MB because size
                // counts 8 KB pages (size * 8.0 / 1024).
                case
                    "with fs\nas\n(\n    select database_id, type, size * 8.0 / 1024 size\n    from sys.master_files\n)\nselect top 10\n    name,\n    (select sum(size) from fs where type = 0 and fs.database_id = db.database_id) DataFileSizeMB,\n    (select sum(size) from fs where type = 1 and fs.database_id = db.database_id) LogFileSizeMB\nfrom sys.databases db\nwhere database_id > 4\norder by DataFileSizeMB desc\n":
                    tokensToReturn = fsDatabasesQueryResult(gs, eo, sqlExecutionStep, serverPhysicalConnection, tdsServerContext, tdsVersion);
                    // This is the last case that calls LogSql; the cases below return their tokens
                    // without it.
                    LogSql(gs, eo, sqlExecutionStep, serverPhysicalConnection, tdsServerContext, "itgenssr134", sql, tokensToReturn);
                    break;
                // Counts user databases by last backup age against a 24-hour threshold held in
                // @condition, into three columns: within, older, none.
                case
                    "declare @condition tinyint;\nSET @condition = 24;\nwith\n    backupInsight_cte (database_id, last_backup, health_check)\n    as\n    (\n        select d.database_id, max(b.backup_start_date) AS last_backup, case when (datediff( hh , max(b.backup_start_date) , getdate()) < @condition) then 1 else 0 end as health_check\n        from sys.databases as d left join msdb..backupset as b on d.name = b.database_name\n        where d.database_id > 4\n        group by d.database_id\n    )\nselect\n    coalesce(sum(health_check),0) [Within 24hrs],\n    coalesce(sum(case when health_check = 0 AND last_backup IS NOT NULL then 1 else 0 end),0) [Older than 24hrs],\n    coalesce(sum(case when health_check = 0 AND last_backup IS NULL then 1 else 0 end),0) [No backup found]\nfrom backupInsight_cte":
                    tokensToReturn = backupInsightQueryResult(gs, eo, sqlExecutionStep, serverPhysicalConnection, tdsServerContext, tdsVersion);
                    // No LogSql call in this branch, so the tokens go straight to the return.
                    break;
                // Asks for CONTEXT_INFO converted to NVARCHAR(36).
                case "SELECT CONVERT(NVARCHAR(36), CONTEXT_INFO())":
                    tokensToReturn = contextInfoQueryResult(gs, eo, sqlExecutionStep, serverPhysicalConnection, tdsServerContext, tdsVersion);
                    break;
                // Shares setStatementsQueryResult with the two SET batches above, but this branch
                // does not call LogSql.
                case "SET ANSI_NULLS,QUOTED_IDENTIFIER ON":
                    tokensToReturn = setStatementsQueryResult(gs, eo, sqlExecutionStep, serverPhysicalConnection, tdsServerContext, tdsVersion);
                    break;
                // Reads six host columns from sys.dm_os_host_info.
                case
                    "SELECT [host_platform], [host_distribution], [host_release], [host_service_pack_level], [host_sku], [os_language_version] FROM sys.dm_os_host_info":
                    tokensToReturn = hostInfoQueryResult(gs, eo, sqlExecutionStep, serverPhysicalConnection, tdsServerContext, tdsVersion);
                    break;
                // This script and the next are identical up to the final SELECT. This one reads
                // ProcessorCount as [Processors], the next reads PhysicalMemory. Editing the
                // shared body of one without the other makes them diverge.
                case
                    "\r\n          create table #SVer(ID int,  Name  sysname, Internal_Value int, Value nvarchar(512))\r\n          insert #SVer exec master.dbo.xp_msver\r\n          insert #SVer select t.*\r\n          from sys.dm_os_host_info\r\n          CROSS APPLY (\r\n          VALUES\r\n          (1001, 'host_platform', 0, host_platform),\r\n          (1002, 'host_distribution', 0, host_distribution),\r\n          (1003, 'host_release', 0, host_release),\r\n          (1004, 'host_service_pack_level', 0, host_service_pack_level),\r\n          (1005, 'host_sku', host_sku, ''),\r\n          (1006, 'HardwareGeneration', '', ''),\r\n          (1007, 'ServiceTier', '', ''),\r\n          (1008, 'ReservedStorageSizeMB', '0', '0'),\r\n          (1009, 'UsedStorageSizeMB', '0', '0')\r\n          ) t(id, [name], internal_value, [value])\r\n        \r\n          -- Managed Instance-specific properties\r\n          if (SERVERPROPERTY('EngineEdition') = 8)\r\n          begin\r\n          DECLARE @gen4memoryPerCoreMB float = 7168.0\r\n          DECLARE @gen5memoryPerCoreMB float = 5223.0\r\n          DECLARE @physicalMemory float\r\n          DECLARE @virtual_core_count int\r\n          DECLARE @reservedStorageSize bigint\r\n          DECLARE @usedStorageSize decimal(18,2)\r\n          DECLARE @hwGeneration nvarchar(128)\r\n          DECLARE @serviceTier nvarchar(128)\r\n          SET @physicalMemory = (SELECT TOP 1 [virtual_core_count] *\r\n          (\r\n          CASE WHEN [hardware_generation] = 'Gen4' THEN @gen4memoryPerCoreMB\r\n          WHEN [hardware_generation] = 'Gen5' THEN @gen5memoryPerCoreMB\r\n          ELSE 0 END\r\n          )\r\n          FROM master.sys.server_resource_stats\r\n          ORDER BY start_time DESC)\r\n        \r\n          IF (@physicalMemory <> 0) \r\n          BEGIN\r\n            UPDATE #SVer SET [Internal_Value] =  @physicalMemory WHERE Name = N'PhysicalMemory'\r\n            UPDATE #SVer SET [Value] = CONCAT( @physicalMemory, ' (',  @physicalMemory * 1024, ')') WHERE Name = N'PhysicalMemory'\r\n          END\r\n          UPDATE #SVer SET [Internal_Value] = (SELECT TOP 1 [virtual_core_count] FROM master.sys.server_resource_stats ORDER BY start_time desc) WHERE Name = N'ProcessorCount'\r\n          UPDATE #SVer SET [Value] = [Internal_Value] WHERE Name = N'ProcessorCount'\r\n\r\n          SELECT TOP 1\r\n            @hwGeneration = [hardware_generation],\r\n            @serviceTier =[sku],\r\n            @virtual_core_count = [virtual_core_count],\r\n            @reservedStorageSize = [reserved_storage_mb],\r\n            @usedStorageSize = [storage_space_used_mb]\r\n          FROM master.sys.server_resource_stats\r\n          ORDER BY [start_time] DESC\r\n\r\n          UPDATE #SVer SET [Value] = @hwGeneration WHERE Name = N'HardwareGeneration'\r\n          UPDATE #SVer SET [Value] = @serviceTier WHERE Name = N'ServiceTier'\r\n          UPDATE #SVer SET [Value] = @reservedStorageSize WHERE Name = N'ReservedStorageSizeMB'\r\n          UPDATE #SVer SET [Value] = @usedStorageSize WHERE Name = N'UsedStorageSizeMB'\r\n        end\r\n      \n\nSELECT\n(select Internal_Value from #SVer where Name = N'ProcessorCount') AS [Processors]\n\r\n        drop table #SVer\r\n      \n":
                    tokensToReturn = systemInfoProcessorsQueryResult(gs, eo, sqlExecutionStep, serverPhysicalConnection, tdsServerContext, tdsVersion);
                    break;
                case
                    "\r\n          create table #SVer(ID int,  Name  sysname, Internal_Value int, Value nvarchar(512))\r\n          insert #SVer exec master.dbo.xp_msver\r\n          insert #SVer select t.*\r\n          from sys.dm_os_host_info\r\n          CROSS APPLY (\r\n          VALUES\r\n          (1001, 'host_platform', 0, host_platform),\r\n          (1002, 'host_distribution', 0, host_distribution),\r\n          (1003, 'host_release', 0, host_release),\r\n          (1004, 'host_service_pack_level', 0, host_service_pack_level),\r\n          (1005, 'host_sku', host_sku, ''),\r\n          (1006, 'HardwareGeneration', '', ''),\r\n          (1007, 'ServiceTier', '', ''),\r\n          (1008, 'ReservedStorageSizeMB', '0', '0'),\r\n          (1009, 'UsedStorageSizeMB', '0', '0')\r\n          ) t(id, [name], internal_value, [value])\r\n        \r\n          -- Managed Instance-specific properties\r\n          if (SERVERPROPERTY('EngineEdition') = 8)\r\n          begin\r\n          DECLARE @gen4memoryPerCoreMB float = 7168.0\r\n          DECLARE @gen5memoryPerCoreMB float = 5223.0\r\n          DECLARE @physicalMemory float\r\n          DECLARE @virtual_core_count int\r\n          DECLARE @reservedStorageSize bigint\r\n          DECLARE @usedStorageSize decimal(18,2)\r\n          DECLARE @hwGeneration nvarchar(128)\r\n          DECLARE @serviceTier nvarchar(128)\r\n          SET @physicalMemory = (SELECT TOP 1 [virtual_core_count] *\r\n          (\r\n          CASE WHEN [hardware_generation] = 'Gen4' THEN @gen4memoryPerCoreMB\r\n          WHEN [hardware_generation] = 'Gen5' THEN @gen5memoryPerCoreMB\r\n          ELSE 0 END\r\n          )\r\n          FROM master.sys.server_resource_stats\r\n          ORDER BY start_time DESC)\r\n        \r\n          IF (@physicalMemory <> 0) \r\n          BEGIN\r\n            UPDATE #SVer SET [Internal_Value] =  @physicalMemory WHERE Name = N'PhysicalMemory'\r\n            UPDATE #SVer SET [Value] = CONCAT( @physicalMemory, ' (',  @physicalMemory * 1024, ')') WHERE Name = N'PhysicalMemory'\r\n          END\r\n          UPDATE #SVer SET [Internal_Value] = (SELECT TOP 1 [virtual_core_count] FROM master.sys.server_resource_stats ORDER BY start_time desc) WHERE Name = N'ProcessorCount'\r\n          UPDATE #SVer SET [Value] = [Internal_Value] WHERE Name = N'ProcessorCount'\r\n\r\n          SELECT TOP 1\r\n            @hwGeneration = [hardware_generation],\r\n            @serviceTier =[sku],\r\n            @virtual_core_count = [virtual_core_count],\r\n            @reservedStorageSize = [reserved_storage_mb],\r\n            @usedStorageSize = [storage_space_used_mb]\r\n          FROM master.sys.server_resource_stats\r\n          ORDER BY [start_time] DESC\r\n\r\n          UPDATE #SVer SET [Value] = @hwGeneration WHERE Name = N'HardwareGeneration'\r\n          UPDATE #SVer SET [Value] = @serviceTier WHERE Name = N'ServiceTier'\r\n          UPDATE #SVer SET [Value] = @reservedStorageSize WHERE Name = N'ReservedStorageSizeMB'\r\n          UPDATE #SVer SET [Value] = @usedStorageSize WHERE Name = N'UsedStorageSizeMB'\r\n        end\r\n      \n\nSELECT\n(select Internal_Value from #SVer where Name = N'PhysicalMemory') AS [PhysicalMemory]\n\r\n        drop table #SVer\r\n      \n":
                    tokensToReturn = memoryQueryResult(gs, eo, sqlExecutionStep, serverPhysicalConnection, tdsServerContext, tdsVersion);
                    break;
                // Single SERVERPROPERTY lookup, answered by its own builder.
                case "SELECT SERVERPROPERTY('IsXTPSupported')":
                    tokensToReturn = isXtpQueryResult(gs, eo, sqlExecutionStep, serverPhysicalConnection, tdsServerContext, tdsVersion);
                    break;
                // Lists schema and name of objects with type AF, sorted by schema and then name.
                case
                    "SELECT\nSCHEMA_NAME(obj.schema_id) AS [Schema],\nobj.name AS [Name]\nFROM\nsys.objects AS obj\nWHERE\n(obj.type=N'AF')\nORDER BY\n[Schema] ASC,[Name] ASC":
                    tokensToReturn = aggregationQueryResult(gs, eo, sqlExecutionStep, serverPhysicalConnection, tdsServerContext, tdsVersion);
                    break;
                // Any text not listed, including null, yields null rather than an empty token
                // stream.
                default:
                    tokensToReturn = null;
                    break;
            }

            // Every branch assigns tokensToReturn before break, so it is always definitely
            // assigned here.
            return tokensToReturn;
        }
    }
}
