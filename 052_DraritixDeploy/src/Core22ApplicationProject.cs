/*
 * Defines the installer project for a .NET Core 2.2 application, derived from ProjectBase.
 * Construction picks the MSI merge-version approach from the product's version state and fills
 * Product with defaults for packaging, install folder, memory, managed UI, listed requirements and
 * shortcuts. DLL collection starts on and EXE collection starts off. Both flags are public and
 * settable. GetDefaultRootEntities reads them when called and adds the matching files from the
 * platform bin folder after the entities the base class supplies.
 */
using System.Collections.Generic;
using System.Linq;
using WixSharp;

namespace Draritix.Deploy
{
    public class Core22ApplicationProject : ProjectBase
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
        /// The base constructor must already have assigned Product, because every setting below is
        /// written onto it and the dialog flags are read from it.
        /// </summary>
        public Core22ApplicationProject(Runtime.SessionState sessionState, Specification.Product productSpecification) : base(sessionState, productSpecification)
        {
            // Only the exact upper-case values DEPR, PROD, RC and BETA select MajorMinorVersion. A
            // state such as "rc", or a null state, selects All.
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

            // The local noPrepareMsi is false, so MSI creation and both Chocolatey flags are all
            // set to false.
            Product.CreateMsi                    = false;
            Product.CreateChocolateyPackage      = noPrepareMsi;
            Product.PublishChocolateyPackage     = noPrepareMsi;
            // The install path joins ProgramFiles, the manufacturer text and the MSI product name
            // with backslashes. For manufacturer "M" and product "P" it gives
            // "%ProgramFiles%\M\P".
            Product.MsiRootInstallationFolder    = @"%ProgramFiles%\" + productSpecification.ManufacturerWithoutDots + @"\" + productSpecification.GetMsiProductName(sessionState);
            // The null-coalescing operator keeps a caller-set value such as 2048. It writes 1000
            // only when the value is null.
            Product.MinimumPhysicalMemoryMb      = Product.MinimumPhysicalMemoryMb ?? 1000;
            
            // The bin sub-folder comes from the current deployment configuration, not from the
            // product specification.
            BinSubFolder = DeploymentConfiguration.Current.PostObfuscationRelativeFolder;
            Product.WixManagedUI = ManagedUIs.GetManagedUi(
                Product.IncludeInstallerEmailDialog,
                Product.IncludeInstallerPersonalDataDialog,
                Product.IncludeInstallerEmailRequiredDialog,
                Product.IncludeInstallerPersonalDataRequiredDialog);

            IncludeDllFiles = true;
            // The requirement and OS list are passed to Ensure helpers on Product rather than
            // assigned, which leaves the adding logic to those helpers.
            Product.EnsureSoftwareRequirementListed(sessionState, "Microsoft .NET Core 2.2 or higher.");
            Product.EnsureSupportedOsListed(sessionState, new[] { "Linux", "MacOS", "Microsoft Windows" });

            // As for Core 2.1, executables are not collected by default, and shortcuts stay
            // menu-only with no auto-start.
            IncludeExeFiles     = false;
            ShortcutAutoStart   = false;
            ShortcutMenu        = true;
        }

