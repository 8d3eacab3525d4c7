using Draritix.Deploy.CA;
using Draritix.Deploy.Runtime;
using Draritix.Deploy.Specification;

namespace Draritix.Deploy
{
    /// <summary>
    /// A deployment for a Microsoft PowerPoint project.
    /// Furthermore:
    /// - StartWindowStyle = StartWindowStyle.Minimized;
    /// - DefaultDeployment = DefaultDeployment.AllUsers;
    /// - ControlPanelInfo.InstallLocation = "[INSTALLDIR]"; too aggresive.
    /// - ResolveWixDependencies = true
    /// - ProjectGuid is based on MSI product name.
    /// - Support downgrade if allowed.
    /// - Support upgrade to allow changing MSI product name.
    /// </summary>
    public class PowerPointAddInProject : OfficeAddInProject
    {
        /// <summary>
        /// Constructs a scheme for a Microsoft PowerPoint tailored setup MSI.
        /// </summary>
        /// <param name="productSpecification">Specification of the product setup.</param>
        public PowerPointAddInProject(
                SessionState sessionState,
                Product productSpecification) : base(sessionState, productSpecification)
        {
            // Overrides the Office product after the base constructor, so the add-in is registered
            // for PowerPoint.
            Product.OfficeProduct = "PowerPoint";

            // Adds to the Excel requirement set by the base constructor instead of replacing it.
            productSpecification.EnsureSoftwareRequirementListed(sessionState, "Microsoft PowerPoint 2019 (32- or 64-bit) or an Office 365 version.");
        }
    }
}
