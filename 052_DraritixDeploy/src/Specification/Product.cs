using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using WixSharp;
using System.Xml.Serialization;
using Draritix.Deploy.Runtime;
using System.Xml;
using File = System.IO.File;
using Draritix.Deploy.CryptoObfuscator;
using Newtonsoft.Json;
using System.Reflection;

namespace Draritix.Deploy.Specification
{
    /// <summary>
    /// Specifies a product and its required characteristics. The founding element of the data structure
    /// in the specification.
    /// </summary>
    public class Product
    {
        /// <summary>
        /// These words are compared ignoring case and are left out of the memorable tags because
        /// they say nothing on their own.
        /// </summary>
        private static readonly HashSet<string> IndicativeExceptions = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "library", "(library)", "a", "an", "are", "base", "by", "for", "forms", "is", "of", "one", "two", "users", "with" };

        /// <summary>
        /// Language codes used when none are specified.
        /// </summary>
        [JsonIgnore]
        public static readonly List<string> DefaultLanguageCodes = new List<string>() { "en-US" };

        /// <summary>
        /// All language codes supported by the toolset.
        ///
        /// https://learn.microsoft.com/en-us/windows/win32/msi/reporting-the-language-of-a-windows-installer-package has some links.
        /// </summary>
        [JsonIgnore]
        public static readonly List<string> AllLanguageCodes = new List<string>() { "en-US", "nl-NL", "de-DE", "fr-FR", "cs-CZ", "da-DK", "es-ES", "it-IT", "nb-NO", "pl-PL", "ar-OM", "fi-FI", "ja-JP", "ko-KR", "pt-PT", "sv-SE" };

        /// <summary>
        /// Null values are left out of the saved JSON, so a null property is not written and
        /// reads back through its initializer.
        /// </summary>
        private static JsonSerializerSettings jsonSerializerSettings = new JsonSerializerSettings()
        {
            NullValueHandling = NullValueHandling.Ignore,
            DefaultValueHandling = DefaultValueHandling.Include,
            DateFormatHandling = DateFormatHandling.IsoDateFormat,
            Formatting = Newtonsoft.Json.Formatting.None
        };

        private string assemblyInfoProduct;

        private string wixVerticalBannerImageFileNamePath;

        private string wixHorizontalBannerImageFileNamePath;

        private string wixLicenceFileNamePath;

        private bool dotBlurObfuscationCodeSignInParallel;

        private bool dotBlurObfuscationCodeSignInParallelWasSet;

        /// <summary>
        /// Full name of the type of this metadata.
        /// </summary>
        [JsonProperty("MetadataType")]
        public String MetadataType { get; } = typeof(Product).FullName;

        /// <summary>
        /// Unique product code as read from the product file.
        /// </summary>
        [JsonProperty("uniqueProductCode")]
        public Guid? UniqueProductCode { get; set; }

        /// <summary>
        /// Returns the unique product code with the version merged in per the MSI merge version approach;
        /// null when no unique product code is set.
        /// </summary>
        /// <param name="sessionState">Session state for logging and rollback.</param>
        /// <returns>The product with version merged in unique code.</returns>
        public Guid? GetUniqueProductCodeWithVersionMerged(SessionState sessionState)
        {
            var retVal = this.UniqueProductCode;

            // A missing code passes through as null instead of throwing, unlike a direct call to
            // GetProductCodeWithVersionMerged.
            return
                !retVal.HasValue
                ? retVal
                : this.GetProductCodeWithVersionMerged(sessionState, this.MsiMergeVersionApproach, this.UniqueProductCode, this.ProductVersion);
        }

        /// <summary>
        /// Obfuscation settings; should not be serialised.
        /// </summary>
        [JsonIgnore]
        public ObfuscationSettings ObfuscationSetting { get; set; }
                
        /// <summary>
        /// Returns a unique ID of a product having the version nog arbitrarily integrated. Or integrated per the merge approach.
        /// </summary>
        /// <param name="sessionState">Session state for logging and rollback.</param>
        /// <param name="uniqueProductCode">Unique product code as read from product file.</param>
        /// <param name="productVersion">Version of the product.</param>
        /// <param name="mergeVersionApproach">How much version information should be merged in ID.</param>
        /// <returns>The unique product code with version merged in.</returns>
        public Guid? GetProductCodeWithVersionMerged(SessionState sessionState, MergeVersionApproach mergeVersionApproach, Guid? uniqueProductCode, ProductVersion productVersion)
        {
            // This check is reached only when called directly;
            // GetUniqueProductCodeWithVersionMerged returns null before it gets here.
            if (!uniqueProductCode.HasValue)
            {
                throw new DeployException(sessionState, "itgenmsj016", $"Missing unique product code on '{this.Description}'.");
            }

            if (productVersion == null)
            {
                throw new DeployException(sessionState, "itgenmsj017", $"Missing product version on '{this.Description}'.");
            }

            // With None the code is returned unchanged, so every version shares one product code.
            if (mergeVersionApproach == MergeVersionApproach.None)
            {
                return uniqueProductCode;
            }

            // The code is changed as bytes so the version can overwrite fixed trailing positions
            // while the leading part still identifies the product.
            var productCodeBytes = uniqueProductCode.Value.ToByteArray();

            switch (mergeVersionApproach)
            {
                case MergeVersionApproach.MajorVersion:
                    // Only the low 16 bits of Major are used; a major version of 65536 gives the
                    // same bytes as 0, so two versions can map to the same code. For example,
                    // Major 3 gives bytes 03 00, so byte 15 becomes 00 and byte 14 becomes 03.
                    var majorVersionBytes = BitConverter.GetBytes(productVersion.Major);
                    // Guid.ToByteArray keeps the last eight bytes in string order, so bytes 14 and
                    // 15 are the last two bytes of the final group of the Guid text. BitConverter
                    // gives the int in machine byte order, little-endian on Windows, so index 0 is
                    // the low byte and index 1 the next one; byte 15 takes the second-lowest byte
                    // and byte 14 the lowest.
                    productCodeBytes[15] = majorVersionBytes[1];
                    productCodeBytes[14] = majorVersionBytes[0];
                    break;

                // Major fills bytes 15 and 14 and Minor fills 13 and 12, so products differing
                // only in patch share one code. For example, 2.5.x sets bytes 15..12 to 00 02 00
                // 05.
                case MergeVersionApproach.MajorMinorVersion:
                    var majorMinorVersionBytes1 = BitConverter.GetBytes(productVersion.Major);
                    var majorMinorVersionBytes2 = BitConverter.GetBytes(productVersion.Minor);
                    productCodeBytes[15] = majorMinorVersionBytes1[1];
                    productCodeBytes[14] = majorMinorVersionBytes1[0];
                    productCodeBytes[13] = majorMinorVersionBytes2[1];
                    productCodeBytes[12] = majorMinorVersionBytes2[0];
                    break;

                // Patch also goes into bytes 11 and 10, so every major, minor and patch release
                // gets its own product code. The remaining bytes of the code stay as read from the
                // product file.
                case MergeVersionApproach.All:
                    var majorVersionBytes1 = BitConverter.GetBytes(productVersion.Major);
                    var majorVersionBytes2 = BitConverter.GetBytes(productVersion.Minor);
                    var majorVersionBytes3 = BitConverter.GetBytes(productVersion.Patch);
                    productCodeBytes[15] = majorVersionBytes1[1];
                    productCodeBytes[14] = majorVersionBytes1[0];
                    productCodeBytes[13] = majorVersionBytes2[1];
                    productCodeBytes[12] = majorVersionBytes2[0];
                    productCodeBytes[11] = majorVersionBytes3[1];
                    productCodeBytes[10] = majorVersionBytes3[0];
                    break;

                // Unset is the default enum value when the JSON leaves msiMergeVersionApproach
                // out, so a product file without it fails here instead of producing an unmerged
                // code.
                case MergeVersionApproach.Unset:
                    throw new DeployException(sessionState, "itgenmsj018", $"Merge version approach not set.");

                default:
                    throw new DeployException(sessionState, "itgenmsj019", $"Unknown merge version approach '{mergeVersionApproach}'.");
            }

            return new Guid(productCodeBytes);
        }

        /// <summary>
        /// Whether the product needs obfuscation (when fat client).
        /// </summary>
        [JsonIgnore]
        public bool Obfuscate
        {
            get
            {
                // This throws a NullReferenceException if ProductVersion has been set to null,
                // because it does not check for that.
                return ProductState.StateRequiresObfuscation(this.ProductVersion.State);
            }
        }

        /// <summary>
        /// Whether the validation should succeed when nothing was obfuscated.
        /// </summary>
        [JsonIgnore]
        public bool ValidWhenNothingToObfuscate { get; set; } = false;

        /// <summary>
        /// Whether a MSI can be created.
        /// </summary>
        [JsonIgnore]
        public bool CreateMsi { get; set; }

