/*
 * Ties the summary form base to the application language view types and to
 * ApplicationLanguageSummary; this class adds no members of its own.
 */
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Lists;

namespace Draritix.Producer.Windows.Forms
{
    public class ApplicationLanguageSummaryForm : SummaryBaseForm<FenladexApnLanguagesVCollection, FenladexApnLanguagesVEntity, FenladexApnLanguagesVFactory, FenladexApnLanguagesVFields, FenladexApnLanguagesVRelations, ApplicationLanguageSummary>
    {
    }
}
