using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Data.Tools.TdsLib.Tokens;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;
using Microsoft.Data.Tools.TdsLib.Tokens.Row;

namespace Draritix.UniversalSQL.Server.Integration;

/// <summary>
/// Turns a fixed table (column descriptions and rows) into the tokens of a relational result.
/// </summary>
internal static class DciDataTableTdsProcessor
{
    /// <summary>
    /// The COLMETADATA of the columns, then one ROW per row: each row is first passed through
    /// <paramref name="selectRow"/>, then each value through its column's conversion. The caller
    /// ends the result with its DONE.
    /// </summary>
    public static IEnumerable<Token> GetTokensRelationalResult(
        SqlServerPreprocessor.FixedColumn[] columns,
        object?[][] data,
        Func<object?[], object?[]> selectRow)
    {
        var metadata = new ColMetadataToken(null, columns.Select(c => c.Info).ToList());
        yield return metadata;

        foreach (var row in data)
        {
            var values = selectRow(row);
            var converted = new object[values.Length];
            for (var i = 0; i < values.Length; i++)
            {
                converted[i] = i < columns.Length ? columns[i].Convert(values[i]) : values[i];
            }

            yield return new RowToken(null, null, metadata, converted);
        }
    }
}
