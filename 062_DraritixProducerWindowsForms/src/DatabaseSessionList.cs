/*
 * Configures a listing grid for database session rows. The FenladexDbSessionsR collection, entity,
 * factory, fields, relations and entity-information types go to ListBase as type arguments, and
 * the overrides here supply only the column set, help key, title and form factories.
 * GetColumnDefinitions builds the columns. GetDefaultFieldsStatic creates a throwaway instance and
 * reads the field list back from its ColumnDefinitions, so the default fields come from a column
 * collection rather than a separately kept list. Both form factories return null, and the title is
 * looked up in the current translations each time it is read.
 */
using System.Windows.Forms;
using Draritix.Producer.Data;
using Draritix.Producer.Eql;
using Draritix.Producer.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Windows;
using Draritix.Data.Windows.Forms.Style;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Listing of database sessions.
    /// </summary>
    public class DatabaseSessionList : ListBase<FenladexDbSessionsRCollection, FenladexDbSessionsREntity, FenladexDbSessionsRFactory, FenladexDbSessionsRFields, FenladexDbSessionsRRelations, FenladexDbSessionsREntityInformation>
    {
        /// <summary>
        /// Builds a new DisplayColumnDefinitionCollection on every call, adding one definition per
        /// session field through the same Add overload. Each call passes the inherited ownerClass
        /// and executionOptionsClass, the field descriptor taken from
        /// FenladexDbSessionsRFields.Current, and sometimes a column width.
        /// </summary>
        protected override DisplayColumnDefinitionCollection GetColumnDefinitions()
        {
            var resultInformationSchema = new DisplayColumnDefinitionCollection();

            // Columns that pass columnWidth: 90 are set to that width. Calls that omit it, such as
            // sid, audsid or logon_time, keep whatever width Add uses by default.
            resultInformationSchema.Add(
                ownerClass, executionOptionsClass,
                FenladexDbSessionsRFields.Current.username,
                columnWidth: 90);

            resultInformationSchema.Add(
                ownerClass, executionOptionsClass,
                FenladexDbSessionsRFields.Current.sid);

            resultInformationSchema.Add(
                ownerClass, executionOptionsClass,
                FenladexDbSessionsRFields.Current.audsid);

            resultInformationSchema.Add(
                ownerClass, executionOptionsClass,
                FenladexDbSessionsRFields.Current.serialHash);

            resultInformationSchema.Add(
                ownerClass, executionOptionsClass,
                FenladexDbSessionsRFields.Current.active_flag);

            resultInformationSchema.Add(
                ownerClass, executionOptionsClass,
                FenladexDbSessionsRFields.Current.command);

            resultInformationSchema.Add(
                ownerClass, executionOptionsClass,
                FenladexDbSessionsRFields.Current.server,
                columnWidth: 90);

            resultInformationSchema.Add(
                ownerClass, executionOptionsClass,
                FenladexDbSessionsRFields.Current.osuser,
                columnWidth: 90);

            resultInformationSchema.Add(
                ownerClass, executionOptionsClass,
                FenladexDbSessionsRFields.Current.process,
                columnWidth: 90);

            resultInformationSchema.Add(
                ownerClass, executionOptionsClass,
                FenladexDbSessionsRFields.Current.machine,
                columnWidth: 90);

            resultInformationSchema.Add(
                ownerClass, executionOptionsClass,
                FenladexDbSessionsRFields.Current.port);

            resultInformationSchema.Add(
                ownerClass, executionOptionsClass,
                FenladexDbSessionsRFields.Current.terminal,
                columnWidth: 90);

            resultInformationSchema.Add(
                ownerClass, executionOptionsClass,
                FenladexDbSessionsRFields.Current.program,
                columnWidth: 90);

            resultInformationSchema.Add(
                ownerClass, executionOptionsClass,
                FenladexDbSessionsRFields.Current.type,
                columnWidth: 90);

            resultInformationSchema.Add(
                ownerClass, executionOptionsClass,
                FenladexDbSessionsRFields.Current.module,
                columnWidth: 90);

            resultInformationSchema.Add(
                ownerClass, executionOptionsClass,
                FenladexDbSessionsRFields.Current.action,
                columnWidth: 90);

            resultInformationSchema.Add(
                ownerClass, executionOptionsClass,
                FenladexDbSessionsRFields.Current.client_info,
                columnWidth: 90);

            // From here on the fields without a width argument keep the default, while state,
            // schemaname, client_identifier, blocking_session_status and tracefile again pass 90.
            resultInformationSchema.Add(
                ownerClass, executionOptionsClass,
                FenladexDbSessionsRFields.Current.logon_time);

            resultInformationSchema.Add(
                ownerClass, executionOptionsClass,
                FenladexDbSessionsRFields.Current.blocking_instance);

            resultInformationSchema.Add(
                ownerClass, executionOptionsClass,
                FenladexDbSessionsRFields.Current.blocking_session);

            resultInformationSchema.Add(
                ownerClass, executionOptionsClass,
                FenladexDbSessionsRFields.Current.seconds_in_wait);

            resultInformationSchema.Add(
                ownerClass, executionOptionsClass,
                FenladexDbSessionsRFields.Current.state,
                columnWidth: 90);

            resultInformationSchema.Add(
                ownerClass, executionOptionsClass,
                FenladexDbSessionsRFields.Current.block_gets);
            
            resultInformationSchema.Add(
                ownerClass, executionOptionsClass,
                FenladexDbSessionsRFields.Current.consistent_gets);

            resultInformationSchema.Add(
                ownerClass, executionOptionsClass,
                FenladexDbSessionsRFields.Current.physical_reads);

            resultInformationSchema.Add(
                ownerClass, executionOptionsClass,
                FenladexDbSessionsRFields.Current.block_changes);

            resultInformationSchema.Add(
                ownerClass, executionOptionsClass,
                FenladexDbSessionsRFields.Current.consistent_changes);

            resultInformationSchema.Add(
                ownerClass, executionOptionsClass,
                FenladexDbSessionsRFields.Current.schemaname,
                columnWidth: 90);

            resultInformationSchema.Add(
                ownerClass, executionOptionsClass,
                FenladexDbSessionsRFields.Current.sql_exec_start);

            resultInformationSchema.Add(
                ownerClass, executionOptionsClass,
                FenladexDbSessionsRFields.Current.client_identifier,
                columnWidth: 90);

            resultInformationSchema.Add(
                ownerClass, executionOptionsClass,
                FenladexDbSessionsRFields.Current.blocking_session_status,
                columnWidth: 90);

            resultInformationSchema.Add(
                ownerClass, executionOptionsClass,
                FenladexDbSessionsRFields.Current.sql_trace_flag);

            resultInformationSchema.Add(
                ownerClass, executionOptionsClass,
                FenladexDbSessionsRFields.Current.tracefile,
                columnWidth: 90);

            // The three pga_* fields close the set and, like the other calls without columnWidth,
            // take the default width.
            resultInformationSchema.Add(
                ownerClass, executionOptionsClass,
                FenladexDbSessionsRFields.Current.pga_used_mem);

            resultInformationSchema.Add(
                ownerClass, executionOptionsClass,
                FenladexDbSessionsRFields.Current.pga_alloc_mem);

            resultInformationSchema.Add(
                ownerClass, executionOptionsClass,
                FenladexDbSessionsRFields.Current.pga_max_mem);

            // The caller gets a fresh collection, and building it changes no state on this
            // instance.
            return resultInformationSchema;
        }

        /// <summary>
        /// Fields retrieved in any cases for summaries.
        /// </summary>
        /// <returns>Database columns.</returns>
        public override DatabaseColumnList GetDefaultFields()
        {
            // Delegates to the static version, so instance and static callers get the same field
            // list.
            return GetDefaultFieldsStatic();
        }

        /// <summary>
        /// Static fields retrieved in any cases for summaries.
        /// </summary>
        /// <returns>Database columns.</returns>
        public static DatabaseColumnList GetDefaultFieldsStatic()
        {
            // A new DatabaseSessionList is constructed only to read its ColumnDefinitions and
            // convert them with GetFields. Each call builds another instance, so the result
            // reflects that fresh instance and not any column changes made on a list already in
            // use.
            return new DatabaseSessionList().ColumnDefinitions.GetFields();
        }

        /// <summary>
        /// The help topic.
        /// </summary>
        public override string HelpTopic
        {
            // A fixed key that is the same for every instance.
            get { return "fenladex_producer_database_session_list"; }
        }

        protected override ISummaryBaseForm CreateSummaryForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            // No summary form is offered for a session: null is returned whatever owner and
            // executionOptions are passed.
            return null;
        }

        protected override IDetailsEditBaseForm CreateAddEditForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Likewise there is no add or edit form: both parameters are ignored and null is
            // returned.
            return null;
        }

        public override string BaseTitle
        {
            get
            {
                // Evaluated on each read, so the title follows DataContext.Current.Translations at
                // that moment instead of being cached.
                return DataContext.Current.Translations.fenladex_sessions;
            }
        }
    }
}
