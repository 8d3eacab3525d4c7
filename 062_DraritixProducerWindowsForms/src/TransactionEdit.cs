/*
 * Builds the detail-edit layout for FenladexTransactionsV records and supplies the form's help
 * topic, privilege lookup and small icon. The static constructor fills one shared
 * DetailsEditCellDefinitionCollection once: its default group gets a single column holding nine
 * field definitions, each built the same way from values read through Lookups helpers. Every
 * instance passes that shared collection and a string from Lookups.EmbeddedStringReader to the
 * DetailsEditBase constructor. ConvertDataItemToEntity and InitializeDocument wrap their work in
 * try/catch and pass any exception to UtilityBase.Current.HandleUnexpectedException instead of
 * rethrowing it.
 */
using System;
using System.Drawing;
using Draritix.Windows.Forms;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinSchedule;
using Infragistics.Win;
using Infragistics.Win.UltraWinGanttView;
using Infragistics.Documents.Excel;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Properties;
using Draritix.Producer.Windows.Forms.Integration;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// <see cref="DetailsEditBase{TFenladexTransactionsVCollection,TFenladexTransactionsVEntity,TFenladexTransactionsVFactory,TFenladexTransactionsVFields,TFenladexTransactionsVRelations}"/> for association 'FenladexTransactionsV' .
  /// </summary>
  public class TransactionEdit : DetailsEditBase<FenladexTransactionsVCollection, FenladexTransactionsVEntity, FenladexTransactionsVFactory, FenladexTransactionsVFields, FenladexTransactionsVRelations>
  {
    /// <summary>
    /// Shared by every TransactionEdit instance and filled only in the static constructor. Because
    /// it is readonly, the reference cannot be replaced after that constructor finishes.
    /// </summary>
    private static readonly DetailsEditCellDefinitionCollection
      cellDefinitions;

    /// <summary>
    /// The runtime runs a static constructor once, before the first instance is created or a static
    /// member is used. The field definitions are therefore complete before any instance hands
    /// cellDefinitions to the base constructor.
    /// </summary>
    static TransactionEdit()
    {
      cellDefinitions =
        new DetailsEditCellDefinitionCollection();

      // All nine field definitions below are added to this one column of the default group, in the
      // order of the Add calls.
      DetailsEditColumnDefinition
        lGroup1 =
          cellDefinitions.DefaultGroup.Add();

      // Each field follows the same steps. Two nullable ints and an image type start as null and
      // are passed by ref to the Lookups reset helpers, so Add receives whatever those helpers
      // leave in them. The flag is true when the embedded int is nonzero: a read of 0 gives false,
      // and 5 or -1 gives true. It is a bool? but is never null here.
      int? tan_logon_codeArgument1 = null;
      Lookups.NullableIntReset.ResetNullableInt(ref tan_logon_codeArgument1);
      int? tan_logon_codeArgument2 = null;
      Lookups.NullableIntReset.ResetNullableInt(ref tan_logon_codeArgument2);
      bool? tan_logon_codeFlag = Lookups.EmbeddedDataReader.ReadInt32(29036) != 0;
      LabelPrefixImageType? tan_logon_codeImageType = null;
      Lookups.LabelPrefixImageTypeReset.ResetLabelPrefixImageType(ref tan_logon_codeImageType);

      // The embedded int is cast directly to DetailsEditFieldOptions, so its bits map onto that
      // enum's values unchanged. The three nulls after the field and the four nulls after the two
      // ints fill the unused optional slots of this Add overload. Every field also gets the same
      // Lookups.GenericUIOptionsHolder.Value.
      DetailsEditFieldDefinition
        tan_logon_codeDed =
          lGroup1.Add(FenladexTransactionsVFields.Current.tan_logon_code, null, null, null, (DetailsEditFieldOptions)Lookups.EmbeddedDataReader.ReadInt32(29032), tan_logon_codeArgument1, tan_logon_codeArgument2, null, null, null, null, tan_logon_codeFlag, tan_logon_codeImageType, Lookups.GenericUIOptionsHolder.Value);

      // Same pattern for tan_module, with its own embedded keys for the options and the flag.
      int? tan_moduleArgument1 = null;
      Lookups.NullableIntReset.ResetNullableInt(ref tan_moduleArgument1);
      int? tan_moduleArgument2 = null;
      Lookups.NullableIntReset.ResetNullableInt(ref tan_moduleArgument2);
      bool? tan_moduleFlag = Lookups.EmbeddedDataReader.ReadInt32(29044) != 0;
      LabelPrefixImageType? tan_moduleImageType = null;
      Lookups.LabelPrefixImageTypeReset.ResetLabelPrefixImageType(ref tan_moduleImageType);

      DetailsEditFieldDefinition
        tan_moduleDed =
          lGroup1.Add(FenladexTransactionsVFields.Current.tan_module, null, null, null, (DetailsEditFieldOptions)Lookups.EmbeddedDataReader.ReadInt32(29040), tan_moduleArgument1, tan_moduleArgument2, null, null, null, null, tan_moduleFlag, tan_moduleImageType, Lookups.GenericUIOptionsHolder.Value);

      // Same pattern for tan_machine.
      int? tan_machineArgument1 = null;
      Lookups.NullableIntReset.ResetNullableInt(ref tan_machineArgument1);
      int? tan_machineArgument2 = null;
      Lookups.NullableIntReset.ResetNullableInt(ref tan_machineArgument2);
      bool? tan_machineFlag = Lookups.EmbeddedDataReader.ReadInt32(29052) != 0;
      LabelPrefixImageType? tan_machineImageType = null;
      Lookups.LabelPrefixImageTypeReset.ResetLabelPrefixImageType(ref tan_machineImageType);

      DetailsEditFieldDefinition
        tan_machineDed =
          lGroup1.Add(FenladexTransactionsVFields.Current.tan_machine, null, null, null, (DetailsEditFieldOptions)Lookups.EmbeddedDataReader.ReadInt32(29048), tan_machineArgument1, tan_machineArgument2, null, null, null, null, tan_machineFlag, tan_machineImageType, Lookups.GenericUIOptionsHolder.Value);

      // Same pattern for tan_table_name.
      int? tan_table_nameArgument1 = null;
      Lookups.NullableIntReset.ResetNullableInt(ref tan_table_nameArgument1);
      int? tan_table_nameArgument2 = null;
      Lookups.NullableIntReset.ResetNullableInt(ref tan_table_nameArgument2);
      bool? tan_table_nameFlag = Lookups.EmbeddedDataReader.ReadInt32(29060) != 0;
      LabelPrefixImageType? tan_table_nameImageType = null;
      Lookups.LabelPrefixImageTypeReset.ResetLabelPrefixImageType(ref tan_table_nameImageType);

      DetailsEditFieldDefinition
        tan_table_nameDed =
          lGroup1.Add(FenladexTransactionsVFields.Current.tan_table_name, null, null, null, (DetailsEditFieldOptions)Lookups.EmbeddedDataReader.ReadInt32(29056), tan_table_nameArgument1, tan_table_nameArgument2, null, null, null, null, tan_table_nameFlag, tan_table_nameImageType, Lookups.GenericUIOptionsHolder.Value);

      // Same pattern for tan_action.
      int? tan_actionArgument1 = null;
      Lookups.NullableIntReset.ResetNullableInt(ref tan_actionArgument1);
      int? tan_actionArgument2 = null;
      Lookups.NullableIntReset.ResetNullableInt(ref tan_actionArgument2);
      bool? tan_actionFlag = Lookups.EmbeddedDataReader.ReadInt32(29068) != 0;
      LabelPrefixImageType? tan_actionImageType = null;
      Lookups.LabelPrefixImageTypeReset.ResetLabelPrefixImageType(ref tan_actionImageType);

      DetailsEditFieldDefinition
        tan_actionDed =
          lGroup1.Add(FenladexTransactionsVFields.Current.tan_action, null, null, null, (DetailsEditFieldOptions)Lookups.EmbeddedDataReader.ReadInt32(29064), tan_actionArgument1, tan_actionArgument2, null, null, null, null, tan_actionFlag, tan_actionImageType, Lookups.GenericUIOptionsHolder.Value);

      // Same pattern for tan_transaction_number.
      int? tan_transaction_numberArgument1 = null;
      Lookups.NullableIntReset.ResetNullableInt(ref tan_transaction_numberArgument1);
      int? tan_transaction_numberArgument2 = null;
      Lookups.NullableIntReset.ResetNullableInt(ref tan_transaction_numberArgument2);
      bool? tan_transaction_numberFlag = Lookups.EmbeddedDataReader.ReadInt32(29076) != 0;
      LabelPrefixImageType? tan_transaction_numberImageType = null;
      Lookups.LabelPrefixImageTypeReset.ResetLabelPrefixImageType(ref tan_transaction_numberImageType);

      DetailsEditFieldDefinition
        tan_transaction_numberDed =
          lGroup1.Add(FenladexTransactionsVFields.Current.tan_transaction_number, null, null, null, (DetailsEditFieldOptions)Lookups.EmbeddedDataReader.ReadInt32(29072), tan_transaction_numberArgument1, tan_transaction_numberArgument2, null, null, null, null, tan_transaction_numberFlag, tan_transaction_numberImageType, Lookups.GenericUIOptionsHolder.Value);

      // Same pattern for tan_time.
      int? tan_timeArgument1 = null;
      Lookups.NullableIntReset.ResetNullableInt(ref tan_timeArgument1);
      int? tan_timeArgument2 = null;
      Lookups.NullableIntReset.ResetNullableInt(ref tan_timeArgument2);
      bool? tan_timeFlag = Lookups.EmbeddedDataReader.ReadInt32(29084) != 0;
      LabelPrefixImageType? tan_timeImageType = null;
      Lookups.LabelPrefixImageTypeReset.ResetLabelPrefixImageType(ref tan_timeImageType);

      DetailsEditFieldDefinition
        tan_timeDed =
          lGroup1.Add(FenladexTransactionsVFields.Current.tan_time, null, null, null, (DetailsEditFieldOptions)Lookups.EmbeddedDataReader.ReadInt32(29080), tan_timeArgument1, tan_timeArgument2, null, null, null, null, tan_timeFlag, tan_timeImageType, Lookups.GenericUIOptionsHolder.Value);

      // Same pattern for tan_table_reference.
      int? tan_table_referenceArgument1 = null;
      Lookups.NullableIntReset.ResetNullableInt(ref tan_table_referenceArgument1);
      int? tan_table_referenceArgument2 = null;
      Lookups.NullableIntReset.ResetNullableInt(ref tan_table_referenceArgument2);
      bool? tan_table_referenceFlag = Lookups.EmbeddedDataReader.ReadInt32(29092) != 0;
      LabelPrefixImageType? tan_table_referenceImageType = null;
      Lookups.LabelPrefixImageTypeReset.ResetLabelPrefixImageType(ref tan_table_referenceImageType);

      DetailsEditFieldDefinition
        tan_table_referenceDed =
          lGroup1.Add(FenladexTransactionsVFields.Current.tan_table_reference, null, null, null, (DetailsEditFieldOptions)Lookups.EmbeddedDataReader.ReadInt32(29088), tan_table_referenceArgument1, tan_table_referenceArgument2, null, null, null, null, tan_table_referenceFlag, tan_table_referenceImageType, Lookups.GenericUIOptionsHolder.Value);

      // Same pattern for tan_sessionid, the last of the nine fields in this column.
      int? tan_sessionidArgument1 = null;
      Lookups.NullableIntReset.ResetNullableInt(ref tan_sessionidArgument1);
      int? tan_sessionidArgument2 = null;
      Lookups.NullableIntReset.ResetNullableInt(ref tan_sessionidArgument2);
      bool? tan_sessionidFlag = Lookups.EmbeddedDataReader.ReadInt32(29100) != 0;
      LabelPrefixImageType? tan_sessionidImageType = null;
      Lookups.LabelPrefixImageTypeReset.ResetLabelPrefixImageType(ref tan_sessionidImageType);

      DetailsEditFieldDefinition
        tan_sessionidDed =
          lGroup1.Add(FenladexTransactionsVFields.Current.tan_sessionid, null, null, null, (DetailsEditFieldOptions)Lookups.EmbeddedDataReader.ReadInt32(29096), tan_sessionidArgument1, tan_sessionidArgument2, null, null, null, null, tan_sessionidFlag, tan_sessionidImageType, Lookups.GenericUIOptionsHolder.Value);
    }

    /// <summary>
    /// The string read with key 44705 is passed to the base constructor. InitializeDocument passes
    /// the string read with the same key to IsUserPrivileged.
    /// </summary>
    public TransactionEdit()
      : base(cellDefinitions, Lookups.EmbeddedStringReader.ReadString(44705))
    { }

    /// <summary>
    /// The getter reads the string again on every access instead of caching it.
    /// </summary>
    public override
      string HelpTopic
    { get
      { return Lookups.EmbeddedStringReader.ReadString(44642); }
    }

    /// <summary>
    /// Converts a grid data item to the filter object the base class works with.
    /// </summary>
    protected override
      FilterObject ConvertDataItemToEntity(object dataItem)
    {
      // A null dataItem returns the shared Lookups.FilterObjectHolder.Value without calling the
      // base. Any other value goes to the base implementation. If either path throws, the
      // exception goes to HandleUnexpectedException, along with two flags taken from embedded ints
      // (true when nonzero), a null argument and Lookups.StringHolder.Value.
      try
      { if (dataItem == null)
        { return Lookups.FilterObjectHolder.Value; }

        return base.ConvertDataItemToEntity(dataItem);
      }
      catch (Exception lException)
      { var lWasHandled =
          UtilityBase.Current.HandleUnexpectedException(lException, Lookups.EmbeddedDataReader.ReadInt32(29012) != 0, null, Lookups.EmbeddedDataReader.ReadInt32(29016) != 0, Lookups.StringHolder.Value);
      }

      // Reached only after an exception was caught, because both paths inside the try return. A
      // caller therefore gets null after a failure and must be able to handle it.
      return null;
    }

    /// <summary>
    /// Asks UtilityBase.Current whether the user is privileged for the string that the constructor
    /// also passes to the base. The outcome is only kept in locals within this method.
    /// </summary>
    protected override
      void InitializeDocument()
    {
      // This initial value never reaches IsUserPrivileged. An out argument is not passed in, and
      // the callee must assign it before returning, so the read value is always overwritten when
      // the call succeeds.
      try
      { var
          lIsUserSuperUserFound =
            Lookups.EmbeddedDataReader.ReadInt32(29020) != 0;
        
        // If IsUserPrivileged throws, the catch below reports the exception with its own pair of
        // embedded flags, and the method returns normally without rethrowing.
        var
          lIsUserSuperUser =
            UtilityBase.Current.IsUserPrivileged(Lookups.EmbeddedStringReader.ReadString(44705), out
                                                                     lIsUserSuperUserFound);
      }
      catch (Exception lException)
      { var lWasHandled =
          UtilityBase.Current.HandleUnexpectedException(lException, Lookups.EmbeddedDataReader.ReadInt32(29024) != 0, null, Lookups.EmbeddedDataReader.ReadInt32(29028) != 0, Lookups.StringHolder.Value);
      }
    }

    /// <summary>
    /// Returns the small icon for this entity layout.
    /// </summary>
    public override
      Image IconSmall
    { get
      { return Resources.transaction_16; }
    }
  }
}
