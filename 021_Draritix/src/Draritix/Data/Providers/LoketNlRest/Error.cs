/*
 * Binds a JSON body with an "error" and a "message" text field. The properties keep the lowercase
 * names error and message, and each stays null when its key is absent.
 */
using System.Diagnostics;
using System.IO.Compression;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.LoketNlRest
{
  namespace Errors
  {
    public class Error
    {

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private string errorText;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private string messageText;

      public Error()
      {
      }

      [JsonProperty("error")]
      public string error
      {
        get
        {
          return this.errorText;
        }
        set
        {
          this.errorText = value;
        }
      }

      [JsonProperty("message")]
      public string message
      {
        get
        {
          return this.messageText;
        }
        set
        {
          this.messageText = value;
        }
      }
    }
  }
}
