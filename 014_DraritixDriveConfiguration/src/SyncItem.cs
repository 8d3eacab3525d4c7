using System.ComponentModel;
using System.Globalization;

namespace Draritix.Drive.Configuration;

/// <summary>
/// A file or folder in the activity of the drive, with what happened to it last.
/// </summary>
public sealed class SyncItem : INotifyPropertyChanged
{
    private readonly string _syncRootPath;

    public SyncItem(SyncEvent sync, string syncRootPath, DateTime occurred)
    {
        _syncRootPath = syncRootPath;
        Sync = sync;
        Occurred = occurred;
    }

    public event PropertyChangedEventHandler? PropertyChanged;

    private SyncEvent Sync { get; set; }

    /// <summary>The path within the synchronization root.</summary>
    public string Path => Sync.Path;

    public string Name => System.IO.Path.GetFileName(Path.TrimEnd('\\', '/'));

    /// <summary>The folder within the synchronization root the item is in.</summary>
    public string Folder => System.IO.Path.GetDirectoryName(Path.TrimEnd('\\', '/')) ?? string.Empty;

    public string FullPath => System.IO.Path.Combine(_syncRootPath, Path);

    public string What => Sync.What;

    public SyncState State => Sync.State;

    public long? Size => Sync.Size;

    public bool NeedsChangesAllowed => Sync.NeedsChangesAllowed;

    /// <summary>When it happened last.</summary>
    public DateTime Occurred { get; private set; }

    public bool IsBusy => State == SyncState.Busy;

    public bool IsDone => State == SyncState.Done;

    public bool IsFailed => State == SyncState.Failed;

    public string SizeText => Size is { } size ? FormatSize(size) : string.Empty;

    public string Subtitle => $"{What} · {Occurred.ToString("g", CultureInfo.CurrentCulture)}";

    /// <summary>The resource key of the icon of the item.</summary>
    public string IconKey => Size is null && Directory.Exists(FullPath) ? "IconFolder" : "IconFile";

    /// <summary>The item as one line, for the clipboard.</summary>
    public string Text => $"{Occurred.ToString("g", CultureInfo.CurrentCulture)} {Path}: {What} ({State})";

    /// <summary>What a search of the activity matches against.</summary>
    public string SearchText => Path + " " + What;

    /// <summary>The item was reported again.</summary>
    public void Update(SyncEvent sync, DateTime occurred)
    {
        Sync = sync;
        Occurred = occurred;
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(null));
    }

    /// <summary>A size in bytes as it is read: bytes, KB, MB or GB.</summary>
    public static string FormatSize(long bytes) => bytes switch
    {
        < 1024 => $"{bytes:N0} bytes",
        < 1024 * 1024 => $"{bytes / 1024.0:N1} KB",
        < 1024L * 1024 * 1024 => $"{bytes / (1024.0 * 1024):N1} MB",
        _ => $"{bytes / (1024.0 * 1024 * 1024):N1} GB"
    };
}
