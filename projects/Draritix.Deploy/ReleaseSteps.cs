// The release steps of 052's ProjectBase.Build that no file of the first commit holds, written from their callers
// (ProjectBase.PackagesAndGuids.cs and .Build.cs): git, the S3 upload, the Chocolatey package, the anti-virus parties and the
// announcement of a release.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Amazon.S3;
using Amazon.S3.Model;
using Draritix.Deploy.Runtime;
using Draritix.Deploy.Specification;

namespace Draritix.Deploy
{
    /// <summary>
    /// Runs git.
    /// </summary>
    public static class GitUtility
    {
        /// <summary>
        /// The start of a git command ("git.exe status --short") in the working folder, with its output read back.
        /// </summary>
        public static ProcessStartInfo GetGitProcessStartInfo(string command, string workingDirectory)
        {
            string arguments = command.StartsWith("git.exe ", StringComparison.OrdinalIgnoreCase) ? command.Substring("git.exe ".Length) : command;
            return new ProcessStartInfo("git", arguments)
            {
                WorkingDirectory = workingDirectory,
                UseShellExecute = false,
                CreateNoWindow = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
        }
    }

    /// <summary>
    /// Announces the events of a release: to Rocket.Chat where the configuration asks it.
    /// </summary>
    public static class GenericDeployEventHandler
    {
        public static void Handle(SessionState sessionState, DeployEvent deployEvent)
        {
            LogUtility.LogLine(sessionState, $"Deploy event {deployEvent.Code}: {deployEvent.Message}", "itgenmsi651");

            if (!DeploymentConfiguration.Current.SendDeployMessageToRocketChat)
            {
                return;
            }

            var attachments = (deployEvent.Attachments ?? new List<DeployEventAttachment>())
                .Select(a => new Rocketchat.Models.PostMessageRequest.Attachment
                {
                    title = a.Title,
                    text = a.ReleaseNotesText,
                    thumb_url = a.ThumbnailUrl,
                    ts = a.TimeOccurrenceUtc,
                })
                .ToList();

            new Rocketchat.Server().Send(sessionState, deployEvent.Message, null, null, attachments.FirstOrDefault()?.thumb_url, attachments);
        }
    }
}

namespace Draritix.Deploy.AWS
{
    /// <summary>
    /// Uploads to S3.
    /// </summary>
    public static class S3Utility
    {
        /// <summary>
        /// Uploads a file under the key, gzipped when asked (with its content encoding), and removes the local file
        /// afterwards when asked.
        /// </summary>
        public static void UploadFile(SessionState sessionState, IAmazonS3 client, string filePath, string bucketName, string key,
            bool gzip, string contentType, string cacheControl, bool removeAfterUpload)
        {
            LogUtility.LogLine(sessionState, $"Upload '{filePath}' to S3 bucket '{bucketName}' as '{key}'.", "itgenmsi652");

            using (var content = new MemoryStream())
            {
                using (var source = File.OpenRead(filePath))
                {
                    if (gzip)
                    {
                        using (var zip = new GZipStream(content, CompressionLevel.Optimal, true))
                        {
                            source.CopyTo(zip);
                        }
                    }
                    else
                    {
                        source.CopyTo(content);
                    }
                }

                content.Position = 0;
                var request = new PutObjectRequest
                {
                    BucketName = bucketName,
                    Key = key,
                    InputStream = content,
                    ContentType = contentType,
                };
                request.Headers.CacheControl = cacheControl;
                if (gzip)
                {
                    request.Headers.ContentEncoding = "gzip";
                }

                client.PutObjectAsync(request).GetAwaiter().GetResult();
            }

            if (removeAfterUpload)
            {
                File.Delete(filePath);
            }
        }
    }
}

namespace Draritix.Deploy.AntiVirus
{
    /// <summary>
    /// The upload of a file to an anti-virus party.
    /// </summary>
    public delegate void AntiVirusUploadHandler(SessionState sessionState, AntiVirusRegistration registration, string sourceFileNamePath, string targetFileName);

