namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexAttributeRulesV; no relation of it is known.
    /// </summary>
    public class FenladexAttributeRulesVRelations : RelationCollection
    {
        private static FenladexAttributeRulesVRelations current;

        private FenladexAttributeRulesVRelations()
            : base()
        {
        }

        public static FenladexAttributeRulesVRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexAttributeRulesVRelations();
                }

                return current;
            }
        }
    }
}
