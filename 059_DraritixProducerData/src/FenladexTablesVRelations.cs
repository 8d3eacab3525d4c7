namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexTablesV; no relation of it is known.
    /// </summary>
    public class FenladexTablesVRelations : RelationCollection
    {
        private static FenladexTablesVRelations current;

        private FenladexTablesVRelations()
            : base()
        {
        }

        public static FenladexTablesVRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexTablesVRelations();
                }

                return current;
            }
        }
    }
}
