namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// Summary of data for item [Draritix.Producer.Data].[UsersV].
	/// </summary>
	public class UserSummaryForm : SummaryBaseForm<Draritix.Producer.Data.FenladexUsersVCollection, Draritix.Producer.Data.FenladexUsersVEntity, Draritix.Producer.Data.FenladexUsersVFactory, Draritix.Producer.Data.FenladexUsersVFields, Draritix.Producer.Data.FenladexUsersVRelations, UserSummary>
	{		
	}
}
