/*
 * Builds the WixSharp entity tree for an ASP.NET Core 6.0 web application package. The override
 * takes the base class's entities and appends root-level web files from the application project
 * folder, an images folder, an App_Data tree with Config, Providers and Scripts subfolders plus a
 * directory permission, and a bin folder drawn from platform-specific output. The constructor
 * turns off MSI creation and records the 6.0 runtime requirement and supported operating systems
 * on the product specification.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using WixSharp;
using Draritix.Deploy.Runtime;
using Draritix.Deploy.Specification;


namespace Draritix.Deploy
{
    public class WebCore60ApplicationProject : WebProjectBase
    {
        /// <summary>
        /// Returns the base entities followed by this class's additions. The helper calls that
        /// gather files run now. Only the final Concat joins are deferred until the caller
        /// enumerates.
        /// </summary>
        [return: NotNull]
        protected override IEnumerable<WixEntity> GetDefaultRootEntities(SessionState sessionState, string platformSubFolder)
        {
            LogUtility.LogLine(sessionState, $"Add BASE web core 6.0 application default root entities for platform sub-folder '{platformSubFolder}' in WebCore60ApplicationProject.", "itgenmsj316");
            // Taken first so the base root entities lead the returned sequence.
            IEnumerable<WixEntity> baseRootEntities = base.GetDefaultRootEntities(sessionState, platformSubFolder);
            LogUtility.LogLine(sessionState, $"Add web core 6.0 application default root entities for platform sub-folder '{platformSubFolder}' in WebCore60ApplicationProject.", "itgenmsi721");
            // Only SVG and PNG files from the images subfolder are used, with SVG entries first
            // because of the Concat order.
            Dir imageEntitiesFolder = WixSharpUtility.NewDir(sessionState, "itgenmsj603", "images", WixSharpUtility.GetWixFilesOfTypeFromFolderCollection(sessionState, Path.Combine(this.Product.ApplicationProjectFolder, "images"), "*.svg", false, "itgenmsj921").Concat(WixSharpUtility.GetWixFilesOfTypeFromFolderCollection(sessionState, Path.Combine(this.Product.ApplicationProjectFolder, "images"), "*.png", false, "itgenmsj922")).ToArray());
            // The base class derives the bin source from the platform sub-folder, so each platform
            // call collects its own binaries.
            string platformBinFolder = GetPlatformBinFolder(sessionState, platformSubFolder);
            // DLLs go through the assembly-specific helper and PDB files through the generic file
            // helper. Both are merged into one array.
            WixEntity[] binEntities = WixSharpUtility.GetWixAssemblyFilesFromFolderArray(sessionState, platformBinFolder, "*.dll", false, false, false, "itgenmsj923").Concat(WixSharpUtility.GetWixFilesOfTypeFromFolderArray(sessionState, platformBinFolder, "*.pdb", false, "itgenmsj924")).ToArray();
            string appDataFolder = Path.Combine(this.Product.ApplicationProjectFolder, "App_Data");
            string configFolder = Path.Combine(appDataFolder, "Config");
            string providersFolder = Path.Combine(appDataFolder, "Providers");
            string scriptsFolder = Path.Combine(appDataFolder, "Scripts");
            // The empty starting list contributes nothing. The array holds the *.sample matches,
            // then readme.txt.
            WixEntity[] configEntities = new List<WixEntity>()
            .Concat(WixSharpUtility.GetWixFilesOfTypeFromFolderArray(sessionState, configFolder, "*.sample", true, "itgenmsj925")
            .Concat(WixSharpUtility.GetWixFilesOfTypeFromFolderArray(sessionState, configFolder, "readme.txt", false, "itgenmsj926")))
            .ToArray();

            // The id starts as "WebCore60ApplicationProject.Config" and is passed through
            // GetValidWixId before naming the folder.
            Dir appDataConfigEntities = WixSharpUtility.NewDir(sessionState, SystemUtility.GetValidWixId(sessionState, $"{nameof(WebCore60ApplicationProject)}.Config", "itgenmsj777"), "Config", configEntities);
            // Providers takes every file matching *.*.
            WixEntity[] providersEntities = new List<WixEntity>()
            .Concat(WixSharpUtility.GetWixFilesOfTypeFromFolderArray(sessionState, providersFolder, "*.*", true, "itgenmsj927"))
            .ToArray();
            Dir appDataProvidersEntities = WixSharpUtility.NewDir(sessionState, SystemUtility.GetValidWixId(sessionState, $"{nameof(WebCore60ApplicationProject)}.Providers", "itgenmsj776"), "Providers", providersEntities);
            // Scripts takes only *.sql files.
            WixEntity[] scriptsEntities = new List<WixEntity>()
            .Concat(WixSharpUtility.GetWixFilesOfTypeFromFolderArray(sessionState, scriptsFolder, "*.sql", true, "itgenmsj928")).ToArray();
            Dir appDataScriptsEntities = WixSharpUtility.NewDir(sessionState, SystemUtility.GetValidWixId(sessionState, $"{nameof(WebCore60ApplicationProject)}.Scripts", "itgenmsj775"), "Scripts", scriptsEntities);
            // The permission grants the IIS_IUSRS group read and execute on App_Data and sits
            // alongside the three subfolders.
            WixEntity[] appDataEntities = new List<WixEntity>()
            {
                new DirPermission("IIS_IUSRS", GenericPermission.Read | GenericPermission.Execute),

                // Default entities.

                appDataConfigEntities,
                appDataProvidersEntities,
                appDataScriptsEntities
            }.ToArray();
            // App_Data gets a log code and an id from GetValidWixId, unlike the images and bin
            // folders.
            Dir appDataEntitiesFolder = WixSharpUtility.NewDir(sessionState, "itgenmsj600", SystemUtility.GetValidWixId(sessionState, "App_Data", "itgenmsj778"), "App_Data", appDataEntities);
            // The bin folder's name comes from a relative-folder property of the product, not from
            // a literal.
            Dir binEntitiesFolder = WixSharpUtility.NewDir(sessionState, "itgenmsj599", Product.PreObfuscationRelativeFolder, binEntities);
            // Root-level files keep chain order: Web.config, favicon.ico, robots.txt, then the
            // SVG, PNG, HTML, JS, CSS, .asax and .ashx matches.
            IEnumerable<WixEntity> newEntities = WixSharpUtility.GetWixFilesOfTypeFromFolderCollection(sessionState, Product.ApplicationProjectFolder, "Web.config", false, "itgenmsj911")
            .Concat(WixSharpUtility.GetWixFilesOfTypeFromFolderCollection(sessionState, Product.ApplicationProjectFolder, "favicon.ico", false, "itgenmsj912"))
            .Concat(WixSharpUtility.GetWixFilesOfTypeFromFolderCollection(sessionState, Product.ApplicationProjectFolder, "robots.txt", false, "itgenmsj913"))
            .Concat(WixSharpUtility.GetWixFilesOfTypeFromFolderCollection(sessionState, Product.ApplicationProjectFolder, "*.svg", false, "itgenmsj914"))
            .Concat(WixSharpUtility.GetWixFilesOfTypeFromFolderCollection(sessionState, Product.ApplicationProjectFolder, "*.png", false, "itgenmsj915"))
            .Concat(WixSharpUtility.GetWixFilesOfTypeFromFolderCollection(sessionState, Product.ApplicationProjectFolder, "*.html", false, "itgenmsj916"))
            .Concat(WixSharpUtility.GetWixFilesOfTypeFromFolderCollection(sessionState, Product.ApplicationProjectFolder, "*.js", false, "itgenmsj917"))
            .Concat(WixSharpUtility.GetWixFilesOfTypeFromFolderCollection(sessionState, Product.ApplicationProjectFolder, "*.css", false, "itgenmsj918"))
            .Concat(WixSharpUtility.GetWixFilesOfTypeFromFolderCollection(sessionState, Product.ApplicationProjectFolder, "*.asax", false, "itgenmsj919"))
            .Concat(WixSharpUtility.GetWixFilesOfTypeFromFolderCollection(sessionState, Product.ApplicationProjectFolder, "*.ashx", false, "itgenmsj920"));

            // Unlike the start-of-method message, this closing message does not say BASE; it is
            // logged before the caller enumerates the returned sequence.
            LogUtility.LogLine(sessionState, $"Add web core 6.0 application default root entities for platform sub-folder '{platformSubFolder}' in WebCore60ApplicationProject.", "itgenmsj207");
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
        /// Runs after the base constructor, so these assignments overwrite anything the base set on
        /// the product.
        /// </summary>
        public WebCore60ApplicationProject([NotNull] SessionState sessionState, Product productSpecification)
            : base(sessionState, productSpecification)
        {
            // No MSI is built for this project type.
            Product.CreateMsi = false;
            // Records the ASP.NET Core 6.0 requirement and the three supported operating systems
            // on the product specification.
            Product.EnsureSoftwareRequirementListed(sessionState, "Server running Microsoft ASP.NET Core 6.0 or higher.");
            Product.EnsureSupportedOsListed(sessionState, new[] { "Linux", "MacOS", "Microsoft Windows" });
        }
    }
}
