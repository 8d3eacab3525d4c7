/*
 * Maps a second JSON error shape, which carries a numeric error number, an external message text
 * and a log reference string.
 */
using System.Reflection;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.AfasOnline.Errors;

[Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
public class Message2
{
    /// <summary>
    /// If the errorNumber key is absent, this stays at 0.
    /// </summary>
    [JsonProperty("errorNumber")]
    public int ErrorNumber
    {
        get; set;
    }

    [JsonProperty("externalMessage")]
    public string ExternalMessage
    {
        get; set;
    }

    [JsonProperty("profitLogReference")]
    public string ProfitLogReference
    {
        get; set;
    }
}
