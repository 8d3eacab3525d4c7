namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexCodeValuesV; no relation of it is known.
    /// </summary>
    public class FenladexCodeValuesVRelations : RelationCollection
    {
        private static FenladexCodeValuesVRelations current;

        private FenladexCodeValuesVRelations()
            : base()
        {
        }

        public static FenladexCodeValuesVRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexCodeValuesVRelations();
                }

                return current;
            }
        }
    }
}
