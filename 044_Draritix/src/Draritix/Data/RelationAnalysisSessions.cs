using System.Runtime.CompilerServices;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Holds the relation analysis of a connection's session.
/// </summary>
public sealed class RelationAnalysisSession
{
    private readonly RelationAnalysis _analysis;
    private readonly SessionRelationAnalysisHost _host;
    internal RelationAnalysisSession(RelationAnalysis analysis, SessionRelationAnalysisHost host)
    {
        _analysis = analysis;
        _host = host;
    }

    public RelationAnalysis Analysis => _analysis;

    public SessionRelationAnalysisHost Host => _host;
}

/// <summary>
/// Keeps a relation analysis session available per connection.
/// </summary>
public static class RelationAnalysisSessions
{
    /// <summary>
    /// A weak table keys sessions by connection without keeping the connection alive, so a session
    /// goes away with its manager and no explicit stop is needed.
    /// </summary>
    private static readonly ConditionalWeakTable<ConnectionManager, RelationAnalysisSession> Sessions =
        new ConditionalWeakTable<ConnectionManager, RelationAnalysisSession>();

    /// <summary>
    /// Gets the relation analysis session of a connection, when one is active.
    /// </summary>
    public static RelationAnalysisSession Get(ConnectionManager manager)
    {
        // Returns null when no session was ever started for this connection or its entry was
        // dropped.
        return Sessions.TryGetValue(manager, out var session)
                   ? session
                   : null;
    }

    /// <summary>
    /// Starts a relation analysis session for a connection.
    /// </summary>
    public static RelationAnalysisSession Start(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ConnectionManager manager,
        string dataContainerAlias,
        RelationAnalysisSettings settings)
    {
        var host = new SessionRelationAnalysisHost(owner, executionOptions, manager, dataContainerAlias);
        // The host is built first because the analysis and the session both hold the same host.
        var session = new RelationAnalysisSession(new RelationAnalysis(owner, executionOptions, host, settings, null), host);

        // Add throws when the key is already present, so any earlier session of this connection is
        // removed first; starting again replaces it.
        Sessions.Remove(manager);
        Sessions.Add(manager, session);

        return session;
    }
}
