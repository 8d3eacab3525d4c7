namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// Summary of data for item [Draritix.Producer.Data].[UserRolesV].
	/// </summary>
	public class UserRoleSummaryForm : SummaryBaseForm<Draritix.Producer.Data.FenladexUserRolesVCollection, Draritix.Producer.Data.FenladexUserRolesVEntity, Draritix.Producer.Data.FenladexUserRolesVFactory, Draritix.Producer.Data.FenladexUserRolesVFields, Draritix.Producer.Data.FenladexUserRolesVRelations, UserRoleSummary>
	{		
	}
}
