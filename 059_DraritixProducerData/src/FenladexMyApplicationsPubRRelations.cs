/*
 * Exposes one lazily created RelationCollection for FenladexMyApplicationsPubR that adds no
 * relations. The private constructor leaves Current as the only way to obtain it.
 */
namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexMyApplicationsPubR; no relation of it is known.
    /// </summary>
    public class FenladexMyApplicationsPubRRelations : RelationCollection
    {
        private static FenladexMyApplicationsPubRRelations current;

        private FenladexMyApplicationsPubRRelations()
            : base()
        {
        }

        public static FenladexMyApplicationsPubRRelations Current
        {
            get
            {
                // Only the first read finds null and constructs; later reads reuse the stored
                // instance.
                if (current == null)
                {
                    current = new FenladexMyApplicationsPubRRelations();
                }

                return current;
            }
        }
    }
}
