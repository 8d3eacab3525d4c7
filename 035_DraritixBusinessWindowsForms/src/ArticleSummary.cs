/*
 * Defines the summary for BusArticlesR entities. One static collection is filled once with
 * ArticleDetails, and every instance passes that same collection to the SummaryBase constructor.
 */
using Draritix.Basics;
using Draritix.Business.Data;
using Draritix.Data;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Business.Windows.Forms;

public class ArticleSummary : SummaryBase<BusArticlesRCollection, BusArticlesREntity, BusArticlesRFactory, BusArticlesRFields, BusArticlesRRelations, BusArticlesREntityInformation>
{
    /// <summary>
    /// Tab pages to be included in the summary display.
    /// </summary>
    private static DataSourceableCollection<BusArticlesRCollection, BusArticlesREntity, BusArticlesRFactory, BusArticlesRFields, BusArticlesRRelations, BusArticlesREntityInformation> mEntityTabPages =
        new DataSourceableCollection<BusArticlesRCollection, BusArticlesREntity, BusArticlesRFactory, BusArticlesRFields, BusArticlesRRelations, BusArticlesREntityInformation>();

    /// <summary>
    /// Runs once, after the field initializer has created mEntityTabPages and before the first
    /// instance is built, so each ArticleSummary receives an already filled collection.
    /// </summary>
    static ArticleSummary()
    {
        mEntityTabPages.AddEntity<ArticleDetails>();
    }

    /// <summary>
    /// Default construction.
    /// </summary>
    public ArticleSummary()
        : base(mEntityTabPages)
    { }
}
