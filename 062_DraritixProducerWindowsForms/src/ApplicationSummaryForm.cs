/*
 * Binds the summary form base to the application view types and to ApplicationSummary, giving a
 * concrete form type that adds no members of its own.
 */
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Lists;
using Draritix.Producer.Windows.Forms.Details;

namespace Draritix.Producer.Windows.Forms
{
    public class ApplicationSummaryForm : SummaryBaseForm<FenladexApplicationsVCollection, FenladexApplicationsVEntity, FenladexApplicationsVFactory, FenladexApplicationsVFields, FenladexApplicationsVRelations, ApplicationSummary>
    {
    }
}