        /// <summary>
        /// Whether to use Git release notes (if present) or use the release notes to be found in
        /// the RELEASE_NOTES.md in the project folder.
        /// </summary>
        [JsonIgnore]
        public bool UseReleaseNotesInGit { get; set; } = true;

        /// <summary>
        /// Whether a NuGet package should be published.
        /// </summary>
        [JsonIgnore]
        public bool PublishNuGetPackage { get; set; }

        /// <summary>
        /// Whether a Chocolatey package should be published.
        /// </summary>
        [JsonIgnore]
        public bool PublishChocolateyPackage { get; set; }

        /// <summary>
        /// Whether to upload the MSI's to Amazon Web Services S3.
        /// </summary>
        [JsonIgnore]
        public bool? PublishMsiOnS3 { get; set; }

        /// <summary>
        /// Whether to upload the MSIs to an anti-virus testing service.
        /// </summary>
        [JsonIgnore]
        public bool? PublishMsiOnAntiVirus { get; set; }

        /// <summary>
        /// Whether to use the release notes in the product.
        /// </summary>
        [JsonIgnore]
        public bool? PublishReleaseNotes { get; set; }

        /// <summary>
        /// Whether a release tweet should be tweeted.
        /// </summary>
        [JsonProperty("tweetRelease")]
        public bool? TweetRelease { get; set; }

        /// <summary>
        /// Whether a beta release tweet should be tweeted.
        /// </summary>
        [JsonProperty("tweetBetaRelease")]
        public bool? TweetBetaRelease { get; set; }

        /// <summary>
        /// Whether Obfuscation Mapping Project file (.obproj) should be published.
        /// </summary>
        [JsonIgnore]
        public bool? PublishObprojMappingOnS3 { get; set; } = true;

        /// <summary>
        /// Whether to upload the MSI's to Amazon Web Services S3, that can be shared with anybody
        /// (not for internal use only).
        /// </summary>
        [JsonIgnore]
        public bool PublishMsiOnS3NonInternal { get; set; } = true;

        /// <summary>
        /// Whether to upload the MSIs to an anti-virus testing service (not for internal use only).
        /// </summary>
        [JsonIgnore]
        public bool PublishMsiOnAntiVirusNonInternal { get; set; } = true;

        /// <summary>
        /// Whether a NuGet package should be created.
        /// </summary>
        [JsonIgnore]
        public bool CreateNuGetPackage { get; set; }

        /// <summary>
        /// Whether a Chocolatey package should be created.
        /// </summary>
        [JsonIgnore]
        public bool CreateChocolateyPackage { get; set; }

        /// <summary>
        /// Publisher which publcishes this product. It is recommended to supply fill-in your own publisher.
        ///
        /// Defaults to Draritix Software B.V.
        /// </summary>
        [JsonProperty("manufacturer")]
        [NotNull]
        public string Manufacturer { get; set; } = "Draritix Software B.V.";

        /// <summary>
        /// Product version last successfully published for this product.
        /// </summary>
        [JsonProperty("productVersionLastSuccessfulPublication")]
        public ProductVersion ProductVersionLastSuccessfulPublication { get; set; }

        /// <summary>
        /// Product version of the last failed publication for this product.
        /// </summary>
        [JsonProperty("productVersionLastFailedPublication")]
        public ProductVersion ProductVersionLastFailedPublication { get; set; }


        /// <summary>
        /// Publisher which published this product for in filenames.
        /// </summary>
        [JsonIgnore]
        [NotNull]
        public string ManufacturerWithoutDots
        {
            get
            {
                return Manufacturer.Replace(".", "");
            }
        }

        /// <summary>
        /// Draritix brand to use for installer.
        /// </summary>
        [JsonIgnore]
        [NotNull]
        public ProductBrand Brand { get; set; } = ProductBrand.Draritix;

        /// <summary>
        /// Known application identifier.
        /// </summary>
        [JsonProperty("knownApplication")]
        public string KnownApplication { get; set; }

        /// <summary>
        /// Abbreviated publisher used in identifiers.
        ///
        /// Defaults to Draritix.
        /// </summary>
        [JsonProperty("manufacturerShortName")]
        [NotNull]
        public string ManufacturerShortName { get; set; } = "Draritix";

        /// <summary>
        /// Product name.
        ///
        /// Not to spaces as it is used in filenames, where spaces are best avoided.
        /// </summary>
        /// <remarks>
        /// Value assigned to ProductProductName property of an installer.
        /// </remarks>
        [JsonProperty("productName")]
        public string ProductName { get; set; }

        /// <summary>
        /// Product reference in AssemblyInfo.cs.
        /// </summary>
        [JsonProperty("assemblyInfoProduct")]
        public string AssemblyInfoProduct
        {
            // A null or empty stored value falls back to the name without marks, so saving the
            // product writes that derived name into the JSON.
            get { return string.IsNullOrEmpty(this.assemblyInfoProduct) ? this.ProductNameWithoutMarks : this.assemblyInfoProduct; }
            set { this.assemblyInfoProduct = value; }
        }

        [JsonIgnore]
        public string AssemblyInfoCompany
        {
            get { return this.Manufacturer; }
        }

        [JsonIgnore]
        public string AssemblyInfoTitle
        {
            get { return this.ProductName; }
        }

        [JsonIgnore]
        public string AssemblyInfoTrademark
        {
            get { return this.ManufacturerShortName; }
        }

        [JsonIgnore]
        public string AssemblyInfoCopyright
        {
            get { return this.Copyright; }
        }

        [JsonIgnore]
        public string AssemblyInfoDescription
        {
            get { return this.Description; }
        }

        /// <summary>
        /// Product name without spaces as `WiX` as identifier cannot contain spaces.
        /// </summary>
        /// <param name="sessionState">Session state.</param>
        /// <returns>Product name language independent in valid characters for Wix.</returns>
        public string GetProductNameForWixId(SessionState sessionState)
        {
            return (string)SystemUtility.GetValidWixId(sessionState, this.ProductNameWithoutMarks, "itgenmsj780");
        }

        /// <summary>
        /// Product name as in filenames as `MSI` are names with C and R removed.
        /// </summary>
        [JsonIgnore]
        [NotNull]
        public string ProductNameWithoutMarks
        {
            get
            {
                var retVal = ProductName;

                // IndexOf on null gives null, which is not equal to -1, so the replace runs but
                // stays null-safe through the ?. operator. A null ProductName returns null even
                // though the property is marked NotNull.
                if (retVal?.IndexOf("(C)") != -1)
                {
                    // Only the exact uppercase "(C)" is removed, and spaces around it remain. For
                    // example, "Tool (C)" becomes "Tool " with a trailing space.
                    retVal = retVal?.Replace("(C)", string.Empty);
                }

                if (retVal?.IndexOf("(R)") != -1)
                {
                    retVal = retVal?.Replace("(R)", string.Empty);
                }

                return retVal;
            }
        }

        /// <summary>
        /// Unique identifier on NuGet of this package.
        ///
        /// https://learn.microsoft.com/en-us/nuget/nuget-org/id-prefix-reservation
        /// </summary>
        [JsonProperty("nuGetPackageId")]
        public string NuGetPackageId { get; set; }

        /// <summary>
        /// Unique identifier on CHOCO of this package.
        ///
        /// https://learn.microsoft.com/en-us/nuget/nuget-org/id-prefix-reservation
        /// </summary>
        [JsonProperty("chocolateyPackageId")]
        public string ChocolateyPackageId { get; set; }

        /// <summary>
        /// Product version as used in NuGet filenames.
        /// </summary>
        /// <param name="sessionState">Session state for logging and rollback.</param>
        /// <returns>Version label to be used for the NuGet package.</returns>
        [NotNull]
        public string GetNuGetPackageVersionLabel(SessionState sessionState)
        {
            if (this.ProductVersion == null)
            {
                throw new DeployException(sessionState, "itgenmsj020", $"Product version unknown.");
            }

            // Only major, minor and patch are used. The build number and release state are left
            // out.
            return $"{this.ProductVersion.Major}.{this.ProductVersion.Minor}.{this.ProductVersion.Patch}";
        }

        /// <summary>
        /// Gets the application assembly version.
        /// </summary>
        /// <param name="sessionState">Session state for logging and rollback.</param>
        /// <returns>Semantic version label.</returns>
        [NotNull]
        public string GetHeadSemanticVersionLabel(SessionState sessionState)
        {
            return this.GetNuGetPackageVersionLabel(sessionState);
        }

        /// <summary>
        /// Product version as used in Chocolatey filenames.
        /// </summary>
        /// <param name="sessionState">Session state for logging and rollback.</param>
        /// <returns>Version label as used by Chocolatey.</returns>
        [NotNull]
        public string GetChocolateyPackageVersionLabel(SessionState sessionState)
        {
            if (this.ProductVersion == null)
            {
                throw new DeployException(sessionState, "itgenmsj021", $"Product version unknown.");
            }

            return $"{this.ProductVersion.Major}.{this.ProductVersion.Minor}.{this.ProductVersion.Patch}";
        }

