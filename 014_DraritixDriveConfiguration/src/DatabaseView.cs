using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Draritix.Drive.Repository;

#nullable enable

namespace Draritix.Drive.Configuration
{
    /// <summary>
    /// An observable wrapper around a <see cref="DriveDatabase"/> that exposes its connections.
    /// </summary>
    public sealed class DatabaseView : INotifyPropertyChanged
    {
        private readonly DriveDatabase database;

        private PropertyChangedEventHandler? propertyChanged;

        private readonly ObservableCollection<ConnectionView> connections
            = new ObservableCollection<ConnectionView>();

        private readonly List<DriveConnectionStatus> status
            = new List<DriveConnectionStatus>();

        /// <summary>A view around the specified database.</summary>
        public DatabaseView(DriveDatabase database)
        {
            this.database = database;
        }

        /// <summary>The wrapped database.</summary>
        public DriveDatabase Database => database;

        /// <summary>Raised when something in the wrapped database changed.</summary>
        public event PropertyChangedEventHandler? PropertyChanged
        {
            add => propertyChanged += value;
            remove => propertyChanged -= value;
        }

        /// <summary>Tells the bindings to read the database afresh.</summary>
        public void Refresh()
        {
            // Only UsageText is announced here; the other properties keep their bound values until
            // the collection or the view itself is replaced.
            propertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(UsageText)));

            foreach (ConnectionView view in Connections)
            {
                view.Refresh();
            }
        }

        /// <summary>
        /// The connection status of the database.
        /// </summary>
        public List<DriveConnectionStatus> Status => status;

        /// <summary>The name of the database.</summary>
        public string Name => Database.Name ?? Database.Segment ?? "?";

        /// <summary>The segment of the database.</summary>
        public string Segment => Database.Segment ?? string.Empty;

        /// <summary>The signed in connections on the database.</summary>
        public ObservableCollection<ConnectionView> Connections => connections;

        /// <summary>Whether there are signed in connections on the database.</summary>
        public bool HasConnections => Connections.Count > 0;

        /// <summary>
        /// The statistics of the database on a single line of text.
        /// </summary>
        public string UsageText
        {
            get
            {
                // Session calls and bytes come from the first status only, while requests are
                // summed over all statuses. With no status at all, the "no usage yet" text is
                // shown.
                DriveConnectionStatus first = Status.FirstOrDefault();

                if (first == null)
                {
                    return DriveTexts.Current.Get("fenladex_drv_no_usage_yet");
                }

                long requests = Status.Sum(a => a.Requests);

                return DriveTexts.Current.Format(
                    "fenladex_drv_usage_summary",
                    first.SessionNetworkCalls,
                    FormatBytes(first.SessionBytesSent),
                    FormatBytes(first.SessionBytesReceived),
                    requests);
            }
        }

        /// <summary>
        /// Fills the observable connections with the current status.
        /// </summary>
        public void Apply(IEnumerable<DriveConnectionStatus> connections)
        {
            // Apply replaces rather than merges, so Status and Connections always hold one view
            // per status, in the same order. It raises no change of UsageText; Refresh does that.
            Status.Clear();
            Status.AddRange(connections);

            Connections.Clear();

            foreach (DriveConnectionStatus status in Status)
            {
                Connections.Add(new ConnectionView(status));
            }
        }

        /// <summary>Formats a number of bytes in a human readable way.</summary>
        public static string FormatBytes(long bytes)
        {
            // Thresholds are binary and figures use the current culture. 512 gives "512 bytes",
            // 1536 gives "1.5 KB" and 3145728 gives "3.0 MB". There is no larger unit, so 5 GiB
            // shows as "5,120.0 MB". Negative values fall into the bytes branch.
            return bytes < 1024
                ? $"{bytes:N0} bytes"
                : bytes < 1024L * 1024
                    ? $"{bytes / 1024.0:N1} KB"
                    : $"{bytes / (1024.0 * 1024):N1} MB";
        }
    }
}
