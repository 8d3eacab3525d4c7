/*
 * Builds WixSharp installer entities from files on disk. GetWixFilesOfTypeFromFolderCollection is
 * the core: it scans one folder level and turns each matching file into a File, or an Assembly for
 * DLLs. It then recurses into subfolders and wraps each non-empty one in a Dir. The public array
 * and overload wrappers all funnel into it. CombineWixEntities merges two such trees, merging Dirs
 * that have the same name. The NewDir helpers create and log the directory entities.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Draritix.Deploy.Runtime;

using WixSharp;

using File = WixSharp.File;

namespace Draritix.Deploy
{
  public class WixSharpUtility
  {
    /// <summary>
    /// Both separator kinds are trimmed, so a relative path never starts with '\' or '/'.
    /// </summary>
    private static char[] directorySeparatorChars = new char[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };

    /// <summary>
    /// Returns an empty array instead of throwing when the folder is unset or missing, so callers
    /// can enumerate optional folders without checks.
    /// </summary>
    public static IEnumerable<string> EnumerateFilesNull(
      string searchFolder,
      string extension,
      SearchOption searchOption
    )
    {
      if (searchFolder == null || string.IsNullOrEmpty(searchFolder))
      {
        return new string[0];
      }

      if (!Directory.Exists(searchFolder))
      {
        return new string[0];
      }

      // The extension is used as a search pattern such as "*.dll". The enumeration is lazy, so I/O
      // errors surface while iterating, not here.
      return Directory.EnumerateFiles(searchFolder, extension, searchOption);
    }

    public static IEnumerable<WixEntity> GetWixFilesOfTypeFromFolderCollection(
      SessionState sessionState,
      string startFolder,
      string extension,
      bool registerInGac,
      bool recurseDirectories,
      bool includeNonAssemblyDllFiles,
      string cumulativePath,
      string context
    )
    {
      // An unset start folder yields an empty list, but a folder that is set and missing throws
      // below.
      if (startFolder == null || string.IsNullOrEmpty(startFolder))
      {
        return new List<WixEntity>();
      }

      // The absolute form matches the absolute paths Directory.GetFiles returns, so
      // GetFullNameRelativeTo can strip it as a prefix.
      string fullStartFolder = Path.GetFullPath(startFolder);

      if (!Directory.Exists(fullStartFolder))
      {
        throw new DeployException(sessionState, "itgenmsj424", $"The directory '{fullStartFolder}' does not exist for context '{context}'.");
      }

      var result =
        new List<WixEntity>();

      // Only the current level is scanned; subfolders are handled by the recursion below, so each
      // level becomes its own Dir.
      foreach (var file in Directory.GetFiles(fullStartFolder, extension, SearchOption.TopDirectoryOnly))
      {
        // Internal-only files are skipped before any ID is generated for them.
        bool isInternalOnly = Utility.IsInternalOnlyFileNamePath(sessionState, file);

        if (isInternalOnly)
        {
          continue;
        }

        // The file sits directly in fullStartFolder, so this is just the file name: "C:\out\a.dll"
        // against "C:\out" gives "a.dll".
        string targetFileNamePath = GetFullNameRelativeTo(sessionState, file, fullStartFolder);

        // For the top level, cumulativePath is null, so the raw ID text is
        // "WixSharpUtility..a.dll"; in subfolder "sub" it is "WixSharpUtility.sub.a.dll".
        Id id =
          SystemUtility.GetValidWixId(sessionState, $"WixSharpUtility.{cumulativePath}.{targetFileNamePath}", context);

        // The test is case-sensitive, so a file ending in ".DLL" takes the plain File branch.
        if (file.EndsWith(".dll"))
        {
          bool useNGenNativeImages = Utility.IsOptimizableUsingNgen(sessionState, file);

          // Alleen toevoegen als het niet NGEN (a.k.a. Native Image) is geconfigureerd of het dan geoptimaliseerd kan worden.
          if (includeNonAssemblyDllFiles
              ||
              useNGenNativeImages)
          {
            // Only set NativeImage when it is possible.
            List<WixEntity> extra =
              new List<WixEntity>();

            if (useNGenNativeImages)
            {
              NativeImage nativeImage =
                new NativeImage
                {
                  Platform = NativeImagePlatform.all
                };

              extra.Add(nativeImage);
            }

            WixEntity[] extraArray =
              extra.ToArray();

            // The Assembly carries the registerInGac flag and, when set, the NativeImage child;
            // its target name keeps the original file name.
            Assembly assembly =
              new Assembly(id, file, registerInGac, extraArray)
              {
                TargetFileName = targetFileNamePath
              };

            result.Add(assembly);
          }
        }
        else
        {
          File wixFile =
            new File(id, file)
            {
              TargetFileName = targetFileNamePath
            };

          result.Add(wixFile);
        }
      }

      if (recurseDirectories)
      {
        var subFolders =
          Directory.GetDirectories(fullStartFolder, "*", SearchOption.TopDirectoryOnly);

        foreach (var subFolder in subFolders)
        {
          var relativeFolderName =
            GetFullNameRelativeTo(sessionState, subFolder, fullStartFolder);

          // An empty relative name would mean the subfolder equals the start folder, which would
          // give invalid IDs and directory names.
          if (string.IsNullOrEmpty(relativeFolderName) || relativeFolderName == null)
          {
            throw new DeployException(sessionState, "itgenmsj432", $"Could not extra relative sub-folder name from '{subFolder}' using '{fullStartFolder}' for context '{context}'.");
          }

          // Dotted path of folder names for IDs: "sub" at the first level, then "sub.inner" one
          // level deeper.
          var cumulativePathLocal =
            string.IsNullOrEmpty(cumulativePath) || cumulativePath == null
              ? relativeFolderName
              : $"{cumulativePath}.{relativeFolderName}";

          var nestedFolders =
            GetWixFilesOfTypeFromFolderCollection(sessionState, subFolder, extension, registerInGac, recurseDirectories, includeNonAssemblyDllFiles, cumulativePathLocal, context);

          // Assembly derives from File in WixSharp, so assemblies are kept here; entities that are
          // neither File nor Dir are not carried into the Dir.
          var nestedFiles =
            nestedFolders.OfType<File>().ToArray();

          var nestedDirectories =
            nestedFolders.OfType<Dir>().ToArray();

          // Subfolders without matching files, directly or below, produce no Dir, so empty folders
          // are not installed.
          if (nestedFiles.Length > 0 || nestedDirectories.Length > 0)
          {
            // The Dir ID text repeats the folder name, for example "WixSharpUtility.sub.sub", and
            // the folder name becomes the target path.
            var dir =
              NewDir(sessionState, (string)SystemUtility.GetValidWixId(sessionState, $"WixSharpUtility.{cumulativePathLocal}.{relativeFolderName}", "itgenmsj795"), relativeFolderName);

            dir.Files = nestedFiles;
            dir.Dirs = nestedDirectories;

            result.Add(dir);
          }
        }
      }

      // The count covers all entries at this level, Dirs included.
      LogUtility.LogLine(sessionState, $"Found {result.Count:N0} assemblies with extension '{extension}' in the folder '{fullStartFolder}' for context '{context}'.", "itgenmsi734");

      return result;
    }

    /// <summary>
    /// Lists only file names that occur two or more times, sorted by name, with each entry's
    /// source, ID and target, to show which folders the duplicates came from.
    /// </summary>
    private static void LogWixEntities(SessionState sessionState, IEnumerable<WixEntity> wixEntites)
    {
      foreach (var wixGroup in wixEntites.GroupBy(x => Path.GetFileName(x.Name)).Where(y => y.Count() >= 2).OrderBy(z => z.Key))
      {
        LogUtility.LogLine(sessionState, $"Found '{wixGroup.Key}':", "itgenmsj211");

        // Rijen per bestand tonen om te zien waar uit welke directory deze kwam
        // zodat kan worden bepaald of dit een probleem is of niet.
        foreach (WixSharp.Assembly wixGroupItem in wixGroup)
        {
          LogUtility.LogLine(sessionState, $"{wixGroupItem.Name}, ID {wixGroupItem.Id}, target {wixGroupItem.TargetFileName}", "itgenmsj212");
        }
      }
    }

    /// <summary>
    /// Returns group1's entries followed by group2's. A Dir in group2 whose name matches a Dir
    /// already in the result is merged into it recursively instead of being added; all other
    /// entries are appended.
    /// </summary>
    public static IEnumerable<WixEntity> CombineWixEntities(
      SessionState sessionState,
      string rootFolderName,
      IEnumerable<WixEntity> group1,
      IEnumerable<WixEntity> group2
    )
    {
      LogUtility.LogLine(sessionState, $"Combine WIX entities from two groups.", "itgenmsi730");

      // ToList copies the list but not the entities, so merged Dirs from group1 are changed in
      // place and the caller's objects see the change.
      List<WixEntity> resultList =
        group1 == null
          ? new List<WixEntity>()
          : group1.ToList();

      LogUtility.LogLine(sessionState, $"The first list has {resultList.Count:N0} entries.", "itgenmsi731");

      if (group2 != null)
      {
        foreach (WixEntity wixEntity in group2)
        {
          Dir downDir =
            wixEntity as Dir;

          if (downDir != null)
          {
            LogUtility.LogLine(sessionState, $"Combine in directory '{downDir.Name}'.", "itgenmsi735");

            // Matching is by exact Name, and only the first match is used.
            Dir upDir =
              resultList
                .Where(x => x is Dir && x.Name == wixEntity.Name)
                .Cast<Dir>()
                .FirstOrDefault();

            if (upDir != null)
            {
              // Files are concatenated without removing duplicates, so the same file name can
              // appear twice in one Dir.
              upDir.Files =
                upDir.Files.Concat(downDir.Files).ToArray();

              // Both inputs are Dir arrays, so the merged result holds only Dirs and the Cast
              // below is valid.
              var upDirs =
                CombineWixEntities(sessionState, rootFolderName, upDir.Dirs, downDir.Dirs);

              // If neither side has subfolders, upDir.Dirs is left as it was.
              if (upDirs.Any())
              {
                upDir.Dirs =
                  upDirs.Cast<Dir>().ToArray();
              }
            }
            else
            {
              // A Dir with no namesake is added as it is, together with its whole subtree.
              resultList.Add(downDir);
            }
          }
          else
          {
            WixSharp.File wixFile =
              wixEntity as WixSharp.File;

            if (wixFile != null)
            {
              LogUtility.LogLine(sessionState, $"Combine in file '{wixFile.Name}'.", "itgenmsi736");
              resultList.Add(wixFile);
            }
            else
            {
              LogUtility.LogLine(sessionState, $"Combine in entity '{wixEntity.Name}'.", "itgenmsi737");
              resultList.Add(wixEntity);
            }
          }
        }
      }

      return resultList;
    }

    /// <summary>
    /// Top-level array form of the scan, with no cumulative ID prefix.
    /// </summary>
    public static WixEntity[] GetWixAssemblyFilesFromFolderArray(
      SessionState sessionState,
      string sourceFolder,
      string extension,
      bool registerInGac,
      bool recurseDirectories,
      bool includeNonAssemblyDllFiles,
      string context
    )
    {
      return GetWixFilesOfTypeFromFolderCollection(sessionState, sourceFolder, extension, registerInGac, recurseDirectories, includeNonAssemblyDllFiles, null, context).ToArray();
    }

    /// <summary>
    /// Fixed settings: no GAC registration, and every non-internal DLL becomes an Assembly even
    /// without NGen.
    /// </summary>
    public static IEnumerable<WixEntity> GetWixFilesOfTypeFromFolderCollection(
      SessionState sessionState,
      string searchFolder,
      string extension,
      bool recurseDirectories,
      string context
    )
    {
      return GetWixFilesOfTypeFromFolderCollection(sessionState, searchFolder, extension, false, recurseDirectories, true, null, context).ToArray();
    }

    /// <summary>
    /// Strips the directory prefix and any leading separators: "C:\out\bin\a.dll" against "C:\out"
    /// gives "bin\a.dll"; a path outside the directory comes back unchanged.
    /// </summary>
    private static string GetFullNameRelativeTo(SessionState sessionState, string fullDestinationPathFileName, string fullInstallationDirectory)
    {
      if (string.IsNullOrEmpty(fullInstallationDirectory) || fullInstallationDirectory == null)
      {
        // Not relative to anything - all directories.
        return fullDestinationPathFileName;
      }

      if (string.IsNullOrEmpty(fullDestinationPathFileName) || fullDestinationPathFileName == null)
      {
        return fullDestinationPathFileName;
      }

      if (fullDestinationPathFileName.StartsWith(fullInstallationDirectory))
      {
        return
          fullDestinationPathFileName.Substring(fullInstallationDirectory.Length).TrimStart(directorySeparatorChars);
      }

      return fullDestinationPathFileName;
    }

    public static WixEntity[] GetWixFilesOfTypeFromFolderArray(
      SessionState sessionState,
      string sourceFolder,
      string extension,
      bool recurseDirectories,
      string context
    )
    {
      return GetWixFilesOfTypeFromFolderCollection(sessionState, sourceFolder, extension, recurseDirectories, context).ToArray();
    }

    /// <summary>
    /// Overload with an explicit ID; the target path must be non-empty or it throws.
    /// </summary>
    public static Dir NewDir(SessionState sessionState, string contextCode, Id id, string targetPath, params WixEntity[] items)
    {
      if (string.IsNullOrEmpty(targetPath))
      {
        throw new DeployException(sessionState, "itgenmsj585", $"Missing target path for ID '{id}'.");
      }

      Dir result =
        new Dir(id, targetPath, items);

      // The check runs after construction, so it sees the Dir's final ID and name.
      SystemUtility.IsDirIdValid(sessionState, result);

      // When items is null, the count prints as empty text.
      LogUtility.LogLine(sessionState, $"Created new WIX directory in context {contextCode} with ID {result.Id} on '{result.Name}' for path '{targetPath}' with {items?.Length:N0} items.", "itgenmsj588");

      return
        result;
    }

    /// <summary>
    /// WixSharp generates the ID here, and the log line marks it as generated.
    /// </summary>
    public static Dir NewDir(SessionState sessionState, string contextCode, string targetPath, params WixEntity[] items)
    {
      if (string.IsNullOrEmpty(targetPath))
      {
        throw new DeployException(sessionState, "itgenmsj586", "Missing target path.");
      }

      Dir result =
        new Dir(targetPath, items);

      SystemUtility.IsDirIdValid(sessionState, result);

      LogUtility.LogLine(sessionState, $"Created new WIX directory in context {contextCode} with generated ID {result.Id} on '{result.Name}' for path '{targetPath}' with {items?.Length:N0} items.", "itgenmsj587");

      return
        result;
    }
  }
}
