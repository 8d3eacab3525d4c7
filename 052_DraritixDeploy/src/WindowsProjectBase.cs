/*
 * Shared setup for Windows desktop installers, derived from ProjectBase. GetDefaultRootEntities
 * adds nothing of its own: it returns the ProjectBase entities unchanged between two log lines.
 * The constructor turns MSI creation on, switches Chocolatey packaging off, chooses the managed UI
 * from the dialog flags and records the .NET requirement and fat-client operating systems.
 */
using Draritix.Deploy.Runtime;
using Draritix.Deploy.Specification;

namespace Draritix.Deploy
{
    /// <summary>
    /// Core for WiX projects for Windows.
    /// </summary>
    public class WindowsProjectBase : ProjectBase
    {
        /// <summary>
        /// Calculates the entities in the root.
        /// </summary>
        /// <returns>Default entities in the client installation root.</returns>
        protected override System.Collections.Generic.IEnumerable<WixSharp.WixEntity> GetDefaultRootEntities(
            SessionState sessionState,
            string       platformSubFolder)
        {
            Runtime.LogUtility.LogLine(sessionState, $@"Add BASE Windows default root entities for platform sub-folder '{platformSubFolder}' in {nameof(WindowsProjectBase)}.", "itgenmsj317");
            var result = base.GetDefaultRootEntities(sessionState, platformSubFolder);
            Runtime.LogUtility.LogLine(sessionState, $@"Add Windows default root entities for platform sub-folder '{platformSubFolder}' in {nameof(WindowsProjectBase)}.", "itgenmsi601");
            return result;
        }

        /// <summary>
        /// Create a basic Windows modern application installation specification.
        /// </summary>
        /// <param name="sessionState">Session information including session identifier.</param>
        /// <param name="productSpecification">Product specification.</param>
        public WindowsProjectBase(
            SessionState         sessionState,
            Product productSpecification) : base(sessionState, productSpecification)
        {
            // The local is false, so both Chocolatey flags below are always set to false.
            bool signAssemblies = false;

            Product.CreateMsi = true;
            Product.CreateChocolateyPackage = signAssemblies;
            Product.PublishChocolateyPackage = signAssemblies;

            // Chosen from the four dialog flags as they are when this constructor runs; subclass
            // constructors run afterwards and may change Product further.
            Product.WixManagedUI = ManagedUIs.GetManagedUi(
                Product.IncludeInstallerEmailDialog,
                Product.IncludeInstallerPersonalDataDialog,
                Product.IncludeInstallerEmailRequiredDialog,
                Product.IncludeInstallerPersonalDataRequiredDialog);

            Product.EnsureSoftwareRequirementListed(
                sessionState,
                @"Microsoft .NET 4.8 or higher.");

            Product.EnsureSupportedOsListed(
                sessionState,
                productSpecification.GetOperatingSystemsForWindowsFatClient());
        }
    }
}
