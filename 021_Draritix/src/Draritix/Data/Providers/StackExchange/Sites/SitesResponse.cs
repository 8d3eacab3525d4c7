using System.Collections.Generic;
using System.Text.Json.Serialization;
using Newtonsoft.Json;

#pragma warning disable IDE1006
#pragma warning disable SA1300
#pragma warning disable CA2227

namespace Draritix.Data.Providers.StackExchange.Sites
{
  /// <summary>
  /// Colour and link settings for a site, kept as raw strings with no parsing or validation.
  /// </summary>
  public class Styling
  {
    [JsonProperty("tag_background_color")]
    [JsonPropertyName("tag_background_color")]
    public string tag_background_color
    {
      get;
      set;
    }

    [JsonProperty("tag_foreground_color")]
    [JsonPropertyName("tag_foreground_color")]
    public string tag_foreground_color
    {
      get;
      set;
    }

    [JsonProperty("link_color")]
    [JsonPropertyName("link_color")]
    public string link_color
    {
      get;
      set;
    }
  }

  /// <summary>
  /// A link from one site to another; api_site_parameter and site_url use the same keys as on Site.
  /// </summary>
  public class RelatedSite
  {
    [JsonProperty("relation")]
    [JsonPropertyName("relation")]
    public string relation
    {
      get;
      set;
    }

    [JsonProperty("api_site_parameter")]
    [JsonPropertyName("api_site_parameter")]
    public string api_site_parameter
    {
      get;
      set;
    }

    [JsonProperty("site_url")]
    [JsonPropertyName("site_url")]
    public string site_url
    {
      get;
      set;
    }

    [JsonProperty("name")]
    [JsonPropertyName("name")]
    public string name
    {
      get;
      set;
    }
  }

  /// <summary>
  /// One site's record; its lists and nested objects stay null when their keys are absent from the
  /// JSON.
  /// </summary>
  public class Site
  {
    [JsonProperty("aliases")]
    [JsonPropertyName("aliases")]
    public List<string> aliases
    {
      get;
      set;
    }

    [JsonProperty("styling")]
    [JsonPropertyName("styling")]
    public Styling styling
    {
      get;
      set;
    }

    [JsonProperty("related_sites")]
    [JsonPropertyName("related_sites")]
    public List<RelatedSite> related_sites
    {
      get;
      set;
    }

    [JsonProperty("markdown_extensions")]
    [JsonPropertyName("markdown_extensions")]
    public List<string> markdown_extensions
    {
      get;
      set;
    }

    /// <summary>
    /// Nullable, so an absent or null launch_date stays null rather than becoming 0.
    /// </summary>
    [JsonProperty("launch_date")]
    [JsonPropertyName("launch_date")]
    public int? launch_date
    {
      get;
      set;
    }

    /// <summary>
    /// Unlike the other two dates this one is a plain int: when absent it reads as 0, and a JSON
    /// null fails deserialization in both libraries.
    /// </summary>
    [JsonProperty("closed_beta_date")]
    [JsonPropertyName("closed_beta_date")]
    public int closed_beta_date
    {
      get;
      set;
    }

    [JsonProperty("site_state")]
    [JsonPropertyName("site_state")]
    public string site_state
    {
      get;
      set;
    }

    [JsonProperty("high_resolution_icon_url")]
    [JsonPropertyName("high_resolution_icon_url")]
    public string high_resolution_icon_url
    {
      get;
      set;
    }

    [JsonProperty("favicon_url")]
    [JsonPropertyName("favicon_url")]
    public string favicon_url
    {
      get;
      set;
    }

    [JsonProperty("icon_url")]
    [JsonPropertyName("icon_url")]
    public string icon_url
    {
      get;
      set;
    }

    [JsonProperty("audience")]
    [JsonPropertyName("audience")]
    public string audience
    {
      get;
      set;
    }

    [JsonProperty("site_url")]
    [JsonPropertyName("site_url")]
    public string site_url
    {
      get;
      set;
    }

    [JsonProperty("api_site_parameter")]
    [JsonPropertyName("api_site_parameter")]
    public string api_site_parameter
    {
      get;
      set;
    }

    [JsonProperty("logo_url")]
    [JsonPropertyName("logo_url")]
    public string logo_url
    {
      get;
      set;
    }

    [JsonProperty("name")]
    [JsonPropertyName("name")]
    public string name
    {
      get;
      set;
    }

    [JsonProperty("site_type")]
    [JsonPropertyName("site_type")]
    public string site_type
    {
      get;
      set;
    }

    [JsonProperty("twitter_account")]
    [JsonPropertyName("twitter_account")]
    public string twitter_account
    {
      get;
      set;
    }

    [JsonProperty("open_beta_date")]
    [JsonPropertyName("open_beta_date")]
    public int? open_beta_date
    {
      get;
      set;
    }
  }

  // https://api.stackexchange.com/docs/sites
  // ReSharper disable once InconsistentNaming
  public class Sites
  {
    /// <summary>
    /// One page of results; has_more and the quota counts sit beside the list rather than on each
    /// Site.
    /// </summary>
    [JsonProperty("items")]
    [JsonPropertyName("items")]
    public List<Site> items
    {
      get;
      set;
    }

    /// <summary>
    /// Non-nullable here, whereas Error declares has_more and the quota fields as nullable, so on
    /// this envelope absent keys give false and 0.
    /// </summary>
    [JsonProperty("has_more")]
    [JsonPropertyName("has_more")]
    public bool has_more
    {
      get;
      set;
    }

    [JsonProperty("quota_max")]
    [JsonPropertyName("quota_max")]
    public int quota_max
    {
      get;
      set;
    }

    [JsonProperty("quota_remaining")]
    [JsonPropertyName("quota_remaining")]
    public int quota_remaining
    {
      get;
      set;
    }
  }
}
