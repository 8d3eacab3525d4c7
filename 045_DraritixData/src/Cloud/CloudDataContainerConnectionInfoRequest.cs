using System;
using System.Text.Json.Serialization;

using Draritix.Basics;

using Newtonsoft.Json;

namespace Draritix.Data.Cloud
{
  /// <summary>
  /// Request for the connection information of a data container.
  /// </summary>
  [JsonDocumentation(
      "Request to Draritix Data Guard for the connection information of a data container: the caller's identity, licence and application, and the data container asked for.",
      Title = "Cloud Data Container Connection Info Request",
      AvailableSince = "26.0"
  )]
  public class CloudDataContainerConnectionInfoRequest
  {

    /// <summary>
    /// Installation Identifier of Draritix (DRARETRO).
    /// </summary>
    [JsonProperty("Draretro")]
    [JsonPropertyName("Draretro")]
    [JsonDocumentation("Draritix Installation Identifier (DRARETRO) of the caller.", AvailableSince = "26.0")]
    public
      String
      Draretro
      { get;
        // Serialized under the same name by both Newtonsoft.Json and System.Text.Json, so renaming
        // the C# property leaves the wire format unchanged; renaming either attribute splits the
        // two serializers.
        set;
      }


    /// <summary>
    /// Moment the request was made, in UTC.
    /// </summary>
    [JsonProperty("TimeOccurred")]
    [JsonPropertyName("TimeOccurred")]
    [JsonDocumentation("Moment the request was made, in UTC.", AvailableSince = "26.0")]
    public
      DateTime
      TimeOccurredUtc
      { get;
        // The wire name is "TimeOccurred" without the Utc suffix. DateTime carries its Kind
        // through serialization, so a local or unspecified value reaches the reader with nothing
        // marking it as local, which breaks the UTC meaning.
        set;
      }


    /// <summary>
    /// Contract code of the licence.
    /// </summary>
    [JsonProperty("LicenseContractCode")]
    [JsonPropertyName("LicenseContractCode")]
    [JsonDocumentation("Contract code of the caller's licence.", AvailableSince = "26.0")]
    public
      String
      LicenseContractCode
      { get;
        set;
      }

    /// <summary>
    /// Identifier of the licence key.
    /// </summary>
    [JsonProperty("LicenseKeyIdentifier")]
    [JsonPropertyName("LicenseKeyIdentifier")]
    [JsonDocumentation("Identifier of the licence key of the caller.", AvailableSince = "26.0")]
    public
      String
      LicenseKeyIdentifier
      { get;
        set;
      }

    /// <summary>
    /// Name of the application making the request.
    /// </summary>
    [JsonProperty("ApplicationName", Order = 10)]
    [JsonPropertyName("ApplicationName")]
    [JsonDocumentation("Name of the application making the request.", AvailableSince = "26.0", Example = "Draritix.Producer")]
    public
      String
      ApplicationName
      { get;
        // Order = 10 and 20 place ApplicationName and ApplicationVersion after every property
        // without an Order only in Newtonsoft.Json output; System.Text.Json ignores this setting,
        // so the two serializers can emit properties in different orders.
        set;
      }


    /// <summary>
    /// Version of the application named by <see cref="ApplicationName"/>.
    /// </summary>
    [JsonProperty("ApplicationVersion", Order = 20)]
    [JsonPropertyName("ApplicationVersion")]
    [JsonDocumentation("Version of the application named by 'ApplicationName'.", AvailableSince = "26.0")]
    public
      String
      ApplicationVersion
      { get;
        set;
      }


    /// <summary>
    /// OS user being used.
    /// </summary>
    [JsonProperty("GuiOsUser")]
    [JsonPropertyName("GuiOsUser")]
    [JsonDocumentation("Operating system user account the application runs under.", AvailableSince = "26.0")]
    public
      String
      GuiOsUser
      { get;
        set;
      }


    /// <summary>
    /// OS machine being used.
    /// </summary>
    [JsonProperty("GuiMachine")]
    [JsonPropertyName("GuiMachine")]
    [JsonDocumentation("Name of the machine the application runs on.", AvailableSince = "26.0")]
    public
      String
      GuiMachine
      { get;
        set;
      }


    /// <summary>
    /// Name of the UI module.
    /// </summary>
    [JsonProperty("GuiModule")]
    [JsonPropertyName("GuiModule")]
    [JsonDocumentation("Name of the user interface module making the request.", AvailableSince = "26.0")]
    public
      String
      GuiModule
      { get;
        set;
      }


    /// <summary>
    /// Name of the UI module, as reported for logging.
    /// </summary>
    [JsonProperty("GuiModuleName")]
    [JsonPropertyName("GuiModuleName")]
    [JsonDocumentation("Name of the user interface module, as reported for logging.", AvailableSince = "26.0")]
    public
      String
      GuiModuleName
      { get;
        set;
      }


    /// <summary>
    /// Version of the UI module named by <see cref="GuiModuleName"/>.
    /// </summary>
    [JsonProperty("GuiModuleVersion")]
    [JsonPropertyName("GuiModuleVersion")]
    [JsonDocumentation("Version of the user interface module named by 'GuiModuleName'.", AvailableSince = "26.0")]
    public
      String
      GuiModuleVersion
      { get;
        set;
      }

    /// <summary>
    /// User Identifier of Draritix (IUID).
    /// </summary>
    [JsonProperty("Iuid")]
    [JsonPropertyName("Iuid")]
    [JsonDocumentation("Draritix User Identifier (IUID) of the caller.", AvailableSince = "26.0")]
    public
      String
      Iuid
      { get;
        set;
      }


    /// <summary>
    /// Identifier of the Data Container for which connection info is asked for.
    /// </summary>
    [JsonProperty("DataContainerID")]
    [JsonPropertyName("DataContainerID")]
    [JsonDocumentation("Identifier of the data container the connection information is asked for.", AvailableSince = "26.0")]
    public
      String
      DataContainerID
      { get;
        set;
      }


    /// <summary>
    /// Identifier of the pooled identity the request is made under. Absent when no pooled identity is used.
    /// </summary>
    [JsonProperty("PoolIdentity")]
    [JsonPropertyName("PoolIdentity")]
    [JsonDocumentation("Identifier of the pooled identity the request is made under. Absent when the caller does not use a pooled identity.", AvailableSince = "26.0")]
    public
      String
      PoolIdentity
      { get;
        // Left null when no pooled identity is used; a reader must treat null and a missing
        // property alike.
        set;
      }
      
    /// <summary>
    /// Full type name of this object, expected by the requester.
    /// </summary>
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    [JsonDocumentation("Full name of the .NET type of this object, Draritix.Data.Cloud.CloudDataContainerConnectionInfoRequest, which tells a reader what shape the JSON has.", AvailableSince = "26.0", Example = "Draritix.Data.Cloud.CloudDataContainerConnectionInfoRequest")]
    public
      String
      MetadataType
      { get;
        // Set on construction and settable, so deserializing overwrites it with whatever the
        // sender wrote; a reader that checks the shape must compare the received value, not this
        // default.
        set;
      } = typeof(CloudDataContainerConnectionInfoRequest).FullName;
  }
}
