/*
 * Holds the state behind the auto discover window. A fixed set of platform entries, each with its
 * own list of connections, is seeded from an XML connections file in the constructor, filled in
 * further by a background discovery run, and written back to the same file when the save command
 * fires. Run starts Detect on a pool thread, which calls each platform's Discover in parallel and
 * sets IsDiscovering around the work. Because of this, the dependency-property accessors marshal
 * to the dispatcher thread when called from elsewhere. Adding and editing connections are handed
 * to the application helper's connection string window.
 */
namespace Draritix.Producer.Windows.Forms
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Collections.ObjectModel;
    using global::System.Diagnostics;
    using global::System.IO;
    using global::System.Linq;
    using global::System.Windows;
    using global::System.Windows.Input;
    using global::System.Threading.Tasks;

    using Draritix.Data;

    /// <summary>
    /// ViewModel for the auto discover window.
    /// </summary>
    public class AutoDiscoverViewModel : ViewModelBase
    {
        public AutoDiscoverViewModel(IApplicationHelper applicationHelper, string connectionsFilePath)
        {
            Trace.Assert((applicationHelper != null), "Application helper not specified.");
            Trace.Assert(!String.IsNullOrEmpty(connectionsFilePath), "Connections file path not specified.");

            ApplicationHelper = applicationHelper;

            ConnectionsFilePath = connectionsFilePath;

            Platforms = new ObservableCollection<PlatformItem>();

            // The seven built-in platforms are added first and in this order, so that the group
            // names read from the file can be matched against them below.
            Platforms.Add(new DraritixWebservicePlatform(this));
            Platforms.Add(new SqlServerPlatform(this));
            Platforms.Add(new OraclePlatform(this));
            Platforms.Add(new IbmDb2Platform(this));
            Platforms.Add(new MySqlPlatform(this));
            Platforms.Add(new TeradataPlatform(this));
            Platforms.Add(new OdbcPlatform(this));


            // A missing or empty file leaves the window with only the built-in platforms and no
            // connections.
            if (File.Exists(ConnectionsFilePath))
            {
                string content = File.ReadAllText(ConnectionsFilePath);

                if (!String.IsNullOrEmpty(content))
                {
                    try
                    {                       
                        // Groups whose name matches no built-in platform are gathered here and
                        // only appended after the loop. A failure partway through therefore adds
                        // no dummy platforms, although connections already attached to built-in
                        // platforms stay.
                        List<DummyPlatform> dummyPlatforms = new List<DummyPlatform>();

                        var connectionsList = DataUtility.FromXml<SerializableConnectionsList>(content);

                        foreach (var group in connectionsList.ConnectionGroups)
                        {
                            // Matching uses ordinal string equality on the group name, so several
                            // groups carrying the same built-in name all feed that one platform.
                            var platform = Platforms.FirstOrDefault(x => x.Name == group.Name);
                            if (platform != null)
                            {
                                foreach (var connection in group.Connections)
                                {
                                    // Each item keeps the deserialized connection object itself,
                                    // which SaveAndClose later writes back as is when the item is
                                    // in use.
                                    platform.Connections.Add(new ConnectionItem(connection.Name, connection, true, connection.Manual,
                                        false, null));
                                }
                            }
                            else
                            {
                                dummyPlatforms.Add(new DummyPlatform(this, group));
                            }
                        }

                        foreach (var dummyPlatform in dummyPlatforms)
                        {
                            Platforms.Add(dummyPlatform);
                        }

                    }
                    catch (Exception exception)
                    {
                        // Any failure while parsing or populating goes to the shared handler, and
                        // the constructor still completes with whatever was loaded so far.
                        var handled = UtilityBase.Current.HandleUnexpectedException(exception);
                    }
                }

            }
        }

        /// <summary>
        /// Registered as dependency properties so the window can bind to the platform list and the
        /// busy flag.
        /// </summary>
        public static readonly DependencyProperty PlatformsProperty = DependencyProperty.Register("Platforms",
            typeof(ObservableCollection<PlatformItem>), typeof(AutoDiscoverViewModel));

        public static readonly DependencyProperty IsDiscoveringProperty = DependencyProperty.Register("IsDiscovering",
                        typeof(bool), typeof(AutoDiscoverViewModel));

        /// <summary>
        /// Determines the file path where the connections file is stored.
        /// </summary>
        public string ConnectionsFilePath
        {
            get;
            private set;
        }

        /// <summary>
        /// Run a Task to detect all the relevant sources.
        /// </summary>
        public void Run()
        {
            // Returns at once, and discovery runs on a thread-pool thread. That is why Platforms
            // and IsDiscovering must cope with calls made off the dispatcher thread.
            Task.Run(() => Detect());
        }

        public ObservableCollection<PlatformItem> Platforms
        {
            get
            {
                // GetValue may only be called on the dispatcher's thread, so any other thread
                // re-enters this getter through Invoke and receives the same collection reference.
                if (CurrentDispatcher.CheckAccess())
                {
                    return (ObservableCollection<PlatformItem>)GetValue(PlatformsProperty);
                }
                else
                {
                    return CurrentDispatcher.Invoke(() => Platforms);
                }
            }
            private set
            {
                SetValue(PlatformsProperty, value);
            }
        }

        public bool IsDiscovering
        {
            get
            {
                if (CurrentDispatcher.CheckAccess())
                {
                    return (bool)GetValue(IsDiscoveringProperty);
                }
                else
                {
                    return CurrentDispatcher.Invoke(() => IsDiscovering);
                }
            }
            private set
            {
                // Detect sets this flag from a background thread, so the write is forwarded to the
                // dispatcher thread when needed.
                if (CurrentDispatcher.CheckAccess())
                {
                    SetValue(IsDiscoveringProperty, value);
                }
                else
                {
                    CurrentDispatcher.Invoke(() => SetValue(IsDiscoveringProperty, value));
                }
            }
        }

        public void AddConnection(PlatformItem platformItem)
        {
            // Passing null instead of a connection item opens the window for a new connection,
            // while EditConnection passes the existing one.
            ApplicationHelper.ShowConnectionStringWindow(platformItem, null);
        }

        public void EditConnection(PlatformItem platformItem, ConnectionItem connectionItem)
        {
            ApplicationHelper.ShowConnectionStringWindow(platformItem, connectionItem);
        }

        private IApplicationHelper ApplicationHelper
        {
            get;
            set;
        }

        private ICommand saveCommand;
        public ICommand SaveCommand
        {
            get
            {
                // Created on first access and reused afterwards.
                if (this.saveCommand == null)
                {
                    this.saveCommand = new RelayCommand(o => SaveAndClose());
                }
                return this.saveCommand;
            }
        }

        private void SaveAndClose()
        {
            var list = new SerializableConnectionsList();

            foreach (var platformItem in Platforms)
            {
                // Platforms without connections produce no group at all, while a platform whose
                // connections are all unused still produces an empty group. For example, three SQL
                // Server connections with two in use give one group holding those two.
                if (platformItem.Connections.Count > 0)
                {
                    var group = new SerializableConnectionGroup();

                    group.Name = platformItem.Name;

                    foreach (var connection in platformItem.Connections)
                    {
                        if (connection.Use)
                        {
                            group.Connections.Add(connection.Connection);
                        }
                    }

                    list.ConnectionGroups.Add(group);
                }
            }

            // The file is overwritten in full, and the window is asked to close only once the
            // write has succeeded.
            System.IO.File.WriteAllText(ConnectionsFilePath, DataUtility.ToXml(list));

            OnRequestClose(true);
        }

        private void Detect()
        {
            IsDiscovering = true;

            try
            {
                // The count is read once to size the array, and one task per platform is started
                // so that all platforms discover in parallel.
                var tasks = new Task[Platforms.Count];

                int i = 0;

                foreach (var platform in Platforms)
                {
                    try
                    {
                        tasks[i++] = Task.Run(() => platform.Discover());
                    }
                    catch (Exception exception)
                    {
                        var handled = UtilityBase.Current.HandleUnexpectedException(exception);
                    }
                }

                // Blocks this background thread until every discovery ends. An exception thrown
                // inside Discover surfaces here wrapped in an AggregateException and lands in the
                // outer handler, while the inner handler only sees failures to start a task.
                Task.WaitAll(tasks);             
            }
            catch (Exception exception)
            {
                var handled = UtilityBase.Current.HandleUnexpectedException(exception);
            }

            // Sits outside the try block so the busy flag is cleared even after a discovery
            // failure.
            IsDiscovering = false;
        }
    }
}
