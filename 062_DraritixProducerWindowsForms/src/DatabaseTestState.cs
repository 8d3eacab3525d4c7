namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// The state of the test in the database wizard.
/// </summary>
public enum DatabaseTestState
{
    /// <summary>
    /// The wizard right after opening.
    /// </summary>
    Waiting,

    /// <summary>
    /// The test operation is in progress.
    /// </summary>
    Testing,

    /// <summary>
    /// The test connection is succeeded.
    /// </summary>
    Connected,

    /// <summary>
    /// Both driver and connection initialized.
    /// </summary>
    Resolved,

    /// <summary>
    /// Rebuild and testing both failed.
    /// </summary>
    Failed,

    /// <summary>
    /// Canceling test before completion.
    /// </summary>
    Cancelled
}
