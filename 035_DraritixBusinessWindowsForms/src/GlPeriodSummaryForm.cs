/*
 * Ties the generic summary form to the BusGlPeriodsR entity types, using GlPeriodSummary as the
 * summary type. No members are added.
 */
using System.Windows.Forms;

using Draritix.Basics;
using Draritix.Business.Data;
using Draritix.Data;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Business.Windows.Forms
{
    public class GlPeriodSummaryForm : SummaryBaseForm<BusGlPeriodsRCollection, BusGlPeriodsREntity, BusGlPeriodsRFactory, BusGlPeriodsRFields, BusGlPeriodsRRelations, BusGlPeriodsREntityInformation, GlPeriodSummary>
    {
        /// <summary>
        /// Hands both arguments straight to the base constructor.
        /// </summary>
        public GlPeriodSummaryForm(GlobalState parentOwner, Draritix.Basics.ExecutionOptions executionOptions)
            : base(parentOwner, executionOptions)
        {
        }
    }
}
