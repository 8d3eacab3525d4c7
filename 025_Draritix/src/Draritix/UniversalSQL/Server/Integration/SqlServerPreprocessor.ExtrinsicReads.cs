/*
 * Answers certain client reads with fixed, locally built TDS result sets instead of querying a
 * data source. Each method is an async iterator that first yields a ColMetadataToken describing
 * the columns, then a RowToken built against that same metadata, so a consumer sees a complete
 * single-row result set. owner and executionOptions are only passed through to column and row
 * construction. Tokens are produced lazily as the caller enumerates.
 */
using Draritix.Basics;
using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Tokens;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;
using Microsoft.Data.Tools.TdsLib.Tokens.Row;
using System.Collections.Generic;

namespace Draritix.UniversalSQL.Server.Integration
{
    internal static partial class SqlServerPreprocessor
    {
        private static async IAsyncEnumerable<Token> Client_ReadExtrinsicDbDataAsync(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            // The column name is empty, so the result set holds a single unnamed value.
            ColMetadataToken colMetadata = new ColMetadataToken(null, new List<ColumnDataInfo> { TdsDataModel.NewInt1Column(owner, executionOptions, "", false) });
            yield return colMetadata;

            // The row is built against colMetadata, so its value array must match the column list
            // in length and order: here, one value for one column.
            yield return new RowToken(owner, executionOptions, colMetadata, new object[1] { 0 });
        }

        private static async IAsyncEnumerable<Token> Client_ReadExtrinsicProviderDataAsync(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            // The row yielded next must supply its four values in exactly this column order.
            ColMetadataToken colMetadata = new ColMetadataToken(null, new List<ColumnDataInfo>
            {
                TdsDataModel.NewInt4Column(owner, executionOptions, "DatabaseEngineType", false),
                TdsDataModel.NewInt4Column(owner, executionOptions, "DatabaseEngineEdition", false),
                TdsDataModel.NewNVarCharColumn(owner, executionOptions, "ProductVersion", 40, false),
                TdsDataModel.NewInt4Column(owner, executionOptions, "MicrosoftVersion", false)
            });
            yield return colMetadata;

            yield return new RowToken(owner, executionOptions, colMetadata, new object[4] { 1, 4, "16.0.1135.2", 251662630 });

            // Reassigning colMetadata starts a second result set, and the next row is tied to this
            // new single-column metadata rather than the first.
            colMetadata = new ColMetadataToken(null, new List<ColumnDataInfo> { TdsDataModel.NewNVarCharColumn(owner, executionOptions, "host_platform", 2000, false) });
            yield return colMetadata;

            yield return new RowToken(owner, executionOptions, colMetadata, new object[1] { "Windows" });

            // A third result set follows in the same way, so one enumeration yields three
            // single-row sets in sequence.
            colMetadata = new ColMetadataToken(null, new List<ColumnDataInfo> { TdsDataModel.NewNVarCharColumn(owner, executionOptions, "ConnectionProtocol", 40, false) });
            yield return colMetadata;

            yield return new RowToken(owner, executionOptions, colMetadata, new object[1] { "TCP" });
        }

        private static async IAsyncEnumerable<Token> Client_ReadExtrinsicDbHealthTrackingAsync(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            ColMetadataToken colMetadata = new ColMetadataToken(null, new List<ColumnDataInfo> { TdsDataModel.NewInt1Column(owner, executionOptions, "PolicyHealthState", false) });
            yield return colMetadata;

            yield return new RowToken(owner, executionOptions, colMetadata, new object[1] { 0 });
        }

        private static async IAsyncEnumerable<Token> Client_ReadExtrinsicBitFalseAsync(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            // A bit column, whose row value 0 reads as false.
            ColMetadataToken colMetadata = new ColMetadataToken(null, new List<ColumnDataInfo> { TdsDataModel.NewBitColumn(owner, executionOptions, "", false) });
            yield return colMetadata;

            yield return new RowToken(owner, executionOptions, colMetadata, new object[1] { 0 });
        }
    }
}
