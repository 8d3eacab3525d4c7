/*
 * Turns a log-on view model into the root of a three-level tree of items: a root, one item per
 * connection group, and one item per licensed connection with a backing database. The constructors
 * build the whole tree at once, and each level passes down a delegate that reads the view model's
 * current database. That delegate marks the active connection as selected and expanded.
 * ConvertBack is not supported.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms;

public class ConnectionConverter : IValueConverter
{
    private static readonly GlobalState _owner =
        GlobalState.ForAuto(nameof(ConnectionConverter));

    private static readonly ExecutionOptions _executionOptions =
        ProducerExecutionOptions.GetExecutionOptions(_owner, null);

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is LogOnViewModel)
        {
            LogOnViewModel owner = (LogOnViewModel)value;

            AsyncObservableCollection<ConnectionGroup>? databases =
                owner.Databases;

            // A missing or empty group collection gives null rather than an empty root.
            return databases == null || databases.Count == 0
                               ? null
                               : new ConnectionsTreeViewItem(owner.Databases, () =>
                                   {
                                       // Read when the delegate is called, so each connection item
                                       // sees whatever database is current at the moment it is
                                       // built.
                                       return owner.CurrentDatabase;
                                   });
        }
        else if (value != null)
        {
            // Null passes through as null, but any other type throws.
            throw new DraritixSystemException(_owner, _executionOptions,
                                                nameof(DraritixProducerMessages.itgenccr002), "The value is no log-on view model.");
        }

        return null;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new DraritixSystemException(_owner, _executionOptions,
                                           nameof(DraritixProducerMessages.itgenccr003), "Not available.");
    }

    internal class ConnectionsTreeViewItem : TreeViewItemViewModel
    {
        public ConnectionsTreeViewItem(AsyncObservableCollection<ConnectionGroup> connections, Func<SerializableDatabase> getActiveConnection)
            : base(null, false)
        {
            Connections = connections;
            GetActiveConnection = getActiveConnection;

            foreach (ConnectionGroup connectionGroup in Connections)
            {
                // Each group item gets the root as parent and the same delegate.
                Children.Add(new ConnectionGroupTreeViewItem(this, connectionGroup, GetActiveConnection));
            }

            // The root header is a fixed text, unlike the group and connection headers, which come
            // from labels.
            this.Header = "root";
        }

        protected override void LoadChildren()
        {
            base.LoadChildren();
        }

        public string ToolTip { get; set; }

        private Func<SerializableDatabase> GetActiveConnection { get; set; }

        public AsyncObservableCollection<ConnectionGroup> Connections { get; set; }
    }

    internal class ConnectionGroupTreeViewItem : TreeViewItemViewModel
    {
        public ConnectionGroupTreeViewItem(ConnectionsTreeViewItem parent, ConnectionGroup connectionGroup, Func<SerializableDatabase> getActiveConnection)
            : base(parent, false)
        {
            ConnectionGroup = connectionGroup;
            GetActiveConnection = getActiveConnection;

            // Connections without a backing database, or whose database fails the licence check,
            // are left out, so a group may end up with no children.
            foreach (Connection connection in ConnectionGroup.Databases.Where(x => x.BackingDatabase != null && x.BackingDatabase.IsUseLicensed(_owner, _executionOptions)))
            {
                Children.Add(new ConnectionTreeViewItem(this, connection, GetActiveConnection));
            }

            this.Header = this.ConnectionGroup.Label;
        }

        protected override void LoadChildren()
        {
            base.LoadChildren();
        }

        public string ToolTip { get; set; }

        private Func<SerializableDatabase> GetActiveConnection { get; set; }

        public ConnectionGroup ConnectionGroup { get; set; }
    }

    internal class ConnectionTreeViewItem : TreeViewItemViewModel
    {
        public ConnectionTreeViewItem(ConnectionGroupTreeViewItem parent, Connection connection, Func<SerializableDatabase> getActiveConnection)
            : base(parent, false)
        {
            Connection          = connection;
            GetActiveConnection = getActiveConnection;

            // The connection whose backing database equals the active one starts both expanded and
            // selected; every other connection starts with both false.
            IsExpanded = IsSelected =
                GetActiveConnection() == connection.BackingDatabase;

            this.Header = Connection.Label;
            Icon        = Connection.Icon;
        }

        public string ToolTip { get; set; }

        private Func<SerializableDatabase> GetActiveConnection { get; set; }

        public Connection Connection { get; set; }
    }
}
