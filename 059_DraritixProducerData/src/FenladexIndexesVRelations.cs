namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexIndexesV; no relation of it is known.
    /// </summary>
    public class FenladexIndexesVRelations : RelationCollection
    {
        private static FenladexIndexesVRelations current;

        private FenladexIndexesVRelations()
            : base()
        {
        }

        public static FenladexIndexesVRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexIndexesVRelations();
                }

                return current;
            }
        }
    }
}
