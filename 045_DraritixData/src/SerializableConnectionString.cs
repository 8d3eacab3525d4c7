using System;
using System.Xml.Serialization;

namespace Draritix.Data
{
    /// <summary>
    /// A connection made by a provider with a connection string.
    /// </summary>
    [Serializable]
    public class SerializableConnectionString : ConnectionSetting
    {
        /// <summary>
        /// Name of the provider that makes the connection.
        /// </summary>
        [XmlAttribute("provider")]
        public string ProviderName { get; set; }

        /// <summary>
        /// Connection string handed to the provider.
        /// </summary>
        [XmlAttribute("connectionString")]
        public string ConnectionString { get; set; }

        /// <inheritdoc/>
        public override ConnectionSetting Clone()
        {
            return new SerializableConnectionString
            {
                ProviderName = ProviderName,
                ConnectionString = ConnectionString
            };
        }
    }
}
