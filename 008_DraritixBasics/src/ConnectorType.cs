namespace Draritix.Basics;

/// <summary>
/// A connector is accessing an application (API or other) or a file.
/// </summary>
public enum ConnectorType
{
    /// <summary>
    /// The connector accesses an application, for example business software, a website or an API.
    /// </summary>
    Application = 0,

    /// <summary>
    /// The connector accesses a file.
    /// </summary>
    File = 1
}
