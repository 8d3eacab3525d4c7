/*
 * Supplies the FenladexColumnsR relation collection as one shared instance: Current builds it on
 * first read and returns that object afterwards, and the private constructor only calls the base
 * one, so it starts with no relations.
 */
namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexColumnsR; no relation of it is known.
    /// </summary>
    public class FenladexColumnsRRelations : RelationCollection
    {
        private static FenladexColumnsRRelations current;

        private FenladexColumnsRRelations()
            : base()
        {
        }

        public static FenladexColumnsRRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexColumnsRRelations();
                }

                return current;
            }
        }
    }
}
