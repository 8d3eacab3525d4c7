namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexApnLanguagesV; no relation of it is known.
    /// </summary>
    public class FenladexApnLanguagesVRelations : RelationCollection
    {
        private static FenladexApnLanguagesVRelations current;

        private FenladexApnLanguagesVRelations()
            : base()
        {
        }

        public static FenladexApnLanguagesVRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexApnLanguagesVRelations();
                }

                return current;
            }
        }
    }
}
