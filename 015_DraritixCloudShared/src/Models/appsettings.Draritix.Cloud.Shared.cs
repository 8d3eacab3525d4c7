/*
 * Holds only the app launcher's list of applications, as a plain settable array kept in a backing
 * field.
 */
using Draritix.Cloud.Shared.Models;

using Microsoft.Extensions.Configuration;


namespace Draritix.Cloud.Shared.Models
{
  public class AppLauncherPartialModel
  {
    AppLauncherAppConfig[] _apps;

    public AppLauncherAppConfig[] Apps
    {
      get => _apps;
      set => _apps = value;
    }
  }
}
