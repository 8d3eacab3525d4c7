using Draritix.Deploy.Runtime;

using Newtonsoft.Json;


using WixSharp;

namespace Draritix.Deploy
{
    /// <summary>
    /// Project for a NuGet.
    /// </summary>
    public class NuGetProject : ProjectBase
    {
        /// <summary>
        /// Constructor for a project based on .NET Framework 4.8 or higher.
        /// </summary>
        /// <param name="productSpecification">Product and customization specification.</param>
        public NuGetProject(SessionState sessionState, Specification.Product productSpecification)

            : base(sessionState, productSpecification)
        {
            // NuGet packages do no MSI version merging; the package is both created and published
            // by default.
            Product.MsiMergeVersionApproach = Specification.MergeVersionApproach.None;
            Product.CreateNuGetPackage = true;
            Product.PublishNuGetPackage = true;
        }
    }
}
