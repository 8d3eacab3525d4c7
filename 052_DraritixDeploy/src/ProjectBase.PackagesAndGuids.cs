/*
 * Builds, signs and publishes the product's NuGet package, pushes its Chocolatey package, and
 * derives repeatable WiX GUIDs from a shared base GUID. CreateNuGetPackage runs the configured
 * nuget executable twice: first pack on the nuspec, then sign on the resulting nupkg. It logs each
 * tool's output and throws DeployException on a non-zero exit or a missing file.
 * PublishNuGetPackage uploads the nupkg when PublishNuGet is set. PublishChocolateyPackage pushes
 * the Chocolatey package every time and optionally uploads it to NuGet as well. Each publish
 * method raises a deploy event with release notes after success, while the GUID helpers share one
 * static base GUID that DraritixGuidGenerator offsets by a 32-bit hash of the seed.
 */
using Draritix.Deploy.Nuget;
using Draritix.Deploy.Runtime;
using Microsoft.Build.Construction;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using WixSharp;
using File = System.IO.File;
using Guid = System.Guid;

namespace Draritix.Deploy
{
    /// <summary>
    /// Base class to create various product deployments.
    /// </summary>
    public abstract partial class ProjectBase
    {
        /// <summary>
        /// Creates a nu-get package.
        /// </summary>
        /// <param name="sessionState"></param>
        private void CreateNuGetPackage(SessionState sessionState)
        {
            // The previous output is removed first, so the existence check after packing shows
            // that this run produced the file rather than an earlier one.
            string nupkgFileFullName = Path.Combine(Product.NuGetNupkgTargetFolder, Product.NuGetNupkgFileName);

            if (File.Exists(nupkgFileFullName))
            {
                LogUtility.LogLine(sessionState, $"Clean up old NuGet package file '{nupkgFileFullName}'.", "itgenmsi675");

                File.Delete(nupkgFileFullName);
            }

            // An empty setting stops the build before anything runs, and so does a path to a file
            // that does not exist.
            string nugetExecutablePath = DeploymentConfiguration.Current.NugetExecutablePath;

            if (string.IsNullOrEmpty(nugetExecutablePath))
            {
                throw new DeployException(
                    sessionState,
                    "itgenmsj139",
                    "The NuGet executable path is missing.");
            }

            if (!File.Exists(nugetExecutablePath))
            {
                throw new DeployException(sessionState, "itgenmsi995", $"The nuget executable '{nugetExecutablePath}' is missing.");
            }

            string nuspecInputFullName = Path.Combine(Product.NuGetNuspecTargetFolder, Product.NuGetNuspecFileName);
            string nupkgOutputFullName = Path.Combine(Product.NuGetNupkgTargetFolder, Product.NuGetNupkgFileName);

            // Rechecks the path after the delete above; if an old file survived, the post-pack
            // existence check could pass on stale output.
            if (File.Exists(nupkgOutputFullName))
            {
                throw new DeployException(sessionState, "itgenmsj667", $"The output file '{nupkgOutputFullName}' already exists before being created.");
            }

            ProcessStartInfo processStartInfo = new ProcessStartInfo();

            List<string> parameters = new List<string>();

            // Resulting command line, with every path quoted so spaces survive: pack "<nuspec>"
            // -OutputDirectory "<nupkg folder>" -NonInteractive -BasePath "<solution folder>".
            // -NonInteractive stops nuget from prompting for input, and -BasePath resolves
            // relative file paths in the nuspec against the solution folder.
            parameters.Add("pack");
            parameters.Add($"\"{nuspecInputFullName}\"");
            parameters.Add("-OutputDirectory");
            parameters.Add($"\"{Product.NuGetNupkgTargetFolder}\"");
            parameters.Add("-NonInteractive");
            parameters.Add("-BasePath");
            parameters.Add($"\"{Product.SolutionFolder}\"");

            var arguments = string.Join(" ", parameters);

            processStartInfo.WorkingDirectory = Product.SolutionFolder;

            processStartInfo.Arguments = arguments;
            processStartInfo.FileName = nugetExecutablePath;
            processStartInfo.RedirectStandardOutput = true;
            processStartInfo.RedirectStandardError = true;
            // UseShellExecute must be false, or the standard output and error redirection above is
            // not allowed.
            processStartInfo.UseShellExecute = false;

            LogUtility.LogLine(sessionState, "Run '" + processStartInfo.FileName + "' with arguments: " + processStartInfo.Arguments + " to create NuGet package file.", "itgenmsi619");

            // Writes pending log entries out before the child process starts and the method blocks
            // on its output.
            LogUtility.WriteUnwrittenLogEntries(sessionState);

            var p = System.Diagnostics.Process.Start(processStartInfo);

            // Both streams are redirected. stderr is read asynchronously while stdout is read to
            // the end, so neither pipe can fill up and block both processes.
            var stderrTask = p.StandardError.ReadToEndAsync();
            var stdout = p.StandardOutput.ReadToEnd();
            var stderr = stderrTask.Result;
            // Reading both streams to the end already waits until the tool closes them; the exit
            // code is read right after this wait.
            p.WaitForExit(30000);
            LogUtility.LogLine(sessionState, $"Nuget pack ended with exit code {p.ExitCode:N0}.", "itgenmsi620");

            if (!string.IsNullOrEmpty(stdout))
            {
                LogUtility.LogLine(sessionState, "Nuget pack stdout:", "itgenmsi621");

                // Splitting on both '\r' and '\n' with empty entries removed logs one line per
                // output line whatever the line ending: "a\r\nb" gives "a" and "b" with no blank
                // line between.
                foreach (var line in stdout.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    LogUtility.LogLine(sessionState, line, "itgenmsj577");
                }
            }

            if (!string.IsNullOrEmpty(stderr))
            {
                LogUtility.LogLine(sessionState, "Nuget pack stderr:", "itgenmsi622");

                foreach (var line in stderr.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    LogUtility.LogLine(sessionState, line, "itgenmsj576");
                }
            }
            // The exit code is checked only after both streams are logged, so the tool's messages
            // reach the log even when the step fails; the exception carries stderr and the full
            // argument string.
            if (p.ExitCode != 0)
            {
                throw new DeployException(
                    sessionState,
                    "itgenmsi996",
                    $"Could not create NuGet package: {stderr} ({arguments})");
            }

            // A zero exit code alone is not accepted; the nupkg must also exist at the expected
            // path.
            if (!File.Exists(nupkgOutputFullName))
            {
                throw new DeployException(sessionState, "itgenmsj666", $"The output file '{nupkgOutputFullName}' does not exists AFTER being created.");
            }

            // sign the nupkg

            {
                // The configuration path is required even when the certificate comes from a store
                // name or thumbprint rather than from a key file.
                string configurationPath = FolderLocations.GetDeployConfigurationPath(sessionState);

                if (string.IsNullOrEmpty(configurationPath))
                {
                    throw new DeployException(sessionState, "itgenmsj663", "Missing deployment configuration path.");
                }

                string codeSigningKeyFileName = DeploymentConfiguration.Current.CodeSigningKeyFileName;

                string codeSigningKeyFilePassword = DeploymentConfiguration.Current.CodeSigningKeyFilePassword;

                string certificatePath;

                // A key file name is resolved relative to the deployment configuration folder and
                // must exist there. With no name, certificatePath stays null and the store or
                // thumbprint branches below apply.
                if (!string.IsNullOrEmpty(codeSigningKeyFileName))
                {
                    certificatePath = Path.Combine(configurationPath, codeSigningKeyFileName);

                    if (!File.Exists(certificatePath))
                    {
                        throw new DeployException(sessionState, "itgenmsj664", $"The code signing signature file can not be find in the location '{certificatePath}'.");
                    }
                }
                else
                {
                    certificatePath = null;
                }

                string codeSigningKeyContainerName = DeploymentConfiguration.Current.CodeSigningKeyContainerName;

                string codeSigningKeyCertSha1Thumbprint = DeploymentConfiguration.Current.CodeSigningCertificateSha1Thumbprint;

                ProcessStartInfo processStartInfo2 = new ProcessStartInfo();

                List<string> parameters2 = new List<string>();

                parameters2.Add("sign");
                parameters2.Add($"\"{nupkgOutputFullName}\"");

                // Signing source precedence: key file (plus a password when one is set), else
                // certificate store name, else the SHA-1 thumbprint as fingerprint. Exactly one
                // source is passed.
                if (!string.IsNullOrEmpty(certificatePath))
                {
                    parameters2.Add("-CertificatePath");
                    parameters2.Add($"\"{certificatePath}\"");

                    if (!string.IsNullOrEmpty(codeSigningKeyFilePassword))
                    {
                        parameters2.Add("-CertificatePassword");
                        parameters2.Add($"\"{codeSigningKeyFilePassword}\"");
                    }
                }
                else if (!string.IsNullOrEmpty(codeSigningKeyContainerName))
                {
                    parameters2.Add("-CertificateStoreName");
                    parameters2.Add($"\"{codeSigningKeyContainerName}\"");
                }
                else
                {
                    parameters2.Add("-CertificateFingerprint");
                    parameters2.Add($"\"{codeSigningKeyCertSha1Thumbprint}\"");
                }

                // The -Timestamper argument is added only when a non-empty URL comes back; with
                // none, nuget signs without a timestamp.
                var digitalSignatureTimeStamper = DigitalSignatures.Get(sessionState, Product);
                var timestamperUri = DigitalSignatures.GetPseudoRandomTimeStamp(sessionState, digitalSignatureTimeStamper);

                string timestamperUrl = timestamperUri?.ToString();

                if (!string.IsNullOrEmpty(timestamperUrl))
                {
                    parameters2.Add("-Timestamper");
                    parameters2.Add($"\"{timestamperUrl}\"");
                }

                var arguments2 = string.Join(" ", parameters2);

                // The password is part of the real arguments but is masked in the log line and the
                // exception text: an argument "abc" becomes "***". Only the quoted form is
                // replaced, matching how it was added above.
                var loggableArguments2 = string.IsNullOrEmpty(codeSigningKeyFilePassword)
                    ? arguments2
                    : arguments2.Replace($"\"{codeSigningKeyFilePassword}\"", "\"***\"");

                processStartInfo2.WorkingDirectory = Product.SolutionFolder;

                processStartInfo2.Arguments = arguments2;
                processStartInfo2.FileName = nugetExecutablePath;
                processStartInfo2.RedirectStandardOutput = true;
                processStartInfo2.RedirectStandardError = true;
                processStartInfo2.UseShellExecute = false;

                LogUtility.LogLine(sessionState, "Run '" + processStartInfo2.FileName + "' with arguments: " + loggableArguments2 + " to sign NuGet package file.", "itgenmsj662");

                LogUtility.WriteUnwrittenLogEntries(sessionState);

                var p2 = System.Diagnostics.Process.Start(processStartInfo2);

                var stderr2Task = p2.StandardError.ReadToEndAsync();
                var stdout2 = p2.StandardOutput.ReadToEnd();
                var stderr2 = stderr2Task.Result;
                p2.WaitForExit(30000);
                LogUtility.LogLine(sessionState, $"Nuget sign ended with exit code {p2.ExitCode:N0}.", "itgenmsj661");

                if (!string.IsNullOrEmpty(stdout2))
                {
                    LogUtility.LogLine(sessionState, "Nuget sign stdout:", "itgenmsj660");

                    foreach (var line in stdout2.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        LogUtility.LogLine(sessionState, line, "itgenmsj665");
                    }
                }

                if (!string.IsNullOrEmpty(stderr2))
                {
                    LogUtility.LogLine(sessionState, "Nuget sign stderr:", "itgenmsj659");

                    foreach (var line in stderr2.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        LogUtility.LogLine(sessionState, line, "itgenmsj658");
                    }
                }

                // As with packing, failure is raised only after the output is logged, and the
                // message uses the masked arguments.
                if (p2.ExitCode != 0)
                {
                    throw new DeployException(
                        sessionState,
                        "itgenmsj657",
                        $"Could not sign NuGet package: {stderr2} ({loggableArguments2})");
                }
            }
        }

