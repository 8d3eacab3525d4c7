/*
 * Declares the edit form for server page records by closing the generic details-edit form base
 * over the server page types and the ServerPageEdit control.
 */
using Draritix.Data;


using Draritix.Producer.Data;



namespace Draritix.Producer.Windows.Forms
{
  public class ServerPageEditForm : DetailsEditBaseForm<FenladexServerPagesVCollection, FenladexServerPagesVEntity, FenladexServerPagesVFactory, FenladexServerPagesVFields, FenladexServerPagesVRelations, ServerPageEdit>
  {
    public ServerPageEditForm()
    {
      // Intentionally left empty.
    }
  }

}
