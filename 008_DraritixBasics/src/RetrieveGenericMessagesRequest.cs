/*
 * Carries a request for generic broadcast messages that has no parameters of its own. Its only
 * member is the fixed MetadataType, and its size estimate covers just that one string.
 */
using System.Text.Json.Serialization;

using Newtonsoft.Json;


namespace Draritix.Basics;

[JsonDocumentation("Request to retrieve generic broadcast messages from Draritix Customer Service.", Title = "Retrieve Generic Messages Request", AvailableSince = "24.0")]
public sealed class RetrieveGenericMessagesRequest
    : IMeasurable
{
    public RetrieveGenericMessagesRequest()
    {
    }

    [JsonDocumentation("Full name of the .NET type of this object, Draritix.Basics.RetrieveGenericMessagesRequest, which tells a reader what shape the JSON has.", Example = "Draritix.Basics.RetrieveGenericMessagesRequest", AvailableSince = "24.0")]
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(RetrieveGenericMessagesRequest).FullName;

    public long GetEstimateSizeBytes(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The only data passed in is MetadataType, which holds the same string in every instance.
        return SizeUtility.GetEstimateSizeBytes(owner, executionOptions, MetadataType);
    }
}
