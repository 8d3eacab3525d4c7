using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using Newtonsoft.Json;

using Draritix.Data;

using DRABEDEX;

namespace Draritix.Data.Providers.StackExchange.Errors
{
    /// <summary>
    /// This Data Transfer Object provides access through QVX to the errors or exceptions during internet requests to/from Stack Exchange.
    /// </summary>
    [QVX(QVXTable.Cacheable)]
    [HVX(HVXType.EntityTypeBoDTOEntity)]
    public class Error
    {
        /// <summary>
        /// Gets or sets the backoff.
        /// </summary>
        [JsonProperty("backoff")]
        public int? backoff { get; set; }

        /// <summary>
        /// Gets or sets the quota maximum.
        /// </summary>
        [JsonProperty("quota_max")]
        public int? quota_max { get; set; }

        /// <summary>
        /// Gets or sets the quota remaining.
        /// </summary>
        [JsonProperty("quota_remaining")]
        public int? quota_remaining { get; set; }

        /// <summary>
        /// Gets or sets the error identifier.
        /// </summary>
        [JsonProperty("error_id")]
        public int error_id { get; set; }

        /// <summary>
        /// Gets or sets the error message.
        /// </summary>
        [JsonProperty("error_message")]
        public string error_message { get; set; }

        /// <summary>
        /// Gets or sets the name of the error.
        /// </summary>
        [JsonProperty("error_name")]
        public string error_name { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance has more.
        /// </summary>
        [JsonProperty("has_more")]
        public bool? has_more { get; set; }
    }
}