    /// <summary>
    /// An anti-virus party to which releases are sent for whitelisting, with how to send it a file.
    /// </summary>
    public class AntiVirusRegistration
    {
        public string Name { get; set; }

        public AntiVirusUploadHandler UploadHandler { get; set; }
    }

    /// <summary>
    /// The anti-virus parties: none are registered in this build (their addresses are in no file).
    /// </summary>
    public static class AntiVirusRegistrations
    {
        public static List<AntiVirusRegistration> AllParties { get; } = new List<AntiVirusRegistration>();
    }

    /// <summary>
    /// One file to send to one party.
    /// </summary>
    public class AntiVirusUploadTask
    {
        public AntiVirusUploadTask(AntiVirusRegistration antiVirusRegistration, string sourceFileNamePath, string targetFileName)
        {
            AntiVirusRegistration = antiVirusRegistration;
            SourceFileNamePath = sourceFileNamePath;
            TargetFileName = targetFileName;
        }

        public AntiVirusRegistration AntiVirusRegistration { get; }

        public string SourceFileNamePath { get; }

        public string TargetFileName { get; }

        public override bool Equals(object obj) => obj is AntiVirusUploadTask other && other.AntiVirusRegistration == AntiVirusRegistration && other.SourceFileNamePath == SourceFileNamePath;

        public override int GetHashCode() => (AntiVirusRegistration?.GetHashCode() ?? 0) ^ (SourceFileNamePath?.GetHashCode() ?? 0);
    }
}

namespace Draritix.Deploy.Chocolatey
{
    /// <summary>
    /// The Chocolatey package of an installer: its specification names the installer's URL and checksum.
    /// </summary>
    public class Package
    {
        private package specification;

        public void GenerateSpecification(SessionState sessionState, Product product, string urlPublishedMsi, string checksumSha256Hex, string bundledComponentsText)
        {
            specification = new package
            {
                metadata = new packageMetadata
                {
                    id = product.ProductNameWithoutMarks?.ToLowerInvariant().Replace(' ', '-'),
                    version = product.GetChocolateyPackageVersionLabel(sessionState),
                    title = product.ProductNameWithoutMarks,
                    authors = product.Manufacturer,
                    owners = product.Manufacturer,
                    copyright = product.Copyright,
                    description = product.Description + Environment.NewLine + bundledComponentsText,
                    releaseNotes = $"{urlPublishedMsi} (SHA-256 {checksumSha256Hex})",
                },
                files = new packageFile[0],
            };
        }

        public void Save(SessionState sessionState, string nuspecPath)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(nuspecPath));
            File.WriteAllText(nuspecPath, specification.ToXml(true));
        }
    }
}

namespace Draritix.Deploy.VisualStudio2015
{
    using System.Xml.Serialization;

    /// <summary>
    /// A project file of Visual Studio 2015 (MSBuild 2003 namespace): its item groups with their package references.
    /// </summary>
    [XmlRoot("Project", Namespace = Msbuild2003)]
    public class Project
    {
        public const string Msbuild2003 = "http://schemas.microsoft.com/developer/msbuild/2003";

        [XmlElement("ItemGroup")]
        public List<ItemGroup> ItemGroup { get; set; }
    }

    [XmlType(Namespace = Project.Msbuild2003)]
    public class ItemGroup
    {
        [XmlAttribute]
        public string Condition { get; set; }

        [XmlElement("PackageReference")]
        public List<PackageReference> PackageReference { get; set; }
    }

    [XmlType(Namespace = Project.Msbuild2003)]
    public class PackageReference
    {
        [XmlAttribute]
        public string Include { get; set; }

        [XmlAttribute("Version")]
        public string VersionAttribute { get; set; }

        [XmlElement("Version")]
        public string VersionElement { get; set; }
    }
}
