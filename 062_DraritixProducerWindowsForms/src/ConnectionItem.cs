/*
 * A WPF list item describing one data connection, with its state held in dependency properties.
 * Names are coerced so that periods are replaced. Whenever Connection is set, SortingOrder is set
 * from it. ToolTip builds a localized text on each read from the first setting of the connection:
 * provider and connection string, or remote connection name and URL. Use and Connection have
 * private setters, so callers outside the class can set them only through the constructor.
 */
using System.ComponentModel;
using System.Windows;

using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
    public class ConnectionItem : DependencyObject, INotifyPropertyChanged
    {
        public ConnectionItem()
        {
        }

        /// <summary>
        /// Connection is assigned before SortingOrder, so the order copied by
        /// Connection_PropertyChanged is then overwritten by the sortingOrder argument. For
        /// example, a connection with order 5 and the default argument ends up with SortingOrder
        /// 100.
        /// </summary>
        public ConnectionItem(string name, SerializableConnection connection, bool use = true, bool manually = false,
                              bool existing = false, int sortingOrder = 100)
        {
            Name = name;
            Connection = connection;
            Use = use;
            Manually = manually;
            Existing = existing;
            SortingOrder = sortingOrder;
        }

        public static readonly DependencyProperty NameProperty
          = DependencyProperty.Register(
            nameof(Name), typeof(string),
            typeof(ConnectionItem),
            new PropertyMetadata(null, null, Name_CoerceValue));

        public static readonly DependencyProperty ConnectionProperty =
          DependencyProperty.Register(
            nameof(Connection), typeof(SerializableConnection),
            typeof(ConnectionItem), new PropertyMetadata(
                                      null, Connection_PropertyChanged)
          );

        /// <summary>
        /// Use, Manually and Existing are registered without metadata, so they default to false.
        /// SortingOrder likewise defaults to 0 when the parameterless constructor is used.
        /// </summary>
        public static readonly DependencyProperty UseProperty =
          DependencyProperty.Register(
            nameof(Use), typeof(bool),
            typeof(ConnectionItem)
          );

        public static readonly DependencyProperty ManuallyProperty =
          DependencyProperty.Register(
            nameof(Manually), typeof(bool),
            typeof(ConnectionItem)
          );

        public static readonly DependencyProperty ExistingProperty =
          DependencyProperty.Register(
            nameof(Existing), typeof(bool),
            typeof(ConnectionItem)
          );

        public static readonly DependencyProperty SortingOrderProperty =
            DependencyProperty.Register(
            nameof(SortingOrder), typeof(int),
            typeof(ConnectionItem)
          );

        public string Name
        {
            get => (string) GetValue(NameProperty);
            set { SetValue(NameProperty, value); }
        }

        /// <summary>
        /// This runs on every set of Name and replaces each period with U+00B7 (middle dot). For
        /// example, "db.main" is stored and returned as "db·main".
        /// </summary>
        static object Name_CoerceValue(DependencyObject d, object baseValue)
        {
            string value = (string)baseValue;

            if (value.Contains("."))
            {
                return value.Replace('.', '\x00B7');
            }
            else
            {
                return value;
            }
        }

        public int SortingOrder
        {
            get => (int) GetValue(SortingOrderProperty);
            set { SetValue(SortingOrderProperty, value); }
        }

        /// <summary>
        /// WPF calls this only when the value actually changes. A non-null connection supplies its
        /// own SortingOrder, and a null connection resets the order to 100.
        /// </summary>
        private static void Connection_PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ConnectionItem source = d as ConnectionItem;

            if (source != null && source.Connection != null)
            {
                source.SortingOrder = source.Connection.SortingOrder;
            }
            else
            {
                source.SortingOrder = 100;
            }
        }

        public SerializableConnection Connection
        {
            get => (SerializableConnection) GetValue(ConnectionProperty);
            private set { SetValue(ConnectionProperty, value); }
        }

        public bool Use
        {
            get => (bool) GetValue(UseProperty);
            private set { SetValue(UseProperty, value); }
        }

        public string ToolTip
        {
            // The text is rebuilt on every read from the current Connection and the translation
            // strings in DataContext.Current.
            get
            {
                if (null == Connection)
                {
                    return DataContext.Current.Translations.fenladex_remark_no_connection;
                }
                else
                {
                    // Only the first entry of Connections is described, and any further settings
                    // are ignored. A null or empty list yields the no-settings remark.
                    if (null != Connection.Connections && Connection.Connections.Count > 0)
                    {
                        ConnectionSetting firstConnection = Connection.Connections[0];

                        if (null == firstConnection)
                        {
                            return DataContext.Current.Translations.fenladex_remark_no_connection_settings;
                        }
                        else if (null != firstConnection as SerializableConnectionString)
                        {
                            var castConnectionSetting = (SerializableConnectionString)firstConnection;

                            var description = Connection.Description;

                            // The newline is added only for a non-empty description, so a missing
                            // description leaves no blank first line. The result reads
                            // "description", then provider label with name, then connection-string
                            // label with value.
                            if (!string.IsNullOrEmpty(description))
                            {
                                description = description + "\n";
                            }

                            return
                                string.Format("{0}{1}: {2}\n{3}: {4}",
                                              description,
                                              DataContext.Current.Translations.fenladex_connection_provider,
                                              castConnectionSetting.ProviderName,
                                              DataContext.Current.Translations.fenladex_connection_string,
                                              castConnectionSetting.ConnectionString);
                        }
                        else if (null != firstConnection as SerializableWebserviceSetting)
                        {
                            var castWebserviceSetting = (SerializableWebserviceSetting)firstConnection;

                            var description = Connection.Description;

                            if (!string.IsNullOrEmpty(description))
                            {
                                description = description + "\n";
                            }

                            var rconn = "";

                            // The remote-connection line is included only when a name is set.
                            // Without it, the text is the optional description followed directly
                            // by the URL line.
                            if (!string.IsNullOrEmpty(castWebserviceSetting.RemoteConnectionName))
                            {
                                rconn = string.Format("{0}: {1}\n", DataContext.Current.Translations.fenladex_remote_connection_name, castWebserviceSetting.RemoteConnectionName);
                            }

                            return
                                string.Format("{0}{1}{2}: {3}",
                                              description,
                                              rconn,
                                              DataContext.Current.Translations.fenladex_url,
                                              castWebserviceSetting.Url);
                        }
                        else
                        {
                            // This covers any setting that is neither a connection string nor a
                            // webservice setting.
                            return DataContext.Current.Translations.fenladex_remark_unknown_connection_type;
                        }
                    }
                    else
                    {
                        return DataContext.Current.Translations.fenladex_remark_no_connection_settings;
                    }
                }
            }
        }

        public bool Manually
        {
            get => (bool) GetValue(ManuallyProperty);
            set { SetValue(ManuallyProperty, value); }
        }

        public bool Existing
        {
            get => (bool) GetValue(ExistingProperty);
            set { SetValue(ExistingProperty, value); }
        }

        /// <summary>
        /// The event is raised only when at least one handler is subscribed, so with no listeners
        /// the call does nothing.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
