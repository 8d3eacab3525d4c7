/*
 * Builds the installer root for a Windows desktop application on top of WindowsProjectBase.
 * GetDefaultRootEntities appends DLL, PDB, EXE and EXE.CONFIG files from the platform bin folder
 * to the base entities, with each group switched by IncludeDllFiles or IncludeExeFiles, and passes
 * each EXE through AddFileShortcut. The constructor picks the MSI merge approach from the product
 * version state and sets the Program Files install folder, memory floor, bin subfolder, both
 * include flags and the shortcut options.
 */
using System.Collections.Generic;
using System.Linq;
using Draritix.Deploy.Runtime;
using Draritix.Deploy.Specification;

namespace Draritix.Deploy
{
    /// <summary>
    /// Generates an installation for Windows applications.
    /// </summary>
    public class WindowsApplicationProject : WindowsProjectBase
    {
        /// <summary>
        /// When true, EXE and EXE.CONFIG files are added, each EXE passed through AddFileShortcut.
        /// </summary>
        public bool IncludeExeFiles { get; set; }
        /// <summary>
        /// When true, DLL and PDB files are added. Both flags are set to true by the constructor
        /// and read only when GetDefaultRootEntities runs, so changing them before then still takes
        /// effect.
        /// </summary>
        public bool IncludeDllFiles { get; set; }

        /// <summary>
        /// Calculates the entities in the root.
        /// </summary>
        /// <returns>Default entities in the client installation root.</returns>
        protected override IEnumerable<WixSharp.WixEntity> GetDefaultRootEntities(
            SessionState sessionState,
            string       platformSubFolder)
        {
            LogUtility.LogLine(sessionState, $@"Add BASE Windows application default root entities for platform sub-folder '{platformSubFolder}' in {nameof(WindowsApplicationProject)}.", "itgenmsj302");
            var baseEntities = base.GetDefaultRootEntities(sessionState, platformSubFolder);
            LogUtility.LogLine(sessionState, $@"Add Windows application default root entities for platform sub-folder '{platformSubFolder}' in {nameof(WindowsApplicationProject)}.", "itgenmsi700");

            List<WixSharp.WixEntity> sourceFiles;
            List<WixSharp.WixEntity> pdbFiles;
            // Created empty in both branches below, so it adds nothing to the result and the log
            // reports 0 XML files.
            List<WixSharp.WixEntity> sourceDebugReferences;

            if (IncludeDllFiles)
            {
                var platformBinFolder = GetPlatformBinFolder(
                    sessionState,
                    platformSubFolder);

                LogUtility.LogLine(sessionState, $@"Add DLL and related files from '{platformBinFolder}' in {nameof(WindowsApplicationProject)}.", "itgenmsj194");

                // Named constants make the helper's positional flags readable; both are false here
                // and in the EXE branch.
                const bool toCache = false;

                const bool isMsbuildProjectFile = false;

                sourceFiles =
                    WixSharpUtility.GetWixFilesOfTypeFromFolderCollection(
                            sessionState,
                            platformBinFolder,
                            "*.dll", false, toCache, isMsbuildProjectFile, null, "itgenmsj806")
                        .ToList();

                sourceDebugReferences =
                    new List<WixSharp.WixEntity>();

                pdbFiles =
                    WixSharpUtility.GetWixFilesOfTypeFromFolderCollection(
                            sessionState,
                            platformBinFolder,
                            "*.pdb", false, toCache, isMsbuildProjectFile, null, "itgenmsj842")
                        .ToList();

                LogUtility.LogLine(sessionState, $@"Add {sourceFiles.Count:N0} DLL files, {pdbFiles.Count:N0} PDB files and {sourceDebugReferences.Count:N0} XML files from '{platformBinFolder}' in {nameof(WindowsApplicationProject)}.", "itgenmsi698");
            }
            else
            {
                // With DLLs switched off, all three lists are empty rather than null, so the later
                // Concat calls still work.
                LogUtility.LogLine(sessionState, $@"Add no DLL files in {nameof(WindowsApplicationProject)}.", "itgenmsi699");
                sourceFiles = new List<WixSharp.WixEntity>();
                sourceDebugReferences = new List<WixSharp.WixEntity>();
                pdbFiles = new List<WixSharp.WixEntity>();
            }

            List<WixSharp.WixEntity> exeFiles;
            List<WixSharp.WixEntity> exeConfigFiles;

            if (IncludeExeFiles)
            {
                var platformBinFolder = GetPlatformBinFolder(
                    sessionState,
                    platformSubFolder);

                const bool toCache = false;

                const bool isMsbuildProjectFile = false;

                // Each EXE entity is replaced by what AddFileShortcut returns for it.
                exeFiles =
                    WixSharpUtility.GetWixFilesOfTypeFromFolderCollection(
                            sessionState,
                            platformBinFolder,
                            "*.exe", false, toCache, isMsbuildProjectFile, null, "itgenmsj843")
                        .Select(file => AddFileShortcut(sessionState, file))
                        .ToList();

                // Note: AddFileShortcut returns a shortcut. For the .exe.config we don't want that shortcut.
                exeConfigFiles =
                    WixSharpUtility.GetWixFilesOfTypeFromFolderCollection(
                            sessionState,
                            platformBinFolder,
                            "*.exe.config", false, toCache, isMsbuildProjectFile, null, "itgenmsj844")
                        .ToList();

                LogUtility.LogLine(sessionState, $@"Add {exeFiles.Count:N0} EXE and {exeConfigFiles.Count:N0} EXE.CONFIG files from '{platformBinFolder}' in {nameof(WindowsApplicationProject)}.", "itgenmsi697");
            }
            else
            {
                // As in the DLL branch, empty lists keep the concatenation below valid.
                LogUtility.LogLine(sessionState, $@"Add no EXE and EXE.CONFIG files in {nameof(WindowsApplicationProject)}.", "itgenmsi696");
                exeFiles = new List<WixSharp.WixEntity>();
                exeConfigFiles = new List<WixSharp.WixEntity>();
            }

            // Order in the result is DLLs, PDBs, XML references, EXEs, then EXE.CONFIG files, all
            // after the base entities.
            var binFiles =
                sourceFiles
                    .Concat(pdbFiles)
                    .Concat(sourceDebugReferences)
                    .Concat(exeFiles)
                    .Concat(exeConfigFiles);

            // ToArray materializes the whole chain here, so callers get a fixed array rather than
            // a deferred query.
            return baseEntities.Concat(binFiles).ToArray();
        }