        /// <summary>
        /// This override collects files by type from the platform bin folder and appends them, in a
        /// fixed order, after the base class's entities.
        /// </summary>
        protected override IEnumerable<WixEntity> GetDefaultRootEntities(
            Runtime.SessionState sessionState,
            string platformSubFolder)
        {
            Runtime.LogUtility.LogLine(sessionState, "Add BASE Core 2.2 application default root entities for platform sub-folder '" + platformSubFolder + "' in Core22ApplicationProject.", "itgenmsj307");
            var rootEntitiesBase = base.GetDefaultRootEntities(sessionState, platformSubFolder);

            Runtime.LogUtility.LogLine(sessionState, "Add Core 2.2 application default root entities for platform sub-folder '" + platformSubFolder + "' in Core22ApplicationProject.", "itgenmsi375");
            var dllFiles           = new List<WixEntity>();
            var xmlFiles           = new List<WixEntity>();
            var pdbFiles           = new List<WixEntity>();
            List<WixEntity> exeFiles;
            List<WixEntity> exeConfigFiles;
            var dependentWixEntity = true;
            
            // The flag is read at call time, so its value from the constructor can be overridden
            // by a caller beforehand.
            if (IncludeDllFiles)
            {
                var binFolder = GetPlatformBinFolder(sessionState, platformSubFolder);
                dllFiles       = WixSharpUtility.GetWixFilesOfTypeFromFolderCollection(sessionState, binFolder, "*.dll", false, dependentWixEntity, false, null, "itgenmsj816").ToList();
                // The XML list is left empty, so only DLL and PDB searches run, and the log always
                // reports 0 XML files.
                xmlFiles       = new List<WixEntity>  ();
                pdbFiles       = WixSharpUtility.GetWixFilesOfTypeFromFolderCollection(sessionState, binFolder, "*.pdb", false, dependentWixEntity, true,  null, "itgenmsj817").ToList();
                // The counts use :N0, which shows 1234 as "1,234" under an English culture with no
                // decimals.
                Runtime.LogUtility.LogLine(sessionState, $"Add {dllFiles.Count:N0} DLL files, {pdbFiles.Count:N0} PDB files and {xmlFiles.Count:N0} XML files from '{binFolder}' in {nameof(Core22ApplicationProject)}.", "itgenmsi376");
            }
            else
            {
                Runtime.LogUtility.LogLine(sessionState, "Add no DLL files in Core22ApplicationProject.", "itgenmsi377");
                dllFiles = new List<WixEntity>();
                xmlFiles = new List<WixEntity>();
                pdbFiles = new List<WixEntity>();
            }
            
            // This branch resolves the bin folder on its own, so it does not depend on the DLL
            // branch having run.
            if (IncludeExeFiles)
            {
                var binFolder = GetPlatformBinFolder(sessionState, platformSubFolder);
                var theExeFiles       = WixSharpUtility.GetWixFilesOfTypeFromFolderCollection(sessionState, binFolder, "*.exe"       , false, dependentWixEntity, true, null, "itgenmsj818").ToList();

                // Each executable entity is replaced by the result of AddFileShortcut, one for
                // one, so the logged EXE count equals the number of files found.
                exeFiles       = theExeFiles.Select(exeFile => AddFileShortcut(sessionState, exeFile)).ToList();
                exeConfigFiles = WixSharpUtility.GetWixFilesOfTypeFromFolderCollection(sessionState, binFolder, "*.exe.config", false, dependentWixEntity, true, null, "itgenmsj819").ToList();
                Runtime.LogUtility.LogLine(sessionState, $"Add {exeFiles.Count:N0} EXE and {exeConfigFiles.Count:N0} EXE.CONFIG files from '{binFolder}' in {nameof(Core22ApplicationProject)}.", "itgenmsi378");
            }
            else
            {
                Runtime.LogUtility.LogLine(sessionState, "Add no EXE and EXE.CONFIG files in Core22ApplicationProject.", "itgenmsi379");
                exeFiles       = new List<WixEntity>();
                exeConfigFiles = new List<WixEntity>();
            }
            
            // DLL, PDB, XML, EXE and EXE.CONFIG entities are chained in that order. Every list is
            // non-null whichever branch ran, so Concat cannot fail on them.
            var rootEntitiesSpecials = dllFiles.Concat(pdbFiles).Concat(xmlFiles).Concat(exeFiles).Concat(exeConfigFiles);

            Runtime.LogUtility.LogLine(sessionState, "Added Core 2.2 application default root entities in Core22ApplicationProject.", "itgenmsj200");
            // Base entities stay first. The combined sequence is deferred, so the base result is
            // re-enumerated each time this result is.
            return rootEntitiesBase.Concat(rootEntitiesSpecials);
        }
    }
}
