/*
 * Sets up the list of index columns for the Windows Forms producer on top of the generic ListBase,
 * using the index-column view collection, entity, factory, fields and relations types. A static
 * constructor builds one shared set of column definitions. Each instance passes that set to the
 * base constructor, together with a string read from the embedded string table. The overrides then
 * supply the help topic, the summary and add/edit forms, the node icon and the translated title.
 */
using System;

using Draritix.Producer.Windows.Forms.Properties;

using Draritix.Producer.Data;

using Draritix.Data;

namespace Draritix.Producer.Windows.Forms.Lists
{
  /// <summary>
  /// Standaard implementatie van list IndexColumnList.
  /// </summary>
  public class IndexColumnList : ListBase<FenladexIndexColumnsVCollection, FenladexIndexColumnsVEntity, FenladexIndexColumnsVFactory, FenladexIndexColumnsVFields, FenladexIndexColumnsVRelations>
  {
    /// <summary>
    /// Every instance of this list shares this collection. The static constructor fills it before
    /// the first instance constructor runs, so the base constructor never receives it unassigned.
    /// </summary>
    private static ColumnDefinitionCollection columnDefinitions;

    static IndexColumnList()
    {
      columnDefinitions = new ColumnDefinitionCollection();
      // Each Add registers one column by its field. Only the column options and three boolean
      // settings are given, and each is read from the embedded data table at its own offset. The
      // booleans are true when the stored integer is non-zero; every other argument is left null.
      columnDefinitions.Add(FenladexIndexColumnsVFields.Current.idx_name, null, null, null, (int?) null, (ColumnOptions) Lookups.EmbeddedDataReader.ReadInt32(56800), null, (bool?) null, Lookups.EmbeddedDataReader.ReadInt32(56804) != 0, Lookups.EmbeddedDataReader.ReadInt32(56808) != 0, Lookups.EmbeddedDataReader.ReadInt32(56812) != 0, (CustomDataFilterEventHandler) null, null, (Type) null, (GetDataSourceEventHandler) null, (IFactory) null, null, null, (EntityField) null, (EntityField) null, (GetListFilterObjectEventHandler) null, (EntityField) null, (System.Drawing.Image) null, (bool?) null);
      // Second column, the tcn_name field, built the same way from its own offsets.
      columnDefinitions.Add(FenladexIndexColumnsVFields.Current.tcn_name, null, null, null, (int?) null, (ColumnOptions) Lookups.EmbeddedDataReader.ReadInt32(56816), null, (bool?) null, Lookups.EmbeddedDataReader.ReadInt32(56820) != 0, Lookups.EmbeddedDataReader.ReadInt32(56824) != 0, Lookups.EmbeddedDataReader.ReadInt32(56828) != 0, (CustomDataFilterEventHandler) null, null, (Type) null, (GetDataSourceEventHandler) null, (IFactory) null, null, null, (EntityField) null, (EntityField) null, (GetListFilterObjectEventHandler) null, (EntityField) null, (System.Drawing.Image) null, (bool?) null);
      // Third and last column, the icn_position field; no further columns are defined for this
      // list.
      columnDefinitions.Add(FenladexIndexColumnsVFields.Current.icn_position, null, null, null, (int?) null, (ColumnOptions) Lookups.EmbeddedDataReader.ReadInt32(56832), null, (bool?) null, Lookups.EmbeddedDataReader.ReadInt32(56836) != 0, Lookups.EmbeddedDataReader.ReadInt32(56840) != 0, Lookups.EmbeddedDataReader.ReadInt32(56844) != 0, (CustomDataFilterEventHandler) null, null, (Type) null, (GetDataSourceEventHandler) null, (IFactory) null, null, null, (EntityField) null, (EntityField) null, (GetListFilterObjectEventHandler) null, (EntityField) null, (System.Drawing.Image) null, (bool?) null);
    }

    /// <summary>
    /// Standaard constructor waarmee de List met de geldige kolommen en hun opmaak wordt geïnitialiseerd. 
    /// </summary>
    public IndexColumnList()
      : base(IndexColumnList.columnDefinitions,
             Lookups.EmbeddedStringReader.ReadString(72963))
    {
    }

    public override string HelpTopic
    {
      get
      {
        // Read from the embedded string table on every get; the value is not cached.
        return Lookups.EmbeddedStringReader.ReadString(72898);
      }
    }

    protected override ISummaryBaseForm CreateSummaryForm()
    {
      // Each call creates a new summary form instead of reusing an earlier one.
      return new Draritix.Producer.Windows.Forms.IndexColumnSummaryForm();
    }

    protected override IDetailsEditBaseForm CreateAddEditForm()
    {
      // Each call likewise returns a new edit form for adding or changing a row.
      return new IndexColumnEditForm();
    }

    /// <summary>
    /// Document van dit type initialiseren.
    /// </summary>
    protected override void InitializeDocument()
    {
      // Any exception from the lookups or the privilege check below is caught and passed to the
      // shared handler, so it never propagates out of this method.
      try
      {
        // This is only the starting value, because the out argument in the next call overwrites
        // it.
        bool unexpectedException = Lookups.EmbeddedDataReader.ReadInt32(56788) != 0;

        if (UtilityBase.Current.IsUserPrivileged(Lookups.EmbeddedStringReader.ReadString(42964), out unexpectedException)) { };
      }
      catch (Exception exception)
      {
        // The handler's return value is discarded. Its two flags come from the embedded data
        // table, and its last argument comes from Lookups.StringHolder.
        bool _ = UtilityBase.Current.HandleUnexpectedException(exception, Lookups.EmbeddedDataReader.ReadInt32(56792) != 0, null, Lookups.EmbeddedDataReader.ReadInt32(56796) != 0, Lookups.StringHolder.Value);
      }
    }

    /// <summary>
    /// Icoon dat in de managementconsole de node representeert.
    /// </summary>
    public override System.Drawing.Image IconSmall
    {
      get
      {
        // Taken from the project's generated resource class.
        return Draritix.Producer.Windows.Forms.Properties.Resources.folder_frm_icn_all;
      }
    }

    /// <summary>
    /// Originele (deels vertaalde) naam van deze lijst.
    /// </summary>
    public override string BaseTitle
    {
      get
      {
        // Looked up in the current data context's translations on every get.
        return DataContext.Current.Translations.fenladex_index_columns;
      }
    }
  }
}
