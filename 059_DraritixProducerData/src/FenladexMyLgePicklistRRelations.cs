/*
 * Keeps one RelationCollection for FenladexMyLgePicklistR that adds no relations. It is created on
 * the first read of Current and cannot be constructed from outside the class.
 */
namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexMyLgePicklistR; no relation of it is known.
    /// </summary>
    public class FenladexMyLgePicklistRRelations : RelationCollection
    {
        private static FenladexMyLgePicklistRRelations current;

        private FenladexMyLgePicklistRRelations()
            : base()
        {
        }

        public static FenladexMyLgePicklistRRelations Current
        {
            get
            {
                // Only the first access constructs the collection; later ones return the cached
                // object.
                if (current == null)
                {
                    current = new FenladexMyLgePicklistRRelations();
                }

                return current;
            }
        }
    }
}
