// Stand-in for the unserved Microsoft.Data.Tools.TdsLib: the server end of a TCP connection, with TLS inside PRELOGIN packets (TDS 7.x) or in front of TDS (TDS 8).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;

using Draritix.Basics;

using Microsoft.Data.Tools.TdsLib.Buffer;
using Microsoft.Data.Tools.TdsLib.Packets;

namespace Microsoft.Data.Tools.TdsLib.IO.Connection.Tcp;

public sealed class TcpServerConnection : IConnection
{
    /// <summary>The ALPN protocol name of TDS 8.</summary>
#if !NETFRAMEWORK
    public static readonly SslApplicationProtocol Tds80 = new SslApplicationProtocol("tds/8.0");
#endif

    private readonly NetworkStream networkStream;
    private readonly X509Certificate2 certificate;
    private readonly byte[] receiveBuffer;
    private Stream stream;
    private SslStream sslStream;

    /// <param name="certificate">Server certificate for TLS; without one TLS cannot start.</param>
    public TcpServerConnection(Socket socket, ConnectionOptions options, X509Certificate2 certificate = null)
    {
        Socket = socket;
        Options = options ?? new ConnectionOptions();
        this.certificate = certificate;
        networkStream = new NetworkStream(socket, ownsSocket: false);
        stream = networkStream;
        receiveBuffer = new byte[ConnectionOptions.MaximumPacketSize + Packet.HeaderLength];
    }

    public Socket Socket { get; }

    public ConnectionOptions Options { get; }

    public bool HasCertificate => certificate != null;

    /// <summary>Whether traffic is encrypted now.</summary>
    public bool IsEncrypted => stream is SslStream;

    public SslProtocols? SslProtocol => sslStream?.SslProtocol;

    /// <summary>Returns the bytes that arrived next; an empty buffer when the client closed.</summary>
    public async Task<ByteBuffer> ReceiveData(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool)
    {
        int read;
        try
        {
            read = await stream.ReadAsync(receiveBuffer, 0, receiveBuffer.Length).ConfigureAwait(false);
        }
        catch (IOException)
        {
            read = 0;
        }
        catch (ObjectDisposedException)
        {
            read = 0;
        }

        var result = new ByteBuffer(read, false);
        System.Buffer.BlockCopy(receiveBuffer, 0, result.Data, 0, read);
        return result;
    }

    public async Task SendData(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, ByteBuffer byteBuffer)
    {
        await stream.WriteAsync(byteBuffer.Data, 0, byteBuffer.Length).ConfigureAwait(false);
        await stream.FlushAsync().ConfigureAwait(false);
    }

    /// <summary>
    /// TDS 7.x: the TLS handshake travels in PRELOGIN packets; afterwards TLS records flow
    /// directly and carry the TDS packets.
    /// </summary>
    public async Task StartTls(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool)
    {
        RequireCertificate(owner, executionOptions);
        var wrapper = new PreLoginWrappingStream(networkStream);
        sslStream = new SslStream(wrapper, leaveInnerStreamOpen: true);
        // TLS 1.2: a TLS 1.3 server sends session tickets after the handshake, which a TDS 7.x
        // client would find in the middle of its packets.
#if NETFRAMEWORK
        // .NET Framework has no TLS authentication options: the same handshake through the older overload.
        await sslStream.AuthenticateAsServerAsync(certificate, false, SslProtocols.Tls12, false).ConfigureAwait(false);
#else
        await sslStream.AuthenticateAsServerAsync(new SslServerAuthenticationOptions
        {
            ServerCertificate = certificate,
            ClientCertificateRequired = false,
            EnabledSslProtocols = SslProtocols.Tls12,
        }).ConfigureAwait(false);
#endif
        wrapper.HandshakeDone = true;
        stream = sslStream;
    }

    /// <summary>TDS 8: TLS starts on the first byte, before PRELOGIN.</summary>
    public async Task StartStrictTls(GlobalState owner, ExecutionOptions executionOptions)
    {
        RequireCertificate(owner, executionOptions);
        sslStream = new SslStream(networkStream, leaveInnerStreamOpen: true);
#if NETFRAMEWORK
        // .NET Framework has no TLS authentication options and no ALPN: the handshake offers no application protocol.
        await sslStream.AuthenticateAsServerAsync(certificate, false, SslProtocols.None, false).ConfigureAwait(false);
#else
        await sslStream.AuthenticateAsServerAsync(new SslServerAuthenticationOptions
        {
            ServerCertificate = certificate,
            ClientCertificateRequired = false,
            EnabledSslProtocols = SslProtocols.None,
            ApplicationProtocols = new List<SslApplicationProtocol> { Tds80 },
        }).ConfigureAwait(false);
#endif
        stream = sslStream;
    }

    /// <summary>
    /// After a log-on that alone was to be encrypted, traffic goes back to plain TDS packets.
    /// TDS 8 keeps TLS.
    /// </summary>
    public Task EndTls(GlobalState owner, ExecutionOptions executionOptions, TdsVersion tdsVersion)
    {
        if (sslStream != null && tdsVersion != TdsVersion.V8_0)
        {
            stream = networkStream;
        }

        return Task.CompletedTask;
    }

