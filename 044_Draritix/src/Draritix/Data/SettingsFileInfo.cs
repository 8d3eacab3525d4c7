using System;

namespace Draritix.Data;

/// <summary>
/// What is known of one settings file: where it is, its kind, whether it can be written and what it holds.
/// </summary>
public class SettingsFileInfo
{
    /// <summary>
    /// Constructs the information of a settings file.
    /// </summary>
    /// <param name="fileNamePath">Full path of the file.</param>
    /// <param name="kind">Kind of the file.</param>
    public SettingsFileInfo(string fileNamePath, SettingsFileKind kind)
    {
        FileNamePath = fileNamePath;
        Kind = kind;
    }

    /// <summary>
    /// Full path of the file.
    /// </summary>
    public string FileNamePath { get; }

    /// <summary>
    /// Kind of the file.
    /// </summary>
    public SettingsFileKind Kind { get; }

    /// <summary>
    /// Whether the file exists.
    /// </summary>
    public bool Exists { get; set; }

    /// <summary>
    /// Precedence of the file when the same database is defined in several files; the highest wins.
    /// </summary>
    public int Priority { get; set; }

    /// <summary>
    /// Whether changes can be written to the file.
    /// </summary>
    public bool IsWritable { get; set; }

    /// <summary>
    /// Why changes can or cannot be written to the file.
    /// </summary>
    public SettingsFileWritableCause WritableCause { get; set; }

    /// <summary>
    /// Moment of the last write of the file.
    /// </summary>
    public DateTime? LastWriteTimeUtc { get; set; }

    /// <summary>
    /// Length of the file in bytes.
    /// </summary>
    public long? Length { get; set; }

    /// <summary>
    /// Number of groups in the file; null when not read.
    /// </summary>
    public int? GroupCount { get; set; }

    /// <summary>
    /// Number of databases in the file; null when not read.
    /// </summary>
    public int? DatabaseCount { get; set; }

    /// <summary>
    /// Where the file was migrated from; null when it was not migrated.
    /// </summary>
    public SettingsFileMigration Migration { get; set; }

    /// <summary>
    /// Code of the message when the file cannot be read.
    /// </summary>
    public string MessageCode { get; set; }

    /// <summary>
    /// Text of the message when the file cannot be read.
    /// </summary>
    public string MessageText { get; set; }
}
