/*
 * Outer envelope whose d property deserializes into Data, the batch of balance rows together with
 * its __next value.
 */
namespace Exact.Web.Api.Models.ReportingBalance
{
    using System.Reflection;
    using Newtonsoft.Json;

    [Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public class RootObject
    {
        #region Public Properties

        [JsonProperty(PropertyName = "d")]
        public Data Data { get; set; }
        #endregion Public Properties
    }
}
