/*
 * Configures a ProjectBase for a product by choosing the merge-version approach from the product's
 * version state: DEPR, PROD, RC and BETA select MajorMinorVersion, and any other state selects
 * All. One more Product flag is then set to true regardless of state.
 */
using Draritix.Deploy.Runtime;
using Draritix.Deploy.Specification;

using WixSharp;

namespace Draritix.Deploy.Setup
{
    public class NoCodeProject : ProjectBase
    {
        public NoCodeProject(
            [NotNull] SessionState sessionState,
            [NotNull] Product productSpecification) : base(
            sessionState,
            productSpecification)
        {
            // The == checks are ordinal and case-sensitive, so a state of prod, or a null state,
            // falls through to All.
            if (productSpecification.ProductVersion.State == "DEPR"
                ||
                productSpecification.ProductVersion.State == "PROD"
                ||
                productSpecification.ProductVersion.State == "RC"
                || 
                productSpecification.ProductVersion.State == "BETA"
                )
            {
                Product.MsiMergeVersionApproach = MergeVersionApproach.MajorMinorVersion;
            }
            else
            {
                Product.MsiMergeVersionApproach = MergeVersionApproach.All;
            }

            Product.ValidWhenNothingToObfuscate = true;
        }
    }
}
