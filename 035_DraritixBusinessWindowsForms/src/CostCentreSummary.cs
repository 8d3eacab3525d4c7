/*
 * Supplies the summary for BusCostCentresR entities. Every instance hands the same static
 * collection, which holds CostCentreDetails, to the SummaryBase constructor.
 */
using Draritix.Basics;
using Draritix.Business.Data;
using Draritix.Data;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Business.Windows.Forms;

public class CostCentreSummary : SummaryBase<BusCostCentresRCollection, BusCostCentresREntity, BusCostCentresRFactory, BusCostCentresRFields, BusCostCentresRRelations, BusCostCentresREntityInformation>
{
    /// <summary>
    /// Tab pages to be included in the summary display.
    /// </summary>
    private static DataSourceableCollection<BusCostCentresRCollection, BusCostCentresREntity, BusCostCentresRFactory, BusCostCentresRFields, BusCostCentresRRelations, BusCostCentresREntityInformation> mEntityTabPages =
        new DataSourceableCollection<BusCostCentresRCollection, BusCostCentresREntity, BusCostCentresRFactory, BusCostCentresRFields, BusCostCentresRRelations, BusCostCentresREntityInformation>();

    static CostCentreSummary()
    {
        // The registration sits in the static constructor so it happens once for the type. In the
        // instance constructor, AddEntity would be called on the shared collection again for each
        // new summary.
        mEntityTabPages.AddEntity<CostCentreDetails>();
    }

    /// <summary>
    /// Default construction.
    /// </summary>
    public CostCentreSummary()
        : base(mEntityTabPages)
    { }
}
