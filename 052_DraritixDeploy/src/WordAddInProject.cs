using Draritix.Deploy.Runtime;
using Draritix.Deploy.Specification;

namespace Draritix.Deploy
{
    /// <summary>
    /// Add-in for Word.
    /// </summary>
    public class WordAddInProject : OfficeAddInProject
    {
        /// <summary>
        /// Create a basic Word add-in installation specification.
        /// </summary>
        /// <param name="sessionState">Session information including session identifier.</param>
        /// <param name="productSpecification">Product specification.</param>
        public WordAddInProject(
            SessionState         sessionState,
            Product productSpecification) : base(sessionState, productSpecification)
        {
            // The Office product name is set after the OfficeAddInProject constructor has run.
            Product.OfficeProduct = "Word";

            // This adds the Word requirement to any requirements listed by the base constructors.
            productSpecification.EnsureSoftwareRequirementListed(
                sessionState,
                @"Microsoft Word 2019 (32- or 64-bit) or an Office 365 version.");
        }
    }
}
