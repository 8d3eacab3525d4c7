/*
 * Desktop variant of the scripting helper: scripts start in the folder of the top-level assembly,
 * and path validation performs no check.
 */
using System.IO;
using Draritix.Basics;

namespace Draritix.Data;

public sealed class DesktopScriptingHelper : ScriptingHelperBase
{
    protected override string InitialWorkingDirectory(GlobalState owner,
                                                      ExecutionOptions executionOptions)
    {
        // Keeps only the folder part of the assembly path, so C:\app\run.exe gives C:\app.
        return Path.GetDirectoryName(AssemblyInfo.GetTopLevelAssemblyLocation(owner, executionOptions));
    }

    protected override void ValidatePath(GlobalState owner,
                                         ExecutionOptions executionOptions,
                                         string path)
    {
        // No limitations on the filesystem.
    }
}
