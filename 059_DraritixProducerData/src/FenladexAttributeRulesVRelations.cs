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
            // The relations that the screens follow: to the rows that hold this row's key, and from the row whose key this row holds.
            this.AddSafe("AreFromFenladexTablesVUsingTbeId", new EntityRelation("AreFromFenladexTablesVUsingTbeId", false, DataContext.Current.FenladexAttributeRulesVFactory, new EntityField[] { FenladexAttributeRulesVFields.Current.tbe_id }, "FenladexAttributeRulesV", DataContext.Current.FenladexTablesVFactory, new EntityField[] { FenladexTablesVFields.Current.tbe_id }, "FenladexTablesV"));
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

        /// <summary>
        /// The relation from FenladexAttributeRulesV to the FenladexTablesV row whose tbe_id it holds.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public EntityRelation AreFromFenladexTablesVUsingTbeId => this["AreFromFenladexTablesVUsingTbeId"];
    }
}
