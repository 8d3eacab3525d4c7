// Stand-in for the unserved Microsoft.Data.Tools.TdsLib: ROW and NBCROW, one row of a result set (MS-TDS 2.2.7.19, 2.2.7.17).
using System.Linq;

using Draritix.Basics;
using Draritix.Data;

using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;

namespace Microsoft.Data.Tools.TdsLib.Tokens.Row;

/// <summary>
/// Values of one row in the order of the columns of its COLMETADATA. As NBCROW, null values are
/// sent as bits of a bitmap instead of as values.
/// </summary>
public sealed class RowToken : Token
{
    public RowToken(GlobalState owner, ExecutionOptions executionOptions, ColMetadataToken metadata, params object[] data)
        : this(owner, executionOptions, metadata, data, false, null)
    {
    }

    /// <param name="isNull">Whether the row goes out as NBCROW, with its nulls as bits of a null bitmap.</param>
    /// <param name="callingProvider">Who made the row, for error messages.</param>
    public RowToken(GlobalState owner, ExecutionOptions executionOptions, ColMetadataToken metadata, object[] data, bool isNull, string callingProvider)
    {
        data ??= new object[] { null };
        if (metadata.ColumnMetaData.Count != data.Length)
        {
            throw new DraritixTdsException(owner, executionOptions, "itgentds130", $"The row{(callingProvider == null ? string.Empty : " of " + callingProvider)} has {data.Length} value(s) for {metadata.ColumnMetaData.Count} column(s).");
        }

        Metadata = metadata;
        Data = data;
        AsNbcRow = isNull;
    }

    public RowToken(GlobalState owner, ExecutionOptions executionOptions, ColMetadataToken metadata, ISparseArray data, bool isNull, string callingProvider)
        : this(owner, executionOptions, metadata, ToArray(data, metadata.ColumnMetaData.Count), isNull, callingProvider)
    {
    }

    /// <summary>Positions past the end of the sparse array are null.</summary>
    private static object[] ToArray(ISparseArray data, int columns)
    {
        var result = new object[columns];
        var length = data?.Length ?? 0;
        for (var i = 0; i < columns && i < length; i++)
        {
            result[i] = data[i];
        }

        return result;
    }

    public override TokenType Type => AsNbcRow ? TokenType.NbcRow : TokenType.Row;

    public ColMetadataToken Metadata { get; }

    public object[] Data { get; }

    public bool AsNbcRow { get; }

    public override string ToString()
    {
        return $"{Type}[{string.Join(", ", Data.Select(d => d?.ToString() ?? "NULL"))}]";
    }
}