        /// <summary>
        /// The version of the product as read from `product.json` and/or git.
        /// </summary>
        [JsonIgnore]
        [NotNull]
        public ProductVersion ProductVersion { get; set; } = new ProductVersion();

        /// <summary>
        /// Optional override for the ID of the last Git commit.
        /// </summary>
        [JsonIgnore]
        public string GitLastCommitIdOverride { get; set; }

        /// <summary>
        /// Product name for the MSI, including version information per the merge version approach.
        /// </summary>
        /// <param name="sessionState">Session state.</param>
        /// <returns>MSI product name.</returns>
        public string GetMsiProductName(SessionState sessionState)
        {
            if (this.ProductVersion == null)
            {
                throw new DeployException(
                    sessionState,
                    "itgenmsj022",
                    $"Missing product version on '{this.Description}' for determination of MSI product name.");
            }

            switch (this.MsiMergeVersionApproach)
            {
                case MergeVersionApproach.All:
                    // The version suffix follows the same merge approach as the product code, so
                    // the name and the code change between releases together.
                    return $"{this.ProductNameWithoutMarks} {this.ProductVersion.AllVersionString}";

                case MergeVersionApproach.MajorVersion:
                    return $"{this.ProductNameWithoutMarks} {this.ProductVersion.MajorVersionString}";

                case MergeVersionApproach.MajorMinorVersion:
                    return $"{this.ProductNameWithoutMarks} {this.ProductVersion.MajorMinorVersionString}";

                case MergeVersionApproach.None:
                    return $"{this.ProductNameWithoutMarks}";

                case MergeVersionApproach.Unset:
                    throw new DeployException(sessionState, "itgenmsj023", $"Merge version approach not set.");

                default:
                    throw new DeployException(sessionState, "itgenmsj024", $"Unknown MSI merge version approach '{this.MsiMergeVersionApproach}'.");
            }
        }

        /// <summary>
        /// Guaranteed product description (should be informative for distribution on AV scan
        /// service).
        /// </summary>
        /// <param name="sessionState">Session state.</param>
        /// <returns>MSI description.</returns>
        public string GetMsiDescription(SessionState sessionState)
        {
            if (this.ProductVersion == null)
            {
                throw new DeployException(
                    sessionState,
                    "itgenmsj025",
                    $"Missing product version on '{this.Description}' for determination of MSI description.");
            }

            switch (this.MsiMergeVersionApproach)
            {
                case MergeVersionApproach.All:
                    // A null Description gives just a leading space followed by the version.
                    return $"{this.Description} {this.ProductVersion.AllVersionString}";

                case MergeVersionApproach.MajorVersion:
                    return $"{this.Description} {this.ProductVersion.MajorVersionString}";

                case MergeVersionApproach.MajorMinorVersion:
                    return $"{this.Description} {this.ProductVersion.MajorMinorVersionString}";

                case MergeVersionApproach.None:
                    return $"{this.Description}";

                case MergeVersionApproach.Unset:
                    throw new DeployException(sessionState, "itgenmsj026", $"Merge version approach not set.");

                default:
                    throw new DeployException(sessionState, "itgenmsj027", $"Unknown MSI merge version approach '{this.MsiMergeVersionApproach}'.");
            }
        }

        /// <summary>
        /// Product version as used in NuGet filenames.
        /// </summary>
        /// <param name="sessionState">Session state.</param>
        /// <returns>Version class.</returns>
        [NotNull]
        public Version GetNuGetPackageVersion(SessionState sessionState)
        {
            if (this.ProductVersion == null)
            {
                throw new DeployException(sessionState, "itgenmsj028", $"Product version unknown.");
            }

            return new Version(this.ProductVersion.Major, this.ProductVersion.Minor, this.ProductVersion.Patch);
        }

        /// <summary>
        /// Product version as used in Chocolatey filenames.
        /// </summary>
        /// <param name="sessionState">Session state.</param>
        /// <returns>Version class.</returns>
        [NotNull]
        public Version GetChocolateyPackageVersion(SessionState sessionState)
        {
            if (this.ProductVersion == null)
            {
                throw new DeployException(sessionState, "itgenmsj029", $"Product version unknown.");
            }

            return new Version(this.ProductVersion.Major, this.ProductVersion.Minor, this.ProductVersion.Patch);
        }

        /// <summary>
        /// Ensure the requirement with this label is listed in the requirements list.
        /// </summary>
        /// <param name="sessionState">Session state.</param>
        /// <param name="requirement">Label of the requirement to list as a requirement if missing.</param>
        [NotNull]
        public void EnsureSoftwareRequirementListed(SessionState sessionState, string requirement)
        {
            // The list is created lazily because SoftwareRequirements can be set to null.
            // Duplicates are matched exactly and null entries are accepted.
            if (this.SoftwareRequirements == null)
            {
                this.SoftwareRequirements = new List<string>(1);
            }

            if (!this.SoftwareRequirements.Contains(requirement))
            {
                this.SoftwareRequirements.Add(requirement);
            }
        }

        /// <summary>
        /// Ensure all requirements in the collection are listed in the requirements list.
        /// </summary>
        /// <param name="sessionState">Session state.</param>
        /// <param name="requirements">Labels of the requirements to list as a requirements if missing.</param>
        [NotNull]
        public void EnsureSoftwareRequirementListed(SessionState sessionState, IEnumerable<string> requirements)
        {
            // A null collection does nothing.
            if (requirements != null)
            {
                foreach (var requirement in requirements)
                {
                    this.EnsureSoftwareRequirementListed(sessionState, requirement);
                }
            }
        }

        /// <summary>
        /// Ensure the OS with this label is listed in the OS list.
        /// </summary>
        /// <param name="sessionState">Session state.</param>
        /// <param name="supportedOs">Label of the OS to list if missing.</param>
        [NotNull]
        public void EnsureSupportedOsListed(SessionState sessionState, string supportedOs)
        {
            // Unlike requirements, a null or empty operating system throws. In the overload that
            // takes a collection, entries before a bad one stay added.
            if (string.IsNullOrEmpty(supportedOs))
            {
                throw new DeployException(sessionState, "itgenmsj058", "Missing supported operating system.");
            }

            if (this.SupportedOperatingSystems == null)
            {
                this.SupportedOperatingSystems = new List<string>(1);
            }

            if (!this.SupportedOperatingSystems.Contains(supportedOs))
            {
                this.SupportedOperatingSystems.Add(supportedOs);
            }
        }

        /// <summary>
        /// Ensure all supported OSes in the collection are listed in the OS list.
        /// </summary>
        /// <param name="sessionState">Session state.</param>
        /// <param name="supportedOses">Labels of the supported OS's to list if missing.</param>
        [NotNull]
        public void EnsureSupportedOsListed(SessionState sessionState, IEnumerable<string> supportedOses)
        {
            if (supportedOses != null)
            {
                foreach (var supportedOs in supportedOses)
                {
                    this.EnsureSupportedOsListed(sessionState, supportedOs);
                }
            }
        }

        /// <summary>
        /// Returns a list of supported operating systems as the .NET Core framework supports.
        /// </summary>
        /// <returns>List of operating systems supported by `.NET Core`.</returns>
        [NotNull]
        public IEnumerable<string> GetOperatingSystemsForCore()
        {
            // The list is lazy: the Windows part is worked out at call time, and the other
            // platforms are always added after it.
            return
                this.GetOperatingSystemsForWindowsFatClient()
                    .Append("Linux")
                    .Append("MacOS")
                    .Append("Android")
                    .Append("galvoDor");
        }

        /// <summary>
        /// Returns a list of supported operating systems as the .NET Core, .NET Framework and Mono framework supports.
        /// </summary>
        /// <returns>List of operating systems supported by `.NET Core`.</returns>
        [NotNull]
        public IEnumerable<string> GetOperatingSystemsForFrameworkAndCore()
        {
            // This returns the same sequence as GetOperatingSystemsForCore.
            return
                this.GetOperatingSystemsForWindowsFatClient()
                    .Append("Linux")
                    .Append("MacOS")
                    .Append("Android")
                    .Append("galvoDor");
        }

