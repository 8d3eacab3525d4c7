namespace Draritix.Basics;

/// <summary>
/// Describes the state type.
/// </summary>
public enum GlobalStateType
{
    /// <summary>
    /// Unknown.
    /// </summary>
    Unset,

    /// <summary>
    /// Windows Presentation Framework UI.
    /// </summary>
    Wpf,

    /// <summary>
    /// Standard ASP.NET Core.
    /// </summary>
    AspNetCore,

    /// <summary>
    /// Normal with extension method.
    /// </summary>
    ExtensionMethod,

    /// <summary>
    /// Initiated from a property.
    /// </summary>
    Property,

    /// <summary>
    /// Initiated automatically.
    /// </summary>
    Auto,

    /// <summary>
    /// From an event handler.
    /// </summary>
    Event,

    /// <summary>
    /// Initiated through constructor.
    /// </summary>
    Constructor,

    /// <summary>
    /// Initiated through destructor.
    /// </summary>
    Destructor,

    /// <summary>
    /// Windows Forms user interface, deprecated.
    /// </summary>
    WindowsForms,

    /// <summary>
    /// Boot state, the software is starting.
    /// </summary>
    BootState,

    /// <summary>
    /// Was missing - impossible.
    /// </summary>
    Missing,
    
    /// <summary>
    /// From a method member.
    /// </summary>
    Method,
    
    /// <summary>
    /// From a command line window.
    /// </summary>
    CommandLine
}
