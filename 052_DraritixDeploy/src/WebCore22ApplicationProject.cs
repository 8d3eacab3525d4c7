/*
 * Builds the WixSharp entity tree for an ASP.NET Core 2.2 web application package. The override
 * starts from the base class's entities and then gathers files from the application project
 * folder: root-level web files, an images subfolder, an App_Data tree with Config, Providers and
 * Scripts subfolders and a permission entry, and a bin folder filled from platform-specific build
 * output. The constructor turns off MSI creation for the product and records the runtime
 * requirement and supported operating systems on the product specification.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using WixSharp;
using Draritix.Deploy.Runtime;
using Draritix.Deploy.Specification;


namespace Draritix.Deploy
{
    public class WebCore22ApplicationProject : WebProjectBase
    {
        /// <summary>
        /// Returns the base entities first, then this class's additions. Every file-gathering
        /// helper call runs while this method executes. Only the joining of the final sequences
        /// waits until the caller enumerates the result.
        /// </summary>
        [return: NotNull]
        protected override IEnumerable<WixEntity> GetDefaultRootEntities(SessionState sessionState, string platformSubFolder)
        {
            LogUtility.LogLine(sessionState, $"Add BASE web core 2.2 application default root entities for platform sub-folder '{platformSubFolder}' in WebCore22ApplicationProject.", "itgenmsj314");
            // Fetched before anything else so that the base entities lead the returned sequence.
            IEnumerable<WixEntity> baseRootEntities = base.GetDefaultRootEntities(sessionState, platformSubFolder);
            LogUtility.LogLine(sessionState, $"Add web core 2.2 application default root entities for platform sub-folder '{platformSubFolder}' in WebCore22ApplicationProject.", "itgenmsi720");
            // The images folder takes only SVG and PNG files from the project's images subfolder.
            // Because of the Concat order, SVG entries come before PNG entries.
            Dir imageEntitiesFolder = WixSharpUtility.NewDir(sessionState, "itgenmsj604", "images", WixSharpUtility.GetWixFilesOfTypeFromFolderCollection(sessionState, Path.Combine(this.Product.ApplicationProjectFolder, "images"), "*.svg", false, "itgenmsj885").Concat(WixSharpUtility.GetWixFilesOfTypeFromFolderCollection(sessionState, Path.Combine(this.Product.ApplicationProjectFolder, "images"), "*.png", false, "itgenmsj886")).ToArray());
            // The base class derives the bin source folder from the platform sub-folder, so each
            // platform yields its own set of binaries.
            string platformBinFolder = GetPlatformBinFolder(sessionState, platformSubFolder);
            // DLLs go through the assembly-specific helper and PDB files through the generic file
            // helper. Both end up in one array for the bin folder.
            WixEntity[] binEntities = WixSharpUtility.GetWixAssemblyFilesFromFolderArray(sessionState, platformBinFolder, "*.dll", false, false, false, "itgenmsj847").Concat(WixSharpUtility.GetWixFilesOfTypeFromFolderArray(sessionState, platformBinFolder, "*.pdb", false, "itgenmsj848")).ToArray();
            string appDataFolder = Path.Combine(this.Product.ApplicationProjectFolder, "App_Data");
            string configFolder = Path.Combine(appDataFolder, "Config");
            string providersFolder = Path.Combine(appDataFolder, "Providers");
            string scriptsFolder = Path.Combine(appDataFolder, "Scripts");
            // The empty starting list adds nothing. The array holds the *.sample matches followed
            // by readme.txt, the only two patterns taken from Config.
            WixEntity[] configEntities = new List<WixEntity>()
            .Concat(WixSharpUtility.GetWixFilesOfTypeFromFolderArray(sessionState, configFolder, "*.sample", true, "itgenmsj887")
            .Concat(WixSharpUtility.GetWixFilesOfTypeFromFolderArray(sessionState, configFolder, "readme.txt", false, "itgenmsj888")))
            .ToArray();

            // The Wix id starts as the class name plus ".Config", that is
            // "WebCore22ApplicationProject.Config", and is then passed through GetValidWixId.
            Dir appDataConfigEntities = WixSharpUtility.NewDir(sessionState, SystemUtility.GetValidWixId(sessionState, $"{nameof(WebCore22ApplicationProject)}.Config", "itgenmsj788"), "Config", configEntities);
            // Providers takes every file matching *.*, with no filtering by type.
            WixEntity[] providersEntities = new List<WixEntity>()
            .Concat(WixSharpUtility.GetWixFilesOfTypeFromFolderArray(sessionState, providersFolder, "*.*", true, "itgenmsj889"))
            .ToArray();
            Dir appDataProvidersEntities = WixSharpUtility.NewDir(sessionState, SystemUtility.GetValidWixId(sessionState, $"{nameof(WebCore22ApplicationProject)}.Providers", "itgenmsj787"), "Providers", providersEntities);
            // Scripts takes only *.sql files.
            WixEntity[] scriptsEntities = new List<WixEntity>()
            .Concat(WixSharpUtility.GetWixFilesOfTypeFromFolderArray(sessionState, scriptsFolder, "*.sql", true, "itgenmsj890")).ToArray();
            Dir appDataScriptsEntities = WixSharpUtility.NewDir(sessionState, SystemUtility.GetValidWixId(sessionState, $"{nameof(WebCore22ApplicationProject)}.Scripts", "itgenmsj789"), "Scripts", scriptsEntities);
            // The permission entry sits inside App_Data next to its three subfolders and grants
            // the IIS_IUSRS group read and execute access to that directory.
            WixEntity[] appDataEntities = new List<WixEntity>()
            {
                new DirPermission("IIS_IUSRS", GenericPermission.Read | GenericPermission.Execute),

                // Default entities.

                appDataConfigEntities,
                appDataProvidersEntities,
                appDataScriptsEntities
            }.ToArray();
            // Unlike the images and bin folders, App_Data gets both a log code and an id produced
            // by GetValidWixId.
            Dir appDataEntitiesFolder = WixSharpUtility.NewDir(sessionState, "itgenmsj606", SystemUtility.GetValidWixId(sessionState, "App_Data", "itgenmsj790"), "App_Data", appDataEntities);
            // The bin folder's name comes from a relative-folder property of the product, not from
            // a literal.
            Dir binEntitiesFolder = WixSharpUtility.NewDir(sessionState, "itgenmsj605", Product.PreObfuscationRelativeFolder, binEntities);
            // The order of root-level files follows the chain: Web.config, favicon.ico,
            // robots.txt, then the SVG, PNG, HTML, JS, CSS, .asax and .ashx matches.
            IEnumerable<WixEntity> newEntities = WixSharpUtility.GetWixFilesOfTypeFromFolderCollection(sessionState, Product.ApplicationProjectFolder, "Web.config", false, "itgenmsj891")
            .Concat(WixSharpUtility.GetWixFilesOfTypeFromFolderCollection(sessionState, Product.ApplicationProjectFolder, "favicon.ico", false, "itgenmsj892"))
            .Concat(WixSharpUtility.GetWixFilesOfTypeFromFolderCollection(sessionState, Product.ApplicationProjectFolder, "robots.txt", false, "itgenmsj893"))
            .Concat(WixSharpUtility.GetWixFilesOfTypeFromFolderCollection(sessionState, Product.ApplicationProjectFolder, "*.svg", false, "itgenmsj894"))
            .Concat(WixSharpUtility.GetWixFilesOfTypeFromFolderCollection(sessionState, Product.ApplicationProjectFolder, "*.png", false, "itgenmsj895"))
            .Concat(WixSharpUtility.GetWixFilesOfTypeFromFolderCollection(sessionState, Product.ApplicationProjectFolder, "*.html", false, "itgenmsj896"))
            .Concat(WixSharpUtility.GetWixFilesOfTypeFromFolderCollection(sessionState, Product.ApplicationProjectFolder, "*.js", false, "itgenmsj897"))
            .Concat(WixSharpUtility.GetWixFilesOfTypeFromFolderCollection(sessionState, Product.ApplicationProjectFolder, "*.css", false, "itgenmsj898"))
            .Concat(WixSharpUtility.GetWixFilesOfTypeFromFolderCollection(sessionState, Product.ApplicationProjectFolder, "*.asax", false, "itgenmsj899"))
            .Concat(WixSharpUtility.GetWixFilesOfTypeFromFolderCollection(sessionState, Product.ApplicationProjectFolder, "*.ashx", false, "itgenmsj900"));

            LogUtility.LogLine(sessionState, $"Add web core 2.2 application default root entities in WebCore22ApplicationProject.", "itgenmsj205");
            // The final order is base entities, root-level files, then the images, App_Data and
            // bin folders.
            return baseRootEntities
                .Concat(newEntities)
                .Concat(new List<WixEntity>
                {
                    imageEntitiesFolder,

                    // Default entities
                    appDataEntitiesFolder,
                    binEntitiesFolder
                });
        }

        /// <summary>
        /// Runs after the base constructor, so the settings below overwrite anything the base set
        /// on the same product.
        /// </summary>
        public WebCore22ApplicationProject([NotNull] SessionState sessionState, Product productSpecification)
            : base(sessionState, productSpecification)
        {
            // No MSI is produced for this project type.
            Product.CreateMsi = false;
            // Records the ASP.NET Core 2.2 server requirement and the three supported operating
            // systems on the product specification.
            Product.EnsureSoftwareRequirementListed(sessionState, "Server running Microsoft ASP.NET Core 2.2 or higher.");
            Product.EnsureSupportedOsListed(sessionState, new[] { "Linux", "MacOS", "Microsoft Windows" });
        }
    }
}