        /// <summary>
        /// Returns a list of supported operating systems as a current windows client will have.
        /// </summary>
        /// <returns>List of modern Windows desktop OS's.</returns>
        [NotNull]
        public IEnumerable<string> GetOperatingSystemsForWindowsFatClient()
        {
            //
            // See https://docs.microsoft.com/en-us/lifecycle/products/?terms=windows%20server
            // Also https://docs.microsoft.com/en-us/dotnet/core/install/windows
            //
            List<string> retVal = new List<string>();

            var utcNow = DateTime.UtcNow;

            // Each operating system is listed only until its cut-off date in UTC, so the result
            // depends on the clock and shrinks as time passes. After the last date the list is
            // empty, and every list built from it keeps only the non-Windows entries.
            if (utcNow < new DateTime(2023, 10, 23))
            {
                retVal.Add("Microsoft Windows 11");
            }

            if (utcNow < new DateTime(2027, 01, 27))
            {
                retVal.Add("Microsoft Windows 10");
            }

            if (utcNow < new DateTime(2031, 10, 14))
            {
                retVal.Add("Microsoft Windows Server 2022");
            }

            if (utcNow < new DateTime(2029, 01, 09))
            {
                retVal.Add("Microsoft Windows Server 2019");
            }

            if (utcNow < new DateTime(2023, 01, 10))
            {
                retVal.Add("Microsoft Windows Server 2012 R2 (64-bit)");
            }

            if (utcNow < new DateTime(2027, 01, 27))
            {
                retVal.Add("Microsoft Windows Server 2016 (64-bit)");
            }

            return retVal;
        }

        /// <summary>
        /// Returns a list of supported operating systems for web applications.
        /// </summary>
        /// <returns>List of operating systems supported by `.NET Framework` when deployed with IIS.</returns>
        [NotNull]
        public IEnumerable<string> GetOperatingSystemsForWindowsWebApplications()
        {
            // Every Windows entry gets a prefix, and the client line is always added once, even
            // when the Windows list is empty.
            return
                this.GetOperatingSystemsForWindowsFatClient()
                    .Select(x => $"Web Server: {x}")
                    .Concat(new List<string>() { "Client: any modern HTTP client" });
        }

        /// <summary>
        /// Version as used in MSI package, including build.
        /// </summary>
        /// <param name="sessionState">Session state.</param>
        /// <returns>Version class.</returns>
        [NotNull]
        public Version GetMsiVersionWithBuild(SessionState sessionState)
        {
            if (this.ProductVersion == null)
            {
                throw new DeployException(sessionState, "itgenmsj554", $"Product version unknown.");
            }

            // This is the only version here that includes the build number.
            return new Version(this.ProductVersion.Major, this.ProductVersion.Minor, this.ProductVersion.Patch, this.ProductVersion.Build);
        }

        /// <summary>
        /// Version as used in MSI package, but without build as MSI cannot handle this.
        /// </summary>
        /// <param name="sessionState">Session state.</param>
        /// <returns>Version class.</returns>
        [NotNull]
        public Version GetMsiVersionWithoutBuild(SessionState sessionState)
        {
            if (this.ProductVersion == null)
            {
                throw new DeployException(sessionState, "itgenmsj059", $"Product version unknown.");
            }

            return new Version(this.ProductVersion.Major, this.ProductVersion.Minor, this.ProductVersion.Patch);
        }

        /// <summary>
        /// The name of the MSI file.
        ///
        /// Shorter to remove spaces and iteration marks.
        /// </summary>
        /// <param name="sessionState">Session state.</param>
        /// <param name="filenamePostfix">Postfix to distinguish from other MSIs, like the platform name.</param>
        /// <returns>Name of the MSI file.</returns>
        [NotNull]
        public string GetMsiOutFileName(SessionState sessionState, string filenamePostfix)
        {
            return this.GetMsiOutFileNameWithoutExtension(sessionState, filenamePostfix) + ".msi";
        }

        /// <summary>
        /// The name of the archive file.
        ///
        /// Shorter to remove spaces and iteration marks.
        /// </summary>
        /// <param name="sessionState">Session state.</param>
        /// <returns>Name of the archive file containing all intermediate results.</returns>
        [NotNull]
        public string GetWxsArchiveFileName(SessionState sessionState)
        {
            return this.GetWxsArchiveFileNameWithoutExtension(sessionState) + ".wxs";
        }

        /// <summary>
        /// The name of the archive file.
        ///
        /// Shorter to remove spaces and iteration marks.
        /// </summary>
        /// <param name="sessionState">Session state.</param>
        /// <returns>Name of the archive file containing all intermediate results.</returns>
        [NotNull]
        public string GetMsiBatchArchiveFileName(SessionState sessionState)
        {
            return this.GetMsiBatchArchiveFileNameWithoutExtension(sessionState) + ".cmd";
        }

        /// <summary>
        /// Full name of the MSI file.
        /// </summary>
        /// <param name="sessionState">Session state.</param>
        /// <param name="filenamePostfix">Postfix to distinguish from other MSIs, like the platform name.</param>
        [NotNull]
        public string GetMsiOutFilePath(SessionState sessionState, string filenamePostfix)
        {
            var msiOutFileName = this.GetMsiOutFileName(sessionState, filenamePostfix);

            return
                Path.Combine(this.MsiTargetFolder, msiOutFileName);
        }

        /// <summary>
        /// Name of the MSI file without extension.
        /// </summary>
        /// <param name="sessionState">Session state.</param>
        /// <param name="filenamePostfix">Postfix to distinguish from other MSIs, like the platform name.</param>
        [NotNull]
        public string GetMsiOutFileNameWithoutExtension(SessionState sessionState, string filenamePostfix)
        {
            // A null or empty postfix gives "net48". For example, product "Tool", version 1.2.3
            // and an empty postfix give "Tool-1.2.3<state postfix>-net48".
            var platformLabel =
                string.IsNullOrEmpty(filenamePostfix) || filenamePostfix == null
                ? "net48"
                : filenamePostfix;

            // The version is written without its build number, so builds of the same release
            // produce the same file name and overwrite each other.
            return
                this.ProductNameWithoutMarks
                + '-'
                + this.GetMsiVersionWithoutBuild(sessionState)
                + this.ProductVersion.GetStateReleaseFilePostfix(sessionState)
                + '-'
                + platformLabel;
        }

        /// <summary>
        /// Name of the WXS file without extension containing raw WiX definitions.
        /// </summary>
        /// <param name="sessionState">Session state.</param>
        [NotNull]
        public string GetWxsArchiveFileNameWithoutExtension(SessionState sessionState)
        {
            // The WXS and batch names share one base name and differ only in extension, so each
            // release produces one pair of archive files.
            return
                this.ProductNameWithoutMarks
                + '-'
                + this.GetMsiVersionWithoutBuild(sessionState)
                + this.ProductVersion.GetStateReleaseFilePostfix(sessionState)
                + "-archive";
        }

        /// <summary>
        /// Name of the MSI batch file without extension containing lit compilation and linking.
        /// </summary>
        /// <param name="sessionState">Session state.</param>
        [NotNull]
        public string GetMsiBatchArchiveFileNameWithoutExtension(SessionState sessionState)
        {
            return
                this.ProductNameWithoutMarks
                + '-'
                + this.GetMsiVersionWithoutBuild(sessionState)
                + this.ProductVersion.GetStateReleaseFilePostfix(sessionState)
                + "-archive";
        }

        /// <summary>
        /// Short description.
        /// </summary>
        [JsonProperty("description")]
        public string Description { get; set; }

        /// <summary>
        /// Path to the solution.
        /// </summary>
        [JsonIgnore]
        public string SolutionFolder { get; set; }

        /// <summary>
        /// Name of the solution file.
        /// </summary>
        [JsonProperty("solutionFile")]
        public string SolutionFile { get; set; }

        /// <summary>
        /// Whether to include the `Request email address` dialog that is optional.
        /// </summary>
        [JsonProperty("includeInstallerEmailDialog")]
        public bool IncludeInstallerEmailDialog { get; set; } = true;

        /// <summary>
        /// Whether to include the `Request personal data` dialog that is optional.
        /// </summary>
        [JsonProperty("includeInstallerPersonalDataDialog")]
        public bool IncludeInstallerPersonalDataDialog { get; set; } = true;

        /// <summary>
        /// Whether to include the `Request email address` dialog that is mandatory.
        /// </summary>
        [JsonProperty("includeInstallerEmailRequiredDialog")]
        public bool IncludeInstallerEmailRequiredDialog { get; set; } = true;

        /// <summary>
        /// Whether to include the `Request personal data` dialog that is mandatory.
        /// </summary>
        [JsonProperty("includeInstallerPersonalDataRequiredDialog")]
        public bool IncludeInstallerPersonalDataRequiredDialog { get; set; } = true;

        /// <summary>
        /// Whether to include the providers sample (fat client only!).
        /// </summary>
        [JsonIgnore]
        public bool IncludeProvidersSample { get; set; } = true;

        /// <summary>
        /// Path to the project folder.
        /// </summary>
        [JsonIgnore]
        public string ApplicationProjectFolder { get; set; }

        /// <summary>
        /// Path to the MSI artifact folder.
        /// </summary>
        [JsonIgnore]
        public string MsiTargetFolder { get; set; }

        /// <summary>
        /// Path to the NuGet artifact folder.
        /// </summary>
        [JsonIgnore]
        public string NuGetNupkgTargetFolder { get; set; }

