/*
 * Creates the summary for BusGlAccountsR entities. A single static collection, filled with
 * GlAccountDetails once per type, is passed to SummaryBase by every instance.
 */
using Draritix.Basics;
using Draritix.Business.Data;
using Draritix.Data;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Business.Windows.Forms
{
    public class GlAccountSummary : SummaryBase<BusGlAccountsRCollection, BusGlAccountsREntity, BusGlAccountsRFactory, BusGlAccountsRFields, BusGlAccountsRRelations, BusGlAccountsREntityInformation>
    {
        /// <summary>
        /// Tab pages to be included in the summary display.
        /// </summary>
        private static DataSourceableCollection<BusGlAccountsRCollection, BusGlAccountsREntity, BusGlAccountsRFactory, BusGlAccountsRFields, BusGlAccountsRRelations, BusGlAccountsREntityInformation> mEntityTabPages =
            new DataSourceableCollection<BusGlAccountsRCollection, BusGlAccountsREntity, BusGlAccountsRFactory, BusGlAccountsRFields, BusGlAccountsRRelations, BusGlAccountsREntityInformation>();

        /// <summary>
        /// Because mEntityTabPages is static, this registration is shared by all GlAccountSummary
        /// instances and runs only once, before the first of them is constructed.
        /// </summary>
        static GlAccountSummary()
        {
            mEntityTabPages.AddEntity<GlAccountDetails>();
        }

        /// <summary>
        /// Default construction.
        /// </summary>
        public GlAccountSummary()
            : base(mEntityTabPages)
        { }
    }
}
