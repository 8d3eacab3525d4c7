/*
 * Defines the details editor for the role-function view. A static constructor builds one cell
 * definition collection, a single column of four fields, and every instance passes that collection
 * with the view name to the base class. The overrides supply a fixed help topic, new edit and
 * summary forms, a small icon from resources, and a document setup step that runs a privilege
 * check for the same view name.
 */
#region Imports

using System.Drawing;
using System.Windows.Forms;

#endregion Imports

namespace Draritix.Producer.Windows.Forms.Details
{
    /// <summary>
    /// Details editor for role function.
    /// Inherits from <see cref="DetailsBase{TCollection, TEntity, TFactory, TFields, TRelations}"/>.
    /// </summary>
    public class RoleFunctionDetails : DetailsBase <Draritix.Producer.Data.FenladexRoleFunctionsVCollection, Draritix.Producer.Data.FenladexRoleFunctionsVEntity, Draritix.Producer.Data.FenladexRoleFunctionsVFactory, Draritix.Producer.Data.FenladexRoleFunctionsVFields, Draritix.Producer.Data.FenladexRoleFunctionsVRelations>
    {
        /// <summary>
        /// Filled once by the static constructor and then shared by all instances, since the
        /// instance constructor hands this same object to the base class.
        /// </summary>
        private static DetailsCellDefinitionCollection cellDefinitions;

        /// <summary>
        /// This runs before the first instance is built, so cellDefinitions is already filled when
        /// the base constructor receives it.
        /// </summary>
        static RoleFunctionDetails()
        {
            cellDefinitions = new DetailsCellDefinitionCollection();
            
            {
                // All four fields go into one column of the default group, in the order they are
                // added below.
                DetailsColumnDefinition columnDefinition = cellDefinitions.DefaultGroup.Add();

                // Only this first field combines NoDuplicates with SummaryOnly; the other three
                // use SummaryOnly alone.
                columnDefinition.Add(Draritix.Producer.Data.FenladexRoleFunctionsVFields.Current.ftn_code, null, null, DetailsFieldOptions.SummaryOnly | DetailsFieldOptions.NoDuplicates, null);
                columnDefinition.Add(Draritix.Producer.Data.FenladexRoleFunctionsVFields.Current.rle_code, null, null, DetailsFieldOptions.SummaryOnly, null);
                columnDefinition.Add(Draritix.Producer.Data.FenladexRoleFunctionsVFields.Current.rfn_changes_allowed_flag, null, null, DetailsFieldOptions.SummaryOnly, null);
                columnDefinition.Add(Draritix.Producer.Data.FenladexRoleFunctionsVFields.Current.rfn_documentation, null, null, DetailsFieldOptions.SummaryOnly, null);

            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public RoleFunctionDetails() : base(cellDefinitions, "FENLADEX_ROLE_FUNCTIONS_V")
        {
        }

        /// <inheritdoc />
        public override string HelpTopic
        {
            get
            {
                return "RoleFunction_Details";
            }
        }

        /// <inheritdoc />
        protected override IDetailsEditBaseForm CreateEditForm()
        {
            // Each call returns a new form instance rather than reusing one.
            return new RoleFunctionEditForm();
        }

        /// <inheritdoc />
        protected override ISummaryBaseForm CreateSummaryForm()
        {
            return new RoleFunctionSummaryForm();
        }

        /// <inheritdoc />
        protected override void InitializeDocument()
        {
            try
            {
                bool isAdded = false;

                // Checks privileges for the same view name that the constructor passes to the base
                // class.
                UtilityBase.Current.IsUserPrivileged("FENLADEX_ROLE_FUNCTIONS_V", out isAdded);
            }
            catch (System.Exception exception)
            {
                // Any exception from the privilege check goes to the shared handler instead of
                // leaving InitializeDocument.
                UtilityBase.Current.HandleUnexpectedException(exception, true);
            }
        }

        /// <inheritdoc />
        public override Image IconSmall
        {
            get
            {
                return Draritix.Producer.Windows.Forms.Properties.Resources.role_function_16;
            }
        }
    }
}
