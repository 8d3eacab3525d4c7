using System;
using System.Collections.Generic;
using Draritix.Data;
using Draritix.UniversalSQL.Server.Models.Configuration;
using Draritix.UniversalSQL.Server.Statistics;

namespace Draritix.UniversalSQL.Server;

/// <summary>
/// What the whole server process shares: the server configuration bound from the "Server"
/// section, the databases published to the TDS clients, the statistics of the connections and
/// the state of the listener.
/// </summary>
public static class StaticContext
{
    /// <summary>
    /// One server configuration for the process; Startup binds the "Server" section into it.
    /// </summary>
    public static ServerConfig Config { get; } = new ServerConfig();

    /// <summary>
    /// The databases published to the clients; null until the server has loaded them.
    /// </summary>
    public static List<SerializableDatabase>? definedDatabases;

    /// <summary>
    /// Statistics of the connections served, set when the server starts.
    /// </summary>
    public static ServerConnectionStatisticsList? statistics;

    /// <summary>
    /// Counts the connections being served; set when the listener starts.
    /// </summary>
    public static Func<int>? GetConnectedClientCount;

    /// <summary>
    /// Set once the listener stops taking connections.
    /// </summary>
    public static volatile bool isStopped;

    /// <summary>
    /// Admission of log-ons under the configured log-on limits; null without limits.
    /// </summary>
    public static TdsLogOnAdmission? logOnAdmission;
}
