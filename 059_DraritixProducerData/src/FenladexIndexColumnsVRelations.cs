namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexIndexColumnsV; no relation of it is known.
    /// </summary>
    public class FenladexIndexColumnsVRelations : RelationCollection
    {
        private static FenladexIndexColumnsVRelations current;

        private FenladexIndexColumnsVRelations()
            : base()
        {
            this.AddSafe("IcnFromFenladexIndexesVUsingIdxId", new EntityRelation("IcnFromFenladexIndexesVUsingIdxId", false, DataContext.Current.FenladexIndexColumnsVFactory, new EntityField[] { FenladexIndexColumnsVFields.Current.idx_id }, "FenladexIndexColumnsV", DataContext.Current.FenladexIndexesVFactory, new EntityField[] { FenladexIndexesVFields.Current.idx_id }, "FenladexIndexesV"));
            this.AddSafe("IcnFromFenladexTableColumnsVUsingTcnId", new EntityRelation("IcnFromFenladexTableColumnsVUsingTcnId", false, DataContext.Current.FenladexIndexColumnsVFactory, new EntityField[] { FenladexIndexColumnsVFields.Current.TableColumnIdentifier }, "FenladexIndexColumnsV", DataContext.Current.FenladexTableColumnsVFactory, new EntityField[] { FenladexTableColumnsVFields.Current.tcn_id }, "FenladexTableColumnsV"));
        }

        public static FenladexIndexColumnsVRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexIndexColumnsVRelations();
                }

                return current;
            }
        }

        /// <summary>
        /// The relation from FenladexIndexColumnsV to the FenladexIndexesV row whose idx_id it holds.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public EntityRelation IcnFromFenladexIndexesVUsingIdxId => this["IcnFromFenladexIndexesVUsingIdxId"];

        /// <summary>
        /// The relation from FenladexIndexColumnsV to the FenladexTableColumnsV row whose tcn_id it holds.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public EntityRelation IcnFromFenladexTableColumnsVUsingTcnId => this["IcnFromFenladexTableColumnsVUsingTcnId"];
    }
}
