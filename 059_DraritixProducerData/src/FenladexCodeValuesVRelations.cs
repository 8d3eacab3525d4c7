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
            // The relations that the screens follow: to the rows that hold this row's key, and from the row whose key this row holds.
            this.AddSafe("CveFromFenladexCodesVUsingCdeId", new EntityRelation("CveFromFenladexCodesVUsingCdeId", false, DataContext.Current.FenladexCodeValuesVFactory, new EntityField[] { FenladexCodeValuesVFields.Current.cde_id }, "FenladexCodeValuesV", DataContext.Current.FenladexCodesVFactory, new EntityField[] { FenladexCodesVFields.Current.cde_id }, "FenladexCodesV"));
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

        /// <summary>
        /// The relation from FenladexCodeValuesV to the FenladexCodesV row whose cde_id it holds.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public EntityRelation CveFromFenladexCodesVUsingCdeId => this["CveFromFenladexCodesVUsingCdeId"];
    }
}
