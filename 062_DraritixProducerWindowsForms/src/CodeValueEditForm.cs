/*
 * Declares the edit form for code value records by closing the generic details-edit form base over
 * the code value types and the CodeValueEdit control.
 */
using Draritix.Data;


using Draritix.Producer.Data;



namespace Draritix.Producer.Windows.Forms
{
  public class CodeValueEditForm : DetailsEditBaseForm<FenladexCodeValuesVCollection, FenladexCodeValuesVEntity, FenladexCodeValuesVFactory, FenladexCodeValuesVFields, FenladexCodeValuesVRelations, CodeValueEdit>
  {
    public CodeValueEditForm()
    {
      // Intentionally left empty.
    }
  }

}
