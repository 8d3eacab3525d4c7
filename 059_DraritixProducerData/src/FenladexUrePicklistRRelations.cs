/*
 * Keeps one shared relation collection for FenladexUrePicklistR, created by the first read of
 * Current. The private constructor adds no relation, so whatever it holds comes from the base
 * constructor.
 */
namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexUrePicklistR; no relation of it is known.
    /// </summary>
    public class FenladexUrePicklistRRelations : RelationCollection
    {
        private static FenladexUrePicklistRRelations current;

        private FenladexUrePicklistRRelations()
            : base()
        {
        }

        public static FenladexUrePicklistRRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexUrePicklistRRelations();
                }

                return current;
            }
        }
    }
}
