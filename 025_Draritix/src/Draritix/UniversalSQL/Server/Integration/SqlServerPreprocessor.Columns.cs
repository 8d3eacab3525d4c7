using System;

using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;

namespace Draritix.UniversalSQL.Server.Integration;

/// <summary>
/// Column descriptions of the fixed answers that SqlServerPreprocessor.6 gives to the catalog
/// queries of tools (col, its types and value conversions).
/// </summary>
internal static partial class SqlServerPreprocessor
{
    /// <summary>
    /// Marks a column whose values stand in the row array literally, as they are sent.
    /// </summary>
    private sealed class Lex
    {
    }

    /// <summary>
    /// One column of a fixed answer: its description and the conversion of its values.
    /// </summary>
    internal sealed record FixedColumn(ColumnDataInfo Info, Func<object?, object?> Convert, string Ordinal);

    /// <summary>
    /// Passes a value on unchanged.
    /// </summary>
    private static readonly Func<object?, object?> Identity = value => value;

    private static readonly ColumnTypeInfo Int = new(ColumnDataType.INTN, 4, null, null, null, null, null);

    private static readonly ColumnTypeInfo BigInt = new(ColumnDataType.INTN, 8, null, null, null, null, null);

    /// <summary>
    /// datetimeoffset(7): 5 bytes of time, 3 of date and 2 of offset.
    /// </summary>
    private static readonly ColumnTypeInfo DateTimeOffset7 = new(ColumnDataType.DATETIMEOFFSETN, 10, null, 34, 7, null, null);

    private static readonly ColumnTypeInfo NChar256 = new(ColumnDataType.NCHAR, 512, Collation.Default, null, null, null, null);

    private static readonly ColumnTypeInfo NVarChar128 = NVarChar(128);

    private static readonly ColumnTypeInfo NVarChar512 = NVarChar(512);

    private static readonly ColumnTypeInfo NVarChar4000 = NVarChar(4000);

    private static readonly ColumnTypeInfo NVarChar8000 = NVarChar(8000);

    /// <summary>
    /// The text columns of undetermined length (the callers hold names in them): nvarchar(max).
    /// </summary>
    private static readonly ColumnTypeInfo Decimals = NVarChar(0);

    /// <summary>
    /// nvarchar of the given number of characters; above 4000, or 0, nvarchar(max).
    /// </summary>
    private static ColumnTypeInfo NVarChar(int lengthCharacters)
        => new(ColumnDataType.NVARCHAR, lengthCharacters > 4000 || lengthCharacters <= 0 ? 0xFFFF : lengthCharacters * 2, Collation.Default, null, null, null, null);

    /// <summary>
    /// A nullable column of a fixed answer.
    /// </summary>
    /// <typeparam name="TValue">How the values are given: <see cref="Lex"/>, literally.</typeparam>
    /// <param name="ordinal">The number the caller gives the column in its query; it is not sent.</param>
    private static FixedColumn col<TValue>(ColumnTypeInfo type, string name, Func<object?, object?> convert, string ordinal)
        => new(new ColumnDataInfo(name, 0, type, null, null, true, false, ColumnUpdateable.Unknown, false, false, false, false, false, false, false, false), convert, ordinal);
}
