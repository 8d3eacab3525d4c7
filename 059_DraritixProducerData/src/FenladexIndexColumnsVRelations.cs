namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexIndexColumnsV; no relation of it is known.
    /// </summary>
    public class FenladexIndexColumnsVRelations : RelationCollection
    {
        private static FenladexIndexColumnsVRelations current;

        private FenladexIndexColumnsVRelations()
            : base()
        {
        }

        public static FenladexIndexColumnsVRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexIndexColumnsVRelations();
                }

                return current;
            }
        }
    }
}
