/*
 * Unlike the other envelopes, d here is itself a JSON array, and it is read straight into a list
 * of Row records with no results wrapper.
 */
namespace Exact.Web.Api.Models.FinancialPeriod
{
    using System.Collections.Generic;
    using System.Reflection;

    using Newtonsoft.Json;

    [Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public class RootObject
    {
        #region Public Properties

        [JsonProperty(PropertyName = "d")]
        public List<Row> Rows { get; set; }

        #endregion Public Properties
    }
}
