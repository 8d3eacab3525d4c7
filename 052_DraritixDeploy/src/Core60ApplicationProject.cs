/*
 * Builds the installer file list and product settings for a .NET 6.0 application. The constructor
 * runs after the base constructor and sets the product flags: the merge-version approach by
 * release state, no MSI or Chocolatey package, an install folder under Program Files, a default
 * memory minimum and the installer UI. It also turns both file switches on. GetDefaultRootEntities
 * reads those switches later. It starts from the base entities and, for each switch that is on,
 * adds DLL and PDB files, or EXE files with shortcuts plus their .exe.config files, from the
 * platform bin folder.
 */
using Draritix.Deploy.Runtime;

using Newtonsoft.Json;

using System.Collections.Generic;
using System.Linq;

using WixSharp;

namespace Draritix.Deploy
{
    /// <summary>
    /// Project for an application based on Core 6.0 with assemblies + EXE + configuration.
    ///
    /// .NET 6.0 or higher.
    /// </summary>
    public class Core60ApplicationProject : ProjectBase
    {
        /// <summary>
        /// Flag indicating EXE binaries have to be included.
        /// </summary>

        public bool IncludeExeFiles { get; set; }

        /// <summary>
        /// Flag indicating DLL binaries have to be included.
        /// </summary>

        public bool IncludeDllFiles { get; set; }

        /// <summary>
        /// The result order is fixed: base entities, then DLLs, PDBs, the XML list, EXEs and
        /// .exe.config files. A switch that is off contributes empty lists rather than null, so the
        /// Concat chain below never meets a null.
        /// </summary>
        protected override IEnumerable<WixEntity> GetDefaultRootEntities(SessionState sessionState, string platformSubFolder)

        {
            LogUtility.LogLine(sessionState, "Add BASE Core 6.0 application default root entities for platform sub-folder '" + platformSubFolder + "' in Core60ApplicationProject.", "itgenmsj310");

            // The base entities are fetched first and kept as a sequence that has not been
            // enumerated yet. They lead the returned result.
            IEnumerable<WixEntity> standardCoreFileEntities = base.GetDefaultRootEntities(sessionState, platformSubFolder);

            LogUtility.LogLine(sessionState, "Add Core 6.0 application default root entities for platform sub-folder '" + platformSubFolder + "' in Core60ApplicationProject.", "itgenmsi723");

            // https://github.com/oleg-shilo/wixsharp/wiki

            List<WixEntity> obfuscatedLibraryEntities;
            // This list is left empty in both branches, so the XML count in the log line is always
            // 0 and it adds nothing to the result.
            List<WixEntity> obfuscatedXmlEntities;
            List<WixEntity> obfuscatedPdbEntities;

            // The same value goes to all four file lookups, so changing it changes the DLL, PDB,
            // EXE and .exe.config searches alike.
            bool recursive = true;

            List<WixEntity> executableEntities;
            List<WixEntity> executableConfigFileEntities;

            // The constructor sets IncludeDllFiles to true, so this branch runs unless a caller
            // clears the flag before entities are requested.
            if (IncludeDllFiles)
            {
                string platformBinFolder = GetPlatformBinFolder(sessionState, platformSubFolder);

                // ToList runs the search at this point, so the counts logged below match what is
                // returned and a later enumeration does not repeat the lookup. DLLs pass false as
                // the sixth argument, where the PDB, EXE and .exe.config lookups pass true.
                obfuscatedLibraryEntities = WixSharpUtility.GetWixFilesOfTypeFromFolderCollection(sessionState, platformBinFolder, "*.dll", false, recursive, false, null, "itgenmsj828").ToList();
                obfuscatedXmlEntities = new List<WixEntity>();
                obfuscatedPdbEntities = WixSharpUtility.GetWixFilesOfTypeFromFolderCollection(sessionState, platformBinFolder, "*.pdb", false, recursive, true, null, "itgenmsj829").ToList();

                LogUtility.LogLine(sessionState, $"Add {obfuscatedLibraryEntities.Count:N0} DLL files, {obfuscatedPdbEntities.Count:N0} PDB files and {obfuscatedXmlEntities.Count:N0} XML files from '{platformBinFolder}' in {nameof(Core60ApplicationProject)}.", "itgenmsi724");
            }
            else

            {
                LogUtility.LogLine(sessionState, $"Add no DLL files in {nameof(Core60ApplicationProject)}.", "itgenmsi725");

                // Empty lists, not null, so the Count calls in the log line and the Concat chain
                // work in either branch.
                obfuscatedLibraryEntities = new List<WixEntity>();
                obfuscatedXmlEntities = new List<WixEntity>();
                obfuscatedPdbEntities = new List<WixEntity>();
            }

            // This is checked apart from the DLL switch, so either file group can be shipped
            // without the other.
            if (IncludeExeFiles)
            {
                // The folder is resolved again because the DLL branch's variable is out of scope
                // here; both calls get the same arguments.
                string platformBinFolder = GetPlatformBinFolder(sessionState, platformSubFolder);

                // Each EXE found goes through AddFileShortcut, and that call's return value, not
                // the raw file entity, goes into the list. ToList makes those calls happen here,
                // once per file.
                executableEntities = WixSharpUtility.GetWixFilesOfTypeFromFolderCollection(sessionState, platformBinFolder, "*.exe", false, recursive, true, null, "itgenmsj830").Select(t => AddFileShortcut(sessionState, t)).ToList();
                executableConfigFileEntities = WixSharpUtility.GetWixFilesOfTypeFromFolderCollection(sessionState, platformBinFolder, "*.exe.config", false, recursive, true, null, "itgenmsj831").ToList();

                LogUtility.LogLine(sessionState, $"Add {executableEntities.Count:N0} EXE and {executableConfigFileEntities.Count:N0} EXE.CONFIG files from '{platformBinFolder}' in {nameof(Core60ApplicationProject)}.", "itgenmsi726");
            }

            else

            {
                LogUtility.LogLine(sessionState, $"Add no EXE and EXE.CONFIG files in {nameof(Core60ApplicationProject)}.", "itgenmsi727");

                executableEntities = new List<WixEntity>();
                executableConfigFileEntities = new List<WixEntity>();
            }

            // Concat only chains the sequences. The five lists are already filled, while any
            // deferred work in the base sequence runs only when the caller enumerates the result,
            // after the closing log line.
            IEnumerable<WixEntity> result =
                standardCoreFileEntities
                .Concat(obfuscatedLibraryEntities)
                .Concat(obfuscatedPdbEntities)
                .Concat(obfuscatedXmlEntities)
                .Concat(executableEntities)
                .Concat(executableConfigFileEntities);

            LogUtility.LogLine(sessionState, "Added Core 6.0 application default root entities in Core60ApplicationProject.", "itgenmsj203");

            return result;
        }

