using System.Collections.Concurrent;

namespace Draritix.Data;

/// <summary>
/// Active data providers, keyed by their alias.
/// </summary>
public class ActiveDataProvidersGroupedByAlias : ConcurrentDictionary<string, IConnectionDataProvider>
{
}
