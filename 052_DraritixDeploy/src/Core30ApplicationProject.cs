/*
 * Prepares the installer project for a .NET Core 3.0 application, extending ProjectBase. The
 * constructor derives the MSI merge-version approach from the version state and sets package,
 * install-folder, memory, UI, requirement and shortcut defaults on the inherited Product. Unlike
 * the 2.x projects, it switches on both DLL and EXE collection. When GetDefaultRootEntities runs,
 * it takes the base entities, then searches the platform bin folder for each enabled file kind.
 * Any EXE found is passed through AddFileShortcut before all the lists are concatenated.
 */
using System.Collections.Generic;
using System.Linq;
using WixSharp;

namespace Draritix.Deploy
{
    public class Core30ApplicationProject : ProjectBase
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
        /// Settings are written after the base constructor, onto a Product that must already exist,
        /// since its dialog flags are read for the UI.
        /// </summary>
        public Core30ApplicationProject(Runtime.SessionState sessionState, Specification.Product productSpecification) : base(sessionState, productSpecification)
        {
            // The comparison is exact. DEPR, PROD, RC and BETA give MajorMinorVersion, while any
            // other spelling or casing, or null, gives All.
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

            // CreateMsi is false, and the two Chocolatey flags receive the same false value
            // through noPrepareMsi.
            Product.CreateMsi                    = false;
            Product.CreateChocolateyPackage      = noPrepareMsi;
            Product.PublishChocolateyPackage     = noPrepareMsi;
            // With manufacturer text "M" and MSI name "P", this yields "%ProgramFiles%\M\P", with
            // the variable kept literally.
            Product.MsiRootInstallationFolder    = @"%ProgramFiles%\" + productSpecification.ManufacturerWithoutDots + @"\" + productSpecification.GetMsiProductName(sessionState);
            // A preset minimum wins. A null becomes 1000 MB, while 4096 would stay 4096.
            Product.MinimumPhysicalMemoryMb      = Product.MinimumPhysicalMemoryMb ?? 1000;
            
            BinSubFolder = DeploymentConfiguration.Current.PostObfuscationRelativeFolder;
            // The UI choice depends only on the four Product dialog flags, in this argument order.
            Product.WixManagedUI = ManagedUIs.GetManagedUi(
                Product.IncludeInstallerEmailDialog,
                Product.IncludeInstallerPersonalDataDialog,
                Product.IncludeInstallerEmailRequiredDialog,
                Product.IncludeInstallerPersonalDataRequiredDialog);

            IncludeDllFiles       = true;
            Product.EnsureSoftwareRequirementListed(sessionState, "Microsoft .NET Core 3.0 or higher.");
            Product.EnsureSupportedOsListed(sessionState, new [] {"Linux", "MacOS", "Microsoft Windows"});

            // Core 3.0 includes executables by default. Each one found gets a shortcut through
            // AddFileShortcut, with the menu shortcut on and auto-start off.
            IncludeExeFiles     = true;
            ShortcutAutoStart   = false;
            ShortcutMenu        = true;
        }