        /// <summary>
        /// Create and upload nu-pkg.
        /// </summary>
        /// <param name="sessionState"></param>
        private void PublishNuGetPackage(SessionState sessionState)
        {
            // When PublishNuGet is off, nothing is uploaded and no deploy event is raised; a log
            // line records the skip.
            if (DeploymentConfiguration.Current.PublishNuGet)
            {
                string nupkgOutputFullName = Path.Combine(Product.NuGetNupkgTargetFolder, Product.NuGetNupkgFileName);

                LogUtility.LogLine(sessionState, $"Publish NuGet package '{nupkgOutputFullName}'.", "itgenmsi819");

                string nugetServerUrl = DeploymentConfiguration.Current.NugetServerUrl;

                // The server URL is required only when publishing is enabled.
                if (nugetServerUrl == null || string.IsNullOrEmpty(nugetServerUrl))
                {
                    throw new DeployException(
                        sessionState,
                        "itgenmsj138",
                        "The NuGet server URL is missing.",
                        "Please define in the configuration using 'nugetServerUrl' or disable nuget publish using 'publishNuGet'.");
                }

                Version nugetPackageVersion = Product.GetNuGetPackageVersion(sessionState);

                string semanticVersionMinorBandOverwritten = $"{nugetPackageVersion.Major}.{nugetPackageVersion.Minor}";

                nugetServerUrl = nugetServerUrl.Replace("{release}", semanticVersionMinorBandOverwritten);

                NuGetUtility.UploadAsset(sessionState, nugetServerUrl, nupkgOutputFullName);

                // The release notes text for the head semantic version label becomes the single
                // attachment of the deploy event.
                string markupContent = Product
                    .ReleaseNotes
                    .GetAsTextPerVersion(
                        sessionState,
                        false,
                        false,
                        Product.ProductName,
                        false,
                        Product.GetHeadSemanticVersionLabel(sessionState));

                var attachments =
                    new List<DeployEventAttachment>
                    {
                        new DeployEventAttachment(
                            "Release Notes",
                            null,
                            markupContent)
                    };

                // The event message quotes the server URL as configured, before the {release}
                // replacement.
                var deployEvent = new DeployEvent(
                    "deploy002",
                    $"Uploaded NuGet package '{Product.NuGetNupkgFileName}' to server '{DeploymentConfiguration.Current.NugetServerUrl}'.",
                    Product,
                    attachments);

                // Reached only after UploadAsset returns without throwing.
                GenericDeployEventHandler.Handle(sessionState, deployEvent);
            }
            else
            {
                LogUtility.LogLine(sessionState, "Publication of NuGet package is not requested.", "itgenmsi820");
            }
        }

