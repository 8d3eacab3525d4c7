using Draritix.Basics;
using Draritix.Data;
using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// The kinds of media of an application in the app store.
/// </summary>
public static class ApplicationMediaKinds
{
    /// <summary>
    /// A screenshot.
    /// </summary>
    public const string Screenshot = "SCREENSHOT";

    /// <summary>
    /// A video.
    /// </summary>
    public const string Video = "VIDEO";

    /// <summary>
    /// All kinds.
    /// </summary>
    public static readonly string[] All = [Screenshot, Video];
}
