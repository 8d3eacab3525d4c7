// What the DMS template list (DmsTemplatesList, which OpenTemplateFromDmsForm shows for the ribbon's open of a template)
// calls and no file holds, written from its calls: the texts it translates with their stamps (Internationalization), its
// columns added with a header and a tool tip (the current column definitions hold no tool tip and no visibility: those have
// no place), its default fields appended, the summary and the details of a template (read-only, over 062's current summary
// and details bases, as the model list's), and its icon (Images, in no file: none). The classifications a template
// may take come from a data source in no file: declared absent, it throws when the list asks for them.
using System;
using System.Collections.Generic;
using System.Drawing;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Producer.Composition
{
  internal static class Internationalization
  {
    /// <summary>
    /// The text's translation in the user's language, the text itself when it has none; the stamp (when the text was
    /// written) is not read.
    /// </summary>
    internal static string Translate(string text, string stamp)
    {
      return DataContext.Current.GetTranslation(text);
    }
  }

  /// <summary>
  /// Column definitions added with a header and a tool tip, read-only, as the DMS template list adds them.
  /// </summary>
  public class ToolTipColumnDefinitionCollection : ColumnDefinitionCollection
  {
    public ColumnDefinition Add(EntityField field, string headerText, string toolTip, Int32? width = null, ColumnOptions options = ColumnOptions.None,
                                bool visible = true, Type type = null, CustomDataFilterEventHandler customFilter = null,
                                GetDataSourceEventHandler getDataSourceEvent = null)
    {
      return Add(field, name: headerText, width: width, options: options, customDataFilter: customFilter, customDataType: type,
                 getDataSource: getDataSourceEvent, readOnly: true);
    }
  }

  internal static class ListExtensions
  {
    /// <summary>
    /// The list with the items added at its end.
    /// </summary>
    internal static List<T> Append<T>(this List<T> list, T[] items)
    {
      list.AddRange(items);
      return list;
    }
  }

  internal static class Images
  {
    internal static Image UsersSmall => null;
  }

  public abstract partial class Utility
  {
    public IEnumerable<object> GetAvailableClassificationDataSource(object sender, EventArgs e)
    {
      throw new NotSupportedException("The classifications of the composition templates (their data source) are in no file.");
    }
  }

  /// <summary>
  /// Details of one template of the document management system, read-only.
  /// </summary>
  public class DetailsDmsTemplate : DetailsEditBase<FenladexCompositionTemplatesRCollection, FenladexCompositionTemplatesREntity, FenladexCompositionTemplatesRFactory, FenladexCompositionTemplatesRFields, FenladexCompositionTemplatesRRelations>
  {
    private static DetailsEditCellDefinitionCollection cellDefinitions;

    static DetailsDmsTemplate()
    {
      cellDefinitions = new DetailsEditCellDefinitionCollection();
      DetailsEditColumnDefinition generalGroup = cellDefinitions.DefaultGroup.Add();
      var fields = FenladexCompositionTemplatesRFields.Current;
      foreach (var field in new[] { fields.dct_type, fields.dct_file_name, fields.dct_comment, fields.dct_status, fields.dct_version_number, fields.dct_author_name, fields.dct_date_created, fields.lge_code, fields.dct_ref_table_label, fields.dct_ref_nk, fields.dct_classifications_c, fields.dct_file_size_c })
      {
        generalGroup.Add(field, (string) null, (string) null, (string) null, DetailsEditFieldOptions.None, 1, 1, (string) null, (string) null, (GetContentEventHandler) null, (GetDataSourceEventHandler) null, true, null);
      }
    }

    public DetailsDmsTemplate() : base(cellDefinitions, Internationalization.Translate("DMS templates", null))
    {
    }

    public override Image IconSmall
    {
      get { return null; }
    }
  }

  /// <summary>
  /// Summary of one template of the document management system: its details.
  /// </summary>
  public class SummaryDmsTemplate : SummaryBase<FenladexCompositionTemplatesRCollection, FenladexCompositionTemplatesREntity, FenladexCompositionTemplatesRFactory, FenladexCompositionTemplatesRFields, FenladexCompositionTemplatesRRelations>
  {
    private static DataSourceableCollection<FenladexCompositionTemplatesRCollection, FenladexCompositionTemplatesREntity, FenladexCompositionTemplatesRFactory, FenladexCompositionTemplatesRFields, FenladexCompositionTemplatesRRelations> dataSources;

    static SummaryDmsTemplate()
    {
      dataSources = new DataSourceableCollection<FenladexCompositionTemplatesRCollection, FenladexCompositionTemplatesREntity, FenladexCompositionTemplatesRFactory, FenladexCompositionTemplatesRFields, FenladexCompositionTemplatesRRelations>();
      dataSources.AddEntity<DetailsDmsTemplate>();
    }

    public SummaryDmsTemplate() : base(dataSources, Internationalization.Translate("DMS templates", null))
    {
    }
  }

  public class DmsTemplatesSummary : SummaryBaseForm<FenladexCompositionTemplatesRCollection, FenladexCompositionTemplatesREntity, FenladexCompositionTemplatesRFactory, FenladexCompositionTemplatesRFields, FenladexCompositionTemplatesRRelations, SummaryDmsTemplate>
  {
  }

  public class DmsTemplatesDetails : DetailsEditBaseForm<FenladexCompositionTemplatesRCollection, FenladexCompositionTemplatesREntity, FenladexCompositionTemplatesRFactory, FenladexCompositionTemplatesRFields, FenladexCompositionTemplatesRRelations, DetailsDmsTemplate>
  {
  }
}
