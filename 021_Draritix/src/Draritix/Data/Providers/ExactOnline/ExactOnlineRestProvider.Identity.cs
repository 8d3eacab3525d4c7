namespace Draritix.Data.Providers.ExactOnline;

using System;

using Draritix.Basics;

// The REST provider's constructor, identity and OAuth settings, declared by no file; written from their callers:
// the combined provider creates it with itself (ExactOnlineProvider.ConstructorAndOpen.cs) and the fragments read that combined
// provider as exactOnlineProvider; its name is the KnownProviders name ExactOnlineRest; its discovery group is the
// combined provider's (Exact); the OAuth end point, client and redirect come from EolLicenseConstraints, which
// holds them per Exact Online country, unless the connection gives its own client.
public partial class ExactOnlineRestProvider
{
  /// <summary>
  /// The combined Exact Online provider this provider serves.
  /// </summary>
  private readonly ExactOnlineProvider exactOnlineProvider;

  /// <summary>
  /// Creates the REST provider of a combined Exact Online provider.
  /// </summary>
  public ExactOnlineRestProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ExactOnlineProvider exactOnlineProvider)
    : base(owner, executionOptions, sqlExecutionStep)
  {
    // As the XML provider, no instance exists without its combined provider.
    this.exactOnlineProvider = exactOnlineProvider ?? throw new DraritixSystemException(owner, executionOptions, "itgenexl234", "Combined Exact Online provider missing.");
  }

  /// <summary>
  /// Creates the REST provider under its own name (ExactOnlineRest): the REST provider of a combined provider of its own.
  /// </summary>
  public ExactOnlineRestProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    : this(owner, executionOptions, sqlExecutionStep, new ExactOnlineProvider(owner, executionOptions, sqlExecutionStep))
  {
    exactOnlineProvider.TakeSubProvider(this);
  }

  /// <summary>
  /// Name of the provider.
  /// </summary>
  public override string Name => "ExactOnlineRest";

  public override Guid DiscoveryGroupId => SerializableDatabaseGroup.GroupExactDefaultId;

  public override string DiscoveryGroupName => "Exact";

  public override int DiscoveryGroupSortingOrder => 1000;

  public override string DiscoveryGroupIconResourceName16 => "exact_online_16.png";

  public override string DiscoveryGroupIconResourceName32 => "exact_online_32.png";

  public override int DiscoveryDatabaseSortingOrder => 0;

  /// <summary>
  /// A table is licensed when Exact Online's table constraints let the application use it.
  /// </summary>
  public override bool IsObjectUseLicensed(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, QueryObject queryObject)
  {
    return !EolLicenseConstraints.ValidateTableAccess()
        || EolLicenseConstraints.IsTableAccessible(owner, executionOptions, Application.GetMyApp(owner, executionOptions), GetApiBaseUrlTrimSlash(owner, executionOptions, objectDefinition), objectDefinition);
  }

  /// <summary>
  /// The OAuth end point of the Exact Online country of the API URL.
  /// </summary>
  public override OAuthAuthEndpoint GetOAuthAuthenticationEndpoint(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string apiUrl, ConnectionStringAttributes connectionAttributes)
  {
    if (Manager == null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenexl110", "Connection manager is missing.");
    }

    Application application = Application.GetMyApp(owner, executionOptions);

    OAuthAuthEndpoint oAuthAuthEndpoint = new OAuthAuthEndpoint();

    oAuthAuthEndpoint.ClientId = GetClientIdFromConnectionString(owner, executionOptions, connectionAttributes);

    if (string.IsNullOrEmpty(oAuthAuthEndpoint.ClientId))
    {
      oAuthAuthEndpoint.ClientId = EolLicenseConstraints.GetClientId(owner, executionOptions, sqlExecutionStep, Manager, apiUrl, application, true, Name);
    }

    string clientSecret = GetClientSecretFromConnectionString(owner, executionOptions, connectionAttributes);

    oAuthAuthEndpoint.ClientSecret = string.IsNullOrEmpty(clientSecret)
      ? EolLicenseConstraints.GetClientSecret(owner, executionOptions, Manager, apiUrl, application, oAuthAuthEndpoint.ClientId) ?? ""
      : clientSecret;

    oAuthAuthEndpoint.RedirectUrl = GetRedirectUrlFromConnectionString(owner, executionOptions, connectionAttributes);

    if (string.IsNullOrEmpty(oAuthAuthEndpoint.RedirectUrl))
    {
      oAuthAuthEndpoint.RedirectUrl = EolLicenseConstraints.GetOAuthRedirectUrl(owner, executionOptions, Manager, apiUrl, application, true, oAuthAuthEndpoint.ClientId);
    }

    // Exact Online hands out an authorization code, exchanged with the client secret for the tokens.
    oAuthAuthEndpoint.SetResponseType(owner, executionOptions, OAuthTokenResponseType.AuthorizationCodeGrantFlow);

    oAuthAuthEndpoint.TokenUrl = EolLicenseConstraints.GetOAuthTokenUrl(owner, executionOptions, Manager, apiUrl);

    oAuthAuthEndpoint.SetAuthenticationUrl(owner, executionOptions, EolLicenseConstraints.GetOAuthAuthUrl(owner, executionOptions, Manager, apiUrl));

    return oAuthAuthEndpoint;
  }
}

