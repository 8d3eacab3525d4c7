namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexFunctionsV; no relation of it is known.
    /// </summary>
    public class FenladexFunctionsVRelations : RelationCollection
    {
        private static FenladexFunctionsVRelations current;

        private FenladexFunctionsVRelations()
            : base()
        {
            // The relations that the screens follow: to the rows that hold this row's key, and from the row whose key this row holds.
            this.AddSafe("FtnToFenladexRoleFunctionsVUsingFtnId", new EntityRelation("FtnToFenladexRoleFunctionsVUsingFtnId", true, DataContext.Current.FenladexFunctionsVFactory, new EntityField[] { FenladexFunctionsVFields.Current.ftn_id }, "FenladexFunctionsV", DataContext.Current.FenladexRoleFunctionsVFactory, new EntityField[] { FenladexRoleFunctionsVFields.Current.ftn_id }, "FenladexRoleFunctionsV"));
        }

        public static FenladexFunctionsVRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexFunctionsVRelations();
                }

                return current;
            }
        }

        /// <summary>
        /// The relation from FenladexFunctionsV to the FenladexRoleFunctionsV rows that hold its ftn_id.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public EntityRelation FtnToFenladexRoleFunctionsVUsingFtnId => this["FtnToFenladexRoleFunctionsVUsingFtnId"];
    }
}
