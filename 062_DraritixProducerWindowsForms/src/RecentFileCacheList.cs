/*
 * Keeps recent-file entries in a list with the newest at index 0. Add removes any matching entry
 * and reinserts it at the front. The custom XML methods write the entries as an ArrayList and read
 * that same shape back.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;

namespace Draritix.Producer.Windows.Forms
{
   public class RecentFileCacheList : List<RecentFile>, IXmlSerializable
   {
      public RecentFileCacheList()
      {
      }

      public XmlSchema GetSchema()
      {
         return null;
      }

      public void ReadXml(XmlReader reader)
      {
         // The extra type lets the serializer handle RecentFile items held in the untyped
         // ArrayList.
         XmlSerializer serializer = new XmlSerializer(typeof(ArrayList), new Type[] { typeof(RecentFile[]) });

         // Steps past this list's own start element so the serializer sees the inner array;
         // ReadEndElement then consumes the matching close.
         bool result = reader.Read();
         ArrayList recentFiles = serializer.Deserialize(reader) as ArrayList;
         reader.ReadEndElement();

         // Read items are appended to any existing entries.
         if (recentFiles == null)
            return;

         foreach (RecentFile recentFile in recentFiles)
         {
            Add(recentFile);
         }
      }

      public void WriteXml(XmlWriter writer)
      {
         XmlSerializer serializer = new XmlSerializer(typeof(ArrayList), new Type[] { typeof(RecentFile[]) });

         // Copies the entries into the same ArrayList shape that ReadXml expects.
         ArrayList recentFiles = new ArrayList(this);

         serializer.Serialize(writer, recentFiles);
      }

      public void Add(RecentFileOrigin origin, string applicationName, string code, string fullpath)
      {
         // With a non-null code an entry matches on application name plus code, otherwise on
         // application name plus path; for example, Add with "A", code "X", path "p2" matches an
         // existing "A"/"X" entry stored under "p1".
         int foundIndex =
            this.FindIndex(
               delegate(RecentFile recentFile)
               {
                  if (code != null)
                  {
                     return
                        recentFile.ApplicationName == applicationName
                        &&
                        recentFile.Code == code;
                  }
                  else
                  {
                     return
                        recentFile.ApplicationName == applicationName
                        &&
                        recentFile.Fullpath == fullpath;
                  }
               });

         if (foundIndex >= 0)
         {
            // The old entry is dropped so the entry appears once, with the new path and origin.
            this.RemoveAt(foundIndex);
         }

         // The newest entry goes first; this method sets no size limit.
         this.Insert(
            0
            , new RecentFile(origin, applicationName, code, fullpath));
      }
   }
}
