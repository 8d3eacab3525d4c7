/*
 * Holds the relation collection for FenladexControlTmplSR as one shared instance. The constructor
 * is private, so Current is the only way to get one; its first read creates the instance that
 * later reads return.
 */
namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexControlTmplSR; no relation of it is known.
    /// </summary>
    public class FenladexControlTmplSRRelations : RelationCollection
    {
        private static FenladexControlTmplSRRelations current;

        private FenladexControlTmplSRRelations()
            : base()
        {
        }

        public static FenladexControlTmplSRRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexControlTmplSRRelations();
                }

                return current;
            }
        }
    }
}
