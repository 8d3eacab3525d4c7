/*
 * Holds the relation collection for FenladexCurrentBlockingLocksR as one shared instance. Because
 * the constructor is private, Current is the only way to obtain one; its first read creates the
 * instance that later reads return.
 */
namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexCurrentBlockingLocksR; no relation of it is known.
    /// </summary>
    public class FenladexCurrentBlockingLocksRRelations : RelationCollection
    {
        private static FenladexCurrentBlockingLocksRRelations current;

        private FenladexCurrentBlockingLocksRRelations()
            : base()
        {
        }

        public static FenladexCurrentBlockingLocksRRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexCurrentBlockingLocksRRelations();
                }

                return current;
            }
        }
    }
}
