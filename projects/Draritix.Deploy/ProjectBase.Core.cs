// The core of 052's ProjectBase that no file of the first commit holds, written from its callers: the project
// types, ProjectBase.WixProject.cs, .PackagesAndGuids.cs, .Build.cs and Nuget/Package.cs.
using System.Collections.Generic;
using System.Linq;
using Draritix.Deploy.Runtime;
using Draritix.Deploy.Specification;
using WixSharp;
using Action = WixSharp.Action;

namespace Draritix.Deploy
{
    public abstract partial class ProjectBase
    {
        protected ProjectBase(SessionState sessionState, Product productSpecification)
        {
            Product = productSpecification ?? throw new DeployException(sessionState, "itgenmsj101", "Product specification missing.");
        }

        /// <summary>
        /// The specification of the product that the project builds and releases.
        /// </summary>
        public Product Product { get; }

        /// <summary>
        /// The installer project of each target platform, made by Complete.
        /// </summary>
        public Dictionary<string, ManagedProject> WixManagedProjects { get; } = new Dictionary<string, ManagedProject>();

        /// <summary>
        /// The entities that every installer of the project holds; the project types add theirs.
        /// </summary>
        protected virtual IEnumerable<WixEntity> GetDefaultRootEntities(SessionState sessionState, string platformSubFolder)
        {
            return new List<WixEntity>();
        }

        /// <summary>
        /// The properties of the installer: the product's name, manufacturer, version and build, which the custom
        /// actions read.
        /// </summary>
        protected virtual List<Property> GetProperties(SessionState sessionState)
        {
            return new List<Property>
            {
                new Property(SessionPropertyNames.BUILD_MANUFACTURERCOMPANYNAME, Product.Manufacturer),
                new Property(SessionPropertyNames.BUILD_PRODUCTNAMEWITHOUTMARKS, Product.ProductNameWithoutMarks),
                new Property(SessionPropertyNames.BUILD_VERSION3ELEMENTS, Product.GetMsiVersionWithoutBuild(sessionState).ToString(3)),
                new Property(SessionPropertyNames.BUILD_NUMBER, Product.ProductVersion.Build.ToString()),
            };
        }

        /// <summary>
        /// The actions that run before those of the product; the project types add theirs.
        /// </summary>
        protected virtual IEnumerable<Action> GetPreProductActions(SessionState sessionState)
        {
            return new List<Action>();
        }

        /// <summary>
        /// The files that the project type adds to its NuGet package.
        /// </summary>
        public virtual IEnumerable<packageFile> AddNuGetCustomPackageFiles(SessionState sessionState, string assemblyFolder, string visualStudioProjectFileFolder, string visualStudioProjectName)
        {
            return new List<packageFile>();
        }

        /// <summary>
        /// Completes the project once its specification is set: the names of its NuGet specification and package and
        /// the specification itself, and the installer project of each target platform, from the build output of the
        /// platform.
        /// </summary>
        public virtual void Complete(SessionState sessionState)
        {
            if (Product.CreateNuGetPackage)
            {
                // The package's version as the specification names it: the label with the state's postfix.
                string versionLabel = Product.GetNuGetPackageVersionLabel(sessionState) + ProductState.GetStateReleaseVersionPostfix(sessionState, Product.ProductVersion.State);
                Product.NuGetNuspecFileName = $"{Product.NuGetPackageId}.nuspec";
                Product.NuGetNupkgFileName = $"{Product.NuGetPackageId}.{versionLabel}.nupkg";

                // The specification that CreateNuGetPackage packs, from the projects of the product's solution.
                new Nuget.Package().GenerateSpecification(sessionState, this, GetPlatformBinFolder(sessionState, string.Empty));
            }

            if (Product.CreateMsi)
            {
                foreach (string platform in MsiTargetPlatforms)
                {
                    string binFolder = GetPlatformBinFolder(sessionState, platform);
                    WixManagedProjects[platform] = GetWixManagedProject(sessionState, binFolder, binFolder, null, platform);
                }
            }
        }
    }
}


