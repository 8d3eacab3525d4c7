/*
 * Pins the generic summary form to the BusDocumentsR entity types, with DocumentSummary as its
 * summary type. It declares nothing else.
 */
using System.Windows.Forms;

using Draritix.Basics;
using Draritix.Business.Data;
using Draritix.Data;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Business.Windows.Forms;

public class DocumentSummaryForm : SummaryBaseForm<BusDocumentsRCollection, BusDocumentsREntity, BusDocumentsRFactory, BusDocumentsRFields, BusDocumentsRRelations, BusDocumentsREntityInformation, DocumentSummary>
{
    /// <summary>
    /// Forwards both arguments unchanged to the base.
    /// </summary>
    public DocumentSummaryForm(GlobalState parentOwner, Draritix.Basics.ExecutionOptions executionOptions)
        : base(parentOwner, executionOptions)
    {
    }
}
