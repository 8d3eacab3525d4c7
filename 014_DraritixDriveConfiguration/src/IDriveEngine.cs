using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using Draritix.Drive.Repository;

namespace Draritix.Drive.Configuration;

/// <summary>
/// The engine behind the tray: starting it with the settings, its output lines, and asking its state.
/// </summary>
public interface IDriveEngine
{
  /// <summary>An output line of the engine.</summary>
  event Action<string> OutputReceived;

  /// <summary>The engine stopped: whether it was asked to, its exit code.</summary>
  event Action<EngineExit> Exited;

  /// <summary>Whether the engine is running.</summary>
  bool IsRunning { get; }

  /// <summary>Starts the engine with the settings and, optionally, the password of an organization.</summary>
  void Start(DriveSettings settings, string tokensPath, (string User, string Password)? password);

  /// <summary>Stops the engine.</summary>
  void Stop();

  /// <summary>Gets the state of the engine.</summary>
  Task<DriveStatus> GetStatusAsync(TimeSpan timeout, CancellationToken cancellationToken);

  /// <summary>Searches the names of the provider for a text.</summary>
  Task<IReadOnlyList<DriveSearchHit>> SearchAsync(string query, int maximum, TimeSpan timeout, CancellationToken cancellationToken);

  /// <summary>Gets what the engine is doing.</summary>
  Task<DriveActivity> GetActivityAsync(TimeSpan timeout, CancellationToken cancellationToken);

  /// <summary>
  /// Gets the statements running and recently run by the engine, stopping before the marker last seen.
  /// </summary>
  Task<DriveActivityCalls> GetCallsAsync(int seconds, int maximum, long knownMarker, TimeSpan timeout, CancellationToken cancellationToken);

  /// <summary>
  /// Asks the engine to read the licence again; the result is what the engine thinks of the licence now, or null
  /// when the engine answered nothing in time.
  /// </summary>
  Task<bool?> ReloadLicenseAsync(TimeSpan timeout, CancellationToken cancellationToken);

  /// <summary>
  /// Asks the engine to take the logging settings now; the result is what the engine has set, or null when the
  /// engine answered nothing in time.
  /// </summary>
  Task<bool?> ApplyTraceSettingsAsync(DriveTraceSettings settings, TimeSpan timeout, CancellationToken cancellationToken)
    => Task.FromResult<bool?>(null);
}
