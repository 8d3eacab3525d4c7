/*
 * Defines the details view for role records. It follows the same pattern as the other details
 * classes: a static constructor fills one shared column of role fields (code, description, group
 * and flag fields, documentation), and each instance passes it with the "Role" key to DetailsBase.
 * Overrides give the help topic, icon, and new edit and summary forms. InitializeDocument checks
 * the "Role" privilege and sends any exception to the shared handler.
 */
using System;
using System.Drawing;

using Draritix.Data;
using Draritix.Windows.Forms;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;
using Draritix.Producer.Windows.Forms.Details;
using Draritix.Producer.Windows.Forms.Editor;
using Draritix.Configuration;
using Draritix.Producer.Windows.Forms.Properties;

namespace Draritix.Producer.Windows.Forms.Details
{
    public class RoleDetails : DetailsBase<FenladexRolesVCollection, FenladexRolesVEntity, FenladexRolesVFactory, FenladexRolesVFields, FenladexRolesVRelations>
    {
        /// <summary>
        /// Built once in the static constructor and handed unchanged by every instance to the base.
        /// </summary>
        private static DetailsCellDefinitionCollection cellDefinitions;

        static RoleDetails()
        {
            cellDefinitions = new DetailsCellDefinitionCollection();

            // Fields land in this single default-group column in the order of the Add calls below.
            DetailsColumnDefinition colGeneral = cellDefinitions.DefaultGroup.Add();

            colGeneral
                .Add(FenladexRolesVFields.Current.rle_code
                , null, null, DetailsFieldOptions.None
                );

            colGeneral
                .Add(FenladexRolesVFields.Current.rle_description
                , null, null, DetailsFieldOptions.None
                );

            colGeneral
                .Add(FenladexRolesVFields.Current.rle_ldap_group
                , null, null, DetailsFieldOptions.None
                );

            colGeneral
                .Add(FenladexRolesVFields.Current.rle_change_all_apn_flag
                , null, null, DetailsFieldOptions.None
                );

            colGeneral
                .Add(FenladexRolesVFields.Current.rle_see_all_apn_flag
                , null, null, DetailsFieldOptions.None
                );

            colGeneral
                .Add(FenladexRolesVFields.Current.rle_ldap_group
                , null, null, DetailsFieldOptions.None
                );

            colGeneral
                .Add(FenladexRolesVFields.Current.rle_documentation
                , null, null, DetailsFieldOptions.None
                );
        }

        /// <summary>
        /// The "Role" key here matches the key used by the privilege check in InitializeDocument.
        /// </summary>
        public RoleDetails()
            : base(cellDefinitions, "Role")
        { }

        public override string HelpTopic
        { get { return "role"; } }

        protected override IDetailsEditBaseForm CreateEditForm()
        {
            // Returns a new form on every call; no form instance is reused.
            return new RoleEditForm();
        }

        protected override ISummaryBaseForm CreateSummaryForm()
        {
            return new RoleSummaryForm();
        }

        protected override void InitializeDocument()
        {
            try
            {
                bool hasRightsDefault = false;
                bool hasRights = UtilityBase.Current.IsUserPrivileged("Role", out hasRightsDefault);

                if (hasRights)
                {
                }
            }
            catch (Exception ex)
            {
                // The exception is passed to the handler with false and not thrown again here, so
                // the method returns normally after a failure.
                bool rethrow = UtilityBase.Current.HandleUnexpectedException(ex, false);
            }
        }

        public override System.Drawing.Image IconSmall
        {
            get
            {
                // Reads the image from the project's resources on each access.
                return Draritix.Producer.Windows.Forms.Properties.Resources.frm_rle_all;
            }
        }
    }
}
