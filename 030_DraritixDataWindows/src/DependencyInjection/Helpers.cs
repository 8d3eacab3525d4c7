using Draritix.Basics;
using Draritix.Data.Windows.Messages;

namespace Draritix.Data.Windows.DependencyInjection
{
  /// <summary>
  /// Registratie van hulp- en utilityklassen voor Draritix Data Windows.
  /// </summary>
  // ReSharper disable once UnusedType.Global
  public static class Helpers
  {
    /// <summary>
    /// Lock object for (re)registration of helper classes.
    /// </summary>
    private static readonly object RegistrationLock = new object();

    /// <summary>
    /// Whether helper classes for Draritix Data.Windows have been registered.
    /// </summary>
    static bool isRegistered = false;

    /// <summary>
    /// Registratie van hulpklassen voor Microsoft Windows; controle met een vlag vooraf om multi-threaded registratie met slowdown te voorkomen.
    /// </summary>
    /// <param name="owner">State van het platform.</param>
    /// <param name="executionOptions">Uitvoeringsaanroep.</param>
    public static void Register(GlobalState owner, ExecutionOptions executionOptions)
    {
      // The first check avoids taking the lock once registration is done; the second, inside the
      // lock, stops two threads that both passed the first check from registering twice.
      if (!isRegistered)
      {
        lock (RegistrationLock)
        {
          if (!isRegistered)
          {
            ErrorToTrace.Initialize(owner, executionOptions);
            TraceUtility.ReinitializeWhenNeeded(owner, executionOptions, null, "Register-Windows");

            DraritixTrace.WriteLine(owner, executionOptions, $"Register helpers for Microsoft Windows.", MessageCodes.itgenhpr001, null, null, null, null, LoggingLevel.Debug);
            DraritixTrace.WriteLine(owner, executionOptions, $"Microsoft Windows helpers have been registered.", MessageCodes.itgenhpr002, null, null, null, null, LoggingLevel.Debug);

            // Set last, so a failure during initialisation leaves the flag false and a later call
            // tries again.
            isRegistered = true;
          }
        }
      }
    }
  }
}
