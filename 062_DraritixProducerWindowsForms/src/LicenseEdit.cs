/*
 * Defines a details-edit form for license records. A static constructor builds one column of field
 * definitions, and every instance passes that shared set to its base class. Each field's options
 * and flag are read from embedded integers by key. Instances also decide how a data item becomes
 * an entity, what runs when the document initializes, the help topic and the small icon.
 * Exceptions in the overridden steps go to the shared unexpected-exception handler instead of
 * propagating.
 */
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Integration;
using Draritix.Windows.Forms;
using Integration = System.Windows.Forms.Integration;
using Draritix.Windows.Forms.Properties;
using Draritix.Data;
using Lookups;

namespace Draritix.Producer.Windows.Forms
{
#pragma warning disable 0169
#pragma warning disable 0114

/// <summary>
/// Editing record for a license.
/// </summary>
#region Class Declaration
public class LicenseEdit : DetailsEditBase<
    FenladexLicensesVCollection, FenladexLicensesVEntity,
    FenladexLicensesVFactory, FenladexLicensesVFields,
    FenladexLicensesVRelations>

#endregion
{
    #region Class Member Declarations
    /// <summary>
    /// Built once by the static constructor before any instance exists, then handed to every
    /// instance's base constructor.
    /// </summary>
    private static DetailsEditCellDefinitionCollection cellDefinitions;
    #endregion

    static LicenseEdit()
    {
        // 1) Define the structure of the columns and cells.

        cellDefinitions = new DetailsEditCellDefinitionCollection();

        // Every field goes into a single column of the default group, in the order of the calls
        // below.
        DetailsEditColumnDefinition group = cellDefinitions.DefaultGroup.Add();

        // Each call passes two embedded-data keys, the options key and then the flag key, stepping
        // by four: 27432 and 27436 here, then 27440 and 27444 for the next field.
        AddField(group, FenladexLicensesVFields.Current.lce_name_licensee, 27432, 27436);
        AddField(group, FenladexLicensesVFields.Current.lce_location, 27440, 27444);
        AddField(group, FenladexLicensesVFields.Current.lce_code_license, 27448, 27452);
        AddField(group, FenladexLicensesVFields.Current.lce_name_system, 27456, 27460);
        AddField(group, FenladexLicensesVFields.Current.lce_name_database, 27464, 27468);
        AddField(group, FenladexLicensesVFields.Current.lce_name_product, 27472, 27476);
        AddField(group, FenladexLicensesVFields.Current.lce_name_schema, 27480, 27484);
        AddField(group, FenladexLicensesVFields.Current.lce_documentation, 27488, 27492);
        AddField(group, FenladexLicensesVFields.Current.lce_date_valid_from, 27496, 27500);
        AddField(group, FenladexLicensesVFields.Current.lce_date_valid_till, 27504, 27508);
        AddField(group, FenladexLicensesVFields.Current.lce_key, 27512, 27516);
        AddField(group, FenladexLicensesVFields.Current.lce_own_are_max_number, 27520, 27524);
        AddField(group, FenladexLicensesVFields.Current.lce_own_mde_max_number, 27528, 27532);
        AddField(group, FenladexLicensesVFields.Current.lce_own_tbe_max_number, 27536, 27540);
        AddField(group, FenladexLicensesVFields.Current.lce_own_viw_max_number, 27544, 27548);
        AddField(group, FenladexLicensesVFields.Current.lce_users_eca_max_number, 27552, 27556);
        AddField(group, FenladexLicensesVFields.Current.lce_users_qt_max_number, 27560, 27564);
        AddField(group, FenladexLicensesVFields.Current.lce_users_comp_max_number, 27568, 27572);
        AddField(group, FenladexLicensesVFields.Current.lce_users_studio_max_number, 27576, 27580);
        AddField(group, FenladexLicensesVFields.Current.lce_users_max_number, 27584, 27588);
        AddField(group, FenladexLicensesVFields.Current.lce_code_helpdesk, 27592, 27596);
        AddField(group, FenladexLicensesVFields.Current.lce_db_purchase_order, 27600, 27604);
        AddField(group, FenladexLicensesVFields.Current.lce_db_helpdesk_number, 27608, 27612);
        AddField(group, FenladexLicensesVFields.Current.lce_db_license_description, 27616, 27620);
        AddField(group, FenladexLicensesVFields.Current.lce_db_users_named_max_number, 27624, 27628);
        AddField(group, FenladexLicensesVFields.Current.lce_db_users_conc_max_number, 27632, 27636);
        AddField(group, FenladexLicensesVFields.Current.lce_db_cpu_max_number, 27640, 27644);
    }

    /// <summary>
    /// Reads the Int32 at optionsKey and casts it to DetailsEditFieldOptions. It reads the Int32 at
    /// flagKey and turns it into a flag that is true for any nonzero value.
    /// </summary>
    private static DetailsEditFieldDefinition AddField(DetailsEditColumnDefinition group, EntityField field, int optionsKey, int flagKey)
    {
        // Each nullable value starts as null and is passed by reference to its reset helper, so
        // whatever the helper sets is what reaches group.Add.
        int? firstValue = null;
        NullableIntReset.ResetNullableInt(ref firstValue);
        int? secondValue = null;
        NullableIntReset.ResetNullableInt(ref secondValue);
        bool? flag = EmbeddedDataReader.ReadInt32(flagKey) != 0;
        LabelPrefixImageType? labelPrefixImageType = null;
        LabelPrefixImageTypeReset.ResetLabelPrefixImageType(ref labelPrefixImageType);

        return group.Add(field, null, null, null, (DetailsEditFieldOptions)EmbeddedDataReader.ReadInt32(optionsKey), firstValue, secondValue, null, null, null, null, flag, labelPrefixImageType, GenericUIOptionsHolder.Value);
    }

    /// <summary>
    /// The embedded string at 43378 is the same one InitializeDocument uses for its privilege
    /// check.
    /// </summary>
    public LicenseEdit()
        : base(cellDefinitions, EmbeddedStringReader.ReadString(43378))
    {
    }

    public override string HelpTopic
    {
        get
        {
            return EmbeddedStringReader.ReadString(43323);
        }
    }

    protected override FilterObject ConvertDataItemToEntity(object dataItem)
    {
        try
        {
            // A null item returns the shared FilterObjectHolder.Value instead of reaching the base
            // conversion.
            if (dataItem == null)
            {
                return FilterObjectHolder.Value;
            }

            return base.ConvertDataItemToEntity(dataItem);
        }
        catch (Exception ex)
        {
            // Both boolean arguments come from embedded integers and are true when nonzero; after
            // handling, control falls through to return null.
            UtilityBase.Current.HandleUnexpectedException(ex, EmbeddedDataReader.ReadInt32(27412) != 0, null, EmbeddedDataReader.ReadInt32(27416) != 0, StringHolder.Value);
        }

        // Reached only after a caught exception, so callers must handle a null result.
        return null;
    }

    protected override void InitializeDocument()
    {
        try
        {
            bool privileged;
            // The out value stays local and is not used after the call.
            UtilityBase.Current.IsUserPrivileged(EmbeddedStringReader.ReadString(43378), out privileged);
        }
        catch (Exception ex)
        {
            // Same handler pattern as ConvertDataItemToEntity, with its own pair of embedded keys.
            UtilityBase.Current.HandleUnexpectedException(ex, EmbeddedDataReader.ReadInt32(27424) != 0, null, EmbeddedDataReader.ReadInt32(27428) != 0, StringHolder.Value);
        }
    }

    public override System.Drawing.Image IconSmall
    {
        get
        {
            return Draritix.Producer.Windows.Forms.Properties.Resources.frm_lce_all;
        }
    }
}
}
