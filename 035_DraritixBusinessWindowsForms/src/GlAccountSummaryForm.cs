/*
 * Binds the generic summary form to the BusGlAccountsR entity types and GlAccountSummary. All of
 * its behaviour comes from SummaryBaseForm.
 */
using System.Windows.Forms;

using Draritix.Basics;
using Draritix.Business.Data;
using Draritix.Data;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Business.Windows.Forms;

public class GlAccountSummaryForm : SummaryBaseForm<BusGlAccountsRCollection, BusGlAccountsREntity, BusGlAccountsRFactory, BusGlAccountsRFields, BusGlAccountsRRelations, BusGlAccountsREntityInformation, GlAccountSummary>
{
    /// <summary>
    /// Passes both arguments unchanged to the base constructor.
    /// </summary>
    public GlAccountSummaryForm(GlobalState parentOwner, Draritix.Basics.ExecutionOptions executionOptions)
        : base(parentOwner, executionOptions)
    {
    }
}
