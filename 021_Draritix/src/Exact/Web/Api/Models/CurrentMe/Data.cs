/*
 * Middle layer of the response envelope: RootObject's d property holds this object, and its
 * results array deserializes into a list of Result records.
 */
namespace Exact.Web.Api.Models.CurrentMe
{
    using System.Collections.Generic;
    using System.Reflection;

    using Newtonsoft.Json;

    [Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public class Data
    {
        #region Public Properties

        [JsonProperty(PropertyName = "results")]
        public List<Result> Results { get; set; }

        #endregion Public Properties
    }
}