        /// <summary>
        /// Constructor for a project based on .NET 6.0 or higher with assemblies + EXE + configuration.
        /// </summary>
        /// <param name="productSpecification">Product and customization specification.</param>
        public Core60ApplicationProject(SessionState sessionState, Specification.Product productSpecification)

            : base(sessionState, productSpecification)
        {
            // Deprecated, Production, ReleaseCandidate and Beta versions merge by major and minor
            // version; every other state falls to All.
            if (productSpecification.ProductVersion.State == Specification.ProductState.Deprecated || productSpecification.ProductVersion.State == Specification.ProductState.Production || productSpecification.ProductVersion.State == Specification.ProductState.ReleaseCandidate || productSpecification.ProductVersion.State == Specification.ProductState.Beta)
            {
                Product.MsiMergeVersionApproach = Specification.MergeVersionApproach.MajorMinorVersion;
            }
            else
            {
                Product.MsiMergeVersionApproach = Specification.MergeVersionApproach.All;
            }

            bool bla = false;
            // Both package outputs are switched off: CreateMsi directly, and the two Chocolatey
            // flags through bla, which is false. These assignments replace whatever the base
            // constructor set.
            Product.CreateMsi = false;

            Product.CreateChocolateyPackage = bla;
            Product.PublishChocolateyPackage = bla;
            // Example: ManufacturerWithoutDots "Acme" and MSI product name "Tool" give
            // %ProgramFiles%\Acme\Tool. The %ProgramFiles% token stays literal in the string.
            Product.MsiRootInstallationFolder = @"%ProgramFiles%\" + productSpecification.ManufacturerWithoutDots + @"\" + productSpecification.GetMsiProductName(sessionState);
            // A value already set on Product is kept, and only null becomes 1000. For example, 512
            // stays 512.
            Product.MinimumPhysicalMemoryMb = Product.MinimumPhysicalMemoryMb ?? 1000;

            BinSubFolder = DeploymentConfiguration.Current.PostObfuscationRelativeFolder;

            // The UI is chosen once, from the four dialog flags as they stand at this point.
            // Changing those flags later does not change the stored WixManagedUI.
            Product.WixManagedUI = ManagedUIs.GetManagedUi(Product.IncludeInstallerEmailDialog, Product.IncludeInstallerPersonalDataDialog, Product.IncludeInstallerEmailRequiredDialog, Product.IncludeInstallerPersonalDataRequiredDialog);
            // Together with IncludeExeFiles below, this makes GetDefaultRootEntities collect both
            // file groups by default.
            IncludeDllFiles = true;

            Product.EnsureSoftwareRequirementListed(sessionState, "Microsoft .NET 6.0 or higher.");
            Product.EnsureSupportedOsListed(sessionState, new string[] { "Linux", "MacOS", "Microsoft Windows" });

            IncludeExeFiles = true;
            ShortcutAutoStart = false;
            ShortcutMenu = true;
        }
    }
}
