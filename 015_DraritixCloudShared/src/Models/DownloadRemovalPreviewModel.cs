using System.Collections.Generic;
using System.Text.Json.Serialization;
using Draritix.Basics;
using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// The preview of a removal: the objects that would be removed, the objects excluded automatically and the
/// warnings; a removal is final.
/// </summary>
[JsonDocumentation("The preview of a removal: the objects that would be removed, the objects excluded automatically and the warnings; a removal is final.", Title = "Download Removal Preview", AvailableSince = "27.0")]
public class DownloadRemovalPreviewModel
{
    /// <summary>
    /// Serialised as MetadataType through a getter only, so the value always follows the class name
    /// and is never read back from JSON.
    /// </summary>
    private readonly string                           _selfTypeIdentification = typeof(DownloadRemovalPreviewModel).FullName;
    /// <summary>
    /// Kept with the preview so the same selection can be sent back in the request and recomputed
    /// there.
    /// </summary>
    private          DownloadSelectionModel           _selection;
    private          int                              _fileCount;
    private          int                              _imageCount;
    /// <summary>
    /// Reported separately from the file and image counts; nothing here keeps it equal to their
    /// sum, so whoever fills the preview keeps 412 files plus 96 tags at 508.
    /// </summary>
    private          int                              _objectCount;
    /// <summary>
    /// A long, because sizes pass the range of an int quickly: the example of 33715493273 bytes,
    /// about 31 GiB, is far beyond 2147483647.
    /// </summary>
    private          long                             _byteCount;
    /// <summary>
    /// Counts W5 exclusions only; the W4 count is kept apart, and together they need not match the
    /// length of the excluded objects, which also hold W6.
    /// </summary>
    private          int                              _excludedInUseCount;
    private          int                              _excludedReferencedCount;
    /// <summary>
    /// Starts empty so a preview with no matches serialises an empty list, not null; the setter
    /// still accepts null.
    /// </summary>
    private          List<DownloadObjectModel>        _objects = new();
    /// <summary>
    /// Kept apart from the objects to remove, so an excluded object is listed here and not in the
    /// list above.
    /// </summary>
    private          List<DownloadObjectModel>        _excludedObjects = new();
    /// <summary>
    /// Holds both the warnings that need a tick (W1 to W3) and the automatic exclusions (W4 to W6);
    /// the acknowledgement flag of each tells them apart.
    /// </summary>
    private          List<DownloadRemovalWarningModel> _warnings = new();
    /// <summary>
    /// Empty when there is no notice; a reader checks this code rather than the text to decide
    /// whether a notice applies.
    /// </summary>
    private          string                           _noticeMessageCode;
    /// <summary>
    /// Goes with the notice code; without a code this text has nothing to describe.
    /// </summary>
    private          string                           _noticeMessage;
    
