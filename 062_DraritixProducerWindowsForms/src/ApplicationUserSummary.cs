/*
 * Builds the summary for application user records. A static set of sources is filled once in the
 * static constructor and passed with the title "Users" to SummaryBase by every instance.
 */
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Details;
using Draritix.Producer.Windows.Forms.Lists;

namespace Draritix.Producer.Windows.Forms
{
    public class ApplicationUserSummary : SummaryBase<FenladexApplicationUsersVCollection, FenladexApplicationUsersVEntity, FenladexApplicationUsersVFactory, FenladexApplicationUsersVFields, FenladexApplicationUsersVRelations>
    {
        static DataSourceableCollection<FenladexApplicationUsersVCollection, FenladexApplicationUsersVEntity, FenladexApplicationUsersVFactory, FenladexApplicationUsersVFields, FenladexApplicationUsersVRelations> dataSources;

        static ApplicationUserSummary()
        {
            dataSources = new DataSourceableCollection<FenladexApplicationUsersVCollection, FenladexApplicationUsersVEntity, FenladexApplicationUsersVFactory, FenladexApplicationUsersVFields, FenladexApplicationUsersVRelations>();

            // Application and user details come through the two relations of the application user
            // view; ApplicationUserDetails is registered directly, with no relation.
            dataSources.AddEntityUsingRelation<ApplicationDetails>(FenladexApplicationUsersVRelations.Current.AurFromFenladexApplicationsVUsingApnId);
            dataSources.AddEntityUsingRelation<UserDetails>(FenladexApplicationUsersVRelations.Current.AurFromFenladexUsersVUsingUsrId);
            dataSources.AddEntity<ApplicationUserDetails>();
        }

        public ApplicationUserSummary() : base(dataSources, "Users")
        {
        }
    }
}
