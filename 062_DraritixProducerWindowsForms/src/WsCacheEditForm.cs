/*
 * Declares the edit form for web service cache records by closing the generic details-edit form
 * base over those types and the WsCacheEdit control.
 */
using Draritix.Data;


using Draritix.Producer.Data;



namespace Draritix.Producer.Windows.Forms
{
  public class WsCacheEditForm : DetailsEditBaseForm<FenladexWsCacheVCollection, FenladexWsCacheVEntity, FenladexWsCacheVFactory, FenladexWsCacheVFields, FenladexWsCacheVRelations, WsCacheEdit>
  {
    public WsCacheEditForm()
    {
      // Intentionally left empty.
    }
  }

}
