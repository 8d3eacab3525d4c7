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
    }
}
