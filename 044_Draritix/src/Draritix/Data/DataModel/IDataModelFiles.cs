namespace Draritix.Data.DataModel;

/// <summary>
/// Access to data model files.
/// </summary>
public interface IDataModelFiles
{
    /// <summary>
    /// Reads the contents of the specified path.
    /// </summary>
    /// <param name="path">Path to read, relative to the current data model working directory.</param>
    /// <param name="content">Content read, or null when no content exists.</param>
    /// <param name="error">Reading error, or null when no content exists.</param>
    /// <returns>True when content is returned, otherwise False.</returns>
    bool TryRead(string path, out string content, out string? error);
}
