/*
 * Wraps a file path and gives the file's contents as a byte array, reading the file on the first
 * access to Bytes and keeping the result. Serialization stores the bytes rather than the path, so
 * a deserialized instance has no FileName and serves only the stored bytes.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Web;
using Draritix.Configuration;

using IOFile = System.IO.File;

namespace Draritix.Data
{
   [PermissionSet(SecurityAction.Demand, Name = @"FullTrust")]
   [AspNetHostingPermission(SecurityAction.LinkDemand, Level = AspNetHostingPermissionLevel.Minimal)]
   [Serializable]
   public class FileToByteFacade : ISerializable
   {
      byte[] bytes = null;

      public FileToByteFacade(string fileName)
      {
         this.FileName = fileName;
      }

      protected FileToByteFacade(
          SerializationInfo si,
          StreamingContext context)
        : base()
      {
         this.bytes = (byte[])si.GetValue("Bytes", typeof(byte[]));
      }

      public string FileName
      {
         get; private set;
      }

      public byte[] Bytes
      {
         get
         {
            if (bytes == null)
            {
               // Reads the whole file once; later calls return the same cached array.
               bytes = IOFile.ReadAllBytes(this.FileName);
            }
            return bytes;
         }
      }

      public static implicit operator byte[](FileToByteFacade m)
      {
         // Returns null instead of throwing when there is no instance, or when nothing is cached and
         // there is no file name or no file on disk at that path.
         if (m == null || (m.bytes == null && (string.IsNullOrEmpty(m.FileName) || !IOFile.Exists(m.FileName))))
            return null;

         return m.Bytes;
      }

      public void GetObjectData(
          SerializationInfo info,
          StreamingContext context)
      {
         // Reading Bytes here loads the file when nothing is cached yet, so serializing an
         // instance that was never read needs the file to exist at that moment.
         info.AddValue("Bytes", this.Bytes);
      }
   }
}