        /// <summary>
        /// Base entities come first, then DLL, PDB, XML, EXE and EXE.CONFIG entities. The lists are
        /// filled eagerly with ToList, while the final Concat stays deferred.
        /// </summary>
        protected override IEnumerable<WixEntity> GetDefaultRootEntities(
            Runtime.SessionState sessionState,
            string platformSubFolder)
        {
            Runtime.LogUtility.LogLine(sessionState, "Add BASE Core 3.0 application default root entities for platform sub-folder '" + platformSubFolder + "' in Core30ApplicationProject.", "itgenmsj308");
            var rootEntitiesBase = base.GetDefaultRootEntities(sessionState, platformSubFolder);

            Runtime.LogUtility.LogLine(sessionState, "Add Core 3.0 application default root entities for platform sub-folder '" + platformSubFolder + "' in Core30ApplicationProject.", "itgenmsi380");
            var dllFiles           = new List<WixEntity>();
            var xmlFiles           = new List<WixEntity>();
            var pdbFiles           = new List<WixEntity>();
            List<WixEntity> exeFiles;
            List<WixEntity> exeConfigFiles;
            var dependentWixEntity = true;
            
            // Both Include flags are read when this method runs, not when the object is
            // constructed.
            if (IncludeDllFiles)
            {
                var binFolder = GetPlatformBinFolder(sessionState, platformSubFolder);
                dllFiles       = WixSharpUtility.GetWixFilesOfTypeFromFolderCollection(sessionState, binFolder, "*.dll", false, dependentWixEntity, false, null, "itgenmsj820").ToList();
                // XML files are not searched for, so this list stays empty and contributes
                // nothing.
                xmlFiles       = new List<WixEntity>  ();
                pdbFiles       = WixSharpUtility.GetWixFilesOfTypeFromFolderCollection(sessionState, binFolder, "*.pdb", false, dependentWixEntity, true,  null, "itgenmsj821").ToList();
                Runtime.LogUtility.LogLine(sessionState, $"Add {dllFiles.Count:N0} DLL files, {pdbFiles.Count:N0} PDB files and {xmlFiles.Count:N0} XML files from '{binFolder}' in {nameof(Core30ApplicationProject)}.", "itgenmsi381");
            }
            else
            {
                Runtime.LogUtility.LogLine(sessionState, "Add no DLL files in Core30ApplicationProject.", "itgenmsi382");
                // If DLL collection is off, the three lists are empty and no bin folder is
                // resolved for them.
                dllFiles = new List<WixEntity>();
                xmlFiles = new List<WixEntity>();
                pdbFiles = new List<WixEntity>();
            }
            
            if (IncludeExeFiles)
            {
                // The bin folder is looked up again for executables, so this branch does not rely
                // on the DLL branch.
                var binFolder = GetPlatformBinFolder(sessionState, platformSubFolder);
                var theExeFiles       = WixSharpUtility.GetWixFilesOfTypeFromFolderCollection(sessionState, binFolder, "*.exe"       , false, dependentWixEntity, true, null, "itgenmsj822").ToList();

                // AddFileShortcut's return value takes each executable's place in the list,
                // keeping the count unchanged.
                exeFiles       = theExeFiles.Select(exeFile => AddFileShortcut(sessionState, exeFile)).ToList();
                exeConfigFiles = WixSharpUtility.GetWixFilesOfTypeFromFolderCollection(sessionState, binFolder, "*.exe.config", false, dependentWixEntity, true, null, "itgenmsj823").ToList();
                // The :N0 format prints counts with group separators, so 1234 appears as "1,234"
                // under an English culture.
                Runtime.LogUtility.LogLine(sessionState, $"Add {exeFiles.Count:N0} EXE and {exeConfigFiles.Count:N0} EXE.CONFIG files from '{binFolder}' in {nameof(Core30ApplicationProject)}.", "itgenmsi383");
            }
            else
            {
                Runtime.LogUtility.LogLine(sessionState, "Add no EXE and EXE.CONFIG files in Core30ApplicationProject.", "itgenmsi384");
                exeFiles       = new List<WixEntity>();
                exeConfigFiles = new List<WixEntity>();
            }
            
            // Each list is non-null by this point, because both branches of each if assign new or
            // found lists.
            var rootEntitiesSpecials = dllFiles.Concat(pdbFiles).Concat(xmlFiles).Concat(exeFiles).Concat(exeConfigFiles);

            Runtime.LogUtility.LogLine(sessionState, "Added Core 3.0 application default root entities in Core30ApplicationProject.", "itgenmsj201");
            // The returned sequence is lazy, so enumerating it twice walks the base result twice.
            return rootEntitiesBase.Concat(rootEntitiesSpecials);
        }
    }
}
