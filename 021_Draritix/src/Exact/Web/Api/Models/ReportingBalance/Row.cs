/*
 * Holds one balance row: an integer type and its text form, a count, and decimal totals for
 * amount, credit and debit.
 */
namespace Exact.Web.Api.Models.ReportingBalance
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

        [JsonProperty(PropertyName = "Type")]
        public int Type { get; set; }

        [JsonProperty(PropertyName = "BalanceType")]
        public string BalanceType { get; set; }

        [JsonProperty(PropertyName = "Count")]
        public int Count { get; set; }

        /// <summary>
        /// Decimal keeps JSON amounts without binary rounding; a JSON null for these non-nullable
        /// totals makes deserialization throw.
        /// </summary>
        [JsonProperty(PropertyName = "Amount")]
        public decimal Amount { get; set; }

        [JsonProperty(PropertyName = "AmountCredit")]
        public decimal AmountCredit { get; set; }

        [JsonProperty(PropertyName = "AmountDebit")]
        public decimal AmountDebit { get; set; }

        #endregion Public Properties
    }
}
