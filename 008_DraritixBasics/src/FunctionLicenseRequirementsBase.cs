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
    /// The requirements in use; this base when none have been registered.
    /// </summary>
    public static IFunctionLicenseRequirements GetCurrent(GlobalState owner, ExecutionOptions executionOptions)
    {
        if (_current == null)
        {
            EnsureInitialized(owner, executionOptions);
        }

        return _current;
    }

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
    /// The codes of the known functions (<see cref="KnownFunctions"/>) that the requirements in
    /// use license to the running application, whatever else is authorized; none without a valid
    /// licence.
    /// </summary>
    public static IReadOnlyCollection<string> GetAbsoluteMimumAuthorizations(GlobalState owner, ExecutionOptions executionOptions)
    {
        IFunctionLicenseRequirements requirements = GetCurrent(owner, executionOptions);
        Application application = Application.GetMyApp(owner, executionOptions, true);

        return KnownFunctions.GetAllFunctions(owner, executionOptions)
            .Where(functionCode => requirements.IsLicensed(owner, executionOptions, application, functionCode))
            .ToList();
    }

    /// <summary>
    /// The base holds no requirements, so there is nothing to reload; derived classes reload theirs.
    /// </summary>
    public virtual void ReinitializeRequirements(GlobalState owner, ExecutionOptions executionOptions)
    {
    }

    /// <summary>
    /// The answer comes from the licence system in use: a function is licensed, changes included,
    /// only while it holds a valid licence. Without one nothing is licensed.
    /// </summary>
    public virtual bool IsLicensed(GlobalState owner, ExecutionOptions executionOptions, Application currentApplication, string functionCode, out bool allowEdit)
    {
        bool isLicensed = LicenseUtility.GetIsLicenseValid(owner, executionOptions);

        allowEdit = isLicensed;

        return isLicensed;
    }

    /// <summary>
    /// Whether the function is licensed to the application; see the overload with allowEdit.
    /// </summary>
    public bool IsLicensed(GlobalState owner, ExecutionOptions executionOptions, Application currentApplication, string functionCode)
    {
        return IsLicensed(owner, executionOptions, currentApplication, functionCode, out _);
    }

    /// <summary>
    /// The licence modules that each function requires, by function code, as the application registers them.
    /// </summary>
    private readonly Dictionary<string, string[]> requirements = new(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// The requirement of a function that needs no licence module.
    /// </summary>
    protected static readonly string[] RequiresNothing = new string[0];

    /// <summary>
    /// Registers the licence modules that a function requires, in place of an earlier registration of it.
    /// </summary>
    protected void AddOrReplaceRequirement(GlobalState owner, ExecutionOptions executionOptions, string functionCode, string[] requiredModules)
    {
        requirements[functionCode] = requiredModules;
    }
}
