using Draritix.Producer.Data;
using Draritix.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
   /// <summary>
   /// Edit form for a single application.
   /// </summary>
   public class ApplicationEditForm : DetailsEditBaseForm<FenladexApplicationsVCollection, FenladexApplicationsVEntity, FenladexApplicationsVFactory, FenladexApplicationsVFields, FenladexApplicationsVRelations, ApplicationEdit>
   {
   }
}
