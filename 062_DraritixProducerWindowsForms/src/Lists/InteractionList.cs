/*
 * Shows interaction records in a list built on the generic ListBase, typed over the interaction
 * view's collection, entity, factory, fields and relations. A static constructor builds one column
 * definition set that every instance passes to the base constructor, along with a key made from
 * the Maestro namespace, the delimiter and fixed text. The overrides then provide the summary and
 * add/edit forms, the help topic, the small icon and the translated title. Document initialization
 * checks a tools privilege and routes any exception to the shared error handler.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Draritix.Maestro.Data;
using Draritix.Data.Binding;
using Draritix.Maestro.Integration;
using Draritix.Software.Branding.v20120601;
using Draritix.Windows.Forms;
using Draritix.Producer.Data;
using Resources = Draritix.Producer.Windows.Forms.Properties.Resources;

namespace Draritix.Producer.Windows.Forms.Lists
{
    /// <summary>
    /// Overview for interactions.
    /// </summary>
    public class InteractionList
                     : ListBase< FenladexInteractionsVCollection
                               , FenladexInteractionsVEntity
                               , FenladexInteractionsVFactory
                               , FenladexInteractionsVFields
                               , FenladexInteractionsVRelations
                               >
    {
        #region Column definitions

        /// <summary>
        /// Shared by all instances; the static constructor fills it once, before the first instance
        /// constructor hands it to the base class.
        /// </summary>
        private static ColumnDefinitionCollection columnDefinitions;

        /// <summary>
        /// Create the column definitions.
        /// </summary>
        static InteractionList()
        {
            // Nine columns are defined, each with ColumnOptions.All; only logon code and module
            // are visible by default, the other seven start hidden.
            columnDefinitions = new ColumnDefinitionCollection();
            columnDefinitions.Add
                ( Draritix.Producer.Data.FenladexInteractionsVFields.Current.ian_logon_code
                , columnOptions: ColumnOptions.All
                , isDefaultVisible: true
                );
            columnDefinitions.Add
                ( Draritix.Producer.Data.FenladexInteractionsVFields.Current.ian_module
                , columnOptions: ColumnOptions.All
                , isDefaultVisible: true
                );
            // From here on every column is hidden by default.
            columnDefinitions.Add
                ( Draritix.Producer.Data.FenladexInteractionsVFields.Current.ian_machine
                , columnOptions: ColumnOptions.All
                , isDefaultVisible: false
                );
            columnDefinitions.Add
                ( Draritix.Producer.Data.FenladexInteractionsVFields.Current.ian_query
                , columnOptions: ColumnOptions.All
                , isDefaultVisible: false
                );
            columnDefinitions.Add
                ( Draritix.Producer.Data.FenladexInteractionsVFields.Current.ian_action
                , columnOptions: ColumnOptions.All
                , isDefaultVisible: false
                );
            columnDefinitions.Add
                ( Draritix.Producer.Data.FenladexInteractionsVFields.Current.ian_interaction_number
                , columnOptions: ColumnOptions.All
                , isDefaultVisible: false
                );
            columnDefinitions.Add
                ( Draritix.Producer.Data.FenladexInteractionsVFields.Current.ian_time
                , columnOptions: ColumnOptions.All
                , isDefaultVisible: false
                );
            columnDefinitions.Add
                ( Draritix.Producer.Data.FenladexInteractionsVFields.Current.ian_last_transaction_number
                , columnOptions: ColumnOptions.All
                , isDefaultVisible: false
                );
            columnDefinitions.Add
                ( Draritix.Producer.Data.FenladexInteractionsVFields.Current.ian_sessionid
                , columnOptions: ColumnOptions.All
                , isDefaultVisible: false
                );
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public InteractionList()
            : base(columnDefinitions, MaestroInfo.nmspace + MaestroInfo.delim + "To list")
        {
        }
        
        #endregion

        #region Help

        /// <summary>
        ///   Gets the help topic for this maintenance form.
        /// </summary>
        public override string HelpTopic
        {
            get
            {
                // Built the same way as the constructor's key (namespace, delimiter, fixed text),
                // but with different text, so help and list use separate keys.
                return MaestroInfo.nmspace + MaestroInfo.delim + "Data management";
            }
        }

        #endregion

        /// <summary>
        /// See base.
        /// </summary>
        protected override ISummaryBaseForm CreateSummaryForm()
        {
            // A new instance on each call, so no summary form is shared between calls.
            return new InteractionSummaryForm();
        }

        /// <summary>
        /// See base.
        /// </summary>
        protected override IDetailsEditBaseForm CreateAddEditForm()
        {
            // Likewise a fresh edit form per call.
            return new InteractionEditForm();
        }

        /// <summary>
        /// See base.
        /// </summary>
        protected override void InitializeDocument()
        {
            // Any exception thrown here is caught and reported through HandleUnexpectedException
            // with showErrorToUser set, so initialization never throws to its caller.
            try
            {
                bool haveExtendedPrivilege = false;

                // Asks whether the current user holds the tools privilege; the extended level
                // comes back through the out argument.
                bool havePrivilege = UtilityBase.Current.IsUserPrivileged(
                                        MaestroInfo.privilege_fenladex_tools,
                                        out haveExtendedPrivilege);
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(
                                        ex,
                                        showErrorToUser: true);
            }
        }

        /// <summary>
        /// See base.
        /// </summary>
        public override Image IconSmall
        {
            get
            {
                // Taken from the project's resources.
                return Resources.folder_frm_ian_all;
            }
        }

        /// <summary>
        /// See base.
        /// </summary>
        public override string BaseTitle
        {
            get
            {
                // Read from the current data context's translations on every get, so the title
                // follows whatever context is current at that moment.
                return DataContext.Current.Translations.fenladex_interactions;
            }
        }
    }
}
