/*
 * Sets up the installer project for a .NET Core 3.1 application as a ProjectBase subclass. The
 * constructor chooses the merge-version approach from the product's version state and fills the
 * inherited Product with package, install-folder, memory, UI, requirement and shortcut defaults.
 * It enables both DLL and EXE collection. GetDefaultRootEntities reads those flags at call time
 * and gathers matching files from the platform bin folder. It then returns them after the base
 * class's entities, with every executable turned into a shortcut-bearing entity through
 * AddFileShortcut.
 */
using System.Collections.Generic;
using System.Linq;
using WixSharp;

namespace Draritix.Deploy
{
    public class Core31ApplicationProject : ProjectBase
    {
        /// <summary>
        /// Include EXE files as package?
        /// </summary>
        public bool IncludeExeFiles { get; set; }

        /// <summary>
        /// Include DLL files as package?
        /// </summary>
        public bool IncludeDllFiles { get; set; }

        /// <summary>
        /// Product must be set by the base constructor, since this constructor reads its dialog
        /// flags and memory value and writes the remaining settings onto it.
        /// </summary>
        public Core31ApplicationProject(Runtime.SessionState sessionState, Specification.Product productSpecification) : base(sessionState, productSpecification)
        {
            // Matching is ordinal and case-sensitive. For example, "BETA" gives MajorMinorVersion,
            // but "Beta" or a null state gives All.
            if(productSpecification.ProductVersion.State == "DEPR" ||
               productSpecification.ProductVersion.State == "PROD" ||
               productSpecification.ProductVersion.State == "RC"   ||
               productSpecification.ProductVersion.State == "BETA")
            {
                Product.MsiMergeVersionApproach = Specification.MergeVersionApproach.MajorMinorVersion;
            }
            else
            {
                Product.MsiMergeVersionApproach = Specification.MergeVersionApproach.All;
            }

            var noPrepareMsi = false;

            // With noPrepareMsi false, MSI creation and both Chocolatey flags are all disabled.
            Product.CreateMsi                    = false;
            Product.CreateChocolateyPackage      = noPrepareMsi;
            Product.PublishChocolateyPackage     = noPrepareMsi;
            // For manufacturer text "M" and MSI name "P", the result is "%ProgramFiles%\M\P", with
            // the environment variable left unexpanded.
            Product.MsiRootInstallationFolder    = @"%ProgramFiles%\" + productSpecification.ManufacturerWithoutDots + @"\" + productSpecification.GetMsiProductName(sessionState);
            // Only a null minimum is filled in, with 1000. A value already on Product, such as
            // 768, is kept.
            Product.MinimumPhysicalMemoryMb      = Product.MinimumPhysicalMemoryMb ?? 1000;
            
            BinSubFolder = DeploymentConfiguration.Current.PostObfuscationRelativeFolder;
            // The managed UI is selected from the four Product dialog flags, in the order email,
            // personal data, email required, personal data required.
            Product.WixManagedUI = ManagedUIs.GetManagedUi(
                Product.IncludeInstallerEmailDialog,
                Product.IncludeInstallerPersonalDataDialog,
                Product.IncludeInstallerEmailRequiredDialog,
                Product.IncludeInstallerPersonalDataRequiredDialog);

            IncludeDllFiles = true;
            Product.EnsureSoftwareRequirementListed(sessionState, "Microsoft .NET Core 3.1 or higher.");
            Product.EnsureSupportedOsListed(sessionState, new [] {"Linux", "MacOS", "Microsoft Windows"});

            // Executables are included by default for 3.1, with a menu shortcut and no auto-start.
            IncludeExeFiles     = true;
            ShortcutAutoStart   = false;
            ShortcutMenu        = true;
        }

