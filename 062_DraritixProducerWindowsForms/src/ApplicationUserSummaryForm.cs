/*
 * Binds the summary form base to the application user view types and to ApplicationUserSummary,
 * giving a concrete form type that adds no members of its own.
 */
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Details;
using Draritix.Producer.Windows.Forms.Lists;

namespace Draritix.Producer.Windows.Forms
{
    public class ApplicationUserSummaryForm : SummaryBaseForm<FenladexApplicationUsersVCollection, FenladexApplicationUsersVEntity, FenladexApplicationUsersVFactory, FenladexApplicationUsersVFields, FenladexApplicationUsersVRelations, ApplicationUserSummary>
    {
    }
}
