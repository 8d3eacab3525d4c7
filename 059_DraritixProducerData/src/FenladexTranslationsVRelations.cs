namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexTranslationsV; no relation of it is known.
    /// </summary>
    public class FenladexTranslationsVRelations : RelationCollection
    {
        private static FenladexTranslationsVRelations current;

        private FenladexTranslationsVRelations()
            : base()
        {
            // The relations that the screens follow: to the rows that hold this row's key, and from the row whose key this row holds.
            this.AddSafe("TlnFromFenladexApnLanguagesVUsingAleId", new EntityRelation("TlnFromFenladexApnLanguagesVUsingAleId", false, DataContext.Current.FenladexTranslationsVFactory, new EntityField[] { FenladexTranslationsVFields.Current.ale_id }, "FenladexTranslationsV", DataContext.Current.FenladexApnLanguagesVFactory, new EntityField[] { FenladexApnLanguagesVFields.Current.ale_id }, "FenladexApnLanguagesV"));
        }

        public static FenladexTranslationsVRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexTranslationsVRelations();
                }

                return current;
            }
        }

        /// <summary>
        /// The relation from FenladexTranslationsV to the FenladexApnLanguagesV row whose ale_id it holds.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public EntityRelation TlnFromFenladexApnLanguagesVUsingAleId => this["TlnFromFenladexApnLanguagesVUsingAleId"];
    }
}
