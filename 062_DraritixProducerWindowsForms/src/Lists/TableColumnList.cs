using System.Collections.Generic;
using System.Drawing;

using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Properties;

namespace Draritix.Producer.Windows.Forms.Lists
{
    /// <summary>
    /// List screen of the table columns in the older generation, as the search panel of the table columns (the search dialog) shows its
    /// results: in no file, written from that caller, with the first columns of the newer list (TableColumnList); a row opens the
    /// summary, and adding or editing opens the editor.
    /// </summary>
    public class TableColumnList : ListBase<FenladexTableColumnsVCollection, FenladexTableColumnsVEntity, FenladexTableColumnsVFactory, FenladexTableColumnsVFields, FenladexTableColumnsVRelations>
    {
        private static ColumnDefinitionCollection columnDefinitions;

        static TableColumnList()
        {
            columnDefinitions = new ColumnDefinitionCollection();
            columnDefinitions.Add(FenladexTableColumnsVFields.Current.apn_code, null, null, null, null, ColumnOptions.None, null, null, true, false, false, null, null, null, null, null, null, null, null, null, null, null, null, null);
            columnDefinitions.Add(FenladexTableColumnsVFields.Current.tbe_code, null, null, null, null, ColumnOptions.None, null, null, true, false, false, null, null, null, null, null, null, null, null, null, null, null, null, null);
            columnDefinitions.Add(FenladexTableColumnsVFields.Current.tcn_name, null, null, null, null, ColumnOptions.None, null, null, true, false, false, null, null, null, null, null, null, null, null, null, null, null, null, null);
        }

        public TableColumnList()
            : base(columnDefinitions, "fenladex_table_columns")
        {
        }

        protected override ISummaryBaseForm CreateSummaryForm()
        {
            return new TableColumnSummaryForm();
        }

        protected override IDetailsEditBaseForm CreateAddEditForm()
        {
            return new TableColumnEditForm();
        }

        public override Image IconSmall => Resources.folder_frm_tcn_all;

        public override string BaseTitle => DataContext.Current.Translations.fenladex_table_columns;
    }
}
