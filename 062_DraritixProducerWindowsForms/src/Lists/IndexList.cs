/*
 * Sets up the list of indexes for the Windows Forms producer on the generic ListBase, typed with
 * the index view collection, entity, factory, fields and relations. A static constructor prepares
 * five column definitions once, and every instance shares them. The instance constructor hands
 * those definitions and a string from the embedded string table to the base class. The remaining
 * overrides supply the help topic, the forms for summary and add/edit, the small icon and the
 * title. InitializeDocument runs a privilege check and routes any exception to the shared
 * unexpected-exception handler.
 */
using System;

using Draritix.Producer.Windows.Forms.Properties;

using Draritix.Producer.Data;

using Draritix.Data;

namespace Draritix.Producer.Windows.Forms.Lists
{
  /// <summary>
  /// Standaard implementatie van list IndexList.
  /// </summary>
  public class IndexList : ListBase<FenladexIndexesVCollection, FenladexIndexesVEntity, FenladexIndexesVFactory, FenladexIndexesVFields, FenladexIndexesVRelations>
  {
    /// <summary>
    /// This is a single collection shared by all IndexList instances, and it is assigned only in
    /// the static constructor. A new instance therefore never rebuilds the definitions.
    /// </summary>
    private static ColumnDefinitionCollection columnDefinitions;

    static IndexList()
    {
      // The collection is created before any Add, and the runtime runs this static constructor at
      // most once per type.
      columnDefinitions = new ColumnDefinitionCollection();
      // First column, the apn_code field. Its column options are cast from an integer in the
      // embedded data table. The next three integers become booleans by a non-zero test, and all
      // remaining settings are null.
      columnDefinitions.Add(FenladexIndexesVFields.Current.apn_code, null, null, null, (int?) null, (ColumnOptions) Lookups.EmbeddedDataReader.ReadInt32(56860), null, (bool?) null, Lookups.EmbeddedDataReader.ReadInt32(56864) != 0, Lookups.EmbeddedDataReader.ReadInt32(56868) != 0, Lookups.EmbeddedDataReader.ReadInt32(56872) != 0, (CustomDataFilterEventHandler) null, null, (Type) null, (GetDataSourceEventHandler) null, (IFactory) null, null, null, (EntityField) null, (EntityField) null, (GetListFilterObjectEventHandler) null, (EntityField) null, (System.Drawing.Image) null, (bool?) null);
      // Second column, tbe_code, built the same way from the next group of offsets.
      columnDefinitions.Add(FenladexIndexesVFields.Current.tbe_code, null, null, null, (int?) null, (ColumnOptions) Lookups.EmbeddedDataReader.ReadInt32(56876), null, (bool?) null, Lookups.EmbeddedDataReader.ReadInt32(56880) != 0, Lookups.EmbeddedDataReader.ReadInt32(56884) != 0, Lookups.EmbeddedDataReader.ReadInt32(56888) != 0, (CustomDataFilterEventHandler) null, null, (Type) null, (GetDataSourceEventHandler) null, (IFactory) null, null, null, (EntityField) null, (EntityField) null, (GetListFilterObjectEventHandler) null, (EntityField) null, (System.Drawing.Image) null, (bool?) null);
      // Third column, the index name, built the same way as the columns above.
      columnDefinitions.Add(FenladexIndexesVFields.Current.idx_name, null, null, null, (int?) null, (ColumnOptions) Lookups.EmbeddedDataReader.ReadInt32(56892), null, (bool?) null, Lookups.EmbeddedDataReader.ReadInt32(56896) != 0, Lookups.EmbeddedDataReader.ReadInt32(56900) != 0, Lookups.EmbeddedDataReader.ReadInt32(56904) != 0, (CustomDataFilterEventHandler) null, null, (Type) null, (GetDataSourceEventHandler) null, (IFactory) null, null, null, (EntityField) null, (EntityField) null, (GetListFilterObjectEventHandler) null, (EntityField) null, (System.Drawing.Image) null, (bool?) null);
      // Fourth column, the unique flag of the index, with the same argument pattern.
      columnDefinitions.Add(FenladexIndexesVFields.Current.idx_unique_flag, null, null, null, (int?) null, (ColumnOptions) Lookups.EmbeddedDataReader.ReadInt32(56908), null, (bool?) null, Lookups.EmbeddedDataReader.ReadInt32(56912) != 0, Lookups.EmbeddedDataReader.ReadInt32(56916) != 0, Lookups.EmbeddedDataReader.ReadInt32(56920) != 0, (CustomDataFilterEventHandler) null, null, (Type) null, (GetDataSourceEventHandler) null, (IFactory) null, null, null, (EntityField) null, (EntityField) null, (GetListFilterObjectEventHandler) null, (EntityField) null, (System.Drawing.Image) null, (bool?) null);
      // Fifth and last column, the create flag of the index.
      columnDefinitions.Add(FenladexIndexesVFields.Current.idx_create_flag, null, null, null, (int?) null, (ColumnOptions) Lookups.EmbeddedDataReader.ReadInt32(56924), null, (bool?) null, Lookups.EmbeddedDataReader.ReadInt32(56928) != 0, Lookups.EmbeddedDataReader.ReadInt32(56932) != 0, Lookups.EmbeddedDataReader.ReadInt32(56936) != 0, (CustomDataFilterEventHandler) null, null, (Type) null, (GetDataSourceEventHandler) null, (IFactory) null, null, null, (EntityField) null, (EntityField) null, (GetListFilterObjectEventHandler) null, (EntityField) null, (System.Drawing.Image) null, (bool?) null);
    }

