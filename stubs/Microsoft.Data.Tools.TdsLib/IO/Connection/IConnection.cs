// Stand-in for the unserved Microsoft.Data.Tools.TdsLib: a byte transport under the TDS packet layer.
using System;
using System.Threading.Tasks;

using Draritix.Basics;

using Microsoft.Data.Tools.TdsLib.Buffer;

namespace Microsoft.Data.Tools.TdsLib.IO.Connection;

/// <summary>
/// Carries raw bytes. <see cref="ReceiveData"/> returns whatever arrived next (not aligned on
/// packets); <see cref="SendData"/> writes all bytes given.
/// </summary>
public interface IConnection : IDisposable
{
    ConnectionOptions Options { get; }

    Task<ByteBuffer> ReceiveData(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool);

    Task SendData(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, ByteBuffer byteBuffer);

    /// <summary>Runs the TLS handshake carried in PRELOGIN packets; afterwards all traffic is encrypted.</summary>
    Task StartTls(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool);

    /// <summary>Goes back to plain traffic after a log-on that was encrypted alone.</summary>
    Task EndTls(GlobalState owner, ExecutionOptions executionOptions, TdsVersion tdsVersion);

    void ClearIncomingData();
}
