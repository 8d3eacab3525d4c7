/*
 * Builds result sets for catalog and server-variable queries out of synthesized TDS tokens rather
 * than running them on a server. Each public method is an async iterator. It first yields a
 * ColMetadataToken describing the columns, then one RowToken per row, each built against that same
 * token so its value array must match the column list in length and order. Row data comes from
 * fixed values, from the passed TdsServerContext (current database, models found by name or by
 * query text) or from ITdsServerHelper's database list. The two table listings filter models by
 * the context's CurrentDatabase. The two column listings both hand row production to
 * ProcessModelColumnsAsync together with their own metadata token.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;

using Draritix.Basics;
using Draritix.Data;
using Draritix.UniversalSQL.Server.DataModel;

using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Messages;
using Microsoft.Data.Tools.TdsLib.Tokens;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;
using Microsoft.Data.Tools.TdsLib.Tokens.Row;

using Newtonsoft.Json;

namespace Draritix.UniversalSQL.Server.Integration;

/// <summary>
/// Manages the pre-processing of Microsoft SQL Server commands.
/// </summary>
internal static partial class SqlServerPreprocessor
{
    /// <summary>
    /// Return the server version.
    /// </summary>
    /// <remarks>
    /// Via a command like:
    /// <code>
    /// select SERVERPROPERTY('productversion') productversion, SERVERPROPERTY('edition') as edition
    /// </code>
    /// </remarks>
    public static async IAsyncEnumerable<Token> ProcessVariableVersionAsync(
        GlobalState            owner,
        ExecutionOptions       executionOptions)
    {
        // Two unnamed one-byte integer columns, filled by the two values 1 and 1 in the single row
        // below; the row array has to keep this length and order.
        var colMetadataToken = new ColMetadataToken(
            null,
            new List<ColumnDataInfo>
            {
                TdsDataModel.NewInt1Column(owner, executionOptions, "", false),
                TdsDataModel.NewInt1Column(owner, executionOptions, "", false)
            });

        // Metadata goes out before any row because each RowToken is built against this token; no
        // await precedes it, so the consumer's first step already receives it.
        yield return colMetadataToken;

        yield return
            new RowToken(
                owner,
                executionOptions,
                colMetadataToken,
                new object[] { 1, 1 });
    }

    /// <summary>
    /// Return the server version.
    /// </summary>
    /// <remarks>
    /// Via a command like:
    /// <code>
    /// select @@version
    /// </code>
    /// </remarks>
    public static async IAsyncEnumerable<Token> ProcessVariableVariantAsync(
        GlobalState            owner,
        ExecutionOptions       executionOptions)
    {
        // One unnamed nvarchar column of length 2000 that holds the version text as its only
        // value.
        var colMetadataToken = new ColMetadataToken(
            null,
            new List<ColumnDataInfo>
            {
                TdsDataModel.NewNVarCharColumn(owner, executionOptions, "", 2000, false)
            });

        yield return colMetadataToken;

        #pragma warning disable CS8604
        // The value is read through the type name, so it is the same for every context and is
        // taken at the moment the row is built.
        yield return
            new RowToken(
                owner,
                executionOptions,
                colMetadataToken,
                new object[] { TdsServerContext.TdsServerContextVersion });
        #pragma warning restore CS8604
    }

    /// <summary>
    /// Return the database name whereby we need to propagate this information across request in a sequence.
    /// </summary>
    /// <remarks>
    /// Via a command like:
    /// <code>
    /// select db_name()
    /// </code>
    /// </remarks>
    public static async IAsyncEnumerable<Token> ProcessVariableDatabaseAsync(
        GlobalState            owner,
        ExecutionOptions       executionOptions,
        TdsServerContext       tdsServerContext,
        ITdsServerHelper       serverHelper)
    {
        // Metadata token
        var colMetadataToken = new ColMetadataToken(
            null,
            new List<ColumnDataInfo>
            {
                TdsDataModel.NewNVarCharColumn(owner, executionOptions, "", 2000, false)
            });

        yield return colMetadataToken;

        // CurrentDatabase is read from the passed context when the row is built, so the reply
        // shows whatever database the context holds at that moment; the same property decides
        // which models the two table listings accept.
        yield return
            new RowToken(
                owner,
                executionOptions,
                colMetadataToken,
                new object[] { tdsServerContext.CurrentDatabase });
    }

    /// <summary>
    /// Return the catalog listed for the given schema name.
    /// </summary>
    /// <remarks>
    /// Via a command like:
    /// <code>
    /// SELECT name FROM tempdb.sys.databases
    /// </code>
    /// </remarks>
    public static async IAsyncEnumerable<Token> ProcessDatabasesAsync(
        GlobalState            owner,
        ExecutionOptions       executionOptions,
        TdsServerContext       tdsServerContext,
        ITdsServerHelper       serverHelper)
    {
        // Metadata token
        var colMetadataToken = new ColMetadataToken(
            null,
            new List<ColumnDataInfo>
            {
                TdsDataModel.NewNVarCharColumn(owner, executionOptions, "name", 2000, false)
            });

        // Yielded before the lookup, so an empty database collection still gives a one-column
        // result with no rows.
        yield return colMetadataToken;

        // GetDatabases returns a keyed collection; only its Values are used, and rows follow that
        // collection's enumeration order.
        var databases =
            await serverHelper.GetDatabases(owner, executionOptions);

        foreach (var database in databases.Values)
        {
            // One row per database, carrying nothing but its Name in the "name" column.
            yield return
                new RowToken(
                    owner,
                    executionOptions,
                    colMetadataToken,
                    new object[] { database.Name });
        }
    }

    /// <summary>
    /// Return the schemas listed for the given schema name.
    /// </summary>
    /// <remarks>
    /// Via a command like:
    /// <code>
    /// SELECT name FROM tempdb.sys.schemas
    /// </code>
    /// </remarks>
    public static async IAsyncEnumerable<Token> ProcessSchemasAsync(
        GlobalState            owner,
        ExecutionOptions       executionOptions,
        TdsServerContext       tdsServerContext,
        string                 databaseName)
    {
        // Metadata token
        var colMetadataToken = new ColMetadataToken(
            null,
            new List<ColumnDataInfo>
            {
                TdsDataModel.NewNVarCharColumn(owner, executionOptions, "name", 2000, false)
            });

        yield return colMetadataToken;

        // No query text is passed here; the name of each model's OwningDatabase is what this
        // listing reports as a schema name.
        var models =
            await tdsServerContext.GetModels(owner, executionOptions, true, null);

        // Holds the last emitted name so that a run of models from the same database produces one
        // row; starting at null, the first model with a non-null name passes the repeat check.
        string lastSchema = null;

        foreach (var modelEntry in models)
        {
            var model = modelEntry.Value;

            var schemaName = model.OwningDatabase.Name;

            // A model is skipped when its name repeats the previous emitted one. It is also
            // skipped when databaseName is something other than
            // ExecutionOptions.InformationSchemaName and differs from the model's name. Example:
            // databaseName "sales" with models owned by sales, sales, hr gives one row "sales";
            // with InformationSchemaName the same models give "sales" and "hr". Only adjacent
            // repeats collapse, so sales, hr, sales gives three rows. The comparisons are plain
            // string equality, so case matters.
            if (schemaName == lastSchema ||
                (databaseName != ExecutionOptions.InformationSchemaName &&
                    databaseName != schemaName))
            {
                continue;
            }

            // Updated only when a row is emitted, so a skipped model never changes which name
            // counts as the previous one.
            lastSchema =
                schemaName;

            yield return
                new RowToken(
                    owner,
                    executionOptions,
                    colMetadataToken,
                    new object[] { schemaName });
        }
    }

    /// <summary>
    /// Return the tables or views listed for the given schema name.
    /// </summary>
    /// <remarks>
    /// Via a command like:
    /// </remarks>
    /// <code>
    /// SELECT * 
    /// FROM   information_schema.tables
    /// WHERE  table_type = 'BASE'
    ///   AND  table_schema = 'asql'
    /// </code>
    public static async IAsyncEnumerable<Token> ProcessInformationSchemaTablesAsync(
        GlobalState            owner,
        ExecutionOptions       executionOptions,
        TdsServerContext       tdsServerContext,
        string                 query)
    {
        // Metadata token
        var colMetadataToken = new ColMetadataToken(
            null,
            new List<ColumnDataInfo>
            {
                TdsDataModel.NewNVarCharColumn(owner, executionOptions, "TABLE_TYPE", 2000, false)
            ,
                TdsDataModel.NewNVarCharColumn(owner, executionOptions, "TABLE_SCHEMA", 2000, false)
            ,
                TdsDataModel.NewNVarCharColumn(owner, executionOptions, "TABLE_NAME", 2000, false)
            });

        yield return colMetadataToken;

        // The query text goes to GetModels, which decides the candidate models; the
        // current-database test below narrows them further.
        var models =
            await tdsServerContext.GetModels(owner, executionOptions, false, query);

        foreach (var modelEntry in models)
        {
            var model = modelEntry.Value;

            var schemaName = model.OwningDatabase.Name;
            var tableName = model.Name;

            // A model belongs to the current database when its qualified key name starts with that
            // database name plus a dot. The dot keeps "sales" from matching "salesx.orders", while
            // "sales.orders" passes. When CurrentDatabase equals ExecutionOptions.AasqlIdentifier,
            // every model passes.
            bool schemaMatch =
                    modelEntry.Key.QualifiedName.StartsWith(tdsServerContext.CurrentDatabase + '.') ||
                    tdsServerContext.CurrentDatabase == ExecutionOptions.AasqlIdentifier;

            if (!schemaMatch)
            {
                continue;
            }

            // Only ViewDataModelOverAqlQuery instances are reported as VIEW; every other model is
            // reported as BASE TABLE.
            bool isView = model is ViewDataModelOverAqlQuery;

            // Values follow the metadata order TABLE_TYPE, TABLE_SCHEMA, TABLE_NAME, with the
            // owning database name in the schema column.
            yield return
                new RowToken(
                    owner,
                    executionOptions,
                    colMetadataToken,
                    new object[] { isView ? "VIEW" : "BASE TABLE", schemaName, tableName });
        }
    }

    /// <summary>
    /// Return the tables or views listed for the given schema name.
    /// </summary>
    /// <remarks>
    /// Via a command like:
    /// </remarks>
    /// <code>
    /// SELECT TABLE_CATALOG, TABLE_SCHEMA, TABLE_NAME
    /// FROM   [asql].INFORMATION_SCHEMA.[TABLES]
    /// </code>
    public static async IAsyncEnumerable<Token> ProcessInformationSchemaTablesNameAsync(
        GlobalState            owner,
        ExecutionOptions       executionOptions,
        TdsServerContext       tdsServerContext,
        ITdsServerHelper       serverHelper,
        string                 query)
    {
        // Metadata token
        var colMetadataToken = new ColMetadataToken(
            null,
            new List<ColumnDataInfo>
            {
                TdsDataModel.NewNVarCharColumn(owner, executionOptions, "TABLE_CATALOG", 2000, false),
                TdsDataModel.NewNVarCharColumn(owner, executionOptions, "TABLE_SCHEMA", 2000, false),
                TdsDataModel.NewNVarCharColumn(owner, executionOptions, "TABLE_NAME", 2000, false)
            });

        yield return colMetadataToken;

        // Same lookup and same current-database test as ProcessInformationSchemaTablesAsync; only
        // the emitted columns differ.
        var models =
            await tdsServerContext.GetModels(owner, executionOptions, false, query);

        foreach (var modelEntry in models)
        {
            var model = modelEntry.Value;

            var schemaName = model.OwningDatabase.Name;
            var tableName = model.Name;

            bool schemaMatch =
                    modelEntry.Key.QualifiedName.StartsWith(tdsServerContext.CurrentDatabase + '.') ||
                    tdsServerContext.CurrentDatabase == ExecutionOptions.AasqlIdentifier;

            if (!schemaMatch)
            {
                continue;
            }

            // TABLE_CATALOG and TABLE_SCHEMA both carry the owning database name, so a model
            // "orders" owned by "sales" gives the row sales, sales, orders.
            yield return
                new RowToken(
                    owner,
                    executionOptions,
                    colMetadataToken,
                    new object[] { schemaName, schemaName, tableName });
        }
    }

    /// <summary>
    /// Return the columns listed for the given schema name.column name.
    /// </summary>
    /// <remarks>
    /// Via a command like:
    ///
    /// SELECT ordinal_position, column_name, data_type, CASE is_nullable WHEN 'YES' THEN 1 WHEN 'NO' THEN 0 END AS is_nullable, NULL AS is_identity, NULL AS is_readonly, NULL AS is_hidden, NULL AS is_filterable, NULL AS is_sortable, NULL AS is_imported, NULL AS is_exported, NULL AS is_computed
    /// FROM   tempdb.information_schema.columns
    /// WHERE  table_schema = 'dbo'
    /// AND  table_name = 'dual'
    /// </remarks>
    public static async IAsyncEnumerable<Token> ProcessSqlSchemaDatabaseSchemaTableColumnsAsync(
        GlobalState            owner,
        ExecutionOptions       executionOptions,
        TdsServerContext       tdsServerContext,
        string                 databaseName,
        string                 schemaName,
        string                 tableName)
    {
        // Metadata token
        var colMetadataToken = new ColMetadataToken(
            null,
            new List<ColumnDataInfo>
            {
                TdsDataModel.NewInt1Column(owner, executionOptions, "ORDINAL_POSITION", false),
                TdsDataModel.NewNVarCharColumn(owner, executionOptions, "COLUMN_NAME", 2000, false),
                TdsDataModel.NewNVarCharColumn(owner, executionOptions, "DATA_TYPE", 2000, false),
                TdsDataModel.NewNVarCharColumn(owner, executionOptions, "IS_NULLABLE", 10, false),
                TdsDataModel.NewNVarCharColumn(owner, executionOptions, "IS_IDENTITY", 10, false),
                TdsDataModel.NewNVarCharColumn(owner, executionOptions, "IS_READONLY", 10, false),
                TdsDataModel.NewNVarCharColumn(owner, executionOptions, "IS_HIDDEN", 10, false),
                TdsDataModel.NewNVarCharColumn(owner, executionOptions, "IS_FILTERABLE", 10, false),
                TdsDataModel.NewNVarCharColumn(owner, executionOptions, "IS_SORTABLE", 10, false),
                TdsDataModel.NewNVarCharColumn(owner, executionOptions, "IS_COMPUTED", 10, false),
                TdsDataModel.NewNVarCharColumn(owner, executionOptions, "IS_IMPORTED", 10, false),
                TdsDataModel.NewNVarCharColumn(owner, executionOptions, "IS_EXPORTED", 10, false),
                TdsDataModel.NewNVarCharColumn(owner, executionOptions, "IS_KEY", 10, false)
            });

        // Sent before the lookup so that an unknown table still produces a result with these
        // thirteen columns and no rows.
        yield return colMetadataToken;

        // The lookup key joins schema and table with a dot: schemaName "dbo" and tableName "dual"
        // give "dbo.dual".
        var model =
            await tdsServerContext.GetModelByName(owner, executionOptions, schemaName + '.' + tableName);

        if (model is null)
        {
            // No model of that name means the stream ends after the metadata, which the client
            // sees as an empty result set.
            yield break;
        }

        // Row production is shared with the other column listing; passing the local metadata token
        // makes the rows follow these column definitions.
        await foreach (var token in ProcessModelColumnsAsync(owner, executionOptions, tdsServerContext, model, colMetadataToken))
        {
            yield return token;
        }
    }

    /// <summary>
    /// Return the columns listed for the given schema name.column name.
    /// </summary>
    /// <remarks>
    /// Via a command like:
    ///
    /// SELECT column_name AS ORDINAL_POSITION, column_name AS COLUMN_NAME, data_type AS DATA_TYPE, CASE is_nullable WHEN 'YES' THEN 1 WHEN 'NO' THEN 0 END AS is_nullable, NULL AS IS_IDENTITY, NULL AS IS_READONLY, NULL AS IS_HIDDEN, NULL AS IS_FILTERABLE, NULL AS IS_SORTABLE, NULL AS IS_IMPORTED, NULL AS IS_EXPORTED, NULL AS IS_COMPUTED
    /// FROM   tempdb.INFORMATION_SCHEMA.columns
    /// WHERE  table_schema = 'dbo'
    /// AND  table_name = 'dual'
    /// </remarks>
    public static async IAsyncEnumerable<Token> ProcessInformationSchemaDatabaseSchemaTableColumnsAsync(
        GlobalState            owner,
        ExecutionOptions       executionOptions,
        TdsServerContext       tdsServerContext,
        string                 databaseName,
        string                 schemaName,
        string                 tableName)
    {
        // Metadata token
        var colMetadataToken = new ColMetadataToken(
            null,
            new List<ColumnDataInfo>
            {
                TdsDataModel.NewNVarCharColumn(owner, executionOptions, "ORDINAL_POSITION", 2000, false),
                TdsDataModel.NewNVarCharColumn(owner, executionOptions, "COLUMN_NAME", 2000, false),
                TdsDataModel.NewNVarCharColumn(owner, executionOptions, "DATA_TYPE", 2000, false),
                TdsDataModel.NewNVarCharColumn(owner, executionOptions, "IS_NULLABLE", 10, false),
                TdsDataModel.NewNVarCharColumn(owner, executionOptions, "IS_IDENTITY", 10, false),
                TdsDataModel.NewNVarCharColumn(owner, executionOptions, "IS_READONLY", 10, false),
                TdsDataModel.NewNVarCharColumn(owner, executionOptions, "IS_HIDDEN", 10, false),
                TdsDataModel.NewNVarCharColumn(owner, executionOptions, "IS_FILTERABLE", 10, false),
                TdsDataModel.NewNVarCharColumn(owner, executionOptions, "IS_SORTABLE", 10, false),
                TdsDataModel.NewNVarCharColumn(owner, executionOptions, "IS_COMPUTED", 10, false),
                TdsDataModel.NewNVarCharColumn(owner, executionOptions, "IS_IMPORTED", 10, false),
                TdsDataModel.NewNVarCharColumn(owner, executionOptions, "IS_EXPORTED", 10, false),
                TdsDataModel.NewNVarCharColumn(owner, executionOptions, "IS_KEY", 10, false)
            });

        yield return colMetadataToken;

        // Both names are spliced into the query text below. Anything other than a non-empty run of
        // letters, digits and underscores ends the stream with an empty result. Example: "dbo" and
        // "dual" pass; "my table", "dbo.x" or an empty string do not.
        if (!IsPlainIdentifier(schemaName) || !IsPlainIdentifier(tableName))
        {
            yield break;
        }

        // Not availabe whenever CTE or UNION is used.
        var models =
            await tdsServerContext.GetModels(owner, executionOptions, false, $"select * from {schemaName}.{tableName} where 0=1");

        // The where 0=1 predicate selects no rows; only the models GetModels derives from the
        // query are used. Each model's attributes become column rows, and with several models
        // their rows follow one another, with positions restarting at 1 for each.
        foreach (var modelEntry in models)
        {
            var model = modelEntry.Value;

            await foreach (var token in ProcessModelColumnsAsync(owner, executionOptions, tdsServerContext, model, colMetadataToken))
            {
                yield return token;
            }
        }
    }

    /// <summary>
    /// Whether the name consists only of letters, digits and underscores.
    /// </summary>
    private static bool IsPlainIdentifier(string name)
    {
        // char.IsLetterOrDigit accepts any Unicode letter or digit, not only ASCII ones. The
        // empty-string test matters because All on an empty string would return true.
        return !string.IsNullOrEmpty(name) && name.All(c => char.IsLetterOrDigit(c) || c == '_');
    }

    /// <summary>
    /// Return the columns listed for the given model.
    /// </summary>
    /// <remarks>
    /// Via a command like:
    ///
    /// SELECT ordinal_position, column_name, data_type, CASE is_nullable WHEN 'YES' THEN 1 WHEN 'NO' THEN 0 END AS is_nullable, NULL AS is_identity, NULL AS is_readonly, NULL AS is_hidden, NULL AS is_filterable, NULL AS is_sortable, NULL AS is_imported, NULL AS is_exported, NULL AS is_computed
    /// FROM   information_schema.columns
    /// WHERE  table_schema = 'dbo'
    /// AND  table_name = 'dual'
    /// </remarks>
    public static async IAsyncEnumerable<Token> ProcessModelColumnsAsync(
        GlobalState               owner,
        ExecutionOptions          executionOptions,
        TdsServerContext          tdsServerContext,
        ITdsServerDataModel       model,
        ColMetadataToken          colMetadataToken)
    {
        var tdsModel =
            (ITdsServerDataModel)model;

        // Pre-incremented in the row, so the first attribute gets ORDINAL_POSITION 1 and each
        // later one the next integer, in the order GetAttributesAsync yields them.
        int position = 0;

        // Attributes are taken one at a time and each gives exactly one row, unless its type has
        // no mapping below.
        await foreach (var attributeInfo in tdsModel.GetAttributesAsync(owner, executionOptions))
        {
            var attribute =
                attributeInfo.Attribute;
            var attributeType =
                attribute.DataType;

            // Every case of the switch assigns all four values, as definite assignment requires;
            // cases without a size, scale or precision set -1.
            string typeName;

            int maxLength;
            int scale;
            int precision;

            // Turns the attribute type into the SQL Server type name reported as DATA_TYPE.
            // Several source types share a name: Integer and LongInteger both give "int", and Date
            // and ReferenceDate both give "datetime".
            switch (attributeType)
            {
                case AttributeTypeEnum.Boolean:
                    typeName = "bit";
                    maxLength = -1;
                    scale = -1;
                    precision = -1;
                    break;
                case AttributeTypeEnum.String:
                    typeName = "varchar";
                    // A zero length is raised to 1, so Length 0 gives 1 and Length 50 gives 50.
                    maxLength = attribute.Length == 0 ? 1 : attribute.Length;
                    scale = -1;
                    precision = -1;
                    break;
                case AttributeTypeEnum.MemoBinary:
                case AttributeTypeEnum.Memo:
                case AttributeTypeEnum.FixedMemo:
                case AttributeTypeEnum.XmlMemo:
                case AttributeTypeEnum.ReferenceHtmlMemo:
                    typeName = "varchar";
                    maxLength = 4000;
                    scale = -1;
                    precision = -1;
                    break;
                case AttributeTypeEnum.Binary:
                    typeName = "varbinary";
                    maxLength = 4000;
                    scale = -1;
                    precision = -1;
                    break;
                case AttributeTypeEnum.FixedBinary:
                    typeName = "varbinary";
                    // Unlike String, a zero Length is kept as it is here.
                    maxLength = attribute.Length;
                    scale = -1;
                    precision = -1;
                    break;
                case AttributeTypeEnum.Integer:
                    typeName = "int";
                    maxLength = -1;
                    scale = -1;
                    precision = -1;
                    break;
                case AttributeTypeEnum.Byte:
                    typeName = "tinyint";
                    maxLength = -1;
                    scale = -1;
                    precision = -1;
                    break;
                case AttributeTypeEnum.LargeInteger:
                    typeName = "bigint";
                    maxLength = -1;
                    scale = -1;
                    precision = -1;
                    break;
                case AttributeTypeEnum.Currency:
                    typeName = "decimal";
                    maxLength = -1;
                    // Currency is the only mapping that carries a scale and precision, 4 and 15.
                    scale = 4;
                    precision = 15;
                    break;
                case AttributeTypeEnum.ReferenceDate:
                    typeName = "datetime";
                    maxLength = -1;
                    scale = -1;
                    precision = -1;
                    break;
                case AttributeTypeEnum.Single:
                    typeName = "float";
                    maxLength = -1;
                    scale = -1;
                    precision = -1;
                    break;
                case AttributeTypeEnum.Date:
                    typeName = "datetime";
                    maxLength = -1;
                    scale = -1;
                    precision = -1;
                    break;
                case AttributeTypeEnum.Double:
                    typeName = "double precision";
                    maxLength = -1;
                    scale = -1;
                    precision = -1;
                    break;
                case AttributeTypeEnum.LongBinary:
                case AttributeTypeEnum.LongMemo:
                    typeName = "nvarchar";
                    maxLength = 1073741823;
                    scale = -1;
                    precision = -1;
                    break;
                case AttributeTypeEnum.LongInteger:
                    typeName = "int";
                    maxLength = -1;
                    scale = -1;
                    precision = -1;
                    break;
                case AttributeTypeEnum.OleObject:
                case AttributeTypeEnum.OleObjectOnly:
                    typeName = "varchar";
                    maxLength = 1000;
                    scale = -1;
                    precision = -1;
                    break;
                default:
                    // An unmapped type throws instead of being skipped. Rows already yielded for
                    // earlier attributes have been produced, but no later rows are; the message
                    // names the type, the attribute and the model.
                    throw new DraritixException($"Unable to map data type {attributeType} of attribute '{attribute.Name}' of model '{model.Name}'.");
            }

            // Optional attributes report 1 and required ones 0, as an integer rather than the text
            // "YES" or "NO".
            int isNullable =
                    attribute.IsOptional ?
                        1 :
                        0;

            // Thirteen values in the order of both callers' metadata: position, name, type,
            // nullable, identity, readonly, hidden, filterable, sortable, then three zeros for
            // computed, imported and exported, and last the key flag. Identity and hidden are
            // constant 0; readonly, filterable, sortable and key become 1 or 0 from the attribute.
            yield return
                new RowToken(owner, executionOptions, colMetadataToken,
                    new object[]
                    {
                        ++position,
                        attribute.Name,
                        typeName,
                        isNullable,
                        0,
                        attribute.IsReadonly ? 1 : 0,
                        0,
                        attribute.IsFilterable ? 1 : 0,
                        attribute.IsSortable ? 1 : 0,
                        0,
                        0,
                        0,
                        attributeInfo.IsKey ? 1 : 0
                    }
                );
        }
    }
}
