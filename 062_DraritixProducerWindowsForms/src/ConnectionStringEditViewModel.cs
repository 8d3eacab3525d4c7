/*
 * Backs a dialog that creates or edits one connection for either a database platform or a
 * webservice platform. The constructor stores the platform and the optional existing connection.
 * ReevaluateDefaultsConnectionItem then fills the editable dependency properties, either from that
 * connection's first stored entry or from the platform's defaults. Change callbacks on Name,
 * ConnectionString, Url and PlatformItem make the lazily built SaveCommand recheck whether it can
 * run, so Save tracks the required fields. Saving adds a new connection to the platform or writes
 * values back into the existing item, then raises a close request; the help and driver commands
 * hand platform URLs to Process.Start.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;

using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// View model for dialog to edit a connection string.
    /// </summary>
    public class ConnectionStringEditViewModel
        : ViewModelBase
    {
        /// <summary>
        /// Built on the first read of SaveCommand and then reused. It is typed as RelayCommand
        /// rather than ICommand so the change callbacks and ReevaluateDefaultsConnectionItem can
        /// call UpdateCanExecuteState on it.
        /// </summary>
        private RelayCommand saveCommand;
        /// <summary>
        /// Built on the first read of CloseCommand and reused afterwards; it only wraps the close
        /// request.
        /// </summary>
        private RelayCommand closeCommand;
        /// <summary>
        /// Built lazily by GetHelpCommand; kept as ICommand because nothing in this class refreshes
        /// its can-execute state.
        /// </summary>
        private ICommand getHelpCommand;
        /// <summary>
        /// Built lazily by DownloadDriverCommand. It stays null when the platform is not a
        /// DatabasePlatformItem, so every read of that property repeats the type check.
        /// </summary>
        private ICommand downloadDriverCommand;

        /// <summary>
        /// Constructor.
        /// </summary>
        public ConnectionStringEditViewModel(PlatformItem platformItem, ConnectionItem connectionItem = null)
        {
            // PlatformItem must be assigned before ConnectionItem. Assigning a non-null
            // ConnectionItem fires its change callback, which branches on the platform type; with
            // the order swapped, PlatformItem would still be null there and no connection entry
            // would be copied.
            this.PlatformItem   = platformItem;
            this.ConnectionItem = connectionItem;

            // A dependency property change callback fires only when the value actually changes. A
            // null connectionItem leaves ConnectionItem at its null default, so no callback runs,
            // and this explicit call is what seeds the platform defaults in that case. With a
            // non-null item the callback has already run, and this call repeats the same copy.
            ReevaluateDefaultsConnectionItem();
        }

        /// <summary>
        /// Name. 
        /// </summary>
        public static readonly DependencyProperty NameProperty =
            DependencyProperty.Register("Name", typeof(string), typeof(ConnectionStringEditViewModel), new PropertyMetadata(Name_PropertyChanged));
        
        /// <summary>
        /// Description. 
        /// </summary>
        public static readonly DependencyProperty DescriptionProperty =
            DependencyProperty.Register("Description", typeof(string), typeof(ConnectionStringEditViewModel));

        /// <summary>
        /// Connection string. 
        /// </summary>
        public static readonly DependencyProperty ConnectionStringProperty =
            DependencyProperty.Register("ConnectionString", typeof(string), typeof(ConnectionStringEditViewModel), new PropertyMetadata(ConnectionString_PropertyChanged));

        /// <summary>
        /// Sorting order. 
        /// </summary>
        public static readonly DependencyProperty SortingOrderProperty =
            DependencyProperty.Register("SortingOrder", typeof(int), typeof(ConnectionStringEditViewModel));

        /// <summary>
        /// Maximum duration during test. 
        /// </summary>
        public static readonly DependencyProperty MaxTestDurationProperty =
            DependencyProperty.Register("MaxTestDuration", typeof(int), typeof(ConnectionStringEditViewModel));

        /// <summary>
        /// Test connection on start. 
        /// </summary>
        public static readonly DependencyProperty TestConnectionProperty =
            DependencyProperty.Register("TestConnection", typeof(bool), typeof(ConnectionStringEditViewModel));

        /// <summary>
        /// Authentication mode. 
        /// </summary>
        public static readonly DependencyProperty AuthenticationModeProperty =
            DependencyProperty.Register("AuthenticationMode", typeof(AuthenticationMode), typeof(ConnectionStringEditViewModel));

        /// <summary>
        /// Default username. 
        /// </summary>
        public static readonly DependencyProperty DefaultUsernameProperty =
            DependencyProperty.Register("DefaultUsername", typeof(string), typeof(ConnectionStringEditViewModel));

        /// <summary>
        /// Default password. 
        /// </summary>
        public static readonly DependencyProperty DefaultPasswordProperty =
            DependencyProperty.Register("DefaultPassword", typeof(string), typeof(ConnectionStringEditViewModel));

        /// <summary>
        /// Password mode. 
        /// </summary>
        public static readonly DependencyProperty PasswordModeProperty =
            DependencyProperty.Register("PasswordMode", typeof(Editability), typeof(ConnectionStringEditViewModel));

        /// <summary>
        /// Webservice compression type. 
        /// </summary>
        public static readonly DependencyProperty WebserviceCompressionTypeProperty =
            DependencyProperty.Register("WebserviceCompressionType", typeof(WebserviceCompressionType), typeof(ConnectionStringEditViewModel));

        /// <summary>
        /// Username mode. 
        /// </summary>
        public static readonly DependencyProperty UsernameModeProperty =
            DependencyProperty.Register("UsernameMode", typeof(Editability), typeof(ConnectionStringEditViewModel));

        /// <summary>
        /// Provider name. 
        /// </summary>
        public static readonly DependencyProperty ProviderNameProperty =
            DependencyProperty.Register("ProviderName", typeof(string), typeof(ConnectionStringEditViewModel));

        /// <summary>
        /// Remote connection name. 
        /// </summary>
        public static readonly DependencyProperty RemoteConnectionNameProperty =
            DependencyProperty.Register("RemoteConnectionName", typeof(string), typeof(ConnectionStringEditViewModel));

        /// <summary>
        /// Url of the test. 
        /// </summary>
        public static readonly DependencyProperty TestUrlProperty =
            DependencyProperty.Register("TestUrl", typeof(string), typeof(ConnectionStringEditViewModel));

        /// <summary>
        /// Message encoding. 
        /// </summary>
        public static readonly DependencyProperty MessageEncodingProperty =
            DependencyProperty.Register("MessageEncoding", typeof(string), typeof(ConnectionStringEditViewModel));

        /// <summary>
        /// Url. 
        /// </summary>
        public static readonly DependencyProperty UrlProperty =
            DependencyProperty.Register("Url", typeof(string), typeof(ConnectionStringEditViewModel), new PropertyMetadata(Url_PropertyChanged));

        /// <summary>
        /// PlatformItem. 
        /// </summary>
        public static readonly DependencyProperty PlatformItemProperty =
            DependencyProperty.Register("PlatformItem", typeof(PlatformItem), typeof(ConnectionStringEditViewModel), new PropertyMetadata(PlatformItem_PropertyChanged));

        /// <summary>
        /// Current platform item only in view mode.
        /// </summary>
        /// <returns>
        /// Current platform item only in view mode.
        /// </returns>
        public PlatformItem PlatformItem
        {
            get
            {
                // Values come from the dependency property store, so whatever the change callbacks
                // or bindings last wrote is what the save logic sees.
                return (PlatformItem)GetValue(PlatformItemProperty);
            }
            // Within this class only the constructor assigns the platform; each actual change
            // raises PlatformItem_PropertyChanged.
            private set
            {
                SetValue(PlatformItemProperty, value);
            }
        }

        /// <summary>
        /// Save's availability depends on the platform type. A database platform requires
        /// ConnectionString, a webservice platform requires Url, and any other platform disables
        /// saving, so a platform change must recompute it.
        /// </summary>
        private static void PlatformItem_PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Change callbacks are static, so the instance is recovered from the DependencyObject;
            // any other object is ignored.
            ConnectionStringEditViewModel us = d as ConnectionStringEditViewModel;

            if (us != null)
            {
                // The SaveCommand getter creates the command when it is missing, so this check
                // also passes on the very first callback.
                if (us.SaveCommand != null)
                {
                    us.SaveCommand.UpdateCanExecuteState();
                }
            }
        }

        /// <summary>
        /// ConnectionItem. 
        /// </summary>
        public static readonly DependencyProperty ConnectionItemProperty =
            DependencyProperty.Register("ConnectionItem", typeof(ConnectionItem), typeof(ConnectionStringEditViewModel), new PropertyMetadata(ConnectionItem_PropertyChanged));

        /// <summary>
        /// Current connection item only in view mode.
        /// </summary>
        /// <returns>
        /// Current connection item only in view mode.
        /// </returns>
        public ConnectionItem ConnectionItem
        {
            get
            {
                return (ConnectionItem)GetValue(ConnectionItemProperty);
            }
            private set
            {
                SetValue(ConnectionItemProperty, value);
            }
        }

        /// <summary>
        /// Reloads every editable field whenever a different ConnectionItem is assigned, so the
        /// dialog shows the values of the item now being edited.
        /// </summary>
        private static void ConnectionItem_PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ConnectionStringEditViewModel us = d as ConnectionStringEditViewModel;

            if (us != null)
            {
                us.ReevaluateDefaultsConnectionItem();
            }
        }

        /// <summary>
        /// Copies the values the dialog edits. With an existing ConnectionItem, the common
        /// connection fields are copied first. Platform-specific fields then come from the first
        /// entry of Connection.Connections, but only if that entry has the type matching the
        /// platform. Without a ConnectionItem, only the platform's default connection string or URL
        /// is filled in, and other fields are left as they are. The method ends by refreshing
        /// Save's can-execute state because Name, ConnectionString or Url may have changed.
        /// </summary>
        private void ReevaluateDefaultsConnectionItem()
        {
            if (this.ConnectionItem != null)
            {
                Name                    = this.ConnectionItem.Connection.Name;
                Description             = this.ConnectionItem.Connection.Description;
                SortingOrder            = this.ConnectionItem.Connection.SortingOrder;
                DefaultUsername         = this.ConnectionItem.Connection.DefaultUsername;
                DefaultPassword         = this.ConnectionItem.Connection.DefaultPassword;
                AuthenticationMode      = this.ConnectionItem.Connection.AuthenticationMode;
                PasswordMode            = this.ConnectionItem.Connection.PasswordMode;
                UsernameMode            = this.ConnectionItem.Connection.UsernameMode;

                if (this.PlatformItem as DatabasePlatformItem != null)
                {
                    // Only index 0 is read. An empty list, or a first entry of another type,
                    // leaves ConnectionString, ProviderName and Url exactly as they were.
                    if (this.ConnectionItem.Connection.Connections.Count > 0)
                    {
                        SerializableConnectionString serializableConnectionString = this.ConnectionItem.Connection.Connections[0] as SerializableConnectionString;

                        if (serializableConnectionString != null)
                        {
                            // Url is cleared so a value from a webservice setting does not carry
                            // over. The webservice branch below clears ConnectionString and
                            // ProviderName in the same way.
                            Url              = null;
                            ConnectionString = serializableConnectionString.ConnectionString;
                            ProviderName     = serializableConnectionString.ProviderName;
                        }
                    }
                }
                else if (this.PlatformItem as DraritixWebservicePlatform != null)
                {
                    // Same rule as the database branch: only the first entry is considered, and it
                    // must be a SerializableWebserviceSetting.
                    if (this.ConnectionItem.Connection.Connections.Count > 0)
                    {
                        SerializableWebserviceSetting serializableWebserviceSetting = this.ConnectionItem.Connection.Connections[0] as SerializableWebserviceSetting;

                        if (serializableWebserviceSetting != null)
                        {
                            // The test duration, encoding, remote name, test URL, compression and
                            // test flag are loaded only in this branch; the database branch does
                            // not touch them.
                            Url                      = serializableWebserviceSetting.Url;
                            ConnectionString         = null;
                            ProviderName             = null;
                            MaxTestDuration          = serializableWebserviceSetting.MaxTestDuration;
                            MessageEncoding          = serializableWebserviceSetting.MessageEncoding;
                            RemoteConnectionName     = serializableWebserviceSetting.RemoteConnectionName;
                            TestUrl                  = serializableWebserviceSetting.TestUrl;
                            WebserviceCompressionType= serializableWebserviceSetting.UseCompression;
                            TestConnection           = serializableWebserviceSetting.TestConnection;
                        }
                    }
                }
            }
            else if (this.PlatformItem as DatabasePlatformItem != null)
            {
                // No existing connection, so the connection string is seeded from the platform's
                // default and the user starts from that value. Name stays empty, so Save remains
                // disabled until a name is entered.
                var databasePlatformItem = (DatabasePlatformItem)this.PlatformItem;

                ConnectionString = databasePlatformItem.DefaultConnectionString;
            }
            else if (this.PlatformItem as DraritixWebservicePlatform != null)
            {
                var draritixWebservicePlatform = (DraritixWebservicePlatform)this.PlatformItem;

                // Same seeding for webservice platforms: the platform's Url becomes the starting
                // value, and Name is still required before saving.
                Url = draritixWebservicePlatform.Url;
            }

            // Reading SaveCommand creates the command if needed, so this refresh happens on every
            // call. It also covers the case where the assignments above changed nothing and
            // therefore fired no callback.
            if (SaveCommand != null)
            {
                SaveCommand.UpdateCanExecuteState();
            }
        }

        /// <summary> 
        /// Name.
        /// </summary> 
        /// <returns> 
        /// Name.
        /// </returns> 
        public string Name
        {
            get
            {
                return (string)GetValue(NameProperty);
            }
            // Every setter in this class is private, and within the class only
            // ReevaluateDefaultsConnectionItem assigns this one. A WPF binding updates the value
            // through the registered dependency property, not through this setter, so the change
            // callback still fires.
            private set
            {
                SetValue(NameProperty, value);
            }
        }

        /// <summary>
        /// An empty or null Name always disables Save, so every change to Name must make the
        /// command re-evaluate.
        /// </summary>
        private static void Name_PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ConnectionStringEditViewModel us = d as ConnectionStringEditViewModel;

            if (us != null)
            {
                if (us.SaveCommand != null)
                {
                    us.SaveCommand.UpdateCanExecuteState();
                }
            }
        }

        /// <summary> 
        /// Description.
        /// </summary> 
        /// <returns> 
        /// Description.
        /// </returns> 
        public string Description
        {
            get
            {
                // Copied from the existing connection and written back on edit; both AddConnection
                // calls also receive it.
                return (string)GetValue(DescriptionProperty);
            }
            private set
            {
                SetValue(DescriptionProperty, value);
            }
        }

        /// <summary> 
        /// Authentication mode.
        /// </summary> 
        /// <returns> 
        /// Authentication mode.
        /// </returns> 
        public AuthenticationMode AuthenticationMode
        {
            get
            {
                // Copied from and written back to an existing connection's AuthenticationMode.
                // Neither AddConnection call receives it, so a newly created connection does not
                // get this value from the dialog.
                return (AuthenticationMode)GetValue(AuthenticationModeProperty);
            }
            private set
            {
                SetValue(AuthenticationModeProperty, value);
            }
        }

        /// <summary> 
        /// Default username.
        /// </summary> 
        /// <returns> 
        /// Default username.
        /// </returns> 
        public string DefaultUsername
        {
            get
            {
                // Loaded from and saved back to an existing connection only; neither AddConnection
                // call receives this property.
                return (string)GetValue(DefaultUsernameProperty);
            }
            private set
            {
                SetValue(DefaultUsernameProperty, value);
            }
        }

        /// <summary> 
        /// Default password.
        /// </summary> 
        /// <returns> 
        /// Default password.
        /// </returns> 
        public string DefaultPassword
        {
            get
            {
                // Like DefaultUsername, this travels only between the dialog and an existing
                // connection; new connections are created without it.
                return (string)GetValue(DefaultPasswordProperty);
            }
            private set
            {
                SetValue(DefaultPasswordProperty, value);
            }
        }

        /// <summary> 
        /// Password mode.
        /// </summary> 
        /// <returns> 
        /// Password mode.
        /// </returns> 
        public Editability PasswordMode
        {
            get
            {
                // Editability value copied from the existing connection and written back by
                // SaveCommand when editing.
                return (Editability)GetValue(PasswordModeProperty);
            }
            private set
            {
                SetValue(PasswordModeProperty, value);
            }
        }

        /// <summary> 
        /// Webservice compression type.
        /// </summary> 
        /// <returns> 
        /// Webservice compression type.
        /// </returns> 
        public WebserviceCompressionType WebserviceCompressionType
        {
            get
            {
                // Filled from the webservice setting's UseCompression; SaveCommand does not read
                // this property.
                return (WebserviceCompressionType)GetValue(WebserviceCompressionTypeProperty);
            }
            private set
            {
                SetValue(WebserviceCompressionTypeProperty, value);
            }
        }

        /// <summary> 
        /// Provider name.
        /// </summary> 
        /// <returns> 
        /// Provider name.
        /// </returns> 
        public string ProviderName
        {
            get
            {
                // Filled from the first SerializableConnectionString on database platforms and set
                // to null on webservice ones; SaveCommand does not read it.
                return (string)GetValue(ProviderNameProperty);
            }
            private set
            {
                SetValue(ProviderNameProperty, value);
            }
        }

        /// <summary> 
        /// Username mode.
        /// </summary> 
        /// <returns> 
        /// Username mode.
        /// </returns> 
        public Editability UsernameMode
        {
            get
            {
                // Editability value handled the same way as PasswordMode: copied in from the
                // existing connection and copied back on save.
                return (Editability)GetValue(UsernameModeProperty);
            }
            private set
            {
                SetValue(UsernameModeProperty, value);
            }
        }

        /// <summary> 
        /// Connection string.
        /// </summary> 
        /// <returns> 
        /// Connection string.
        /// </returns> 
        public string ConnectionString
        {
            get
            {
                // Required for database platforms. On save it becomes the new connection's string,
                // or it replaces the string in the existing item's first entry.
                return (string)GetValue(ConnectionStringProperty);
            }
            private set
            {
                SetValue(ConnectionStringProperty, value);
            }
        }

        /// <summary>
        /// Example: with Name "Main" and an empty connection string, Save is disabled on a database
        /// platform. Once this callback sees a non-empty value and refreshes the command, Save
        /// becomes enabled.
        /// </summary>
        private static void ConnectionString_PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ConnectionStringEditViewModel us = d as ConnectionStringEditViewModel;

            if (us != null)
            {
                if (us.SaveCommand != null)
                {
                    us.SaveCommand.UpdateCanExecuteState();
                }
            }
        }

        /// <summary> 
        /// Sorting order.
        /// </summary> 
        /// <returns> 
        /// Sorting order.
        /// </returns> 
        public int SortingOrder
        {
            get
            {
                // Passed to the database AddConnection and written back on edit. The webservice
                // AddConnection call does not receive it.
                return (int)GetValue(SortingOrderProperty);
            }
            private set
            {
                SetValue(SortingOrderProperty, value);
            }
        }

        /// <summary> 
        /// Maximum duration during test.
        /// </summary> 
        /// <returns> 
        /// Maximum duration during test.
        /// </returns> 
        public int MaxTestDuration
        {
            get
            {
                // Loaded from the webservice setting only; SaveCommand does not read this
                // property.
                return (int)GetValue(MaxTestDurationProperty);
            }
            private set
            {
                SetValue(MaxTestDurationProperty, value);
            }
        }

        /// <summary> 
        /// Message encoding.
        /// </summary> 
        /// <returns> 
        /// Message encoding.
        /// </returns> 
        public string MessageEncoding
        {
            get
            {
                // Loaded from the webservice setting only; SaveCommand does not read it.
                return (string)GetValue(MessageEncodingProperty);
            }
            private set
            {
                SetValue(MessageEncodingProperty, value);
            }
        }

        /// <summary> 
        /// Remote connection name.
        /// </summary> 
        /// <returns> 
        /// Remote connection name.
        /// </returns> 
        public string RemoteConnectionName
        {
            get
            {
                // Loaded from the webservice setting only; SaveCommand does not read it.
                return (string)GetValue(RemoteConnectionNameProperty);
            }
            private set
            {
                SetValue(RemoteConnectionNameProperty, value);
            }
        }

        /// <summary> 
        /// Url of the test.
        /// </summary> 
        /// <returns> 
        /// Url of the test.
        /// </returns> 
        public string TestUrl
        {
            get
            {
                // Loaded from the webservice setting's TestUrl; it is separate from Url, which is
                // the field Save requires.
                return (string)GetValue(TestUrlProperty);
            }
            private set
            {
                SetValue(TestUrlProperty, value);
            }
        }

        /// <summary> 
        /// Test connection on start.
        /// </summary> 
        /// <returns> 
        /// Test connection on start.
        /// </returns> 
        public bool TestConnection
        {
            get
            {
                // Loaded from the webservice setting only; SaveCommand does not read it.
                return (bool)GetValue(TestConnectionProperty);
            }
            private set
            {
                SetValue(TestConnectionProperty, value);
            }
        }

        /// <summary> 
        /// Url.
        /// </summary> 
        /// <returns> 
        /// Url.
        /// </returns> 
        public string Url
        {
            get
            {
                // Required for webservice platforms. On save it is passed to AddConnection or
                // written into the existing item's first webservice setting.
                return (string)GetValue(UrlProperty);
            }
            private set
            {
                SetValue(UrlProperty, value);
            }
        }

        /// <summary>
        /// Url is the required field for webservice platforms, so every change must re-evaluate
        /// whether Save is enabled.
        /// </summary>
        private static void Url_PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ConnectionStringEditViewModel us = d as ConnectionStringEditViewModel;

            if (us != null)
            {
                if (us.SaveCommand != null)
                {
                    us.SaveCommand.UpdateCanExecuteState();
                }
            }
        }

        /// <summary>
        /// Returns the save command.
        /// </summary>
        public RelayCommand SaveCommand
        {
            get
            {
                // The command is created once per view model. Both delegates read the current
                // property values at call time, so they always act on the latest edits.
                if (saveCommand == null)
                {
                    // The execute delegate handles the two platform kinds in turn. For a database
                    // platform it adds a new connection or updates the existing item in place,
                    // requests close, and returns so the webservice branch is skipped. The
                    // webservice branch does the same with Url. Any other platform does nothing, a
                    // case the can-execute delegate already excludes.
                    saveCommand = new RelayCommand(o =>
                                                       {
                                                           var sqlDatabase = this.PlatformItem as DatabasePlatformItem;

                                                           if (sqlDatabase != null)
                                                           {
                                                               // No existing item means create mode. The platform
                                                               // builds the new connection from Name, Description,
                                                               // ConnectionString and SortingOrder, with a literal
                                                               // false in the fourth position.
                                                               if (this.ConnectionItem == null)
                                                               {
                                                                   sqlDatabase.AddConnection(Name, Description,
                                                                                             ConnectionString, false,
                                                                                             SortingOrder);
                                                               }
                                                               else
                                                               {
                                                                   // Edit mode: Manually is cleared, then the shared
                                                                   // fields are copied so the item and its Connection
                                                                   // carry the same Name.
                                                                   this.ConnectionItem.Manually = false;

                                                                   this.ConnectionItem.Name              = Name;
                                                                   this.ConnectionItem.Connection.Name  = Name;
                                                                   this.ConnectionItem.Connection.Description = Description;
                                                                   this.ConnectionItem.Connection.SortingOrder = SortingOrder;
                                                                   this.ConnectionItem.Connection.AuthenticationMode = AuthenticationMode;
                                                                   this.ConnectionItem.Connection.DefaultUsername = DefaultUsername;
                                                                   this.ConnectionItem.Connection.DefaultPassword = DefaultPassword;
                                                                   this.ConnectionItem.Connection.PasswordMode = PasswordMode;
                                                                   this.ConnectionItem.Connection.UsernameMode = UsernameMode;

                                                                   // Only the first entry is updated, and only when it
                                                                   // is a SerializableConnectionString. Otherwise the
                                                                   // edited connection string is stored nowhere,
                                                                   // although the common fields above are still saved.
                                                                   if (this.ConnectionItem.Connection.Connections.Count > 0)
                                                                   {
                                                                       SerializableConnectionString serializableConnectionString = this.ConnectionItem.Connection.Connections[0] as SerializableConnectionString;

                                                                       if (serializableConnectionString != null)
                                                                       {
                                                                           serializableConnectionString.ConnectionString = ConnectionString;
                                                                       }
                                                                   }
                                                               }

                                                               // Raised only after the platform or item has been
                                                               // updated, so listeners that close the dialog see
                                                               // the changes already applied.
                                                               OnRequestClose(null);

                                                               // Prevents the webservice branch below from running
                                                               // for a database platform.
                                                               return;
                                                           }

                                                           var draritixWebservicePlatform = this.PlatformItem as DraritixWebservicePlatform;

                                                           if (draritixWebservicePlatform != null)
                                                           {
                                                               if (this.ConnectionItem == null)
                                                               {
                                                                   // Create mode for a webservice platform: only Name,
                                                                   // Description and Url come from the dialog, and
                                                                   // every other argument is a literal value.
                                                                   draritixWebservicePlatform.AddConnection(Name, Description,
                                                                                             Url, null, Editability.Unknown,
                                                                                             null, Editability.Unknown,
                                                                                             null, 200000,
                                                                                             false);
                                                               }
                                                               else
                                                               {
                                                                   // Edit mode mirrors the database branch; the same
                                                                   // common fields are copied onto the item and its
                                                                   // Connection.
                                                                   this.ConnectionItem.Manually = false;

                                                                   this.ConnectionItem.Name              = Name;
                                                                   this.ConnectionItem.Connection.Name  = Name;
                                                                   this.ConnectionItem.Connection.Description = Description;
                                                                   this.ConnectionItem.Connection.SortingOrder = SortingOrder;
                                                                   this.ConnectionItem.Connection.AuthenticationMode = AuthenticationMode;
                                                                   this.ConnectionItem.Connection.DefaultUsername = DefaultUsername;
                                                                   this.ConnectionItem.Connection.DefaultPassword = DefaultPassword;
                                                                   this.ConnectionItem.Connection.PasswordMode = PasswordMode;
                                                                   this.ConnectionItem.Connection.UsernameMode = UsernameMode;

                                                                   if (this.ConnectionItem.Connection.Connections.Count > 0)
                                                                   {
                                                                       SerializableWebserviceSetting serializablewebserviceSetting = this.ConnectionItem.Connection.Connections[0] as SerializableWebserviceSetting;

                                                                       if (serializablewebserviceSetting != null)
                                                                       {
                                                                           // Only the URL of a first
                                                                           // SerializableWebserviceSetting is written. The
                                                                           // other webservice fields shown in the dialog keep
                                                                           // their stored values.
                                                                           serializablewebserviceSetting.Url = Url;
                                                                       }
                                                                   }
                                                               }

                                                               OnRequestClose(null);
                                                           }
                                                       }, o =>
                                                       {
                                                           // Example: on a webservice platform, Name "Main"
                                                           // with an empty Url yields false. After a Url is
                                                           // entered, Url_PropertyChanged refreshes the command
                                                           // and this yields true.
                                                           if (String.IsNullOrEmpty(Name))
                                                           {
                                                               return false;
                                                           }

                                                           if (this.PlatformItem as DatabasePlatformItem != null)
                                                           {
                                                               return !String.IsNullOrEmpty(ConnectionString);
                                                           }

                                                           if (this.PlatformItem as DraritixWebservicePlatform != null)
                                                           {
                                                               return !String.IsNullOrEmpty(Url);
                                                           }

                                                           // A missing platform, or a platform of any other
                                                           // type, can never be saved.
                                                           return false;
                                                       });
                }
                return saveCommand;
            }
        }

        /// <summary>
        /// Returns the close command.
        /// </summary>
        public RelayCommand CloseCommand
        {
            get
            {
                if (closeCommand == null)
                {
                    // No can-execute predicate is passed. Executing only raises the close request,
                    // so nothing on the platform or item is changed.
                    closeCommand = new RelayCommand(o => OnRequestClose(null), null);
                }
                return closeCommand;
            }
        }

        /// <summary>
        /// Command to get help.
        /// </summary>
        public ICommand GetHelpCommand
        {
            get
            {
                if (getHelpCommand == null)
                {
                    // Enabled only while a platform with a non-empty HelpUrl is present. The
                    // execute delegate checks the same conditions again before calling
                    // Process.Start.
                    getHelpCommand = new RelayCommand(
                        o =>
                        {
                            if (this.PlatformItem != null)
                            {
                                if (!String.IsNullOrEmpty(this.PlatformItem.HelpUrl))
                                {
                                    // HelpUrl is passed to Process.Start unchanged.
                                    Process p = Process.Start(this.PlatformItem.HelpUrl);
                                }
                            }
                        }, 
                        o =>
                        { 
                            if (this.PlatformItem != null)
                            {
                                return (String.IsNullOrEmpty(this.PlatformItem.HelpUrl) ? false : true);
                            }

                            return false;
                        }
                    );
                }
                return getHelpCommand;
            }
        }

        /// <summary>
        /// Command to download a driver.
        /// </summary>
        public ICommand DownloadDriverCommand
        {
            get
            {
                if (downloadDriverCommand == null)
                {
                    // The command exists only for database platforms. For any other platform the
                    // getter returns null, and because the field stays null, the type check runs
                    // again on each read.
                    if (this.PlatformItem as DatabasePlatformItem != null)
                    {
                        // Both delegates capture this cast platform, so they read
                        // DownloadDriverUrl from the platform present when the command was built.
                        var platform = (DatabasePlatformItem)this.PlatformItem;

                        downloadDriverCommand = new RelayCommand(
                            o =>
                            {
                                if (this.PlatformItem != null)
                                {
                                    if (!String.IsNullOrEmpty(platform.DownloadDriverUrl))
                                    {
                                        Process p = Process.Start(platform.DownloadDriverUrl);
                                    }
                                }
                            },
                            o =>
                            {
                                if (this.PlatformItem != null)
                                {
                                    // Mirrors the execute check: the command is enabled exactly
                                    // when PlatformItem is set and the captured platform's
                                    // DownloadDriverUrl is non-empty.
                                    return (String.IsNullOrEmpty(platform.DownloadDriverUrl) ? false : true);
                                }

                                return false;
                            }
                        );
                    }
                }
                return downloadDriverCommand;
            }
        }
    }
}
