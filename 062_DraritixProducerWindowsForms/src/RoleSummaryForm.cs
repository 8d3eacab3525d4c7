/*
 * Connects RoleSummary to SummaryBaseForm through the sixth type argument, after the five role
 * view types. The constructor has no body.
 */
namespace Draritix.Producer.Windows.Forms
{
	public class RoleSummaryForm : SummaryBaseForm<Draritix.Producer.Data.FenladexRolesVCollection, Draritix.Producer.Data.FenladexRolesVEntity, Draritix.Producer.Data.FenladexRolesVFactory, Draritix.Producer.Data.FenladexRolesVFields, Draritix.Producer.Data.FenladexRolesVRelations, RoleSummary>
	{	
		#region Class Constructor
		/// <summary>
		/// Creates a new <see cref="RoleSummaryForm"/> instance.
		/// </summary>
		public RoleSummaryForm() : base()
		{
		}
		#endregion
	}
}
