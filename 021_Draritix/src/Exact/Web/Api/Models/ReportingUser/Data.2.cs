/*
 * Carries both Newtonsoft.Json and System.Text.Json attributes, so either serializer maps results
 * to Results in the same way.
 */
namespace Exact.Web.Api.Models.ReportingUser
{
    using Newtonsoft.Json;
    using System.Collections.Generic;
    using System.Reflection;

    [Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public class Data
    {
        #region Public Properties

        [JsonProperty("results")]
        [System.Text.Json.Serialization.JsonPropertyName("results")]
        public List<Result> Results { get; set; }

        #endregion Public Properties
    }
}
