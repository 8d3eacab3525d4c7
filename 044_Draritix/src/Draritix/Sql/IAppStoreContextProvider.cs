namespace Draritix.Data;

using Draritix.Basics;

#nullable enable

/// <summary>
/// The cloud integration of an application of the Draritix Cloud app store, which knows the
/// installation the operation runs for. The hosting application hands it in through the execution
/// options under the key "Draritix.Data.Interfaces.CloudIntegration".
/// </summary>
public interface IAppStoreContextProvider
{
    /// <summary>
    /// The application, user, organisation and data containers of the installation the operation
    /// runs for; null outside an installation.
    /// </summary>
    AppStoreContext? GetAppStoreContext(GlobalState owner, ExecutionOptions executionOptions);
}
