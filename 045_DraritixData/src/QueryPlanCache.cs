using System;
using System.Collections.Concurrent;

namespace Draritix.Data;

/// <summary>
/// A cache for query plans.
/// </summary>
public class QueryPlanCache : ConcurrentDictionary<String, QueryPlanCacheEntry>
{
}
