using Newtonsoft.Json;

using System;
using System.Collections.Generic;

using JsonPropertyNameAttribute = System.Text.Json.Serialization.JsonPropertyNameAttribute;

namespace Draritix.Data.Providers.ExactOnline
{
    /// <summary>
    /// General ledger account.
    /// </summary>
    public class ExactOnlineDivisionGlAccount
    {
        /// <summary>
        /// Id of the item.
        /// </summary>
        [JsonProperty("Id")]
        [JsonPropertyName("Id")]
        public Guid Id { get; set; }

        /// <summary>
        /// Type of the item.
        /// </summary>
        [JsonProperty("Type")]
        [JsonPropertyName("Type")]
        public int Type { get; set; }

        /// <summary>
        /// Is the item blocked?
        /// </summary>
        [JsonProperty("IsBlocked")]
        [JsonPropertyName("IsBlocked")]
        public bool IsBlocked { get; set; }

        /// <summary>
        /// Balance type.
        /// </summary>
        [JsonProperty("BalanceType")]
        [JsonPropertyName("BalanceType")]
        public string BalanceType { get; set; }

        /// <summary>
        /// Compress.
        /// </summary>
        [JsonProperty("Compress")]
        [JsonPropertyName("Compress")]
        public bool Compress { get; set; }

        /// <summary>
        /// Revalue Currency.
        /// </summary>
        [JsonProperty("RevalueCurrency")]
        [JsonPropertyName("RevalueCurrency")]
        public bool RevalueCurrency { get; set; }

        /// <summary>
        /// Search Code
        /// </summary>
        [JsonProperty("SearchCode")]
        [JsonPropertyName("SearchCode")]
        public string SearchCode { get; set; }

        /// <summary>
        /// Type.
        /// </summary>
        [JsonProperty("TypeDescription")]
        [JsonPropertyName("TypeDescription")]
        public string TypeDescription { get; set; }

        /// <summary>
        /// Use the cost center?
        /// </summary>
        [JsonProperty("UseCostcenter")]
        [JsonPropertyName("UseCostcenter")]
        public bool UseCostcenter { get; set; }

        /// <summary>
        /// Use the cost unit?
        /// </summary>
        [JsonProperty("UseCostunit")]
        [JsonPropertyName("UseCostunit")]
        public bool UseCostunit { get; set; }

        /// <summary>
        /// VAT code.
        /// </summary>
        [JsonProperty("VATCode")]
        [JsonPropertyName("VATCode")]
        public string VATCode { get; set; }

        /// <summary>
        /// Balance side.
        /// </summary>
        [JsonProperty("BalanceSide")]
        [JsonPropertyName("BalanceSide")]
        public string BalanceSide { get; set; }
    }

    /// <summary>
    /// Collection of Exact Online Division G/L Accounts chached for fast retrieval.
    /// </summary>
    public class ExactOnlineDivisionGlAccounts
    {
        /// <summary>
        /// Division Number
        /// </summary>
        public int DivisionNumber { get; set; }

        /// <summary>
        /// G/L Accounts for the division.
        /// </summary>
        public Dictionary<Guid, ExactOnlineDivisionGlAccount> GlAccounts { get; set; }
            = new Dictionary<Guid, ExactOnlineDivisionGlAccount>();
    }
}
