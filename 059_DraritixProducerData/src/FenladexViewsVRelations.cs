namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexViewsV; no relation of it is known.
    /// </summary>
    public class FenladexViewsVRelations : RelationCollection
    {
        private static FenladexViewsVRelations current;

        private FenladexViewsVRelations()
            : base()
        {
        }

        public static FenladexViewsVRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexViewsVRelations();
                }

                return current;
            }
        }
    }
}
