using System.Threading;

using Draritix.Basics;

using Microsoft.Extensions.ObjectPool;

namespace Draritix.Data;

/// <summary>
/// Pool of named arrays.
/// </summary>
/// Next constant is missing null, because it breaks the pooling code, because setting is not the same as just creating.
#pragma warning disable CA1805
public sealed class NamedArrayPool
#pragma warning restore CA1805
{
    #region Public Constants

    /// <summary>
    /// Default size of the pool; maximal number of arrays waiting to be reused.
    /// </summary>
    public const int DefaultSize = 100000;

    /// <summary>
    /// Indicator of no pooling.
    /// </summary>
    public const NamedArrayPool NoPooling = null;

    #endregion

    #region Constructors and Destructors

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="maxPoolSize">Maximal number of arrays waiting to be reused.</param>
    public NamedArrayPool(int maxPoolSize)
    {
        // MaximumRetained limits only the arrays kept waiting for reuse, not how many can be
        // handed out at once. When the pool is full, returned arrays are dropped instead of kept.
        ObjectPoolProvider provider = new DefaultObjectPoolProvider { MaximumRetained = maxPoolSize };
        // The policy gets this instance so that every newly created array is counted in
        // newCounter.
        pool = provider.Create<NamedArray>(new NamedArrayPoolPolicy(this));
    }

    #endregion

    #region Public Methods and Operators

    /// <summary>
    /// Gets a named array based on the retrieved columns.
    /// </summary>
    /// <param name="owner">Global state owning the values (like reusable in-memory string copies) shared between columns and values. Do not let ''owner'' return when clients still use shared values.</param>
    /// <param name="executionOptions">Options which apply to the current execution.</param>
    /// <returns>Result.</returns>
    public NamedArray Get(GlobalState owner,
                          ExecutionOptions executionOptions)
    {
        // Interlocked keeps the count exact when Get runs on several threads. Every request is
        // counted, whether it is served from the pool or by a new array.
        Interlocked.Increment(ref getCounter);
        return pool.Get();
    }

    /// <summary>
    /// Returns a named array.
    /// </summary>
    /// <param name="owner">Global state owning the values (like reusable in-memory string copies) shared between columns and values. Do not let ''owner'' return when clients still use shared values.</param>
    /// <param name="executionOptions">Options which apply to the current execution.</param>
    /// <param name="obj">Unused named array.</param>
    public void Return(GlobalState owner,
                       ExecutionOptions executionOptions,
                       NamedArray obj)
    {
        // Counted before the pool decides, so arrays dropped because the pool is full are included
        // here too.
        Interlocked.Increment(ref returnCounter);
        pool.Return(obj);
    }

    /// <summary>
    /// Number of gets.
    /// </summary>
    public long NumberOfGets => getCounter;

    /// <summary>
    /// Number of news.
    /// </summary>
    public long NumberOfNews => newCounter;

    /// <summary>
    /// Number of returns.
    /// </summary>
    public long NumberOfReturns => returnCounter;

    #endregion

    #region Fields

    /// <summary>
    /// Pool provider to use.
    /// </summary>
    private readonly ObjectPool<NamedArray> pool;

    /// <summary>
    /// Number of requests.
    /// </summary>
    private long getCounter;

    /// <summary>
    /// Number of news.
    /// </summary>
    private long newCounter;

    /// <summary>
    /// Number of returns.
    /// </summary>
    private long returnCounter;

    #endregion

    /// <summary>
    /// Counts creations only. NumberOfGets minus NumberOfNews gives the reuse count, e.g. 10 gets
    /// with 3 news means 7 were reused.
    /// </summary>
    private class NamedArrayPoolPolicy : DefaultPooledObjectPolicy<NamedArray>
    {
      private readonly NamedArrayPool pool;

      public NamedArrayPoolPolicy(NamedArrayPool pool)
      {
        this.pool = pool;
      }

      public override NamedArray Create()
    {
        // The nested class may write the outer pool's private counter directly, and does so
        // atomically like the other counters.
        Interlocked.Increment(ref pool.newCounter);
        return base.Create();
    }
    }
}
