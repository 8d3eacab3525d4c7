namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexViewElementsV; no relation of it is known.
    /// </summary>
    public class FenladexViewElementsVRelations : RelationCollection
    {
        private static FenladexViewElementsVRelations current;

        private FenladexViewElementsVRelations()
            : base()
        {
        }

        public static FenladexViewElementsVRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexViewElementsVRelations();
                }

                return current;
            }
        }
    }
}
