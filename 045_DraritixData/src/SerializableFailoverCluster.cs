using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Draritix.Data
{
    /// <summary>
    /// List of connection strings or URL's to servers.
    /// </summary>
    [Serializable]
    public class SerializableFailoverCluster : ICloneable
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public SerializableFailoverCluster()
        {
            // Never null after construction, so Clone and callers can enumerate without a null
            // check.
            Settings = new List<ConnectionSetting>();
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="settings">First setting.</param>
        public SerializableFailoverCluster(ConnectionSetting settings)
            : this()
        {
            // A null argument is stored as an element, and Clone would then fail on it.
            Settings.Add(settings);
        }

        /// <summary>
        /// List of connection setting elements.
        /// </summary>
        [XmlElement("database", typeof(SerializableConnectionString))]
        [XmlElement("webservice", typeof(SerializableWebserviceSetting))]
        public List<ConnectionSetting> Settings { get; set; }

        /// <summary>
        /// Explicit interface member so the public Clone can return the typed cluster.
        /// </summary>
        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Clone current cluster.
        /// </summary>
        /// <returns>Cloned version.</returns>
        public SerializableFailoverCluster Clone()
        {
            // Deep copy: each setting is cloned, so edits to the copy leave this cluster's
            // settings untouched.
            var result = new SerializableFailoverCluster();

            foreach (var elem in Settings)
            {
                result.Settings.Add(elem.Clone());
            }

            return result;
        }
    }
}
