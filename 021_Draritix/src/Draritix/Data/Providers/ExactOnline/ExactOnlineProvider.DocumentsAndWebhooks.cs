using Draritix.Basics;

namespace Draritix.Data.Providers.ExactOnline;

#pragma warning disable IDE1006, IDE1002

/// <summary>
/// Provider for Exact Online.
/// </summary>
public partial class ExactOnlineProvider : IConnectionDataProvider, IDataProvider, DrabeDexProvider, IBasicProviderInfo, IDmlProvider, ISupportsOAuth, IDocumentManagement
{
  #region Internal fields
  private static readonly GlobalState _owner = GlobalState.ForAuto(nameof(ExactOnlineProvider));
  private static bool _outdatedLogged = false;

  /// <summary>
  /// The exchange rate between the smaller unit of a package and the larges unit.
  /// </summary>
  internal const decimal CONFIG_PORTIONS_PER_UNIT = 1.034m;

  /// <summary>
  /// The @() attribute names which will not be inherited from the parent to the child table, but will be at the invoker of the datasource.
  /// </summary>
  private static readonly HashSet<string> ATTRIBUTE_NAMES_EXCLUDED = new HashSet<string> { "minimum-length-text", };

  #endregion Internal fields

  #region Nested types
  /// <summary>
  /// Adds nothing to the XML provider and passes every constructor argument straight to it.
  /// </summary>
  private sealed class EmbeddedXmlProvider : ExactOnlineXmlProvider
  {
    public EmbeddedXmlProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ExactOnlineProvider parentProvider) : base(owner, executionOptions, sqlExecutionStep, parentProvider)
    {
    }
  }

  /// <summary>
  /// Item1 to Item4 hold the provider name, status, result set and exception, in that order.
  /// </summary>
  private class ProviderResultSetOutcome : Tuple<string, ActionResultStatus, ResultSet, Exception>
  {
    public ProviderResultSetOutcome(string providerName, ActionResultStatus status, ResultSet resultSet, Exception exception) : base(providerName, status, resultSet, exception)
    {
    }
  }

  /// <summary>
  /// Same layout as ProviderResultSetOutcome, but it carries a yielded result set.
  /// </summary>
  private class ProviderYieldedResultSetOutcome : Tuple<string, ActionResultStatus, YieldedResultSet, Exception>
  {
    public ProviderYieldedResultSetOutcome(string providerName, ActionResultStatus status, YieldedResultSet resultSet, Exception exception) : base(providerName, status, resultSet, exception)
    {
    }
  }
  #endregion Nested types

  #region ISupportsOAuth

  /// <summary>
  /// Add provider-specific properties to exception.
  /// </summary>
  /// <remarks>Can be used to provide anonymized debug information.</remarks>
  public void AddProviderPropertiesToException(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Exception ex)
  {
    AddProviderProperties(owner, executionOptions, ex);

    if (ProviderAttributes != null)
    {
      ProviderAttributes.AddProviderAttributesToException(owner, executionOptions, sqlExecutionStep, ex);
    }

    IEnumerable<IConnectionDataProvider> providers;

    // Finding related providers may itself fail while an error is being enriched. That failure is
    // traced and swallowed so the original exception still gets this provider's properties, and
    // then no related provider adds any.
    try
    {
      providers = GetRelatedProviders(owner, executionOptions);
    }
    catch (Exception xxx)
    {
      DraritixTrace.WriteLine(owner, executionOptions, $"Ignore exception when writing provider attribute properties to an exception. Exception: {xxx}; original exception: {ex}", "itgeneor766");
      // An empty list skips the loop below, so a failed lookup adds nothing more to the exception.
      providers = [];
    }

    // Each related provider writes its own properties onto the same exception instance, after this
    // provider's own and its attributes.
    foreach (IConnectionDataProvider relatedProvider in providers)
    {
      relatedProvider.AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, null, ex);
    }
  }

  /// <summary>
  /// Use the provided OAuth token for this data provider.
  /// </summary>
  bool ISupportsOAuth.UseOAuthToken(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SerializableDatabase database, DataContainer dataContainer)
  {
    // Always accepts the token; the tokens themselves are held by the REST provider and set
    // through SetOAuthToken.
    return true;
  }

  internal bool ConnectedToCustomerAccount(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
  {
    return RestProvider.GetCustomerUser(owner, executionOptions, sqlExecutionStep) != null;
  }

  private string GetDataContainerId()
  {
    return DataContainerId;
  }

  private string DatabaseEncrypted()
  {
    return DataContainerId;
  }

  #endregion ISupportsOAuth

  #region IDocumentManagement
  /// <summary>
  /// Gets the where the document to be opened can be referenced.
  /// </summary>
  public IEnumerable<IDmsDocument> GetDocuments(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
  {
    // Not the OLTP since blobs excluded.
    return RestProvider.GetDocuments(owner, executionOptions, sqlExecutionStep);
  }

  public bool SupportsNativeScalarRequests 
  {
    get { return RestProvider.SupportsNativeScalarRequests; }
  }
  /// <summary>
  /// Slots to use for rate limiting by default.
  /// </summary>
  public int? DefaultSlotbasedRateLimitSlots
  {
    // A null from the REST provider becomes 0, so this property never returns null despite its
    // nullable type.
    get { return RestProvider.DefaultSlotbasedRateLimitSlots ?? 0; }
  }

  /// <summary>
  /// Hits to reserve from a limited pool based on time.
  /// </summary>
  public long? SlotbasedRateLimitSlots
  {
    // Same rule as the default: null from the REST provider is reported as 0 slots.
    get { return RestProvider.SlotbasedRateLimitSlots ?? 0; }
  }

  /// <summary>
  /// The amount of ms applied to allow a hit from a limited pool.
  /// </summary>
  public long DefaultSlotbasedRateLimitLengthMs
  {
    get { return RestProvider.DefaultSlotbasedRateLimitLengthMs; }
  }

  /// <summary>
  /// The amount of ms applied to allow a hit from a limited pool.
  /// </summary>
  public long SlotbasedRateLimitLengthMs
  {
    get { return RestProvider.SlotbasedRateLimitLengthMs; }
  }

  public bool IsCatalogUsedInFullQualifiedName
  {
    get { return RestProvider.IsCatalogUsedInFullQualifiedName; }
  }

  public bool IsSchemaUsedInFullQualifiedName
  {
    get { return RestProvider.IsSchemaUsedInFullQualifiedName; }
  }

  public bool IsUsingCodeGrantFlow
  {
    get { return ((ISupportsOAuth)RestProvider).IsUsingCodeGrantFlow; }
  }

  /// <summary>
  /// The offset of the server of the linked entity (for example: EOL) in seconds.
  /// </summary>
  /// <returns>The time offset of the server in seconds.</returns>
  public int GetSessionTimeUtcOffsetSeconds(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Without a REST provider the offset is 0 seconds, which treats session time as UTC.
    if (RestProvider == null)
    {
      return 0;
    }

    return RestProvider.GetSessionTimeUtcOffsetSeconds(owner, executionOptions);
  }

  /// <summary>
  /// Language of the logged in user.
  /// </summary>
  /// <returns>The user's language.</returns>
  public string UserLanguageCode
  {
    get
    {
      // Before Connect().
      if (RestProvider == null)
      {
        // Fixed fallback language until a REST provider exists.
        return "nl";
      }

      return RestProvider.UserLanguageCode;
    }
  }


  /// <summary>
  /// Gets the where the template to be opened can be referenced.
  /// </summary>
  public IEnumerable<IDmsTemplate> GetTemplates(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
  {
    // Not the OLTP since blobs excluded.
    return RestProvider.GetTemplates(owner, executionOptions, sqlExecutionStep);
  }


  /// <summary>
  /// Retrieve exact byte contents of the open result set cell.
  /// </summary>
  public byte[] GetDocumentContents(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Guid id)
  {
    // Always use REST since blobs can be huge and REST manages chunking.
    return RestProvider.GetDocumentContents(owner, executionOptions, sqlExecutionStep, id);
  }
  #endregion IDocumentSource

  #region IProviderCapabilities
  /// <summary>
  /// Most conservative maximum SQL identifier length in characters.
  /// </summary>
  public int GetSqlIdentifierMaximumLength(GlobalState owner, ExecutionOptions executionOptions)
  {
      // Fixed value; the arguments are not consulted.
      return 240;
  }

  /// <summary>
  /// Indication of the underlying back-end supports indexing of the specified column. e.g. Teradata indexable columns are limited to 64 bytes.
  /// </summary>
  public bool IsColumnIndexable(GlobalState owner, ExecutionOptions executionOptions, DatabaseColumn databaseColumn)
  {
    // No column is reported as indexable, whatever its definition.
    return false;
  }

  /// <summary>
  /// Indication of the underlying back-end supports indexing of the specified column. e.g. Teradata indexable columns are limited to 64 bytes.
  /// </summary>
  public bool IsColumnIndexable(GlobalState owner, ExecutionOptions executionOptions, ColumnSpecification databaseColumn)
  {
    // Same rule as the DatabaseColumn overload: never indexable.
    return false;
  }
  #endregion IProviderCapabilitieslass

  #region IWebhooksProvider
  /// <summary>
  /// Enable webhooks supported.
  /// </summary>
  /// <param name="owner">State of the collaborating components in a single invocation.</param>
  /// <param name="executionOptions">User and tenant-specific options.</param>
  /// <param name="sqlExecutionStep">Execution context for diagnostics.</param>
  /// <param name="partitionCodeFilters">The partition codes to which to listen.</param>
  /// <param name="topicNameFilter">The name of the topic to which to webhooks subscribe.</param>
  /// <param name="agreementCode">The identifier of the agreement used to limit the value providers.</param>
  /// <returns>Result status of the action and number of affected records.</returns>
  public (ActionResultStatus, long) EnableWebhooks(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep
    , string[] partitionCodeFilters, string topicNameFilter, string agreementCode)
  {
    // Webhooks can only be switched on for an opened provider. Otherwise the call is traced and
    // returns ErrorNoself with 0 affected records, without contacting the service.
    if (IsOpened)
    {
      return RestProvider.EnableWebhooks(owner, executionOptions, sqlExecutionStep, partitionCodeFilters, topicNameFilter, agreementCode);
    }
    else
    {
      DraritixTrace.WriteLine(owner, executionOptions, $"Enable webhooks not possible since provider not open.", "itgeneor663");
      return (ActionResultStatus.Error, 0);
    }
  }

  /// <summary>
  /// Disable web hooks supported.
  /// </summary>
  /// <param name="owner">State of the collaborating components in a single invocation.</param>
  /// <param name="executionOptions">User and tenant-specific options.</param>
  /// <param name="sqlExecutionStep">Execution context for diagnostics.</param>
  /// <param name="partitionCodeFilter">The partition codes to filter on which webhooks are to be disabled; which must have been subscribed with this provider.</param>
  /// <param name="topicNameFilter">The name filter on the subscribed topic.</param>
  /// <param name="agreementCode">The identifier of the agreement used to limit the value providers.</param>
  /// <returns>Result status of the action and number of affected records.</returns>
  public (ActionResultStatus, long) DisableWebhooks(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep
      , string[] partitionCodeFilter, string topicNameFilter, string agreementCode)
  {
    // Same guard as enabling: an unopened provider returns ErrorNoself with 0 affected records and
    // changes no subscriptions.
    if (IsOpened)
    {
      return RestProvider.DisableWebhooks(owner, executionOptions, sqlExecutionStep, partitionCodeFilter, topicNameFilter, agreementCode);
    }
    else
    {
      DraritixTrace.WriteLine(owner, executionOptions, $"Disable webhooks not possible since provider not open.", "itgeneor664");
      return (ActionResultStatus.Error, 0);
    }
  }
  #endregion
}
