/*
 * Holds the fields of a token description read with Json.NET. Several JSON keys map to properties
 * with different names: "omgeving" to Environment, "role" to RoleNumber, "username" to
 * UserLogonCode and "email" to UserEmailAddress; the remaining keys match their property names.
 * The class has no logic, so each property is exactly what the JSON supplied, or its default when
 * the key is absent (null text, 0, Guid.Empty, false).
 */
using System;
using System.Diagnostics;
using System.IO.Compression;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.LoketNlRest
{
  namespace Token
  {
    public class TokenInformation
    {

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private string clientId;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private int environment;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private global::System.Guid userId;

      /// <summary>
      /// Stored as given, with no unit conversion or range check; a missing key reads as 0.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private int sessionLifeTime;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private int roleNumber;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private string userLogonCode;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private string userEmailAddress;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private bool isExternal;

      public TokenInformation()
      {
      }

      [JsonProperty("clientId")]
      public string ClientId
      {
        get
        {
          return this.clientId;
        }
        set
        {
          this.clientId = value;
        }
      }

      /// <summary>
      /// Inside this class the name Environment resolves to this property, so System.Environment
      /// has to be written fully qualified here.
      /// </summary>
      [JsonProperty("omgeving")]
      public int Environment
      {
        get
        {
          return this.environment;
        }
        set
        {
          this.environment = value;
        }
      }

      /// <summary>
      /// Json.NET parses a GUID string into this field; a value that is not a GUID string makes
      /// deserialization fail, and a missing key leaves Guid.Empty.
      /// </summary>
      [JsonProperty("userId")]
      public global::System.Guid UserId
      {
        get
        {
          return this.userId;
        }
        set
        {
          this.userId = value;
        }
      }

      [JsonProperty("sessionLifeTime")]
      public int SessionLifeTime
      {
        get
        {
          return this.sessionLifeTime;
        }
        set
        {
          this.sessionLifeTime = value;
        }
      }

      [JsonProperty("role")]
      public int RoleNumber
      {
        get
        {
          return this.roleNumber;
        }
        set
        {
          this.roleNumber = value;
        }
      }

      [JsonProperty("username")]
      public string UserLogonCode
      {
        get
        {
          return this.userLogonCode;
        }
        set
        {
          this.userLogonCode = value;
        }
      }

      [JsonProperty("email")]
      public string UserEmailAddress
      {
        get
        {
          return this.userEmailAddress;
        }
        set
        {
          this.userEmailAddress = value;
        }
      }

      /// <summary>
      /// A missing key reads as false, which cannot be told apart from an explicit false in the
      /// JSON.
      /// </summary>
      [JsonProperty("isExternal")]
      public bool IsExternal
      {
        get
        {
          return this.isExternal;
        }
        set
        {
          this.isExternal = value;
        }
      }
    }
  }
}
