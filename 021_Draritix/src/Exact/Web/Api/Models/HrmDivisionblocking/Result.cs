/*
 * Maps one results entry into typed properties for Newtonsoft.Json. Most values bind directly to
 * JSON keys of the same name. CustomerCode is the exception: the serializer ignores it, and its
 * setter trims whatever code assigns to it.
 */
namespace Exact.Web.Api.Models.HrmDivisionblocking
{
    using System;
    using System.Reflection;

    using Newtonsoft.Json;

    using Draritix.Data.Providers.Exact.Models;

    [Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public class Result
    {
        #region Public Properties

        [JsonProperty(PropertyName = "__metadata")]
        public Metadata Metadata { get; set; }

        [JsonProperty(PropertyName = "BlockingStatus")]
        public int BlockingStatus { get; set; }

        [JsonProperty(PropertyName = "Code")]
        public int Code { get; set; }

        [JsonProperty(PropertyName = "Country")]
        public string Country { get; set; }

        [JsonProperty(PropertyName = "CountryDescription")]
        public string CountryDescription { get; set; }

        [JsonProperty(PropertyName = "Created")]
        public DateTime Created { get; set; }

        /// <summary>
        /// Nullable, so a JSON null is accepted; Customer below is a plain Guid and stays
        /// Guid.Empty when its key is missing.
        /// </summary>
        [JsonProperty(PropertyName = "Creator")]
        public Guid? Creator { get; set; }

        [JsonProperty(PropertyName = "CreatorFullName")]
        public string CreatorFullName { get; set; }

        [JsonProperty(PropertyName = "Currency")]
        public string Currency { get; set; }

        [JsonProperty(PropertyName = "CurrencyDescription")]
        public string CurrencyDescription { get; set; }

        [JsonProperty(PropertyName = "Customer")]
        public Guid Customer { get; set; }

        [JsonIgnore]
        string customerCode;
        /// <summary>
        /// Ignored by the serializer, so no JSON key feeds it, and it stays null after
        /// deserialization until code assigns it.
        /// </summary>
        [JsonIgnore]
        public string CustomerCode {
            get {
                return customerCode;
            }
            set {
                // Trims both ends and passes null through; unlike the CurrentMe Result setters, an
                // empty string stays empty here rather than becoming null.
                customerCode = value?.Trim();
            }
        }


        [JsonProperty(PropertyName = "CustomerName")]
        public string CustomerName { get; set; }

        [JsonProperty(PropertyName = "Description")]
        public string Description { get; set; }

        [JsonProperty(PropertyName = "HID")]
        public string HID { get; set; }

        [JsonProperty(PropertyName = "Main")]
        public bool Main { get; set; }

        [JsonProperty(PropertyName = "Modified")]
        public DateTime Modified { get; set; }

        [JsonProperty(PropertyName = "Modifier")]
        public Guid? Modifier { get; set; }

        [JsonProperty(PropertyName = "ModifierFullName")]
        public string ModifierFullName { get; set; }

        [JsonProperty(PropertyName = "SiretNumber")]
        public string SiretNumber { get; set; }

        [JsonProperty(PropertyName = "StartDate")]
        public DateTime StartDate { get; set; }

        [JsonProperty(PropertyName = "Status")]
        public int Status { get; set; }

        [JsonProperty(PropertyName = "TaxOfficeNumber")]
        public string TaxOfficeNumber { get; set; }

        [JsonProperty(PropertyName = "TaxReferenceNumber")]
        public string TaxReferenceNumber { get; set; }

        [JsonProperty(PropertyName = "VATNumber")]
        public string VATNumber { get; set; }

        [JsonProperty(PropertyName = "Website")]
        public string Website { get; set; }

        #endregion Public Properties
    }
}
