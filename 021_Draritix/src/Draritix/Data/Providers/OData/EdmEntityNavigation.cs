/*
 * Records one way to reach an EDM entity: through an entity set, through a singleton, or through
 * an entity type plus a navigation path string.
 */
using Microsoft.OData.Edm;

namespace Draritix.Data.Providers.OData
{
    /// <summary>
    /// Navigational information for an Entity Data Model (EDM) to find a path.
    /// </summary>
    public class EdmEntityNavigation
    {
        /// <summary>
        /// The private constructor forces creation through the three factories. Each factory sets
        /// only its own properties and leaves the others null, so callers can tell the kind of
        /// navigation by which property is non-null.
        /// </summary>
        private EdmEntityNavigation()
        {
            // Intentionally left empty.
        }

        public static EdmEntityNavigation FromEdmEntitySet(IEdmEntitySet edmEntitySet)
        {
            return new EdmEntityNavigation { EdmEntitySet = edmEntitySet };
        }

        public static EdmEntityNavigation FromEdmEntityType(IEdmEntityType edmEntityType, string navigationPath)
        {
            return new EdmEntityNavigation { EdmEntityType = edmEntityType, NavigationPath = navigationPath };
        }

        public static EdmEntityNavigation FromEdmSingleton(IEdmSingleton edmSingleton)
        {
            return new EdmEntityNavigation { EdmSingleton = edmSingleton };
        }

        public IEdmEntitySet EdmEntitySet { get; private set; }

        public IEdmEntityType EdmEntityType { get; private set; }

        public IEdmSingleton EdmSingleton { get; private set; }

        public string NavigationPath { get; private set; }
    }
}