        /// <summary>
        /// Create a basic Windows application installation specification.
        /// </summary>
        /// <param name="sessionState">Session information including session identifier.</param>
        /// <param name="productSpecification">Product specification.</param>
        public WindowsApplicationProject(
            SessionState         sessionState,
            Product productSpecification) : base(sessionState, productSpecification)
        {
            // States DEPR, PROD, RC and BETA merge by major and minor version; any other state,
            // e.g. "ALPHA", merges with All. The comparison is exact and case-sensitive, so "prod"
            // also ends up with All.
            if (
                productSpecification.ProductVersion.State == "DEPR" ||
                productSpecification.ProductVersion.State == "PROD" ||
                productSpecification.ProductVersion.State == "RC" ||
                productSpecification.ProductVersion.State == "BETA"
            )
            {
                Product.MsiMergeVersionApproach = MergeVersionApproach.MajorMinorVersion;
            }
            else
            {
                Product.MsiMergeVersionApproach = MergeVersionApproach.All;
            }

            // Example: manufacturer "M" and MSI product name "P" give %ProgramFiles%\M\P; the
            // manufacturer is taken without dots.
            Product.MsiRootInstallationFolder = @"%ProgramFiles%\" + productSpecification.ManufacturerWithoutDots + @"\" + productSpecification.GetMsiProductName(sessionState);

            // Keeps an existing value and sets 1000 only when none is set.
            Product.MinimumPhysicalMemoryMb = Product.MinimumPhysicalMemoryMb ?? 1000;

            BinSubFolder = DeploymentConfiguration.Current.PostObfuscationRelativeFolder;
            IncludeDllFiles = true;
            IncludeExeFiles = true;

            // Auto-start shortcut off, menu shortcut on.
            ShortcutAutoStart = false;
            ShortcutMenu = true;
        }
    }
}
