/*
 * Provides a single shared RelationCollection for FenladexWebMyFunctionsR, adding nothing beyond
 * the base constructor.
 */
namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexWebMyFunctionsR; no relation of it is known.
    /// </summary>
    public class FenladexWebMyFunctionsRRelations : RelationCollection
    {
        private static FenladexWebMyFunctionsRRelations current;

        private FenladexWebMyFunctionsRRelations()
            : base()
        {
        }

        public static FenladexWebMyFunctionsRRelations Current
        {
            get
            {
                // The first read builds the instance and stores it in current; later reads return
                // that same object.
                if (current == null)
                {
                    current = new FenladexWebMyFunctionsRRelations();
                }

                return current;
            }
        }
    }
}
