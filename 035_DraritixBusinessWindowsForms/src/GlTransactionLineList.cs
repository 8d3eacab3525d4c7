/*
 * Configures a ListBase list of BusGlTransactionLinesREntity rows. It defines a long column set,
 * opens GlTransactionLineSummaryForm for summaries, creates no add/edit form, and sorts by id by
 * default. The columns start with the line's own values (gtn_code, line number, description,
 * creation date), then two amounts each preceded by a cry_ name column, then gat, gyr, gpd, cce,
 * cut, ogn and pjt columns. The partition column comes first, and only when several partitions are
 * selected. Unlike GlPeriodList in this document, this list has no SetDataSource or Convert to
 * narrow its rows to one partition.
 */
using System.Data.SqlTypes;
using System.Windows.Forms;

using Draritix.Basics;
using Draritix.Business.Data;
using Draritix.Data;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Business.Windows.Forms {
    public class GlTransactionLineList : ListBase<BusGlTransactionLinesRCollection, BusGlTransactionLinesREntity, BusGlTransactionLinesRFactory, BusGlTransactionLinesRFields, BusGlTransactionLinesRRelations, BusGlTransactionLinesREntityInformation> {
        protected override DisplayColumnDefinitionCollection GetColumnDefinitions() {
            DisplayColumnDefinitionCollection columnDefinitions = new DisplayColumnDefinitionCollection();

            // The same rule as in the period list applies: gte_partition leads only when
            // CacheManager reports multiple partitions, and otherwise gtn_code is the first
            // column.
            if (CacheManager.Current.HasMultiplePartitionsSelected)
            {
                columnDefinitions.Add(
                    owner,
                    executionOptions,
                    BusGlTransactionLinesRFields.Current.gte_partition
                );
            }

            columnDefinitions.Add(
                owner,
                executionOptions,
                BusGlTransactionLinesRFields.Current.gtn_code
            );

            columnDefinitions.Add(
                owner,
                executionOptions,
                BusGlTransactionLinesRFields.Current.gte_line_number
            );

            columnDefinitions.Add(
                owner,
                executionOptions,
                BusGlTransactionLinesRFields.Current.gte_description
            );

            // gte_date_created is the only column here with the "date" format.
            columnDefinitions.Add(
                owner,
                executionOptions,
                BusGlTransactionLinesRFields.Current.gte_date_created,
                format: "date"
            );

            // cry_gl_name is placed just before gte_gl_amount and cry_src_name just before
            // gte_src_amount, so each amount follows the name column with the same gl or src part;
            // both amounts use the "currency" format.
            columnDefinitions.Add(
                owner,
                executionOptions,
                BusGlTransactionLinesRFields.Current.cry_gl_name
            );

            columnDefinitions.Add(
                owner,
                executionOptions,
                BusGlTransactionLinesRFields.Current.gte_gl_amount,
                format: "currency"
            );

            columnDefinitions.Add(
                owner,
                executionOptions,
                BusGlTransactionLinesRFields.Current.cry_src_name
            );

            columnDefinitions.Add(
                owner,
                executionOptions,
                BusGlTransactionLinesRFields.Current.gte_src_amount,
                format: "currency"
            );

            // From here the columns come in code and name pairs for gat, cce, cut, ogn and pjt,
            // with gyr_code and gpd_code standing alone, without names, between the gat pair and
            // the cce pair.
            columnDefinitions.Add(
                owner,
                executionOptions,
                BusGlTransactionLinesRFields.Current.gat_code
            );

            columnDefinitions.Add(
                owner,
                executionOptions,
                BusGlTransactionLinesRFields.Current.gat_name
            );

            columnDefinitions.Add(
                owner,
                executionOptions,
                BusGlTransactionLinesRFields.Current.gyr_code
            );

            columnDefinitions.Add(
                owner,
                executionOptions,
                BusGlTransactionLinesRFields.Current.gpd_code
            );

            columnDefinitions.Add(
                owner,
                executionOptions,
                BusGlTransactionLinesRFields.Current.cce_code
            );

            columnDefinitions.Add(
                owner,
                executionOptions,
                BusGlTransactionLinesRFields.Current.cce_name
            );

            columnDefinitions.Add(
                owner,
                executionOptions,
                BusGlTransactionLinesRFields.Current.cut_code
            );

            columnDefinitions.Add(
                owner,
                executionOptions,
                BusGlTransactionLinesRFields.Current.cut_name
            );

            columnDefinitions.Add(
                owner,
                executionOptions,
                BusGlTransactionLinesRFields.Current.ogn_code
            );

            columnDefinitions.Add(
                owner,
                executionOptions,
                BusGlTransactionLinesRFields.Current.ogn_name
            );

            columnDefinitions.Add(
                owner,
                executionOptions,
                BusGlTransactionLinesRFields.Current.pjt_code
            );

            columnDefinitions.Add(
                owner,
                executionOptions,
                BusGlTransactionLinesRFields.Current.pjt_name
            );

            return columnDefinitions;
        }

        /// <summary>
        /// Returns null on every read, so no help topic is offered for this list.
        /// </summary>
        public override string HelpTopic {
            get {
                return null;
            }
        }

        protected override ISummaryBaseForm CreateSummaryForm(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
            return new GlTransactionLineSummaryForm(owner, executionOptions);
        }

        protected override IDetailsEditBaseForm CreateAddEditForm(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
            // Null here means no add/edit form is created for transaction lines.
            return null;
        }

        public override QueryObject DefaultQueryObject {
            get {
                QueryObject result = new QueryObject();
                // The default query is built anew on each read and holds only a sort by id, with
                // no filter, so every line the query reaches is listed.
                result.AddSort(owner, executionOptions, BusGlTransactionLinesRFields.Current.id);

                return result;
            }
        }
    }
}
