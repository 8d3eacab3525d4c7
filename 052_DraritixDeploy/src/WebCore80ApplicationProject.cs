/*
 * Builds the installer layout for an ASP.NET Core 8.0 web application on top of WebProjectBase.
 * GetDefaultRootEntities starts from the base root entities and adds loose files from the
 * application project folder, an images directory, an App_Data tree with Config, Providers and
 * Scripts subfolders, and a bin directory filled from the platform bin folder. The constructor
 * runs after the WebProjectBase constructor, so the settings it writes to Product, such as turning
 * MSI creation off, replace or extend what the base chain set. Every source path is derived from
 * Product.ApplicationProjectFolder, so that folder must be set before the root entities are
 * requested.
 */
using Draritix.Deploy.Runtime;
using Draritix.Deploy.Specification;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Draritix.Deploy
{
    /// <summary>
    /// Generates installation for web applications.
    /// </summary>
    public class WebCore80ApplicationProject : WebProjectBase
    {
        /// <summary>
        /// Calculates the entities in the root.
        /// </summary>
        /// <returns>Default entities in the application installation root.</returns>
        protected override IEnumerable<WixSharp.WixEntity> GetDefaultRootEntities(
            SessionState sessionState,
            string       platformSubFolder)
        {
            // Base entities are fetched first so they come first in the returned sequence; the two
            // log lines bracket that call, which keeps base work and this class's work apart in
            // the session log.
            LogUtility.LogLine(sessionState, $@"Add BASE web core 8.0 application default root entities for platform sub-folder '{platformSubFolder}' in {nameof(WebCore80ApplicationProject)}.", "itgenmsj454");
            var baseEntities = base.GetDefaultRootEntities(sessionState, platformSubFolder);
            LogUtility.LogLine(sessionState, $@"Add web core 8.0 application default root entities for platform sub-folder '{platformSubFolder}' in {nameof(WebCore80ApplicationProject)}.", "itgenmsj455");

            // The images directory merges SVG and PNG files from the project's images subfolder;
            // each pattern is queried separately, with its own log tag, and the two results are
            // joined into one array.
            var imageDir = WixSharpUtility.NewDir(
                sessionState,
                "itgenmsj607",
                "images",
                    WixSharpUtility.GetWixFilesOfTypeFromFolderCollection(
                        sessionState,
                        Path.Combine(Product.ApplicationProjectFolder, "images"),
                        "*.svg",
                        false,
                        "itgenmsj855").Concat(
                        WixSharpUtility.GetWixFilesOfTypeFromFolderCollection(
                            sessionState,
                            Path.Combine(Product.ApplicationProjectFolder, "images"),
                            "*.png",
                            false,
                            "itgenmsj856")).ToArray());

            // DLLs and PDBs both come from the same platform-specific bin folder, resolved once
            // here from platformSubFolder.
            string platformBinFolder = GetPlatformBinFolder(sessionState, platformSubFolder);

            // Assemblies go through the assembly helper while PDBs go through the plain file
            // helper; the two arrays are joined so the bin directory holds both kinds.
            WixSharp.WixEntity[] sourceFiles =
                WixSharpUtility.GetWixAssemblyFilesFromFolderArray(
                        sessionState,
                        platformBinFolder,
                        "*.dll",
                        false,
                        false,
                        false,
                        "itgenmsj853").Concat(
                    WixSharpUtility.GetWixFilesOfTypeFromFolderArray(
                        sessionState,
                        platformBinFolder,
                        "*.pdb",
                        false,
                        "itgenmsj854")).ToArray();

            // The App_Data layout mirrors the project folder: App_Data itself plus Config,
            // Providers and Scripts beneath it, each path derived from ApplicationProjectFolder.
            var appDataFolder = Path.Combine(Product.ApplicationProjectFolder, "App_Data");
            var appDataConfigFolder = Path.Combine(appDataFolder, "Config");
            var appDataProvidersFolder = Path.Combine(appDataFolder, "Providers");
            var appDataScriptsFolder = Path.Combine(appDataFolder, "Scripts");

            // Config receives only *.sample files and readme.txt, not every file in the folder;
            // the two patterns are queried separately and flattened into one array.
            var appDataConfigFiles =
                new List<WixSharp.WixEntity>().Concat(
                    WixSharpUtility.GetWixFilesOfTypeFromFolderArray(
                        sessionState,
                        appDataConfigFolder,
                        "*.sample",
                        true,
                        "itgenmsj931").Concat(
                    WixSharpUtility.GetWixFilesOfTypeFromFolderArray(
                        sessionState,
                        appDataConfigFolder,
                        "readme.txt",
                        false,
                        "itgenmsj932")).ToArray()).ToArray();

            // The directory id is built from the class name plus the subfolder, e.g.
            // "WebCore80ApplicationProject.Config", and passed through GetValidWixId before it is
            // used as a WiX identifier.
            var appDataConfigDir = WixSharpUtility.NewDir(
                sessionState,
                SystemUtility.GetValidWixId(sessionState, $"{nameof(WebCore80ApplicationProject)}.Config", "itgenmsj793"),
                "Config",
                appDataConfigFiles);

            // Providers takes every file matching "*.*", unlike Config and Scripts, which filter
            // by pattern.
            var appDataProvidersFiles =
                new List<WixSharp.WixEntity>().Concat(
                    WixSharpUtility.GetWixFilesOfTypeFromFolderArray(
                        sessionState,
                        appDataProvidersFolder,
                        "*.*",
                        true,
                        "itgenmsj929")).ToArray();

            var appDataProvidersDir = WixSharpUtility.NewDir(
                sessionState,
                SystemUtility.GetValidWixId(sessionState, $"{nameof(WebCore80ApplicationProject)}.Providers", "itgenmsj792"),
                "Providers",
                appDataProvidersFiles);

            // Scripts takes only *.sql files from its folder.
            var appDataScriptsFiles =
                new List<WixSharp.WixEntity>().Concat(
                    WixSharpUtility.GetWixFilesOfTypeFromFolderArray(
                        sessionState,
                        appDataScriptsFolder,
                        "*.sql",
                        true,
                        "itgenmsj930")).ToArray();

            var appDataScriptsDir = WixSharpUtility.NewDir(
                sessionState,
                SystemUtility.GetValidWixId(sessionState, $"{nameof(WebCore80ApplicationProject)}.Scripts", "itgenmsj791"),
                "Scripts",
                appDataScriptsFiles);

            // The DirPermission entry sits among App_Data's children, granting the IIS_IUSRS group
            // read and execute on that directory alongside the three subdirectories.
            var appDataFiles =
                new List<WixSharp.WixEntity>
                    {
                        new WixSharp.DirPermission(
                            "IIS_IUSRS",
                            WixSharp.GenericPermission.Read | WixSharp.GenericPermission.Execute),
                        appDataConfigDir, appDataProvidersDir, appDataScriptsDir
                    }.ToArray();

            // App_Data's id also goes through GetValidWixId, so it gets the same treatment as its
            // subdirectory ids.
            var appDataDir = WixSharpUtility.NewDir(
                sessionState,
                "itgenmsj602",
                SystemUtility.GetValidWixId(sessionState, "App_Data", "itgenmsj794"),
                "App_Data",
                appDataFiles
                );

            // The bin directory's name comes from a relative folder setting on Product rather than
            // a literal, so changing that setting moves where the DLLs and PDBs land.
            var binDir = WixSharpUtility.NewDir(
                sessionState,
                "itgenmsj601",
                Product.PreObfuscationRelativeFolder,
                sourceFiles
            );

            // Root-level loose files: the fixed names Web.config, favicon.ico and robots.txt plus
            // SVG, PNG, HTML, JS, CSS, ASAX and ASHX files from the project folder. Each helper
            // call runs here; only the joining of their results is deferred until the sequence is
            // enumerated.
            var fixedFiles =
                WixSharpUtility
                    .GetWixFilesOfTypeFromFolderCollection(
                        sessionState,
                        Product.ApplicationProjectFolder,
                        "Web.config",
                        false,
                        "itgenmsj857").Concat(
                        WixSharpUtility
                            .GetWixFilesOfTypeFromFolderCollection(
                                sessionState,
                                Product.ApplicationProjectFolder,
                                "favicon.ico",
                                false,
                                "itgenmsj858")).Concat(
                        WixSharpUtility
                            .GetWixFilesOfTypeFromFolderCollection(
                                sessionState,
                                Product.ApplicationProjectFolder,
                                "robots.txt",
                                false,
                                "itgenmsj859")).Concat(
                        WixSharpUtility
                            .GetWixFilesOfTypeFromFolderCollection(
                                sessionState,
                                Product.ApplicationProjectFolder,
                                "*.svg",
                                false,
                                "itgenmsj860")).Concat(
                        WixSharpUtility
                            .GetWixFilesOfTypeFromFolderCollection(
                                sessionState,
                                Product.ApplicationProjectFolder,
                                "*.png",
                                false,
                                "itgenmsj861")).Concat(
                        WixSharpUtility
                            .GetWixFilesOfTypeFromFolderCollection(
                                sessionState,
                                Product.ApplicationProjectFolder,
                                "*.html",
                                false,
                                "itgenmsj862")).Concat(
                        WixSharpUtility
                            .GetWixFilesOfTypeFromFolderCollection(
                                sessionState,
                                Product.ApplicationProjectFolder,
                                "*.js",
                                false,
                                "itgenmsj863")
                    ).Concat(
                        WixSharpUtility
                            .GetWixFilesOfTypeFromFolderCollection(
                                sessionState,
                                Product.ApplicationProjectFolder,
                                "*.css",
                                false,
                                "itgenmsj864")
                    ).Concat(
                        WixSharpUtility
                            .GetWixFilesOfTypeFromFolderCollection(
                                sessionState,
                                Product.ApplicationProjectFolder,
                                "*.asax",
                                false,
                                "itgenmsj865")).Concat(
                        WixSharpUtility
                            .GetWixFilesOfTypeFromFolderCollection(
                                sessionState,
                                Product.ApplicationProjectFolder,
                                "*.ashx",
                                false,
                                "itgenmsj866")
                    );

            LogUtility.LogLine(sessionState, $@"Add web core 8.0 application default root entities in {nameof(WebCore80ApplicationProject)}.", "itgenmsj456");

            // Result order is base entities, root files, then the images, App_Data and bin
            // directories; the returned sequence is a deferred Concat chain, so each enumeration
            // walks it again.
            return
                baseEntities.Concat(fixedFiles).Concat(
                    new List<WixSharp.WixEntity>
                        {
                            imageDir, appDataDir, binDir
                        });
        }

        /// <summary>
        /// Create a basic web core 8.0 or higher application installation specification.
        /// </summary>
        /// <param name="sessionState">Session information including session identifier.</param>
        /// <param name="productSpecification">Product specification.</param>
        public WebCore80ApplicationProject(
            SessionState         sessionState,
            Product productSpecification) : base(sessionState, productSpecification)
        {
            // Assigned after the base constructors have run, so it overrides whatever CreateMsi
            // value they left; this project type produces no MSI.
            Product.CreateMsi = false;

            // Adds the ASP.NET Core 8.0 server requirement next to the browser requirement added
            // by the WebProjectBase constructor.
            Product.EnsureSoftwareRequirementListed(
                sessionState,
                @"Server running Microsoft ASP.NET Core 8.0 or higher.");

            // Lists Linux, MacOS and Windows in addition to the operating systems requested by the
            // WebProjectBase constructor.
            Product.EnsureSupportedOsListed(
                sessionState,
                new[]
                {
                    "Linux",
                    "MacOS",
                    "Microsoft Windows"
                });
        }
    }
}
