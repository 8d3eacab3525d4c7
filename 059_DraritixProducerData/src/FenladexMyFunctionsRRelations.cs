/*
 * Returns one shared RelationCollection for FenladexMyFunctionsR that adds no relations, built on
 * first access. Construction is private to the class.
 */
namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexMyFunctionsR; no relation of it is known.
    /// </summary>
    public class FenladexMyFunctionsRRelations : RelationCollection
    {
        private static FenladexMyFunctionsRRelations current;

        private FenladexMyFunctionsRRelations()
            : base()
        {
        }

        public static FenladexMyFunctionsRRelations Current
        {
            get
            {
                // Built once, when the field is still null; afterwards the stored object is
                // returned.
                if (current == null)
                {
                    current = new FenladexMyFunctionsRRelations();
                }

                return current;
            }
        }
    }
}
