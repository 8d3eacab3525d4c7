/*
 * Specialises the generic summary form for the BusGlTransactionLinesR entity types, with
 * GlTransactionLineSummary as its summary type, and adds no behaviour beyond the base.
 */
using System.Windows.Forms;

using Draritix.Basics;
using Draritix.Business.Data;
using Draritix.Data;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Business.Windows.Forms;

public class GlTransactionLineSummaryForm : SummaryBaseForm<BusGlTransactionLinesRCollection, BusGlTransactionLinesREntity, BusGlTransactionLinesRFactory, BusGlTransactionLinesRFields, BusGlTransactionLinesRRelations, BusGlTransactionLinesREntityInformation, GlTransactionLineSummary>
{
    /// <summary>
    /// Forwards both fully qualified arguments unchanged to the base.
    /// </summary>
    public GlTransactionLineSummaryForm(Draritix.Basics.GlobalState parentOwner, Draritix.Basics.ExecutionOptions executionOptions)
        : base(parentOwner, executionOptions)
    {
    }
}
