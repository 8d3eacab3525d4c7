/*
 * Carries the paging, field-selection and context options of a request. Newtonsoft.Json omits each
 * null member because of NullValueHandling.Ignore. The System.Text.Json attributes only set names,
 * so that serializer writes nulls under its defaults.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.Odoo.JsonRpc.Request;

public class SortAndLimit {
  [JsonProperty("limit", NullValueHandling = NullValueHandling.Ignore)]
  [JsonPropertyName("limit")]
  public Int32? Limit { get; set;  }

  [JsonProperty("offset", NullValueHandling = NullValueHandling.Ignore)]
  [JsonPropertyName("offset")]
  public Int32? Offset { get; set;  }

  [JsonProperty("fields", NullValueHandling = NullValueHandling.Ignore)]
  [JsonPropertyName("fields")]
  public String[] Fields { get; set;  }

  [JsonProperty("context", NullValueHandling = NullValueHandling.Ignore)]
  [JsonPropertyName("context")]
  public Dictionary<String, Object> Context { get; set; }
}
