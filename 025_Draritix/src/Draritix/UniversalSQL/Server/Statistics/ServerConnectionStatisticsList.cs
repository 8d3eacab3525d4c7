using System;
using System.Collections.Concurrent;
using System.Linq;
using Draritix.Basics;

namespace Draritix.UniversalSQL.Server.Statistics;

/// <summary>
/// The connections of the server: open ones, and ended ones for a while after their end.
/// </summary>
public class ServerConnectionStatisticsList
{
  /// <summary>
  /// Minutes an ended connection stays listed; ApplyBounds sets it from the configuration.
  /// </summary>
  public static int ended_connection_minutes = 15;

  /// <summary>
  /// How many ended connections stay listed at most; ApplyBounds sets it from the configuration.
  /// </summary>
  public static int ended_connections_kept = 100;

  private readonly ConcurrentDictionary<Guid, ServerConnectionStatistics> connections = new();

  public ServerConnectionStatisticsList(GlobalState owner, ExecutionOptions executionOptions)
  {
  }

  /// <summary>
  /// Lists the connection under its id, or takes it off the list when it is null.
  /// </summary>
  public void AddOrRemove(GlobalState owner, ExecutionOptions executionOptions, Guid connectionId, ServerConnectionStatistics? statistics)
  {
    if (statistics == null)
    {
      connections.TryRemove(connectionId, out _);
    }
    else
    {
      connections[connectionId] = statistics;
    }
  }

  public ServerConnectionStatistics[] Snapshot()
  {
    return connections.Values.ToArray();
  }

  /// <summary>
  /// Drops the ended connections older than ended_connection_minutes, and the oldest ended ones
  /// beyond ended_connections_kept.
  /// </summary>
  public void DropEndedConnections(DateTime nowUtc)
  {
    var ended = connections.Values.Where(c => !c.Active).OrderByDescending(c => c.EndUtc ?? c.LastActivityUtc).ToList();

    for (int i = 0; i < ended.Count; i++)
    {
      var c = ended[i];

      if (i >= ended_connections_kept || nowUtc - (c.EndUtc ?? c.LastActivityUtc) > TimeSpan.FromMinutes(ended_connection_minutes))
      {
        connections.TryRemove(c.ConnectionId, out _);
      }
    }
  }
}
