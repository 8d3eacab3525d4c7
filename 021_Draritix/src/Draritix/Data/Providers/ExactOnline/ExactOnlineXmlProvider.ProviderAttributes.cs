using System.Data.Common;

using Draritix.Basics;
using Draritix.Data.Providers.ExactOnline;

using Newtonsoft.Json;
using System.Security.Cryptography;

namespace Draritix.Data.Providers.ExactOnline;

/// <summary>
/// Exact Online XML provider class.
/// </summary>
public partial class ExactOnlineXmlProvider
  : XmlProviderFromHttpBase
{
  /// <summary>
  /// In descendants, gets the provider attributes at a certain owner and/or execution level.
  /// </summary>
  /// <param name="owner">        Optional owner with global state.</param>
  /// <param name="executionOptions">Current execution options.</param>
  /// <param name="sqlExecutionStep">SQL execution step the attribute applies to, defaults to the top step.</param>
  public override ProviderAttributes GetProviderAttributes(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
  {
    // Reading HttpWorkerConfig and discarding the result runs its getter before anything else in
    // this method. Any work that getter does therefore happens before the base attributes are
    // built.
    _ = HttpWorkerConfig;

    // The base collection is fetched first, and this method only appends to it. The same object is
    // returned at the end, so base-class attributes and the provider-specific ones reach the
    // caller together.
    var providerAttributes = base.GetProviderAttributes(owner, executionOptions, sqlExecutionStep);

    // Each setting is described by a constant pair: the attribute name that addresses it and a
    // {res:...} placeholder naming the resource text shown for it. Keeping the name in a constant
    // lets one string feed both the attribute and, for the endpoint URL, its array of extra names.
    const string exactOnlineEndPointUrlName = "exact-online-url";
    const string exactOnlineEndPointUrlKeyResourceName = "{res:fenladex_provider_attribute_exact_online_url}";

    // The api-url name is not registered as an attribute of its own. It only appears inside the
    // one-element string array given to the exact-online-url attribute further down.
    const string exactOnlineEndPointUrlDescName = "api-url";
    const string exactOnlineEndPointUrlDescUrlResourceName = "{res:fenladex_pae_api_url}";

    // Client id and client secret declare only a description placeholder. Their attributes pass
    // null in the key-resource slot, unlike the endpoint URL, access token, TOTP secret and token
    // URL.
    const string exactClientIdName = "api-client-id";
    const string exactClientIdDescResourceName = "{res:fenladex_pae_exactonlinexml_api_client_id_desc}";

    const string exactClientSecretName = "api-client-secret";
    const string exactClientSecretDescResourceName = "{res:fenladex_pae_api_client_secret_desc}";

    // The names from here down to incremental-skip-save-max-changed-rows belong to attributes
    // whose getter lambda returns a fixed value and whose setter lambda drops its argument. The
    // provider therefore keeps no field of its own for any of them.
    const string ignoreDocumentDownloadErrorsName = "ignore-document-download-errors";
    const string ignoreDocumentDownloadErrorsNameResourceName = "{res:fenladex_pae_ignore_document_download_errors_desc}";

    const string maxWebhookManagementErrorsName = "max-webhook-management-errors";
    const string maxWebhookManagementErrorsNameResourceName = "{res:fenladex_pae_max_webhook_management_errors_desc}";

    // Both timeout names are used with int? attributes, so their first lambda can return null
    // rather than a number.
    const string attachmentGetTimeoutMs = "attachment-get-timeout-ms";
    const string attachmentGetTimeoutMsResourceName = "{res:fenladex_pae_attachment_get_timeout_ms_desc}";

    const string imageGetTimeoutMs = "image-get-timeout-ms";
    const string imageGetTimeoutMsResourceName = "{res:fenladex_pae_image_get_timeout_ms_desc}";

    const string incrementalForceSaveAlways = "incremental-force-save-always";
    const string incrementalForceSaveAlwaysResourceName = "{res:fenladex_pae_incremental_force_save_always}";

    // The two skip-save thresholds are plain int attributes, one paired with a first lambda of 1
    // and the other with 500.
    const string incrementalSkipSaveMaxAgeHours = "incremental-skip-save-max-age-hours";
    const string incrementalSkipSaveMaxAgeHoursResourceName = "{res:fenladex_pae_incremental_skip_save_max_age_hours_desc}";

    const string incrementalSkipSaveMaxChangedRows = "incremental-skip-save-max-changed-rows";
    const string incrementalSkipSaveMaxChangedRowsResourceName = "{res:fenladex_pae_incremental_skip_save_max_changed_rows}";

    #region Access Token

    // The access-token group declares its constants here but registers its attributes only at the
    // end of the method, in the second Access Token region.
    const string accessTokenName = "api-access-token";
    const string accessTokenKeyResourceName = "{res:fenladex_oauth_access_token}";
    const string accessTokenDescrResourceName = "{res:fenladex_pae_api_access_token_desc}";

    const string refreshTokenName = "api-refresh-token";
    const string refreshTokenDescrResourceName = "{res:fenladex_pae_api_refresh_token_desc}";

    const string redirectUrlName = "api-redirect-url";
    const string redirectUrlDescrResourceName = "{res:fenladex_pae_exactonlinexml_api_redirect_url_desc}";

    const string totpSecretName = "totp-secret";
    const string totpSecretKeyResourceName = "{res:fenladex_two_step_secret}";
    const string totpSecretDescrResourceName = "{res:fenladex_pae_exactonlinexml_totp_secret_desc}";

    // Two placeholders go with the token URL: the first fills the key-resource slot of its
    // attribute, the second the description slot.
    const string oAuthTokenUri = "api-token-url";
    const string oAuthTokenUriDescResourceName = "{res:fenladex_oauth_token_uri}";
    const string oAuthTokenUriDescrResourceName = "{res:fenladex_pae_exactonlinexml_api_token_url_desc}";

    #endregion Access Token

    #region Partition calls and XML processing

    // The partition-call limit is an int attribute bound to GetLimitPartitionCallsLeft and
    // SetLimitPartitionCallsLeft, so reads and writes reach the provider's own state. The lambda
    // before them returns 500 whatever owner, options or step it receives. Its name and
    // description placeholder are written inline rather than taken from constants.
    providerAttributes.Add
    (
      owner
    , executionOptions
    , new ProviderAttribute<int>
      (
        owner
      , executionOptions
      , sqlExecutionStep
      , typeof(ExactOnlineXmlProvider)
      , "limit-partition-calls-left"
      , null
      , "{res:fenladex_pae_limit_partition_calls_left}"
      , null
      , (_, _, _) => 500
      , GetLimitPartitionCallsLeft
      , SetLimitPartitionCallsLeft
      , true
      , true
      , true
      , false
      , ProviderAttributeValueDisplaySecurityLevel.Show
      , null
      , null
      , null
      , true
      , false
      , false
      , false
      , false
      , ProviderAttributeValueKind.Text
      , null
      , false
      )
    );

    // The four ignore-xml flags share one shape: a bool attribute with a constant first lambda and
    // provider methods as getter and setter. For warnings the constant is false.
    providerAttributes.Add
    (
      owner
    , executionOptions
    , new ProviderAttribute<bool>
      (
        owner
      , executionOptions
      , sqlExecutionStep
      , typeof(ExactOnlineXmlProvider)
      , "ignore-xml-warnings"
      , null
      , "{res:fenladex_pae_ignore_xml_warnings_desc}"
      , null
      , (_, _, _) => false
      , GetIgnoreXmlWarnings
      , SetIgnoreXmlWarnings
      , true
      , true
      , true
      , false
      , ProviderAttributeValueDisplaySecurityLevel.Show
      , null
      , null
      , null
      , true
      , false
      , false
      , false
      , false
      , ProviderAttributeValueKind.Text
      , null
      , false
      )
    );

    // Ignore-xml-errors mirrors the warnings entry with its own Get/Set pair, and its constant is
    // also false.
    providerAttributes.Add
    (
      owner
    , executionOptions
    , new ProviderAttribute<bool>
      (
        owner
      , executionOptions
      , sqlExecutionStep
      , typeof(ExactOnlineXmlProvider)
      , "ignore-xml-errors"
      , null
      , "{res:fenladex_pae_ignore_xml_errors_desc}"
      , null
      , (_, _, _) => false
      , GetIgnoreXmlErrors
      , SetIgnoreXmlErrors
      , true
      , true
      , true
      , false
      , ProviderAttributeValueDisplaySecurityLevel.Show
      , null
      , null
      , null
      , true
      , false
      , false
      , false
      , false
      , ProviderAttributeValueKind.Text
      , null
      , false
      )
    );

    // The no-access case is the only one of the four ignore-xml flags whose constant lambda
    // returns true.
    providerAttributes.Add
    (
      owner
    , executionOptions
    , new ProviderAttribute<bool>
      (
        owner
      , executionOptions
      , sqlExecutionStep
      , typeof(ExactOnlineXmlProvider)
      , "ignore-xml-no-access-errors"
      , null
      , "{res:fenladex_pae_ignore_xml_no_access_errors_desc}"
      , null
      , (_, _, _) => true
      , GetIgnoreXmlNoAccessErrors
      , SetIgnoreXmlNoAccessErrors
      , true
      , true
      , true
      , false
      , ProviderAttributeValueDisplaySecurityLevel.Show
      , null
      , null
      , null
      , true
      , false
      , false
      , false
      , false
      , ProviderAttributeValueKind.Text
      , null
      , false
      )
    );

    // Fatal XML errors use false as the constant, matching warnings and errors but not the
    // no-access flag, and are bound to their own Get/Set pair.
    providerAttributes.Add
    (
      owner
    , executionOptions
    , new ProviderAttribute<bool>
      (
        owner
      , executionOptions
      , sqlExecutionStep
      , typeof(ExactOnlineXmlProvider)
      , "ignore-xml-fatal-errors"
      , null
      , "{res:fenladex_pae_ignore_xml_fatal_errors_desc}"
      , null
      , (_, _, _) => false
      , GetIgnoreXmlFatalErrors
      , SetIgnoreXmlFatalErrors
      , true
      , true
      , true
      , false
      , ProviderAttributeValueDisplaySecurityLevel.Show
      , null
      , null
      , null
      , true
      , false
      , false
      , false
      , false
      , ProviderAttributeValueKind.Text
      , null
      , false
      )
    );

    // Optimized XML processing follows the same pattern, with a constant of false and provider
    // methods for reading and writing.
    providerAttributes.Add
    (
      owner
    , executionOptions
    , new ProviderAttribute<bool>
      (
        owner
      , executionOptions
      , sqlExecutionStep
      , typeof(ExactOnlineXmlProvider)
      , "use-optimized-xml-processing"
      , null
      , "{res:fenladex_pae_use_optimized_xml_processing_desc}"
      , null
      , (_, _, _) => false
      , GetUseOptimizedXmlProcessing
      , SetUseOptimizedXmlProcessing
      , true
      , true
      , true
      , false
      , ProviderAttributeValueDisplaySecurityLevel.Show
      , null
      , null
      , null
      , true
      , false
      , false
      , false
      , false
      , ProviderAttributeValueKind.Text
      , null
      , false
      )
    );

    // Predefined fields use a constant of true. Within this region that makes it the second bool
    // entry returning true, after ignore-xml-no-access-errors.
    providerAttributes.Add
    (
      owner
    , executionOptions
    , new ProviderAttribute<bool>
      (
        owner
      , executionOptions
      , sqlExecutionStep
      , typeof(ExactOnlineXmlProvider)
      , "use-predefined-fields"
      , null
      , "{res:fenladex_pae_use_predefined_fields_desc}"
      , null
      , (_, _, _) => true
      , GetUsePredefinedFields
      , SetUsePredefinedFields
      , true
      , true
      , true
      , false
      , ProviderAttributeValueDisplaySecurityLevel.Show
      , null
      , null
      , null
      , true
      , false
      , false
      , false
      , false
      , ProviderAttributeValueKind.Text
      , null
      , false
      )
    );

    #endregion Partition calls and XML processing

    // The endpoint URL is the only attribute built with ProviderAttributeValueKind.Url and the
    // only one passing true as the final argument. Its constant-lambda slot is null, and
    // GetApiBaseUrl/SetApiBaseUrl carry the value. The array passed with it holds the single name
    // api-url.
    providerAttributes.Add
    (
      owner
    , executionOptions
    , new ProviderAttribute<string>
      (
        owner
      , executionOptions
      , sqlExecutionStep
      , typeof(ExactOnlineXmlProvider)
      , exactOnlineEndPointUrlName
      , exactOnlineEndPointUrlKeyResourceName
      , exactOnlineEndPointUrlDescUrlResourceName
      , null
      , null
      , GetApiBaseUrl
      , SetApiBaseUrl
      , false
      , true
      , true
      , true
      , ProviderAttributeValueDisplaySecurityLevel.Show
      , new string[] { exactOnlineEndPointUrlDescName }
      , 5
      , null
      , true
      , false
      , false
      , false
      , false
      , ProviderAttributeValueKind.Url
      , null
      , true
      )
    );

    // The client id passes null in the constant slot. Its getter lambda returns null and its
    // setter ignores the value, so this provider holds no client id of its own. The value is
    // displayed with the Show level.
    providerAttributes.Add
    (
      owner
    , executionOptions
    , new ProviderAttribute<string>
      (
        owner
      , executionOptions
      , sqlExecutionStep
      , typeof(ExactOnlineXmlProvider)
      , exactClientIdName
      , null
      , exactClientIdDescResourceName
      , null
      , null
      , (_, _, _) => null
      , (_, _, _, value) => { }
      , false
      , true
      , true
      , false
      , ProviderAttributeValueDisplaySecurityLevel.Show
      , null
      , null
      , null
      , true
      , false
      , false
      , false
      , false
      , ProviderAttributeValueKind.Text
      , null
      , false
      )
    );

    providerAttributes.Add
    (
      owner
    , executionOptions
    , new ProviderAttribute<string>
      (
        owner
      , executionOptions
      , sqlExecutionStep
      , typeof(ExactOnlineXmlProvider)
      , exactClientSecretName
      , null
      , exactClientSecretDescResourceName
      , null
      , null
      , (_, _, _) => null
      , (_, _, _, value) => { }
      , false
      , true
      , true
      , false
      , ProviderAttributeValueDisplaySecurityLevel.Obfuscate
      , null
      , null
      , null
      , true
      , false
      , false
      , false
      , false
      , ProviderAttributeValueKind.Text
      , null
      , false
      )
    );

    #region Ignore-document-download-errors-name

    // Both lambdas return false and the setter drops its argument. Calling the getter delegate
    // therefore yields false no matter what was assigned.
    providerAttributes.Add
    (
      owner
    , executionOptions
    , new ProviderAttribute<bool>
      (
        owner
      , executionOptions
      , sqlExecutionStep
      , typeof(ExactOnlineXmlProvider)
      , ignoreDocumentDownloadErrorsName
      , null
      , ignoreDocumentDownloadErrorsNameResourceName
      , null
      , (_, _, _) => false
      , (_, _, _) => false
      , (_, _, _, value) => { }
      , true
      , true
      , true
      , false
      , ProviderAttributeValueDisplaySecurityLevel.Show
      , null
      , null
      , null
      , true
      , false
      , false
      , false
      , false
      , ProviderAttributeValueKind.Text
      , null
      , false
      )
    );

    #endregion Ignore-document-download-errors-name

    #region Max-webhook-management-errors-name

    // Here the two lambdas differ: the first returns 500 while the getter returns -1. For example,
    // after assigning 10, the setter discards 10 and the getter still gives -1.
    providerAttributes.Add
    (
      owner
    , executionOptions
    , new ProviderAttribute<int>
      (
        owner
      , executionOptions
      , sqlExecutionStep
      , typeof(ExactOnlineXmlProvider)
      , maxWebhookManagementErrorsName
      , null
      , maxWebhookManagementErrorsNameResourceName
      , null
      , (_, _, _) => 500
      , (_, _, _) => -1
      , (_, _, _, value) => { }
      , true
      , true
      , true
      , false
      , ProviderAttributeValueDisplaySecurityLevel.Show
      , null
      , null
      , null
      , true
      , false
      , false
      , false
      , false
      , ProviderAttributeValueKind.Text
      , null
      , false
      )
    );

    #endregion Max-webhook-management-errors-name

    #region Config of schema find

    // The initial sync age pairs a first lambda of 90 with a getter of -1 and a value-dropping
    // setter. Its name and placeholder are inline strings rather than constants.
    providerAttributes.Add
    (
      owner
    , executionOptions
    , new ProviderAttribute<int>
      (
        owner
      , executionOptions
      , sqlExecutionStep
      , typeof(ExactOnlineXmlProvider)
      , "max-age-sync-initial-days"
      , null
      , "{res:fenladex_pae_max_age_sync_initial_days_desc}"
      , null
      , (_, _, _) => 90
      , (_, _, _) => -1
      , (_, _, _, value) => { }
      , true
      , true
      , true
      , false
      , ProviderAttributeValueDisplaySecurityLevel.Show
      , null
      , null
      , null
      , true
      , false
      , false
      , false
      , false
      , ProviderAttributeValueKind.Text
      , null
      , false
      )
    );

    // For the last-unused sync age both lambdas return -1, so neither slot supplies a positive
    // number.
    providerAttributes.Add
    (
      owner
    , executionOptions
    , new ProviderAttribute<int>
      (
        owner
      , executionOptions
      , sqlExecutionStep
      , typeof(ExactOnlineXmlProvider)
      , "max-age-sync-last-unused-days"
      , null
      , "{res:fenladex_pae_max_age_sync_last_unused_days_desc}"
      , null
      , (_, _, _) => -1
      , (_, _, _) => -1
      , (_, _, _, value) => { }
      , true
      , true
      , true
      , false
      , ProviderAttributeValueDisplaySecurityLevel.Show
      , null
      , null
      , null
      , true
      , false
      , false
      , false
      , false
      , ProviderAttributeValueKind.Text
      , null
      , false
      )
    );

    #endregion Config of schema find

    #region Config for attachment download query

    // The attachment timeout is an int? attribute. Its first lambda returns null, which int? can
    // hold, while the getter lambda returns -1.
    providerAttributes.Add
    (
      owner
    , executionOptions
    , new ProviderAttribute<int?>
      (
        owner
      , executionOptions
      , sqlExecutionStep
      , typeof(ExactOnlineXmlProvider)
      , attachmentGetTimeoutMs
      , null
      , attachmentGetTimeoutMsResourceName
      , null
      , (_, _, _) => null
      , (_, _, _) => -1
      , (_, _, _, value) => { }
      , true
      , true
      , true
      , false
      , ProviderAttributeValueDisplaySecurityLevel.Show
      , null
      , null
      , null
      , true
      , false
      , false
      , false
      , false
      , ProviderAttributeValueKind.Text
      , null
      , false
      )
    );

    // The image timeout is built exactly like the attachment timeout, with a null first lambda and
    // a -1 getter. It differs only in name and description placeholder.
    providerAttributes.Add
    (
      owner
    , executionOptions
    , new ProviderAttribute<int?>
      (
        owner
      , executionOptions
      , sqlExecutionStep
      , typeof(ExactOnlineXmlProvider)
      , imageGetTimeoutMs
      , null
      , imageGetTimeoutMsResourceName
      , null
      , (_, _, _) => null
      , (_, _, _) => -1
      , (_, _, _, value) => { }
      , true
      , true
      , true
      , false
      , ProviderAttributeValueDisplaySecurityLevel.Show
      , null
      , null
      , null
      , true
      , false
      , false
      , false
      , false
      , ProviderAttributeValueKind.Text
      , null
      , false
      )
    );

    #endregion Config for attachment download query

    #region Incremental download settings

    // Forced saving uses false in both lambdas and ignores any assigned value.
    providerAttributes.Add
    (
      owner
    , executionOptions
    , new ProviderAttribute<bool>
      (
        owner
      , executionOptions
      , sqlExecutionStep
      , typeof(ExactOnlineXmlProvider)
      , incrementalForceSaveAlways
      , null
      , incrementalForceSaveAlwaysResourceName
      , null
      , (_, _, _) => false
      , (_, _, _) => false
      , (_, _, _, value) => { }
      , true
      , true
      , true
      , false
      , ProviderAttributeValueDisplaySecurityLevel.Show
      , null
      , null
      , null
      , true
      , false
      , false
      , false
      , false
      , ProviderAttributeValueKind.Text
      , null
      , false
      )
    );

    // The age threshold for skipping saves has a first lambda of 1 and a getter of -1.
    providerAttributes.Add
    (
      owner
    , executionOptions
    , new ProviderAttribute<int>
      (
        owner
      , executionOptions
      , sqlExecutionStep
      , typeof(ExactOnlineXmlProvider)
      , incrementalSkipSaveMaxAgeHours
      , null
      , incrementalSkipSaveMaxAgeHoursResourceName
      , null
      , (_, _, _) => 1
      , (_, _, _) => -1
      , (_, _, _, value) => { }
      , true
      , true
      , true
      , false
      , ProviderAttributeValueDisplaySecurityLevel.Show
      , null
      , null
      , null
      , true
      , false
      , false
      , false
      , false
      , ProviderAttributeValueKind.Text
      , null
      , false
      )
    );

    // The changed-rows threshold uses 500 in its first lambda, the same figure as the
    // partition-call and webhook-error entries, and -1 from the getter.
    providerAttributes.Add
    (
      owner
    , executionOptions
    , new ProviderAttribute<int>
      (
        owner
      , executionOptions
      , sqlExecutionStep
      , typeof(ExactOnlineXmlProvider)
      , incrementalSkipSaveMaxChangedRows
      , null
      , incrementalSkipSaveMaxChangedRowsResourceName
      , null
      , (_, _, _) => 500
      , (_, _, _) => -1
      , (_, _, _, value) => { }
      , true
      , true
      , true
      , false
      , ProviderAttributeValueDisplaySecurityLevel.Show
      , null
      , null
      , null
      , true
      , false
      , false
      , false
      , false
      , ProviderAttributeValueKind.Text
      , null
      , false
      )
    );

    #endregion Incremental download settings

    #region Access Token

    providerAttributes.Add
    (
      owner
    , executionOptions
    , new ProviderAttribute<string>
      (
        owner
      , executionOptions
      , sqlExecutionStep
      , typeof(ExactOnlineXmlProvider)
      , accessTokenName
      , accessTokenKeyResourceName
      , accessTokenDescrResourceName
      , null
      , null
      , (_, _, _) => null
      , (_, _, _, value) => { }
      , false
      , true
      , true
      , true
      , ProviderAttributeValueDisplaySecurityLevel.Obfuscate
      , null
      , 120
      , ProviderAttributeCategories.Advanced
      , true
      , false
      , false
      , false
      , false
      , ProviderAttributeValueKind.Text
      , null
      , false
      )
    );

    providerAttributes.Add
    (
      owner
    , executionOptions
    , new ProviderAttribute<string>
      (
        owner
      , executionOptions
      , sqlExecutionStep
      , typeof(ExactOnlineXmlProvider)
      , refreshTokenName
      , null
      , refreshTokenDescrResourceName
      , null
      , null
      , (_, _, _) => null
      , (_, _, _, value) => { }
      , false
      , true
      , true
      , false
      , ProviderAttributeValueDisplaySecurityLevel.Obfuscate
      , null
      , null
      , null
      , true
      , false
      , false
      , false
      , false
      , ProviderAttributeValueKind.Text
      , null
      , false
      )
    );

    // The redirect URL uses the Show display level. Like the other token-related strings, it has a
    // null-returning getter and a setter that drops its value.
    providerAttributes.Add
    (
      owner
    , executionOptions
    , new ProviderAttribute<string>
      (
        owner
      , executionOptions
      , sqlExecutionStep
      , typeof(ExactOnlineXmlProvider)
      , redirectUrlName
      , null
      , redirectUrlDescrResourceName
      , null
      , null
      , (_, _, _) => null
      , (_, _, _, value) => { }
      , false
      , true
      , true
      , false
      , ProviderAttributeValueDisplaySecurityLevel.Show
      , null
      , null
      , null
      , true
      , false
      , false
      , false
      , false
      , ProviderAttributeValueKind.Text
      , null
      , false
      )
    );

    providerAttributes.Add
    (
      owner
    , executionOptions
    , new ProviderAttribute<string>
      (
        owner
      , executionOptions
      , sqlExecutionStep
      , typeof(ExactOnlineXmlProvider)
      , totpSecretName
      , totpSecretKeyResourceName
      , totpSecretDescrResourceName
      , null
      , null
      , (_, _, _) => null
      , (_, _, _, value) => { }
      , false
      , true
      , true
      , true
      , ProviderAttributeValueDisplaySecurityLevel.Obfuscate
      , null
      , 140
      , ProviderAttributeCategories.Advanced
      , true
      , false
      , false
      , false
      , false
      , ProviderAttributeValueKind.Text
      , null
      , false
      )
    );

    providerAttributes.Add
    (
      owner
    , executionOptions
    , new ProviderAttribute<string>
      (
        owner
      , executionOptions
      , sqlExecutionStep
      , typeof(ExactOnlineXmlProvider)
      , oAuthTokenUri
      , oAuthTokenUriDescResourceName
      , oAuthTokenUriDescrResourceName
      , null
      , null
      , (_, _, _) => null
      , (_, _, _, value) => { }
      , false
      , true
      , true
      , false
      , ProviderAttributeValueDisplaySecurityLevel.Hide
      , null
      , null
      , null
      , true
      , false
      , false
      , false
      , false
      , ProviderAttributeValueKind.Text
      , null
      , false
      )
    );

    #endregion Access Token

    // Returns the base collection with all of this provider's entries appended; no new collection
    // is created here.
    return providerAttributes;
  }
}