        /// <summary>
        /// Create the Chocolatey package.
        /// The NuGet package must already exists before running this method.
        /// </summary>
        /// <param name="sessionState"></param>
        private void PublishChocolateyPackage(SessionState sessionState)
        {
            // The Chocolatey nupkg path uses its own target folder and file name, separate from
            // the NuGet package paths.
            string nupkgOutputFullName = Path.Combine(Product.ChocolateyNupkgTargetFolder, Product.ChocolateyNupkgFileName);

            // Uploading the Chocolatey package to the NuGet server is optional, but the Chocolatey
            // push below runs in every case.
            if (DeploymentConfiguration.Current.PublishChocolateyToNuGet)
            {
                LogUtility.LogLine(sessionState, $"Publish Chocolatey package '{nupkgOutputFullName}' to NuGet.", "itgenmsi822");

                string nugetServerUrl = DeploymentConfiguration.Current.NugetServerUrl;

                if (nugetServerUrl == null || string.IsNullOrEmpty(nugetServerUrl))
                {
                    throw new DeployException(
                        sessionState,
                        "itgenmsj141",
                        "The NuGet server URL is missing.");
                }

                // Uses the same {release} substitution as for NuGet, but with Major.Minor of the
                // Chocolatey package version.
                Version nugetPackageVersion = Product.GetChocolateyPackageVersion(sessionState);

                string semanticVersionMinorBandOverwritten = $"{nugetPackageVersion.Major}.{nugetPackageVersion.Minor}";

                nugetServerUrl = nugetServerUrl.Replace("{release}", semanticVersionMinorBandOverwritten);

                NuGetUtility.UploadAsset(sessionState, nugetServerUrl, nupkgOutputFullName);
            }
            else
            {
                LogUtility.LogLine(sessionState, "Publication of Chocolatey package to NuGet is not requested.", "itgenmsi821");
            }

            LogUtility.LogLine(sessionState, $"Chocolatey push start of '{nupkgOutputFullName}'.", "itgenmsi623");

            // No separate empty-path check is made: an empty or null path fails File.Exists and
            // leads to the same exception.
            if (!File.Exists(DeploymentConfiguration.Current.ChocolateyExecutablePath))
            {
                throw new DeployException(
                    sessionState,
                    "itgenmsi997",
                    $"The Chocolatey executable is not installed as '{DeploymentConfiguration.Current.ChocolateyExecutablePath}'. Please install Chocolatey line first.");
            }
            ProcessStartInfo processStartInfo = new ProcessStartInfo();
            processStartInfo.WorkingDirectory = Product.SolutionFolder;
            // Command line: push "<nupkg>" --Source <server url> --no-progress --ApiKey <key>;
            // only the package path is quoted. --no-progress keeps progress output out of the
            // captured stdout.
            processStartInfo.Arguments = $"push \"{nupkgOutputFullName}\" --Source {DeploymentConfiguration.Current.ChocolateyServerUrl} --no-progress --ApiKey {DeploymentConfiguration.Current.ChocolateyServerApiKey}";
            processStartInfo.FileName = DeploymentConfiguration.Current.ChocolateyExecutablePath;
            processStartInfo.RedirectStandardOutput = true;
            processStartInfo.RedirectStandardError = true;
            processStartInfo.UseShellExecute = false;

            LogUtility.WriteUnwrittenLogEntries(sessionState);

            var p = System.Diagnostics.Process.Start(processStartInfo);

            var stderrTask = p.StandardError.ReadToEndAsync();
            var stdout = p.StandardOutput.ReadToEnd();
            var stderr = stderrTask.Result;
            p.WaitForExit(30000);

            LogUtility.LogLine(sessionState, $"Choco push ended with exit code {p.ExitCode:N0}.", "itgenmsi624");
            // Unlike the NuGet steps, each stream is logged as one block after a newline, and both
            // are logged even when empty.
            LogUtility.LogLine(sessionState, $"Choco push stdout:{Environment.NewLine}{stdout}", "itgenmsi625");
            LogUtility.LogLine(sessionState, $"Choco push stderr:{Environment.NewLine}{stderr}", "itgenmsi626");

            // The exception message carries both stderr and stdout.
            if (p.ExitCode != 0)
            {
                throw new DeployException(
                    sessionState,
                    "itgenmsi998",
                    $"Could not publish Chocolatey package to {DeploymentConfiguration.Current.ChocolateyServerUrl}: {stderr}\n{stdout}");
            }

            string markupContent = Product
                .ReleaseNotes
                .GetAsTextPerVersion(
                    sessionState,
                    false,
                    false,
                    Product.ProductName,
                    false,
                    Product.GetHeadSemanticVersionLabel(sessionState));

            var attachments =
                new List<DeployEventAttachment>
                {
                    new DeployEventAttachment(
                        "Release Notes",
                        null,
                        markupContent)
                };

            // The event is raised whether or not the NuGet upload ran, but only after the push
            // exits with code zero.
            var deployEvent = new DeployEvent(
                "deploy003",
                $"Uploaded Chocolatey package '{Product.ChocolateyNupkgFileName}' to server '{DeploymentConfiguration.Current.ChocolateyServerUrl}'.",
                Product,
                attachments);

            GenericDeployEventHandler.Handle(sessionState, deployEvent);
        }

