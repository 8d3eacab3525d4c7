/*
 * Envelope whose d key maps to Data under both Newtonsoft.Json and System.Text.Json, so either
 * library can read the same payload.
 */
namespace Exact.Web.Api.Models.ReportingUser
{
    using Newtonsoft.Json;
    using System.Reflection;
    using System.Text.Json;

    [Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public class RootObject
    {
        #region Public Properties

        [JsonProperty("d")]
        [System.Text.Json.Serialization.JsonPropertyName("d")]
        public Data Data { get; set; }

        #endregion Public Properties
    }
}
