using System;
using System.Drawing;

using Draritix.Data;
using Draritix.Producer.Windows.Forms.Properties;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms.Lists
{
    /// <summary>
    /// Container for type-safe movement between forms.
    /// </summary>
    public class RoleList : ListBase<FenladexRolesVCollection, FenladexRolesVEntity, FenladexRolesVFactory, FenladexRolesVFields, FenladexRolesVRelations>
    {
        /// <summary>
        /// Built once in the static constructor and shared by every RoleList instance.
        /// </summary>
        private static ColumnDefinitionCollection columnDefinitions;

        static RoleList()
        {
            RoleList.columnDefinitions = new ColumnDefinitionCollection();
            // Column order on screen follows this sequence: code, description, directory group,
            // change-all flag, see-all flag, documentation.
            RoleList.columnDefinitions.Add(FenladexRolesVFields.Current.rle_code, null, null, null, null, ColumnOptions.None, null, null, false, false, false, null, null, null, null, null, null, null, null, null, null, null);
            RoleList.columnDefinitions.Add(FenladexRolesVFields.Current.rle_description, null, null, null, null, ColumnOptions.None, null, null, false, false, false, null, null, null, null, null, null, null, null, null, null, null);
            RoleList.columnDefinitions.Add(FenladexRolesVFields.Current.rle_ldap_group, null, null, null, null, ColumnOptions.None, null, null, false, false, false, null, null, null, null, null, null, null, null, null, null, null);
            RoleList.columnDefinitions.Add(FenladexRolesVFields.Current.rle_change_all_apn_flag, null, null, null, null, ColumnOptions.None, null, null, false, false, false, null, null, null, null, null, null, null, null, null, null, null);
            RoleList.columnDefinitions.Add(FenladexRolesVFields.Current.rle_see_all_apn_flag, null, null, null, null, ColumnOptions.None, null, null, false, false, false, null, null, null, null, null, null, null, null, null, null, null);
            RoleList.columnDefinitions.Add(FenladexRolesVFields.Current.rle_documentation, null, null, null, null, ColumnOptions.None, null, null, false, false, false, null, null, null, null, null, null, null, null, null, null, null);
        }

        /// Constructor.
        public RoleList()
            : base(RoleList.columnDefinitions, "role")
        {
        }

        /// <summary>
        /// Help topic ID to display when user presses Help button.
        /// </summary>
        public override string HelpTopic 
        { 
            // Help topic key passed to the help system; it must match an existing topic for the
            // Help button to open the right page.
            get { return @"use_security_roles"; }
        }
        
        /// <summary>
        /// Create a new summary form for this this type of record.
        /// </summary>
        /// <returns>Summary form for this type of record</returns>
        protected override ISummaryBaseForm CreateSummaryForm()
        {
            return new RoleSummaryForm();
        }

        /// <summary>
        /// Create a new edit form for this this type of record.
        /// </summary>
        /// <returns>Edit form for this type of record</returns>
        protected override IDetailsEditBaseForm CreateAddEditForm()
        {
            return new RoleEditForm();
        }

        /// <summary>
        /// Allows some initialization of document properties after creation
        /// </summary>
        protected override void InitializeDocument()
        {
            // The empty try block has no effect; code added here gets routed to the shared
            // exception handler.
            try
            {
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex, false, null, true, string.Empty);
            }
        }

        public override Image IconSmall
        {
            get { return Resources.folder_frm_rle_all; }
        }

        public override string BaseTitle
        {
            get {
                // Title comes from the translation table, so it follows the current language of
                // the data context.
                return DataContext.Current.Translations.fenladex_roles;
            }
        }
    }

}