        /// <summary>
        /// Path to the Chocolatey artifact folder.
        /// </summary>
        [JsonIgnore]
        public string ChocolateyNupkgTargetFolder { get; set; }

        /// <summary>
        /// Path to extra files to be included in the NuGet artifact folder.
        /// </summary>
        [JsonIgnore]
        public string NuGetNuspecTargetFolder { get; set; }

        /// <summary>
        /// Path to extra files to be included in the Chocolatey artifact folder.
        /// </summary>
        [JsonIgnore]
        public string ChocolateyNuspecTargetFolder { get; set; }

        /// <summary>
        /// Direcory where the product installation takes place.
        /// </summary>
        [JsonIgnore]
        public string MsiRootInstallationFolder { get; set; }

        /// <summary>
        /// Minimal supported physical memory; not checked by Windows Installer Service, so not more than a hint towards the user.
        /// </summary>
        [JsonIgnore]
        public int? MinimumPhysicalMemoryMb { get; set; }

        /// <summary>
        /// Minimum required .NET version by installer.
        ///
        /// Defaults to 462 (or 4.6.2).
        /// </summary>
        [JsonIgnore]
        public int MinimumFrameworkVersion { get; set; } = 462;

        /// <summary>
        /// Minimal necessary Windows version for .NET 4.6 (`Windows Update and install it to update the OS`
        /// will be shown).
        ///
        /// <para>https://github.com/oleg-shilo/wixsharp/blob/master/Source/src/WixSharp.Samples/Wix_bin/Lower_Level_Use/MinOsVersion/Script.cs</para>
        /// </summary>
        [JsonIgnore]
        public int MinimumWindowsVersion { get; set; } = 601;

        /// <summary>
        /// Whether to add defaults as a terminate installer, show installer dialogs.
        /// </summary>
        [JsonIgnore]
        public bool AddDefaultItems { get; set; } = false;

        /// <summary>
        /// Whether to add a condition for running under 32-bits OS.
        /// </summary>
        [JsonIgnore]
        public bool RunsOn32BitOs { get; set; }

        /// <summary>
        /// Items to include in the MSI that rest on files.
        /// </summary>
        [JsonIgnore]
        [NotNull]
        [XmlElement(ElementName = "Items")]
        public IEnumerable<WixEntity> Items { get; set; } = new List<WixEntity>();

        /// <summary>
        /// Whether to include settings configuration sample (fat client only!).
        /// </summary>
        [JsonIgnore]
        public bool IncludeSettingsSample { get; set; } = true;

        /// <summary>
        /// UI to show in the MSI.
        /// </summary>
        [JsonIgnore]
        [NotNull]
        public IManagedUI WixManagedUI { get; set; } = ManagedUIs.OtherApplication;

        /// <summary>
        /// The MSI installer type.
        /// </summary>
        [JsonIgnore]
        public InstallScope? WixInstallationScope { get; set; } = InstallScope.perMachine;

        /// <summary>
        /// The ordered list of actions being performed during installation.
        /// </summary>
        [XmlElement(ElementName = "Actions")]
        [JsonIgnore]
        [NotNull]
        public List<WixSharp.Action> WixMsiActions { get; set; } = new List<WixSharp.Action>();

        /// <summary>
        /// Folders to search for resource files: the `static` folder of the solution and of the tool's root folder.
        /// </summary>
        /// <param name="sessionState">Session state for logging and rollback.</param>
        /// <returns>Existing resource folders.</returns>
        [NotNull]
        private List<string> GetResourceFolders(SessionState sessionState)
        {
            var retVal = new List<string>();

            var folder = this.SolutionFolder;

            // The solution's static folder comes before the tool's own static folder, so a file in
            // the solution overrides the tool's copy with the same name.
            if (folder != null && !string.IsNullOrEmpty(folder) && Directory.Exists(folder))
            {
                var staticFolder = Path.Combine(folder, "static");

                if (Directory.Exists(staticFolder))
                {
                    retVal.Add(staticFolder);
                }
            }

            folder = FolderLocations.GetDraritixDeployRootFolder(sessionState);

            if (Directory.Exists(folder))
            {
                var staticFolder = Path.Combine(folder, "static");

                if (Directory.Exists(staticFolder))
                {
                    retVal.Add(staticFolder);
                }
            }

            return retVal;
        }

        /// <summary>
        /// Finds the full path of a file in the resource folders.
        /// </summary>
        /// <param name="sessionState">Session state for logging and rollback.</param>
        /// <param name="fileName">Name of the file to find.</param>
        /// <returns>Full path of the file; null when no file name is given.</returns>
        private string FindResourceFile(SessionState sessionState, string fileName)
        {
            // Null is returned only for an empty name. A name that is given but not found always
            // throws, so a missing brand image stops the build.
            if (string.IsNullOrEmpty(fileName))
            {
                return null;
            }

            var resourceFolders = this.GetResourceFolders(sessionState);

            foreach (var resourceFolder in resourceFolders)
            {
                var filePath = Path.Combine(resourceFolder, fileName);

                if (File.Exists(filePath))
                {
                    return filePath;
                }
            }

            // The message lists only the folders that exist, and the list can be empty.
            throw new DeployException(sessionState, "itgenmsj075", "File '" + fileName + "' not found in any resource folder: " + string.Join(", ", resourceFolders) + ".");
        }

        /// <summary>
        /// Path of the vertical banner image; defaults to the image of the brand.
        /// </summary>
        /// <param name="sessionState">Session state for logging and rollback.</param>
        public string GetWixVerticalBannerImageFileNamePath(SessionState sessionState)
        {
            // A set path is returned as it is, without checking that the file exists. The brand
            // default is searched again on every call.
            if (string.IsNullOrEmpty(this.wixVerticalBannerImageFileNamePath) && this.Brand != null)
            {
                return this.FindResourceFile(sessionState, this.Brand.WixVerticalBannerImageFileName);
            }

            return this.wixVerticalBannerImageFileNamePath;
        }

        public void SetWixVerticalBannerImageFileNamePath(string value)
        {
            this.wixVerticalBannerImageFileNamePath = value;
        }

        /// <summary>
        /// Path of the horizontal banner image; defaults to the image of the brand.
        /// </summary>
        /// <param name="sessionState">Session state for logging and rollback.</param>
        public string GetWixHorizontalBannerImageFileNamePath(SessionState sessionState)
        {
            if (string.IsNullOrEmpty(this.wixHorizontalBannerImageFileNamePath) && this.Brand != null)
            {
                return this.FindResourceFile(sessionState, this.Brand.WixHorizontalBannerImageFileName);
            }

            return this.wixHorizontalBannerImageFileNamePath;
        }

        public void SetWixHorizontalBannerImageFileNamePath(string value)
        {
            this.wixHorizontalBannerImageFileNamePath = value;
        }

        /// <summary>
        /// Path of the licence file; defaults to the standard licence.
        /// </summary>
        /// <param name="sessionState">Session state for logging and rollback.</param>
        public string GetWixLicenceFileNamePath(SessionState sessionState)
        {
            // This getter always ends in the standard licence file name when nothing is set, and
            // throws when that file is missing from every resource folder.
            if (string.IsNullOrEmpty(this.wixLicenceFileNamePath))
            {
                return this.FindResourceFile(sessionState, "DraritixLicenseFull10English.rtf");
            }

            return this.wixLicenceFileNamePath;
        }

        public void SetWixLicenceFileNamePath(string value)
        {
            this.wixLicenceFileNamePath = value;
        }

        /// <summary>
        /// Textual summary of the product.
        /// </summary>
        /// <returns>Summary with one characteristic per line.</returns>
        [NotNull]
        [Obfuscation(Exclude = true, Feature = "Renaming")]
        public override string ToString()
        {
            var sb = new StringBuilder();

            // A null code prints an empty value.
            sb.AppendLine($"Product ID: {this.UniqueProductCode}");
            sb.AppendLine("Publisher: " + this.Manufacturer);
            sb.AppendLine("Publisher short name: " + this.ManufacturerShortName);
            sb.AppendLine("Product Name: " + this.ProductName);
            sb.AppendLine($"Product Version: {this.ProductVersion}");
            sb.AppendLine("Solution Folder: " + this.SolutionFolder);
            sb.AppendLine("Solution File: " + this.SolutionFile);
            sb.AppendLine("Install Folder: " + this.MsiRootInstallationFolder);
            sb.AppendLine("Project Folder: " + this.ApplicationProjectFolder);

            return sb.ToString();
        }

        /// <summary>
        /// Office product the solution extends.
        /// </summary>
        [JsonIgnore]
        public string OfficeProduct { get; set; }

        /// <summary>
        /// Original file name of the VSTO add-in.
        /// </summary>
        [JsonIgnore]
        public string VstoOriginalFileName { get; set; }

        /// <summary>
        /// File name of the VSTO starter.
        /// </summary>
        [JsonIgnore]
        public string VstoStarterFileName { get; set; }

