namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// The individual steps of the database wizard.
/// </summary>
public enum DatabaseWizardStep
{
    /// <summary>
    /// Database selection.
    /// </summary>
    Database,

    /// <summary>
    /// Kind selection.
    /// </summary>
    Kind,

    /// <summary>
    /// Driver selection.
    /// </summary>
    Driver,

    /// <summary>
    /// Connection definition.
    /// </summary>
    Connection,

    /// <summary>
    /// Logon field entry.
    /// </summary>
    LogOnFields,

    /// <summary>
    /// Save the changes.
    /// </summary>
    Save
}
