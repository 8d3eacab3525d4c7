using System;
using System.Diagnostics;
using System.IO;
using System.ServiceModel;
using System.Web;

namespace Draritix.Data
{
    /// <summary>
    /// Provides a reference to the Data Context Provider.
    /// </summary>
    public class DataContextProvider
    {
        /// <summary>
        /// Shared by every thread and request in the process, since the field is static. The data
        /// context itself is kept per session or per service call in DataContext.
        /// </summary>
        private static DataContextProvider current;

        /// <summary>
        /// Backing value for ConnectionName. It is read only when no default connection overrides
        /// it.
        /// </summary>
        private string connectionName;

        private bool autoConnect;

        /// <summary>
        /// Raised when a status change event is fired by any data context in this system.
        /// </summary>
        public event StatusChangeEventHandler StatusChange;

        private DataContextProvider()
        {
            // Starts with an empty list, so GetConnectionByName finds nothing until
            // ReadSettingsFromFile replaces the list.
            this.Connections = new SerializableConnectionsList();
        }

        /// <summary>
        /// Gets the Data Context Provider of the current thread.
        /// Should not be allocated in an initialization static constructor, as this would result in multiple instances being instantiated.
        /// For each new web request via ASP.Net this is the case, as each request results in the creation of a new static storage area.
        /// </summary>
        public static DataContextProvider Current
        {
            get
            {
                // Lazy creation without a lock, so two threads arriving together can each create
                // an instance, and only the last one assigned is kept.
                if (DataContextProvider.current == null)
                {
                    current = new DataContextProvider();
                }

                return current;
            }
        }

        private IDataContext dataContext = null;

        /// <summary>
        /// Gets the data context associated with this provider.
        /// </summary>
        public IDataContext DataContext
        {
            get
            {
                // The data context is looked up in the same order as ConnectionManager and
                // TranslationStore: web session first, then service call, then this process-wide
                // field.
                if (System.Web.HttpContext.Current != null)
                {
                    if (System.Web.HttpContext.Current.Session["DataContext"] == null)
                    {
                        // Returns null rather than creating a context, so callers must handle a
                        // request that has no data context yet.
                        return null;
                    }

                    return (IDataContext)System.Web.HttpContext.Current.Session["DataContext"];
                }
                else
                {
                    if (System.ServiceModel.OperationContext.Current != null)
                    {
                        if (WcfInstanceContext.Current["DataContext"] == null)
                        {
                            return null;
                        }

                        return (IDataContext)WcfInstanceContext.Current["DataContext"];
                    }
                    else
                    {
                        // Reached only outside both ASP.NET and WCF. The field belongs to the
                        // single shared provider, so all such threads see the same context.
                        if (this.dataContext == null)
                        {
                            return null;
                        }
                        else
                        {
                            return this.dataContext;
                        }
                    }
                }
            }
            internal set
            {
                // Must use the same order as the getter, or a value stored in one place would be
                // read back from another.
                if (System.Web.HttpContext.Current != null)
                {
                    System.Web.HttpContext.Current.Session["DataContext"] = value;
                }
                else
                {
                    if (System.ServiceModel.OperationContext.Current != null)
                    {
                        WcfInstanceContext.Current["DataContext"] = value;
                    }
                    else
                    {
                        this.dataContext = value;
                    }
                }
            }
        }

        /// <summary>
        /// The anonymous user.
        /// </summary>
        public string AnonymousUser
        {
            get;
            private set;
        }

        /// <summary>
        /// The last loaded settings file name as passed in the call to 'ReadSettingsFromFile'.
        /// </summary>
        public string LastLoadedSettingsFileName
        {
            get;
            private set;
        }

        /// <summary>
        /// The last loaded timestamp as passed in the call to 'ReadSettingsFromFile'.
        /// </summary>
        public DateTime TimeLastLoadedSettingsFile
        {
            get;
            private set;
        }

        /// <summary>
        /// The name of the connection to use.
        /// </summary>
        public string ConnectionName
        {
            get
            {
                // A non-empty default wins when ForceDefaultConnection is set or no name was
                // given. For example, with default "Main" and name "Test", the result is "Test"
                // unless forced.
                if (!string.IsNullOrEmpty(Connections.Default))
                {
                    if (this.ForceDefaultConnection || string.IsNullOrEmpty(this.connectionName))
                    {
                        return Connections.Default;
                    }
                }

                return this.connectionName;
            }
            set
            {
                this.connectionName = value;
            }
        }

        /// <summary>
        /// The connection currently activated for actual use.
        /// </summary>
        public SerializableConnection ActiveConnection => this.GetConnectionByName(ConnectionName);

        private string username;

        /// <summary>
        /// The user name to use temporary for logging in.
        /// The actual username to be used by the database driver can be found in 'ActiveConnection'.
        /// </summary>
        public string Username
        {
            get
            {
                // When the active connection does not allow the user name to be edited, its
                // DefaultUsername is returned and the value set here is ignored. Otherwise the
                // stored field is used.
                if (this.ActiveConnection != null
                &&  this.ActiveConnection.UsernameMode == Editability.Never)
                {
                    return this.ActiveConnection.DefaultUsername;
                }

                return this.username;
            }
            set
            {
                this.username = value;
            }
        }

        private string password;

        /// <summary>
        /// The password.
        /// The actual password to be used by the database driver can be found in 'ActiveConnection'.
        /// </summary>
        public string Password
        {
            get
            {
                // Same rule as Username: the stored password is used unless the active
                // connection's PasswordMode is Never.
                if (this.ActiveConnection != null
                &&  this.ActiveConnection.PasswordMode == Editability.Never)
                {
                    return this.ActiveConnection.DefaultPassword;
                }

                return this.password;
            }
            set
            {
                this.password = value;
            }
        }

