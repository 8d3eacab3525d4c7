/*
 * Answers a few SQL Server-specific queries with fixed TDS token streams built entirely from
 * constants in the code, with nothing read from a backend. Each method is an async iterator that
 * first yields a column-metadata token and then zero or more row tokens built against that same
 * header, so each row's values line up with its columns by position. The owner and
 * executionOptions arguments are passed through unchanged to every column and row constructor.
 * Callers must consume the tokens in the order yielded.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using Draritix.Basics;
using Draritix.Data;

using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Tokens;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;
using Microsoft.Data.Tools.TdsLib.Tokens.Row;

namespace Draritix.UniversalSQL.Server.Integration;

/// <summary>
/// Server preprocessor for SQL Server sessions.
/// </summary>
internal static partial class SqlServerPreprocessor
{
    /// <summary>
    /// Preprocessor for '@@VERSION' SQL Server specific commands.
    /// </summary>
    internal static async IAsyncEnumerable<Token> ApplyGlobalVariableAtAtVersionAsync(
         GlobalState owner,
         ExecutionOptions executionOptions,
         ITdsServerHelper serverHelper)
    {        
        // The header is built first because each RowToken below takes it, and that row's values
        // must match its columns in count and order; here there is a single nvarchar column named
        // "Name".
        ColMetadataToken header = new(
                null,
                new List<ColumnDataInfo>()
                {
                    TdsDataModel.NewNVarCharColumn(owner, executionOptions, "Name", 2000)
                });

        // Yielding the metadata before any row follows TDS ordering, where COLMETADATA must reach
        // the client before the rows it describes.
        yield return header;

        // The single "Name" value is the fixed version text that the server answers to @@VERSION
        // (as EmulateServerProperty does), independent of the actual backend.
        RowToken row = new(
            owner,
            executionOptions,
            header,
            new object[]
            {
                VersionText
            });

        // The iterator ends after this row, so the result is one row with one column.
        yield return row;
    }

    /// <summary>
    /// Preprocessor for 'sys.assemblies' SQL Server specific metadata.
    /// </summary>
    internal static async IAsyncEnumerable<Token> ApplySysAssembliesAsync(
         GlobalState owner,
         ExecutionOptions executionOptions)
    {        
        // There are eleven columns, and each row below supplies eleven values in this order, so
        // adding or reordering a column here needs the same change in all three rows. Only
        // culture_info is created with the extra true argument, and every row puts null in that
        // position.
        ColMetadataToken header = new(
                null,
                new List<ColumnDataInfo>()
                {
                    TdsDataModel.NewNVarCharColumn(owner, executionOptions, "name", 2000),
                    TdsDataModel.NewNVarCharColumn(owner, executionOptions, "assembly_class", 2000),
                    TdsDataModel.NewInt1Column(owner, executionOptions, "version_major"),
                    TdsDataModel.NewInt1Column(owner, executionOptions, "version_minor"),
                    TdsDataModel.NewInt2Column(owner, executionOptions, "version_build"),
                    TdsDataModel.NewInt2Column(owner, executionOptions, "version_revision"),
                    TdsDataModel.NewNVarCharColumn(owner, executionOptions, "culture_info", 2000, true),
                    TdsDataModel.NewBigVarBinaryColumn(owner, executionOptions, "public_key", 2000),
                    TdsDataModel.NewBitColumn(owner, executionOptions, "is_nullable"),
                    TdsDataModel.NewBitColumn(owner, executionOptions, "is_fixed_length"),
                    TdsDataModel.NewInt2Column(owner, executionOptions, "max_length")
                });

        yield return header;

        // One array instance is shared by all three rows as their public_key value.
        byte[] publicKey = new byte[] { 137, 132, 93, 205, 128, 128, 204, 145 };

        // Values map by position: the two strings go to name and assembly_class; 16, 0, 0 and 0 go
        // to the four version columns; then null for culture_info, the shared key, true and false
        // for the two bit columns, and 892 for max_length.
        RowToken rowHierarchy = new(
            owner,
            executionOptions,
            header,
            new object[]
            {
                "Microsoft.SqlServer.Types",
                "Microsoft.SqlServer.Types.SqlHierarchyId",
                16,
                0,
                0,
                0,
                null,
                publicKey,
                true,
                false,
                892
            });

        yield return rowHierarchy;

        // Differs from the hierarchy row only in assembly_class and in max_length, which is -1
        // here.
        RowToken rowGeometry = new(
            owner,
            executionOptions,
            header,
            new object[]
            {
                "Microsoft.SqlServer.Types",
                "Microsoft.SqlServer.Types.SqlGeometry",
                16,
                0,
                0,
                0,
                null,
                publicKey,
                true,
                false,
                -1
            });

        yield return rowGeometry;

        // Matches the geometry row except for assembly_class; all three rows report the same
        // assembly name.
        RowToken rowGeography = new RowToken(
            owner,
            executionOptions,
            header,
            new object[]
            {
                "Microsoft.SqlServer.Types",
                "Microsoft.SqlServer.Types.SqlGeography",
                16,
                0,
                0,
                0,
                null,
                publicKey,
                true,
                false,
                -1
            });

        // This is the third and last row, after which the stream ends.
        yield return rowGeography;
    }

    /// <summary>
    /// Preprocessor for 'sys.columns' SQL Server specific metadata.
    /// </summary>
    internal static async IAsyncEnumerable<Token> ApplySysColumnsAsync(
         GlobalState owner,
         ExecutionOptions executionOptions)
    {        
        // The three columns repeat name, is_nullable and max_length with the same constructors as
        // in the sys.assemblies header.
        ColMetadataToken header = new(
                null,
                new List<ColumnDataInfo>()
                {
                    TdsDataModel.NewNVarCharColumn(owner, executionOptions, "name", 2000),
                    TdsDataModel.NewBitColumn(owner, executionOptions, "is_nullable"),
                    TdsDataModel.NewInt2Column(owner, executionOptions, "max_length")
                });

        // No row follows, so the client receives an empty result set carrying only these column
        // descriptions.
        yield return header;
    }

    /// <summary>
    /// Preprocessor for SQL Server specific top statements.
    /// </summary>
    internal static async IAsyncEnumerable<Token> ApplyTopAsync(
         GlobalState owner,
         ExecutionOptions executionOptions)
    {        
        // A single int4 column is created with an empty name.
        ColMetadataToken header = new(
                null,
                new List<ColumnDataInfo>()
                {
                    TdsDataModel.NewInt4Column(owner, executionOptions, "")
                });

        yield return header;

        // The one row always carries the constant 0, whatever the statement contained.
        RowToken row = new(
            owner,
            executionOptions,
            header,
            new object[]
            {
                0
            });

        yield return row;

        header = null;
    }

}
