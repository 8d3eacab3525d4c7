/*
 * Holds one fiscal year read from JSON. Each property carries both a Newtonsoft and a
 * System.Text.Json name, so either serializer maps the same snake_case keys.
 */
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.Minox.Administrations
{
    public class FiscalYear
    {
        [JsonProperty("id")]
        [System.Text.Json.Serialization.JsonPropertyName("id")]
        public string Id { get; set; }
        [JsonProperty("number_of_periods")]
        [System.Text.Json.Serialization.JsonPropertyName("number_of_periods")]
        public int NumberOfPeriods { get; set; }
        /// <summary>
        /// The JSON key "fiscal_year" fills Number, not a property named FiscalYear.
        /// </summary>
        [JsonProperty("fiscal_year")]
        [System.Text.Json.Serialization.JsonPropertyName("fiscal_year")]
        public int Number { get; set; }
        /// <summary>
        /// Both dates stay raw strings, and no date format is parsed or checked here.
        /// </summary>
        [JsonProperty("start_date")]
        [System.Text.Json.Serialization.JsonPropertyName("start_date")]
        public string StartDate { get; set; }
        [JsonProperty("end_date")]
        [System.Text.Json.Serialization.JsonPropertyName("end_date")]
        public string EndDate { get; set; }
    }
}