    /// <summary>
    /// Standaard constructor waarmee de List met de geldige kolommen en hun opmaak wordt geïnitialiseerd. 
    /// </summary>
    public IndexList()
      : base(IndexList.columnDefinitions,
             Lookups.EmbeddedStringReader.ReadString(73061))
    {
    }

    public override string HelpTopic
    {
      get
      {
        // The help topic key is read again from the embedded string table on each access.
        return Lookups.EmbeddedStringReader.ReadString(73010);
      }
    }

    protected override ISummaryBaseForm CreateSummaryForm()
    {
      // The fully qualified name picks the IndexSummaryForm in the Draritix.Producer.Windows.Forms
      // namespace. A new form is returned on each call.
      return new Draritix.Producer.Windows.Forms.IndexSummaryForm();
    }

    protected override IDetailsEditBaseForm CreateAddEditForm()
    {
      // A new IndexEditForm is returned on each call for adding or editing an index.
      return new IndexEditForm();
    }

    /// <summary>
    /// Document van dit type initialiseren.
    /// </summary>
    protected override void InitializeDocument()
    {
      // Exceptions from reading embedded data or from the privilege call are handled inside this
      // method rather than propagated.
      try
      {
        // The out parameter of the next call replaces this starting value.
        bool unexpectedException = Lookups.EmbeddedDataReader.ReadInt32(56848) != 0;

        // The permission name is read from the embedded string table and passed to
        // UtilityBase.Current.
        if (UtilityBase.Current.IsUserPrivileged(Lookups.EmbeddedStringReader.ReadString(43068), out unexpectedException)) { };
      }
      catch (Exception exception)
      {
        // The handler's boolean result is assigned to a discard. Its flag arguments come from the
        // embedded data table, and the final argument comes from Lookups.StringHolder.Value.
        bool _ = UtilityBase.Current.HandleUnexpectedException(exception, Lookups.EmbeddedDataReader.ReadInt32(56852) != 0, null, Lookups.EmbeddedDataReader.ReadInt32(56856) != 0, Lookups.StringHolder.Value);
      }
    }

    /// <summary>
    /// Icoon dat in de managementconsole de node representeert.
    /// </summary>
    public override System.Drawing.Image IconSmall
    {
      get
      {
        // Returns the folder_frm_idx_all image from the generated resources.
        return Draritix.Producer.Windows.Forms.Properties.Resources.folder_frm_idx_all;
      }
    }

    /// <summary>
    /// Originele (deels vertaalde) naam van deze lijst.
    /// </summary>
    public override string BaseTitle
    {
      get
      {
        // The title comes from the current data context's translations and is not stored on the
        // list.
        return DataContext.Current.Translations.fenladex_indexes;
      }
    }
  }
}
