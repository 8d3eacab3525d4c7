/*
 * Maps one results entry to typed values: Guids for Account and ID, ints for TypeHID and Status, a
 * description, comments, and created and modified timestamps.
 */
namespace Exact.Web.Api.Models.CustomerCooperation
{
    using System;
    using System.Reflection;

    using Newtonsoft.Json;

    using Draritix.Data.Providers.Exact.Models;

    [Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public class Row
    {
        #region Public Properties

        [JsonProperty(PropertyName = "__metadata")]
        public Metadata Metadata { get; set; }

        [JsonProperty(PropertyName = "Account")]
        public Guid Account { get; set; }

        [JsonProperty(PropertyName = "ID")]
        public Guid Id { get; set; }

        [JsonProperty(PropertyName = "TypeHID")]
        public int TypeHID { get; set; }

        [JsonProperty(PropertyName = "TypeDescription")]
        public string TypeDescription { get; set; }

        [JsonProperty(PropertyName = "RequestComments")]
        public string RequestComments { get; set; }

        [JsonProperty(PropertyName = "Description")]
        public string Description { get; set; }

        [JsonProperty(PropertyName = "Created")]
        public DateTime Created { get; set; }

        [JsonProperty(PropertyName = "Modified")]
        public DateTime Modified { get; set; }

        [JsonProperty(PropertyName = "Status")]
        public int Status { get; set; }

        /// <summary>
        /// Not serialized. Builds a display string, so TypeHID 3 with Description "Audit" gives "3
        /// - &lt;account guid&gt; (Audit)". A null Description leaves empty parentheses.
        /// </summary>
        [JsonIgnore]
        public string Label => $"{TypeHID} - {Account} ({Description})";
        #endregion Public Properties
    }
}
