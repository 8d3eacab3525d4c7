using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Cache of fixed capacity which drops the oldest entries first.
/// </summary>
public class FixedSizedCache<T, U>
{
  /// <summary>
  /// Capacity of the cache.
  /// </summary>
  public int Capacity
  {
    get; private set;
  }

  /// <summary>
  /// The queue records insertion order for eviction, and the dictionary gives lookup. Both must
  /// hold the same keys and are only changed under _lockQueue.
  /// </summary>
  private readonly Queue<T> _queue;
  private readonly Dictionary<T, U> _dictionary;
  private readonly object _lockQueue;

  /// <summary>
  /// Instantiates a new cache of the indicated size.
  /// </summary>
  /// <param name="capacity">Capacity of the cache.</param>
  public FixedSizedCache(int capacity)
  {
    // A private lock object is used, so outside code cannot lock on it and cause a deadlock.
    _lockQueue  = new object();
    Capacity   = capacity;
    // The capacity is passed only as an initial size hint. A negative capacity makes these
    // constructors throw.
    _queue      = new Queue<T>(capacity);
    _dictionary = new Dictionary<T, U>(capacity);
  }

  /// <summary>
  /// Attempts to get the indicated key.
  /// </summary>
  /// <param name="owner">Governing object.</param>
  /// <param name="executionOptions">Execution contextual options.</param>
  /// <param name="obj">Key to lookup.</param>
  /// <param name="result">The object to lookup associated with the key.</param>
  /// <returns>True if something found, false otherwise.</returns>
  public bool TryGetValue(
    GlobalState                 owner,
    ExecutionOptions            executionOptions,
    T                           obj,
    [MaybeNullWhen(false)] out U result)
  {
    lock (_lockQueue)
    {
      return _dictionary.TryGetValue(obj, out result);
    }
  }

  /// <summary>
  /// Put an item in the cache.
  /// </summary>
  /// <param name="owner">Governing object.</param>
  /// <param name="executionOptions">Execution contextual options.</param>
  /// <param name="src">Key.</param>
  /// <param name="tgt">Value.</param>
  public void Enqueue(
    GlobalState      owner,
    ExecutionOptions executionOptions,
    T                src,
    U                tgt)
  {
    lock (_lockQueue)
    {
      // Duplicate keys are rejected, because a second queue entry for the same key would later
      // evict the newer value early.
      if (_dictionary.ContainsKey(src))
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgenfse001",
          "The object is already in the queue.",
          "Please use existing instance of the cache instead of adding again.");
      }

      // Key is queued before the dictionary insert; if AddSafe throws, the queue keeps a key the
      // dictionary lacks until it is evicted.
      _queue.Enqueue(src);

      _dictionary.AddSafe(
        owner,
        executionOptions,
        src,
        tgt);

      // The oldest entries are evicted first, not the least recently read ones. With capacity 2,
      // adding A, B and C removes A. With capacity 0, every new entry is removed right away.
      while (_queue.Count > Capacity)
      {
        _dictionary.Remove(_queue.Dequeue());
      }
    }
  }
}
