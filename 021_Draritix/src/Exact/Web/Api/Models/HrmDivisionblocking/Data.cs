/*
 * Holds one batch of Result records from the results array, with the __next value kept in NextUrl,
 * which is null when the JSON has none.
 */
namespace Exact.Web.Api.Models.HrmDivisionblocking
{
    using Newtonsoft.Json;
    using System.Collections.Generic;
    using System.Reflection;

    [Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public class Data
    {
        #region Public Properties

        [JsonProperty(PropertyName = "__next")]
        public string NextUrl { get; set; }

        [JsonProperty(PropertyName = "results")]
        public List<Result> Rows { get; set; }

        #endregion Public Properties
    }
}
