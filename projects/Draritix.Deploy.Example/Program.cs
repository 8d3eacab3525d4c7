using System;
using System.IO;
using System.Linq;
using Draritix.Deploy.Runtime;
using Draritix.Deploy.Specification;

namespace Draritix.Deploy.Example
{
    /// <summary>
    /// Builds the release of a small Windows application: its version, release notes and the installer definition
    /// that the WixSharp stand-in writes where the MSI would be. The upload to S3 goes to a loopback stand-in.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string root = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "draritix-deploy-example");
            if (Directory.Exists(root))
            {
                Directory.Delete(root, true);
            }

            var sessionState = new SessionState();
            var project = ExampleRelease.Create(sessionState, root);

            // The installer is published to S3: here to a stand-in on loopback, reached as the web proxy of the
            // process (the library addresses the bucket as a host name under the service's).
            using (var s3 = new S3StandIn())
            {
                System.Net.WebRequest.DefaultWebProxy = new System.Net.WebProxy(s3.Url);
                DeploymentConfiguration.Current.DownloadS3ServiceUrl = "http://s3.example.invalid";
                DeploymentConfiguration.Current.DownloadS3AccessKeyName = "example-key";
                DeploymentConfiguration.Current.DownloadS3SecretKey = "example-secret";
                DeploymentConfiguration.Current.RemoveAfterS3Upload = false;
                project.Product.PublishMsiOnS3 = true;

                project.Complete(sessionState);
                project.Build(sessionState);

                foreach (var uploaded in s3.Objects)
                {
                    Console.WriteLine($"Uploaded to S3: {uploaded.Key} ({uploaded.Value.Content.Length:N0} bytes, {uploaded.Value.Headers["Content-Encoding"]})");
                }
            }

            string definition = project.Product.GetMsiOutFilePath(sessionState, string.Empty);
            Console.WriteLine($"Version: {project.Product.ProductVersion.GetLabel(sessionState)}");
            Console.WriteLine("Release notes:");
            Console.WriteLine(project.Product.ReleaseNotes.GetAsTextPerVersion(sessionState, true, true, project.Product.ProductName, false, project.Product.GetHeadSemanticVersionLabel(sessionState)));
            Console.WriteLine($"Installer definition: {definition}");
            Console.WriteLine(File.ReadAllText(definition));
            return 0;
        }
    }

    /// <summary>
    /// A small application and its release: a bin folder with a program and a library, the product's specification
    /// and the deployment configuration.
    /// </summary>
    public static class ExampleRelease
    {
        public static WindowsApplicationProject Create(SessionState sessionState, string root)
        {
            string application = Path.Combine(root, "Example.App");
            string bin = Path.Combine(application, "obin");
            Directory.CreateDirectory(bin);
            // The workspace of the deployment: the folder of the example.
            Environment.SetEnvironmentVariable("DRARITIX_DEPLOY_WORKSPACE_PATH", root);
            Directory.CreateDirectory(Path.Combine(root, "cfg"));
            File.Copy(typeof(ExampleRelease).Assembly.Location, Path.Combine(bin, "Example.App.exe"));
            File.Copy(typeof(ProjectBase).Assembly.Location, Path.Combine(bin, "Example.Library.dll"));

            DeploymentConfiguration.Current = new DeploymentConfiguration
            {
                TemporaryFolder = Path.Combine(root, "temp"),
                LogFolder = Path.Combine(root, "log"),
                // The installer is signed with the certificate of this subject (the stand-in compiler signs nothing).
                CodeSigningKeyContainerName = "Example Signer",
            };

            var product = new Product
            {
                ProductName = "Example App",
                Description = "An example application.",
                Copyright = "Copyright Draritix Software B.V.",
                UniqueProductCode = new Guid("5c7c8a8e-4a4b-4d0e-9a57-1d2a3b4c5d6e"),
                ProductVersion = new ProductVersion(sessionState, 1, 2, 3, ProductState.Internal, 45),
                ApplicationProjectFolder = application,
                SolutionFolder = root,
                MsiTargetFolder = Path.Combine(root, "msi"),
                MsiRootInstallationFolder = @"%ProgramFiles%\Draritix\Example App",
                PublishMsiOnS3 = false,
                PublishMsiOnS3NonInternal = false,
            };
            product.SetWixVerticalBannerImageFileNamePath("dialog.bmp");
            product.SetWixHorizontalBannerImageFileNamePath("banner.bmp");
            product.SetWixLicenceFileNamePath("licence.rtf");
            product.ReleaseNotes.Notes.Add(new ReleaseNote("EX-1", "The application starts.", "1.2.3", ProductState.Internal, ReleaseNoteCategory.Enhancement,
                null, null, null, null, "Start", null, ReleaseNoteStatus.Production, false, null, DateTime.UtcNow, null, null, null, true));

            return new WindowsApplicationProject(sessionState, product)
            {
                IncludeExeFiles = true,
                IncludeDllFiles = true,
            };
        }
    }
}
