/*
 * Gives the relation collection for FenladexMyRolesR one shared instance: Current builds it on the
 * first read and returns that same object on each later read, and the constructor only runs the
 * base constructor.
 */
namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexMyRolesR; no relation of it is known.
    /// </summary>
    public class FenladexMyRolesRRelations : RelationCollection
    {
        private static FenladexMyRolesRRelations current;

        private FenladexMyRolesRRelations()
            : base()
        {
        }

        public static FenladexMyRolesRRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexMyRolesRRelations();
                }

                return current;
            }
        }
    }
}
