/*
 * Defines the summary for BusGlPeriodsR entities. One static collection holds GlPeriodDetails, and
 * every instance passes it to the SummaryBase constructor.
 */
using Draritix.Basics;
using Draritix.Business.Data;
using Draritix.Data;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Business.Windows.Forms
{
    public class GlPeriodSummary : SummaryBase<BusGlPeriodsRCollection, BusGlPeriodsREntity, BusGlPeriodsRFactory, BusGlPeriodsRFields, BusGlPeriodsRRelations, BusGlPeriodsREntityInformation>
    {
        /// <summary>
        /// Tab pages to be included in the summary display.
        /// </summary>
        private static DataSourceableCollection<BusGlPeriodsRCollection, BusGlPeriodsREntity, BusGlPeriodsRFactory, BusGlPeriodsRFields, BusGlPeriodsRRelations, BusGlPeriodsREntityInformation> mEntityTabPages =
            new DataSourceableCollection<BusGlPeriodsRCollection, BusGlPeriodsREntity, BusGlPeriodsRFactory, BusGlPeriodsRFields, BusGlPeriodsRRelations, BusGlPeriodsREntityInformation>();

        /// <summary>
        /// The registration happens here rather than in the instance constructor. That way
        /// AddEntity is called once for the shared collection, not once per GlPeriodSummary
        /// created.
        /// </summary>
        static GlPeriodSummary()
        {
            mEntityTabPages.AddEntity<GlPeriodDetails>();
        }

        /// <summary>
        /// Default construction.
        /// </summary>
        public GlPeriodSummary()
            : base(mEntityTabPages)
        { }
    }
}
