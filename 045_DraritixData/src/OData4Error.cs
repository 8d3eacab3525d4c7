using System;

using Draritix.Basics;

using Newtonsoft.Json;

namespace Draritix.Data;

/// <summary>
/// An OData 4 error as a service answers it, under "error", or as a provider raises it.
/// </summary>
public class OData4Error
{
    public OData4Error()
    {
    }

    /// <summary>
    /// An error raised by a provider; the provider, object and partition are named in its callers' logging.
    /// </summary>
    /// <param name="description">What the user can do about it; an OData 4 error body has no place for it.</param>
    /// <param name="objectName">Full qualified name of the object: the natural key (target).</param>
    public OData4Error(GlobalState owner, ExecutionOptions executionOptions, string code, string message, string innerErrorCode, string description, string documentation, DateTime? occurredUtc, string providerName, string objectName, string partitionCode)
    {
        Error = new OData4ErrorBody { Code = code, Message = message, NaturalKey = objectName, OccuredUtc = occurredUtc };
    }

    [JsonProperty("error")]
    [System.Text.Json.Serialization.JsonPropertyName("error")]
    public OData4ErrorBody Error { get; set; }

    /// <summary>
    /// Short unique description: the code of the error, or '-'.
    /// </summary>
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public string Label => string.IsNullOrEmpty(Error?.Code) ? "-" : Error.Code;

    /// <summary>
    /// Sets the natural key when the error has none.
    /// </summary>
    public void CompleteNaturalKey(string naturalKey)
    {
        Error ??= new OData4ErrorBody();

        if (string.IsNullOrEmpty(Error.NaturalKey))
        {
            Error.NaturalKey = naturalKey;
        }
    }

    /// <summary>
    /// Sets the code when the error has none, or always when <paramref name="force"/>.
    /// </summary>
    public void CompleteMessageCode(string messageCode, bool force)
    {
        Error ??= new OData4ErrorBody();

        if (force || string.IsNullOrEmpty(Error.Code))
        {
            Error.Code = messageCode;
        }
    }
}
