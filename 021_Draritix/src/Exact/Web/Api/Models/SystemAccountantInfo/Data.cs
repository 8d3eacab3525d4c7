/*
 * Wraps the results array as a list of Result in Rows; unlike the paged responses, it has no
 * __next value.
 */
namespace Exact.Web.Api.Models.SystemAccountantInfo
{
    using Newtonsoft.Json;
    using System.Collections.Generic;
    using System.Reflection;

    [Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public class Data
    {
        #region Public Properties

        [JsonProperty(PropertyName = "results")]
        public List<Result> Rows { get; set; }

        #endregion Public Properties
    }
}
