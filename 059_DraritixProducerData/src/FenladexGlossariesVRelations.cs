namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexGlossariesV.
    /// </summary>
    public class FenladexGlossariesVRelations : RelationCollection
    {
        private static FenladexGlossariesVRelations current;

        private FenladexGlossariesVRelations()
            : base()
        {
            // The relation that the glossary's summary and term list follow: to the terms that hold this row's key.
            this.AddSafe("GsyToFenladexGlossaryTermsVUsingGsyId", new EntityRelation("GsyToFenladexGlossaryTermsVUsingGsyId", true, DataContext.Current.FenladexGlossariesVFactory, new EntityField[] { FenladexGlossariesVFields.Current.gsy_id }, "FenladexGlossariesV", DataContext.Current.FenladexGlossaryTermsVFactory, new EntityField[] { FenladexGlossaryTermsVFields.Current.gsy_id }, "FenladexGlossaryTermsV"));
            this.AddSafe("GsyFromFenladexApplicationsVUsingApnId", new EntityRelation("GsyFromFenladexApplicationsVUsingApnId", false, DataContext.Current.FenladexGlossariesVFactory, new EntityField[] { FenladexGlossariesVFields.Current.ApnId }, "FenladexGlossariesV", DataContext.Current.FenladexApplicationsVFactory, new EntityField[] { FenladexApplicationsVFields.Current.apn_id }, "FenladexApplicationsV"));
        }

        public static FenladexGlossariesVRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexGlossariesVRelations();
                }

                return current;
            }
        }

        /// <summary>
        /// The relation from FenladexGlossariesV to the FenladexGlossaryTermsV rows that hold its gsy_id.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public EntityRelation GsyToFenladexGlossaryTermsVUsingGsyId => this["GsyToFenladexGlossaryTermsVUsingGsyId"];

        /// <summary>
        /// The relation from FenladexGlossariesV to the FenladexApplicationsV row whose apn_id it holds.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public EntityRelation GsyFromFenladexApplicationsVUsingApnId => this["GsyFromFenladexApplicationsVUsingApnId"];
    }
}
