using System;
using Draritix.Basics;
using Draritix.Data;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;

namespace Microsoft.Data.Tools.TdsLib.Tokens.NbcRow;

/// <summary>
/// Contains a row of data related to metadata that is specified in the COLMETADATA token. Null columns are represented using a column null
/// bitmap at the beginning of the row. Columns of large value types (BLOB / TEXT) are always represented using their null column values
/// sent in the varcharvalue encoding.
///
/// The NBC row contains all columns but those which are NULL.
/// </summary>
public sealed class NbcRowToken : Token
{
    private readonly ISparseArray _sparseArray;
    private readonly ColMetadataToken _colMetadataToken;

    /// <summary>
    /// The type of this token.
    /// </summary>
    public override TokenType Type => TokenType.NbcRow;

    public ISparseArray Data => _sparseArray;

    /// <summary>
    /// Gets the COLMETADATA usually present before the current row.
    /// </summary>
    public ColMetadataToken Metadata => _colMetadataToken;

    public NbcRowToken(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ColMetadataToken metadata,
        ISparseArray data
    )
    {
        // Each row slot must line up with exactly one column description, so the sparse array's
        // length has to equal the metadata column count. A mismatch throws before any field is
        // assigned, and a null metadata or data argument fails here too.
        if (metadata.ColumnMetaData.Count != data.Length)
        {
            throw new DraritixTdsException(owner, executionOptions, "itgenntn001", $"Number of columns and number in metadata and row don't match.");
        }

        _colMetadataToken = metadata;
        _sparseArray = data;
    }

    #region Overriden Members

    public override string ToString()
    {
        // Shows the token type followed by the row values, separated by commas.
        return $"{Type}[{String.Join(", ", Data)}]";
    }

    #endregion
}
