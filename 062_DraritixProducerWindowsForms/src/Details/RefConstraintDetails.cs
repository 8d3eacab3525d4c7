/*
 * Defines the details view for referential constraint records. A static constructor builds one set
 * of cell definitions, a single column listing the constraint's name, role, sorting order, from
 * and to sides, flags and documentation. Every instance passes that set and the "RefConstraint"
 * key to DetailsBase. Overrides supply the help topic, the small icon, and factory methods for new
 * edit and summary forms. InitializeDocument queries the privilege check for "RefConstraint" and
 * hands any exception to the shared handler, so the exception does not leave the method.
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
    public class RefConstraintDetails : DetailsBase<FenladexRefConstraintsVCollection, FenladexRefConstraintsVEntity, FenladexRefConstraintsVFactory, FenladexRefConstraintsVFields, FenladexRefConstraintsVRelations>
    {
        /// <summary>
        /// Filled once by the static constructor and passed unchanged to the base by every
        /// instance, so all RefConstraintDetails objects share this one collection.
        /// </summary>
        private static DetailsCellDefinitionCollection cellDefinitions;

        /// <summary>
        /// Runs once before the type is first used, so cellDefinitions is complete before any
        /// instance constructor hands it to the base.
        /// </summary>
        static RefConstraintDetails()
        {
            cellDefinitions = new DetailsCellDefinitionCollection();

            // Every field goes into this one column of the default group, in the order of the Add
            // calls below.
            DetailsColumnDefinition colGeneral = cellDefinitions.DefaultGroup.Add();

            colGeneral
                .Add(FenladexRefConstraintsVFields.Current.rct_name
                , null, null, DetailsFieldOptions.None
                );

            colGeneral
                .Add(FenladexRefConstraintsVFields.Current.rct_role_code
                , null, null, DetailsFieldOptions.None
                );

            colGeneral
                .Add(FenladexRefConstraintsVFields.Current.rct_sorting_order
                , null, null, DetailsFieldOptions.None
                );

            // The from-side fields come first, in the order apn, tbe, tcn and role label.
            colGeneral
                .Add(FenladexRefConstraintsVFields.Current.apn_from_code
                , null, null, DetailsFieldOptions.None
                );

            colGeneral
                .Add(FenladexRefConstraintsVFields.Current.tbe_from_code
                , null, null, DetailsFieldOptions.None
                );

            colGeneral
                .Add(FenladexRefConstraintsVFields.Current.tcn_from_name
                , null, null, DetailsFieldOptions.None
               );
            colGeneral
                .Add(FenladexRefConstraintsVFields.Current.rct_role_label_from
                , null, null, DetailsFieldOptions.None
                );
            // The to-side fields follow in the same order as the from side, so the two halves line
            // up field for field.
            colGeneral
                .Add(FenladexRefConstraintsVFields.Current.apn_to_code
                , null, null, DetailsFieldOptions.None
                );

            colGeneral
                .Add(FenladexRefConstraintsVFields.Current.tbe_to_code
                , null, null, DetailsFieldOptions.None
                );

            colGeneral
                .Add(FenladexRefConstraintsVFields.Current.tcn_to_name
                , null, null, DetailsFieldOptions.None
                );

            colGeneral
                .Add(FenladexRefConstraintsVFields.Current.rct_role_label_to
                , null, null, DetailsFieldOptions.None
                );

            colGeneral
                .Add(FenladexRefConstraintsVFields.Current.rct_create_flag
                , null, null, DetailsFieldOptions.None
                );

            colGeneral
                .Add(FenladexRefConstraintsVFields.Current.rct_display_flag
                , null, null, DetailsFieldOptions.None
                ); 

            colGeneral
                .Add(FenladexRefConstraintsVFields.Current.rct_documentation
                , null, null, DetailsFieldOptions.None
                );
        }

        /// <summary>
        /// Does no per-instance setup; the shared definitions and the "RefConstraint" key are all
        /// the base receives.
        /// </summary>
        public RefConstraintDetails()
            : base(cellDefinitions, "RefConstraint")
        { }

        public override string HelpTopic
        { get { return "ref_constraint"; } }

        /// <summary>
        /// Builds a fresh form on each call, so callers never share an edit form instance.
        /// </summary>
        protected override IDetailsEditBaseForm CreateEditForm()
        {
            return new RefConstraintEditForm();
        }

        protected override ISummaryBaseForm CreateSummaryForm()
        {
            return new RefConstraintSummaryForm();
        }

        protected override void InitializeDocument()
        {
            try
            {
                bool hasRightsDefault = false;
                // Uses the same "RefConstraint" key that the constructor gives the base.
                bool hasRights = UtilityBase.Current.IsUserPrivileged("RefConstraint", out hasRightsDefault);

                if (hasRights)
                {
                }
            }
            catch (Exception ex)
            {
                // The catch hands the exception to the shared handler with false as its second
                // argument and throws nothing itself, so InitializeDocument returns normally even
                // when the privilege check fails.
                bool rethrow = UtilityBase.Current.HandleUnexpectedException(ex, false);
            }
        }

        public override System.Drawing.Image IconSmall
        {
            get
            {
                // Reads the 16-pixel image from the project's resources on each access.
                return Draritix.Producer.Windows.Forms.Properties.Resources.referential_constraint_16;
            }
        }
    }
}
