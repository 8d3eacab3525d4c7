namespace Draritix.Basics;

/// <summary>
/// Helper for the operating system and its user; registered by the program.
/// </summary>
public interface ISystemHelper
{
    /// <summary>
    /// The Office user signed in on the machine; null when there is none.
    /// </summary>
    /// <param name="providerManager">Manager of the data providers of the caller; null for none.</param>
    OfficeUserInformation GetOfficeUser(GlobalState owner, ExecutionOptions executionOptions, IBasicProviderManager providerManager);

    /// <summary>
    /// A converter writing and reading images, such as bitmaps, as JSON on this platform; null
    /// when the platform has none.
    /// </summary>
    Newtonsoft.Json.JsonConverter GetJsonBitmapConverter(GlobalState owner, ExecutionOptions executionOptions);
}
