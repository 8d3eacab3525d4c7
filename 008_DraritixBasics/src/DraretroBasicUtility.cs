/*
 * Keeps static logon defaults shared by every caller in the process: two data container ids that
 * are each computed once from DeviceInfoUtility and then reused, a settable default IUID, and a
 * per-subject cloud id cache. Each container id has its own lock, so computing one never waits on
 * the other.
 */
using System.Collections.Concurrent;
using System.ComponentModel;

namespace Draritix.Basics;

/// <summary>
/// Utility methods to work with the DRARETRO.
/// </summary>
public static class DraretroBasicUtility
{

  public const string COGNITO_IUID_PREFIX = "cognito ";

  private static object _getDefaultDataContainerIdLock = new object();
  private static object _getDefaultDataContainerIdForIuidLock = new object();

  [Localizable(false)]
  public static string DataContainerIdBeforeSet = "UNSET";
  private static string _defaultDataContainerId;
  private static string _defaultDataContainerIdForIuid;

  /// <summary>
  /// IUID of the user to log onto. Could be overriden.
  /// </summary>
  private static string _defaultIuid;
  private static ConcurrentDictionary<string, string> _iuidsByApplicationUserId = new();

  public static string GetDefaultDataContainerId(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Double-checked locking: the outer check skips the lock once a value is set, and the inner
    // check keeps two threads that both saw it empty from computing it twice. An empty or null
    // result is computed again on the next call.
    if (string.IsNullOrEmpty(_defaultDataContainerId))
    {
      lock (_getDefaultDataContainerIdLock)
      {
        if (string.IsNullOrEmpty(_defaultDataContainerId))
        {
          _defaultDataContainerId = DeviceInfoUtility.GetUserLogonCodeWithDomainAndOs(owner, executionOptions);
        }
      }
    }

    return _defaultDataContainerId;
  }

  public static string GetDefaultDataContainerIdForIuid(GlobalState owner, ExecutionOptions executionOptions)
  {
    if (string.IsNullOrEmpty(_defaultDataContainerIdForIuid))
    {
      lock (_getDefaultDataContainerIdForIuidLock)
      {
        if (string.IsNullOrEmpty(_defaultDataContainerIdForIuid))
        {
          _defaultDataContainerIdForIuid = DeviceInfoUtility.GetUserLogonCodeWithDomainAndOsForIuid(owner, executionOptions);
        }
      }
    }

    return _defaultDataContainerIdForIuid;
  }

  public static string DefaultIuid
  {
    get { return _defaultIuid; }
    set { _defaultIuid = value; }
  }

  public static string GetDraritixCloudId(GlobalState owner, ExecutionOptions executionOptions, string subject)
  {
    var key = subject;

    // A subject already cached returns here without reaching GetOrAdd.
    if (_iuidsByApplicationUserId.TryGetValue(key, out var cachedIuid))
    {
      return cachedIuid;
    }

    // For subject "abc" this gives "cognito abc".
    return _iuidsByApplicationUserId.GetOrAdd(key, b => COGNITO_IUID_PREFIX + subject);
  }

  private static object _indentationSignsLock = new object();

}
