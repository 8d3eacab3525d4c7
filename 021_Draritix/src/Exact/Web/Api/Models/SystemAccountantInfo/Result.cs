/*
 * Maps one results entry holding a name, three address lines, postcode, city, contact details,
 * logo data and an accountant flag.
 */
namespace Exact.Web.Api.Models.SystemAccountantInfo
{
    using Newtonsoft.Json;
    using System;
    using System.Reflection;

    using Draritix.Data.Providers.Exact.Models;

    [Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public class Result
    {
        #region Public Properties

        [JsonProperty(PropertyName = "__metadata")]
        public Metadata Metadata { get; set; }

        /// <summary>
        /// The JSON ID key lands in Division1AccountID, so code reading this type must use that
        /// name and not Id.
        /// </summary>
        [JsonProperty(PropertyName = "ID")]
        public Guid Division1AccountID { get; set; }

        [JsonProperty(PropertyName = "Name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "AddressLine1")]
        public string AddressLine1 { get; set; }

        [JsonProperty(PropertyName = "AddressLine2")]
        public string AddressLine2 { get; set; }

        [JsonProperty(PropertyName = "AddressLine3")]
        public string AddressLine3 { get; set; }

        [JsonProperty(PropertyName = "Postcode")]
        public string Postcode { get; set; }

        [JsonProperty(PropertyName = "City")]
        public string City { get; set; }

        [JsonProperty(PropertyName = "Email")]
        public string Email { get; set; }

        [JsonProperty(PropertyName = "Phone")]
        public string Phone { get; set; }

        [JsonProperty(PropertyName = "Website")]
        public string Website { get; set; }

        /// <summary>
        /// Typed object, so Newtonsoft.Json fills it according to the token that arrives, such as a
        /// string for text or a JObject for a nested object.
        /// </summary>
        [JsonProperty(PropertyName = "Logo")]
        public object Logo { get; set; }

        [JsonProperty(PropertyName = "MenuLogoUrl")]
        public string MenuLogoUrl { get; set; }

        /// <summary>
        /// A plain bool, so a missing key reads as false.
        /// </summary>
        [JsonProperty(PropertyName = "IsAccountant")]
        public bool IsAccountant { get; set; }

        #endregion Public Properties
    }
}
