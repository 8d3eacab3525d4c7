/*
 * Gives BusGlJournalsR entities a summary. GlJournalDetails is registered once in a static
 * collection, and each instance hands that collection to the SummaryBase constructor.
 */
using Draritix.Basics;
using Draritix.Business.Data;
using Draritix.Data;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Business.Windows.Forms
{
    public class GlJournalSummary : SummaryBase<BusGlJournalsRCollection, BusGlJournalsREntity, BusGlJournalsRFactory, BusGlJournalsRFields, BusGlJournalsRRelations, BusGlJournalsREntityInformation>
    {
        /// <summary>
        /// Tab pages to be included in the summary display.
        /// </summary>
        private static DataSourceableCollection<BusGlJournalsRCollection, BusGlJournalsREntity, BusGlJournalsRFactory, BusGlJournalsRFields, BusGlJournalsRRelations, BusGlJournalsREntityInformation> mEntityTabPages =
            new DataSourceableCollection<BusGlJournalsRCollection, BusGlJournalsREntity, BusGlJournalsRFactory, BusGlJournalsRFields, BusGlJournalsRRelations, BusGlJournalsREntityInformation>();

        /// <summary>
        /// Kept static so the single AddEntity call is shared by all instances. The field
        /// initializer has already created the collection when this body runs, before the first
        /// instance exists.
        /// </summary>
        static GlJournalSummary()
        {
            mEntityTabPages.AddEntity<GlJournalDetails>();
        }

        /// <summary>
        /// Default construction.
        /// </summary>
        public GlJournalSummary()
            : base(mEntityTabPages)
        { }
    }
}