    /// <summary>
    /// Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.DownloadRemovalPreviewModel,
    /// which tells a reader what shape the JSON has.
    /// </summary>
    [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.DownloadRemovalPreviewModel, which tells a reader what shape the JSON has.", Example = "Draritix.Cloud.Shared.Models.DownloadRemovalPreviewModel", AvailableSince = "27.0")]
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType => _selfTypeIdentification;

    /// <summary>
    /// The selection the preview was computed for.
    /// </summary>
    [JsonDocumentation("The selection the preview was computed for.", AvailableSince = "27.0")]
    [JsonProperty("Selection")]
    [JsonPropertyName("Selection")]
    public DownloadSelectionModel Selection
    {
      get { return _selection; }
      set { _selection = value; }
    }

    /// <summary>
    /// Number of files that would be removed.
    /// </summary>
    [JsonDocumentation("Number of files that would be removed.", Example = "412", AvailableSince = "27.0")]
    [JsonProperty("FileCount")]
    [JsonPropertyName("FileCount")]
    public int FileCount
    {
      get { return _fileCount; }
      set { _fileCount = value; }
    }

    /// <summary>
    /// Number of image tags that would be removed.
    /// </summary>
    [JsonDocumentation("Number of image tags that would be removed.", Example = "96", AvailableSince = "27.0")]
    [JsonProperty("ImageCount")]
    [JsonPropertyName("ImageCount")]
    public int ImageCount
    {
      get { return _imageCount; }
      set { _imageCount = value; }
    }

    /// <summary>
    /// Number of files and image tags that would be removed; the administrator types this number to confirm.
    /// </summary>
    [JsonDocumentation("Number of files and image tags that would be removed; the administrator types this number to confirm.", Example = "508", AvailableSince = "27.0")]
    [JsonProperty("ObjectCount")]
    [JsonPropertyName("ObjectCount")]
    public int ObjectCount
    {
      get { return _objectCount; }
      set { _objectCount = value; }
    }

    /// <summary>
    /// Total size in bytes of what would be removed, as far as known.
    /// </summary>
    [JsonDocumentation("Total size in bytes of what would be removed, as far as known.", Example = "33715493273", AvailableSince = "27.0")]
    [JsonProperty("ByteCount")]
    [JsonPropertyName("ByteCount")]
    public long ByteCount
    {
      get { return _byteCount; }
      set { _byteCount = value; }
    }

    /// <summary>
    /// Number of objects excluded because their release is in use (W5).
    /// </summary>
    [JsonDocumentation("Number of objects excluded because their release is in use (W5).", Example = "37", AvailableSince = "27.0")]
    [JsonProperty("ExcludedInUseCount")]
    [JsonPropertyName("ExcludedInUseCount")]
    public int ExcludedInUseCount
    {
      get { return _excludedInUseCount; }
      set { _excludedInUseCount = value; }
    }

    /// <summary>
    /// Number of image tags excluded because a kept manifest list or tag refers to their digest (W4).
    /// </summary>
    [JsonDocumentation("Number of image tags excluded because a kept manifest list or tag refers to their digest (W4).", Example = "2", AvailableSince = "27.0")]
    [JsonProperty("ExcludedReferencedCount")]
    [JsonPropertyName("ExcludedReferencedCount")]
    public int ExcludedReferencedCount
    {
      get { return _excludedReferencedCount; }
      set { _excludedReferencedCount = value; }
    }

    /// <summary>
    /// The objects that would be removed.
    /// </summary>
    [JsonDocumentation("The objects that would be removed.", AvailableSince = "27.0")]
    [JsonProperty("Objects")]
    [JsonPropertyName("Objects")]
    public List<DownloadObjectModel> Objects
    {
      // Returns the live list; adding to it changes the preview in place and leaves the counts
      // untouched.
      get { return _objects; }
      set { _objects = value; }
    }

    /// <summary>
    /// The objects the selection matched but that are excluded automatically (W4 to W6).
    /// </summary>
    [JsonDocumentation("The objects the selection matched but that are excluded automatically (W4 to W6).", AvailableSince = "27.0")]
    [JsonProperty("ExcludedObjects")]
    [JsonPropertyName("ExcludedObjects")]
    public List<DownloadObjectModel> ExcludedObjects
    {
      get { return _excludedObjects; }
      set { _excludedObjects = value; }
    }

    /// <summary>
    /// The warnings and exclusions of the selection.
    /// </summary>
    [JsonDocumentation("The warnings and exclusions of the selection.", AvailableSince = "27.0")]
    [JsonProperty("Warnings")]
    [JsonPropertyName("Warnings")]
    public List<DownloadRemovalWarningModel> Warnings
    {
      get { return _warnings; }
      set { _warnings = value; }
    }

    /// <summary>
    /// Message code of a notice about the selection, such as that the live listing of the bucket is not available;
    /// empty without notice.
    /// </summary>
    [JsonDocumentation("Message code of a notice about the selection, such as that the live listing of the bucket is not available; empty without notice.", AvailableSince = "27.0")]
    [JsonProperty("NoticeMessageCode")]
    [JsonPropertyName("NoticeMessageCode")]
    public string NoticeMessageCode
    {
      get { return _noticeMessageCode; }
      set { _noticeMessageCode = value; }
    }

    /// <summary>
    /// Text of that notice.
    /// </summary>
    [JsonDocumentation("Text of that notice.", AvailableSince = "27.0")]
    [JsonProperty("NoticeMessage")]
    [JsonPropertyName("NoticeMessage")]
    public string NoticeMessage
    {
      get { return _noticeMessage; }
      set { _noticeMessage = value; }
    }
}
