namespace Draritix.Sql.V1;

/// <summary>
/// Helper class to place a reference to a file path in a table specification context annotation.
/// </summary>
/// <param name="path">Full path to the file or SQL statement.</param>
internal class FilePathReference(string path)
{
    /// <summary>
    /// The full path to the file or SQL statement
    /// </summary>
    public string Path { get; } = path;
}
