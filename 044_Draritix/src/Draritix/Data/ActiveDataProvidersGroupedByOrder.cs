using System.Collections.Concurrent;

namespace Draritix.Data;

/// <summary>
/// Active data providers grouped by alias, keyed by their order.
/// </summary>
public class ActiveDataProvidersGroupedByOrder : ConcurrentDictionary<int, ActiveDataProvidersGroupedByAlias>
{
}
