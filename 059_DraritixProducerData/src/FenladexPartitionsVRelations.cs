namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexPartitionsV; no relation of it is known.
    /// </summary>
    public class FenladexPartitionsVRelations : RelationCollection
    {
        private static FenladexPartitionsVRelations current;

        private FenladexPartitionsVRelations()
            : base()
        {
            this.AddSafe("PtnToFenladexPartitionUsersVUsingPtnId", new EntityRelation("PtnToFenladexPartitionUsersVUsingPtnId", true, DataContext.Current.FenladexPartitionsVFactory, new EntityField[] { FenladexPartitionsVFields.Current.PartitionId }, "FenladexPartitionsV", DataContext.Current.FenladexPartitionUsersVFactory, new EntityField[] { FenladexPartitionUsersVFields.Current.ptn_id }, "FenladexPartitionUsersV"));
        }

        public static FenladexPartitionsVRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexPartitionsVRelations();
                }

                return current;
            }
        }

        /// <summary>
        /// The relation from FenladexPartitionsV to the FenladexPartitionUsersV rows that hold its ptn_id.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public EntityRelation PtnToFenladexPartitionUsersVUsingPtnId => this["PtnToFenladexPartitionUsersVUsingPtnId"];
    }
}
