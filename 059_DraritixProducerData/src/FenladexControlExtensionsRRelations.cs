/*
 * Holds the relation collection for FenladexControlExtensionsR as one shared instance. Because the
 * constructor is private, Current is the only way to get one; its first read creates the instance
 * that later reads return.
 */
namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexControlExtensionsR; no relation of it is known.
    /// </summary>
    public class FenladexControlExtensionsRRelations : RelationCollection
    {
        private static FenladexControlExtensionsRRelations current;

        private FenladexControlExtensionsRRelations()
            : base()
        {
        }

        public static FenladexControlExtensionsRRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexControlExtensionsRRelations();
                }

                return current;
            }
        }
    }
}
