/*
 * Builds a details window for one synchronised item. The constructor fills a property grid from
 * the file system entry at the item's full path, and fills a history list from the configuration
 * model. Every label comes from the current text catalogue through T. Availability is read from
 * attribute bits on the entry, and each state maps to one of three text keys. Two click handlers
 * either open the system file browser at the item or close the window. Both populate steps run
 * once, in the constructor, after InitializeComponent has created the named controls they write
 * into.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using Avalonia.Automation;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Draritix.Drive.Configuration;
using Draritix.Drive.Repository;
using DirectoryInfo = System.IO.DirectoryInfo;
using FileInfo = System.IO.FileInfo;

namespace Draritix.Drive.App
{

    /// <summary>
    /// Shows the properties and the synchronisation history of a single item.
    /// </summary>
    public partial class FileDetailsWindow : Window
    {
        /// <summary>
        /// These are attribute bits beyond the named FileAttributes members, tested with HasFlag in
        /// DescribeAvailability.
        /// </summary>
        private const FileAttributes FileAttributePinned = (FileAttributes)0x80000;
        private const FileAttributes FileAttributeUnpinned = (FileAttributes)0x100000;
        private const FileAttributes FileAttributeRecallOnDataAccess = (FileAttributes)0x400000;

        private readonly SyncItem item;

        /// <summary>
        /// Constructs a new instance of <see cref="FileDetailsWindow"/>.
        /// </summary>
        public FileDetailsWindow()
        {
            InitializeComponent();
            // Gives item an empty-named, Done-state value so the field is never null; no property
            // rows or history are filled in.
            item = new SyncItem(new SyncEvent(string.Empty, string.Empty, SyncState.Done, null), string.Empty, DateTime.Now);
        }

        /// <summary>
        /// Constructs a new instance of <see cref="FileDetailsWindow"/>.
        /// </summary>
        public FileDetailsWindow(DriveConfigurationModel model, SyncItem item)
        {
            // InitializeComponent must run first, because the lines below write into controls it
            // creates.
            InitializeComponent();
            this.item = item;

            Title = item.Name;
            NameTextBlock.Text = item.Name;
            FolderTextBlock.Text = item.Folder;

            PopulateProperties();
            PopulateHistory(model);
        }

        /// <summary>
        /// Populates the properties tab from what the operating system already knows about the item, and its synchronisation state.
        /// </summary>
        private void PopulateProperties()
        {
            // Kind is the extension without its dot, upper-cased: "report.pdf" gives "PDF", while
            // a name with no extension gives a dash.
            var rows = new List<(string Label, string Value)>
            {
                (T("fenladex_drv_name"), item.Name),
                (T("fenladex_drv_location"), item.Folder),
                (T("fenladex_drv_full_path"), item.FullPath),
                (T("fenladex_drv_kind"), string.IsNullOrEmpty(Path.GetExtension(item.Name)) ? "—" : Path.GetExtension(item.Name).TrimStart('.').ToUpperInvariant()),
            };

            // A path that is an existing directory is read as a directory; anything else,
            // including a missing path, becomes a FileInfo, whose Exists then decides which branch
            // runs.
            FileSystemInfo info = Directory.Exists(item.FullPath)
                ? new DirectoryInfo(item.FullPath)
                : new FileInfo(item.FullPath);

            if (info.Exists)
            {
                if (info is FileInfo file)
                {
                    // Size is shown twice, once through SyncItem.FormatSize and once as a grouped
                    // byte count, so 1234567 bytes ends in "(1,234,567 bytes)" under an English
                    // culture.
                    rows.Add((T("fenladex_drv_file_size"), $"{SyncItem.FormatSize(file.Length)} ({file.Length:N0} bytes)"));
                }
                rows.Add((T("fenladex_drv_availability"), DescribeAvailability(info.Attributes)));
                rows.Add((T("fenladex_drv_created"), info.CreationTime.ToString("G", CultureInfo.CurrentCulture)));
                rows.Add((T("fenladex_drv_modified"), info.LastWriteTime.ToString("G", CultureInfo.CurrentCulture)));
                rows.Add((T("fenladex_drv_attributes"), info.Attributes.ToString()));
            }
            else
            {
                // An entry that no longer exists gets only an availability row saying so; size,
                // dates and attributes are skipped.
                rows.Add((T("fenladex_drv_availability"), T("fenladex_drv_availability_gone")));
            }

            rows.Add((T("fenladex_drv_last_change"), $"{item.What} · {item.Occurred.ToString("G", CultureInfo.CurrentCulture)}"));
            rows.Add((T("fenladex_drv_status"), DescribeState(item.State)));

            // Each row gets its own auto-height grid row, with the label in column 0 and a
            // selectable, wrapping value in column 1.
            for (int i = 0; i < rows.Count; i++)
            {
                PropertyGrid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));

                var label = new TextBlock { Text = rows[i].Label, Classes = { "quiet" }, Margin = new Avalonia.Thickness(0, 4, 16, 4) };
                var value = new SelectableTextBlock { Text = rows[i].Value, TextWrapping = Avalonia.Media.TextWrapping.Wrap, Margin = new Avalonia.Thickness(0, 4) };

                // Links each value to its label for screen readers.
                AutomationProperties.SetLabeledBy(value, label);

                Grid.SetRow(label, i);
                Grid.SetRow(value, i);
                Grid.SetColumn(value, 1);

                PropertyGrid.Children.Add(label);
                PropertyGrid.Children.Add(value);
            }
        }

        /// <summary>
        /// Shows the synchronisation progress of the item in the history of synchronisation runs.
        /// </summary>
        private void PopulateHistory(DriveConfigurationModel model)
        {
            // History is looked up by item.Path, not by FullPath.
            IReadOnlyList<HistoryRecord> records = model.HistoryOf(item.Path);

            HistoryExplainedText.Text = DriveTexts.Current.Format("fenladex_drv_history_explained", model.HistoryDays);

            HistoryList.ItemsSource = records.Select(CreateHistoryRow).ToList();
            HistoryEmptyText.Text = T("fenladex_drv_no_history_yet");
            // The empty message is always set, but it is shown only when the model returned no
            // records.
            HistoryEmptyText.IsVisible = records.Count == 0;
        }

        private static Control CreateHistoryRow(HistoryRecord record)
        {
            // Four columns: 150 units for the time, the remaining width for the description, 70
            // for the state and 90 for the size.
            var grid = new Grid { ColumnDefinitions = new ColumnDefinitions("150,*,70,90") };

            // Record times are stored in UTC and are converted to local time before formatting.
            string when = record.OccurredUtc.ToLocalTime().ToString("G", CultureInfo.CurrentCulture);
            // The whole row gets one accessible name that joins time, description and state.
            AutomationProperties.SetName(grid, $"{when} · {record.What} · {DescribeState(record.State)}");

            grid.Children.Add(new TextBlock { Text = when, VerticalAlignment = Avalonia.Layout.VerticalAlignment.Center });

            var what = new TextBlock { Text = record.What, TextWrapping = Avalonia.Media.TextWrapping.Wrap, VerticalAlignment = Avalonia.Layout.VerticalAlignment.Center, Margin = new Avalonia.Thickness(0, 0, 8, 0) };
            Grid.SetColumn(what, 1);
            grid.Children.Add(what);

            var state = new TextBlock { Text = DescribeState(record.State), VerticalAlignment = Avalonia.Layout.VerticalAlignment.Center };
            if (record.State == SyncState.Failed)
            {
                state.Classes.Add("attention");
            }
            Grid.SetColumn(state, 2);
            grid.Children.Add(state);

            // A record with no size shows a dash instead.
            var size = new TextBlock { Text = record.Size is { } bytes ? SyncItem.FormatSize(bytes) : "—", HorizontalAlignment = Avalonia.Layout.HorizontalAlignment.Right, VerticalAlignment = Avalonia.Layout.VerticalAlignment.Center };
            Grid.SetColumn(size, 3);
            grid.Children.Add(size);

            return grid;
        }

        /// <summary>
        /// Describes whether the contents of the item are available on this device.
        /// </summary>
        private static string DescribeAvailability(FileAttributes attributes)
        {
            // Order matters: a pinned entry is reported as always kept even when any of the
            // online-only bits is also set.
            if (attributes.HasFlag(FileAttributePinned))
            {
                return T("fenladex_drv_availability_always_kept");
            }
            if (attributes.HasFlag(FileAttributeRecallOnDataAccess)
                || attributes.HasFlag(FileAttributes.Offline)
                || attributes.HasFlag(FileAttributeUnpinned))
            {
                return T("fenladex_drv_availability_online_only");
            }
            return T("fenladex_drv_availability_on_this_device");
        }

        private static string DescribeState(SyncState state)
        {
            // Any state other than Busy or Done, including Failed, maps to the failed text.
            return T(state switch
            {
                SyncState.Busy => "fenladex_drv_busy",
                SyncState.Done => "fenladex_drv_done",
                _ => "fenladex_drv_failed"
            });
        }

        private static string T(string key)
        {
            return DriveTexts.Current.Get(key);
        }

        private void ShowInExplorer_Click(object? sender, RoutedEventArgs e)
        {
            string path = item.FullPath;

            // An existing file or folder is opened with /select so the item is highlighted; for a
            // missing path, only its parent folder is opened.
            string arguments = File.Exists(path) || Directory.Exists(path)
                ? $"/select,\"{path}\""
                : $"\"{Path.GetDirectoryName(path)}\"";

            Process.Start(new ProcessStartInfo("explorer.exe", arguments) { UseShellExecute = true });
        }

        private void Close_Click(object? sender, RoutedEventArgs e)
        {
            Close();
        }
    }

}
