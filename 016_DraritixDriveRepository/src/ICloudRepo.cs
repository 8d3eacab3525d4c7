namespace Draritix.Drive.Repository;

/// <summary>
/// Cloud repository interface.
/// </summary>
public interface ICloudRepo
{
    /// <summary>
    /// Gets a directory by its identifier.
    /// </summary>
    /// <param name="id">The identifier.</param>
    /// <returns>The directory information.</returns>
    DirectoryInfo GetDirectoryById(int id);

    /// <summary>
    /// Gets the contents of a file by its path.
    /// </summary>
    /// <param name="path">Path of the file.</param>
    /// <returns>The contents in bytes.</returns>
    byte[] GetFileContentsByName(string path);

    /// <summary>
    /// The offset is a long but the count is an int, so one read returns at most int.MaxValue
    /// bytes.
    /// </summary>
    byte[] GetFileContentsById(Guid id, long startOffset, int nrOfBytes);
    /// <summary>
    /// The position and size are longs, while the bytes passed in are a single array.
    /// </summary>
    bool SetFileContents(string path, Guid version, long startOffset, long size, byte[] Data);

    /// <summary>
    /// Files are addressed by a Guid and directories by an int identifier throughout this contract.
    /// </summary>
    bool DeleteFile(Guid version);
    bool DeleteDirectory(int id);

    bool MoveFile(Guid version, string targetPath);

    bool MoveDirectory(int id, string targetPath);

    int CreateDirectory(string path);

    bool CreateFile(string path, Guid version, long size);

    string GetDirectoryPath(int id);

    /// <summary>
    /// This is a default interface member, so an implementation counts as writable unless it
    /// overrides this.
    /// </summary>
    bool IsReadOnly => false;

    /// <summary>
    /// Gets the latest mutation sequence as known to the Drive.
    /// </summary>
    long GetLatestChange();

    /// <summary>
    /// Gets directory identifiers that changed for folders strictly after the last known mutation sequence.
    /// </summary>
    /// <param name="sequence">Last seen mutation identifier.</param>
    /// <returns>Changed directory identifiers.</returns>
    IReadOnlyList<int> GetDirectoriesChangedSince(long sequence);
}
