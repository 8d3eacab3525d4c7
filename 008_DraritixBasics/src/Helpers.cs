namespace Draritix.Basics;

/// <summary>
/// The helper services of the platform the program runs on, as registered at start in
/// <see cref="DependencyInjectionContainer"/>. A helper that is not registered raises an error
/// when used; the matching IsResolved property tells whether it is available.
/// </summary>
public static class Helpers
{
    /// <summary>
    /// Translations of texts and keys into the user's language.
    /// </summary>
    public static ITranslationsHelper Translations => Resolve<ITranslationsHelper>(nameof(Translations));

    /// <summary>
    /// Whether a translations helper is registered.
    /// </summary>
    public static bool TranslationsIsResolved => DependencyInjectionContainer.IsResolved<ITranslationsHelper>();

    /// <summary>
    /// State of the session or the process.
    /// </summary>
    public static IStateHelper State => Resolve<IStateHelper>(nameof(State));

    /// <summary>
    /// Whether a state helper is registered.
    /// </summary>
    public static bool StateIsResolved => DependencyInjectionContainer.IsResolved<IStateHelper>();

    /// <summary>
    /// Folders and files of the environment.
    /// </summary>
    public static IEnvironmentHelper Environment => Resolve<IEnvironmentHelper>(nameof(Environment));

    /// <summary>
    /// Whether an environment helper is registered.
    /// </summary>
    public static bool EnvironmentIsResolved => DependencyInjectionContainer.IsResolved<IEnvironmentHelper>();

    /// <summary>
    /// Reporting of errors on the platform.
    /// </summary>
    public static IErrorHelper Error => Resolve<IErrorHelper>(nameof(Error));

    /// <summary>
    /// Whether an error helper is registered.
    /// </summary>
    public static bool ErrorIsResolved => DependencyInjectionContainer.IsResolved<IErrorHelper>();

    /// <summary>
    /// Licence checks.
    /// </summary>
    public static ILicenseHelper License => Resolve<ILicenseHelper>(nameof(License));

    /// <summary>
    /// Whether a licence helper is registered.
    /// </summary>
    public static bool LicenseIsResolved => DependencyInjectionContainer.IsResolved<ILicenseHelper>();

    /// <summary>
    /// The operating system and its user.
    /// </summary>
    public static ISystemHelper System => Resolve<ISystemHelper>(nameof(System));

    /// <summary>
    /// Whether a system helper is registered.
    /// </summary>
    public static bool SystemIsResolved => DependencyInjectionContainer.IsResolved<ISystemHelper>();

    /// <summary>
    /// The installation identifier (DRARETRO).
    /// </summary>
    public static IDraretroHelper Draretro => Resolve<IDraretroHelper>(nameof(Draretro));

    /// <summary>
    /// Whether a DRARETRO helper is registered.
    /// </summary>
    public static bool DraretroIsResolved => DependencyInjectionContainer.IsResolved<IDraretroHelper>();

    /// <summary>
    /// The working directories of the scripts being run.
    /// </summary>
    public static Draritix.Data.IScriptingHelper Scripting => Resolve<Draritix.Data.IScriptingHelper>(nameof(Scripting));

    /// <summary>
    /// Resolves a helper with an owner named after the property asked for.
    /// </summary>
    private static T Resolve<T>(string name)
    {
        GlobalState owner = GlobalState.ForProperty(name);

        return DependencyInjectionContainer.Resolve<T>(owner, null);
    }
}
