using System;

namespace Draritix.Data;

/// <summary>
/// A settings file as loaded: its databases, its text and the write time and length it had, so a save can
/// tell whether someone else changed the file in the meantime.
/// </summary>
public class SettingsFileSnapshot
{
    /// <summary>
    /// Constructs a snapshot of a settings file.
    /// </summary>
    /// <param name="fileNamePath">Full path of the file.</param>
    /// <param name="model">The databases of the file.</param>
    /// <param name="text">The text of the file; null when it did not exist.</param>
    /// <param name="lastWriteTimeUtc">Moment of the last write before it was read; null when it did not exist.</param>
    /// <param name="length">Length before it was read; -1 when it did not exist.</param>
    public SettingsFileSnapshot(string fileNamePath, SerializableDefinedDatabases model, string text, DateTime? lastWriteTimeUtc, long length)
    {
        FileNamePath = fileNamePath;
        Model = model;
        Text = text;
        LastWriteTimeUtc = lastWriteTimeUtc;
        Length = length;
    }

    /// <summary>
    /// Full path of the file.
    /// </summary>
    public string FileNamePath { get; }

    /// <summary>
    /// The databases of the file, changed in memory by the edits before they are saved.
    /// </summary>
    public SerializableDefinedDatabases Model { get; set; }

    /// <summary>
    /// The text of the file as read; null when it did not exist.
    /// </summary>
    public string Text { get; }

    /// <summary>
    /// Moment of the last write of the file before it was read; null when it did not exist.
    /// </summary>
    public DateTime? LastWriteTimeUtc { get; }

    /// <summary>
    /// Length of the file before it was read; -1 when it did not exist.
    /// </summary>
    public long Length { get; }

    /// <summary>
    /// Whether the file existed when it was read.
    /// </summary>
    public bool Existed => Length >= 0;
}
