namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexPartitionUsersV; no relation of it is known.
    /// </summary>
    public class FenladexPartitionUsersVRelations : RelationCollection
    {
        private static FenladexPartitionUsersVRelations current;

        private FenladexPartitionUsersVRelations()
            : base()
        {
            // The relations that the screens follow: to the rows that hold this row's key, and from the row whose key this row holds.
            this.AddSafe("PurFromFenladexUsersVUsingUsrId", new EntityRelation("PurFromFenladexUsersVUsingUsrId", false, DataContext.Current.FenladexPartitionUsersVFactory, new EntityField[] { FenladexPartitionUsersVFields.Current.usr_id }, "FenladexPartitionUsersV", DataContext.Current.FenladexUsersVFactory, new EntityField[] { FenladexUsersVFields.Current.usr_id }, "FenladexUsersV"));
            this.AddSafe("PurFromFenladexPartitionsVUsingPtnId", new EntityRelation("PurFromFenladexPartitionsVUsingPtnId", false, DataContext.Current.FenladexPartitionUsersVFactory, new EntityField[] { FenladexPartitionUsersVFields.Current.ptn_id }, "FenladexPartitionUsersV", DataContext.Current.FenladexPartitionsVFactory, new EntityField[] { FenladexPartitionsVFields.Current.PartitionId }, "FenladexPartitionsV"));
        }

        public static FenladexPartitionUsersVRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexPartitionUsersVRelations();
                }

                return current;
            }
        }

        /// <summary>
        /// The relation from FenladexPartitionUsersV to the FenladexUsersV row whose usr_id it holds.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public EntityRelation PurFromFenladexUsersVUsingUsrId => this["PurFromFenladexUsersVUsingUsrId"];

        /// <summary>
        /// The relation from FenladexPartitionUsersV to the FenladexPartitionsV row whose ptn_id it holds.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public EntityRelation PurFromFenladexPartitionsVUsingPtnId => this["PurFromFenladexPartitionsVUsingPtnId"];
    }
}
