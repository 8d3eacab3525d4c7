using System.Collections.Generic;
using System.Drawing;

using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Properties;

namespace Draritix.Producer.Windows.Forms.Lists
{
    /// <summary>
    /// List screen of the tables in the older generation, as the search panel of the tables (the search dialog) shows its
    /// results: in no file, written from that caller, with the first columns of the newer list (TableList); a row opens the
    /// summary, and adding or editing opens the editor.
    /// </summary>
    public class TableList : ListBase<FenladexTablesVCollection, FenladexTablesVEntity, FenladexTablesVFactory, FenladexTablesVFields, FenladexTablesVRelations>
    {
        private static ColumnDefinitionCollection columnDefinitions;

        static TableList()
        {
            columnDefinitions = new ColumnDefinitionCollection();
            columnDefinitions.Add(FenladexTablesVFields.Current.apn_code, null, null, null, null, ColumnOptions.None, null, null, true, false, false, null, null, null, null, null, null, null, null, null, null, null, null, null);
            columnDefinitions.Add(FenladexTablesVFields.Current.tbe_code, null, null, null, null, ColumnOptions.None, null, null, true, false, false, null, null, null, null, null, null, null, null, null, null, null, null, null);
            columnDefinitions.Add(FenladexTablesVFields.Current.tbe_name, null, null, null, null, ColumnOptions.None, null, null, true, false, false, null, null, null, null, null, null, null, null, null, null, null, null, null);
        }

        public TableList()
            : base(columnDefinitions, "fenladex_tables")
        {
        }

        protected override ISummaryBaseForm CreateSummaryForm()
        {
            return new TableSummaryForm();
        }

        protected override IDetailsEditBaseForm CreateAddEditForm()
        {
            return new TableEditForm();
        }

        public override Image IconSmall => Resources.folder_frm_tbe_all;

        public override string BaseTitle => DataContext.Current.Translations.fenladex_tables;
    }
}
