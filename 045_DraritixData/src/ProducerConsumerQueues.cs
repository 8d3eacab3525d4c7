using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace Draritix.Data;

/// <summary>
/// The producer-consumer queues that are open in the process, such as those of the parallel select-many
/// enumerators, each under an id given at registration.
/// </summary>
public static class ProducerConsumerQueues
{
    private static long lastId;

    private static readonly ConcurrentDictionary<long, object> queues = new ConcurrentDictionary<long, object>();

    /// <summary>
    /// Registers an open queue.
    /// </summary>
    /// <returns>Id to unregister it with.</returns>
    public static long Register(object queue)
    {
        long id = Interlocked.Increment(ref lastId);

        queues[id] = queue;

        return id;
    }

    /// <summary>
    /// Unregisters a queue that closed; an unknown id is ignored.
    /// </summary>
    public static void Unregister(long id)
    {
        queues.TryRemove(id, out _);
    }

    /// <summary>
    /// Number of open queues.
    /// </summary>
    public static int Count => queues.Count;

    /// <summary>
    /// The open queues that tell their state.
    /// </summary>
    public static IReadOnlyList<IProducerConsumerQueue> GetQueues()
    {
        var result = new List<IProducerConsumerQueue>();

        foreach (object queue in queues.Values)
        {
            if (queue is IProducerConsumerQueue producerConsumerQueue)
            {
                result.Add(producerConsumerQueue);
            }
        }

        return result;
    }
}
