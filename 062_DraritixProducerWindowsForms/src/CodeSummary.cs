/*
 * Builds the summary for code records. One static set of sources, filled once, is given to
 * SummaryBase with the title "Code" by each instance.
 */
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Details;
using Draritix.Producer.Windows.Forms.Lists;

namespace Draritix.Producer.Windows.Forms
{
    public class CodeSummary : SummaryBase<FenladexCodesVCollection, FenladexCodesVEntity, FenladexCodesVFactory, FenladexCodesVFields, FenladexCodesVRelations>
    {
        static DataSourceableCollection<FenladexCodesVCollection, FenladexCodesVEntity, FenladexCodesVFactory, FenladexCodesVFields, FenladexCodesVRelations> dataSources;

        static CodeSummary()
        {
            dataSources = new DataSourceableCollection<FenladexCodesVCollection, FenladexCodesVEntity, FenladexCodesVFactory, FenladexCodesVFields, FenladexCodesVRelations>();

            // CodeDetails needs no relation; application details and the code value list are
            // reached through relations of the code view.
            dataSources.AddEntity<CodeDetails>();
            dataSources.AddEntityUsingRelation<ApplicationDetails>(FenladexCodesVRelations.Current.CdeFromFenladexApplicationsVUsingApnId);
            dataSources.AddCollectionUsingRelation<CodeValueList>(FenladexCodesVRelations.Current.CdeToFenladexCodeValuesVUsingCdeId);
        }

        public CodeSummary() : base(dataSources, "Code")
        {
        }
    }
}
