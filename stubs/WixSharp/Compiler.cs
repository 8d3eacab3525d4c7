// Stand-in of WixSharp: the WiX toolset is a host program that can't be had here. The project of an installer and
// its compiler: instead of building an MSI, the compiler writes out the installer definition that the project
// describes (the product, its folders and files, the features that hold them, properties, actions, launch
// conditions and the dialogs), as XML.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using WixSharp.UI.Forms;

namespace WixSharp
{
    public enum InstallScope
    {
        perMachine
    }

    public enum SignOutputLevel
    {
        verbose
    }

    /// <summary>
    /// How an installation replaces an older version of the product.
    /// </summary>
    public class MajorUpgradeStrategy
    {
        public static MajorUpgradeStrategy Default => new MajorUpgradeStrategy();
    }

    /// <summary>
    /// The WiX extensions that a project uses, by their assembly.
    /// </summary>
    public class WixExtension
    {
        public WixExtension(string assembly)
        {
            Assembly = assembly;
        }

        public string Assembly { get; }

        public static readonly WixExtension NetFx = new WixExtension("WixNetFxExtension");
        public static readonly WixExtension Util = new WixExtension("WixUtilExtension");
    }

    /// <summary>
    /// The signing of the installer and its files.
    /// </summary>
    public class DigitalSignature
    {
        public string Password { get; set; }
        public bool UseCertificateStore { get; set; }
        public string Description { get; set; }
        public SignOutputLevel OutputLevel { get; set; }
        public string OptionalArguments { get; set; }

        /// <summary>
        /// The certificate: a file, a common name or a SHA-1 thumbprint, as CertificateStore tells.
        /// </summary>
        public string CertificateId { get; set; }
        public StoreType CertificateStore { get; set; }
        public List<Uri> TimeUrls { get; set; }
        public int MaxTimeUrlRetry { get; set; }
        public int UrlRetrySleep { get; set; }
        public string[] WellKnownLocations { get; set; }
        public HashAlgorithmType HashAlgorithm { get; set; }
    }

    public enum StoreType
    {
        file,
        commonName,
        sha1Hash
    }

    public enum HashAlgorithmType
    {
        sha256
    }

    /// <summary>
    /// A shortcut to a file, in a folder of the user's start menu or desktop.
    /// </summary>
    public class FileShortcut : WixEntity
    {
        public FileShortcut(string name, string location)
        {
            Name = name;
            Location = location;
        }

        public string Location { get; set; }
    }

    /// <summary>
    /// The product's entry in the control panel.
    /// </summary>
    public class ProductInfo
    {
        public string Contact { get; set; }
        public string HelpLink { get; set; }
        public string HelpTelephone { get; set; }
        public string UrlInfoAbout { get; set; }
        public string Manufacturer { get; set; }
        public bool? SystemComponent { get; set; }
        public string Comments { get; set; }
        public string InstallLocation { get; set; }
        public string ProductIcon { get; set; }
    }

    public delegate void SetupEventHandler(SetupEventArgs e);

    /// <summary>
    /// A dialog of the managed UI as the shell reports it.
    /// </summary>
    public interface IManagedDialog
    {
        IManagedUIShell Shell { get; }
    }

