namespace Draritix.Basics;

/// <summary>
/// Global state: the owner passed as first argument to nearly every call. It records how the call
/// was started (<see cref="GlobalStateType"/>), from where, and the session it belongs to.
/// </summary>
public sealed class GlobalState
{
    /// <summary>
    /// Unique identifier of this process, the same for all owners created in it.
    /// </summary>
    public static Guid ProcessUid { get; } = Guid.NewGuid();

    private GlobalState(GlobalStateType kind, string source, string name, string sessionId = null, object wpfOwner = null, object windowsFormsOwner = null)
    {
        Kind              = kind;
        Source            = source;
        Name              = name;
        SessionId         = sessionId;
        WpfOwner          = wpfOwner;
        WindowsFormsOwner = windowsFormsOwner;
    }

    /// <summary>
    /// How the call was started.
    /// </summary>
    public GlobalStateType Kind { get; }

    /// <summary>
    /// Where the owner was created, such as a class or file; may be empty.
    /// </summary>
    public string Source { get; }

    /// <summary>
    /// Name of the member or variable that created the owner.
    /// </summary>
    public string Name { get; }

    /// <summary>
    /// Session of the user, when the owner was created for a session.
    /// </summary>
    public string SessionId { get; }

    /// <summary>
    /// The WPF window that owns the call, when started from WPF.
    /// </summary>
    public object WpfOwner { get; }

    /// <summary>
    /// The Windows Forms control that owns the call, when started from Windows Forms.
    /// </summary>
    public object WindowsFormsOwner { get; }

    /// <summary>
    /// The Entra ID refresh token of the sign-in, as user@tenant:token, to keep in the user settings.
    /// </summary>
    public string EntraRefreshToken { get; set; }

    /// <summary>
    /// Whether the user settings are to be written because a sign-in changed them.
    /// </summary>
    public bool UpdateUserSettings { get; set; }

    public static GlobalState ForAuto() => ForAuto(null, null);

    public static GlobalState ForAuto(string name) => ForAuto(null, name);

    public static GlobalState ForAuto(string source, string name) => new GlobalState(GlobalStateType.Auto, source, name);

    public static GlobalState ForMethod() => ForMethod(null);

    public static GlobalState ForMethod(string name) => new GlobalState(GlobalStateType.Method, null, name);

    public static GlobalState ForProperty(string name) => new GlobalState(GlobalStateType.Property, null, name);

    public static GlobalState ForEvent() => ForEvent(null);

    public static GlobalState ForEvent(string name) => new GlobalState(GlobalStateType.Event, null, name);

    public static GlobalState ForConstructor(string name) => new GlobalState(GlobalStateType.Constructor, null, name);

    public static GlobalState ForDestructor(string name) => new GlobalState(GlobalStateType.Destructor, null, name);

    public static GlobalState ForSource() => new GlobalState(GlobalStateType.ExtensionMethod, null, null);

    public static GlobalState FromBootState() => new GlobalState(GlobalStateType.BootState, null, null);

    public static GlobalState FromAspNetCore(string name) => new GlobalState(GlobalStateType.AspNetCore, null, name);

    public static GlobalState FromAspNetCoreSession(string sessionId, string name) => new GlobalState(GlobalStateType.AspNetCore, null, name, sessionId);

    public static GlobalState FromAspNetFramework(string sessionId, string name) => new GlobalState(GlobalStateType.AspNetCore, null, name, sessionId);

    public static GlobalState ForWpf(object window, string name) => new GlobalState(GlobalStateType.Wpf, null, name, null, window);

    public static GlobalState ForWinForms(object control, string name) => new GlobalState(GlobalStateType.WindowsForms, null, name, null, null, control);

    /// <summary>
    /// The same global state for another session.
    /// </summary>
    public GlobalState Clone(string sessionId) => new GlobalState(Kind, Source, Name, sessionId, WpfOwner, WindowsFormsOwner);

    public override string ToString() => string.IsNullOrEmpty(Source) ? $"{Kind} {Name}" : $"{Kind} {Source}.{Name}";

    /// <summary>
    /// The text of a value for a message of this state, safe to call on any value: its text, or its type's name when
    /// the value fails to give one; null for null (the Exact Online provider lists ambiguous names with it).
    /// </summary>
    public string? Safeguard<T>(T value)
    {
        try
        {
            return value?.ToString();
        }
        catch (Exception)
        {
            return typeof(T).Name;
        }
    }
}
