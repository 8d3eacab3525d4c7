/*
 * Supplies the summary for BusGlTransactionLinesR entities. GlTransactionLineDetails is added once
 * to a static collection, which each instance then passes to the SummaryBase constructor.
 */
using Draritix.Basics;
using Draritix.Business.Data;
using Draritix.Data;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Business.Windows.Forms;

public class GlTransactionLineSummary : SummaryBase<BusGlTransactionLinesRCollection, BusGlTransactionLinesREntity, BusGlTransactionLinesRFactory, BusGlTransactionLinesRFields, BusGlTransactionLinesRRelations, BusGlTransactionLinesREntityInformation>
{
    /// <summary>
    /// Tab pages to be included in the summary display.
    /// </summary>
    private static DataSourceableCollection<BusGlTransactionLinesRCollection, BusGlTransactionLinesREntity, BusGlTransactionLinesRFactory, BusGlTransactionLinesRFields, BusGlTransactionLinesRRelations, BusGlTransactionLinesREntityInformation> mEntityTabPages =
        new DataSourceableCollection<BusGlTransactionLinesRCollection, BusGlTransactionLinesREntity, BusGlTransactionLinesRFactory, BusGlTransactionLinesRFields, BusGlTransactionLinesRRelations, BusGlTransactionLinesREntityInformation>();

    /// <summary>
    /// Runs once for the type, after the field initializer and before the first
    /// GlTransactionLineSummary is constructed, so every instance sees the collection already
    /// holding GlTransactionLineDetails.
    /// </summary>
    static GlTransactionLineSummary()
    {
        mEntityTabPages.AddEntity<GlTransactionLineDetails>();
    }

    /// <summary>
    /// Default construction.
    /// </summary>
    public GlTransactionLineSummary()
        : base(mEntityTabPages)
    { }
}
