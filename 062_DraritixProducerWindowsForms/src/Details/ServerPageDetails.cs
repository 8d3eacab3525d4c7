/*
 * Defines the details editor for the server-page view. It follows the same pattern as the
 * role-function editor, but has five fields and no icon override. A static constructor fills one
 * shared cell definition collection with a single column. Each instance passes that collection and
 * the view name to the base class. The overrides give a fixed help topic, new edit and summary
 * forms, and a privilege check when the document is set up.
 */
#region Imports

using System.Windows.Forms;

#endregion Imports

namespace Draritix.Producer.Windows.Forms.Details
{
    /// <summary>
    /// Details editor for server page.
    /// Inherits from <see cref="DetailsBase{TCollection, TEntity, TFactory, TFields, TRelations}"/>.
    /// </summary>
    public class ServerPageDetails : DetailsBase <Draritix.Producer.Data.FenladexServerPagesVCollection, Draritix.Producer.Data.FenladexServerPagesVEntity, Draritix.Producer.Data.FenladexServerPagesVFactory, Draritix.Producer.Data.FenladexServerPagesVFields, Draritix.Producer.Data.FenladexServerPagesVRelations>
    {
        /// <summary>
        /// Set only in the static constructor and passed unchanged to the base constructor of every
        /// instance.
        /// </summary>
        private static DetailsCellDefinitionCollection cellDefinitions;

        static ServerPageDetails()
        {
            cellDefinitions = new DetailsCellDefinitionCollection();

            {
                // The single column in the default group holds the five fields in the order they
                // are added.
                DetailsColumnDefinition columnDefinition = cellDefinitions.DefaultGroup.Add();

                // The first field is the only one with NoDuplicates added to SummaryOnly.
                columnDefinition.Add(Draritix.Producer.Data.FenladexServerPagesVFields.Current.apn_code, null, null, DetailsFieldOptions.SummaryOnly | DetailsFieldOptions.NoDuplicates, null);
                columnDefinition.Add(Draritix.Producer.Data.FenladexServerPagesVFields.Current.spe_code, null, null, DetailsFieldOptions.SummaryOnly, null);
                columnDefinition.Add(Draritix.Producer.Data.FenladexServerPagesVFields.Current.spe_description, null, null, DetailsFieldOptions.SummaryOnly, null);
                columnDefinition.Add(Draritix.Producer.Data.FenladexServerPagesVFields.Current.spe_specification, null, null, DetailsFieldOptions.SummaryOnly, null);
                columnDefinition.Add(Draritix.Producer.Data.FenladexServerPagesVFields.Current.spe_documentation, null, null, DetailsFieldOptions.SummaryOnly, null);

            }
        }


        /// <summary>
        /// Constructor.
        /// </summary>
        public ServerPageDetails() : base(cellDefinitions, "FENLADEX_SERVER_PAGES_V")
        {
        }

        /// <inheritdoc />
        public override string HelpTopic
        {
            get
            {
                return "ServerPage_Details";
            }
        }

        /// <inheritdoc />
        protected override IDetailsEditBaseForm CreateEditForm()
        {
            // A new edit form is created on every call.
            return new ServerPageEditForm();
        }

        /// <inheritdoc />
        protected override ISummaryBaseForm CreateSummaryForm()
        {
            return new ServerPageSummaryForm();
        }

        /// <inheritdoc />
        protected override void InitializeDocument()
        {
            try
            {
                bool isAdded = false;

                // The view name here matches the one given to the base constructor.
                UtilityBase.Current.IsUserPrivileged("FENLADEX_SERVER_PAGES_V", out isAdded);
            }
            catch (System.Exception exception)
            {
                // Exceptions are sent to the shared handler, so they do not propagate out of
                // document initialization.
                UtilityBase.Current.HandleUnexpectedException(exception, true);
            }
        }
    }
}
