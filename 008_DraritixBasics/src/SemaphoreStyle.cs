namespace Draritix.Basics;

/// <summary>
/// Types of semaphores (locks) influencing multi-threading performance and preventable concurrency conflicts.
/// </summary>
public class SemaphoreStyle
{
    /// <summary>
    /// Shared static cache.
    /// </summary>
    public const string Static = "Static";

    /// <summary>
    /// Unknown.
    /// </summary>
    public const string Unknown = "Unknown";

    /// <summary>
    /// User Session.
    /// </summary>
    public const string UserSession = "User Session";

    /// <summary>
    /// Data Container.
    /// </summary>
    public const string DataContainer = "Data Container";

    /// <summary>
    /// License.
    /// </summary>
    public const string License = "License";

    /// <summary>
    /// Data Container, Table and Partition.
    /// </summary>
    public const string DataContainerTableAndPartition = "Data Container, Table and Partition";

    /// <summary>
    /// Draritix Cloud Database.
    /// </summary>
    public const string CloudDatabase = "Draritix Cloud Database";

    /// <summary>
    /// Draritix Cloud Database and Application.
    /// </summary>
    public const string CloudApplicationAndCloudDatabase = "Draritix Cloud Database and Application";

    /// <summary>
    /// SQL Statement Execution
    /// </summary>
    public const string SqlStatementExecution = "SQL Statement Execution";

    /// <summary>
    /// User
    /// </summary>
    public const string User = "User";
}
