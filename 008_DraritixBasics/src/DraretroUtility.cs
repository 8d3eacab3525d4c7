namespace Draritix.Basics;

/// <summary>
/// The installation identifier (DRARETRO) of the machine the program runs on, as known to the
/// DRARETRO helper that the program registers at start (<see cref="Helpers.Draretro"/>).
/// </summary>
public static class DraretroUtility
{
    /// <summary>
    /// Gets the installation identifier and registers it for licence monitoring.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>The installation identifier.</returns>
    public static string GetDraretro(GlobalState owner, ExecutionOptions executionOptions)
    {
        if (!Helpers.DraretroIsResolved)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgendru001", "The installation identifier (DRARETRO) is not known: no DRARETRO helper is registered.");
        }

        string result = Helpers.Draretro.Draretro;

        CustomerServiceClientUtility.RegisterDraretro(owner, executionOptions, result);

        return result;
    }

    /// <summary>
    /// Gets where the installation identifier was found.
    /// </summary>
    public static DraretroSources GetDraretroSource(GlobalState owner, ExecutionOptions executionOptions)
    {
        if (!Helpers.DraretroIsResolved)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgendru002", "The source of the installation identifier (DRARETRO) is not known: no DRARETRO helper is registered.");
        }

        return Helpers.Draretro.DraretroSource;
    }
}
