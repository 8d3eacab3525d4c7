using Draritix.Basics;

namespace Draritix.Web.Core.GeoIp;

/// <summary>
/// Forwarders to members of another version of <see cref="GeoIpDatabase"/>; nothing calls them.
/// </summary>
public static partial class GeoIpAsnDatabase
{
  /// <summary>
  /// The outcome string is passed straight from the shared instance. The force and attempt
  /// arguments are also handed on unchanged.
  /// </summary>
  internal static string Refresh(
    GlobalState owner
  , ExecutionOptions executionOptions
  , GeoIpDatabaseConfig config
  , string location
  , bool force
  , int attempt
  )
  {
    return
      Instance.Refresh(
        owner
      , executionOptions
      , config
      , location
      , force
      , attempt
      );
  }

  /// <summary>
  /// Once stopped, lookups return null until the database is started again.
  /// </summary>
  internal static void Stop()
  {
    Instance.Stop();
  }
}
