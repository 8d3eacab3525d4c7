using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using Draritix.Basics;

namespace Draritix.Data
{
    /// <summary>
    /// A named connection of the connections file in its older form: how the user logs on and the
    /// settings of the connection, tried in order.
    /// </summary>
    [Serializable]
    public class SerializableConnection : ICloneable
    {
        /// <summary>
        /// Constructs an empty connection.
        /// </summary>
        public SerializableConnection()
        {
            Connections = new List<ConnectionSetting>();
        }

        /// <summary>
        /// Name of the connection.
        /// </summary>
        [XmlAttribute("name")]
        public string Name { get; set; }

        /// <summary>
        /// Description of the connection.
        /// </summary>
        [XmlAttribute("description")]
        public string Description { get; set; }

        /// <summary>
        /// Order of the connection in lists.
        /// </summary>
        [XmlAttribute("order")]
        public int SortingOrder { get; set; }

        /// <summary>
        /// How the user is authenticated.
        /// </summary>
        [XmlAttribute("authentication")]
        public AuthenticationMode AuthenticationMode { get; set; }

        /// <summary>
        /// How the user may enter the user name.
        /// </summary>
        [XmlAttribute("usernameMode")]
        public Editability UsernameMode { get; set; }

        /// <summary>
        /// How the user may enter the password.
        /// </summary>
        [XmlAttribute("passwordMode")]
        public Editability PasswordMode { get; set; }

        /// <summary>
        /// User name used when the user does not enter one.
        /// </summary>
        [XmlAttribute("username")]
        public string DefaultUsername { get; set; }

        /// <summary>
        /// Password used when the user does not enter one.
        /// </summary>
        [XmlAttribute("password")]
        public string DefaultPassword { get; set; }

        /// <summary>
        /// Settings of the connection, tried in order.
        /// </summary>
        [XmlElement("database", typeof(SerializableConnectionString))]
        [XmlElement("webservice", typeof(SerializableWebserviceSetting))]
        public List<ConnectionSetting> Connections { get; set; }

        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Makes a deep copy of the connection.
        /// </summary>
        public SerializableConnection Clone()
        {
            var result = (SerializableConnection)MemberwiseClone();

            result.Connections = new List<ConnectionSetting>();

            foreach (var setting in Connections)
            {
                result.Connections.Add(setting?.Clone());
            }

            return result;
        }
    }
}
