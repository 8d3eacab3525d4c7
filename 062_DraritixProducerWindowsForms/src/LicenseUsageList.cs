using System;

using Draritix.Basics;
using Draritix.Data;

using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// List of license usage.
    /// </summary>
    public class LicenseUsageList : ListBase<FenladexLceUsageRCollection,
                                                       FenladexLceUsageREntity,
                                                       FenladexLceUsageRFactory,
                                                       FenladexLceUsageRFields,
                                                       FenladexLceUsageRRelations,
                                                       FenladexLceUsageREntityInformation>,
                                 IDataSourceEntityToCollection<FenladexLicensesVCollection,
                                     FenladexLicensesVEntity,
                                     FenladexLicensesVFactory,
                                     FenladexLicensesVFields,
                                     FenladexLicensesVRelations>
    {
        /// <summary>
        /// Gets the columns to display in the list.
        /// </summary>
        /// <returns>Definition of the displayed columns.</returns>
        protected override DisplayColumnDefinitionCollection GetColumnDefinitions()
        {
            // Get
            var rto = new DisplayColumnDefinitionCollection();

            // All usage columns use ColumnOptions.None, so none of them wraps text or restricts
            // the sign of numbers.
            rto.Add (ownerClass, executionOptionsClass, FenladexLceUsageRFields.Current.code,           options: ColumnOptions.None);
            rto.Add (ownerClass, executionOptionsClass, FenladexLceUsageRFields.Current.lue_description, options: ColumnOptions.None);
            // lue_max and lue_now sit next to each other so the limit can be read against the
            // current usage in one row.
            rto.Add (ownerClass, executionOptionsClass, FenladexLceUsageRFields.Current.lue_max,       options: ColumnOptions.None);
            rto.Add (ownerClass, executionOptionsClass, FenladexLceUsageRFields.Current.lue_now,       options: ColumnOptions.None);
            rto.Add (ownerClass, executionOptionsClass, FenladexLceUsageRFields.Current.lue_now_type,  options: ColumnOptions.None);

            return rto;
        }

        /// <summary>
        /// Helptopic name.
        /// </summary>
        public override string HelpTopic
        {
            // This topic name is the key used to find the help page, so it has to match the help
            // content exactly.
            get { return "fenladex_producer_license_usage_list"; }
        }

        /// <summary>
        /// Creates a suitable summary form for this list.
        /// </summary>
        /// <param name="owner">Owner of the summary form.</param>
        /// <param name="executionOptions">User and configuration settings.</param>
        protected override ISummaryBaseForm CreateSummaryForm (GlobalState owner, ExecutionOptions executionOptions)
        {
            // There is no summary form for LceUsage.
            return null;
        }

        /// <summary>
        /// Creates a suitable details/edit form for this list.
        /// </summary>
        /// <param name="owner">Owner of the summary form.</param>
        /// <param name="executionOptions">User and configuration settings.</param>
        protected override IDetailsEditBaseForm CreateAddEditForm (GlobalState owner, ExecutionOptions executionOptions)
        {
            // There is no details/edit form for LceUsage.
            return null;
        }

        /// <summary>
        /// Sets the specified object as the data source by the specified entity definition and relation.
        /// </summary>
        /// <param name="license">The license entity </param>
        /// <param name="relation">The relation between the payload data and the list.</param>
        public void SetDataSource (
            FenladexLicensesVEntity   license,
            EntityRelation    relation = null,
            object            dataItem = null
        )
        {
            // An error while binding is routed to the application error handler and not thrown, so
            // a bad licence row cannot break the hosting form.
            try
            {
                // The licence entity is passed on as is; the base turns it into a query through
                // Convert below.
                SetDataSourceObject(license, relation, dataItem);
            }
            catch (Exception e)
            {
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, e);
            }
        }

        /// <summary>
        /// Converts the specified data source, which takes advantage of the virtual implementation later in the chain, which will refuse NULLs as sources.
        /// </summary>
        public QueryObject Convert(FenladexLicensesVEntity source)
        {
            // A null licence yields a null query rather than throwing, which the later chain
            // treats as having no source.
            if (source == null)
            {
                return null;
            }

            // A licence that has not been saved has no lce_id, so there is nothing to filter usage
            // by.
            if (!source.lce_id.HasValue)
            {
                return null;
            }

            var rto = new QueryObject();

            // The usage rows are matched on their id field against the licence lce_id, so one
            // licence shows only its own usage.
            rto.AddFilter(ownerClass, executionOptionsClass, FenladexLceUsageRFields.Current.id, CompareOperator.Equals, source.lce_id);

            return rto;
        }
    }
}
