using System;
using System.Text.Json.Serialization;
using Draritix.Basics;
using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// One file or image tag of a removal with its outcome; the message code has a column of its own.
/// </summary>
[JsonDocumentation("One file or image tag of a removal with its outcome; the message code has a column of its own.", Title = "Download Removal Journal Row", AvailableSince = "27.0")]
public class DownloadRemovalJournalRowModel
{
    /// <summary>
    /// Read-only and sent as MetadataType, so every journal row carries the full name of this
    /// class.
    /// </summary>
    private readonly string _selfTypeIdentification = typeof(DownloadRemovalJournalRowModel).FullName;
    /// <summary>
    /// Nullable, so a row can exist before the object has a recorded change.
    /// </summary>
    private          DateTime? _dateUtc;
    /// <summary>
    /// A plain string holding FILE or IMAGE; the type does not restrict it, so other values pass
    /// through unchecked.
    /// </summary>
    private          string _objectKind;
    /// <summary>
    /// Nullable, so a row can be written even when the object has no identifier.
    /// </summary>
    private          Guid? _objectUid;
    private          string _objectName;
    private          string _releaseCode;
    /// <summary>
    /// REMOVING marks a row still waiting, so a row can move from REMOVING to REMOVED or FAILED
    /// later.
    /// </summary>
    private          string _outcome;
    /// <summary>
    /// Split from the start of the error text so the code can sit in a column of its own; the
    /// message below holds the rest.
    /// </summary>
    private          string _messageCode;
    /// <summary>
    /// Holds the error text with its code taken off; join it with the message code to get the full
    /// text back.
    /// </summary>
    private          string _message;
    
    /// <summary>
    /// Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.DownloadRemovalJournalRowModel,
    /// which tells a reader what shape the JSON has.
    /// </summary>
    [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.DownloadRemovalJournalRowModel, which tells a reader what shape the JSON has.", Example = "Draritix.Cloud.Shared.Models.DownloadRemovalJournalRowModel", AvailableSince = "27.0")]
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType => _selfTypeIdentification;

    /// <summary>
    /// Moment in UTC of the last change of the object.
    /// </summary>
    [JsonDocumentation("Moment in UTC of the last change of the object.", AvailableSince = "27.0")]
    [JsonProperty("DateUtc")]
    [JsonPropertyName("DateUtc")]
    public DateTime? DateUtc
    {
      get { return _dateUtc; }
      set { _dateUtc = value; }
    }

    /// <summary>
    /// Kind of object: FILE or IMAGE.
    /// </summary>
    [JsonDocumentation("Kind of object: FILE or IMAGE.", Example = "IMAGE", AvailableSince = "27.0")]
    [JsonProperty("ObjectKind")]
    [JsonPropertyName("ObjectKind")]
    public string ObjectKind
    {
      get { return _objectKind; }
      set { _objectKind = value; }
    }

    /// <summary>
    /// Unique identifier of the file or the image tag.
    /// </summary>
    [JsonDocumentation("Unique identifier of the file or the image tag.", AvailableSince = "27.0")]
    [JsonProperty("ObjectUid")]
    [JsonPropertyName("ObjectUid")]
    public Guid? ObjectUid
    {
      get { return _objectUid; }
      set { _objectUid = value; }
    }

    /// <summary>
    /// File name, or repository and tag.
    /// </summary>
    [JsonDocumentation("File name, or repository and tag.", AvailableSince = "27.0")]
    [JsonProperty("ObjectName")]
    [JsonPropertyName("ObjectName")]
    public string ObjectName
    {
      get { return _objectName; }
      set { _objectName = value; }
    }

    /// <summary>
    /// Code of the release of the object.
    /// </summary>
    [JsonDocumentation("Code of the release of the object.", AvailableSince = "27.0")]
    [JsonProperty("ReleaseCode")]
    [JsonPropertyName("ReleaseCode")]
    public string ReleaseCode
    {
      get { return _releaseCode; }
      set { _releaseCode = value; }
    }

    /// <summary>
    /// Outcome: REMOVED, REMOVING while waiting, or FAILED after an error.
    /// </summary>
    [JsonDocumentation("Outcome: REMOVED, REMOVING while waiting, or FAILED after an error.", Example = "REMOVED", AvailableSince = "27.0")]
    [JsonProperty("Outcome")]
    [JsonPropertyName("Outcome")]
    public string Outcome
    {
      get { return _outcome; }
      set { _outcome = value; }
    }

    /// <summary>
    /// Message code of the last error, taken from the start of its text.
    /// </summary>
    [JsonDocumentation("Message code of the last error, taken from the start of its text.", Example = "itgendmn101", AvailableSince = "27.0")]
    [JsonProperty("MessageCode")]
    [JsonPropertyName("MessageCode")]
    public string MessageCode
    {
      get { return _messageCode; }
      set { _messageCode = value; }
    }

    /// <summary>
    /// Text of the last error without its message code.
    /// </summary>
    [JsonDocumentation("Text of the last error without its message code.", AvailableSince = "27.0")]
    [JsonProperty("Message")]
    [JsonPropertyName("Message")]
    public string Message
    {
      get { return _message; }
      set { _message = value; }
    }
}
