namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexFunctionsV; no relation of it is known.
    /// </summary>
    public class FenladexFunctionsVRelations : RelationCollection
    {
        private static FenladexFunctionsVRelations current;

        private FenladexFunctionsVRelations()
            : base()
        {
        }

        public static FenladexFunctionsVRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexFunctionsVRelations();
                }

                return current;
            }
        }
    }
}