        /// <summary>
        /// Gets the connections list.
        /// </summary>
        public SerializableConnectionsList Connections
        {
            get;
            private set;
        }

        /// <summary>
        /// Determines whether the specified data context provider should auto connect to the database.
        /// </summary>
        /// <returns>
        /// true if this instance is automatic connect; otherwise, false to prevent a connection to the database.
        /// </returns>
        public bool AutoConnect
        {
            get
            {
                // True only when autoConnect is set and PreventConnect is not.
                return this.autoConnect && (this.PreventConnect ? 0 : 1) == 1;
            }
            set
            {
                this.autoConnect = value;
            }
        }

        /// <summary>
        /// When this flag is raised, no read data context is allowed, but might be an update data context.
        /// </summary>
        public bool PreventConnect
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the set currency symbol for the context.
        /// </summary>
        public string CurrencySymbol
        {
            get;
            set;
        }

        /// <summary>
        /// Flags if the default connection should be used.
        /// </summary>
        public bool ForceDefaultConnection
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the name of the data context type that will be used when a request for data is made and no data context was assigned yet.
        /// </summary>
        public string DataContextTypeName
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the language for this context.
        /// </summary>
        public string Language { get; set; }

        //////////////////
        // Public methods

        /// <summary>
        /// Gets the serializable connection by the specified name.
        /// </summary>
        /// <param name="name">Name of the connection.</param>
        /// <returns>Connection or <c>null</c> if not found or empty name.</returns>
        /// <exception cref="System.Exception">More than <c>2</c> groups to search are specified in the <paramref name="name"/>.</exception>
        public SerializableConnection GetConnectionByName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            // A name is either "connection", which searches every group in order and takes the
            // first match, or "group:connection", which searches one group.
            string[] splitted = name.Split(':');

            if (splitted.Length > 2)
            {
                // Uses the current data context to translate the message, so this throws a
                // different exception when no data context is assigned yet.
                throw new Exception(
                      DataContextProvider.Current.DataContext.GetTranslation(string.Format("More than '2' groups to search are specified in '{0}'.", name)));
            }

            if (splitted.Length == 1)
            {
                foreach (SerializableConnectionGroup connectionGroup in this.Connections.ConnectionGroups)
                {
                    SerializableConnection result = connectionGroup[splitted[0]];

                    if (result != null)
                    {
                        return result;
                    }
                }
            }
            else
            {
                SerializableConnectionGroup connectionGroup = this.Connections[splitted[0]];

                if (connectionGroup == null)
                {
                    return null;
                }
                else
                {
                    return connectionGroup[splitted[1]];
                }
            }

            return null;
        }

        /// <summary>
        /// Attempts to read the specified settings file.
        /// </summary>
        /// <param name="settingsFileName">Name of the settings file.</param>
        /// <returns>If loaded successfully: <c>true</c>, otherwise <c>false</c>.</returns>
        /// <exception cref="System.InvalidOperationException">The settings file might be invalid.</exception>
        public bool ReadSettingsFromFile(string settingsFileName)
        {
            // A missing file leaves the current connections, name and load details unchanged.
            if (!File.Exists(settingsFileName))
            {
                return false;
            }

            string data = File.ReadAllText(settingsFileName);

            if (!string.IsNullOrEmpty(data))
            {
                try
                {
                    // Replaces the whole list. Connections loaded earlier are dropped, not merged.
                    Connections = DataUtility.FromXml<SerializableConnectionsList>(data);

                    Connections.Sort();
                }
                catch (InvalidOperationException ioe)
                {
                    // Rethrows with the file name and the inner parser message, which usually says
                    // more than the outer one.
                    throw new InvalidOperationException(
                        string.Format("'{0}' contains an invalid settings file: {1}", settingsFileName,
                                      ioe.InnerException != null ? ioe.InnerException.Message : ioe.Message), ioe);
                }

                // Connections is dereferenced here before the null check below, so that check
                // cannot protect this line.
                Trace.WriteLine(string.Format("[DCP] FromXml '{0}'.", Connections.Count));

                if (Connections != null)
                {
                    // With exactly one entry in the list, every connection found inside it is
                    // assigned in turn, so the last one ends up as ConnectionName.
                    if (Connections.Count == 1)
                    {
                        foreach (SerializableConnectionGroup connectionGroup in Connections.ConnectionGroups)
                        {
                            foreach (SerializableConnection connection in connectionGroup.Connections)
                            {
                                ConnectionName = connection.Name;

                                Trace.WriteLine(string.Format("[DCP] ConnectionName set to '{0}'.", ConnectionName));
                            }
                        }
                    }
                }

                // Updated only when the content parsed, so an empty or invalid file keeps the
                // previous values.
                LastLoadedSettingsFileName = settingsFileName;
                TimeLastLoadedSettingsFile = DateTime.Now;

                return true;
            }
            else
            {
                Trace.WriteLine(string.Format("[DCP] Settings file '{0}' could not be read.", settingsFileName));

                return false;
            }
        }

        ////////
        // Events

        /// <summary>
        /// Fires the event of the specified event type.
        /// </summary>
        /// <param name="eventType">Type of the event.</param>
        /// <param name="data">Optional event data.</param>
        public bool FireEvent(EventType eventType, object data = null)
        {
            // Invokes every handler, but with a multicast delegate only the last handler's return
            // value is checked. False from it means the event was refused.
            if (this.StatusChange != null)
            {
                if (!this.StatusChange(this, new StatusChangeEventArgs(eventType, data)))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
