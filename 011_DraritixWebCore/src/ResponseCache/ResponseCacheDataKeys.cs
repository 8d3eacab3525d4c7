namespace Draritix.Web.Core.ResponseCache;

/// <summary>
/// Key names for <see cref="ResponseCacheResult.AdditionalProperties"/>.
/// </summary>
public static class ResponseCacheDataKeys
{
  /// <summary>
  /// Key to store the SQL statement executed in.
  /// </summary>
  public const string SqlStatementKey = "SqlStatement";

  /// <summary>
  /// Key to store the number of rows returned.
  /// </summary>
  public const string NumberOfRowsKey = "NumberOfRows";

  /// <summary>
  /// Key to store the number of API calls actually executed (not from cache).
  /// </summary>
  public const string NumberOfApiCallsActualKey = "NumberOfApiCallsActual";

  /// <summary>
  /// Key to store the number of API calls returned from cache.
  /// </summary>
  public const string NumberOfApiCallsFromCacheKey = "NumberOfApiCallsFromCache";

  /// <summary>
  /// Key to store the number of API rows returned from actual API calls.
  /// </summary>
  public const string NumberOfApiRowsActualKey = "NumberOfApiRowsActual";

  /// <summary>
  /// Key to store the number of API rows returned from cache.
  /// </summary>

  public const string NumberOfApiRowsFromCacheKey = "NumberOfApiRowsFromCache";

  /// <summary>
  /// Key to store the date and time of the last row returned.
  /// </summary>
  public const string DateLastRowReturnedUtcKey = "DateLastRowReturnedUtc";

  /// <summary>
  /// Key to store the number of selected partitions of a partitioned analytic query.
  /// </summary>
  public const string NumberOfSelectedPartitionsKey = "NumberOfSelectedPartitions";

  /// <summary>
  /// Key to store the user's JWT-token BillingId.
  /// </summary>
  public const string BillingIdKey = "BillingId";

  /// <summary>
  /// Key to store the user's JWT-token ProductCode.
  /// </summary>
  public const string ProductCodeKey = "ProductCode";

  /// <summary>
  /// Key to store the user's JWT-token DatabaseId.
  /// </summary>
  public const string DatabaseUidKey = "DatabaseId";

  /// <summary>
  /// Key to store the user's JWT-token FullQualifiedName.
  /// </summary>
  public const string FullQualifiedNameKey = "FullQualifiedName";

  /// <summary>
  /// Key to store the user's JWT-token RowsPerDay.
  /// </summary>
  public const string MaxRowsPerDayKey = "RowsPerDay";

  /// <summary>
  /// Key to store the user's JWT-token RequireOmitNullValues.
  /// </summary>
  public const string RequireOmitNullValuesKey = "RequireOmitNullValues";

  /// <summary>
  /// Key to store the user's JWT-token PreferOmitNullValues.
  /// </summary>
  public const string PreferOmitNullValuesKey = "PreferOmitNullValues";

  /// <summary>
  /// Key to store the Accept-Encoding header value.
  /// </summary>
  public const string PreferAcceptEncodingKey = "PreferAcceptEncodingKey";

  /// <summary>
  /// Key to store the Cache-Control header value.
  /// </summary>
  public const string PreferCacheControlKey = "PreferCacheControlKey";

  /// <summary>
  /// Key to store the Accept-Language header value.
  /// </summary>
  public const string PreferAcceptLanguageKey = "PreferAcceptLanguageKey";

  /// <summary>
  /// Key to store the Device-Memory header value.
  /// </summary>
  public const string DeviceMemoryGbKey = "DeviceMemoryGbKey";

  /// <summary>
  /// Key to store the sec-ch-ua header value.
  /// </summary>
  public const string SecChUaKey = "SecChUaKey";

  /// <summary>
  /// Key to store the sec-ch-ua-model header value.
  /// </summary>
  public const string SecChUaModelKey = "SecChUaModelKey";

  /// <summary>
  /// Key to store the sec-ch-ua-platform header value.
  /// </summary>
  public const string SecChUaPlatformKey = "SecChUaPlatformKey";

  /// <summary>
  /// Key to store the parameter values.
  /// </summary>
  public const string ParameterValuesKey = "ParameterValues";

  /// <summary>
  /// Key to store the number of consecutive failed executions.
  /// </summary>
  public const string ConsecutiveFailedAttemptsKey = "ConsecutiveFailedAttempts";

  /// <summary>
  /// Key to store the delay (in ms) to execute after the failed attempt.
  /// </summary>
  public const string ConsecutiveFailedAttemptsDelayMsKey = "ConsecutiveFailedAttemptsDelayMs";

  /// <summary>
  /// Key to store whether to only use cache in the call.
  /// </summary>
  public const string CloudDatabaseCacheOnlyKey = "CacheOnly";

  /// <summary>
  /// Key to store whether the data was from cache in the call.
  /// </summary>
  public const string FromCacheKey = "FromCache";

  /// <summary>
  /// Key to store the cache max age (in sec) in the call.
  /// </summary>
  public const string CacheMaxAgeSecKey = "CacheMaxAgeSec";

  /// <summary>
  /// Key to store the referer used in the call.
  /// </summary>
  public const string RefererKey = "Referer";

/// <summary>
/// Key to store the owner of the External IP address.
/// </summary>
public const string IpAddressOwnerKey = "IpAddressOwner";

  /// <summary>
  /// All supported public keys from the cache.
  /// </summary>
  public static readonly string[] PublicKeys = new[]
  {
    SqlStatementKey
    , NumberOfRowsKey
    , NumberOfApiCallsActualKey
    , NumberOfApiCallsFromCacheKey
    , NumberOfApiRowsActualKey
    , NumberOfApiRowsFromCacheKey
    , NumberOfSelectedPartitionsKey
    , BillingIdKey
    , ProductCodeKey
    , DatabaseUidKey
    , FullQualifiedNameKey
    , MaxRowsPerDayKey
    , ParameterValuesKey
    , CacheMaxAgeSecKey
    , RefererKey
    , IpAddressOwnerKey
  };
}
