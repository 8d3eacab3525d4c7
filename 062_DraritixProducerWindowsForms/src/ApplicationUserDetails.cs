/*
 * Builds a details view for application-user records on the generic DetailsBase, typed by the
 * view's collection, entity, factory, fields and relations classes. A static constructor builds
 * one shared set of cell definitions, putting four fields into a single column of the default
 * group. Each instance passes that set and the name "ApplicationUser" to the base. Overrides
 * supply the help topic, the small icon, and new edit and summary forms.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Draritix.Windows.Forms;
using Draritix.Producer.Data;

using Lookups;

namespace Draritix.Producer.Windows.Forms
{
    public class ApplicationUserDetails
        : DetailsBase<FenladexApplicationUsersVCollection,FenladexApplicationUsersVEntity,FenladexApplicationUsersVFactory,FenladexApplicationUsersVFields,FenladexApplicationUsersVRelations>
     {
        /// <summary>
        /// Shared by all instances and filled once by the static constructor, which runs before any
        /// instance constructor, so the base never receives a partly built set.
        /// </summary>
        private static DetailsCellDefinitionCollection cellDefinitions;

        static ApplicationUserDetails()
        {
            cellDefinitions = new DetailsCellDefinitionCollection();

            DetailsColumnDefinition cdc;
            DetailsFieldDefinition fdc;

            cdc = cellDefinitions.DefaultGroup.Add();
            // Each field's options value is read from embedded data by offset; the offsets rise by
            // four, one Int32 per field.
            fdc = cdc.Add(Producer.Data.FenladexApplicationUsersVFields.Current.usr_code,
                null,
                null,
                (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(25420));

            fdc = cdc.Add(Producer.Data.FenladexApplicationUsersVFields.Current.apn_code,
                null,
                null,
                (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(25424));

            fdc = cdc.Add(Producer.Data.FenladexApplicationUsersVFields.Current.aur_changes_allowed_flag,
                null,
                null,
                (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(25428));

            fdc = cdc.Add(Producer.Data.FenladexApplicationUsersVFields.Current.aur_documentation,
                null,
                null,
                (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(25432));
        }

        public ApplicationUserDetails()
            : base(cellDefinitions, "ApplicationUser")
        {
        }

        public override string HelpTopic
        {
            get { return "Application_User"; }
        }

        /// <summary>
        /// Each call returns a new form instance, not a cached one.
        /// </summary>
        protected override IDetailsEditBaseForm CreateEditForm()
        {
            return new ApplicationUserEditForm();
        }

        protected override ISummaryBaseForm CreateSummaryForm()
        {
            return new ApplicationUserSummaryForm();
        }

        protected override void InitializeDocument()
        {
            try
            {
                bool accessAllowed = false;
                // Checks the "ApplicationUser" privilege; the out parameter receives the access
                // result.
                bool protect =
                    UtilityBase.Current.IsUserPrivileged(
                        "ApplicationUser",
                        out accessAllowed);
                if (protect)
                {
                }
            }
            catch (Exception ex)
            {
                // Suppress error to prevent endless loop in case of exceptions in
                // base initializer.
                UtilityBase.Current.HandleUnexpectedException(
                    ex,
                    true,
                    null,
                    false,
                    StringHolder.Value);
            }
        }

        public override Image IconSmall
        {
            get { return Properties.Resources.application_user_16; }
        }
    }
}
