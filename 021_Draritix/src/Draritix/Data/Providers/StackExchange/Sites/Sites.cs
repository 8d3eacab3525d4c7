using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

using Newtonsoft.Json;

using Draritix.Data;

using DRABEDEX;

namespace Draritix.Data.Providers.StackExchange.Sites
{
    /// <summary>
    /// Container for the sites within Stack Exchange.
    /// </summary>
    [QVX(QVXTable.Cacheable)]
    [HVX(HVXType.EntityTypeBoDTOEntity)]
    public class Sites
    {
        /// <summary>
        /// Gets or sets the items.
        /// </summary>
        [JsonProperty("items")]
        public List<Site> items { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance has more.
        /// </summary>
        [JsonProperty("has_more")]
        public bool has_more { get; set; }

        /// <summary>
        /// Gets or sets the quota maximum.
        /// </summary>
        [JsonProperty("quota_max")]
        public int quota_max { get; set; }

        /// <summary>
        /// Gets or sets the quota remaining.
        /// </summary>
        [JsonProperty("quota_remaining")]
        public int quota_remaining { get; set; }
    }
}
