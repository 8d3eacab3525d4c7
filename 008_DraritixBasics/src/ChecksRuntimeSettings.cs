using System.Collections.Generic;

namespace Draritix.Basics;

/// <summary>
/// Which internal consistency checks run. Every property has a fallback.
/// </summary>
[JsonDocumentation("Settings of the internal consistency checks of the engine and of the start-up.",
                   Title          = "Checks Runtime Settings",
                   AvailableSince = "27.1")]
public class ChecksRuntimeSettings
{
    /// <summary>
    /// Keys are compared ignoring case, so "ITGENRST046" and "itgenrst046" name the same check. Two
    /// keys that differ only in case collide here, and the later one wins when entries are added by
    /// indexer.
    /// </summary>
    private Dictionary<string, bool> _byMessageCode = new Dictionary<string, bool>(System.StringComparer
                                                                                        .OrdinalIgnoreCase);

    /// <summary>
    /// Switches every internal consistency check on or off at once. Fallback: each check has its own default.
    /// </summary>
    [JsonDocumentation("Switches every internal consistency check on or off at once. When absent each"
                       + " check has its own default, and ByMessageCode can change one.",
                       Example        = "true",
                       AvailableSince = "27.1")]
    public bool? AllEnabled { get; set; }

    /// <summary>
    /// Whether one check runs, by the message code which the warning of the check carries, such as `itgenrst046`. Only
    /// on the advice of support. Ignored when AllEnabled has a value.
    /// </summary>
    [JsonDocumentation("Whether one check runs, by the message code of the check, such as itgenrst046. Only on the "
                       + "advice of support. Ignored when AllEnabled has a value.",
                       Example        = "{ \"itgenrst046\": true }",
                       AvailableSince = "27.1")]
    public Dictionary<string, bool> ByMessageCode
    {
        get => _byMessageCode;
        // The setter replaces the dictionary as given, so a deserialized or assigned dictionary
        // keeps its own comparer. Case-insensitive lookup then holds only if that dictionary was
        // built with one. Assigning null is not guarded.
        set => _byMessageCode = value;
    }
}
