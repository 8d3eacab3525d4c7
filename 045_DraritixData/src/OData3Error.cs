using System;

using Draritix.Basics;

using Newtonsoft.Json;

namespace Draritix.Data;

/// <summary>
/// An OData 3 error as a service answers it, under "error" (verbose) or "odata.error" (JSON light), or as a provider raises it.
/// </summary>
public class OData3Error
{
    public OData3Error()
    {
    }

    /// <summary>
    /// An error raised by a provider; the provider, object and partition are named in its callers' logging.
    /// </summary>
    /// <param name="description">What the user can do about it; kept as the documentation.</param>
    /// <param name="documentation">Further reference (link, log reference); the documentation when there is no description.</param>
    /// <param name="objectName">Full qualified name of the object: the natural key.</param>
    public OData3Error(GlobalState owner, ExecutionOptions executionOptions, string code, string message, string innerErrorCode, string description, string documentation, DateTime? occurredUtc, string providerName, string objectName, string partitionCode)
    {
        Error = new OData3ErrorBody { Code = code, Message = new OData3ErrorMessage { Value = message }, Documentation = description ?? documentation, NaturalKey = objectName, OccuredUtc = occurredUtc };
    }

    [JsonProperty("error")]
    [System.Text.Json.Serialization.JsonPropertyName("error")]
    public OData3ErrorBody Error { get; set; }

    /// <summary>
    /// The body as OData 3 JSON light names it.
    /// </summary>
    [JsonProperty("odata.error")]
    [System.Text.Json.Serialization.JsonIgnore]
    private OData3ErrorBody ErrorJsonLight { set => Error = value; }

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
        Error ??= new OData3ErrorBody();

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
        Error ??= new OData3ErrorBody();

        if (force || string.IsNullOrEmpty(Error.Code))
        {
            Error.Code = messageCode;
        }
    }
}
