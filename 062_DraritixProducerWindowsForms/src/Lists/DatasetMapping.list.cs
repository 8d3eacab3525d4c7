/*
 * Defines the dataset mapping list by plugging the FenladexDatasetMappingsV collection, entity,
 * factory, fields and relations types into ListBase. A static constructor builds one column
 * definition set, and every instance passes that same set to the base constructor with a string
 * from the embedded string table. Column options and flags come from integer reads on the embedded
 * data lookup, while most other column settings are null or the results of UnsetInt and UnsetBool.
 * The Create overrides return the summary and add/edit forms to the base class, and the title,
 * help topic and icon overrides supply display values.
 */
namespace Draritix.Producer.Windows.Forms.Lists
{
  #region Using Directives
  using System;
  using System.Drawing;
  using Draritix.Data;
  using Draritix.Producer.Data;
  #endregion Using Directives

  /// <summary>
  /// List of DatasetMapping items.
  /// </summary>
  public class DatasetMappingList:
    ListBase
    <
    FenladexDatasetMappingsVCollection,
    FenladexDatasetMappingsVEntity,
    FenladexDatasetMappingsVFactory,
    FenladexDatasetMappingsVFields,
    FenladexDatasetMappingsVRelations
    >
  {
    #region Data Members

    /// <summary>
    /// All instances share this collection, and the static constructor fills it once before any
    /// instance is created.
    /// </summary>
    private static ColumnDefinitionCollection columnDefinitions;

    #endregion Data Members

    /// <summary>
    /// Adds eight columns, and they are stored in the order shown. Each Add call reads four
    /// integers from the embedded data lookup at offsets four apart. The first is cast to
    /// ColumnOptions, and the other three become booleans by comparing with zero.
    /// </summary>
    static DatasetMappingList()
    {
      columnDefinitions = new ColumnDefinitionCollection();
      // For dmg_description the reads are at 56428 for the options, then 56432, 56436 and 56440,
      // each true when non-zero. The next column continues at 56444, so adding or reordering
      // columns means keeping these offsets in step with the embedded data.
      columnDefinitions.Add(FenladexDatasetMappingsVFields.Current.dmg_description, (string)null, (string)null, (string)null, UnsetInt(), (ColumnOptions)Lookups.EmbeddedDataReader.ReadInt32(56428), (string)null, UnsetBool(), Lookups.EmbeddedDataReader.ReadInt32(56432) != 0, Lookups.EmbeddedDataReader.ReadInt32(56436) != 0, Lookups.EmbeddedDataReader.ReadInt32(56440) != 0, (CustomDataFilterEventHandler)null, (string)null, (Type)null, (GetDataSourceEventHandler)null, (IFactory)null, (string)null, (string)null, (EntityField)null, (EntityField)null, (GetListFilterObjectEventHandler)null, (EntityField)null, (Image)null, UnsetBool());
      columnDefinitions.Add(FenladexDatasetMappingsVFields.Current.dmg_documentation, (string)null, (string)null, (string)null, UnsetInt(), (ColumnOptions)Lookups.EmbeddedDataReader.ReadInt32(56444), (string)null, UnsetBool(), Lookups.EmbeddedDataReader.ReadInt32(56448) != 0, Lookups.EmbeddedDataReader.ReadInt32(56452) != 0, Lookups.EmbeddedDataReader.ReadInt32(56456) != 0, (CustomDataFilterEventHandler)null, (string)null, (Type)null, (GetDataSourceEventHandler)null, (IFactory)null, (string)null, (string)null, (EntityField)null, (EntityField)null, (GetListFilterObjectEventHandler)null, (EntityField)null, (Image)null, UnsetBool());
      columnDefinitions.Add(FenladexDatasetMappingsVFields.Current.dmg_code, (string)null, (string)null, (string)null, UnsetInt(), (ColumnOptions)Lookups.EmbeddedDataReader.ReadInt32(56460), (string)null, UnsetBool(), Lookups.EmbeddedDataReader.ReadInt32(56464) != 0, Lookups.EmbeddedDataReader.ReadInt32(56468) != 0, Lookups.EmbeddedDataReader.ReadInt32(56472) != 0, (CustomDataFilterEventHandler)null, (string)null, (Type)null, (GetDataSourceEventHandler)null, (IFactory)null, (string)null, (string)null, (EntityField)null, (EntityField)null, (GetListFilterObjectEventHandler)null, (EntityField)null, (Image)null, UnsetBool());
      columnDefinitions.Add(FenladexDatasetMappingsVFields.Current.dst_code, (string)null, (string)null, (string)null, UnsetInt(), (ColumnOptions)Lookups.EmbeddedDataReader.ReadInt32(56476), (string)null, UnsetBool(), Lookups.EmbeddedDataReader.ReadInt32(56480) != 0, Lookups.EmbeddedDataReader.ReadInt32(56484) != 0, Lookups.EmbeddedDataReader.ReadInt32(56488) != 0, (CustomDataFilterEventHandler)null, (string)null, (Type)null, (GetDataSourceEventHandler)null, (IFactory)null, (string)null, (string)null, (EntityField)null, (EntityField)null, (GetListFilterObjectEventHandler)null, (EntityField)null, (Image)null, UnsetBool());
      columnDefinitions.Add(FenladexDatasetMappingsVFields.Current.viw_code, (string)null, (string)null, (string)null, UnsetInt(), (ColumnOptions)Lookups.EmbeddedDataReader.ReadInt32(56492), (string)null, UnsetBool(), Lookups.EmbeddedDataReader.ReadInt32(56496) != 0, Lookups.EmbeddedDataReader.ReadInt32(56500) != 0, Lookups.EmbeddedDataReader.ReadInt32(56504) != 0, (CustomDataFilterEventHandler)null, (string)null, (Type)null, (GetDataSourceEventHandler)null, (IFactory)null, (string)null, (string)null, (EntityField)null, (EntityField)null, (GetListFilterObjectEventHandler)null, (EntityField)null, (Image)null, UnsetBool());
      columnDefinitions.Add(FenladexDatasetMappingsVFields.Current.dmg_column_position, (string)null, (string)null, (string)null, UnsetInt(), (ColumnOptions)Lookups.EmbeddedDataReader.ReadInt32(56508), (string)null, UnsetBool(), Lookups.EmbeddedDataReader.ReadInt32(56512) != 0, Lookups.EmbeddedDataReader.ReadInt32(56516) != 0, Lookups.EmbeddedDataReader.ReadInt32(56520) != 0, (CustomDataFilterEventHandler)null, (string)null, (Type)null, (GetDataSourceEventHandler)null, (IFactory)null, (string)null, (string)null, (EntityField)null, (EntityField)null, (GetListFilterObjectEventHandler)null, (EntityField)null, (Image)null, UnsetBool());
      columnDefinitions.Add(FenladexDatasetMappingsVFields.Current.dmg_column_name, (string)null, (string)null, (string)null, UnsetInt(), (ColumnOptions)Lookups.EmbeddedDataReader.ReadInt32(56524), (string)null, UnsetBool(), Lookups.EmbeddedDataReader.ReadInt32(56528) != 0, Lookups.EmbeddedDataReader.ReadInt32(56532) != 0, Lookups.EmbeddedDataReader.ReadInt32(56536) != 0, (CustomDataFilterEventHandler)null, (string)null, (Type)null, (GetDataSourceEventHandler)null, (IFactory)null, (string)null, (string)null, (EntityField)null, (EntityField)null, (GetListFilterObjectEventHandler)null, (EntityField)null, (Image)null, UnsetBool());
      // This is the last of the eight columns, and its final read at 56552 ends this constructor's
      // run of offsets. InitializeDocument reads its own values at 56416 to 56424, just below that
      // run.
      columnDefinitions.Add(FenladexDatasetMappingsVFields.Current.dmg_string2datatype_sql, (string)null, (string)null, (string)null, UnsetInt(), (ColumnOptions)Lookups.EmbeddedDataReader.ReadInt32(56540), (string)null, UnsetBool(), Lookups.EmbeddedDataReader.ReadInt32(56544) != 0, Lookups.EmbeddedDataReader.ReadInt32(56548) != 0, Lookups.EmbeddedDataReader.ReadInt32(56552) != 0, (CustomDataFilterEventHandler)null, (string)null, (Type)null, (GetDataSourceEventHandler)null, (IFactory)null, (string)null, (string)null, (EntityField)null, (EntityField)null, (GetListFilterObjectEventHandler)null, (EntityField)null, (Image)null, UnsetBool());
    }

    /// <summary>
    /// Hands the shared column definitions and the string read at 72641 to ListBase. The static
    /// constructor has already run by the time this executes.
    /// </summary>
    public DatasetMappingList() : base(columnDefinitions, Lookups.EmbeddedStringReader.ReadString(72641))
    {
    }

    /// <summary>
    /// Starts from null and lets ResetNullableInt assign through the ref parameter. Each column
    /// therefore receives whatever that call leaves in the value, so it may not be null.
    /// </summary>
    private static int? UnsetInt()
    {
      int? value = null;
      Lookups.NullableIntReset.ResetNullableInt(ref value);
      return value;
    }

    /// <summary>
    /// Works the same way as UnsetInt: the value starts as null and ResetValue may change it
    /// through the ref parameter before it is returned.
    /// </summary>
    private static bool? UnsetBool()
    {
      bool? value = null;
      Lookups.BoolNullableResetter.ResetValue(ref value);
      return value;
    }

    /// <summary>
    /// Read from the embedded string table on every access, and the result is not cached.
    /// </summary>
    public override string HelpTopic
    {
      get { return Lookups.EmbeddedStringReader.ReadString(72570); }
    }

    #region Create methods

    /// <summary>
    /// Each call creates a new summary form, so the base class gets its own instance every time it
    /// asks.
    /// </summary>
    protected override ISummaryBaseForm CreateSummaryForm()
    {
      return new DatasetMappingSummaryForm();
    }

    /// <summary>
    /// Each call creates a new edit form, and the same form type is used for both adding and
    /// editing.
    /// </summary>
    protected override IDetailsEditBaseForm CreateAddEditForm()
    {
      return new DatasetMappingEditForm();
    }

    /// <summary>
    /// Any exception from the reads or the privilege check is caught here and handled, so it never
    /// propagates to the caller.
    /// </summary>
    protected override void InitializeDocument()
    {
      try
      {
        // The starting value read here is replaced by IsUserPrivileged, which must assign flag
        // through its out argument before it returns.
        bool flag = Lookups.EmbeddedDataReader.ReadInt32(56416) != 0;

        UtilityBase.Current.IsUserPrivileged(Lookups.EmbeddedStringReader.ReadString(42178), out flag);
      }
      catch (Exception ex)
      {
        // The two booleans come from the embedded data lookup at 56420 and 56424, and each is true
        // when non-zero.
        bool unused = UtilityBase.Current.HandleUnexpectedException(ex, Lookups.EmbeddedDataReader.ReadInt32(56420) != 0, (string)null, Lookups.EmbeddedDataReader.ReadInt32(56424) != 0, Lookups.StringHolder.Value);
      }
    }

    #endregion Create methods

    #region IconSmall

    /// <summary>
    /// Returns null, so this list supplies no small icon.
    /// </summary>
    public override Image IconSmall
    {
      get { return null; }
    }

    #endregion IconSmall

    #region Title

    /// <summary>
    /// Title of this list.
    /// </summary>
    public override string BaseTitle
    {
      // Read from the current DataContext translations on each access, so the title follows
      // whichever translation set is current when it is read.
      get { return DataContext.Current.Translations.fenladex_dataset_mappings; }
    }

    #endregion Title
  }
}
