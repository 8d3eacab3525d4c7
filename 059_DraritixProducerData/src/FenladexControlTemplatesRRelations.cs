/*
 * Holds the relation collection for FenladexControlTemplatesR as one shared instance. The
 * constructor is private, so Current is the only way to obtain one; its first read creates the
 * instance that later reads return.
 */
namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexControlTemplatesR; no relation of it is known.
    /// </summary>
    public class FenladexControlTemplatesRRelations : RelationCollection
    {
        private static FenladexControlTemplatesRRelations current;

        private FenladexControlTemplatesRRelations()
            : base()
        {
        }

        public static FenladexControlTemplatesRRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexControlTemplatesRRelations();
                }

                return current;
            }
        }
    }
}
