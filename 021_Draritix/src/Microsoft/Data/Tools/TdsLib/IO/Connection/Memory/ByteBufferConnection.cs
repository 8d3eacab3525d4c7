using Draritix.Basics;

using Microsoft.Data.Tools.TdsLib.Buffer;
using System;
using System.Threading.Tasks;

namespace Microsoft.Data.Tools.TdsLib.IO.Connection.Memory;

/// <summary>
///     In-memory connection that serves a captured <see cref="ByteBuffer" /> for receive operations.
///     Single-use: after the buffer is entirely consumed, further receives throw
///     <see cref="DraritixTdsException" />.
/// </summary>
public sealed class ByteBufferConnection : IConnection
{
    /// <summary>
    /// Invariant: either null (nothing left to serve) or a buffer with a positive length. Every
    /// later state change only ever sets it to null.
    /// </summary>
    private ByteBuffer capturedData;

    /// <summary>
    ///     Creates a new ByteBufferConnection wrapping the supplied <see cref="ByteBuffer" />.
    /// </summary>
    /// <param name="options">The connection options to expose via the <see cref="IConnection.Options" /> property.</param>
    /// <param name="capturedData">The byte buffer to serve on the next receive call.</param>
    public ByteBufferConnection(ConnectionOptions options, ByteBuffer capturedData)
    {
        Options = options;
        // A zero-length buffer is stored as null, so the connection starts exhausted and the first
        // receive throws instead of returning an empty buffer. A null argument fails here on the
        // Length access.
        this.capturedData = capturedData.Length > 0 ? capturedData : null;
    }

    /// <inheritdoc />
    public ConnectionOptions Options { get; }

    /// <summary>
    ///     Gets a value indicating whether the captured buffer has been fully consumed.
    /// </summary>
    public bool IsExhausted => capturedData == null;

    /// <summary>
    ///     Gets the number of bytes remaining in the buffer, or zero if exhausted.
    /// </summary>
    public int RemainingLength => capturedData?.Length ?? 0;

    /// <summary>
    ///     Returns the captured buffer on the first call; throws <see cref="DraritixTdsException" />
    ///     on subsequent calls once the buffer has been consumed.
    /// </summary>
    /// <param name="owner">The owning global state.</param>
    /// <param name="executionOptions">Runtime execution options.</param>
    /// <param name="pool">Unused; present for interface compatibility.</param>
    /// <returns>A task that resolves to the captured <see cref="ByteBuffer" />.</returns>
    public Task<ByteBuffer> ReceiveData(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, ByteBufferPools pool)
    {
        // Null is the single exhaustion marker, whether it was set by construction, an earlier
        // receive, ClearIncomingData or Dispose.
        if (capturedData == null)
        {
            throw new DraritixTdsException(
                owner,
                executionOptions,
                "itgenogn920",
                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_uss_ogn920_msg"));
        }

        // The field is cleared before returning, so this instance is handed out exactly once and
        // the next call takes the throwing branch above.
        var result = capturedData;
        capturedData = null;
        return Task.FromResult(result);
    }

    /// <summary>
    ///     Always throws; this connection does not support send.
    /// </summary>
    /// <param name="owner">The owning global state.</param>
    /// <param name="executionOptions">Runtime execution options.</param>
    /// <param name="pool">Unused.</param>
    /// <param name="byteBuffer">Unused.</param>
    /// <returns>Never returns; always throws.</returns>
    public Task SendData(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, ByteBufferPools pool, ByteBuffer byteBuffer)
    {
        // Thrown directly rather than returned as a faulted task, so the caller sees it at the
        // call, before any await.
        throw new DraritixTdsException(
            owner,
            executionOptions,
            "itgenogn921",
            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_uss_ogn921_msg"));
    }

    /// <summary>
    ///     Always throws; this connection does not support TLS.
    /// </summary>
    /// <param name="owner">The owning global state.</param>
    /// <param name="executionOptions">Runtime execution options.</param>
    /// <param name="pool">Unused.</param>
    /// <returns>Never returns; always throws.</returns>
    public Task StartTls(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, ByteBufferPools pool)
    {
        throw new DraritixTdsException(
            owner,
            executionOptions,
            "itgenogn922",
            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_uss_ogn922_msg"));
    }

    /// <summary>
    ///     Always throws; this connection does not support TLS.
    /// </summary>
    /// <param name="owner">The owning global state.</param>
    /// <param name="executionOptions">Runtime execution options.</param>
    /// <param name="tdsVersion">Unused.</param>
    /// <returns>Never returns; always throws.</returns>
    public Task EndTls(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, TdsVersion tdsVersion)
    {
        throw new DraritixTdsException(
            owner,
            executionOptions,
            "itgenogn923",
            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_uss_ogn923_msg"));
    }

    /// <summary>
    ///     Discards the captured buffer without consuming it, making subsequent receives throw
    ///     <see cref="DraritixTdsException" />.
    /// </summary>
    public void ClearIncomingData()
    {
        // Leaves the same state as a consumed buffer: IsExhausted is true and RemainingLength is
        // 0.
        capturedData = null;
    }

    /// <summary>
    ///     Releases the captured buffer data held by this connection.
    /// </summary>
    public void Dispose()
    {
        capturedData = null;
    }
}
