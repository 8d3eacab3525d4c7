using System.Collections.Generic;
using System.Windows.Forms;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// List of current blocking locks.
    /// </summary>
    public class SessionLockList : ListBase<FenladexCurrentBlockingLocksRCollection, FenladexCurrentBlockingLocksREntity, FenladexCurrentBlockingLocksRFactory, FenladexCurrentBlockingLocksRFields, FenladexCurrentBlockingLocksRRelations, FenladexCurrentBlockingLocksREntityInformation>
    {
        /// <summary>
        /// Returns the definition of the available display columns.
        /// </summary>
        protected override DisplayColumnDefinitionCollection GetColumnDefinitions()
        {
            // Columns appear in the list in the order they are added here, and this order also
            // sets the default field set returned by GetDefaultFieldsStatic.
            DisplayColumnDefinitionCollection displayColumnDefinitions = new DisplayColumnDefinitionCollection();

            // The first columns identify the blocking session and the locked object. The bl and ws
            // pairs that follow place the blocking side next to the waiting side for each
            // attribute, so they can be compared in adjacent columns.
            displayColumnDefinitions.Add(this.ownerClass,this.executionOptionsClass,FenladexCurrentBlockingLocksRFields.Current.lck_bl_username);
            displayColumnDefinitions.Add(this.ownerClass,this.executionOptionsClass,FenladexCurrentBlockingLocksRFields.Current.lck_object_name);
            displayColumnDefinitions.Add(this.ownerClass,this.executionOptionsClass,FenladexCurrentBlockingLocksRFields.Current.lck_object_owner);
            displayColumnDefinitions.Add(this.ownerClass,this.executionOptionsClass,FenladexCurrentBlockingLocksRFields.Current.lck_object_row_id);
            displayColumnDefinitions.Add(this.ownerClass,this.executionOptionsClass,FenladexCurrentBlockingLocksRFields.Current.lck_ws_username);
            displayColumnDefinitions.Add(this.ownerClass,this.executionOptionsClass,FenladexCurrentBlockingLocksRFields.Current.lck_bl_sid);
            displayColumnDefinitions.Add(this.ownerClass,this.executionOptionsClass,FenladexCurrentBlockingLocksRFields.Current.lck_bl_serialHash);
            displayColumnDefinitions.Add(this.ownerClass,this.executionOptionsClass,FenladexCurrentBlockingLocksRFields.Current.lck_ws_serialHash);
            displayColumnDefinitions.Add(this.ownerClass,this.executionOptionsClass,FenladexCurrentBlockingLocksRFields.Current.lck_bl_program);
            displayColumnDefinitions.Add(this.ownerClass,this.executionOptionsClass,FenladexCurrentBlockingLocksRFields.Current.lck_ws_program);
            displayColumnDefinitions.Add(this.ownerClass,this.executionOptionsClass,FenladexCurrentBlockingLocksRFields.Current.lck_bl_machine);
            displayColumnDefinitions.Add(this.ownerClass,this.executionOptionsClass,FenladexCurrentBlockingLocksRFields.Current.lck_ws_machine);
            displayColumnDefinitions.Add(this.ownerClass,this.executionOptionsClass,FenladexCurrentBlockingLocksRFields.Current.lck_bl_osuser);
            displayColumnDefinitions.Add(this.ownerClass,this.executionOptionsClass,FenladexCurrentBlockingLocksRFields.Current.lck_ws_osuser);
            // The last columns describe the lock itself: its type, the mode held versus the mode
            // requested, and the blocking flag.
            displayColumnDefinitions.Add(this.ownerClass,this.executionOptionsClass,FenladexCurrentBlockingLocksRFields.Current.lck_sql_hash_value);
            displayColumnDefinitions.Add(this.ownerClass,this.executionOptionsClass,FenladexCurrentBlockingLocksRFields.Current.lck_type_code);
            displayColumnDefinitions.Add(this.ownerClass,this.executionOptionsClass,FenladexCurrentBlockingLocksRFields.Current.lck_type_description);
            displayColumnDefinitions.Add(this.ownerClass,this.executionOptionsClass,FenladexCurrentBlockingLocksRFields.Current.lck_mode_held);
            displayColumnDefinitions.Add(this.ownerClass,this.executionOptionsClass,FenladexCurrentBlockingLocksRFields.Current.lck_mode_requested);
            displayColumnDefinitions.Add(this.ownerClass,this.executionOptionsClass,FenladexCurrentBlockingLocksRFields.Current.lck_blocking_flag);

            return displayColumnDefinitions;
        }

        /// <summary>
        /// Returns the fields on the default set as displayed.
        /// </summary>
        /// <returns>List of ordered fields.</returns>
        public override DatabaseColumnList GetDefaultFields()
        {
            // Delegates to the static version so callers without an instance get the same ordered
            // field list.
            return SessionLockList.GetDefaultFieldsStatic();
        }

        /// <summary>
        /// Returns the fields on the default set as displayed.
        /// </summary>
        /// <returns>List of ordered fields.</returns>
        public static DatabaseColumnList GetDefaultFieldsStatic()
        {
            // A throwaway instance is built only to run GetColumnDefinitions, so the default
            // fields always match the display columns defined above. Building one costs a full
            // list construction.
            SessionLockList tableList = new SessionLockList();

            return tableList.ColumnDefinitions.GetFields();
        }

        /// <summary>
        /// Topic in the help files for this view.
        /// </summary>
        public override string HelpTopic
        {
            // Key into the help files. It must match the topic name there, or help cannot be found
            // for this view.
            get { return "fenladex_producer_session_lock_list"; }
        }

        /// <summary>
        /// Gets the view summary form using a view of record in the list.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <returns>The view used for detail display and entry.</returns>
        protected override ISummaryBaseForm CreateSummaryForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Returns null, so a lock row has no summary form to open from this list.
            return null;
        }

        /// <summary>
        /// Gets the view detail form using a view of record in the list.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <returns>The view used for detail display and entry.</returns>
        protected override IDetailsEditBaseForm CreateAddEditForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Returns null, so no add or edit form is offered, and the lock list stays
            // display-only.
            return null;
        }

        /// <summary>
        /// Returns the base title for forms to be shown in this list.
        /// </summary>
        public override string BaseTitle
        {
            get
            {
                // The title text comes from the current translations, so it follows the user's
                // language rather than being fixed here.
                return DataContext.Current.Translations.fenladex_locks;
            }
        }
    }
}
