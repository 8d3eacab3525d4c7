// SummarySelectModelForm and DetailsModelForm, in no file: the summary and the details that SelectModelList opens
// (CreateSummaryForm, CreateAddEditForm), written from that list's calls over 062's current list and details bases.
// A model is shown with the fields the list shows, and is not edited here (the list's columns are read-only).
using System.Drawing;

using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Producer.Composition
{
    /// <summary>
    /// Details of one composition model of the central repository, read-only.
    /// </summary>
    public class DetailsModel : DetailsEditBase<FenladexCompositionModelsRCollection, FenladexCompositionModelsREntity, FenladexCompositionModelsRFactory, FenladexCompositionModelsRFields, FenladexCompositionModelsRRelations>
    {
        private static DetailsEditCellDefinitionCollection cellDefinitions;

        static DetailsModel()
        {
            cellDefinitions = new DetailsEditCellDefinitionCollection();
            DetailsEditColumnDefinition generalGroup = cellDefinitions.DefaultGroup.Add();
            var fields = FenladexCompositionModelsRFields.Current;
            foreach (var field in new[] { fields.dct_file_name, fields.dct_comment, fields.dct_status, fields.dct_type, fields.dct_version_number, fields.dct_author_name, fields.dct_date_created, fields.lge_code, fields.dct_ref_table_label, fields.dct_ref_nk, fields.dct_classifications_c, fields.dct_file_size_c })
            {
                generalGroup.Add(field, (string) null, (string) null, (string) null, DetailsEditFieldOptions.None, 1, 1, (string) null, (string) null, (GetContentEventHandler) null, (GetDataSourceEventHandler) null, true, null);
            }
        }

        public DetailsModel() : base(cellDefinitions, UI.SelectModelList_BaseTitle)
        {
        }

        public override Image IconSmall
        {
            get
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Summary of one composition model: its details.
    /// </summary>
    public class SummarySelectModel : SummaryBase<FenladexCompositionModelsRCollection, FenladexCompositionModelsREntity, FenladexCompositionModelsRFactory, FenladexCompositionModelsRFields, FenladexCompositionModelsRRelations>
    {
        private static DataSourceableCollection<FenladexCompositionModelsRCollection, FenladexCompositionModelsREntity, FenladexCompositionModelsRFactory, FenladexCompositionModelsRFields, FenladexCompositionModelsRRelations> dataSources;

        static SummarySelectModel()
        {
            dataSources = new DataSourceableCollection<FenladexCompositionModelsRCollection, FenladexCompositionModelsREntity, FenladexCompositionModelsRFactory, FenladexCompositionModelsRFields, FenladexCompositionModelsRRelations>();
            dataSources.AddEntity<DetailsModel>();
        }

        public SummarySelectModel() : base(dataSources, UI.SelectModelList_BaseTitle)
        {
        }
    }

    public class SummarySelectModelForm : SummaryBaseForm<FenladexCompositionModelsRCollection, FenladexCompositionModelsREntity, FenladexCompositionModelsRFactory, FenladexCompositionModelsRFields, FenladexCompositionModelsRRelations, SummarySelectModel>
    {
    }

    public class DetailsModelForm : DetailsEditBaseForm<FenladexCompositionModelsRCollection, FenladexCompositionModelsREntity, FenladexCompositionModelsRFactory, FenladexCompositionModelsRFields, FenladexCompositionModelsRRelations, DetailsModel>
    {
    }
}
