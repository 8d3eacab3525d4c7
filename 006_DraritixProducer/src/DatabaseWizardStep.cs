namespace Draritix.Producer;

/// <summary>A step of the Database Wizard.</summary>
public enum DatabaseWizardStep
{
    /// <summary>
    /// Declared in the order the wizard moves through its steps.
    /// </summary>
    Database,
    Kind,
    Driver,
    Connection,
    LogOnFields,
    Save,
}
