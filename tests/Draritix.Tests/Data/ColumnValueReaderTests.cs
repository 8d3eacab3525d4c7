using Draritix.Basics;
using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Buffer;
using Microsoft.Data.Tools.TdsLib.Payloads.RpcRequest;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Data;

/// <summary>
/// The values of the parameters of an RPC request written with the stand-in TdsLib, as ODBC and ADO send it, read back as
/// the server's session reads them.
/// </summary>
[TestClass]
public class ColumnValueReaderTests
{
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(ColumnValueReaderTests));
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(ColumnValueReaderTests));

    private static TableValuedParameter Max(string name, ColumnDataType type, object value) => new(name, false, false, false, null, new ColumnTypeInfo(type, 0xFFFF, Collation.Default, null, null, null, null), value, null);

    /// <summary>
    /// A NULL of a MAX type, which comes in chunks, stays NULL, apart from the empty text.
    /// </summary>
    [TestMethod]
    public async Task NullOfMaxTypeStaysNull()
    {
        var pool = new ByteBufferPools(64);
        var written = new RpcRequestPayload(owner, executionOptions, [new RpcBatch(10, null, false, false, false, null, new TableValuedParameters([Max("@a", ColumnDataType.NVarChar, null), Max("@b", ColumnDataType.NVarChar, ""), Max("@c", ColumnDataType.BigVarChar, null), Max("@d", ColumnDataType.BigVarBinary, null), Max("@e", ColumnDataType.Xml, null)]), false)]);
        RpcRequestPayload read = await RpcRequestPayload.FromBufferData(owner, executionOptions, pool, written.BuildBuffer(owner, executionOptions, pool, TdsVersion.V7_4), TdsVersion.V7_4);

        CollectionAssert.AreEqual(new object[] { null, "", null, null, null }, read.RpcBatches.Single().TableValuedParameters.Select(p => p.Value).ToArray());
    }
}
