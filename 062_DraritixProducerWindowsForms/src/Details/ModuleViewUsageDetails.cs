/*
 * Defines the details page for module-view usage records. A static constructor builds one shared
 * cell-definition collection: a single column in the default group holding thirteen fields, each
 * with options read as an integer from a numeric key. Every instance passes that collection and a
 * key-read string to the base class. Page building checks the user's privilege, handing any
 * exception to the shared unexpected-exception handler. The remaining overrides supply the edit
 * and summary forms, the help topic and the small icon.
 */
namespace Draritix.Producer.Windows.Forms.Details {
  using System;
  using System.Drawing;
  using System.Windows.Forms;

  using Draritix.Data;
  using Infragistics.Win;
  using Infragistics.Win.UltraWinGrid;
  using Infragistics.Win.UltraWinEditors;
  using Draritix.Windows.Forms;
  using Draritix.Producer.Data;
  using Lookups;

  /// <summary>
  /// Summary description for ModuleViewUsageDetails.
  /// </summary>
  public class ModuleViewUsageDetails : DetailsBase<FenladexModuleViewUsagesVCollection, FenladexModuleViewUsagesVEntity, FenladexModuleViewUsagesVFactory, FenladexModuleViewUsagesVFields, FenladexModuleViewUsagesVRelations>
  {
    /// <summary>
    /// Filled once by the static constructor before any instance exists, then handed to the base
    /// constructor by every instance, so all pages share one definition set.
    /// </summary>
    private static DetailsCellDefinitionCollection cellDefinitions;

    #region Constructors

    #region Static Constructor

    /// <summary>
    ///     Static constructor.
    /// </summary>
    static ModuleViewUsageDetails() {
      cellDefinitions = new DetailsCellDefinitionCollection();
      // All thirteen fields go into this one column, added in the order of the calls below.
      DetailsColumnDefinition group0 = cellDefinitions.DefaultGroup.Add();
      AddField(group0, FenladexModuleViewUsagesVFields.Current.apn_mde_code, 49212);
      AddField(group0, FenladexModuleViewUsagesVFields.Current.mde_code, 49216);
      AddField(group0, FenladexModuleViewUsagesVFields.Current.apn_viw_code, 49220);
      AddField(group0, FenladexModuleViewUsagesVFields.Current.viw_code, 49224);
      AddField(group0, FenladexModuleViewUsagesVFields.Current.mve_sorting_order, 49228);
      AddField(group0, FenladexModuleViewUsagesVFields.Current.mve_select_flag, 49232);
      AddField(group0, FenladexModuleViewUsagesVFields.Current.mve_insert_flag, 49236);
      AddField(group0, FenladexModuleViewUsagesVFields.Current.mve_update_flag, 49240);
      AddField(group0, FenladexModuleViewUsagesVFields.Current.mve_delete_flag, 49244);
      AddField(group0, FenladexModuleViewUsagesVFields.Current.mve_lookup_flag, 49248);
      AddField(group0, FenladexModuleViewUsagesVFields.Current.mve_create_flag, 49252);
      AddField(group0, FenladexModuleViewUsagesVFields.Current.mve_documentation, 49256);
      AddField(group0, FenladexModuleViewUsagesVFields.Current.mve_autocompleted_flag, 49260);
    }

    /// <summary>
    ///     Adds a field to the column with the options stored under the given key.
    /// </summary>
    private static DetailsFieldDefinition AddField(DetailsColumnDefinition column, EntityField field, int optionsKey) {
      // Each field's key yields an integer that is cast straight to DetailsFieldOptions, so the
      // stored value decides that field's behaviour flags.
      int options = EmbeddedDataReader.ReadInt32(optionsKey);
      Nullable<int> first = default(Nullable<int>);
      // Both nullable ints start as null and are passed by reference, so the reset helpers decide
      // the values that reach column.Add.
      NullableIntReset.ResetNullableInt(ref first);
      Nullable<int> second = default(Nullable<int>);
      NullableIntReset.ResetNullableInt(ref second);
      Nullable<LabelPrefixImageType> labelPrefixImageType = default(Nullable<LabelPrefixImageType>);
      // The label prefix image type is set up the same way: it starts as null and the reset helper
      // may change it.
      LabelPrefixImageTypeReset.ResetLabelPrefixImageType(ref labelPrefixImageType);
      // Every other argument is null, so a field is defined only by its entity field, its options,
      // the two integers and the image type.
      return column.Add(field, (string)null, (string)null, (DetailsFieldOptions)options, (string)null, first, second, (string)null, (EntityField)null, (GetContentEventHandler)null, (Image)null, labelPrefixImageType);
    }

    #endregion

    /// <summary>
    ///     Default constructor.
    /// </summary>
    public ModuleViewUsageDetails() : base(cellDefinitions, EmbeddedStringReader.ReadString(43793)) {
    }

    #endregion

    #region Page Building

    #region Method: InitializeDocument

    protected override void InitializeDocument() {
      try {
        bool warning;
        // Uses the same key as the string the constructor passes to the base class; the returned
        // result and the warning flag are not read here.
        UtilityBase.Current.IsUserPrivileged(EmbeddedStringReader.ReadString(43793), out warning);
      } catch (Exception ex) {
        // Catching here keeps exceptions from leaving page building; each boolean argument is true
        // only when the integer read for its key is nonzero.
        UtilityBase.Current.HandleUnexpectedException(ex, EmbeddedDataReader.ReadInt32(49204) != 0, null, EmbeddedDataReader.ReadInt32(49208) != 0, StringHolder.Value);
      }
    }

    #endregion // Method: InitializeDocument

    #region Method: CreateEditForm

    /// <summary>
    ///  Method to create the AddEdit form.
    /// </summary>
    /// <returns>AddEditForm object</returns>
    protected override IDetailsEditBaseForm CreateEditForm() {
      // Returns a fresh edit form on every call.
      return new ModuleViewUsageEditForm();
    }
    #endregion
    #region Method: CreateSummaryForm

    /// <summary>
    /// Method to create the detail form.
    /// </summary>
    /// <returns>DetailForm object</returns>
    protected override ISummaryBaseForm CreateSummaryForm() {
      // Returns a fresh summary form on every call.
      return new ModuleViewUsageSummaryForm();
    }

    #endregion // Method: CreateSummaryForm

    #endregion // Page Building

    /// <summary>Gets Help topic for the Help</summary>
    public override string HelpTopic {
      get {
        // The topic is read again by key on each access rather than stored.
        return EmbeddedStringReader.ReadString(67303);
      }
    }
    #region Properties

    #region IconSmall

    /// <summary>Gets 16x16 pixels icon Image for the Entity.</summary>
    /// <value>
    ///   16x16 pixels image to be shown on the user interface.
    /// </value>
    public override System.Drawing.Image IconSmall {
      get {
        // Taken from the project's resources.
        return Draritix.Producer.Windows.Forms.Properties.Resources.module_view_usage_16;
      }
    }

    #endregion // IconSmall
    #endregion  // Properties
  }
}
