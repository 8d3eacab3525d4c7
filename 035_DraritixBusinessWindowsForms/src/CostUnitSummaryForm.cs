/*
 * Ties the generic summary form to the BusCostUnitsR entity types and to CostUnitSummary, without
 * adding members of its own.
 */
using System.Windows.Forms;

using Draritix.Basics;
using Draritix.Business.Data;
using Draritix.Data;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Business.Windows.Forms;

public class CostUnitSummaryForm : SummaryBaseForm<BusCostUnitsRCollection, BusCostUnitsREntity, BusCostUnitsRFactory, BusCostUnitsRFields, BusCostUnitsRRelations, BusCostUnitsREntityInformation, CostUnitSummary>
{
    /// <summary>
    /// Hands both arguments straight to the base constructor.
    /// </summary>
    public CostUnitSummaryForm(GlobalState parentOwner, Draritix.Basics.ExecutionOptions executionOptions)
        : base(parentOwner, executionOptions)
    {
    }
}
