/*
 * Binds a response envelope with the same "totalSize", "pageSize", "totalPages", "currentPage",
 * "version", "messages" and "_embedded" keys as the employers page. Here, however, the counters
 * are long and the collections are arrays: messages are typed as Message[] and the embedded items
 * are left as raw objects. Its class shares the name Error with the class in the Errors namespace,
 * so code using both must qualify one of them.
 */
using System;
using System.Diagnostics;
using System.IO.Compression;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.LoketNlRest
{
  namespace BusinessRuleError
  {
    public class Error
    {

      /// <summary>
      /// Declared long, so counters beyond the Int32 range still deserialize, unlike the int
      /// counters of the employers RootObject.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private long totalSize;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private long pageSize;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private long totalPages;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private long currentPage;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private Version version;

      /// <summary>
      /// Json.NET builds the array at the size the JSON supplies; a missing key leaves it null, so
      /// check before indexing or iterating.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private Message[] messages;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private object[] embedded;

      public Error()
      {
      }

      [JsonProperty("totalSize")]
      public long TotalSize
      {
        get
        {
          return this.totalSize;
        }
        set
        {
          this.totalSize = value;
        }
      }

      [JsonProperty("pageSize")]
      public long PageSize
      {
        get
        {
          return this.pageSize;
        }
        set
        {
          this.pageSize = value;
        }
      }

      [JsonProperty("totalPages")]
      public long TotalPages
      {
        get
        {
          return this.totalPages;
        }
        set
        {
          this.totalPages = value;
        }
      }

      [JsonProperty("currentPage")]
      public long CurrentPage
      {
        get
        {
          return this.currentPage;
        }
        set
        {
          this.currentPage = value;
        }
      }

      [JsonProperty("version")]
      public Version Version
      {
        get
        {
          return this.version;
        }
        set
        {
          this.version = value;
        }
      }

      [JsonProperty("messages")]
      public Message[] Messages
      {
        get
        {
          return this.messages;
        }
        set
        {
          this.messages = value;
        }
      }

      [JsonProperty("_embedded")]
      public object[] Embedded
      {
        get
        {
          return this.embedded;
        }
        set
        {
          this.embedded = value;
        }
      }
    }
  }
}
