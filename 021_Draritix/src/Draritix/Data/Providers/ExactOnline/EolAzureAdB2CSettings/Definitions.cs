/*
 * Plain Newtonsoft.Json data classes that hold a settings object read from JSON, with Root as the
 * top-level type and Config, Hosts, Locale, TenantBranding and XhrSettings as its nested objects.
 * Each property is bound to its JSON key by its JsonProperty attribute, so renaming a C# property
 * leaves the key it reads unchanged. A key missing from the input leaves the default value: null
 * for strings, lists and nested objects, 0 for ints, false for bools.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Draritix.Data.Providers.ExactOnline.EolAzureAdB2CSettings
{
  /// <summary>
  /// Every flag here is typed as string, not bool, so callers must compare the text rather than
  /// test a boolean.
  /// </summary>
  public class Config
  {
    [JsonProperty("showSignupLink")]
    public string ShowSignupLink { get; set; }

    [JsonProperty("showHeading")]
    public string ShowHeading { get; set; }

    [JsonProperty("sendHintOnSignup")]
    public string SendHintOnSignup { get; set; }

    [JsonProperty("includePasswordRequirements")]
    public string IncludePasswordRequirements { get; set; }

    [JsonProperty("enableRememberMe")]
    public string EnableRememberMe { get; set; }

    [JsonProperty("forgotPasswordLinkOverride")]
    public string ForgotPasswordLinkOverride { get; set; }

    [JsonProperty("operatingMode")]
    public string OperatingMode { get; set; }

    [JsonProperty("announceVerCompleteMsg")]
    public string AnnounceVerCompleteMsg { get; set; }
  }

  public class Hosts
  {
    [JsonProperty("tenant")]
    public string Tenant { get; set; }

    [JsonProperty("policy")]
    public string Policy { get; set; }

    [JsonProperty("static")]
    public string Static { get; set; }
  }

  public class Locale
  {
    [JsonProperty("lang")]
    public string Lang { get; set; }
  }

  /// <summary>
  /// Top-level type: deserializing the whole settings JSON into Root also fills the five nested
  /// objects, but any of them stays null if its key is absent.
  /// </summary>
  public class Root
  {
    [JsonProperty("remoteResource")]
    public string RemoteResource { get; set; }

    /// <summary>
    /// RetryLimit is 0 when the key is missing, which a caller cannot tell apart from an explicit
    /// 0.
    /// </summary>
    [JsonProperty("retryLimit")]
    public int RetryLimit { get; set; }

    [JsonProperty("trimSpacesInPassword")]
    public bool TrimSpacesInPassword { get; set; }

    [JsonProperty("api")]
    public string Api { get; set; }

    [JsonProperty("csrf")]
    public string Csrf { get; set; }

    [JsonProperty("transId")]
    public string TransId { get; set; }

    [JsonProperty("pageViewId")]
    public string PageViewId { get; set; }

    [JsonProperty("suppressElementCss")]
    public bool SuppressElementCss { get; set; }

    [JsonProperty("isPageViewIdSentWithHeader")]
    public bool IsPageViewIdSentWithHeader { get; set; }

    [JsonProperty("allowAutoFocusOnPasswordField")]
    public bool AllowAutoFocusOnPasswordField { get; set; }

    /// <summary>
    /// PageMode stays a plain int, so any meaning of its values lives with the caller.
    /// </summary>
    [JsonProperty("pageMode")]
    public int PageMode { get; set; }

    [JsonProperty("config")]
    public Config Config { get; set; }

    [JsonProperty("hosts")]
    public Hosts Hosts { get; set; }

    [JsonProperty("locale")]
    public Locale Locale { get; set; }

    [JsonProperty("tenantBranding")]
    public TenantBranding TenantBranding { get; set; }

    [JsonProperty("xhrSettings")]
    public XhrSettings XhrSettings { get; set; }
  }

  public class TenantBranding
  {
    /// <summary>
    /// This key is "Locale" with a capital L, unlike the camelCase keys elsewhere; the casing in
    /// the attribute is what Newtonsoft matches first.
    /// </summary>
    [JsonProperty("Locale")]
    public string Locale { get; set; }

    [JsonProperty("bannerLogoUrl")]
    public string BannerLogoUrl { get; set; }

    [JsonProperty("backgroundColor")]
    public string BackgroundColor { get; set; }
  }

  /// <summary>
  /// XhrSettings groups the retry values as separate fields; none of the shown classes computes a
  /// retry schedule from them.
  /// </summary>
  public class XhrSettings
  {
    [JsonProperty("retryEnabled")]
    public bool RetryEnabled { get; set; }

    [JsonProperty("retryMaxAttempts")]
    public int RetryMaxAttempts { get; set; }

    [JsonProperty("retryDelay")]
    public int RetryDelay { get; set; }

    [JsonProperty("retryExponent")]
    public int RetryExponent { get; set; }

    /// <summary>
    /// RetryOn is null, not an empty list, when the key is absent, so check it before iterating.
    /// </summary>
    [JsonProperty("retryOn")]
    public List<string> RetryOn { get; set; }
  }
}
