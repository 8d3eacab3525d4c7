namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexApplicationUsersV; no relation of it is known.
    /// </summary>
    public class FenladexApplicationUsersVRelations : RelationCollection
    {
        private static FenladexApplicationUsersVRelations current;

        private FenladexApplicationUsersVRelations()
            : base()
        {
        }

        public static FenladexApplicationUsersVRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexApplicationUsersVRelations();
                }

                return current;
            }
        }
    }
}
