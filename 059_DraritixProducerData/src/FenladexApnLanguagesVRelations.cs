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
            // The relations that the screens follow: to the rows that hold this row's key, and from the row whose key this row holds.
            this.AddSafe("AleFromFenladexApplicationsVUsingApnId", new EntityRelation("AleFromFenladexApplicationsVUsingApnId", false, DataContext.Current.FenladexApnLanguagesVFactory, new EntityField[] { FenladexApnLanguagesVFields.Current.apn_id }, "FenladexApnLanguagesV", DataContext.Current.FenladexApplicationsVFactory, new EntityField[] { FenladexApplicationsVFields.Current.apn_id }, "FenladexApplicationsV"));
            this.AddSafe("AleFromFenladexLanguagesVUsingLgeId", new EntityRelation("AleFromFenladexLanguagesVUsingLgeId", false, DataContext.Current.FenladexApnLanguagesVFactory, new EntityField[] { FenladexApnLanguagesVFields.Current.lge_id }, "FenladexApnLanguagesV", DataContext.Current.FenladexLanguagesVFactory, new EntityField[] { FenladexLanguagesVFields.Current.lge_id }, "FenladexLanguagesV"));
            this.AddSafe("AleToFenladexTranslationsVUsingAleId", new EntityRelation("AleToFenladexTranslationsVUsingAleId", true, DataContext.Current.FenladexApnLanguagesVFactory, new EntityField[] { FenladexApnLanguagesVFields.Current.ale_id }, "FenladexApnLanguagesV", DataContext.Current.FenladexTranslationsVFactory, new EntityField[] { FenladexTranslationsVFields.Current.ale_id }, "FenladexTranslationsV"));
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

        /// <summary>
        /// The relation from FenladexApnLanguagesV to the FenladexApplicationsV row whose apn_id it holds.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public EntityRelation AleFromFenladexApplicationsVUsingApnId => this["AleFromFenladexApplicationsVUsingApnId"];

        /// <summary>
        /// The relation from FenladexApnLanguagesV to the FenladexLanguagesV row whose lge_id it holds.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public EntityRelation AleFromFenladexLanguagesVUsingLgeId => this["AleFromFenladexLanguagesVUsingLgeId"];

        /// <summary>
        /// The relation from FenladexApnLanguagesV to the FenladexTranslationsV rows that hold its ale_id.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public EntityRelation AleToFenladexTranslationsVUsingAleId => this["AleToFenladexTranslationsVUsingAleId"];
    }
}
