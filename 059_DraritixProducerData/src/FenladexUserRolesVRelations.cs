namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexUserRolesV; no relation of it is known.
    /// </summary>
    public class FenladexUserRolesVRelations : RelationCollection
    {
        private static FenladexUserRolesVRelations current;

        private FenladexUserRolesVRelations()
            : base()
        {
        }

        public static FenladexUserRolesVRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexUserRolesVRelations();
                }

                return current;
            }
        }
    }
}
