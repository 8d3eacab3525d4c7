/*
 * Describes one row with a year and period number stored as short, plus start and end dates.
 */
namespace Exact.Web.Api.Models.FinancialPeriod
{
    using Newtonsoft.Json;
    using System;
    using System.Reflection;


    [Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public class Row
    {
        #region Public Properties

        [JsonProperty(PropertyName = "__metadata")]
        public Metadata Metadata { get; set; }

        /// <summary>
        /// A short holds values up to 32767, and a larger JSON number makes Newtonsoft.Json throw
        /// during conversion.
        /// </summary>
        [JsonProperty(PropertyName = "FinYear")]
        public short FinYear { get; set; }

        [JsonProperty(PropertyName = "FinPeriod")]
        public short FinPeriod { get; set; }

        [JsonProperty(PropertyName = "EndDate")]
        public DateTime EndDate { get; set; }

        [JsonProperty(PropertyName = "StartDate")]
        public DateTime StartDate { get; set; }

        #endregion Public Properties
    }
}
