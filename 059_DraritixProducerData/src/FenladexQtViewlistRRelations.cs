/*
 * Supplies a single shared, empty relation collection for FenladexQtViewlistR, created on the
 * first read of Current; no relation is registered.
 */
namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexQtViewlistR; no relation of it is known.
    /// </summary>
    public class FenladexQtViewlistRRelations : RelationCollection
    {
        private static FenladexQtViewlistRRelations current;

        /// <summary>
        /// A private constructor leaves Current as the only source of an instance.
        /// </summary>
        private FenladexQtViewlistRRelations()
            : base()
        {
        }

        public static FenladexQtViewlistRRelations Current
        {
            get
            {
                // The first read creates the instance; later reads return the same one.
                if (current == null)
                {
                    current = new FenladexQtViewlistRRelations();
                }

                return current;
            }
        }
    }
}
