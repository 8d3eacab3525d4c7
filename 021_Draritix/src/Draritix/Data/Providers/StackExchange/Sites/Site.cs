using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using Newtonsoft.Json;

using Draritix.Data;

using DRABEDEX;

namespace Draritix.Data.Providers.StackExchange.Sites
{
    /// <summary>
    /// A Site.
    /// </summary>
    [QVX(QVXTable.Cacheable)]
    [HVX(HVXType.EntityTypeBoDTOEntity)]
    public class Site
    {
        /// <summary>
        /// Gets or sets the aliases.
        /// </summary>
        [JsonProperty("aliases")]
        public List<string> aliases { get; set; }

        /// <summary>
        /// Gets or sets the styling.
        /// </summary>
        [JsonProperty("styling")]
        public Styling styling { get; set; }

        /// <summary>
        /// Gets or sets the related sites.
        /// </summary>
        [JsonProperty("related_sites")]
        public List<RelatedSite> related_sites { get; set; }

        /// <summary>
        /// Gets or sets the markdown extensions.
        /// </summary>
        [JsonProperty("markdown_extensions")]
        public List<string> markdown_extensions { get; set; }

        /// <summary>
        /// Gets or sets the launch date.
        /// </summary>
        [JsonProperty("launch_date")]
        public int? launch_date { get; set; }

        /// <summary>
        /// Gets or sets the closed beta date.
        /// </summary>
        [JsonProperty("closed_beta_date")]
        public int closed_beta_date { get; set; }

        /// <summary>
        /// Gets or sets the site state.
        /// </summary>
        [JsonProperty("site_state")]
        public string site_state { get; set; }

        /// <summary>
        /// Gets or sets the high resolution icon URL.
        /// </summary>
        [JsonProperty("high_resolution_icon_url")]
        public string high_resolution_icon_url { get; set; }

        /// <summary>
        /// Gets or sets the favicon URL.
        /// </summary>
        [JsonProperty("favicon_url")]
        public string favicon_url { get; set; }

        /// <summary>
        /// Gets or sets the icon URL.
        /// </summary>
        [JsonProperty("icon_url")]
        public string icon_url { get; set; }

        /// <summary>
        /// Gets or sets the audience.
        /// </summary>
        [JsonProperty("audience")]
        public string audience { get; set; }

        /// <summary>
        /// Gets or sets the site URL.
        /// </summary>
        [JsonProperty("site_url")]
        public string site_url { get; set; }

        /// <summary>
        /// Gets or sets the API site parameter.
        /// </summary>
        [JsonProperty("api_site_parameter")]
        public string api_site_parameter { get; set; }

        /// <summary>
        /// Gets or sets the logo URL.
        /// </summary>
        [JsonProperty("logo_url")]
        public string logo_url { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [JsonProperty("name")]
        public string name { get; set; }

        /// <summary>
        /// Gets or sets the type of the site.
        /// </summary>
        [JsonProperty("site_type")]
        public string site_type { get; set; }

        /// <summary>
        /// Gets or sets the twitter account.
        /// </summary>
        [JsonProperty("twitter_account")]
        public string twitter_account { get; set; }

        /// <summary>
        /// Gets or sets the open beta date.
        /// </summary>
        [JsonProperty("open_beta_date")]
        public int? open_beta_date { get; set; }
    }
}
