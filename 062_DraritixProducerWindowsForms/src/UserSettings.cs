/*
 * Keeps per-user settings in a name-to-value dictionary, exposed through typed properties that
 * read and write entries by their property name. The shared instance is loaded lazily from the
 * user settings file through a generated XML serializer, or starts empty when the file is absent,
 * and Save writes the whole object back to that file. Every write passes through SetValueOf, where
 * SettingChanging subscribers can block it.
 */
namespace Draritix.Producer.Windows.Forms
{
    using System;
    using System.Collections.Generic;
    using Configuration;
    using Draritix.Data;
    using System.IO;
    using System.Diagnostics;
    using System.Windows.Forms;

    using Infragistics.Win.UltraWinGrid;

    using System.Configuration;
    using Microsoft.Xml.Serialization.GeneratedAssembly;

    /// <summary>
    /// Class to represent user settings.
    /// </summary>
    public class UserSettings
    {
        /// <summary>
        /// Keyed by setting name; an absent key means the setting was never set, and the getters
        /// then fall back to null or the type's default.
        /// </summary>
        Dictionary<string ,object> settings;

        /// <summary>
        /// Constructor
        /// </summary>
        public UserSettings()
        {
            settings = new Dictionary<string, object>();
        }

        /// <summary>
        /// Event handler that fires before a setting is changed
        /// </summary>
        public event SettingChangingEventHandler SettingChanging;

        private static UserSettings current;

        /// <summary>
        /// Singleton for user applicationconfig
        /// </summary>
        public static UserSettings Current
        {
            get
            {
                // The first access reads the file; later accesses return that same instance, so
                // in-memory changes are shared even if Save is never called.
                if (current == null)
                    current = Read();
                return current;
            }
        }

        /// <summary>
        /// Gets arbitrary setting
        /// </summary>
        /// <param name="key">key for the setting</param>
        /// <returns>user applicationconfig value</returns>
        public object this[string key]
        {
            get
            {
                object outp;
                // A missing key yields null instead of throwing, so callers cannot tell an unset
                // setting from one stored as null.
                if (settings.TryGetValue(key, out outp))
                    return outp;
                else
                    return null;
            }
        }

        /// <summary>
        /// Gets the value of a setting
        /// </summary>
        /// <param name="property">name of the setting</param>
        /// <returns>user applicationconfig value</returns>
        private T GetValueFor<T>(string property)
        {
            object value;

            // The cast unboxes value types, so the stored object must be exactly of type T: a
            // boxed int stored under LastAvailableBandwidth would throw InvalidCastException when
            // read as decimal.
            if (settings.TryGetValue(property, out value))
                return (T) value;

            // Missing keys give default(T): false for SavePassword, 0 for the counters, and null
            // for strings, arrays, lists and DateLastConnectionSuccesful.
            return default(T);
        }

        /// <summary>
        /// Sets user setting with given value
        /// </summary>
        /// <param name="property">name of the setting</param>
        /// <param name="value">new value</param>
        private void SetValueOf(string property, object value)
        {
            if (SettingChanging != null)
            {
                // The last argument starts Cancel as true, so while any handler is subscribed the
                // value is stored only if a handler resets Cancel to false; with no subscribers
                // the write always goes through.
                var eventArgs = new SettingChangingEventArgs(property, null, property, value, true);
                SettingChanging(this, eventArgs);

                if (eventArgs.Cancel)
                    return;
            }

            // The indexer assignment adds a new key or overwrites an existing one, so repeated
            // writes never fail on duplicates.
            settings[property] = value;
        }

        /// <summary>
        /// Reads user applicationconfig from file
        /// </summary>
        /// <returns>user settings</returns>
        internal static UserSettings Read()
        {
            if (File.Exists(UtilityBase.Current.ApplicationUserSettingsFile))
            {
                string xml = File.ReadAllText(UtilityBase.Current.ApplicationUserSettingsFile);
                Trace.WriteLine(string.Format("Read application user configuration from {0} with {1} characters.", 
                    UtilityBase.Current.ApplicationUserSettingsFile, 
                    xml.Length));

                // The deserialized object replaces the whole settings set; Read does not assign
                // the singleton itself, Current does.
                var serializer = new UserSettingsSerializer();

                // ReSharper disable once AssignNullToNotNullAttribute
                return ((UserSettings)serializer.Deserialize(new StringReader(xml)));
            }
            else
            {
                Trace.WriteLine(string.Format("Unable to read application user configuration from '{0}'.",
                    UtilityBase.Current.ApplicationUserSettingsFile));

                // With no file, every property reads as its default until it is set.
                return new UserSettings();
            }
        }

