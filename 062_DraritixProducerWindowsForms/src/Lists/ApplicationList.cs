using System.Collections.Generic;
using System.Drawing;

using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Properties;

namespace Draritix.Producer.Windows.Forms.Lists
{
    /// <summary>
    /// List screen of the applications, as the Studio, the language summary and the content compare open it: the code,
    /// name and label of each application; a row opens the application's summary, and adding or editing opens its
    /// editor.
    /// </summary>
    public class ApplicationList : ListBase<FenladexApplicationsVCollection, FenladexApplicationsVEntity, FenladexApplicationsVFactory, FenladexApplicationsVFields, FenladexApplicationsVRelations>
    {
        private static ColumnDefinitionCollection columnDefinitions;

        static ApplicationList()
        {
            columnDefinitions = new ColumnDefinitionCollection();
            columnDefinitions.Add(FenladexApplicationsVFields.Current.apn_code, null, null, null, null, ColumnOptions.None, null, null, true, false, false, null, null, null, null, null, null, null, null, null, null, null, null, null);
            columnDefinitions.Add(FenladexApplicationsVFields.Current.apn_name, null, null, null, null, ColumnOptions.None, null, null, true, false, false, null, null, null, null, null, null, null, null, null, null, null, null, null);
            columnDefinitions.Add(FenladexApplicationsVFields.Current.apn_label, null, null, null, null, ColumnOptions.None, null, null, true, false, false, null, null, null, null, null, null, null, null, null, null, null, null, null);
        }

        public ApplicationList()
            : base(columnDefinitions, "fenladex_applications")
        {
        }

        public override List<EntityField> GetDefaultFields()
        {
            return GetDefaultFieldsS();
        }

        /// <summary>
        /// The fields that the list reads: its columns and the application's id.
        /// </summary>
        public static List<EntityField> GetDefaultFieldsS()
        {
            return DataUtility.Append<EntityField>(columnDefinitions.GetFields(), new[] { FenladexApplicationsVFields.Current.apn_id });
        }

        protected override ISummaryBaseForm CreateSummaryForm()
        {
            return new ApplicationSummaryForm();
        }

        protected override IDetailsEditBaseForm CreateAddEditForm()
        {
            return new ApplicationEditForm();
        }

        public override Image IconSmall => Resources.folder_frm_apn_all;

        public override string BaseTitle => DataContext.Current.Translations.fenladex_applications;
    }
}
