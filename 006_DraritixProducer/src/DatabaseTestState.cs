namespace Draritix.Producer;

/// <summary>The state of one read-only Test job derived by the Database Editor.</summary>
public enum DatabaseTestState
{
    /// <summary>
    /// Waiting comes before Testing; the last three are outcomes.
    /// </summary>
    Waiting,
    Testing,
    Connected,
    Resolved,
    Failed,
    Cancelled,
}
