using System.ComponentModel;

namespace Draritix.Drive.Configuration;

/// <summary>
/// A problem that still needs telling the user; the same sentence said again counts as a repeat of it.
/// </summary>
public sealed class Notification(string message, DateTime moment) : INotifyPropertyChanged
{
    public event PropertyChangedEventHandler? PropertyChanged;

    /// <summary>What is wrong.</summary>
    public string Message { get; } = message;

    /// <summary>The file or folder the problem is about, if known.</summary>
    public string? Path { get; init; }

    /// <summary>When it was said last.</summary>
    public DateTime Moment { get; private set; } = moment;

    /// <summary>How often it was said.</summary>
    public int Count { get; private set; } = 1;

    /// <summary>The notification as one line, for the clipboard.</summary>
    public string Text => Count > 1
        ? $"{Moment:g} {Message} ({Count}x)"
        : $"{Moment:g} {Message}";

    /// <summary>The same problem was said again.</summary>
    public void Repeat(DateTime moment)
    {
        Moment = moment;
        Count++;

        foreach (var name in new[] { nameof(Moment), nameof(Count), nameof(Text) })
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
