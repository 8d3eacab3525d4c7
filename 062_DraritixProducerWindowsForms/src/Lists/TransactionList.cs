/*
 * Configures a list of transaction rows on top of the generic ListBase, setting its columns, help
 * topic, icon, title and the summary and add/edit forms it opens. A static constructor fills one
 * ColumnDefinitionCollection that every instance shares. The instance constructor hands that
 * collection to the base, together with a string from EmbeddedStringReader. Column options and
 * flags are not written as literals here but are read from EmbeddedDataReader at fixed offsets.
 * InitializeDocument runs a privilege check on the view's default table, and any exception goes to
 * the shared handler.
 */
using System;
using System.Drawing;
using Draritix.Data;
using Draritix.Producer.Data;
using Lookups;

namespace Draritix.Producer.Windows.Forms.Lists
{
    /// <summary>
    /// The five type arguments bind the list to the collection, entity, factory, field and relation
    /// types of the same transactions view.
    /// </summary>
    public class TransactionList : ListBase<FenladexTransactionsVCollection, FenladexTransactionsVEntity,
        FenladexTransactionsVFactory, FenladexTransactionsVFields,
        FenladexTransactionsVRelations>
    {
        /// <summary>
        /// Define all single column(s) options as per the resolution of the DAL.
        /// </summary>
        private static ColumnDefinitionCollection columnDefinitions;

        /// <summary>
        ///  Define and Initialize the ColumnDefinitions before anything else.
        /// </summary>
        static TransactionList()
        {
            // Define all array columns options as per the resolution of the DAL.
            columnDefinitions = new ColumnDefinitionCollection();
            // Each column reads four values: the ColumnOptions cast and three booleans, each true
            // when the stored integer is non-zero. Offsets rise by four per read and sixteen per
            // column, so the first column uses 60032, 60036, 60040 and 60044, and the next column
            // starts at 60048. All other arguments stay null.
            columnDefinitions.Add(FenladexTransactionsVFields.Current.tan_logon_code, null, null, null,
                null, (ColumnOptions)EmbeddedDataReader.ReadInt32(60032), null, null, EmbeddedDataReader.ReadInt32(60036) != 0, EmbeddedDataReader.ReadInt32(60040) != 0, EmbeddedDataReader.ReadInt32(60044) != 0,
                null, null, null, null, null, null, null, null, null, null, null, null, null);
            columnDefinitions.Add(FenladexTransactionsVFields.Current.tan_module, null, null, null,
                null, (ColumnOptions)EmbeddedDataReader.ReadInt32(60048), null, null, EmbeddedDataReader.ReadInt32(60052) != 0, EmbeddedDataReader.ReadInt32(60056) != 0, EmbeddedDataReader.ReadInt32(60060) != 0,
                null, null, null, null, null, null, null, null, null, null, null, null, null);
            columnDefinitions.Add(FenladexTransactionsVFields.Current.tan_machine, null, null, null,
                null, (ColumnOptions)EmbeddedDataReader.ReadInt32(60064), null, null, EmbeddedDataReader.ReadInt32(60068) != 0, EmbeddedDataReader.ReadInt32(60072) != 0, EmbeddedDataReader.ReadInt32(60076) != 0,
                null, null, null, null, null, null, null, null, null, null, null, null, null);
            columnDefinitions.Add(FenladexTransactionsVFields.Current.tan_table_name, null, null, null,
                null, (ColumnOptions)EmbeddedDataReader.ReadInt32(60080), null, null, EmbeddedDataReader.ReadInt32(60084) != 0, EmbeddedDataReader.ReadInt32(60088) != 0, EmbeddedDataReader.ReadInt32(60092) != 0,
                null, null, null, null, null, null, null, null, null, null, null, null, null);
            columnDefinitions.Add(FenladexTransactionsVFields.Current.tan_action, null, null, null,
                null, (ColumnOptions)EmbeddedDataReader.ReadInt32(60096), null, null, EmbeddedDataReader.ReadInt32(60100) != 0, EmbeddedDataReader.ReadInt32(60104) != 0, EmbeddedDataReader.ReadInt32(60108) != 0,
                null, null, null, null, null, null, null, null, null, null, null, null, null);
            columnDefinitions.Add(FenladexTransactionsVFields.Current.tan_transaction_number, null, null, null,
                null, (ColumnOptions)EmbeddedDataReader.ReadInt32(60112), null, null, EmbeddedDataReader.ReadInt32(60116) != 0, EmbeddedDataReader.ReadInt32(60120) != 0, EmbeddedDataReader.ReadInt32(60124) != 0,
                null, null, null, null, null, null, null, null, null, null, null, null, null);
            columnDefinitions.Add(FenladexTransactionsVFields.Current.tan_time, null, null, null,
                null, (ColumnOptions)EmbeddedDataReader.ReadInt32(60128), null, null, EmbeddedDataReader.ReadInt32(60132) != 0, EmbeddedDataReader.ReadInt32(60136) != 0, EmbeddedDataReader.ReadInt32(60140) != 0,
                null, null, null, null, null, null, null, null, null, null, null, null, null);
            columnDefinitions.Add(FenladexTransactionsVFields.Current.tan_table_reference, null, null, null,
                null, (ColumnOptions)EmbeddedDataReader.ReadInt32(60144), null, null, EmbeddedDataReader.ReadInt32(60148) != 0, EmbeddedDataReader.ReadInt32(60152) != 0, EmbeddedDataReader.ReadInt32(60156) != 0,
                null, null, null, null, null, null, null, null, null, null, null, null, null);
            columnDefinitions.Add(FenladexTransactionsVFields.Current.tan_sessionid, null, null, null,
                null, (ColumnOptions)EmbeddedDataReader.ReadInt32(60160), null, null, EmbeddedDataReader.ReadInt32(60164) != 0, EmbeddedDataReader.ReadInt32(60168) != 0, EmbeddedDataReader.ReadInt32(60172) != 0,
                null, null, null, null, null, null, null, null, null, null, null, null, null);
        }

        /// <summary>
        /// The runtime runs the static constructor before any instance is created, so
        /// columnDefinitions is already filled here, and every instance passes the same collection
        /// to the base.
        /// </summary>
        public TransactionList() : base(columnDefinitions, EmbeddedStringReader.ReadString(74436))
        {
        }

        public override String HelpTopic
        {
            // Looked up again on every access rather than cached.
            get { return EmbeddedStringReader.ReadString(74373); }
        }

        protected override ISummaryBaseForm CreateSummaryForm()
        {
            // Returns a new form on each call, so no form state carries over from one call to the
            // next.
            return new TransactionSummaryForm();
        }

        protected override IDetailsEditBaseForm CreateAddEditForm()
        {
            // Returns a new edit form on each call, so no form state carries over between calls.
            return new TransactionEditForm();
        }

        protected override void InitializeDocument()
        {
            try
            {
                // Verify permissions accessed table
                bool ifMissed = true;
                // Because ifMissed is an out argument, the callee must assign it, so its initial
                // true is always replaced.
                if (UtilityBase.Current.IsUserPrivileged(FenladexTransactionsVFactory.DefaultTableName, out ifMissed))
                {
                }
            }
            catch (Exception exception)
            {
                // Any exception from the check goes to the shared handler with askContinue set
                // instead of leaving InitializeDocument, and no parameters are passed along.
                UtilityBase.Current.HandleUnexpectedException(exception, parameters: null, askContinue: true);
            }
        }

        public override System.Drawing.Image IconSmall
        {
            get
            {
                // Comes from the project's compiled resources.
                return Draritix.Producer.Windows.Forms.Properties.Resources.folder_frm_tan_all;
            }
        }

        public override string BaseTitle
        {
            // Read from the current data context's translations on each access, so the title
            // follows whatever translations are active at that moment.
            get { return Draritix.Producer.Data.DataContext.Current.Translations.fenladex_transactions; }
        }
    }
}
