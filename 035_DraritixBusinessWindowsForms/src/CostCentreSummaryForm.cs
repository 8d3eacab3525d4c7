/*
 * Specialises the generic summary form for BusCostCentresR entities and names CostCentreSummary as
 * the summary type it works with.
 */
using System.Windows.Forms;

using Draritix.Basics;
using Draritix.Business.Data;
using Draritix.Data;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Business.Windows.Forms;

public class CostCentreSummaryForm : SummaryBaseForm<BusCostCentresRCollection, BusCostCentresREntity, BusCostCentresRFactory, BusCostCentresRFields, BusCostCentresRRelations, BusCostCentresREntityInformation, CostCentreSummary>
{
    /// <summary>
    /// Forwards both arguments unchanged to the base.
    /// </summary>
    public CostCentreSummaryForm(Draritix.Basics.GlobalState parentOwner, Draritix.Basics.ExecutionOptions executionOptions)
        : base(parentOwner, executionOptions)
    {
    }
}