        /// <summary>
        /// Save user appllicationconfig in application user settings file.
        /// </summary>
        internal void Save()
        {
            var fileName = UtilityBase.Current.ApplicationUserSettingsFile;

            var serializer = new UserSettingsSerializer();
            var outp = new StringWriter();

            using (outp)
            {
                // ReSharper disable once AssignNullToNotNullAttribute
                serializer.Serialize(outp, this);

                var xml = outp.ToString();

                Trace.WriteLine(string.Format("Serialized application user configuration from {0} with {1} characters.",
                    fileName,
                    xml.Length));

                // The complete file is replaced with the serialized XML; a write failure
                // propagates as an exception to the caller.
                File.WriteAllText(fileName, xml);
            }
        }

        /// <see cref="UserSettings.Connections"/>
        public SerializableConnectionsList Connections
        {
            // Each getter and setter pair must use the same key string, or stored values would not
            // be read back under that property.
            get { return GetValueFor<SerializableConnectionsList>("Connections"); }
            set { SetValueOf("Connections", value); }
        }

        /// <see cref="UserSettings.LastLanguage"/>
        public string LastLanguage
        {
            get { return GetValueFor<string>("LastLanguage"); }
            set { SetValueOf("LastLanguage", value); }
        }

        /// <see cref="UserSettings.UserName"/>
        public string UserName
        {
            get { return GetValueFor<string>("UserName"); }
            set { SetValueOf("UserName", value); }
        }

        /// <see cref="UserSettings.SavePassword"/>
        public bool SavePassword
        {
            get { return GetValueFor<bool>("SavePassword"); }
            set { SetValueOf("SavePassword", value); }
        }

        /// <see cref="UserSettings.AutoConnect"/>
        public bool AutoConnect
        {
            get { return GetValueFor<bool>("AutoConnect"); }
            set { SetValueOf("AutoConnect", value); }
        }

        /// <see cref="UserSettings.Password"/>
        public byte[] Password
        {
            get { return GetValueFor<byte[]>("Password"); }
            set { SetValueOf("Password", value); }
        }

        /// <see cref="UserSettings.ConnectionName"/>
        public string ConnectionName
        {
            get { return GetValueFor<string>("ConnectionName"); }
            set { SetValueOf("ConnectionName", value); }
        }

        /// <see cref="UserSettings.LastAvailableBandwidth"/>
        public Decimal LastAvailableBandwidth
        {
            get { return GetValueFor<decimal>("LastAvailableBandwidth"); }
            set { SetValueOf("LastAvailableBandwidth", value); }
        }

        /// <see cref="UserSettings.LastAvailableLatency"/>
        public Double LastAvailableLatency
        {
            get { return GetValueFor<double>("LastAvailableLatency"); }
            set { SetValueOf("LastAvailableLatency", value); }
        }

        /// <see cref="UserSettings.DateLastConnectionSuccesful"/>
        public DateTime? DateLastConnectionSuccesful
        {
            // Nullable here, so an unset entry reads as null rather than DateTime.MinValue.
            get { return GetValueFor<DateTime?>("DateLastConnectionSuccesful"); }
            set { SetValueOf("DateLastConnectionSuccesful", value); }
        }

        /// <see cref="UserSettings.RecentFileCache"/>
        public RecentFileCacheList RecentFileCache
        {
            get { return GetValueFor<RecentFileCacheList>("RecentFileCache"); }
            set { SetValueOf("RecentFileCache", value); }
        }

        /// <see cref="UserSettings.NumberOfApplicationStarts"/>
        public int NumberOfApplicationStarts
        {
            // Both counters read as 0 until first set, so incrementing an unset counter through
            // the property stores 1.
            get { return GetValueFor<int>("NumberOfApplicationStarts"); }
            set { SetValueOf("NumberOfApplicationStarts", value); }
        }

        /// <see cref="UserSettings.NumberOfConnectionsMade"/>
        public int NumberOfConnectionsMade
        {
            get { return GetValueFor<int>("NumberOfConnectionsMade"); }
            set { SetValueOf("NumberOfConnectionsMade", value); }
        }
    }
}