// Members the combined provider hands on to its REST provider (ExactOnlineProvider.SubscriptionsAndRoutines.cs) that no file declares.
public partial class ExactOnlineRestProvider
{
  /// <summary>
  /// The longest wait to get into the native-call semaphore: no file records it, so none.
  /// </summary>
  public decimal? GetNativeCallSemaphoreStatistics(GlobalState owner, ExecutionOptions executionOptions) => null;

  /// <summary>
  /// Resets the longest wait to get into the native-call semaphore: none is recorded.
  /// </summary>
  public void ResetNativeCallSemaphoreStatistics(GlobalState owner, ExecutionOptions executionOptions)
  {
  }

  /// <summary>
  /// A partition used for the first time in a session: no file records it (the billing of partitions is not
  /// rebuilt here), so nothing is done.
  /// </summary>
  public void RegisterPartitionFirstUseInSession(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Partition partition, string dataContainerId, string providerName, IProviderManager manager, ObjectDefinition objectDefinition, QueryObject queryObject, ParameterList parameters)
  {
  }

  /// <summary>
  /// Registers an I/O that is done already with its figures only (ExactOnlineProvider.DivisionInformation.cs): a successful I/O of the
  /// action on the partition, its time on the clock, bytes received and sent, round trips and rows, in the form of
  /// <see cref="GenericProvider.RegisterSessionIO"/>.
  /// </summary>
  public void RegisterSessionIOStatistics(GlobalState owner, ExecutionOptions executionOptions, string action, DateTime ioStart, double ioTotalTime, long? bytesReceived, long? bytesSent, int roundTrips, long? rowCount, string partition)
  {
    RegisterSessionIO(owner, executionOptions, null, action, ioStart, ioTotalTime, 0d, 0d, 0d, true, null, null, null, partition, bytesReceived, bytesSent, roundTrips, rowCount, null, 0, null);
  }

  /// <summary>
  /// The database data type of a column with its length, or its precision and scale, as a definition writes it (for
  /// example varchar2(80) or number(12, 2)) (ExactOnlineProvider.DivisionInformation.cs).
  /// </summary>
  public string GetDatabaseDataTypeComplete(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DatabaseColumn field)
  {
    if (field == null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgeneor951", "Missing field.");
    }

    if (field.MaximumLengthCharacters is > 0)
    {
      return $"{field.DatabaseDataTypeChecked}({field.MaximumLengthCharacters})";
    }

    if (field.Precision.HasValue)
    {
      return field.Scale.HasValue ? $"{field.DatabaseDataTypeChecked}({field.Precision}, {field.Scale})" : $"{field.DatabaseDataTypeChecked}({field.Precision})";
    }

    return field.DatabaseDataTypeChecked;
  }

  /// <summary>
  /// Sets the information on the user that the combined provider read at its open (ExactOnlineProvider.OnAfterOpen.cs).
  /// </summary>
  internal void SetUserInformationDirect(GlobalState owner, ExecutionOptions executionOptions, UserInformation userInformation)
    => SetUserInformation(owner, executionOptions, userInformation);

  /// <summary>
  /// Whether the ID of the data container is being set (ExactOnlineProvider.UserAndRateLimits.cs): the base sets it at once when it is
  /// given (SetDataContainerId), so never.
  /// </summary>
  public bool IsDataContainerIdSetting => false;
}
