/*
 * Holds, as one shared instance built on first read of Current, the relation from glossary-term
 * rows to the glossary whose GSY_ID they carry. Building it reads the data context's factories and
 * the Current field collections of both views, which builds any of those collections not yet
 * built.
 */
namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexGlossaryTermsV; no relation of it is known.
    /// </summary>
    public class FenladexGlossaryTermsVRelations : RelationCollection
    {
        private static FenladexGlossaryTermsVRelations current;

        private FenladexGlossaryTermsVRelations()
            : base()
        {
            // Mirrors GsyToFenladexGlossaryTermsVUsingGsyId in FenladexGlossariesVRelations, with
            // the two gsy_id fields swapped; like the other From relation, it passes false where
            // the To relations pass true.
            this.AddSafe("GtmFromFenladexGlossariesVUsingGsyId", new EntityRelation("GtmFromFenladexGlossariesVUsingGsyId", false, DataContext.Current.FenladexGlossaryTermsVFactory, new EntityField[] { FenladexGlossaryTermsVFields.Current.gsy_id }, "FenladexGlossaryTermsV", DataContext.Current.FenladexGlossariesVFactory, new EntityField[] { FenladexGlossariesVFields.Current.gsy_id }, "FenladexGlossariesV"));
        }

        public static FenladexGlossaryTermsVRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexGlossaryTermsVRelations();
                }

                return current;
            }
        }

        /// <summary>
        /// The relation from FenladexGlossaryTermsV to the FenladexGlossariesV row whose gsy_id it holds.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public EntityRelation GtmFromFenladexGlossariesVUsingGsyId => this["GtmFromFenladexGlossariesVUsingGsyId"];
    }
}
