namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexModulesV; no relation of it is known.
    /// </summary>
    public class FenladexModulesVRelations : RelationCollection
    {
        private static FenladexModulesVRelations current;

        private FenladexModulesVRelations()
            : base()
        {
        }

        public static FenladexModulesVRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexModulesVRelations();
                }

                return current;
            }
        }
    }
}
