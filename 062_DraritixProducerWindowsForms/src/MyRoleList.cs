using System.Collections.Generic;
using Infragistics.Win.UltraWinGrid;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Properties;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// List screen for FenladexMyRolesR.
    /// </summary>
    public class MyRoleList : ListBase<FenladexMyRolesRCollection, FenladexMyRolesREntity, FenladexMyRolesRFactory, FenladexMyRolesRFields, FenladexMyRolesRRelations, FenladexMyRolesREntityInformation>
    {
        /// <summary>
        /// Defines the columns shown in the list.
        /// </summary>
        /// <returns></returns>
        protected override DisplayColumnDefinitionCollection GetColumnDefinitions()
        {
            // Only the code and description of a role are listed; this list is read only and has
            // no summary or edit form.
            var columnDefinitions = new DisplayColumnDefinitionCollection();

            columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexMyRolesRFields.Current.rle_code);
            columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexMyRolesRFields.Current.rle_description);

            return columnDefinitions;
        }

        /// <summary>
        /// Help topic of this list.
        /// </summary>
        public override string HelpTopic => "fenladex_producer_my_role_list";

        /// <summary>
        /// Create an instance of your summary screen
        /// </summary>
        /// <param name="owner">global state object instance</param>
        /// <param name="executionOptions">execution options</param>
        /// <returns></returns>
        protected override ISummaryBaseForm CreateSummaryForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Returning null means this list has no summary form to open for a role.
            return null;
        }

        /// <summary>
        /// Create an instance of your edit screen
        /// </summary>
        /// <param name="owner">global state object instance</param>
        /// <param name="executionOptions">execution options</param>
        /// <returns></returns>
        protected override IDetailsEditBaseForm CreateAddEditForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Returning null means there is no add or edit form, so the user's roles can be viewed
            // here but not changed.
            return null;
        }
    }
}
