/*
 * Builds the WixSharp entity tree for an ASP.NET Core 3.1 web application package. The override
 * starts from the base class's entities and then collects root-level web files, an images folder,
 * an App_Data tree (Config, Providers, Scripts and a directory permission) and a bin folder drawn
 * from platform-specific output. The constructor turns off MSI creation and records the 3.1
 * runtime requirement and supported operating systems on the product specification.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using WixSharp;
using Draritix.Deploy.Runtime;
using Draritix.Deploy.Specification;


namespace Draritix.Deploy
{
    public class WebCore31ApplicationProject : WebProjectBase
    {
        /// <summary>
        /// Returns the base entities followed by this class's additions. Each file-gathering helper
        /// call runs immediately. Only the Concat joins are deferred until the caller enumerates
        /// the result.
        /// </summary>
        [return: NotNull]
        protected override IEnumerable<WixEntity> GetDefaultRootEntities(SessionState sessionState, string platformSubFolder)
        {
            LogUtility.LogLine(sessionState, $"Add BASE web core 3.1 application default root entities for platform sub-folder '{platformSubFolder}' in WebCore31ApplicationProject.", "itgenmsj315");
            // Called first so the base class's root entities lead the returned sequence.
            IEnumerable<WixEntity> baseRootEntities = base.GetDefaultRootEntities(sessionState, platformSubFolder);
            LogUtility.LogLine(sessionState, $"Add web core 3.1 application default root entities for platform sub-folder '{platformSubFolder}' in WebCore31ApplicationProject.", "itgenmsi710");
            // Only SVG and PNG files from the images subfolder go into this folder. SVG entries
            // come first because of the Concat order.
            Dir imageEntitiesFolder = WixSharpUtility.NewDir(sessionState, "itgenmsj596", "images", WixSharpUtility.GetWixFilesOfTypeFromFolderCollection(sessionState, Path.Combine(this.Product.ApplicationProjectFolder, "images"), "*.svg", false, "itgenmsj851").Concat(WixSharpUtility.GetWixFilesOfTypeFromFolderCollection(sessionState, Path.Combine(this.Product.ApplicationProjectFolder, "images"), "*.png", false, "itgenmsj852")).ToArray());
            // The bin source is derived by the base class from the platform sub-folder, so each
            // platform yields its own binaries.
            string platformBinFolder = GetPlatformBinFolder(sessionState, platformSubFolder);
            // Assemblies go through the assembly-specific helper and PDB files through the generic
            // one. Both are merged into one array for the bin folder.
            WixEntity[] binEntities = WixSharpUtility.GetWixAssemblyFilesFromFolderArray(sessionState, platformBinFolder, "*.dll", false, false, false, "itgenmsj849").Concat(WixSharpUtility.GetWixFilesOfTypeFromFolderArray(sessionState, platformBinFolder, "*.pdb", false, "itgenmsj850")).ToArray();
            string appDataFolder = Path.Combine(this.Product.ApplicationProjectFolder, "App_Data");
            string configFolder = Path.Combine(appDataFolder, "Config");
            string providersFolder = Path.Combine(appDataFolder, "Providers");
            string scriptsFolder = Path.Combine(appDataFolder, "Scripts");
            // Concat onto an empty list adds nothing. The result is the *.sample matches followed
            // by readme.txt.
            WixEntity[] configEntities = new List<WixEntity>()
            .Concat(WixSharpUtility.GetWixFilesOfTypeFromFolderArray(sessionState, configFolder, "*.sample", true, "itgenmsj938")
            .Concat(WixSharpUtility.GetWixFilesOfTypeFromFolderArray(sessionState, configFolder, "readme.txt", false, "itgenmsj939")))
            .ToArray();

            // The id starts as "WebCore31ApplicationProject.Config" and goes through GetValidWixId
            // before naming the Config folder.
            Dir appDataConfigEntities = WixSharpUtility.NewDir(sessionState, SystemUtility.GetValidWixId(sessionState, $"{nameof(WebCore31ApplicationProject)}.Config", "itgenmsj774"), "Config", configEntities);
            // Every file matching *.* in Providers is included.
            WixEntity[] providersEntities = new List<WixEntity>()
            .Concat(WixSharpUtility.GetWixFilesOfTypeFromFolderArray(sessionState, providersFolder, "*.*", true, "itgenmsj940"))
            .ToArray();
            Dir appDataProvidersEntities = WixSharpUtility.NewDir(sessionState, SystemUtility.GetValidWixId(sessionState, $"{nameof(WebCore31ApplicationProject)}.Providers", "itgenmsj773"), "Providers", providersEntities);
            // Only *.sql files are included under Scripts.
            WixEntity[] scriptsEntities = new List<WixEntity>()
            .Concat(WixSharpUtility.GetWixFilesOfTypeFromFolderArray(sessionState, scriptsFolder, "*.sql", true, "itgenmsj941")).ToArray();
            Dir appDataScriptsEntities = WixSharpUtility.NewDir(sessionState, SystemUtility.GetValidWixId(sessionState, $"{nameof(WebCore31ApplicationProject)}.Scripts", "itgenmsj772"), "Scripts", scriptsEntities);
            // The IIS_IUSRS group gets read and execute access on App_Data. The permission is
            // listed beside the three subfolders.
            WixEntity[] appDataEntities = new List<WixEntity>()
            {
                new DirPermission("IIS_IUSRS", GenericPermission.Read | GenericPermission.Execute),

                // Default entities.

                appDataConfigEntities,
                appDataProvidersEntities,
                appDataScriptsEntities
            }.ToArray();
            // App_Data receives both a log code and an id from GetValidWixId, unlike the images
            // and bin folders.
            Dir appDataEntitiesFolder = WixSharpUtility.NewDir(sessionState, "itgenmsj598", SystemUtility.GetValidWixId(sessionState, "App_Data", "itgenmsj779"), "App_Data", appDataEntities);
            // The bin folder is named by a relative-folder property of the product, not a literal.
            Dir binEntitiesFolder = WixSharpUtility.NewDir(sessionState, "itgenmsj597", Product.PreObfuscationRelativeFolder, binEntities);
            // Root-level files appear in chain order: Web.config, favicon.ico, robots.txt, then
            // the SVG, PNG, HTML, JS, CSS, .asax and .ashx matches.
            IEnumerable<WixEntity> newEntities = WixSharpUtility.GetWixFilesOfTypeFromFolderCollection(sessionState, Product.ApplicationProjectFolder, "Web.config", false, "itgenmsj901")
            .Concat(WixSharpUtility.GetWixFilesOfTypeFromFolderCollection(sessionState, Product.ApplicationProjectFolder, "favicon.ico", false, "itgenmsj902"))
            .Concat(WixSharpUtility.GetWixFilesOfTypeFromFolderCollection(sessionState, Product.ApplicationProjectFolder, "robots.txt", false, "itgenmsj903"))
            .Concat(WixSharpUtility.GetWixFilesOfTypeFromFolderCollection(sessionState, Product.ApplicationProjectFolder, "*.svg", false, "itgenmsj904"))
            .Concat(WixSharpUtility.GetWixFilesOfTypeFromFolderCollection(sessionState, Product.ApplicationProjectFolder, "*.png", false, "itgenmsj905"))
            .Concat(WixSharpUtility.GetWixFilesOfTypeFromFolderCollection(sessionState, Product.ApplicationProjectFolder, "*.html", false, "itgenmsj906"))
            .Concat(WixSharpUtility.GetWixFilesOfTypeFromFolderCollection(sessionState, Product.ApplicationProjectFolder, "*.js", false, "itgenmsj907"))
            .Concat(WixSharpUtility.GetWixFilesOfTypeFromFolderCollection(sessionState, Product.ApplicationProjectFolder, "*.css", false, "itgenmsj908"))
            .Concat(WixSharpUtility.GetWixFilesOfTypeFromFolderCollection(sessionState, Product.ApplicationProjectFolder, "*.asax", false, "itgenmsj909"))
            .Concat(WixSharpUtility.GetWixFilesOfTypeFromFolderCollection(sessionState, Product.ApplicationProjectFolder, "*.ashx", false, "itgenmsj910"));

            LogUtility.LogLine(sessionState, $"Add web core 3.1 application default root entities in WebCore31ApplicationProject.", "itgenmsj206");
            // Output order is base entities, root-level files, then the images, App_Data and bin
            // folders.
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
        /// Runs after the base constructor, so these assignments overwrite any values the base set
        /// on the product.
        /// </summary>
        public WebCore31ApplicationProject([NotNull] SessionState sessionState, Product productSpecification)
            : base(sessionState, productSpecification)
        {
            // MSI output is disabled for this project type.
            Product.CreateMsi = false;
            // Records the ASP.NET Core 3.1 requirement and the three supported operating systems
            // on the product specification.
            Product.EnsureSoftwareRequirementListed(sessionState, "Server running Microsoft ASP.NET Core 3.1 or higher.");
            Product.EnsureSupportedOsListed(sessionState, new[] { "Linux", "MacOS", "Microsoft Windows" });
        }
    }
}