    /// <summary>
    /// The generators of the ids of components.
    /// </summary>
    public static class GuidGenerators
    {
        /// <summary>
        /// A GUID from the hash of the seed's text.
        /// </summary>
        public static Guid Default(object seed)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
            {
                return new Guid(md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(seed?.ToString() ?? string.Empty)));
            }
        }

        private static int sequence;

        /// <summary>
        /// GUIDs that follow each other.
        /// </summary>
        public static Guid Sequential(object seed)
        {
            var bytes = Guid.Empty.ToByteArray();
            BitConverter.GetBytes(System.Threading.Interlocked.Increment(ref sequence)).CopyTo(bytes, 0);
            return new Guid(bytes);
        }
    }

    /// <summary>
    /// Settings of the generation of elements.
    /// </summary>
    public static class AutoElements
    {
        public static bool EnableUACRevealer { get; set; }

        public static bool LegacyDirIdAlgorithm { get; set; }
    }

    /// <summary>
    /// An installer project: the product and the entities that the installation places and runs.
    /// </summary>
    public class Project : WixEntity
    {
        public Project(string name, params WixEntity[] items)
        {
            Name = name;
            Dirs = items.OfType<Dir>().ToArray();
            Properties = items.OfType<Property>().ToArray();
            Actions = items.OfType<Action>().ToArray();
            LaunchConditions = items.OfType<LaunchCondition>().ToList();
        }

        public Guid? GUID { get; set; }
        public Version Version { get; set; }
        public string Description { get; set; }
        public string OutFileName { get; set; }
        public string OutDir { get; set; }
        public string CandleOptions { get; set; }
        public bool PreserveTempFiles { get; set; }
        public string BackgroundImage { get; set; }
        public string BannerImage { get; set; }
        public string LicenceFile { get; set; }
        public MajorUpgradeStrategy MajorUpgradeStrategy { get; set; }
        public InstallScope? InstallScope { get; set; }
        public DigitalSignature DigitalSignature { get; set; }
        public bool SignAllFiles { get; set; }
        public ProductInfo ControlPanelInfo { get; set; } = new ProductInfo();
        public List<string> WixExtensions { get; } = new List<string>();
        public List<string> DefaultRefAssemblies { get; } = new List<string>();
        public Func<WixEntity, string> CustomIdAlgorithm { get; set; }
        public Dir[] Dirs { get; set; }
        public Property[] Properties { get; set; }
        public Action[] Actions { get; set; }
        public List<LaunchCondition> LaunchConditions { get; set; }

        /// <summary>
        /// All folders of the project, nested ones included.
        /// </summary>
        public Dir[] AllDirs => Dirs.SelectMany(Flatten).ToArray();

        /// <summary>
        /// All files of the project, in all its folders.
        /// </summary>
        public File[] AllFiles => AllDirs.SelectMany(d => d.Files).ToArray();

        private static IEnumerable<Dir> Flatten(Dir dir) => new[] { dir }.Concat(dir.Dirs.SelectMany(Flatten));

        /// <summary>
        /// The feature of the entities that name none.
        /// </summary>
        public Feature DefaultFeature { get; set; } = new Feature("Complete");

        /// <summary>
        /// The id of a file from its target path: its name and the hash of its folder.
        /// </summary>
        public string HashedTargetPathIdAlgorithm(WixEntity entity)
        {
            if (entity is File file)
            {
                string name = Path.GetFileName(file.TargetFileName ?? file.Name);
                string folder = Path.GetDirectoryName(file.TargetFileName ?? file.Name) ?? string.Empty;
                return Compiler.AutoGeneration.HashedTargetPathIdAlgorithm_FileIdMask
                    .Replace("{file_name}", name)
                    .Replace("{dir_hash}", ((uint)folder.GetHashCode()).ToString("X8"));
            }

            return null;
        }

        /// <summary>
        /// Writes out the installer definition (the stand-in of the WiX source).
        /// </summary>
        public string BuildWxs(Compiler.OutputType type, string path) => Compiler.BuildWxs(this, path, type);

        /// <summary>
        /// Writes out the installer definition where the MSI would be.
        /// </summary>
        public string BuildMsi(string path) => Compiler.BuildMsi(this, path);

        /// <summary>
        /// Writes out the command that would build the MSI.
        /// </summary>
        public string BuildMsiCmd(string path) => Compiler.BuildMsiCmd(this, path);
    }

    /// <summary>
    /// A project whose installation runs managed code: its events and its managed UI.
    /// </summary>
    public class ManagedProject : Project
    {
        public ManagedProject(string name, params WixEntity[] items) : base(name, items)
        {
        }

        public IManagedUI ManagedUI { get; set; }

        public event SetupEventHandler UILoaded;
        public event SetupEventHandler UIInitialized;
        public event SetupEventHandler BeforeInstall;
        public event SetupEventHandler AfterInstall;
        public event SetupEventHandler Load;

    }

    /// <summary>
    /// The compiler of installer projects. Without the WiX toolset it writes out the definition of the installer.
    /// </summary>
    public static class Compiler
    {
        public enum OutputType
        {
            MSI,
            MSM
        }

        public static Func<object, Guid> GuidGenerator { get; set; } = GuidGenerators.Default;

        public static readonly AutoGenerationOptions AutoGeneration = new AutoGenerationOptions();

        public static readonly SignAllFilesOptions SignAllFilesOptions = new SignAllFilesOptions();

        public static string BuildMsi(Project project, string path)
        {
            Write(project, path);
            return path;
        }

        public static string BuildWxs(Project project, string path, OutputType type = OutputType.MSI)
        {
            Write(project, path);
            return path;
        }

        public static string BuildMsiCmd(Project project, string path)
        {
            System.IO.File.WriteAllText(path, $"candle.exe {project.CandleOptions} \"{Path.ChangeExtension(path, ".wxs")}\"{Environment.NewLine}light.exe -out \"{Path.ChangeExtension(path, ".msi")}\"{Environment.NewLine}");
            return path;
        }

        /// <summary>
        /// The installer definition of a project.
        /// </summary>
        public static XDocument ToDefinition(Project project)
        {
            var componentsPerFeature = new Dictionary<Feature, List<string>>();
            var product = new XElement("Product",
                new XAttribute("Name", project.Name ?? string.Empty),
                new XAttribute("Id", project.GUID?.ToString() ?? string.Empty),
                new XAttribute("Version", project.Version?.ToString() ?? string.Empty),
                new XAttribute("Manufacturer", project.ControlPanelInfo?.Manufacturer ?? string.Empty),
                new XAttribute("Description", project.Description ?? string.Empty),
                new XAttribute("InstallScope", project.InstallScope?.ToString() ?? string.Empty));

            product.Add(project.Properties.Select(p => new XElement("Property", new XAttribute("Id", p.Name), new XAttribute("Value", p.Value ?? string.Empty))));
            product.Add(project.LaunchConditions.Select(c => new XElement("Condition", new XAttribute("Message", c.Message ?? string.Empty), c.Value)));
            product.Add(project.Dirs.Select(d => DirElement(project, d, componentsPerFeature)));

            foreach (var feature in componentsPerFeature)
            {
                product.Add(new XElement("Feature",
                    new XAttribute("Id", feature.Key.Id),
                    new XAttribute("Title", feature.Key.Name ?? feature.Key.Id),
                    feature.Value.Select(c => new XElement("ComponentRef", new XAttribute("Id", c)))));
            }

            product.Add(project.Actions.Select(ActionElement));

            if (project is ManagedProject managed && managed.ManagedUI != null)
            {
                product.Add(new XElement("UI",
                    new XElement("InstallDialogs", managed.ManagedUI.InstallDialogs.Select(t => new XElement("Dialog", t.FullName))),
                    new XElement("ModifyDialogs", managed.ManagedUI.ModifyDialogs.Select(t => new XElement("Dialog", t.FullName)))));
            }

            return new XDocument(new XElement("Wix", product));
        }

        private static XElement DirElement(Project project, Dir dir, Dictionary<Feature, List<string>> componentsPerFeature)
        {
            var element = new XElement("Directory", new XAttribute("Id", dir.Id ?? dir.Name), new XAttribute("Name", dir.Name ?? string.Empty));
            foreach (var file in dir.Files)
            {
                string id = file.Id ?? project.CustomIdAlgorithm?.Invoke(file) ?? Path.GetFileName(file.Name);
                string name = file.TargetFileName ?? Path.GetFileName(file.Name);
                var feature = file.Feature ?? dir.Feature ?? project.DefaultFeature;
                if (!componentsPerFeature.TryGetValue(feature, out var components))
                {
                    componentsPerFeature[feature] = components = new List<string>();
                }

                components.Add("Component." + id);
                var fileElement = new XElement("File", new XAttribute("Id", id), new XAttribute("Name", name), new XAttribute("Source", file.Name));
                if (file is Assembly assembly && assembly.RegisterInGAC)
                {
                    fileElement.Add(new XAttribute("Assembly", ".net"));
                }

                fileElement.Add(file.Items.OfType<FileShortcut>().Select(c => new XElement("Shortcut", new XAttribute("Name", c.Name), new XAttribute("Directory", c.Location))));
                element.Add(new XElement("Component", new XAttribute("Id", "Component." + id), new XAttribute("Guid", GuidGenerator(id)), fileElement));
            }

            foreach (var permission in dir.Permissions)
            {
                element.Add(new XElement("Permission", new XAttribute("User", permission.User), new XAttribute("Rights", permission.Permission)));
            }

            element.Add(dir.Dirs.Select(d => DirElement(project, d, componentsPerFeature)));
            return element;
        }

        private static XElement ActionElement(Action action)
        {
            var element = new XElement("CustomAction",
                new XAttribute("Id", action.Id ?? action.Name),
                new XAttribute("Return", action.Return),
                new XAttribute("Execute", action.Execute),
                new XAttribute("Impersonate", action.Impersonate ? "yes" : "no"),
                new XAttribute(action.When.ToString(), action.Step.Value),
                new XAttribute("Condition", action.Condition?.Value ?? string.Empty));
            if (action is ManagedAction managed)
            {
                element.Add(new XAttribute("Method", managed.MethodName), new XAttribute("Assembly", managed.ActionAssembly ?? string.Empty),
                    new XAttribute("UsesProperties", managed.UsesProperties ?? ManagedAction.DefaultUsesProperties ?? string.Empty));
            }
            else if (action is SetPropertyAction set)
            {
                element.Add(new XAttribute("Property", set.PropName), new XAttribute("Value", set.Value ?? string.Empty));
            }

            return element;
        }

        private static void Write(Project project, string path)
        {
            string folder = Path.GetDirectoryName(Path.GetFullPath(path));
            Directory.CreateDirectory(folder);
            ToDefinition(project).Save(path);
        }
    }

    public class AutoGenerationOptions
    {
        public bool LegacyDefaultIdAlgorithm { get; set; }
        public Func<WixEntity, string> CustomIdAlgorithm { get; set; }
        public bool IsWxsGenerationThreadSafe { get; set; }
        public string HashedTargetPathIdAlgorithm_FileIdMask { get; set; } = "File_{file_name}_{dir_hash}";
    }

    public class SignAllFilesOptions
    {
        public string[] SupportedFileFormats { get; set; } = { ".exe", ".dll" };
        public bool SkipSignedFiles { get; set; }
    }
}
