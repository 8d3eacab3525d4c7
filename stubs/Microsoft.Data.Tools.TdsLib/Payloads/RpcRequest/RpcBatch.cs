// Stand-in for the unserved Microsoft.Data.Tools.TdsLib: one procedure call of an RPC request (MS-TDS 2.2.6.6 RPCReqBatch).
using System.Collections.Generic;

namespace Microsoft.Data.Tools.TdsLib.Payloads.RpcRequest;

public class RpcBatch
{
    public RpcBatch(ushort? procID, string procName, bool withRecompilation, bool noMetaData, bool reuseMetaData, byte[] enclavePackage, TableValuedParameters tableValuedParameters, bool noExec)
    {
        ProcID = procID;
        ProcName = procName;
        WithRecompilation = withRecompilation;
        NoMetaData = noMetaData;
        ReuseMetaData = reuseMetaData;
        EnclavePackage = enclavePackage;
        TableValuedParameters = tableValuedParameters ?? new TableValuedParameters();
        NoExec = noExec;
    }

    /// <summary>Number of a well-known procedure such as 10 for sp_executesql; null when named.</summary>
    public ushort? ProcID { get; }

    public string ProcName { get; }

    public bool WithRecompilation { get; }

    public bool NoMetaData { get; }

    public bool ReuseMetaData { get; }

    public byte[] EnclavePackage { get; }

    /// <summary>The parameters of the call, in the order sent.</summary>
    public TableValuedParameters TableValuedParameters { get; }

    public bool NoExec { get; }

    public override string ToString() => $"RpcBatch[{(ProcID.HasValue ? "#" + ProcID.Value : ProcName)}, {TableValuedParameters}]";
}

public class RpcBatches : List<RpcBatch>
{
    public RpcBatches()
    {
    }

    public RpcBatches(IEnumerable<RpcBatch> batches)
        : base(batches ?? new List<RpcBatch>())
    {
    }

    public override string ToString() => $"RpcBatches[{string.Join(", ", this)}]";
}
