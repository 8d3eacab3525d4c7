/*
 * Answers fixed queries by streaming hand-built TDS result sets instead of running them. Each
 * method is an async iterator that yields a column-metadata token and then a row token built
 * against that same metadata, so the tokens reach the client in the required order. Only the
 * host-name method reads live state, from the server helper; the other values are constants.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers;
using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Tokens;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;
using Microsoft.Data.Tools.TdsLib.Tokens.Row;
using System.Collections.Generic;

namespace Draritix.UniversalSQL.Server.Integration
{
  /// <summary>
  /// Preprocesses SQL-statements from SQL Server protocol to a result set.
  /// </summary>
  internal static partial class SqlServerPreprocessor
  {
    /// <summary>
    /// Yields one row with one unnamed nvarchar column of length 2000, holding the host name
    /// reported by the server helper.
    /// </summary>
    internal static async IAsyncEnumerable<Token> UslGetSqlServerHostNameAsync(GlobalState owner, ExecutionOptions executionOptions, ITdsServerHelper serverHelper)
    {
      ColMetadataToken col_metadata_token = new ColMetadataToken(null, new List<ColumnDataInfo>
      {
        TdsDataModel.NewNVarCharColumn(owner, executionOptions, string.Empty, 2000)
      });

      yield return col_metadata_token;

      // The row is bound to the metadata token just yielded, so the value array must match its
      // columns in count and order.
      RowToken row = new RowToken(owner, executionOptions, col_metadata_token, new object[] {
        serverHelper.ServerHostName
      });

      yield return row;
    }

    /// <summary>
    /// Yields a single unnamed bit column with one row whose value is false.
    /// </summary>
    internal static async IAsyncEnumerable<Token> UslOpeningLoginAsync(GlobalState owner, ExecutionOptions executionOptions)
    {
      ColMetadataToken col_metadata_token = new ColMetadataToken(null, new List<ColumnDataInfo>
      {
        TdsDataModel.NewBitColumn(owner, executionOptions, string.Empty, false)
      });

      yield return col_metadata_token;

      RowToken row = new RowToken(owner, executionOptions, col_metadata_token, new object[] { false });

      yield return row;
    }

    /// <summary>
    /// Yields three result sets in sequence, each in its own block so the local names can be
    /// reused: an nvarchar(36) holding "RTM", an nvarchar(1) holding an empty string, and one row
    /// of a 2-byte and a 1-byte integer.
    /// </summary>
    internal static async IAsyncEnumerable<Token> Version15StatementAsync(GlobalState owner, ExecutionOptions executionOptions)
    {
      {
        ColMetadataToken col_metadata_token = new ColMetadataToken(null, new List<ColumnDataInfo>
        {
          TdsDataModel.NewNVarCharColumn(owner, executionOptions, string.Empty, 36)
        });

        yield return col_metadata_token;

        RowToken row = new RowToken(owner, executionOptions, col_metadata_token, new object[] { "RTM" });

        yield return row;
      }

      {
        ColMetadataToken col_metadata_token = new ColMetadataToken(null, new List<ColumnDataInfo>
        {
          TdsDataModel.NewNVarCharColumn(owner, executionOptions, string.Empty, 1)
        });

        yield return col_metadata_token;

        RowToken row = new RowToken(owner, executionOptions, col_metadata_token, new object[] { string.Empty });

        yield return row;
      }

      {
        ColMetadataToken col_metadata_token = new ColMetadataToken(null, new List<ColumnDataInfo>
        {
          TdsDataModel.NewInt2Column(owner, executionOptions, string.Empty),
          TdsDataModel.NewInt1Column(owner, executionOptions, string.Empty)
        });

        yield return col_metadata_token;

        // The values -1 and 0 line up with the Int2 and Int1 columns declared above, in that
        // order.
        RowToken row = new RowToken(owner, executionOptions, col_metadata_token, new object[] { -1, 0 });

        yield return row;
      }
    }
  }
}
