using System;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms.Details
{
    /// <summary>
    /// Information on the ProducerTransactions table.
    /// </summary>
    public class TransactionDetails : DetailsBase<FenladexTransactionsVCollection, FenladexTransactionsVEntity, FenladexTransactionsVFactory, FenladexTransactionsVFields, FenladexTransactionsVRelations>
    {
        /// <summary>
        /// This collection is static, so any change to it after the static constructor affects
        /// every open transaction details instance.
        /// </summary>
        private static DetailsCellDefinitionCollection cellDefinitions;

        /// <summary>
        /// This runs once per type, before the first instance is built, so every TransactionDetails
        /// shares the one cell definition collection set up here.
        /// </summary>
        static TransactionDetails()
        {
            cellDefinitions = new DetailsCellDefinitionCollection();

            DetailsColumnDefinition detailsColumnDefinition = cellDefinitions.DefaultGroup.Add();

            // The fields are added to a single column of the default group, and this order is the
            // order in which they are listed.
            detailsColumnDefinition.Add(FenladexTransactionsVFields.Current.tan_logon_code);
            detailsColumnDefinition.Add(FenladexTransactionsVFields.Current.tan_module);
            detailsColumnDefinition.Add(FenladexTransactionsVFields.Current.tan_machine);
            detailsColumnDefinition.Add(FenladexTransactionsVFields.Current.tan_table_name);
            detailsColumnDefinition.Add(FenladexTransactionsVFields.Current.tan_action);
            detailsColumnDefinition.Add(FenladexTransactionsVFields.Current.tan_transaction_number);
            detailsColumnDefinition.Add(FenladexTransactionsVFields.Current.tan_time);
            detailsColumnDefinition.Add(FenladexTransactionsVFields.Current.tan_table_reference);
            detailsColumnDefinition.Add(FenladexTransactionsVFields.Current.tan_sessionid);
        }

        /// <summary>
        /// Creates the details instance information on the ProducerTransaction table.
        /// </summary>
        public TransactionDetails() : base(cellDefinitions, "PTG05R")
        {
        }

        /// <summary>
        /// Returns the help topic to use for the details of this object.
        /// </summary>
        public override string HelpTopic
        {
            get { return "PTG05R"; }
        }

        /// <summary>
        /// Create a form to manage whole batches of transactions.
        /// </summary>
        /// <returns>New detail form.</returns>
        protected override IDetailsEditBaseForm CreateEditForm()
        {
            // A new edit form is returned on each call, and none is cached here.
            return new TransactionEditForm();
        }

        /// <summary>
        /// Creates a form to summarize batches of transactions.
        /// </summary>
        /// <returns>New summary form.</returns>
        protected override ISummaryBaseForm CreateSummaryForm()
        {
            return new TransactionSummaryForm();
        }

        /// <summary>
        /// Triggered at creation of a new form.
        /// </summary>
        protected override void InitializeDocument()
        {
            try
            {
                bool availble = false;

                // The same code is passed to the base constructor and returned as HelpTopic, so a
                // change to one of the three should be made to all of them.
                UtilityBase.Current.IsUserPrivileged("PTG05R", out availble);
            }
            catch (Exception e)
            {
                // Any exception from the privilege check is passed to the shared handler and not
                // rethrown, so InitializeDocument always returns normally.
                UtilityBase.Current.HandleUnexpectedException(e);
            }
        }

        /// <summary>
        /// Returns the 16x16 icon for the property grid.
        /// </summary>
        public override System.Drawing.Image IconSmall
        {
            get { return Properties.Resources.transaction_16; }
        }
    }
}
