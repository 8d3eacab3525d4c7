/*
 * Resolves the folders a deploy run works in and caches the two that need searching. The workspace
 * path comes from an environment variable, else from walking upward from the master folder (two
 * levels above the process current directory) to a folder named "ws" or starting with "ws-", else
 * from a fixed fallback; it must exist or a DeployException is thrown. The configuration path
 * comes from its own environment variable or defaults to "cfg" under the workspace, so resolving
 * it always resolves the workspace first. Most other helpers join fixed subfolder names onto the
 * workspace or master folder, and one probes installed .NET reference pack folders.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Draritix.Deploy.Runtime;

namespace Draritix.Deploy
{
  /// <summary>
  /// Folder locations.
  /// </summary>
  public static class FolderLocations
  {
    private const String ENV_CFG_PATH = "DRARITIX_DEPLOY_CONFIGURATION_PATH";
    private const String ENV_WS_PATH  = "DRARITIX_DEPLOY_WORKSPACE_PATH";

    /// <summary>
    /// Last resort when neither the environment variable nor the upward search yields a workspace;
    /// it still has to exist on disk.
    /// </summary>
    private const String FALLBACK_WS_PATH = @"c:\ws";

    /// <summary>
    /// Stays null until a resolution succeeds; a call that throws leaves it null, so the next call
    /// retries the whole lookup.
    /// </summary>
    private static String _draritixPath          = null;
    private static readonly object _draritixPathLock = new object();

    /// <summary>
    /// Same caching rule as the configuration path: set only after every check passes, otherwise
    /// left null for a retry.
    /// </summary>
    private static String _workspacePath          = null;
    private static readonly object _workspacePathLock = new object();

    /// <summary>
    /// Returns the Draritix.Deploy configuration path which may exist.
    /// </summary>
    /// <returns>Path.</returns>
    public static string GetDeployConfigurationPath(SessionState sessionState)
    {
      // Double-checked locking: the outer test skips the lock once a value is cached, and the
      // inner test stops a second waiting thread from resolving again.
      if (String.IsNullOrEmpty(_draritixPath))
      {
        lock (_draritixPathLock)
        {
          if (String.IsNullOrEmpty(_draritixPath))
          {
            string pathFromEnv = Environment.GetEnvironmentVariable(ENV_CFG_PATH);

            // Built before the variable is inspected, so the workspace is resolved, and its
            // exceptions can surface, even when the variable is set; the value also feeds both
            // error messages.
            string pathFallback = Path.Combine(GetWorkspacePath(sessionState), "cfg");

            if (!String.IsNullOrEmpty(pathFromEnv))
            {
              // A variable that is set but points at a missing folder is an error rather than a
              // silent fall back to the default.
              if (!Directory.Exists(pathFromEnv))
              {
                throw new DeployException(sessionState, "itgenmsi891", $@"The configuration path for Draritix Deploy defined in environment variable '{ENV_CFG_PATH}' does not exist. Either create the folder '{pathFromEnv}', change the path the variable points to or remove the variable value to fall back to the default path '{pathFallback}'.");
              }

              LogUtility.LogLine(sessionState, $"Found existing configuration path at '{pathFromEnv}' specified using environment variable '{ENV_CFG_PATH}'.", "itgenmsi604");
            }

            // An empty variable counts as unset, e.g. an empty value makes this the workspace path
            // plus "cfg".
            String draritixPath = string.IsNullOrEmpty(pathFromEnv) ? pathFallback : pathFromEnv;

            // With the fallback chosen this catches a workspace that has no "cfg" subfolder.
            if (!Directory.Exists(draritixPath))
            {
              throw new DeployException(sessionState, "itgenmsi892", $@"The configuration path for Draritix Deploy can not be determined. Define the path in environment variable '{ENV_CFG_PATH}' or use the default folder '{pathFallback}'.");
            }

            _draritixPath = draritixPath;
          }
        }
      }

      return _draritixPath;
    }

    /// <summary>
    /// Returns the ws path which may exist.
    /// </summary>
    /// <returns>Path.</returns>
    public static string GetWorkspacePath(SessionState sessionState)
    {
      // Same double-checked locking pattern as the configuration path, with its own lock object.
      if (String.IsNullOrEmpty(_workspacePath))
      {
        lock (_workspacePathLock)
        {
          if (String.IsNullOrEmpty(_workspacePath))
          {
            // An empty value is treated like an unset variable in the tests that follow.
            string pathDeleteIt = Environment.GetEnvironmentVariable(ENV_WS_PATH);

            if (!String.IsNullOrEmpty(pathDeleteIt))
            {
              if (!Directory.Exists(pathDeleteIt))
              {
                throw new DeployException(sessionState, "itgenmsi893", $@"The workspace path for Draritix Deploy defined in environment variable '{ENV_WS_PATH}' does not exist. Either create the folder '{pathDeleteIt}', change the path the variable points to or remove the variable value to fall back to the default path '{FALLBACK_WS_PATH}'.");
              }

              LogUtility.LogLine(sessionState, $"Found existing workspace path at '{pathDeleteIt}' specified using environment variable '{ENV_WS_PATH}'.", "itgenmsi605");
            }
            else
            {
              LogUtility.LogLine(sessionState, $"The workspace path is not specified using environment variable '{ENV_WS_PATH}'.", "itgenmsi606");
            }

            // Upward search, e.g. current directory C:\ws-dev\repo\build\bin gives master folder
            // C:\ws-dev\repo; "repo" does not match, its parent "ws-dev" does, so C:\ws-dev
            // becomes the workspace.
            if (String.IsNullOrEmpty(pathDeleteIt))
            {
              // Look for parent folder exactly on 'ws' or starting with 'ws-'.
              String masterFolder  = FolderLocations.GetMasterFolder();
              var    masterFolderDi = new DirectoryInfo(masterFolder);
              bool   isFound        = false;

              while (!isFound)
              {
                // Names are compared case-sensitively, so a folder named "WS" does not match.
                if (masterFolderDi.Name == "ws" || masterFolderDi.Name.StartsWith("ws-"))
                {
                  pathDeleteIt = masterFolderDi.FullName;
                  isFound      = true;
                }
                else if (masterFolderDi.Parent != null)
                {
                  masterFolderDi = masterFolderDi.Parent;
                }
                else
                {
                  // Reached the drive root without a match; null hands control to the fixed
                  // fallback below.
                  pathDeleteIt = null;
                  isFound      = true;
                }
              }

              if (!String.IsNullOrEmpty(pathDeleteIt))
              {
                LogUtility.LogLine(sessionState, $"Found workspace path by searching upward for exact match on 'ws' or starts with on 'ws-' on '{masterFolder}': {pathDeleteIt}", "itgenmsi681");
              }
              else
              {
                LogUtility.LogLine(sessionState, $"Found no workspace path by searching upward for exact match on 'ws' or starts with on 'ws-' on '{masterFolder}'.", "itgenmsi607");
              }
            }

            if (String.IsNullOrEmpty(pathDeleteIt))
            {
              pathDeleteIt = FALLBACK_WS_PATH;

              LogUtility.LogLine(sessionState, $"Fell back to default workspace path '{pathDeleteIt}'. Set '{ENV_WS_PATH}' to deviate.", "itgenmsi608");
            }

            if (pathDeleteIt == null || String.IsNullOrEmpty(pathDeleteIt))
            {
              throw new DeployException(sessionState, "itgenmsi894", $@"The workspace path for Draritix Deploy can not be found. Define the path in environment variable '{ENV_WS_PATH}', use a parent folder with name 'ws' or starting with 'ws-', or use the default folder '{FALLBACK_WS_PATH}'.");
            }

            // ReSharper disable once AssignNullToNotNullAttribute
            if (!Directory.Exists(pathDeleteIt))
            {
              throw new DeployException(sessionState, "itgenmsi895", $@"The workspace path for Draritix Deploy is invalid. Define the path in environment variable '{ENV_WS_PATH}', use a parent folder with name 'ws' or starting with 'ws-', or use the default folder '{FALLBACK_WS_PATH}' instead of '{pathDeleteIt}'.");
            }

            _workspacePath = pathDeleteIt;
          }
        }
      }

      return _workspacePath;
    }


    /// <summary>
    /// Returns the Fenladex root folder.
    /// </summary>
    /// <param name="sessionState">Session state.</param>
    /// <returns>The absolute path to the fenladex folder.</returns>
    public static String GetFenladexRootFolder([CanBeNull] SessionState sessionState)
    {
      // The joined path is not checked for existence; only workspace resolution can throw here.
      String workspacePath = GetWorkspacePath(sessionState);

      String fenladexRootFolder = Path.Combine(workspacePath, "fenladex");

      return fenladexRootFolder;
    }

    /// <summary>
    /// Returns the Bubs root folder.
    /// </summary>
    /// <param name="sessionState">Session state.</param>
    /// <returns>The absolute path to the bubs folder.</returns>
    public static String GetBubsRootFolder([CanBeNull] SessionState sessionState)
    {
      // Same pattern as the other root folders: workspace plus a fixed name, existence unchecked.
      var workspacePath = GetWorkspacePath(sessionState);

      var bubsRootFolder = Path.Combine(workspacePath, "bubs");

      return bubsRootFolder;
    }

    /// <summary>
    /// Returns the Draritix.Deploy root folder.
    /// </summary>
    /// <param name="sessionState">Session state.</param>
    /// <returns>The absolute path to the Draritix.Deploy folder.</returns>
    public static String GetDraritixDeployRootFolder([CanBeNull] SessionState sessionState)
    {
      // Workspace plus "Draritix.Deploy"; the folder may not exist.
      String workspacePath = GetWorkspacePath(sessionState);

      String draritixDeployRootFolder = Path.Combine(workspacePath, "Draritix.Deploy");

      return draritixDeployRootFolder;
    }

    /// <summary>
    /// Returns the distribute root folder.
    /// </summary>
    /// <param name="sessionState">Session state.</param>
    /// <returns>The absolute path to the distribute folder.</returns>
    public static String GetDistributeRootFolder([CanBeNull] SessionState sessionState)
    {
      // Workspace plus "distribute"; the folder may not exist.
      String workspacePath = GetWorkspacePath(sessionState);

      String distributeRootFolder = Path.Combine(workspacePath, "distribute");

      return distributeRootFolder;
    }

    /// <summary>
    /// The master folder is two levels above the current directory.
    /// </summary>
    /// <returns>String.</returns>
    public static String GetMasterFolder()
    {
      // Not cached, so it follows the process current directory at call time, e.g. C:\a\b\c yields
      // C:\a.
      String currentFolder = System.Environment.CurrentDirectory;

      String masterFolder = Directory.GetParent(currentFolder)
        .Parent // out
        .FullName;

      return masterFolder;
    }

    public static String GetProductVersionFilePath([CanBeNull] SessionState sessionState)
    {
      // The master folder is tried first; the workspace is resolved only when no file is found
      // there, so workspace errors can only arise on that second step.
      String masterPath          = GetMasterFolder();
      String masterPathProduct   = Path.Combine(masterPath, @"product-version.json");

      if (File.Exists(masterPathProduct))
      {
        return masterPathProduct;
      }

      String wsPath = FolderLocations.GetWorkspacePath(sessionState);

      String wsPathProduct = Path.Combine(wsPath, @"product-version.json");

      if (File.Exists(wsPathProduct))
      {
        return wsPathProduct;
      }

      // Both candidate paths are reported so the caller can see where the file was looked for.
      throw new DeployException(sessionState, "itgenmsi896", $"Can not find version file as '{masterPathProduct}' or '{wsPathProduct}'.");
    }

    public static String GetSolutionFolder([CanBeNull] SessionState sessionState, string solutionPathLastElement)
    {
      var masterFolder = GetMasterFolder();

      var solutionsFolder = Path.Combine(masterFolder, "solutions");

      String fullPathSolutionFolder;

      // A null or empty last element selects the "solutions" folder itself.
      if (string.IsNullOrEmpty(solutionPathLastElement))
      {
        fullPathSolutionFolder = solutionsFolder;
      }
      else
      {
        fullPathSolutionFolder = Path.Combine(solutionsFolder, solutionPathLastElement);
      }

      // ReSharper disable once AssignNullToNotNullAttribute
      if (!Directory.Exists(fullPathSolutionFolder))
      {
        throw new DeployException(sessionState, "itgenmsi897", $@"The solution folder '{fullPathSolutionFolder}' does not exist. It was calculated from master folder '{masterFolder}' and path last element '{solutionPathLastElement}'.");
      }

      return fullPathSolutionFolder;
    }

    public static String GetSourceFolder()
    {
      String masterFolder = FolderLocations.GetMasterFolder();

      // Master folder plus "src", with no existence check.
      var sourceFolder = Path.Combine(masterFolder, "src");

      return sourceFolder;
    }

    public static String GetFrameworkFolder()
    {
      // Fixed reference assembly location for .NET Framework 4.8; it is not checked for existence.
      var frameworkFolder = @"C:\Program Files (x86)\Reference Assemblies\Microsoft\Framework\.NETFramework\v4.8";

      return frameworkFolder;
    }

    /// <summary>
    /// See https://docs.microsoft.com/en-us/dotnet/core/packages.
    /// Note: The first element has always precedence.
    /// </summary>
    public static List<string> GetCoreRefFolders(
      [CanBeNull] SessionState sessionState,
      bool                     includeApp,
      bool                     includeAspNet,
      bool                     includeWindowsApp)
    {
      // Maps a reference pack name to target framework versions, each with candidate patch
      // versions listed newest first.
      var searchPaths =
        new Dictionary<string, Dictionary<string, List<string>>>();

      if (includeAspNet)
      {
        var versions = new Dictionary<string, List<string>>();
        versions.Add("6.0", new List<string> { "6.0.36", "6.0.29", "6.0.25", "6.0.16" });
        versions.Add("8.0", new List<string> { "8.0.11", "8.0.4", "8.0.3", "8.0.0" });

        searchPaths.Add("Microsoft.AspNetCore.App.Ref", versions);
      }

      if (includeApp)
      {
        var versions = new Dictionary<string, List<string>>();
        versions.Add("6.0", new List<string> { "6.0.36", "6.0.29", "6.0.25", "6.0.16" });
        versions.Add("8.0", new List<string> { "8.0.11", "8.0.4", "8.0.3", "8.0.0" });

        searchPaths.Add("Microsoft.NETCore.App.Ref", versions);
      }

      if (includeWindowsApp)
      {
        var versions = new Dictionary<string, List<string>>();
        versions.Add("6.0", new List<string> { "6.0.36", "6.0.29", "6.0.25", "6.0.16" });
        versions.Add("8.0", new List<string> { "8.0.11", "8.0.4", "8.0.3", "8.0.0" });

        searchPaths.Add("Microsoft.WindowsDesktop.App.Ref", versions);
      }

      // The capacity is only an initial size; every existing folder is added, so the list can grow
      // past four.
      var validPaths = new List<string>(4);

      foreach (var componentKvp in searchPaths)
      {
        // Counted per component, so one component with matches does not cover another that has
        // none.
        int countOfValidEntries = 0;

        foreach (var versionKvp in componentKvp.Value)
        {
          foreach (var versionElement in versionKvp.Value)
          {
            // E.g. the app pack with "8.0" and "8.0.11" gives C:\Program
            // Files\dotnet\packs\Microsoft.NETCore.App.Ref\8.0.11\ref\net8.0.
            var fullPath = $@"C:\Program Files\dotnet\packs\{componentKvp.Key}\{versionElement}\ref\net{versionKvp.Key}";

            if (Directory.Exists(fullPath))
            {
              // All existing versions are kept, not just the first hit, so a machine with several
              // installed patches returns several paths per component.
              validPaths.Add(fullPath);
              countOfValidEntries++;

              LogUtility.LogLine(sessionState, $@"Found search path for net core: {fullPath}.", "itgenmsj083");
            }
            else
            {
              LogUtility.LogLine(sessionState, $@"No search path for net core at: {fullPath}.", "itgenmsj084");
            }
          }
        }

        // Each requested component needs at least one existing folder; with all three flags false
        // nothing is searched and an empty list is returned without an exception.
        if (countOfValidEntries == 0)
        {
          throw new DeployException(sessionState, "itgenmsj440", $@"No .NET Core reference folders exist for '{componentKvp.Key}'.", "Please check whether newer or other versions of the SDK should be included in FolderLocations.GetCoreRefFolders.");
        }
      }

      return validPaths;
    }
  }
}
