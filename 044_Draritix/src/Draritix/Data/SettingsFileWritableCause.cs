namespace Draritix.Data;

/// <summary>
/// Why changes can or cannot be written to a settings file.
/// </summary>
public enum SettingsFileWritableCause
{
    /// <summary>
    /// The file can be written, or created when it does not exist yet.
    /// </summary>
    Writable,

    /// <summary>
    /// The file holds the databases found by discovery.
    /// </summary>
    Discovery,

    /// <summary>
    /// The file has the read-only attribute.
    /// </summary>
    ReadOnlyAttribute,

    /// <summary>
    /// Access to the file is denied.
    /// </summary>
    AccessDenied,

    /// <summary>
    /// The file is read over http or https.
    /// </summary>
    ServedOverHttp,

    /// <summary>
    /// The file is kept on another system.
    /// </summary>
    LocatesRemotely,

    /// <summary>
    /// The user is not permitted to change the file.
    /// </summary>
    NotPermitted,

    /// <summary>
    /// The file is read only for another reason.
    /// </summary>
    ReadOnly
}