        /// <summary>
        /// Generate a GUID from a hash value.
        /// </summary>
        /// <param name="guid">Base GUID to hash to.</param>
        /// <param name="hashValue">Constant (usually 32-bits integer hash)</param>
        /// <returns>GUID based on a base GUID and the hash of a value.</returns>
        public static Guid DraritixHashGuidByInteger(Guid guid, int hashValue)
        {
            // Guid.ToByteArray gives 16 bytes, and BitConverter.GetBytes gives the 4 bytes of the
            // int in machine byte order. orderMap chooses which GUID byte each hash byte is added
            // to, so at most 4 positions change.
            byte[] guidArray = guid.ToByteArray();
            byte[] hashArray = BitConverter.GetBytes(hashValue);

            for (int i = 0; i < hashArray.Length; i++)
            {
                int index = orderMap[i];
                // In an unchecked context, byte addition wraps: 0xF0 plus 0x20 stores 0x10. For
                // example, hash 1 on a little-endian machine gives bytes 01 00 00 00, so only the
                // GUID byte at orderMap[0] rises by one.
                guidArray[index] += hashArray[i];
            }

            // With the same orderMap, the result depends only on the base GUID and the int, so
            // equal inputs give the same GUID.
            return new Guid(guidArray);
        }

        private static Guid GetBaseGuidForWixGuidGeneration()
        {
            // Read without taking the lock that guards writes.
            return baseGuidForWixGuidGeneration_;
        }

