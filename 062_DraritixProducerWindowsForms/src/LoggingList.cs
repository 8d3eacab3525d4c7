using System;
using System.Windows.Forms;

using Draritix.Basics;
using Draritix.Data;

using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Form htu_logging.
    /// List of Uslg_Logging
    /// </summary>
    public class LoggingList : ListBase<FenladexLoggingVCollection,
                                                       FenladexLoggingVEntity,
                                                       FenladexLoggingVFactory,
                                                       FenladexLoggingVFields,
                                                       FenladexLoggingVRelations,
                                                       FenladexLoggingVEntityInformation>,
                               IDataSourceEntityToCollection<FenladexUsersVCollection,
                                                             FenladexUsersVEntity,
                                                             FenladexUsersVFactory,
                                                             FenladexUsersVFields,
                                                             FenladexUsersVRelations>
    {
        /// <summary>
        /// Gets the columns to display in the list.
        /// </summary>
        /// <returns>Definition of the displayed columns.</returns>
        protected override DisplayColumnDefinitionCollection GetColumnDefinitions()
        {
            // Get
            var rto = new DisplayColumnDefinitionCollection();

            // lgg_date_created and lgg_seq come first so each entry can be placed in time at a
            // glance.
            rto.Add(ownerClass, executionOptionsClass, FenladexLoggingVFields.Current.lgg_date_created,       options: ColumnOptions.None);
            rto.Add(ownerClass, executionOptionsClass, FenladexLoggingVFields.Current.lgg_seq,                options: ColumnOptions.None);
            rto.Add(ownerClass, executionOptionsClass, FenladexLoggingVFields.Current.lgg_lvl,           options: ColumnOptions.None);
            rto.Add(ownerClass, executionOptionsClass, FenladexLoggingVFields.Current.lgg_forwarded_flag, options: ColumnOptions.None);
            rto.Add(ownerClass, executionOptionsClass, FenladexLoggingVFields.Current.lgg_acknowledged_flag,  options: ColumnOptions.None);
            rto.Add(ownerClass, executionOptionsClass, FenladexLoggingVFields.Current.lgg_gui_os_user,        options: ColumnOptions.None);
            rto.Add(ownerClass, executionOptionsClass, FenladexLoggingVFields.Current.lgg_gui_machine,   options: ColumnOptions.None);
            rto.Add(ownerClass, executionOptionsClass, FenladexLoggingVFields.Current.lgg_caller_user,   options: ColumnOptions.None);
            rto.Add(ownerClass, executionOptionsClass, FenladexLoggingVFields.Current.lgg_caller_os_user,   options: ColumnOptions.None);
            rto.Add(ownerClass, executionOptionsClass, FenladexLoggingVFields.Current.lgg_caller_machine,   options: ColumnOptions.None);
            rto.Add(ownerClass, executionOptionsClass, FenladexLoggingVFields.Current.lgg_caller_module,    options: ColumnOptions.None);
            rto.Add(ownerClass, executionOptionsClass, FenladexLoggingVFields.Current.lgg_caller_action,    options: ColumnOptions.None);
            rto.Add(ownerClass, executionOptionsClass, FenladexLoggingVFields.Current.lgg_caller_client_info,  options: ColumnOptions.None);
            rto.Add(ownerClass, executionOptionsClass, FenladexLoggingVFields.Current.lgg_last_nk,            options: ColumnOptions.None);
            rto.Add(ownerClass, executionOptionsClass, FenladexLoggingVFields.Current.lgg_message_code,       options: ColumnOptions.None);
            rto.Add(ownerClass, executionOptionsClass, FenladexLoggingVFields.Current.lgg_ref_key,         options: ColumnOptions.None);
            rto.Add(ownerClass, executionOptionsClass, FenladexLoggingVFields.Current.lgg_ref_table,             options: ColumnOptions.None);
            // Long texts such as the message, caller context, SQL statement, parameters and stack
            // use CellMultiline so they wrap inside the cell.
            rto.Add(ownerClass, executionOptionsClass, FenladexLoggingVFields.Current.lgg_txt,         options: ColumnOptions.CellMultiline);
            rto.Add(ownerClass, executionOptionsClass, FenladexLoggingVFields.Current.lgg_caller_context, options: ColumnOptions.CellMultiline);
            rto.Add(ownerClass, executionOptionsClass, FenladexLoggingVFields.Current.lgg_sql_statement,          options: ColumnOptions.CellMultiline);
            rto.Add(ownerClass, executionOptionsClass, FenladexLoggingVFields.Current.lgg_sql_parameters, options: ColumnOptions.CellMultiline);
            rto.Add(ownerClass, executionOptionsClass, FenladexLoggingVFields.Current.lgg_caller_stack,     options: ColumnOptions.CellMultiline);

            return rto;
        }

        /// <summary>
        /// Gets the default sort order.
        /// </summary>
        /// <returns>May be null for using sorting in the listview.</returns>
        public override QueryObject DefaultQueryObject
        {
            get
            {
                // Any query from the base is kept, and the sort is added to it; without a base
                // query a new one is created so the sort still applies.
                var q = base.DefaultQueryObject ?? new QueryObject();

                // Sorting by lgg_id descending shows the newest log entries first.
                q.AddSort(
                    ownerClass,
                    executionOptionsClass,
                    FenladexLoggingVFields.Current.lgg_id,
                    SortDirection.Descending);

                return q;
            }
        }

        /// <summary>
        /// Helptopic name.
        /// </summary>
        public override string HelpTopic
        {
            get { return "fenladex_producer_logging_list"; }
        }

        /// <summary>
        /// Creates a suitable summary form for this list.
        /// </summary>
        /// <param name="owner">Owner of the summary form.</param>
        /// <param name="executionOptions">User and configuration settings.</param>
        protected override ISummaryBaseForm CreateSummaryForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The summary form opened from this list is always a LoggingSummaryForm.
            return new LoggingSummaryForm();
        }

        /// <summary>
        /// Creates a suitable details/edit form for this list.
        /// </summary>
        /// <param name="owner">Owner of the summary form.</param>
        /// <param name="executionOptions">User and configuration settings.</param>
        protected override IDetailsEditBaseForm CreateAddEditForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Adding or editing an entry from this list always opens a LoggingEditForm.
            return new LoggingEditForm ();
        }

        /// <summary>
        /// Sets the specified object as the data source by the specified entity definition and relation.
        /// </summary>
        /// <param name="relation">The relation between the payload data and the list.</param>
        public void SetDataSource(
            FenladexUsersVEntity    user,
            EntityRelation       relation = null,
            object               dataItem = null
        )
        {
            // An error while binding is routed to the application error handler and not thrown, so
            // a bad user row cannot break the hosting form.
            try
            {
                SetDataSourceObject(user, relation, dataItem);
            }
            catch (Exception e)
            {
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, e);
            }
        }

        /// <summary>
        /// Converts the specified data source, which takes advantage of the virtual implementation later in the chain, which will refuse NULLs as sources.
        /// </summary>
        public QueryObject Convert(FenladexUsersVEntity source)
        {
            // A null user yields a null query rather than throwing, which the later chain treats
            // as having no source.
            if (source == null)
            {
                return null;
            }

            // A user that has not been saved has no usr_id, so no entry can refer to it.
            if (!source.usr_id.HasValue)
            {
                return null;
            }

            var rto = new QueryObject();

            // Both filters are needed, because lgg_ref_key is only a user id when lgg_ref_table is
            // "USR"; filtering on the key alone would also match entries of other tables with the
            // same key.
            rto.AddFilter(ownerClass, executionOptionsClass, FenladexLoggingVFields.Current.lgg_ref_table, CompareOperator.Equals, "USR");
            rto.AddFilter(ownerClass, executionOptionsClass, FenladexLoggingVFields.Current.lgg_ref_key, CompareOperator.Equals, source.usr_id);

            return rto;
        }

        /// <summary>
        /// Makes the wrapped control the primary focus.
        /// When applicable, set the focus to the virtual tree node being the wrapping control.
        /// </summary>
        public override void Activate()
        {
            // Column changes that fail are reported and not thrown, so the base Activate below
            // always runs.
            try
            {
                var parentSummaryForm = WindowsUIHelper.FindParentOrSelf<ISummaryBase>(ownerClass, executionOptionsClass, this);

                // Inside a UserSummary every entry already belongs to the user shown, so the
                // reference table and key columns would repeat the same values on each row.
                if (parentSummaryForm != null && parentSummaryForm is UserSummary)
                {
                    // Columns are removed by the field name, which must be the key used in
                    // ColumnDefinitions.
                    ColumnDefinitions.Remove(FenladexLoggingVFields.Current.lgg_ref_table.Name);
                    ColumnDefinitions.Remove(FenladexLoggingVFields.Current.lgg_ref_key.Name);
                }
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex);
            }

            // Proceed to the base method.
            base.Activate();
        }
    }
}
