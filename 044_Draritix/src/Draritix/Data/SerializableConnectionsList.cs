using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Draritix.Data
{
    /// <summary>
    /// The connections of a settings file of the earlier XML format, in groups.
    /// </summary>
    [Serializable]
    [XmlRoot("connections")]
    public class SerializableConnectionsList
    {
        /// <summary>
        /// Constructs an empty list.
        /// </summary>
        public SerializableConnectionsList()
        {
            ConnectionGroups = new List<SerializableConnectionGroup>();
        }

        /// <summary>
        /// Name of the connection to open by default; null when none.
        /// </summary>
        [XmlAttribute("default")]
        public string Default { get; set; }

        /// <summary>
        /// The groups of connections.
        /// </summary>
        [XmlElement("group")]
        public List<SerializableConnectionGroup> ConnectionGroups { get; set; }

        /// <summary>
        /// Number of groups.
        /// </summary>
        [XmlIgnore]
        public int Count => ConnectionGroups.Count;

        /// <summary>
        /// The group with the name, ignoring case; null when there is none.
        /// </summary>
        public SerializableConnectionGroup this[string name] => ConnectionGroups.FirstOrDefault(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));

        /// <summary>
        /// Sorts the groups by name and the connections of each group by their sorting order and name.
        /// </summary>
        public void Sort()
        {
            ConnectionGroups.Sort((a, b) => StringComparer.OrdinalIgnoreCase.Compare(a.Name, b.Name));

            foreach (SerializableConnectionGroup group in ConnectionGroups)
            {
                group.Sort();
            }
        }
    }

    /// <summary>
    /// A group of connections of a settings file of the earlier XML format.
    /// </summary>
    [Serializable]
    public class SerializableConnectionGroup
    {
        /// <summary>
        /// Constructs an empty group.
        /// </summary>
        public SerializableConnectionGroup()
        {
            Connections = new List<SerializableConnection>();
        }

        /// <summary>
        /// Name of the group.
        /// </summary>
        [XmlAttribute("name")]
        public string Name { get; set; }

        /// <summary>
        /// The connections of the group.
        /// </summary>
        [XmlElement("connection")]
        public List<SerializableConnection> Connections { get; set; }

        /// <summary>
        /// The connection with the name, ignoring case; null when there is none.
        /// </summary>
        public SerializableConnection this[string name] => Connections.FirstOrDefault(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));

        /// <summary>
        /// Sorts the connections by their sorting order and name.
        /// </summary>
        public void Sort()
        {
            Connections.Sort((a, b) => a.SortingOrder != b.SortingOrder ? a.SortingOrder.CompareTo(b.SortingOrder) : StringComparer.OrdinalIgnoreCase.Compare(a.Name, b.Name));
        }
    }
}