        /// <summary>
        /// Changes globally the base GUID for generating WIX component GUID.
        ///
        /// Suitable at least for obfuscated files, but to be used more broadly.
        /// </summary>
        /// <param name="sessionState">Session on which logging is optionally to be written.</param>
        /// <param name="value">New value.</param>
        private static void SetBaseGuidForWixGuidGeneration(SessionState sessionState, Guid value)
        {
            // Double-checked locking: the outer comparison skips the lock when the value is
            // unchanged. The inner comparison ensures that, among callers racing to set the same
            // new value, only the first logs and stores it.
            if (ProjectBase.baseGuidForWixGuidGeneration_ != value)
            {
                lock (baseGuidForWixGuidGenerationLocker)
                {
                    if (ProjectBase.baseGuidForWixGuidGeneration_ != value)
                    {
                        LogUtility.LogLine(sessionState, $"Change base GUID for WIX GUID generation to '{value}'.", "itgenmsi627");

                        // Changing the base changes every GUID that DraritixGuidGenerator returns
                        // afterwards, including those for seeds it has already handled.
                        ProjectBase.baseGuidForWixGuidGeneration_ = value;
                    }
                }
            }
        }

        /// <summary>
        /// GUID generator to obfuscate the real file names to prevent commercialization.
        /// </summary>
        /// <param name="seed">Seed or function to determine the GUID, recommended a string.</param>
        /// <returns>GUID to use as WIX identified.</returns>
        public static Guid DraritixGuidGenerator(object seed)
        {
            // A null seed throws NullReferenceException here. Any other object is hashed through
            // its ToString text, so two seeds with the same text give the same GUID.
            int hash = seed.ToString().GetHashCode32();
            var result = DraritixHashGuidByInteger(GetBaseGuidForWixGuidGeneration(), hash);

            // Logged with a null session state because this static method has none; each seed is
            // recorded with its hash and resulting GUID.
            LogUtility.LogLine(null, $"WIX GUID generation seed '{seed}' results in hash by integer {hash:N0} and outcome '{result}'.", "itgenmsi628");

            return result;
        }
    }
}