        /// <summary>
        /// Whether to use the VSTO starter on application start when one is defined.
        /// </summary>
        [JsonIgnore]
        public bool UseVstoStarterOnApplicationStartWhenDefined { get; set; } = true;

        /// <summary>
        /// Whether the VSTO starter is used.
        /// </summary>
        [JsonIgnore]
        public bool UsesVstoStarter
        {
            get
            {
                // The starter is used only when the flag is on and a starter name exists;
                // otherwise the original file name is used.
                return this.UseVstoStarterOnApplicationStartWhenDefined && !string.IsNullOrEmpty(this.VstoStarterFileName);
            }
        }

        /// <summary>
        /// Location of the VSTO manifest in the installation folder.
        /// </summary>
        [JsonIgnore]
        [NotNull]
        public string VstoManifestFileLocation
        {
            get
            {
                var sb = new StringBuilder(128);

                sb.Append("[INSTALLDIR]");
                sb.Append("\\");
                // The name is appended as it is, so a null name leaves just the folder prefix and
                // backslash.
                sb.Append(this.VstoFileNameToStart);

                return sb.ToString();
            }
        }

        /// <summary>
        /// VSTO file to start: the starter when used, otherwise the original file.
        /// </summary>
        [JsonIgnore]
        public string VstoFileNameToStart
        {
            get
            {
                if (this.UsesVstoStarter)
                {
                    return this.VstoStarterFileName;
                }

                return this.VstoOriginalFileName;
            }
        }

        /// <summary>
        /// URL of the product icon.
        /// </summary>
        [JsonProperty("iconUrl")]
        public string IconUrl { get; set; }

        /// <summary>
        /// URL of the manual.
        /// </summary>
        [JsonProperty("manualUrl")]
        public string ManualUrl { get; set; }

        /// <summary>
        /// URL of the manual in PDF format.
        /// </summary>
        [JsonProperty("manualPdfUrl")]
        public string ManualPdfUrl { get; set; }

        /// <summary>
        /// URL of the license.
        /// </summary>
        [JsonProperty("licenseUrl")]
        public string LicenseUrl { get; set; }

        /// <summary>
        /// URL of the forums.
        /// </summary>
        [JsonProperty("forumsUrl")]
        public string ForumsUrl { get; set; }

        /// <summary>
        /// URL of the project.
        /// </summary>
        [JsonProperty("projectUrl")]
        public string ProjectUrl { get; set; }

        /// <summary>
        /// Release notes for this release.
        /// </summary>
        [NotNull]
        [JsonIgnore]
        public ReleaseNotes ReleaseNotes { get; set; } = new ReleaseNotes();

        /// <summary>
        /// List of software requirements as labels.
        /// </summary>
        [NotNull]
        [JsonProperty("softwareRequirements")]
        public List<string> SoftwareRequirements { get; set; } = new List<string>();

        /// <summary>
        /// List of tags on this product.
        /// </summary>
        [NotNull]
        [JsonProperty("tags")]
        public List<string> Tags { get; set; } = new List<string>();

        /// <summary>
        /// Memorable tags as a space-separated string.
        /// </summary>
        /// <param name="productSpecification">Product whose publisher, name and Office product are added as tags.</param>
        /// <returns>List of tags separated by space.</returns>
        [NotNull]
        public string GetMemorableTagsString(Product productSpecification)
        {
            List<string> tagsCopy;

            // The tags are copied so that adding name parts does not change this product's own
            // Tags list.
            if (this.Tags == null)
            {
                tagsCopy = new List<string>();
            }
            else
            {
                tagsCopy =
                    this.Tags
                        .Select(x => x)
                        .ToList();
            }

            // Parts come from productSpecification, not this instance, so another product's name
            // can be merged into this product's tags.
            if (
                productSpecification.ManufacturerShortName != null &&
                !string.IsNullOrEmpty(productSpecification.ManufacturerShortName))
            {
                tagsCopy.AddRange(
                    productSpecification
                        .ManufacturerShortName
                        .Split(' '));
            }

            if (
                productSpecification.ProductNameWithoutMarks != null &&
                !string.IsNullOrEmpty(productSpecification.ProductNameWithoutMarks))
            {
                tagsCopy.AddRange(
                    productSpecification
                        .ProductNameWithoutMarks
                        .Split(' '));
            }


            if (
                productSpecification.OfficeProduct != null &&
                !string.IsNullOrEmpty(productSpecification.OfficeProduct))
            {
                tagsCopy.AddRange(
                    productSpecification
                        .OfficeProduct
                        .Split(' '));
            }

            // This sort has no effect on the result, because the final OrderBy sorts again after
            // trimming.
            tagsCopy.Sort();

            // Words are trimmed before the exclusion and duplicate checks, but empty strings from
            // double spaces are kept. Filtering and Distinct are case-sensitive, except for the
            // case-insensitive exclusion set.
            var sortedUniqueTags =
                tagsCopy
                    .Select(x => x.Trim())
                    .Where(x => !IndicativeExceptions.Contains(x))
                    .Distinct()
                    .OrderBy(x => x);

            return string.Join(" ", sortedUniqueTags);
        }

        /// <summary>
        /// Product's copyright information.
        /// </summary>
        [JsonIgnore]
        public string Copyright { get; set; }

        /// <summary>
        /// Name of the NuGet Nuspec; is set by the system, no need to set this in `product.json`.
        /// </summary>
        [JsonIgnore]
        public string NuGetNuspecFileName { get; internal set; }

        /// <summary>
        /// Whether to update release notes for finished releases.
        /// </summary>
        [JsonProperty("updateReleaseNotes")]
        public bool UpdateReleaseNotes { get; set; } = true;

        /// <summary>
        /// Name of the Chocolatey Nuspec; is set by the system, no need to set this in `product.json`.
        /// </summary>
        [JsonIgnore]
        public string ChocolateyNuspecFileName { get; internal set; }

        /// <summary>
        /// Name of the Crypto Obfuscator project name name which will be generated for data use only; is set by the system, no need to set this in `product.json`.
        /// </summary>
        [JsonIgnore]
        public string CryptoObfuscatorObfuscationProjectFileName { get; set; }

        /// <summary>
        /// Folder of the Crypto Obfuscator project file with obfuscation definitions; is set by the system, no need to set this in `product.json`.
        /// </summary>
        [JsonIgnore]
        public string CryptoObfuscatorObfuscationProjectFolder { get; internal set; }

        /// <summary>
        /// Name of the dotBlur project name name which will be generated for data use only; is set by the system, no need to set this in `product.json`.
        /// </summary>
        [JsonIgnore]
        public string DotBlurObfuscationProjectFileName { get; internal set; }

        /// <summary>
        /// Folder of the dotBlur project file with obfuscation definitions; is set by the system, no need to set this in `product.json`.
        /// </summary>
        [JsonIgnore]
        public string DotBlurObfuscationProjectFolder { get; internal set; }

        /// <summary>
        /// List of directories to search for `DLL's` to resolve when obfuscating both Framework and Core and when obfuscation directories are not set as such.
        /// </summary>
        [JsonProperty("obfuscationSearchDirectoriesAll")]
        [NotNull]
        public List<string> ObfuscationSearchDirectoriesAll { get; set; } = new List<string>();

        /// <summary>
        /// List of directories to search for `DLL's` to resolve when obfuscating with the Framework product and when obfuscation directories are not set as such.
        /// </summary>
        [JsonProperty("obfuscationSearchDirectoriesFramework")]
        [NotNull]
        public List<string> ObfuscationSearchDirectoriesFramework { get; set; } = new List<string>();

        /// <summary>
        /// List of directories to search for `DLL's` to resolve when obfuscating with the Core product and when obfuscation directories are not set as such.
        /// </summary>
        [JsonProperty("obfuscationSearchDirectoriesCore")]
        [NotNull]
        public List<string> ObfuscationSearchDirectoriesCore { get; set; } = new List<string>();

        /// <summary>
        /// Name of the NuGet nupkg; is set by the system, no need to set this in `product.json`.
        /// </summary>
        [JsonIgnore]
        public string NuGetNupkgFileName { get; internal set; }

        /// <summary>
        /// Name of the Chocolatey nupkg; is set by the system, no need to set this in `product.json`.
        /// </summary>
        [JsonIgnore]
        public string ChocolateyNupkgFileName { get; internal set; }

        /// <summary>
        /// Which GIT repository contains the history.
        /// </summary>
        [JsonProperty("gitRepositoryName")]
        public string GitRepositoryName { get; set; }

        /// <summary>
        /// Which GIT branch to observe, for example `develop`.
        /// </summary>
        [JsonProperty("gitBranchName")]
        public string GitBranchName { get; set; }

        /// <summary>
        /// Obfuscation namespace tha needs to be removed from the sources.cs.
        /// </summary>
        [JsonProperty("obfuscationNameSpace")]
        public string ObfuscationNameSpace { get; set; }

