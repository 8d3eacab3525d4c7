using Newtonsoft.Json;

using System.Collections.Generic;

using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.Odoo.JsonRpc.Response.SearchRead {
  /// <summary>
  /// Representation of the Odoo IR model.
  /// </summary>
  public class IrModel
  {
  [JsonProperty("id")]
  [JsonPropertyName("id")]
  public int? Id
  {
    get
    {
      return id;
    }
    set
    {
      id = value;
    }
  }

  [JsonProperty("name")]
  [JsonPropertyName("name")]
  public string Name
  {
    get
    {
      return name;
    }
    set
    {
      name = value;
    }
  }

  [JsonProperty("model")]
  [JsonPropertyName("model")]
  public string Model
  {
    get
    {
      return model;
    }
    set
    {
      model = value;
    }
  }

  [JsonProperty("order")]
  [JsonPropertyName("order")]
  public string Order
  {
    get
    {
      return order;
    }
    set
    {
      order = value;
    }
  }

  [JsonProperty("info")]
  [JsonPropertyName("info")]
  public string Info
  {
    get
    {
      return info;
    }
    set
    {
      info = value;
    }
  }

  [JsonProperty("field_id")]
  [JsonPropertyName("field_id")]
  public System.Collections.Generic.List<int?> FieldId
  {
    get
    {
      return fieldId;
    }
    set
    {
      fieldId = value;
    }
  }

  [JsonProperty("inherited_model_ids")]
  [JsonPropertyName("inherited_model_ids")]
  public System.Collections.Generic.List<int?> InheritedModelIds
  {
    get
    {
      return inheritedModelIds;
    }
    set
    {
      inheritedModelIds = value;
    }
  }

  [JsonProperty("state")]
  [JsonPropertyName("state")]
  public string State
  {
    get
    {
      return state;
    }
    set
    {
      state = value;
    }
  }

  [JsonProperty("access_ids")]
  [JsonPropertyName("access_ids")]
  public System.Collections.Generic.List<int?> AccessIds
  {
    get
    {
      return accessIds;
    }
    set
    {
      accessIds = value;
    }
  }

  [JsonProperty("rule_ids")]
  [JsonPropertyName("rule_ids")]
  public System.Collections.Generic.List<int?> RuleIds
  {
    get
    {
      return ruleIds;
    }
    set
    {
      ruleIds = value;
    }
  }

  [JsonProperty("transient")]
  [JsonPropertyName("transient")]
  public bool? Transient
  {
    get
    {
      return transient;
    }
    set
    {
      transient = value;
    }
  }

  [JsonProperty("modules")]
  [JsonPropertyName("modules")]
  public string Modules
  {
    get
    {
      return modules;
    }
    set
    {
      modules = value;
    }
  }

  [JsonProperty("view_ids")]
  [JsonPropertyName("view_ids")]
  public System.Collections.Generic.List<int?> ViewIds
  {
    get
    {
      return viewIds;
    }
    set
    {
      viewIds = value;
    }
  }

  [JsonProperty("count")]
  [JsonPropertyName("count")]
  public int? Count
  {
    get
    {
      return count;
    }
    set
    {
      count = value;
    }
  }

  [JsonProperty("display_name")]
  [JsonPropertyName("display_name")]
  public string DisplayName
  {
    get
    {
      return displayName;
    }
    set
    {
      displayName = value;
    }
  }

  [JsonProperty("create_uid")]
  [JsonPropertyName("create_uid")]
  public object CreateUid
  {
    get
    {
      return createUid;
    }
    set
    {
      createUid = value;
    }
  }

  [JsonProperty("create_date")]
  [JsonPropertyName("create_date")]
  public object CreateDate
  {
    get
    {
      return createDate;
    }
    set
    {
      createDate = value;
    }
  }

  [JsonProperty("write_uid")]
  [JsonPropertyName("write_uid")]
  public object WriteUid
  {
    get
    {
      return writeUid;
    }
    set
    {
      writeUid = value;
    }
  }

  [JsonProperty("write_date")]
  [JsonPropertyName("write_date")]
  public object WriteDate
  {
    get
    {
      return writeDate;
    }
    set
    {
      writeDate = value;
    }
  }

  [JsonProperty("is_mail_thread")]
  [JsonPropertyName("is_mail_thread")]
  public bool? IsMailThread
  {
    get
    {
      return isMailThread;
    }
    set
    {
      isMailThread = value;
    }
  }

  [JsonProperty("is_mail_activity")]
  [JsonPropertyName("is_mail_activity")]
  public bool? IsMailActivity
  {
    get
    {
      return isMailActivity;
    }
    set
    {
      isMailActivity = value;
    }
  }

  [JsonProperty("is_mail_blacklist")]
  [JsonPropertyName("is_mail_blacklist")]
  public bool? IsMailBlacklist
  {
    get
    {
      return isMailBlacklist;
    }
    set
    {
      isMailBlacklist = value;
    }
  }

  [JsonProperty("is_mail_thread_sms")]
  [JsonPropertyName("is_mail_thread_sms")]
  public bool? IsMailThreadSms
  {
    get
    {
      return isMailThreadSms;
    }
    set
    {
      isMailThreadSms = value;
    }
  }

  [JsonProperty("abstract")]
  [JsonPropertyName("abstract")]
  public bool? Abstract
  {
    get
    {
      return isAbstract;
    }
    set
    {
      isAbstract = value;
    }
  }

  [JsonProperty("is_mailing_enabled")]
  [JsonPropertyName("is_mailing_enabled")]
  public bool? IsMailingEnabled
  {
    get
    {
      return isMailingEnabled;
    }
    set
    {
      isMailingEnabled = value;
    }
  }

  [JsonProperty("website_form_access")]
  [JsonPropertyName("website_form_access")]
  public object WebsiteFormAccess
  {
    get
    {
      return websiteFormAccess;
    }
    set
    {
      websiteFormAccess = value;
    }
  }

  [JsonProperty("website_form_default_field_id")]
  [JsonPropertyName("website_form_default_field_id")]
  public object WebsiteFormDefaultFieldId
  {
    get
    {
      return websiteFormDefaultFieldId;
    }
    set
    {
      websiteFormDefaultFieldId = value;
    }
  }

  [JsonProperty("website_form_label")]
  [JsonPropertyName("website_form_label")]
  public object WebsiteFormLabel
  {
    get
    {
      return websiteFormLabel;
    }
    set
    {
      websiteFormLabel = value;
    }
  }

  [JsonProperty("website_form_key")]
  [JsonPropertyName("website_form_key")]
  public object WebsiteFormKey
  {
    get
    {
      return websiteFormKey;
    }
    set
    {
      websiteFormKey = value;
    }
  }

  private int? id;

  private string name;

  private string model;

  private string order;

  private string info;

  private System.Collections.Generic.List<int?> fieldId;

  private System.Collections.Generic.List<int?> inheritedModelIds;

  private string state;

  private System.Collections.Generic.List<int?> accessIds;

  private System.Collections.Generic.List<int?> ruleIds;

  private bool? transient;

  private string modules;

  private System.Collections.Generic.List<int?> viewIds;

  private int? count;

  private string displayName;

  private object createUid;

  private object createDate;

  private object writeUid;

  private object writeDate;

  private bool? isMailThread;

  private bool? isMailActivity;

  private bool? isMailBlacklist;

  private bool? isMailThreadSms;

  private bool? isAbstract;

  private bool? isMailingEnabled;

  private object websiteFormAccess;

  private object websiteFormDefaultFieldId;

  private object websiteFormLabel;

  private object websiteFormKey;
  }
}
