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
using Draritix.Windows.Forms.Integration.Controls;
using Draritix.Windows.Forms.Integration.Interfaces;
using Draritix.Producer.Windows.Forms.Properties;
using Draritix.Windows.Base;
using Draritix.Windows.Shared.Base;

namespace Draritix.Producer.Windows.Forms.Lists
{
    /// <summary>
    /// Selection form of all Codes.
    /// </summary>
    public class CodeList :
        ListBase<FenladexCodesVCollection, FenladexCodesVEntity, FenladexCodesVFactory, FenladexCodesVFields, FenladexCodesVRelations>,
        IDataSourceEntityToCollection<FenladexCodesVCollection, FenladexCodesVEntity, FenladexCodesVFactory, FenladexCodesVFields, FenladexCodesVRelations>,
        IGenericUIComponent
    {
        /// <summary>
        /// Shared by every CodeList instance. The static constructor fills it once, before the
        /// first instance passes it to the base constructor.
        /// </summary>
        private static ColumnDefinitionCollection columnDefinitions;

        /// <summary>
        /// The order of the Add calls is the order the columns are defined in. Code and description
        /// can be filtered by the user; documentation and icon URL appear only in the details.
        /// </summary>
        static CodeList()
        {
            columnDefinitions = new ColumnDefinitionCollection();

            // FilterUser lets the user filter the grid on this column. The four nulls leave the
            // remaining column settings unset.
            columnDefinitions.
                Add(
                    FenladexCodesVFields.Current.cde_code,
                    null,
                    null,
                    null,
                    null,
                    ColumnOptions.FilterUser
                );

            columnDefinitions.
                Add(
                    FenladexCodesVFields.Current.cde_description,
                    null,
                    null,
                    null,
                    null,
                    ColumnOptions.FilterUser
                );

            // OnDetails keeps this column in the detail view rather than among the filterable
            // columns.
            columnDefinitions.
                Add(
                    FenladexCodesVFields.Current.cde_documentation,
                    null,
                    null,
                    null,
                    null,
                    ColumnOptions.OnDetails
                );

            columnDefinitions.
                Add(
                    FenladexCodesVFields.Current.cde_icon_url,
                    null,
                    null,
                    null,
                    null,
                    ColumnOptions.OnDetails
                );
        }

        /// <summary>
        /// Initializes a new instance of the CodeList class.
        /// </summary>
        public CodeList()
            : base(columnDefinitions, "72087058250054559148-1")
        { }

        /// <summary>
        /// Language independent help topic identification.
        /// </summary>
        public override string HelpTopic
        {
            // This help topic key is a different string from the one passed to the base
            // constructor. The two are not interchangeable.
            get { return "72038058250054559148-2"; }
        }

        /// <summary>
        /// Create the summary display form.
        /// </summary>
        /// <returns>A form to display information on one record.</returns>
        protected override ISummaryBaseForm CreateSummaryForm()
        {
            // A new summary form is built on every call, so no state is kept between displays.
            return new CodeSummaryForm();
        }

        /// <summary>
        /// Creates the add/edit form for single records.
        /// </summary>
        /// <returns>A form for adding/editing one record.</returns>
        protected override IDetailsEditBaseForm CreateAddEditForm()
        {
            // A new add/edit form is built on every call, so each edit starts from a fresh form.
            return new CodeEditForm();
        }

        /// <summary>
        /// Sets the data source for the items to the specified data item.
        /// </summary>
        /// <param name="code">The data item whose children should be shown in the list.</param>
        /// <param name="relation">The relation in the specified item.</param>
        /// <param name="dataItem">Data item that owns the listed sub-items.</param>
        public void SetDataSource(FenladexCodesVEntity code, EntityRelation relation = null, object dataItem = null)
        {
            // Any failure while binding is routed to the shared handler instead of reaching the
            // caller. The list may then stay on its previous source.
            try
            {
                // relation and dataItem default to null, so a caller can pass only the code.
                SetDataSourceObject(code, relation, dataItem);
            }
            catch (Exception exc)
            {
                UtilityBase.Current.HandleUnexpectedException(exc , UtilityBase.ShowProductionErrors, write : UtilityBase.LogErrors);
            }
        }

        /// <summary>
        /// Default list on main entity.
        /// </summary>
        /// <param name="source">The source entity.</param>
        /// <returns>A filter on the main entity.</returns>
        public FilterObject Convert(FenladexCodesVEntity source)
        {
            // A null source gives a null filter rather than an empty one, so callers must check
            // for null.
            if (source == null)
            {
                return null;
            }

            // An entity that has no id yet, such as an unsaved one, cannot be matched, so it also
            // gives a null filter.
            if (!source.cde_id.HasValue)
            {
                return null;
            }

            FilterObject filterObject = new FilterObject();

            // This narrows the list to exactly one code, selected by its id.
            filterObject.
                Add(
                    FenladexCodesVFields.Current.cde_id,
                    CompareOperator.Equals,
                    source.cde_id);

            // The sort by code has no effect on which rows match, since the id filter allows at
            // most one row.
            filterObject.
                AddSort(
                    FenladexCodesVFields.Current.cde_code);

            return filterObject;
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
                // This asks whether the user holds the view privilege for codes. The result and
                // the out flag are kept only in locals inside this method.
                bool found              = UtilityBase.Current.IsUserPrivileged("fenladex$cde_s", out showIndeedDisabled);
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
                return Resources.folder_frm_cde_all;
            }
        }

        /// <summary>
        /// Base title.
        /// </summary>
        public override string BaseTitle
        {
            // The title comes from the current translations, so it follows the active language.
            get { return DataContext.Current.Translations.fenladex_codes; }
        }
    }
}
