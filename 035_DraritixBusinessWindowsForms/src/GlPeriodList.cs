/*
 * Configures a ListBase list of BusGlPeriodsREntity rows. It sets which columns show, opens
 * GlPeriodSummaryForm for summaries, creates no add/edit form, and gives a default query sorted by
 * id. The list can also be bound to a BusPartitionsREntity: SetDataSource hands the partition to
 * SetDataSourceObject, and Convert turns a partition into a query that keeps the periods whose
 * gpd_partition equals its ptn_code. In both of these paths exceptions are passed to
 * ApplicationErrorHelper and not rethrown.
 */
using System;
using System.Data.SqlTypes;
using System.Windows.Forms;

using Draritix.Basics;
using Draritix.Business.Data;
using Draritix.Data;
using Draritix.Producer;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Business.Windows.Forms {
    /// <summary>
    /// Implementing IDataSourceEntityToCollection over the partition types is what ties this list
    /// to a BusPartitionsREntity through SetDataSource and Convert.
    /// </summary>
    public class GlPeriodList : ListBase<BusGlPeriodsRCollection, BusGlPeriodsREntity, BusGlPeriodsRFactory, BusGlPeriodsRFields, BusGlPeriodsRRelations, BusGlPeriodsREntityInformation>, IDataSourceEntityToCollection<BusPartitionsRCollection, BusPartitionsREntity, BusPartitionsRFactory, BusPartitionsRFields, BusPartitionsRRelations>, IGenericUIComponent, IEventHandlerHelper {
        protected override DisplayColumnDefinitionCollection GetColumnDefinitions() {
            DisplayColumnDefinitionCollection columnDefinitions = new DisplayColumnDefinitionCollection();

            // The partition column is added only when the cache reports several partitions
            // selected, so with a single partition the first column is gyr_code.
            if (CacheManager.Current.HasMultiplePartitionsSelected) {
                columnDefinitions.Add(
                    owner,
                    executionOptions,
                    BusGlPeriodsRFields.Current.gpd_partition
                );
            }

            columnDefinitions.Add(
                owner,
                executionOptions,
                BusGlPeriodsRFields.Current.gyr_code
            );

            columnDefinitions.Add(
                owner,
                executionOptions,
                BusGlPeriodsRFields.Current.gpd_name
            );

            // Both period bounds, gpd_date_from and gpd_date_till, pass format "date"; the other
            // columns use the default format of Add.
            columnDefinitions.Add(
                owner,
                executionOptions,
                BusGlPeriodsRFields.Current.gpd_date_from,
                format: "date"
            );

            columnDefinitions.Add(
                owner,
                executionOptions,
                BusGlPeriodsRFields.Current.gpd_date_till,
                format: "date"
            );

            return columnDefinitions;
        }

        public override string HelpTopic {
            get {
                return null;
            }
        }

        protected override ISummaryBaseForm CreateSummaryForm(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
            return new GlPeriodSummaryForm(owner, executionOptions);
        }

        protected override IDetailsEditBaseForm CreateAddEditForm(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
            // Null here means no add/edit form is created for period rows.
            return null;
        }

        /// <summary>
        /// Set the main data source.
        /// </summary>
        /// <param name="entity">The instance of the <see cref="BusPartitionsREntity">BusPartitionsREntity</see> class to use as the data source for the DisplayModule</param>
        public void SetDataSource(BusPartitionsREntity entity, EntityRelation relation = null, Object dataItem = null) {
            try {
                // A failure while binding is reported through ApplicationErrorHelper with a null
                // third argument and then swallowed, so the caller sees no exception.
                SetDataSourceObject(entity, relation, dataItem);
            } catch (Exception ex) {
                ApplicationErrorHelper.HandleUnexpectedException(
                    owner,
                    executionOptions,
                    null,
                    ex
                );
            }
        }

        public override QueryObject DefaultQueryObject {
            get {
                QueryObject result = new QueryObject();
                // A new QueryObject is built on every read, so filters a caller adds to the result
                // do not change the default; rows are ordered by id.
                result.AddSort(owner, executionOptions, BusGlPeriodsRFields.Current.id);

                return result;
            }
        }

        /// <summary>
        /// Returns null for a null partition or one without an id, and also after an exception has
        /// been reported. Otherwise the query keeps the periods of this partition alone, with no sort.
        /// </summary>
        public QueryObject Convert(BusPartitionsREntity source) {
            try {
                if (source == null) {
                    return null;
                }

                if (source.id == null) {
                    return null;
                }

                QueryObject result = new QueryObject();
                // The id check only decides whether a query is built at all; the filter itself
                // compares gpd_partition with ptn_code, so a partition whose ptn_code is "P1"
                // gives gpd_partition Equals "P1".
                result.AddFilter(owner, executionOptions, BusGlPeriodsRFields.Current.gpd_partition, CompareOperator.Equals, source.ptn_code);

                return result;
            } catch (Exception ex) {
                ApplicationErrorHelper.HandleUnexpectedException(
                    owner,
                    executionOptions,
                    null,
                    ex
                );
            }

            // Reached only when the catch block above has reported an exception.
            return null;
        }
    }
}
