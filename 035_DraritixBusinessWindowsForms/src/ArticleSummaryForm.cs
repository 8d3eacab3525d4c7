/*
 * Binds the generic summary form to the BusArticlesR entity types, with ArticleSummary as its
 * summary type, and adds no behaviour of its own.
 */
using System.Windows.Forms;

using Draritix.Basics;
using Draritix.Business.Data;
using Draritix.Data;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Business.Windows.Forms;

public class ArticleSummaryForm : SummaryBaseForm<BusArticlesRCollection, BusArticlesREntity, BusArticlesRFactory, BusArticlesRFields, BusArticlesRRelations, BusArticlesREntityInformation, ArticleSummary>
{
    /// <summary>
    /// Forwards both arguments unchanged.
    /// </summary>
    public ArticleSummaryForm(GlobalState parentOwner, Draritix.Basics.ExecutionOptions executionOptions)
        : base(parentOwner, executionOptions)
    {
    }
}
