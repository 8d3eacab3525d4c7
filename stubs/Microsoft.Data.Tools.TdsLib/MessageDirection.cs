// Stand-in for the unserved Microsoft.Data.Tools.TdsLib: direction of a traced TDS message.
namespace Microsoft.Data.Tools.TdsLib;

public enum MessageDirection
{
    Received = 0,
    Recv = Received,
    Incoming = Received,
    Sending = 1,
    Log = 2,
    Prepared = 3,
    Both = 4,
}
