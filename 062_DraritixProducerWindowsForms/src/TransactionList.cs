/*
 * Defines the grid list for transaction log rows (FenladexTransactionsV). It shows the logon code,
 * module, machine, table, action, transaction number, time, table reference and session id, and
 * hands the base list a TransactionSummaryForm and a TransactionEditForm.
 */
using System;

using Draritix.Basics;
using Draritix.Data;

using Infragistics.Win.UltraWinGrid;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Unlike TranslationList, this list implements no entity-to-query conversion and overrides no
    /// Activate, so only the ListBase behaviour applies.
    /// </summary>
    public class TransactionList : ListBase<FenladexTransactionsVCollection, FenladexTransactionsVEntity, FenladexTransactionsVFactory, FenladexTransactionsVFields
        , FenladexTransactionsVRelations, FenladexTransactionsVEntityInformation>
    {

        #region Base overrides
        protected override DisplayColumnDefinitionCollection GetColumnDefinitions()
        {
            // Columns appear in the order they are added; only the session id uses CellMultiline,
            // and the others take default options.
            DisplayColumnDefinitionCollection columns = new DisplayColumnDefinitionCollection();

            columns.Add(ownerClass, executionOptionsClass, FenladexTransactionsVFields.Current.tan_logon_code);
            columns.Add(ownerClass, executionOptionsClass, FenladexTransactionsVFields.Current.tan_module);
            columns.Add(ownerClass, executionOptionsClass, FenladexTransactionsVFields.Current.tan_machine);
            columns.Add(ownerClass, executionOptionsClass, FenladexTransactionsVFields.Current.tan_table_name);
            columns.Add(ownerClass, executionOptionsClass, FenladexTransactionsVFields.Current.tan_action);
            columns.Add(ownerClass, executionOptionsClass, FenladexTransactionsVFields.Current.tan_transaction_number);
            columns.Add(ownerClass, executionOptionsClass, FenladexTransactionsVFields.Current.tan_time);
            columns.Add(ownerClass, executionOptionsClass, FenladexTransactionsVFields.Current.tan_table_reference);
            columns.Add(ownerClass, executionOptionsClass, FenladexTransactionsVFields.Current.tan_sessionid, null, null, null, null, ColumnOptions.CellMultiline);
            return columns;
        }
        #endregion Base overrides

        public override String HelpTopic => "fenladex_producer_transaction_list";

        /// <summary>
        /// Both factories ignore their arguments and return a new form on each call.
        /// </summary>
        protected override ISummaryBaseForm CreateSummaryForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            return new TransactionSummaryForm();
        }

        protected override IDetailsEditBaseForm CreateAddEditForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            return new TransactionEditForm();
        }
    }
}
