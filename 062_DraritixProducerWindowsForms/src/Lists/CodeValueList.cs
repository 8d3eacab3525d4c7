using System;
using System.Drawing;
using Draritix.Configuration;
using Draritix.Configuration.Hierarchy;
using Draritix.Data;
using Draritix.Data.Patterns;
using Draritix.Data.Patterns.Model;
using Draritix.Producer.Data;
using Draritix.Scripting.Base;
using Draritix.Scripting.Core;
using Draritix.Windows.Forms.Integration;
using Draritix.Windows.Forms.Integration.Interfaces;
using Draritix.Producer.Windows.Forms.Properties;
using Draritix.SqlServer.GeneratorAssets.Windows.Forms.Utilities.SummaryForm;
using Draritix.Windows.Base;
using Draritix.Windows.Shared.Base;

namespace Draritix.Producer.Windows.Forms.Lists
{
    /// <summary>
    /// Selection form of all CodeValues.
    /// </summary>
    public class CodeValueList :
        ListBase<FenladexCodeValuesVCollection, FenladexCodeValuesVEntity, FenladexCodeValuesVFactory, FenladexCodeValuesVFields, FenladexCodeValuesVRelations>
    {
        /// <summary>
        /// Shared by every CodeValueList instance. The static constructor fills it once, before the
        /// first instance passes it to the base constructor.
        /// </summary>
        private static ColumnDefinitionCollection columnDefinitions;
        /// <summary>
        /// The parent code column comes first, followed by the value's code and description. All
        /// three can be filtered by the user. Sorting order, icon URL and documentation appear only
        /// in the details.
        /// </summary>
        static CodeValueList()
        {
            columnDefinitions = new ColumnDefinitionCollection();

            // Showing the parent code lets the user filter values by the code they belong to.
            columnDefinitions.
                Add(
                    FenladexCodeValuesVFields.Current.cde_code,
                    null,
                    null,
                    null,
                    null,
                    ColumnOptions.FilterUser
                );

            columnDefinitions.
                Add(
                    FenladexCodeValuesVFields.Current.cve_code,
                    null,
                    null,
                    null,
                    null,
                    ColumnOptions.FilterUser
                );

            columnDefinitions.
                Add(
                    FenladexCodeValuesVFields.Current.cve_description,
                    null,
                    null,
                    null,
                    null,
                    ColumnOptions.FilterUser
                );

            // OnDetails keeps the sorting order in the detail view rather than among the
            // filterable columns.
            columnDefinitions.
                Add(
                    FenladexCodeValuesVFields.Current.cve_sorting_order,
                    null,
                    null,
                    null,
                    null,
                    ColumnOptions.OnDetails
                );

            columnDefinitions.
                Add(
                    FenladexCodeValuesVFields.Current.cve_icon_url,
                    null,
                    null,
                    null,
                    null,
                    ColumnOptions.OnDetails
                );

            columnDefinitions.
                Add(
                    FenladexCodeValuesVFields.Current.cve_documentation,
                    null,
                    null,
                    null,
                    null,
                    ColumnOptions.OnDetails
                );
        }

        /// <summary>
        /// Initializes a new instance of the CodeValueList class.
        /// </summary>
        public CodeValueList()
            : base(columnDefinitions, "72179058250054559148-3")
        { }

        /// <summary>
        /// Language independent help topic identification.
        /// </summary>
        public override string HelpTopic
        {
            // This help topic key is a different string from the one passed to the base
            // constructor. The two are not interchangeable.
            get { return "72118058250054559148-4"; }
        }

        /// <summary>
        /// Create the summary display form.
        /// </summary>
        /// <returns>A form to display information on one record.</returns>
        protected override ISummaryBaseForm CreateSummaryForm()
        {
            // A new summary form is built on every call, so no state is kept between displays.
            return new CodeValueSummaryForm();
        }

        /// <summary>
        /// Creates the add/edit form for single records.
        /// </summary>
        /// <returns>A form for adding/editing one record.</returns>
        protected override IDetailsEditBaseForm CreateAddEditForm()
        {
            // A new add/edit form is built on every call, so each edit starts from a fresh form.
            return new CodeValueEditForm();
        }

        /// <summary>
        /// Init the document-specific environment.
        /// </summary>
        protected override void InitializeDocument()
        {
            try
            {
                // Verify there is at least some privileges to see this form.
                //
                bool showIndeedDisabled = false;
                // This asks whether the user holds the view privilege for code values. The result
                // and the out flag are kept only in locals inside this method.
                bool found              = UtilityBase.Current.IsUserPrivileged("fenladex$cve_s", out showIndeedDisabled);
            }
            catch (Exception exc)
            {
                // A failed privilege check goes to the shared handler, so opening the form is not
                // interrupted by an exception.
                UtilityBase.Current.HandleUnexpectedException(exc , UtilityBase.ShowProductionErrors, write : UtilityBase.LogErrors);
            }
        }

        /// <summary>
        /// An icon to describe the list component; associates an actual Icon to the value of
        /// <see cref="Draritix.Windows.Base.IGenericUIComponent.IconPath"/> only used by reference.
        /// </summary>
        public override Image IconSmall
        {
            get
            {
                return Resources.folder_frm_cve_all;
            }
        }

        /// <summary>
        /// Base title.
        /// </summary>
        public override string BaseTitle
        {
            // The title comes from the current translations, so it follows the active language.
            get { return DataContext.Current.Translations.fenladex_code_values ; }
        }
    }
}
