/*
 * Specialises the generic summary form for the BusGlJournalsR entity types, naming
 * GlJournalSummary as its summary type and adding nothing else.
 */
using System.Windows.Forms;

using Draritix.Basics;
using Draritix.Business.Data;
using Draritix.Data;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Business.Windows.Forms
{
    public class GlJournalSummaryForm : SummaryBaseForm<BusGlJournalsRCollection, BusGlJournalsREntity, BusGlJournalsRFactory, BusGlJournalsRFields, BusGlJournalsRRelations, BusGlJournalsREntityInformation, GlJournalSummary>
    {
        /// <summary>
        /// Forwards parentOwner and executionOptions to the base unchanged.
        /// </summary>
        public GlJournalSummaryForm(GlobalState parentOwner, Draritix.Basics.ExecutionOptions executionOptions)
            : base(parentOwner, executionOptions)
        {
        }
    }
}
