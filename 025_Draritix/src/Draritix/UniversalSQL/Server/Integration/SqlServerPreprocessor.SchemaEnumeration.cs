/*
 * Builds tabular data stream responses for two catalog queries: the collation settings of a
 * database, and the column details of a view. Both methods are async iterators that first yield a
 * column metadata token and then row tokens built against it, so each row's value order must match
 * that column list. Databases are resolved through the server context, with owner and execution
 * options passed to every call. Failures throw DraritixTdsException with a code and a translated
 * message, and because metadata is yielded before any lookup, a consumer may already hold the
 * metadata when the exception surfaces.
 */
using Draritix.Basics;
using Draritix.UniversalSQL.Server.DataModel;

using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Tokens;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;
using Microsoft.Data.Tools.TdsLib.Tokens.Row;

using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Draritix.UniversalSQL.Server.Integration;

internal static partial class SqlServerPreprocessor
{
    /// <summary>
    /// Returns the LCID and comparison style of the current or the given database.
    /// </summary>
    public static async IAsyncEnumerable<Token> EnumerateSchemas(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ITdsServerHelper serverHelper,
        TdsServerContext tdsServerContext,
        string? databaseName)
    {
        // Two non-nullable columns, a 2-byte and a 4-byte integer; every row array below must list
        // its values in this order.
        ColMetadataToken metadata = new ColMetadataToken(
            null,
            new List<ColumnDataInfo>
            {
                TdsDataModel.NewInt2Column(owner, executionOptions, "LCID", false)
                ,TdsDataModel.NewInt4Column(owner, executionOptions, "ComparisonStyle", false)
            });
        yield return metadata;

        // A null or empty name means the current database; any other name goes through the named
        // lookup further down.
        if (string.IsNullOrEmpty(databaseName))
        {
            // The database returned here only decides whether to fail; the row values below do not
            // come from it.
            TdsServerDatabase? database = await tdsServerContext.GetCurrentDatabase(owner, executionOptions, serverHelper);

            if (database == null)
            {
                throw new DraritixTdsException(
                               owner,
                               executionOptions,
                               "itgenssr056", // UniversalSQL SQL Server Integration: could not determine current database.
                               Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_no_current_database_dot}"));
            }

            // Carries the same fixed pair as the named-database branch, so the answer does not
            // differ between databases once one is found.
            yield return new RowToken(
                owner,
                executionOptions,
                metadata,
                new object[]
                {
                                1033u
                                , 196609
                });

            // Ends the stream so control does not fall through to the named lookup and emit a
            // second row.
            yield break;
        }

        // The name is checked against the context's database dictionary; an unknown name throws
        // after the metadata has already been yielded.
        if (!(await tdsServerContext.GetDatabases(owner, executionOptions, serverHelper)).TryGetValue(databaseName, out TdsServerDatabase? foundDatabase))
        {
            throw new DraritixTdsException(
                           owner,
                           executionOptions,
                           "itgenssr055", // UniversalSQL SQL Server Integration: unknown database <par1>.
                           Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_unknown_database_dot_par1}").FormatSafe(databaseName));
        }

        // The same constant values as the current-database branch.
        yield return new RowToken(
           owner,
           executionOptions,
           metadata,
           new object[]
           {
                                1033u
                                , 196609
           });
    }

