using Draritix.Basics;

using Microsoft.Data.Tools.TdsLib.Buffer;
using System;
using System.Threading.Tasks;

namespace Microsoft.Data.Tools.TdsLib.IO.Connection.Memory;

/// <summary>
///     In-memory connection that pulls byte buffers from a caller-supplied delegate for each
///     receive operation.
///     Throws <see cref="DraritixTdsException" /> if the delegate returns <see langword="null" />.
/// </summary>
public sealed class PullConnection : IConnection
{
    /// <summary>
    /// Called once per receive with nothing cached, so each ReceiveData pulls a fresh buffer.
    /// </summary>
    private readonly Func<ByteBuffer> supplier;

    /// <summary>
    ///     Creates a new PullConnection that calls <paramref name="supplier" /> on each receive.
    /// </summary>
    /// <param name="options">The connection options to expose via the <see cref="IConnection.Options" /> property.</param>
    /// <param name="supplier">
    ///     Delegate invoked on each <see cref="ReceiveData" /> call; must return a non-null
    ///     <see cref="ByteBuffer" />.
    /// </param>
    public PullConnection(ConnectionOptions options, Func<ByteBuffer> supplier)
    {
        Options = options;
        // Neither null-checked nor invoked here. A null supplier only fails at the first receive.
        this.supplier = supplier;
    }

    /// <inheritdoc />
    public ConnectionOptions Options { get; }

    /// <summary>
    ///     Gets the total number of times the supplier delegate has been invoked successfully.
    /// </summary>
    public int SuppliedCount { get; private set; }

    /// <summary>
    ///     Invokes the supplier delegate and returns its result; throws
    ///     <see cref="DraritixTdsException" /> if the delegate returns <see langword="null" />.
    /// </summary>
    /// <param name="owner">The owning global state.</param>
    /// <param name="executionOptions">Runtime execution options.</param>
    /// <param name="pool">Unused; present for interface compatibility.</param>
    /// <returns>A task that resolves to the <see cref="ByteBuffer" /> produced by the supplier.</returns>
    public Task<ByteBuffer> ReceiveData(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, ByteBufferPools pool)
    {
        // Exceptions from the supplier propagate straight out of this call, not through the
        // returned task, and leave SuppliedCount unchanged.
        var data = supplier();
        // Only null is rejected. A zero-length buffer is passed through, unlike
        // ByteBufferConnection, which treats it as already exhausted.
        if (data == null)
        {
            throw new DraritixTdsException(
                owner,
                executionOptions,
                "itgenogn924",
                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_uss_ogn924_msg"));
        }

        // Incremented only after the null check, so a rejected pull is not counted.
        SuppliedCount++;
        return Task.FromResult(data);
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
        // Like the other refusals, this is thrown synchronously with its own message key, so each
        // unsupported operation can be told apart.
        throw new DraritixTdsException(
            owner,
            executionOptions,
            "itgenogn925",
            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_uss_ogn925_msg"));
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
            "itgenogn926",
            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_uss_ogn926_msg"));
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
            "itgenogn927",
            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_uss_ogn927_msg"));
    }

    /// <summary>
    ///     No-op; there is no internal buffer to clear.
    /// </summary>
    public void ClearIncomingData()
    {
    }

    /// <summary>
    ///     No-op; <see cref="PullConnection" /> owns no disposable resources.
    /// </summary>
    public void Dispose()
    {
    }
}
