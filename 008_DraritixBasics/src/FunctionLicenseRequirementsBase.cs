namespace Draritix.Basics;

/// <summary>
/// Base of the licence requirements of the functions of an application. An application registers
/// its own requirements with <see cref="SetCurrent"/>; without one, this base is used, which holds
/// no requirements of its own.
/// </summary>
public class FunctionLicenseRequirementsBase : IFunctionLicenseRequirements
{
    private static IFunctionLicenseRequirements _current;
    private static readonly object _currentLock = new();

    public FunctionLicenseRequirementsBase(GlobalState owner, ExecutionOptions executionOptions)
    {
    }

    /// <summary>
    /// Registers the requirements in use.
    /// </summary>
    public static void SetCurrent(GlobalState owner, ExecutionOptions executionOptions, IFunctionLicenseRequirements current)
    {
        lock (_currentLock)
        {
            _current = current;
        }
    }

    /// <summary>
    /// The requirements in use; null until registered or initialized.
    /// </summary>
    public static IFunctionLicenseRequirements GetCurrent(GlobalState owner, ExecutionOptions executionOptions) => _current;

    /// <summary>
    /// Registers this base when no requirements have been registered yet.
    /// </summary>
    public static void EnsureInitialized(GlobalState owner, ExecutionOptions executionOptions)
    {
        lock (_currentLock)
        {
            _current ??= new FunctionLicenseRequirementsBase(owner, executionOptions);
        }
    }

    /// <summary>
    /// The base holds no requirements, so there is nothing to reload; derived classes reload theirs.
    /// </summary>
    public virtual void ReinitializeRequirements(GlobalState owner, ExecutionOptions executionOptions)
    {
    }
}
