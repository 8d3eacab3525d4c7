/*
 * Shared setup for web-application installers, derived from ProjectBase. The constructor fixes
 * Product defaults for web deployments: merge approach, no Chocolatey package, an inetpub install
 * folder, a memory floor, the bin subfolder, the managed UI, and the browser and OS requirements.
 * AppendRoslynFiles lets subclasses add a roslyn subdirectory to a bin file array and depends on
 * BinSubFolder, which the constructor sets.
 */
using Draritix.Deploy.Specification;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Draritix.Deploy.Runtime;

namespace Draritix.Deploy
{
    /// <summary>
    /// Core for web projects.
    /// </summary>
    public class WebProjectBase : ProjectBase
    {
        /// <summary>
        /// Includes the Roslyn files?
        /// </summary>
        public bool IncludeRoslyn { get; private set; } = true;

        /// <summary>
        /// Returns binFiles as given when IncludeRoslyn is false; otherwise returns a new array
        /// with a "roslyn" directory appended after the original entries, leaving the passed array
        /// untouched.
        /// </summary>
        protected WixSharp.WixEntity[] AppendRoslynFiles(
            SessionState             sessionState,
            WixSharp.WixEntity[] binFiles)
        {
            var roslynBinFolder = Path.Combine(Product.SolutionFolder, BinSubFolder, @"roslyn");

            if (IncludeRoslyn)
            {
                // A missing roslyn folder is a hard error whose message says where to copy the
                // files, so no installer is built without them.
                if (!Directory.Exists(roslynBinFolder))
                {
                    throw new DeployException(sessionState,
                        "itgenmsj053",
                        $"The Roslyn files are missing in '{roslynBinFolder}'. Please copy them from the developer build folder into '{roslynBinFolder}'.");
                }

                // Collects five file types from the roslyn folder into one flat array, in the
                // order dll, exe, exe.config, rsp, targets.
                WixSharp.WixEntity[] roslynEntityArray =
                    WixSharpUtility.GetWixFilesOfTypeFromFolderArray(
                        sessionState,
                        roslynBinFolder,
                        "*.dll",
                        false,
                        "itgenmsj933").Concat(
                        WixSharpUtility.GetWixFilesOfTypeFromFolderArray(
                            sessionState,
                            roslynBinFolder,
                            "*.exe",
                            false,
                            "itgenmsj934")).Concat(
                        WixSharpUtility.GetWixFilesOfTypeFromFolderArray(
                            sessionState,
                            roslynBinFolder,
                            "*.exe.config",
                            false,
                            "itgenmsj935")).Concat(
                        WixSharpUtility.GetWixFilesOfTypeFromFolderArray(
                            sessionState,
                            roslynBinFolder,
                            "*.rsp",
                            false,
                            "itgenmsj936")).Concat(
                        WixSharpUtility.GetWixFilesOfTypeFromFolderArray(
                            sessionState,
                            roslynBinFolder,
                            "*.targets",
                            false,
                            "itgenmsj937")).ToArray();

                // The directory id is derived from "WebProjectBase.roslyn" through GetValidWixId.
                var roslynDirEntityList =
                    new List<WixSharp.Dir>
                    {
                        WixSharpUtility.NewDir(
                            sessionState,
                            SystemUtility.GetValidWixId(sessionState, $"{nameof(WebProjectBase)}.roslyn", "itgenmsj804"),
                            "roslyn",
                            roslynEntityArray)
                    };

                return
                    binFiles.Concat(roslynDirEntityList).ToArray();
            }
            
            return binFiles;
        }

        /// <summary>
        /// Create a basic web application installation specification.
        /// </summary>
        /// <param name="sessionState">Session information including session identifier.</param>
        /// <param name="productSpecification">Product specification.</param>
        public WebProjectBase(
            SessionState         sessionState,
            Product productSpecification) : base(sessionState, productSpecification)
        {
            // Every web project merges with All; WindowsApplicationProject, by contrast, narrows
            // this for release states.
            Product.MsiMergeVersionApproach = MergeVersionApproach.All;

            Product.CreateChocolateyPackage = false;
            Product.PublishChocolateyPackage = false;

            // Install root is c:\inetpub\templates\ followed by the MSI product name, e.g. a
            // product name "Shop" gives c:\inetpub\templates\Shop.
            Product.MsiRootInstallationFolder = @"c:\inetpub\templates\" + Product.GetMsiProductName(sessionState);

            // Only fills in a default: a null value becomes 1000, while a value already set, e.g.
            // 2048, is kept.
            Product.MinimumPhysicalMemoryMb = Product.MinimumPhysicalMemoryMb ?? 1000;

            // AppendRoslynFiles builds its path from BinSubFolder, so it relies on this assignment
            // having happened.
            BinSubFolder = DeploymentConfiguration.Current.PostObfuscationRelativeFolder;

            // The managed UI is picked from the four installer dialog flags as they stand when
            // this constructor runs.
            Product.WixManagedUI = ManagedUIs.GetManagedUi(
                Product.IncludeInstallerEmailDialog,
                Product.IncludeInstallerPersonalDataDialog,
                Product.IncludeInstallerEmailRequiredDialog,
                Product.IncludeInstallerPersonalDataRequiredDialog);

            Product.EnsureSoftwareRequirementListed(
                sessionState,
                @"Client running modern HTTP browser.");

            // The supported OS list comes from the product specification's Windows web-application
            // set; subclasses may add more.
            Product.EnsureSupportedOsListed(
                sessionState,
                productSpecification.GetOperatingSystemsForWindowsWebApplications());
        }
    }
}
