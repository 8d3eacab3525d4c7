/*
 * Builds the field layout for a property grid over one row of the FenladexLicensesV view and hooks
 * the grid to that view's factory, help topic and privilege check. A static constructor fills one
 * shared PropertyCategoryDefinitionCollection with a single category and one entry per license
 * field, reading each entry's options and flag from embedded data. Every instance then hands that
 * shared collection and an embedded string to the base grid. At run time the grid converts
 * incoming data items through the base class and checks the user's privilege when the document is
 * initialized, sending any exception to UtilityBase.Current.HandleUnexpectedException.
 */
using System;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Windows.Forms;
using Lookups;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Read-only property panel for one row of the FenladexLicensesV view; the five type arguments tie
    /// the base grid to the collection, entity, factory, field and relation types of that one view.
    /// </summary>
    public class LicensePropertyGrid:
                              PropertyGridBase<FenladexLicensesVCollection,
                                               FenladexLicensesVEntity,
                                               FenladexLicensesVFactory,
                                               FenladexLicensesVFields,
                                               FenladexLicensesVRelations>
    {
        /// <summary>
        /// Shared by every instance; built once in the static constructor and passed unchanged to
        /// each base constructor call, so a change made here shows up in every LicensePropertyGrid.
        /// </summary>
        private static PropertyCategoryDefinitionCollection cellDefinitions;

        /// <summary>
        /// C# runs this before the first instance is created, so cellDefinitions is filled by the
        /// time the instance constructor passes it to the base class.
        /// </summary>
        static LicensePropertyGrid()
        {
            // A fresh collection is built here; everything below adds to this one object.
            cellDefinitions = new PropertyCategoryDefinitionCollection();

            // Creates the only category in the grid; its caption comes from embedded string 32899
            // and its translation key from the current DataContext. Every field below is added to
            // it.
            PropertyCategoryDefinition fenladex_general = cellDefinitions.Add(EmbeddedStringReader.ReadString(32899), DataContext.Current.TranslationKeys.fenladex_general);

            // Each Add takes the field, its PropertyFieldOptions and a Boolean flag, both read
            // from embedded data, plus a fresh UnspecifiedValue() result and the shared
            // GenericUIOptionsHolder.Value; the other slots are passed as null. The flag is true
            // for any nonzero stored integer and false only for zero.
            fenladex_general.Add(FenladexLicensesVFields.Current.lce_name_licensee,       null, (PropertyFieldOptions)EmbeddedDataReader.ReadInt32(34100), null,
                                                                                     null, null, null, null, null, null, null, null,
                                                                                     UnspecifiedValue(), EmbeddedDataReader.ReadInt32(34104) != 0,
                                                                                     GenericUIOptionsHolder.Value);

            // Every field makes two integer reads whose arguments are four apart, and each field
            // picks up where the previous one stopped. With 27 fields that is 54 reads: 34100 for
            // the first, then 34100 + 53 × 4 = 34312 for the last, so a new field needs its own
            // pair of arguments that does not overlap this run.
            fenladex_general.Add(FenladexLicensesVFields.Current.lce_location,             null, (PropertyFieldOptions)EmbeddedDataReader.ReadInt32(34108), null,
                                                                                     null, null, null, null, null, null, null, null,
                                                                                     UnspecifiedValue(), EmbeddedDataReader.ReadInt32(34112) != 0,
                                                                                     GenericUIOptionsHolder.Value);

            fenladex_general.Add(FenladexLicensesVFields.Current.lce_code_license,         null, (PropertyFieldOptions)EmbeddedDataReader.ReadInt32(34116), null,
                                                                                     null, null, null, null, null, null, null, null,
                                                                                     UnspecifiedValue(), EmbeddedDataReader.ReadInt32(34120) != 0,
                                                                                     GenericUIOptionsHolder.Value);

            fenladex_general.Add(FenladexLicensesVFields.Current.lce_name_system,          null, (PropertyFieldOptions)EmbeddedDataReader.ReadInt32(34124), null,
                                                                                     null, null, null, null, null, null, null, null,
                                                                                     UnspecifiedValue(), EmbeddedDataReader.ReadInt32(34128) != 0,
                                                                                     GenericUIOptionsHolder.Value);

            fenladex_general.Add(FenladexLicensesVFields.Current.lce_name_database,        null, (PropertyFieldOptions)EmbeddedDataReader.ReadInt32(34132), null,
                                                                                     null, null, null, null, null, null, null, null,
                                                                                     UnspecifiedValue(), EmbeddedDataReader.ReadInt32(34136) != 0,
                                                                                     GenericUIOptionsHolder.Value);

            fenladex_general.Add(FenladexLicensesVFields.Current.lce_name_product,         null, (PropertyFieldOptions)EmbeddedDataReader.ReadInt32(34140), null,
                                                                                     null, null, null, null, null, null, null, null,
                                                                                     UnspecifiedValue(), EmbeddedDataReader.ReadInt32(34144) != 0,
                                                                                     GenericUIOptionsHolder.Value);

            fenladex_general.Add(FenladexLicensesVFields.Current.lce_name_schema,          null, (PropertyFieldOptions)EmbeddedDataReader.ReadInt32(34148), null,
                                                                                     null, null, null, null, null, null, null, null,
                                                                                     UnspecifiedValue(), EmbeddedDataReader.ReadInt32(34152) != 0,
                                                                                     GenericUIOptionsHolder.Value);

            fenladex_general.Add(FenladexLicensesVFields.Current.lce_documentation,        null, (PropertyFieldOptions)EmbeddedDataReader.ReadInt32(34156), null,
                                                                                     null, null, null, null, null, null, null, null,
                                                                                     UnspecifiedValue(), EmbeddedDataReader.ReadInt32(34160) != 0,
                                                                                     GenericUIOptionsHolder.Value);

            // The validity-period fields go through the same Add overload as the text fields;
            // nothing in this call sets a type-specific option for dates.
            fenladex_general.Add(FenladexLicensesVFields.Current.lce_date_valid_from,      null, (PropertyFieldOptions)EmbeddedDataReader.ReadInt32(34164), null,
                                                                                     null, null, null, null, null, null, null, null,
                                                                                     UnspecifiedValue(), EmbeddedDataReader.ReadInt32(34168) != 0,
                                                                                     GenericUIOptionsHolder.Value);

            fenladex_general.Add(FenladexLicensesVFields.Current.lce_date_valid_till,      null, (PropertyFieldOptions)EmbeddedDataReader.ReadInt32(34172), null,
                                                                                     null, null, null, null, null, null, null, null,
                                                                                     UnspecifiedValue(), EmbeddedDataReader.ReadInt32(34176) != 0,
                                                                                     GenericUIOptionsHolder.Value);

            fenladex_general.Add(FenladexLicensesVFields.Current.lce_key,                  null, (PropertyFieldOptions)EmbeddedDataReader.ReadInt32(34180), null,
                                                                                     null, null, null, null, null, null, null, null,
                                                                                     UnspecifiedValue(), EmbeddedDataReader.ReadInt32(34184) != 0,
                                                                                     GenericUIOptionsHolder.Value);

            // This block of maximum-count fields, and the user and database limits below it,
            // differ only in the field passed and the embedded data read; all of them share the
            // same null slots and UI options.
            fenladex_general.Add(FenladexLicensesVFields.Current.lce_own_are_max_number,   null, (PropertyFieldOptions)EmbeddedDataReader.ReadInt32(34188), null,
                                                                                     null, null, null, null, null, null, null, null,
                                                                                     UnspecifiedValue(), EmbeddedDataReader.ReadInt32(34192) != 0,
                                                                                     GenericUIOptionsHolder.Value);

            fenladex_general.Add(FenladexLicensesVFields.Current.lce_own_mde_max_number,   null, (PropertyFieldOptions)EmbeddedDataReader.ReadInt32(34196), null,
                                                                                     null, null, null, null, null, null, null, null,
                                                                                     UnspecifiedValue(), EmbeddedDataReader.ReadInt32(34200) != 0,
                                                                                     GenericUIOptionsHolder.Value);

            fenladex_general.Add(FenladexLicensesVFields.Current.lce_own_tbe_max_number,   null, (PropertyFieldOptions)EmbeddedDataReader.ReadInt32(34204), null,
                                                                                     null, null, null, null, null, null, null, null,
                                                                                     UnspecifiedValue(), EmbeddedDataReader.ReadInt32(34208) != 0,
                                                                                     GenericUIOptionsHolder.Value);

            fenladex_general.Add(FenladexLicensesVFields.Current.lce_own_viw_max_number,   null, (PropertyFieldOptions)EmbeddedDataReader.ReadInt32(34212), null,
                                                                                     null, null, null, null, null, null, null, null,
                                                                                     UnspecifiedValue(), EmbeddedDataReader.ReadInt32(34216) != 0,
                                                                                     GenericUIOptionsHolder.Value);

            fenladex_general.Add(FenladexLicensesVFields.Current.lce_users_eca_max_number, null, (PropertyFieldOptions)EmbeddedDataReader.ReadInt32(34220), null,
                                                                                     null, null, null, null, null, null, null, null,
                                                                                     UnspecifiedValue(), EmbeddedDataReader.ReadInt32(34224) != 0,
                                                                                     GenericUIOptionsHolder.Value);

            fenladex_general.Add(FenladexLicensesVFields.Current.lce_users_qt_max_number,  null, (PropertyFieldOptions)EmbeddedDataReader.ReadInt32(34228), null,
                                                                                     null, null, null, null, null, null, null, null,
                                                                                     UnspecifiedValue(), EmbeddedDataReader.ReadInt32(34232) != 0,
                                                                                     GenericUIOptionsHolder.Value);

            fenladex_general.Add(FenladexLicensesVFields.Current.lce_users_comp_max_number,null, (PropertyFieldOptions)EmbeddedDataReader.ReadInt32(34236), null,
                                                                                     null, null, null, null, null, null, null, null,
                                                                                     UnspecifiedValue(), EmbeddedDataReader.ReadInt32(34240) != 0,
                                                                                     GenericUIOptionsHolder.Value);

            fenladex_general.Add(FenladexLicensesVFields.Current.lce_users_studio_max_number,null, (PropertyFieldOptions)EmbeddedDataReader.ReadInt32(34244), null,
                                                                                     null, null, null, null, null, null, null, null,
                                                                                     UnspecifiedValue(), EmbeddedDataReader.ReadInt32(34248) != 0,
                                                                                     GenericUIOptionsHolder.Value);

            fenladex_general.Add(FenladexLicensesVFields.Current.lce_users_max_number,     null, (PropertyFieldOptions)EmbeddedDataReader.ReadInt32(34252), null,
                                                                                     null, null, null, null, null, null, null, null,
                                                                                     UnspecifiedValue(), EmbeddedDataReader.ReadInt32(34256) != 0,
                                                                                     GenericUIOptionsHolder.Value);

            fenladex_general.Add(FenladexLicensesVFields.Current.lce_code_helpdesk,        null, (PropertyFieldOptions)EmbeddedDataReader.ReadInt32(34260), null,
                                                                                     null, null, null, null, null, null, null, null,
                                                                                     UnspecifiedValue(), EmbeddedDataReader.ReadInt32(34264) != 0,
                                                                                     GenericUIOptionsHolder.Value);

            fenladex_general.Add(FenladexLicensesVFields.Current.lce_db_purchase_order,    null, (PropertyFieldOptions)EmbeddedDataReader.ReadInt32(34268), null,
                                                                                     null, null, null, null, null, null, null, null,
                                                                                     UnspecifiedValue(), EmbeddedDataReader.ReadInt32(34272) != 0,
                                                                                     GenericUIOptionsHolder.Value);

            fenladex_general.Add(FenladexLicensesVFields.Current.lce_db_helpdesk_number,   null, (PropertyFieldOptions)EmbeddedDataReader.ReadInt32(34276), null,
                                                                                     null, null, null, null, null, null, null, null,
                                                                                     UnspecifiedValue(), EmbeddedDataReader.ReadInt32(34280) != 0,
                                                                                     GenericUIOptionsHolder.Value);

            fenladex_general.Add(FenladexLicensesVFields.Current.lce_db_license_description,null, (PropertyFieldOptions)EmbeddedDataReader.ReadInt32(34284), null,
                                                                                     null, null, null, null, null, null, null, null,
                                                                                     UnspecifiedValue(), EmbeddedDataReader.ReadInt32(34288) != 0,
                                                                                     GenericUIOptionsHolder.Value);

            fenladex_general.Add(FenladexLicensesVFields.Current.lce_db_users_named_max_number,null, (PropertyFieldOptions)EmbeddedDataReader.ReadInt32(34292), null,
                                                                                     null, null, null, null, null, null, null, null,
                                                                                     UnspecifiedValue(), EmbeddedDataReader.ReadInt32(34296) != 0,
                                                                                     GenericUIOptionsHolder.Value);

            fenladex_general.Add(FenladexLicensesVFields.Current.lce_db_users_conc_max_number,null, (PropertyFieldOptions)EmbeddedDataReader.ReadInt32(34300), null,
                                                                                     null, null, null, null, null, null, null, null,
                                                                                     UnspecifiedValue(), EmbeddedDataReader.ReadInt32(34304) != 0,
                                                                                     GenericUIOptionsHolder.Value);

            // Last entry, with reads at 34308 and 34312, which closes the run of offsets that
            // started at 34100 on the first field.
            fenladex_general.Add(FenladexLicensesVFields.Current.lce_db_cpu_max_number,   null, (PropertyFieldOptions)EmbeddedDataReader.ReadInt32(34308), null,
                                                                                     null, null, null, null, null, null, null, null,
                                                                                     UnspecifiedValue(), EmbeddedDataReader.ReadInt32(34312) != 0,
                                                                                     GenericUIOptionsHolder.Value);

        }

        /// <summary>
        /// Returns a nullable Boolean that starts as null and is then given to
        /// BoolNullableResetter.ResetValue by reference, so the result is whatever the resetter
        /// leaves in it. It is called again for every field, so no two entries share one variable.
        /// </summary>
        private static Boolean? UnspecifiedValue()
        {
            Boolean? value = null;
            // Passed by ref so the resetter can replace the local; the method returns that updated
            // local, not the original null.
            BoolNullableResetter.ResetValue(ref value);
            return value;
        }

        /// <summary>
        /// Passes the shared static layout and embedded string 43378 to the base grid.
        /// InitializeDocument reads the same string id for its privilege check, so changing one of
        /// the two calls means checking the other.
        /// </summary>
        public LicensePropertyGrid() : base(cellDefinitions,
                                            EmbeddedStringReader.ReadString(43378))
        {
        }



        /// <summary>
        /// Not cached: the factory is looked up on DataContext.Current each time the property is
        /// read, so it follows whatever context is current at that moment.
        /// </summary>
        public override FenladexLicensesVFactory Factory
        {
            get
            {
                return DataContext.Current.FenladexLicensesVFactory;
            }
        }



        /// <summary>
        /// Read from embedded string 48193 on each access; no value is kept in the instance.
        /// </summary>
        public override string HelpTopic
        {
            get
            {
                return EmbeddedStringReader.ReadString(48193);
            }
        }
        
        /// <summary>
        /// Has three outcomes: a null item gives FilterObjectHolder.Value, any other item goes to
        /// the base conversion, and an exception from that conversion is reported and gives null.
        /// </summary>
        protected override FilterObject ConvertDataItemToEntity(object dataItem)
        {
            try
            {
                // Null is caught here, before the base class sees it, so the base conversion only
                // ever receives a non-null data item from this override.
                return dataItem == null ? FilterObjectHolder.Value
                                        : base.ConvertDataItemToEntity(dataItem);
            }
            catch (Exception ex)
            {
                // The exception is passed to the shared handler along with two flags read from
                // embedded data (34080 and 34084), a null argument and StringHolder.Value. Control
                // then leaves the catch block and reaches the return below.
                Boolean rethrow = UtilityBase.Current.HandleUnexpectedException(ex, EmbeddedDataReader.ReadInt32(34080) != 0, null, EmbeddedDataReader.ReadInt32(34084) != 0, StringHolder.Value);
            }

            // Only reached after an exception, because both branches of the conditional above
            // return. A caller can therefore tell a failed conversion (null) from a null input
            // (the holder value).
            return null;
        }

        /// <summary>
        /// Runs a privilege check for the resource named by embedded string 43378, the same id
        /// given to the base constructor. Any exception goes to the shared handler instead of
        /// propagating out of initialization.
        /// </summary>
        protected override void InitializeDocument()
        {
            try
            {
                // Starts from embedded value 34088. Because the variable is then passed as an out
                // argument, IsUserPrivileged has to assign it before it returns.
                Boolean canLicenseDescriptions = EmbeddedDataReader.ReadInt32(34088) != 0;
                Boolean nonSecuredFieldsIdentified = UtilityBase.Current.IsUserPrivileged(EmbeddedStringReader.ReadString(43378),
                                                               out canLicenseDescriptions);
            }
            catch (Exception ex)
            {
                // Same handling as in ConvertDataItemToEntity but with flags from 34092 and 34096.
                // Since the exception is caught here, initialization finishes normally even if the
                // privilege check throws.
                Boolean rethrow = UtilityBase.Current.HandleUnexpectedException(ex, EmbeddedDataReader.ReadInt32(34092) != 0, null, EmbeddedDataReader.ReadInt32(34096) != 0, StringHolder.Value);
            }
        }
    }
}
