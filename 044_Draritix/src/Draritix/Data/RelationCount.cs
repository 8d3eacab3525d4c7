/*
 * Holds three values fixed at construction, a nullable row count, a call count and a nullable
 * lower bound, each exposed through a read-only property.
 */
namespace Draritix.Data
{
    public sealed class RelationCount
    {
        readonly long? rows;
        readonly int callsMade;
        readonly long? lowerBound;

        /// <summary>
        /// Stores arguments unchecked, so null rows or lowerBound and a negative callsMade are kept
        /// as given.
        /// </summary>
        public RelationCount(
            long? rows,
            int callsMade,
            long? lowerBound
            )
        {
            this.rows = rows;
            this.callsMade = callsMade;
            this.lowerBound = lowerBound;
        }

        public long? Rows
        {
            get
            {
                return this.rows;
            }
        }

        public int CallsMade
        {
            get
            {
                return this.callsMade;
            }
        }

        public long? LowerBound
        {
            get
            {
                return this.lowerBound;
            }
        }
    }
}
