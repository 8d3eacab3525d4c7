/*
 * Recognizes a fixed set of catalog query texts by exact string equality and turns each one into a
 * call on a matching RunSsmsRpcQuery handler, which yields TDS tokens asynchronously. For a
 * matched text, the code looks up the parameter values by name in the supplied parameter
 * collection. It converts each value to the type the handler takes and checks the required text
 * values before the call. A missing required value ends in a DraritixSystemException with a code
 * for that case, one recognized text always ends that way, and text that matches nothing yields
 * null. The method keeps no state of its own; everything it uses arrives as arguments.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Data.Tools.TdsLib.Payloads.RpcRequest;
using Microsoft.Data.Tools.TdsLib.Tokens;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.UniversalSQL.Server.Integration
{
    internal static partial class SqlServerPreprocessor
    {
        private static IAsyncEnumerable<Token> RunAsRpcBatchSqlServerManagementStudio(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ITdsServerHelper serverHelper, TdsServerContext tdsServerContext, string sqlStatement, TableValuedParameters tableValuedParameters)
        {
            // Every branch either assigns this variable and breaks, or throws. By the time of the
            // return it therefore holds either a handler's stream or the null set in the default
            // branch.
            IAsyncEnumerable<Token> asyncEnumerable;

            // A C# switch on a string uses ordinal, case-sensitive equality, so a statement
            // matches only if every character agrees, including spaces, tabs, "\n" and "\r\n"
            // breaks and leading blank lines. Reformatting, trimming or normalizing line endings
            // of the incoming text before this call would send it to the default branch. A null
            // sqlStatement matches no label and also lands in default.
            switch (sqlStatement)
            {
                // This text reads policy store settings from msdb.dbo.syspolicy_configuration. Its
                // only parameter, @_msparam_0, is compared with the server name, and the handler
                // receives that value as a string.
                case "SELECT\n'PolicyStore[@Name=' + quotename(CAST(serverproperty(N'Servername') AS sysname),'''') + ']' AS [Urn],\nCAST(serverproperty(N'Servername') AS sysname) AS [Name],\nCAST(\r\n\t\t(SELECT current_value FROM msdb.dbo.syspolicy_configuration WHERE name = 'Enabled')\r\n\t AS bit) AS [Enabled],\nCAST(\r\n\t\t(SELECT current_value FROM msdb.dbo.syspolicy_configuration WHERE name = 'HistoryRetentionInDays')\r\n\t AS int) AS [HistoryRetentionInDays],\nCAST(\r\n    (SELECT current_value FROM msdb.dbo.syspolicy_configuration WHERE name = 'LogOnSuccess')\r\n   AS bit) AS [LogOnSuccess]\nWHERE\n(CAST(serverproperty(N'Servername') AS sysname)=@_msparam_0)":
                {
                    {
                        // FirstOrDefault takes the first entry whose ParameterMetadata equals
                        // "@_msparam_0", so a duplicate name later in the collection is ignored.
                        // If no entry has that name, the null-conditional yields null before
                        // Convert.ToString runs. The same lookup pattern is repeated for every
                        // parameter in the cases below.
                        string value0 = Convert.ToString(tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@_msparam_0")?.Value);

                        // A parameter that is absent and one that is present with an empty value
                        // are treated alike. Both fail this test and raise the itgenssr013
                        // exception instead of reaching the handler.
                        if (!String.IsNullOrEmpty(value0))
                        {
                            // The five context arguments come first, in the same order in every
                            // case, and the converted parameter values follow them.
                            asyncEnumerable =
                                RunSsmsRpcQuery1(
                                owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext,
                                    value0);
                            break;
                        }
                        else
                        {
                            // The throw reports the missing value and also ends the case section,
                            // which meets C#'s no-fall-through rule without a break.
                            throw
                                new DraritixSystemException(
                                    owner, executionOptions, "itgenssr013", "Missing server name.");
                        }
                    }
                }
                // This database list text filters on two parameters: @_msparam_0 against a
                // system-or-distributor flag, and @_msparam_1 against whether source_database_id
                // is set. The texts in the RunSsmsRpcQuery11 and RunSsmsRpcQuery17 cases share
                // much of its column list but differ in joins and WHERE clause. Only an exact
                // match selects this branch.
                case "\n\n\nSELECT\ndtb.name AS [Database_Name],\n'Server[@Name=' + quotename(CAST(\r\n        serverproperty(N'Servername')\r\n       AS sysname),'''') + ']' + '/Database[@Name=' + quotename(dtb.name,'''') + ']' AS [Database_Urn],\ndtb.containment AS [Database_ContainmentType],\ndtb.recovery_model AS [Database_RecoveryModel],\nISNULL(suser_sname(dtb.owner_sid),'') AS [Database_Owner],\n\r\n        case\r\n        when dtb.collation_name is null then 0x200\r\n        else 0\r\n        end |\r\n        case\r\n        when 1 = dtb.is_in_standby then 0x40\r\n        else 0\r\n        end |\r\n        case dtb.state\r\n        when 1 then 0x2\r\n        when 2 then 0x8\r\n        when 3 then 0x4\r\n        when 4 then 0x10\r\n        when 5 then 0x100\r\n        when 6 then 0x20\r\n        else 1\r\n        end\r\n       AS [Database_Status],\ndtb.compatibility_level AS [Database_CompatibilityLevel],\nISNULL(dmi.mirroring_role,0) AS [Database_MirroringRole],\nISNULL(dmi.mirroring_state + 1, 0) AS [Database_MirroringStatus],\ndrs.database_guid AS [Database_DatabaseGuid],\nCAST(\r\n        case\r\n        when SERVERPROPERTY('EngineEdition') = 6 then cast(1 as bit)\r\n        else cast(0 as bit)\r\n        end\r\n       AS bit) AS [Database_IsSqlDw],\ndtb.is_fulltext_enabled AS [Database_IsFullTextEnabled],\ndtb.recovery_model AS [RecoveryModel],\ndtb.user_access AS [UserAccess],\ndtb.is_read_only AS [ReadOnly],\ndtb.name AS [Database_DatabaseName2]\nFROM\nmaster.sys.databases AS dtb\nLEFT OUTER JOIN sys.database_mirroring AS dmi ON dmi.database_id = dtb.database_id\nLEFT OUTER JOIN sys.database_recovery_status AS drs ON drs.database_id = dtb.database_id\n\nWHERE\n(CAST(case when dtb.name in ('master','model','msdb','tempdb') then 1 else dtb.is_distributor end AS bit)=@_msparam_0 and CAST(isnull(dtb.source_database_id, 0) AS bit)=@_msparam_1)\nORDER BY\n[Database_Name] ASC":
                {
                    {
                        // The converter returns a nullable bool. The value is held as bool? here
                        // and is flattened only at the handler call.
                        bool?
                            value0 =
                                DataUtility.ConvertToBoolean(
                                    owner, executionOptions, tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@_msparam_0")?.Value);
                        // @_msparam_1 is read the same way. Neither value is checked for presence,
                        // so this case never throws on missing input.
                        bool?
                            value1 =
                                DataUtility.ConvertToBoolean(
                                    owner, executionOptions, tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@_msparam_1")?.Value);

                        // GetValueOrDefault turns a null from either converter into false, so a
                        // request that omits both parameters runs as (false, false). For example,
                        // if @_msparam_0 is absent and @_msparam_1 converts to true,
                        // RunSsmsRpcQuery2 receives false and true.
                        asyncEnumerable =
                            RunSsmsRpcQuery2(
                            owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext,
                                value0.GetValueOrDefault(), value1.GetValueOrDefault());
                        break;
                    }
                }
                // This collation lookup text is keyed by one database name in @_msparam_0.
                case "SELECT\ndtb.collation_name AS [Collation],\ndtb.name AS [DatabaseName2]\nFROM\nmaster.sys.databases AS dtb\nWHERE\n(dtb.name=@_msparam_0)":
                {
                    {
                        // As in the first case, a failed lookup gives null, and Convert.ToString
                        // leaves it null or empty. The name is passed on exactly as converted,
                        // with no trimming or change of case.
                        string value0 = Convert.ToString(tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@_msparam_0")?.Value);

                        // An absent or empty database name stops the request here, with code
                        // itgenssr014, before any handler is called.
                        if (!String.IsNullOrEmpty(value0))
                        {
                            asyncEnumerable =
                                RunSsmsRpcQuery3(
                                owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext,
                                    value0);
                            break;
                        }
                        else
                        {
                            throw
                                new DraritixSystemException(
                                    owner, executionOptions, "itgenssr014", "Missing database name.");
                        }
                    }
                }
                // This database detail text filters on has_dbaccess and on the name in
                // @_msparam_0. The access test is fixed in the text, so the handler receives only
                // the name.
                case "SELECT\ndtb.name AS [Name],\ndtb.database_id AS [ID],\nISNULL(df.physical_name, N'') AS [PrimaryFilePath],\nISNULL(suser_sname(dtb.owner_sid),'') AS [Owner],\n'' AS [UserName],\n'' AS [DefaultSchema],\nCAST(\r\n        case when CHARINDEX(N'_CS_', dtb.collation_name) > 0 then 1\r\n        when CHARINDEX(N'_BIN', dtb.collation_name) > 0 then 1\r\n        else 0 end\r\n       AS bit) AS [CaseSensitive],\ndtb.is_fulltext_enabled AS [IsFullTextEnabled],\ndtb.name AS [DatabaseName],\ndtb.name AS [DatabaseName2]\nFROM\nmaster.sys.databases AS dtb\nLEFT OUTER JOIN sys.master_files AS df ON df.database_id = dtb.database_id and 1=df.data_space_id and 1 = df.file_id\nWHERE\n(CAST(has_dbaccess(dtb.name) AS bit)=1 and dtb.name=@_msparam_0)\nORDER BY\n[Name] ASC":
                {
                    {
                        // The same name lookup as in the collation case, under the same parameter
                        // name "@_msparam_0".
                        string value0 = Convert.ToString(tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@_msparam_0")?.Value);

                        // The same presence rule applies here: null or empty raises itgenssr015,
                        // and any other string is accepted as it is.
                        if (!String.IsNullOrEmpty(value0))
                        {
                            asyncEnumerable =
                                RunSsmsRpcQuery4(
                                owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext,
                                    value0);
                            break;
                        }
                        else
                        {
                            throw
                                new DraritixSystemException(
                                    owner, executionOptions, "itgenssr015", "Missing database name.");
                        }
                    }
                }
                // This text builds a common table expression over database files and master files,
                // then filters filegroups by @_msparam_0. It begins with two spaces and mixes
                // "\r\n" with "\n", and all of these must appear in the incoming statement for
                // this case to match.
                case "  with s as (\r\nselect df.[type] as [type],\r\ndf.name collate database_default as name,\r\ndf.drop_lsn as drop_lsn,\r\ndtb.database_id as database_id, \r\ndf.[file_id] as [file_id],\r\ndf.max_size as max_size, \r\ndf.growth as growth,\r\ndf.is_percent_growth as is_percent_growth,\r\ndf.is_media_read_only as is_media_read_only,\r\ndf.is_read_only as is_read_only,\r\ndf.[state] as [state],\r\ndf.is_sparse as is_sparse,\r\ndf.data_space_id as data_space_id,\r\ndf.physical_name collate database_default as physical_name,\r\ndf.size as size\r\n    from sys.database_files as df inner join sys.databases as dtb \r\n         on (db_id() = dtb.database_id) \r\n              and (df.type = 2 or df.type = 0) \r\n              and (df.drop_lsn is null) \r\n         where\r\n              (dtb.source_database_id is null)\r\nunion\r\nselect \r\nmf.[type] as [type],\r\nmf.name collate database_default as name,\r\nmf.drop_lsn as drop_lsn,\r\nmf.database_id as database_id,\r\nmf.[file_id] as [file_id],\r\nmf.max_size as max_size,\r\nmf.growth as growth,\r\nmf.is_percent_growth as is_percent_growth,\r\nmf.is_media_read_only as is_media_read_only,\r\nmf.is_read_only as is_read_only,\r\nmf.[state] as [state],\r\nmf.is_sparse as is_sparse,\r\nmf.data_space_id as data_space_id,\r\nmf.physical_name collate database_default as physical_name,\r\nmf.size as size \r\n    from sys.master_files as mf inner join sys.databases as db\r\n       on (mf.database_id = db.database_id)\r\n          and (mf.type = 2 or mf.type = 0) \r\n          and (mf.drop_lsn is null)           \r\n          and (db.source_database_id is not null)\r\n       where mf.database_id = db_id()) \r\n            \n\n\nSELECT\ns.physical_name AS [FileName],\nCAST(CASE s.file_id WHEN 1 THEN 1 ELSE 0 END AS bit) AS [IsPrimaryFile]\nFROM\nsys.filegroups AS g\nINNER JOIN s ON s.data_space_id=g.data_space_id\nWHERE\n(CAST(cast(g.name as varbinary(256)) AS sysname)=@_msparam_0)":
                {
                    {
                        // @_msparam_0 is compared with a filegroup name inside the query; here it
                        // is read only as text.
                        string value0 = Convert.ToString(tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@_msparam_0")?.Value);

                        // If that text is null or empty, the "Missing var0." exception with code
                        // itgenssr016 is raised instead of the handler call.
                        if (!String.IsNullOrEmpty(value0))
                        {
                            asyncEnumerable =
                                RunSsmsRpcQuery5(
                                owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext,
                                    value0);
                            break;
                        }
                        else
                        {
                            throw
                                new DraritixSystemException(
                                    owner, executionOptions, "itgenssr016", "Missing var0.");
                        }
                    }
                }
                // This column list text is for one table, with the schema name in @_msparam_0 and
                // the table name in @_msparam_1.
                case "SELECT\ndb_name() AS [Database_Name],\nSCHEMA_NAME(tbl.schema_id) AS [Table_Schema],\ntbl.name AS [Table_Name],\nclmns.name AS [Name],\nclmns.column_id AS [ID],\nusrt.name AS [DataType],\ns1clmns.name AS [DataTypeSchema],\nISNULL(baset.name, N'') AS [SystemType],\nCAST(CASE WHEN baset.name IN (N'nchar', N'nvarchar') AND clmns.max_length <> -1 THEN clmns.max_length/2 ELSE clmns.max_length END AS int) AS [Length],\nCAST(clmns.precision AS int) AS [NumericPrecision],\nCAST(clmns.scale AS int) AS [NumericScale],\nclmns.is_nullable AS [Nullable],\nclmns.is_identity AS [Identity],\nCAST(ISNULL(ic.seed_value,0) AS bigint) AS [IdentitySeed],\nCAST(ISNULL(ic.increment_value,0) AS bigint) AS [IdentityIncrement],\nCAST(ISNULL(cik.index_column_id, 0) AS bit) AS [InPrimaryKey],\nclmns.is_computed AS [Computed]\nFROM\nsys.tables AS tbl\nINNER JOIN sys.all_columns AS clmns ON clmns.object_id=tbl.object_id\nLEFT OUTER JOIN sys.types AS usrt ON usrt.user_type_id = clmns.user_type_id\nLEFT OUTER JOIN sys.schemas AS s1clmns ON s1clmns.schema_id = usrt.schema_id\nLEFT OUTER JOIN sys.types AS baset ON (baset.user_type_id = clmns.system_type_id and baset.user_type_id = baset.system_type_id) or ((baset.system_type_id = clmns.system_type_id) and (baset.user_type_id = clmns.user_type_id) and (baset.is_user_defined = 0) and (baset.is_assembly_type = 1)) \nLEFT OUTER JOIN sys.identity_columns AS ic ON ic.object_id = clmns.object_id and ic.column_id = clmns.column_id\nLEFT OUTER JOIN sys.indexes AS ik ON ik.object_id = clmns.object_id and 1=ik.is_primary_key\nLEFT OUTER JOIN sys.index_columns AS cik ON cik.index_id = ik.index_id and cik.column_id = clmns.column_id and cik.object_id = clmns.object_id and 0 = cik.is_included_column\nWHERE\n(SCHEMA_NAME(tbl.schema_id)=@_msparam_0 and tbl.name=@_msparam_1)\nORDER BY\n[Database_Name] ASC,[Table_Schema] ASC,[Table_Name] ASC,[ID] ASC":
                {
                    {
                        // The two values are looked up independently, so the order of entries in
                        // the collection does not matter, only their names.
                        string value0 = Convert.ToString(tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@_msparam_0")?.Value);
                        string value1 = Convert.ToString(tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@_msparam_1")?.Value);

                        // Both names must be non-empty. If either is missing, the whole request
                        // fails with itgenssr017, so a schema without a table, for example, never
                        // reaches the handler.
                        if (!String.IsNullOrEmpty(value0) && !String.IsNullOrEmpty(value1))
                        {
                            // The handler takes the two names in the order they appear as
                            // parameters in the text: schema first, then table.
                            asyncEnumerable =
                                RunSsmsRpcQuery6(
                                owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext, value0, value1);
                            break;
                        }
                        else
                        {
                            throw
                                new DraritixSystemException(
                                    owner, executionOptions, "itgenssr017", "Missing schema name or table name.");
                        }
                    }
                }
                // This text covers one table's system-object and replication flags and is keyed by
                // the same two parameters as the previous case. Validation and argument order are
                // the same; only the handler and the error code itgenssr018 differ.
                case "SELECT\ndb_name() AS [Database_Name],\nSCHEMA_NAME(tbl.schema_id) AS [Schema],\ntbl.name AS [Name],\nCAST(\r\n case \r\n    when tbl.is_ms_shipped = 1 then 1\r\n    when (\r\n        select \r\n            major_id \r\n        from \r\n            sys.extended_properties \r\n        where \r\n            major_id = tbl.object_id and \r\n            minor_id = 0 and \r\n            class = 1 and \r\n            name = N'microsoft_database_tools_support') \r\n        is not null then 1\r\n    else 0\r\nend          \r\n             AS bit) AS [IsSystemObject],\ntbl.is_replicated AS [Replicated]\nFROM\nsys.tables AS tbl\nWHERE\n(SCHEMA_NAME(tbl.schema_id)=@_msparam_0 and tbl.name=@_msparam_1)\nORDER BY\n[Database_Name] ASC,[Schema] ASC,[Name] ASC":
                {
                    {
                        string value0 = Convert.ToString(tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@_msparam_0")?.Value);
                        string value1 = Convert.ToString(tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@_msparam_1")?.Value);

                        // Either name being null or empty rejects the request, so a schema without
                        // a table never reaches RunSsmsRpcQuery7.
                        if (!String.IsNullOrEmpty(value0) && !String.IsNullOrEmpty(value1))
                        {
                            asyncEnumerable =
                                RunSsmsRpcQuery7(
                                owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext, value0, value1);
                            break;
                        }
                        else
                        {
                            throw
                                new DraritixSystemException(
                                    owner, executionOptions, "itgenssr018", "Missing schema name or table name.");
                        }
                    }
                }
                // In this trigger list text, @_msparam_0 and @_msparam_1 hold object types for the
                // tr.type IN list, and @_msparam_2 and @_msparam_3 hold the schema and table
                // names.
                case "SELECT\ndb_name() AS [Database_Name],\nSCHEMA_NAME(tbl.schema_id) AS [Table_Schema],\ntbl.name AS [Table_Name],\ntr.name AS [Name],\ntr.object_id AS [ID],\nCAST(CASE WHEN ISNULL(smtr.definition, ssmtr.definition) IS NULL THEN 1 ELSE 0 END AS bit) AS [IsEncrypted],\nCASE WHEN tr.type = N'TR' THEN 1 WHEN tr.type = N'TA' THEN 2 ELSE 1 END AS [ImplementationType],\ncase when amtr.object_id is null then N'' else asmbltr.name end AS [AssemblyName],\ncase when amtr.object_id is null then N'' else amtr.assembly_class end AS [ClassName],\ncase when amtr.object_id is null then N'' else amtr.assembly_method end AS [MethodName]\nFROM\nsys.tables AS tbl\nINNER JOIN sys.objects AS tr ON (tr.type in (@_msparam_0, @_msparam_1)) AND (tr.parent_object_id=tbl.object_id)\nLEFT OUTER JOIN sys.assembly_modules AS mod ON mod.object_id = tr.object_id\nLEFT OUTER JOIN sys.sql_modules AS smtr ON smtr.object_id = tr.object_id\nLEFT OUTER JOIN sys.system_sql_modules AS ssmtr ON ssmtr.object_id = tr.object_id\nLEFT OUTER JOIN sys.assemblies AS asmbl ON asmbl.assembly_id = mod.assembly_id\nLEFT OUTER JOIN sys.assembly_modules AS amtr ON amtr.object_id = tr.object_id\nLEFT OUTER JOIN sys.assemblies AS asmbltr ON asmbltr.assembly_id = amtr.assembly_id\nWHERE\n(SCHEMA_NAME(tbl.schema_id)=@_msparam_2 and tbl.name=@_msparam_3)\nORDER BY\n[Database_Name] ASC,[Table_Schema] ASC,[Table_Name] ASC,[Name] ASC":
                {
                    {
                        string value0 = Convert.ToString(tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@_msparam_0")?.Value);
                        string value1 = Convert.ToString(tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@_msparam_1")?.Value);
                        // The schema and table names are read after the two types, but lookups go
                        // by name, so read order has no effect on the result.
                        string value2 = Convert.ToString(tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@_msparam_2")?.Value);
                        string value3 = Convert.ToString(tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@_msparam_3")?.Value);

                        // All four strings are required. The test checks the names before the
                        // types, but && stops at the first empty value, and every failure gives
                        // the same single itgenssr019 exception.
                        if (!String.IsNullOrEmpty(value2) && !String.IsNullOrEmpty(value3) && !String.IsNullOrEmpty(value0) && !String.IsNullOrEmpty(value1))
                        {
                            // The argument order differs from the parameter order: the handler
                            // gets the schema (value2) and table (value3) first, then a
                            // two-element array of the types. For example, with @_msparam_0 "X",
                            // @_msparam_1 "Y", @_msparam_2 "dbo" and @_msparam_3 "T", the call is
                            // RunSsmsRpcQuery8(..., "dbo", "T", { "X", "Y" }).
                            asyncEnumerable =
                                RunSsmsRpcQuery8(
                                owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext, value2, value3, new[] { value0, value1 });
                            break;
                        }
                        else
                        {
                            throw
                                new DraritixSystemException(
                                    owner, executionOptions, "itgenssr019", "Missing schema name, table name, type0 or type1.");
                        }
                    }
                }
                // This text differs from the one in the RunSsmsRpcQuery11 case only in spacing,
                // such as "AS[RecoveryModel]" against "AS [RecoveryModel]" and "'master', 'model'"
                // against "'master','model'", and exact matching keeps the two apart. This case
                // calls no handler and always throws.
                case "\n\n\nSELECT\ndtb.name AS [Database_Name],\n'Server[@Name=' + quotename(CAST(\r\n        serverproperty(N'Servername')\r\n       AS sysname),'''') + ']' + '/Database[@Name=' + quotename(dtb.name,'''') + ']' AS [Database_Urn],\n\r\n        case\r\n        when dtb.collation_name is null then 0x200\r\n        else 0\r\n        end |\r\n        case\r\n        when 1 = dtb.is_in_standby then 0x40\r\n        else 0\r\n        end |\r\n        case dtb.state\r\n        when 1 then 0x2\r\n        when 2 then 0x8\r\n        when 3 then 0x4\r\n        when 4 then 0x10\r\n        when 5 then 0x100\r\n        when 6 then 0x20\r\n        else 1\r\n        end\r\n       AS [Database_Status],\ndtb.compatibility_level AS [Database_CompatibilityLevel],\nCAST(\r\n        case\r\n        when SERVERPROPERTY('EngineEdition') = 6 then cast(1 as bit)\r\n        else cast(0 as bit)\r\n        end\r\n       AS bit) AS [Database_IsSqlDw],\ndrs.database_guid AS [Database_DatabaseGuid],\ndtb.is_fulltext_enabled AS [Database_IsFullTextEnabled],\ndtb.recovery_model AS[RecoveryModel],\ndtb.user_access AS[UserAccess],\ndtb.is_read_only AS[ReadOnly],\ndtb.name AS[Database_DatabaseName2]\nFROM\nmaster.sys.databases AS dtb\nLEFT OUTER JOIN sys.database_recovery_status AS drs ON drs.database_id = dtb.database_id\n\nWHERE\n(CAST(case when dtb.name in ('master', 'model', 'msdb', 'tempdb') then 1 else dtb.is_distributor end AS bit)= @_msparam_0)\nORDER BY\n[Database_Name] ASC":
                    {


                        {
                            {
                                string value0 = Convert.ToString(tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@_msparam_0")?.Value);
                                string value1 = Convert.ToString(tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@_msparam_1")?.Value);
                                string value2 = Convert.ToString(tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@_msparam_2")?.Value);
                                string value3 = Convert.ToString(tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@_msparam_3")?.Value);
                                // The exception carries code itgenssr020 and a message taken from
                                // the translator for the resource key shown, not a fixed English
                                // string as in the other cases. Because the throw ends the
                                // section, no break follows.
                                throw
                                    new DraritixSystemException(
                                        owner, executionOptions, "itgenssr020", ((ITranslator)Helpers.Translations).GetTranslation(owner, executionOptions, "{res:fenladex_uss_not_available_dot}"));
                            }
                        }
                    }
                // This view list text has one parameter, @_msparam_0, which is compared with
                // v.type.
                case "SELECT\ndb_name() AS [Database_Name],\nSCHEMA_NAME(v.schema_id) AS [Schema],\nv.name AS [Name],\nCAST(\r\n case \r\n    when v.is_ms_shipped = 1 then 1\r\n    when (\r\n        select \r\n            major_id \r\n        from \r\n            sys.extended_properties \r\n        where \r\n            major_id = v.object_id and \r\n            minor_id = 0 and \r\n            class = 1 and \r\n            name = N'microsoft_database_tools_support') \r\n        is not null then 1\r\n    else 0\r\nend          \r\n             AS bit) AS [IsSystemObject],\nCAST(CASE WHEN ISNULL(smv.definition, ssmv.definition) IS NULL THEN 1 ELSE 0 END AS bit) AS [IsEncrypted]\nFROM\nsys.all_views AS v\nLEFT OUTER JOIN sys.sql_modules AS smv ON smv.object_id = v.object_id\nLEFT OUTER JOIN sys.system_sql_modules AS ssmv ON ssmv.object_id = v.object_id\nWHERE\n(v.type = @_msparam_0)\nORDER BY\n[Database_Name] ASC,[Schema] ASC,[Name] ASC":
                {
                    {
                        // The type is read as text; no other parameter is looked up for this
                        // statement.
                        string value0 = Convert.ToString(tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@_msparam_0")?.Value);

                        // A null or empty type raises itgenssr021, so the handler always receives
                        // a non-empty string.
                        if (!String.IsNullOrEmpty(value0))
                        {
                            asyncEnumerable =
                                RunSsmsRpcQuery9(
                                owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext,
                                    value0);
                            break;
                        }
                        else
                        {
                            throw
                                new DraritixSystemException(
                                    owner, executionOptions, "itgenssr021", "Missing type0.");
                        }
                    }
                }
                // In this object list text, @_msparam_0, @_msparam_1 and @_msparam_2 are three
                // alternative values for sp.type.
                case "SELECT\ndb_name() AS [Database_Name],\nSCHEMA_NAME(sp.schema_id) AS [Schema],\nsp.name AS [Name],\nsp.object_id AS [ID],\nCAST(\r\n case \r\n    when sp.is_ms_shipped = 1 then 1\r\n    when (\r\n        select \r\n            major_id \r\n        from \r\n            sys.extended_properties \r\n        where \r\n            major_id = sp.object_id and \r\n            minor_id = 0 and \r\n            class = 1 and \r\n            name = N'microsoft_database_tools_support') \r\n        is not null then 1\r\n    else 0\r\nend          \r\n             AS bit) AS [IsSystemObject],\nCAST(CASE WHEN ISNULL(smsp.definition, ssmsp.definition) IS NULL THEN 1 ELSE 0 END AS bit) AS [IsEncrypted],\nCASE WHEN sp.type = N'P' THEN 1 WHEN sp.type = N'PC' THEN 2 ELSE 1 END AS [ImplementationType],\ncase when amsp.object_id is null then N'' else asmblsp.name end AS [AssemblyName],\ncase when amsp.object_id is null then N'' else amsp.assembly_class end AS [ClassName],\ncase when amsp.object_id is null then N'' else amsp.assembly_method end AS [MethodName]\nFROM\nsys.all_objects AS sp\nLEFT OUTER JOIN sys.sql_modules AS smsp ON smsp.object_id = sp.object_id\nLEFT OUTER JOIN sys.system_sql_modules AS ssmsp ON ssmsp.object_id = sp.object_id\nLEFT OUTER JOIN sys.assembly_modules AS amsp ON amsp.object_id = sp.object_id\nLEFT OUTER JOIN sys.assemblies AS asmblsp ON asmblsp.assembly_id = amsp.assembly_id\nWHERE\n(sp.type = @_msparam_0 OR sp.type = @_msparam_1 OR sp.type=@_msparam_2)\nORDER BY\n[Database_Name] ASC,[Schema] ASC,[Name] ASC":
                {
                    {
                        // Each of the three types is read separately by name, with the same
                        // first-match rule as everywhere else.
                        string value0 = Convert.ToString(tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@_msparam_0")?.Value);
                        string value1 = Convert.ToString(tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@_msparam_1")?.Value);
                        string value2 = Convert.ToString(tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@_msparam_2")?.Value);

                        // Each of the three values must be non-empty. One empty value fails the
                        // request even though the SQL joins the three with OR.
                        if (!String.IsNullOrEmpty(value0) && !String.IsNullOrEmpty(value1) && !String.IsNullOrEmpty(value2))
                        {
                            // The three values are packed into a new array in parameter order, so
                            // the handler receives them as one sequence rather than as separate
                            // arguments.
                            asyncEnumerable =
                                RunSsmsRpcQuery10(
                                owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext, new[] { value0, value1, value2 });
                            break;
                        }
                        else
                        {
                            throw
                                new DraritixSystemException(
                                    owner, executionOptions, "itgenssr022", "Missing type0, type1 or type2.");
                        }
                    }
                }
                // This database list text is filtered by @_msparam_0 alone, against the
                // system-or-distributor flag, and the handler gets a single bool.
                case "\n\n\nSELECT\ndtb.name AS [Database_Name],\n'Server[@Name=' + quotename(CAST(\r\n        serverproperty(N'Servername')\r\n       AS sysname),'''') + ']' + '/Database[@Name=' + quotename(dtb.name,'''') + ']' AS [Database_Urn],\n\r\n        case\r\n        when dtb.collation_name is null then 0x200\r\n        else 0\r\n        end |\r\n        case\r\n        when 1 = dtb.is_in_standby then 0x40\r\n        else 0\r\n        end |\r\n        case dtb.state\r\n        when 1 then 0x2\r\n        when 2 then 0x8\r\n        when 3 then 0x4\r\n        when 4 then 0x10\r\n        when 5 then 0x100\r\n        when 6 then 0x20\r\n        else 1\r\n        end\r\n       AS [Database_Status],\ndtb.compatibility_level AS [Database_CompatibilityLevel],\nCAST(\r\n        case\r\n        when SERVERPROPERTY('EngineEdition') = 6 then cast(1 as bit)\r\n        else cast(0 as bit)\r\n        end\r\n       AS bit) AS [Database_IsSqlDw],\ndrs.database_guid AS [Database_DatabaseGuid],\ndtb.is_fulltext_enabled AS [Database_IsFullTextEnabled],\ndtb.recovery_model AS [RecoveryModel],\ndtb.user_access AS [UserAccess],\ndtb.is_read_only AS [ReadOnly],\ndtb.name AS [Database_DatabaseName2]\nFROM\nmaster.sys.databases AS dtb\nLEFT OUTER JOIN sys.database_recovery_status AS drs ON drs.database_id = dtb.database_id\n\nWHERE\n(CAST(case when dtb.name in ('master','model','msdb','tempdb') then 1 else dtb.is_distributor end AS bit)=@_msparam_0)\nORDER BY\n[Database_Name] ASC":
                {
                    {
                        // Conversion and GetValueOrDefault happen in one expression here. A
                        // missing value, or a null from the converter, is passed on as false and
                        // raises no error.
                        bool value0 = DataUtility.ConvertToBoolean(owner, executionOptions, tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@_msparam_0")?.Value).GetValueOrDefault();

                        asyncEnumerable =
                            RunSsmsRpcQuery11(
                            owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext,
                                value0);
                        break;
                    }
                }
                // This accessibility text checks one database named in @_msparam_0.
                case "SELECT\nCAST(has_dbaccess(dtb.name) AS bit) AS [IsAccessible]\nFROM\nmaster.sys.databases AS dtb\nWHERE\n(dtb.name=@_msparam_0)":
                {
                    {
                        // The name is read as text under "@_msparam_0", like the other single-name
                        // cases.
                        string value0 = Convert.ToString(tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@_msparam_0")?.Value);

                        // A null or empty name raises itgenssr023; otherwise RunSsmsRpcQuery12
                        // receives it unchanged.
                        if (!String.IsNullOrEmpty(value0))
                        {
                            asyncEnumerable =
                                RunSsmsRpcQuery12(
                                owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext, value0);
                            break;
                        }
                        else
                        {
                            throw
                                new DraritixSystemException(
                                    owner, executionOptions, "itgenssr023", "Missing database name.");
                        }
                    }
                }
                // This text names its parameter @DbName instead of using an @_msparam_N name. The
                // lookup below therefore searches for exactly that spelling and case.
                case "SELECT ISNULL(HAS_PERMS_BY_NAME(QUOTENAME(@DbName, ']'), 'DATABASE', 'VIEW DATABASE STATE'), -1)":
                {
                    {
                        // "@DbName" has to match ParameterMetadata exactly; a differently cased
                        // name such as "@dbname" would not be found.
                        string value0 = Convert.ToString(tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@DbName")?.Value);

                        // An absent or empty name raises itgenssr024 before RunSsmsRpcQuery13 is
                        // reached.
                        if (!String.IsNullOrEmpty(value0))
                        {
                            asyncEnumerable =
                                RunSsmsRpcQuery13(
                                owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext, value0);
                            break;
                        }
                        else
                        {
                            throw
                                new DraritixSystemException(
                                    owner, executionOptions, "itgenssr024", "Missing database name.");
                        }
                    }
                }
                // This table list text takes eight parameters: an index id bound in @_msparam_0,
                // then flags and a temporal type in @_msparam_1 through @_msparam_7. It shares
                // most of its text with the next two table cases and the RunSsmsRpcQuery22 case,
                // but only this one adds the is_node and is_edge filters.
                case "SELECT\ntbl.name AS [Name],\nSCHEMA_NAME(tbl.schema_id) AS [Schema],\n'Server[@Name=' + quotename(CAST(\r\n        serverproperty(N'Servername')\r\n       AS sysname),'''') + ']' + '/Database[@Name=' + quotename(db_name(),'''') + ']' + '/Table[@Name=' + quotename(tbl.name,'''') + ' and @Schema=' + quotename(SCHEMA_NAME(tbl.schema_id),'''') + ']' AS [Urn],\ntbl.create_date AS [CreateDate],\nCAST(tbl.is_memory_optimized AS bit) AS [IsMemoryOptimized],\nCAST(CASE idx.type WHEN 5 THEN 1 ELSE 0 END AS bit) AS [HasClusteredColumnStoreIndex],\nCAST(tbl.is_remote_data_archive_enabled AS bit) AS [RemoteDataArchiveEnabled],\ntbl.temporal_type AS [TemporalType],\nCAST(CASE WHEN 'PS'=dsidx.type THEN 1 ELSE 0 END AS bit) AS [IsPartitioned],\nCAST(\r\n        ISNULL((SELECT distinct 1 from sys.all_columns\r\n        WHERE object_id = tbl.object_id\r\n        AND is_sparse = 1), 0)\r\n       AS bit) AS [HasSparseColumn],\nCAST(tbl.is_node AS bit) AS [IsNode],\nCAST(tbl.is_edge AS bit) AS [IsEdge],\nCAST(ISNULL((select top 1 1 from sys.indexes ind where ind.object_id = tbl.object_id and ind.type > 1 and ind.is_hypothetical = 0 ), 0) AS bit) AS [HasNonClusteredIndex],\nCAST(CASE idx.index_id WHEN 1 THEN 1 ELSE 0 END AS bit) AS [HasClusteredIndex],\nCAST(case idx.index_id when 1 then case when (idx.is_primary_key + 2*idx.is_unique_constraint = 1) then 1 else 0 end else 0 end AS bit) AS [HasPrimaryClusteredIndex],\nCAST(ISNULL((select top 1 1 from sys.indexes ind where ind.object_id = tbl.object_id and ind.type = 3 and ind.is_hypothetical = 0 ), 0) AS bit) AS [HasXmlIndex],\nCAST(ISNULL((select top 1 1 from sys.all_columns as clmns join sys.types as usrt on usrt.user_type_id = clmns.user_type_id where clmns.object_id = tbl.object_id and usrt.name = N'xml'), 0) AS bit) AS [HasXmlData],\nCAST(ISNULL((select top 1 1 from sys.all_columns as clmns join sys.types as usrt on usrt.user_type_id = clmns.user_type_id where clmns.object_id = tbl.object_id and usrt.name in (N'geometry', N'geography')), 0) AS bit) AS [HasSpatialData],\nCAST(ISNULL((select top 1 1 from sys.indexes ind where ind.object_id = tbl.object_id and ind.type = 6 and ind.is_hypothetical = 0 ), 0) AS bit) AS [HasNonClusteredColumnStoreIndex]\nFROM\nsys.tables AS tbl\nINNER JOIN sys.indexes AS idx ON \r\n        idx.object_id = tbl.object_id and (idx.index_id < @_msparam_0  or (tbl.is_memory_optimized = 1 and idx.index_id = (select min(index_id) from sys.indexes where object_id = tbl.object_id)))\r\n      \nLEFT OUTER JOIN sys.data_spaces AS dsidx ON dsidx.data_space_id = idx.data_space_id\nWHERE\n(CAST(\r\n case \r\n    when tbl.is_ms_shipped = 1 then 1\r\n    when (\r\n        select \r\n            major_id \r\n        from \r\n            sys.extended_properties \r\n        where \r\n            major_id = tbl.object_id and \r\n            minor_id = 0 and \r\n            class = 1 and \r\n            name = N'microsoft_database_tools_support') \r\n        is not null then 1\r\n    else 0\r\nend          \r\n             AS bit)=@_msparam_1 and tbl.is_filetable=@_msparam_2 and CAST(tbl.is_memory_optimized AS bit)=@_msparam_3 and tbl.temporal_type=@_msparam_4 and CAST(tbl.is_external AS bit)=@_msparam_5 and CAST(tbl.is_node AS bit)=@_msparam_6 and CAST(tbl.is_edge AS bit)=@_msparam_7)":
                {
                    {
                        // The bound is converted to int, and a missing value becomes 0 through
                        // GetValueOrDefault. None of the eight values in this case is checked, so
                        // the handler is always called.
                        int value0 = DataUtility.ConvertToInt32(owner, executionOptions, tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@_msparam_0")?.Value).GetValueOrDefault();
                        // Each bool in this case follows the same rule: a null from the converter
                        // becomes false.
                        bool value1 = DataUtility.ConvertToBoolean(owner, executionOptions, tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@_msparam_1")?.Value).GetValueOrDefault();
                        bool value2 = DataUtility.ConvertToBoolean(owner, executionOptions, tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@_msparam_2")?.Value).GetValueOrDefault();
                        bool value3 = DataUtility.ConvertToBoolean(owner, executionOptions, tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@_msparam_3")?.Value).GetValueOrDefault();
                        // @_msparam_4 is compared with temporal_type, so it is read as a short and
                        // narrowed to a byte, as in the two table queries below.
                        byte value4 = (byte)DataUtility.ConvertToShort(owner, executionOptions, tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@_msparam_4")?.Value).GetValueOrDefault();
                        // The external, node and edge flags (@_msparam_5 to @_msparam_7) are read
                        // like the earlier flags.
                        bool value5 = DataUtility.ConvertToBoolean(owner, executionOptions, tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@_msparam_5")?.Value).GetValueOrDefault();
                        bool value6 = DataUtility.ConvertToBoolean(owner, executionOptions, tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@_msparam_6")?.Value).GetValueOrDefault();
                        bool value7 = DataUtility.ConvertToBoolean(owner, executionOptions, tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@_msparam_7")?.Value).GetValueOrDefault();

                        // The eight values go to the handler in parameter order; six of them are
                        // bools.
                        asyncEnumerable =
                            RunSsmsRpcQuery14(
                            owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext,
                                value0, value1, value2, value3, value4, value5, value6, value7);
                        break;
                    }
                }
                // This text has the same shape as the previous case, without the node and edge
                // filters but with a history table join. It takes six parameters, typed like the
                // first six there.
                case "SELECT\ntbl.name AS [Name],\nSCHEMA_NAME(tbl.schema_id) AS [Schema],\n'Server[@Name=' + quotename(CAST(\r\n        serverproperty(N'Servername')\r\n       AS sysname),'''') + ']' + '/Database[@Name=' + quotename(db_name(),'''') + ']' + '/Table[@Name=' + quotename(tbl.name,'''') + ' and @Schema=' + quotename(SCHEMA_NAME(tbl.schema_id),'''') + ']' AS [Urn],\ntbl.create_date AS [CreateDate],\nCAST(tbl.is_memory_optimized AS bit) AS [IsMemoryOptimized],\nCAST(CASE idx.type WHEN 5 THEN 1 ELSE 0 END AS bit) AS [HasClusteredColumnStoreIndex],\nCAST(ISNULL(historyTable.object_id, 0) AS int) AS [HistoryTableID],\nCAST(ISNULL(historyTable.name, N'') AS sysname) AS [HistoryTableName],\nCAST(ISNULL(SCHEMA_NAME(historyTable.schema_id), N'') AS sysname) AS [HistoryTableSchema],\ntbl.temporal_type AS [TemporalType],\nCAST(CASE WHEN 'PS'=dsidx.type THEN 1 ELSE 0 END AS bit) AS [IsPartitioned],\nCAST(\r\n        ISNULL((SELECT distinct 1 from sys.all_columns\r\n        WHERE object_id = tbl.object_id\r\n        AND is_sparse = 1), 0)\r\n       AS bit) AS [HasSparseColumn],\nCAST(ISNULL((select top 1 1 from sys.indexes ind where ind.object_id = tbl.object_id and ind.type > 1 and ind.is_hypothetical = 0 ), 0) AS bit) AS [HasNonClusteredIndex],\nCAST(CASE idx.index_id WHEN 1 THEN 1 ELSE 0 END AS bit) AS [HasClusteredIndex],\nCAST(case idx.index_id when 1 then case when (idx.is_primary_key + 2*idx.is_unique_constraint = 1) then 1 else 0 end else 0 end AS bit) AS [HasPrimaryClusteredIndex],\nCAST(ISNULL((select top 1 1 from sys.indexes ind where ind.object_id = tbl.object_id and ind.type = 3 and ind.is_hypothetical = 0 ), 0) AS bit) AS [HasXmlIndex],\nCAST(ISNULL((select top 1 1 from sys.all_columns as clmns join sys.types as usrt on usrt.user_type_id = clmns.user_type_id where clmns.object_id = tbl.object_id and usrt.name = N'xml'), 0) AS bit) AS [HasXmlData],\nCAST(ISNULL((select top 1 1 from sys.all_columns as clmns join sys.types as usrt on usrt.user_type_id = clmns.user_type_id where clmns.object_id = tbl.object_id and usrt.name in (N'geometry', N'geography')), 0) AS bit) AS [HasSpatialData],\nCAST(ISNULL((select top 1 1 from sys.indexes ind where ind.object_id = tbl.object_id and ind.type = 6 and ind.is_hypothetical = 0 ), 0) AS bit) AS [HasNonClusteredColumnStoreIndex]\nFROM\nsys.tables AS tbl\nINNER JOIN sys.indexes AS idx ON \r\n        idx.object_id = tbl.object_id and (idx.index_id < @_msparam_0  or (tbl.is_memory_optimized = 1 and idx.index_id = (select min(index_id) from sys.indexes where object_id = tbl.object_id)))\r\n      \nLEFT OUTER JOIN sys.tables as historyTable ON historyTable.object_id = tbl.history_table_id\nLEFT OUTER JOIN sys.data_spaces AS dsidx ON dsidx.data_space_id = idx.data_space_id\nWHERE\n(CAST(\r\n case \r\n    when tbl.is_ms_shipped = 1 then 1\r\n    when (\r\n        select \r\n            major_id \r\n        from \r\n            sys.extended_properties \r\n        where \r\n            major_id = tbl.object_id and \r\n            minor_id = 0 and \r\n            class = 1 and \r\n            name = N'microsoft_database_tools_support') \r\n        is not null then 1\r\n    else 0\r\nend          \r\n             AS bit)=@_msparam_1 and tbl.is_filetable=@_msparam_2 and CAST(tbl.is_memory_optimized AS bit)=@_msparam_3 and tbl.temporal_type=@_msparam_4 and CAST(tbl.is_external AS bit)=@_msparam_5)":
                {
                    {
                        // As before, a missing bound becomes 0 rather than causing an error.
                        int value0 = DataUtility.ConvertToInt32(owner, executionOptions, tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@_msparam_0")?.Value).GetValueOrDefault();
                        bool value1 = DataUtility.ConvertToBoolean(owner, executionOptions, tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@_msparam_1")?.Value).GetValueOrDefault();
                        bool value2 = DataUtility.ConvertToBoolean(owner, executionOptions, tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@_msparam_2")?.Value).GetValueOrDefault();
                        bool value3 = DataUtility.ConvertToBoolean(owner, executionOptions, tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@_msparam_3")?.Value).GetValueOrDefault();
                        // The temporal type is read as a short and cast to byte. Values from 0 to
                        // 255 pass unchanged, for example 2 stays 2, while values outside that
                        // range do not keep their number after the cast.
                        byte value4 = (byte)DataUtility.ConvertToShort(owner, executionOptions, tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@_msparam_4")?.Value).GetValueOrDefault();
                        bool value5 = DataUtility.ConvertToBoolean(owner, executionOptions, tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@_msparam_5")?.Value).GetValueOrDefault();

                        // The six values are passed in parameter order, from the bound first to
                        // the external flag last.
                        asyncEnumerable =
                            RunSsmsRpcQuery15(
                            owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext,
                                value0, value1, value2, value3, value4, value5);
                        break;
                    }
                }
                // This variant of the previous text adds durability and remote data archive
                // columns and joins the history table before the indexes. Its parameter handling
                // is identical, but its handler is RunSsmsRpcQuery16.
                case "SELECT\ntbl.name AS [Name],\nSCHEMA_NAME(tbl.schema_id) AS [Schema],\n'Server[@Name=' + quotename(CAST(\r\n        serverproperty(N'Servername')\r\n       AS sysname),'''') + ']' + '/Database[@Name=' + quotename(db_name(),'''') + ']' + '/Table[@Name=' + quotename(tbl.name,'''') + ' and @Schema=' + quotename(SCHEMA_NAME(tbl.schema_id),'''') + ']' AS [Urn],\ntbl.create_date AS [CreateDate],\nCAST(tbl.is_memory_optimized AS bit) AS [IsMemoryOptimized],\ncase when (tbl.durability=1) then 0 else 1 end AS [Durability],\nCAST(ISNULL(historyTable.object_id, 0) AS int) AS [HistoryTableID],\nCAST(ISNULL(historyTable.name, N'') AS sysname) AS [HistoryTableName],\nCAST(ISNULL(SCHEMA_NAME(historyTable.schema_id), N'') AS sysname) AS [HistoryTableSchema],\ntbl.temporal_type AS [TemporalType],\nCAST(tbl.is_remote_data_archive_enabled AS bit) AS [RemoteDataArchiveEnabled],\nCAST(\r\n        ISNULL((SELECT distinct 1 from sys.all_columns\r\n        WHERE object_id = tbl.object_id\r\n        AND is_sparse = 1), 0)\r\n       AS bit) AS [HasSparseColumn],\nCAST(ISNULL((select top 1 1 from sys.indexes ind where ind.object_id = tbl.object_id and ind.type > 1 and ind.is_hypothetical = 0 ), 0) AS bit) AS [HasNonClusteredIndex],\nCAST(CASE idx.index_id WHEN 1 THEN 1 ELSE 0 END AS bit) AS [HasClusteredIndex],\nCAST(case idx.index_id when 1 then case when (idx.is_primary_key + 2*idx.is_unique_constraint = 1) then 1 else 0 end else 0 end AS bit) AS [HasPrimaryClusteredIndex],\nCAST(ISNULL((select top 1 1 from sys.indexes ind where ind.object_id = tbl.object_id and ind.type = 3 and ind.is_hypothetical = 0 ), 0) AS bit) AS [HasXmlIndex],\nCAST(ISNULL((select top 1 1 from sys.all_columns as clmns join sys.types as usrt on usrt.user_type_id = clmns.user_type_id where clmns.object_id = tbl.object_id and usrt.name = N'xml'), 0) AS bit) AS [HasXmlData],\nCAST(ISNULL((select top 1 1 from sys.all_columns as clmns join sys.types as usrt on usrt.user_type_id = clmns.user_type_id where clmns.object_id = tbl.object_id and usrt.name in (N'geometry', N'geography')), 0) AS bit) AS [HasSpatialData],\nCAST(ISNULL((select top 1 1 from sys.indexes ind where ind.object_id = tbl.object_id and ind.type = 6 and ind.is_hypothetical = 0 ), 0) AS bit) AS [HasNonClusteredColumnStoreIndex]\nFROM\nsys.tables AS tbl\nLEFT OUTER JOIN sys.tables as historyTable ON historyTable.object_id = tbl.history_table_id\nINNER JOIN sys.indexes AS idx ON \r\n        idx.object_id = tbl.object_id and (idx.index_id < @_msparam_0  or (tbl.is_memory_optimized = 1 and idx.index_id = (select min(index_id) from sys.indexes where object_id = tbl.object_id)))\r\n      \nWHERE\n(CAST(\r\n case \r\n    when tbl.is_ms_shipped = 1 then 1\r\n    when (\r\n        select \r\n            major_id \r\n        from \r\n            sys.extended_properties \r\n        where \r\n            major_id = tbl.object_id and \r\n            minor_id = 0 and \r\n            class = 1 and \r\n            name = N'microsoft_database_tools_support') \r\n        is not null then 1\r\n    else 0\r\nend          \r\n             AS bit)=@_msparam_1 and tbl.is_filetable=@_msparam_2 and CAST(tbl.is_memory_optimized AS bit)=@_msparam_3 and tbl.temporal_type=@_msparam_4 and CAST(tbl.is_external AS bit)=@_msparam_5)":
                {
                    {
                        // The conversions here match the RunSsmsRpcQuery15 case one for one: int,
                        // three bools, a byte-narrowed short and a bool.
                        int value0 = DataUtility.ConvertToInt32(owner, executionOptions, tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@_msparam_0")?.Value).GetValueOrDefault();
                        bool value1 = DataUtility.ConvertToBoolean(owner, executionOptions, tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@_msparam_1")?.Value).GetValueOrDefault();
                        bool value2 = DataUtility.ConvertToBoolean(owner, executionOptions, tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@_msparam_2")?.Value).GetValueOrDefault();
                        bool value3 = DataUtility.ConvertToBoolean(owner, executionOptions, tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@_msparam_3")?.Value).GetValueOrDefault();
                        byte value4 = (byte)DataUtility.ConvertToShort(owner, executionOptions, tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@_msparam_4")?.Value).GetValueOrDefault();
                        bool value5 = DataUtility.ConvertToBoolean(owner, executionOptions, tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@_msparam_5")?.Value).GetValueOrDefault();

                        // No value is validated, so defaults of 0 and false stand in for any
                        // parameter the request leaves out.
                        asyncEnumerable =
                            RunSsmsRpcQuery16(
                            owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext,
                                value0, value1, value2, value3, value4, value5);
                        break;
                    }
                }
                // This database detail text is filtered by the name in @_msparam_0, instead of the
                // two flags used by the otherwise similar text in the RunSsmsRpcQuery2 case.
                case "\n\n\nSELECT\ndtb.name AS [Database_Name],\n'Server[@Name=' + quotename(CAST(\r\n        serverproperty(N'Servername')\r\n       AS sysname),'''') + ']' + '/Database[@Name=' + quotename(dtb.name,'''') + ']' AS [Database_Urn],\ndtb.containment AS [Database_ContainmentType],\ndtb.recovery_model AS [Database_RecoveryModel],\nISNULL(suser_sname(dtb.owner_sid),'') AS [Database_Owner],\n\r\n        case\r\n        when dtb.collation_name is null then 0x200\r\n        else 0\r\n        end |\r\n        case\r\n        when 1 = dtb.is_in_standby then 0x40\r\n        else 0\r\n        end |\r\n        case dtb.state\r\n        when 1 then 0x2\r\n        when 2 then 0x8\r\n        when 3 then 0x4\r\n        when 4 then 0x10\r\n        when 5 then 0x100\r\n        when 6 then 0x20\r\n        else 1\r\n        end\r\n       AS [Database_Status],\ndtb.compatibility_level AS [Database_CompatibilityLevel],\nISNULL(dmi.mirroring_role,0) AS [Database_MirroringRole],\nISNULL(dmi.mirroring_state + 1, 0) AS [Database_MirroringStatus],\ndrs.database_guid AS [Database_DatabaseGuid],\nCAST(\r\n        case\r\n        when SERVERPROPERTY('EngineEdition') = 6 then cast(1 as bit)\r\n        else cast(0 as bit)\r\n        end\r\n       AS bit) AS [Database_IsSqlDw],\ndtb.is_fulltext_enabled AS [Database_IsFullTextEnabled],\ndtb.recovery_model AS [RecoveryModel],\ndtb.user_access AS [UserAccess],\ndtb.is_read_only AS [ReadOnly],\ndtb.name AS [Database_DatabaseName2]\nFROM\nmaster.sys.databases AS dtb\nLEFT OUTER JOIN sys.database_mirroring AS dmi ON dmi.database_id = dtb.database_id\nLEFT OUTER JOIN sys.database_recovery_status AS drs ON drs.database_id = dtb.database_id\n\nWHERE\n(dtb.name=@_msparam_0)\nORDER BY\n[Database_Name] ASC":
                {
                    {
                        // The name is read as text, so its conversion differs from the bool reads
                        // of the flag-filtered database case.
                        string value0 = Convert.ToString(tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@_msparam_0")?.Value);

                        // A null or empty name raises an exception instead of calling
                        // RunSsmsRpcQuery17.
                        if (!String.IsNullOrEmpty(value0))
                        {
                            asyncEnumerable =
                                RunSsmsRpcQuery17(
                                owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext,
                                    value0);
                            break;
                        }
                        else
                        {
                            throw
                                new DraritixSystemException(
                                    owner, executionOptions, "itgenssr024", "Missing database name.");
                        }
                    }
                }
                // This existence check text names its parameter @db_name, with an underscore, and
                // its handler is RunSsmsRpcQuery19.
                case "SELECT CASE WHEN db_id(@db_name) IS NULL THEN 0 ELSE 1 END":
                {
                    {
                        // The lookup uses "@db_name" exactly, which is a different name from
                        // "@DbName" and "@dbname" in the other cases.
                        string value0 = Convert.ToString(tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@db_name")?.Value);

                        // An absent or empty name raises itgenssr025.
                        if (!String.IsNullOrEmpty(value0))
                        {
                            asyncEnumerable =
                                RunSsmsRpcQuery19(
                                owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext,
                                    value0);
                            break;
                        }
                        else
                        {
                            throw
                                new DraritixSystemException(
                                    owner, executionOptions, "itgenssr025", "Missing database name.");
                        }
                    }
                }
                // This table list text has only two parameters, the index id bound and the
                // system-object flag. Its ORDER BY clause is part of the text and must match as
                // well.
                case "SELECT\ntbl.name AS [Name],\nSCHEMA_NAME(tbl.schema_id) AS [Schema],\n'Server[@Name=' + quotename(CAST(\r\n        serverproperty(N'Servername')\r\n       AS sysname),'''') + ']' + '/Database[@Name=' + quotename(db_name(),'''') + ']' + '/Table[@Name=' + quotename(tbl.name,'''') + ' and @Schema=' + quotename(SCHEMA_NAME(tbl.schema_id),'''') + ']' AS [Urn],\ntbl.create_date AS [CreateDate],\nCAST(\r\n        ISNULL((SELECT distinct 1 from sys.all_columns\r\n        WHERE object_id = tbl.object_id\r\n        AND is_sparse = 1), 0)\r\n       AS bit) AS [HasSparseColumn],\nCAST(ISNULL((select top 1 1 from sys.indexes ind where ind.object_id = tbl.object_id and ind.type > 1 and ind.is_hypothetical = 0 ), 0) AS bit) AS [HasNonClusteredIndex],\nCAST(CASE idx.index_id WHEN 1 THEN 1 ELSE 0 END AS bit) AS [HasClusteredIndex],\nCAST(case idx.index_id when 1 then case when (idx.is_primary_key + 2*idx.is_unique_constraint = 1) then 1 else 0 end else 0 end AS bit) AS [HasPrimaryClusteredIndex],\nCAST(ISNULL((select top 1 1 from sys.indexes ind where ind.object_id = tbl.object_id and ind.type = 3 and ind.is_hypothetical = 0 ), 0) AS bit) AS [HasXmlIndex],\nCAST(ISNULL((select top 1 1 from sys.all_columns as clmns join sys.types as usrt on usrt.user_type_id = clmns.user_type_id where clmns.object_id = tbl.object_id and usrt.name = N'xml'), 0) AS bit) AS [HasXmlData],\nCAST(ISNULL((select top 1 1 from sys.all_columns as clmns join sys.types as usrt on usrt.user_type_id = clmns.user_type_id where clmns.object_id = tbl.object_id and usrt.name in (N'geometry', N'geography')), 0) AS bit) AS [HasSpatialData],\nCAST(ISNULL((select top 1 1 from sys.indexes ind where ind.object_id = tbl.object_id and ind.type = 6 and ind.is_hypothetical = 0 ), 0) AS bit) AS [HasNonClusteredColumnStoreIndex],\nCAST(tbl.is_node AS bit) AS [IsNode],\nCAST(tbl.is_edge AS bit) AS [IsEdge]\nFROM\nsys.tables AS tbl\nINNER JOIN sys.indexes AS idx ON \r\n        idx.object_id = tbl.object_id and (idx.index_id < @_msparam_0  or (tbl.is_memory_optimized = 1 and idx.index_id = (select min(index_id) from sys.indexes where object_id = tbl.object_id)))\r\n      \nWHERE\n(CAST(\r\n case \r\n    when tbl.is_ms_shipped = 1 then 1\r\n    when (\r\n        select \r\n            major_id \r\n        from \r\n            sys.extended_properties \r\n        where \r\n            major_id = tbl.object_id and \r\n            minor_id = 0 and \r\n            class = 1 and \r\n            name = N'microsoft_database_tools_support') \r\n        is not null then 1\r\n    else 0\r\nend          \r\n             AS bit)=@_msparam_1)\nORDER BY\n[Schema] ASC,[Name] ASC":
                {
                    {
                        // Neither value is checked, so absent values reach RunSsmsRpcQuery20 as 0
                        // and false.
                        int value0 = DataUtility.ConvertToInt32(owner, executionOptions, tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@_msparam_0")?.Value).GetValueOrDefault();
                        bool value1 = DataUtility.ConvertToBoolean(owner, executionOptions, tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@_msparam_1")?.Value).GetValueOrDefault();

                        asyncEnumerable =
                            RunSsmsRpcQuery20(
                            owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext,
                                value0, value1);
                        break;
                    }
                }
                // In this view list text, the index bound is in @_msparam_0, the view type in
                // @_msparam_1 and the system-object flag in @_msparam_2.
                case "SELECT\nv.name AS [Name],\nSCHEMA_NAME(v.schema_id) AS [Schema],\n'Server[@Name=' + quotename(CAST(\r\n        serverproperty(N'Servername')\r\n       AS sysname),'''') + ']' + '/Database[@Name=' + quotename(db_name(),'''') + ']' + '/View[@Name=' + quotename(v.name,'''') + ' and @Schema=' + quotename(SCHEMA_NAME(v.schema_id),'''') + ']' AS [Urn],\nv.create_date AS [CreateDate],\nISNULL(sv.name, N'') AS [Owner],\nCAST(CASE WHEN ISNULL(smv.definition, ssmv.definition) IS NULL THEN 1 ELSE 0 END AS bit) AS [IsEncrypted],\nCAST(ISNULL((select top 1 1 from sys.indexes ind where ind.object_id = v.object_id and ind.type > 1 and ind.is_hypothetical = 0 ), 0) AS bit) AS [HasNonClusteredIndex],\nCAST(CASE idx.index_id WHEN 1 THEN 1 ELSE 0 END AS bit) AS [HasClusteredIndex],\nCAST(case idx.index_id when 1 then case when (idx.is_primary_key + 2*idx.is_unique_constraint = 1) then 1 else 0 end else 0 end AS bit) AS [HasPrimaryClusteredIndex]\nFROM\nsys.all_views AS v\nLEFT OUTER JOIN sys.database_principals AS sv ON sv.principal_id = ISNULL(v.principal_id, (OBJECTPROPERTY(v.object_id, 'OwnerId')))\nLEFT OUTER JOIN sys.sql_modules AS smv ON smv.object_id = v.object_id\nLEFT OUTER JOIN sys.system_sql_modules AS ssmv ON ssmv.object_id = v.object_id\nLEFT OUTER JOIN sys.indexes AS idx ON idx.object_id = v.object_id and (idx.index_id < @_msparam_0)\nWHERE\n(v.type = @_msparam_1)and(CAST(\r\n case \r\n    when v.is_ms_shipped = 1 then 1\r\n    when (\r\n        select \r\n            major_id \r\n        from \r\n            sys.extended_properties \r\n        where \r\n            major_id = v.object_id and \r\n            minor_id = 0 and \r\n            class = 1 and \r\n            name = N'microsoft_database_tools_support') \r\n        is not null then 1\r\n    else 0\r\nend          \r\n             AS bit)=@_msparam_2)\nORDER BY\n[Schema] ASC,[Name] ASC":
                {
                    {
                        // One case uses three conversions: int for the bound, string for the type
                        // and bool for the flag, each matching how the value is compared in the
                        // text.
                        int value0 = DataUtility.ConvertToInt32(owner, executionOptions, tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@_msparam_0")?.Value).GetValueOrDefault();
                        string value1 = Convert.ToString(tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@_msparam_1")?.Value);
                        bool value2 = DataUtility.ConvertToBoolean(owner, executionOptions, tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@_msparam_2")?.Value).GetValueOrDefault();

                        // Only the type string is required. The int and the bool default to 0 and
                        // false when absent, so a request missing them still runs.
                        if (!String.IsNullOrEmpty(value1))
                        {
                            asyncEnumerable =
                                RunSsmsRpcQuery21(
                                owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext,
                                    value0, value1, value2);
                            break;
                        }
                        else
                        {
                            throw
                                new DraritixSystemException(
                                    owner, executionOptions, "itgenssr026", "Missing type.");
                        }
                    }
                }
                // This table list variant has durability and temporal columns but no history join.
                // Its parameters and conversions match the RunSsmsRpcQuery15 case, and its handler
                // is RunSsmsRpcQuery22.
                case "SELECT\ntbl.name AS [Name],\nSCHEMA_NAME(tbl.schema_id) AS [Schema],\n'Server[@Name=' + quotename(CAST(\r\n        serverproperty(N'Servername')\r\n       AS sysname),'''') + ']' + '/Database[@Name=' + quotename(db_name(),'''') + ']' + '/Table[@Name=' + quotename(tbl.name,'''') + ' and @Schema=' + quotename(SCHEMA_NAME(tbl.schema_id),'''') + ']' AS [Urn],\ntbl.create_date AS [CreateDate],\nCAST(tbl.is_memory_optimized AS bit) AS [IsMemoryOptimized],\ncase when (tbl.durability=1) then 0 else 1 end AS [Durability],\ntbl.temporal_type AS [TemporalType],\nCAST(\r\n        ISNULL((SELECT distinct 1 from sys.all_columns\r\n        WHERE object_id = tbl.object_id\r\n        AND is_sparse = 1), 0)\r\n       AS bit) AS [HasSparseColumn],\nCAST(tbl.is_remote_data_archive_enabled AS bit) AS [RemoteDataArchiveEnabled],\nCAST(ISNULL((select top 1 1 from sys.indexes ind where ind.object_id = tbl.object_id and ind.type > 1 and ind.is_hypothetical = 0 ), 0) AS bit) AS [HasNonClusteredIndex],\nCAST(CASE idx.index_id WHEN 1 THEN 1 ELSE 0 END AS bit) AS [HasClusteredIndex],\nCAST(case idx.index_id when 1 then case when (idx.is_primary_key + 2*idx.is_unique_constraint = 1) then 1 else 0 end else 0 end AS bit) AS [HasPrimaryClusteredIndex],\nCAST(ISNULL((select top 1 1 from sys.indexes ind where ind.object_id = tbl.object_id and ind.type = 3 and ind.is_hypothetical = 0 ), 0) AS bit) AS [HasXmlIndex],\nCAST(ISNULL((select top 1 1 from sys.all_columns as clmns join sys.types as usrt on usrt.user_type_id = clmns.user_type_id where clmns.object_id = tbl.object_id and usrt.name = N'xml'), 0) AS bit) AS [HasXmlData],\nCAST(ISNULL((select top 1 1 from sys.all_columns as clmns join sys.types as usrt on usrt.user_type_id = clmns.user_type_id where clmns.object_id = tbl.object_id and usrt.name in (N'geometry', N'geography')), 0) AS bit) AS [HasSpatialData],\nCAST(ISNULL((select top 1 1 from sys.indexes ind where ind.object_id = tbl.object_id and ind.type = 6 and ind.is_hypothetical = 0 ), 0) AS bit) AS [HasNonClusteredColumnStoreIndex]\nFROM\nsys.tables AS tbl\nINNER JOIN sys.indexes AS idx ON \r\n        idx.object_id = tbl.object_id and (idx.index_id < @_msparam_0  or (tbl.is_memory_optimized = 1 and idx.index_id = (select min(index_id) from sys.indexes where object_id = tbl.object_id)))\r\n      \nWHERE\n(CAST(\r\n case \r\n    when tbl.is_ms_shipped = 1 then 1\r\n    when (\r\n        select \r\n            major_id \r\n        from \r\n            sys.extended_properties \r\n        where \r\n            major_id = tbl.object_id and \r\n            minor_id = 0 and \r\n            class = 1 and \r\n            name = N'microsoft_database_tools_support') \r\n        is not null then 1\r\n    else 0\r\nend          \r\n             AS bit)=@_msparam_1 and tbl.is_filetable=@_msparam_2 and CAST(tbl.is_memory_optimized AS bit)=@_msparam_3 and tbl.temporal_type=@_msparam_4 and CAST(tbl.is_external AS bit)=@_msparam_5)":
                {
                    {
                        int value0 = DataUtility.ConvertToInt32(owner, executionOptions, tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@_msparam_0")?.Value).GetValueOrDefault();
                        bool value1 = DataUtility.ConvertToBoolean(owner, executionOptions, tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@_msparam_1")?.Value).GetValueOrDefault();
                        bool value2 = DataUtility.ConvertToBoolean(owner, executionOptions, tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@_msparam_2")?.Value).GetValueOrDefault();
                        bool value3 = DataUtility.ConvertToBoolean(owner, executionOptions, tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@_msparam_3")?.Value).GetValueOrDefault();
                        // The same short-to-byte narrowing as in the other table cases applies to
                        // the temporal type here.
                        byte value4 = (byte)DataUtility.ConvertToShort(owner, executionOptions, tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@_msparam_4")?.Value).GetValueOrDefault();
                        bool value5 = DataUtility.ConvertToBoolean(owner, executionOptions, tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@_msparam_5")?.Value).GetValueOrDefault();

                        asyncEnumerable =
                            RunSsmsRpcQuery22(
                            owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext,
                                value0, value1, value2, value3, value4, value5);
                        break;
                    }
                }
                // In this collation property text, the single parameter @dbname is wrapped in
                // ISNULL(@dbname, db_name()) inside the query.
                case "SELECT COLLATIONPROPERTY((select collation_name from sys.databases where name = ISNULL(@dbname, db_name())), 'LCID'), COLLATIONPROPERTY((select collation_name from sys.databases where name = ISNULL(@dbname, db_name())), 'ComparisonStyle')":
                {
                    {
                        // This is the only case that reads a string parameter and calls a handler
                        // without an IsNullOrEmpty test. value0 is passed on as it is, including
                        // null or empty.
                        string value0 = Convert.ToString(tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@dbname")?.Value);

                        asyncEnumerable =
                            RunSsmsRpcQuery23(
                            owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext,
                                value0);
                        break;
                    }
                }
                // This column list text is for one view: the type is in @_msparam_0, the view name
                // in @_msparam_1 and the schema in @_msparam_2.
                case "SELECT\nclmns.name AS [Name],\n'Server[@Name=' + quotename(CAST(\r\n        serverproperty(N'Servername')\r\n       AS sysname),'''') + ']' + '/Database[@Name=' + quotename(db_name(),'''') + ']' + '/View[@Name=' + quotename(v.name,'''') + ' and @Schema=' + quotename(SCHEMA_NAME(v.schema_id),'''') + ']' + '/Column[@Name=' + quotename(clmns.name,'''') + ']' AS [Urn],\nCAST(ISNULL(cik.index_column_id, 0) AS bit) AS [InPrimaryKey],\nCAST(ISNULL((select TOP 1 1 from sys.foreign_key_columns AS colfk where colfk.parent_column_id = clmns.column_id and colfk.parent_object_id = clmns.object_id), 0) AS bit) AS [IsForeignKey],\nusrt.name AS [DataType],\nISNULL(baset.name, N'') AS [SystemType],\nCAST(CASE WHEN baset.name IN (N'nchar', N'nvarchar') AND clmns.max_length <> -1 THEN clmns.max_length/2 ELSE clmns.max_length END AS int) AS [Length],\nCAST(clmns.precision AS int) AS [NumericPrecision],\nCAST(clmns.scale AS int) AS [NumericScale],\nclmns.is_nullable AS [Nullable],\nclmns.is_computed AS [Computed],\nISNULL(s2clmns.name, N'') AS [XmlSchemaNamespaceSchema],\nISNULL(xscclmns.name, N'') AS [XmlSchemaNamespace],\nISNULL( (case clmns.is_xml_document when 1 then 2 else 1 end), 0) AS [XmlDocumentConstraint],\nCAST(clmns.is_sparse AS bit) AS [IsSparse],\nCAST(clmns.is_column_set AS bit) AS [IsColumnSet]\nFROM\nsys.all_views AS v\nINNER JOIN sys.all_columns AS clmns ON clmns.object_id=v.object_id\nLEFT OUTER JOIN sys.indexes AS ik ON ik.object_id = clmns.object_id and 1=ik.is_primary_key\nLEFT OUTER JOIN sys.index_columns AS cik ON cik.index_id = ik.index_id and cik.column_id = clmns.column_id and cik.object_id = clmns.object_id and 0 = cik.is_included_column\nLEFT OUTER JOIN sys.types AS usrt ON usrt.user_type_id = clmns.user_type_id\nLEFT OUTER JOIN sys.types AS baset ON (baset.user_type_id = clmns.system_type_id and baset.user_type_id = baset.system_type_id) or ((baset.system_type_id = clmns.system_type_id) and (baset.user_type_id = clmns.user_type_id) and (baset.is_user_defined = 0) and (baset.is_assembly_type = 1)) \nLEFT OUTER JOIN sys.xml_schema_collections AS xscclmns ON xscclmns.xml_collection_id = clmns.xml_collection_id\nLEFT OUTER JOIN sys.schemas AS s2clmns ON s2clmns.schema_id = xscclmns.schema_id\nWHERE\n(v.type = @_msparam_0)and(v.name=@_msparam_1 and SCHEMA_NAME(v.schema_id)=@_msparam_2)\nORDER BY\nclmns.column_id ASC":
                {
                    {
                        string value0 = Convert.ToString(tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@_msparam_0")?.Value);
                        string value1 = Convert.ToString(tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@_msparam_1")?.Value);
                        string value2 = Convert.ToString(tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@_msparam_2")?.Value);

                        // All three values are required, and any empty one raises itgenssr027.
                        if (!String.IsNullOrEmpty(value0) && !String.IsNullOrEmpty(value1) && !String.IsNullOrEmpty(value2))
                        {
                            // Unlike the trigger case, the arguments stay in parameter order:
                            // type, name, schema.
                            asyncEnumerable =
                                RunSsmsRpcQuery24(
                                owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext,
                                    value0, value1, value2);
                            break;
                        }
                        else
                        {
                            throw
                                new DraritixSystemException(
                                    owner, executionOptions, "itgenssr027", "Missing type, name or schema.");
                        }
                    }
                }
                // This column name text has nine parameters: a sparse flag, four alternative graph
                // types, a dropped-ledger flag, and then the view type, name and schema.
                case "SELECT\nclmns.name AS [Name]\nFROM\nsys.all_views AS v\nINNER JOIN sys.all_columns AS clmns ON clmns.object_id=v.object_id\nWHERE\n(CAST(clmns.is_sparse AS bit)=@_msparam_0 and (ISNULL(clmns.graph_type, 0)=@_msparam_1 or ISNULL(clmns.graph_type, 0)=@_msparam_2 or ISNULL(clmns.graph_type, 0)=@_msparam_3 or ISNULL(clmns.graph_type, 0)=@_msparam_4) and CAST(clmns.is_dropped_ledger_column AS bit)=@_msparam_5)and((v.type = @_msparam_6)and(v.name=@_msparam_7 and SCHEMA_NAME(v.schema_id)=@_msparam_8))\nORDER BY\nclmns.column_id ASC":
                {
                    {
                        // The sparse flag becomes false when it is missing.
                        bool value0 = DataUtility.ConvertToBoolean(owner, executionOptions, tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@_msparam_0")?.Value).GetValueOrDefault();
                        // The four graph-type values go through DataBasicUtility.ConvertToString,
                        // while the last three use Convert.ToString. Both results feed the same
                        // IsNullOrEmpty test below.
                        string value1 = DataBasicUtility.ConvertToString(owner, executionOptions, tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@_msparam_1")?.Value);
                        string value2 = DataBasicUtility.ConvertToString(owner, executionOptions, tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@_msparam_2")?.Value);
                        string value3 = DataBasicUtility.ConvertToString(owner, executionOptions, tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@_msparam_3")?.Value);
                        string value4 = DataBasicUtility.ConvertToString(owner, executionOptions, tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@_msparam_4")?.Value);
                        // The dropped-ledger flag follows the same false-on-null rule as the
                        // sparse flag.
                        bool value5 = DataUtility.ConvertToBoolean(owner, executionOptions, tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@_msparam_5")?.Value).GetValueOrDefault();
                        string value6 = Convert.ToString(tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@_msparam_6")?.Value);
                        string value7 = Convert.ToString(tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@_msparam_7")?.Value);
                        string value8 = Convert.ToString(tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@_msparam_8")?.Value);

                        // Seven strings are required. The two bools, value0 and value5, are not
                        // checked and become false when missing.
                        if (!String.IsNullOrEmpty(value6) && !String.IsNullOrEmpty(value7) && !String.IsNullOrEmpty(value8) && !String.IsNullOrEmpty(value1) && !String.IsNullOrEmpty(value2) && !String.IsNullOrEmpty(value3) && !String.IsNullOrEmpty(value4))
                        {
                            // The order is rearranged for the handler: view type, name and schema
                            // (value6, value7, value8) come first, then the sparse flag value0 and
                            // the ledger flag value5, and last an array of the four graph types in
                            // parameter order. For example, @_msparam_6 "V", @_msparam_7 "MyView"
                            // and @_msparam_8 "dbo" with graph types "0", "1", "2" and "3" give
                            // RunSsmsRpcQuery25(..., "V", "MyView", "dbo", value0, value5, { "0",
                            // "1", "2", "3" }).
                            asyncEnumerable =
                                RunSsmsRpcQuery25(
                                owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext, value6, value7, value8, value0, value5, new[] { value1, value2, value3, value4 });
                            break;
                        }
                        else
                        {
                            // The same itgenssr028 exception is raised when any of the four
                            // graph-type values is empty, and when the view type, name or schema
                            // is.
                            throw
                                new DraritixSystemException(
                                    owner, executionOptions, "itgenssr028", "Missing type, name or schema.");
                        }
                    }
                }
                // This branch receives any text not listed above, including a listed query with
                // different whitespace.
                default:
                    {
                        // null is how the method signals that the statement was not recognized. No
                        // parameters are read and nothing is thrown.
                        asyncEnumerable = null;
                        break;
                    }
            }

            // This is the single return point; every throwing path has already left the method.
            return asyncEnumerable;
        }
    }
}
