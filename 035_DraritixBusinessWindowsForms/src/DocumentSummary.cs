/*
 * Builds the summary for BusDocumentsR entities from a static collection holding
 * FileRasterizerFromDocument and DocumentDetails. Every instance passes that collection to
 * SummaryBase.
 */
using Draritix.Basics;
using Draritix.Business.Data;
using Draritix.Data;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Business.Windows.Forms;

public class DocumentSummary : SummaryBase<BusDocumentsRCollection, BusDocumentsREntity, BusDocumentsRFactory, BusDocumentsRFields, BusDocumentsRRelations, BusDocumentsREntityInformation>
{
    /// <summary>
    /// Tab pages to be included in the summary display.
    /// </summary>
    private static DataSourceableCollection<BusDocumentsRCollection, BusDocumentsREntity, BusDocumentsRFactory, BusDocumentsRFields, BusDocumentsRRelations, BusDocumentsREntityInformation> mEntityTabPages =
        new DataSourceableCollection<BusDocumentsRCollection, BusDocumentsREntity, BusDocumentsRFactory, BusDocumentsRFields, BusDocumentsRRelations, BusDocumentsREntityInformation>();

    static DocumentSummary()
    {
        // Registered before DocumentDetails and, unlike it, called with two null arguments and
        // true rather than none. Both calls run once, in this order, inside the static
        // constructor.
        mEntityTabPages.AddEntity<FileRasterizerFromDocument>(null, null, true);
        mEntityTabPages.AddEntity<DocumentDetails>();
    }

    /// <summary>
    /// Default construction.
    /// </summary>
    public DocumentSummary()
        : base(mEntityTabPages)
    { }
}