        /// <summary>
        /// URL's on which current published MSI installers will be available for distribution.
        ///
        /// Contains absolute and relative locations.
        /// </summary>
        [NotNull]
        [JsonIgnore]
        public List<string> UrlPublishedMsis { get; internal set; } = new List<string>();

        /// <summary>
        /// URL for this product (page with downloads and overview).
        /// </summary>
        [JsonProperty("productUseUrl")]
        public string ProductUseUrl { get; internal set; }

        /// <summary>
        /// Size in bytes of the last published MSI.
        /// </summary>
        [JsonIgnore]
        public int? SizeLastPublishedMsi { get; internal set; }

        /// <summary>
        /// List of operating systems supported by the solution.
        ///
        /// These are technology related operating systems like Microsoft Windows Server 2012 R2.
        /// </summary>
        [JsonIgnore]
        public List<string> SupportedOperatingSystems { get; internal set; }

        /// <summary>
        /// Tags sorted by value and unique.
        /// </summary>
        [JsonIgnore]
        [NotNull]
        public IEnumerable<string> SortedUniqueTags
        {
            get
            {
                // This throws if Tags has been set to null, unlike GetMemorableTagsString, which
                // checks for that.
                var sortedTags =
                    this.Tags
                        .OrderBy(x => x);

                return sortedTags.Distinct();
            }
        }

        /// <summary>
        /// Algorithm to use on merging version information in the automatically generated unique identifier.
        /// </summary>
        [JsonProperty("msiMergeVersionApproach")]
        public MergeVersionApproach MsiMergeVersionApproach { get; set; }

        /// <summary>
        /// Icon file (ico).
        /// </summary>
        [NotNull]
        [JsonIgnore]
        public string IconFile
        {
            get
            {
                var iconFileName = this.ProductNameWithoutMarks + ".ico";

                // SolutionFolder must be set; a null ProductNameWithoutMarks gives just ".ico".
                return Path.Combine(this.SolutionFolder, iconFileName);
            }
        }

        /// <summary>
        /// Full label for desktop application icon.
        /// </summary>
        [JsonIgnore]
        public string KnownApplicationLabel
        {
            get
            {
                if (string.IsNullOrEmpty(this.KnownApplication))
                {
                    return null;
                }

                // The result is null when no known application is set.
                return "KnownApplication." + KnownApplication;
            }
        }

        /// <summary>
        /// Push tags to GIT.
        /// </summary>
        [JsonProperty("pushGitTags")]
        public bool PushGitTags { get; set; } = true;

        /// <summary>
        /// Tag the GIT repository.
        /// </summary>
        [JsonProperty("tagGitRelease")]
        public bool TagGitRelease { get; set; } = true;

        /// <summary>
        /// Pre-obfuscation assemblies in this folder in the solution.
        /// </summary>
        [NotNull]
        [JsonIgnore]
        public string PreObfuscationFullFolder
        {
            get
            {
                // The relative folder comes from the global configuration in use, not from this
                // product.
                return Path.Combine(this.SolutionFolder, this.PreObfuscationRelativeFolder);
            }
        }

        /// <summary>
        /// Post-obfuscation assemblies in this folder in the solution.
        /// </summary>
        [NotNull]
        [JsonIgnore]
        public string PostObfuscationFullFolder
        {
            get
            {
                return Path.Combine(this.SolutionFolder, this.PostObfuscationRelativeFolder);
            }
        }

        /// <summary>
        /// Post-obfuscation assemblies in this folder in the solution.
        /// </summary>
        [JsonIgnore]
        public string PostObfuscationRelativeFolder
        {
            get
            {
                return DeploymentConfiguration.Current.PostObfuscationRelativeFolder;
            }
        }

        /// <summary>
        /// Pre-obfuscation assemblies in this folder in the solution.
        /// </summary>
        [JsonIgnore]
        public string PreObfuscationRelativeFolder
        {
            get
            {
                return DeploymentConfiguration.Current.PreObfuscationRelativeFolder;
            }
        }

