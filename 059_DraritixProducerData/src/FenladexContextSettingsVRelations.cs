/*
 * Holds the relation collection for FenladexContextSettingsV as one shared instance. The
 * constructor is private, so Current is the only way to obtain one; its first read creates the
 * instance that later reads return.
 */
namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexContextSettingsV; no relation of it is known.
    /// </summary>
    public class FenladexContextSettingsVRelations : RelationCollection
    {
        private static FenladexContextSettingsVRelations current;

        private FenladexContextSettingsVRelations()
            : base()
        {
        }

        public static FenladexContextSettingsVRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexContextSettingsVRelations();
                }

                return current;
            }
        }
    }
}
