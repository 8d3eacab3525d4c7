/*
 * Declares the edit form for application language records by closing the generic details-edit form
 * base over the matching data types and the ApplicationLanguageEdit control.
 */
using Draritix.Data;


using Draritix.Producer.Data;



namespace Draritix.Producer.Windows.Forms
{
  public class ApplicationLanguageEditForm : DetailsEditBaseForm<FenladexApnLanguagesVCollection, FenladexApnLanguagesVEntity, FenladexApnLanguagesVFactory, FenladexApnLanguagesVFields, FenladexApnLanguagesVRelations, ApplicationLanguageEdit>
  {
    /// <summary>
    /// Adds no setup of its own; the form's behaviour comes from the base class and its type
    /// arguments.
    /// </summary>
    public ApplicationLanguageEditForm()
    {
      // Intentionally left empty.
    }
  }

}
