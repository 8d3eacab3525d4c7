/*
 * Wraps an asynchronous sequence of sparse arrays so that each item still uncompressed is
 * compressed, through a set of shared result-set objects, as it is read and before it is passed
 * on. Shared objects given to the constructor are used by every enumeration; without them, each
 * enumeration creates its own leaf set. After the source ends, that set's statistics go to the
 * trace. Disposal is forwarded to the wrapped sequence.
 */
using System.Runtime.CompilerServices;
using Draritix.Basics;

namespace Draritix.Data;

public class
    CompressedAsyncEnumerable<T> : IAsyncEnumerable<T>, ICompressedEnumerable, IAsyncDisposable
    where T : ISparseArray
{
    private readonly GlobalState owner;
    private readonly ExecutionOptions executionOptions;
    private readonly SqlExecutionStep sqlExecutionStep;
    private readonly IAsyncEnumerable<T> enumerable;
    private readonly SharedResultSetObjects sharedObjects;
    private readonly IProviderManager manager;

    /// <summary>
    /// A static field of a generic class exists once per closed type, so each T has its own counter
    /// and ids start at 1 separately for each T.
    /// </summary>
    private static int objectIdGenerator;
    public int ObjectId { get; private set; }


    public CompressedAsyncEnumerable(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager,
        IAsyncEnumerable<T> enumerable,
        SharedResultSetObjects sharedObjectsProvided
    )
    {
        if (enumerable == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgencee011",
                "Missing enumerable."
            );
        }

        this.owner = owner;
        this.executionOptions = executionOptions;
        this.sqlExecutionStep = sqlExecutionStep;

        this.enumerable = enumerable;

        ObjectId = Interlocked.Increment(ref objectIdGenerator);

        this.manager = manager;

        sharedObjects = sharedObjectsProvided;
    }

    public async IAsyncEnumerator<T> GetAsyncEnumerator(
        global::System.Threading.CancellationToken cancellationToken = new()
    )
    {
        // Created once per call, so two enumerations without provided shared objects do not share
        // dictionaries. A null manager turns on string sharing, byte array sharing and sparse
        // array compression.
        var localSharedObjects = sharedObjects
                                 ?? SharedResultSetObjects.CreateForLeaf(
                                     owner,
                                     executionOptions,
                                     $"Leaf of compressed enumerable #{ObjectId:N0}",
                                     manager?.ShareStrings ?? true,
                                     manager?.ShareByteArrays ?? true,
                                     manager?.CompressSparseArrays ?? true,
                                     expectedStringsRetained: 1024 // Estimate to avoid excessive string dictionary growth and rebalancing.
                                 );

        await foreach (var current in enumerable
                           .WithCancellation(cancellationToken)
                           .ConfigureAwait(false))
        {
            // Items that are already compressed are yielded unchanged, so a source that compresses
            // some items itself does not have them compressed a second time.
            if (!current.IsCompressed)
            {
                SharedResultSetObjects.CompressISparseArray(owner, executionOptions, sqlExecutionStep, localSharedObjects, current);
            }

            yield return current;
        }

        // Reached only when the source is read to its end; a consumer that stops early, or a
        // cancellation, skips this trace.
        localSharedObjects.PrintStatisticsToTrace(owner, executionOptions);
    }

    public async ValueTask DisposeAsync()
    {
        // Because of the return below, an inner sequence that supports both forms of disposal is
        // disposed only asynchronously.
        if (enumerable is IAsyncDisposable enumerableAsyncDisposable)
        { 
            var owner = this.owner;
            var executionOptions = this.executionOptions;

            owner.TraceInformation(
                executionOptions,
                "Disposing the enumerable.",
                "itgendsp030"
            );

            await enumerableAsyncDisposable.DisposeAsync().ConfigureAwait(false);
            return;
        }
            
        if (enumerable is IDisposable enumerableDisposable)
        {
            var owner = this.owner;
            var executionOptions = this.executionOptions;

            owner.TraceInformation(
                executionOptions,
                "Disposing the enumerable.",
                "itgendsp035"
            );

            enumerableDisposable.Dispose();
        }
    }
}