        /// <summary>
        /// The files are appended in the order DLL, PDB, XML, EXE, EXE.CONFIG, after the base
        /// entities. Eager ToList calls let each count be logged before the deferred Concat is
        /// built.
        /// </summary>
        protected override IEnumerable<WixEntity> GetDefaultRootEntities(
            Runtime.SessionState sessionState,
            string platformSubFolder)
        {
            Runtime.LogUtility.LogLine(sessionState, "Add BASE Core 3.1 application default root entities for platform sub-folder '" + platformSubFolder + "' in Core31ApplicationProject.", "itgenmsj309");
            var rootEntitiesBase = base.GetDefaultRootEntities(sessionState, platformSubFolder);

            Runtime.LogUtility.LogLine(sessionState, "Add Core 3.1 application default root entities for platform sub-folder '" + platformSubFolder + "' in Core31ApplicationProject.", "itgenmsi385");
            var dllFiles           = new List<WixEntity>();
            var xmlFiles           = new List<WixEntity>();
            var pdbFiles           = new List<WixEntity>();
            List<WixEntity> exeFiles;
            List<WixEntity> exeConfigFiles;
            var dependentWixEntity = true;

            // The DLL flag is evaluated at call time. When it is false, all three lists below are
            // empty and the bin folder is not resolved.
            if (IncludeDllFiles)
            {
                var binFolder = GetPlatformBinFolder(sessionState, platformSubFolder);
                dllFiles       = WixSharpUtility.GetWixFilesOfTypeFromFolderCollection(sessionState, binFolder, "*.dll", false, dependentWixEntity, false, null, "itgenmsj824").ToList();
                // XML entities are never gathered here, so this list is empty and the log shows 0
                // XML files.
                xmlFiles       = new List<WixEntity>  ();
                pdbFiles       = WixSharpUtility.GetWixFilesOfTypeFromFolderCollection(sessionState, binFolder, "*.pdb", false, dependentWixEntity, true,  null, "itgenmsj825").ToList();
                Runtime.LogUtility.LogLine(sessionState, $"Add {dllFiles.Count:N0} DLL files, {pdbFiles.Count:N0} PDB files and {xmlFiles.Count:N0} XML files from '{binFolder}' in {nameof(Core31ApplicationProject)}.", "itgenmsi386");
            }
            else
            {
                Runtime.LogUtility.LogLine(sessionState, "Add no DLL files.", "itgenmsi387");
                dllFiles = new List<WixEntity>();
                xmlFiles = new List<WixEntity>();
                pdbFiles = new List<WixEntity>();
            }

            // EXE collection resolves its own bin folder, so it works even when DLL collection is
            // disabled.
            if (IncludeExeFiles)
            {
                var binFolder = GetPlatformBinFolder(sessionState, platformSubFolder);
                var theExeFiles       = WixSharpUtility.GetWixFilesOfTypeFromFolderCollection(sessionState, binFolder, "*.exe"       , false, dependentWixEntity, true, null, "itgenmsj826").ToList();

                // AddFileShortcut's return replaces each executable one for one, so the list size
                // matches the files found.
                exeFiles       = theExeFiles.Select(exeFile => AddFileShortcut(sessionState, exeFile)).ToList();
                exeConfigFiles = WixSharpUtility.GetWixFilesOfTypeFromFolderCollection(sessionState, binFolder, "*.exe.config", false, dependentWixEntity, true, null, "itgenmsj827").ToList();
                // :N0 prints counts with thousands separators and no decimals, for example "1,234"
                // under an English culture.
                Runtime.LogUtility.LogLine(sessionState, $"Add {exeFiles.Count:N0} EXE and {exeConfigFiles.Count:N0} EXE.CONFIG files from '{binFolder}' in {nameof(Core31ApplicationProject)}.", "itgenmsi388");
            }
            else
            {
                Runtime.LogUtility.LogLine(sessionState, "Add no EXE and EXE.CONFIG files in Core31ApplicationProject.", "itgenmsi389");
                exeFiles       = new List<WixEntity>();
                exeConfigFiles = new List<WixEntity>();
            }

            var rootEntitiesSpecials = dllFiles.Concat(pdbFiles).Concat(xmlFiles).Concat(exeFiles).Concat(exeConfigFiles);

            Runtime.LogUtility.LogLine(sessionState, "Added Core 3.1 application default root entities in Core31ApplicationProject.", "itgenmsj202");

            // The base entities lead the deferred result, and the base result is re-enumerated
            // each time the result is enumerated.
            return rootEntitiesBase.Concat(rootEntitiesSpecials);
        }
    }
}
