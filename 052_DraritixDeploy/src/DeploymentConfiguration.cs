using Draritix.Deploy.Runtime;

using Newtonsoft.Json;

using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Draritix.Deploy
{
    /// <summary>
    /// Configuration entries for deployment being read from the JSON configuration file.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public class DeploymentConfiguration
    {
        /// <summary>
        /// Fully qualified URL of the NuGet server.
        /// </summary>
        [JsonProperty("nugetServerUrl")]
        public string NugetServerUrl { get; set; }

        /// <summary>
        /// Local path to NuGet executable. Required when the NuGet server URL is set.
        /// </summary>
        [JsonProperty("nugetExecutablePath")]
        public string NugetExecutablePath { get; set; } = @"C:\ProgramData\chocolatey\bin\nuget.exe";

        /// <summary>
        /// Fully qualified URL of the Chocolatey server.
        /// </summary>
        [JsonProperty("chocolateyServerUrl")]
        public string ChocolateyServerUrl { get; set; }

        /// <summary>
        /// Local path to Chocolatey executable. Required when the Chocolatey server URL is set.
        /// </summary>
        [JsonProperty("chocolateyExecutablePath")]
        public string ChocolateyExecutablePath { get; set; } = @"C:\ProgramData\chocolatey\bin\choco.exe";

        /// <summary>
        /// The API key for the NuGet server. Required.
        /// </summary>
        [JsonProperty("nugetServerApiKey")]
        public string NugetServerApiKey { get; set; }

        /// <summary>
        /// The API key for the Chocolatey server.
        /// </summary>
        [JsonProperty("chocolateyServerApiKey")]
        public string ChocolateyServerApiKey { get; set; }

        /// <summary>
        /// Whether to publish NuGet packages.
        /// </summary>
        [JsonProperty("publishNuGet")]
        public bool PublishNuGet { get; set; }

        /// <summary>
        /// Whether to sign all media. Handle with care since the original content of MSI cabinets is discarded.
        /// </summary>
        [JsonProperty("wixSignAllFiles")]
        public bool WixSignAllFiles { get; set; }

        /// <summary>
        /// Whether to keep tentative files used for WIX packaging.
        /// </summary>
        [JsonProperty("wixPreserveTemporaryFiles")]
        public bool WixPreserveTemporaryFiles { get; set; } = true;

        /// <summary>
        /// When code signing requested, should all digital signatures be stripped, also those of Microsoft and other parties at the binaries before obfuscation?
        /// </summary>
        [JsonProperty("wixSkipSignedFiles")]
        public bool WixSkipSignedFiles { get; set; }

        /// <summary>
        /// Should the code be signed?
        /// </summary>
        [JsonProperty("codeSignAssembly")] 
        public bool CodeSignAssembly { get; set; } = true;

        /// <summary>
        /// Audit file validation for code signing?
        /// </summary>
        [JsonProperty("codeSigningValidation")]
        public bool CodeSigningValidation { get; set; } = true;

        /// <summary>
        /// Code signing debug mode?
        /// </summary>
        [JsonProperty("codeSigningDebug")] 
        public bool CodeSigningDebug { get; set; } = true;
        
        /// <summary>
        /// Code signing verbosity?
        /// </summary>
        [JsonProperty("codeSigningVerbose")] 
        public bool CodeSigningVerbose { get; set; } = true;
        
        /// <summary>
        /// Code signing additional notes to be in the signature.
        /// </summary>
        [JsonProperty("codeSigningContentDescription")]
        public string CodeSigningContentDescription { get; set; }

        /// <summary>
        /// Code signing additional URL to be in the signature.
        /// </summary>
        [JsonProperty("codeSigningContentInformationUrl")]
        public string CodeSigningContentInformationUrl { get; set; }

        /// <summary>
        /// Audit file validation for strong name signing?
        /// </summary>
        [JsonProperty("strongNameValidation")]
        public bool StrongNameValidation { get; set; } = true;

        /// <summary>
        /// Region of the S3 bucket for release notes.
        /// </summary>
        [JsonProperty("releaseNotesS3Region")]
        public string ReleaseNotesS3Region { get; set; }
        
        /// <summary>
        /// Region of the S3 bucket for shared download.
        /// </summary>
        [JsonProperty("downloadS3Region")]
        public string DownloadS3Region { get; set; }
        
        /// <summary>
        /// Name of the S3 bucket for shared download.
        /// </summary>
        [JsonProperty("downloadS3BucketName")]
        public string DownloadS3BucketName { get; set; } = "download.example";

        /// <summary>
        /// Name of the S3 bucket for obfuscation mapping.
        /// </summary>
        [JsonProperty("obfuscationMapS3BucketName")]
        public string ObfuscationMapS3BucketName { get; set; } = "obproj.example";
        
        /// <summary>
        /// Name of the S3 bucket for release notes.
        /// </summary>
        [JsonProperty("releaseNotesS3BucketName")]
        public string ReleaseNotesS3BucketName { get; set; } = "releasenotes.example";
        
        /// <summary>
        /// Host name of the S3 bucket for release notes.
        /// </summary>
        [JsonProperty("releaseNotesHostName")]
        public string ReleaseNotesHostName { get; set; } = "releasenotes.example";
        
        /// <summary>
        /// Service URL of the S3 bucket for release notes (including protocol).
        /// </summary>
        [JsonProperty("releaseNotesS3ServiceUrl")]
        public string ReleaseNotesS3ServiceUrl { get; set; } = "http://s3.fr-par.scw.cloud";

        /// <summary>
        /// Service URL of the S3 bucket for obfuscation mapping (including protocol).
        /// </summary>
        [JsonProperty("obfuscationS3ServiceUrl")]
        public string ObfuscationS3ServiceUrl { get; set; } = "http://s3.fr-par.scw.cloud";

        /// <summary>
        /// Service URL of the S3 bucket for shared download (including protocol).
        /// </summary>
        [JsonProperty("downloadS3ServiceUrl")]
        public string DownloadS3ServiceUrl { get; set; } = "http://s3.fr-par.scw.cloud";

        /// <summary>
        /// Whether to upload release notes as HTML to S3.
        /// </summary>
        [JsonProperty("publishReleaseNotes")]
        public bool PublishReleaseNotes { get; set; } = true;

        /// <summary>
        /// Whether to update release notes as HTML to S3.
        /// </summary>
        [JsonProperty("updateReleaseNotes")]
        public bool UpdateReleaseNotes { get; set; } = true;
        
        /// <summary>
        /// Whether to use the inspectlet for test communication.
        /// </summary>
        [JsonProperty("useInspectlet")]
        public bool UseInspectlet { get; set; } = true;
        
        /// <summary>
        /// Whether to publish Chocolatey community packages to Chocolatey.org.
        /// </summary>
        [JsonProperty("publishChocolateyToNuGet")]
        public bool PublishChocolateyToNuGet { get; set; } = true;
        
        /// <summary>
        /// S3 compatible access key name to upload obfuscation mapping information files.
        /// </summary>
        [JsonProperty("obfuscationS3AccessKeyName")]
        public string ObfuscationS3AccessKeyName { get; set; }
        
        /// <summary>
        /// S3 compatible secret key to upload obfuscation mapping information files.
        /// </summary>
        [JsonProperty("obfuscationS3SecretKey")]
        public string ObfuscationS3SecretKey { get; set; }
        
        /// <summary>
        /// Whether to gzip when uploading obfuscation mapping information files to S3.
        /// </summary>
        [JsonProperty("obfuscationS3Gzip")]
        public bool ObfuscationS3Gzip { get; set; } = true;

        /// <summary>
        /// Cache control metadata for obfuscation mapping information files.
        /// </summary>
        [JsonProperty("obfuscationS3CacheControl")]
        public string ObfuscationMapS3CacheControl { get; set; } = @"max-age=2592000,public";

        /// <summary>
        /// Path of the S3 bucket to upload obfuscation mapping information files.
        /// </summary>
        [JsonProperty("obfuscationS3Path")]
        public string ObfuscationS3BucketPath { get; set; }

        /// <summary>
        /// S3 compatible access key name to upload deployments.
        /// </summary>
        [JsonProperty("downloadS3AccessKeyName")]
        public string DownloadS3AccessKeyName { get; set; }
        
        /// <summary>
        /// S3 compatible secret key to upload deployments.
        /// </summary>
        [JsonProperty("downloadS3SecretKey")]
        public string DownloadS3SecretKey { get; set; }
        
        /// <summary>
        /// Whether to gzip when uploading deployments to S3.
        /// </summary>
        [JsonProperty("downloadS3Gzip")]
        public bool DownloadS3Gzip { get; set; } = true;

        /// <summary>
        /// Cache control metadata for deployment.
        /// </summary>
        [JsonProperty("downloadS3CacheControl")]
        public string DownloadS3CacheControl { get; set; } = @"max-age=2592000,public";

        /// <summary>
        /// S3 compatible access key name to upload release notes files.
        /// </summary>
        [JsonProperty("releaseNotesS3AccessKeyName")]
        public string ReleaseNotesS3AccessKeyName { get; set; }
        
        /// <summary>
        /// S3 compatible secret key to upload release notes files.
        /// </summary>
        [JsonProperty("releaseNotesS3SecretKey")]
        public string ReleaseNotesS3SecretKey { get; set; }
        
        /// <summary>
        /// Whether to gzip the release notes when uploading to S3.
        /// </summary>
        [JsonProperty("releaseNotesS3Gzip")]
        public bool ReleaseNotesS3Gzip { get; set; } = true;
        
        /// <summary>
        /// Cache control metadata for release notes as HTML with version number.
        /// </summary>
        [JsonProperty("releaseNotesS3CacheControlWithVersion")]
        public string ReleaseNotesS3CacheControlWithVersion { get; set; } = @"max-age=2592000,public";

        /// <summary>
        /// Cache control metadata for release notes with LatestWithState marker.
        /// </summary>
        [JsonProperty("releaseNotesS3CacheControlLatestWithState")]
        public string ReleaseNotesS3CacheControlLatestWithState { get; set; } = @"max-age=3600,public";

        /// <summary>
        /// Cache control metadata for release notes with LatestOverall marker.
        /// </summary>
        [JsonProperty("releaseNotesS3CacheControlLatestOverall")]
        public string ReleaseNotesS3CacheControlLatestOverall { get; set; } = @"max-age=3600,public";
        
        /// <summary>
        /// Path of the S3 bucket for releases.
        /// </summary>
        [JsonProperty("downloadS3Path")]
        public string DownloadS3BucketPath { get; set; } = "release/msi/";
        
        /// <summary>
        /// Path of the S3 bucket for release notes.
        /// </summary>
        [JsonProperty("releaseNotesS3Path")]
        public string ReleaseNotesS3BucketPath { get; set; }
        
        /// <summary>
        /// Region of the S3 bucket for obfuscation mapping information.
        /// </summary>
        [JsonProperty("obfuscationS3Region")]
        public string ObfuscationS3Region { get; set; }

        /// <summary>
        /// Twitter consumer key.
        /// </summary>
        [JsonProperty("twitterConsumerKey")]
        public string TwitterConsumerKey { get; set; }

        /// <summary>
        /// Twitter consumer secret.
        /// </summary>
        [JsonProperty("twitterConsumerSecret")]
        public string TwitterConsumerSecret { get; set; }

        /// <summary>
        /// Twitter user access token.
        /// </summary>
        [JsonProperty("twitterUserAccessToken")]
        public string TwitterUserAccessToken { get; set; }

        /// <summary>
        /// Twitter user access token secret.
        /// </summary>
        [JsonProperty("twitterUserAccessTokenSecret")]
        public string TwitterUserAccessTokenSecret { get; set; }
        
        /// <summary>
        /// Relative folder to store the binaries after obfuscation.
        /// </summary>
        [JsonProperty("postObfuscationFolder")]
        public string PostObfuscationRelativeFolder { get; set; } = "obin";

        /// <summary>
        /// Relative folder to store the subset of binaries after obfuscation for versions endling with <i>-INTERNAL</i>.
        /// </summary>
        [JsonProperty("internalFolder")]
        public string InternalFolder { get; set; } = "ibin";

        /// <summary>
        /// Number of parallel uploads to anti-virus service.
        /// </summary>
        [JsonProperty("antiVirusUploadParallelUploads")]
        public int AntiVirusUploadParallelUploads { get; set; } = 16;
        
        /// <summary>
        /// Relative folder to store the binaries before obfuscation.
        /// </summary>
        [JsonProperty("preObfuscationFolder")]
        public string PreObfuscationRelativeFolder { get; set; } = "bin";

        /// <summary>
        /// Temporary folder to store temporary results from obfuscation and packaging, etc.
        /// </summary>
        [JsonProperty("temporaryFolder")]
        public string TemporaryFolder { get; set; } = @"c:\temp\draritix-deployment\temp";

        /// <summary>
        /// Local folder to store deployment log files.
        /// </summary>
        [JsonProperty("logFolder")]
        public string LogFolder { get; set; } = @"c:\temp\draritix-deployment\log";

        /// <summary>
        /// Fully qualified path to the Crypto Obfuscator executable.
        /// </summary>
        [JsonProperty("cryptoObfuscatorExecutableFilePath")]
        public string CryptoObfuscatorExecutableFilePath { get; set; } = @"c:\program files (x86)\LogicNP Software\Crypto Obfuscator For .Net 2018\co.exe";
        
        /// <summary>
        /// Fully qualified path to the file name.
        /// </summary>
        [JsonProperty("certificateFileName")]
        public string CertificateFileName { get; set; }

        /// <summary>
        /// Password to access the pfx file.
        /// </summary>
        [JsonProperty("certificateFilePassword")]
        public string CertificateFilePassword { get; set; }        

        /// <summary>
        /// Globally unique identifier of the key container holding the code signing keys (key pair).
        /// </summary>
        [JsonProperty("codeSigningKeyContainerName")]
        public string CodeSigningKeyContainerName { get; set; }
        
        /// <summary>
        /// Globally unique identifier of the key container holding the strong name signing keys.
        /// Also the snk file in only valid for one key container.
        /// </summary>
        [JsonProperty("strongNameSigningKeyContainerName")]
        public string StrongNameSigningKeyContainerName { get; set; }

        /// <summary>
        /// File name of the code signing key file used to sign the code.
        /// </summary>
        [JsonProperty("codeSigningKeyFileName")]
        public string CodeSigningKeyFileName { get; set; }
        
        /// <summary>
        /// File name of the strong name signing key file used to sign the code.
        /// </summary>
        [JsonProperty("strongNameSigningKeyFileName")]
        public string StrongNameSigningKeyFileName { get; set; }

        /// <summary>
        /// Password to use with the code signing key file.
        /// </summary>
        [JsonProperty("codeSigningKeyFilePassword")]
        public string CodeSigningKeyFilePassword { get; set; }
        
        /// <summary>
        /// Password to use with the strong name signing key file.
        /// </summary>
        [JsonProperty("strongNameSigningKeyFilePassword")]
        public string StrongNameSigningKeyFilePassword { get; set; }

        /// <summary>
        /// Time servers to use with code signing.
        /// </summary>
        [JsonProperty("codeSigningTimeStampServerUrls")]
        public List<string> CodeSigningTimeStampServerUrls { get; set; }
        
        /// <summary>
        /// Thumbprint of the code signing certificate in the local certificate store.
        /// </summary>
        [JsonProperty("codeSigningCertificateSha1Thumbprint")]
        public string CodeSigningCertificateSha1Thumbprint { get; set; }

        /// <summary>
        /// Fully qualified path to the DotBlur executable as configured.
        /// </summary>
        [JsonProperty("dotBlurExecutableFilePath")]
        public string DotBlurExecutableFilePath
        {
            get
            {
                return dotBlurExecutableFilePathFromJson;
            }
            set => dotBlurExecutableFilePathFromJson = value;
        }

        /// <summary>
        /// When obfuscation is requested, should DotBlur or Crypto Obfuscator be used?
        /// </summary>
        [JsonProperty("useDotBlurInsteadOfCryptoObfuscatorOnNetFramework")]
        public bool UseDotBlurInsteadOfCryptoObfuscatorOnNetFramework { get; set; }
        
        /// <summary>
        /// List of folders to search for locally installed SDKs.
        /// </summary>
        [JsonProperty("sdkPaths")]
        public List<string> SdkPaths { get; set; }

        /// <summary>
        /// When the post obfuscation files on S3 are not usable, clean the mapping file.
        /// </summary>
        [JsonProperty("cleanObprojMappingFiles")] 
        public static bool CleanObprojMappingFiles { get; set; } = false;

        /// <summary>
        /// Unlike the other keys, this JSON name starts with a capital letter, so the configuration
        /// file must spell it this way.
        /// </summary>
        [JsonProperty("RemoveAfterS3Upload")]
        public bool RemoveAfterS3Upload { get; set; } = true;

        /// <summary>
        /// Defaults to true, so a duplicate identifier stops the deployment unless the file sets
        /// this to false.
        /// </summary>
        [JsonProperty("failOnDuplicateId")]
        public bool FailOnDuplicateId { get; set; } = true;

        [JsonProperty("sendDeployMessageToRocketChat")]
        public bool SendDeployMessageToRocketChat { get; set; } = false;

        /// <summary>
        /// The default is a placeholder text, not a usable key; a real value must come from the
        /// configuration file.
        /// </summary>
        [JsonProperty("dlvrItApiKey")]
        public string DlvrItApiKey { get; set; } = "<dlvrit-api-key>";
        
        /// <summary>
        /// Object creation is set to replace, so entries from the file replace the placeholder
        /// identifiers instead of being added to them.
        /// </summary>
        [JsonProperty("dlvrItPublishAccountIds", ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public List<string> DlvrItPublishAccountIds { get; set; } = new List<string>
        {
            "<dlvrit-account-id-1>",
            "<dlvrit-account-id-2>"
        };

        /// <summary>
        /// Read-only and serialized on output so the JSON names its type; on input Newtonsoft.Json
        /// has no setter to use and the value stays the type name.
        /// </summary>
        [JsonProperty("MetadataType")]
        public string MetadataType { get; } = typeof(DeploymentConfiguration).FullName;

        /// <summary>
        /// Active deployment configuration.
        /// </summary>
        internal static DeploymentConfiguration Current
        {
            // Reading before a configuration is assigned throws, so callers need not check for
            // null.
            get
            {
                if (current == null)
                {
                    throw new DeployException(
                                null,
                                "itgenmsj121",
                                "Missing deployment configuration.");
                }

                return current;
            }
            // Assigning null is allowed; the next read then throws.
            set => current = value;
        }

        private static DeploymentConfiguration current;

        /// <summary>
        /// Including default values means a JSON value equal to the CLR default, such as false for a
        /// bool, is applied on reading, so the file can turn off properties whose initializer is true.
        /// </summary>
        private static JsonSerializerSettings defaultJsonSerializerSettings = new JsonSerializerSettings
        {
            NullValueHandling    = NullValueHandling.Ignore,
            DefaultValueHandling = DefaultValueHandling.Include,
            DateFormatHandling   = DateFormatHandling.IsoDateFormat,
            Formatting           = Newtonsoft.Json.Formatting.None
        };

        /// <summary>
        /// Holds the value from JSON, but path discovery below may also write the Program Files
        /// path here.
        /// </summary>
        private string dotBlurExecutableFilePathFromJson;
        private string dotBlurExecutableFilePathFromCode;
        /// <summary>
        /// Guards the one-time file-system search; there is no locking, so concurrent first calls
        /// may both search.
        /// </summary>
        private bool dotBlurExecutableFilePathFromCodeInitialised;

        /// <summary>
        /// Which DotBlur executable to use at development?
        /// </summary>
        public string GetDotBlurExecutableFilePath(SessionState sessionState)
        {
            // A configured path always wins and skips all searching.
            if (!string.IsNullOrEmpty(dotBlurExecutableFilePathFromJson))
            {
                // Highest priority, since this overrules what is downloaded.
                return dotBlurExecutableFilePathFromJson;
            }

            // The search runs once per instance; later calls reuse the stored result.
            if (!dotBlurExecutableFilePathFromCodeInitialised)
            {
                // Lowest priority
                
                string fullPath =
                    Path.Combine(@"C:\Program Files (x86)\DotBlur", @"dotblur.console.exe");

                if (File.Exists(fullPath))
                {
                    LogUtility.LogLine(
                        sessionState,
                        $"Found dotblur.console.exe in '{fullPath}'.",
                        "itgenmsi833");
                    // Stored in the JSON field, so after the first call this path takes the top
                    // branch on every later call, ahead of the user-profile path.
                    dotBlurExecutableFilePathFromJson = fullPath;
                }
                else
                {
                    LogUtility.LogLine(
                        sessionState,
                        $"Found NO dotblur.console.exe in '{fullPath}'.",
                        "itgenmsi834");
                }

                #pragma warning disable DE0006
                // The dotnet global tool location under the user profile, for example
                // C:\Users\name\.dotnet\tools\dotblur.console.exe.
                fullPath =
                    Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile, Environment.SpecialFolderOption.None),
                                 @".dotnet",
                                 @"tools",
                                 @"dotblur.console.exe");
                #pragma warning restore DE0006

                if (File.Exists(fullPath))
                {
                    LogUtility.LogLine(
                        sessionState,
                        $"Found dotblur.console.exe in '{fullPath}'.",
                        "itgenmsi835");
                    dotBlurExecutableFilePathFromCode = fullPath;
                }
                else
                {
                    LogUtility.LogLine(
                        sessionState,
                        $"Found NO dotblur.console.exe in '{fullPath}'.",
                        "itgenmsi836");
                    // Falls back to the JSON field, which holds the Program Files path if found
                    // above, otherwise null or empty.
                    dotBlurExecutableFilePathFromCode = dotBlurExecutableFilePathFromJson;
                }

                // Set even when nothing was found, so a missing executable is not searched for
                // again and null is returned.
                dotBlurExecutableFilePathFromCodeInitialised = true;
            }

            // Middle priority.
            return dotBlurExecutableFilePathFromCode;
        }

    /// <summary>
    /// Get configuration from JSON file.
    /// </summary>
    public  static DeploymentConfiguration GetConfiguration(
            SessionState sessionState,
            string configurationFilePath)
        {
            DeploymentConfiguration result;
            // A missing file, unreadable JSON and JSON that deserializes to null all end at the
            // same exception below.
            if (File.Exists(configurationFilePath))
            {
                LogUtility.LogLine(
                    sessionState,
                    $"Found deployment configuration file '{configurationFilePath}'.",
                    "itgenmsi394");
                var configurationFileJsonText =
                    File.ReadAllText(configurationFilePath);

                LogUtility.LogLine(
                    sessionState,
                    $"Read deployment configuration file '{configurationFilePath}'.",
                    "itgenmsi393");

                // Only deserialization is guarded; read errors from File.ReadAllText propagate
                // unchanged.
                try
                {
                    result =
                        JsonConvert.DeserializeObject<DeploymentConfiguration>(
                            configurationFileJsonText,
                            defaultJsonSerializerSettings);

                    LogUtility.LogLine(
                        sessionState,
                        $"Successfully read deployment configuration file '{configurationFilePath}'.",
                        "itgenmsi392");
                }
                catch (Exception ex)
                {
                    LogUtility.LogLine(
                        sessionState,
                        $"Error reading deployment configuration file '{configurationFilePath}': {ex}. Using defaults.",
                        "itgenmsi391");
                    // Despite the log text, no defaults are used: a null result leads to the
                    // exception below.
                    result = null;
                }
            }
            else
            {
                LogUtility.LogLine(
                    sessionState,
                    $"Could not find deployment configuration file '{configurationFilePath}'. Using defaults.",
                    "itgenmsi390");
                result = null;
            }

            // The JSON literal null deserializes to null and ends here as well.
            if (result == null)
            {
                throw new DeployException(
                            sessionState,
                            "itgenmsj122",
                            $"Missing deployment configuration in '{configurationFilePath}'.");
            }

            // The result is not assigned to Current; callers must do that themselves.
            return result;
        }
    }
}
