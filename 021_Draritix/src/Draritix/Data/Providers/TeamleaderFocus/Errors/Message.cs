using System.Collections.Generic;
using Draritix.Basics;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.TeamleaderFocus.Errors;

/// <summary>
/// The error answer of Teamleader Focus, written from its reader (TeamleaderFocusProvider.GetErrorFromResponseContent):
/// the errors of the answer, each with its code, key, title and details.
/// </summary>
public class Message
{
    [JsonProperty("errors")]
    public List<Error> Errors { get; set; }
}

/// <summary>
/// One error of an answer.
/// </summary>
public class Error
{
    [JsonProperty("code")]
    public int? Code { get; set; }

    [JsonProperty("key")]
    public string Key { get; set; }

    [JsonProperty("title")]
    public string Title { get; set; }

    [JsonProperty("status")]
    public int? Status { get; set; }

    /// <summary>
    /// The details, one object or an array of them as the end-point gives them.
    /// </summary>
    [JsonProperty("meta")]
    [JsonConverter(typeof(MetaToArrayOfMetaJsonConverter))]
    public Meta[] Meta { get; set; }
}

/// <summary>
/// A detail of an error: the field it concerns.
/// </summary>
public class Meta
{
    [JsonProperty("field")]
    public string Field { get; set; }
}

/// <summary>
/// The rest of the converter of the details of an error: it reads only (ReadJson), for the details it is set on.
/// </summary>
public partial class MetaToArrayOfMetaJsonConverter
{
    private static readonly GlobalState FeatureName = GlobalState.ForAuto(nameof(MetaToArrayOfMetaJsonConverter), "_owner");

    private static ExecutionOptions executionOptions;

    private static ExecutionOptions FeatureResource => ExecutionOptions.GetDefaultExecutionOptionsWithoutWaiting(FeatureName, ref executionOptions, "_executionOptions");

    public override bool CanConvert(Type objectType) => true;

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        => throw new DraritixSystemException(FeatureName, FeatureResource, "itgentfl002", "Write JSON not supported.");
}

/// <summary>
/// An error answer that gives only the reason of the failure.
/// </summary>
public class FailureMessage
{
    [JsonProperty("reason")]
    public string Reason { get; set; }
}