    /// <summary>
    /// Streams one row per column of every view in the current database that matches the given
    /// schema and name; only type "V" is accepted.
    /// </summary>
    public static async IAsyncEnumerable<Token> EnumerateColumns(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        ITdsServerHelper serverHelper,
        TdsServerContext tdsServerContext,
        string type,
        string name,
        string schemaName)
    {
        // Sixteen columns; only Length, NumericPrecision, NumericScale, Nullable and Computed
        // accept nulls, so the values placed in those slots may be null while the others must not
        // be.
        ColMetadataToken metadata = new (
           null,
           new List<ColumnDataInfo>
           {
                TdsDataModel.NewNVarCharColumn(owner, executionOptions, "Name", 2000, false),
                TdsDataModel.NewNVarCharColumn(owner, executionOptions, "Urn", 2000, false),
                TdsDataModel.NewBitColumn(owner, executionOptions, "InPrimaryKey", false),
                TdsDataModel.NewBitColumn(owner, executionOptions, "IsForeignKey", false),
                TdsDataModel.NewNVarCharColumn(owner, executionOptions, "DataType", 2000, false),
                TdsDataModel.NewNVarCharColumn(owner, executionOptions, "SystemType", 2000, false),
                TdsDataModel.NewInt4Column(owner, executionOptions, "Length", true),
                TdsDataModel.NewInt4Column(owner, executionOptions, "NumericPrecision", true),
                TdsDataModel.NewInt4Column(owner, executionOptions, "NumericScale", true),
                TdsDataModel.NewBitColumn(owner, executionOptions, "Nullable", true),
                TdsDataModel.NewBitColumn(owner, executionOptions, "Computed", true),
                TdsDataModel.NewNVarCharColumn(owner, executionOptions, "XmlSchemaNamespaceSchema", 2000, false),
                TdsDataModel.NewNVarCharColumn(owner, executionOptions, "XmlSchemaNamespace", 2000, false),
                TdsDataModel.NewInt1Column(owner, executionOptions, "XmlDocumentConstraint", false),
                TdsDataModel.NewBitColumn(owner, executionOptions, "IsSparse", false),
                TdsDataModel.NewBitColumn(owner, executionOptions, "IsColumnSet", false),
           });

        yield return metadata;

        // The database is resolved before the type is checked, so a missing current database
        // throws itgenssr057 even when the type is also invalid.
        TdsServerDatabase? database = await tdsServerContext.GetCurrentDatabase(owner, executionOptions, serverHelper);

        if (database != null)
        {
            // Any type code other than "V" throws, after the metadata token has been sent.
            if (type != "V")
            {
                throw new DraritixTdsException(
                               owner,
                               executionOptions,
                               "itgenssr058", // UniversalSQL SQL Server Integration: unexpected type <par1>.
                               Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_unexpected_type_dot_par1}").FormatSafe(type));
            }

            // The view is looked up among the views of the given schema, since views of other
            // schemas may share its name. Ordering by Id gives a stable output, with each view's
            // columns in turn. When no view matches, only the metadata is sent.
            foreach (TdsServerView databaseView in ((await database.GetViews(owner, executionOptions, sqlExecutionStep, serverHelper)).TryGetValue(schemaName, out TdsServerSchema<TdsServerView>? schema) ? schema.Objects.Values : Enumerable.Empty<TdsServerView>()).Where(x => x.Name == name).OrderBy(x => x.Id))
            {
                // A view's columns are emitted in the order its column dictionary enumerates them.
                foreach (TdsServerColumn column in (await databaseView.GetColumns(owner, executionOptions, sqlExecutionStep, serverHelper)).Values)
                {
                    // The mapped system name fills both DataType and SystemType, so the two
                    // columns always hold the same text.
                    string columnTypeName =
                        TdsDataModel.MapDataTypeToSystemName(owner, executionOptions, column.Metadata.TypeInfo.ColumnDataType);

                    string systemTypeName = columnTypeName;

                    // LengthCharacters of 65535 becomes -1; for example 50 stays 50, and a null
                    // LengthCharacters falls back to LengthBytes, giving null only when both are
                    // null.
                    int? length = column.Metadata.TypeInfo.LengthCharacters == 65535
                        ? -1
                        : (int?)(column.Metadata.TypeInfo.LengthCharacters ?? column.Metadata.TypeInfo.LengthBytes);

                    // The XML schema, XML constraint, sparse and column-set fields are fixed
                    // values rather than taken from the column metadata.
                    yield return
                        new RowToken(owner, executionOptions, metadata,
                            new object[] {
                                column.Name,                                    // "Name"
                                column.Urn,                                     // "Urn"
                                column.InPrimaryKey,                            // "InPrimaryKey"
                                column.IsForeignKey,                            // "IsForeignKey"
                                columnTypeName,                                 // "DataType"
                                systemTypeName,                                 // "SystemType"
                                length,                                         // "Length"
                                column.Metadata.TypeInfo.Precision,             // "NumericPrecision"
                                column.Metadata.TypeInfo.Scale,                 // "NumericScale"
                                column.Metadata.Nullable,                       // "Nullable"
                                column.Metadata.Computed,                       // "Computed"
                                string.Empty,                                   // "XmlSchemaNamespaceSchema"
                                string.Empty,                                   // "XmlSchemaNamespace"
                                1,                                              // "XmlDocumentConstraint"
                                false,                                          // "IsSparse"
                                false                                           // "IsColumnSet"
                            });
                }
            }

            // Ends the stream so the exception for a missing current database is not reached.
            yield break;
        }

        // Reached only when no current database could be resolved, and only after the metadata
        // token has been sent.
        throw new DraritixTdsException(
                       owner,
                       executionOptions,
                       "itgenssr057", // Universal SQL SQL Server Integration: could not determine current database.
                       Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_no_current_database_dot}"));
    }
}
