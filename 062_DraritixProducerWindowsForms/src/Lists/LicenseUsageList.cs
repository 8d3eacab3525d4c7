/*
 * Shows license usage records in a list whose column set is built once when the type loads and is
 * shared by every instance. The list can be bound to a license record: that license's lce_id
 * becomes an equality filter on the usage id. It returns null for the help topic, the summary form
 * and the add/edit form. Errors raised while binding go to the shared unexpected-exception handler
 * and are not passed back to the caller.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using Draritix.Windows.Forms;
using Draritix.Producer.Windows.Forms.Menus;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;
using Draritix.Producer.Windows.Forms.Properties;




namespace Draritix.Producer.Windows.Forms.Lists
{
    public class LicenseUsageList : ListBase<FenladexLceUsageRCollection, FenladexLceUsageREntity, FenladexLceUsageRFactory, FenladexLceUsageRFields, FenladexLceUsageRRelations>, IDataSourceEntityToCollection<FenladexLicensesVCollection, FenladexLicensesVEntity, FenladexLicensesVFactory, FenladexLicensesVFields, FenladexLicensesVRelations>, IGenericUIComponent
    {
  		/// <summary>
  		/// Filled once by the static constructor and handed to each instance's base constructor, so
  		/// changing it affects every list.
  		/// </summary>
  		static ColumnDefinitionCollection columnDefinitions;

  		static LicenseUsageList()
  		{
            columnDefinitions = new ColumnDefinitionCollection();

            // The transform upper-cases typed filter values with the invariant culture, so
            // entering "ab12" filters on "AB12"; the other columns apply no transform.
            columnDefinitions.Add(FenladexLceUsageRFields.Current.code,
                                  integerColumnWidth: 60,
                                  isRequired: true,
                                  isVisibleDefault: true,
                                  transform: delegate(string filterValue)
                                             {
                                                 return filterValue.ToUpperInvariant();
                                             });

            columnDefinitions.Add(FenladexLceUsageRFields.Current.lue_description,
                                  integerColumnWidth: 100,
                                  isRequired: true,
                                  isVisibleDefault: true);
            columnDefinitions.Add(FenladexLceUsageRFields.Current.lue_max,
                                  integerColumnWidth: 120,
                                  isRequired: true,
                                  isVisibleDefault: true);
            columnDefinitions.Add(FenladexLceUsageRFields.Current.lue_now,
                                  integerColumnWidth: 100,
                                  isRequired: true,
                                  isVisibleDefault: true);
            columnDefinitions.Add(FenladexLceUsageRFields.Current.lue_now_type,
                                  integerColumnWidth: 200,
                                  isRequired: true,
                                  isVisibleDefault: true);
        }

        /// <summary>
        /// The base receives the shared column definitions and the "all" folder label.
        /// </summary>
        public LicenseUsageList () :
            base(columnDefinitions,
                 Resources.FormFolderLabelAll)
  		{}

        public override string HelpTopic
        {
            get
            {
                return null;
            }
        }
                                                        

        protected override ISummaryBaseForm CreateSummaryForm()
        {
            return null;
        }

        protected override IDetailsEditBaseForm CreateAddEditForm()
        {
            return null;
        }                          

        /// <summary>
        /// Any exception from SetDataSourceObject is handled here and not rethrown, so a failed
        /// bind gives the caller no sign of failure.
        /// </summary>
        public void SetDataSource(FenladexLicensesVEntity license, EntityRelation relation = null, object dataItem = null)
        {
            try
            {
                SetDataSourceObject(license, relation, dataItem);
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Returns null if there is no license or its lce_id has no value. Otherwise it returns one
        /// Equals condition on the usage id field; for example, lce_id 42 yields id = 42.
        /// </summary>
        public FilterObject Convert(FenladexLicensesVEntity source)
        {
            if (source == null)
            {
                return null;
            }
            if (!source.lce_id.HasValue)
            {
                return null;
            }
            FilterObject filterObject = new FilterObject();
            Filter filter = filterObject.Add(FenladexLceUsageRFields.Current.id
                , CompareOperator.Equals
                , source.lce_id
                , null
                , LogicalOperator.And
                , EquationOperation.None);
            return filterObject;
        }

        public override Image IconSmall
        {
            get { return Properties.Resources.folder_frm_lce_all; }
        }

        public override string BaseTitle
        {
            // The title is read from the current translations each time the property is accessed.
            get { return DataContext.Current.Translations.fenladex_license_usage; }
        }                   
    }
}
