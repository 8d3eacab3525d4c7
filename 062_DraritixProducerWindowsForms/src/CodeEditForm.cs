/*
 * Declares the edit form for code records by closing the generic details-edit form base over the
 * code data types and the CodeEdit control.
 */
using Draritix.Data;


using Draritix.Producer.Data;



namespace Draritix.Producer.Windows.Forms
{
  public class CodeEditForm : DetailsEditBaseForm<FenladexCodesVCollection, FenladexCodesVEntity, FenladexCodesVFactory, FenladexCodesVFields, FenladexCodesVRelations, CodeEdit>
  {
    public CodeEditForm()
    {
      // Intentionally left empty.
    }
  }

}