        /// <summary>
        /// Language codes to be supported by the MSI, for example "en-US".
        /// </summary>
        [NotNull]
        [JsonProperty("languageCodes", ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public List<string> MsiLanguageCodes { get; set; } = new List<string>(DefaultLanguageCodes);

        /// <summary>
        /// When code signing files after dotBlur obfuscation, sign the files in parallel tasks.
        ///
        /// When not set, defaults to parallel for all packages except the deployment tool itself.
        /// </summary>
        [JsonProperty("dotBlurObfuscationCodeSignInParallel")]
        public bool DotBlurObfuscationCodeSignInParallel
        {
            // "Set" is tracked apart from the value, so an explicit false is kept, while an unset
            // value gives true for every package id except the deployment tool's own.
            get
            {
                if (!this.dotBlurObfuscationCodeSignInParallelWasSet)
                {
                    // The comparison is exact and case-sensitive.
                    return this.NuGetPackageId != "Draritix.Deploy";
                }

                return this.dotBlurObfuscationCodeSignInParallel;
            }

            set
            {
                this.dotBlurObfuscationCodeSignInParallel = value;
                this.dotBlurObfuscationCodeSignInParallelWasSet = true;
            }
        }

        /// <summary>
        /// Copy itself.
        /// </summary>
        /// <param name="sessionState">Session state for logging and rollback.</param>
        /// <returns>Clone.</returns>
        [NotNull]
        public Product Clone(SessionState sessionState)
        {
            var retVal = new Product();

            retVal.AddDefaultItems = this.AddDefaultItems;
            retVal.KnownApplication = this.KnownApplication;

            retVal.ApplicationProjectFolder = this.ApplicationProjectFolder;
            retVal.Brand = this.Brand;
            retVal.ChocolateyNupkgFileName = this.ChocolateyNupkgFileName;
            retVal.ChocolateyNupkgTargetFolder = this.ChocolateyNupkgTargetFolder;
            retVal.ChocolateyNuspecFileName = this.ChocolateyNuspecFileName;
            retVal.ChocolateyNuspecTargetFolder = this.ChocolateyNuspecTargetFolder;
            retVal.ChocolateyPackageId = this.ChocolateyPackageId;
            retVal.Copyright = this.Copyright;
            retVal.CreateChocolateyPackage = this.CreateChocolateyPackage;
            retVal.CreateMsi = this.CreateMsi;
            retVal.CreateNuGetPackage = this.CreateNuGetPackage;
            retVal.Description = this.Description;
            retVal.Description = this.Description;
            retVal.GitRepositoryName = this.GitRepositoryName;
            retVal.IconUrl = this.IconUrl;
            retVal.ManualUrl = this.ManualUrl;
            retVal.IncludeProvidersSample = this.IncludeProvidersSample;
            retVal.IncludeSettingsSample = this.IncludeSettingsSample;
            // Lists, versions and release notes are assigned by reference, so changes to them on
            // the clone also show on the original.
            retVal.Items = this.Items;
            retVal.LicenseUrl = this.LicenseUrl;
            retVal.Manufacturer = this.Manufacturer;
            retVal.ManufacturerShortName = this.ManufacturerShortName;
            retVal.MinimumFrameworkVersion = this.MinimumFrameworkVersion;
            retVal.MinimumPhysicalMemoryMb = this.MinimumPhysicalMemoryMb;
            retVal.MinimumWindowsVersion = this.MinimumWindowsVersion;
            retVal.MsiRootInstallationFolder = this.MsiRootInstallationFolder;
            retVal.MsiTargetFolder = this.MsiTargetFolder;
            retVal.NuGetNupkgFileName = this.NuGetNupkgFileName;
            retVal.NuGetNupkgTargetFolder = this.NuGetNupkgTargetFolder;
            retVal.NuGetNuspecFileName = this.NuGetNuspecFileName;
            retVal.NuGetNuspecTargetFolder = this.NuGetNuspecTargetFolder;
            retVal.NuGetPackageId = this.NuGetPackageId;
            retVal.ProductVersion = this.ProductVersion;
            retVal.CryptoObfuscatorObfuscationProjectFileName = this.CryptoObfuscatorObfuscationProjectFileName;
            retVal.CryptoObfuscatorObfuscationProjectFolder = this.CryptoObfuscatorObfuscationProjectFolder;
            retVal.DotBlurObfuscationProjectFileName = this.DotBlurObfuscationProjectFileName;
            retVal.DotBlurObfuscationProjectFolder = this.DotBlurObfuscationProjectFolder;
            // Going through the getter bakes the derived default into the clone as an explicitly
            // set value, so changing NuGetPackageId on the clone afterwards no longer changes it.
            retVal.DotBlurObfuscationCodeSignInParallel = this.DotBlurObfuscationCodeSignInParallel;
            retVal.ObfuscationSetting = this.ObfuscationSetting;
            retVal.OfficeProduct = this.OfficeProduct;
            retVal.ProductName = this.ProductName;
            retVal.ProjectUrl = this.ProjectUrl;
            retVal.PublishMsiOnS3 = this.PublishMsiOnS3;
            retVal.TweetRelease = this.TweetRelease;
            retVal.PublishObprojMappingOnS3 = this.PublishObprojMappingOnS3;
            retVal.PublishNuGetPackage = this.PublishNuGetPackage;
            retVal.PublishChocolateyPackage = this.PublishChocolateyPackage;
            retVal.ReleaseNotes = this.ReleaseNotes;
            retVal.SolutionFile = this.SolutionFile;
            retVal.SolutionFolder = this.SolutionFolder;
            retVal.Tags = this.Tags;
            retVal.TweetRelease = this.TweetRelease;
            retVal.SoftwareRequirements = this.SoftwareRequirements;
            retVal.SupportedOperatingSystems = this.SupportedOperatingSystems;
            retVal.UniqueProductCode = this.UniqueProductCode;
            retVal.MsiMergeVersionApproach = this.MsiMergeVersionApproach;
            retVal.UseReleaseNotesInGit = this.UseReleaseNotesInGit;
            retVal.ValidWhenNothingToObfuscate = this.ValidWhenNothingToObfuscate;
            retVal.VstoOriginalFileName = this.VstoOriginalFileName;
            retVal.VstoStarterFileName = this.VstoStarterFileName;
            retVal.WixInstallationScope = this.WixInstallationScope;
            // Unlike the banners, the licence path is resolved before it is copied, so cloning
            // throws when the default licence cannot be found. The clone then holds a concrete
            // path, not the default.
            retVal.SetWixLicenceFileNamePath(this.GetWixLicenceFileNamePath(sessionState));
            retVal.WixManagedUI = this.WixManagedUI;
            retVal.WixMsiActions = this.WixMsiActions;
            // The raw field is copied, so the clone keeps looking up the brand image itself when
            // the field is empty.
            retVal.SetWixVerticalBannerImageFileNamePath(this.wixVerticalBannerImageFileNamePath);
            retVal.SetWixHorizontalBannerImageFileNamePath(this.wixHorizontalBannerImageFileNamePath);

            return retVal;
        }

        /// <summary>
        /// Loads the specification of the product from the disk, with a file path if to file is not default.
        /// </summary>
        /// <param name="sessionState">Session state for logging and rollback.</param>
        /// <param name="filePath">Full file path of the file to load containing the product specification.</param>
        /// <returns>Deserialized product class.</returns>
        [NotNull]
        public static Product LoadFromFile(SessionState sessionState, string filePath)
        {
            Product retVal;

            if (File.Exists(filePath))
            {
                LogUtility.LogLine(sessionState, "Found product file '" + filePath + "'.", "itgenmsi692");
                var jsonFileContent = File.ReadAllText(filePath);

                LogUtility.LogLine(sessionState, "Read product file '" + filePath + "'.", "itgenmsi691");
                try
                {
                    // When there is no property value, Newtonsoft.Json keeps the initializer
                    // values.
                    retVal = JsonConvert.DeserializeObject<Product>(jsonFileContent, jsonSerializerSettings);
                    if (retVal == null)
                    {
                        throw new DeployException(sessionState, "itgenmsj805", "Could not find valid product file '" + filePath + "'.");
                    }

                    LogUtility.LogLine(sessionState, "Successfully read product file '" + filePath + "' for product '" + retVal + "'.", "itgenmsi690");
                }
                catch (Exception)
                {
                    // This only rethrows, so parse errors reach the caller unwrapped, with their
                    // original stack trace.
                    throw;
                }
            }
            else
            {
                throw new DeployException(sessionState, "itgenmsj076", "Could not find product file '" + filePath + "'.");
            }

            // This is a second guard. Every null result has already thrown by this point.
            if (retVal == null)
            {
                throw new DeployException(sessionState, "itgenmsj131", "No valid product definition found in '" + filePath + "'.");
            }

            return retVal;
        }

        /// <summary>
        /// Saves the specification to the disk, using `product.json` if the path is not spcified by the parameter.
        /// </summary>
        /// <param name="sessionState">Session state for logging and rollback.</param>
        /// <param name="filePath">Full file path of the file to save the product specification to.</param>
        public void SaveToFile(SessionState sessionState, string filePath = null)
        {
            // With no path given, SolutionFolder must be set; otherwise Path.Combine throws.
            if (filePath == null)
            {
                filePath = Path.Combine(this.SolutionFolder, "product.json");
            }

            LogUtility.LogLine(sessionState, "Write product file '" + filePath + "'.", "itgenmsi693");
            // The indented format passed here overrides the None setting in
            // jsonSerializerSettings.
            var json = JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented, jsonSerializerSettings);

            File.WriteAllText(filePath, json);
        }

        /// <summary>
        /// Add a path for directory of `DLL's` to resolve when obfuscating both Framework and Core and when obfuscation directories are not set as such.
        /// </summary>
        /// <param name="sessionState">Session state for logging and rollback.</param>
        /// <param name="path">Name of the directory to search for `DLL's` when scanning dependencies for obfuscation.</param>
        /// <exception cref="DeployException">Thrown when the supplied directory name does not exist.</exception>
        [NotNull]
        public void AddObfuscationSearchDirectoryAll(SessionState sessionState, string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                throw new DeployException(sessionState, "itgenmsj074", "Missing path for obfuscation search directory for all approaches to add.");
            }

            // The duplicate check is an exact string match, so paths that differ only in case or
            // in a trailing backslash are added twice. Existence is checked only for new entries.
            if (!this.ObfuscationSearchDirectoriesAll.Contains(path))
            {
                if (!Directory.Exists(path))
                {
                    throw new DeployException(sessionState, "itgenmsj073", "The obfuscation search directory '" + path + "' for all approaches does not exist.");
                }

                LogUtility.LogLine(sessionState, "Add obfuscation search directory '" + path + "' for all approaches.", "itgenmsi688");
                this.ObfuscationSearchDirectoriesAll.Add(path);
            }
            else
            {
                LogUtility.LogLine(sessionState, "Obfuscation search directory '" + path + "' for all approaches already in list of obfuscation search directories.", "itgenmsi689");
            }
        }

        /// <summary>
        /// Add a path for directory of `DLL's` to resolve when obfuscating with the Core product and when obfuscation directories are not set as such.
        /// </summary>
        /// <param name="sessionState">Session state for logging and rollback.</param>
        /// <param name="path">Name of the directory to search for `DLL's` when scanning dependencies for obfuscation.</param>
        /// <exception cref="DeployException">Thrown when the supplied directory name does not exist.</exception>
        [NotNull]
        public void AddObfuscationSearchDirectoryCore(SessionState sessionState, string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                throw new DeployException(sessionState, "itgenmsj071", "Missing path for .NET Core obfuscation search directory to add.");
            }

            // Same rule as the list for all approaches: a new entry must exist, and a repeated one
            // is only logged.
            if (!this.ObfuscationSearchDirectoriesCore.Contains(path))
            {
                if (!Directory.Exists(path))
                {
                    throw new DeployException(sessionState, "itgenmsj072", "The .NET Core obfuscation search directory '" + path + "' does not exist.");
                }

                LogUtility.LogLine(sessionState, "Add .NET Core obfuscation search directory '" + path + "'.", "itgenmsi687");
                this.ObfuscationSearchDirectoriesCore.Add(path);
            }
            else
            {
                LogUtility.LogLine(sessionState, ".NET Core Obfuscation search directory '" + path + "' already in list of obfuscation search directories.", "itgenmsi686");
            }
        }

        /// <summary>
        /// Add a path for directory of `DLL's` to resolve when obfuscating with the Framework product and when obfuscation directories are not set as such.
        /// </summary>
        /// <param name="sessionState">Session state for logging and rollback.</param>
        /// <param name="path">Name of the directory to search for `DLL's` when scanning dependencies for obfuscation.</param>
        /// <exception cref="DeployException">Thrown when the supplied directory name does not exist.</exception>
        [NotNull]
        public void AddObfuscationSearchDirectoryFramework(SessionState sessionState, string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                throw new DeployException(sessionState, "itgenmsj070", "Missing path for .NET framework obfuscation search directory to add.");
            }

            // Same rule again for the Framework list.
            if (!this.ObfuscationSearchDirectoriesFramework.Contains(path))
            {
                if (!Directory.Exists(path))
                {
                    throw new DeployException(sessionState, "itgenmsj069", "The .NET framework obfuscation search directory '" + path + "' does not exist.");
                }

                LogUtility.LogLine(sessionState, "Add .NET framework obfuscation search directory '" + path + "'.", "itgenmsi694");
                this.ObfuscationSearchDirectoriesFramework.Add(path);
            }
            else
            {
                LogUtility.LogLine(sessionState, ".NET framework Obfuscation search directory '" + path + "' already in list of obfuscation search directories.", "itgenmsi695");
            }
        }
    }
}
