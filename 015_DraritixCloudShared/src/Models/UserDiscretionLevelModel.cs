/*
 * Carries one optional ceiling on discretion levels for a user, and serializes it to JSON together
 * with a fixed type marker so readers can tell the shape.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using Draritix.Basics;
using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models;

[JsonDocumentation("The highest discretion level of a user, for Draritix Data Discretion (BETA).", Title = "User Discretion Level", AvailableSince = "27.0")]
public class UserDiscretionLevelModel
{
    /// <summary>
    /// Null means no ceiling, so callers must treat a missing value differently from 0, which by
    /// the documented range is the most restrictive, public-only level.
    /// </summary>
    [JsonDocumentation("Highest discretion level of the values shown to the user, from 0 (public) to 7 (secret); empty for no limit.", Example = "4", AvailableSince = "27.0")]
    [JsonPropertyName("MaximumDiscretionLevel")]
    public int? MaximumDiscretionLevel { get; set; }

    [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.UserDiscretionLevelModel, which tells a reader what shape the JSON has.", Example = "Draritix.Cloud.Shared.Models.UserDiscretionLevelModel", AvailableSince = "27.0")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(UserDiscretionLevelModel).FullName;
}
