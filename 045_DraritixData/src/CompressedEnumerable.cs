/*
 * Compresses, as it yields them, each uncompressed sparse array of a wrapped synchronous sequence.
 * It uses one set of shared result-set objects, fixed at construction and reused by every
 * enumeration. Statistics are traced after each full pass, and disposal is forwarded to the
 * wrapped sequence.
 */
using System.Collections;
using Draritix.Basics;

namespace Draritix.Data;

public class CompressedEnumerable<T> : IEnumerable<T>, IEnumerable, ICompressedEnumerable, IDisposable
    where T: ISparseArray
{
    private readonly GlobalState owner;
    private readonly ExecutionOptions executionOptions;
    private readonly SqlExecutionStep sqlExecutionStep;
    private readonly IEnumerable<T> enumerable;
    private SharedResultSetObjects sharedObjects;

    /// <summary>
    /// The counter is static per closed generic type, so ids count separately for each T.
    /// </summary>
    private static int objectIdGenerator;
    public int ObjectId { get; private set; }

    
    
    public CompressedEnumerable(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager,
        IEnumerable<T> enumerable,
        SharedResultSetObjects sharedObjectsProvided
        )
    {
        if (enumerable == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgencee007",
                "Missing enumerable."
            );
        }

        this.owner = owner;
        this.executionOptions = executionOptions;
        this.sqlExecutionStep = sqlExecutionStep;

        this.enumerable = enumerable;

        ObjectId = Interlocked.Increment(ref objectIdGenerator);

        // Without provided shared objects the manager is dereferenced here, so it must then be
        // non-null. The created set lives as long as this instance, so repeated enumerations add
        // to the same statistics.
        sharedObjects = sharedObjectsProvided ?? new SharedResultSetObjects(
            owner,
            executionOptions,
            $"Auto created compressed enumerable #{ObjectId:N0}",
            manager.ShareStrings,
            manager.ShareByteArrays,
            manager.CompressSparseArrays
        );
    }

    public IEnumerator<T> GetEnumerator()
    {
        foreach (var enumerableItem in enumerable)
        {
            if (!enumerableItem.IsCompressed)
            {
                SharedResultSetObjects.CompressISparseArray(owner, executionOptions, sqlExecutionStep, sharedObjects, enumerableItem);
            }
            
            yield return enumerableItem;
        }

        // Runs only after the source ends; breaking out of a foreach loop skips it.
        sharedObjects.PrintStatisticsToTrace(owner, executionOptions);
    }
    
    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
    
    /// <summary>
    /// Implemented explicitly, so it runs only through an IDisposable reference, such as a using
    /// statement.
    /// </summary>
    void IDisposable.Dispose()
    {
        if (enumerable is IDisposable enumerableDisposable)
        {
            var owner = this.owner;
            var executionOptions = this.executionOptions;

            owner.TraceInformation(
                executionOptions,
                "Disposing the enumerable.",
                "itgendsp020"
            );

            enumerableDisposable.Dispose();
        }
    }
}
