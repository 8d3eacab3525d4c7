/*
 * Declares the edit form for application user records by closing the generic details-edit form
 * base over the matching data types and the ApplicationUserEdit control.
 */
using Draritix.Data;


using Draritix.Producer.Data;



namespace Draritix.Producer.Windows.Forms
{
  public class ApplicationUserEditForm : DetailsEditBaseForm<FenladexApplicationUsersVCollection, FenladexApplicationUsersVEntity, FenladexApplicationUsersVFactory, FenladexApplicationUsersVFields, FenladexApplicationUsersVRelations, ApplicationUserEdit>
  {
    /// <summary>
    /// Adds no setup of its own; the form's behaviour comes from the base class and its type
    /// arguments.
    /// </summary>
    public ApplicationUserEditForm()
    {
      // Intentionally left empty.
    }
  }

}
