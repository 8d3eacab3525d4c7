/*
 * Provides the summary for BusCostUnitsR entities. CostUnitDetails is added to one static
 * collection, which each instance passes to the SummaryBase constructor.
 */
using Draritix.Basics;
using Draritix.Business.Data;
using Draritix.Data;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Business.Windows.Forms
{
    public class CostUnitSummary : SummaryBase<BusCostUnitsRCollection, BusCostUnitsREntity, BusCostUnitsRFactory, BusCostUnitsRFields, BusCostUnitsRRelations, BusCostUnitsREntityInformation>
    {
        /// <summary>
        /// Tab pages to be included in the summary display.
        /// </summary>
        private static DataSourceableCollection<BusCostUnitsRCollection, BusCostUnitsREntity, BusCostUnitsRFactory, BusCostUnitsRFields, BusCostUnitsRRelations, BusCostUnitsREntityInformation> mEntityTabPages =
            new DataSourceableCollection<BusCostUnitsRCollection, BusCostUnitsREntity, BusCostUnitsRFactory, BusCostUnitsRFields, BusCostUnitsRRelations, BusCostUnitsREntityInformation>();

        /// <summary>
        /// The field initializer runs before this body, so mEntityTabPages is never null here. The
        /// body itself runs only once, before the first CostUnitSummary is constructed.
        /// </summary>
        static CostUnitSummary()
        {
            mEntityTabPages.AddEntity<CostUnitDetails>();
        }

        /// <summary>
        /// Default construction.
        /// </summary>
        public CostUnitSummary()
            : base(mEntityTabPages)
        { }
    }
}
