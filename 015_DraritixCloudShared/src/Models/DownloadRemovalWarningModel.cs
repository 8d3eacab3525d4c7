using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using Draritix.Basics;
using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// A warning that needs a tick before the removal is confirmed (W1 to W3), or an automatic exclusion (W4 to W6),
/// with the objects it concerns.
/// </summary>
[JsonDocumentation("A warning that needs a tick before the removal is confirmed (W1 to W3), or an automatic exclusion (W4 to W6), with the objects it concerns.", Title = "Download Removal Warning", AvailableSince = "27.0")]
public class DownloadRemovalWarningModel
{
    /// <summary>
    /// The type name is fixed per instance and serialised as MetadataType, which has no setter, so
    /// renaming or moving the class changes the JSON a reader sees.
    /// </summary>
    private readonly string                        _selfTypeIdentification = typeof(DownloadRemovalWarningModel).FullName;
    /// <summary>
    /// Initialised so a new warning serialises an empty list rather than null; the setter can still
    /// put null back, so readers cannot rely on a non-null list after deserialisation.
    /// </summary>
    private          List<string>                  _releases = new();
    /// <summary>
    /// Same as the releases: empty by default, but the setter accepts null.
    /// </summary>
    private          List<Guid>                    _objectUids = new();

    /// <summary>
    /// Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.DownloadRemovalWarningModel,
    /// which tells a reader what shape the JSON has.
    /// </summary>
    [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.DownloadRemovalWarningModel, which tells a reader what shape the JSON has.", Example = "Draritix.Cloud.Shared.Models.DownloadRemovalWarningModel", AvailableSince = "27.0")]
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType => _selfTypeIdentification;

    /// <summary>
    /// Code of the warning or exclusion: W1 to W6.
    /// </summary>
    [JsonDocumentation("Code of the warning or exclusion: W1 to W6.", Example = "W1", AvailableSince = "27.0")]
    [JsonProperty("Code")]
    [JsonPropertyName("Code")]
    public string Code { get; set; }

    /// <summary>
    /// Whether the administrator has to tick the warning before the removal is confirmed; false for an automatic exclusion.
    /// </summary>
    [JsonDocumentation("Whether the administrator has to tick the warning before the removal is confirmed; false for an automatic exclusion.", Example = "true", AvailableSince = "27.0")]
    [JsonProperty("RequiresAcknowledgementFlag")]
    [JsonPropertyName("RequiresAcknowledgementFlag")]
    public bool RequiresAcknowledgementFlag { get; set; }

    /// <summary>
    /// Deliverable and release of every release concerned, such as draritix-query-tool 27.0.40.
    /// </summary>
    [JsonDocumentation("Deliverable and release of every release concerned, such as draritix-query-tool 27.0.40.", AvailableSince = "27.0")]
    [JsonProperty("Releases")]
    [JsonPropertyName("Releases")]
    public List<string> Releases
    {
      // The getter returns the live list, so adding to it changes this warning without going
      // through the setter.
      get { return _releases; }
      set { _releases = value; }
    }

    /// <summary>
    /// Unique identifiers of the objects concerned.
    /// </summary>
    [JsonDocumentation("Unique identifiers of the objects concerned.", AvailableSince = "27.0")]
    [JsonProperty("ObjectUids")]
    [JsonPropertyName("ObjectUids")]
    public List<Guid> ObjectUids
    {
      // Hands out the live list; callers that add identifiers change this warning in place.
      get { return _objectUids; }
      set { _objectUids = value; }
    }
}
