/*
 * Holds one recent-file entry as four read/write values: its origin, an application name, a code
 * and a full path. The public parameterless constructor and settable properties let XmlSerializer
 * rebuild entries when the cache list reads them back.
 */
using System;
using System.Xml.Serialization;

namespace Draritix.Producer.Windows.Forms
{
   [Serializable]
   public class RecentFile
   {
      private RecentFileOrigin origin;
      private string applicationName;
      private string code;
      private string fullpath;

      /// <summary>
      /// XmlSerializer needs a public parameterless constructor, so this one must stay; fields keep
      /// their defaults until the setters run.
      /// </summary>
      public RecentFile()
      {
      }

      public RecentFile(RecentFileOrigin origin, string applicationName, string code, string fullpath)
      {
         this.origin = origin;
         this.applicationName = applicationName;
         this.code = code;
         this.fullpath = fullpath;
      }

      public RecentFileOrigin Origin
      {
         get
         {
            return this.origin;
         }

         set
         {
            origin = value;
         }
      }

      public string ApplicationName
      {
         get
         {
            return this.applicationName;
         }

         set
         {
            applicationName = value;
         }
      }

      /// <summary>
      /// When not null, this value together with ApplicationName identifies the entry in
      /// RecentFileCacheList.Add, and the path is then not compared.
      /// </summary>
      public string Code
      {
         get
         {
            return this.code;
         }

         set
         {
            code = value;
         }
      }

      public string Fullpath
      {
         get
         {
            return this.fullpath;
         }

         set
         {
            fullpath = value;
         }
      }
   }
}
