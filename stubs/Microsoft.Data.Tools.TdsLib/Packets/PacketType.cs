// Stand-in for the unserved Microsoft.Data.Tools.TdsLib: message types of the TDS packet header (MS-TDS 2.2.3.1.1).
namespace Microsoft.Data.Tools.TdsLib.Packets;

public enum PacketType : byte
{
    Unknown = 0x00,
    UnknownPacketMessage = Unknown,
    SQLBatch = 0x01,
    Sql = SQLBatch,
    PreTds7Login = 0x02,
    RPCRequest = 0x03,
    Rpc = RPCRequest,
    TabularResult = 0x04,
    Attention = 0x06,
    BulkLoad = 0x07,
    SQLBulkLoad = BulkLoad,
    FedAuthToken = 0x08,
    FederatedAuthenticationToken = FedAuthToken,
    FederatedAuthenticationInformation = FedAuthToken,
    TransactionManager = 0x0E,
    TransactionManagerRequest = TransactionManager,
    Login7 = 0x10,
    SSPI = 0x11,
    SSPIMessage = SSPI,
    SecurityToken = SSPI,
    PreLogin = 0x12,
}

/// <summary>Status bits of the packet header (MS-TDS 2.2.3.1.2).</summary>
[System.Flags]
public enum PacketStatus : byte
{
    Normal = 0x00,
    EndOfMessage = 0x01,
    IgnoreEvent = 0x02,
    ResetConnection = 0x08,
    ResetConnectionSkipTran = 0x10,
}
