/*
 * Builds the installer project definition for a .NET Core 2.1 application on top of ProjectBase.
 * The constructor reads the product specification and writes the version-merge, package,
 * install-folder, memory, UI, requirement and shortcut settings onto the inherited Product. It
 * also turns DLL collection on and EXE collection off. GetDefaultRootEntities later appends file
 * entities from the platform bin folder to the base class's entities. It reads both Include flags
 * when it runs, so a caller can change them between construction and that call.
 */
using System.Collections.Generic;
using System.Linq;
using WixSharp;

namespace Draritix.Deploy
{
    public class Core21ApplicationProject : ProjectBase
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
        /// Product is both read and written here, so the base constructor must already have set it.
        /// The four dialog flags used for the UI must hold their final values before this runs.
        /// </summary>
        public Core21ApplicationProject(Runtime.SessionState sessionState, Specification.Product productSpecification) : base(sessionState, productSpecification)
        {
            // The state check is ordinal and case-sensitive. "PROD" selects MajorMinorVersion,
            // while "Prod", "ALPHA" or a null state all fall through to All.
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

            // All three flags end up false here, because the Chocolatey flags copy the local false
            // value.
            Product.CreateMsi                    = false;
            Product.CreateChocolateyPackage      = noPrepareMsi;
            Product.PublishChocolateyPackage     = noPrepareMsi;
            // Worked example: with ManufacturerWithoutDots "M" and MSI product name "P", the
            // folder string becomes "%ProgramFiles%\M\P". The variable stays unexpanded in the
            // string.
            Product.MsiRootInstallationFolder    = @"%ProgramFiles%\" + productSpecification.ManufacturerWithoutDots + @"\" + productSpecification.GetMsiProductName(sessionState);
            // A minimum already set on Product is kept, so 512 stays 512. Only null is replaced,
            // and it becomes 1000.
            Product.MinimumPhysicalMemoryMb      = Product.MinimumPhysicalMemoryMb ?? 1000;
            
            BinSubFolder = DeploymentConfiguration.Current.PostObfuscationRelativeFolder;
            // The managed UI is chosen from the four dialog flags already on Product, passed in
            // the order email, personal data, email required, personal data required.
            Product.WixManagedUI = ManagedUIs.GetManagedUi(
                Product.IncludeInstallerEmailDialog,
                Product.IncludeInstallerPersonalDataDialog,
                Product.IncludeInstallerEmailRequiredDialog,
                Product.IncludeInstallerPersonalDataRequiredDialog);

            IncludeDllFiles = true;
            Product.EnsureSoftwareRequirementListed(sessionState, "Microsoft .NET Core 2.1 or higher.");
            Product.EnsureSupportedOsListed(sessionState, new [] {"Linux", "MacOS", "Microsoft Windows"});

            // EXE collection is off by default for Core 2.1, so AddFileShortcut is not reached
            // from this class unless a caller sets IncludeExeFiles.
            IncludeExeFiles     = false;
            ShortcutAutoStart   = false;
            ShortcutMenu        = true;
        }

        /// <summary>
        /// The result is the base entities followed by DLL, PDB, XML, EXE and EXE.CONFIG entities,
        /// in that order. Each list is materialized with ToList so its count can be logged, while
        /// the returned sequence is a deferred Concat.
        /// </summary>
        protected override IEnumerable<WixEntity> GetDefaultRootEntities(
            Runtime.SessionState sessionState,
            string platformSubFolder)
        {
            Runtime.LogUtility.LogLine(sessionState, "Add BASE Core 2.1 application default root entities for platform sub-folder '" + platformSubFolder + "' in Core21ApplicationProject.", "itgenmsj306");

            var rootEntitiesBase = base.GetDefaultRootEntities(sessionState, platformSubFolder);

            Runtime.LogUtility.LogLine(sessionState, "Add Core 2.1 application default root entities for platform sub-folder '" + platformSubFolder + "' in Core21ApplicationProject.", "itgenmsi370");
            var dllFiles           = new List<WixEntity>();
            var xmlFiles           = new List<WixEntity>();
            var pdbFiles           = new List<WixEntity>();
            List<WixEntity> exeFiles;
            List<WixEntity> exeConfigFiles;
            var dependentWixEntity = true;

            // When DLL collection is off, all three lists stay empty and the bin folder is never
            // resolved.
            if (IncludeDllFiles)
            {
                var binFolder = GetPlatformBinFolder(sessionState, platformSubFolder);
                dllFiles    = WixSharpUtility.GetWixFilesOfTypeFromFolderCollection(sessionState, binFolder, "*.dll", false, dependentWixEntity, false, null, "itgenmsj812").ToList();
                // The XML list is empty in this branch too, so the logged XML count reads 0.
                xmlFiles    = new List<WixEntity>  ();
                pdbFiles    = WixSharpUtility.GetWixFilesOfTypeFromFolderCollection(sessionState, binFolder, "*.pdb", false, dependentWixEntity, true,  null, "itgenmsj813").ToList();
                Runtime.LogUtility.LogLine(sessionState, $"Add {dllFiles.Count:N0} DLL files, {pdbFiles.Count:N0} PDB files and {xmlFiles.Count:N0} XML files from '{binFolder}' in {nameof(Core21ApplicationProject)}.", "itgenmsi371");
            }
            else
            {
                Runtime.LogUtility.LogLine(sessionState, "Add no DLL files.", "itgenmsi372");
                dllFiles = new List<WixEntity>();
                xmlFiles = new List<WixEntity>();
                pdbFiles = new List<WixEntity>();
            }

            // The bin folder is resolved again here, independently of the DLL branch, so EXE
            // collection also works with DLL collection off.
            if (IncludeExeFiles)
            {
                var binFolder = GetPlatformBinFolder(sessionState, platformSubFolder);
                var theExeFiles       = WixSharpUtility.GetWixFilesOfTypeFromFolderCollection(sessionState, binFolder, "*.exe"       , false, dependentWixEntity, true, null, "itgenmsj814").ToList();

                // Select keeps the count, so each EXE maps to whatever AddFileShortcut returns for
                // it.
                exeFiles       = theExeFiles.Select(exeFile => AddFileShortcut(sessionState, exeFile)).ToList();
                exeConfigFiles = WixSharpUtility.GetWixFilesOfTypeFromFolderCollection(sessionState, binFolder, "*.exe.config", false, dependentWixEntity, true, null, "itgenmsj815").ToList();
                Runtime.LogUtility.LogLine(sessionState, $"Add {exeFiles.Count:N0} EXE and {exeConfigFiles.Count:N0} EXE.CONFIG files from '{binFolder}' in {nameof(Core21ApplicationProject)}.", "itgenmsi373");
            }
            else
            {
                Runtime.LogUtility.LogLine(sessionState, "Add no EXE and EXE.CONFIG files in Core21ApplicationProject.", "itgenmsi374");
                exeFiles       = new List<WixEntity>();
                exeConfigFiles = new List<WixEntity>();
            }

            var rootEntitiesSpecials = dllFiles.Concat(pdbFiles).Concat(xmlFiles).Concat(exeFiles).Concat(exeConfigFiles);

            Runtime.LogUtility.LogLine(sessionState, "Added Core 2.1 application default root entities in Core21ApplicationProject.", "itgenmsj199");

            // Because the result is deferred, enumerating it again also re-enumerates the base
            // result.
            return rootEntitiesBase.Concat(rootEntitiesSpecials);
        }
    }
}
