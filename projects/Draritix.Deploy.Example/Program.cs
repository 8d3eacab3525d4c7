using System;
using System.IO;
using System.Linq;
using Draritix.Deploy.Runtime;
using Draritix.Deploy.Specification;

namespace Draritix.Deploy.Example
{
    /// <summary>
    /// Builds the release of a small Windows application: its version, release notes, NuGet package and the installer
    /// definition that the WixSharp stand-in writes where the MSI would be. The upload to S3 goes to a loopback
    /// stand-in.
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
                project.Product.CreateNuGetPackage = true;

                project.Complete(sessionState);

                // The NuGet package is packed with nuget.exe; signing it then needs a code signing certificate and a
                // timestamp server, which this machine has not, so that step ends the first build.
                try
                {
                    project.Build(sessionState);
                }
                catch (DeployException ex) when (ex.Message.StartsWith("Could not sign NuGet package"))
                {
                    Console.WriteLine($"NuGet package: {Path.Combine(project.Product.NuGetNupkgTargetFolder, project.Product.NuGetNupkgFileName)} (not signed: {ex.Message.Split('\n')[0].Trim()})");
                }

                // The installer, without the NuGet step.
                project.Product.CreateNuGetPackage = false;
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
        /// <summary>
        /// A script that runs nuget.exe (beside this program) with Mono, as the library runs the NuGet executable.
        /// </summary>
        private static string NuGetScript(string root)
        {
            string script = Path.Combine(root, "nuget.sh");
            string nugetExe = Path.Combine(Path.GetDirectoryName(typeof(ExampleRelease).Assembly.Location), "NuGet.exe");
            File.WriteAllText(script, $"#!/bin/sh\nexec mono \"{nugetExe}\" \"$@\"\n");
            using (var chmod = System.Diagnostics.Process.Start("chmod", $"+x \"{script}\""))
            {
                chmod.WaitForExit();
            }

            return script;
        }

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
                NugetExecutablePath = NuGetScript(root),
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

            // A solution with the application's project, for the NuGet specification.
            File.WriteAllText(Path.Combine(application, "Example.App.csproj"), "<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup><TargetFramework>net48</TargetFramework></PropertyGroup></Project>");
            Directory.CreateDirectory(Path.Combine(application, "Properties"));
            File.WriteAllText(Path.Combine(application, "Properties", "AssemblyInfo.cs"), "[assembly: AssemblyFileVersion(\"1.2.3-INTERNAL+44\")]\n");
            File.WriteAllText(Path.Combine(root, "Example.sln"), "\nMicrosoft Visual Studio Solution File, Format Version 12.00\n# Visual Studio Version 17\nProject(\"{9A19103F-16F7-4668-BE54-9A1E7A4F7556}\") = \"Example.App\", \"Example.App/Example.App.csproj\", \"{11111111-2222-3333-4444-555555555555}\"\nEndProject\nGlobal\nEndGlobal\n");
            product.SolutionFile = "Example.sln";
            product.NuGetPackageId = "Example.App";
            product.NuGetNuspecTargetFolder = Path.Combine(root, "nuget");
            product.NuGetNupkgTargetFolder = Path.Combine(root, "nuget");
            Directory.CreateDirectory(product.NuGetNuspecTargetFolder);

            return new WindowsApplicationProject(sessionState, product)
            {
                IncludeExeFiles = true,
                IncludeDllFiles = true,
            };
        }
    }
}
