/*
 * Keeps add-in cache entries in a list that can also be searched by name and written to or read
 * from XML as an ArrayList of AddInCache items. A separate loaded flag is read and written only
 * through IsLoaded and SetLoaded, and reading XML leaves it unchanged.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Collections;
using Draritix.Basics;
using Draritix.Data;

using System.Collections.Generic;

namespace Draritix.Producer
{
    public class SerializableAddInList : List<AddInCache>, IXmlSerializable, ISerializableQueryable
    {
        private bool loaded;

        /// <summary>
        /// Compares Name with ==, so the first match wins; the getter returns null when nothing
        /// matches, and the setter replaces the first match or appends.
        /// </summary>
        public AddInCache this[string name]
        {
            get
            {
                foreach (AddInCache s in this)
                {
                    if (s?.Name == name)
                    {
                        return s;
                    }
                }

                return null;
            }
            set
            {
                for (int i = 0; i < Count; i++)
                {
                    if (this[i]?.Name == name)
                    {
                        base[i] = value;
                        return;
                    }
                }

                Add(value);
            }
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void SetLoaded(
            bool loaded)
        {
            this.loaded = loaded;
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            XmlSerializer serializer = XmlSerializerUtility.GetSerializer(typeof(ArrayList), new Type[] { typeof(AddInCache) });

            // Moves the reader off the list's own start element before the inner ArrayList is
            // deserialized; the entries read are appended to any already held.
            reader.Read();

            ArrayList al = serializer.Deserialize(reader) as ArrayList;
            if (al != null)
            {
                foreach (AddInCache sfc in al)
                {
                    Add(sfc);
                }
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            XmlSerializer serializer = XmlSerializerUtility.GetSerializer(typeof(ArrayList), new Type[] { typeof(AddInCache) });

            ArrayList al = new ArrayList(this);
            serializer.Serialize(writer, al);
        }
    }
}