namespace Draritix.Deploy
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using Draritix.Deploy.Runtime;
    using Draritix.Deploy.Specification;
    using WixSharp;

    public abstract partial class ProjectBase
    {
        /// <summary>
        /// The pause, in milliseconds, between two tries of a git command.
        /// </summary>
        private const int BUILD_VERSION_MINIMUM = 2000;

        /// <summary>
        /// The order in which the four bytes of a hash are added to the bytes of a GUID (DraritixHashGuidByInteger).
        /// </summary>
        private static readonly int[] orderMap = { 15, 14, 13, 12 };

        private static Guid baseGuidForWixGuidGeneration_;
        private static readonly object baseGuidForWixGuidGenerationLocker = new object();

        /// <summary>
        /// The folder under the application project's folder where its build output stands (bin, or obin after
        /// obfuscation).
        /// </summary>
        public string BinSubFolder { get; set; } = DeploymentConfiguration.Current.PreObfuscationRelativeFolder;

        /// <summary>
        /// Whether the installer puts a shortcut to the program in the start menu, and one that starts it with Windows.
        /// </summary>
        public bool ShortcutMenu { get; set; }

        public bool ShortcutAutoStart { get; set; }

        /// <summary>
        /// The platforms (sub-folders of the bin folder) for which an installer is built; the empty name is the bin folder itself.
        /// </summary>
        public List<string> MsiTargetPlatforms { get; set; } = new List<string> { string.Empty };

        /// <summary>
        /// The condition under which an action runs on removal of the product.
        /// </summary>
        protected Condition WixUninstallCondition => Condition.BeingRemoved;

        /// <summary>
        /// Whether the product is for internal use only, after its state.
        /// </summary>
        protected bool IsInternalUseOnlyProduct => ProductState.IsInternalUseOnly(Product.ProductVersion.State);

        /// <summary>
        /// The Chocolatey package of the last installer built.
        /// </summary>
        public Chocolatey.Package ChocolateyPackage { get; private set; }

        /// <summary>
        /// The components that the product bundles, as text and as HTML, for the release announcements; the build
        /// program sets them.
        /// </summary>
        public string BundledComponentsAsText { get; set; }

        public string BundledComponentsAsHtml { get; set; }

        /// <summary>
        /// The folder of the build output for a platform.
        /// </summary>
        protected string GetPlatformBinFolder(SessionState sessionState, string platformSubFolder)
            => Path.Combine(Product.ApplicationProjectFolder, BinSubFolder ?? string.Empty, platformSubFolder ?? string.Empty);

        /// <summary>
        /// The folder for the temporary files of the product's deployment.
        /// </summary>
        protected string GetProductDeploymentTemporaryFolder(SessionState sessionState)
        {
            string folder = Path.Combine(DeploymentConfiguration.Current.TemporaryFolder, Product.ProductNameWithoutMarks ?? "product");
            Directory.CreateDirectory(folder);
            return folder;
        }

        private static string GetAssemblyFileBesideThis(string fileName) => Path.Combine(Path.GetDirectoryName(typeof(ProjectBase).Assembly.Location), fileName);

        /// <summary>
        /// The assembly of the custom actions that the installer calls.
        /// </summary>
        protected string GetWixAssemblyCAFile(SessionState sessionState) => GetDeployCaFile(sessionState);

        protected string GetDeployCaFile(SessionState sessionState) => typeof(Draritix.Deploy.CA.CustomActions).Assembly.Location;

        protected string GetDeployUiFile(SessionState sessionState) => typeof(Draritix.Deploy.UI.WelcomeDialog).Assembly.Location;

        protected string GetDeployRuntimeCustomActionsFile(SessionState sessionState) => typeof(SessionState).Assembly.Location;

        protected string GetNewtonSoftJsonAssemblyFilePath(SessionState sessionState) => typeof(Newtonsoft.Json.JsonConvert).Assembly.Location;

        protected string GetPhonenumbersAssemblyFilePath(SessionState sessionState) => typeof(PhoneNumbers.PhoneNumberUtil).Assembly.Location;

        /// <summary>
        /// The program file with its shortcuts: in the start menu and, to start with Windows, in the startup folder.
        /// </summary>
        protected WixEntity AddFileShortcut(SessionState sessionState, WixEntity exeFile)
        {
            if (exeFile is WixSharp.File file)
            {
                string name = Product.ProductNameWithoutMarks ?? Path.GetFileNameWithoutExtension(file.Name);
                var shortcuts = new List<WixEntity>();
                if (ShortcutMenu)
                {
                    shortcuts.Add(new FileShortcut(name, "ProgramMenuFolder"));
                }

                if (ShortcutAutoStart)
                {
                    shortcuts.Add(new FileShortcut(name, "StartupFolder"));
                }

                file.Items = (file.Items ?? new WixEntity[0]).Concat(shortcuts).ToArray();
            }

            return exeFile;
        }

        /// <summary>
        /// Points the files of the entities that stand under the source folder at the target folder (the folder of the
        /// files that are installed, such as the output of the obfuscation).
        /// </summary>
        private void ChangePathWixItems(SessionState sessionState, IEnumerable<WixEntity> entities, string sourceFolder, string targetFolder)
        {
            if (string.IsNullOrEmpty(sourceFolder) || string.IsNullOrEmpty(targetFolder) || sourceFolder == targetFolder)
            {
                return;
            }

            string source = Path.GetFullPath(sourceFolder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            foreach (var entity in entities)
            {
                if (entity is WixSharp.File file && Path.GetFullPath(file.Name).StartsWith(source, StringComparison.OrdinalIgnoreCase))
                {
                    file.Name = Path.Combine(targetFolder, Path.GetFullPath(file.Name).Substring(source.Length));
                }
                else if (entity is Dir dir)
                {
                    ChangePathWixItems(sessionState, dir.Files.Cast<WixEntity>().Concat(dir.Dirs), sourceFolder, targetFolder);
                }
            }
        }

        /// <summary>
        /// Writes the Chocolatey package's specification into the product's Chocolatey folder.
        /// </summary>
        private void CreateChocolateyPackage(SessionState sessionState)
        {
            ChocolateyPackage.Save(sessionState, Path.Combine(Product.ChocolateyNuspecTargetFolder, Product.ProductNameWithoutMarks + ".nuspec"));
        }
    }
}
