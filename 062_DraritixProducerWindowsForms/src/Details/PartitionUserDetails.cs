using System;
using System.Windows.Forms;
using System.Drawing;

using Draritix.Windows.Forms;
using Draritix.Data;
using Draritix.Producer.Explorer.Properties;
using Draritix.Producer.Windows;

using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms.Details
{
    /// <summary>
    /// Implementation of the DetailsBase for the PartitionUserEntity entity.
    /// </summary>
    public class PartitionUserDetails : DetailsBase<FenladexPartitionUsersVCollection, FenladexPartitionUsersVEntity, FenladexPartitionUsersVFactory, FenladexPartitionUsersVFields, FenladexPartitionUsersVRelations>
    {

        #region Class Member Declarations

        /// <summary>
        /// Shared by every instance; it is built once in the static constructor and passed to the
        /// base constructor, so later changes affect all panels of this type.
        /// </summary>
        private static DetailsCellDefinitionCollection cellDefinitions;

        #endregion //Class Member Declarations

        #region Class Constructor

        /// <summary>
        /// Runs once before the first instance is created, so the definitions exist before the
        /// instance constructor hands them to the base class.
        /// </summary>
        static PartitionUserDetails() {

          cellDefinitions = new DetailsCellDefinitionCollection();

          // All five fields go into a single column of the default group.
          DetailsColumnDefinition BaseGroup = cellDefinitions.DefaultGroup.Add();
          // Every field is added with the KeyCell option and its remaining arguments left null.
          // They show in the order they are added: partition number, user code, logon code, name,
          // documentation.
          DetailsFieldDefinition ptn_partition_number = BaseGroup.Add(FenladexPartitionUsersVFields.Current.ptn_partition_number, null, null, DetailsFieldOptions.KeyCell, null, null, null, null);
          DetailsFieldDefinition usr_code = BaseGroup.Add(FenladexPartitionUsersVFields.Current.usr_code, null, null, DetailsFieldOptions.KeyCell, null, null, null, null);
          DetailsFieldDefinition usr_logon_code = BaseGroup.Add(FenladexPartitionUsersVFields.Current.usr_logon_code, null, null, DetailsFieldOptions.KeyCell, null, null, null, null);
          DetailsFieldDefinition usr_name = BaseGroup.Add(FenladexPartitionUsersVFields.Current.usr_name, null, null, DetailsFieldOptions.KeyCell, null, null, null, null);
          DetailsFieldDefinition pur_documentation = BaseGroup.Add(FenladexPartitionUsersVFields.Current.pur_documentation, null, null, DetailsFieldOptions.KeyCell, null, null, null, null);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public PartitionUserDetails() : base(cellDefinitions, "Draritix.Producer.Windows.Forms.Details.PartitionUserDetails") {
        }

        #endregion //Class Constructor

        #region Overridden Methods and Properties
        /// <summary>
        /// Gets the HelpTopic for this form.
        /// </summary>
        /// <value>HTML help topic for the details form.</value>
        public override string HelpTopic
        {
            // The name of the help page that this panel links to.
            get { return "View_PartitionUser_Description.html"; }
        }

        /// <summary>
        /// Creates a new edit form for this details form.
        /// </summary>
        /// <returns>An edit form.</returns>
        protected override IDetailsEditBaseForm CreateEditForm()
        {
            return new PartitionUserEditForm();
        }

        /// <summary>
        /// Creates a new summary form for this details form.
        /// </summary>
        /// <returns>A summary form.</returns>
        protected override ISummaryBaseForm CreateSummaryForm()
        {
            return new PartitionUserSummaryForm();
        }

        /// <summary>
        /// Initializes the document.
        /// </summary>
        protected override void InitializeDocument()
        {
            try
            {
              bool webAccess = false;
              // The privilege result and the webAccess flag are both only stored in locals and
              // never read, so this call changes nothing on the panel apart from any effect inside
              // the call itself.
              bool priviliged = UtilityBase.Current.IsUserPrivileged("Draritix.Producer.Windows.Forms.Details.PartitionUserDetails", out webAccess);
            }
            catch (Exception ex)
            {
              // Any exception from the privilege check is passed to the shared handler and not
              // rethrown, so the panel still opens. The handler's return value is ignored.
              bool l2Handled = UtilityBase.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Gets the icon for this form.
        /// </summary>
        /// <value>Icon for the details form.</value>
        public override Image IconSmall
        {
            get
            {
                // No small icon is supplied for this panel.
                return null;
            }
        }
        #endregion //Overridden Properties
  }

}