    public Task EndTLS(GlobalState owner, ExecutionOptions executionOptions, TdsVersion tdsVersion) => EndTls(owner, executionOptions, tdsVersion);

    private void RequireCertificate(GlobalState owner, ExecutionOptions executionOptions)
    {
        if (certificate == null)
        {
            throw new DraritixTdsException(owner, executionOptions, "itgentds320", "TLS cannot start since the server has no certificate.");
        }
    }

    public void ClearIncomingData()
    {
    }

    /// <summary>Ends the connection at once, e.g. when a log-on takes too long; pending reads return.</summary>
    public void Abort(GlobalState owner, ExecutionOptions executionOptions)
    {
        try
        {
            Socket.Shutdown(SocketShutdown.Both);
        }
        catch (SocketException)
        {
        }
        catch (ObjectDisposedException)
        {
        }

        Socket.Close();
    }

    public void Dispose()
    {
        sslStream?.Dispose();
        networkStream.Dispose();
    }

    /// <summary>
    /// During the handshake, reads unwrap the data of PRELOGIN packets and writes wrap data in
    /// them; once the handshake is done bytes pass unchanged.
    /// </summary>
    private sealed class PreLoginWrappingStream : Stream
    {
        private readonly Stream inner;
        private readonly byte[] header = new byte[Packet.HeaderLength];
        private int remainingInPacket;

        public PreLoginWrappingStream(Stream inner)
        {
            this.inner = inner;
        }

        public bool HandshakeDone { get; set; }

        public override bool CanRead => true;

        public override bool CanSeek => false;

        public override bool CanWrite => true;

        public override long Length => throw new NotSupportedException();

        public override long Position
        {
            get => throw new NotSupportedException();
            set => throw new NotSupportedException();
        }

        public override void Flush() => inner.Flush();

        public override Task FlushAsync(CancellationToken cancellationToken) => inner.FlushAsync(cancellationToken);

        public override int Read(byte[] buffer, int offset, int count) => ReadAsync(buffer, offset, count, CancellationToken.None).GetAwaiter().GetResult();

        public override async Task<int> ReadAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken)
        {
            return await ReadAsync(buffer.AsMemory(offset, count), cancellationToken).ConfigureAwait(false);
        }

#if NETFRAMEWORK
        // .NET Framework's Stream has no Memory<byte> overloads to override.
        public async ValueTask<int> ReadAsync(Memory<byte> buffer, CancellationToken cancellationToken = default)
#else
        public override async ValueTask<int> ReadAsync(Memory<byte> buffer, CancellationToken cancellationToken = default)
#endif
        {
            if (HandshakeDone)
            {
                return await inner.ReadAsync(buffer, cancellationToken).ConfigureAwait(false);
            }

            while (remainingInPacket == 0)
            {
                var got = 0;
                while (got < header.Length)
                {
                    var n = await inner.ReadAsync(header.AsMemory(got), cancellationToken).ConfigureAwait(false);
                    if (n == 0)
                    {
                        return 0;
                    }

                    got += n;
                }

                remainingInPacket = ((header[2] << 8) | header[3]) - Packet.HeaderLength;
            }

            var read = await inner.ReadAsync(buffer.Slice(0, Math.Min(buffer.Length, remainingInPacket)), cancellationToken).ConfigureAwait(false);
            remainingInPacket -= read;
            return read;
        }

        public override void Write(byte[] buffer, int offset, int count) => WriteAsync(buffer, offset, count, CancellationToken.None).GetAwaiter().GetResult();

        public override Task WriteAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken)
        {
            return WriteAsync(buffer.AsMemory(offset, count), cancellationToken).AsTask();
        }

#if NETFRAMEWORK
        public async ValueTask WriteAsync(ReadOnlyMemory<byte> buffer, CancellationToken cancellationToken = default)
#else
        public override async ValueTask WriteAsync(ReadOnlyMemory<byte> buffer, CancellationToken cancellationToken = default)
#endif
        {
            if (HandshakeDone)
            {
                await inner.WriteAsync(buffer, cancellationToken).ConfigureAwait(false);
                return;
            }

            // Each write of the handshake becomes one PRELOGIN packet marked end of message.
            var packet = new byte[Packet.HeaderLength + buffer.Length];
            packet[0] = (byte)PacketType.PreLogin;
            packet[1] = (byte)PacketStatus.EndOfMessage;
            packet[2] = (byte)(packet.Length >> 8);
            packet[3] = (byte)packet.Length;
            packet[6] = 1;
            buffer.CopyTo(packet.AsMemory(Packet.HeaderLength));
            await inner.WriteAsync(packet, cancellationToken).ConfigureAwait(false);
            await inner.FlushAsync(cancellationToken).ConfigureAwait(false);
        }

        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();

        public override void SetLength(long value) => throw new NotSupportedException();
    }
}
