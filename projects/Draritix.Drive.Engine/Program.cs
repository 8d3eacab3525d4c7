using Draritix.Drive.Gateway;

namespace Draritix.Drive.Engine;

/// <summary>
/// The engine of Draritix Drive, as the app starts it (EngineLauncher): the parts hold the engine's classes but no start,
/// so this is the shortest one. The gateway loads the repository its settings name (DRARITIX_DRIVE_REPOSITORY_TYPE,
/// else RepoSettings:RepoType of appsettings.json) behind the licence, and serves the control pipe the app asks
/// (status, search, activity, licence, trace). The side of the engine that puts the repository on the disk as a
/// folder of the operating system (the cloud files of Windows) is not in the parts and is not rebuilt.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        // The app's uninstall asks the engine to undo its registrations; the engine made none here.
        if (args.Contains("--unregister"))
        {
            return 0;
        }

        var gateway = new RepositoryGateway();

        // The app ends the engine with Enter on its console (EngineLauncher.Stop).
        Console.ReadLine();

        gateway.Close();

        return 0;
    }
}
