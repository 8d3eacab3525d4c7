using Microsoft.OData.Edm;

namespace Draritix.Cloud.Shared.Models
{
    /// <summary>
    /// Defines an entity set as seen via the Draritix.EdmModel library.
    /// </summary>
    public class DraritixEdmEntitySet : EdmEntitySet
    {
        /// <summary>
        /// Kept as a field so that Path returns the same expression object on every call instead of
        /// building a new one.
        /// </summary>
        private readonly EdmPathExpression m_Path;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="container">Container for the entity set; cannot be null.</param>
        /// <param name="name">Name of the entity set; cannot be null or white space.</param>
        /// <param name="elementType">Contained (EDM) type; cannot be null.</param>
        /// <param name="includeInServiceDocument">Whether to include in the service document; defaults to false.</param>
        /// <param name="path">The path for this entity set; cannot be null or white space.</param>
        /// <exception cref="T:System.ArgumentException">Thrown when the argument is invalid.</exception>
        /// <exception cref="T:System.ArgumentNullException">Thrown when one or more required arguments are null.</exception>
        public DraritixEdmEntitySet(IEdmEntityContainer container, string name, IEdmEntityType elementType, bool includeInServiceDocument, string path)
            : base(container, name, elementType, includeInServiceDocument)
        {
            // The path is wrapped into an EDM path expression once; the base constructor runs
            // first and checks container, name and element type.
            m_Path = new EdmPathExpression(path);
        }

        /// <summary>
        /// Gets the <see cref="T:Microsoft.OData.Edm.IEdmPathExpression" /> of this entity set.
        /// </summary>
        public override IEdmPathExpression Path => m_Path;
    }
}
