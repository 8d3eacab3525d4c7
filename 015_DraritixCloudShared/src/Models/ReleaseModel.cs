using System;
using System.Text.Json.Serialization;

using Draritix.Basics;
using Draritix.Data;

using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models;

/// <summary>Release of the product.</summary>
[JsonDocumentation("A registered product release with its version numbers, state and the test results run against it, " +
                   "compared to the previous release.", Title = "Release", AvailableSince = "27.0")]
public class ReleaseModel
{
  /// <summary>MetadataType</summary>
  [JsonProperty(nameof(MetadataType))]
  [JsonPropertyName(nameof(MetadataType))]
  [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.ReleaseModel, " +
                     "which tells a reader what shape the JSON has.",
    Example = "Draritix.Cloud.Shared.Models.ReleaseModel", AvailableSince = "27.0")]
  public string MetadataType { get; } = typeof(ReleaseModel).FullName;

  /// <summary>Identifier.</summary>
  [JsonProperty(nameof(Id))]
  [JsonPropertyName(nameof(Id))]
  [ObtaRelbaseColumnName("id")]
  [JsonDocumentation("Identifier of this release.", Example = "12345", AvailableSince = "27.0")]
  public long? Id { get; set; }

  /// <summary>Uid.</summary>
  [JsonProperty(nameof(Uid))]
  [JsonPropertyName(nameof(Uid))]
  [ObtaRelbaseColumnName("uid")]
  [JsonDocumentation("Unique identifier of this release.", Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301",
    AvailableSince = "27.0")]
  public Guid? Uid { get; set; }

  /// <summary>Code.</summary>
  [JsonProperty(nameof(Code))]
  [JsonPropertyName(nameof(Code))]
  [ObtaRelbaseColumnName("code")]
  [JsonDocumentation("Code identifying this release, its version number.", Example = "26.0.123", AvailableSince = "27.0")]
  public string Code { get; set; }

  /// <summary>Description.</summary>
  [JsonProperty(nameof(Description))]
  [JsonPropertyName(nameof(Description))]
  [ObtaRelbaseColumnName("description")]
  [JsonDocumentation("Free-text description of this release.", Example = "September 2026 update", AvailableSince = "27.0")]
  public string Description { get; set; }

  /// <summary>Date registered.</summary>
  [JsonProperty(nameof(DateRegisteredUtc))]
  [JsonPropertyName(nameof(DateRegisteredUtc))]
  [ObtaRelbaseColumnName("date_registered")]
  [JsonDocumentation("Date and time in UTC at which this release was registered.", Example = "2026-09-26T10:00:00Z",
    AvailableSince = "27.0")]
  public DateTime DateRegisteredUtc { get; set; }

  /// <summary>Previous code.</summary>
  [JsonProperty(nameof(CodePrevious))]
  [JsonPropertyName(nameof(CodePrevious))]
  [ObtaRelbaseColumnName("code_previous")]
  [JsonDocumentation("Code of the release that preceded this one.", Example = "26.0.122", AvailableSince = "27.0")]
  public string CodePrevious { get; set; }

  /// <summary>Major version.</summary>
  [JsonProperty(nameof(MajorVersion))]
  [JsonPropertyName(nameof(MajorVersion))]
  [ObtaRelbaseColumnName("major_version")]
  [JsonDocumentation("Major version number of this release.", Example = "26", AvailableSince = "27.0")]
  public int? MajorVersion { get; set; }

  /// <summary>Minor version.</summary>
  [JsonProperty(nameof(MinorVersion))]
  [JsonPropertyName(nameof(MinorVersion))]
  [ObtaRelbaseColumnName("minor_version")]
  [JsonDocumentation("Minor version number of this release.", Example = "0", AvailableSince = "27.0")]
  public int? MinorVersion { get; set; }

  /// <summary>Patch version.</summary>
  [JsonProperty(nameof(PatchVersion))]
  [JsonPropertyName(nameof(PatchVersion))]
  [ObtaRelbaseColumnName("patch_version")]
  [JsonDocumentation("Patch number of this release.", Example = "123", AvailableSince = "27.0")]
  public int? PatchVersion { get; set; }

  /// <summary>State.</summary>
  [JsonProperty(nameof(State))]
  [JsonPropertyName(nameof(State))]
  [ObtaRelbaseColumnName("state")]
  [JsonDocumentation("State this release is in.", Example = "PROD", AvailableSince = "27.0")]
  public string State { get; set; }

  /// <summary>Tests count.</summary>
  [JsonProperty(nameof(TestsCount))]
  [JsonPropertyName(nameof(TestsCount))]
  [ObtaRelbaseColumnName("tests_count")]
  [JsonDocumentation("Total number of tests run against this release.", Example = "12000", AvailableSince = "27.0")]
  public int? TestsCount { get; set; }

  /// <summary>Tests passed count.</summary>
  [JsonProperty(nameof(TestsPassedCount))]
  [JsonPropertyName(nameof(TestsPassedCount))]
  [ObtaRelbaseColumnName("tests_passed_count")]
  [JsonDocumentation("Number of tests that passed for this release.", Example = "11980", AvailableSince = "27.0")]
  public int? TestsPassedCount { get; set; }

  /// <summary>Tests failed count.</summary>
  [JsonProperty(nameof(TestsFailedCount))]
  [JsonPropertyName(nameof(TestsFailedCount))]
  [ObtaRelbaseColumnName("tests_failed_count")]
  [JsonDocumentation("Number of tests that failed for this release.", Example = "20", AvailableSince = "27.0")]
  public int? TestsFailedCount { get; set; }

  /// <summary>Tests decreases score.</summary>
  [JsonProperty(nameof(TestsDecreasesScore))]
  [JsonPropertyName(nameof(TestsDecreasesScore))]
  [ObtaRelbaseColumnName("tests_decreases_score")]
  [JsonDocumentation("Number of test cases that fail on this release but succeeded on the previous one.", Example = "2",
    AvailableSince = "27.0")]
  public int? TestsDecreasesScore { get; set; }

  /// <summary>Tests increases score.</summary>
  [JsonProperty(nameof(TestsIncreasesScore))]
  [JsonPropertyName(nameof(TestsIncreasesScore))]
  [ObtaRelbaseColumnName("tests_increases_score")]
  [JsonDocumentation("Number of test cases that succeed on this release but failed on the previous one.", Example = "5",
    AvailableSince = "27.0")]
  public int? TestsIncreasesScore { get; set; }

  /// <summary>Test changes text.</summary>
  [JsonProperty(nameof(TestChangesText))]
  [JsonPropertyName(nameof(TestChangesText))]
  [ObtaRelbaseColumnName("test_changes_text")]
  [JsonDocumentation("Free-text description of what changed in the test results compared to the previous release.",
    AvailableSince = "27.0")]
  public string TestChangesText { get; set; }

  /// <summary>Date created.</summary>
  [JsonProperty(nameof(DateCreatedUtc))]
  [JsonPropertyName(nameof(DateCreatedUtc))]
  [ObtaRelbaseColumnName("date_created")]
  [JsonDocumentation("Date and time in UTC at which this record was created.", Example = "2026-09-26T10:00:00Z",
    AvailableSince = "27.0")]
  public DateTime DateCreatedUtc { get; set; }

  /// <summary>Date modified.</summary>
  [JsonProperty(nameof(DateModifiedUtc))]
  [JsonPropertyName(nameof(DateModifiedUtc))]
  [ObtaRelbaseColumnName("date_modified")]
  [JsonDocumentation("Date and time in UTC at which this record was last modified.", Example = "2026-09-26T12:00:00Z",
    AvailableSince = "27.0")]
  public DateTime DateModifiedUtc { get; set; }

  /// <summary>Label</summary>
  [Newtonsoft.Json.JsonIgnore]
  [System.Text.Json.Serialization.JsonIgnore]
  [JsonDocumentation("Not part of the JSON contract; kept for the application's own use.", AvailableSince = "27.0")]
  public string Label => $"{Code}: {State} ({TestsPassedCount}/{TestsCount})";
}
