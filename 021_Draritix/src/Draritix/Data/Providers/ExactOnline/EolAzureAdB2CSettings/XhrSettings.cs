/*
 * Plain data holder mapping five JSON keys onto properties, each backed by a private field with no
 * validation. Newtonsoft.Json and System.Text.Json attributes name the same camelCase keys, so
 * either serializer reads and writes the same shape.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.ExactOnline.EolAzureAdB2CSettings;

public class XhrSettings
{
    #region Private fields

    private bool retryEnabled;

    /// <summary>
    /// Like the other int fields, stays zero when its key is absent from the payload.
    /// </summary>
    private int retryMaxAttempts;

    private int retryDelay;

    private int retryExponent;

    /// <summary>
    /// Stays null, not an empty list, when "retryOn" is absent or nothing assigns it.
    /// </summary>
    private List<string> retryOn;
    #endregion Private fields

    #region Properties

    [JsonProperty("retryEnabled")]
    [System.Text.Json.Serialization.JsonPropertyName("retryEnabled")]
    public bool RetryEnabled
    {
      get
      {
        return retryEnabled;
      }

      set
      {
        retryEnabled = value;
      }
    }
    [JsonProperty("retryMaxAttempts")]
    [System.Text.Json.Serialization.JsonPropertyName("retryMaxAttempts")]
    public int RetryMaxAttempts
    {
      get
      {
        return retryMaxAttempts;
      }

      set
      {
        retryMaxAttempts = value;
      }
    }
    [JsonProperty("retryDelay")]
    [System.Text.Json.Serialization.JsonPropertyName("retryDelay")]
    public int RetryDelay
    {
      get
      {
        return retryDelay;
      }

      set
      {
        retryDelay = value;
      }
    }
    [JsonProperty("retryExponent")]
    [System.Text.Json.Serialization.JsonPropertyName("retryExponent")]
    public int RetryExponent
    {
      get
      {
        return retryExponent;
      }

      set
      {
        retryExponent = value;
      }
    }
    [JsonProperty("retryOn")]
    [System.Text.Json.Serialization.JsonPropertyName("retryOn")]
    public List<string> RetryOn
    {
      get
      {
        return retryOn;
      }

      // Stores the caller's list reference, so later changes to that list show through this
      // property.
      set
      {
        retryOn = value;
      }
    }
    #endregion Properties
}
