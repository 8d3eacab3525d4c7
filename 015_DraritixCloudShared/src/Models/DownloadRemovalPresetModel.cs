using System.Text.Json.Serialization;
using Draritix.Basics;
using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// A preset of the administration of downloads with the number of objects it selects after the exclusions.
/// </summary>
[JsonDocumentation("A preset of the administration of downloads with the number of objects it selects after the exclusions.", Title = "Download Removal Preset", AvailableSince = "27.0")]
public class DownloadRemovalPresetModel
{
    /// <summary>
    /// Set once at construction and serialised through a getter only, so JSON never overwrites it.
    /// </summary>
    private readonly string _selfTypeIdentification = typeof(DownloadRemovalPresetModel).FullName;
    private          string _code;
    /// <summary>
    /// Counted after the exclusions, so it can be lower than the number of objects the preset
    /// matches.
    /// </summary>
    private          int    _objectCount;
    /// <summary>
    /// A long for the same reason as in the preview: totals of many files run past the range of an
    /// int.
    /// </summary>
    private          long   _byteCount;
    /// <summary>
    /// Zero when no release in use was matched; a zero here does not mean that nothing was excluded
    /// for other reasons.
    /// </summary>
    private          int    _excludedInUseCount;
    /// <summary>
    /// Null when there is no notice; the preset has no text field of its own, only the code.
    /// </summary>
    private          string _noticeMessageCode;
    
    /// <summary>
    /// Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.DownloadRemovalPresetModel,
    /// which tells a reader what shape the JSON has.
    /// </summary>
    [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.DownloadRemovalPresetModel, which tells a reader what shape the JSON has.", Example = "Draritix.Cloud.Shared.Models.DownloadRemovalPresetModel", AvailableSince = "27.0")]
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType => _selfTypeIdentification;

    /// <summary>
    /// Code of the preset.
    /// </summary>
    [JsonDocumentation("Code of the preset.", Example = "INTERNAL_BUILDS", AvailableSince = "27.0")]
    [JsonProperty("Code")]
    [JsonPropertyName("Code")]
    public string Code
    {
      get { return _code; }
      set { _code = value; }
    }

    /// <summary>
    /// Number of objects the preset selects after the exclusions.
    /// </summary>
    [JsonDocumentation("Number of objects the preset selects after the exclusions.", Example = "12", AvailableSince = "27.0")]
    [JsonProperty("ObjectCount")]
    [JsonPropertyName("ObjectCount")]
    public int ObjectCount
    {
      get { return _objectCount; }
      set { _objectCount = value; }
    }

    /// <summary>
    /// Total size in bytes of those objects, as far as known.
    /// </summary>
    [JsonDocumentation("Total size in bytes of those objects, as far as known.", AvailableSince = "27.0")]
    [JsonProperty("ByteCount")]
    [JsonPropertyName("ByteCount")]
    public long ByteCount
    {
      get { return _byteCount; }
      set { _byteCount = value; }
    }

    /// <summary>
    /// Number of objects excluded because their release is in use.
    /// </summary>
    [JsonDocumentation("Number of objects excluded because their release is in use.", AvailableSince = "27.0")]
    [JsonProperty("ExcludedInUseCount")]
    [JsonPropertyName("ExcludedInUseCount")]
    public int ExcludedInUseCount
    {
      get { return _excludedInUseCount; }
      set { _excludedInUseCount = value; }
    }

    /// <summary>
    /// Message code of a notice, such as that the live listing of the bucket is not available.
    /// </summary>
    [JsonDocumentation("Message code of a notice, such as that the live listing of the bucket is not available.", AvailableSince = "27.0")]
    [JsonProperty("NoticeMessageCode")]
    [JsonPropertyName("NoticeMessageCode")]
    public string NoticeMessageCode
    {
      get { return _noticeMessageCode; }
      set { _noticeMessageCode = value; }
    }
}
