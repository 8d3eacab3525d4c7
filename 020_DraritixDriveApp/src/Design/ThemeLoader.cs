using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Xml;
using Draritix.Basics;
using Avalonia;
using Avalonia.Media;
using Avalonia.Threading;
using System.Xml.Linq;

namespace Draritix.Drive.App.Design;

/// <summary>Watches <c>Theme.axaml</c> and writes every keyed value in it into the running application's resources. Nothing is parsed as a style, a selector, or any other XAML; only the literal values are read, and only the kinds of values the theme can hold are accepted - anything else stops the load and is reported.</summary>
public sealed class ThemeLoader : IDisposable
{
    private readonly string path;
    private readonly Action<string> report;
    private readonly FileSystemWatcher watcher;
    private Timer? settleTimer;

    /// <param name="path">The file to watch.</param>
    /// <param name="report">Where to say what happened.</param>
    public ThemeLoader(string path, Action<string> report)
    {
        this.path   = path;
        this.report = report;

        // Falls back to the working directory when the path has no directory part, as for a bare
        // file name.
        watcher = new FileSystemWatcher(
            System.IO.Path.GetDirectoryName(path) ?? ".",
            System.IO.Path.GetFileName(path))
        {
            NotifyFilter = NotifyFilters.FileName | NotifyFilters.Size | NotifyFilters.LastWrite,
        };
        watcher.Changed += OnFileChanged;
        watcher.Created += OnFileCreated;
        watcher.Renamed += OnFileRenamed;
        watcher.EnableRaisingEvents = true;
    }

    public string Path => path;

    /// <summary>Looks at the directory of the application, then upwards, for a <c>Draritix.Cloud/src/Draritix.Drive.App/Theme.axaml</c> or a <c>src/Draritix.Drive.App/Theme.axaml</c>.</summary>
    /// <returns>Where to read, or <c>null</c> when there is nothing to watch.</returns>
    public static string? FindSource()
    {
        var current = new DirectoryInfo(AppContext.BaseDirectory);
        while (current != null)
        {
            // The nearer directory wins; the longer layout is tried first at each level.
            foreach (var candidate in new[] { System.IO.Path.Combine(current.FullName, "Draritix.Cloud", "src", "Draritix.Drive.App", "Theme.axaml"),
                                              System.IO.Path.Combine(current.FullName, "src", "Draritix.Drive.App", "Theme.axaml") })
                if (File.Exists(candidate))
                    return candidate;

            current = current.Parent;
        }

        return null;
    }

    /// <summary>Re-reads the file when it is written; an editor writes it more than once for a single save.</summary>
    private void OnFileChanged(
        object       sender,
        FileSystemEventArgs e)
    {
        Process();
    }

    private void OnFileCreated(
        object              sender,
        FileSystemEventArgs e)
    {
        Process();
    }

    private void OnFileRenamed(
        object            sender,
        RenamedEventArgs  e)
    {
        Process();
    }

    private void Process()
    {
        // Each event disposes the pending timer and starts a new 300 ms one, so a burst of writes
        // from one save loads the file once, 300 ms after the last event.
        settleTimer?.Dispose();
        settleTimer = new Timer(
            Settled,
            state:    null,
            TimeSpan.FromMilliseconds(300),
            Timeout.InfiniteTimeSpan);
    }

    public void Load()
    {
        // No application to apply to, as in a headless test.
        var application = Avalonia.Application.Current;
        if (application is null)
            return;

        try
        {
            // The x namespace must match exactly; an x:Key under another prefix URI is not found
            // and the element is skipped.
            var x = XNamespace.Get("http://schemas.microsoft.com/winfx/2006/xaml");

            var document   = XDocument.Load(
                path, 
                 LoadOptions.SetLineInfo);
            var applied = 0;

            // Only elements with a key are applied; a key the application does not use is put in too.
            foreach (var element in document.Root?.Elements() ?? [])
            {
                var key = element.Attribute(x + "Key")?.Value;
                if (key is null)
                    continue;

                // A later element with the same key overwrites the earlier one, and values written
                // before a failing element stay applied.
                application.Resources[key] = Parse(element);
                applied++;
            }

            report($"Theme: {applied} value(s) applied from {path}.");
        }
        catch (Exception ex) when (ex is IOException or XmlException or FormatException or ArgumentException or NotSupportedException)
        {
            report("Theme not applied: " + ex.Message);
        }
    }

    /// <summary>One value of the theme; anything not understood throws, and the caller reports it.</summary>
    /// <returns>What the resource holds.</returns>
    private static object Parse(
        XElement element)
    {
        var value = element.Value.Trim();

        switch (element.Name.LocalName)
        {
            // The Color attribute wins over the element text; opacity is always 1, whatever the
            // file says.
            case "SolidColorBrush": return new SolidColorBrush(Color.Parse(element.Attribute("Color")?.Value ?? value), opacity: 1);

            case "Color": return Color.Parse(value);

            case "CornerRadius": return CornerRadius.Parse(value);

            case "Thickness": return Thickness.Parse(value);

            // Invariant culture, so "1.5" parses the same on a machine whose decimal separator is
            // a comma.
            case "Double": return double.Parse(value, CultureInfo.InvariantCulture);

            // Untrimmed on purpose: text keeps its leading and trailing whitespace, unlike every
            // other kind.
            case "String": return element.Value;

            case "FontFamily": return new FontFamily(value);

            case "StreamGeometry": return StreamGeometry.Parse(value);

            default:
                // The XDocument was loaded with SetLineInfo, so the line number here points into
                // the theme file.
                throw new NotSupportedException($"line {((IXmlLineInfo)element).LineNumber}: {element.Name.LocalName} is not a kind of value the live theme knows; build the app to see it.");
        }
    }

    /// <summary>Called once the file has not been written for 300 milliseconds; loads it on the thread the application paints on.</summary>
    private void Settled(
        object? state)
        => Dispatcher.UIThread.Post(Load);

    public void Dispose()
    {
        watcher.Dispose();
        // The timer may still fire once after disposal has begun, posting one last load.
        settleTimer?.Dispose();
    }
}
