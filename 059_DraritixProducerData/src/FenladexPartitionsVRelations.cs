/*
 * Builds a single shared set of named relations for FenladexPartitionsV, created on the first read
 * of Current. The constructor registers one relation under a string key, and the typed property
 * reads it back by that same key. Building it reads DataContext.Current and two field singletons,
 * so those must be reachable when Current is first read.
 */
namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexPartitionsV: its partition users (the partition summary's list).
    /// </summary>
    public class FenladexPartitionsVRelations : RelationCollection
    {
        /// <summary>
        /// Null until Current is first read, then holds the one instance every later read returns.
        /// </summary>
        private static FenladexPartitionsVRelations current;

        private FenladexPartitionsVRelations()
            : base()
        {
            // Pairs the partition-users field ptn_id with the partitions field PartitionId, and
            // passes the join kind as the string "INNERJOIN".
            this.AddSafe(
                "PtnToFenladexPartitionUsersVUsingPtnId",
                new EntityRelation(
                    "PtnToFenladexPartitionUsersVUsingPtnId",
                    false,
                    DataContext.Current.FenladexPartitionUsersVFactory,
                    new EntityField[] { FenladexPartitionUsersVFields.Current.ptn_id },
                    "FenladexPartitionsV",
                    DataContext.Current.FenladexPartitionsVFactory,
                    new EntityField[] { FenladexPartitionsVFields.Current.PartitionId },
                    "INNERJOIN"));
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
        /// 1:MANY relation from v_fenladex_partitions to v_fenladex_partition_users
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public EntityRelation PtnToFenladexPartitionUsersVUsingPtnId
        {
            get
            {
                // The key must match the one registered in the constructor character for
                // character.
                return this["PtnToFenladexPartitionUsersVUsingPtnId"];
            }
        }
    }
}
