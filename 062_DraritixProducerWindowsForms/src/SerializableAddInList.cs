/*
 * A list of AddInCache entries that can be looked up by name and written to or read from XML. The
 * string indexer returns the first entry whose Name matches, or null, and its setter replaces the
 * first match or appends when none is found. ReadXml and WriteXml both use an XmlSerializer for
 * ArrayList that knows AddInCache, so the entries travel as one nested ArrayList element.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Draritix.Producer.Windows.Forms
{
  public class SerializableAddInList: List<AddInCache>, IXmlSerializable
  {
    public SerializableAddInList()
    {
    }

    public AddInCache this[String name]
    {
        get
        {
            foreach (AddInCache addInCache in this)
                if (addInCache.Name == name) return addInCache;

            return null;
        }

        set
        {
          for (int i = 0; i < this.Count; i++)
          {
            if (this[i].Name == name)
            {
              this[i] = value;
              return;
            }
          }

          this.Add(value);
        }
    }


    public System.Xml.Schema.XmlSchema GetSchema()
    {
      return null;
    }

    public void ReadXml(System.Xml.XmlReader reader)
    {
          XmlSerializer serializer = new XmlSerializer(typeof(ArrayList), new Type[] 
          {
            typeof(AddInCache)
          });

          // Moves past the list's own start element so the serializer starts at the inner
          // ArrayList element.
          reader.Read();

          ArrayList arrayList = serializer.Deserialize(reader) as ArrayList;

          reader.ReadEndElement();

          if (arrayList == null)
          {
            return;
          }

          // Items are appended, so reading into a non-empty list keeps the entries it already
          // held.
          foreach (AddInCache item in arrayList)
          {
            this.Add(item);
          }
    }

    public void WriteXml(System.Xml.XmlWriter writer)
    {
      XmlSerializer serializer = new XmlSerializer(typeof(ArrayList), new Type[] 
      {
        typeof(AddInCache)
      });
      
      ArrayList arrayList = new ArrayList(this);

      serializer.Serialize(writer, arrayList);
    }
  }
}
