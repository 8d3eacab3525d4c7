/*
 * Configures the details screen for a module parameter record through the generic details base.
 * Its static constructor builds one cell-definition collection, shared by every instance, with a
 * single default-group column of eight fields whose options are embedded integers. The instance
 * constructor hands that collection and an embedded name to the base. Unlike the glossary screens,
 * this class does not override IconSmall, so the inherited icon applies. It supplies help topic
 * and form factories, and checks privilege for the same name during document initialisation.
 */
using Draritix.Data;
using Draritix.Producer.Data;
using Lookups;
using System;

namespace Draritix.Producer.Windows.Forms.Details
{
  /// <summary>
  /// Details of a 'module parameter'.
  /// The details list the characteristics of 'module parameter'.
  /// </summary>
  public class ModuleParameterDetails 
    : DetailsBase<
          FenladexModuleParametersVCollection, 
          FenladexModuleParametersVEntity, 
          FenladexModuleParametersVFactory, 
          FenladexModuleParametersVFields, 
          FenladexModuleParametersVRelations>
  {
    #region Details Definitions

    /// <summary>
    /// Created and filled once in the static constructor; readonly stops reassignment, and every
    /// instance passes this same object to the base.
    /// </summary>
    private static readonly DetailsCellDefinitionCollection
      cellDefinitions;

    /// <summary>
    /// Runs a single time before the first instance or static access, so the collection is complete
    /// when the instance constructor reads it.
    /// </summary>
    static ModuleParameterDetails()
    {
      cellDefinitions = new DetailsCellDefinitionCollection();

      // Adds one column to the default group; all eight parameter fields below are placed in it.
      DetailsColumnDefinition defaultGroup = 
        cellDefinitions.DefaultGroup.Add();

      // Every field is registered with just its options set, cast from an integer read out of
      // embedded data, and with null for the other ten arguments. The keys step by four per field:
      // 25580, 25584, and so on up to 25608 for mpr_documentation.
      defaultGroup.Add(
        FenladexModuleParametersVFields.Current.mde_code,
        null,
        null,
        (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(25580),
        null,
        null,
        null,
        null,
        null,
        null,
        null,
        null);
      defaultGroup.Add(
        FenladexModuleParametersVFields.Current.mpr_name,
        null,
        null,
        (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(25584),
        null,
        null,
        null,
        null,
        null,
        null,
        null,
        null);
      defaultGroup.Add(
        FenladexModuleParametersVFields.Current.mpr_definition,
        null,
        null,
        (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(25588),
        null,
        null,
        null,
        null,
        null,
        null,
        null,
        null);
      defaultGroup.Add(
        FenladexModuleParametersVFields.Current.mpr_data_type,
        null,
        null,
        (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(25592),
        null,
        null,
        null,
        null,
        null,
        null,
        null,
        null);
      defaultGroup.Add(
        FenladexModuleParametersVFields.Current.mpr_nullable_flag,
        null,
        null,
        (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(25596),
        null,
        null,
        null,
        null,
        null,
        null,
        null,
        null);
      defaultGroup.Add(
        FenladexModuleParametersVFields.Current.mpr_default_value_expression,
        null,
        null,
        (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(25600),
        null,
        null,
        null,
        null,
        null,
        null,
        null,
        null);
      defaultGroup.Add(
        FenladexModuleParametersVFields.Current.mpr_autocompleted_flag,
        null,
        null,
        (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(25604),
        null,
        null,
        null,
        null,
        null,
        null,
        null,
        null);
      defaultGroup.Add(
        FenladexModuleParametersVFields.Current.mpr_documentation,
        null,
        null,
        (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(25608),
        null,
        null,
        null,
        null,
        null,
        null,
        null,
        null);
    }

    #endregion

    /// <summary>
    /// The name read with key 41170 is also the one passed to IsUserPrivileged in
    /// InitializeDocument, so both use the same string.
    /// </summary>
    public ModuleParameterDetails()
      : base(
            cellDefinitions,
            EmbeddedStringReader.ReadString(41170))
    {
    }

    #region Screen specifications

    /// <summary>
    /// The topic in the support library.
    /// </summary>
    public override string HelpTopic
    {
      get
      {
        // The embedded string is read again on every access of the property.
        return EmbeddedStringReader.ReadString(41091);
      }
    }

    /// <summary>
    /// A new edit form is constructed per call, and a new summary form per call below; neither is
    /// stored.
    /// </summary>
    protected override IDetailsEditBaseForm CreateEditForm()
    {
      return new ModuleParameterEditForm();
    }

    protected override ISummaryBaseForm CreateSummaryForm()
    {
      return new ModuleParameterSummaryForm();
    }

    #region InitializeDocument

    protected override void InitializeDocument()
    {
      try
      {
        bool saveAs;

        bool isGranted =
          UtilityBase.Current.IsUserPrivileged(
            EmbeddedStringReader.ReadString(41170),
            out saveAs);
      }
      catch (Exception exception)
      {
        // Exceptions raised while reading the name or querying privilege are handled here instead
        // of propagating. The two flags are each true when their embedded integer is nonzero; null
        // fills the third argument, and StringHolder.Value the last.
        UtilityBase.Current.HandleUnexpectedException(
          exception,
          EmbeddedDataReader.ReadInt32(25572) != 0,
          null,
          EmbeddedDataReader.ReadInt32(25576) != 0,
          StringHolder.Value);
      }
    }

    #endregion

    #endregion
  }
}
