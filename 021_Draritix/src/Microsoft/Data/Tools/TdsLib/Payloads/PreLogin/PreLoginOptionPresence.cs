using System;

namespace Microsoft.Data.Tools.TdsLib.Payloads.PreLogin
{
    /// <summary>
    /// Option header information of pre-login packets.
    /// </summary>
    public sealed record PreLoginOptionPresence(Byte TokenType, UInt16 DataLength);
}
