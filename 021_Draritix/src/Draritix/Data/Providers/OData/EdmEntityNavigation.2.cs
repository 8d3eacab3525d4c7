using System.Diagnostics;
using Microsoft.OData.Edm;

using Draritix.Data.Providers;
using DRABEDEX;

namespace Draritix.Data.Providers.OData
{
    /// <summary>
    /// Source of a navigation in an EDM model: an entity set, an entity type or a singleton.
    /// </summary>
    [QVX(0)]
    [HVX(1)]
    public class EdmEntityNavigation
    {
        /// <summary>
        /// At most one of these three fields is set, by the factory that built the instance. The
        /// other two stay null.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IEdmEntitySet edmEntitySet_;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IEdmEntityType edmEntityType_;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IEdmSingleton edmSingleton_;

        /// <summary>
        /// Default constructor for deserialization.
        /// </summary>
        private EdmEntityNavigation()
        {
        }

        /// <summary>
        /// Constructs a <c>EdmEntityNavigation</c> instance based on a <c>EdmEntitySet</c>.
        /// </summary>
        /// <param name="edmEntitySet">EDM entity set that is the source of the navigation.</param>
        /// <returns>Fully initialized <c>EdmEntityNavigation</c> instance.</returns>
        public static EdmEntityNavigation FromEdmEntitySet(IEdmEntitySet edmEntitySet)
        {
            // The constructor and setters are private, so these factories are the only way to set
            // a source, and an instance never changes after creation.
            return new EdmEntityNavigation { EdmEntitySet = edmEntitySet };
        }

        /// <summary>
        /// Constructs a <c>EdmEntityNavigation</c> instance based on a <c>EdmEntityType</c>.
        /// </summary>
        /// <param name="edmEntityType">EDM entity type that is the source of the navigation.</param>
        /// <returns>Fully initialized <c>EdmEntityNavigation</c> instance.</returns>
        public static EdmEntityNavigation FromEdmEntityType(IEdmEntityType edmEntityType)
        {
            // Callers tell the source kind by which property is non-null. A null argument leaves
            // all three null.
            return new EdmEntityNavigation { EdmEntityType = edmEntityType };
        }

        /// <summary>
        /// Constructs a <c>EdmEntityNavigation</c> instance based on a <c>EdmSingleton</c>.
        /// </summary>
        /// <param name="edmSingleton">EDM singleton that is the source of the navigation.</param>
        /// <returns>Fully initialized <c>EdmEntityNavigation</c> instance.</returns>
        public static EdmEntityNavigation FromEdmSingleton(IEdmSingleton edmSingleton)
        {
            return new EdmEntityNavigation { EdmSingleton = edmSingleton };
        }

        /// <summary>
        /// EDM Entity Set.
        /// </summary>
        public IEdmEntitySet EdmEntitySet
        {
            get => edmEntitySet_;

            private set => edmEntitySet_ = value;
        }

        /// <summary>
        /// EDM Entity Type.
        /// </summary>
        public IEdmEntityType EdmEntityType
        {
            get => edmEntityType_;

            private set => edmEntityType_ = value;
        }

        /// <summary>
        /// EDM Singleton.
        /// </summary>
        public IEdmSingleton EdmSingleton
        {
            get => edmSingleton_;

            private set => edmSingleton_ = value;
        }
    }
}
