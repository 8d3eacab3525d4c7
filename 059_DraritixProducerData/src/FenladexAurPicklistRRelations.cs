/*
 * Holds no relation because its private constructor adds none. Current builds the single shared
 * instance on its first read and returns that instance afterwards.
 */
namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexAurPicklistR; no relation of it is known.
    /// </summary>
    public class FenladexAurPicklistRRelations : RelationCollection
    {
        private static FenladexAurPicklistRRelations current;

        private FenladexAurPicklistRRelations()
            : base()
        {
        }

        public static FenladexAurPicklistRRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexAurPicklistRRelations();
                }

                return current;
            }
        }
    }
}
