/*
 * Supplies a single RelationCollection for FenladexMyApplicationsR that adds no relations. It is
 * created lazily by Current, and the private constructor prevents any other instance.
 */
namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexMyApplicationsR; no relation of it is known.
    /// </summary>
    public class FenladexMyApplicationsRRelations : RelationCollection
    {
        private static FenladexMyApplicationsRRelations current;

        private FenladexMyApplicationsRRelations()
            : base()
        {
        }

        public static FenladexMyApplicationsRRelations Current
        {
            get
            {
                // Construct once on the first read, then return the same object on every later
                // read.
                if (current == null)
                {
                    current = new FenladexMyApplicationsRRelations();
                }

                return current;
            }
        }
    }
}
